// Stand-in for Outlook's task item: the properties the add-in reads and writes.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public class TaskItem : OutlookItem
	{
		internal TaskItem(Application application) : base(application)
		{
			StartDate = new DateTime(4501, 1, 1);
			DueDate = new DateTime(4501, 1, 1);
			ReminderTime = new DateTime(4501, 1, 1);
			Importance = OlImportance.olImportanceNormal;
		}

		internal override OlDefaultFolders DefaultFolder
		{
			get { return OlDefaultFolders.olFolderTasks; }
		}

		public DateTime StartDate { get; set; }
		public DateTime DueDate { get; set; }
		/// <summary>
		/// Status and PercentComplete are independent here; Outlook ties completion to 100 percent.
		/// </summary>
		public OlTaskStatus Status { get; set; }
		public OlImportance Importance { get; set; }
		public int PercentComplete { get; set; }
		public bool ReminderSet { get; set; }
		public DateTime ReminderTime { get; set; }
	}
}
