// Stand-in for what Outlook's items share: the EntryID, the folder they live in, Save, Delete and
// Move. Items live in the folders of the in-memory store.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public abstract class OutlookItem
	{
		internal OutlookItem(Application application)
		{
			Application = application;
		}

		internal Application Application { get; private set; }

		internal MAPIFolder Parent { get; set; }

		internal abstract OlDefaultFolders DefaultFolder { get; }

		public string EntryID { get; internal set; }

		public string Subject { get; set; }

		public string Body { get; set; }

		public string Categories { get; set; }

		/// <summary>
		/// An unsaved item goes into the default folder of its kind and gets its EntryID here.
		/// </summary>
		public void Save()
		{
			if (EntryID == null)
			{
				EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
			}
			if (Parent == null)
			{
				Application.Session.GetDefaultFolder(DefaultFolder).Items.Add(this);
			}
		}

		public void Delete()
		{
			if (Parent != null)
			{
				Parent.Items.Remove(this);
			}
		}

		/// <summary>
		/// The item keeps its EntryID in its new folder.
		/// </summary>
		public object Move(MAPIFolder DestFldr)
		{
			Save();
			Parent.Items.Remove(this);
			DestFldr.Items.Add(this);
			return this;
		}
	}
}
