/*
 * Keeps the XML-serializable list of GuidMap records that pair ZallaLio and Outlook item guids,
 * plus a non-serialized list of meta guids touched in the current run. CreateMap and the two typed
 * Contains lookups record each map they create or find in that list. UnAccessed then returns the
 * maps of a type that were never touched, which are the records with no matching item this run.
 * The Count members, Delete and Clear filter or prune the list by type.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace WelveVex
{
	public class GuidMapperClass
	{
		private ArrayList _GuidList;
		/// <summary>
		/// Meta guids only, possibly repeated; XmlIgnore keeps it out of the saved file, so it
		/// starts empty after each load.
		/// </summary>
		private ArrayList _AccessedList;

		public GuidMapperClass()
		{
			_GuidList = new ArrayList();
			_AccessedList = new ArrayList();
		}

		/// <summary>
		/// Each list entry is written as a GuidMap element, which also lets the serializer rebuild
		/// the untyped ArrayList on load.
		/// </summary>
		[XmlElement("GuidMap", typeof(GuidMap))]
		public ArrayList GuidList
		{
			get
			{
				return _GuidList;
			}
			set
			{
				_GuidList = value;
			}
		}

		[XmlIgnore]
		public ArrayList AccessedList
		{
			get
			{
				return _AccessedList;
			}
			set
			{
				_AccessedList = value;
			}
		}

		[XmlIgnore]
		public int CalendarCount
		{
			get
			{
				int count = 0;

				foreach(GuidMap map in _GuidList)
				{
					if(map.Type == GuidMapType.Calendar)
						count++;
				}

				return count;
			}
		}

		[XmlIgnore]
		public int ContactCount
		{
			get
			{
				int count = 0;

				foreach(GuidMap map in _GuidList)
				{
					if(map.Type == GuidMapType.Contact)
						count++;
				}

				return count;
			}
		}

		[XmlIgnore]
		public int TaskCount
		{
			get
			{
				int count = 0;

				foreach(GuidMap map in _GuidList)
				{
					if(map.Type == GuidMapType.Task)
						count++;
				}

				return count;
			}
		}

		public int Count(GuidMapType Type)
		{
			int count = 0;

			foreach(GuidMap map in _GuidList)
			{
				if(map.Type == Type)
					count++;
			}

			return count;
		}

		public GuidMap CreateMap(GuidMapType type)
		{
			GuidMap gmap = new GuidMap();

			gmap.Type = type;
			// Registering the new meta guid as accessed keeps a freshly created map out of
			// UnAccessed.
			gmap.MetaGuid = System.Guid.NewGuid().ToString();
			_AccessedList.Add(gmap.MetaGuid);
			_GuidList.Add(gmap);

			return gmap;
		}

		// Returns an arraylist of GuidMaps that don't have corresponding accessed meta guids
		public ArrayList UnAccessed(GuidMapType type)
		{
			// Keyed by meta guid, so two maps sharing one keep only the later. The result follows
			// Hashtable key order, not list order.
			Hashtable tempTable = new Hashtable();

			foreach(GuidMap gmap in _GuidList)
			{
				if(gmap.Type == type)
					tempTable[gmap.MetaGuid] = gmap;
			}

			// Duplicate entries in the accessed list are harmless: Contains guards Remove, so only
			// the first copy removes anything.
			foreach(string metaGuid in _AccessedList)
			{
				if(tempTable.Contains(metaGuid))
					tempTable.Remove(metaGuid);
			}

			ArrayList returnList = new ArrayList();

			foreach(string metaGuid in tempTable.Keys)
				returnList.Add(tempTable[metaGuid]);

			return returnList;
		}

		public string[] ZallaLioGuidArray(GuidMapType type)
		{
			ArrayList outList = new ArrayList();

			foreach(GuidMap gmap in _GuidList)
			{
				if(gmap.Type == type)
					outList.Add(gmap.ZallaLioGuid);
			}

			// A map whose ZallaLio guid was never set adds a null entry to the array.
			return outList.ToArray(typeof(string)) as string[];
		}

		public void Delete(GuidMap gmap)
		{
			// GuidMap does not override Equals, so this removes the first entry that is this same
			// instance. Its meta guid stays in the accessed list.
			_GuidList.Remove(gmap);
		}

		public void Clear(GuidMapType type)
		{
			// The loop runs over a copy because removing from an ArrayList while enumerating it
			// throws.
			ArrayList clone = (ArrayList)this._GuidList.Clone();

			foreach(GuidMap gmap in clone)
			{
				if(gmap.Type == type)
					_GuidList.Remove(gmap);
			}
		}

		public bool ContainsZallaLioGuid(string guid, GuidMapType type, out GuidMap gmap)
		{
			gmap = null;

			foreach(GuidMap map in this._GuidList)
			{
				if(map.Type == type && map.ZallaLioGuid == guid)
				{
					gmap = map;
					// Only the first match in list order is returned and marked accessed; every
					// call adds another entry, even for a map already marked.
					_AccessedList.Add(gmap.MetaGuid);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True when a map of any type holds the guid on either side; nothing is marked accessed.
		/// </summary>
		public bool FastContains(string guid)
		{
			foreach(GuidMap map in this._GuidList)
			{
				if(map.ZallaLioGuid == guid || map.OutlookGuid == guid)
					return true;
			}

			return false;
		}

		public bool ContainsOutlookGuid(string guid, GuidMapType type, out GuidMap gmap)
		{
			gmap = null;

			foreach(GuidMap map in this._GuidList)
			{
				if(map.Type == type && map.OutlookGuid == guid)
				{
					gmap = map;
					_AccessedList.Add(gmap.MetaGuid);
					return true;
				}
			}

			return false;
		}

	}
}
