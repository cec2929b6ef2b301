using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace WelveVex.Gui.Wizard
{
	/// <summary>
	/// Designer for pages of the wizard.  It allows the user to delete the page from the design view.
	/// </summary>
	public class WizardPageDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Gets the verbs that allow the user to take specific actions on the control in the property grid.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection verbs = new DesignerVerbCollection();
				verbs.Add(new DesignerVerb("Remove Page", new EventHandler(handleRemovePage)));
				return verbs;
			}
		}
		
		/// <summary>
		/// Handle the removal of the page
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void handleRemovePage(object sender, EventArgs e)
		{
			WizardPage wp = this.Control as WizardPage;
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			IComponentChangeService cs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			// This groups every step into one "Remove Page" undo unit, which the commit closes.
			DesignerTransaction transaction = host.CreateTransaction("Remove Page");
			if (wp.Parent is Wizard)
			{
				Wizard wiz = wp.Parent as Wizard;
				// The changing and changed pair around the edit lets the designer record it for
				// undo and reserialize the wizard.
				cs.OnComponentChanging(wiz, null);
				// The page is removed from both Pages and Controls, since dropping either step
				// would leave it listed or still drawn.
				wiz.Pages.Remove(wp);
				wiz.Controls.Remove(wp);
				cs.OnComponentChanged(wiz, null, null, null);
				host.DestroyComponent(wp);
			}
			else
			{
				cs.OnComponentChanging(wp, null);
				wp.Dispose();
				cs.OnComponentChanged(wp, null, null, null);
			}
			transaction.Commit();
		}
	}
}
