/*
 * Drives contact sync end to end between two Outlook stores that share one server account, using
 * SyncHarness. Each test creates contacts with AddContact and runs SyncHarness.Sync in a fixed
 * order. It answers Conflict dialogs through AssertSyncAsksOnce, then reads results back by first
 * name with Find. The order of Sync calls matters. A change made on one store reaches the other
 * only after that store syncs it up and the other syncs it down.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Xunit;
using OutlookContact = Microsoft.Office.Interop.Outlook.ContactItem;

namespace WelveVex.Tests
{
	/// <summary>
	/// Joining the "Server" collection makes the class share the single ServerFixture, so both
	/// servers are started once for every test here.
	/// </summary>
	[Collection("Server")]
	public class ContactsTests
	{
		/// <summary>
		/// Fills many fields so the tests can check that each one crosses over. FileAs comes out as
		/// "Last, First", and the lower-cased first name prefixes both the email and the IM
		/// address.
		/// </summary>
		private static OutlookContact AddContact(Microsoft.Office.Interop.Outlook.Application outlook, string first, string last)
		{
			OutlookContact contact = (OutlookContact)outlook.CreateItem(OlItemType.olContactItem);
			contact.FirstName = first;
			contact.LastName = last;
			contact.FullName = first + " " + last;
			contact.FileAs = last + ", " + first;
			contact.Email1Address = first.ToLower() + "@example.org";
			contact.HomeAddressStreet = "1 " + last + " Street";
			contact.HomeAddressCity = "Springfield";
			contact.MobileTelephoneNumber = "+1 555 0100";
			contact.IMAddress = first.ToLower() + "@im.example.org";
			contact.Birthday = new DateTime(1980, 5, 17);
			contact.Save();
			return contact;
		}

		private static OutlookContact Find(Microsoft.Office.Interop.Outlook.Application outlook, string first)
		{
			// SingleOrDefault returns null when no contact has that first name, which the deletion
			// checks rely on. It throws if two contacts share the name, so the test that keeps
			// duplicates counts them instead.
			return SyncHarness.Items<OutlookContact>(outlook, OlDefaultFolders.olFolderContacts).SingleOrDefault(c => c.FirstName == first);
		}

		/// <summary>
		/// Two Outlook stores on one server account: new, changed and deleted contacts on either
		/// side reach the other; a new server contact like an Outlook one, here in its home
		/// country, asks, and keeping the Outlook version links the two; a run with no change
		/// changes nothing, also after the Outlook copy of a contact deleted on the server was
		/// kept.
		/// </summary>
		[Theory]
		[InlineData(ServerFixture.NewUrl, "alice@example.com")]
		[InlineData(ServerFixture.OldUrl, "alice@example.com")]
		public void ContactsGoBothWays(string url, string user)
		{
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, url, user);
			SyncInfo laptopAccount = SyncHarness.Account(laptop, url, user);
			AddContact(desk, "Ann", "Archer");
			AddContact(desk, "Ben", "Baker");
			AddContact(laptop, "Cid", "Cooper");
			AddContact(desk, "Dan", "Doyle");
			// The laptop's copy of a contact the desk also adds differs only by country. When the
			// laptop syncs after the desk has uploaded its copy, the run finds a like server
			// contact and asks.
			AddContact(laptop, "Dan", "Doyle").HomeAddressCountry = "Ireland";

			SyncHarness.Sync(desk, deskAccount, GuidMapType.Contact);
			// Checking the import radio keeps the laptop's copy and links it to the server one,
			// which is why the desk later reads the laptop's country.
			SyncHarness.AssertSyncAsksOnce(laptop, laptopAccount, GuidMapType.Contact, "OK", true);
			// The desk runs again to pull the contact only the laptop added, so both stores end
			// with the same four names.
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Contact);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Contact, OlDefaultFolders.olFolderContacts);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Contact, OlDefaultFolders.olFolderContacts);
			Assert.Equal(new[] { "Ann", "Ben", "Cid", "Dan" }, SyncHarness.Items<OutlookContact>(desk, OlDefaultFolders.olFolderContacts).Select(c => c.FirstName).OrderBy(n => n));
			Assert.Equal(new[] { "Ann", "Ben", "Cid", "Dan" }, SyncHarness.Items<OutlookContact>(laptop, OlDefaultFolders.olFolderContacts).Select(c => c.FirstName).OrderBy(n => n));
			Assert.Equal("Ireland", Find(desk, "Dan").HomeAddressCountry);
			Assert.Equal("cid@im.example.org", Find(desk, "Cid").IMAddress);
			Assert.Equal(new DateTime(1980, 5, 17), Find(laptop, "Ann").Birthday);
			Assert.Equal("1 Cooper Street", Find(desk, "Cid").HomeAddressStreet);

			// Changes are made on both sides before any sync. The desk uploads its edit and
			// deletion, the laptop pulls them and uploads its own edit, and the desk's second run
			// pulls that edit.
			Find(desk, "Ann").MobileTelephoneNumber = "+1 555 0199";
			Find(desk, "Ben").Delete();
			Find(laptop, "Cid").JobTitle = "Pilot";
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Contact);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Contact);
			Assert.Equal("+1 555 0199", Find(laptop, "Ann").MobileTelephoneNumber);
			Assert.Null(Find(laptop, "Ben"));
			Assert.Equal("Pilot", Find(desk, "Cid").JobTitle);

			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Contact, OlDefaultFolders.olFolderContacts);
			SyncHarness.AssertRerunChangesNothing(laptop, laptopAccount, GuidMapType.Contact, OlDefaultFolders.olFolderContacts);
			// Three contacts remain because one deletion travelled from the desk through the
			// server to the laptop.
			Assert.Equal(3, SyncHarness.Items<OutlookContact>(laptop, OlDefaultFolders.olFolderContacts).Length);

			// The laptop deletes a contact that the desk edits. Once the laptop's sync has removed
			// it on the server, the desk's run asks once.
			Find(laptop, "Cid").Delete();
			Find(desk, "Cid").JobTitle = "Captain";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Contact, "OK", false);
			SyncHarness.AssertRerunChangesNothing(desk, deskAccount, GuidMapType.Contact, OlDefaultFolders.olFolderContacts);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			// The laptop gets the desk's edited copy back, so the answer given kept the edited
			// Outlook copy.
			Assert.Equal("Captain", Find(laptop, "Cid").JobTitle);
		}
	
		/// <summary>
		/// A contact changed on both sides brings up the Conflict dialog; keeping the Outlook copy
		/// sends it to the server. Deleted in Outlook but changed on the server, it asks again, and
		/// keeping the server copy brings it back. A new server contact like an Outlook one asks;
		/// New keeps both.
		/// </summary>
		[Fact]
		public void ConflictAnswersAreApplied()
		{
			Microsoft.Office.Interop.Outlook.Application desk = SyncHarness.NewOutlook();
			Microsoft.Office.Interop.Outlook.Application laptop = SyncHarness.NewOutlook();
			SyncInfo deskAccount = SyncHarness.Account(desk, ServerFixture.NewUrl, "bob@example.com");
			SyncInfo laptopAccount = SyncHarness.Account(laptop, ServerFixture.NewUrl, "bob@example.com");
			AddContact(desk, "Eve", "Evans");
			SyncHarness.Sync(desk, deskAccount, GuidMapType.Contact);
			// The desk uploads and the laptop pulls, so both stores hold linked copies before the
			// conflicts start.
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);

			Find(desk, "Eve").JobTitle = "Desk title";
			Find(laptop, "Eve").JobTitle = "Laptop title";
			// The laptop syncs first, so the server holds the laptop's title when the desk sees
			// its own differing edit.
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Contact, "OK", true);
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			// With the import radio checked, the desk's title wins and reaches the laptop on its
			// next run.
			Assert.Equal("Desk title", Find(laptop, "Eve").JobTitle);

			Find(desk, "Eve").Delete();
			Find(laptop, "Eve").JobTitle = "Laptop again";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			// The desk deleted its copy while the server got the laptop's change. Leaving the
			// radio unchecked restores the server copy in the desk store.
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Contact, "OK", false);
			Assert.Equal("Laptop again", Find(desk, "Eve").JobTitle);

			AddContact(laptop, "Fay", "Fisher");
			AddContact(desk, "Fay", "Fisher").HomeTelephoneNumber = "+1 555 0123";
			SyncHarness.Sync(laptop, laptopAccount, GuidMapType.Contact);
			SyncHarness.AssertSyncAsksOnce(desk, deskAccount, GuidMapType.Contact, "New", false);
			// Counting replaces Find here, because after "New" two contacts share the first name
			// and SingleOrDefault would throw.
			Assert.Equal(2, SyncHarness.Items<OutlookContact>(desk, OlDefaultFolders.olFolderContacts).Count(c => c.FirstName == "Fay"));
		}
	}
}
