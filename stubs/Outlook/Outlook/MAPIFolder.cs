// Stand-in for an Outlook folder: its name, ids, default item type and items.
namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// These folders have no subfolders, unlike Outlook's.
	/// </summary>
	public class MAPIFolder
	{
		internal MAPIFolder(string name, string entryID, string storeID, OlItemType defaultItemType, OlDefaultFolders kind)
		{
			Name = name;
			EntryID = entryID;
			StoreID = storeID;
			DefaultItemType = defaultItemType;
			Kind = kind;
			Items = new Items(this);
		}

		public string Name { get; set; }

		public string EntryID { get; private set; }

		public string StoreID { get; private set; }

		public OlItemType DefaultItemType { get; private set; }

		internal OlDefaultFolders Kind { get; private set; }

		internal NameSpace Session { get; set; }

		public Items Items { get; private set; }
	}
}
