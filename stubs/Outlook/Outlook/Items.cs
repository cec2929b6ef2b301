// Stand-in for the items of an Outlook folder, walked with GetFirst and GetNext.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Items : IEnumerable
	{
		private readonly MAPIFolder _folder;
		private readonly List<OutlookItem> _list = new List<OutlookItem>();
		private List<OutlookItem> _walk = new List<OutlookItem>();
		private int _position;

		internal Items(MAPIFolder folder)
		{
			_folder = folder;
		}

		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// The walk goes over the items as they are at GetFirst.
		/// </summary>
		public object GetFirst()
		{
			_walk = new List<OutlookItem>(_list);
			_position = 0;
			return GetNext();
		}

		public object GetNext()
		{
			return _position < _walk.Count ? _walk[_position++] : null;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<OutlookItem>(_list).GetEnumerator();
		}

		internal void Add(OutlookItem item)
		{
			item.Parent = _folder;
			_list.Add(item);
		}

		internal void Remove(OutlookItem item)
		{
			item.Parent = null;
			_list.Remove(item);
		}
	}
}
