/*
 * Synchronizes the tasks in one Outlook folder with a task list kept by a remote web service, in
 * three passes. The first pass collects every Outlook TaskItem in the folder into a table keyed by
 * EntryID. The second walks the service's list and uses each GuidMapper entry's two stored hashes
 * to tell which side changed since the last run; when both did, it asks the user through the
 * Conflict dialog. Outlook entries still left in the table are then handled as service deletions
 * if mapped, or as new tasks if not, and finally every map that GuidMapper reports as unaccessed
 * is deleted.
 */
using System;
using System.Collections;
using WelveVex.ZallaLioService;

namespace WelveVex
{
	public class TasksEx : ISyncronizable
	{
		private Microsoft.Office.Interop.Outlook.Application oApp;
		private Microsoft.Office.Interop.Outlook.NameSpace oNs;
		private SyncInfo _syncInfo;
		/// <summary>
		/// Replaced at the start of every Merge; CreateNewTaskInOutlook moves newly created items
		/// into it.
		/// </summary>
		private Microsoft.Office.Interop.Outlook.MAPIFolder oTasks = null;
		/// <summary>
		/// Its Canceled flag is checked before each item in all three passes, and it owns one of
		/// the conflict dialogs.
		/// </summary>
		private Status conflictOwner;
		private ServiceWrapper _serviceWrapper;

		/// <summary>
		/// Leaves every field null; only the other constructor supplies what Merge needs.
		/// </summary>
		public TasksEx()
		{
		}

		/// <summary>
		/// The folder argument is stored but overwritten when Merge runs, which resolves the folder
		/// again from _syncInfo.
		/// </summary>
		public TasksEx(Microsoft.Office.Interop.Outlook.Application App, Microsoft.Office.Interop.Outlook.NameSpace NS,
			SyncInfo syncInfo, Microsoft.Office.Interop.Outlook.MAPIFolder folder, Status conflictForm, ServiceWrapper serviceWrapper )
		{
			this.oApp = App;
			this.oNs = NS;
			_syncInfo = syncInfo;
			this.oTasks = folder;
			conflictOwner = conflictForm;
			_serviceWrapper = serviceWrapper;
		}

		/// <summary>
		/// The progress counter is shared by all three passes, so the "Working(n)" text keeps
		/// rising across them instead of restarting.
		/// </summary>
		private void Merge(System.Windows.Forms.ListViewItem displayItem)
		{
			// A folder chosen in the sync settings takes priority; without one, the profile's
			// default Tasks folder is used.
			if( _syncInfo.TaskFolderInfo != null ) {
				oTasks = this.oNs.GetFolderFromID( _syncInfo.TaskFolderInfo.EntryID, _syncInfo.TaskFolderInfo.StoreID );
			} else {
				oTasks = this.oNs.GetDefaultFolder( Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks );
			}

			Microsoft.Office.Interop.Outlook.Items items = oTasks.Items;
			Microsoft.Office.Interop.Outlook.TaskItem taskItem;
			Hashtable taskHash = new Hashtable( );

			// The catch also calls GetNext, so an item that fails is logged and skipped instead of
			// stopping the walk or looping on the same entry.
			object o = items.GetFirst( );
			while( o != null ) {
				try {
					// Pumping messages keeps the window responsive and lets a cancel click set
					// conflictOwner.Canceled.
					System.Windows.Forms.Application.DoEvents( );
					if( o is Microsoft.Office.Interop.Outlook.TaskItem )
						taskHash[( o as Microsoft.Office.Interop.Outlook.TaskItem ).EntryID] = o;
					o = items.GetNext( );
				} catch( Exception ex ) {
					o = items.GetNext( );
					Log.Add( ex.ToString( ), LogLevels.Exception );
					Log.Flush( );
				}
			}

			// Not inside a try: if the list request fails, the exception leaves Merge before
			// anything has been changed.
			TaskListRequest XmlTaskList = GetTaskListFromSM( );
			int count = 0;
			foreach( TaskMetaInfo taskInfo in XmlTaskList.List ) {
				// Declared outside the try so that the catch can still remove the map's Outlook
				// entry from the table.
				GuidMap gmap = null;
				try {
					System.Windows.Forms.Application.DoEvents( );
					// Cancelling stops the remaining passes too. Each of them checks the same flag
					// on its first item, so unprocessed Outlook entries are never taken for
					// deletions.
					if( conflictOwner.Canceled ) break;
					count++;
					displayItem.SubItems[1].Text = "Working(" + count + ")";
					if( _syncInfo.GuidMapper.ContainsZallaLioGuid( taskInfo.Guid, GuidMapType.Task, out gmap ) ) {
						// A service hash that differs from the one stored at the last sync means
						// the task changed on the service.
						if( gmap.ZallaLioHash != taskInfo.Hash ) {
							taskItem = (taskHash[gmap.OutlookGuid] as Microsoft.Office.Interop.Outlook.TaskItem);

							if( taskItem != null ) {
								TaskItem newOutlookItem = OutlookItemtoTaskItem( taskItem );
								string hash = HashTaskItem( newOutlookItem );
								// The Outlook copy changed as well, so the user picks a side.
								// Export writes the service version into Outlook, Import sends the
								// Outlook version to the service, and any other result changes
								// nothing.
								if( hash != gmap.OutlookHash ) {
									GetTaskResult gtr = GetTaskFromSM( taskInfo.Guid );
									using( new EnableThemingInScope( true ) ) {
										Conflict c = new Conflict( TaskToArrayList( UnExTask( gtr.ExTask ) ), new ArrayList[] { TaskToArrayList( newOutlookItem ) } );
										c.SetMessage( "You have made changes to a task in both ZallaLio and Outlook, which do you want to keep?" );
										c.HideSkipAndNew( );
										c.CreateControl( );
										c.ShowDialog( );
										if( c.Result == ConflictResult.Export ) {
											UpdateOLTaskWithSM( gtr, taskItem, gmap );
										}
										else if( c.Result == ConflictResult.Import ) {
											UpdateSMTaskWithOL( taskInfo.Guid, newOutlookItem, hash, gmap );
										}
									}
								}
								else {
									// Only the service side changed, so the Outlook item is
									// overwritten and both hashes in the map are refreshed.
									GetTaskResult gtr = GetTaskFromSM( taskInfo.Guid );
									UpdateOLTaskWithSM( gtr, taskItem, gmap );
								}
							}
							else {
								// The map points to an Outlook item that is no longer in the
								// folder, but the service copy changed.
								GetTaskResult gtr = GetTaskFromSM( taskInfo.Guid );
								using( new EnableThemingInScope( true ) ) {
									Conflict c = new Conflict( TaskToArrayList( UnExTask( gtr.ExTask ) ), new ArrayList[] { } );
									c.SetMessage( "You have deleted a task from Outlook and modified the same task in ZallaLio, which change should have priority?" );
									c.HideSkipAndNew( );
									c.CreateControl( );
									c.ShowDialog( );
									// The map is removed before the result is acted on. If the
									// dialog returns neither Import nor Export, the service task
									// stays unmapped and is treated as new on the next run.
									_syncInfo.GuidMapper.Delete( gmap );
									if( c.Result == ConflictResult.Import ) {
										DeleteTaskInSM( taskInfo.Guid );
									}
									else if( c.Result == ConflictResult.Export ) {
										gmap = CreateNewTaskInOutlook( gtr, _syncInfo.GuidMapper );
									}
								}
							}
						}
						else {
							// The service copy is unchanged here. Outlook edits are pushed to the
							// service, and a missing Outlook item deletes the service task along
							// with its map.
							taskItem = (taskHash[gmap.OutlookGuid] as Microsoft.Office.Interop.Outlook.TaskItem);

							if( taskItem != null ) {
								TaskItem newOutlookItem = OutlookItemtoTaskItem( taskItem );
								string hash = HashTaskItem( newOutlookItem );
								if( hash != gmap.OutlookHash ) {
									UpdateSMTaskWithOL( taskInfo.Guid, newOutlookItem, hash, gmap );
								}
							}
							else {
								DeleteTaskInSM( taskInfo.Guid );
								_syncInfo.GuidMapper.Delete( gmap );
							}
						}
					}
					else {
						// A service task with no map: the code looks for unmapped Outlook items
						// that could be the same task before creating a new one.
						GetTaskResult gtr = GetTaskFromSM( taskInfo.Guid );
						TaskItem[] possibleMatches = PossibleMaps( taskHash, UnExTask( gtr.ExTask ), _syncInfo.GuidMapper );
						// newItem creates a fresh Outlook item. When it is false, New chooses the
						// direction: true sends the Outlook match to the service, false overwrites
						// the Outlook match with the service copy.
						bool newItem = true, New = true;
						int selectedIndex = 0;
						// A single candidate that equals the service task after normalisation is
						// linked without a dialog. It takes the New path, so its (equal) Outlook
						// content is written back to the service.
						if( possibleMatches.Length == 1 && TaskItemsEqual( UnExTask( gtr.ExTask ), possibleMatches[0] ) ) {
							selectedIndex = 0;
							New = true;
							newItem = false;
						}
						else if( possibleMatches.Length > 0 ) {
							ArrayList[] possibles = new ArrayList[possibleMatches.Length];
							for( int i = 0; i < possibleMatches.Length; i++ ) possibles[i] = TaskToArrayList( possibleMatches[i] );
							using( new EnableThemingInScope( true ) ) {
								Conflict c = new Conflict( TaskToArrayList( UnExTask( gtr.ExTask ) ), possibles );
								c.SetMessage( "A new task in ZallaLio is similar to one or more task in Outlook. Please choose which to use." );
								c.CreateControl( );
								c.ShowDialog( );
								// Skipping leaves the candidates in the table, so the second pass
								// will upload them as unmapped Outlook tasks.
								if( c.Result == ConflictResult.Skip ) continue;
								newItem = ( c.Result == ConflictResult.New );
								New = ( c.Result == ConflictResult.Import );
								selectedIndex = c.SelectedIndex;
							}
						}

						if( newItem ) {
							gmap = CreateNewTaskInOutlook( gtr, _syncInfo.GuidMapper );
							// The new Outlook item was created after the table was built, so there
							// is nothing to remove from it, and the continue skips that step.
							continue;
						}
						else if( !New ) {
							taskItem = (taskHash[possibleMatches[selectedIndex].guid] as Microsoft.Office.Interop.Outlook.TaskItem);
							if( taskItem != null ) {
								// Removing the match here keeps it from being taken as an unmapped
								// Outlook task in the second pass.
								taskHash.Remove( possibleMatches[selectedIndex].guid );
								gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Task );
								UpdateOLTaskWithSM( gtr, taskItem, gmap );
								gmap.ZallaLioGuid = UnExTask( gtr.ExTask ).guid;
								gmap.OutlookGuid = taskItem.EntryID;
							}
							else continue;
						}
						else {
							taskHash.Remove( possibleMatches[selectedIndex].guid );
							gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Task );
							gmap.OutlookGuid = possibleMatches[selectedIndex].guid;
							UpdateSMTaskWithOL( taskInfo.Guid, possibleMatches[selectedIndex],
								HashTaskItem( possibleMatches[selectedIndex] ), gmap );
							gmap.ZallaLioGuid = taskInfo.Guid;
						}
					}
					// Every Outlook item that is matched to a service task leaves the table, so
					// only items missing from the service list reach the second pass.
					if( taskHash.Contains( gmap.OutlookGuid ) ) taskHash.Remove( gmap.OutlookGuid );
				} catch( Exception ex ) {
					// A failed item keeps its Outlook copy out of the second pass, which would take
					// it for a server deletion.
					if( gmap != null && gmap.OutlookGuid != null ) taskHash.Remove( gmap.OutlookGuid );
					Log.Add( ex.ToString( ), LogLevels.Exception );
					Log.Flush( );
				}
			}

			// The remaining keys are Outlook items the service list did not account for.
			foreach( string k in taskHash.Keys ) {
				try {
					System.Windows.Forms.Application.DoEvents( );
					if( conflictOwner.Canceled ) break;
					count++;
					displayItem.SubItems[1].Text = "Working(" + count + ")";
					GuidMap gmap;
					// A map exists but the service no longer lists the task, so it was deleted
					// there.
					if( _syncInfo.GuidMapper.ContainsOutlookGuid( k, GuidMapType.Task, out gmap ) ) {
						taskItem = ( taskHash[gmap.OutlookGuid] as Microsoft.Office.Interop.Outlook.TaskItem );
						if( taskItem != null ) {
							TaskItem newOutlookItem = OutlookItemtoTaskItem( taskItem );
							string hash = HashTaskItem( newOutlookItem );
							// The Outlook copy is unchanged since the last sync, so the service
							// deletion is applied to Outlook without asking.
							if( hash == gmap.OutlookHash ) {
								taskItem.Delete( );
								_syncInfo.GuidMapper.Delete( gmap );
							}
							else {
								Conflict c = new Conflict( TaskToArrayList( newOutlookItem ), new ArrayList[] { } );
								c.SetMessage( "You have deleted a task from ZallaLio and modified the same task in Outlook, which change should have priority?" );
								c.HideSkipAndNew( );
								// The captions are swapped for this dialog. Here Export uploads
								// the Outlook copy to the service again, and Import deletes it
								// from Outlook.
								c.SwapRadioButtonCaptions( );
								c.CreateControl( );
								c.ShowDialog( this.conflictOwner );
								if( c.Result == ConflictResult.Export ) {
									AddTaskToSM( newOutlookItem, gmap );
									gmap.OutlookHash = hash;
									gmap.ZallaLioGuid = taskItem.EntryID;
								}
								else if( c.Result == ConflictResult.Import ) {
									taskItem.Delete( );
									_syncInfo.GuidMapper.Delete( gmap );
								}
							}
						}
					}
					else {
						// No map exists, so this is a new Outlook task. It is uploaded, and a map
						// is created with the returned service hash and the current Outlook hash.
						taskItem = taskHash[k] as Microsoft.Office.Interop.Outlook.TaskItem;

						if( taskItem != null ) {
							TaskItem newItem = OutlookItemtoTaskItem( taskItem );

							gmap = _syncInfo.GuidMapper.CreateMap( GuidMapType.Task );
							AddTaskToSM( newItem, gmap );
							gmap.OutlookHash = HashTaskItem( newItem );
							gmap.ZallaLioGuid = taskItem.EntryID;
							gmap.OutlookGuid = taskItem.EntryID;
						}
					}
				} catch( Exception ex ) {
					Log.Add( ex.ToString( ), LogLevels.Exception );
					Log.Flush( );
				}
			}

			// Deletes maps that GuidMapper reports as unaccessed for tasks. Each deletion is
			// wrapped in its own try, so one failure does not stop the rest.
			foreach( GuidMap map in _syncInfo.GuidMapper.UnAccessed( GuidMapType.Task ) ) {
				try {
					System.Windows.Forms.Application.DoEvents( );
					if( conflictOwner.Canceled ) break;
					count++;
					displayItem.SubItems[1].Text = "Working(" + count + ")";
					_syncInfo.GuidMapper.Delete( map );
				} catch( Exception ex ) {
					Log.Add( ex.ToString( ), LogLevels.Exception );
					Log.Flush( );
				}
			}

			items = null;
		}

		/// <summary>
		/// Sends the record in key/value form and throws on failure. On success it stores the
		/// returned hash in the map, so the next run sees the service copy as unchanged.
		/// </summary>
		private void AddTaskToSM(TaskItem ti, GuidMap gmap)
		{
			AddTaskResult result = _serviceWrapper.Service.AddTaskEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName, this.ExTask( ti ) );
			if( !result.Result ) {
				throw new Exception( "ZallaLioService.AddTask() has failed: " + result.Message );
			}
			gmap.ZallaLioHash = result.Hash;
		}

		/// <summary>
		/// Throws with the service's message when the delete is refused, so the caller's catch logs
		/// the item and moves on.
		/// </summary>
		private void DeleteTaskInSM(string guid)
		{
			GenericResult result = _serviceWrapper.Service.DeleteTaskEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName, guid );
			if( !result.Result ) {
				throw new Exception( "ZallaLioService.DeleteTask() failed: " + result.Message );
			}
		}

		/// <summary>
		/// Every service call passes the stored credentials and the owner name of the service
		/// folder from _syncInfo.
		/// </summary>
		private TaskListRequest GetTaskListFromSM()
		{
			TaskListRequest result = _serviceWrapper.Service.RequestTaskListEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName );
			if( !result.Result ) {
				throw new Exception( "ZallaLioService.RequestTaskList() failed" );
			}

			return result;
		}

		private GetTaskResult GetTaskFromSM(string guid)
		{
			GetTaskResult result = _serviceWrapper.Service.GetTaskEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName, guid );
			if( !result.Result ) {
				throw new Exception( "ZallaLioService.GetTask() failed: " + result.Message );
			}

			return result;
		}

		/// <summary>
		/// Updates by deleting the service task and adding it again under the same guid, after
		/// setting that guid on the passed record. If the add fails after the delete succeeded, the
		/// exception leaves the task removed on the service and the map's hashes as they were.
		/// </summary>
		private void UpdateSMTaskWithOL(string smguid, TaskItem ti, string outlookhash, GuidMap gmap)
		{
			GenericResult dresult = _serviceWrapper.Service.DeleteTaskEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName, smguid );
			if( !dresult.Result ) {
				throw new Exception( "ZallaLioService.DeleteTask() failed: " + dresult.Message );
			}

			ti.guid = smguid;

			AddTaskResult aresult = _serviceWrapper.Service.AddTaskEx( _syncInfo.Username, _syncInfo.Password, _syncInfo.TaskFolderInfo.ZallaLioFolder.OwnerName, this.ExTask( ti ) );
			if( !aresult.Result ) {
				throw new Exception( "ZallaLioService.AddTask() failed: " + aresult.Message );
			}

			gmap.ZallaLioHash = aresult.Hash;
			gmap.OutlookHash = outlookhash;
		}

		/// <summary>
		/// The Outlook hash is recomputed from the saved Outlook item rather than from the service
		/// record, because the conversion can change values, such as reparsed dates or unmapped
		/// priorities. The next comparison then matches what Outlook actually holds.
		/// </summary>
		private void UpdateOLTaskWithSM(GetTaskResult gtr, Microsoft.Office.Interop.Outlook.TaskItem oItem, GuidMap gmap)
		{
			this.TaskItemtoOutlookItem( this.UnExTask( gtr.ExTask ), ref oItem );
			oItem.Save( );
			gmap.OutlookHash = HashTaskItem( this.OutlookItemtoTaskItem( oItem ) );
			gmap.ZallaLioHash = gtr.Hash;
		}

		/// <summary>
		/// CreateItem places the item in the default location, so it is saved and then moved into
		/// the sync folder. If the move fails, the item stays where it was saved and is still
		/// mapped by its EntryID.
		/// </summary>
		private GuidMap CreateNewTaskInOutlook(GetTaskResult gtr, GuidMapperClass guidMapper)
		{
			Microsoft.Office.Interop.Outlook.TaskItem oItem = ( Microsoft.Office.Interop.Outlook.TaskItem )oApp.CreateItem( Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem );
			this.TaskItemtoOutlookItem( this.UnExTask( gtr.ExTask ), ref oItem );
			oItem.Save( );
			try {
				// Move returns the moved item, which is used for the EntryID below because the
				// moved copy's EntryID is the one the folder table will contain.
				oItem = ( Microsoft.Office.Interop.Outlook.TaskItem )oItem.Move( this.oTasks );
			} catch( Exception ) {
			}
			TaskItem guidItem = this.OutlookItemtoTaskItem( oItem );
			GuidMap gMap = guidMapper.CreateMap( GuidMapType.Task );
			gMap.OutlookHash = HashTaskItem( guidItem );
			gMap.ZallaLioHash = gtr.Hash;
			gMap.ZallaLioGuid = this.UnExTask( gtr.ExTask ).guid;
			gMap.OutlookGuid = oItem.EntryID;
			return gMap;
		}

		/// <summary>
		/// Joins the nine content fields without separators and hashes the result. The guid is left
		/// out, so two items with identical content produce the same hash.
		/// </summary>
		private string HashTaskItem(TaskItem ti)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder( );
			sb.Append( ti.subject );
			sb.Append( ti.startDate );
			sb.Append( ti.dueDate );
			sb.Append( ti.reminder );
			sb.Append( ti.status );
			sb.Append( ti.priority );
			sb.Append( ti.percentComplete );
			sb.Append( ti.description );
			sb.Append( ti.categories );
			return TextConverter.HashString( sb.ToString( ) ).ToString( );
		}

		private void TaskItemtoOutlookItem(TaskItem ti, ref Microsoft.Office.Interop.Outlook.TaskItem item)
		{
			item.Subject = ti.subject;
			// An empty date becomes 1 January 4501, which OutlookItemtoTaskItem reads back as
			// empty, so a task without a date survives the round trip.
			if( ti.startDate == string.Empty ) {
				item.StartDate = new DateTime( 4501, 1, 1, 0, 0, 0 );
			}
			else {
				try {
					// Stored dates are invariant-culture UTC strings. Parsing gives an
					// unspecified-kind value, which ToLocalTime treats as UTC. If that parse
					// fails, the current culture is tried, and as a last resort the date is set to
					// now.
					item.StartDate = DateTime.Parse( ti.startDate, System.Globalization.CultureInfo.InvariantCulture ).ToLocalTime( );
				} catch {
					try {
						item.StartDate = DateTime.Parse( ti.startDate ).ToLocalTime( );
					} catch {
						item.StartDate = DateTime.Now;
					}
				}
			}
			if( ti.dueDate == string.Empty ) {
				item.DueDate = new DateTime( 4501, 1, 1, 0, 0, 0 );
			}
			else {
				try {
					item.DueDate = DateTime.Parse( ti.dueDate, System.Globalization.CultureInfo.InvariantCulture ).ToLocalTime( );
				} catch {
					try {
						item.DueDate = DateTime.Parse( ti.dueDate ).ToLocalTime( );
					} catch {
						item.DueDate = DateTime.Now;
					}
				}
			}

			// The reminder is stored as an offset from the due date, which is why DueDate must be
			// set first. For example, "-01:00:00" with a 10:00 due time gives a 09:00 reminder. A
			// malformed offset makes TimeSpan.Parse throw.
			if( ti.reminder != string.Empty ) {
				item.ReminderTime = item.DueDate + TimeSpan.Parse( ti.reminder );
				item.ReminderSet = true;
			}
			else
				item.ReminderSet = false;

			// Any status text other than the three known values is written as not started.
			switch( ti.status ) {
				case "NeedsAction":
					item.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted;
					break;
				case "InProcess":
					item.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress;
					break;
				case "Completed":
					item.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
					break;
				default:
					item.Status = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted;
					break;
			}

			// Only "1", "5" and "10" are mapped; any other priority leaves Importance as it was.
			switch( ti.priority ) {
				case "1":
					item.Importance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow;
					break;
				case "5":
					item.Importance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;
					break;
				case "10":
					item.Importance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh;
					break;
			}

			// Throws if the text is not an integer. Inside Merge, that ends the item in its catch.
			item.PercentComplete = int.Parse( ti.percentComplete );
			item.Body = ti.description;
			item.Categories = ti.categories;
		}

		/// <summary>
		/// Each record is normalised by writing it into an unsaved Outlook item and reading it
		/// back. A date written in the current culture and the same instant in invariant form then
		/// compare equal. The guid is not compared.
		/// </summary>
		private bool TaskItemsEqual(TaskItem item, TaskItem item2)
		{
			Microsoft.Office.Interop.Outlook.TaskItem olItem = ( Microsoft.Office.Interop.Outlook.TaskItem )oApp.CreateItem( Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem );
			this.TaskItemtoOutlookItem( item, ref olItem );
			TaskItem s1 = this.OutlookItemtoTaskItem( olItem );

			Microsoft.Office.Interop.Outlook.TaskItem olItem2 = ( Microsoft.Office.Interop.Outlook.TaskItem )oApp.CreateItem( Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem );
			this.TaskItemtoOutlookItem( item2, ref olItem2 );
			TaskItem s2 = this.OutlookItemtoTaskItem( olItem2 );

			if( s1.subject != s2.subject )
				return false;

			if( s1.startDate != s2.startDate )
				return false;

			if( s1.dueDate != s2.dueDate )
				return false;

			if( s1.reminder != s2.reminder )
				return false;

			if( s1.status != s2.status )
				return false;

			if( s1.priority != s2.priority )
				return false;

			if( s1.percentComplete != s2.percentComplete )
				return false;

			if( s1.description != s2.description )
				return false;

			if( s1.categories != s2.categories )
				return false;

			return true;
		}

		private TaskItem OutlookItemtoTaskItem(Microsoft.Office.Interop.Outlook.TaskItem item)
		{
			TaskItem myTaskItem = new TaskItem( );
			myTaskItem.subject = item.Subject;

			// The same date the writer uses for "no date"; it maps back to an empty string.
			DateTime nullDate = new DateTime( 4501, 1, 1, 0, 0, 0 );
			if( item.StartDate == nullDate ) {
				myTaskItem.startDate = string.Empty;
			}
			else {
				myTaskItem.startDate = item.StartDate.ToUniversalTime( ).ToString( System.Globalization.CultureInfo.InvariantCulture );
			}

			if( item.DueDate == nullDate ) {
				myTaskItem.dueDate = string.Empty;
			}
			else {
				myTaskItem.dueDate = item.DueDate.ToUniversalTime( ).ToString( System.Globalization.CultureInfo.InvariantCulture );
			}

			if( item.ReminderSet ) {
				// Stored as the reminder minus the due date, so a 09:00 reminder on a task due at
				// 10:00 gives "-01:00:00".
				myTaskItem.reminder = item.ReminderTime.Subtract( item.DueDate ).ToString( );
			}
			else {
				myTaskItem.reminder = "";
			}

			switch( item.Status ) {
				case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted:
					myTaskItem.status = "NeedsAction";
					break;
				case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress:
					myTaskItem.status = "InProcess";
					break;
				case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete:
					myTaskItem.status = "Completed";
					break;
				default:
					myTaskItem.status = "NeedsAction";
					break;
			}

			switch( item.Importance ) {
				case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow:
					myTaskItem.priority = "1";
					break;
				case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal:
					myTaskItem.priority = "5";
					break;
				case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh:
					myTaskItem.priority = "10";
					break;
				// Importance values outside the three known levels become "0".
				default:
					myTaskItem.priority = "0";
					break;
			}

			myTaskItem.percentComplete = item.PercentComplete.ToString( );
			if( item.Body != null ) {
				myTaskItem.description = item.Body;
			}
			else {
				myTaskItem.description = "";
			}

			// The Outlook EntryID becomes the record's guid. PossibleMaps and the conflict
			// branches use it to find the item in the folder table.
			myTaskItem.guid = item.EntryID;
			myTaskItem.categories = item.Categories;

			return myTaskItem;
		}

		/// <summary>
		/// Builds parallel key and value arrays. Each value is trimmed, a null becomes empty, and
		/// the result is base64-encoded before it is sent to the service.
		/// </summary>
		private ExTaskItem ExTask(TaskItem item)
		{
			ArrayList key = new ArrayList( );
			ArrayList val = new ArrayList( );

			key.Add( "subject" );
			val.Add( item.subject );

			key.Add( "startDate" );
			val.Add( item.startDate );

			key.Add( "dueDate" );
			val.Add( item.dueDate );

			key.Add( "reminder" );
			val.Add( item.reminder );

			key.Add( "status" );
			val.Add( item.status );

			key.Add( "priority" );
			val.Add( item.priority );

			key.Add( "percentComplete" );
			val.Add( item.percentComplete );

			key.Add( "description" );
			val.Add( item.description );

			key.Add( "guid" );
			val.Add( item.guid );

			key.Add( "categories" );
			val.Add( item.categories );
			
			for( int i = 0; i < val.Count; i++ ) {
				string s = ( string )val[i];
				if( s == null ) s = string.Empty;
				val[i] = TextConverter.base64Encode( s.Trim( ) );
			}

			ExTaskItem e = new ExTaskItem( );
			e.key = key.ToArray( typeof( string ) ) as string[];
			e.val = val.ToArray( typeof( string ) ) as string[];
			return e;
		}

		/// <summary>
		/// Reads keys and values in step and stops at the shorter array. Values that decode to
		/// empty, and unknown keys, are skipped, so those fields keep the new record's defaults.
		/// </summary>
		private TaskItem UnExTask(ExTaskItem item)
		{
			TaskItem ti = new TaskItem( );

			for( int i = 0; i < item.key.Length; i++ ) {
				if( item.val.Length <= i )
					break;

				string s = item.key[i];
				string s2 = TextConverter.base64Decode( item.val[i] );
				if( s2 == string.Empty )
					continue;

				switch( s ) {
					case "subject":
						ti.subject = s2;
						break;
					case "startDate":
						ti.startDate = s2;
						break;
					case "dueDate":
						ti.dueDate = s2;
						break;
					case "reminder":
						ti.reminder = s2;
						break;
					case "status":
						ti.status = s2;
						break;
					case "priority":
						ti.priority = s2;
						break;
					case "percentComplete":
						ti.percentComplete = s2;
						break;
					case "description":
						ti.description = s2;
						break;
					case "guid":
						ti.guid = s2;
						break;
					case "categories":
						ti.categories = s2;
						break;
				}
			}

			return ti;
		}

		/// <summary>
		/// Label and value pairs for the Conflict dialog. The guid is not included, so the user
		/// only sees content.
		/// </summary>
		private ArrayList TaskToArrayList(TaskItem ti)
		{
			ArrayList retval = new ArrayList( );
			retval.Add( new System.Collections.DictionaryEntry( "Subject", ti.subject ) );
			retval.Add( new System.Collections.DictionaryEntry( "Start Date", ti.startDate ) );
			retval.Add( new System.Collections.DictionaryEntry( "Due Date", ti.dueDate ) );
			retval.Add( new System.Collections.DictionaryEntry( "Reminder", ti.reminder ) );
			retval.Add( new System.Collections.DictionaryEntry( "Status", ti.status ) );
			retval.Add( new System.Collections.DictionaryEntry( "Priority", ti.priority ) );
			retval.Add( new System.Collections.DictionaryEntry( "% Complete", ti.percentComplete ) );
			retval.Add( new System.Collections.DictionaryEntry( "Description", ti.description ) );
			retval.Add( new System.Collections.DictionaryEntry( "Categories", ti.categories ) );
			return retval;
		}

		/// <summary>
		/// Only Outlook items that no map claims are candidates. An exact match after normalisation
		/// is returned alone at once; otherwise every candidate with a non-empty subject and the
		/// same subject and due-date string is returned.
		/// </summary>
		private TaskItem[] PossibleMaps(Hashtable ht, TaskItem original, GuidMapperClass guidMapper)
		{
			ArrayList items = new ArrayList( );
			foreach( string k in ht.Keys ) {
				TaskItem current = OutlookItemtoTaskItem( ht[k] as Microsoft.Office.Interop.Outlook.TaskItem );
				GuidMap map;
				if( current != null && !guidMapper.ContainsOutlookGuid( current.guid, GuidMapType.Task, out map ) ) {
					if( TaskItemsEqual( current, original ) )
						return new TaskItem[] { current };

					if( current.subject.Length > 0 && current.subject.Length > 0 &&
						current.subject == original.subject && current.dueDate == original.dueDate )
						items.Add( current );
				}
			}
			return items.ToArray( typeof( TaskItem ) ) as TaskItem[];
		}
		#region ISyncronizable Members

		/// <summary>
		/// The entry point through ISyncronizable: the whole three-pass merge runs on the calling
		/// thread, and the given list row shows its progress.
		/// </summary>
		public void Syncronize(System.Windows.Forms.ListViewItem listViewItem)
		{
			this.Merge( listViewItem );
		}

		#endregion

	}
}
