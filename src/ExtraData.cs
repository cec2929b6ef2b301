/*
 * Reads and writes a flat key-value record as XML, and a list of such records. ExtraData.ReadXml
 * takes an ExtraData element and turns its children into entries in the fields table, except for a
 * few child names that go to dedicated members. WriteXml emits only the fields table and relies on
 * the caller for the enclosing element. ExtraDataCollection wraps each record in an ExtraData
 * element on write. On read it expects an ExtraDataFields wrapper and passes each ExtraData child
 * to a new record's ReadXml, which leaves the reader on that record's end element.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace WelveVex
{
    /// <summary>
    /// Field names are the XML element names. After ReadXml every stored value is the string text
    /// that was read.
    /// </summary>
    [Serializable]
    public class ExtraData : IXmlSerializable
    {

        public ExtraData()
        {

            fields = new Hashtable();

            m_GuardianResultCode = 0;
            m_extraDataDisplayName = null;
            m_SxoChangeKeyTable = null;
            m_SxoChangeKeySet = false;

        }

        /// <summary>
        /// Copies the keys into a new list in the Hashtable's enumeration order, which is not
        /// insertion order; changing the list does not change fields.
        /// </summary>
        public ArrayList fieldList()
        {

            ArrayList arrayList = new ArrayList();
            IDictionaryEnumerator dictionaryEnumerator = fields.GetEnumerator();

            while (dictionaryEnumerator.MoveNext())
                arrayList.Add(dictionaryEnumerator.Key);

            return arrayList;
        }


        public Hashtable fields;

        public int m_GuardianResultCode;
        public string m_extraDataDisplayName;
        /// <summary>
        /// Stays null until ReadXml meets a _smk element; after that it receives the fields that
        /// follow.
        /// </summary>
        public Hashtable m_SxoChangeKeyTable;
        public bool m_SxoChangeKeySet;


        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {

            return null;
        }

        /// <summary>
        /// An empty or differently named start element adds nothing and reads no further. The
        /// start-tag name is matched case-insensitively, while the child names below are matched
        /// exactly.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {

            bool foundStartTag = false;
            if (!reader.IsEmptyElement)
            {
                // ignore WhiteSpace, XmlDeclaration
                XmlNodeType nType = reader.MoveToContent();

                if (nType == XmlNodeType.Element && reader.Name.ToLower() == "extradata")
                {
                    foundStartTag = true;
                }
            }

            if (foundStartTag)
            {

                while (reader.Read())
                {

                    // Reading stops at the ExtraData end element; the fields' own end elements are
                    // passed over.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.ToLower() == "extradata")
                    {
                        break;
                    }

                    else if (reader.NodeType == XmlNodeType.Element)
                    {
                        // An empty Key element ends the whole read at once, leaving any later
                        // children unread.
                        if (reader.Name.ToLower() == "key" && reader.IsEmptyElement && !reader.HasValue)
                        {   // empty Key element
                            break;
                        }

                        // Key nodes in this element
                        if (reader.Name == "_smk"){
                            // From a _smk element on, every later field goes to
                            // m_SxoChangeKeyTable instead of fields. A second _smk starts a fresh
                            // table and drops what the first one collected.
                            m_SxoChangeKeySet = true;
                            m_SxoChangeKeyTable = new Hashtable();
                        }
                        else if (reader.Name == "GuardianResultCode")
                        {
                            reader.Read();
                            // Parses the text node under the element, so
                            // <GuardianResultCode>42</GuardianResultCode> sets 42.
                            m_GuardianResultCode = Convert.ToInt32(reader.Value);
                        }
                        else if (reader.Name == "DisplayName")
                        {
                            reader.Read();
                            m_extraDataDisplayName = reader.Value.ToString().Trim();
                        }
                        else
                        {
                            // add key to field table
                            string key = reader.Name;
                            // An empty field has no text node to step onto.
                            if (!reader.IsEmptyElement)
                            {
                                reader.Read();
                            }

                            if (m_SxoChangeKeySet && m_SxoChangeKeyTable != null){
                                m_SxoChangeKeyTable[key] = reader.Value;
                            }else{
                                // A repeated name overwrites the earlier value. An empty element
                                // such as <Note/> stores an empty string, because an element
                                // node's Value is empty.
                                fields[key] = reader.Value;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one element per field with no wrapper, so the caller must open and close the
        /// enclosing element. GuardianResultCode, DisplayName and the change-key table are not
        /// written, and a key that is not a string throws InvalidCastException.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // start at the keys in extraData
            IDictionaryEnumerator enumerator = fields.GetEnumerator();

            while (enumerator.MoveNext())
            {

                string key = (string)enumerator.Key;
                object value = enumerator.Value;

                writer.WriteStartElement(key);

                // A null value gives an empty element, which ReadXml reads back as an empty
                // string.
                if (!(value == null))
                {
                    writer.WriteString(value.ToString());

                }

                writer.WriteEndElement();
            }


        }

        #endregion
    }


    [Serializable]
    public class ExtraDataCollection : CollectionBase, IXmlSerializable
    {

        public ExtraData this[int index]
        {
            get { return ((ExtraData)(this.List[index])); }
        }

        /// <summary>
        /// Returns the first record for which match holds, or null when none does or the list is
        /// empty.
        /// </summary>
        public ExtraData Find(Predicate<ExtraData> match)
        {
            foreach (ExtraData data in InnerList)
            {
                if (match(data))
                {
                    return data;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the FieldInfo for ExtraData.fields when any record has a non-null value under
        /// that key, and null otherwise. The result names the field, not the record that matched.
        /// </summary>
        public FieldInfo GetFieldInfoByValueName(string value)
        {

            Type t = typeof(ExtraData);
            FieldInfo f = t.GetField("fields");

            foreach (ExtraData ed in InnerList)
            {

                if (ed.fields[value] != null)
                {
                    return f;
                }

            }

            return null;
        }

        public void Add(ExtraData vValue)
        {
            if (vValue == null)
            {
                throw new ArgumentNullException();
            }

            List.Add(vValue);

        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            bool foundStartTag = false;
            if (!reader.IsEmptyElement)
            {
                // ignore WhiteSpace, XmlDeclaration
                XmlNodeType nType = reader.MoveToContent();

                // The wrapper name is matched case-insensitively, so ExtraDataFields and
                // extradatafields both start a read; an empty wrapper adds nothing.
                if (nType == XmlNodeType.Element && reader.Name.ToLower() == "extradatafields")
                {
                    foundStartTag = true;
                }
            }

            if (foundStartTag)
            {

                // Takes the start element whatever its case, as the check above does.
                reader.ReadStartElement();

                do
                {

                    // Each entry reads up to its own end element, so the end element met here is
                    // the collection's.
                    if (reader.NodeType == XmlNodeType.EndElement)
                    {
                        break;
                    }
                    else if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("ExtraData"))
                    {
                        // Only elements named exactly ExtraData become entries. An empty
                        // <ExtraData/> still adds a record with no fields, because its ReadXml
                        // returns without reading.
                        ExtraData extradata = new ExtraData();
                        extradata.ReadXml(reader);
                        List.Add(extradata);
                    }



                }
                while (reader.Read());

            }

        }


        /// <summary>
        /// Writes the records in list order, each in its own ExtraData element, without the
        /// ExtraDataFields wrapper that ReadXml looks for.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {

            foreach (ExtraData data in this.List)
            {

                // Write an entire new ExtraData for each created ExtraData item				
                writer.WriteStartElement("ExtraData");
                data.WriteXml(writer);
                writer.WriteEndElement();

            }

        }
        #endregion
    }

}
