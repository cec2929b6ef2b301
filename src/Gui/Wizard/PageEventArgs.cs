using System;

namespace WelveVex.Gui.Wizard
{
	/// <summary>
	/// Raised when a page closes; Page is the page the wizard goes to next, and a handler may set
	/// another page to send the wizard there instead.
	/// </summary>
	public class PageEventArgs : EventArgs
	{
		private WizardPage _page;

		public PageEventArgs(WizardPage page)
		{
			_page = page;
		}

		public WizardPage Page
		{
			get { return _page; }
			set { _page = value; }
		}
	}

	public delegate void PageEventHandler(object sender, PageEventArgs e);
}
