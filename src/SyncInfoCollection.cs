/*
 * Holds SyncInfo entries, gives each new one the smallest Index no current entry uses, and reads
 * and writes the whole collection as XML. LoadFromXml remembers the path it read so that Save can
 * write back to the same file, while SaveToXml writes to whatever path it is given.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;

namespace WelveVex
{
	/// <summary>
	/// Contains the SyncInfo versions that should be synced
	/// </summary>
	public class SyncInfoCollection : System.Collections.CollectionBase
	{
		string _filespec;

		public SyncInfoCollection()
		{
		}

		public void Add(SyncInfo newSyncInfo)
		{
			// Starts at -1 so the first pass tests 0; each pass scans every entry, so with indexes
			// 0, 1 and 3 in use the loop ends at 2.
			int itemIndex = -1;

			bool indexFound;
			do
			{
				itemIndex++;
				indexFound = false;
				foreach (SyncInfo info in this)
				{
					if (itemIndex == info.Index)
					{
						indexFound = true;
					}
				}
			}while(indexFound);

			newSyncInfo.Index = itemIndex;
			newSyncInfo.Parent = this;
			List.Add(newSyncInfo);
		}

		public void Remove(int index)
		{
			// An index outside 0 to Count-1 is ignored rather than thrown.
			if (index > Count - 1 || index < 0)
			{
				// Out of range.
			}
			else
			{
				List.RemoveAt(index);
			}
		}

		public void RemoveEx(SyncInfo removeItem)
		{
			List.Remove(removeItem);
		}

		public SyncInfo this[int index]
		{
			get
			{
				return List[index] as SyncInfo;
			}
			set
			{
				List[index] = value;
			}
		}

		public static SyncInfoCollection LoadFromXml(string filespec)
		{
			SyncInfoCollection list = null;
			FileStream fs = null;
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(SyncInfoCollection));
				fs = new FileStream(filespec,FileMode.Open);
				list = ser.Deserialize(fs) as SyncInfoCollection;
			}
			// Only a missing file starts an empty collection; a file that can't be read is left
			// for the caller, so that no later Save writes over it.
			catch (Exception) when (!File.Exists(filespec))
			{
				list = new SyncInfoCollection();
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
			// The path is kept on both a loaded collection and a new empty one, so Save writes
			// back to the file that was read.
			list._filespec = filespec;
			return list;
		}

		public void SaveToXml(string filespec)
		{
			FileStream fs = null;
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(SyncInfoCollection));
				if (!Directory.Exists(Path.GetDirectoryName(filespec)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(filespec));
				}
				// FileMode.Create replaces any existing file, so its old content is lost.
				fs = new FileStream(filespec, FileMode.Create);
				ser.Serialize(fs,this);
			}
			catch (Exception)
			{
				throw;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}

		public void Save()
		{
			FileStream fs = null;
			try
			{
				XmlSerializer ser = new XmlSerializer(typeof(SyncInfoCollection));
				if (!Directory.Exists(Path.GetDirectoryName(_filespec)))
				{
					Directory.CreateDirectory(Path.GetDirectoryName(_filespec));
				}
				// Save relies on _filespec, which only LoadFromXml sets; a collection built with
				// the constructor has no path here.
				fs = new FileStream(_filespec, FileMode.Create);
				ser.Serialize(fs,this);
			}
			catch (Exception )
			{
				throw;
			}
			finally
			{
				if (fs != null)
				{
					fs.Close();
				}
			}
		}
	}
}
