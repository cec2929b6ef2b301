using System;
using System.IO;
using System.Xml;
using Xunit;

namespace WelveVex.Tests
{
	public class CoreTests
	{
		/// <summary>
		/// A saved account comes back with its password, folders and guid maps, and the file
		/// holds the password only encrypted.
		/// </summary>
		[Fact]
		public void AccountsRoundTripThroughSyncInfoXml()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "SyncInfo.xml");
			SyncInfoCollection accounts = SyncInfoCollection.LoadFromXml(file);
			SyncInfo account = new SyncInfo();
			account.Name = "Work";
			account.Url = "http://127.0.0.1:5088/";
			account.Username = "alice@example.com";
			account.Password = "S3cret pass!";
			account.ContactFolderInfo.EntryID = "CONTACTS-ID";
			account.ContactFolderInfo.StoreID = "STORE-ID";
			account.ContactFolderInfo.ZallaLioFolder.Name = "My Contacts";
			account.ContactFolderInfo.ZallaLioFolder.OwnerName = "bob@example.com";
			account.ContactFolderInfo.ZallaLioFolder.ItemType = ZallaLioService.FolderItemType.Contact;
			GuidMap map = account.GuidMapper.CreateMap(GuidMapType.Task);
			map.ZallaLioGuid = "server-guid";
			map.OutlookGuid = "outlook-entry-id";
			map.OutlookHash = "1234";
			accounts.Add(account);
			accounts.Save();

			Assert.DoesNotContain("S3cret", File.ReadAllText(file));
			SyncInfo loaded = SyncInfoCollection.LoadFromXml(file)[0];
			Assert.Equal("S3cret pass!", loaded.Password);
			Assert.Equal("CONTACTS-ID", loaded.ContactFolderInfo.EntryID);
			Assert.Equal("STORE-ID", loaded.ContactFolderInfo.StoreID);
			Assert.Equal("bob@example.com", loaded.ContactFolderInfo.ZallaLioFolder.OwnerName);
			Assert.Equal(ZallaLioService.FolderItemType.Contact, loaded.ContactFolderInfo.ZallaLioFolder.ItemType);
			GuidMap loadedMap;
			Assert.True(loaded.GuidMapper.ContainsOutlookGuid("outlook-entry-id", GuidMapType.Task, out loadedMap));
			Assert.Equal("server-guid", loadedMap.ZallaLioGuid);
			Assert.Equal("1234", loadedMap.OutlookHash);
			Assert.True(loaded.GuidMapper.FastContains("server-guid"));
		}

		/// <summary>
		/// An accounts file that can't be read, and a save that fails, reach the caller, so that
		/// no empty list is saved over the file and no lost save passes for done.
		/// </summary>
		[Fact]
		public void AccountsFileErrorsReachTheCaller()
		{
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(file, "<SyncInfoCollection><SyncInfo>");
			Assert.ThrowsAny<Exception>(() => SyncInfoCollection.LoadFromXml(file));
			Assert.ThrowsAny<Exception>(() => new SyncInfoCollection().Save());
			Assert.ThrowsAny<Exception>(() => new SyncInfoCollection().SaveToXml(Path.Combine(file, "SyncInfo.xml")));
		}

		/// <summary>
		/// Strings that differ only in the last of three leftover characters hash apart.
		/// </summary>
		[Fact]
		public void HashMixesEveryCharacter()
		{
			Assert.NotEqual(TextConverter.HashString("abc"), TextConverter.HashString("abd"));
		}

		/// <summary>
		/// An ExtraData document reads back every entry with all its fields, an empty one among
		/// them, and the result code and display name.
		/// </summary>
		[Fact]
		public void ExtraDataReadsEveryEntryAndField()
		{
			ExtraDataCollection entries = new ExtraDataCollection();
			entries.ReadXml(XmlReader.Create(new StringReader("<ExtraDataFields><ExtraData><city>Oslo</city><note /><zip>0150</zip><GuardianResultCode>3</GuardianResultCode><DisplayName>Home</DisplayName></ExtraData><ExtraData><phone>555</phone></ExtraData></ExtraDataFields>")));
			Assert.Equal(2, entries.Count);
			Assert.Equal("Oslo", entries[0].fields["city"]);
			Assert.Equal("0150", entries[0].fields["zip"]);
			Assert.Equal(3, entries[0].m_GuardianResultCode);
			Assert.Equal("Home", entries[0].m_extraDataDisplayName);
			Assert.Equal("555", entries[1].fields["phone"]);
		}

		/// <summary>
		/// A folder's copy keeps its path and kind, and with them its invalidation key.
		/// </summary>
		[Fact]
		public void FolderCopiesKeepPathAndKind()
		{
			MailFolder[] folders = { new CalendarFolder("Team", "Shared/Team", false, MailFolder.FolderType.MailFolderType), new ContactFolder("Clients", "Shared/Clients", false) };
			foreach (MailFolder folder in folders)
			{
				MailFolder copy = (MailFolder)folder.Clone();
				Assert.Equal(folder.get_invalidation_key(), copy.get_invalidation_key());
				Assert.Equal(folder.folderType, copy.folderType);
			}
		}

		/// <summary>
		/// The log writes what reaches its threshold to the dated file, and with logging off
		/// creates no file at all.
		/// </summary>
		[Fact]
		public void LogWritesFromItsThresholdAndNothingWhenOff()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Log.Initialize(Path.Combine(folder, "Log.txt"), (int)LogLevels.NormalDebug);
			Log.Add("detail line", LogLevels.DetailedDebug);
			Log.Add("normal line", LogLevels.NormalDebug);
			Log.Add("exception line", LogLevels.Exception);
			Log.Flush();
			string text = File.ReadAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy.MM.dd") + "-Log.txt"));
			Assert.DoesNotContain("detail line", text);
			Assert.Contains("normal line", text);
			Assert.Contains("exception line", text);

			string off = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Log.Initialize(Path.Combine(off, "Log.txt"), int.MaxValue);
			Log.Add("exception line", LogLevels.Exception);
			Log.Flush();
			Assert.False(Directory.Exists(off));
		}
	}
}
