/*
 * Builds and rebuilds the add-in's Outlook toolbar: a "ZallaLio Sync" bar holding a file popup and
 * a Synchronize popup with one button per saved sync entry, plus a one-button bar on item
 * inspectors. Each builder first deletes the control it last created, whose reference is kept in a
 * static field, so calling it again replaces rather than duplicates. CreateBar must run before the
 * menu builders, because they add to SyncCommandBar. Bar position and sync entries are read from
 * XML files under the user's profile. Failures are logged and flushed, except for the inspector
 * methods, which discard them.
 */
using System;
using System.IO;
using System.Reflection;

using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
	public class OfficeUI
	{
		/// <summary>
		/// Static, so one set of references is shared by every explorer; a bar built for a second
		/// explorer replaces the reference to the first.
		/// </summary>
		public static Office.CommandBar SyncCommandBar;

		public static Office.CommandBar InspectorCommandBar;

		public static Office.CommandBarPopup FileMenu;
		public static Office.CommandBarPopup SyncMenu;

		public static Office.CommandBarButton AboutButton;
		public static Office.CommandBarButton HelpButton;
		public static Office.CommandBarButton SettingsWizardButton;

		public static Office.CommandBarButton InspectorButton;

		/// <summary>
		/// Set only by CreateSyncMenu: true when at least one sync entry was loaded, otherwise
		/// false.
		/// </summary>
		public static bool IsAccounts;

		public static void CreateBar(Outlook.Explorer currentExplorer)
		{
			try
			{
				// Removing the old bar first stops a second "ZallaLio Sync" bar from being
				// added each time CreateBar runs.
				DeleteBar(currentExplorer);

				// HOMEDRIVE and HOMEPATH are joined directly, e.g. "C:" + "\Users\x" gives
				// "C:\Users\x\Local Settings\...".
				PositionInfoClass PositionInfo = PositionInfoClass.LoadFromXml( Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\Settings.xml");

				// Create the new bar (kinda like a toolbar strip)
				SyncCommandBar = currentExplorer.CommandBars.Add("ZallaLio Sync", PositionInfo.position, Type.Missing, true);

				// Row, offsets and visibility are restored from the saved settings, so the bar
				// reappears where the user last left it.
				SyncCommandBar.RowIndex = PositionInfo.rowIndex;
				SyncCommandBar.Left = PositionInfo.left;
				SyncCommandBar.Top = PositionInfo.top;
				SyncCommandBar.Visible = PositionInfo.visible;

				// Create File Commands
				CreateFileMenu();

				// Create Sync Commands
				CreateSyncMenu();
			}
			catch (Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}

		}

		public static void CreateFileMenu()
		{
			try
			{
				// Uses the stale FileMenu reference from the previous build; if that control is
				// already gone, Delete throws and the error is only logged.
				DeleteFileMenu();

				// Create the new popup on the new bar (dropdown menu)
				FileMenu = SyncCommandBar.Controls.Add(Office.MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarPopup;

				// Setup popup
				FileMenu.Caption = "ZallaLio Sync";
				// The "!<ProgID>" form makes Office route the click to the COM add-in registered
				// under that ProgID rather than to a macro.
				FileMenu.OnAction = "!<WelveVex.Connect>";

				// Create Settings Wizard button
				SettingsWizardButton = FileMenu.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarButton;

				// Setup Settings Wizard button
				SettingsWizardButton.Caption = "Account Settings";
				SettingsWizardButton.OnAction = "!<WelveVex.Connect>";

				// Create Help button
				HelpButton = FileMenu.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarButton;

				// Setup Help button
				HelpButton.Caption = "Help";
				HelpButton.OnAction = "!<WelveVex.Connect>";

				// Create About Button
				AboutButton = FileMenu.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarButton;

				// Setup About Button
				AboutButton.Caption = "About";
				AboutButton.OnAction = "!<WelveVex.Connect>";
			}
			catch (Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}

		}

		public static void CreateSyncMenu()
		{
			try
			{
				DeleteSyncMenu();

				// Create the new popup on the new bar
				SyncMenu = (Office.CommandBarPopup)SyncCommandBar.Controls.Add(Office.MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);

				// Setup popup
				SyncMenu.Caption = "Synchronize";

				// Load Sync Info
				SyncInfoCollection syncInfo = SyncInfoCollection.LoadFromXml(Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + "\\Local Settings\\Application Data\\EvbeDex\\WelveVex\\Outlook\\SyncInfo.xml");

				// Create the menu button
				Office.CommandBarButton item;
				// Stays true only when the loaded collection yields no entries, which triggers the
				// placeholder button below.
				bool empty = true;

				// Add sync info
				foreach (SyncInfo sync in syncInfo)
				{
					item = SyncMenu.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarButton;
					// Every button shares one OnAction, so the sync entry's Index stored as text
					// in Tag is what tells them apart.
					item.Tag = sync.Index.ToString();
					// A single & marks an accelerator key in an Office caption, so it is doubled
					// to show literally: "R&D" becomes "R&&D".
					item.Caption = sync.Name.Replace("&", "&&");
					item.OnAction = "!<WelveVex.Connect>";

					empty = false;
					IsAccounts = true;
				}

				// Add error message
				if (empty)
				{
					// The placeholder keeps the Synchronize popup from showing empty when no
					// accounts are configured.
					item = SyncMenu.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true) as Office.CommandBarButton;
					item.Caption = "No accounts configured";
					item.OnAction = "!<WelveVex.Connect>";
					IsAccounts = false;
				}
			}
			catch (Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}
		}

		public static void CreateInspectorMenu(Outlook.Inspector currentInspector)
		{
			try
			{
				DeleteInspectorMenu(currentInspector);

				// The last argument marks the bar temporary, so Office drops it when the
				// application closes.
				InspectorCommandBar = currentInspector.CommandBars.Add("ZallaLio Availability", Office.MsoBarPosition.msoBarTop, Type.Missing, true);
				InspectorCommandBar.Visible = true;

				InspectorButton = (Office.CommandBarButton)InspectorCommandBar.Controls.Add(Office.MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
				InspectorButton.Caption = "ZallaLio Availability";
			}
			catch (Exception) { }
		}

		public static void DeleteInspectorMenu(Outlook.Inspector currentInspector)
		{
			try
			{
				// Looks the bar up by name rather than through InspectorCommandBar; when none
				// exists the lookup throws, and the empty catch lets the first build go ahead.
				currentInspector.CommandBars["ZallaLio Availability"].Delete();
			}
			catch (Exception) { }
		}

		public static void DeleteBar(Outlook.Explorer currentExplorer)
		{
			try
			{
				// The explorer argument is not used; only the bar remembered from the last
				// CreateBar is deleted.
				if (SyncCommandBar != null) {
					SyncCommandBar.Delete();
					}
			}
			catch
				(Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}
		}

		private static void DeleteFileMenu()
		{
			try
			{
				if (FileMenu != null)
					FileMenu.Delete(true);
			}
			catch
				(Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}
		}

		private static void DeleteSyncMenu()
		{
			try
			{
				if (SyncMenu != null)
					SyncMenu.Delete(true);
			}
			catch
				(Exception ex)
			{
				Log.Add(ex.ToString(), LogLevels.Exception);
				Log.Flush();
			}
		}
	}
}
