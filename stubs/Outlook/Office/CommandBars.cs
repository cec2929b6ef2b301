// Stand-in for Office's command bars collection (Microsoft.Office.Core.CommandBars). Each bar is
// a real tool strip docked in the window that owns the collection.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBars
	{
		private readonly ToolStripContainer _container;
		private readonly List<CommandBar> _bars = new List<CommandBar>();

		public CommandBars(ToolStripContainer container)
		{
			_container = container;
		}

		public CommandBar this[object index]
		{
			get
			{
				foreach (CommandBar bar in _bars)
				{
					if (bar.Name == (string)index)
					{
						return bar;
					}
				}
				throw new ArgumentException("No command bar named " + index);
			}
		}

		public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
		{
			// Floating, popup and menu-bar positions dock at the top here, unlike Office, where
			// msoBarFloating gives a floating bar; MenuBar and Temporary are ignored.
			MsoBarPosition position = Position is MsoBarPosition ? (MsoBarPosition)Position : MsoBarPosition.msoBarTop;
			CommandBar bar = new CommandBar(this, (string)Name, position);
			_bars.Add(bar);
			return bar;
		}

		internal void Dock(ToolStrip strip, MsoBarPosition position)
		{
			strip.Parent = null;
			switch (position)
			{
				case MsoBarPosition.msoBarLeft:
					_container.LeftToolStripPanel.Controls.Add(strip);
					break;
				case MsoBarPosition.msoBarRight:
					_container.RightToolStripPanel.Controls.Add(strip);
					break;
				case MsoBarPosition.msoBarBottom:
					_container.BottomToolStripPanel.Controls.Add(strip);
					break;
				default:
					_container.TopToolStripPanel.Controls.Add(strip);
					break;
			}
		}

		internal void Remove(CommandBar bar)
		{
			_bars.Remove(bar);
		}
	}
}
