using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using OutlookNote = Microsoft.Office.Interop.Outlook.NoteItem;
using OutlookTask = Microsoft.Office.Interop.Outlook.TaskItem;

namespace WelveVex.Tests
{
	[Collection("Server")]
	public class TasksNotesTests
	{
		private static OutlookTask AddTask(Microsoft.Office.Interop.Outlook.Application outlook, string subject, OlTaskStatus status)
		{
			OutlookTask task = (OutlookTask)outlook.CreateItem(OlItemType.olTaskItem);
			task.Subject = subject;
			task.StartDate = new DateTime(2027, 2, 1);
			task.DueDate = new DateTime(2027, 2, 10);
			task.Status = status;
			task.Importance = OlImportance.olImportanceHigh;
			task.PercentComplete = status == OlTaskStatus.olTaskInProgress ? 40 : 0;
			task.ReminderSet = true;
			task.ReminderTime = new DateTime(2027, 2, 9, 8, 0, 0);
			task.Body = "Details of " + subject;
			task.Categories = "Home";
			task.Save();
			return task;
		}

		private static OutlookTask FindTask(Microsoft.Office.Interop.Outlook.Application outlook, string subject)
		{
			return SyncHarness.Items<OutlookTask>(outlook, OlDefaultFolders.olFolderTasks).SingleOrDefault(t => t.Subject == subject);
		}

		/// <summary>
		/// Tasks with their dates, status, priority, progress, reminder, body and categories go
		/// both ways; changes, a priority back to normal among them, and deletions follow; one
		/// changed on both sides asks, and keeping the Outlook copy sends it to the server; a run
		/// with no change changes nothing, also after a new server task was linked to an equal
		/// Outlook one, or to a like one by keeping the Outlook version, or after the Outlook copy
		/// of a task deleted on the server was kept.
		/// </summary>
		[Theory]
		[InlineData(ServerFixture.NewUrl)]
		[InlineData(ServerFixture.OldUrl)]
		public void TasksGoBothWays(string url)
		{
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, url, "erin@example.com");
			SyncInfo laptopAccount = SyncHarness.Account(laptop, url, "erin@example.com");
			AddTask(desk, "Report", OlTaskStatus.olTaskInProgress);
			AddTask(desk, "Taxes", OlTaskStatus.olTaskNotStarted);
			AddTask(laptop, "Garden", OlTaskStatus.olTaskComplete);

			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			OutlookTask report = FindTask(laptop, "Report");
			Assert.Equal(new DateTime(2027, 2, 10), report.DueDate);
			Assert.Equal(new DateTime(2027, 2, 1), report.StartDate);
			Assert.Equal(OlTaskStatus.olTaskInProgress, report.Status);
			Assert.Equal(OlImportance.olImportanceHigh, report.Importance);
			Assert.Equal(40, report.PercentComplete);
			Assert.True(report.ReminderSet);
			Assert.Equal("Details of Report", report.Body);
			Assert.Equal("Home", report.Categories);
			Assert.Equal(OlTaskStatus.olTaskComplete, FindTask(desk, "Garden").Status);

			FindTask(desk, "Report").PercentComplete = 80;
			FindTask(desk, "Report").Importance = OlImportance.olImportanceNormal;
			FindTask(laptop, "Taxes").Delete();
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			Assert.Equal(80, FindTask(laptop, "Report").PercentComplete);
			Assert.Equal(OlImportance.olImportanceNormal, FindTask(laptop, "Report").Importance);
			Assert.Null(FindTask(desk, "Taxes"));

			FindTask(desk, "Garden").Body = "Desk notes";
			FindTask(laptop, "Garden").Body = "Laptop notes";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Task, "OK", true);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			Assert.Equal("Desk notes", FindTask(desk, "Garden").Body);
			Assert.Equal("Desk notes", FindTask(laptop, "Garden").Body);

			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Task, OlDefaultFolders.olFolderTasks);

			AddTask(desk, "Dentist", OlTaskStatus.olTaskNotStarted);
			AddTask(laptop, "Dentist", OlTaskStatus.olTaskNotStarted);
			AddTask(desk, "Plumber", OlTaskStatus.olTaskNotStarted);
			AddTask(laptop, "Plumber", OlTaskStatus.olTaskInProgress);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			SyncHarness.AssertSyncAsksOnce(laptop, laptopAccount, GuidMapType.Task, "OK", true);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Task);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Task, OlDefaultFolders.olFolderTasks);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Task, OlDefaultFolders.olFolderTasks);
			Assert.Equal(OlTaskStatus.olTaskInProgress, FindTask(desk, "Plumber").Status);

			FindTask(laptop, "Garden").Delete();
			FindTask(desk, "Garden").Body = "Desk notes, kept";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Task, "OK", false);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Task, OlDefaultFolders.olFolderTasks);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Task);
			Assert.Equal("Desk notes, kept", FindTask(laptop, "Garden").Body);
		}

		/// <summary>
		/// Notes with their body, colour and categories go both ways on the newer server; a note
		/// changed on both sides asks, and keeping the server copy writes it into Outlook; a new
		/// server note equal to an Outlook one is linked, and the runs after it change nothing, as
		/// after the Outlook copy of a note deleted on the server was kept.
		/// </summary>
		[Fact]
		public void NotesGoBothWays()
		{
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, ServerFixture.NewUrl, "frank@example.com");
			SyncInfo laptopAccount = SyncHarness.Account(laptop, ServerFixture.NewUrl, "frank@example.com");
			OutlookNote note = (OutlookNote)desk.CreateItem(OlItemType.olNoteItem);
			note.Body = "Buy milk";
			note.Color = OlNoteColor.olGreen;
			note.Categories = "Errands";
			note.Save();

			SyncHarness.Sync(desk, deskAccount, GuidMapType.Note);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Note);
			OutlookNote copy = SyncHarness.Items<OutlookNote>(laptop, OlDefaultFolders.olFolderNotes).Single();
			Assert.Equal("Buy milk", copy.Body);
			Assert.Equal(OlNoteColor.olGreen, copy.Color);
			Assert.Equal("Errands", copy.Categories);

			copy.Color = OlNoteColor.olPink;
			note.Body = "Buy oat milk";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Note);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Note, "OK", false);
			OutlookNote result = SyncHarness.Items<OutlookNote>(desk, OlDefaultFolders.olFolderNotes).Single();
			Assert.Equal(OlNoteColor.olPink, result.Color);
			Assert.Equal("Buy milk", result.Body);

			foreach (Microsoft.Office.Interop.Outlook.Application outlook in new[] { desk, laptop })
			{
				OutlookNote plants = (OutlookNote)outlook.CreateItem(OlItemType.olNoteItem);
				plants.Body = "Water plants";
				plants.Categories = "Home";
				plants.Save();
			}
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Note);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Note);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Note, OlDefaultFolders.olFolderNotes);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Note, OlDefaultFolders.olFolderNotes);

			result.Delete();
			copy.Body = "Buy milk and bread";
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Note);
			SyncHarness.AssertSyncAsksOnce(laptop, laptopAccount, GuidMapType.Note, "OK", false);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Note, OlDefaultFolders.olFolderNotes);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Note);
			Assert.Contains(SyncHarness.Items<OutlookNote>(desk, OlDefaultFolders.olFolderNotes), n => n.Body == "Buy milk and bread");
		}
	}
}
