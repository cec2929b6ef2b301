/*
 * Keeps an Outlook task folder and the ZallaLio task list in step through a web service proxy. It
 * relies on GuidMapper records that pair an Outlook EntryID with a server guid and keep the last
 * hash seen on each side. Syncronize runs SyncTasks, which first loads the folder into a table
 * keyed by EntryID. It then walks the server list comparing hashes, handles the Outlook tasks no
 * server entry claimed, and finally deletes the task maps returned by UnAccessed. Both sides pass
 * through the string-based TaskItem, which helpers turn into Outlook properties, base64 key/value
 * arrays for the service, or label/value rows for the Conflict dialog.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using schemasMicrosoftComOfficeOutlook = Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
	/// <summary>
	/// Two-way task sync between one Outlook task folder and the ZallaLio task list. Change
	/// detection compares stored hashes in the GuidMapper with freshly computed ones, and each side
	/// is checked against its own stored hash.
	/// </summary>
	public class Tasks : ISyncronizable
	{
		/// <summary>
		/// Used by CreateItem in CreateNewTaskInOutlook and TaskItemsEqual to make new task items.
		/// </summary>
		schemasMicrosoftComOfficeOutlook.Application oApp;
		/// <summary>
		/// Resolves the task folder at the start of every SyncTasks run.
		/// </summary>
		schemasMicrosoftComOfficeOutlook.NameSpace oNs;
		/// <summary>
		/// Service proxy; every call passes the username and password from _syncInfo.
		/// </summary>
		WelveVex.ZallaLioService.svcOutlookAddin svcOA;
		SyncInfo _syncInfo;
		/// <summary>
		/// Target folder for moved new items; SyncTasks replaces it on each run, so the folder
		/// given to the constructor only lasts until the first sync.
		/// </summary>
		schemasMicrosoftComOfficeOutlook.MAPIFolder oTasks;
	    /// <summary>
	    /// Serves two roles: its Canceled flag is checked before each item in all three sync loops,
	    /// and it owns the deleted-on-server conflict dialog.
	    /// </summary>
	    Status conflictOwner;

		public Tasks(){}

		public Tasks(schemasMicrosoftComOfficeOutlook.Application App, schemasMicrosoftComOfficeOutlook.NameSpace NS, SyncInfo syncInfo, schemasMicrosoftComOfficeOutlook.MAPIFolder folder, Status conflictForm)
		{
            conflictOwner = conflictForm;

			oApp = App;
			oNs = NS;

		    _syncInfo = syncInfo;

			oTasks = folder;

			svcOA = new WelveVex.ZallaLioService.svcOutlookAddin();

			// Adds a slash only when Url lacks one, so both forms of the base address end up with
			// exactly one slash before Services/svcOutlookAddin.asmx.
			svcOA.Url = _syncInfo.Url + (_syncInfo.Url.EndsWith(@"/") ? "" : "/")  + @"Services/svcOutlookAddin.asmx";
		}

		/// <summary>
		/// Drops the Outlook application and namespace references when the object is finalized.
		/// </summary>
		~Tasks() 
		{
			oApp = null;
			oNs = null;
		}

		/// <summary>
		/// Finds Outlook tasks that are not yet mapped and could match a new ZallaLio task. An
		/// exact match on every synced field returns a single-element array at once, and later
		/// candidates are ignored. Otherwise it returns every task with a non-empty subject and the
		/// same subject and due date, which may be an empty array.
		/// </summary>
		private TaskItem[] PossibleMaps(Hashtable ht, TaskItem original, GuidMapperClass guidMapper)
		{
			ArrayList al = new ArrayList();
			GuidMap gmap;
				
			foreach(string key in ht.Keys)
			{
				// The table is filled only with Outlook TaskItem objects in SyncTasks, so the cast
				// yields a task for each key there.
				TaskItem ti = OutlookItemtoTaskItem(ht[key] as schemasMicrosoftComOfficeOutlook.TaskItem);
					
				if (ti == null) { continue; }

				// Tasks already paired with some server task are never offered as candidates, so
				// one Outlook task cannot end up in two maps.
				if (!guidMapper.ContainsOutlookGuid(ti.guid, GuidMapType.Task, out gmap))
				{
					// TaskItemsEqual builds two scratch Outlook items per call, so this check runs
					// for every unmapped task in the folder until a match is found.
					if (TaskItemsEqual(ti, original))
					{
						return new TaskItem[] { ti };
					}

					if (ti.subject.Length > 0 && ti.subject.Length > 0 && ti.subject == original.subject && ti.dueDate == original.dueDate)
					{
						al.Add(ti);
					}
				}
			}

			return (TaskItem[])al.ToArray(typeof(TaskItem));
		}



		/// <summary>
		/// Runs the sync in three passes over one table of Outlook tasks: server tasks first, then
		/// leftover Outlook tasks, then unaccessed maps. Entries are removed from the table as pass
		/// one maps them, and that removal is what tells pass two which Outlook tasks are new and
		/// which were deleted on the server.
		/// </summary>
		void SyncTasks(ListViewItem displayItem)
		{
			// Get the Tasks
			if (_syncInfo.TaskFolderInfo != null)
				oTasks = oNs.GetFolderFromID(_syncInfo.TaskFolderInfo.EntryID, _syncInfo.TaskFolderInfo.StoreID);
			else
				oTasks = oNs.GetDefaultFolder(schemasMicrosoftComOfficeOutlook.OlDefaultFolders.olFolderTasks);
			// The configured folder is looked up by EntryID and StoreID when TaskFolderInfo is
			// set; otherwise the default Tasks folder is used.
			schemasMicrosoftComOfficeOutlook.Items oItems = oTasks.Items;

			// Fill the outlook Tasks hashtable
			Hashtable outlookTasks = new Hashtable();

			// Items are walked with GetFirst/GetNext; anything that is not a TaskItem, such as a
			// note placed in the folder, is skipped but still advances the cursor.
			object nextItem = oItems.GetFirst();
			while(nextItem != null)
			{
				try
				{
					// DoEvents keeps the Status form responsive, which is how its Cancel button
					// can set Canceled while a sync is running.
					Application.DoEvents();
					if (nextItem is schemasMicrosoftComOfficeOutlook.TaskItem)
					{
						outlookTasks[((schemasMicrosoftComOfficeOutlook.TaskItem)(nextItem)).EntryID] = nextItem;
					}
					nextItem = oItems.GetNext();
				}
				catch(Exception ex) 
				{ 
					// GetNext is called before logging so a failing item cannot leave nextItem
					// unchanged and loop forever.
					nextItem = oItems.GetNext();
					Log.Add(ex.ToString(), LogLevels.Exception); 
					Log.Flush();
				}
			}

			// Get the SM Tasks
			ZallaLioService.TaskListRequest  tasks = GetTaskListFromSM();
			// One running counter spans all three passes, so the status text keeps rising from
			// pass to pass.
			int tasksSync = 0;
			// First sync the SM Tasks
			foreach(ZallaLioService.TaskMetaInfo tmi in tasks.List)
			{
                GuidMap gmap = null;
                try
                {
                    Application.DoEvents();

                    // Cancelling stops this pass at the next item; the later passes check the same
                    // flag first, so they stop too unless their lists are empty.
                    if (conflictOwner.Canceled) break;

                    tasksSync++;

                    displayItem.SubItems[1].Text = "Working(" + tasksSync + ")";

                    // A mapped server task has changed when the hash the service reports differs
                    // from the hash stored at the last sync.
                    if (_syncInfo.GuidMapper.ContainsZallaLioGuid(tmi.Guid, GuidMapType.Task, out gmap))
                    {
                        if (gmap.ZallaLioHash != tmi.Hash)
                        {
                            // ZallaLio Object Has Changed
                            schemasMicrosoftComOfficeOutlook.TaskItem outlookTask = outlookTasks[gmap.OutlookGuid] as schemasMicrosoftComOfficeOutlook.TaskItem;
                            if (outlookTask != null) // check to see if we did delete it in outlook
                            {
                                // Object exists in outlook too
                                TaskItem outlookObjectToCheck = OutlookItemtoTaskItem(outlookTask);
                                string outlookHashToCheck = HashTaskItem(outlookObjectToCheck);
                                // When the recomputed Outlook hash differs from the stored one,
                                // both copies changed since the last sync.
                                if (outlookHashToCheck != gmap.OutlookHash)
                                {
                                    // CONFLICT! CONFLICT!
                                    //
                                    // The outlook task has been changed as well.

                                    ZallaLioService.GetTaskResult gtr = GetTaskFromSM(tmi.Guid);

                                    // Conflict dialog
                                    EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true);
                                    using (enableThemingInScope)
                                    {
                                        // The first argument is the server version; the array
                                        // holds the Outlook candidate rows shown next to it.
                                        Conflict cf = new Conflict(TaskToArrayList(UnExTask(gtr.ExTask)), new ArrayList[] { TaskToArrayList(outlookObjectToCheck) });
                                        cf.SetMessage("You have made changes to a task in both ZallaLio and Outlook, which do you want to keep?");
                                        cf.HideSkipAndNew();
                                        cf.CreateControl();
                                        cf.ShowDialog();
                                        // Export copies the server version into Outlook and Import
                                        // pushes the Outlook version to the server. Any other
                                        // result leaves both copies and the stored hashes
                                        // unchanged, so the same conflict is found again on the
                                        // next sync.
                                        if (cf.Result == ConflictResult.Export)
                                        {
                                            // use sms version
                                            UpdateOLTaskWithSM(gtr, outlookTask, gmap);
                                        }
                                        else if (cf.Result == ConflictResult.Import)
                                        {
                                            // use outlook version
                                            UpdateSMTaskWithOL(tmi.Guid, outlookObjectToCheck, outlookHashToCheck, gmap);
                                        }
                                    }
                                }
                                else // NO Conflict, Simply update with the changes from SM.
                                {
                                    // UPDATE
                                    ZallaLioService.GetTaskResult gtr = GetTaskFromSM(tmi.Guid);

                                    // Only the server changed, so Outlook is overwritten and both
                                    // stored hashes are refreshed.
                                    UpdateOLTaskWithSM(gtr, outlookTask, gmap);
                                }
                            }
                            else
                            {
                                // CONFLICT!
                                // Item does not exist in outlook, modified in SM
                                // Keep the SMer or the deleted OL?

                                // Conflict dialog
                                ZallaLioService.GetTaskResult gtr = GetTaskFromSM(tmi.Guid);

                                EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true);
                                using (enableThemingInScope)
                                {
                                    // With no Outlook copy, the dialog receives an empty candidate
                                    // array.
                                    Conflict cf = new Conflict(TaskToArrayList(UnExTask(gtr.ExTask)), new ArrayList[] { });
                                    cf.SetMessage("You have deleted a task from Outlook and modified the same task in ZallaLio, which change should have priority?");
                                    cf.HideSkipAndNew();
                                    cf.CreateControl();
                                    cf.ShowDialog();

                                    // The map is deleted whatever the user picks. After Export a
                                    // fresh map is created; after any other result except Import
                                    // the server task stays unmapped and is treated as new on the
                                    // next sync.
                                    _syncInfo.GuidMapper.Delete(gmap);

                                    if (cf.Result == ConflictResult.Import)
                                    {
                                        // use SMer
                                        DeleteTaskInSM(tmi.Guid);
                                    }
                                    else if (cf.Result == ConflictResult.Export)
                                    {
                                        // use OLer
                                        // create in outlook again
                                        gmap = CreateNewTaskInOutlook(gtr, _syncInfo.GuidMapper);
                                    }
                                }
                            }
                        }
                        else // No Change in SMTask
                        {
                            // The server side is unchanged, so only the Outlook side needs
                            // checking.
                            schemasMicrosoftComOfficeOutlook.TaskItem outlookTask = outlookTasks[gmap.OutlookGuid] as schemasMicrosoftComOfficeOutlook.TaskItem;
                            if (outlookTask != null)
                            {
                                // Look for Task Changes in outlook
                                TaskItem outlookObjectToCheck = OutlookItemtoTaskItem(outlookTask);

                                string tempOutlookHash = HashTaskItem(outlookObjectToCheck);

                                // Recomputing the hash from the live item and comparing it with
                                // the stored one is the only way Outlook edits are detected.
                                if (tempOutlookHash != gmap.OutlookHash)
                                {
                                    // Outlook Task Changed
                                    UpdateSMTaskWithOL(tmi.Guid, outlookObjectToCheck, tempOutlookHash, gmap);
                                }
                            }
                            else
                            {
                                // Outlook Task was deleted
                                DeleteTaskInSM(tmi.Guid);
                                // The map is dropped only after DeleteTaskInSM returns, so a
                                // failed server delete leaves the map in place for the next run.
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                        }
                    }
                    else // New Task in SM
                    {
                        // The full task is fetched because the list entry holds only the guid and
                        // hash used above.
                        ZallaLioService.GetTaskResult gtr = GetTaskFromSM(tmi.Guid);

                        // Candidates are unmapped Outlook tasks that either match every field or
                        // share the subject and due date.
                        TaskItem[] tis = PossibleMaps(outlookTasks, UnExTask(gtr.ExTask), _syncInfo.GuidMapper);

                        // select which task
                        bool create = true;
                        // With no candidates these defaults keep create true, and a new Outlook
                        // task is made.
                        bool import = true;
                        int selectedTask = 0;

                        // An exact single match is linked without asking. Here create=false and
                        // import=true lead to the Import branch below, which pushes the Outlook
                        // copy to the server.
                        if (tis.Length == 1 && TaskItemsEqual(UnExTask(gtr.ExTask), tis[0]))
                        {
                            selectedTask = 0;
                            import = true;
                            create = false;
                        }
                        else if (tis.Length > 0)
                        {
                            // Builds one label/value row list per candidate, in the same order as
                            // tis, so SelectedIndex indexes tis directly.
                            ArrayList[] content = new ArrayList[tis.Length];
                            for (int i = 0; i < tis.Length; i++)
                            {
                                content[i] = TaskToArrayList(tis[i]);
                            }

                            // Conflict Dialog
                            EnableThemingInScope enableThemingInScope = new EnableThemingInScope(true);
                            using (enableThemingInScope)
                            {
                                Conflict cf = new Conflict(TaskToArrayList(UnExTask(gtr.ExTask)), content);
                                cf.SetMessage("A new task in ZallaLio is similar to one or more task in Outlook. Please choose which to use.");
                                cf.CreateControl();
                                cf.ShowDialog();

                                // Skip jumps to the next server task before the table removal
                                // below, so the candidates remain in outlookTasks and pass two
                                // adds them to the server as new tasks.
                                if (cf.Result == ConflictResult.Skip) continue;
                                else
                                {
                                    // New creates an Outlook copy and Import pushes the chosen
                                    // Outlook task to the server; any other result falls to the
                                    // branch that overwrites the chosen Outlook task with the
                                    // server version.
                                    create = (cf.Result == ConflictResult.New);
                                    import = (cf.Result == ConflictResult.Import);
                                    selectedTask = cf.SelectedIndex;
                                }
                            }
                        }

                        if (create)
                        {
                            // Add new to outlook
                            gmap = CreateNewTaskInOutlook(gtr, _syncInfo.GuidMapper);
                        }
                        else if (!import)
                        {
                            // Lookup is by the candidate's guid, which OutlookItemtoTaskItem
                            // filled with the Outlook EntryID.
                            schemasMicrosoftComOfficeOutlook.TaskItem outlookTask = outlookTasks[tis[selectedTask].guid] as schemasMicrosoftComOfficeOutlook.TaskItem;

                            // If the candidate has vanished from the table, this server task is
                            // left unmapped and is offered again on the next sync.
                            if (outlookTask == null) continue;

                            // Add the Task to the guidMap
                            outlookTasks.Remove(tis[selectedTask].guid);

                            // Update outlook version with SM version
                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Task);
                            // Both stored hashes are set by UpdateOLTaskWithSM before the guids
                            // are filled in.
                            UpdateOLTaskWithSM(gtr, outlookTask, gmap);
                            gmap.ZallaLioGuid = UnExTask(gtr.ExTask).guid;
                            gmap.OutlookGuid = outlookTask.EntryID;
                        }
                        else
                        {
                            // The chosen Outlook task is taken out of the table before the server
                            // update, so pass two cannot also add it as a new server task.
                            outlookTasks.Remove(tis[selectedTask].guid);

                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Task);
                            gmap.OutlookGuid = tis[selectedTask].guid;
                            // The server task is replaced by the Outlook fields under the same
                            // server guid, and the map takes both new hashes.
                            UpdateSMTaskWithOL(tmi.Guid, tis[selectedTask], HashTaskItem(tis[selectedTask]), gmap);
                            // The map keeps the server guid from the list entry, which matches the
                            // guid UpdateSMTaskWithOL wrote into the re-added task.
                            gmap.ZallaLioGuid = tmi.Guid;
                        }
                    }

                    // Whatever was mapped in this iteration is removed, so pass two only sees
                    // unmatched Outlook tasks. After a Skip or continue this line is not reached.
                    if (outlookTasks.Contains(gmap.OutlookGuid))
                        outlookTasks.Remove(gmap.OutlookGuid);
                }
                catch (Exception ex)
                {
                    // A failed item keeps its Outlook copy out of the second pass, which would take
                    // it for a server deletion.
                    if (gmap != null && gmap.OutlookGuid != null)
                        outlookTasks.Remove(gmap.OutlookGuid);
                    Log.Add(ex.ToString(), LogLevels.Exception); 
                    Log.Flush();
                }
			}

			// Check the remaining outlook tasks for newly added/deleted objects
			foreach(string outlookGuid in outlookTasks.Keys)
			{
                try
                {
                    Application.DoEvents();

                    // The same cancel check as pass one; a cancel set in pass one ends this pass
                    // before its first item.
                    if (conflictOwner.Canceled) break;

                    tasksSync++;

                    displayItem.SubItems[1].Text = "Working(" + tasksSync + ")";


                    GuidMap gmap;
                    // A map that still exists here belongs to an Outlook task that no entry in the
                    // server list claimed during pass one.
                    if (_syncInfo.GuidMapper.ContainsOutlookGuid(outlookGuid, GuidMapType.Task, out gmap))
                    {
                        // Task was deleted in SM!
                        // CONFLICT!

                        schemasMicrosoftComOfficeOutlook.TaskItem outlookTask = outlookTasks[gmap.OutlookGuid] as schemasMicrosoftComOfficeOutlook.TaskItem;

                        if (outlookTask != null)
                        {
                            TaskItem outlookItem = OutlookItemtoTaskItem(outlookTask);

                            string outlookHash = HashTaskItem(outlookItem);

                            // An Outlook copy untouched since the last sync follows the server
                            // deletion without asking.
                            if (outlookHash == gmap.OutlookHash)
                            {
                                // No changes made to OL Task, delete her
                                outlookTask.Delete();
                                _syncInfo.GuidMapper.Delete(gmap);
                            }
                            else
                            {
                                Conflict cf = new Conflict(TaskToArrayList(outlookItem), new ArrayList[] { });
                                cf.SetMessage("You have deleted a task from ZallaLio and modified the same task in Outlook, which change should have priority?");
                                cf.HideSkipAndNew();
                                cf.SwapRadioButtonCaptions();
                                cf.CreateControl();
                                // This dialog is shown with the Status form as owner; the other
                                // dialogs are shown without one.
                                cf.ShowDialog(conflictOwner);

                                // Any result other than Export or Import leaves both the Outlook
                                // task and its map unchanged.
                                if (cf.Result == ConflictResult.Export)
                                {
                                    // use OLer, add it to the SM before deleting it in OL
                                    AddTaskToSM(outlookItem, gmap);
                                    // The map is kept, and AddTaskToSM has already refreshed its
                                    // server hash; the server keeps the copy under the EntryID.
                                    gmap.OutlookHash = outlookHash;
                                    gmap.ZallaLioGuid = outlookTask.EntryID;
                                }
                                else if (cf.Result == ConflictResult.Import)
                                {
                                    // use SMer, delete it in OL
                                    outlookTask.Delete();
                                    // The map is removed after the Outlook delete, so a failing
                                    // Delete keeps the map for another attempt.
                                    _syncInfo.GuidMapper.Delete(gmap);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Add Outlook Task to SM
                        schemasMicrosoftComOfficeOutlook.TaskItem outlookTask = outlookTasks[outlookGuid] as schemasMicrosoftComOfficeOutlook.TaskItem;

                        if (outlookTask != null)
                        {
                            // An unmapped Outlook task counts as new and is uploaded.
                            TaskItem outlookItem = OutlookItemtoTaskItem(outlookTask);

                            gmap = _syncInfo.GuidMapper.CreateMap(GuidMapType.Task);
                            // AddTaskToSM stores the returned server hash in the map and throws on
                            // failure, so the guids below are only set once the upload succeeds.
                            AddTaskToSM(outlookItem, gmap);

                            gmap.OutlookHash = HashTaskItem(outlookItem);
                            // The server guid is recorded as the Outlook EntryID, which is also
                            // the guid field that ExTask sent.
                            gmap.ZallaLioGuid = outlookTask.EntryID;
                            gmap.OutlookGuid = outlookTask.EntryID;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception); 
                    Log.Flush();
                }
			}

            // Finally, cleanup the static section of the guidmapper
			foreach (GuidMap gmap in _syncInfo.GuidMapper.UnAccessed(GuidMapType.Task))
			{
                try
                {
                    Application.DoEvents();

                    if (conflictOwner.Canceled) break;

                    tasksSync++;

                    displayItem.SubItems[1].Text = "Working(" + tasksSync + ")";

                    // Only maps of type Task are returned here, so maps of other kinds stay in the
                    // GuidMapper.
                    _syncInfo.GuidMapper.Delete(gmap);
                }
                catch (Exception ex)
                {
                    Log.Add(ex.ToString(), LogLevels.Exception); 
                    Log.Flush();
                }
			}

			// Drops the local reference to the Outlook Items collection.
			oItems = null;
		}

		/// <summary>
		/// Uploads a task and stores the service's new hash in the map; callers set the guids and
		/// Outlook hash themselves.
		/// </summary>
		void AddTaskToSM(TaskItem ti, GuidMap gmap)
		{
			ZallaLioService.AddTaskResult ar = svcOA.AddTask(_syncInfo.Username, _syncInfo.Password, ExTask(ti));

			if (!ar.Result)
			{
				// A failed add becomes an exception so the caller's catch logs it and skips the
				// rest of that item.
				throw new Exception( "ZallaLioService.AddTask() has failed: " + ar.Message);
			}

			gmap.ZallaLioHash = ar.Hash;
		}

		/// <summary>
		/// Throws with the service message on failure, so callers never remove a map for a task the
		/// server still holds.
		/// </summary>
		void DeleteTaskInSM(string guid)
		{
			ZallaLioService.GenericResult rv = svcOA.DeleteTask(_syncInfo.Username, _syncInfo.Password, guid);

			if (!rv.Result)
			{
				throw new Exception( "ZallaLioService.DeleteTask() failed: " + rv.Message);
			}
		}

		/// <summary>
		/// A failed list request throws out of SyncTasks before any task is touched, since this
		/// call sits outside every per-item try.
		/// </summary>
		ZallaLioService.TaskListRequest GetTaskListFromSM()
		{
			ZallaLioService.TaskListRequest  results = svcOA.RequestTaskList(_syncInfo.Username, _syncInfo.Password);

			if (!results.Result)
			{
				throw new Exception("ZallaLioService.RequestTaskList() failed");
			}

			return results;
		}

		/// <summary>
		/// Returns the full task record and its current server hash, or throws with the service
		/// message.
		/// </summary>
		ZallaLioService.GetTaskResult GetTaskFromSM(string guid)
		{
			ZallaLioService.GetTaskResult result = svcOA.GetTask(_syncInfo.Username, _syncInfo.Password, guid);

			if (!result.Result)
			{
				throw new Exception("ZallaLioService.GetTask() failed: " + result.Message);
			}

			return result;
		}



		/// <summary>
		/// Replaces a server task with the Outlook fields by deleting it and adding it again under
		/// the same guid. If the delete succeeds and the add fails, the task is gone from the
		/// server and the map keeps its old hashes, which pass one of the next sync treats as a
		/// deleted server task.
		/// </summary>
		void UpdateSMTaskWithOL(string smguid, TaskItem ti, string outlookhash, GuidMap gmap)
		{
			ZallaLioService.GenericResult rv = svcOA.DeleteTask(_syncInfo.Username, _syncInfo.Password, smguid);

			if (!rv.Result)
			{
				throw new Exception("ZallaLioService.DeleteTask() failed: " + rv.Message);
			}

			// Overwrites the EntryID that OutlookItemtoTaskItem put in guid, so the re-added task
			// keeps its server guid.
			ti.guid = smguid;

			ZallaLioService.AddTaskResult ar = svcOA.AddTask(_syncInfo.Username, _syncInfo.Password, ExTask(ti));

			if (!ar.Result)
			{
				throw new Exception("ZallaLioService.AddTask() failed: " + ar.Message);
			}

			// Both hashes are updated together only after the add succeeds.
			gmap.ZallaLioHash = ar.Hash;
			gmap.OutlookHash = outlookhash;
		}

		/// <summary>
		/// Writes the server fields into an existing Outlook item and saves it.
		/// </summary>
		void UpdateOLTaskWithSM(ZallaLioService.GetTaskResult gtr, schemasMicrosoftComOfficeOutlook.TaskItem oItem, GuidMap gmap)
		{
			TaskItemtoOutlookItem(UnExTask(gtr.ExTask), ref oItem);
			oItem.Save();

			// The hash is taken from the item as Outlook stored it, not from the server text, so
			// that the next comparison of this unchanged item yields the same value.
			gmap.OutlookHash = HashTaskItem(OutlookItemtoTaskItem(oItem));
			gmap.ZallaLioHash = gtr.Hash;
		}

		/// <summary>
		/// Makes a new Outlook task from a server task and returns a new map holding both hashes
		/// and both guids.
		/// </summary>
		GuidMap CreateNewTaskInOutlook(ZallaLioService.GetTaskResult gtr, GuidMapperClass guidMapper)
		{
			schemasMicrosoftComOfficeOutlook.TaskItem oItem = oApp.CreateItem(schemasMicrosoftComOfficeOutlook.OlItemType.olTaskItem) as schemasMicrosoftComOfficeOutlook.TaskItem;

            TaskItemtoOutlookItem(UnExTask(gtr.ExTask), ref oItem);
			oItem.Save();
			try
			{
				// Move returns the moved item, whose EntryID is the one recorded below. If Move
				// throws, the saved item stays where Save put it and that item is mapped.
				oItem = (schemasMicrosoftComOfficeOutlook.TaskItem)oItem.Move(oTasks);
			}
			catch (Exception) {}

			TaskItem ti = OutlookItemtoTaskItem(oItem);

			GuidMap gmap = guidMapper.CreateMap(GuidMapType.Task);

			gmap.OutlookHash = HashTaskItem(ti);
			gmap.ZallaLioHash = gtr.Hash;
			gmap.ZallaLioGuid = UnExTask(gtr.ExTask).guid;
			gmap.OutlookGuid = oItem.EntryID;

			return gmap;
		}

		// HELPERS

		private string HashTaskItem (TaskItem ti)
		{
			// Concatenates every synced field except guid in a fixed order, so the same content in
			// two different items hashes alike; adding or reordering fields changes every stored
			// hash and makes all mapped tasks look modified on the next sync.
			System.Text.StringBuilder sbHash = new System.Text.StringBuilder();
			sbHash.Append(ti.subject);
			sbHash.Append(ti.startDate);
			sbHash.Append(ti.dueDate);
			sbHash.Append(ti.reminder);
			sbHash.Append(ti.status);
			sbHash.Append(ti.priority);
			sbHash.Append(ti.percentComplete);
			sbHash.Append(ti.description);
			sbHash.Append(ti.categories);
			
            return (TextConverter.HashString(sbHash.ToString()).ToString());
		}

        /// <summary>
        /// Converts the string form into Outlook properties: dates come from UTC invariant text,
        /// reminders are offsets from the due date, and the status and priority codes map to
        /// Outlook enums.
        /// </summary>
        void TaskItemtoOutlookItem(TaskItem ti, ref schemasMicrosoftComOfficeOutlook.TaskItem item)
        {
            item.Subject = ti.subject;

            if (ti.startDate == String.Empty)
            {
                // Empty text becomes Outlook's 4501-01-01 value, which Outlook uses for "no date"
                // and which OutlookItemtoTaskItem turns back into an empty string.
                item.StartDate = new DateTime(4501, 1, 1, 0, 0, 0);
            }
            else
            {
                try
                {
                    // Parse returns an unspecified-kind value, and ToLocalTime treats that as UTC,
                    // which matches the UTC text produced by OutlookItemtoTaskItem.
                    item.StartDate = DateTime.Parse(ti.startDate, System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
                }
                catch
                {
                    try
                    {
                        // If invariant parsing fails, the current culture is tried, and if that
                        // also fails the time of the sync is used.
                        item.StartDate = DateTime.Parse(ti.startDate).ToLocalTime();
                    }
                    catch
                    {
                        item.StartDate = DateTime.Now;
                    }
                }
            }

            if (ti.dueDate == String.Empty)
            {
                item.DueDate = new DateTime(4501, 1, 1, 0, 0, 0);
            }
            else
            {
                try
                {
                    // Same parsing chain as the start date: invariant culture, then current
                    // culture, then the current time.
                    item.DueDate = DateTime.Parse(ti.dueDate, System.Globalization.CultureInfo.InvariantCulture).ToLocalTime();
                }
                catch
                {
                    try
                    {
                        item.DueDate = DateTime.Parse(ti.dueDate).ToLocalTime();
                    }
                    catch
                    {
                        item.DueDate = DateTime.Now;
                    }
                }
            }

            if (ti.reminder != String.Empty)
            {
                // The reminder text is a TimeSpan offset from the due date. For example,
                // "-01:00:00" sets the reminder one hour before the due time, and an unparsable
                // text throws to the caller's catch.
                item.ReminderTime = item.DueDate + TimeSpan.Parse(ti.reminder);
                item.ReminderSet = true;
            }
            else
            {
                item.ReminderSet = false;
            }

            // Unknown or empty status text becomes Not Started, which reads back as "NeedsAction".
            switch (ti.status)
            {
                case "NeedsAction":
                    item.Status = schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskNotStarted;
                    break;
                case "InProcess":
                    item.Status = schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskInProgress;
                    break;
                case "Completed":
                    item.Status = schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskComplete;
                    break;
                default:
                    item.Status = schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskNotStarted;
                    break;
            }

            // Importance is left as it is for "0" or unknown values.
            switch (ti.priority)
            {
                case "1":
                    item.Importance = schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceLow;
                    break;
                case "0":
                    break;
                case "5":
                    item.Importance = schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceNormal;
                    break;
                case "10":
                    item.Importance = schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceHigh;
                    break;
            }

            // Empty or non-numeric text throws a FormatException here. UnExTask leaves
            // percentComplete empty when the server value is blank, so such a task fails and is
            // logged by the caller's catch.
            item.PercentComplete = Int32.Parse(ti.percentComplete);

            item.Body = ti.description;

            item.Categories = ti.categories;
        }

		/// <summary>
		/// Both tasks are written into scratch Outlook items, which are not saved here, and then
		/// read back, so differences in text form vanish before the fields are compared. For
		/// example, status "" and "NeedsAction" both come back as "NeedsAction", and two date texts
		/// naming the same instant in different layouts come back identical.
		/// </summary>
		private bool TaskItemsEqual(TaskItem item, TaskItem item2)
		{
			schemasMicrosoftComOfficeOutlook.TaskItem item_ol = oApp.CreateItem(schemasMicrosoftComOfficeOutlook.OlItemType.olTaskItem) as schemasMicrosoftComOfficeOutlook.TaskItem;
            TaskItemtoOutlookItem(item, ref item_ol);
            TaskItem ti_1 = OutlookItemtoTaskItem(item_ol);

			schemasMicrosoftComOfficeOutlook.TaskItem item2_ol = oApp.CreateItem(schemasMicrosoftComOfficeOutlook.OlItemType.olTaskItem) as schemasMicrosoftComOfficeOutlook.TaskItem;
            TaskItemtoOutlookItem(item2, ref item2_ol);
            TaskItem ti_2 = OutlookItemtoTaskItem(item2_ol);

			if (ti_1.subject != ti_2.subject)
            {
                return false;
            }
            if (ti_1.startDate != ti_2.startDate)
            {
                return false;
            }
            if (ti_1.dueDate != ti_2.dueDate)
            {
                return false;
            }
            if (ti_1.reminder != ti_2.reminder)
            {
                return false;
            }
            if (ti_1.status != ti_2.status)
            {
                return false;
            }
            if (ti_1.priority != ti_2.priority)
            {
                return false;
            }
            if (ti_1.percentComplete != ti_2.percentComplete)
            {
                return false;
            }
            if (ti_1.description != ti_2.description)
            {
                return false;
            }
            if (ti_1.categories != ti_2.categories)
            {
                return false;
            }

            return true;
		}

        /// <summary>
        /// Reads an Outlook item into the string form: dates as UTC invariant text or empty for
        /// 4501-01-01, the reminder as ReminderTime minus DueDate, status and importance as codes,
        /// and guid as the EntryID.
        /// </summary>
        TaskItem OutlookItemtoTaskItem(schemasMicrosoftComOfficeOutlook.TaskItem item)
		{
			TaskItem ti = new TaskItem();

			ti.subject = item.Subject;
			if (item.StartDate == new DateTime(4501, 1, 1, 0, 0, 0))
			{
				ti.startDate = string.Empty;
			}
			else
			{
			    ti.startDate = item.StartDate.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (item.DueDate == new DateTime(4501, 1, 1, 0, 0, 0))
			{
				ti.dueDate = string.Empty;
			}
			else
			{
				ti.dueDate = item.DueDate.ToUniversalTime().ToString(System.Globalization.CultureInfo.InvariantCulture);
			}

			if (item.ReminderSet)
			{
				// The offset is negative when the reminder comes before the due time; for example,
				// one hour before gives "-01:00:00", which TimeSpan.Parse in TaskItemtoOutlookItem
				// reads back.
				ti.reminder = item.ReminderTime.Subtract(item.DueDate).ToString();
			}
			else
			{
				ti.reminder = "";
			}

			switch (item.Status)
			{
				case  schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskNotStarted:
					ti.status = "NeedsAction";
					break;
				case schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskInProgress:
					ti.status = "InProcess";
					break;
				case schemasMicrosoftComOfficeOutlook.OlTaskStatus.olTaskComplete:
					ti.status = "Completed";
					break;
				default:
					ti.status = "NeedsAction";
					break;
			}

			// Low, Normal and High map to "1", "5" and "10"; anything else becomes "0", which
			// TaskItemtoOutlookItem leaves unapplied.
			switch (item.Importance)
			{
				case schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceLow:
					ti.priority = "1";
					break;
				case schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceNormal:
					ti.priority = "5";
					break;
				case schemasMicrosoftComOfficeOutlook.OlImportance.olImportanceHigh:
					ti.priority = "10";
					break;
				default :
					ti.priority = "0";
					break;
			}

			ti.percentComplete = item.PercentComplete.ToString();
			// A null Body becomes an empty string so hashes and comparisons never see null.
			if (item.Body != null)
			{
				ti.description = item.Body;
			}
			else
			{
				ti.description = "";
			}

			ti.guid = item.EntryID;
			ti.categories = item.Categories;

			return ti;
		}

		/// <summary>
		/// Builds the service form as parallel key and value arrays in a fixed field order. Each
		/// value is made non-null, trimmed and base64 encoded.
		/// </summary>
		ZallaLioService.ExTaskItem ExTask(TaskItem item)
		{
			ArrayList key = new ArrayList();
			ArrayList val = new ArrayList();

			key.Add("subject");
			val.Add(item.subject);
			key.Add("startDate");
			val.Add(item.startDate);
			key.Add("dueDate");
			val.Add(item.dueDate);
			key.Add("reminder");
			val.Add(item.reminder);			
			key.Add("status");
			val.Add(item.status);
			key.Add("priority");
			val.Add(item.priority);
			key.Add("percentComplete");
			val.Add(item.percentComplete);
			key.Add("description");
			val.Add(item.description);
			key.Add("guid");
			val.Add(item.guid);
			key.Add("categories");
			val.Add(item.categories);

			int i;
			for (i = 0; i < val.Count; i++)
			{			
				string t = (string)val[i];

				// A null field, such as a missing Categories value, is sent as an encoded empty
				// string instead of failing on Trim.
				if (t == null) t = string.Empty;

				val[i] = TextConverter.base64Encode(t.Trim());
			}

			ZallaLioService.ExTaskItem ti = new ZallaLioService.ExTaskItem();
			ti.key = (string[])key.ToArray(typeof(string));
			ti.val = (string[])val.ToArray(typeof(string));

			return ti;
		}

        TaskItem UnExTask(ZallaLioService.ExTaskItem item)
		{
			TaskItem ti = new TaskItem();

			// Walks the keys and stops at the shorter of the two arrays, so extra keys without
			// values are ignored.
			for (int i = 0; i < item.key.Length; i++)
			{
				if (item.val.Length <= i)
				{
					break;
				}

                string key2 = item.key[i];
                string value = TextConverter.base64Decode(item.val[i]);

                // Dont' add blanks...
                if (value == String.Empty) continue;

                // Unknown keys fall through the switch and are ignored.
                switch (key2)
                {
                    case "subject":
                        ti.subject = value;
                        break;
                    case "startDate":
                        ti.startDate = value;
                        break;
                    case "dueDate":
                        ti.dueDate = value;
                        break;
                    case "reminder":
                        ti.reminder = value;
                        break;
                    case "status":
                        ti.status = value;
                        break;
                    case "priority":
                        ti.priority = value;
                        break;
                    case "percentComplete":
                        ti.percentComplete = value;
                        break;
                    case "description":
                        ti.description = value;
                        break;
                    case "guid":
                        ti.guid = value;
                        break;
                    case "categories":
                        ti.categories = value;
                        break;
                }
			}

			return ti;
		}

		/// <summary>
		/// Builds the label/value rows shown by the Conflict dialog; guid is left out, so the user
		/// compares content only.
		/// </summary>
		private ArrayList TaskToArrayList(TaskItem ti)
		{
			ArrayList al = new ArrayList();
			al.Add(new DictionaryEntry("Subject", ti.subject));
			al.Add(new DictionaryEntry("Start Date", ti.startDate));
			al.Add(new DictionaryEntry("Due Date", ti.dueDate));
			al.Add(new DictionaryEntry("Reminder", ti.reminder));
			al.Add(new DictionaryEntry("Status", ti.status));
			al.Add(new DictionaryEntry("Priority", ti.priority));
			al.Add(new DictionaryEntry("% Complete", ti.percentComplete));
			al.Add(new DictionaryEntry("Description", ti.description));
			al.Add(new DictionaryEntry("Categories", ti.categories));

			return al;
		}

		/// <summary>
		/// Entry point for ISyncronizable; the ListViewItem's second subitem shows the progress
		/// count.
		/// </summary>
		public void Syncronize(ListViewItem listViewItem)
		{
			SyncTasks(listViewItem);
		}
	}

    /// <summary>
    /// Plain string record shared by both sides. Every field starts as string.Empty, so fields the
    /// server leaves blank stay empty rather than null.
    /// </summary>
    public class TaskItem
    {
        public string categories = string.Empty;
        public string subject = string.Empty;
        public string startDate = string.Empty;
        public string dueDate = string.Empty;
        public string reminder = string.Empty;
        public string status = string.Empty;
        public string priority = string.Empty;
        public string percentComplete = string.Empty;
        public string description = string.Empty;
        public string guid = string.Empty;
    }
}
