// Stand-in for the ZallaLio server: the work of its svcOutlookAddin service. The plain
// operations act on the signed-in user's own folders, the *Ex ones on the named owner's. A
// server newer than 3.1.2341 shares its users' folders. IsLicensed always refuses.
using System.Globalization;
using WelveVex.ZallaLioService;

namespace ZallaLioServer
{
	public class SvcOutlookAddin : IsvcOutlookAddin
	{
		private readonly Users _users;
		private readonly ItemStore _store;
		private readonly string _version;

		public SvcOutlookAddin(Users users, ItemStore store, string version)
		{
			_users = users;
			_store = store;
			_version = version;
		}

		public string VersionNumber() => _version;

		public GenericResult Login(string AuthUserName, string AuthPassword) => Answer<GenericResult>(AuthUserName, AuthPassword, AuthUserName, r => { });

		/// <summary>
		/// No licence is ever granted here.
		/// </summary>
		public LicenseResult IsLicensed(string AuthUserName, string AuthPassword, string productID, string versionNumber)
			=> new LicenseResult { Result = false, Message = "No license", Expiration = DateTime.MinValue.ToString(CultureInfo.InvariantCulture) };

		public CountResult GetItemCount(string AuthUserName, string AuthPassword) => Answer<CountResult>(AuthUserName, AuthPassword, AuthUserName, r =>
		{
			r.ContactCount = _store.List(AuthUserName, Kind.Contact).Length;
			r.CalendarCount = _store.List(AuthUserName, Kind.Calendar).Length;
			r.TaskCount = _store.List(AuthUserName, Kind.Task).Length;
		});

		public GenericResult DeleteContact(string AuthUserName, string AuthPassword, string guid) => DeleteContactEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GenericResult DeleteContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid) => Delete(AuthUserName, AuthPassword, ownerUsername, Kind.Contact, guid);
		public AddContactResult AddContact(string AuthUserName, string AuthPassword, ExContactItem item) => AddContactEx(AuthUserName, AuthPassword, AuthUserName, item);
		public AddContactResult AddContactEx(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item)
			=> Answer<AddContactResult>(AuthUserName, AuthPassword, ownerUsername, r => r.Hash = _store.Add(ownerUsername, Kind.Contact, item.key, item.val));
		public ContactListRequest RequestContactList(string AuthUserName, string AuthPassword) => RequestContactListEx(AuthUserName, AuthPassword, AuthUserName);
		public ContactListRequest RequestContactListEx(string AuthUserName, string AuthPassword, string ownerUsername)
			=> Answer<ContactListRequest>(AuthUserName, AuthPassword, ownerUsername, r => r.List = _store.List(ownerUsername, Kind.Contact).Select(i => new ContactMetaInfo { Guid = i.Guid, Hash = i.Hash }).ToArray());
		public GetContactResult GetContact(string AuthUserName, string AuthPassword, string guid) => GetContactEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GetContactResult GetContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid)
			=> Get<GetContactResult>(AuthUserName, AuthPassword, ownerUsername, Kind.Contact, guid, (r, i) => r.ExContact = new ExContactItem { key = i.Key, val = i.Val });

		public GenericResult DeleteCalendar(string AuthUserName, string AuthPassword, string guid) => DeleteCalendarEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GenericResult DeleteCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid) => Delete(AuthUserName, AuthPassword, ownerName, Kind.Calendar, guid);
		public AddCalendarResult AddCalendar(string AuthUserName, string AuthPassword, ExCalendarItem item) => AddCalendarEx(AuthUserName, AuthPassword, AuthUserName, item);
		public AddCalendarResult AddCalendarEx(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item)
			=> Answer<AddCalendarResult>(AuthUserName, AuthPassword, ownerName, r => r.Hash = _store.Add(ownerName, Kind.Calendar, item.key, item.val));
		public CalendarListRequest RequestCalendarList(string AuthUserName, string AuthPassword) => RequestCalendarListEx(AuthUserName, AuthPassword, AuthUserName);
		public CalendarListRequest RequestCalendarListEx(string AuthUserName, string AuthPassword, string ownerName)
			=> Answer<CalendarListRequest>(AuthUserName, AuthPassword, ownerName, r => r.List = _store.List(ownerName, Kind.Calendar).Select(i => new CalendarMetaInfo { Guid = i.Guid, Hash = i.Hash }).ToArray());
		public GetCalendarResult GetCalendar(string AuthUserName, string AuthPassword, string guid) => GetCalendarEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GetCalendarResult GetCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid)
			=> Get<GetCalendarResult>(AuthUserName, AuthPassword, ownerName, Kind.Calendar, guid, (r, i) => r.ExCalendar = new ExCalendarItem { key = i.Key, val = i.Val });

		public GenericResult DeleteTask(string AuthUserName, string AuthPassword, string guid) => DeleteTaskEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GenericResult DeleteTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid) => Delete(AuthUserName, AuthPassword, ownerName, Kind.Task, guid);
		public AddTaskResult AddTask(string AuthUserName, string AuthPassword, ExTaskItem item) => AddTaskEx(AuthUserName, AuthPassword, AuthUserName, item);
		public AddTaskResult AddTaskEx(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item)
			=> Answer<AddTaskResult>(AuthUserName, AuthPassword, ownerName, r => r.Hash = _store.Add(ownerName, Kind.Task, item.key, item.val));
		public TaskListRequest RequestTaskList(string AuthUserName, string AuthPassword) => RequestTaskListEx(AuthUserName, AuthPassword, AuthUserName);
		public TaskListRequest RequestTaskListEx(string AuthUserName, string AuthPassword, string ownerName)
			=> Answer<TaskListRequest>(AuthUserName, AuthPassword, ownerName, r => r.List = _store.List(ownerName, Kind.Task).Select(i => new TaskMetaInfo { Guid = i.Guid, Hash = i.Hash }).ToArray());
		public GetTaskResult GetTask(string AuthUserName, string AuthPassword, string guid) => GetTaskEx(AuthUserName, AuthPassword, AuthUserName, guid);
		public GetTaskResult GetTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid)
			=> Get<GetTaskResult>(AuthUserName, AuthPassword, ownerName, Kind.Task, guid, (r, i) => r.ExTask = new ExTaskItem { key = i.Key, val = i.Val });

		public GenericResult DeleteNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid) => Delete(AuthUserName, AuthPassword, ownerName, Kind.Note, guid);
		public AddNoteResult AddNoteEx(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item)
			=> Answer<AddNoteResult>(AuthUserName, AuthPassword, ownerName, r => r.Hash = _store.Add(ownerName, Kind.Note, item.key, item.val));
		public NoteListRequest RequestNoteListEx(string AuthUserName, string AuthPassword, string ownerName)
			=> Answer<NoteListRequest>(AuthUserName, AuthPassword, ownerName, r => r.List = _store.List(ownerName, Kind.Note).Select(i => new NoteMetaInfo { Guid = i.Guid, Hash = i.Hash }).ToArray());
		public GetNoteResult GetNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid)
			=> Get<GetNoteResult>(AuthUserName, AuthPassword, ownerName, Kind.Note, guid, (r, i) => r.ExNote = new ExNoteItem { key = i.Key, val = i.Val });

		/// <summary>
		/// The user's own four folders, then, on a server that shares folders, the other users'.
		/// </summary>
		public Folder[] GetUserFolders(string AuthUserName, string AuthPassword)
		{
			if (!_users.Check(AuthUserName, AuthPassword))
			{
				return new Folder[0];
			}
			bool shares = new Version(_version) > new Version(3, 1, 2341);
			IEnumerable<string> owners = new[] { AuthUserName }.Concat(shares ? _users.Names.Where(n => !n.Equals(AuthUserName, StringComparison.OrdinalIgnoreCase)) : new string[0]);
			return owners.SelectMany(owner => new[]
			{
				new Folder { Name = "My Calendar", OwnerName = owner, ItemType = FolderItemType.Appointment },
				new Folder { Name = "My Contacts", OwnerName = owner, ItemType = FolderItemType.Contact },
				new Folder { Name = "My Tasks", OwnerName = owner, ItemType = FolderItemType.Task },
				new Folder { Name = "My Notes", OwnerName = owner, ItemType = FolderItemType.Note },
			}).ToArray();
		}

		/// <summary>
		/// For known credentials, the busy times of the user whose address begins with
		/// lookup@: start and end in pairs, overlapping appointments merged.
		/// </summary>
		public DateTime[] FreeBusy(string[] username, string[] password, string lookup)
		{
			bool known = username != null && password != null && username.Zip(password, (u, p) => _users.Check(u, p)).Any(ok => ok);
			string owner = _users.Names.FirstOrDefault(n => n.StartsWith(lookup + "@", StringComparison.OrdinalIgnoreCase));
			List<DateTime> busy = new List<DateTime>();
			if (!known || owner == null)
			{
				return busy.ToArray();
			}
			foreach (StoredItem item in _store.List(owner, Kind.Calendar).OrderBy(i => UtcDate(i.Value("startDate"))))
			{
				DateTime start = UtcDate(item.Value("startDate"));
				DateTime end = UtcDate(item.Value("endDate"));
				if (busy.Count > 0 && start <= busy[busy.Count - 1])
				{
					busy[busy.Count - 1] = end > busy[busy.Count - 1] ? end : busy[busy.Count - 1];
				}
				else
				{
					busy.Add(start);
					busy.Add(end);
				}
			}
			return busy.ToArray();
		}

		private static DateTime UtcDate(string text)
		{
			return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
		}

		/// <summary>
		/// A result that is true, filled in by work, when the credentials are right and the owner
		/// is a user; false with a message otherwise.
		/// </summary>
		private R Answer<R>(string user, string password, string owner, Action<R> work) where R : GenericResult, new()
		{
			R result = new R();
			if (!_users.Check(user, password))
			{
				result.Message = "Unknown user or wrong password";
			}
			else if (!_users.Exists(owner))
			{
				result.Message = "Unknown owner " + owner;
			}
			else
			{
				result.Result = true;
				work(result);
			}
			return result;
		}

		private GenericResult Delete(string user, string password, string owner, Kind kind, string guid)
			=> Answer<GenericResult>(user, password, owner, r => { if (!_store.Delete(owner, kind, guid)) Unknown(r, guid); });

		private R Get<R>(string user, string password, string owner, Kind kind, string guid, Action<R, StoredItem> fill) where R : GenericResult, new()
			=> Answer<R>(user, password, owner, r =>
			{
				StoredItem item = _store.Get(owner, kind, guid);
				if (item == null)
				{
					Unknown(r, guid);
					return;
				}
				fill(r, item);
				typeof(R).GetField("Hash").SetValue(r, item.Hash);
			});

		private static void Unknown(GenericResult result, string guid)
		{
			result.Result = false;
			result.Message = "Unknown guid " + guid;
		}
	}
}
