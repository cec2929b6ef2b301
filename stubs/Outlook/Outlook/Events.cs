// Stand-in for the event interfaces and delegates of Outlook's explorers and inspectors.
namespace Microsoft.Office.Interop.Outlook
{
	public delegate void ExplorerEvents_10_CloseEventHandler();

	public delegate void InspectorEvents_10_CloseEventHandler();

	public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);

	public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

	/// <summary>
	/// Outlook's window events include Activate and more; only Close is declared here.
	/// </summary>
	public interface ExplorerEvents_10_Event
	{
		event ExplorerEvents_10_CloseEventHandler Close;
	}

	public interface InspectorEvents_10_Event
	{
		event InspectorEvents_10_CloseEventHandler Close;
	}

	public interface ExplorersEvents_Event
	{
		event ExplorersEvents_NewExplorerEventHandler NewExplorer;
	}

	public interface InspectorsEvents_Event
	{
		event InspectorsEvents_NewInspectorEventHandler NewInspector;
	}
}
