// Stand-in for a command bar button (Microsoft.Office.Core.CommandBarButton): clicking its strip
// item raises Click as Office does.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBarButton : CommandBarControl
	{
		internal CommandBarButton(CommandBarControls parent, ToolStripItem item) : base(parent, item)
		{
			item.Click += delegate { Execute(); };
		}

		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>
		/// Runs the button as a click on it does.
		/// </summary>
		public void Execute()
		{
			bool cancelDefault = false;
			if (Click != null)
			{
				Click(this, ref cancelDefault);
			}
		}
	}
}
