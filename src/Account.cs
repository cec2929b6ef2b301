/*
 * Plain data holder for one account: a display name, a server address, login credentials and a
 * Hashtable of folders, each a read-write property over a private field with no checks.
 */
using System;
using System.Collections;

namespace WelveVex
{
	public class Account : IAccount
	{
		private string _name;
		private Uri _serverAddress;
		private string _username;
		private string _password;

		/// <summary>
		/// Starts null, since nothing here creates it; callers must assign Folders before reading
		/// from it.
		/// </summary>
		private Hashtable _folders;

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public Uri ServerAddress
		{
			get
			{
				return _serverAddress;
			}
			set
			{
				_serverAddress = value;
			}
		}

		public string Username
		{
			get
			{
				return _username;
			}
			set
			{
				_username = value;
			}
		}

		public string Password
		{
			get
			{
				return _password;
			}
			set
			{
				_password = value;
			}
		}

		public Hashtable Folders
		{
			get
			{
				return _folders;
			}
			set
			{
				_folders = value;
			}
		}
	}
}
