using System.Collections;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

namespace WelveVex
{
	public class Events
	{
		private static Explorer _explorer;

		public Events()
		{
		}
		/// <summary>
		/// Shared static list, so every instance and caller reads and writes the same buttons.
		/// </summary>
		public static ArrayList syncButtons = new ArrayList();

		/// <summary>
		/// Hooks the bar's buttons: the ZallaLio Sync menu and each entry of the Synchronize menu.
		/// </summary>
		public static void RegisterEvents(Explorer explorer)
		{
			_explorer = explorer;
			OfficeUI.SettingsWizardButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(SettingsWizardButton_Click);
			OfficeUI.HelpButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(HelpButton_Click);
			OfficeUI.AboutButton.Click += new Office._CommandBarButtonEvents_ClickEventHandler(AboutButton_Click);
			RegisterSyncButtons();
		}

		/// <summary>
		/// Hooks the availability button of an appointment's inspector.
		/// </summary>
		public static void RegisterInspectorEvents(Inspector inspector)
		{
			OfficeUI.InspectorButton.Click += delegate(Office.CommandBarButton ctrl, ref bool cancelDefault)
			{
				new Availability((AppointmentItem)inspector.CurrentItem).ShowDialog();
			};
		}

		/// <summary>
		/// The Synchronize menu's entries are kept in syncButtons so that they go on firing.
		/// </summary>
		private static void RegisterSyncButtons()
		{
			syncButtons.Clear();
			for (int i = 1; i <= OfficeUI.SyncMenu.Controls.Count; i++)
			{
				Office.CommandBarButton button = (Office.CommandBarButton)OfficeUI.SyncMenu.Controls[i];
				button.Click += new Office._CommandBarButtonEvents_ClickEventHandler(SyncButton_Click);
				syncButtons.Add(button);
			}
		}

		private static void SettingsWizardButton_Click(Office.CommandBarButton ctrl, ref bool cancelDefault)
		{
			new SettingsWizard(_explorer, Connect.Accounts).ShowDialog();
			OfficeUI.CreateSyncMenu();
			RegisterSyncButtons();
		}

		/// <summary>
		/// An account's entry carries the account's Index in its Tag; "No accounts configured"
		/// has none and opens Account Settings.
		/// </summary>
		private static void SyncButton_Click(Office.CommandBarButton ctrl, ref bool cancelDefault)
		{
			if (string.IsNullOrEmpty(ctrl.Tag))
			{
				SettingsWizardButton_Click(ctrl, ref cancelDefault);
				return;
			}
			foreach (SyncInfo account in Connect.Accounts)
			{
				if (account.Index.ToString() == ctrl.Tag)
				{
					SyncronizeManager.Current.Syncronize(account);
				}
			}
		}

		private static void HelpButton_Click(Office.CommandBarButton ctrl, ref bool cancelDefault)
		{
			MessageBox.Show("Use ZallaLio Sync > Account Settings to add the ZallaLio accounts to synchronize, with the "
				+ "server address, your e-mail address and password, the folders and when to synchronize.\r\n\r\n"
				+ "Synchronize > <account> synchronizes that account's contacts, calendar, tasks and notes now.\r\n\r\n"
				+ "ZallaLio Availability, in an appointment's window, shows when its attendees are busy.",
				"ZallaLio Sync Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private static void AboutButton_Click(Office.CommandBarButton ctrl, ref bool cancelDefault)
		{
			MessageBox.Show("ZallaLio Sync for Outlook\r\nVersion " + Connect.VersionString,
				"About ZallaLio Sync", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
}
