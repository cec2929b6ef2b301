/*
 * Lets callers work with a server version through one object: each item kind has a parameterless
 * factory and one bound to the Outlook application, namespace, account, folder and the Status
 * window passed as conflictOwner. Each returns an ISyncronizable whose Syncronize then does the
 * work, while folder checks and default folders come from the same object.
 */
namespace WelveVex
{
	/// <summary>
	/// What a ZallaLio server version offers, and the syncers it creates for each kind of item.
	/// </summary>
	public interface IZallaLioServer
	{
		ISyncronizable CreateCalendars();

		ISyncronizable CreateCalendars(
			Microsoft.Office.Interop.Outlook.Application App,
			Microsoft.Office.Interop.Outlook.NameSpace NS,
			SyncInfo syncInfo,
			Microsoft.Office.Interop.Outlook.MAPIFolder folder,
			Status conflictOwner);

		ISyncronizable CreateContacts();

		ISyncronizable CreateContacts(
			Microsoft.Office.Interop.Outlook.Application App,
			Microsoft.Office.Interop.Outlook.NameSpace NS,
			SyncInfo syncInfo,
			Microsoft.Office.Interop.Outlook.MAPIFolder folder,
			Status conflictOwner);

		ISyncronizable CreateTasks();

		ISyncronizable CreateTasks(
			Microsoft.Office.Interop.Outlook.Application App,
			Microsoft.Office.Interop.Outlook.NameSpace NS,
			SyncInfo syncInfo,
			Microsoft.Office.Interop.Outlook.MAPIFolder folder,
			Status conflictOwner);

		ISyncronizable CreateNotes();

		ISyncronizable CreateNotes(
			Microsoft.Office.Interop.Outlook.Application App,
			Microsoft.Office.Interop.Outlook.NameSpace NS,
			SyncInfo syncInfo,
			Microsoft.Office.Interop.Outlook.MAPIFolder folder,
			Status conflictOwner);

		string ErrorMessage { get; }

		bool FreeBusyEnabled { get; }

		bool IsShareFoldersEnabled();

		bool IsValidFolder(SyncFolderClass folder);

		/// <summary>
		/// Takes the whole account, where IsValidFolder takes a single folder pair.
		/// </summary>
		bool IsValidFolders(SyncInfo account);

		void SetDefaultFolders(SyncInfo account);

		bool HasNotes();
	}
}
