// Stand-in for a command bar control (Microsoft.Office.Core.CommandBarControl).
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBarControl
	{
		private readonly CommandBarControls _parent;

		internal CommandBarControl(CommandBarControls parent, ToolStripItem item)
		{
			_parent = parent;
			Item = item;
		}

		internal ToolStripItem Item { get; private set; }

		/// <summary>
		/// Office shows a single &amp; as an accelerator and &amp;&amp; as an ampersand, as the strip does.
		/// </summary>
		public string Caption
		{
			get { return Item.Text; }
			set { Item.Text = value; }
		}

		public string OnAction { get; set; }

		public string Tag { get; set; }

		public void Delete(object Temporary)
		{
			_parent.Remove(this);
			Item.Dispose();
		}
	}
}
