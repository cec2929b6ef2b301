/*
 * Runs a two-way sync between an Outlook calendar folder and the svcOutlookAddin web service.
 * SyncCalendar loads the folder's appointments into a table keyed by EntryID and makes up to three
 * passes. The first walks the server list and uses GuidMapper records, which hold both sides'
 * guids and hashes, to update, delete or raise a Conflict dialog, removing each handled Outlook
 * entry from the table. The second treats the remaining Outlook entries as new locally or deleted
 * on the server, and the third drops maps that UnAccessed reports. Items cross the service as
 * base64 key/value arrays built by ExCalendar and read by UnExCalendar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using WelveVex.ZallaLioService;
using OutlookApplication = Microsoft.Office.Interop.Outlook.Application;
using Application = System.Windows.Forms.Application;
using Exception = System.Exception;

namespace WelveVex
{
    /// <summary>
    /// Only Syncronize is public; the five-argument constructor must be used, because the
    /// parameterless one leaves every field null and SyncCalendar dereferences them.
    /// </summary>
    public class Calendars : ISyncronizable
    {
        private OutlookApplication oApp;
        private NameSpace oNs;
        /// <summary>
        /// Reassigned at the start of every sync from CalendarFolderInfo or the default calendar,
        /// so the folder passed to the constructor is replaced; later it is the Move target for new
        /// items and the store used to re-fetch recurring items before deletion.
        /// </summary>
        private MAPIFolder oCalendars;

        /// <summary>
        /// Web service proxy; every call passes the username and password from _syncInfo.
        /// </summary>
        private svcOutlookAddin svcOA;

        /// <summary>
        /// Supplies the service URL, credentials, optional target folder and the GuidMapper that
        /// persists the pairing between Outlook and server items.
        /// </summary>
        private SyncInfo _syncInfo;

        /// <summary>
        /// Owner window for every Conflict dialog; its Canceled flag is checked at the top of each
        /// iteration of all three sync loops.
        /// </summary>
        private Status conflictOwner;

        #region "Constructors & Destructor"
        public Calendars()
        {
        }

        public Calendars(OutlookApplication App, NameSpace NS, SyncInfo syncInfo, MAPIFolder Folder, Status conflictForm)
        {
            oApp = App;
            oNs = NS;
            oCalendars = Folder;
            _syncInfo = syncInfo;

            conflictOwner = conflictForm;

            svcOA = new svcOutlookAddin();
            // The path is appended after exactly one slash: a base of ".../app" or ".../app/" both
            // give ".../app/Services/svcOutlookAddin.asmx".
            svcOA.Url = _syncInfo.Url + (_syncInfo.Url.EndsWith("/") ? "" : "/") + "Services/svcOutlookAddin.asmx";
        }

        /// <summary>
        /// Only clears the three Outlook references; nothing is saved or released explicitly here.
        /// </summary>
        ~Calendars()
        {
            oCalendars = null;
            oApp = null;
            oNs = null;
        }
        #endregion

        #region "Private Methods"
        /// <summary>
        /// Returns Outlook appointments not yet mapped to any server item that share a non-empty
        /// subject, a non-empty description, or both start and end with the original. If one of
        /// them is fully equal by CalendarItemsEqual, only that one is returned at once; otherwise
        /// all partial matches are returned, or an empty array when none match.
        /// </summary>
        CalendarItem[] PossibleMaps(Hashtable ht, CalendarItem original, GuidMapperClass guidMapper)
        {
            ArrayList results = new ArrayList();
            GuidMap m;

            foreach (string guid in ht.Keys)
            {
                CalendarItem ci = OutlookItemtoCalendarItem(ht[guid] as AppointmentItem);

                // Already-mapped Outlook items are excluded so one appointment is never offered
                // for a second server item.
                if (ci != null && !guidMapper.ContainsOutlookGuid(ci.guid, GuidMapType.Calendar, out m))
                {
                    // A single shared field is enough: two items both titled "Lunch" on different
                    // days qualify, but start alone does not; start and end must both match.
                    if ((ci.subject.Length > 0 && ci.subject == original.subject)
                        || (ci.description.Length > 0 && ci.description == original.description)
                        || ((ci.startDate.Length > 0 && ci.startDate == original.startDate)
                            && (ci.endDate.Length > 0 && ci.endDate == original.endDate)))
                    {
                        // An exact match ends the scan, so later partial matches are not offered.
                        if (CalendarItemsEqual(ci, original))
                        {
                            return new CalendarItem[] { ci };
                        }
                        else
                        {
							results.Add(ci);
                        }
                    }
                }
            }

			return results.ToArray(typeof(CalendarItem)) as CalendarItem[];
        }

        /// <summary>
        /// Three passes over one table of Outlook items: server list first, then leftover Outlook
        /// items, then unused maps. Entries must be removed from oItems_ht when the first pass
        /// handles them, because the second pass reads every remaining mapped entry as deleted on
        /// the server.
        /// </summary>
        private void SyncCalendar(ListViewItem displayItem)
        {
            // The folder is resolved on every run, so a change to the chosen folder between syncs
            // takes effect on the next one.
            if (_syncInfo.CalendarFolderInfo != null)
            {
                oCalendars = oNs.GetFolderFromID(_syncInfo.CalendarFolderInfo.EntryID, _syncInfo.CalendarFolderInfo.StoreID);
            }
            else
            {
                oCalendars = oNs.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            }

            Items oItems = oCalendars.Items;

            AppointmentItem oItem;
            // Keyed by EntryID, the same value stored as OutlookGuid in the maps and as guid by
            // OutlookItemtoCalendarItem.
            Hashtable oItems_ht = new Hashtable();

            // Outlook's GetFirst/GetNext walk; entries that are not AppointmentItem are left out
            // of the table and so take no part in the sync.
            object item = oItems.GetFirst();
			while (item != null)
			{
                try
                {
                    Application.DoEvents();

				    if (item is AppointmentItem)
				    {
                        oItems_ht[(item as AppointmentItem).EntryID] = item;
				    }
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }

				item = oItems.GetNext();
			}


            // This call is outside any try block, so a failed list request throws out of
            // Syncronize before any item on either side is changed.
            CalendarListRequest gcl = GetCalendarListFromSM();
            int index = 0;
            foreach (CalendarMetaInfo cm in gcl.List)
            {
                GuidMap gmap = null;
                try
                {
                    Application.DoEvents();

                    // Each later loop checks the same flag before doing anything, so a cancel here
                    // ends the second and third passes on their first iteration too.
                    if (conflictOwner.Canceled)
                    {
                        break;
                    }

                    index++;
                    // index is shared by all three loops, so the counter shows total work, not a
                    // per-pass position.
                    displayItem.SubItems[1].Text = "Working(" + index + ")";

                    // Mapped: the server hash is compared with the one stored at the last sync to
                    // see whether the server copy changed.
                    if (_syncInfo.GuidMapper.ContainsZallaLioGuid(cm.Guid, GuidMapType.Calendar, out gmap))
                    {
                        if (gmap.ZallaLioHash != cm.Hash)
                        {
                            // A missing entry means the Outlook appointment is gone since the map
                            // was made.
                            oItem = oItems_ht[gmap.OutlookGuid] as AppointmentItem;
                            if (oItem != null)
                            {
                                CalendarItem ci_outlook = OutlookItemtoCalendarItem(oItem);
                                string ci_outlookhash = HashCalendarItem(ci_outlook);
                                // Both hashes differ, so both sides changed since the last sync
                                // and the user must choose.
                                if (ci_outlookhash != gmap.OutlookHash)
                                {
                                    GetCalendarResult gcr = GetCalendarFromSM(cm.Guid);
                                    using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                                    {
                                        Conflict conflict = new Conflict(UnExCalendar(gcr.ExCalendar), new CalendarItem[] { ci_outlook });
                                        conflict.SetMessage("You have made changes to an appointment in both ZallaLio and Outlook, which do you want to keep?");
                                        conflict.HideSkipAndNew();
                                        conflict.CreateControl();
                                        conflict.ShowDialog(conflictOwner);

                                        // Export writes the server copy over Outlook, Import
                                        // writes the Outlook copy over the server; any other
                                        // result leaves both items and the map's hashes as they
                                        // were, so the same conflict comes up on the next sync.
                                        if (conflict.Result == ConflictResult.Export)
                                        {
                                            UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, gmap);
                                        }
                                        else if (conflict.Result == ConflictResult.Import)
                                        {
                                            UpdateSMCalendarWithOL(cm.Guid, ci_outlook, ci_outlookhash, gmap);
                                        }
                                    }
                                    // Handled here, so the second pass must not take it for a
                                    // server deletion.
                                    oItems_ht.Remove(gmap.OutlookGuid);
                                    continue;
                                }
                                else
                                {
                                    // Only the server changed: the Outlook copy is replaced by a
                                    // new one built from the server data.
                                    GetCalendarResult gcr = GetCalendarFromSM(cm.Guid);
                                    UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, gmap);
                                }
                            }
                            else
                            {
                                // Outlook deleted it while the server changed it. The old map is
                                // deleted whatever the answer; Import deletes the server item,
                                // Export recreates it in Outlook under a new map, and any other
                                // result leaves the server item unmapped, so the next sync treats
                                // it as new.
                                GetCalendarResult gcr = GetCalendarFromSM(cm.Guid);
                                using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                                {
                                    Conflict conflict = new Conflict(UnExCalendar(gcr.ExCalendar), new CalendarItem[0]);
                                    conflict.SetMessage("You have deleted an appointment from Outlook and modified the same appointment in ZallaLio, which change should have priority?");
                                    conflict.HideSkipAndNew();
                                    conflict.CreateControl();
                                    conflict.ShowDialog(conflictOwner);
                                    _syncInfo.GuidMapper.Delete(gmap);

                                    if (conflict.Result == ConflictResult.Import)
                                    {
                                        DeleteCalendarInSM(cm.Guid);
                                    }
                                    else if (conflict.Result == ConflictResult.Export)
                                    {
                                        // Reassigned so the common removal at the end of the loop
                                        // uses the new map.
                                        gmap = CreateNewCalendarInOutlook(gcr, _syncInfo.GuidMapper);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Server unchanged: only Outlook-side edits or a deletion in Outlook
                            // need handling.
                            oItem = oItems_ht[gmap.OutlookGuid] as AppointmentItem;
                            if (oItem != null)
                            {
                                CalendarItem ci_outlook = OutlookItemtoCalendarItem(oItem);
                                string ci_outlookhash = HashCalendarItem(ci_outlook);
                                if (ci_outlookhash != gmap.OutlookHash)
                                {
                                    // Outlook changed alone, so its copy replaces the server item
                                    // under the same server guid.
                                    UpdateSMCalendarWithOL(cm.Guid, ci_outlook, ci_outlookhash, gmap);
                                }
                            }
                            else
                            {
                                // Deleted in Outlook with no server change, so the deletion is
                                // pushed to the server and the pairing dropped.
                                DeleteCalendarInSM(cm.Guid);
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                        }
                    }
                    else
                    {
                        // No map exists for this server guid: look for an existing Outlook item it
                        // may correspond to before creating a duplicate.
                        GetCalendarResult gcr = GetCalendarFromSM(cm.Guid);
                        CalendarItem[] possibles = PossibleMaps(oItems_ht, UnExCalendar(gcr.ExCalendar), _syncInfo.GuidMapper);

                        bool create = true;
                        bool import = true;
                        CalendarItem selected = null;

                        // PossibleMaps also returns a single partial match, so equality is checked
                        // again; only an exact single match links silently as an Import.
                        if (possibles.Length == 1 && CalendarItemsEqual(UnExCalendar(gcr.ExCalendar), possibles[0]))
                        {
                            selected = possibles[0];
                            import = true;
                            create = false;
                        }
                        else if (possibles.Length > 0)
                        {
                            using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                            {
                                Conflict conflict = new Conflict(UnExCalendar(gcr.ExCalendar), possibles);
                                conflict.SetMessage("A new appointment in ZallaLio is similar to one or more appointment in Outlook. Please choose which to use.");
                                conflict.CreateControl();
                                conflict.ShowDialog(conflictOwner);
                                // Skip, or a dismissed dialog, leaves the appointment unmapped; it
                                // will come up again on the next sync.
                                if (conflict.Result == ConflictResult.Skip) { continue; }
                                // New creates a fresh Outlook copy; Import links the chosen
                                // Outlook item and uploads it; Export leaves both flags false and
                                // replaces the chosen Outlook item with the server copy.
                                create = conflict.Result == ConflictResult.New;
                                import = conflict.Result == ConflictResult.Import;
                                selected = conflict.SelectedCal;
                            }
                        }

                        // Also reached when there were no candidates, since create starts true.
                        if (create)
                        {
                            gmap = CreateNewCalendarInOutlook(gcr, _syncInfo.GuidMapper);
                            continue;
                        }
                        else if (!import)
                        {
                            // Export after choosing: the selected entry leaves the table first so
                            // the second pass does not upload it as a new Outlook item;
                            // UpdateOLCalendarWithSM then deletes it and creates a mapped copy
                            // from the server data.
                            oItem = oItems_ht[selected.guid] as AppointmentItem;
                            if (oItem != null)
                            {
                                oItems_ht.Remove(selected.guid);
                                UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, gmap);
                            }
                            continue;
                        }
                        else
                        {
                            // Import: the selected Outlook item is linked to this server guid, and
                            // its data replaces the server copy; UpdateSMCalendarWithOL stores
                            // both hashes in the new map before the server guid is set.
                            oItems_ht.Remove(selected.guid);
                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Calendar);
                            gmap.OutlookGuid = selected.guid;
                            UpdateSMCalendarWithOL(cm.Guid, selected, HashCalendarItem(selected), gmap);
                            gmap.ZallaLioGuid = cm.Guid;
                        }
                    }

                    // Common tail: the handled Outlook item is removed so the second pass ignores
                    // it.
                    if (oItems_ht.Contains(gmap.OutlookGuid))
                    {
                        oItems_ht.Remove(gmap.OutlookGuid);
                    }
                }
                catch (Exception ex)
                {
                    // A failed item keeps its Outlook copy out of the second pass, which would take
                    // it for a server deletion.
                    if (gmap != null && gmap.OutlookGuid != null)
                    {
                        oItems_ht.Remove(gmap.OutlookGuid);
                    }
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            // Second pass: every entry still in the table was not matched by any item in the
            // server list.
            foreach (string key in oItems_ht.Keys)
            {
                try
                {
                    Application.DoEvents();

                    if (conflictOwner.Canceled)
                    {
                        break;
                    }

                    index++;
                    displayItem.SubItems[1].Text = "Working(" + index + ")";

                    GuidMap gmap;
                    // Mapped but absent from the server list, so the server item was deleted since
                    // the last sync.
                    if (_syncInfo.GuidMapper.ContainsOutlookGuid(key, GuidMapType.Calendar, out gmap))
                    {
                        oItem = oItems_ht[gmap.OutlookGuid] as AppointmentItem;
                        if (oItem != null)
                        {
                            CalendarItem ci_outlook = OutlookItemtoCalendarItem(oItem);
                            string ci_outlookhash = HashCalendarItem(ci_outlook);
                            // Outlook copy unchanged since the last sync, so the server deletion
                            // is applied locally.
                            if (ci_outlookhash == gmap.OutlookHash)
                            {
                                DeleteOutlookItem(oItem);
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                            else
                            {
                                using (EnableThemingInScope enableTheming = new EnableThemingInScope(true))
                                {
                                    // Changed in Outlook but deleted on the server. Export uploads
                                    // the Outlook copy and keeps the map; Import deletes the
                                    // Outlook item; any other result changes nothing.
                                    Conflict conflict = new Conflict(ci_outlook, new CalendarItem[0]);
                                    conflict.SetMessage("You have deleted an appointment from ZallaLio and modified the same appointment in Outlook, which change should have priority?");
                                    conflict.HideSkipAndNew();
                                    conflict.CreateControl();
                                    conflict.SwapRadioButtonCaptions();
                                    conflict.ShowDialog(conflictOwner);

                                    if (conflict.Result == ConflictResult.Export)
                                    {
                                        AddCalendarToSM(ci_outlook, gmap);
                                        gmap.OutlookHash = ci_outlookhash;
                                        // The upload carries the Outlook EntryID as its guid,
                                        // because OutlookItemtoCalendarItem sets guid from
                                        // EntryID, and the map records that same value as the
                                        // server guid.
                                        gmap.ZallaLioGuid = oItem.EntryID;
                                    }
                                    else if (conflict.Result == ConflictResult.Import)
                                    {
                                        DeleteOutlookItem(oItem);
                                        _syncInfo.GuidMapper.Delete(gmap);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unmapped Outlook item: uploaded as new and mapped with the Outlook
                        // EntryID on both sides, as in the conflict branch above.
                        oItem = oItems_ht[key] as AppointmentItem;
                        if (oItem != null)
                        {
                            CalendarItem ci_outlook = OutlookItemtoCalendarItem(oItem);

                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Calendar);
                            AddCalendarToSM(ci_outlook, gmap);

                            gmap.OutlookHash = HashCalendarItem(ci_outlook);
                            gmap.ZallaLioGuid = oItem.EntryID;
                            gmap.OutlookGuid = oItem.EntryID; 
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            // Third pass: each calendar map that UnAccessed returns is deleted; only the map is
            // removed, no item on either side.
            foreach (GuidMap gmap in _syncInfo.GuidMapper.UnAccessed(GuidMapType.Calendar))
            {
                try
                {
                    Application.DoEvents();

                    if (conflictOwner.Canceled)
                    {
                        break;
                    }

					index++;
					displayItem.SubItems[1].Text = "Working(" + index + ")";

                    _syncInfo.GuidMapper.Delete(gmap);
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            oItems = null;
        }

        /// <summary>
        /// Builds the change-detection hash stored in GuidMap.OutlookHash by concatenating fields
        /// in a fixed order with no separators, booleans as "True" or "False" and attendees joined
        /// by ";". guid, until and exludeddates are not part of it, so the append order must stay
        /// fixed or every stored hash stops matching.
        /// </summary>
        string HashCalendarItem(CalendarItem ci)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(ci.description);
            sb.Append(ci.endDate);
            sb.Append(ci.location);
            sb.Append(ci.reminder);
            sb.Append(ci.startDate);
            sb.Append(ci.subject);
            sb.Append(ci.daily);
            sb.Append(ci.dayofmonth);
            sb.Append(ci.daysofweek);
            sb.Append(ci.interval);
            sb.Append(ci.monthly);
            sb.Append(ci.monthyear);
            sb.Append(ci.nthday);
            sb.Append(ci.recurring);
            sb.Append(ci.occurrences);
            sb.Append(ci.setpos);
            sb.Append(ci.weekly);
            sb.Append(ci.yearly);
            sb.Append(ci.categories);
            sb.Append(string.Join(";", ci.invities));
            
            return TextConverter.HashString(sb.ToString()).ToString();
        }

        /// <summary>
        /// Reads an Outlook appointment into the neutral form. Start and end go to UTC in invariant
        /// format (month/day/year), and null body or location become empty strings. guid takes the
        /// EntryID, and attendees are split on ";".
        /// </summary>
        CalendarItem OutlookItemtoCalendarItem(AppointmentItem item)
        {
            CalendarItem ci = new CalendarItem();

            ci.description = item.Body;

            if (ci.description == null)
            {
                ci.description = string.Empty;
            }

            ci.startDate = item.Start.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            ci.endDate = item.End.ToUniversalTime().ToString(CultureInfo.InvariantCulture);

            ci.categories = item.Categories;

            ci.guid = item.EntryID;

            if (item.RequiredAttendees != null)
            {
                ci.invities = item.RequiredAttendees.Split(';');
            }
            else
            {
                ci.invities = new string[] { };
            }

            ci.location = item.Location;

            if (ci.location == null)
            {
                ci.location = string.Empty;
            }

            // An appointment without a reminder gets 0, which CalendarItemtoOutlookItem reads as
            // "leave the reminder alone".
            ci.reminder = item.ReminderSet ? item.ReminderMinutesBeforeStart : 0;

            ci.subject = item.Subject;
            

            if (item.RecurrenceState != OlRecurrenceState.olApptNotRecurring)
            {
                RecurrencePattern rp = item.GetRecurrencePattern();

                ci.interval = rp.Interval;
                // With no end date, occurrences and until keep their defaults, 0 and null.
                if (!rp.NoEndDate)
                {
                    ci.occurrences = rp.Occurrences;
                    // One day is added here and subtracted again in CalendarItemtoOutlookItem, so
                    // a pattern ending on day D is stored as D+1 and restored as D.
                    ci.until = rp.PatternEndDate.AddDays(1).ToString(CultureInfo.InvariantCulture);
                }

                ci.recurring = true;

                if (rp.RecurrenceType == OlRecurrenceType.olRecursDaily)
                {
                    ci.daily = true;
                }

                if (rp.RecurrenceType == OlRecurrenceType.olRecursWeekly)
                {
                    ci.daysofweek = (int)rp.DayOfWeekMask;
                    ci.weekly = true;
                }

                if (rp.RecurrenceType == OlRecurrenceType.olRecursMonthly)
                {
                    ci.dayofmonth = rp.DayOfMonth;
                    ci.monthly = true;
                }

                if (rp.RecurrenceType == OlRecurrenceType.olRecursMonthNth)
                {
                    ci.nthday = rp.Instance;
                    // Outlook's Instance 5 is stored as -1 and mapped back to 5 on the way in.
                    if (ci.nthday == 5) ci.nthday = -1;
                    ci.daysofweek = (int)rp.DayOfWeekMask;
                    ci.monthly = true;
                }

                if (rp.RecurrenceType == OlRecurrenceType.olRecursYearly)
                {
                    // Overrides the interval read above, so yearly patterns always carry interval
                    // 1.
                    ci.interval = 1;
                    ci.monthyear = rp.MonthOfYear;
                    ci.dayofmonth = rp.DayOfMonth;
                    ci.yearly = true;
                }

                if (rp.RecurrenceType == OlRecurrenceType.olRecursYearNth)
                {
                    ci.interval = 1;
                    // setpos is set only for the nth-weekday yearly form and is never read back by
                    // CalendarItemtoOutlookItem.
                    ci.setpos = 1;
                    ci.nthday = rp.Instance;
                    if (ci.nthday == 5) ci.nthday = -1;
                    ci.daysofweek = (int)rp.DayOfWeekMask;
                    ci.monthyear = rp.MonthOfYear;
                    ci.yearly = true;
                }
            }
            // Always a single entry, DateTime.MinValue in invariant form; exceptions in the
            // Outlook pattern are not copied.
            ci.exludeddates = new string[] { DateTime.MinValue.ToString(CultureInfo.InvariantCulture) };

            return ci;
        }

        /// <summary>
        /// Writes the neutral form onto an Outlook appointment without saving it. Each date is
        /// parsed with the invariant culture, then the current culture, and falls back to
        /// DateTime.Now if both fail; ToLocalTime undoes the UTC conversion done when reading.
        /// </summary>
        void CalendarItemtoOutlookItem(CalendarItem ci, ref AppointmentItem item)
        {
            item.Body = ci.description;

            try
            {
                item.Start = DateTime.Parse(ci.startDate, CultureInfo.InvariantCulture).ToLocalTime();
            }
            catch
            {
                try
                {
                    item.Start = DateTime.Parse(ci.startDate).ToLocalTime();
                }
                catch
                {
                    item.Start = DateTime.Now;
                }
            }

            try
            {
                item.End = DateTime.Parse(ci.endDate, CultureInfo.InvariantCulture).ToLocalTime();
            }
            catch
            {
                try
                {
                    item.End = DateTime.Parse(ci.endDate).ToLocalTime();
                }
                catch
                {
                    item.End = DateTime.Now;
                }
            }

            // Attendees are joined with ";" and any "MAILTO:" prefix removed.
            item.RequiredAttendees = string.Join(";", ci.invities).Replace("MAILTO:", "");
            item.Location = ci.location;

            item.Categories = ci.categories;

            // A reminder of 0 or less leaves the item's existing reminder settings unchanged.
            if (ci.reminder > 0)
            {
                item.ReminderMinutesBeforeStart = ci.reminder;
                item.ReminderSet = true;
            }

			if (ci.recurring)
			{
				RecurrencePattern rp = item.GetRecurrencePattern();
				// A daily pattern with a day mask becomes weekly; for example daily with mask 62
				// (Monday to Friday in OlDaysOfWeek) becomes a weekly pattern on those days.
				if (ci.weekly || (ci.daily && ci.daysofweek > 0))
				{
					rp.RecurrenceType = OlRecurrenceType.olRecursWeekly;
					rp.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
				}
				else if (ci.daily)
				{
					rp.RecurrenceType = OlRecurrenceType.olRecursDaily;
				}
				else if (ci.monthly)
				{
					// A non-zero nthday selects the nth-weekday form, with -1 written back as
					// Outlook's Instance 5.
					if (ci.nthday != 0)
					{
						rp.RecurrenceType = OlRecurrenceType.olRecursMonthNth;
						rp.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
						if (ci.nthday == -1)
						{
							rp.Instance = 5;
						}
						else
						{
							rp.Instance = ci.nthday;
						}
					}
					else
					{
						rp.RecurrenceType = OlRecurrenceType.olRecursMonthly;
						// dayofmonth 0 leaves Outlook's default day in place.
						if (ci.dayofmonth > 0)
						{
							rp.DayOfMonth = ci.dayofmonth;
						}
					}
				}
				else if (ci.yearly)
				{
					// The nth-weekday yearly form needs both nthday and monthyear; otherwise a
					// plain yearly pattern is set with no month or day assigned.
					if (ci.nthday != 0 && ci.monthyear != 0)
					{
						rp.RecurrenceType = OlRecurrenceType.olRecursYearNth;
						rp.MonthOfYear = ci.monthyear;
						rp.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
						rp.Instance = ci.nthday;
						if (ci.nthday == -1)
						{
							rp.Instance = 5;
						}
						else
						{
							rp.Instance = ci.nthday;
						}
					}
					else
					{
						rp.RecurrenceType = OlRecurrenceType.olRecursYearly;
					}
				}
				// Occurrences of 0 is not written, leaving the pattern's existing end setting.
				if (ci.occurrences > 0)
				{
					rp.Occurrences = ci.occurrences;
				}
				rp.Interval = ci.interval;
				if (ci.until != null && ci.until.Length > 0)
				{
                    DateTime dt;
                    try
                    {
                        dt = DateTime.Parse(ci.until, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        try
                        {
                            dt = DateTime.Parse(ci.until);
                        }
                        catch
                        {
                            dt = DateTime.MinValue;
                        }
                    }

                    // MinValue marks an until that neither parse could read, so the pattern end
                    // date is left unset.
                    if (dt != DateTime.MinValue)
                    {
                        rp.PatternEndDate = dt.AddDays(-1);
                    }
				}
			}

            item.Subject = ci.subject;
        }

        /// <summary>
        /// Replaces the server item by deleting it and adding the Outlook data under the same
        /// server guid. If the delete succeeds but the add fails, the exception leaves the server
        /// item gone and the map's hashes unchanged.
        /// </summary>
        void UpdateSMCalendarWithOL(string smguid, CalendarItem ci, string outlookhash, GuidMap gmap)
        {
            GenericResult res = svcOA.DeleteCalendar(_syncInfo.Username, _syncInfo.Password, smguid);
            if (!res.Result)
            {
                throw new Exception("ZallaLioService.DeleteCalendar() failed: " + res.Message);
            }

            ci.guid = smguid;
            AddCalendarResult acr = svcOA.AddCalendar(_syncInfo.Username, _syncInfo.Password, ExCalendar(ci));
            if (!acr.Result)
            {
                throw new Exception("ZallaLioService.AddCalendar() failed: " + acr.Message);
            }

            gmap.ZallaLioHash = acr.Hash;
            gmap.OutlookHash = outlookhash;
        }

        /// <summary>
        /// Sets only the server hash on the map; callers fill in the guids and the Outlook hash.
        /// </summary>
        void AddCalendarToSM(CalendarItem ci, GuidMap gmap)
        {
            AddCalendarResult acr = svcOA.AddCalendar(_syncInfo.Username, _syncInfo.Password, ExCalendar(ci));
            if (!acr.Result)
            {
                throw new Exception("ZallaLioService.AddCalendar() has failed: " + acr.Message);
            }

            gmap.ZallaLioHash = acr.Hash;            
        }

        /// <summary>
        /// Replaces rather than edits: the old map is deleted, the Outlook item removed, and a new
        /// item and map built from the server data. The new map is not returned, so callers keep
        /// their reference to the deleted one.
        /// </summary>
        void UpdateOLCalendarWithSM(GetCalendarResult gcr, AppointmentItem oItem, GuidMapperClass guidMapper, GuidMap gmap)
        {
            guidMapper.Delete(gmap);

            DeleteOutlookItem(oItem);

            CreateNewCalendarInOutlook(gcr, guidMapper);
        }

        /// <summary>
        /// Recurring items are fetched again by EntryID from the calendar folder's store before
        /// Delete; non-recurring items are deleted directly.
        /// </summary>
        void DeleteOutlookItem(AppointmentItem oItem)
        {
            if (!oItem.IsRecurring)
            {
                oItem.Delete();
            }
            else
            {
                oItem = oNs.GetItemFromID(oItem.EntryID, oCalendars.StoreID) as AppointmentItem;
                oItem.Delete();
            }
        }

        void DeleteCalendarInSM(string guid)
        {
            GenericResult res = svcOA.DeleteCalendar(_syncInfo.Username, _syncInfo.Password, guid);
            if (!res.Result)
            {
                throw new Exception("ZallaLioService.DeleteCalendar() failed: " + res.Message);
            }
        }

        /// <summary>
        /// Puts both items through an unsaved Outlook item and back, so each is in the form
        /// OutlookItemtoCalendarItem produces, such as the same UTC date format, before comparing
        /// fields. Attendees, reminder, guid and excluded dates are not compared, so items
        /// differing only there are equal.
        /// </summary>
        bool CalendarItemsEqual(CalendarItem item1, CalendarItem item2)
        {
            AppointmentItem o1 = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(item1, ref o1);
            CalendarItem ci1 = OutlookItemtoCalendarItem(o1);

            AppointmentItem o2 = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(item2, ref o2);
            CalendarItem ci2 = OutlookItemtoCalendarItem(o2);

            if (ci1.daily != ci2.daily) return false;
            if (ci1.dayofmonth != ci2.dayofmonth) return false;
            if (ci1.daysofweek != ci2.daysofweek) return false;
            if (ci1.description != ci2.description) return false;
            if (ci1.endDate != ci2.endDate) return false;
            if (ci1.interval != ci2.interval) return false;
            if (ci1.location != ci2.location) return false;
            if (ci1.monthly != ci2.monthly) return false;
            if (ci1.monthyear != ci2.monthyear) return false;
            if (ci1.nthday != ci2.nthday) return false;
            if (ci1.occurrences != ci2.occurrences) return false;
            if (ci1.recurring != ci2.recurring) return false;
            if (ci1.setpos != ci2.setpos) return false;
            if (ci1.startDate != ci2.startDate) return false;
            if (ci1.subject != ci2.subject) return false;
            if (ci1.until != ci2.until) return false;
            if (ci1.weekly != ci2.weekly) return false;
            if (ci1.yearly != ci2.yearly) return false;
            if (ci1.categories != ci2.categories) return false;

            return true;
        }

        /// <summary>
        /// Throws on a failed result; inside the sync loops the exception is caught per item and
        /// logged.
        /// </summary>
        GetCalendarResult GetCalendarFromSM(string guid)
        {
            GetCalendarResult gcr = svcOA.GetCalendar(_syncInfo.Username, _syncInfo.Password, guid);
            if (!gcr.Result)
            {
                throw new Exception("ZallaLioService.GetCalendar() failed: " + gcr.Message);
            }

            return gcr;
        }

        CalendarListRequest GetCalendarListFromSM()
        {
            CalendarListRequest gcl = svcOA.RequestCalendarList(_syncInfo.Username, _syncInfo.Password);
            if (!gcl.Result)
            {
                throw new Exception("ZallaLioService.RequestCalendarList() failed: " + gcl.Message);
            }

            return gcl;
        }

        /// <summary>
        /// Creates and saves the item, then moves it into the target folder; a failed Move is
        /// ignored and the item stays where Save put it. EntryID is read after the move from the
        /// object Move returns, so the map points at the moved copy.
        /// </summary>
        GuidMap CreateNewCalendarInOutlook(GetCalendarResult gcr, GuidMapperClass guidMapper)
        {
            AppointmentItem o1 = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(UnExCalendar(gcr.ExCalendar), ref o1);
            o1.Save();

            try
            {
                o1 = (AppointmentItem)o1.Move(oCalendars);
            }
            catch (Exception) {}

            CalendarItem ci = OutlookItemtoCalendarItem(o1);

            GuidMap gmap = guidMapper.CreateMap(GuidMapType.Calendar);
            gmap.OutlookHash = HashCalendarItem(ci);
            gmap.ZallaLioHash = gcr.Hash;
            gmap.ZallaLioGuid = UnExCalendar(gcr.ExCalendar).guid;
            gmap.OutlookGuid = o1.EntryID;

            return gmap;
        }

        /// <summary>
        /// Flattens an item into parallel key and value arrays for the service. Attendees and
        /// excluded dates add one pair per value under a repeated key, so ["a","b"] gives two
        /// "invities" pairs. Each value is trimmed and base64 encoded, with null sent as an empty
        /// string.
        /// </summary>
        ExCalendarItem ExCalendar(CalendarItem item)
        {
            ArrayList key = new ArrayList();
            ArrayList val = new ArrayList();

            key.Add("subject");
            val.Add(item.subject);

            key.Add("location");
            val.Add(item.location);

            key.Add("description");
            val.Add(item.description);

            key.Add("startDate");
            val.Add(item.startDate);

            key.Add("endDate");
            val.Add(item.endDate);

            foreach (string invite in item.invities)
            {
                key.Add("invities");
                val.Add(invite);
            }

            foreach (string excludeddate in item.exludeddates)
            {
                key.Add("exludeddates");
                val.Add(excludeddate);
            }

            key.Add("reminder");
            val.Add(item.reminder.ToString());

            key.Add("guid");
            val.Add(item.guid);

            key.Add("recurring");
            val.Add(item.recurring.ToString());

            key.Add("daily");
            val.Add(item.daily.ToString());

            key.Add("weekly");
            val.Add(item.weekly.ToString());

            key.Add("monthly");
            val.Add(item.monthly.ToString());

            key.Add("yearly");
            val.Add(item.yearly.ToString());

            key.Add("monthyear");
            val.Add(item.monthyear.ToString());

            key.Add("interval");
            val.Add(item.interval.ToString());

            key.Add("occurrences");
            val.Add(item.occurrences.ToString());

            key.Add("dayofmonth");
            val.Add(item.dayofmonth.ToString());

            key.Add("daysofweek");
            val.Add(item.daysofweek.ToString());

            key.Add("nthday");
            val.Add(item.nthday.ToString());

            key.Add("setpos");
            val.Add(item.setpos.ToString());

            key.Add("until");
            val.Add(item.until);

            key.Add("categories");
            val.Add(item.categories);
            
            for (int i = 0; i < val.Count; i++)
            {
                string v = (string)val[i];
                if (v == null)
                    v = string.Empty;
                val[i] = TextConverter.base64Encode(v.Trim());
            }

            return new ExCalendarItem
            {
                key = key.ToArray(typeof(string)) as string[],
                val = val.ToArray(typeof(string)) as string[]
            };
        }

        /// <summary>
        /// Reads pairs up to the shorter of the two arrays; unknown keys are ignored. An empty
        /// decoded value is skipped, so an empty subject stays null rather than "". Malformed
        /// numbers or booleans make int.Parse or bool.Parse throw out to the caller.
        /// </summary>
        CalendarItem UnExCalendar(ExCalendarItem item)
        {
            CalendarItem itemDecoded = new CalendarItem();
            ArrayList exdate = new ArrayList();
            ArrayList invites = new ArrayList();

            for (int x = 0; x < item.key.Length; x++)
            {
                if (item.val.Length <= x) break;

                string key = item.key[x];
                string val = TextConverter.base64Decode(item.val[x]);

                if (val == string.Empty) continue;

                switch (key)
                {
                    case "subject":
                        itemDecoded.subject = val;
                        break;

                    case "location":
                        itemDecoded.location = val;
                        break;

                    case "description":
                        itemDecoded.description = val;
                        break;

                    case "startDate":
                        itemDecoded.startDate = val;
                        break;

                    case "endDate":
                        itemDecoded.endDate = val;
                        break;

                    case "invities":
                        invites.Add(val);
                        break;

                    case "exludeddates":
                        exdate.Add(val);
                        break;

                    case "reminder":
                        itemDecoded.reminder = int.Parse(val);
                        break;

                    case "guid":
                        itemDecoded.guid = val;
                        break;

                    case "recurring":
                        itemDecoded.recurring = bool.Parse(val);
                        break;

                    case "daily":
                        itemDecoded.daily = bool.Parse(val);
                        break;

                    case "weekly":
                        itemDecoded.weekly = bool.Parse(val);
                        break;

                    case "monthly":
                        itemDecoded.monthly = bool.Parse(val);
                        break;

                    case "yearly":
                        itemDecoded.yearly = bool.Parse(val);
                        break;

                    case "until":
                        itemDecoded.until = val;
                        break;

                    case "monthyear":
                        itemDecoded.monthyear = int.Parse(val);
                        break;

                    case "interval":
                        itemDecoded.interval = int.Parse(val);
                        break;

                    case "occurrences":
                        itemDecoded.occurrences = int.Parse(val);
                        break;

                    case "dayofmonth":
                        itemDecoded.dayofmonth = int.Parse(val);
                        break;

                    case "daysofweek":
                        itemDecoded.daysofweek = int.Parse(val);
                        break;

                    case "nthday":
                        itemDecoded.nthday = int.Parse(val);
                        break;

                    case "setpos":
                        itemDecoded.setpos = int.Parse(val);
                        break;

                    case "categories":
                        itemDecoded.categories = val;
                        break;
                }
            }

            itemDecoded.invities = invites.ToArray(typeof(string)) as string[];
            itemDecoded.exludeddates = exdate.ToArray(typeof(string)) as string[];

            return itemDecoded;
        }
        #endregion

        #region "Public Methods"
        /// <summary>
        /// Public entry point from ISyncronizable; the given row's second column shows progress
        /// while the sync runs.
        /// </summary>
        public void Syncronize(ListViewItem listViewItem)
        {
            SyncCalendar(listViewItem);
        }
        #endregion
    }
}
