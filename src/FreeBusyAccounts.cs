/*
 * Keeps a private account table behind a private constructor, so outside code cannot create
 * instances.
 */
using System.Collections;

namespace WelveVex
{
	public class FreeBusyAccounts
	{
		private Hashtable _accounts;

		private FreeBusyAccounts() { }
	}
}
