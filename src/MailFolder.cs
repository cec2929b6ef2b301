using System;

namespace WelveVex
{
	/// <summary>
	/// Base of the ZallaLio folder descriptions (CalendarFolder, ContactFolder): the folder's
	/// owner and sharing fields, its kind and its items. Folders sort by their full path.
	/// </summary>
	public abstract class MailFolder : IComparable, ICloneable
	{
		public enum FolderType
		{
			MailFolderType,
			CalendarFolderType,
			ContactsFolderType
		}

		public string name;
		public string full_path;
		public bool isdefault;
		public FolderType folderType;
		public string emailaddress;
		public string username;
		public bool is_public;
		public bool is_shared;
		public string pabnum_emailaddress;
		public string pabnum_firstname;
		public string pabnum_lastname;
		public string sharing_ActualOwner;
		public string sharing_ActualOwnerFriendlyName;
		public string sharing_syncfilter;
		public string su_displayname;
		public string su_firstname;
		public string su_lastname;
		public string tasksFolderID;
		public string notesFolderID;

		private MailItems _items = new MailItems();

		public MailFolder()
		{
		}

		public MailFolder(string _name, string _fullpath, bool _isdefault)
		{
			name = _name;
			full_path = _fullpath;
			isdefault = _isdefault;
		}

		/// <summary>
		/// A copy of the folder's description, without its items.
		/// </summary>
		public abstract object clone_folder();

		/// <summary>
		/// The key under which the folder's cached items are dropped.
		/// </summary>
		public abstract string get_invalidation_key();

		public MailItems items()
		{
			return _items;
		}

		public int CompareTo(object obj)
		{
			MailFolder other = obj as MailFolder;
			return string.Compare(full_path, other == null ? null : other.full_path, StringComparison.Ordinal);
		}

		public object Clone()
		{
			return clone_folder();
		}
	}
}
