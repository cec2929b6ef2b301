/*
 * Chooses which server implementation to use from the version number a remote service reports, and
 * provides two implementations of the server interface. CreateServer asks the service for its
 * version and returns null if that call fails. For versions above 3.1.2341 it returns
 * ServerVersion2, which hands the service wrapper to each synchronizer it builds, and for the rest
 * it returns ServerVersion1. The two implementations differ in which synchronizer classes they
 * construct and in the capabilities they report: notes, free/busy and shared folders. Three plain
 * holder classes at the end carry folder names and identifiers.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
  public class ServerManager
  {
    private static object syncObject = new object();
    private static volatile ServerManager instance;
    private ServerManager()
    {
    }
    /// <summary>
    /// Double-checked creation of the single instance. The volatile read lets the outer check skip
    /// the lock once the instance exists, and the inner check stops two threads that both saw null
    /// from each creating one.
    /// </summary>
    private static ServerManager Current
    {
      get
      {
        if (instance == null)
        {
          lock (syncObject)
          {
            if (instance == null)
            {
              instance = new ServerManager();
            }
          }
        }

        return instance;
      }
    }
    
    /// <summary>
    /// Any failure of the wrapper's version call yields null, so callers get no server object in
    /// that case. The version string is parsed outside the try, so a string Version cannot parse
    /// throws to the caller.
    /// </summary>
    public static IZallaLioServer CreateServer(Uri serverAddress)
    {
      ServiceWrapper service = new ServiceWrapper(serverAddress);
      string serverVersion;
      try
      {
        serverVersion = service.Service.VersionNumber();
      }
      catch (System.Exception)
      {
        return null;
      }
      Version version = new Version(serverVersion);
      // The comparison is strictly greater. "3.1.2341" gets ServerVersion1, while "3.1.2342" or
      // "3.2" gets ServerVersion2.
      if (version > new Version(3, 1, 2341))
      {
        return new ServerVersion2(service);
      }
      else
      {
        // The older implementation does not keep the service wrapper, so its synchronizers are
        // built without it.
        return new ServerVersion1();
      }
    }
  }

  /// <summary>
  /// Implementation for older servers. It builds the non-Ex synchronizers, has no notes support,
  /// and reports free/busy and shared folders as off.
  /// </summary>
  public class ServerVersion1 : IZallaLioServer
  {
    public ServerVersion1()
    {
    }

    #region Factory methods.

    public ISyncronizable CreateCalendars()
    {
      return new Calendars();
    }

    public ISyncronizable CreateCalendars(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new Calendars(App, NS, syncInfo, folder, conflictOwner);
    }

    public ISyncronizable CreateContacts()
    {
      return new Contacts();
    }

    public ISyncronizable CreateContacts(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new Contacts(App, NS, syncInfo, folder, conflictOwner);
    }

    public ISyncronizable CreateTasks()
    {
      return new Tasks();
    }

    public ISyncronizable CreateTasks(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new Tasks(App, NS, syncInfo, folder, conflictOwner);
    }

    /// <summary>
    /// Both notes factories return null here and HasNotes reports false. A caller that uses the
    /// result without checking HasNotes gets null.
    /// </summary>
    public ISyncronizable CreateNotes()
    {
      return null;
    }

    public ISyncronizable CreateNotes(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return null;
    }
    #endregion

    #region IZallaLioServer Members

    public string ErrorMessage
    {
      get
      {
        // A fixed message; no server error is captured.
        return "Error from server 1";
      }
    }

    public bool FreeBusyEnabled
    {
      get
      {
        return false;
      }
    }

    public bool IsShareFoldersEnabled()
    {
      return false;
    }

    public bool IsValidFolder(SyncFolderClass folder)
    {
      return false;
    }

    public bool IsValidFolders(SyncInfo account)
    {
      return true;
    }

    public void SetDefaultFolders(SyncInfo account)
    {
    }

    public bool HasNotes()
    {
      return false;
    }
    #endregion
  }

  /// <summary>
  /// Implementation for newer servers. Each synchronizer it builds receives the stored
  /// ServiceWrapper, notes are supported, and free/busy and shared folders are reported as
  /// available.
  /// </summary>
  public class ServerVersion2 : IZallaLioServer
  {
    /// <summary>
    /// Wrapper that CreateServer created and version-checked. It is shared by every synchronizer
    /// this instance creates.
    /// </summary>
    private ServiceWrapper _serviceWrapper;

    public ServerVersion2(ServiceWrapper serviceWrapper)
    {
      _serviceWrapper = serviceWrapper;
    }

    #region Factory methods.

    public ISyncronizable CreateCalendars()
    {
      return new CalendarsEx();
    }

    public ISyncronizable CreateCalendars(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new CalendarsEx(App, NS, syncInfo, folder, conflictOwner, _serviceWrapper);
    }

    public ISyncronizable CreateContacts()
    {
      return new ContactsEx();
    }

    public ISyncronizable CreateContacts(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new ContactsEx(App, NS, syncInfo, folder, conflictOwner, _serviceWrapper);
    }

    public ISyncronizable CreateTasks()
    {
      return new TasksEx();
    }

    public ISyncronizable CreateTasks(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new TasksEx(App, NS, syncInfo, folder, conflictOwner, _serviceWrapper);
    }

    public ISyncronizable CreateNotes()
    {
      return new NotesEx();
    }

    public ISyncronizable CreateNotes(
      Microsoft.Office.Interop.Outlook.Application App,
      Microsoft.Office.Interop.Outlook.NameSpace NS,
      SyncInfo syncInfo,
      Microsoft.Office.Interop.Outlook.MAPIFolder folder,
      Status conflictOwner)
    {
      return new NotesEx(App, NS, syncInfo, folder, conflictOwner, _serviceWrapper);
    }
    #endregion

    #region IZallaLioServer Members

    public string ErrorMessage
    {
      get 
      {
        return string.Empty;
      }
    }

    public bool FreeBusyEnabled
    {
      get 
      {
        return true;
      }
    }

    public bool IsShareFoldersEnabled()
    {
      return true;
    }

    public bool IsValidFolder(SyncFolderClass folder)
    {
      return false;
    }

    public bool IsValidFolders(SyncInfo account)
    {
      return true;
    }

    public void SetDefaultFolders(SyncInfo account)
    {
    }

    public bool HasNotes()
    {
      return true;
    }

    #endregion
  }

  /// <summary>
  /// Groups a name with an Outlook-side folder and a server-side folder; only the parameterless
  /// constructor is declared.
  /// </summary>
  public class Folder
  {
    private string _name;
    private OutlookFolder _outlookfolder;
    private WelveVex.ZallaLioFolder _zallalioFolder;

    public Folder()
    {
    }
  }

  /// <summary>
  /// Holds the same three values FolderSelection copies from a picked Outlook folder: name, entry
  /// ID and store ID.
  /// </summary>
  public class OutlookFolder
  {
    private string _name;
    private string _entryId;
    private string _storeId;

    public OutlookFolder()
    {
    }
  }

  /// <summary>
  /// Describes a server folder by name, owner, default item type and read-only flag.
  /// </summary>
  public class ZallaLioFolder
  {
    private string _name;
    private string _ownerName;
    private WelveVex.ZallaLioService.FolderItemType _itemType;
    private bool _readOnly;

    public ZallaLioFolder()
    {
    }
  }
}
