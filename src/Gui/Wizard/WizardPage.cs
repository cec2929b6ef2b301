using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelveVex.Gui.Wizard
{
	/// <summary>
	/// One page of a Wizard. It is told when it is shown and closed going forward or back.
	/// </summary>
	[Designer(typeof(WizardPageDesigner))]
	public class WizardPage : Panel
	{
		private bool _isFinishPage;

		public event EventHandler ShowFromNext;
		public event EventHandler ShowFromBack;
		public event PageEventHandler CloseFromNext;
		public event PageEventHandler CloseFromBack;

		/// <summary>
		/// On a finish page, as on the last page, Next reads Finish and closes the wizard's form.
		/// </summary>
		public bool IsFinishPage
		{
			get { return _isFinishPage; }
			set { _isFinishPage = value; }
		}

		internal void OnShowFromNext(Wizard wizard)
		{
			if (ShowFromNext != null)
			{
				ShowFromNext(wizard, EventArgs.Empty);
			}
		}

		internal void OnShowFromBack(Wizard wizard)
		{
			if (ShowFromBack != null)
			{
				ShowFromBack(wizard, EventArgs.Empty);
			}
		}

		internal void OnCloseFromNext(Wizard wizard, PageEventArgs e)
		{
			if (CloseFromNext != null)
			{
				CloseFromNext(wizard, e);
			}
		}

		internal void OnCloseFromBack(Wizard wizard, PageEventArgs e)
		{
			if (CloseFromBack != null)
			{
				CloseFromBack(wizard, e);
			}
		}
	}
}
