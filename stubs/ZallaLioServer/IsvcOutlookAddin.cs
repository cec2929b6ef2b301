// Stand-in for the ZallaLio server: the contract of its svcOutlookAddin SOAP service, with the
// operation and parameter names the add-in's proxy sends.
using System.ServiceModel;
using WelveVex.ZallaLioService;

namespace ZallaLioServer
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IsvcOutlookAddin
	{
		[OperationContract] GenericResult Login(string AuthUserName, string AuthPassword);
		[OperationContract] string VersionNumber();
		[OperationContract] LicenseResult IsLicensed(string AuthUserName, string AuthPassword, string productID, string versionNumber);
		[OperationContract] CountResult GetItemCount(string AuthUserName, string AuthPassword);

		[OperationContract] GenericResult DeleteContact(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GenericResult DeleteContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid);
		[OperationContract] AddContactResult AddContact(string AuthUserName, string AuthPassword, ExContactItem item);
		[OperationContract] AddContactResult AddContactEx(string AuthUserName, string AuthPassword, string ownerUsername, ExContactItem item);
		[OperationContract] ContactListRequest RequestContactList(string AuthUserName, string AuthPassword);
		[OperationContract] ContactListRequest RequestContactListEx(string AuthUserName, string AuthPassword, string ownerUsername);
		[OperationContract] GetContactResult GetContact(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GetContactResult GetContactEx(string AuthUserName, string AuthPassword, string ownerUsername, string guid);

		[OperationContract] GenericResult DeleteCalendar(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GenericResult DeleteCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid);
		[OperationContract] AddCalendarResult AddCalendar(string AuthUserName, string AuthPassword, ExCalendarItem item);
		[OperationContract] AddCalendarResult AddCalendarEx(string AuthUserName, string AuthPassword, string ownerName, ExCalendarItem item);
		[OperationContract] CalendarListRequest RequestCalendarList(string AuthUserName, string AuthPassword);
		[OperationContract] CalendarListRequest RequestCalendarListEx(string AuthUserName, string AuthPassword, string ownerName);
		[OperationContract] GetCalendarResult GetCalendar(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GetCalendarResult GetCalendarEx(string AuthUserName, string AuthPassword, string ownerName, string guid);

		[OperationContract] GenericResult DeleteTask(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GenericResult DeleteTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid);
		[OperationContract] AddTaskResult AddTask(string AuthUserName, string AuthPassword, ExTaskItem item);
		[OperationContract] AddTaskResult AddTaskEx(string AuthUserName, string AuthPassword, string ownerName, ExTaskItem item);
		[OperationContract] TaskListRequest RequestTaskList(string AuthUserName, string AuthPassword);
		[OperationContract] TaskListRequest RequestTaskListEx(string AuthUserName, string AuthPassword, string ownerName);
		[OperationContract] GetTaskResult GetTask(string AuthUserName, string AuthPassword, string guid);
		[OperationContract] GetTaskResult GetTaskEx(string AuthUserName, string AuthPassword, string ownerName, string guid);

		[OperationContract] GenericResult DeleteNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid);
		[OperationContract] AddNoteResult AddNoteEx(string AuthUserName, string AuthPassword, string ownerName, ExNoteItem item);
		[OperationContract] NoteListRequest RequestNoteListEx(string AuthUserName, string AuthPassword, string ownerName);
		[OperationContract] GetNoteResult GetNoteEx(string AuthUserName, string AuthPassword, string ownerName, string guid);

		[OperationContract] Folder[] GetUserFolders(string AuthUserName, string AuthPassword);
		[OperationContract] DateTime[] FreeBusy(string[] username, string[] password, string lookup);
	}
}
