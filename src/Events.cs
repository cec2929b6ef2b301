using System.Collections;
using Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
	public class Events
	{
		public Events()
		{
		}
		/// <summary>
		/// Shared static list, so every instance and caller reads and writes the same buttons.
		/// </summary>
		public static ArrayList syncButtons = new ArrayList();
	}
}
