// Stand-in for Outlook's contact item: the properties the add-in reads and writes.
using System;

namespace Microsoft.Office.Interop.Outlook
{
	public class ContactItem : OutlookItem
	{
		internal ContactItem(Application application) : base(application)
		{
			Birthday = new DateTime(4501, 1, 1);
		}

		internal override OlDefaultFolders DefaultFolder
		{
			get { return OlDefaultFolders.olFolderContacts; }
		}

		public DateTime Birthday { get; set; }
		public string BusinessAddressCity { get; set; }
		public string BusinessAddressCountry { get; set; }
		public string BusinessAddressPostalCode { get; set; }
		public string BusinessAddressState { get; set; }
		public string BusinessAddressStreet { get; set; }
		public string BusinessFaxNumber { get; set; }
		public string BusinessHomePage { get; set; }
		public string BusinessTelephoneNumber { get; set; }
		public string CompanyName { get; set; }
		public string Department { get; set; }
		public string Email1Address { get; set; }
		public string FileAs { get; set; }
		public string FirstName { get; set; }
		/// <summary>
		/// Each name property here is stored on its own, whereas Outlook derives FullName from the
		/// name parts.
		/// </summary>
		public string FullName { get; set; }
		public string HomeAddressCity { get; set; }
		public string HomeAddressCountry { get; set; }
		public string HomeAddressPostalCode { get; set; }
		public string HomeAddressState { get; set; }
		public string HomeAddressStreet { get; set; }
		public string HomeFaxNumber { get; set; }
		public string HomeTelephoneNumber { get; set; }
		public string IMAddress { get; set; }
		public string ISDNNumber { get; set; }
		public string JobTitle { get; set; }
		public string LastName { get; set; }
		public string MiddleName { get; set; }
		public string MobileTelephoneNumber { get; set; }
		public string OfficeLocation { get; set; }
		public string PagerNumber { get; set; }
		public string Suffix { get; set; }
		public string Title { get; set; }
		public string WebPage { get; set; }
	}
}
