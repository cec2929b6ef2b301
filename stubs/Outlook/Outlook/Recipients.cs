// Stand-in for Outlook's recipients of an appointment and each recipient (Name, Address).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Recipients : IEnumerable
	{
		private readonly List<Recipient> _list = new List<Recipient>();

		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// A recipient is added by its address, which is also its name until it is resolved.
		/// </summary>
		public Recipient Add(string Name)
		{
			Recipient recipient = new Recipient(Name, Name);
			_list.Add(recipient);
			return recipient;
		}

		internal void Clear()
		{
			_list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _list.GetEnumerator();
		}
	}

	public class Recipient
	{
		internal Recipient(string name, string address)
		{
			Name = name;
			Address = address;
		}

		public string Name { get; set; }

		public string Address { get; set; }
	}
}
