// The data types of the svcOutlookAddin web service (XML namespace http://tempuri.org/), as the
// web service proxy generator writes them beside the proxy, with the members the add-in uses.
// The server stand-in compiles this same file.
using System.Xml.Serialization;

namespace WelveVex.ZallaLioService {

	/// <summary>
	/// This and every type below sit in the service's XML namespace. XmlSerializer writes public
	/// fields under their own names, so renaming a field or the namespace changes the XML the
	/// service sees.
	/// </summary>
	[XmlType(Namespace = "http://tempuri.org/")]
	public class GenericResult {
		public bool Result;
		public string Message;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class LicenseResult : GenericResult {
		public bool Trial;
		/// <summary>
		/// Expiration is carried as plain text; nothing here parses it as a date.
		/// </summary>
		public string Expiration;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class CountResult : GenericResult {
		/// <summary>
		/// A count element missing from the XML leaves its field at 0, which looks the same as a
		/// real zero.
		/// </summary>
		public int ContactCount;
		public int CalendarCount;
		public int TaskCount;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class AddContactResult : GenericResult {
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class AddCalendarResult : GenericResult {
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class AddTaskResult : GenericResult {
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class AddNoteResult : GenericResult {
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class GetContactResult : GenericResult {
		/// <summary>
		/// ExContact and Hash stay null when the response has no such elements.
		/// </summary>
		public ExContactItem ExContact;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class GetCalendarResult : GenericResult {
		public ExCalendarItem ExCalendar;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class GetTaskResult : GenericResult {
		public ExTaskItem ExTask;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class GetNoteResult : GenericResult {
		public ExNoteItem ExNote;
		public string Hash;
	}

	/// <summary>
	/// Derives from GenericResult, so the list arrives with Result and Message beside it.
	/// </summary>
	[XmlType(Namespace = "http://tempuri.org/")]
	public class ContactListRequest : GenericResult {
		/// <summary>
		/// A missing List element leaves this null, while an empty one gives an empty array, so
		/// readers must handle both.
		/// </summary>
		public ContactMetaInfo[] List;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class CalendarListRequest : GenericResult {
		public CalendarMetaInfo[] List;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class TaskListRequest : GenericResult {
		public TaskMetaInfo[] List;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class NoteListRequest : GenericResult {
		public NoteMetaInfo[] List;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class ContactMetaInfo {
		public string Guid;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class CalendarMetaInfo {
		public string Guid;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class TaskMetaInfo {
		public string Guid;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class NoteMetaInfo {
		public string Guid;
		public string Hash;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class ExContactItem {
		/// <summary>
		/// key and val are separate arrays; nothing here keeps their lengths equal or pairs their
		/// entries.
		/// </summary>
		public string[] key;
		public string[] val;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class ExCalendarItem {
		public string[] key;
		public string[] val;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class ExTaskItem {
		public string[] key;
		public string[] val;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class ExNoteItem {
		public string[] key;
		public string[] val;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public class Folder {
		public string Name;
		public string OwnerName;
		public FolderItemType ItemType;
		public bool ReadOnly;
	}

	[XmlType(Namespace = "http://tempuri.org/")]
	public enum FolderItemType {
		Appointment,
		Contact,
		Task,
		Note,
	}
}
