using System.Windows.Forms;

namespace WelveVex
{
	/// <summary>
	/// One kind of item synchronized between Outlook and ZallaLio; the list row shows its progress.
	/// </summary>
	public interface ISyncronizable
	{
		void Syncronize(ListViewItem listViewItem);
	}
}
