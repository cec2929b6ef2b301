// Stand-in for Outlook's appointment item: the properties the add-in reads and writes, its
// recurrence pattern and its recipients. RequiredAttendees is the recipients' list as text.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class AppointmentItem : OutlookItem
	{
		private RecurrencePattern _pattern;

		internal AppointmentItem(Application application) : base(application)
		{
			Recipients = new Recipients();
			DateTime start = DateTime.Now.Date.AddHours(DateTime.Now.Hour + 1);
			Start = start;
			End = start.AddMinutes(30);
			ReminderMinutesBeforeStart = 15;
		}

		internal override OlDefaultFolders DefaultFolder
		{
			get { return OlDefaultFolders.olFolderCalendar; }
		}

		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string Location { get; set; }
		public bool ReminderSet { get; set; }
		public int ReminderMinutesBeforeStart { get; set; }
		public Recipients Recipients { get; private set; }

		public string RequiredAttendees
		{
			get
			{
				List<string> names = new List<string>();
				foreach (Recipient recipient in Recipients)
				{
					names.Add(recipient.Name);
				}
				return names.Count == 0 ? null : string.Join("; ", names.ToArray());
			}
			set
			{
				Recipients.Clear();
				foreach (string name in (value ?? string.Empty).Split(';'))
				{
					if (name.Trim().Length > 0)
					{
						Recipients.Add(name.Trim());
					}
				}
			}
		}

		public bool IsRecurring
		{
			get { return _pattern != null; }
		}

		public OlRecurrenceState RecurrenceState
		{
			get { return IsRecurring ? OlRecurrenceState.olApptMaster : OlRecurrenceState.olApptNotRecurring; }
		}

		/// <summary>
		/// As in Outlook, asking for the pattern makes the appointment recurring (weekly on its
		/// start day until told otherwise).
		/// </summary>
		public RecurrencePattern GetRecurrencePattern()
		{
			if (_pattern == null)
			{
				_pattern = new RecurrencePattern(this);
			}
			return _pattern;
		}

		/// <summary>
		/// Opens the appointment in an inspector window.
		/// </summary>
		public void Display()
		{
			Application.Inspectors.Add(this).Display();
		}
	}
}
