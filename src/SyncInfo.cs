/*
 * Holds the settings for one sync account: server URL, username, password, which Outlook item
 * kinds to sync, a folder mapping per kind, when to sync at startup and shutdown, and a
 * GuidMapperClass. When it goes through XmlSerializer, Index, Password and Parent are skipped, so
 * the password is stored only in its encoded form, and setting EncryptedPassword on load restores
 * Password. SetDefaults fills in each folder mapping that is still marked as default from
 * Outlook's default folders, then clears that mark.
 */
using System;
using System.Xml.Serialization;

using Outlook = Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
	public class SyncInfo
	{
		public enum SyncTime
		{
			Always,
			Prompt,
			Never
		};
	
		private int _index;
		private string _name;
		private string _url;
		private string _username;
		private string _password;
		private string _encryptedPassword;

		/// <summary>
		/// Which item kinds take part in syncing. All four start true.
		/// </summary>
		private bool _calendars, _contacts, _notes, _tasks;
		/// <summary>
		/// A true value means that kind's folder mapping has not been filled in yet. SetDefaults
		/// reads these flags and clears them.
		/// </summary>
		private bool _defaultCalendar, _defaultContacts, _defaultNotes, _defaultTasks;
		
		private SyncFolderClass _calendarFolderInfo, _contactFolderInfo, _noteFolderInfo, _taskFolderInfo;

		private SyncInfo.SyncTime	_syncStartup, _syncShutdown;
		
		private GuidMapperClass _guidMapper;

		private SyncInfoCollection _parent;
		
		/// <summary>
		/// New accounts sync always at startup and never at shutdown, with all kinds enabled and
		/// all pending defaults. The four folder objects are created here so SetDefaults can write
		/// into them.
		/// </summary>
		public SyncInfo()
		{
			_url = "http://";
			_guidMapper = new GuidMapperClass();
			_syncStartup = SyncTime.Always;
			_syncShutdown = SyncTime.Never;
			
			_calendars = true;
			_contacts = true;
			_notes = true;
			_tasks = true;
			
			_defaultCalendar = true;
			_defaultContacts = true;
			_defaultNotes = true;
			_defaultTasks = true;

			_calendarFolderInfo = new SyncFolderClass();
			_contactFolderInfo = new SyncFolderClass();
			_noteFolderInfo = new SyncFolderClass();
			_taskFolderInfo = new SyncFolderClass();
		}

		/// <summary>
		/// Not serialized, so it stays 0 after loading until something assigns it.
		/// </summary>
		[XmlIgnore()]
		public int Index
		{
			get { return _index; }
			set { _index = value; }
		}
		
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Url
		{
			get { return _url; }
			set { _url = value; }
		}
		public string Username
		{
			get { return _username; }
			set { _username = value; }
		}

		/// <summary>
		/// Not serialized. Its setter also re-encodes the value into _encryptedPassword, so both
		/// fields change together whichever setter is used.
		/// </summary>
		[XmlIgnore()]
		public string Password
		{
			get { return _password; }
			set 
			{ 
				_password = value; 
				_encryptedPassword = CryptographyHelper.EncodeToBase64(0, "PASSWORD_ENCRYPTION_KEY_PLACEHOLDER", _password);
			}
		}

		/// <summary>
		/// This is the form that gets persisted. Its setter decodes back into _password with the
		/// same two arguments that Password's setter encodes with.
		/// </summary>
		public string EncryptedPassword
		{
			get { return _encryptedPassword;}
			set 
			{
				_encryptedPassword = value;
				_password = CryptographyHelper.DecodeFromBase64(0, "PASSWORD_ENCRYPTION_KEY_PLACEHOLDER", _encryptedPassword);
			}
		}

		public bool Calendars
		{
			get { return _calendars; }
			set { _calendars = value; }
		}

		public bool Contacts
		{
			get { return _contacts; }
			set { _contacts = value; }
		}

		public bool Notes
		{
			get { return _notes; }
			set { _notes = value; }
		}

		public bool Tasks
		{
			get { return _tasks; }
			set { _tasks = value; }
		}


		public SyncFolderClass CalendarFolderInfo
		{
			get { return _calendarFolderInfo; }
			set { _calendarFolderInfo = value; }
		}

		public SyncFolderClass ContactFolderInfo
		{
			get { return _contactFolderInfo; }
			set { _contactFolderInfo = value; }
		}

		public SyncFolderClass NoteFolderInfo
		{
			get { return _noteFolderInfo; }
			set { _noteFolderInfo = value; }
		}

		public SyncFolderClass TaskFolderInfo
		{
			get { return _taskFolderInfo; }
			set { _taskFolderInfo = value; }
		}

		
		public SyncInfo.SyncTime SyncStartup
		{
			get { return _syncStartup; }
			set { _syncStartup = value; }
		}

		public SyncInfo.SyncTime SyncShutdown
		{
			get { return _syncShutdown; }
			set { _syncShutdown = value; }
		}

		public GuidMapperClass GuidMapper
		{
			get { return _guidMapper; }
			set { _guidMapper = value; }
		}

		/// <summary>
		/// Excluded from XML, so it is null after deserialization until the owning collection sets
		/// it.
		/// </summary>
		[XmlIgnore()]
		public SyncInfoCollection Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}


		public bool DefaultCalendar
		{
			get { return _defaultCalendar; }
			set { _defaultCalendar = value; }
		}

		public bool DefaultContacts
		{
			get { return _defaultContacts; }
			set { _defaultContacts = value; }
		}

		public bool DefaultNotes
		{
			get { return _defaultNotes; }
			set { _defaultNotes = value; }
		}

		public bool DefaultTasks
		{
			get { return _defaultTasks; }
			set { _defaultTasks = value; }
		}


		/// <summary>
		/// Handles calendar, contacts, tasks and notes in that order. For each kind whose default
		/// flag is set, it names the service folder, makes the current username its owner, marks it
		/// writable, and copies the name, EntryID and StoreID of Outlook's default folder for that
		/// kind. On a fresh instance all four are filled and the result is true. A second call
		/// finds every flag cleared, changes nothing and returns false. The return value therefore
		/// tells the caller whether any settings changed.
		/// </summary>
		public bool SetDefaults()
		{
			bool retVal = false;

			if(_defaultCalendar)
			{
				_calendarFolderInfo.ZallaLioFolder.ItemType = ZallaLioService.FolderItemType.Appointment;
				_calendarFolderInfo.ZallaLioFolder.Name = "My Calendar";
				// Takes the username as it is at call time. A later change to Username does not
				// update this.
				_calendarFolderInfo.ZallaLioFolder.OwnerName = _username;
				_calendarFolderInfo.ZallaLioFolder.ReadOnly = false;
					
				// Needs Connect.applicationObject to be set. If this call throws, kinds already
				// handled keep their cleared flags, while this kind stays pending.
				Outlook.MAPIFolder defaultOutlookFolder = 
					Connect.applicationObject.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar);

				_calendarFolderInfo.Name = defaultOutlookFolder.Name;
				_calendarFolderInfo.EntryID = defaultOutlookFolder.EntryID;
				_calendarFolderInfo.StoreID = defaultOutlookFolder.StoreID;

				// Cleared only after the Outlook folder has been read, so a failed lookup leaves
				// the kind to be retried on the next call.
				_defaultCalendar = false;
				retVal = true;
			}

			if(_defaultContacts)
			{
				_contactFolderInfo.ZallaLioFolder.ItemType = ZallaLioService.FolderItemType.Contact;
				_contactFolderInfo.ZallaLioFolder.Name = "My Contacts";
				_contactFolderInfo.ZallaLioFolder.OwnerName = _username;
				_contactFolderInfo.ZallaLioFolder.ReadOnly = false;

				Outlook.MAPIFolder defaultOutlookFolder = 
					Connect.applicationObject.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);

				_contactFolderInfo.Name = defaultOutlookFolder.Name;
				_contactFolderInfo.EntryID = defaultOutlookFolder.EntryID;
				_contactFolderInfo.StoreID = defaultOutlookFolder.StoreID;

				_defaultContacts = false;
				retVal = true;
			}

			if(_defaultTasks)
			{
				_taskFolderInfo.ZallaLioFolder.ItemType = ZallaLioService.FolderItemType.Task;
				_taskFolderInfo.ZallaLioFolder.Name = "My Tasks";
				_taskFolderInfo.ZallaLioFolder.OwnerName = _username;
				_taskFolderInfo.ZallaLioFolder.ReadOnly = false;

				Outlook.MAPIFolder defaultOutlookFolder = 
					Connect.applicationObject.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks);

				_taskFolderInfo.Name = defaultOutlookFolder.Name;
				_taskFolderInfo.EntryID = defaultOutlookFolder.EntryID;
				_taskFolderInfo.StoreID = defaultOutlookFolder.StoreID;

				_defaultTasks = false;
				retVal = true;
			}

			if(_defaultNotes)
			{
				_noteFolderInfo.ZallaLioFolder.ItemType = ZallaLioService.FolderItemType.Note;
				_noteFolderInfo.ZallaLioFolder.Name = "My Notes";
				_noteFolderInfo.ZallaLioFolder.OwnerName = _username;
				_noteFolderInfo.ZallaLioFolder.ReadOnly = false;

				Outlook.MAPIFolder defaultOutlookFolder = 
					Connect.applicationObject.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderNotes);

				_noteFolderInfo.Name = defaultOutlookFolder.Name;
				_noteFolderInfo.EntryID = defaultOutlookFolder.EntryID;
				_noteFolderInfo.StoreID = defaultOutlookFolder.StoreID;

				_defaultNotes = false;
				retVal = true;
			}

			return retVal;
		}

	}
}
