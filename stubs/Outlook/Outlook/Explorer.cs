// Stand-in for an Outlook explorer window (_Explorer, Explorer): a real window with the command
// bars docked around a list of the store's folders and the shown folder's items. Double-clicking
// an appointment opens it in an inspector. Closing the window raises Close.
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public class _Explorer
	{
		internal readonly Form Window = new Form();
		private readonly ListBox _folders = new ListBox();
		private readonly ListBox _items = new ListBox();

		internal _Explorer(MAPIFolder folder, NameSpace session)
		{
			Session = session;
			ToolStripContainer container = new ToolStripContainer();
			container.Dock = DockStyle.Fill;
			CommandBars = new CommandBars(container);
			SplitContainer split = new SplitContainer();
			split.Dock = DockStyle.Fill;
			_folders.Dock = DockStyle.Fill;
			_folders.DisplayMember = "Name";
			_folders.Items.AddRange(session.Folders.ToArray());
			_folders.SelectedIndexChanged += delegate { ShowItems(); };
			_items.Dock = DockStyle.Fill;
			_items.DoubleClick += delegate { Open(); };
			split.Panel1.Controls.Add(_folders);
			split.Panel2.Controls.Add(_items);
			container.ContentPanel.Controls.Add(split);
			Window.Controls.Add(container);
			Window.Size = new Size(900, 600);
			Window.StartPosition = FormStartPosition.CenterScreen;
			// Items are listed again only on activation or a folder change, so changes made while
			// the window stays active show up later, whereas Outlook's view updates as items
			// change.
			Window.Activated += delegate { ShowItems(); };
			Window.Load += delegate { split.SplitterDistance = 200; };
			_folders.SelectedItem = folder;
		}

		public NameSpace Session { get; private set; }

		public CommandBars CommandBars { get; private set; }

		/// <summary>
		/// Outlook's Explorer.CurrentFolder is public and can be set; here it is private and is
		/// only the folder list's selection.
		/// </summary>
		private MAPIFolder CurrentFolder
		{
			get { return _folders.SelectedItem as MAPIFolder; }
		}

		public int Left
		{
			get { return Window.Left; }
			set { Window.Left = value; }
		}

		public int Top
		{
			get { return Window.Top; }
			set { Window.Top = value; }
		}

		public int Width
		{
			get { return Window.Width; }
			set { Window.Width = value; }
		}

		public int Height
		{
			get { return Window.Height; }
			set { Window.Height = value; }
		}

		public void Display()
		{
			Window.Show();
		}

		private void ShowItems()
		{
			_items.Items.Clear();
			if (CurrentFolder == null)
			{
				return;
			}
			Window.Text = CurrentFolder.Name + " - Microsoft Outlook";
			foreach (OutlookItem item in CurrentFolder.Items)
			{
				_items.Items.Add(new ItemEntry(item));
			}
		}

		private void Open()
		{
			ItemEntry entry = _items.SelectedItem as ItemEntry;
			// Only appointments open on double-click; Outlook opens any item.
			if (entry != null && entry.Item is AppointmentItem)
			{
				((AppointmentItem)entry.Item).Display();
			}
		}

		/// <summary>
		/// One row of the item list: the item's subject or name.
		/// </summary>
		private class ItemEntry
		{
			internal ItemEntry(OutlookItem item)
			{
				Item = item;
			}

			internal OutlookItem Item { get; private set; }

			public override string ToString()
			{
				ContactItem contact = Item as ContactItem;
				AppointmentItem appointment = Item as AppointmentItem;
				if (contact != null)
				{
					return contact.FileAs ?? contact.FullName ?? contact.Email1Address ?? "(no name)";
				}
				if (appointment != null)
				{
					return appointment.Start.ToString("g") + "  " + appointment.Subject + (appointment.IsRecurring ? "  (recurring)" : "");
				}
				return Item.Subject ?? (Item.Body ?? "(empty)").Split('\n')[0];
			}
		}
	}

	public class Explorer : _Explorer, ExplorerEvents_10_Event
	{
		internal Explorer(MAPIFolder folder, Explorers explorers) : base(folder, folder.Session)
		{
			Window.FormClosed += delegate
			{
				if (Close != null)
				{
					Close();
				}
				explorers.Remove(this);
			};
		}

		public event ExplorerEvents_10_CloseEventHandler Close;
	}
}
