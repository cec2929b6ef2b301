/*
 * Hosts the Outlook COM add-in through IDTExtensibility2. The host first calls OnConnection, which
 * stores the Application in a static field. It then calls OnStartupComplete, which builds the
 * command bar, registers explorer events and starts SyncronizeManager. The constructor reads the
 * settings file only to choose how Log is initialized, and it also sets VersionString from the
 * assembly version. Accounts and Settings each load a per-user XML file once, under a lock, and
 * fall back to a fresh object if loading fails. Shutdown is handed to EventListener as a callback;
 * it stops synchronization and saves the command bar's placement through the shared Settings
 * instance.
 */
using System;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Interop.Outlook;
using Application = Microsoft.Office.Interop.Outlook.Application;
namespace WelveVex
{
	/// <summary>
	///   The object for implementing an Add-in.
	/// </summary>
	[GuidAttribute("A2B41783-16B4-4444-87CC-A0AE0449973D"), ProgId("WelveVex.Connect")]
	public class Connect : Object, Extensibility.IDTExtensibility2
    {

        #region Fields
        /// <summary>
        /// Static so that other classes can reach the host Application; it is set in OnConnection
        /// and cleared at the end of Shutdown.
        /// </summary>
        public static Application applicationObject;

        private EventListener eventListener;

        public static string VersionString;
		private static object accountsLockObject = new object();
		/// <summary>
		/// Volatile so that a thread skipping the lock in Accounts still sees the reference once
		/// another thread has assigned it.
		/// </summary>
		private static volatile SyncInfoCollection _accounts;
		private static object settingsLockObject = new object();
		private static volatile PositionInfoClass _settings;

		#endregion

		#region Constructor
		/// <summary>
		///		Implements the constructor for the Add-in object.
		///		Place your initialization code within this method.
		/// </summary>
		public Connect()
		{
			Version v = Assembly.GetExecutingAssembly().GetName().Version;
			VersionString = v.Major.ToString() + "." + v.Minor.ToString() + "." + v.Build.ToString();
            // This instance is separate from the one the Settings property caches and is used here
            // only for its IsLogging flag. The path starts with HOMEDRIVE followed by HOMEPATH,
            // e.g. "C:" + "\home" gives "C:\home\Local Settings\...\Settings.xml".
            PositionInfoClass poi = PositionInfoClass.LoadFromXml(System.Environment.GetEnvironmentVariable("HOMEDRIVE") + System.Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\Settings.xml");
            
            string fileDir = (System.Environment.GetEnvironmentVariable("HOMEDRIVE") + System.Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\");
            string fileSpec = Path.Combine(fileDir, "Log.txt");
            // When the file cannot be read, LoadFromXml returns defaults with IsLogging left
            // false, so a missing settings file takes the else branch.
            if (poi.IsLogging == true)
            {
                Log.Initialize(fileSpec, -1000);
            }
            else
            {
                Log.Initialize(fileSpec, int.MaxValue);
            }

        }
		#endregion
		#region IDTExtensibility2 Members

		public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			applicationObject = (Application)application;
			// The listener receives Shutdown as a delegate; which Outlook event triggers it is
			// decided inside EventListener.
			eventListener = new EventListener(applicationObject, new EventListener.Shutdown(this.Shutdown));
		}

		public void OnDisconnection(Extensibility.ext_DisconnectMode disconnectMode, ref System.Array custom) 
		{
            Log.Add("Connect:OnDisconnection()", LogLevels.DetailedDebug);
            Log.Flush();
            // The host calls OnBeginShutdown itself when it is shutting down, so it is called here
            // only for other disconnect modes, giving one call per disconnection.
            if(disconnectMode != Extensibility.ext_DisconnectMode.ext_dm_HostShutdown)
                this.OnBeginShutdown(ref custom);
		}
		
		public void OnAddInsUpdate(ref System.Array custom)
		{

		}

		public void OnStartupComplete(ref System.Array custom)
		{
            Log.Add("Connect:OnStartupComplete()", LogLevels.DetailedDebug);
            Log.Flush();
            // Uses applicationObject, which OnConnection must already have set.
            OfficeUI.CreateBar(applicationObject.ActiveExplorer());
            Events.RegisterEvents(applicationObject.ActiveExplorer());
            SyncronizeManager.Current.OnStartup();
		}
		
		public void OnBeginShutdown(ref System.Array custom)
		{
		}

		
		public void Shutdown()
		{
            Log.Add("Connect:Shutdown()", LogLevels.DetailedDebug);
            Log.Flush();
			SyncronizeManager.Current.OnShutdown();

			// Updates the shared cached instance rather than a new one, so Save writes to the path
			// LoadFromXml recorded for it.
			PositionInfoClass posInfoClass = Connect.Settings;
			posInfoClass.position = OfficeUI.SyncCommandBar.Position;
			posInfoClass.rowIndex = OfficeUI.SyncCommandBar.RowIndex;
			posInfoClass.left = OfficeUI.SyncCommandBar.Left;
			posInfoClass.top = OfficeUI.SyncCommandBar.Top;
			posInfoClass.visible = OfficeUI.SyncCommandBar.Visible;
			posInfoClass.Save();
			// Cleared only after the bar values are read; any later use of the static field sees
			// null.
			applicationObject = null;
			GC.Collect();
		}
		#endregion Imported Events

		#region PROPERTIES
		public static SyncInfoCollection Accounts
		{
			get
			{
				// Only allow one thread to poll the data.  
				if (_accounts == null)
				{
					// Double-checked locking. The outer test skips the lock once the collection is
					// loaded, and the inner test stops a thread that waited on the lock from
					// loading the file a second time.
					System.Threading.Monitor.Enter(accountsLockObject);
					try
					{
						// If another thread beat us into creating
						// an instance, _accounts will not be null.
						if (_accounts == null)
						{
							string filespec = Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\SyncInfo.xml";
							try
							{
								_accounts = SyncInfoCollection.LoadFromXml(filespec);
							}
							catch (Exception)
							{
								Log.Add("Failed to load accounts file. Creating new file.", LogLevels.DetailedDebug);
								Log.Flush();
								// A failed load leaves an empty collection in memory; nothing is
								// written to disk here.
								_accounts = new SyncInfoCollection();

							}
						}
					}
					finally
					{
						System.Threading.Monitor.Exit(accountsLockObject);
					}
				}
				return _accounts;
			}
		}

		public static PositionInfoClass Settings
		{
			get
			{
				// Only allow one thread to poll the data.  
				if (_settings == null)
				{
					// Same double-checked pattern as Accounts, with its own lock object so the two
					// properties never block each other.
					System.Threading.Monitor.Enter(settingsLockObject);
					try
					{
						// If another thread beat us into creating
						// an instance, _settings will not be null.
						if (_settings == null)
						{
							string filespec = Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\Settings.xml";
							try
							{
								_settings = PositionInfoClass.LoadFromXml(filespec);
							}
							catch (Exception)
							{
								Log.Add("Failed to load settings file. Creating new file.", LogLevels.DetailedDebug);
								Log.Flush();
								_settings = new PositionInfoClass();

							}
						}
					}
					finally
					{
						System.Threading.Monitor.Exit(settingsLockObject);
					}
				}
				return _settings;
			}
		}
		#endregion PROPERTIES
		#region PUBLIC PROPERTIES
		public static bool AlreadyNagged = false;
		#endregion
		#region PRIVATE METHODS
		private void oEvent_Quit()
		{
		}
		#endregion
	}
}
