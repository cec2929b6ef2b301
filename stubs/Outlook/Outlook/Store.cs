// Stand-in for an Outlook message store: loads the folders and items of the in-memory store from
// an XML file and saves them back, so a person can prepare items and read the result. Each item
// is an element named after its type whose children are its properties.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Microsoft.Office.Interop.Outlook
{
	internal static class Store
	{
		internal static NameSpace Load(Application application, string path)
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(path))
			{
				doc.Load(path);
			}
			else
			{
				doc.LoadXml("<Store/>");
			}
			XmlElement root = doc.DocumentElement;
			string storeID = root.GetAttribute("StoreID");
			NameSpace session = new NameSpace(storeID.Length > 0 ? storeID : NewID());
			foreach (XmlElement folderElement in root.SelectNodes("Folder"))
			{
				MAPIFolder folder = session.AddFolder(folderElement.GetAttribute("Name"), folderElement.GetAttribute("EntryID"),
					(OlItemType)Enum.Parse(typeof(OlItemType), folderElement.GetAttribute("DefaultItemType")),
					(OlDefaultFolders)Enum.Parse(typeof(OlDefaultFolders), folderElement.GetAttribute("Kind")));
				foreach (XmlElement itemElement in folderElement.ChildNodes)
				{
					OutlookItem item = (OutlookItem)application.CreateItem(ItemType(itemElement.Name));
					ReadProperties(item, itemElement);
					// An item without an EntryID in the file gets a fresh random one, which
					// changes on every load until the store is saved, whereas an Outlook item
					// keeps its id.
					item.EntryID = itemElement.GetAttribute("EntryID").Length > 0 ? itemElement.GetAttribute("EntryID") : NewID();
					folder.Items.Add(item);
				}
			}
			// A default folder missing from the file is made the same way, with a new random
			// EntryID and a fixed English name.
			AddDefault(session, "Calendar", OlItemType.olAppointmentItem, OlDefaultFolders.olFolderCalendar);
			AddDefault(session, "Contacts", OlItemType.olContactItem, OlDefaultFolders.olFolderContacts);
			AddDefault(session, "Tasks", OlItemType.olTaskItem, OlDefaultFolders.olFolderTasks);
			AddDefault(session, "Notes", OlItemType.olNoteItem, OlDefaultFolders.olFolderNotes);
			return session;
		}

		internal static void Save(NameSpace session, string path)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Store");
			root.SetAttribute("StoreID", session.StoreID);
			doc.AppendChild(root);
			foreach (MAPIFolder folder in session.Folders)
			{
				XmlElement folderElement = doc.CreateElement("Folder");
				folderElement.SetAttribute("Name", folder.Name);
				folderElement.SetAttribute("EntryID", folder.EntryID);
				folderElement.SetAttribute("DefaultItemType", folder.DefaultItemType.ToString());
				folderElement.SetAttribute("Kind", folder.Kind.ToString());
				root.AppendChild(folderElement);
				foreach (OutlookItem item in folder.Items)
				{
					XmlElement itemElement = doc.CreateElement(item.GetType().Name);
					itemElement.SetAttribute("EntryID", item.EntryID);
					WriteProperties(item, itemElement);
					folderElement.AppendChild(itemElement);
				}
			}
			doc.Save(path);
		}

		private static void AddDefault(NameSpace session, string name, OlItemType type, OlDefaultFolders kind)
		{
			if (session.GetDefaultFolder(kind) == null)
			{
				session.AddFolder(name, NewID(), type, kind);
			}
		}

		private static string NewID()
		{
			return Guid.NewGuid().ToString("N").ToUpperInvariant();
		}

		private static OlItemType ItemType(string elementName)
		{
			switch (elementName)
			{
				case "AppointmentItem": return OlItemType.olAppointmentItem;
				case "ContactItem": return OlItemType.olContactItem;
				case "TaskItem": return OlItemType.olTaskItem;
				case "NoteItem": return OlItemType.olNoteItem;
			}
			throw new XmlException("Unknown item element " + elementName);
		}

		private static void WriteProperties(object target, XmlElement element)
		{
			foreach (PropertyInfo property in target.GetType().GetProperties())
			{
				if (property.GetSetMethod() == null || property.GetIndexParameters().Length > 0 || property.Name == "RequiredAttendees")
				{
					continue;
				}
				object value = property.GetValue(target, null);
				if (value == null || ((property.Name == "Occurrences" || property.Name == "PatternEndDate") && (bool)target.GetType().GetProperty("NoEndDate").GetValue(target, null)))
				{
					continue;
				}
				XmlElement child = element.OwnerDocument.CreateElement(property.Name);
				child.InnerText = value is DateTime ? ((DateTime)value).ToString("s", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
				element.AppendChild(child);
			}
			AppointmentItem appointment = target as AppointmentItem;
			if (appointment != null)
			{
				foreach (Recipient recipient in appointment.Recipients)
				{
					XmlElement child = element.OwnerDocument.CreateElement("Recipient");
					child.SetAttribute("Name", recipient.Name);
					child.SetAttribute("Address", recipient.Address);
					element.AppendChild(child);
				}
				if (appointment.IsRecurring)
				{
					XmlElement child = element.OwnerDocument.CreateElement("RecurrencePattern");
					WriteProperties(appointment.GetRecurrencePattern(), child);
					element.AppendChild(child);
				}
			}
		}

		/// <summary>
		/// Properties are set in the order they stand in the file.
		/// </summary>
		private static void ReadProperties(object target, XmlElement element)
		{
			foreach (XmlElement child in element.ChildNodes)
			{
				AppointmentItem appointment = target as AppointmentItem;
				if (child.Name == "Recipient" && appointment != null)
				{
					appointment.Recipients.Add(child.GetAttribute("Address")).Name = child.GetAttribute("Name").Length > 0 ? child.GetAttribute("Name") : child.GetAttribute("Address");
					continue;
				}
				if (child.Name == "RecurrencePattern" && appointment != null)
				{
					ReadProperties(appointment.GetRecurrencePattern(), child);
					continue;
				}
				PropertyInfo property = target.GetType().GetProperty(child.Name);
				if (property == null || property.GetSetMethod() == null)
				{
					throw new XmlException("Unknown property " + child.Name + " of " + element.Name);
				}
				Type type = property.PropertyType;
				object value = type.IsEnum ? Enum.Parse(type, child.InnerText) : Convert.ChangeType(child.InnerText, type, CultureInfo.InvariantCulture);
				property.SetValue(target, value, null);
			}
		}
	}
}
