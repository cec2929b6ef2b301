/*
 * Two-way synchronisation of the contacts in one Outlook folder with the ZallaLio service.
 * Syncronize runs Merge, which first indexes the Outlook folder, then walks the service's contact
 * list, then handles the Outlook contacts no service entry claimed, and finally drops map entries
 * that nothing touched. Each pairing lives in a GuidMap holding both identifiers and a hash of
 * each side as last synced. A side whose current hash differs from the stored one has changed, and
 * when both have changed the user chooses in a Conflict dialog. Contacts cross to the service as
 * parallel key/value arrays with base64 values, and Outlook items convert to and from the flat
 * ContactItem class for hashing and comparison.
 */
using System;
using System.Collections;
using System.Text;
using System.Web.Services.Protocols;
using System.Web.Services;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Globalization;
using WelveVex.ZallaLioService;
using outlook = Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
	/// <summary>
	/// Sync handler for contacts. The default constructor leaves every field null, so only the
	/// six-argument constructor yields an instance that Syncronize can run.
	/// </summary>
	public class ContactsEx : ISyncronizable
	{
		private outlook.Application oApp;			// The Outlook Application
		private outlook.NameSpace oNs;				// The Outlook NameSpace
		private SyncInfo _syncInfo = null;			// Syncronization information

		private outlook.MAPIFolder oContacts;		// the folder that stores our contacts,
													// don't forget this MUST be the folder
													// that was specified in the options dialog
		private Status conflictOwner = null;

		/// <summary>
		/// Source of the service proxy used by every call to the ZallaLio service.
		/// </summary>
		private ServiceWrapper _serviceWrapper = null;

		// standard constructor
		public ContactsEx()
		{
		}

		/// <summary>
		/// Stores the collaborators as given. Merge replaces the folder passed here before it reads
		/// any contacts.
		/// </summary>
		public ContactsEx(outlook.Application App, outlook.NameSpace NS, SyncInfo syncInfo, outlook.MAPIFolder folder, Status conflictOwner, ServiceWrapper serviceWrapper)
		{
			oApp = App;
			oNs = NS;
			oContacts = folder;
			_syncInfo = syncInfo;
			this.conflictOwner = conflictOwner;
			this._serviceWrapper = serviceWrapper;
		}

		/// <summary>
		/// Three passes share htOutlookMap: each Outlook contact that the service pass handles is
		/// removed from it, so whatever is left afterwards has no live service counterpart. A map
		/// lookup by service guid decides whether an item is known, and hash comparisons decide
		/// which side changed.
		/// </summary>
		private void Merge(ListViewItem displayItem)
		{
			Log.Add("Contacts:SyncContacts()",LogLevels.DetailedDebug);
			Log.Flush();

			if(_syncInfo.ContactFolderInfo != null)
			{
				// The folder saved in the sync settings wins. Without folder info, the profile's
				// default Contacts folder is used.
				oContacts = oNs.GetFolderFromID(_syncInfo.ContactFolderInfo.EntryID, _syncInfo.ContactFolderInfo.StoreID);	
			}
			else
			{
				oContacts = oNs.GetDefaultFolder(outlook.OlDefaultFolders.olFolderContacts);			// Contacts
			}

			outlook.Items items = oContacts.Items;

			Hashtable htOutlookMap = new Hashtable();
			Hashtable possibleMatches = new Hashtable();

			// Indexes every desktop contact by EntryID. htOutlookMap holds the live COM item, and
			// possibleMatches holds a snapshot used for matching. Non-contact items such as
			// distribution lists are skipped.
			object o = items.GetFirst();
			// GetNext is also called in the catch, so one unreadable item is logged and skipped
			// instead of stopping the scan or repeating forever.
			while(o != null)
			{
				try 
				{
					// DoEvents lets the UI repaint and process the cancel button during long COM
					// loops. The same call opens each pass below.
					Application.DoEvents();
					if(o is outlook.ContactItem)
					{
						htOutlookMap[(o as outlook.ContactItem).EntryID] = o;
						possibleMatches[(o as outlook.ContactItem).EntryID] = OutlookItemtoContactItem(o as outlook.ContactItem); 
					}
					o = items.GetNext();
				}
				catch(Exception e)
				{
					o = items.GetNext();
					Log.Add(e.ToString(), LogLevels.Exception);
					Log.Flush();
				}
			}

			// Go thru all contacts in SM, calling the service for contents that does not exist in the map

			ZallaLioService.ContactListRequest smListRequest = GetContactListFromSM();
			
			// A single counter runs across all three passes, so the status cell shows the total
			// number of items handled so far.
			int statusCountUp = 0;
			foreach(ZallaLioService.ContactMetaInfo metaInfo in smListRequest.List)
			{
				GuidMap gmap = null;
				try 
				{
					Application.DoEvents();
					if(conflictOwner.Canceled)
						break;
					statusCountUp ++;
					displayItem.SubItems[1].Text = "Working(" + statusCountUp + ")";

					// Known service contact. A server hash that differs from gmap.ZallaLioHash
					// means it changed on the service since the last sync. The Outlook hash is
					// then checked to tell a one-sided edit from a conflict.
					if(_syncInfo.GuidMapper.ContainsZallaLioGuid(metaInfo.Guid, GuidMapType.Contact, out gmap))
					{
						// exists but possible we need to update

						if(gmap.ZallaLioHash != metaInfo.Hash)
						{
							// We have changed this item in zallalio and possible in outlook too

							outlook.ContactItem tmp = htOutlookMap[gmap.OutlookGuid] as outlook.ContactItem;

							// tmp is null when the mapped EntryID is no longer in the folder,
							// which means the contact was deleted or moved out of Outlook.
							if(tmp != null)
							{
								ContactItem cci = OutlookItemtoContactItem( tmp );
								string chci = HashContactItem(cci);
								if(chci != gmap.OutlookHash)
								{
									// we are in conflict for this one item

									Log.Add("Contact changed in SM and OL", LogLevels.DetailedDebug);
									Log.Flush();

									GetContactResult contactResult = GetContactFromSM( metaInfo.Guid );

									// The service copy is the first argument and the current
									// Outlook copy is the only choice offered. Export writes the
									// service copy into Outlook, and Import overwrites the service
									// copy with Outlook's.
									Conflict c = new Conflict( UnExContact(contactResult.ExContact), new ContactItem[] {cci});

									c.SetMessage("You have made changes to a contact in both ZallaLio and Outlook, which do you want to keep?");

									c.CreateControl();
									c.HideSkipAndNew();
									c.ShowDialog( conflictOwner );

									if(c.Result == ConflictResult.Export)
									{
										UpdateOLContactWithSM(contactResult, tmp, gmap);
									}
									else if(c.Result == ConflictResult.Import)
									{
										UpdateSMContactWithOL(metaInfo.Guid, cci, chci, gmap);
									}
								}
								else
								{
									// we changed it in SM but not in OL, so we should update our map and pretend this
									// never happend

									Log.Add("Contact changed in SM but not in OL", LogLevels.DetailedDebug);
									Log.Flush();

									// Only the service side changed, so its content overwrites the
									// Outlook item and both stored hashes are refreshed.
									GetContactResult contactResult = GetContactFromSM( metaInfo.Guid );
									UpdateOLContactWithSM(contactResult, tmp, gmap);
								}
							}
							else
							{
								// the item doesn't exist in outlook anymore

								Log.Add("Contact doesn't exist in OL", LogLevels.DetailedDebug);
								Log.Flush();

								GetContactResult gcr = GetContactFromSM(metaInfo.Guid);

								Conflict c = new Conflict( UnExContact(gcr.ExContact), new ContactItem[ 0 ]);
								c.SetMessage("You have deleted a contact from Outlook and modified the same contact in ZallaLio, which change should have priority?");
								c.HideSkipAndNew();
								c.CreateControl();
								c.ShowDialog(conflictOwner);

								// The map is dropped before the result is read. If the dialog ends
								// with neither Import nor Export, the service copy is left
								// unmapped and will return as a never-seen contact on the next
								// sync.
								_syncInfo.GuidMapper.Delete(gmap);

								if(c.Result == ConflictResult.Import)
								{
									// remove it from zallalio also

									DeleteContactInSM( metaInfo.Guid );
								}
								else if (c.Result == ConflictResult.Export)
								{
									// need to create a new outlook contact

									gmap = CreateNewContactInOutlook(gcr, _syncInfo.GuidMapper);
								}
							}
						}
						else
						{
							// we have changed it in LM but not in SM, check if we need to change either

							outlook.ContactItem tmp = htOutlookMap[gmap.OutlookGuid] as outlook.ContactItem;

							// Service hash unchanged. Only an Outlook edit or deletion can need
							// work here, and an unchanged Outlook hash leaves everything as it is.
							if(tmp != null)
							{
								ContactItem cci = OutlookItemtoContactItem( tmp );
								string chci = HashContactItem(cci);

								if(chci != gmap.OutlookHash)
								{
									Log.Add("Contact changed in OL but no SM", LogLevels.DetailedDebug);
									Log.Flush();

									// changed the outlook item but not the zallalio item

									UpdateSMContactWithOL(metaInfo.Guid, cci, chci, gmap);
								}
							}
							else
							{
								Log.Add("Contact doesn't exist in OL", LogLevels.DetailedDebug);
								Log.Flush();

								// we deleted this item from outlook so lets remove it from zallalio

								DeleteContactInSM( metaInfo.Guid );
								_syncInfo.GuidMapper.Delete(gmap);
							}
						}
					}
					else
					{
						// this guid doesnt exist in the map yet so this is probally a synced in or newly created

						Log.Add("Contact never seen before", LogLevels.DetailedDebug);
						Log.Flush();

						// A contact with no map. Candidate Outlook contacts are unmapped ones that
						// share its email or display name. A single exact match is paired
						// silently, and any other non-empty set goes to the dialog.
						GetContactResult contactResult = GetContactFromSM( metaInfo.Guid );

						ContactItem[] cis = PossibleMaps(possibleMatches, UnExContact(contactResult.ExContact), _syncInfo.GuidMapper);

						Log.Add("Got possible maps", LogLevels.DetailedDebug);
						Log.Flush();

						bool createNew = true;
						bool import = true;
						bool identical = false; 
						ContactItem selected = null;

						// With exactly one candidate that compares equal field by field, the pair
						// is linked without asking and without writing to either side (identical
						// stays true).
						if(cis.Length == 1 && ContactItemsEqual(UnExContact(contactResult.ExContact), cis[0] ))
						{
							Log.Add("Contacts possible matches seem identical", LogLevels.DetailedDebug);
							Log.Flush();

							selected = cis[0];
							import = true;
							createNew = false;
							identical = true;
						}
						else if(cis.Length > 0)
						{
							Log.Add("Contacts possible matches at least 1", LogLevels.DetailedDebug);
							Log.Flush();

							Conflict c = new Conflict( UnExContact(contactResult.ExContact), cis);
							c.SetMessage("A new contact in ZallaLio is similar to one or more contacts in Outlook. Please choose which to use.");
							c.CreateControl();
							c.ShowDialog(conflictOwner);

							Log.Add("Conflict Dialog closed", LogLevels.DetailedDebug);
							Log.Flush();

							if(c.Result == ConflictResult.Skip)
							{
								Log.Add("Conflict skipped", LogLevels.DetailedDebug);
								Log.Flush();

								// No map is created, so the same contact comes back through this
								// branch on the next sync.
								continue;	// dont create a map for this one then
							}

							// The dialog sets createNew for New, import for Import, and anything
							// else (Export) falls to the else-if below, where the service copy
							// overwrites the chosen Outlook item.
							createNew	= c.Result == ConflictResult.New;
							import		= c.Result == ConflictResult.Import;
							selected	= c.Selected;

							c = null;
						}

						if(createNew)
						{
							Log.Add("Creating new contact", LogLevels.DetailedDebug);
							Log.Flush();

							// continue skips the htOutlookMap removal below, which is not needed
							// because a freshly created item was never in the map.
							gmap = CreateNewContactInOutlook(contactResult, _syncInfo.GuidMapper);
							continue;
						}
						else if(!import)
						{
							// selected.guid is the Outlook EntryID that OutlookItemtoContactItem
							// stored in the candidate.
							outlook.ContactItem tmp = htOutlookMap[selected.guid] as outlook.ContactItem;

							if(tmp == null)
							{
								Log.Add("Conflict: Import selected, null item", LogLevels.DetailedDebug);
								Log.Flush();

								continue;
							}
							Log.Add("Conflict: Imprt selected", LogLevels.DetailedDebug);
							Log.Flush();


							// remove this item from our added list because adding it again will cause an infintie loop
							// because we always add new items in this case

							htOutlookMap.Remove(selected.guid);
							
							// use the info OR just copy what we got to the outlook item if we we're able to retrieve it

							gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Contact );

							// The service content is written over the chosen Outlook item, which
							// also records both hashes in the new map before its identifiers are
							// set.
							UpdateOLContactWithSM(contactResult, tmp, gmap);

							Log.Add("Contact in OL updated from SM", LogLevels.DetailedDebug);
							Log.Flush();

							// The service guid is taken from the decoded contact's guid field, and
							// the Outlook side from the item's EntryID.
							gmap.ZallaLioGuid = UnExContact(contactResult.ExContact).guid;
							gmap.OutlookGuid = tmp.EntryID;
						}
						else
						{
							// Import keeps the Outlook copy. Identical pairs only record hashes.
							// Otherwise the service copy is replaced by the Outlook content under
							// the same service guid.
							htOutlookMap.Remove(selected.guid);

							gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Contact );
							gmap.OutlookGuid		= selected.guid;

							if(identical)
							{
								gmap.OutlookHash = HashContactItem(selected);
								gmap.ZallaLioHash = metaInfo.Hash;
							}
							else
							{
								UpdateSMContactWithOL(metaInfo.Guid, selected, HashContactItem(selected), gmap);
								
								Log.Add("Contact in SM updated with OL", LogLevels.DetailedDebug);
								Log.Flush();
							}

							gmap.ZallaLioGuid	= metaInfo.Guid;
						}
						Log.Add("End Contact never seen before", LogLevels.DetailedDebug);
						Log.Flush();
					}

					// Removing the handled Outlook item keeps the second pass from treating it as
					// a new Outlook-only contact.
					if(htOutlookMap.Contains( gmap.OutlookGuid ) )
					{
						htOutlookMap.Remove( gmap.OutlookGuid );
					}
				}
				catch(Exception e)
				{
					// A failed item keeps its Outlook copy out of the second pass, which would take
					// it for a server deletion.
					if(gmap != null && gmap.OutlookGuid != null)
					{
						htOutlookMap.Remove( gmap.OutlookGuid );
					}
					Log.Add(e.ToString(), LogLevels.Exception);
					Log.Flush();
				}
			}

			// now go thru the remaining items in the outlook map

			foreach( string guid in htOutlookMap.Keys)
			{
				try 
				{
					Application.DoEvents();
					if(conflictOwner.Canceled)
						break;
					statusCountUp ++;
					displayItem.SubItems[1].Text = "Working(" + statusCountUp + ")";

					// A map exists for this EntryID, but no service entry claimed it in the first
					// pass, so the service copy is gone. The stored Outlook hash tells whether the
					// user edited it since the last sync.
					if(_syncInfo.GuidMapper.ContainsOutlookGuid(guid, GuidMapType.Contact, out GuidMap gmap))
					{
						// it contains the guid but no smarter map idenitifer is in the map.

						// either we deleted this item before syncing or the user created it on another
						// machine or another service.

						outlook.ContactItem item = htOutlookMap[gmap.OutlookGuid] as outlook.ContactItem;

						// check if the item has changed since we last saw it

						if(item != null)
						{
							ContactItem addedCi = OutlookItemtoContactItem(item);
							string chci = HashContactItem(addedCi);
							
							// this item hasnt changed since we deleted it in SM so lets just delete it from outlook
							if(chci == gmap.OutlookHash)
							{
								item.Delete();
								_syncInfo.GuidMapper.Delete(gmap);
							}
							else
							{
								// we are in conflict

								Conflict c = new Conflict( addedCi, new ContactItem[0] );
								c.SetMessage("You have deleted a contact from ZallaLio and modified the same contact in Outlook, which change should have priority?");
								c.HideSkipAndNew();
								// SwapRadioButtonCaptions is called so the dialog wording fits a
								// service-side deletion against an Outlook edit.
								c.SwapRadioButtonCaptions();
								c.CreateControl();
								c.ShowDialog(conflictOwner);

								if(c.Result == ConflictResult.Export)
								{
									// we want to add the contact to zallalio if export is selected
									
									AddContactToSM(addedCi, gmap);
									// AddContactToSM already set the server hash. The server keeps
									// the copy under the Outlook EntryID.
									gmap.OutlookHash = chci;
									// Storing the EntryID as the service guid matches the guid
									// that ExContact sent, because OutlookItemtoContactItem fills
									// ci.guid from EntryID.
									gmap.ZallaLioGuid = item.EntryID;
								}
								else if (c.Result == ConflictResult.Import)
								{
									// we remove it in outlook

									item.Delete();
									_syncInfo.GuidMapper.Delete(gmap);
								}
							}
						}
					}
					else
					{
						// brand new item in outlook so export to SM

						outlook.ContactItem item = htOutlookMap[guid] as outlook.ContactItem;

						// An Outlook contact with no map at all is new on the desktop and is
						// exported. Its EntryID serves as both identifiers of the new map.
						if(item != null)
						{
							ContactItem ci = OutlookItemtoContactItem(item);

							gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Contact );

							AddContactToSM( ci, gmap );
							// The Outlook hash is taken from the same snapshot that was sent, so
							// the next sync sees no Outlook change unless the user edits it.
							gmap.OutlookHash = HashContactItem(ci);
							gmap.ZallaLioGuid = item.EntryID;
							gmap.OutlookGuid = item.EntryID;
						}
					}
				}
				catch(Exception e)
				{
					Log.Add(e.ToString(), LogLevels.Exception);
					Log.Flush();
				}
			}

			// Third pass: every contact map that GuidMapper.UnAccessed returns is deleted, and a
			// failure on one is logged without stopping the rest.
			foreach(GuidMap gMap in _syncInfo.GuidMapper.UnAccessed(GuidMapType.Contact))
			{
				try 
				{
					Application.DoEvents();
					if(conflictOwner.Canceled)
						break;
					statusCountUp ++;
					displayItem.SubItems[1].Text = "Working(" + statusCountUp + ")";

					_syncInfo.GuidMapper.Delete(gMap);
				}
				catch(Exception e)
				{
					Log.Add(e.ToString(), LogLevels.Exception);
					Log.Flush();
				}
			}

			items = null;
		}

		private void AddContactToSM(ContactItem ci, GuidMap gmap)
		{
			// Uploads the contact under the guid it carries and stores the hash the service
			// returns. A false Result throws, so the caller's catch logs it and no hash is
			// written.
			AddContactResult addResult = _serviceWrapper.Service.AddContactEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName, ExContact(ci));

			if(!addResult.Result)
				throw new Exception("ZallaLioService.AddContact() has failed");

			gmap.ZallaLioHash = addResult.Hash;
		}

		private void DeleteContactInSM(string guid)
		{
			// Deletes by service guid. A false Result becomes an exception so the per-item catch
			// in Merge logs it.
			GenericResult delResult = _serviceWrapper.Service.DeleteContactEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName, guid);
			if(!delResult.Result)
				throw new Exception("ZallaLioService.DeleteContact() failed");
		}

		private ZallaLioService.ContactListRequest GetContactListFromSM()
		{
			// One request returns the metadata (guid and hash) for every service contact. Failure
			// throws, and because this call sits outside Merge's per-item catches it ends the
			// whole Merge.
			ZallaLioService.ContactListRequest listRequest = _serviceWrapper.Service.RequestContactListEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName);
			if(!listRequest.Result)
				throw new Exception("ZallaLioService.RequestContactList() failed");

			return listRequest;
		}

		private GetContactResult GetContactFromSM(string guid)
		{
			// Fetches the full contact for one guid. The returned Hash is what gets stored as
			// ZallaLioHash.
			GetContactResult contactResult = _serviceWrapper.Service.GetContactEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName, guid);

			if(!contactResult.Result)
				throw new Exception("ZallaLioService.GetContact() failed");

			return contactResult;
		}

		/// <summary>
		/// Replaces the service copy by deleting it and adding the Outlook content with its guid
		/// rewritten to smguid, so the service identifier stays stable. A failing add throws after
		/// the delete has already gone through. On success, both hashes in the map are updated.
		/// </summary>
		private void UpdateSMContactWithOL(string smguid, ContactItem ci, string outlookhash, GuidMap gmap)
		{
			GenericResult deleter = _serviceWrapper.Service.DeleteContactEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName, smguid);

			if(!deleter.Result)
				throw new Exception("ZallaLioService.DeleteContact() failed");

			// This overwrites the EntryID that ci carried from OutlookItemtoContactItem, which
			// mutates the caller's object.
			ci.guid = smguid;

			AddContactResult addResult = _serviceWrapper.Service.AddContactEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.ContactFolderInfo.ZallaLioFolder.OwnerName, ExContact(ci));

			if(!addResult.Result)
				throw new Exception("ZallaLioService.AddContact() failed");

			gmap.ZallaLioHash = addResult.Hash;
			gmap.OutlookHash = outlookhash;
		}

		private void UpdateOLContactWithSM(GetContactResult gcr, outlook.ContactItem oItem, GuidMap gmap)
		{
			// The Outlook hash is recomputed from the saved item rather than from the service
			// data, so Outlook's own reformatting of values is not mistaken for a local edit on
			// the next sync.
			ContactItemtoOutlookItem(UnExContact(gcr.ExContact), ref oItem);
			oItem.Save();

			gmap.OutlookHash = HashContactItem(OutlookItemtoContactItem(oItem));
			gmap.ZallaLioHash = gcr.Hash;
		}

		private GuidMap CreateNewContactInOutlook(GetContactResult gcr, GuidMapperClass guidMapper)
		{
			// The item is created in Outlook's default location, saved, then moved into the sync
			// folder.
			outlook.ContactItem oItem = oApp.CreateItem(outlook.OlItemType.olContactItem) as outlook.ContactItem;

			ContactItemtoOutlookItem(UnExContact(gcr.ExContact), ref oItem);
			oItem.Save();
			try
			{
				// Move returns the moved item, and its EntryID is the one recorded below. If Move
				// throws, the item stays where it was created and that location's EntryID is
				// mapped instead.
				oItem = (outlook.ContactItem)oItem.Move(oContacts);
			}
			catch(System.Exception)
			{
				// do nothing, maybe integrated into profile, shouldnt happen though
			}	// beacuse we create the nonexisting folders ourselfs

			// set the guid so zallalio and outlook can ID 
			// the item correctly between synchronizations
			// by the way, exchange overwrites when dragged, deleted and added again

			// get the current values from outlook in case they are lossy

			ContactItem ciOutlook = OutlookItemtoContactItem(oItem);
			GuidMap gmap = guidMapper.CreateMap( GuidMapType.Contact );
			gmap.OutlookHash = HashContactItem(ciOutlook);
			gmap.ZallaLioHash = gcr.Hash;
			gmap.ZallaLioGuid = UnExContact(gcr.ExContact).guid;
			gmap.OutlookGuid = oItem.EntryID;

			return gmap;
		}

		/// <summary>
		/// The hash covers 35 content fields in a fixed order and excludes guid, so only content
		/// edits change it. Fields are joined with no separator: "ab"+"c" and "a"+"bc" give the
		/// same string. Reordering or adding fields changes every hash and makes every mapped
		/// contact look edited on both sides.
		/// </summary>
		private string HashContactItem(ContactItem ci)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(ci.displayName);
			builder.Append(ci.email);
			builder.Append(ci.title);
			builder.Append(ci.firstName);
			builder.Append(ci.middleName);
			builder.Append(ci.lastName);
			builder.Append(ci.suffix);
			builder.Append(ci.fullName);
			builder.Append(ci.jobTitle);
			builder.Append(ci.companyName);
			builder.Append(ci.companyDepartment);
			builder.Append(ci.companyOffice);
			builder.Append(ci.companyFax);
			builder.Append(ci.companyUrl);
			builder.Append(ci.busStreet);
			builder.Append(ci.busZip);
			builder.Append(ci.busCity);
			builder.Append(ci.busState);
			builder.Append(ci.busCountry);
			builder.Append(ci.busPhone);
			builder.Append(ci.busIpPhone);
			builder.Append(ci.busPager);
			builder.Append(ci.homeStreet);
			builder.Append(ci.homeZip);
			builder.Append(ci.homeCity);
			builder.Append(ci.homeState);
			builder.Append(ci.homeCountry);
			builder.Append(ci.homePhone);
			builder.Append(ci.homeFax);
			builder.Append(ci.mobilePhone);
			builder.Append(ci.webPage);
			builder.Append(ci.instantMessenger);
			builder.Append(ci.additionalInfo);
			builder.Append(ci.categories);
			builder.Append(ci.birthDay);
			
			return TextConverter.HashString( builder.ToString() ).ToString();
		}

		/// <summary>
		/// Entry point for the sync run. It passes the list row whose second cell shows progress.
		/// </summary>
		public void Syncronize(ListViewItem listViewItem)
		{
			Merge(listViewItem);
		}

		#region Create ExContact

		// creates a generic contact item to use with SM service

		private ZallaLioService.ExContactItem ExContact(ContactItem item)
		{
			// keys and vals grow in step, so index i of one always pairs with index i of the
			// other.
			ArrayList parms = new ArrayList();
			ArrayList vals = new ArrayList();

				parms.Add("displayName");
				vals.Add( item.displayName );

				parms.Add("email");
				vals.Add( item.email );

				parms.Add("title");
				vals.Add( item.title );

				parms.Add("firstName");
				vals.Add( item.firstName );

				parms.Add("middleName");
				vals.Add( item.middleName );

				parms.Add("lastName");
				vals.Add( item.lastName );

				parms.Add("suffix");
				vals.Add( item.suffix );

				parms.Add("fullName");
				vals.Add( item.fullName );

				parms.Add("jobTitle");
				vals.Add( item.jobTitle );

				parms.Add("companyName");
				vals.Add( item.companyName );

				parms.Add("companyDepartment");
				vals.Add( item.companyDepartment );

				parms.Add("companyOffice");
				vals.Add( item.companyOffice );

				parms.Add("companyFax");
				vals.Add( item.companyFax );

				parms.Add("companyUrl");
				vals.Add( item.companyUrl );

				parms.Add("busStreet");
				vals.Add( item.busStreet );

				parms.Add("busZip");
				vals.Add( item.busZip );

				parms.Add("busCity");
				vals.Add( item.busCity );

				parms.Add("busState");
				vals.Add( item.busState );

				parms.Add("busCountry");
				vals.Add( item.busCountry );

				parms.Add("busPhone");
				vals.Add( item.busPhone );

				parms.Add("busIpPhone");
				vals.Add( item.busIpPhone );

				parms.Add("busPager");
				vals.Add( item.busPager );

				parms.Add("homeStreet");
				vals.Add( item.homeStreet );

				parms.Add("homeZip");
				vals.Add( item.homeZip );

				parms.Add("homeCity");
				vals.Add( item.homeCity );

				parms.Add("homeState");
				vals.Add( item.homeState );

				parms.Add("homeCountry");
				vals.Add( item.homeCountry );
							
				parms.Add("homePhone");
				vals.Add( item.homePhone );

				parms.Add("homeFax");
				vals.Add( item.homeFax );

				parms.Add("mobilePhone");
				vals.Add( item.mobilePhone );

				parms.Add("webPage");
				vals.Add( item.webPage );

				parms.Add("instantMessenger");
				vals.Add( item.instantMessenger );

				parms.Add("birthDay");
				vals.Add( item.birthDay );

				parms.Add("additionalInfo");
				vals.Add( item.additionalInfo );

				parms.Add("categories");
				vals.Add( item.categories );

				parms.Add("guid");
				vals.Add( item.guid );

			// Each value becomes non-null, trimmed and base64 encoded. For example, a null
			// middleName is sent as the encoding of an empty string, and " Ann " is sent as the
			// encoding of "Ann".
			for(int i=0;i<vals.Count;i++)
			{
				string s = (string)vals[i];
				if(s == null)
					s = string.Empty;
				vals[i] = TextConverter.base64Encode(s.Trim());
			}
			
			ZallaLioService.ExContactItem exItem = new ZallaLioService.ExContactItem();
			// The service receives two parallel string arrays rather than named fields.
			// UnExContact reads them back by position.
			exItem.key = parms.ToArray(typeof(string)) as string[];
			exItem.val = vals.ToArray(typeof(string)) as string[];

			return exItem;
		}

		private ContactItem UnExContact(ZallaLioService.ExContactItem item)
		{
			ContactItem ci = new ContactItem();

			for(int i=0;i<item.key.Length;i++)
			{
				// Pairs are read only while both arrays have an entry, so a shorter val array ends
				// decoding early.
				if( item.val.Length <= i )
					break;

				string a = item.key[i];
				string b = TextConverter.base64Decode(item.val[i]);

				// Empty values are skipped, leaving that field as the new ContactItem left it.
				if(b == string.Empty)
				{
					continue;
				}

				// Unknown keys fall through to default and are ignored, so extra keys sent by the
				// service are harmless.
				switch(a)
				{
					case "displayName":
						ci.displayName = b;
						break;
					case "email":
						ci.email = b;
						break;
					case "title":
						ci.title = b;
						break;
					case "firstName":
						ci.firstName = b;
						break;
					case "middleName":
						ci.middleName = b;
						break;
					case "lastName":
						ci.lastName = b;
						break;
					case "suffix":
						ci.suffix = b;
						break;
					case "fullName":
						ci.fullName = b;
						break;
					case "jobTitle":
						ci.jobTitle = b;
						break;
					case "companyName":
						ci.companyName = b;
						break;
					case "companyDepartment":
						ci.companyDepartment = b;
						break;
					case "companyOffice":
						ci.companyOffice = b;
						break;
					case "companyFax":
						ci.companyFax = b;
						break;
					case "companyUrl":
						ci.companyUrl = b;
						break;
					case "busStreet":
						ci.busStreet = b;
						break;
					case "busZip":
						ci.busZip = b;
						break;
					case "busCity":
						ci.busCity = b;
						break;
					case "busState":
						ci.busState = b;
						break;
					case "busCountry":
						ci.busCountry = b;
						break;
					case "busPhone":
						ci.busPhone = b;
						break;
					case "busIpPhone":
						ci.busIpPhone = b;
						break;
					case "busPager":
						ci.busPager = b;
						break;
					case "homeStreet":
						ci.homeStreet = b;
						break;
					case "homeZip":
						ci.homeZip = b;
						break;
					case "homeCity":
						ci.homeCity = b;
						break;
					case "homeState":
						ci.homeState = b;
						break;
					case "homeCountry":
						ci.homeCountry = b;
						break;
					case "homePhone":
						ci.homePhone = b;
						break;
					case "homeFax":
						ci.homeFax = b;
						break;
					case "mobilePhone":
						ci.mobilePhone = b;
						break;
					case "webPage":
						ci.webPage = b;
						break;
					case "instantMessenger":
						ci.instantMessenger = b;
						break;
					case "birthDay":
						ci.birthDay = b;
						break;
					case "additionalInfo":
						ci.additionalInfo = b;
						break;
					case "categories":
						ci.categories = b;
						break;
					case "guid":
						ci.guid = b;
						break;
					default:
						break;
				}
			}

			return ci;
		}

		/// <summary>
		/// Field mapping must mirror OutlookItemtoContactItem exactly, or round trips through
		/// Outlook would change hashes. displayName goes to FileAs, additionalInfo to Body, and
		/// busIpPhone to ISDNNumber.
		/// </summary>
		private void ContactItemtoOutlookItem(ContactItem ci, ref Microsoft.Office.Interop.Outlook.ContactItem item)
		{
			item.Body							= ci.additionalInfo;								
			item.BusinessAddressCity			= ci.busCity;						
			item.BusinessAddressCountry			= ci.busCountry;					
			
			item.ISDNNumber						= ci.busIpPhone;			
			item.PagerNumber					= ci.busPager;				
			item.BusinessTelephoneNumber		= ci.busPhone;					
			item.BusinessAddressState			= ci.busState; 				
			item.BusinessAddressStreet			= ci.busStreet;			
			item.BusinessAddressPostalCode		= ci.busZip;					
			
			item.Department						= ci.companyDepartment;			
			item.BusinessFaxNumber				= ci.companyFax;			
			item.CompanyName					= ci.companyName;					
			item.OfficeLocation					= ci.companyOffice;	
			item.BusinessHomePage				= ci.companyUrl;				
			
			item.FileAs							= ci.displayName;					
			item.Email1Address					= ci.email;			
			item.FirstName						= ci.firstName;				
			item.HomeAddressCity				= ci.homeCity;		
			item.HomeAddressCountry				= ci.homeCountry;	
			item.HomeFaxNumber					= ci.homeFax;			
			item.HomeTelephoneNumber			= ci.homePhone;		
			item.HomeAddressState				= ci.homeState;		
			item.HomeAddressStreet				= ci.homeStreet;	
			item.HomeAddressPostalCode			= ci.homeZip;		
			
			item.JobTitle						= ci.jobTitle;			
			item.LastName						= ci.lastName;			
			item.MiddleName						= ci.middleName;		
			item.MobileTelephoneNumber			= ci.mobilePhone;	
			item.Suffix							= ci.suffix;				
			item.Title							= ci.title;					
			item.WebPage						= ci.webPage;				
			item.IMAddress						= ci.instantMessenger;
			item.FullName						= ci.fullName;				
			item.Categories						= ci.categories;

			DateTime dtOutlook;
			try 
			{
				// The invariant culture is tried first because OutlookItemtoContactItem writes
				// birthdays that way. The local culture comes next. An empty or null value fails
				// both parses and becomes Const.OutlookNoneDateTime.
				dtOutlook = DateTime.Parse(ci.birthDay, CultureInfo.InvariantCulture);
			}
			catch 
			{
				try
				{
					dtOutlook = DateTime.Parse(ci.birthDay);
				}
				catch
				{
					dtOutlook = Const.OutlookNoneDateTime;
				}
			}
			// Birthday is written only when the value differs from what the item already holds.
			if(item.Birthday != dtOutlook) 
				item.Birthday = dtOutlook;
		}

		/// <summary>
		/// Both contacts are pushed through new, never-saved Outlook items and read back, so
		/// Outlook's normalisation applies equally to both before the 35 field comparisons. guid is
		/// not compared, so items from different stores can be equal.
		/// </summary>
		private bool ContactItemsEqual(ContactItem item, ContactItem item2)
		{
			Microsoft.Office.Interop.Outlook.ContactItem mi = oApp.CreateItem( Microsoft.Office.Interop.Outlook.OlItemType.olContactItem ) as Microsoft.Office.Interop.Outlook.ContactItem;
			ContactItemtoOutlookItem(item, ref mi);
			ContactItem xti = OutlookItemtoContactItem(mi);

			Microsoft.Office.Interop.Outlook.ContactItem mi2 = oApp.CreateItem( Microsoft.Office.Interop.Outlook.OlItemType.olContactItem ) as Microsoft.Office.Interop.Outlook.ContactItem;
			ContactItemtoOutlookItem(item2, ref mi2);
			ContactItem m2 = OutlookItemtoContactItem(mi2);


			if(xti.additionalInfo	!= m2.additionalInfo ) return false;
			if(xti.birthDay			!= m2.birthDay) return false;
			if(xti.busCity			!= m2.busCity) return false;
			if(xti.busCountry		!= m2.busCountry) return false;
			if(xti.busIpPhone		!= m2.busIpPhone) return false;
			if(xti.busPager			!= m2.busPager) return false;
			if(xti.busPhone			!= m2.busPhone) return false;
			if(xti.busState			!= m2.busState) return false;
			if(xti.homeCountry		!= m2.homeCountry) return false;
			if(xti.busStreet		!= m2.busStreet) return false;
			if(xti.busZip			!= m2.busZip) return false;
			if(xti.companyDepartment!= m2.companyDepartment) return false;
			if(xti.companyFax		!= m2.companyFax) return false;
			if(xti.companyName		!= m2.companyName) return false;
			if(xti.companyOffice	!= m2.companyOffice) return false;
			if(xti.companyUrl		!= m2.companyUrl) return false;
			if(xti.displayName		!= m2.displayName) return false;
			if(xti.email			!= m2.email) return false;
			if(xti.firstName		!= m2.firstName) return false;
			if(xti.fullName			!= m2.fullName) return false;
			if(xti.homeCity			!= m2.homeCity) return false;
			if(xti.homeFax			!= m2.homeFax) return false;
			if(xti.homePhone		!= m2.homePhone) return false;
			if(xti.homeState		!= m2.homeState) return false;
			if(xti.homeStreet		!= m2.homeStreet) return false;
			if(xti.homeZip			!= m2.homeZip) return false;
			if(xti.instantMessenger	!= m2.instantMessenger) return false;
			if(xti.jobTitle			!= m2.jobTitle) return false;
			if(xti.lastName			!= m2.lastName) return false;
			if(xti.middleName		!= m2.middleName) return false;
			if(xti.mobilePhone		!= m2.mobilePhone) return false;
			if(xti.suffix			!= m2.suffix) return false;
			if(xti.title			!= m2.title) return false;
			if(xti.categories		!= m2.categories) return false;
			if(xti.webPage			!= m2.webPage) return false;

			return true;
		}

		private string SafeString(string x)
		{
			// Null and empty both map to string.Empty, so every field read from Outlook is
			// non-null. PossibleMaps relies on that when it reads email.Length and
			// displayName.Length.
			if(x == null || x.Length < 1)
				return string.Empty;

			return x;
		}

		public ContactItem OutlookItemtoContactItem(Microsoft.Office.Interop.Outlook.ContactItem item)
		{
			ContactItem ci = new ContactItem();

			ci.additionalInfo	= SafeString( item.Body );

			// Outlook's "no date" value becomes an empty string, which ContactItemtoOutlookItem
			// parses back to the same value.
			if(item.Birthday == Const.OutlookNoneDateTime)
			{
				ci.birthDay	= "";
			}
			else
			{
				ci.birthDay			= SafeString( item.Birthday.ToString(CultureInfo.InvariantCulture) );
			}

			ci.busCity			= SafeString( item.BusinessAddressCity );								
			ci.busCountry		= SafeString( item.BusinessAddressCountry );								
			ci.busIpPhone		= SafeString( item.ISDNNumber );									
			ci.busPager			= SafeString( item.PagerNumber );									
			ci.busPhone			= SafeString( item.BusinessTelephoneNumber );									
			ci.busState			= SafeString( item.BusinessAddressState );								
			ci.busStreet		= SafeString( item.BusinessAddressStreet );								
			ci.busZip			= SafeString( item.BusinessAddressPostalCode );								

			ci.companyDepartment= SafeString( item.Department );									
			ci.companyFax		= SafeString( item.BusinessFaxNumber );									
			ci.companyName		= SafeString( item.CompanyName );									
			ci.companyOffice	= SafeString( item.OfficeLocation );									
			ci.companyUrl		= SafeString( item.BusinessHomePage );									

			ci.displayName		= SafeString( item.FileAs );									
			ci.email			= SafeString( item.Email1Address );									
			ci.firstName		= SafeString( item.FirstName );									
			ci.fullName			= SafeString( item.FullName );								

			ci.homeCity			= SafeString( item.HomeAddressCity );									
			ci.homeCountry		= SafeString( item.HomeAddressCountry );								
			ci.homeFax			= SafeString( item.HomeFaxNumber );									
			ci.homePhone		= SafeString( item.HomeTelephoneNumber );								
			ci.homeState		= SafeString( item.HomeAddressState );									
			ci.homeStreet		= SafeString( item.HomeAddressStreet );								
			ci.homeZip			= SafeString( item.HomeAddressPostalCode );									

			ci.jobTitle			= SafeString( item.JobTitle );									
			ci.lastName			= SafeString( item.LastName );										
			ci.middleName		= SafeString( item.MiddleName );									
			ci.mobilePhone		= SafeString( item.MobileTelephoneNumber );								
			ci.suffix			= SafeString( item.Suffix );										
			ci.title			= SafeString( item.Title );										
			ci.webPage			= SafeString( item.WebPage );										
			ci.instantMessenger	= SafeString( item.IMAddress );
			ci.categories		= SafeString( item.Categories );										

			// The EntryID is copied without SafeString and is what Merge uses as the key into
			// htOutlookMap.
			ci.guid				= item.EntryID;												

			return ci;
		}

		/// <summary>
		/// Candidates are Outlook snapshots whose EntryID has no contact map and that share a
		/// non-empty email or display name with original. For example, two unmapped contacts with
		/// the same email that differ in phone number are both returned. If one of them is fully
		/// equal to original, only that one is returned.
		/// </summary>
		private ContactItem[] PossibleMaps(Hashtable htCI, ContactItem original, GuidMapperClass guidMapper)
		{
			ArrayList alReturn = new ArrayList();
			foreach(string s in htCI.Keys)
			{
				ContactItem ci = htCI[s] as ContactItem;
				// Outlook contacts already paired with another service contact are never offered
				// again.
				if(ci != null && !guidMapper.ContainsOutlookGuid(ci.guid, GuidMapType.Contact, out GuidMap map))
				{
					if( (ci.email.Length > 0  && ci.email == original.email) || (ci.displayName.Length > 0 && ci.displayName == original.displayName ) )
					{
						if( this.ContactItemsEqual(ci, original) )
						{
							// The matched entry is taken out of possibleMatches so that a later
							// server contact cannot be offered the same desktop contact again.
							htCI.Remove(s);
							return new ContactItem[] {ci};
						}
						else
						{
							alReturn.Add(ci);
						}
					}
				}
			}
			// An empty array means no candidate, which sends Merge straight to creating a new
			// Outlook contact.
			return alReturn.ToArray( typeof( ContactItem ) ) as ContactItem[];
		}
		#endregion
	}
}
