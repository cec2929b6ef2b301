using System;
using System.Collections;

namespace WelveVex
{
	/// <summary>
	/// The items of a MailFolder in the order they were added, each found again by its entry id.
	/// A derived list creates items of the type its item(int) returns.
	/// </summary>
	public class MailItems : IList, ICollection, IEnumerable
	{
		private ArrayList _list = new ArrayList();
		private Hashtable _byEntryID = new Hashtable();

		/// <summary>
		/// Adds the item under the entry id, creating one when item is null. An entry id already
		/// present keeps its item unless replace is true.
		/// </summary>
		public object add(string entryid, object item, bool replace)
		{
			object existing = _byEntryID[entryid];
			if (existing != null && !replace)
			{
				return existing;
			}
			if (item == null)
			{
				item = Activator.CreateInstance(GetType().GetMethod("item", new Type[] { typeof(int) }).ReturnType);
			}
			if (existing != null)
			{
				_list[_list.IndexOf(existing)] = item;
			}
			else
			{
				_list.Add(item);
			}
			_byEntryID[entryid] = item;
			return item;
		}

		public object get_ItemByEntryID(string EntryId)
		{
			return _byEntryID[EntryId];
		}

		public object item(int Index)
		{
			return _list[Index];
		}

		public object item(string ID)
		{
			return _byEntryID[ID];
		}

		#region IList, ICollection, IEnumerable Members

		public object this[int index]
		{
			get { return _list[index]; }
			set { _list[index] = value; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public int Add(object value)
		{
			return _list.Add(value);
		}

		public void Clear()
		{
			_list.Clear();
			_byEntryID.Clear();
		}

		public bool Contains(object value)
		{
			return _list.Contains(value);
		}

		public int IndexOf(object value)
		{
			return _list.IndexOf(value);
		}

		public void Insert(int index, object value)
		{
			_list.Insert(index, value);
		}

		public void Remove(object value)
		{
			_list.Remove(value);
		}

		public void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		public int Count
		{
			get { return _list.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return _list.SyncRoot; }
		}

		public void CopyTo(Array array, int index)
		{
			_list.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion
	}
}
