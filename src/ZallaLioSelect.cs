/*
 * Builds a modal folder picker. The constructor asks the server for the account's folders with its
 * username and password, adds one row per folder with the folder object in the row's Tag, and
 * selects the first row. OK or a double-click copies the selected row's folder into SelectedFolder
 * and closes with OK; Cancel closes with SelectedFolder still null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelveVex
{
	/// <summary>
	/// Lists the server folders the account can use (its own and those shared with it); OK sets
	/// SelectedFolder.
	/// </summary>
	public class ZallaLioSelect : Form
	{
		private ListView _folders;
		private Button _ok;
		private Button _cancel;
		private ZallaLioService.Folder _selectedFolder;

		public ZallaLioSelect(SyncInfo account)
		{
			_folders = new ListView();
			_folders.View = View.Details;
			_folders.FullRowSelect = true;
			_folders.MultiSelect = false;
			_folders.HideSelection = false;
			_folders.Location = new Point(8, 8);
			_folders.Size = new Size(424, 200);
			_folders.Columns.Add("Folder", 150);
			_folders.Columns.Add("Owner", 150);
			_folders.Columns.Add("Type", 90);
			_folders.DoubleClick += new EventHandler(Ok_Click);

			ServiceWrapper service = new ServiceWrapper(new Uri(account.Url));
			// Called in the constructor, so anything it throws escapes new ZallaLioSelect before
			// the form is shown.
			foreach (ZallaLioService.Folder folder in service.Service.GetUserFolders(account.Username, account.Password))
			{
				ListViewItem item = new ListViewItem(new string[] { folder.Name, folder.OwnerName, folder.ItemType.ToString() });
				item.Tag = folder;
				_folders.Items.Add(item);
			}
			if (_folders.Items.Count > 0)
			{
				_folders.Items[0].Selected = true;
			}

			_ok = new Button();
			_ok.Text = "OK";
			_ok.Location = new Point(276, 216);
			_ok.Click += new EventHandler(Ok_Click);
			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.Location = new Point(357, 216);
			// Cancel needs no handler, because a button's DialogResult closes a modal form.
			_cancel.DialogResult = DialogResult.Cancel;

			Text = "Select ZallaLio Folder";
			ClientSize = new Size(440, 248);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			AcceptButton = _ok;
			CancelButton = _cancel;
			Controls.Add(_folders);
			Controls.Add(_ok);
			Controls.Add(_cancel);
		}

		public ZallaLioService.Folder SelectedFolder
		{
			get { return _selectedFolder; }
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			// With nothing selected the click is ignored and the dialog stays open.
			if (_folders.SelectedItems.Count == 0)
			{
				return;
			}
			_selectedFolder = (ZallaLioService.Folder)_folders.SelectedItems[0].Tag;
			DialogResult = DialogResult.OK;
		}
	}
}
