/*
 * Drives the settings wizard the way a user would, reaching its private controls by reflection,
 * then checks what the wizard saved to SyncInfo.xml in the add-in's data folder. Each test first
 * calls AddInHarness.FreshHome and then starts the add-in, so any saved file comes only from that
 * test. The "Server" collection makes these tests run one after another rather than in parallel
 * with the others in it.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using WelveVex.Controls;
using WelveVex.Gui.Wizard;
using Xunit;

namespace WelveVex.Tests
{
	[Collection("Server")]
	public class WizardTests
	{
		/// <summary>
		/// Reads a non-public instance field by name. A misspelt name makes GetField return null,
		/// so GetValue throws NullReferenceException; a wrong T fails at the cast.
		/// </summary>
		private static T Field<T>(SettingsWizard wizard, string name)
		{
			return (T)typeof(SettingsWizard).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
		}

		/// <summary>
		/// Opens Account Settings as its button does, adds an account and fills the server page.
		/// </summary>
		private static SettingsWizard AddAccount(Explorer explorer, string name, string url, string user, string password)
		{
			SettingsWizard wizard = new SettingsWizard(explorer, Connect.Accounts);
			wizard.Show();
			// Lets the shown form handle its pending messages before its controls are clicked and
			// filled.
			System.Windows.Forms.Application.DoEvents();
			Field<Button>(wizard, "AddAccount").PerformClick();
			Field<TextBox>(wizard, "AccountName").Text = name;
			Field<TextBox>(wizard, "ZallaLioAddress").Text = url;
			Field<TextBox>(wizard, "Username").Text = user;
			Field<TextBox>(wizard, "Password").Text = password;
			return wizard;
		}

		[Fact]
		public void AccountAddedThroughTheWizardIsSaved()
		{
			AddInHarness.FreshHome();
			Explorer explorer;
			Microsoft.Office.Interop.Outlook.Application outlook = AddInHarness.Start(out explorer);
			using (SettingsWizard wizard = AddAccount(explorer, "Office", ServerFixture.NewUrl, "alice@example.com", "alice-pass"))
			{
				// Each Next steps one page: server check, folder choice, sync times, accounts
				// list, then out of the wizard.
				Wizard pages = Field<Wizard>(wizard, "WizardControl");
				pages.Next();
				// Expects a successful connection and login report from the first Next.
				Assert.Equal("Connecting...Connected\nLogin...Passed\n", Field<RichTextBox>(wizard, "ServerConnection").Text);
				Assert.StartsWith("Version 3.1.2500", Field<RichTextBox>(wizard, "ServerReport").Text);
				Assert.True(pages.NextEnabled);
				pages.Next();
				Assert.Equal("My Calendar", Field<FolderSelection>(wizard, "CalendarFolders").FolderInfo.ZallaLioFolder.Name);
				pages.Next();
				Field<RadioButton>(wizard, "SyncShutdownPrompt").Checked = true;
				pages.Next();
				// The fourth Next returns to the accounts page, where the new account is listed
				// first.
				Assert.Same(Field<WizardPage>(wizard, "AccountsPage"), pages.Page);
				Assert.Equal("Office", Field<ListView>(wizard, "AccountsView").Items[0].Text);
				pages.Next();
			}

			// The account saved by the last Next is read back from disk to confirm the wizard
			// stored what was entered.
			SyncInfo saved = SyncInfoCollection.LoadFromXml(AddInHarness.DataFile("SyncInfo.xml"))[0];
			Assert.Equal("Office", saved.Name);
			Assert.Equal("alice-pass", saved.Password);
			Assert.Equal(SyncInfo.SyncTime.Prompt, saved.SyncShutdown);
			Assert.Equal(outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).EntryID, saved.CalendarFolderInfo.EntryID);
			Assert.Equal("alice@example.com", saved.TaskFolderInfo.ZallaLioFolder.OwnerName);
		}

		/// <summary>
		/// A blank name, an address without http:// or https:// and a blank user are marked, and
		/// the wizard goes back to the server page without saving.
		/// </summary>
		[Fact]
		public void ServerPageMarksWhatIsMissing()
		{
			AddInHarness.FreshHome();
			Explorer explorer;
			AddInHarness.Start(out explorer);
			using (SettingsWizard wizard = AddAccount(explorer, "", "HTTP://127.0.0.1:5191/", "alice@example.com", "alice-pass"))
			{
				Wizard pages = Field<Wizard>(wizard, "WizardControl");
				// Despite four Next calls the wizard stays on the server page, because failed
				// checks send it back there.
				pages.Next();
				pages.Next();
				pages.Next();
				pages.Next();
				Assert.Same(Field<WizardPage>(wizard, "ServerPage"), pages.Page);
				ErrorProvider errors = Field<ErrorProvider>(wizard, "Errors");
				Assert.Equal("Name cannot be blank", errors.GetError(Field<TextBox>(wizard, "AccountName")));
				Assert.Equal("URL should start with 'http://' or 'https://'", errors.GetError(Field<TextBox>(wizard, "ZallaLioAddress")));

				Field<TextBox>(wizard, "Username").Text = "";
				// Runs the checks again without paging, so the blanked user is marked as well.
				typeof(SettingsWizard).GetMethod("ValidateAccount", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizard, null);
				Assert.Equal("Email Address cannot be blank", errors.GetError(Field<TextBox>(wizard, "Username")));
			}
			// No file is written, because the wizard was disposed without a valid account.
			Assert.False(File.Exists(AddInHarness.DataFile("SyncInfo.xml")));
		}

		/// <summary>
		/// Changing an account's notes folder through the folder picker drops the notes' links
		/// and keeps the tasks'.
		/// </summary>
		[Fact]
		public void ChangingAFolderDropsOnlyItsLinks()
		{
			AddInHarness.FreshHome();
			string store = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".xml");
			// Index 0 of the store is "NOTES" and index 1 is "OLD-NOTES", so the picker's index 1
			// below selects "OLD-NOTES".
			File.WriteAllText(store, "<Store><Folder Name=\"Notes\" EntryID=\"NOTES\" DefaultItemType=\"olNoteItem\" Kind=\"olFolderNotes\" /><Folder Name=\"Old Notes\" EntryID=\"OLD-NOTES\" DefaultItemType=\"olNoteItem\" Kind=\"olFolderNotes\" /></Store>");
			SyncInfo account = SyncHarness.Account(SyncHarness.NewOutlook(store), ServerFixture.NewUrl, "alice@example.com");
			account.SyncStartup = SyncInfo.SyncTime.Never;
			// One link of each type is saved, so the counts checked at the end show which type's
			// links were dropped.
			account.GuidMapper.CreateMap(GuidMapType.Note).OutlookGuid = "note-entry-id";
			account.GuidMapper.CreateMap(GuidMapType.Task).OutlookGuid = "task-entry-id";
			AddInHarness.SaveAccounts(account);
			Explorer explorer;
			AddInHarness.Start(out explorer, store);
			using (SettingsWizard wizard = new SettingsWizard(explorer, Connect.Accounts))
			{
				wizard.Show();
				System.Windows.Forms.Application.DoEvents();
				Field<Button>(wizard, "ChangeAccount").PerformClick();
				Wizard pages = Field<Wizard>(wizard, "WizardControl");
				pages.Next();
				pages.Next();
				FolderSelection notes = Field<FolderSelection>(wizard, "NotesFolders");
				using (new FormWatcher(form =>
				{
					if (form.Text != "Select Folder")
					{
						return false;
					}
					((ListBox)form.Controls[0]).SelectedIndex = 1;
					return FormWatcher.Press(form, "OK");
				}))
				{
					((Button)typeof(FolderSelection).GetField("OutlookFolderSelect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(notes)).PerformClick();
				}
				pages.Next();
				pages.Next();
			}

			SyncInfo saved = SyncInfoCollection.LoadFromXml(AddInHarness.DataFile("SyncInfo.xml"))[0];
			Assert.Equal("OLD-NOTES", saved.NoteFolderInfo.EntryID);
			// The notes link is gone after the notes folder changed, while the task link stays.
			Assert.Equal(0, saved.GuidMapper.Count(GuidMapType.Note));
			Assert.Equal(1, saved.GuidMapper.Count(GuidMapType.Task));
		}
	}
}
