// Stand-in for Outlook's Application (_Application): the store, its session, new items, and the
// explorer and inspector windows.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public class _Application
	{
		private readonly string _storeFile;

		internal _Application(string storeFile)
		{
			_storeFile = storeFile;
			Explorers = new Explorers();
			Inspectors = new Inspectors();
			Session = Store.Load((Application)this, storeFile);
		}

		public NameSpace Session { get; private set; }

		public Explorers Explorers { get; private set; }

		public Inspectors Inspectors { get; private set; }

		public NameSpace GetNamespace(string Type)
		{
			return Session;
		}

		public Explorer ActiveExplorer()
		{
			return Explorers.Count > 0 ? Explorers[1] : null;
		}

		/// <summary>
		/// An unsaved item; Save puts it into the default folder of its kind.
		/// </summary>
		public object CreateItem(OlItemType ItemType)
		{
			Application application = (Application)this;
			switch (ItemType)
			{
				case OlItemType.olAppointmentItem: return new AppointmentItem(application);
				case OlItemType.olContactItem: return new ContactItem(application);
				case OlItemType.olTaskItem: return new TaskItem(application);
				case OlItemType.olNoteItem: return new NoteItem(application);
			}
			throw new ArgumentException("Items of type " + ItemType + " are not kept here.");
		}

		/// <summary>
		/// Writes the store back to its file.
		/// </summary>
		public void SaveStore()
		{
			Store.Save(Session, _storeFile);
		}
	}

	public class Application : _Application
	{
		public Application(string storeFile) : base(storeFile)
		{
		}
	}
}
