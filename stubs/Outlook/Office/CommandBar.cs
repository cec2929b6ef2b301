// Stand-in for an Office command bar (Microsoft.Office.Core.CommandBar): a tool strip whose
// placement is kept as Office reports it.
using System.Windows.Forms;

namespace Microsoft.Office.Core
{
	public class CommandBar
	{
		private readonly CommandBars _parent;
		private readonly ToolStrip _strip = new ToolStrip();
		private MsoBarPosition _position;
		private int _left;
		private int _top;

		internal CommandBar(CommandBars parent, string name, MsoBarPosition position)
		{
			_parent = parent;
			Name = name;
			_strip.Name = name;
			_strip.Text = name;
			_strip.GripStyle = ToolStripGripStyle.Visible;
			Controls = new CommandBarControls(_strip.Items, true);
			Position = position;
		}

		public string Name { get; private set; }

		public CommandBarControls Controls { get; private set; }

		/// <summary>
		/// RowIndex is only stored and does not move the strip, unlike Office, where it sets the
		/// row a docked bar sits in.
		/// </summary>
		public int RowIndex { get; set; }

		public MsoBarPosition Position
		{
			get { return _position; }
			set
			{
				_position = value;
				_parent.Dock(_strip, value);
			}
		}

		public int Left
		{
			get { return _left; }
			set
			{
				_left = value;
				if (_position == MsoBarPosition.msoBarTop || _position == MsoBarPosition.msoBarBottom)
				{
					_strip.Left = value;
				}
			}
		}

		public int Top
		{
			get { return _top; }
			set
			{
				_top = value;
				if (_position == MsoBarPosition.msoBarLeft || _position == MsoBarPosition.msoBarRight)
				{
					_strip.Top = value;
				}
			}
		}

		public bool Visible
		{
			get { return _strip.Visible; }
			set { _strip.Visible = value; }
		}

		public void Delete()
		{
			_strip.Parent = null;
			_strip.Dispose();
			_parent.Remove(this);
		}
	}
}
