using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelveVex.Gui.Wizard
{
	/// <summary>
	/// Shows one of its pages at a time above Back, Next (Finish on the last or a finish page) and
	/// Cancel. Going to a page tells the page left (CloseFromNext, CloseFromBack), whose handler may
	/// pick another page, and then the page shown (ShowFromNext, ShowFromBack).
	/// </summary>
	public class Wizard : UserControl
	{
		private PageCollection _pages = new PageCollection();
		private WizardPage _page;
		private Panel _buttonPanel = new Panel();
		private Button _back = new Button();
		private Button _next = new Button();
		private Button _cancel = new Button();

		public Wizard()
		{
			_buttonPanel.Dock = DockStyle.Bottom;
			_buttonPanel.Height = 48;
			_back.Text = "< &Back";
			_next.Text = "&Next >";
			_cancel.Text = "Cancel";
			Button[] buttons = new Button[] { _back, _next, _cancel };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Size = new Size(75, 23);
				buttons[i].Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
				buttons[i].Location = new Point(_buttonPanel.Width - 3 * 84 + i * 84, 9);
				_buttonPanel.Controls.Add(buttons[i]);
			}
			_back.Click += delegate { Back(); };
			_next.Click += delegate { Next(); };
			_cancel.Click += delegate { CloseForm(DialogResult.Cancel); };
			Controls.Add(_buttonPanel);
		}

		public PageCollection Pages
		{
			get { return _pages; }
		}

		public WizardPage Page
		{
			get { return _page; }
		}

		public bool BackEnabled
		{
			get { return _back.Enabled; }
			set { _back.Enabled = value; }
		}

		public bool NextEnabled
		{
			get { return _next.Enabled; }
			set { _next.Enabled = value; }
		}

		/// <summary>
		/// Goes on to the next page, or finishes on the last or a finish page.
		/// </summary>
		public void Next()
		{
			if (IsFinish(_page))
			{
				PageEventArgs e = new PageEventArgs(null);
				_page.OnCloseFromNext(this, e);
				if (e.Page == null)
				{
					CloseForm(DialogResult.OK);
				}
				else
				{
					Activate(e.Page);
					e.Page.OnShowFromNext(this);
				}
				return;
			}
			NextTo(_pages[_pages.IndexOf(_page) + 1]);
		}

		/// <summary>
		/// Goes forward to the given page.
		/// </summary>
		public void NextTo(WizardPage page)
		{
			PageEventArgs e = new PageEventArgs(page);
			if (_page != null)
			{
				_page.OnCloseFromNext(this, e);
			}
			Activate(e.Page);
			e.Page.OnShowFromNext(this);
		}

		/// <summary>
		/// Goes back to the page before this one.
		/// </summary>
		public void Back()
		{
			int index = _pages.IndexOf(_page);
			if (index <= 0)
			{
				return;
			}
			PageEventArgs e = new PageEventArgs(_pages[index - 1]);
			_page.OnCloseFromBack(this, e);
			Activate(e.Page);
			e.Page.OnShowFromBack(this);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// Docked last, so the pages fill what the buttons leave.
			_buttonPanel.SendToBack();
			if (e.Control is WizardPage && e.Control != _page)
			{
				e.Control.Visible = false;
			}
		}

		/// <summary>
		/// The first page shows unless a page was chosen before the control loads.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (_page == null && _pages.Count > 0)
			{
				Activate(_pages[0]);
			}
			base.OnLoad(e);
		}

		private void Activate(WizardPage page)
		{
			foreach (WizardPage other in _pages)
			{
				other.Visible = other == page;
			}
			_page = page;
			page.BringToFront();
			BackEnabled = _pages.IndexOf(page) > 0;
			NextEnabled = true;
			_next.Text = IsFinish(page) ? "&Finish" : "&Next >";
		}

		private bool IsFinish(WizardPage page)
		{
			return page.IsFinishPage || _pages.IndexOf(page) == _pages.Count - 1;
		}

		private void CloseForm(DialogResult result)
		{
			Form form = FindForm();
			if (form != null)
			{
				form.DialogResult = result;
				form.Close();
			}
		}
	}
}
