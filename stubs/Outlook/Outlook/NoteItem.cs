// Stand-in for Outlook's note item: the properties the add-in reads and writes.
namespace Microsoft.Office.Interop.Outlook
{
	public class NoteItem : OutlookItem
	{
		internal NoteItem(Application application) : base(application)
		{
			Color = OlNoteColor.olYellow;
		}

		internal override OlDefaultFolders DefaultFolder
		{
			get { return OlDefaultFolders.olFolderNotes; }
		}

		public OlNoteColor Color { get; set; }
	}
}
