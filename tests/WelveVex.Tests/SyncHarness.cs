using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace WelveVex.Tests
{
	/// <summary>
	/// Runs a sync stage as the Status window does once the licence check has passed: through
	/// ServerManager.CreateServer and the syncer it creates, on an Outlook stand-in store.
	/// </summary>
	public static class SyncHarness
	{
		public static Microsoft.Office.Interop.Outlook.Application NewOutlook()
		{
			return new Microsoft.Office.Interop.Outlook.Application(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));
		}

		/// <summary>
		/// A new account on the user's own folders and the store's default folders, as the
		/// settings wizard leaves it after login.
		/// </summary>
		public static SyncInfo Account(Microsoft.Office.Interop.Outlook.Application outlook, string url, string user)
		{
			Connect.applicationObject = outlook;
			SyncInfo account = new SyncInfo();
			account.Name = user;
			account.Url = url;
			account.Username = user;
			account.Password = user.Substring(0, user.IndexOf('@')) + "-pass";
			account.SetDefaults();
			new SyncInfoCollection().Add(account);
			return account;
		}

		/// <summary>
		/// Runs one kind's syncer and returns its row's text.
		/// </summary>
		public static string Sync(Microsoft.Office.Interop.Outlook.Application outlook, SyncInfo account, GuidMapType kind)
		{
			Connect.applicationObject = outlook;
			NameSpace ns = outlook.GetNamespace("MAPI");
			IZallaLioServer server = ServerManager.CreateServer(new Uri(account.Url));
			using (Status status = new Status())
			{
				status.applicationObject = outlook;
				status.syncInfo = account;
				ListViewItem row = new ListViewItem(kind.ToString());
				row.SubItems.Add("Started");
				ISyncronizable syncer;
				switch (kind)
				{
					case GuidMapType.Contact:
						syncer = server.CreateContacts(outlook, ns, account, ns.GetFolderFromID(account.ContactFolderInfo.EntryID, account.ContactFolderInfo.StoreID), status);
						break;
					case GuidMapType.Calendar:
						syncer = server.CreateCalendars(outlook, ns, account, ns.GetFolderFromID(account.CalendarFolderInfo.EntryID, account.CalendarFolderInfo.StoreID), status);
						break;
					case GuidMapType.Task:
						syncer = server.CreateTasks(outlook, ns, account, ns.GetFolderFromID(account.TaskFolderInfo.EntryID, account.TaskFolderInfo.StoreID), status);
						break;
					default:
						syncer = server.CreateNotes(outlook, ns, account, ns.GetFolderFromID(account.NoteFolderInfo.EntryID, account.NoteFolderInfo.StoreID), status);
						break;
				}
				syncer.Syncronize(row);
				return row.SubItems[1].Text;
			}
		}

		public static T[] Items<T>(Microsoft.Office.Interop.Outlook.Application outlook, OlDefaultFolders folder)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (object item in outlook.Session.GetDefaultFolder(folder).Items)
			{
				list.Add(item);
			}
			return (T[])list.ToArray(typeof(T));
		}
	}

	/// <summary>
	/// Answers each Conflict dialog that opens while it is in scope, as a person pressing its
	/// buttons would, and counts them.
	/// </summary>
	public sealed class ConflictAnswerer : IDisposable
	{
		private readonly Timer _timer = new Timer();

		public ConflictAnswerer(string button, bool keepOther)
		{
			_timer.Interval = 100;
			_timer.Tick += delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form is Conflict && form.Visible)
					{
						Count++;
						((RadioButton)form.Controls["ImportRadio"]).Checked = keepOther;
						((Button)form.Controls[button + "Button"]).PerformClick();
						break;
					}
				}
			};
			_timer.Start();
		}

		public int Count { get; private set; }

		public void Dispose()
		{
			_timer.Dispose();
		}
	}
}
