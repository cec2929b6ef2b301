// Stand-in for Outlook's recurrence pattern of an appointment. As in Outlook, a count of
// occurrences sets the end date and an end date sets the count.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public class RecurrencePattern
	{
		private readonly AppointmentItem _item;
		private int _occurrences;
		private DateTime _patternEndDate;

		internal RecurrencePattern(AppointmentItem item)
		{
			_item = item;
			RecurrenceType = OlRecurrenceType.olRecursWeekly;
			DayOfWeekMask = (OlDaysOfWeek)(1 << (int)item.Start.DayOfWeek);
			DayOfMonth = item.Start.Day;
			MonthOfYear = item.Start.Month;
			Instance = 1;
			Interval = 1;
			NoEndDate = true;
			_patternEndDate = new DateTime(4501, 1, 1);
		}

		public OlRecurrenceType RecurrenceType { get; set; }
		public OlDaysOfWeek DayOfWeekMask { get; set; }
		public int DayOfMonth { get; set; }
		public int MonthOfYear { get; set; }
		public int Instance { get; set; }
		public int Interval { get; set; }
		public bool NoEndDate { get; set; }

		/// <summary>
		/// Outlook's PatternStartDate is public and can be set; here it is internal and always the
		/// appointment's start date.
		/// </summary>
		internal DateTime PatternStartDate
		{
			get { return _item.Start.Date; }
		}

		public int Occurrences
		{
			get { return _occurrences; }
			set
			{
				_occurrences = value;
				NoEndDate = false;
				DateTime date = PatternStartDate;
				for (int found = 0; found < value && date.Year < 4500; date = date.AddDays(1))
				{
					if (Occurs(date) && ++found == value)
					{
						_patternEndDate = date;
					}
				}
			}
		}

		public DateTime PatternEndDate
		{
			get { return _patternEndDate; }
			set
			{
				_patternEndDate = value.Date;
				NoEndDate = false;
				_occurrences = 0;
				for (DateTime date = PatternStartDate; date <= _patternEndDate; date = date.AddDays(1))
				{
					if (Occurs(date))
					{
						_occurrences++;
					}
				}
			}
		}

		/// <summary>
		/// Whether the series has an occurrence on the given day.
		/// </summary>
		internal bool Occurs(DateTime date)
		{
			DateTime start = PatternStartDate;
			int interval = Math.Max(Interval, 1);
			int months = (date.Year - start.Year) * 12 + date.Month - start.Month;
			bool onDay = ((int)DayOfWeekMask & (1 << (int)date.DayOfWeek)) != 0;
			int nth = (date.Day - 1) / 7 + 1;
			bool lastWeek = date.AddDays(7).Month != date.Month;
			bool onInstance = onDay && (nth == Instance || (Instance == 5 && lastWeek));
			switch (RecurrenceType)
			{
				case OlRecurrenceType.olRecursDaily:
					return (date - start).Days % interval == 0;
				case OlRecurrenceType.olRecursWeekly:
					return onDay && ((date - start).Days / 7) % interval == 0;
				case OlRecurrenceType.olRecursMonthly:
					// A DayOfMonth past the month's end, such as 31 in April, never matches here;
					// Outlook uses the month's last day.
					return date.Day == DayOfMonth && months % interval == 0;
				case OlRecurrenceType.olRecursMonthNth:
					return onInstance && months % interval == 0;
				case OlRecurrenceType.olRecursYearly:
					return date.Day == DayOfMonth && date.Month == MonthOfYear;
				default:
					return onInstance && date.Month == MonthOfYear;
			}
		}
	}
}
