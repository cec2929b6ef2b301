/*
 * Specializes a mail folder for contacts. Each constructor creates a typed ContactItems
 * collection, and items() returns it. clone_folder copies the descriptive, sharing and owner
 * fields, including the linked task and note folder IDs, into a fresh instance.
 * get_invalidation_key builds a cache key from the path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Security.Permissions;
using System.Collections;

namespace WelveVex {
	public class ContactFolder : MailFolder, IComparable, ICloneable {

		/// <summary>
		/// Leaves folderType unset; the three-argument constructor marks the folder as
		/// ContactsFolderType.
		/// </summary>
		public ContactFolder() {
			_items = new ContactItems();
		}

		public ContactFolder(string _name, string _fullpath, bool _isdefault) : base(_name, _fullpath, _isdefault) {
			_items = new ContactItems();
			folderType = FolderType.ContactsFolderType;
		}

		/// <summary>
		/// Items are not copied: the clone starts with the empty ContactItems made by the default
		/// constructor.
		/// </summary>
		public override object clone_folder() {

			ContactFolder contactfolder = new ContactFolder();
			contactfolder.emailaddress = this.emailaddress;
			contactfolder.is_public = this.is_public;
			contactfolder.is_shared = this.is_shared;
			contactfolder.isdefault = this.isdefault;
			contactfolder.name = this.name;
			contactfolder.full_path = this.full_path;
			contactfolder.folderType = this.folderType;
			contactfolder.pabnum_emailaddress = this.pabnum_emailaddress;
			contactfolder.pabnum_firstname = this.pabnum_firstname;
			contactfolder.pabnum_lastname = this.pabnum_lastname;
			contactfolder.sharing_ActualOwner = this.sharing_ActualOwner;
			contactfolder.sharing_ActualOwnerFriendlyName = this.sharing_ActualOwnerFriendlyName;
			contactfolder.sharing_syncfilter = this.sharing_syncfilter;
			contactfolder.su_displayname = this.su_displayname;
			contactfolder.su_firstname = this.su_firstname;
			contactfolder.su_lastname = this.su_lastname;
			contactfolder.username = this.username;
			contactfolder.tasksFolderID = this.tasksFolderID;
			contactfolder.notesFolderID = this.notesFolderID;
			return contactfolder;
		}

		public override string get_invalidation_key() {
			// Uses the same "c" prefix as CalendarFolder, so a contact folder and a calendar
			// folder with the same full_path give the same key.
			return ("c" + full_path);
		}

		/// <summary>
		/// Hides the base items() rather than overriding it, so callers holding a MailFolder
		/// reference get the base method instead.
		/// </summary>
		public new ContactItems items() {
			return _items;
		}

		public class ContactItems : MailItems, IList, ICollection, IEnumerable, IZallaLioCollection {

			public ContactItem add(string entryid) {
				// Calls the inherited three-argument add and casts the result; a result that is
				// not a ContactItem throws InvalidCastException.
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

		private ContactItems _items;

	}
}
