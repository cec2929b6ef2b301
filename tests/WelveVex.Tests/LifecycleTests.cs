/*
 * Exercises the add-in as the host loads it. AddInHarness.FreshHome resets its data and
 * SaveAccounts writes the accounts. Start then loads the add-in and returns Outlook with its
 * Explorer, after which OfficeUI exposes the built bar, menus and buttons. Windows the add-in
 * opens are handled by a FormWatcher, which keeps offering each visible, not yet handled form to a
 * handler until the handler returns true. Placement and accounts saved before Start are what the
 * tests then see the add-in use.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using Office = Microsoft.Office.Core;

namespace WelveVex.Tests
{
	/// <summary>
	/// Shares the single ServerFixture with the other server-bound classes, so the sync entries
	/// have live servers to reach.
	/// </summary>
	[Collection("Server")]
	public class LifecycleTests
	{
		/// <summary>
		/// Builds an account in memory only. SyncStartup and SyncShutdown decide whether it syncs,
		/// asks first or stays idle when Outlook opens and closes.
		/// </summary>
		private static SyncInfo NewAccount(string name, string url, string user, string password, SyncInfo.SyncTime startup, SyncInfo.SyncTime shutdown)
		{
			SyncInfo account = new SyncInfo();
			account.Name = name;
			account.Url = url;
			account.Username = user;
			account.Password = password;
			account.SyncStartup = startup;
			account.SyncShutdown = shutdown;
			return account;
		}

		/// <summary>
		/// Office command bar controls are indexed from 1, so slot i reads control i + 1. A bar
		/// with no controls gives an empty array.
		/// </summary>
		private static string[] Captions(Office.CommandBarControls controls)
		{
			string[] captions = new string[controls.Count];
			for (int i = 0; i < captions.Length; i++)
			{
				captions[i] = controls[i + 1].Caption;
			}
			return captions;
		}

		/// <summary>
		/// Reads the finished Status window's rows, and presses Finish.
		/// </summary>
		private static bool FinishStatus(Form form, ArrayList rows)
		{
			Button finish = form.Controls[0].Controls["btnCancelFinish"] as Button;
			// Returning false leaves the window unhandled, so a Status window still running is
			// offered again on later ticks until its button reads "Finish".
			if (!(form is Status) || finish.Text != "Finish")
			{
				return false;
			}
			foreach (ListViewItem row in ((ListView)form.Controls[0].Controls["listView1"]).Items)
			{
				// Each row becomes "Name: state", the same shape as the expected strings joined
				// with "|".
				rows.Add(row.Text + ": " + row.SubItems[1].Text);
			}
			finish.PerformClick();
			return true;
		}

		/// <summary>
		/// Loaded as the host's part loads it, the add-in builds the bar where Settings.xml puts it.
		/// </summary>
		[Fact]
		public void AddInBuildsTheBar()
		{
			AddInHarness.FreshHome();
			// Writes a position and row into the data folder's Settings.xml before Start, so the
			// bar's asserted placement can only have come from that file.
			PositionInfoClass placement = PositionInfoClass.LoadFromXml(AddInHarness.DataFile("Settings.xml"));
			placement.position = Office.MsoBarPosition.msoBarTop;
			placement.rowIndex = 2;
			placement.Save();
			Explorer explorer;
			AddInHarness.Start(out explorer);

			Assert.Equal(Office.MsoBarPosition.msoBarTop, OfficeUI.SyncCommandBar.Position);
			Assert.Equal(2, OfficeUI.SyncCommandBar.RowIndex);
			Assert.Equal(new[] { "ZallaLio Sync", "Synchronize" }, Captions(OfficeUI.SyncCommandBar.Controls));
			Assert.Equal(new[] { "Account Settings", "Help", "About" }, Captions(OfficeUI.FileMenu.Controls));
			// With no accounts saved, the sync menu holds a single placeholder entry.
			Assert.Equal(new[] { "No accounts configured" }, Captions(OfficeUI.SyncMenu.Controls));
		}

		[Fact]
		public void AboutAndHelpAnswer()
		{
			AddInHarness.FreshHome();
			Explorer explorer;
			AddInHarness.Start(out explorer);
			// The watcher presses OK on each window as it shows, so Seen holds both titles in the
			// order the buttons opened them.
			using (FormWatcher watcher = new FormWatcher(form => FormWatcher.Press(form, "OK")))
			{
				OfficeUI.AboutButton.Execute();
				OfficeUI.HelpButton.Execute();
				Assert.Equal(new[] { "About ZallaLio Sync", "ZallaLio Sync Help" }, watcher.Seen);
			}
		}

		/// <summary>
		/// An account's entry runs its sync in the Status window: the licence is refused, a wrong
		/// password stops at Login, a server that does not answer at Connect.
		/// </summary>
		[Theory]
		[InlineData(ServerFixture.NewUrl, "grace-pass", "Connect: Finished|Login: Finished|License: No License - Please contact your domain administrator|Sync Contacts: Failed|Sync Calendars: Failed|Sync Tasks: Failed|Sync Notes: Failed")]
		[InlineData(ServerFixture.NewUrl, "wrong", "Connect: Finished|Login: Failed|License: Failed|Sync Contacts: Failed|Sync Calendars: Failed|Sync Tasks: Failed|Sync Notes: Failed")]
		[InlineData("http://127.0.0.1:5199/", "grace-pass", "Connect: Could not connect - ZallaLio 3.1 or greater required|Login: Failed|License: Failed|Sync Contacts: Failed|Sync Calendars: Failed|Sync Tasks: Failed|Sync Notes: Failed")]
		public void AccountEntryShowsTheSyncInTheStatusWindow(string url, string password, string expected)
		{
			// Three cases share this body. A good password is refused at the licence step, a wrong
			// one fails at Login, and a port with no fixture server behind it fails at Connect.
			// Every later step then reads Failed.
			AddInHarness.FreshHome();
			AddInHarness.SaveAccounts(NewAccount("Office", url, "grace@example.com", password, SyncInfo.SyncTime.Never, SyncInfo.SyncTime.Never));
			Explorer explorer;
			AddInHarness.Start(out explorer);
			// One saved account gives one sync menu entry, captioned with the account name.
			Assert.Equal(new[] { "Office" }, Captions(OfficeUI.SyncMenu.Controls));
			ArrayList rows = new ArrayList();
			using (new FormWatcher(form => FinishStatus(form, rows)))
			{
				((Office.CommandBarButton)OfficeUI.SyncMenu.Controls[1]).Execute();
			}
			Assert.Equal(expected, string.Join("|", rows.ToArray()));
		}

		[Fact]
		public void StatusDetailsAreRemembered()
		{
			AddInHarness.FreshHome();
			AddInHarness.SaveAccounts(NewAccount("Office", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Never, SyncInfo.SyncTime.Never));
			Explorer explorer;
			AddInHarness.Start(out explorer);
			ArrayList heights = new ArrayList();
			using (new FormWatcher(form =>
			{
				// Waits until the sync is done, then presses the second button and records the
				// window height and the details flag read back from Settings.xml.
				if (!(form is Status) || form.Controls[0].Controls["btnCancelFinish"].Text != "Finish")
				{
					return false;
				}
				((Button)form.Controls[0].Controls["button2"]).PerformClick();
				heights.Add(form.Height);
				heights.Add(PositionInfoClass.LoadFromXml(AddInHarness.DataFile("Settings.xml")).details);
				form.Close();
				return true;
			}))
			{
				((Office.CommandBarButton)OfficeUI.SyncMenu.Controls[1]).Execute();
			}
			// The flag is read from the file right after the click, so the click's state must
			// already be saved there.
			Assert.Equal(new object[] { 163, false }, heights.ToArray());
		}

		/// <summary>
		/// Closing the Status window while its sync runs cancels the sync; the window goes once
		/// the sync has stopped.
		/// </summary>
		[Fact]
		public void ClosingTheStatusWindowCancelsItsSync()
		{
			AddInHarness.FreshHome();
			AddInHarness.SaveAccounts(NewAccount("Office", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Never, SyncInfo.SyncTime.Never));
			Explorer explorer;
			AddInHarness.Start(out explorer);
			Form status = null;
			using (new FormWatcher(form =>
			{
				// Acts only while the button is not yet "Finish", that is while the sync still
				// runs, and closes the window then.
				if (!(form is Status) || form.Controls[0].Controls["btnCancelFinish"].Text == "Finish")
				{
					return false;
				}
				status = form;
				form.Close();
				return true;
			}))
			{
				((Office.CommandBarButton)OfficeUI.SyncMenu.Controls[1]).Execute();
			}
			// Afterwards the button reads "Finish" and the window is hidden. The close therefore
			// stopped the sync, and the window went only once it had stopped.
			Assert.Equal("Finish", status.Controls[0].Controls["btnCancelFinish"].Text);
			Assert.False(status.Visible);
		}

		/// <summary>
		/// At startup and at shutdown, an account set to Always syncs, Prompt asks first and
		/// Never does not; the last window closing runs the shutdown.
		/// </summary>
		[Fact]
		public void StartupAndShutdownSyncFollowEachAccount()
		{
			AddInHarness.FreshHome();
			// Each account pairs a different startup setting with a different shutdown setting, so
			// startup and shutdown each see one account of every kind.
			AddInHarness.SaveAccounts(
				NewAccount("Always", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Always, SyncInfo.SyncTime.Never),
				NewAccount("Prompt", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Prompt, SyncInfo.SyncTime.Always),
				NewAccount("Never", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Never, SyncInfo.SyncTime.Prompt));
			ArrayList rows = new ArrayList();
			// The lambda captures this variable, so changing it later changes the reply given to
			// prompts that appear afterwards.
			string answer = "Yes";
			// FinishStatus is tried first, and any window that is not a finished Status window
			// falls through to a press of the current answer.
			using (FormWatcher watcher = new FormWatcher(form => FinishStatus(form, rows) || FormWatcher.Press(form, answer)))
			{
				Explorer explorer;
				AddInHarness.Start(out explorer);
				// At startup, the Always account syncs unasked. The Prompt account's question is
				// answered Yes and then syncs, while the Never account shows nothing.
				Assert.Equal(new[] { "Syncronize Status for Account 'Always'", "ZallaLio Sync", "Syncronize Status for Account 'Prompt'" }, watcher.Seen);

				watcher.Seen.Clear();
				answer = "No";
				explorer.Display();
				// Closing the window whose title ends with "Microsoft Outlook" is the last window
				// closing, which runs the shutdown syncs.
				System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Text.EndsWith("Microsoft Outlook")).Close();
				// At shutdown, the account set to Always syncs, and the one set to Prompt asks but
				// is answered No.
				Assert.Equal(new[] { "Syncronize Status for Account 'Prompt'", "ZallaLio Sync" }, watcher.Seen);
			}
		}

		/// <summary>
		/// Closing Outlook's window saves the bar's placement, and the next start uses it.
		/// </summary>
		[Fact]
		public void ClosingSavesTheBarPlacement()
		{
			AddInHarness.FreshHome();
			Explorer explorer;
			AddInHarness.Start(out explorer);
			// The bar is moved in code and the Outlook window closed, which should write the new
			// placement to Settings.xml.
			OfficeUI.SyncCommandBar.Position = Office.MsoBarPosition.msoBarBottom;
			OfficeUI.SyncCommandBar.RowIndex = 3;
			explorer.Display();
			System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(f => f.Text.EndsWith("Microsoft Outlook")).Close();
			Assert.Equal(Office.MsoBarPosition.msoBarBottom, PositionInfoClass.LoadFromXml(AddInHarness.DataFile("Settings.xml")).position);

			// A second Start on the same home reads the saved file, so the bar comes back where it
			// was left.
			AddInHarness.Start(out explorer);
			Assert.Equal(Office.MsoBarPosition.msoBarBottom, OfficeUI.SyncCommandBar.Position);
			Assert.Equal(3, OfficeUI.SyncCommandBar.RowIndex);
		}

		/// <summary>
		/// An appointment's window gets the availability bar; its button shows the busy times of
		/// the attendees that have accounts on the server.
		/// </summary>
		[Fact]
		public void AvailabilityShowsTheAttendeesBusyTimes()
		{
			Microsoft.Office.Interop.Outlook.Application heidiOutlook = SyncHarness.NewOutlook();
			SyncInfo heidi = SyncHarness.Account(heidiOutlook, ServerFixture.NewUrl, "heidi@example.com");
			AppointmentItem busy = (AppointmentItem)heidiOutlook.CreateItem(OlItemType.olAppointmentItem);
			busy.Subject = "Dentist";
			busy.Start = new DateTime(2027, 4, 6, 10, 0, 0);
			busy.End = new DateTime(2027, 4, 6, 11, 30, 0);
			busy.Save();
			// Puts a busy block on the server under another account, so that account has busy
			// times for the meeting to show.
			SyncHarness.Sync(heidiOutlook, heidi, GuidMapType.Calendar);

			AddInHarness.FreshHome();
			AddInHarness.SaveAccounts(NewAccount("Office", ServerFixture.NewUrl, "grace@example.com", "grace-pass", SyncInfo.SyncTime.Never, SyncInfo.SyncTime.Never));
			Explorer explorer;
			Microsoft.Office.Interop.Outlook.Application outlook = AddInHarness.Start(out explorer);
			AppointmentItem meeting = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
			meeting.Subject = "Planning";
			meeting.Start = new DateTime(2027, 4, 6, 9, 0, 0);
			// One attendee has a server account and the other does not, which gives one filled and
			// one empty busy list.
			meeting.RequiredAttendees = "heidi@example.com; someone@elsewhere.org";
			meeting.Display();
			// Displaying the appointment opens an inspector, and that is what gives it the
			// availability button.
			Assert.Equal("ZallaLio Availability", OfficeUI.InspectorButton.Caption);

			ArrayList blocks = null;
			using (new FormWatcher(form =>
			{
				if (!(form is Availability))
				{
					return false;
				}
				Controls.FreeBusyPanel panel = form.Controls.OfType<Controls.FreeBusyPanel>().Single();
				// The panel keeps its busy lists in a private field, read here through reflection.
				// It holds one SortedList per attendee.
				blocks = (ArrayList)typeof(Controls.FreeBusyPanel).GetField("_busyBlocksArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
				form.Close();
				return true;
			}))
			{
				OfficeUI.InspectorButton.Execute();
			}
			Assert.Equal(2, blocks.Count);
			SortedList heidiBusy = (SortedList)blocks[0];
			// Each entry's key is a block's start and its value is the block's end. ToLocalTime
			// turns them back into the local times the appointment was saved with.
			Assert.Equal(new DateTime(2027, 4, 6, 10, 0, 0), ((DateTime)heidiBusy.GetKey(0)).ToLocalTime());
			Assert.Equal(new DateTime(2027, 4, 6, 11, 30, 0), ((DateTime)heidiBusy.GetByIndex(0)).ToLocalTime());
			// The attendee without a server account still gets a list, just an empty one.
			Assert.Empty((SortedList)blocks[1]);
		}
	}
}
