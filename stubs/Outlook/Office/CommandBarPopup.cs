// Stand-in for a command bar popup (Microsoft.Office.Core.CommandBarPopup): a drop-down whose
// controls are its menu entries.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBarPopup : CommandBarControl
	{
		internal CommandBarPopup(CommandBarControls parent, ToolStripDropDownItem item) : base(parent, item)
		{
			Controls = new CommandBarControls(item.DropDownItems, false);
		}

		public CommandBarControls Controls { get; private set; }
	}
}
