// The host's part: a short program that does what Outlook does with an add-in. It creates the
// stand-in Application on its store file, creates the class registered under the ProgId
// WelveVex.Connect as COM would, connects it at startup, runs the explorer window and, when that
// closes, shuts the add-in down and saves the store.
// Store file: the first argument, else OUTLOOK_STORE, else OutlookStore.xml in the current folder.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Extensibility;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			string store = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("OUTLOOK_STORE") ?? "OutlookStore.xml";
			System.Windows.Forms.Application.EnableVisualStyles();
			Application application = new Application(Path.GetFullPath(store));
			Explorer explorer = application.Explorers.Add(application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar), 0);

			IDTExtensibility2 addIn = CreateAddIn("WelveVex.Connect");
			Array custom = new object[0];
			addIn.OnConnection(application, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
			addIn.OnStartupComplete(ref custom);

			// The add-in's own Close handlers run first; then the window's loop ends.
			((ExplorerEvents_10_Event)explorer).Close += delegate { System.Windows.Forms.Application.ExitThread(); };
			explorer.Display();
			System.Windows.Forms.Application.Run();

			addIn.OnBeginShutdown(ref custom);
			addIn.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			application.SaveStore();
		}

		/// <summary>
		/// Finds the add-in class by its ProgId in the add-in assembly beside this program.
		/// </summary>
		public static IDTExtensibility2 CreateAddIn(string progId)
		{
			Assembly assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelveVex.dll"));
			foreach (Type type in assembly.GetTypes())
			{
				ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(type, typeof(ProgIdAttribute));
				if (attribute != null && attribute.Value == progId)
				{
					return (IDTExtensibility2)Activator.CreateInstance(type);
				}
			}
			throw new InvalidOperationException("No class is registered as " + progId);
		}
	}
}
