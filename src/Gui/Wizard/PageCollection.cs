using System.Collections;

namespace WelveVex.Gui.Wizard
{
	/// <summary>
	/// The pages of a Wizard, in the order Next walks them.
	/// </summary>
	public class PageCollection : CollectionBase
	{
		public WizardPage this[int index]
		{
			get { return (WizardPage)List[index]; }
		}

		public void AddRange(WizardPage[] pages)
		{
			foreach (WizardPage page in pages)
			{
				List.Add(page);
			}
		}

		public void Remove(WizardPage page)
		{
			List.Remove(page);
		}

		public int IndexOf(WizardPage page)
		{
			return List.IndexOf(page);
		}
	}
}
