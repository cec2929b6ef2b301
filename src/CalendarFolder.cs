/*
 * Specializes a mail folder for calendar entries. Every constructor gives each instance its own
 * CalendarItems collection, and items() hands out that collection so callers get CalendarItem
 * results without casting. clone_folder copies the folder's descriptive, sharing and owner fields
 * into a fresh instance. get_invalidation_key derives a cache key from the folder's path.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;


namespace WelveVex
{
	public class CalendarFolder : MailFolder, IComparable, ICloneable
	{


		/// <summary>
		/// Does not set folderType; only the two constructors below do.
		/// </summary>
		public CalendarFolder()
		{
			_items = new CalendarItems();
		}


		public CalendarFolder(string _name, string _fullpath, bool _isdefault) : base(_name, _fullpath, _isdefault)
		{
			_items = new CalendarItems();
			base.folderType = MailFolder.FolderType.CalendarFolderType;
		}


		/// <summary>
		/// Lets a caller give a folder type other than CalendarFolderType while the folder still
		/// holds calendar items.
		/// </summary>
		public CalendarFolder(string _name, string _fullpath, bool _isdefault, FolderType _inType) : base(_name, _fullpath, _isdefault)
		{
			_items = new CalendarItems();
			base.folderType = _inType;
		}


		/// <summary>
		/// The clone gets the new, empty item collection made by the default constructor, so items
		/// held by this folder are not carried over.
		/// </summary>
		public override object clone_folder()
		{

			CalendarFolder calendarfolder = new CalendarFolder();
			calendarfolder.emailaddress = this.emailaddress;
			calendarfolder.is_public = this.is_public;
			calendarfolder.is_shared = this.is_shared;
			calendarfolder.isdefault = this.isdefault;
			calendarfolder.name = this.name;
			calendarfolder.full_path = this.full_path;
			calendarfolder.folderType = this.folderType;
			calendarfolder.pabnum_emailaddress = this.pabnum_emailaddress;
			calendarfolder.pabnum_firstname = this.pabnum_firstname;
			calendarfolder.pabnum_lastname = this.pabnum_lastname;
			calendarfolder.sharing_ActualOwner = this.sharing_ActualOwner;
			calendarfolder.sharing_ActualOwnerFriendlyName = this.sharing_ActualOwnerFriendlyName;
			calendarfolder.sharing_syncfilter = this.sharing_syncfilter;
			calendarfolder.su_displayname = this.su_displayname;
			calendarfolder.su_firstname = this.su_firstname;
			calendarfolder.su_lastname = this.su_lastname;
			calendarfolder.username = this.username;
			return calendarfolder;
		}

		public override string get_invalidation_key()
		{
			// Prefixes the path with "c", so a full_path of "/Calendar" gives the key
			// "c/Calendar".
			return "c" + this.full_path;
		}


		/// <summary>
		/// Hides the base items() rather than overriding it, so a call made through a MailFolder
		/// reference does not reach this method.
		/// </summary>
		public new CalendarFolder.CalendarItems items()
		{
			return this._items;
		}


		private CalendarItems _items;

		public class CalendarItems : MailItems, IList, ICollection, IEnumerable, IZallaLioCollection
		{



			public CalendarItem add(string entryid)
			{
				// The cast throws InvalidCastException if the inherited add returns an object that
				// is not a CalendarItem; the same holds for the lookups below.
				return (CalendarItem)this.add(entryid, null, false);
			}


			public CalendarItem get_ItemByEntryID(string EntryId)
			{
				return (CalendarItem)base.get_ItemByEntryID(EntryId);
			}

			public new CalendarItem item(int Index)
			{
				return (CalendarItem)base.item(Index);
			}

			public new CalendarItem item(string ID)
			{
				return (CalendarItem)base.item(ID);
			}
		}
	}
}
