/*
 * Keeps the appointments in an Outlook calendar folder and a remote calendar service in step, in
 * three passes run by Merge. It first copies every Outlook appointment into a hashtable keyed by
 * EntryID. It then walks the server's calendar list and uses the hashes stored in GuidMapper for
 * both sides to decide whether to copy, delete or ask the user through the Conflict dialog, taking
 * each handled Outlook item out of the hashtable. The Outlook items still left are then treated as
 * deleted on the server if mapped, or as new if not, and finally the maps GuidMapper reports as
 * unaccessed are deleted. Items cross the wire as parallel key/value arrays built by ExCalendar
 * and read by UnExCalendar, and updates on either side are done by deleting and recreating.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using WelveVex.ZallaLioService;
using System.Collections;
using System.Text;
using System.Globalization;

namespace WelveVex
{
    public class CalendarsEx : ISyncronizable
    {
        Microsoft.Office.Interop.Outlook.Application oApp = null;
        Microsoft.Office.Interop.Outlook.NameSpace oNs = null;
        /// <summary>
        /// The folder being synchronized. Merge looks it up again from the sync info before using
        /// it, and DeleteOutlookItem reads its StoreID.
        /// </summary>
        Microsoft.Office.Interop.Outlook.MAPIFolder oCalendars = null;
        SyncInfo _syncInfo;
        /// <summary>
        /// Owns every Conflict dialog, and its Canceled flag is polled between items in all three
        /// passes of Merge.
        /// </summary>
        Status conflictOwner;
        /// <summary>
        /// Gives access to the web service. Each call passes the username, password and folder
        /// owner name taken from _syncInfo.
        /// </summary>
        ServiceWrapper _serviceWrapper;

        /// <summary>
        /// Leaves every field null. Merge dereferences _syncInfo, oNs and conflictOwner, so
        /// Syncronize needs an instance built with the other constructor.
        /// </summary>
        public CalendarsEx() { }

        /// <summary>
        /// Default Calendars Folder
        /// </summary>
        /// <param name="App">Outlook.Application</param>
        /// <param name="NS">Outlook.NameSpace</param>
        public CalendarsEx(Microsoft.Office.Interop.Outlook.Application App, Microsoft.Office.Interop.Outlook.NameSpace NS, SyncInfo syncInfo, Microsoft.Office.Interop.Outlook.MAPIFolder Folder, WelveVex.Status conflictForm, ServiceWrapper serviceWrapper)
        {
            this.oApp = App;
            this.oNs = NS;
            // Merge replaces this value with the folder named in the sync info, or with the
            // default calendar, before any item is read.
            this.oCalendars = Folder;
            _syncInfo = syncInfo;
            this.conflictOwner = conflictForm;
            this._serviceWrapper = serviceWrapper;
        }

        /// <summary>
        /// Each remote call throws on a false Result. Inside the loops, that exception is logged
        /// and only the current item is abandoned, so the remaining items are still processed.
        /// </summary>
        private void Merge(System.Windows.Forms.ListViewItem displayItem)
        {
            // When the sync info names a folder, it is opened by entry and store ID. Otherwise the
            // profile's default calendar is used.
            if (_syncInfo.CalendarFolderInfo != null)
            {
                oCalendars = oNs.GetFolderFromID(_syncInfo.CalendarFolderInfo.EntryID, _syncInfo.CalendarFolderInfo.StoreID);
            }
            else
            {
                oCalendars = oNs.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
            }

            Microsoft.Office.Interop.Outlook.Items oItems = oCalendars.Items;
            AppointmentItem oItem;

            // Snapshot of the Outlook side, keyed by EntryID. The first pass removes the items it
            // matches, so the second pass sees only Outlook items that no server item claimed.
            Hashtable outlookMap = new Hashtable();

            // GetFirst/GetNext is used to walk the collection. Non-appointment entries, such as
            // meeting requests, are left out of the snapshot.
            object item = oItems.GetFirst();

            while (item != null)
            {
                try
                {
                    if (item is AppointmentItem)
                        outlookMap[(item as AppointmentItem).EntryID] = item;
                    item = oItems.GetNext();
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                    // Advancing in the catch as well means one unreadable item cannot stop the
                    // walk or make it loop on the same item.
                    item = oItems.GetNext();
                }
            }

            // Sits outside any try block, so a failed list request ends the whole Merge before any
            // change is made.
            CalendarListRequest calendarList = GetCalendarListFromSM();

            int count = 0;

            foreach (CalendarMetaInfo calendarMetaInfo in calendarList.List)
            {
                // Declared outside the try so the catch can still take this item's Outlook copy
                // out of the snapshot.
                GuidMap map = null;
                try
                {
                    // DoEvents lets the dialog process its Cancel button. After a cancel, this
                    // loop breaks, and the two later loops break on their first item, so no
                    // further deletions happen.
                    System.Windows.Forms.Application.DoEvents();
                    if (conflictOwner.Canceled)
                        break;
                    count++;
                    // The count keeps running across all three passes, so the label shows the
                    // total number of items touched.
                    displayItem.SubItems[1].Text = "Working(" + count + ")";

                    if (_syncInfo.GuidMapper.ContainsZallaLioGuid(calendarMetaInfo.Guid, GuidMapType.Calendar, out map))
                    {
                        // The server hash differs from the one saved at the last sync, so the
                        // server copy has changed since then.
                        if (map.ZallaLioHash != calendarMetaInfo.Hash)
                        {
                            oItem = outlookMap[map.OutlookGuid] as AppointmentItem;
                            if (oItem != null)
                            {
                                CalendarItem ol = OutlookItemtoCalendarItem(oItem);
                                string olHash = HashCalendarItem(ol);
                                // Both sides changed. Export overwrites Outlook with the server
                                // version and Import uploads the Outlook version. Any other result
                                // leaves the map and its hashes as they were, so the conflict
                                // comes up again next run.
                                if (olHash != map.OutlookHash)
                                {
                                    GetCalendarResult gcr = GetCalendarFromSM(calendarMetaInfo.Guid);

                                    using (new EnableThemingInScope(true))
                                    {
                                        CalendarItem sm = UnExCalendar(gcr.ExCalendar);

                                        Conflict conflict = new Conflict(sm, new CalendarItem[] { ol });
                                        conflict.SetMessage("You have made changes to an appointment in both ZallaLio and Outlook, which do you want to keep?");
                                        conflict.HideSkipAndNew();
                                        conflict.CreateControl();
                                        conflict.ShowDialog(conflictOwner);
                                        if (conflict.Result == ConflictResult.Export)
                                        {
                                            UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, map);
                                        }
                                        else if (conflict.Result == ConflictResult.Import)
                                            UpdateSMCalendarWithOL(calendarMetaInfo.Guid, ol, olHash, map);
                                    }
                                }
                                else
                                {
                                    // Only the server changed, so the Outlook appointment is
                                    // deleted and recreated from the server data.
                                    GetCalendarResult gcr = GetCalendarFromSM(calendarMetaInfo.Guid);
                                    UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, map);
                                }
                            }
                            else 
                            {
                                // The mapped Outlook item is gone but the server copy changed. The
                                // old map is dropped whatever the user picks. Import deletes on
                                // the server, Export recreates in Outlook with a new map, and any
                                // other choice leaves the server item unmapped for the next run.
                                GetCalendarResult gcr = GetCalendarFromSM(calendarMetaInfo.Guid);

                                using (new EnableThemingInScope(true))
                                {
                                    Conflict conflict = new Conflict(UnExCalendar(gcr.ExCalendar), new CalendarItem[0]);
                                    conflict.SetMessage("You have deleted an appointment from Outlook and modified the same appointment in ZallaLio, which change should have priority?");
                                    conflict.HideSkipAndNew();
                                    conflict.CreateControl();
                                    conflict.ShowDialog(conflictOwner);

                                    _syncInfo.GuidMapper.Delete(map);
                                    
                                    if (conflict.Result == ConflictResult.Import)
                                        DeleteCalendarInSM(calendarMetaInfo.Guid);
                                    else if (conflict.Result == ConflictResult.Export)
                                        map = CreateNewCalendarInOutlook(gcr, _syncInfo.GuidMapper, UnExCalendar(gcr.ExCalendar).reminder>0);
                                }
                            }
                        }
                        else
                        {
                            // Server unchanged. A changed Outlook copy is uploaded, and a missing
                            // Outlook copy is taken as a local deletion and removed on the server.
                            oItem = outlookMap[map.OutlookGuid] as AppointmentItem;
                            if (oItem != null)
                            {
                                CalendarItem ol = OutlookItemtoCalendarItem(oItem);
                                string olHash = HashCalendarItem(ol);

                                if (olHash != map.OutlookHash)
                                    UpdateSMCalendarWithOL(calendarMetaInfo.Guid, ol, olHash, map);
                            }
                            else
                            {
                                DeleteCalendarInSM(calendarMetaInfo.Guid);
                                _syncInfo.GuidMapper.Delete(map);
                            }
                        }

                    }
                    else
                    {
                        // No map for this server guid yet. Unmapped Outlook items that look
                        // similar are offered as candidates for linking.
                        GetCalendarResult gcr = GetCalendarFromSM(calendarMetaInfo.Guid);
                        CalendarItem[] possibleMaps = PossibleMaps(outlookMap, UnExCalendar(gcr.ExCalendar), _syncInfo.GuidMapper);
                        bool isNew = true;
                        bool isImport = true;
                        CalendarItem selectedItem = null;
                        // A single candidate that compares equal is linked silently through the
                        // import path, which uploads the Outlook version under the server guid.
                        if (possibleMaps.Length == 1 && CalendarItemsEqual(UnExCalendar(gcr.ExCalendar), possibleMaps[0]))
                        {
                            selectedItem = possibleMaps[0];
                            isImport = true;
                            isNew = false;
                        }
                        else if (possibleMaps.Length > 0)
                        {
                            using (new EnableThemingInScope(true))
                            {
                                Conflict conflict = new Conflict(UnExCalendar(gcr.ExCalendar), possibleMaps);
                                conflict.SetMessage("A new appointment in ZallaLio is similar to one or more appointment in Outlook. Please choose which to use.");
                                conflict.CreateControl();
                                conflict.ShowDialog(conflictOwner);

                                // Skip leaves this server item unmapped and its Outlook
                                // candidates in outlookMap. Pass 2 will then upload those
                                // candidates as new items.
                                if (conflict.Result == ConflictResult.Skip)
                                    continue;

                                isNew = conflict.Result == ConflictResult.New;
                                isImport = conflict.Result == ConflictResult.Import;
                                selectedItem = conflict.SelectedCal;
                            }

                        }
                        
                        // When New is chosen, or there were no candidates, the server item is
                        // copied into Outlook. Candidates the user passed over stay in the
                        // snapshot, and the second pass uploads them as new.
                        if (isNew)
                        {
                            map = CreateNewCalendarInOutlook(gcr, _syncInfo.GuidMapper, UnExCalendar(gcr.ExCalendar).reminder>0);
                            continue;
                        }
                        else if (!isImport)
                        {
                            // Export onto the chosen Outlook item. It is taken out of the snapshot
                            // first so the second pass does not upload it again. If the item has
                            // already left the snapshot, nothing is done.
                            oItem = outlookMap[selectedItem.guid] as AppointmentItem;
                            if (oItem == null)
                                continue;
                            outlookMap.Remove(selectedItem.guid);

                            UpdateOLCalendarWithSM(gcr, oItem, _syncInfo.GuidMapper, map);
                            continue;
                        }
                        else
                        {
                            // Import: a fresh map links the chosen Outlook item, its contents
                            // replace the server item under the server guid, and the server guid
                            // is recorded last.
                            outlookMap.Remove(selectedItem.guid);
                           
                            map = _syncInfo.GuidMapper.CreateMap(GuidMapType.Calendar);
                            map.OutlookGuid = selectedItem.guid;
                            UpdateSMCalendarWithOL(calendarMetaInfo.Guid, selectedItem, HashCalendarItem(selectedItem), map);

                            map.ZallaLioGuid = calendarMetaInfo.Guid;
                        }
                    }

                    // Any Outlook item now tied to a server item must not reach the second pass.
                    // There it would be taken as deleted on the server, or uploaded as new.
                    if (outlookMap.Contains(map.OutlookGuid))
                        outlookMap.Remove(map.OutlookGuid);
                }
                catch (Exception ex)
                {
                    // A failed item keeps its Outlook copy out of the second pass, which would take
                    // it for a server deletion.
                    if (map != null && map.OutlookGuid != null)
                        outlookMap.Remove(map.OutlookGuid);
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            // Second pass, over Outlook items not matched by any server item. The snapshot is only
            // read here, so iterating its keys is not disturbed.
            foreach (string concactGUID in outlookMap.Keys)
            {
                try
                {

                    System.Windows.Forms.Application.DoEvents();
                    if (conflictOwner.Canceled)
                        break;
                    count++;
                    displayItem.SubItems[1].Text = "Working(" + count + ")";
                    GuidMap map;
                    //Check if this concact is mapped
                    if (_syncInfo.GuidMapper.ContainsOutlookGuid(concactGUID, GuidMapType.Calendar, out map))
                    {
                        oItem = outlookMap[map.OutlookGuid] as AppointmentItem;
                        if (oItem != null)
                        {
                            CalendarItem ol = OutlookItemtoCalendarItem(oItem);
                            string olHash = HashCalendarItem(ol);

                            //check if this concact is not modified
                            if (olHash == map.OutlookHash)
                            {
                                DeleteOutlookItem(oItem);
                                _syncInfo.GuidMapper.Delete(map);
                            }
                            else
                            {
                                using (new EnableThemingInScope(true))
                                {
                                    Conflict conflict = new Conflict(ol, new CalendarItem[0]);
                                    conflict.SetMessage("You have deleted an appointment from ZallaLio and modified the same appointment in Outlook, which change should have priority?");
                                    conflict.HideSkipAndNew();
                                    conflict.CreateControl();
                                    // Swapping the captions makes the choices fit this direction.
                                    // Export restores the item on the server and Import accepts
                                    // the deletion. Any other result changes nothing.
                                    conflict.SwapRadioButtonCaptions();
                                    conflict.ShowDialog(conflictOwner);

                                    if (conflict.Result == ConflictResult.Export)
                                    {
                                        AddCalendarToSM(ol, map);
                                        map.OutlookHash = olHash;
                                        map.ZallaLioGuid = oItem.EntryID;
                                    }
                                    else if (conflict.Result == ConflictResult.Import)
                                    {
                                        DeleteOutlookItem(oItem);
                                        _syncInfo.GuidMapper.Delete(map);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unmapped Outlook appointment, so it is uploaded as new. The item is sent
                        // with its EntryID as the guid (OutlookItemtoCalendarItem sets ci.guid),
                        // and the map stores that same value as both guids.
                        oItem = outlookMap[concactGUID] as AppointmentItem;
                        if (oItem != null)
                        {
                            CalendarItem ol = OutlookItemtoCalendarItem(oItem);
                            map = _syncInfo.GuidMapper.CreateMap(GuidMapType.Calendar);
                            AddCalendarToSM(ol, map);
                            map.OutlookHash = HashCalendarItem(ol);
                            map.ZallaLioGuid = oItem.EntryID;
                            map.OutlookGuid = oItem.EntryID;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception);
                    Log.Flush();
                }
            }

            // Third pass: maps not touched during this run are deleted from GuidMapper.
            foreach (GuidMap map in _syncInfo.GuidMapper.UnAccessed(GuidMapType.Calendar))
            {
                try
                {
                    System.Windows.Forms.Application.DoEvents();
                    if (conflictOwner.Canceled)
                        break;
                    count++;
                    displayItem.SubItems[1].Text = "Working(" + count + ")";
                    _syncInfo.GuidMapper.Delete(map);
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
        /// Builds a change fingerprint by concatenating the fields in a fixed order and hashing
        /// with TextConverter.HashString. Booleans append as True/False and invitees are joined
        /// with ';'. The guid, until and excluded dates are not included. Changing the fields or
        /// their order changes every hash, so all mapped items would look modified on the next run.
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
            sb.Append(string.Join(";",ci.invities));

            return TextConverter.HashString(sb.ToString()).ToString();
        }

        /// <summary>
        /// Flattens an Outlook appointment into the CalendarItem form used for hashing, comparison
        /// and upload. Null body and location become empty strings.
        /// </summary>
        CalendarItem OutlookItemtoCalendarItem(AppointmentItem item)
        {
            CalendarItem ci = new CalendarItem();

            ci.description = item.Body;
            if (ci.description == null)
                ci.description = string.Empty;
            // Times are converted to UTC and written with the invariant culture, as MM/dd/yyyy
            // HH:mm:ss. CalendarItemtoOutlookItem parses them back and converts to local time.
            ci.startDate = item.Start.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
            ci.endDate = item.End.ToUniversalTime().ToString(CultureInfo.InvariantCulture);

            ci.categories = item.Categories;

            ci.guid = item.EntryID;

            // A missing attendee list becomes an empty array, because string.Join in
            // HashCalendarItem throws on null, and ExCalendar enumerates the array.
            if (item.RequiredAttendees != null)
                ci.invities = item.RequiredAttendees.Split(';');
            else
                ci.invities = new string[0];
            
            ci.location = item.Location;
            if (ci.location == null)
                ci.location = string.Empty;
            // Zero means no reminder. CalendarItemtoOutlookItem only turns a reminder on when the
            // value is above zero.
            if (item.ReminderSet)
                ci.reminder = item.ReminderMinutesBeforeStart;
            else
                ci.reminder = 0;
            ci.subject = item.Subject;
            if (item.RecurrenceState != OlRecurrenceState.olApptNotRecurring)
            {
                RecurrencePattern oPattern = item.GetRecurrencePattern();
                ci.interval = oPattern.Interval;
                // Occurrences and until are set only for patterns with an end. until is the end
                // date plus one day, and the reverse conversion subtracts one day, so a round trip
                // returns the same end date.
                if (!oPattern.NoEndDate)
                {
                    ci.occurrences = oPattern.Occurrences;
                    ci.until = oPattern.PatternEndDate.AddDays(1).ToString(CultureInfo.InvariantCulture);
                }
                ci.recurring = true;
                // RecurrenceType has exactly one value, so at most one of these independent blocks
                // runs.
                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursDaily)
                    ci.daily = true;
                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursWeekly)
                {
                    // The Outlook day-of-week mask is stored as its integer bit value and cast
                    // back unchanged on the way in.
                    ci.daysofweek = (int)oPattern.DayOfWeekMask;
                    ci.weekly = true;
                }
                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursMonthly)
                {
                    ci.dayofmonth = oPattern.DayOfMonth;
                    ci.monthly = true;
                }

                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursMonthNth)
                {
                    // Outlook's Instance value 5 is stored as -1 on the ZallaLio side, and
                    // CalendarItemtoOutlookItem maps -1 back to 5, so both directions must change
                    // together.
                    ci.nthday = oPattern.Instance;
                    if (ci.nthday == 5)
                        ci.nthday = -1;
                    ci.daysofweek = (int)oPattern.DayOfWeekMask;
                    ci.monthly = true;
                }

                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursYearly)
                {
                    // Yearly patterns always carry interval 1, overwriting the value read from the
                    // pattern above.
                    ci.interval = 1;
                    ci.monthyear = oPattern.MonthOfYear;
                    ci.dayofmonth = oPattern.DayOfMonth;
                    ci.yearly = true;
                }

                if (oPattern.RecurrenceType == OlRecurrenceType.olRecursYearNth)
                {
                    ci.interval = 1;
                    // setpos is set only for nth-weekday yearly patterns, and
                    // CalendarItemtoOutlookItem does not read it back.
                    ci.setpos = 1;
                    ci.nthday = oPattern.Instance;
                    if (ci.nthday == 5)
                        ci.nthday = -1;
                    ci.daysofweek = (int)oPattern.DayOfWeekMask;
                    ci.monthyear = oPattern.MonthOfYear;
                    ci.yearly = true;
                }
            }

            // Always a single-element array holding DateTime.MinValue in invariant format, so
            // ExCalendar always sends one excluded-dates entry.
            ci.exludeddates = new string[1] { DateTime.MinValue.ToString(System.Globalization.CultureInfo.InvariantCulture) };

            return ci;
        }

        /// <summary>
        /// Writes CalendarItem fields into an Outlook appointment without saving it. The caller
        /// decides whether to save it or discard it.
        /// </summary>
        void CalendarItemtoOutlookItem(CalendarItem ci, ref AppointmentItem item)
        {
            item.Body = ci.description;
            try
            {
                // Tries the invariant format first, then the current culture, and falls back to
                // the current time. The parsed value has no kind, so ToLocalTime treats it as UTC.
                item.Start = DateTime.Parse(ci.startDate, System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
            } catch
            {
                try
                {
                    item.Start = DateTime.Parse(ci.startDate).ToLocalTime();
                } catch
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

            // Attendees are rejoined with ';' and any MAILTO: prefixes are stripped.
            item.RequiredAttendees = string.Join(";", ci.invities).Replace("MAILTO:", "");

            item.Location = ci.location;
            item.Categories = ci.categories;

            // With a zero reminder, the appointment's reminder fields are left as they are.
            // CreateNewCalendarInOutlook sets ReminderSet itself afterwards.
            if (ci.reminder > 0)
            {
                item.ReminderMinutesBeforeStart = ci.reminder;
                item.ReminderSet = true;
            }

            if (ci.recurring)
            {

                RecurrencePattern oPattern = item.GetRecurrencePattern();

                // Checked in this order. A daily item with a day mask, for example weekdays only,
                // becomes a weekly pattern. A plain daily item stays daily.
                if (ci.weekly || (ci.daily && ci.daysofweek > 0))
                {
                    oPattern.RecurrenceType = OlRecurrenceType.olRecursWeekly;
                    oPattern.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
                }
                else if (ci.daily)
                {
                    oPattern.RecurrenceType = OlRecurrenceType.olRecursDaily;
                }
                else if (ci.monthly)
                {
                    // A nonzero nthday selects the nth-weekday form, with -1 mapped to Outlook's
                    // Instance 5. Otherwise the day of month is used, and only when it is
                    // positive.
                    if (ci.nthday != 0)
                    {
                        oPattern.RecurrenceType = OlRecurrenceType.olRecursMonthNth;
                        oPattern.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
                        if (ci.nthday == -1)
                            oPattern.Instance = 5;
                        else
                            oPattern.Instance = ci.nthday;
                    }
                    else
                    {
                        oPattern.RecurrenceType = OlRecurrenceType.olRecursMonthly;
                        if (ci.dayofmonth > 0)
                            oPattern.DayOfMonth = ci.dayofmonth;
                    }
                }
                else if (ci.yearly)
                {

                    // The nth-weekday yearly form needs both nthday and month. Without both, a
                    // plain yearly pattern is used.
                    if (ci.nthday != 0 && ci.monthyear != 0)
                    {
                        oPattern.RecurrenceType = OlRecurrenceType.olRecursYearNth;
                        oPattern.MonthOfYear = ci.monthyear;
                        oPattern.DayOfWeekMask = (OlDaysOfWeek)ci.daysofweek;
                        oPattern.Instance = ci.nthday;
                        if (ci.nthday == -1)
                            oPattern.Instance = 5;
                        else
                            oPattern.Instance = ci.nthday;
                    }
                    else
                    {
                        oPattern.RecurrenceType = OlRecurrenceType.olRecursYearly;
                    }
                }

                // Occurrences are applied only when positive, and the interval is always copied.
                if (ci.occurrences > 0)
                    oPattern.Occurrences = ci.occurrences;
                oPattern.Interval = ci.interval;
                if (ci.until != null && ci.until.Length > 0)
                {
                    DateTime oDate;
                    try {
                        oDate = DateTime.Parse(ci.until, CultureInfo.InvariantCulture);
                    } catch
                    {
                        try
                        {
                            oDate = DateTime.Parse(ci.until);
                        } catch
                        {
                            oDate = DateTime.MinValue;
                        }
                    }

                    // An until value that cannot be parsed leaves the pattern without an end date.
                    // One day is subtracted to undo the day added by OutlookItemtoCalendarItem.
                    if (oDate != DateTime.MinValue)
                    {
                        oPattern.PatternEndDate = oDate.AddDays(-1);
                    }
                }
            }

            item.Subject = ci.subject;
        }

        /// <summary>
        /// Replaces the server copy by deleting it and re-adding it under the same server guid.
        /// Either failure throws, and the map hashes are updated only after both calls succeed.
        /// </summary>
        void UpdateSMCalendarWithOL(string smguid, CalendarItem ci, string outlookhash, GuidMap gmap)
        {

            GenericResult result = _serviceWrapper.Service.DeleteCalendarEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName, smguid);
            if (!result.Result)
                throw new Exception("ZallaLioService.DeleteCalendar() failed: " + result.Message);

            ci.guid = smguid;

            AddCalendarResult addCalendarResult = _serviceWrapper.Service.AddCalendarEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName, ExCalendar(ci));
            if (!addCalendarResult.Result)
                throw new Exception("ZallaLioService.AddCalendar() failed: " + addCalendarResult.Message);

            gmap.ZallaLioHash = addCalendarResult.Hash;
            gmap.OutlookHash = outlookhash;
        }

        /// <summary>
        /// Uploads an item and records the returned server hash. The caller sets the Outlook hash
        /// and the guids.
        /// </summary>
        void AddCalendarToSM(CalendarItem ci, GuidMap gmap)
        {
            AddCalendarResult addCalendarResult = _serviceWrapper.Service.AddCalendarEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName, ExCalendar(ci));
            if (!addCalendarResult.Result)
                throw new Exception("ZallaLioService.AddCalendar() has failed: " + addCalendarResult.Message);
            gmap.ZallaLioHash = addCalendarResult.Hash;
        }

        /// <summary>
        /// Replaces an Outlook item with the server version by deleting it and recreating it. The
        /// old ReminderSet flag is read before the delete so the new item keeps the user's reminder
        /// choice.
        /// </summary>
        void UpdateOLCalendarWithSM(GetCalendarResult gcr, AppointmentItem oItem, GuidMapperClass guidMapper, GuidMap gmap)
        {
            bool reminder = oItem.ReminderSet;
            guidMapper.Delete(gmap);
            DeleteOutlookItem(oItem);
            CreateNewCalendarInOutlook(gcr, guidMapper, reminder);
        }

        /// <summary>
        /// Recurring appointments are fetched again by EntryID from the folder's store before being
        /// deleted. Non-recurring ones are deleted directly.
        /// </summary>
        void DeleteOutlookItem(AppointmentItem oItem)
        {
            if (!oItem.IsRecurring)
                oItem.Delete();
            else
            {
                oItem = oNs.GetItemFromID(oItem.EntryID, oCalendars.StoreID) as AppointmentItem;
                oItem.Delete();
            }
        }

        void DeleteCalendarInSM(string guid)
        {
            GenericResult result = _serviceWrapper.Service.DeleteCalendarEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName, guid);
            if (!result.Result)
                throw new Exception("ZallaLioService.DeleteCalendar() failed: " + result.Message);
        }

        /// <summary>
        /// Both items are sent through a temporary, unsaved Outlook appointment and back. This
        /// makes the formats match, for example date strings and nthday -1 against Instance 5,
        /// before the fields are compared. Reminder, invitees and excluded dates are not compared.
        /// </summary>
        bool CalendarItemsEqual(CalendarItem item1, CalendarItem item2)
        {
            AppointmentItem oItem1 = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(item1, ref oItem1);
            CalendarItem ci1 = OutlookItemtoCalendarItem(oItem1);
            AppointmentItem oItem2 = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(item2, ref oItem2);
            CalendarItem ci2 = OutlookItemtoCalendarItem(oItem2);

            if (ci1.daily != ci2.daily)
                return false;
            if (ci1.dayofmonth != ci2.dayofmonth)
                return false;
            if (ci1.daysofweek != ci2.daysofweek)
                return false;
            if (ci1.description != ci2.description)
                return false;
            if (ci1.endDate != ci2.endDate)
                return false;
            if (ci1.interval != ci2.interval)
                return false;
            if (ci1.location != ci2.location)
                return false;
            if (ci1.monthly != ci2.monthly)
                return false;
            if (ci1.monthyear != ci2.monthyear)
                return false;
            if (ci1.nthday != ci2.nthday)
                return false;
            if (ci1.occurrences != ci2.occurrences)
                return false;
            if (ci1.recurring != ci2.recurring)
                return false;
            if (ci1.setpos != ci2.setpos)
                return false;
            if (ci1.startDate != ci2.startDate)
                return false;
            if (ci1.subject != ci2.subject)
                return false;
            if (ci1.until != ci2.until)
                return false;
            if (ci1.weekly != ci2.weekly)
                return false;
            if (ci1.yearly != ci2.yearly)
                return false;
            if (ci1.categories != ci2.categories)
                return false;

            return true;
        }

        /// <summary>
        /// Fetches one server item by guid, throwing when Result is false.
        /// </summary>
        GetCalendarResult GetCalendarFromSM(string guid)
        {
            GetCalendarResult gcr = _serviceWrapper.Service.GetCalendarEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName, guid);
            if (!gcr.Result)
                throw new Exception("ZallaLioService.GetCalendar() failed: " + gcr.Message);
            return gcr;
        }

        /// <summary>
        /// Lists the server's items with their guid and current hash.
        /// </summary>
        CalendarListRequest GetCalendarListFromSM()
        {
            CalendarListRequest calendarList = _serviceWrapper.Service.RequestCalendarListEx(_syncInfo.Username, _syncInfo.Password, _syncInfo.CalendarFolderInfo.ZallaLioFolder.OwnerName);
            if (!calendarList.Result)
                throw new Exception("ZallaLioService.RequestCalendarList() failed: " + calendarList.Message);
            return calendarList;
        }

        /// <summary>
        /// Creates an Outlook appointment from server data and returns a new map linking the two.
        /// The Outlook hash is computed from the saved item, so it matches what the next run will
        /// compute for an unchanged item.
        /// </summary>
        GuidMap CreateNewCalendarInOutlook(GetCalendarResult gcr, GuidMapperClass guidMapper, bool reminder)
        {
            CalendarItem newSmItem = UnExCalendar(gcr.ExCalendar);
            
            AppointmentItem oItem = oApp.CreateItem(OlItemType.olAppointmentItem) as AppointmentItem;
            CalendarItemtoOutlookItem(newSmItem, ref oItem);

            oItem.ReminderSet = reminder;

            // The item is saved first so it can be moved into the synced folder. If the move
            // fails, the error is swallowed and the item stays where it was saved.
            oItem.Save();
            try
            {
                oItem = (AppointmentItem)oItem.Move(oCalendars);
            }
            catch (Exception)
            {
            }

            CalendarItem newOlItem = OutlookItemtoCalendarItem(oItem);

            GuidMap map = guidMapper.CreateMap(GuidMapType.Calendar);
            map.OutlookHash = HashCalendarItem(newOlItem);
            map.ZallaLioHash = gcr.Hash;
            map.ZallaLioGuid = newSmItem.guid;
            map.OutlookGuid = oItem.EntryID;

            return map;
        }

        /// <summary>
        /// Encodes an item as parallel key and value arrays. Multi-valued fields repeat their key,
        /// so two invitees give two invities entries. Every value is trimmed and base64 encoded,
        /// with null sent as an empty string.
        /// </summary>
        ExCalendarItem ExCalendar(CalendarItem item)
        {
            ArrayList keys = new ArrayList();
            ArrayList vals = new ArrayList();

            keys.Add("subject");
            vals.Add(item.subject);

            keys.Add("location");
            vals.Add(item.location);

            keys.Add("description");
            vals.Add(item.description);

            keys.Add("startDate");
            vals.Add(item.startDate);

            keys.Add("endDate");
            vals.Add(item.endDate);

            foreach (string s in item.invities)
            {
                keys.Add("invities");
                vals.Add(s);
            }

            foreach (string s in item.exludeddates)
            {
                keys.Add("exludeddates");
                vals.Add(s);
            }

            keys.Add("reminder");
            vals.Add(item.reminder.ToString());

            keys.Add("guid");
            vals.Add(item.guid);

            keys.Add("recurring");
            vals.Add(item.recurring.ToString());

            keys.Add("daily");
            vals.Add(item.daily.ToString());

            keys.Add("weekly");
            vals.Add(item.weekly.ToString());

            keys.Add("monthly");
            vals.Add(item.monthly.ToString());

            keys.Add("yearly");
            vals.Add(item.yearly.ToString());

            keys.Add("monthyear");
            vals.Add(item.monthyear.ToString());

            keys.Add("interval");
            vals.Add(item.interval.ToString());

            keys.Add("occurrences");
            vals.Add(item.occurrences.ToString());

            keys.Add("dayofmonth");
            vals.Add(item.dayofmonth.ToString());

            keys.Add("daysofweek");
            vals.Add(item.daysofweek.ToString());

            keys.Add("nthday");
            vals.Add(item.nthday.ToString());

            keys.Add("setpos");
            vals.Add(item.setpos.ToString());

            keys.Add("until");
            vals.Add(item.until);

            keys.Add("categories");
            vals.Add(item.categories);


            for (int index = 0; index < vals.Count; index++)
            {
                string v = (string)vals[index];
                if (v == null)
                    v = string.Empty;
                vals[index] = TextConverter.base64Encode(v.Trim());
            }

            ExCalendarItem desc = new ExCalendarItem();

            desc.key = keys.ToArray(typeof(string)) as string[];
            desc.val = vals.ToArray(typeof(string)) as string[];

            return desc;
        }

        /// <summary>
        /// Rebuilds an item from parallel arrays and stops at the shorter one. Values that decode
        /// to empty are skipped, which leaves null strings, zero ints and false flags. Unknown keys
        /// are ignored, and a malformed number or flag throws from Parse.
        /// </summary>
        CalendarItem UnExCalendar(ExCalendarItem item)
        {
            CalendarItem ci = new CalendarItem();

            ArrayList exludedDates = new ArrayList();
            ArrayList invities = new ArrayList();

            for (int index = 0; index < item.key.Length; index++)
            {
                if (item.val.Length <= index) break;
                string k = item.key[index];
                string v = TextConverter.base64Decode(item.val[index]);

                if (v == string.Empty)
                    continue;

                switch (k)
                {
                    case "subject":
                        ci.subject = v;
                        break;
                    case "location":
                        ci.location = v;
                        break;
                    case "description":
                        ci.description = v;
                        break;
                    case "startDate":
                        ci.startDate = v;
                        break;
                    case "endDate":
                        ci.endDate = v;
                        break;
                    case "invities":
                        invities.Add(v);
                        break;
                    case "exludeddates":
                        exludedDates.Add(v);
                        break;
                    case "reminder":
                        ci.reminder = int.Parse(v);
                        break;
                    case "guid":
                        ci.guid = v;
                        break;
                    case "recurring":
                        ci.recurring = bool.Parse(v);
                        break;
                    case "daily":
                        ci.daily = bool.Parse(v);
                        break;
                    case "weekly":
                        ci.weekly = bool.Parse(v);
                        break;
                    case "monthly":
                        ci.monthly = bool.Parse(v);
                        break;
                    case "yearly":
                        ci.yearly = bool.Parse(v);
                        break;
                    case "until":
                        ci.until = v;
                        break;
                    case "monthyear":
                        ci.monthyear = int.Parse(v);
                        break;
                    case "interval":
                        ci.interval = int.Parse(v);
                        break;
                    case "occurrences":
                        ci.occurrences = int.Parse(v);
                        break;
                    case "dayofmonth":
                        ci.dayofmonth = int.Parse(v);
                        break;
                    case "daysofweek":
                        ci.daysofweek = int.Parse(v);
                        break;
                    case "nthday":
                        ci.nthday = int.Parse(v);
                        break;
                    case "setpos":
                        ci.setpos = int.Parse(v);
                        break;
                    case "categories":
                        ci.categories = v;
                        break;
                }
            }

            ci.invities = invities.ToArray(typeof(string)) as string[];
            ci.exludeddates = exludedDates.ToArray(typeof(string)) as string[];

            return ci;
        }

        /// <summary>
        /// Collects unmapped Outlook items that share the subject, the description, or both start
        /// and end times with the server item. Because &amp;&amp; binds tighter than ||, these are
        /// three separate tests. The first candidate that compares fully equal is returned alone.
        /// </summary>
        CalendarItem[] PossibleMaps(Hashtable ht, CalendarItem original, GuidMapperClass guidMapper)
        {
            ArrayList outArr = new ArrayList();
            GuidMap map;
            foreach (string s in ht.Keys)
            {
                CalendarItem ci = OutlookItemtoCalendarItem(ht[s] as AppointmentItem);

                if (ci == null)
                    continue;

                if (guidMapper.ContainsOutlookGuid(ci.guid, GuidMapType.Calendar, out map))
                    continue;

                if (ci.subject.Length > 0 && ci.subject == original.subject || ci.description.Length > 0 && ci.description == original.description ||
                    (ci.startDate.Length > 0 && ci.startDate == original.startDate && ci.endDate.Length > 0 && ci.endDate == original.endDate))
                {
                    if (CalendarItemsEqual(ci, original))
                        return new CalendarItem[1] { ci };

                    outArr.Add(ci);
                }
            }

            return outArr.ToArray(typeof(CalendarItem)) as CalendarItem[];
        }

        #region ISyncronizable Members

        /// <summary>
        /// Entry point for the sync run. All the work is done by Merge on the calling thread.
        /// </summary>
        public void Syncronize(System.Windows.Forms.ListViewItem listViewItem)
        {
            Merge(listViewItem);
        }

        #endregion
    }
}
