using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Security.Permissions;
using System.Collections;

namespace WelveVex {
	/// <summary>
	/// Contact folder; it also carries the ids of its related task and note folders.
	/// </summary>
	public class ContactFolder : MailFolder, IComparable, ICloneable {

		/// <summary>
		/// Leaves folderType at the base default.
		/// </summary>
		public ContactFolder() {
			val_items = new ContactItems();
		}

		public ContactFolder(string _name, string _fullpath, bool _isdefault) : base(_name, _fullpath, _isdefault) {
			val_items = new ContactItems();
			folderType = FolderType.ContactsFolderType;
		}

		/// <summary>
		/// Unlike the calendar copy, this also carries tasksFolderID and notesFolderID; the item
		/// list starts empty.
		/// </summary>
		public override object clone_folder() {

			ContactFolder val = new ContactFolder();
			val.emailaddress = this.emailaddress;
			val.is_public = this.is_public;
			val.is_shared = this.is_shared;
			val.isdefault = this.isdefault;
			val.name = this.name;
			val.full_path = this.full_path;
			val.folderType = this.folderType;
			val.pabnum_emailaddress = this.pabnum_emailaddress;
			val.pabnum_firstname = this.pabnum_firstname;
			val.pabnum_lastname = this.pabnum_lastname;
			val.sharing_ActualOwner = this.sharing_ActualOwner;
			val.sharing_ActualOwnerFriendlyName = this.sharing_ActualOwnerFriendlyName;
			val.sharing_syncfilter = this.sharing_syncfilter;
			val.su_displayname = this.su_displayname;
			val.su_firstname = this.su_firstname;
			val.su_lastname = this.su_lastname;
			val.username = this.username;
			val.tasksFolderID = this.tasksFolderID;
			val.notesFolderID = this.notesFolderID;
			return val;
		}

		/// <summary>
		/// Example: a full_path of "Work/Contacts" gives "cWork/Contacts".
		/// </summary>
		public override string get_invalidation_key() {
			string text = full_path;
			return ("c" + text);
		}

		public new ContactItems items() {
			return (ContactItems)val_items;
		}

		public class ContactItems : MailItems, IList, ICollection, IEnumerable, IZallaLioCollection {

			public ContactItem add(string entryid) {
				return (ContactItem)add(entryid, null, false);
			}

			public ContactItem get_ItemByEntryID(string EntryId) {
				return (ContactItem)base.get_ItemByEntryID(EntryId);
			}

			public new ContactItem item(int Index) {
				return (ContactItem)base.item(Index);
			}

			public new ContactItem item(string ID) {
				return (ContactItem)base.item(ID);
			}
		}

		private ContactItems val_items;

	}
}
