// Stand-in for Outlook's enumerations (Microsoft.Office.Interop.Outlook): the values the add-in
// uses, numbered as in Outlook.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olMailItem = 0,
		olAppointmentItem = 1,
		olContactItem = 2,
		olTaskItem = 3,
		olNoteItem = 5
	}

	public enum OlDefaultFolders
	{
		olFolderCalendar = 9,
		olFolderContacts = 10,
		olFolderNotes = 12,
		olFolderTasks = 13
	}

	public enum OlTaskStatus
	{
		olTaskNotStarted = 0,
		olTaskInProgress = 1,
		olTaskComplete = 2,
		olTaskWaiting = 3,
		olTaskDeferred = 4
	}

	public enum OlImportance
	{
		olImportanceLow = 0,
		olImportanceNormal = 1,
		olImportanceHigh = 2
	}

	public enum OlNoteColor
	{
		olBlue = 0,
		olGreen = 1,
		olPink = 2,
		olYellow = 3,
		olWhite = 4
	}

	public enum OlRecurrenceType
	{
		olRecursDaily = 0,
		olRecursWeekly = 1,
		olRecursMonthly = 2,
		olRecursMonthNth = 3,
		olRecursYearly = 5,
		olRecursYearNth = 6
	}

	/// <summary>
	/// Outlook also has occurrence and exception states; appointments here report only these two.
	/// </summary>
	public enum OlRecurrenceState
	{
		olApptNotRecurring = 0,
		olApptMaster = 1
	}

	[Flags]
	public enum OlDaysOfWeek
	{
		olSunday = 1,
		olMonday = 2,
		olTuesday = 4,
		olWednesday = 8,
		olThursday = 16,
		olFriday = 32,
		olSaturday = 64
	}
}
