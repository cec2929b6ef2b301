/*
 * Gives the wizard's info container a designer that allows child controls and hides its
 * BackgroundImage property from the property grid.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Collections;


namespace WelveVex.Gui.Wizard
{
	public class InfoContainerDesigner : ParentControlDesigner
	{
		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties (properties);
			if (properties.Contains("BackgroundImage"))
			{
				properties.Remove("BackgroundImage");
			}
		}
	}
}
