/*
 * Synchronises the contacts in one Outlook folder with the contact list of the ZallaLio web
 * service, in both directions. Syncronize hands a list view row to SyncContacts, which first reads
 * the folder into two hashtables keyed by EntryID. It then walks the server list, then the Outlook
 * entries no server contact claimed, then the contact maps that GuidMapper reports as unaccessed.
 * The GuidMapper in _syncInfo pairs each server guid with an Outlook EntryID and keeps the last
 * synced hash of each side; comparing those hashes with current ones shows which side changed, and
 * a Conflict dialog decides when both did or a match is unclear. Contacts cross the wire as
 * parallel key and base64 value arrays built by ExContact and read by UnExContact.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Web.Services.Protocols;

using Microsoft.Office.Interop;
using Outlook = Microsoft.Office.Interop.Outlook;
using WelveVex.ZallaLioService;

namespace WelveVex
{
    public class Contacts : ISyncronizable
    {
        /// <summary>
        /// Creates new contact items, both the real ones in CreateNewContactInOutlook and the
        /// unsaved scratch items ContactItemsEqual uses for comparison.
        /// </summary>
        private Outlook.Application oApp;
        /// <summary>
        /// Resolves the folder to sync, either from stored folder and store IDs or as the profile's
        /// default contacts folder.
        /// </summary>
        private Outlook.NameSpace oNs;
        /// <summary>
        /// Proxy for the service endpoint built in the constructor; every call on it passes the
        /// username and password held in _syncInfo.
        /// </summary>
        private svcOutlookAddin svcOA;
        /// <summary>
        /// Supplies the credentials, the server Url, the optional folder IDs and the GuidMapper
        /// whose maps carry pairings and hashes from one sync to the next.
        /// </summary>
        private SyncInfo _syncInfo;

        /// <summary>
        /// Received from the constructor but reassigned at the start of every SyncContacts;
        /// CreateNewContactInOutlook moves newly created items into whatever it holds then.
        /// </summary>
        private Outlook.MAPIFolder oContacts;

        /// <summary>
        /// Owner window for every Conflict dialog, and the source of the Canceled flag that each of
        /// the three passes checks before handling an item.
        /// </summary>
        private Status conflictOwner;

        /// <summary>
        /// Leaves every field null, so a SyncContacts call on an instance built this way fails on
        /// its first use of _syncInfo.
        /// </summary>
        public Contacts()
        {
        }

        /// <summary>
        /// Appends the fixed asmx path to the configured Url and adds a slash only when one is
        /// missing, so "app" and "app/" both become "app/Services/svcOutlookAddin.asmx". A null
        /// syncInfo or a null Url throws here, before any service call is made.
        /// </summary>
        public Contacts(
            Outlook.Application App,
            Outlook.NameSpace NS,
            SyncInfo syncInfo,
            Outlook.MAPIFolder folder,
            Status conflictOwner)
        {
            this.oApp = App;
            this.oNs = NS;
            this.oContacts = folder;
            this._syncInfo = syncInfo;
            this.conflictOwner = conflictOwner;
            this.svcOA = new ZallaLioService.svcOutlookAddin();
            svcOA.Url =
                            _syncInfo.Url +
                            (_syncInfo.Url.EndsWith("/") ? "" : "/") +
                            "Services/svcOutlookAddin.asmx";

        }

        /// <summary>
        /// Only clears the two Outlook references; the service proxy, the folder and the sync
        /// settings are left as they are.
        /// </summary>
        ~Contacts()
        {
            oApp = null;
            oNs = null;
        }

        /// <summary>
        /// Looks for Outlook candidates for a server contact that has no map yet. Entries whose
        /// EntryID is already mapped are skipped, and the rest match when a non-empty email or
        /// display name is equal to the original's. A candidate equal in every field is removed
        /// from htCI and returned alone; otherwise every name or email match is returned, and the
        /// array is empty when there are none. For example, two unmapped entries that share the
        /// original's email but differ in phone come back together, and the caller then shows a
        /// dialog.
        /// </summary>
        private ContactItem[] PossibleMaps(Hashtable htCI, ContactItem original, GuidMapperClass guidMapper)
        {
            // Gathers partial matches in the order the hashtable enumerates them, which is the
            // order the dialog receives.
            ArrayList posible = new ArrayList();

            foreach (string guid in htCI.Keys)
            {
                ContactItem posibleMatch = htCI[guid] as ContactItem;

                // Only the boolean result matters here: an Outlook contact that some map already
                // claims is never offered again, so two server contacts cannot be paired with one
                // Outlook entry.
                if (posibleMatch != null && !guidMapper.ContainsOutlookGuid(posibleMatch.guid, GuidMapType.Contact, out GuidMap gmap))
                {
                    // Because && binds tighter than ||, each clause needs its own field to be
                    // non-empty. Two contacts whose emails are both empty do not match on email,
                    // but they still match if both display names read "Ann".
                    if (posibleMatch.email.Length > 0 && posibleMatch.email == original.email ||
                        posibleMatch.displayName.Length > 0 && posibleMatch.displayName == original.displayName)
                    {
                        // The equality check goes through Outlook items, so fields that only
                        // differ in a form Outlook normalises still count as equal.
                        if (ContactItemsEqual(posibleMatch, original))
                        {
                            // Removing during the foreach is only possible because the method
                            // returns immediately and never resumes the enumeration. It also keeps
                            // this snapshot from being offered to a later ZallaLio contact.
                            htCI.Remove(guid); // Since we know it has already been mapped
                            return new ContactItem[] { posibleMatch };
                        }
                        posible.Add(posibleMatch);
                    }
                }
            }

            // Typing the array as ContactItem lets the as-cast succeed, and the result is an empty
            // array rather than null when nothing matched.
            return posible.ToArray(typeof(ContactItem)) as ContactItem[];
        }

        /// <summary>
        /// Synronize Contacts
        /// </summary>
        private void SyncContacts(System.Windows.Forms.ListViewItem displayItem)
        {
            // Logging
            Log.Add("Contacts:SyncContacts()", LogLevels.DetailedDebug);
            // Three passes share htCiOutlook. Server contacts come first, then Outlook entries
            // still left in the table, then unaccessed maps. The order matters because the second
            // pass treats every remaining entry as one that no listed server contact accounted
            // for.
            Log.Flush();


            //----------------------------
            //  Load contacts from Outlook
            //----------------------------
            if (_syncInfo.ContactFolderInfo != null)
            {
                // A stored EntryID and StoreID pair selects a specific folder, which can sit in a
                // store other than the default one. The folder found here replaces the one passed
                // to the constructor.
                oContacts =
                    oNs.GetFolderFromID(
                        _syncInfo.ContactFolderInfo.EntryID,
                        _syncInfo.ContactFolderInfo.StoreID);
            }
            else
            {
                oContacts =
                    oNs.GetDefaultFolder(
                        Outlook.OlDefaultFolders.olFolderContacts);
            }

            // The folder is enumerated with GetFirst and GetNext, so only one pass over the items
            // happens here.
            Outlook.Items oItems = oContacts.Items;
            Outlook.ContactItem oItem;

            // List of all that we encounter
            Hashtable htCiOutlook = new Hashtable();
            // possibleMatches keeps plain ContactItem snapshots for PossibleMaps, while
            // htCiOutlook keeps the live Outlook items that get updated or deleted. PossibleMaps
            // removes entries only from the snapshot table, and the sync code removes them from
            // htCiOutlook separately.
            Hashtable possibleMatches = new Hashtable();
            // The loop stops when GetNext returns null, that is, after the last item in the
            // folder.
            object obj = oItems.GetFirst();
            while (obj != null)
            {
                try
                {
                    // lets stop the program from hanging
                    System.Windows.Forms.Application.DoEvents();
                    // Items that are not ContactItem are skipped, but the next item is still
                    // fetched, so they never stall the loop.
                    if (obj is Outlook.ContactItem)
                    {
                        // Both tables are keyed by EntryID, the same string the maps store as
                        // OutlookGuid, so a map can look its item up directly.
                        htCiOutlook[(obj as Outlook.ContactItem).EntryID] = obj;
                        possibleMatches[(obj as Outlook.ContactItem).EntryID] =
                            OutlookItemtoContactItem(obj as Outlook.ContactItem);

                    }
                    // GetNext is called again in the catch because an exception while reading one
                    // contact would otherwise leave obj unchanged and repeat the same item
                    // forever.
                    obj = oItems.GetNext();

                }
                catch (System.Exception ex)
                {
                    // we dont need to catch, we dont care if 1 contact is broken
                    obj = oItems.GetNext();
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }



            //----------------------------
            //  Load contacts from Smarty
            //----------------------------
            ContactListRequest contactsDat = GetContactListFromSM();
            // One counter runs across all three passes, so the "Working(n)" text keeps rising from
            // the first server contact to the last map deleted.
            int counter = 0;
            // The list carries only guid and hash for each server contact; full data is fetched
            // one contact at a time, and only on the branches that need it.
            foreach (ContactMetaInfo contactDat in contactsDat.List)
            {
                // Declared outside the try so that the catch can still remove the Outlook entry
                // that the current contact had already claimed.
                GuidMap gmap = null;
                try
                {
                    // lets stop the program from hanging
                    System.Windows.Forms.Application.DoEvents();
                    // A cancel leaves the rest of the server list unprocessed, and each later pass
                    // also breaks on its first item, so no Outlook entries are uploaded or deleted
                    // after the cancel.
                    if (conflictOwner.Canceled)
                        break;

                    counter++;
                    // SubItems[1] of the caller's row is the progress cell; DoEvents above lets it
                    // repaint while the sync runs on the UI thread.
                    displayItem.SubItems[1].Text = "Working(" + counter + ")";

                    ContactItem smCI;
                    // does it already know about this zallalio contact?
                    if (_syncInfo.GuidMapper.ContainsZallaLioGuid(
                        contactDat.Guid, GuidMapType.Contact, out gmap))
                    {
                        // find the appointed outlook contact if we already know about it here
                        #region // find the appointed outlook contact if we already know about it here
                        // see if there is actually a delta in the zallalioHash
                        if (gmap.ZallaLioHash != contactDat.Hash)
                        {
                            // we know something has been changed, but we don't know where.

                            // but first, try to see if it exists in outlook
                            oItem = htCiOutlook[gmap.OutlookGuid] as Outlook.ContactItem;

                            // The two hash comparisons give four cases. If both sides changed, a
                            // dialog decides. If only the server changed, Outlook is overwritten.
                            // If only Outlook changed, the server copy is replaced. If neither
                            // changed, nothing is written. When the mapped Outlook item is gone
                            // and the server changed, the user decides; when it is gone and the
                            // server did not change, the server copy is deleted.
                            if (oItem != null)
                            {
                                smCI = OutlookItemtoContactItem(oItem);
                                // The hash is computed from the current Outlook data in the same
                                // converted form that produced the stored OutlookHash, so an
                                // unchanged contact gives an identical string.
                                string outlookHash = HashContactItem(smCI);

                                //-------------------------------
                                //  Update Outlook From Zallalio info.
                                //-------------------------------
                                if (outlookHash != gmap.OutlookHash)
                                {
                                    Log.Add("Contact changed in SM and OL",
                                        LogLevels.DetailedDebug);
                                    Log.Flush();

                                    // The full contact is fetched only here, once the list hash
                                    // shows that the server copy differs from the last sync.
                                    GetContactResult gcrCont = GetContactFromSM(contactDat.Guid);

                                    // The server version is shown as the main contact and the
                                    // current Outlook data as the only alternative.
                                    Conflict cnCon = new Conflict(UnExContact(gcrCont.ExContact),
                                        new ContactItem[] { smCI });
                                    cnCon.SetMessage("You have made changes to a contact in both ZallaLio and Outlook, which do you want to keep?");
                                    cnCon.CreateControl();
                                    cnCon.HideSkipAndNew();
                                    cnCon.ShowDialog(conflictOwner);
                                    // Export lets the server version win and Import lets Outlook
                                    // win. Any other result writes nothing and leaves the stored
                                    // hashes as they were, so the same conflict comes up again at
                                    // the next sync.
                                    if (cnCon.Result == ConflictResult.Export)
                                    {
                                        UpdateOLContactWithSM(gcrCont, oItem, gmap);
                                    }
                                    else if (cnCon.Result == ConflictResult.Import)
                                    {
                                        UpdateSMContactWithOL(contactDat.Guid,
                                            smCI, outlookHash, gmap);
                                    }
                                }
                                //-------------------------------
                                //  Update Outlook From Zallalio info.
                                //-------------------------------
                                else
                                {
                                    Log.Add("Contact changed in SM but no in OL",
                                        LogLevels.DetailedDebug);
                                    Log.Flush();

                                    GetContactResult gcrCont = GetContactFromSM(contactDat.Guid);

                                    // Writes the server data into the existing Outlook item and
                                    // records both new hashes, so the next run sees no change on
                                    // either side.
                                    UpdateOLContactWithSM(gcrCont, oItem, gmap);
                                }
                            }
                            else
                            {
                                Log.Add("Contact doesn't exist in OL", LogLevels.DetailedDebug);
                                Log.Flush();

                                // its gone, lets ask the user if we should remove it from SM as well
                                GetContactResult gcrCont = GetContactFromSM(contactDat.Guid);


                                // The Outlook side is empty because the mapped item no longer
                                // exists in the folder.
                                Conflict cnCon = new Conflict(UnExContact(gcrCont.ExContact),
                                    new ContactItem[0]);
                                cnCon.SetMessage("You have deleted a contact from Outlook and modified the same contact in ZallaLio, which change should have priority?");
                                cnCon.HideSkipAndNew();
                                cnCon.CreateControl();
                                cnCon.ShowDialog(conflictOwner);

                                // The map is deleted before the choice is acted on. If the result
                                // is neither Import nor Export, the server contact is left
                                // unmapped and is handled as never seen at the next sync.
                                _syncInfo.GuidMapper.Delete(gmap);

                                if (cnCon.Result == ConflictResult.Import)
                                {
                                    // Import lets the deletion in Outlook win, so the server copy
                                    // is removed as well.
                                    DeleteContactInSM(contactDat.Guid);
                                }
                                else if (cnCon.Result == ConflictResult.Export)
                                {
                                    // Export recreates the contact in Outlook under a new map.
                                    // Assigning it to gmap lets the claim at the end of the try
                                    // use the new EntryID, which was never in htCiOutlook.
                                    gmap = CreateNewContactInOutlook(gcrCont,
                                        _syncInfo.GuidMapper);
                                }
                            }
                        }
                        else // no zallalio change, update outlook if something needs it
                        {
                            oItem = htCiOutlook[gmap.OutlookGuid] as Outlook.ContactItem;

                            if (oItem != null)
                            {
                                ContactItem oCI = OutlookItemtoContactItem(oItem);
                                string outlookHash = HashContactItem(oCI);

                                // if the hash values doesn't match we know something has changed
                                if (outlookHash != gmap.OutlookHash)
                                {
                                    //-------------------------------
                                    //  Update SM From Outlook info.
                                    //-------------------------------
                                    Log.Add("Contact changed in OL but no SM",
                                        LogLevels.DetailedDebug);
                                    Log.Flush();

                                    // Only Outlook changed, so its data replaces the server copy
                                    // under the same server guid and both hashes are refreshed.
                                    // When the hashes match on both sides, this branch writes
                                    // nothing.
                                    UpdateSMContactWithOL(contactDat.Guid, oCI, outlookHash, gmap);
                                }
                            }
                            else
                            {
                                Log.Add("Contact doesn't exist in OL", LogLevels.DetailedDebug);
                                Log.Flush();

                                // the outlook version is deleted, maybe it was deleted from SM
                                DeleteContactInSM(contactDat.Guid);

                                // Once the map is gone, neither pass offers this pairing again.
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                        }
                        #endregion
                    }
                    else // Since we don't know it lets find out what we know of this contact
                    {
                        // doesn't exist in the GuidMapper so its the
                        // first time we see this contact
                        //-------------------------------------------

                        Log.Add("Contact never seen before", LogLevels.DetailedDebug);
                        Log.Flush();

                        // get the contact from zallalio
                        GetContactResult gcrCont = GetContactFromSM(contactDat.Guid);

                        // Get possibles for match
                        ContactItem[] possibles =
                            PossibleMaps(possibleMatches, UnExContact(gcrCont.ExContact),
                                         _syncInfo.GuidMapper);

                        // An empty result falls through to create, because the flags below start
                        // with create set to true.
                        Log.Add("Got possible maps", LogLevels.DetailedDebug);
                        Log.Flush();

                        // create means make a new Outlook item, useOL means the Outlook data wins,
                        // and identical means no data has to move either way. With no candidates,
                        // these defaults create a new Outlook contact.
                        bool create = true;
                        bool useOL = true;
                        bool identical = false;
                        ContactItem conflictResult = null;
                        // One candidate equal in every field is mapped with no dialog and no write
                        // to either side. The equality is checked again because a single candidate
                        // that only shares an email or display name also gives a length of one.
                        if (possibles.Length == 1 &&
                            ContactItemsEqual(UnExContact(gcrCont.ExContact),
                                              possibles[0]))
                        {
                            Log.Add("Contacts possible matches seem identical",
                                LogLevels.DetailedDebug);
                            Log.Flush();

                            //use the one we already have
                            conflictResult = possibles[0];
                            useOL = true; create = false; identical = true;
                        }
                        else if (possibles.Length > 0)
                        {
                            Log.Add("Contacts possible matches at least 1",
                                LogLevels.DetailedDebug);
                            Log.Flush();

                            // Every candidate is offered together with the server version, and the
                            // user may also choose New or Skip.
                            Conflict cnCon = new Conflict(UnExContact(gcrCont.ExContact),
                                possibles);
                            cnCon.SetMessage("A new contact in ZallaLio is similar to one or more contacts in Outlook. Please choose which to use.");
                            cnCon.CreateControl();
                            cnCon.ShowDialog(conflictOwner);

                            Log.Add("Conflict Dialog closed",
                                LogLevels.DetailedDebug);
                            Log.Flush();

                            // Skip leaves the contact without a map, so it is treated as new again
                            // at the next sync. Its candidates also stay in htCiOutlook, and the
                            // second pass uploads each one that has no map as a new server
                            // contact.
                            if (cnCon.Result == ConflictResult.Skip)
                            {
                                Log.Add("Conflict skipped",
                                    LogLevels.DetailedDebug);
                                Log.Flush();
                                continue;
                            }
                            else
                            {
                                // New sets create and Import sets useOL. Any other result, such as
                                // Export, goes to the branch where the server data overwrites the
                                // chosen Outlook item.
                                create = cnCon.Result == ConflictResult.New;
                                useOL = cnCon.Result == ConflictResult.Import;
                                // The chosen Outlook candidate, whose guid field holds its
                                // EntryID; the create branch never reads it.
                                conflictResult = cnCon.Selected;
                                cnCon = null;

                            }
                        }


                        if (create)
                        {
                            Log.Add("Creating new contact",
                                LogLevels.DetailedDebug);
                            Log.Flush();

                            // The continue skips the claim at the end of the try; the new item was
                            // created after the snapshot, so it is not in htCiOutlook anyway.
                            gmap =
                                CreateNewContactInOutlook(gcrCont, _syncInfo.GuidMapper);
                            continue;
                        }
                        else if (!useOL)
                        {
                            //get the contact item
                            oItem = htCiOutlook[conflictResult.guid] as Outlook.ContactItem;

                            // A chosen entry that is missing from htCiOutlook is left alone and
                            // the server contact stays unmapped, so it comes up as new again at
                            // the next sync.
                            if (oItem == null)
                            {
                                Log.Add("Conflict: Import selected, null item", LogLevels.DetailedDebug);
                                Log.Flush();
                                continue;
                            }
                            Log.Add("Conflict: Imprt selected", LogLevels.DetailedDebug);
                            Log.Flush();

                            // take off the hashtable processing list
                            htCiOutlook.Remove(conflictResult.guid);

                            // create the map now
                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Contact);

                            //-------------------------------
                            //  Update Outlook From Zallalio info.
                            //-------------------------------
                            UpdateOLContactWithSM(gcrCont, oItem, gmap);

                            Log.Add("Contact in OL updated from SM",
                                        LogLevels.DetailedDebug);
                            Log.Flush();

                            // Both guids are set only after the update, because
                            // UpdateOLContactWithSM fills in hashes only.
                            gmap.ZallaLioGuid =
                                UnExContact(gcrCont.ExContact).guid;
                            gmap.OutlookGuid =
                                oItem.EntryID;

                        }
                        else
                        {
                            // take off the hashtable processing list
                            htCiOutlook.Remove(conflictResult.guid);

                            // create the map now
                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Contact);
                            // The map takes the candidate's EntryID before UpdateSMContactWithOL
                            // sets the candidate's guid field to the server guid.
                            gmap.OutlookGuid = conflictResult.guid;

                            // just set the hash of this guy if they are the same
                            if (identical)
                            {
                                // The two versions hold the same data, so each side's current hash
                                // becomes its stored hash and no service call is made.
                                gmap.OutlookHash = HashContactItem(conflictResult);
                                gmap.ZallaLioHash = contactDat.Hash;
                            }
                            //-------------------------------
                            //  Update SM From Outlook info.
                            //-------------------------------
                            else
                            {
                                // Replaces the server copy with the candidate's data under the
                                // server's own guid, then records both hashes.
                                UpdateSMContactWithOL(contactDat.Guid,
                                    conflictResult,
                                    HashContactItem(conflictResult),
                                    gmap);
                                Log.Add("Contact in SM updated with OL",
                                        LogLevels.DetailedDebug);
                                Log.Flush();
                            }

                            // Set last, so the map is complete only when every branch above has
                            // finished without throwing.
                            gmap.ZallaLioGuid = contactDat.Guid;
                        }
                        Log.Add("End Contact never seen before", LogLevels.DetailedDebug);
                        Log.Flush();
                    }


                    // Every ZallaLio contact that was handled claims its Outlook entry here, so
                    // the "extra Outlook contacts" pass only sees entries no listed ZallaLio
                    // contact accounts for.
                    if (htCiOutlook.Contains(gmap.OutlookGuid))
                        htCiOutlook.Remove(gmap.OutlookGuid);

                }
                catch (System.Exception ex)
                {
                    // A failed item keeps its Outlook copy out of the second pass, which would take
                    // it for a server deletion.
                    if (gmap != null && gmap.OutlookGuid != null)
                        htCiOutlook.Remove(gmap.OutlookGuid);
                    // Any failure is logged and the loop moves on to the next server contact; a
                    // map created before the failure stays in the mapper.
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }//end foreach



            //----------------------------------
            //  Extra outlook contacts
            // ---------------------------------
            foreach (string key in htCiOutlook.Keys)
            {
                // Entries still here were claimed by no listed server contact. A mapped entry
                // means the server no longer lists it: if it is unchanged in Outlook it is deleted
                // there, and if it changed a dialog decides. An entry with no map is new in
                // Outlook and is uploaded. Nothing is removed from the table inside this loop, so
                // enumerating its keys stays valid.
                try
                {
                    // lets stop the program from hanging
                    System.Windows.Forms.Application.DoEvents();
                    // Cancelling here stops both the uploads and the deletions for every entry
                    // that has not been handled yet.
                    if (conflictOwner.Canceled)
                        break;

                    counter++;
                    displayItem.SubItems[1].Text = "Working(" + counter + ")";

                    // Filled by ContainsOutlookGuid when the EntryID already has a map, and by
                    // CreateMap otherwise.
                    GuidMap gmap;

                    // does it already know about this outlook contact?
                    if (_syncInfo.GuidMapper.ContainsOutlookGuid(
                        key, GuidMapType.Contact, out gmap))
                    {
                        // find the appointed outlook contact if we already know about it here
                        #region
                        
                        oItem = htCiOutlook[gmap.OutlookGuid] as Outlook.ContactItem;

                        // Looked up by the map's OutlookGuid, which equals the key, so the item is
                        // the one being enumerated.
                        if (oItem != null)
                        {
                            ContactItem oCI = OutlookItemtoContactItem(oItem);
                            string outlookHash = HashContactItem(oCI);

                            // see if there is actually a delta in the outlookHash
                            if (outlookHash == gmap.OutlookHash)
                            {

                                // its gone from SM
                                // -------------

                                oItem.Delete();
                                // Outlook has not changed since the last sync, so the server's
                                // removal is applied by deleting the item and its map.
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                            else
                            {

                                // The Outlook copy is the main contact here, with no alternative.
                                Conflict cnCon = new Conflict(oCI, new ContactItem[0]);
                                cnCon.SetMessage("You have deleted a contact from ZallaLio and modified the same contact in Outlook, which change should have priority?");
                                cnCon.HideSkipAndNew();
                                // The dialog's primary contact here is the Outlook copy rather
                                // than the server one. Export re-adds it to ZallaLio and keeps
                                // the map. Import deletes it from Outlook and drops the map.
                                cnCon.SwapRadioButtonCaptions();
                                cnCon.CreateControl();
                                cnCon.ShowDialog(conflictOwner);

                                // Export uploads the Outlook copy as a new server contact and
                                // keeps the map, while Import deletes it from Outlook together
                                // with its map. Any other result keeps both, so the same question
                                // comes up at the next sync.
                                if (cnCon.Result == ConflictResult.Export)
                                {
                                    AddContactToSM(oCI, gmap);

                                    gmap.OutlookHash = outlookHash;
                                    // The map's ZallaLioGuid takes the Outlook EntryID, the same
                                    // value ExContact sent as the guid field in the upload.
                                    gmap.ZallaLioGuid = oItem.EntryID;
                                }
                                else if (cnCon.Result == ConflictResult.Import)
                                {
                                    oItem.Delete();
                                    _syncInfo.GuidMapper.Delete(gmap);
                                }
                            }
                        }
                        #endregion

                    }
                    else
                    {
                        // Looked up by key because no map exists to supply an OutlookGuid.
                        oItem = htCiOutlook[key] as Outlook.ContactItem;

                        if (oItem != null)
                        {

                            ContactItem oCI = OutlookItemtoContactItem(oItem);

                            // take it to the SM
                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Contact);

                            // The upload sends the EntryID as guid, and AddContactToSM records the
                            // server's hash in the new map.
                            AddContactToSM(oCI, gmap);

                            // Fills in the rest of the map only after the upload succeeded; if
                            // AddContactToSM throws, the new map keeps just the server hash that
                            // was never set.
                            gmap.OutlookHash = HashContactItem(oCI);
                            gmap.ZallaLioGuid = oItem.EntryID;
                            gmap.OutlookGuid = oItem.EntryID;
                        }

                    }

                }
                catch (System.Exception ex)
                {
                    // Logged per item, so one failed upload or delete does not stop the rest of
                    // the leftover entries.
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            // Deletes each contact map that GuidMapper.UnAccessed returns. The third pass runs
            // last so that the maps the first two passes used are already in place.
            foreach (GuidMap g in _syncInfo.GuidMapper.UnAccessed(GuidMapType.Contact))
            {
                try
                {
                    // lets stop the program from hanging
                    System.Windows.Forms.Application.DoEvents();
                    if (conflictOwner.Canceled)
                        break;

                    counter++;
                    displayItem.SubItems[1].Text = "Working(" + counter + ")";

                    // Only the map is removed; no Outlook item or server contact is touched in
                    // this pass.
                    _syncInfo.GuidMapper.Delete(g);
                }
                catch (System.Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }
            oItems = null;

            return;

        }

        /// <summary>
        /// Uploads the contact and stores the hash the server returns. A false Result throws, which
        /// ends the caller's handling of that item before the Outlook hash or the guids are
        /// written. The caller fills in OutlookHash itself.
        /// </summary>
        private void AddContactToSM(ContactItem ci, GuidMap gmap)
        {
            AddContactResult acr = svcOA.AddContact(
                _syncInfo.Username,
                _syncInfo.Password,
                ExContact(ci));
            if (!acr.Result)
            {
                throw new Exception("ZallaLioService.AddContact() has failed");
            }
            gmap.ZallaLioHash = acr.Hash;
        }

        /// <summary>
        /// A false Result throws, so the caller's map deletion after this call happens only when
        /// the server confirmed the removal.
        /// </summary>
        private void DeleteContactInSM(string guid)
        {
            GenericResult gdr =
              svcOA.DeleteContact(
                  _syncInfo.Username,
                  _syncInfo.Password,
                  guid);

            if (!gdr.Result)
            {
                throw new Exception("ZallaLioService.DeleteContact() failed");
            }
        }

        /// <summary>
        /// A failure throws out of SyncContacts with no catch around it. The sync then ends after
        /// the Outlook folder was read but before any server contact is handled, and the exception
        /// reaches the caller of Syncronize.
        /// </summary>
        private ContactListRequest GetContactListFromSM()
        {
            ContactListRequest clr =
                svcOA.RequestContactList(
                    _syncInfo.Username,
                    _syncInfo.Password);
            if (!clr.Result)
            {
                throw new Exception("ZallaLioService.RequestContactList() failed");
            }

            return clr;
        }

        /// <summary>
        /// Returns the full contact together with its current server hash, which the callers store
        /// as ZallaLioHash.
        /// </summary>
        private GetContactResult GetContactFromSM(string guid)
        {
            GetContactResult gcr = svcOA.GetContact(
                _syncInfo.Username, _syncInfo.Password,
                guid);
            if (!gcr.Result)
            {
                throw new Exception("ZallaLioService.GetContact() failed");
            }

            return gcr;
        }

        /// <summary>
        /// Replaces the server copy by deleting it and adding the new data under the same guid. If
        /// the delete succeeds but the add fails, the exception leaves the server without the
        /// contact and gmap's hashes unchanged.
        /// </summary>
        private void UpdateSMContactWithOL(string smguid, ContactItem ci, 
                                             string outlookhash, GuidMap gmap)
        {
            // Remove (to replace)
            GenericResult gdr =
                svcOA.DeleteContact(_syncInfo.Username, _syncInfo.Password, smguid);

            if (!gdr.Result)
            {
                throw new Exception("ZallaLioService.DeleteContact() failed");
            }

            // Overwrites the caller's object, so from here on its guid holds the server guid
            // instead of the Outlook EntryID.
            ci.guid = smguid;

            // Add updated
            AddContactResult acr =
                svcOA.AddContact(
                _syncInfo.Username, _syncInfo.Password,
                ExContact(ci));
            if (!acr.Result)
            {
                throw new Exception("ZallaLioService.AddContact() failed");
            }

            // Both hashes are written only after both calls succeeded, so a failure leaves the map
            // showing a change at the next sync.
            gmap.ZallaLioHash = acr.Hash;
            gmap.OutlookHash = outlookhash;
        }

        /// <summary>
        /// Writes the server data into the item, saves it, then hashes the item as read back from
        /// Outlook. The stored hash therefore matches what the next sync will compute from the same
        /// item, whatever Outlook did to the values when they were set.
        /// </summary>
        private void UpdateOLContactWithSM(GetContactResult gcr, 
                                             Outlook.ContactItem oItem, 
                                             GuidMap gmap)
        {
            ContactItemtoOutlookItem(UnExContact(gcr.ExContact), ref oItem);
            oItem.Save();

            gmap.OutlookHash =
                HashContactItem(OutlookItemtoContactItem(oItem));
            gmap.ZallaLioHash = gcr.Hash;
        }

        /// <summary>
        /// The new item is saved, moved into the synced folder, converted back and given a new map
        /// holding both hashes and both guids. If the move throws, the item stays wherever Save put
        /// it, and the map records that EntryID.
        /// </summary>
        private GuidMap CreateNewContactInOutlook(GetContactResult gcr,
                                    GuidMapperClass guidMapper)
        {
            // create new appo object
            Outlook.ContactItem newItem =
                oApp.CreateItem(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;

            ContactItemtoOutlookItem(UnExContact(gcr.ExContact), ref newItem);


            newItem.Save();
            try
            {
                // The object Move returns replaces the original, so the hash and the EntryID below
                // come from the item in the target folder.
                newItem = (Outlook.ContactItem)newItem.Move(oContacts);
            }
            catch (System.Exception)
            {
                // No big deal...Item just stays in the default folder
            }

            ContactItem ci = OutlookItemtoContactItem(newItem);

            GuidMap result =
                guidMapper.CreateMap(GuidMapType.Contact);
            // The hash is taken from the saved item as read back from Outlook, matching how later
            // syncs compute it.
            result.OutlookHash = HashContactItem(ci);
            result.ZallaLioHash = gcr.Hash;
            // The server guid is read from the fetched payload's guid field rather than from the
            // list entry.
            result.ZallaLioGuid = UnExContact(gcr.ExContact).guid;
            result.OutlookGuid = newItem.EntryID;

            return result;
        }



        /// <summary>
        /// Hash contact item for change detection
        /// </summary>
        private string HashContactItem(ContactItem ci)
        {
            // Joins a fixed list of fields in a fixed order and hashes the resulting string. Null
            // fields add nothing, so null and empty hash the same. Adding, removing or reordering
            // fields changes the hash of every contact, and every mapped contact would then look
            // changed in Outlook at the next sync.
            StringBuilder sb = new StringBuilder();

            #region hash the stuff we want used to detect changes
            
            sb.Append(ci.displayName);
            sb.Append(ci.email);

            sb.Append(ci.title);
            sb.Append(ci.firstName);
            sb.Append(ci.middleName);
            sb.Append(ci.lastName);
            sb.Append(ci.suffix);
            sb.Append(ci.fullName);

            sb.Append(ci.jobTitle);
            sb.Append(ci.companyName);
            sb.Append(ci.companyDepartment);
            sb.Append(ci.companyOffice);
            sb.Append(ci.companyFax);
            sb.Append(ci.companyUrl);

            sb.Append(ci.busStreet);
            sb.Append(ci.busZip);
            sb.Append(ci.busCity);
            sb.Append(ci.busState);
            sb.Append(ci.busCountry);
            sb.Append(ci.busPhone);
            sb.Append(ci.busIpPhone);
            sb.Append(ci.busPager);

            sb.Append(ci.homeStreet);
            sb.Append(ci.homeZip);
            sb.Append(ci.homeCity);
            sb.Append(ci.homeState);
            sb.Append(ci.homeCountry);
            sb.Append(ci.homePhone);
            sb.Append(ci.homeFax);
            sb.Append(ci.mobilePhone);

            sb.Append(ci.webPage);
            sb.Append(ci.instantMessenger);
            
            sb.Append(ci.additionalInfo);
            sb.Append(ci.categories);
            #endregion

            // The birthday is the invariant-culture text written by OutlookItemtoContactItem, or
            // empty when Outlook holds its no-date value, so the hash depends on that format.
            sb.Append(ci.birthDay);

            // The hash result is turned into a string because maps store hashes as strings and
            // compare them with !=.
            return TextConverter.HashString(sb.ToString()).ToString();
        }

        /// <summary>
        /// cast to zallalio object for web service consumption
        /// </summary>
        private ExContactItem ExContact(ContactItem item)
        {
            #region fill into big dictionary
            // just add the stuff we want in here
            ArrayList al = new ArrayList();
            // al holds field names and vl holds values at matching indexes, so each index
            // describes one field; UnExContact relies on that pairing and not on the order of the
            // fields.
            ArrayList vl = new ArrayList();
            al.Add("displayName");
            vl.Add(item.displayName);
            al.Add("email");
            vl.Add(item.email);


            al.Add("title");
            vl.Add(item.title);
            al.Add("firstName");
            vl.Add(item.firstName);
            al.Add("middleName");
            vl.Add(item.middleName);
            al.Add("lastName");
            vl.Add(item.lastName);
            al.Add("suffix");
            vl.Add(item.suffix);
            al.Add("fullName");
            vl.Add(item.fullName);

            al.Add("jobTitle");
            vl.Add(item.jobTitle);
            al.Add("companyName");
            vl.Add(item.companyName);
            al.Add("companyDepartment");
            vl.Add(item.companyDepartment);
            al.Add("companyOffice");
            vl.Add(item.companyOffice);
            al.Add("companyFax");
            vl.Add(item.companyFax);
            al.Add("companyUrl");
            vl.Add(item.companyUrl);


            al.Add("busStreet");
            vl.Add(item.busStreet);
            al.Add("busZip");
            vl.Add(item.busZip);
            al.Add("busCity");
            vl.Add(item.busCity);
            al.Add("busState");
            vl.Add(item.busState);
            al.Add("busCountry");
            vl.Add(item.busCountry);
            al.Add("busPhone");
            vl.Add(item.busPhone);
            al.Add("busIpPhone");
            vl.Add(item.busIpPhone);
            al.Add("busPager");
            vl.Add(item.busPager);


            al.Add("homeStreet");
            vl.Add(item.homeStreet);
            al.Add("homeZip");
            vl.Add(item.homeZip);
            al.Add("homeCity");
            vl.Add(item.homeCity);
            al.Add("homeState");
            vl.Add(item.homeState);
            al.Add("homeCountry");
            vl.Add(item.homeCountry);
            al.Add("homePhone");
            vl.Add(item.homePhone);
            al.Add("homeFax");
            vl.Add(item.homeFax);
            al.Add("mobilePhone");
            vl.Add(item.mobilePhone);

            al.Add("webPage");
            vl.Add(item.webPage);
            al.Add("instantMessenger");
            vl.Add(item.instantMessenger);

            al.Add("birthDay");
            vl.Add(item.birthDay);
            al.Add("additionalInfo");
            vl.Add(item.additionalInfo);
            al.Add("categories");
            vl.Add(item.categories);
            // so, we don't base64 this since it comes right back
            al.Add("guid");
            vl.Add(item.guid);
            #endregion

            // base64 them all
            for (int i = 0; i < vl.Count; i++)
            {
                // A null or non-string value becomes empty. Each value is trimmed and then
                // base64-encoded, including guid, so " Ann " is sent as the encoding of "Ann".
                string j = vl[i] as string;
                if (j == null)
                    j = string.Empty;
                vl[i] = TextConverter.base64Encode(j.Trim());
            }
            ExContactItem eci = new ExContactItem();
            // The two arrays always have equal length here, since every key is added together with
            // its value.
            eci.key = (al.ToArray(typeof(string)) as string[]);
            eci.val = (vl.ToArray(typeof(string)) as string[]);
            return eci;

        }

        private ContactItem UnExContact(ExContactItem item)
        {
            #region cast the big strings to the specific string members
            // A field whose key is missing, or whose value decodes to empty, keeps whatever value
            // ContactItem starts with.
            ContactItem ci = new ContactItem();
            for (int i = 0; i < item.key.Length; i++)
            {
                // Stops at the shorter of the two arrays, so a key with no value is ignored
                // instead of reading past the end of val.
                if (item.val.Length <= i)
                    break;

                string key = item.key[i];
                string val = TextConverter.base64Decode(item.val[i]);

                // Empty values are skipped, so an empty field sent by the server never overwrites
                // the starting value.
                if (val == string.Empty)
                    continue;

                // Unknown keys match no case and are ignored, so extra fields from the server do
                // nothing.
                switch (key)
                {
                    case "displayName": ci.displayName = val; break;

                    case "email": ci.email = val; break;

                    case "title": ci.title = val; break;
                    case "firstName": ci.firstName = val; break;
                    case "middleName": ci.middleName = val; break;
                    case "lastName": ci.lastName = val; break;
                    case "suffix": ci.suffix = val; break;
                    case "fullName": ci.fullName = val; break;

                    case "jobTitle": ci.jobTitle = val; break;
                    case "companyName": ci.companyName = val; break;
                    case "companyDepartment": ci.companyDepartment = val; break;
                    case "companyOffice": ci.companyOffice = val; break;
                    case "companyFax": ci.companyFax = val; break; 
                    case "companyUrl": ci.companyUrl = val; break;

                    case "busStreet": ci.busStreet = val; break;
                    case "busZip": ci.busZip = val; break;
                    case "busCity": ci.busCity = val; break;
                    case "busState": ci.busState = val; break;
                    case "busCountry": ci.busCountry = val; break; 
                    case "busPhone": ci.busPhone = val; break;
                    case "busIpPhone": ci.busIpPhone = val; break;
                    case "busPager": ci.busPager = val; break;

                    case "homeStreet": ci.homeStreet = val; break;
                    case "homeZip": ci.homeZip = val; break;
                    case "homeCity": ci.homeCity = val; break;
                    case "homeState": ci.homeState = val; break;
                    case "homeCountry": ci.homeCountry = val; break; 
                    case "homePhone": ci.homePhone = val; break;
                    case "homeFax": ci.homeFax = val; break;
                    case "mobilePhone": ci.mobilePhone = val; break;

                    case "webPage": ci.webPage = val; break;
                    case "instantMessenger": ci.instantMessenger = val; break;

                    case "birthDay": ci.birthDay = val; break;
                    case "additionalInfo": ci.additionalInfo = val; break;
                    case "categories": ci.categories = val; break;

                    // The guid comes from the payload, and callers use it as the server guid of
                    // the contact.
                    case "guid": ci.guid = val; break;
                }
            }
            #endregion
            return ci;
        }

        /// <summary>
        /// Push the string data into the Outlook contact item
        /// </summary>
        private void ContactItemtoOutlookItem(ContactItem ci,
                                              ref Outlook.ContactItem item)
        {
            #region big assignment

            // Several pairings are not name-for-name: additionalInfo goes to Body, displayName to
            // FileAs, busIpPhone to ISDNNumber and companyUrl to BusinessHomePage.
            // OutlookItemtoContactItem reads the same properties back, and the two must stay in
            // step or hashes and equality checks will drift.
            item.Body = ci.additionalInfo;

            item.BusinessAddressCity = ci.busCity;
            item.BusinessAddressCountry = ci.busCountry;
            item.ISDNNumber = ci.busIpPhone;
            item.PagerNumber = ci.busPager;
            item.BusinessTelephoneNumber = ci.busPhone;
            item.BusinessAddressState = ci.busState;
            item.BusinessAddressStreet = ci.busStreet;
            item.BusinessAddressPostalCode = ci.busZip;

            item.Department = ci.companyDepartment;
            item.BusinessFaxNumber = ci.companyFax;
            item.CompanyName = ci.companyName;
            item.OfficeLocation = ci.companyOffice;
            item.BusinessHomePage = ci.companyUrl;

            item.FileAs = ci.displayName;
            item.Email1Address = ci.email;

            item.FirstName = ci.firstName;

            item.HomeAddressCity = ci.homeCity;
            item.HomeAddressCountry = ci.homeCountry;
            item.HomeFaxNumber = ci.homeFax;
            item.HomeTelephoneNumber = ci.homePhone;
            item.HomeAddressState = ci.homeState;
            item.HomeAddressStreet = ci.homeStreet;
            item.HomeAddressPostalCode = ci.homeZip;

            item.JobTitle = ci.jobTitle;

            item.LastName = ci.lastName;
            item.MiddleName = ci.middleName;
            item.MobileTelephoneNumber = ci.mobilePhone;
            item.Suffix = ci.suffix;
            item.Title = ci.title;
            item.WebPage = ci.webPage;
            item.IMAddress = ci.instantMessenger;

            item.FullName = ci.fullName;
            item.Categories = ci.categories;
            #endregion

            #region Birthday Handling
            // The birthday is parsed with the invariant culture first, which is the format
            // OutlookItemtoContactItem writes, then with the current culture, and otherwise falls
            // back to the no-date value. A null or empty birthday fails both parses and becomes
            // Const.OutlookNoneDateTime.
            DateTime d;
            try
            {
                d = DateTime.Parse(ci.birthDay,
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                try
                {
                    d = DateTime.Parse(ci.birthDay);
                }
                catch
                {
                    d = Const.OutlookNoneDateTime;
                }
            }
            // The birthday is assigned only when it differs from the value already in the item.
            if (item.Birthday != d)
                item.Birthday = d;
            #endregion
        }

        private bool ContactItemsEqual(ContactItem item, ContactItem item2)
        {

            // Both contacts are written into new scratch items, which are never saved, and read
            // back, so the comparison sees values as Outlook stores them. A birthday that fails to
            // parse and an empty one both come back as "" and compare equal.
            Outlook.ContactItem oci =
                    oApp.CreateItem(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;
            ContactItemtoOutlookItem(item, ref oci);
            ContactItem ib = OutlookItemtoContactItem(oci);

            Outlook.ContactItem oci2 =
                    oApp.CreateItem(Outlook.OlItemType.olContactItem) as Outlook.ContactItem;
            ContactItemtoOutlookItem(item2, ref oci2);
            ContactItem ib2 = OutlookItemtoContactItem(oci2);


            // Compares every field that OutlookItemtoContactItem fills except guid, using ordinal
            // string equality; the first difference returns false.
            if (ib.additionalInfo != ib2.additionalInfo) return false;
            if (ib.birthDay != ib2.birthDay) return false;
            if (ib.busCity != ib2.busCity) return false;
            if (ib.busCountry != ib2.busCountry) return false;
            if (ib.busIpPhone != ib2.busIpPhone) return false;
            if (ib.busPager != ib2.busPager) return false;
            if (ib.busPhone != ib2.busPhone) return false;
            if (ib.busState != ib2.busState) return false;
            if (ib.homeCountry != ib2.homeCountry) return false;
            if (ib.busStreet != ib2.busStreet) return false;
            if (ib.busZip != ib2.busZip) return false;
            if (ib.companyDepartment != ib2.companyDepartment) return false;
            if (ib.companyFax != ib2.companyFax) return false;
            if (ib.companyName != ib2.companyName) return false;
            if (ib.companyOffice != ib2.companyOffice) return false;
            if (ib.companyUrl != ib2.companyUrl) return false;
            if (ib.displayName != ib2.displayName) return false;
            if (ib.email != ib2.email) return false;
            if (ib.firstName != ib2.firstName) return false;
            if (ib.fullName != ib2.fullName) return false;
            if (ib.homeCity != ib2.homeCity) return false;
            if (ib.homeFax != ib2.homeFax) return false;
            if (ib.homePhone != ib2.homePhone) return false;
            if (ib.homeState != ib2.homeState) return false;
            if (ib.homeStreet != ib2.homeStreet) return false;
            if (ib.homeZip != ib2.homeZip) return false;
            if (ib.instantMessenger != ib2.instantMessenger) return false;
            if (ib.jobTitle != ib2.jobTitle) return false;
            if (ib.lastName != ib2.lastName) return false;
            if (ib.middleName != ib2.middleName) return false;
            if (ib.mobilePhone != ib2.mobilePhone) return false;
            if (ib.suffix != ib2.suffix) return false;
            if (ib.title != ib2.title) return false;
            if (ib.categories != ib2.categories) return false;
            if (ib.webPage != ib2.webPage) return false;

            return true;
        }

        private string SafeString(string x)
        {
            // Turns null and "" alike into "", so no field of a converted contact is null, and a
            // missing Outlook value hashes and compares the same as an empty one.
            return x == null || x.Length < 1 ? String.Empty : x;
        }

        /// <summary>
        /// Reads one Outlook contact into the plain form used for hashing, comparing and upload.
        /// The no-date birthday becomes "", and any other date becomes invariant-culture text that
        /// ContactItemtoOutlookItem parses back first.
        /// </summary>
        public ContactItem OutlookItemtoContactItem(Outlook.ContactItem item)
        {
            ContactItem ci = new ContactItem();

            ci.additionalInfo = SafeString(item.Body);
            if (item.Birthday == Const.OutlookNoneDateTime)
                ci.birthDay = "";
            else
                ci.birthDay = SafeString(item.Birthday.ToString(System.Globalization.CultureInfo.InvariantCulture));

            ci.busCity = SafeString(item.BusinessAddressCity);
            ci.busCountry = SafeString(item.BusinessAddressCountry);
            ci.busIpPhone = SafeString(item.ISDNNumber);
            ci.busPager = SafeString(item.PagerNumber);
            ci.busPhone = SafeString(item.BusinessTelephoneNumber);
            ci.busState = SafeString(item.BusinessAddressState);
            ci.busStreet = SafeString(item.BusinessAddressStreet);
            ci.busZip = SafeString(item.BusinessAddressPostalCode);
            ci.companyDepartment = SafeString(item.Department);
            ci.companyFax = SafeString(item.BusinessFaxNumber);
            ci.companyName = SafeString(item.CompanyName);
            ci.companyOffice = SafeString(item.OfficeLocation);
            ci.companyUrl = SafeString(item.BusinessHomePage);
            ci.displayName = SafeString(item.FileAs);
            ci.email = SafeString(item.Email1Address);
            ci.firstName = SafeString(item.FirstName);
            ci.fullName = SafeString(item.FullName);
            ci.homeCity = SafeString(item.HomeAddressCity);
            ci.homeCountry = SafeString(item.HomeAddressCountry);
            ci.homeFax = SafeString(item.HomeFaxNumber);
            ci.homePhone = SafeString(item.HomeTelephoneNumber);
            ci.homeState = SafeString(item.HomeAddressState);
            ci.homeStreet = SafeString(item.HomeAddressStreet);
            ci.homeZip = SafeString(item.HomeAddressPostalCode);
            ci.jobTitle = SafeString(item.JobTitle);
            ci.lastName = SafeString(item.LastName);
            ci.middleName = SafeString(item.MiddleName);
            ci.mobilePhone = SafeString(item.MobileTelephoneNumber);
            ci.suffix = SafeString(item.Suffix);
            ci.title = SafeString(item.Title);
            ci.webPage = SafeString(item.WebPage);
            ci.instantMessenger = SafeString(item.IMAddress);
            ci.categories = SafeString(item.Categories);

            // The guid holds the Outlook EntryID until UpdateSMContactWithOL overwrites it with a
            // server guid, and htCiOutlook lookups depend on that.
            ci.guid = item.EntryID;

            return ci;
        }

        #region ISyncronizable Members

        /// <summary>
        /// Runs one full contact sync. Exceptions from the folder lookup or the contact list
        /// request are not caught and reach the caller.
        /// </summary>
        public void Syncronize(System.Windows.Forms.ListViewItem listViewItem)
        {
            SyncContacts(listViewItem);
        }

        #endregion
    }//class
}//namespace
