// Stand-in for Outlook's MAPI namespace: the store's default folders, look-up by id, and the
// folder picker.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
	public class NameSpace
	{
		private readonly List<MAPIFolder> _folders = new List<MAPIFolder>();

		internal NameSpace(string storeID)
		{
			StoreID = storeID;
		}

		internal string StoreID { get; private set; }

		internal List<MAPIFolder> Folders
		{
			get { return _folders; }
		}

		internal MAPIFolder AddFolder(string name, string entryID, OlItemType type, OlDefaultFolders kind)
		{
			MAPIFolder folder = new MAPIFolder(name, entryID, StoreID, type, kind);
			folder.Session = this;
			_folders.Add(folder);
			return folder;
		}

		public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
		{
			return _folders.Find(delegate(MAPIFolder f) { return f.Kind == FolderType; });
		}

		/// <summary>
		/// EntryIDStore is ignored; Outlook uses it to choose the store, while this searches the
		/// one folder list.
		/// </summary>
		public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore)
		{
			MAPIFolder folder = _folders.Find(delegate(MAPIFolder f) { return f.EntryID == EntryIDFolder; });
			if (folder == null)
			{
				throw new System.Runtime.InteropServices.COMException("The folder could not be found.");
			}
			return folder;
		}

		/// <summary>
		/// The store id is ignored here too, and the first item with a matching EntryID, in folder
		/// order, is returned.
		/// </summary>
		public object GetItemFromID(string EntryIDItem, object EntryIDStore)
		{
			foreach (MAPIFolder folder in _folders)
			{
				foreach (OutlookItem item in folder.Items)
				{
					if (item.EntryID == EntryIDItem)
					{
						return item;
					}
				}
			}
			throw new System.Runtime.InteropServices.COMException("The item could not be found.");
		}

		/// <summary>
		/// A dialog listing the folders; OK gives the chosen folder, Cancel null.
		/// </summary>
		public MAPIFolder PickFolder()
		{
			using (Form dialog = new Form())
			{
				ListBox list = new ListBox();
				list.Dock = DockStyle.Fill;
				list.DisplayMember = "Name";
				list.Items.AddRange(_folders.ToArray());
				if (list.Items.Count > 0)
				{
					list.SelectedIndex = 0;
				}
				Button ok = new Button();
				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.Dock = DockStyle.Bottom;
				Button cancel = new Button();
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.Dock = DockStyle.Bottom;
				dialog.Text = "Select Folder";
				dialog.Controls.Add(list);
				dialog.Controls.Add(ok);
				dialog.Controls.Add(cancel);
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				dialog.StartPosition = FormStartPosition.CenterScreen;
				list.DoubleClick += delegate { dialog.DialogResult = DialogResult.OK; };
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return null;
				}
				return list.SelectedItem as MAPIFolder;
			}
		}
	}
}
