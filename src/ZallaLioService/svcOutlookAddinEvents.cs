// The proxy's async completion types, as the web service proxy generator writes them beside
// svcOutlookAddin: one handler delegate and one event argument class for each operation.
namespace WelveVex.ZallaLioService {

	/// <summary>
	/// Handlers of this shape take the raising object and the completed Login call's arguments;
	/// every other delegate below differs only in its argument type.
	/// </summary>
	public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);

	/// <summary>
	/// The base class keeps Error, Cancelled and UserState; this class adds only a Result typed for
	/// the call.
	/// </summary>
	public class LoginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		/// <summary>
		/// The call's raw return values; only the first is ever read.
		/// </summary>
		private object[] results;

		/// <summary>
		/// Internal, so only code in this assembly builds one; the results array is kept as passed,
		/// not copied.
		/// </summary>
		internal LoginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				// Throws instead of returning when the call failed or was cancelled: the base
				// class wraps Error in a TargetInvocationException and reports cancellation with
				// an InvalidOperationException, so a handler should check Error and Cancelled
				// before reading Result.
				this.RaiseExceptionIfNecessary();
				// An InvalidCastException follows if the first value is of another type.
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	public delegate void VersionNumberCompletedEventHandler(object sender, VersionNumberCompletedEventArgs e);

	/// <summary>
	/// Its Result is plain text rather than a result object.
	/// </summary>
	public class VersionNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		/// <summary>
		/// Of results, exception, cancelled and userState, the last three go straight to the base
		/// constructor.
		/// </summary>
		internal VersionNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public string Result {
			get {
				this.RaiseExceptionIfNecessary();
				// A null first value comes back as null, since casting null to string succeeds.
				return ((string)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// IsLicensed has a single form with no Ex counterpart, as do Login, VersionNumber,
	/// GetItemCount, GetUserFolders and FreeBusy.
	/// </summary>
	public delegate void IsLicensedCompletedEventHandler(object sender, IsLicensedCompletedEventArgs e);

	/// <summary>
	/// Like every class here, Result repeats the check and the cast on each read; nothing is
	/// cached.
	/// </summary>
	public class IsLicensedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal IsLicensedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// Typed as LicenseResult, so a handler gets the answer without a cast of its own.
		/// </summary>
		public LicenseResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((LicenseResult)(this.results[0]));
			}
		}
	}

	public delegate void GetItemCountCompletedEventHandler(object sender, GetItemCountCompletedEventArgs e);

	/// <summary>
	/// UserState, taken from the userState argument, lets a handler tell apart several outstanding
	/// calls of the same operation.
	/// </summary>
	public class GetItemCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetItemCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// A handler reads this once Error is null and Cancelled is false; otherwise the getter
		/// throws.
		/// </summary>
		public CountResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((CountResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Delete operations for contacts, calendars, tasks and notes all complete with a
	/// GenericResult, as Login does.
	/// </summary>
	public delegate void DeleteContactCompletedEventHandler(object sender, DeleteContactCompletedEventArgs e);

	public class DeleteContactCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		/// <summary>
		/// Same shape as every constructor here: the array is stored and the rest is handed to the
		/// base class.
		/// </summary>
		internal DeleteContactCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// The Ex form has its own delegate and argument class but the same Result type as
	/// DeleteContact, so one reading routine can serve both.
	/// </summary>
	public delegate void DeleteContactExCompletedEventHandler(object sender, DeleteContactExCompletedEventArgs e);

	public class DeleteContactExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal DeleteContactExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// AddContact and AddContactEx both complete with an AddContactResult.
	/// </summary>
	public delegate void AddContactCompletedEventHandler(object sender, AddContactCompletedEventArgs e);

	public class AddContactCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddContactCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddContactResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddContactResult)(this.results[0]));
			}
		}
	}

	public delegate void AddContactExCompletedEventHandler(object sender, AddContactExCompletedEventArgs e);

	public class AddContactExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddContactExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddContactResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddContactResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Both contact list requests, Ex and plain, complete with a ContactListRequest.
	/// </summary>
	public delegate void RequestContactListExCompletedEventHandler(object sender, RequestContactListExCompletedEventArgs e);

	public class RequestContactListExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestContactListExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public ContactListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((ContactListRequest)(this.results[0]));
			}
		}
	}

	public delegate void RequestContactListCompletedEventHandler(object sender, RequestContactListCompletedEventArgs e);

	public class RequestContactListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestContactListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public ContactListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((ContactListRequest)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// GetContact and GetContactEx both complete with a GetContactResult.
	/// </summary>
	public delegate void GetContactCompletedEventHandler(object sender, GetContactCompletedEventArgs e);

	public class GetContactCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetContactCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetContactResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetContactResult)(this.results[0]));
			}
		}
	}

	public delegate void GetContactExCompletedEventHandler(object sender, GetContactExCompletedEventArgs e);

	public class GetContactExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetContactExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetContactResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				// On a failed or cancelled call the throw comes first, so this cast only runs for
				// a call that completed.
				return ((GetContactResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Calendar operations mirror the contact ones in plain and Ex pairs, each pair sharing one
	/// Result type.
	/// </summary>
	public delegate void GetCalendarCompletedEventHandler(object sender, GetCalendarCompletedEventArgs e);

	public class GetCalendarCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetCalendarCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetCalendarResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetCalendarResult)(this.results[0]));
			}
		}
	}

	public delegate void GetCalendarExCompletedEventHandler(object sender, GetCalendarExCompletedEventArgs e);

	public class GetCalendarExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		/// <summary>
		/// cancelled feeds the base class's Cancelled, which makes Result throw even if results
		/// holds a value.
		/// </summary>
		internal GetCalendarExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetCalendarResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetCalendarResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Both calendar list requests complete with a CalendarListRequest.
	/// </summary>
	public delegate void RequestCalendarListCompletedEventHandler(object sender, RequestCalendarListCompletedEventArgs e);

	public class RequestCalendarListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestCalendarListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public CalendarListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((CalendarListRequest)(this.results[0]));
			}
		}
	}

	public delegate void RequestCalendarListExCompletedEventHandler(object sender, RequestCalendarListExCompletedEventArgs e);

	public class RequestCalendarListExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestCalendarListExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public CalendarListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((CalendarListRequest)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Calendar deletes complete with the same GenericResult as contact deletes.
	/// </summary>
	public delegate void DeleteCalendarCompletedEventHandler(object sender, DeleteCalendarCompletedEventArgs e);

	public class DeleteCalendarCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal DeleteCalendarCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	public delegate void DeleteCalendarExCompletedEventHandler(object sender, DeleteCalendarExCompletedEventArgs e);

	public class DeleteCalendarExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal DeleteCalendarExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// AddCalendar and AddCalendarEx share AddCalendarResult.
	/// </summary>
	public delegate void AddCalendarCompletedEventHandler(object sender, AddCalendarCompletedEventArgs e);

	public class AddCalendarCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddCalendarCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddCalendarResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddCalendarResult)(this.results[0]));
			}
		}
	}

	public delegate void AddCalendarExCompletedEventHandler(object sender, AddCalendarExCompletedEventArgs e);

	public class AddCalendarExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddCalendarExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// A cancelled add throws here rather than returning a value.
		/// </summary>
		public AddCalendarResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddCalendarResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Task operations follow the same plain and Ex pairs as the calendar ones.
	/// </summary>
	public delegate void DeleteTaskCompletedEventHandler(object sender, DeleteTaskCompletedEventArgs e);

	public class DeleteTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal DeleteTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	public delegate void DeleteTaskExCompletedEventHandler(object sender, DeleteTaskExCompletedEventArgs e);

	public class DeleteTaskExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		/// <summary>
		/// exception becomes the base class's Error, which Result wraps and throws.
		/// </summary>
		internal DeleteTaskExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Both task adds complete with an AddTaskResult.
	/// </summary>
	public delegate void AddTaskCompletedEventHandler(object sender, AddTaskCompletedEventArgs e);

	public class AddTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddTaskResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddTaskResult)(this.results[0]));
			}
		}
	}

	public delegate void AddTaskExCompletedEventHandler(object sender, AddTaskExCompletedEventArgs e);

	public class AddTaskExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddTaskExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddTaskResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddTaskResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Both task list requests complete with a TaskListRequest.
	/// </summary>
	public delegate void RequestTaskListCompletedEventHandler(object sender, RequestTaskListCompletedEventArgs e);

	public class RequestTaskListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestTaskListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// Read the same way as the list request objects for contacts and calendars.
		/// </summary>
		public TaskListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((TaskListRequest)(this.results[0]));
			}
		}
	}

	public delegate void RequestTaskListExCompletedEventHandler(object sender, RequestTaskListExCompletedEventArgs e);

	public class RequestTaskListExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestTaskListExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public TaskListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((TaskListRequest)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Both task reads complete with a GetTaskResult.
	/// </summary>
	public delegate void GetTaskCompletedEventHandler(object sender, GetTaskCompletedEventArgs e);

	public class GetTaskCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetTaskCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetTaskResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetTaskResult)(this.results[0]));
			}
		}
	}

	public delegate void GetTaskExCompletedEventHandler(object sender, GetTaskExCompletedEventArgs e);

	public class GetTaskExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetTaskExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetTaskResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetTaskResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Notes come only in Ex form here, with no plain counterpart, and their delete completes with
	/// a GenericResult like the other deletes.
	/// </summary>
	public delegate void DeleteNoteExCompletedEventHandler(object sender, DeleteNoteExCompletedEventArgs e);

	public class DeleteNoteExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal DeleteNoteExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// GenericResult here too, so delete outcomes of every kind can be inspected alike.
		/// </summary>
		public GenericResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GenericResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// AddNoteEx completes with an AddNoteResult.
	/// </summary>
	public delegate void AddNoteExCompletedEventHandler(object sender, AddNoteExCompletedEventArgs e);

	public class AddNoteExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal AddNoteExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public AddNoteResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((AddNoteResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// The note list completes with a NoteListRequest.
	/// </summary>
	public delegate void RequestNoteListExCompletedEventHandler(object sender, RequestNoteListExCompletedEventArgs e);

	public class RequestNoteListExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal RequestNoteListExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public NoteListRequest Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((NoteListRequest)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// A single note read completes with a GetNoteResult.
	/// </summary>
	public delegate void GetNoteExCompletedEventHandler(object sender, GetNoteExCompletedEventArgs e);

	public class GetNoteExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetNoteExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public GetNoteResult Result {
			get {
				this.RaiseExceptionIfNecessary();
				return ((GetNoteResult)(this.results[0]));
			}
		}
	}

	/// <summary>
	/// Completes with an array of Folder, the type that ZallaLioSelect lists and SyncFolderClass
	/// holds.
	/// </summary>
	public delegate void GetUserFoldersCompletedEventHandler(object sender, GetUserFoldersCompletedEventArgs e);

	public class GetUserFoldersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal GetUserFoldersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		public Folder[] Result {
			get {
				this.RaiseExceptionIfNecessary();
				// The array from results itself is returned, so a handler that changes its
				// elements changes what later reads of Result see.
				return ((Folder[])(this.results[0]));
			}
		}
	}

	/// <summary>
	/// The only operation here whose Result is an array of plain values, DateTime, rather than a
	/// result object or objects.
	/// </summary>
	public delegate void FreeBusyCompletedEventHandler(object sender, FreeBusyCompletedEventArgs e);

	public class FreeBusyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

		private object[] results;

		internal FreeBusyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
			this.results = results;
		}

		/// <summary>
		/// Each read rechecks Error and Cancelled before handing back the array.
		/// </summary>
		public System.DateTime[] Result {
			get {
				this.RaiseExceptionIfNecessary();
				// As with the folders, every read returns the same array.
				return ((System.DateTime[])(this.results[0]));
			}
		}
	}

}
