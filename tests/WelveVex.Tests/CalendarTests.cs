using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;

namespace WelveVex.Tests
{
	[Collection("Server")]
	public class CalendarTests
	{
		/// <summary>
		/// Saves a one-hour appointment with a 30-minute reminder and the Work category. The
		/// location comes from the subject's length, so "Review" gets "Room 6".
		/// </summary>
		private static AppointmentItem AddAppointment(Microsoft.Office.Interop.Outlook.Application outlook, string subject, DateTime start)
		{
			AppointmentItem appointment = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
			appointment.Subject = subject;
			appointment.Start = start;
			appointment.End = start.AddHours(1);
			appointment.Location = "Room " + subject.Length;
			appointment.Categories = "Work";
			appointment.ReminderSet = true;
			appointment.ReminderMinutesBeforeStart = 30;
			appointment.Save();
			return appointment;
		}

		/// <summary>
		/// SingleOrDefault gives null once a subject is gone, as the delete checks expect. It
		/// throws if a subject appears twice, so subjects must be unique within one Outlook, and a
		/// duplicate made by a sync fails the test here.
		/// </summary>
		private static AppointmentItem Find(Microsoft.Office.Interop.Outlook.Application outlook, string subject)
		{
			return SyncHarness.Items<AppointmentItem>(outlook, OlDefaultFolders.olFolderCalendar).SingleOrDefault(a => a.Subject == subject);
		}

		/// <summary>
		/// Appointments new, changed and deleted on either side reach the other, a weekly
		/// recurring one with its days, with or without a reminder; one changed on both sides asks,
		/// and keeping the Outlook copy sends it to the server; a run with no change changes
		/// nothing, also after a new server appointment was linked to an equal Outlook one, or to a
		/// like one by keeping the Outlook version, or after the Outlook copy of an appointment
		/// deleted on the server was kept.
		/// </summary>
		[Theory]
		[InlineData(ServerFixture.NewUrl)]
		[InlineData(ServerFixture.OldUrl)]
		public void AppointmentsGoBothWays(string url)
		{
			// Both instances use the same account, standing in for one user's two machines.
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, url, "carol@example.com");
			SyncInfo laptopAccount = SyncHarness.Account(laptop, url, "carol@example.com");
			// 4 January 2027 is a Monday, so the weekly Standup starts on one of its own days.
			DateTime monday = new DateTime(2027, 1, 4, 9, 0, 0);
			AddAppointment(desk, "Review", monday);
			AppointmentItem deskStandup = AddAppointment(desk, "Standup", monday.AddHours(1));
			deskStandup.ReminderSet = false;
			RecurrencePattern weekly = deskStandup.GetRecurrencePattern();
			weekly.RecurrenceType = OlRecurrenceType.olRecursWeekly;
			weekly.DayOfWeekMask = OlDaysOfWeek.olMonday | OlDaysOfWeek.olThursday;
			// Six occurrences on Mondays and Thursdays fall on 4, 7, 11, 14, 18 and 21 January,
			// which gives the end date checked on laptop below.
			weekly.Occurrences = 6;
			AddAppointment(laptop, "Lunch", monday.AddHours(3)).ReminderSet = false;

			// Desk uploads Review and Standup. Laptop uploads Lunch and takes both. Desk's second
			// sync then takes Lunch.
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Calendar);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			// Sorting by subject makes the check independent of folder order.
			Assert.Equal(new[] { "Lunch", "Review", "Standup" }, SyncHarness.Items<AppointmentItem>(desk, OlDefaultFolders.olFolderCalendar).Select(a => a.Subject).OrderBy(s => s));
			AppointmentItem standup = Find(laptop, "Standup");
			Assert.True(standup.IsRecurring);
			Assert.Equal(OlDaysOfWeek.olMonday | OlDaysOfWeek.olThursday, standup.GetRecurrencePattern().DayOfWeekMask);
			Assert.Equal(new DateTime(2027, 1, 21), standup.GetRecurrencePattern().PatternEndDate);
			Assert.Equal(monday.AddHours(3), Find(desk, "Lunch").Start);
			Assert.False(standup.ReminderSet);
			Assert.False(Find(desk, "Lunch").ReminderSet);
			Assert.True(Find(laptop, "Review").ReminderSet);
			Assert.Equal(30, Find(laptop, "Review").ReminderMinutesBeforeStart);

			// One side edits and the other deletes, and both changes must cross in the same
			// three-sync round.
			Find(desk, "Review").Location = "Hall";
			Find(laptop, "Lunch").Delete();
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Calendar);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			Assert.Equal("Hall", Find(laptop, "Review").Location);
			Assert.Null(Find(desk, "Lunch"));

			// Both sides change the same appointment. Laptop syncs first, so the server holds
			// laptop's text when desk's sync meets the conflict.
			Find(desk, "Review").Body = "Desk notes";
			Find(laptop, "Review").Body = "Laptop notes";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Calendar);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Calendar, "OK", true);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Calendar);
			// Both sides show desk's text, so the answer kept desk's copy and sent it to the
			// server, and laptop's next sync took it from there.
			Assert.Equal("Desk notes", Find(desk, "Review").Body);
			Assert.Equal("Desk notes", Find(laptop, "Review").Body);

			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Calendar, OlDefaultFolders.olFolderCalendar);

			// Retro is equal on both sides, and Planning differs only by location. Desk uploads
			// both first, so laptop's sync finds server items matching its own. Asking exactly
			// once shows that the equal Retro was linked without a question and only Planning
			// asked.
			AddAppointment(desk, "Retro", monday.AddHours(5));
			AddAppointment(laptop, "Retro", monday.AddHours(5));
			AddAppointment(desk, "Planning", monday.AddHours(6));
			AddAppointment(laptop, "Planning", monday.AddHours(6)).Location = "Laptop room";
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			SyncHarness.AssertSyncAsksOnce(laptop, laptopAccount, GuidMapType.Calendar, "OK", true);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			// Neither side changes on a rerun, so the links hold and no copies were made.
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Calendar, OlDefaultFolders.olFolderCalendar);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Calendar, OlDefaultFolders.olFolderCalendar);
			Assert.Equal("Laptop room", Find(desk, "Planning").Location);

			// A delete on desk meets an edit on laptop. The answer given on laptop keeps its copy,
			// which desk's next sync brings back with the new location.
			Find(desk, "Retro").Delete();
			Find(laptop, "Retro").Location = "Roof";
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			SyncHarness.AssertSyncAsksOnce(laptop, laptopAccount, GuidMapType.Calendar, "OK", false);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Calendar, OlDefaultFolders.olFolderCalendar);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			Assert.Equal("Roof", Find(desk, "Retro").Location);
		}

		/// <summary>
		/// Each kind of recurrence comes back from the server as it went, with its interval and
		/// its end by count or by date.
		/// </summary>
		[Fact]
		public void RecurrenceRulesRoundTrip()
		{
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, ServerFixture.NewUrl, "dave@example.com");
			SyncInfo laptopAccount = SyncHarness.Account(laptop, ServerFixture.NewUrl, "dave@example.com");
			// 9 March 2027 is a Tuesday and the second Tuesday of March. Every pattern below
			// except MonthLast falls on it.
			DateTime start = new DateTime(2027, 3, 9, 14, 0, 0);
			// Each case creates an appointment on desk and changes only the pattern fields its
			// lambda sets.
			Action<string, Action<RecurrencePattern>> add = (subject, set) => set(AddAppointment(desk, subject, start).GetRecurrencePattern());
			add("Daily", p => { p.RecurrenceType = OlRecurrenceType.olRecursDaily; p.Interval = 2; p.Occurrences = 5; });
			add("Weekly", p => { p.RecurrenceType = OlRecurrenceType.olRecursWeekly; p.DayOfWeekMask = OlDaysOfWeek.olTuesday | OlDaysOfWeek.olFriday; p.Interval = 2; p.PatternEndDate = new DateTime(2027, 6, 1); });
			add("Monthly", p => { p.RecurrenceType = OlRecurrenceType.olRecursMonthly; p.DayOfMonth = 9; p.Occurrences = 4; });
			add("MonthNth", p => { p.RecurrenceType = OlRecurrenceType.olRecursMonthNth; p.DayOfWeekMask = OlDaysOfWeek.olTuesday; p.Instance = 2; p.Occurrences = 3; });
			// In Outlook's model, Instance 5 means the last such weekday of the month.
			add("MonthLast", p => { p.RecurrenceType = OlRecurrenceType.olRecursMonthNth; p.DayOfWeekMask = OlDaysOfWeek.olFriday; p.Instance = 5; p.Occurrences = 3; });
			add("Yearly", p => { p.RecurrenceType = OlRecurrenceType.olRecursYearly; p.DayOfMonth = 9; p.MonthOfYear = 3; p.Occurrences = 3; });
			add("YearNth", p => { p.RecurrenceType = OlRecurrenceType.olRecursYearNth; p.DayOfWeekMask = OlDaysOfWeek.olTuesday; p.Instance = 2; p.MonthOfYear = 3; p.Occurrences = 2; });

			// Only desk has appointments, so one sync on each side is enough.
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Calendar);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Calendar);

			foreach (AppointmentItem sent in SyncHarness.Items<AppointmentItem>(desk, OlDefaultFolders.olFolderCalendar))
			{
				RecurrencePattern expected = sent.GetRecurrencePattern();
				RecurrencePattern actual = Find(laptop, sent.Subject).GetRecurrencePattern();
				Assert.Equal(expected.RecurrenceType, actual.RecurrenceType);
				Assert.Equal(expected.Interval, actual.Interval);
				// Count and end date are both compared, so a pattern ended by count must yield the
				// same end date, and Weekly, ended by date, the same count.
				Assert.Equal(expected.Occurrences, actual.Occurrences);
				Assert.Equal(expected.PatternEndDate, actual.PatternEndDate);
				// Daily, Monthly and Yearly set no day mask here, so the mask is compared only for
				// the patterns defined by a weekday.
				if (sent.Subject != "Daily" && sent.Subject != "Monthly" && sent.Subject != "Yearly")
				{
					Assert.Equal(expected.DayOfWeekMask, actual.DayOfWeekMask);
				}
				Assert.Equal(sent.Start, Find(laptop, sent.Subject).Start);
				Assert.Equal("Work", Find(laptop, sent.Subject).Categories);
			}
		}
	}
}
