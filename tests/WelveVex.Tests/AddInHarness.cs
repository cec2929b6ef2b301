using System;
using System.IO;
using System.Reflection;
using Extensibility;
using Microsoft.Office.Interop.Outlook;

namespace WelveVex.Tests
{
	/// <summary>
	/// Starts the add-in in the Outlook stand-in as the host's part does, on a fresh data folder.
	/// </summary>
	public static class AddInHarness
	{
		/// <summary>
		/// A new empty HOMEPATH; the add-in's accounts and settings, read once, are read anew.
		/// </summary>
		public static string FreshHome()
		{
			string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(home);
			Environment.SetEnvironmentVariable("HOMEPATH", home);
			typeof(Connect).GetField("_accounts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			typeof(Connect).GetField("_settings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			return home;
		}

		public static string DataFile(string name)
		{
			return Environment.GetEnvironmentVariable("HOMEPATH") + "/Local Settings/Application Data/EvbeDex/WelveVex/Outlook/" + name;
		}

		/// <summary>
		/// Saves these accounts where the add-in reads them.
		/// </summary>
		public static void SaveAccounts(params SyncInfo[] accounts)
		{
			SyncInfoCollection collection = SyncInfoCollection.LoadFromXml(DataFile("SyncInfo.xml"));
			foreach (SyncInfo account in accounts)
			{
				collection.Add(account);
			}
			collection.Save();
		}

		public static Microsoft.Office.Interop.Outlook.Application Start(out Explorer explorer, string store = null)
		{
			Microsoft.Office.Interop.Outlook.Application outlook = SyncHarness.NewOutlook(store);
			explorer = outlook.Explorers.Add(outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar), 0);
			IDTExtensibility2 addIn = OutlookHost.Program.CreateAddIn("WelveVex.Connect");
			Array custom = new object[0];
			addIn.OnConnection(outlook, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
			addIn.OnStartupComplete(ref custom);
			return outlook;
		}
	}
}
