namespace WelveVex
{
	/// <summary>
	/// Pairs an Outlook folder (name, EntryID, StoreID) with a ZallaLio folder; saved in
	/// SyncInfo.xml.
	/// </summary>
	public class SyncFolderClass
	{
		private string _name;
		private string _entryID;
		private string _storeID;
		private ZallaLioService.Folder _zallaLioFolder;

		public SyncFolderClass()
		{
			_zallaLioFolder = new ZallaLioService.Folder();
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string EntryID
		{
			get { return _entryID; }
			set { _entryID = value; }
		}

		public string StoreID
		{
			get { return _storeID; }
			set { _storeID = value; }
		}

		public ZallaLioService.Folder ZallaLioFolder
		{
			get { return _zallaLioFolder; }
			set { _zallaLioFolder = value; }
		}
	}
}
