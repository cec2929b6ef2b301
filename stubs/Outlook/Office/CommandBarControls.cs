// Stand-in for the controls of a command bar or popup (Microsoft.Office.Core.CommandBarControls).
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBarControls
	{
		private readonly ToolStripItemCollection _items;
		private readonly bool _onBar;
		private readonly List<CommandBarControl> _controls = new List<CommandBarControl>();

		internal CommandBarControls(ToolStripItemCollection items, bool onBar)
		{
			_items = items;
			_onBar = onBar;
		}

		public int Count
		{
			get { return _controls.Count; }
		}

		/// <summary>
		/// One-based, as in Office.
		/// </summary>
		public CommandBarControl this[object index]
		{
			get { return _controls[(int)index - 1]; }
		}

		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			// A control on a bar is a strip button; one inside a popup is a menu entry.
			bool onBar = _onBar;
			CommandBarControl control;
			if ((MsoControlType)Type == MsoControlType.msoControlPopup)
			{
				ToolStripDropDownItem item = onBar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
				control = new CommandBarPopup(this, item);
			}
			else
			{
				ToolStripItem item = onBar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
				control = new CommandBarButton(this, item);
			}
			_items.Add(control.Item);
			_controls.Add(control);
			return control;
		}

		internal void Remove(CommandBarControl control)
		{
			_items.Remove(control.Item);
			_controls.Remove(control);
		}
	}
}
