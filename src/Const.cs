#region Include Directives
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Extensibility;
using Microsoft.Office.Interop.Outlook;
#endregion

namespace WelveVex
{
	/// <summary>
	/// Purpose of this class is to hold all of the constants 
	/// </summary>
	public class Const
	{
		/// <summary>
		/// Text to be displayed on the Sync bar
		/// </summary>
		public const string SyncBarText = "ZallaLio Sync";

		/// <summary>
		/// Text to be displayed on the Inspector bar
		/// </summary>
		public const string InspectorBarText = "ZallaLio Availability";

		/// <summary>
		/// Text to be displayed for the About TB button and menu button
		/// </summary>
		public const string AboutButtonCaption = "About";

		/// <summary>
		/// Text to be displayed for the Help TB button and menu button
		/// </summary>
		public const string HelpButtonCaption = "Help";

		/// <summary>
		/// Text to be displayed for the settings wizard TB button and menu button
		/// </summary>
		public const string SettingsWizardButtonCaption = "Account Settings";

		/// <summary>
		/// Text to be displayed for the empty TB button and empty menu button
		/// </summary>
		public const string EmptyButtonCaption = "No accounts configured";

		/// <summary>
		/// Text to be displayed for the reminder inspector TB button and reminder inspector menu button
		/// </summary>
		public const string InspectorButtonCaption = "ZallaLio Availability";

		/// <summary>
		/// Text to be displayed for the main menu item "File"
		/// </summary>
		public const string FileMenuCaption = "ZallaLio Sync";

		/// <summary>
		/// Text to be displayed for the file menu item "Synchronize"
		/// </summary>
		public const string SyncMenuCaption = "Synchronize";

		/// <summary>
		/// Path to all addin data from user profile root
		/// </summary>
		public const string DataPath = "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\";

		/// <summary>
		/// Path to the service
		/// </summary>
		public const string ServicePath = "Services/svcOutlookAddin.asmx";

		/// <summary>
		/// Path to the free busy files
		/// </summary>
		public const string FreeBusyPath = "FreeBusy/Default.aspx";

		/// <summary>
		/// Name of the debug file in the data folder
		/// </summary>
		public const string DebugFileName = "Debug.txt";

		/// <summary>
		/// Name of the log file in the data folder
		/// </summary>
		public const string LogFileName = "Log.txt";

		/// <summary>
		/// Name of the sync info file in the data folder
		/// </summary>
		public const string SyncInfoFileName = "SyncInfo.xml";

		/// <summary>
		/// Name of the settings file in the data folder
		/// </summary>
		public const string SettingsFileName = "Settings.xml";

		/// <summary>
		/// Default constructor
		/// </summary>
		public Const(){}

		/// <summary>
		/// Date the is the none value in Outlook
		/// </summary>
		public static DateTime OutlookNoneDateTime = new DateTime(4501, 1, 1, 0, 0, 0);
	}
}
