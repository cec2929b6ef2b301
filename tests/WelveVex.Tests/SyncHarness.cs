using System;
using System.IO;
using System.Linq;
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
		public static Microsoft.Office.Interop.Outlook.Application NewOutlook(string store = null)
		{
			return new Microsoft.Office.Interop.Outlook.Application(store ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"));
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

		/// <summary>
		/// A run that asks exactly once, answered with the Conflict dialog's button and, when
		/// keepOther, "Keep the Outlook version".
		/// </summary>
		public static void AssertSyncAsksOnce(Microsoft.Office.Interop.Outlook.Application outlook, SyncInfo account, GuidMapType kind, string button, bool keepOther)
		{
			using (FormWatcher answerer = FormWatcher.AnswerConflicts(button, keepOther))
			{
				Sync(outlook, account, kind);
				Xunit.Assert.Single(answerer.Seen);
			}
		}

		/// <summary>
		/// A run with no change on either side asks nothing and leaves Outlook's items, and the
		/// server items they are linked to, as they are.
		/// </summary>
		public static void AssertRerunChangesNothing(Microsoft.Office.Interop.Outlook.Application outlook, SyncInfo account, GuidMapType kind, OlDefaultFolders folder)
		{
			string before = EntryIDs(outlook, folder) + Links(account, kind);
			using (FormWatcher answerer = FormWatcher.AnswerConflicts("OK", false))
			{
				Sync(outlook, account, kind);
				Xunit.Assert.Empty(answerer.Seen);
			}
			Xunit.Assert.Equal(before, EntryIDs(outlook, folder) + Links(account, kind));
		}

		private static string Links(SyncInfo account, GuidMapType kind)
		{
			return string.Join(",", account.GuidMapper.ZallaLioGuidArray(kind).OrderBy(guid => guid));
		}

		private static string EntryIDs(Microsoft.Office.Interop.Outlook.Application outlook, OlDefaultFolders folder)
		{
			System.Text.StringBuilder ids = new System.Text.StringBuilder();
			foreach (OutlookItem item in outlook.Session.GetDefaultFolder(folder).Items)
			{
				ids.Append(item.EntryID).Append(',');
			}
			return ids.ToString();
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
	/// While in scope, hands each window that shows to the handler, as a person at the screen
	/// would meet it, until the handler has dealt with it (returns true); Seen lists their titles.
	/// </summary>
	public sealed class FormWatcher : IDisposable
	{
		private readonly Timer _timer = new Timer();
		private readonly System.Collections.Generic.List<Form> _handled = new System.Collections.Generic.List<Form>();

		public FormWatcher(Func<Form, bool> handle)
		{
			Seen = new System.Collections.Generic.List<string>();
			_timer.Interval = 100;
			_timer.Tick += delegate
			{
				foreach (Form form in System.Windows.Forms.Application.OpenForms)
				{
					if (form.Visible && !_handled.Contains(form) && handle(form))
					{
						_handled.Add(form);
						Seen.Add(form.Text);
						break;
					}
				}
			};
			_timer.Start();
		}

		public System.Collections.Generic.List<string> Seen { get; private set; }

		/// <summary>
		/// Answers each Conflict dialog by its radio buttons and the named button.
		/// </summary>
		public static FormWatcher AnswerConflicts(string button, bool keepOther)
		{
			return new FormWatcher(form =>
			{
				if (!(form is Conflict))
				{
					return false;
				}
				((RadioButton)form.Controls["ImportRadio"]).Checked = keepOther;
				((Button)form.Controls[button + "Button"]).PerformClick();
				return true;
			});
		}

		/// <summary>
		/// Presses the button of that caption in the window, a message box among them.
		/// </summary>
		public static bool Press(Form form, string caption)
		{
			foreach (Control control in form.Controls)
			{
				if (control is Button && control.Text.Replace("&", "") == caption)
				{
					((Button)control).PerformClick();
					return true;
				}
			}
			return false;
		}

		public void Dispose()
		{
			_timer.Dispose();
		}
	}
}
