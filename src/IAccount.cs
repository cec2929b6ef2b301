using System;
using System.Collections;

namespace WelveVex
{
	/// <summary>
	/// An account's name, server, credentials and folders.
	/// </summary>
	public interface IAccount
	{
		string Name { get; set; }

		Uri ServerAddress { get; set; }

		string Username { get; set; }

		string Password { get; set; }

		Hashtable Folders { get; set; }
	}
}
