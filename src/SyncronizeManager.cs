/*
 * Keeps one manager for the process, built lazily under a lock. Syncronize logs, flushes the log
 * and opens the account's Status window modally, so each sync blocks its caller until that window
 * closes; the startup and shutdown passes walk Connect.Accounts one account at a time.
 */
using System.Windows.Forms;

namespace WelveVex
{
	/// <summary>
	/// Runs account syncs in the Status window: on demand, and at startup and shutdown as each
	/// account's SyncStartup and SyncShutdown say (Always runs, Prompt asks, Never skips).
	/// </summary>
	public class SyncronizeManager
	{
		private static object syncObject = new object();
		/// <summary>
		/// volatile, so the unlocked check in Current cannot see a half-built instance.
		/// </summary>
		private static volatile SyncronizeManager instance;

		private SyncronizeManager()
		{
		}

		public static SyncronizeManager Current
		{
			get
			{
				if (instance == null)
				{
					lock (syncObject)
					{
						if (instance == null)
						{
							instance = new SyncronizeManager();
						}
					}
				}
				return instance;
			}
		}

		public void Syncronize(SyncInfo account)
		{
			Log.Add("SyncronizeManager:Syncronize(" + account.Name + ")", LogLevels.DetailedDebug);
			// Flushed before the modal window blocks, so the entry is written before the sync
			// starts.
			Log.Flush();
			Status status = new Status();
			status.applicationObject = Connect.applicationObject;
			status.syncInfo = account;
			status.ShowDialog();
		}

		public void OnStartup()
		{
			foreach (SyncInfo account in Connect.Accounts)
			{
				SyncAt(account, account.SyncStartup, "startup");
			}
		}

		public void OnShutdown()
		{
			foreach (SyncInfo account in Connect.Accounts)
			{
				SyncAt(account, account.SyncShutdown, "shutdown");
			}
		}

		private void SyncAt(SyncInfo account, SyncInfo.SyncTime time, string moment)
		{
			// Prompt asks once per account; anything other than Always or an answered Yes runs
			// nothing.
			if (time == SyncInfo.SyncTime.Always ||
				(time == SyncInfo.SyncTime.Prompt &&
				 MessageBox.Show("Synchronize the ZallaLio account '" + account.Name + "' at " + moment + "?",
					 "ZallaLio Sync", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
			{
				Syncronize(account);
			}
		}
	}
}
