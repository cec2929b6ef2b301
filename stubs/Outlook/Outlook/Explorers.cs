// Stand-in for Outlook's open explorer and inspector windows (Explorers, Inspectors).
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
	public class Explorers : ExplorersEvents_Event
	{
		private readonly List<Explorer> _list = new List<Explorer>();

		public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

		public int Count
		{
			get { return _list.Count; }
		}

		/// <summary>
		/// One-based, as in Outlook.
		/// </summary>
		public Explorer this[object Index]
		{
			get { return _list[(int)Index - 1]; }
		}

		/// <summary>
		/// A new explorer window on the folder; Display shows it.
		/// </summary>
		public Explorer Add(object Folder, object DisplayMode)
		{
			Explorer explorer = new Explorer((MAPIFolder)Folder, this);
			_list.Add(explorer);
			if (NewExplorer != null)
			{
				NewExplorer(explorer);
			}
			return explorer;
		}

		internal void Remove(Explorer explorer)
		{
			_list.Remove(explorer);
		}
	}

	public class Inspectors : InspectorsEvents_Event
	{
		private readonly List<Inspector> _list = new List<Inspector>();

		public event InspectorsEvents_NewInspectorEventHandler NewInspector;

		public int Count
		{
			get { return _list.Count; }
		}

		public Inspector this[object Index]
		{
			get { return _list[(int)Index - 1]; }
		}

		/// <summary>
		/// A new inspector window on the item; NewInspector is raised before it is shown.
		/// </summary>
		public Inspector Add(object Item)
		{
			Inspector inspector = new Inspector(Item, this);
			_list.Add(inspector);
			if (NewInspector != null)
			{
				NewInspector(inspector);
			}
			return inspector;
		}

		internal void Remove(Inspector inspector)
		{
			_list.Remove(inspector);
		}
	}
}
