/*
 * Synchronizes one Outlook notes folder with the ZallaLio service, keeping each pairing as a
 * GuidMap with both ids and the last seen hash of each side. Merge loads the folder's notes into a
 * table keyed by EntryID, then walks the server list, using stored hashes to tell which side
 * changed and removing each Outlook entry it handles. Leftover Outlook notes are then treated as
 * deleted on the server if mapped, or as new if not, and maps returned by UnAccessed are dropped.
 * Notes travel as parallel key and value arrays of base64 text, and disagreements go to a Conflict
 * dialog.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace WelveVex
{
  public class NotesEx : ISyncronizable
  {
    public NotesEx()
    {
    }

    /// <summary>
    /// Merge replaces the folder given here at its start, so it only matters until the first sync;
    /// the Status form is polled for Canceled and owns one of the dialogs.
    /// </summary>
    public NotesEx(Outlook.Application App, Outlook.NameSpace NS, SyncInfo syncInfo, Outlook.MAPIFolder folder, Status conflictForm, ServiceWrapper serviceWrapper)
    {
      this._application = App;
      this._namespace = NS;
      this._syncInfo = syncInfo;
      this._folder = folder;
      this._conflictOwner = conflictForm;
      this._serviceWrapper = serviceWrapper;
    }

    #region ISyncronizable Members

    /// <summary>
    /// One running count, shown in the second subitem of displayItem, spans all three passes; each
    /// pass checks Canceled and stops early, and a failure on one note is logged before the pass
    /// moves on.
    /// </summary>
    private void Merge(ListViewItem displayItem)
    {
      if (this._syncInfo.NoteFolderInfo != null)
      {
        this._folder = this._namespace.GetFolderFromID(this._syncInfo.NoteFolderInfo.EntryID, this._syncInfo.NoteFolderInfo.StoreID);
      }
      else
      {
        this._folder = this._namespace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderNotes);
      }

      Outlook.Items items = this._folder.Items;
      Outlook.NoteItem olItem;

      // Keyed by EntryID; the server pass removes each entry it handles, so whatever remains
      // afterwards is the set of Outlook notes no server note accounted for.
      Hashtable outlookitems = new Hashtable();

      object o = items.GetFirst();
      while (o != null)
      {
        try
        {
          Application.DoEvents();

          if (o is Outlook.NoteItem)
          {
            outlookitems[(o as Outlook.NoteItem).EntryID] = o;
          }
          o = items.GetNext();
        }
        catch (Exception e)
        {
          // Advancing here too keeps one failing item from making the loop retry it forever.
          o = items.GetNext();
          Log.Add(e.ToString(), LogLevels.Exception);
          Log.Flush();
        }
      }

      // This call sits outside any try, so a failed list request ends Merge before any note is
      // touched.
      ZallaLioService.NoteListRequest request = this.GetNoteListFromSM();

      int count = 0;
      foreach (ZallaLioService.NoteMetaInfo meta in request.List)
      {
        // Declared outside the try so the catch can still drop the Outlook entry of a partly
        // handled note.
        GuidMap gmap = null;
        try
        {
          Application.DoEvents();

          if (this._conflictOwner.Canceled == true)
          {
            break;
          }

          count++;
          displayItem.SubItems[1].Text = "Working(" + count + ")";
          if (this._syncInfo.GuidMapper.ContainsZallaLioGuid(meta.Guid, GuidMapType.Note, out gmap))
          {
            // The server hash no longer matches the one stored at the last sync, so the server
            // copy has changed.
            if (gmap.ZallaLioHash != meta.Hash)
            {
              olItem = outlookitems[gmap.OutlookGuid] as Outlook.NoteItem;
              if (olItem != null)
              {
                NoteItem olNote = this.OutlookItemtoNoteItem(olItem);
                string oldohash = this.HashNoteItem(olNote);

                // Outlook changed too, so the user chooses: Export writes the server version into
                // Outlook, Import pushes the Outlook version to the server, and any other result
                // leaves both sides and the map as they are.
                if (oldohash != gmap.OutlookHash)
                {
                  //do conflict stuff...
                  WelveVex.ZallaLioService.GetNoteResult final = this.GetNoteFromSM(meta.Guid);

                  using (new EnableThemingInScope(true))
                  {
                    Conflict c = new Conflict(this.NoteToArrayList(this.UnExNote(final.ExNote)), new ArrayList[] { this.NoteToArrayList(olNote) });
                    c.SetMessage("You have made changes to a note in both ZallaLio and Outlook, which do you want to keep?");
                    c.HideSkipAndNew();
                    c.CreateControl();
                    c.ShowDialog();
                    if (c.Result == ConflictResult.Export)
                    {
                      this.UpdateOLNoteWithSM(final, olItem, gmap);
                    }
                    else if (c.Result == ConflictResult.Import)
                    {
                      this.UpdateSMNoteWithOL(meta.Guid, olNote, oldohash, gmap);
                    }
                  }

                  // Handled here, so the second pass must not take it for a server deletion.
                  outlookitems.Remove(gmap.OutlookGuid);
                  // The continue skips the shared removal at the end of the try, which is why the
                  // entry is removed just above.
                  continue;
                }

                // they didnt change it in outlook so just take the server version.
                WelveVex.ZallaLioService.GetNoteResult res = this.GetNoteFromSM(meta.Guid);
                this.UpdateOLNoteWithSM(res, olItem, gmap);
              }
              else
              {
                // the user deleted it from outlook, see what they want to do.
                WelveVex.ZallaLioService.GetNoteResult res = this.GetNoteFromSM(meta.Guid);
                using (new EnableThemingInScope(true))
                {
                  Conflict c = new Conflict(this.NoteToArrayList(this.UnExNote(res.ExNote)), new ArrayList[0]);
                  c.SetMessage("You have deleted a note from Outlook and modified the same note in ZallaLio, which change should have priority?");
                  c.HideSkipAndNew();
                  c.CreateControl();
                  c.ShowDialog();

                  // The old map goes whatever the choice; with neither Import nor Export the
                  // server note stays unmapped and comes up as a new server note on the next sync.
                  this._syncInfo.GuidMapper.Delete(gmap);

                  if (c.Result == ConflictResult.Import)
                  {
                    this.DeleteNoteInSM(meta.Guid);
                  }
                  else if (c.Result == ConflictResult.Export)
                  {
                    gmap = this.CreateNewNoteInOutlook(res, this._syncInfo.GuidMapper);
                  }
                }
              }
            }
            else
            {
              // Server copy unchanged: a changed Outlook hash pushes the Outlook version up, and a
              // missing Outlook item means it was deleted there, so the server note and the map
              // are deleted too.
              olItem = outlookitems[gmap.OutlookGuid] as Outlook.NoteItem;
              if (olItem != null)
              {
                NoteItem olNote = this.OutlookItemtoNoteItem(olItem);
                string newohash = this.HashNoteItem(olNote);
                if (newohash != gmap.OutlookHash)
                {
                  this.UpdateSMNoteWithOL(meta.Guid, olNote, newohash, gmap);
                }
              }
              else
              {
                this.DeleteNoteInSM(meta.Guid);
                this._syncInfo.GuidMapper.Delete(gmap);
              }
            }
          }
          else
          {
            NoteItem[] maps;
            WelveVex.ZallaLioService.GetNoteResult res = this.GetNoteFromSM(meta.Guid);
            // PossibleMaps offers only Outlook notes still in the table and without a map, so
            // notes claimed earlier in this pass are never offered again.
            maps = this.PossibleMaps(outlookitems, this.UnExNote(res.ExNote), this._syncInfo.GuidMapper);

            bool addnew = true;
            bool useremote = true;
            int index = 0;
            // One candidate equal in body and categories is linked without asking; with index 0
            // and useremote true, the Outlook copy is written to the server under the server's
            // guid.
            if (maps.Length == 1 && this.NoteItemsEqual(this.UnExNote(res.ExNote), maps[0]))
            {
              index = 0;
              useremote = true;
              addnew = false;
            }
            else if (maps.Length > 0)
            {
              ArrayList[] possiblemaps = new ArrayList[maps.Length];
              for (int i = 0; i < maps.Length; i++)
              {
                possiblemaps[i] = this.NoteToArrayList(maps[i]);
              }

              using (new EnableThemingInScope(true))
              {
                Conflict c = new Conflict(this.NoteToArrayList(this.UnExNote(res.ExNote)), possiblemaps);
                c.SetMessage("A new note in ZallaLio is similar to one or more note in Outlook. Please choose which to use.");
                c.CreateControl();
                c.ShowDialog();
                if (c.Result == ConflictResult.Skip)
                {
                  // Skipping leaves the server note unmapped and its candidates in the table, so
                  // the second pass uploads them as new server notes.
                  continue;
                }

                // New creates a fresh Outlook note, Import links the chosen candidate and sends it
                // to the server, and any other result links it and overwrites it with the server
                // version; SelectedIndex picks the candidate.
                addnew = c.Result == ConflictResult.New;
                useremote = c.Result == ConflictResult.Import;
                index = c.SelectedIndex;
              }
            }

            if (addnew)
            {
              gmap = this.CreateNewNoteInOutlook(res, this._syncInfo.GuidMapper);
            }
            else
            {
              if (!useremote)
              {
                olItem = outlookitems[maps[index].guid] as Outlook.NoteItem;
                if (olItem == null)
                {
                  // A candidate no longer in the table is left alone, and the server note stays
                  // unmapped.
                  continue;
                }

                outlookitems.Remove(maps[index].guid);
                // UpdateOLNoteWithSM fills in both hashes; the guids are set afterwards, the
                // Outlook one from the saved item's EntryID.
                gmap = this._syncInfo.GuidMapper.CreateMap(GuidMapType.Note);

                this.UpdateOLNoteWithSM(res, olItem, gmap);

                gmap.ZallaLioGuid = this.UnExNote(res.ExNote).guid;
                gmap.OutlookGuid = olItem.EntryID;
              }
              else
              {
                outlookitems.Remove(maps[index].guid);
                gmap = this._syncInfo.GuidMapper.CreateMap(GuidMapType.Note);
                // Read before UpdateSMNoteWithOL, which overwrites maps[index].guid with the
                // server guid.
                gmap.OutlookGuid = maps[index].guid;
                this.UpdateSMNoteWithOL(meta.Guid, maps[index], this.HashNoteItem(maps[index]), gmap);

                gmap.ZallaLioGuid = meta.Guid;
              }
            }
          }

          // Shared removal for every branch that reaches here, so the second pass sees only
          // Outlook notes that nothing linked.
          if (outlookitems.Contains(gmap.OutlookGuid))
          {
            outlookitems.Remove(gmap.OutlookGuid);
          }
        }
        catch (Exception ex)
        {
          // A failed item keeps its Outlook copy out of the second pass, which would take it for a
          // server deletion.
          if (gmap != null && gmap.OutlookGuid != null)
          {
            outlookitems.Remove(gmap.OutlookGuid);
          }
          Log.Add(ex.ToString(), LogLevels.Exception);
          Log.Flush();
        }
      }

      // Second pass over leftover Outlook notes: a mapped one was not claimed by any listed server
      // note, so it is treated as deleted on the server, and an unmapped one is new in Outlook.
      foreach (string entryid in outlookitems.Keys)
      {
        try
        {
          Application.DoEvents();

          if (this._conflictOwner.Canceled == true)
          {
            break;
          }
          count++;
          displayItem.SubItems[1].Text = "Working(" + count + ")";

          GuidMap map;
          if (this._syncInfo.GuidMapper.ContainsOutlookGuid(entryid, GuidMapType.Note, out map))
          {
            olItem = outlookitems[map.OutlookGuid] as Outlook.NoteItem;
            if (olItem != null)
            {
              NoteItem olNote = this.OutlookItemtoNoteItem(olItem);
              string newohash = this.HashNoteItem(olNote);
              // Unchanged in Outlook since the last sync, so the server deletion is followed and
              // the Outlook note and its map are removed.
              if (newohash == map.OutlookHash)
              {
                olItem.Delete();
                this._syncInfo.GuidMapper.Delete(map);
              }
              else
              {
                //ask the user...
                Conflict c = new Conflict(this.NoteToArrayList(olNote), new ArrayList[0]);
                c.SetMessage("You have deleted a note from ZallaLio and modified the same note in Outlook, which change should have priority?");
                c.HideSkipAndNew();
                c.SwapRadioButtonCaptions();
                c.CreateControl();
                c.ShowDialog(this._conflictOwner);
                // Export re-uploads the Outlook note, Import follows the server deletion, and any
                // other result leaves the note and map unchanged.
                if (c.Result == ConflictResult.Export)
                {
                  this.AddNoteToSM(olNote, map);
                  map.OutlookHash = newohash;
                  // The uploaded note carries the EntryID as its guid, set by
                  // OutlookItemtoNoteItem, so the map records that same value as the server guid.
                  map.ZallaLioGuid = olItem.EntryID;
                }
                else if (c.Result == ConflictResult.Import)
                {
                  olItem.Delete();
                  this._syncInfo.GuidMapper.Delete(map);
                }
              }
            }
          }
          else
          {
            olItem = outlookitems[entryid] as Outlook.NoteItem;
            if (olItem != null)
            {
              NoteItem olNote = this.OutlookItemtoNoteItem(olItem);
              // An unmapped leftover is new in Outlook: it is uploaded and mapped with its EntryID
              // as both its Outlook and its server guid.
              map = this._syncInfo.GuidMapper.CreateMap(GuidMapType.Note);
              this.AddNoteToSM(olNote, map);
              map.OutlookHash = this.HashNoteItem(olNote);
              map.ZallaLioGuid = olItem.EntryID;
              map.OutlookGuid = olItem.EntryID;
            }
          }
        }
        catch (Exception exp)
        {
          Log.Add(exp.ToString(), LogLevels.Exception);
          Log.Flush();
        }
      }

      // cleanup orphans
      foreach (GuidMap gmap2 in this._syncInfo.GuidMapper.UnAccessed(GuidMapType.Note))
      {
        try
        {
          Application.DoEvents();

          if (this._conflictOwner.Canceled == true)
          {
            break;
          }
          count++;
          displayItem.SubItems[1].Text = "Working(" + count + ")";
          this._syncInfo.GuidMapper.Delete(gmap2);
        }
        catch (Exception exp)
        {
          Log.Add(exp.ToString(), LogLevels.Exception);
          Log.Flush();
        }
      }

      items = null;
    }

    /// <summary>
    /// Sets only the server hash on the map; callers set the Outlook hash and the guids afterwards.
    /// A failed call throws, and the calling pass catches and logs it.
    /// </summary>
    private void AddNoteToSM(NoteItem ni, GuidMap gmap)
    {
      ZallaLioService.AddNoteResult ar = this._serviceWrapper.Service.AddNoteEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName, this.ExNote(ni));
      if (ar.Result == false)
      {
        throw new Exception("ZallaLioService.AddNote() has failed: " + ar.Message);
      }

      gmap.ZallaLioHash = ar.Hash;
    }

    /// <summary>
    /// Throws on failure, so where the map is deleted only after this call, a failed server delete
    /// keeps the map for the next sync.
    /// </summary>
    private void DeleteNoteInSM(string guid)
    {
      ZallaLioService.GenericResult gr = this._serviceWrapper.Service.DeleteNoteEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName, guid);
      if(gr.Result == false)
      {
        throw new Exception("ZallaLioService.DeleteNote() failed: " + gr.Message);
      }
    }

    /// <summary>
    /// Every service call here passes the sync's user name, password and the owner of
    /// NoteFolderInfo's ZallaLio folder, so NoteFolderInfo must be set for the sync to reach the
    /// server.
    /// </summary>
    private ZallaLioService.NoteListRequest GetNoteListFromSM()
    {
      ZallaLioService.NoteListRequest nlr = this._serviceWrapper.Service.RequestNoteListEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName);
      if(nlr.Result == false)
      {
        throw new Exception("ZallaLioService.RequestNoteList() failed");
      }
      return nlr;
    }

    private ZallaLioService.GetNoteResult GetNoteFromSM(string guid)
    {
      ZallaLioService.GetNoteResult gnr = this._serviceWrapper.Service.GetNoteEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName, guid);
      if(gnr.Result == false)
      {
        throw new Exception("ZallaLioService.GetNote() failed: " + gnr.Message);
      }

      return gnr;
    }

    /// <summary>
    /// Server update is a delete followed by an add under the same guid, so the map's
    /// ZallaLioGuid stays valid. ni.guid is overwritten on the caller's object.
    /// </summary>
    private void UpdateSMNoteWithOL(string smguid, NoteItem ni, string outlookhash, GuidMap gmap)
    {
      ZallaLioService.GenericResult res = this._serviceWrapper.Service.DeleteNoteEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName, smguid);
      if (res.Result == false)
      {
        throw new Exception("ZallaLioService.DeleteNote() failed: " + res.Message);
      }

      ni.guid = smguid;
      ZallaLioService.AddNoteResult ar = this._serviceWrapper.Service.AddNoteEx(this._syncInfo.Username, this._syncInfo.Password, this._syncInfo.NoteFolderInfo.ZallaLioFolder.OwnerName, this.ExNote(ni));
      if(ar.Result == false)
      {
        throw new Exception("ZallaLioService.AddNote() failed: " + ar.Message);
      }

      gmap.ZallaLioHash = ar.Hash;
      gmap.OutlookHash = outlookhash;
    }

    /// <summary>
    /// The Outlook hash comes from the saved item read back, not from the server note, so it
    /// matches what the next sync computes; an unrecognised color, for one, leaves Outlook's color
    /// in place and that is what gets hashed.
    /// </summary>
    private void UpdateOLNoteWithSM(ZallaLioService.GetNoteResult gnr, Outlook.NoteItem oItem, GuidMap gmap)
    {
      this.NoteItemtoOutlookItem(this.UnExNote(gnr.ExNote), ref oItem);
      oItem.Save();

      gmap.OutlookHash = this.HashNoteItem(this.OutlookItemtoNoteItem(oItem));
      gmap.ZallaLioHash = gnr.Hash;
    }

    /// <summary>
    /// The item is saved and then moved into the sync folder; if the move fails the note stays
    /// where it was created. The map records the EntryID and read-back hash of the item Move
    /// returned.
    /// </summary>
    private GuidMap CreateNewNoteInOutlook(ZallaLioService.GetNoteResult gnr, GuidMapperClass guidMapper)
    {
      Outlook.NoteItem oItem = this._application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olNoteItem) as Outlook.NoteItem;
      this.NoteItemtoOutlookItem(this.UnExNote(gnr.ExNote), ref oItem);
      oItem.Save();
      try
      {
        oItem = (Outlook.NoteItem)oItem.Move(this._folder);
      }
      catch (Exception) { }

      NoteItem olNote = this.OutlookItemtoNoteItem(oItem);

      GuidMap res = guidMapper.CreateMap(GuidMapType.Note);
      res.OutlookGuid = oItem.EntryID;
      res.OutlookHash = this.HashNoteItem(olNote);
      res.ZallaLioHash = gnr.Hash;
      res.ZallaLioGuid = this.UnExNote(gnr.ExNote).guid;

      return res;
    }

    /// <summary>
    /// Body, color and categories are joined without separators; guid and subject are left out, so
    /// only edits to those three fields change the hash.
    /// </summary>
    private string HashNoteItem(NoteItem ni)
    {
      StringBuilder sb = new StringBuilder();

      sb.Append(ni.body);
      sb.Append(ni.color);
      sb.Append(ni.categories);

      return TextConverter.HashString(sb.ToString()).ToString();
    }

    /// <summary>
    /// Color strings match the lowercase names OutlookItemtoNoteItem produces; an empty or unknown
    /// color leaves the item's color unchanged.
    /// </summary>
    private void NoteItemtoOutlookItem(NoteItem ni, ref Outlook.NoteItem item)
    {
      item.Body = ni.body;
      item.Categories = ni.categories;
      if (ni.color == "blue")
      {
        item.Color = Outlook.OlNoteColor.olBlue;
      }
      if (ni.color == "green")
      {
        item.Color = Outlook.OlNoteColor.olGreen;
      }
      if (ni.color == "pink")
      {
        item.Color = Outlook.OlNoteColor.olPink;
      }
      if (ni.color == "white")
      {
        item.Color = Outlook.OlNoteColor.olWhite;
      }
      if (ni.color == "yellow")
      {
        item.Color = Outlook.OlNoteColor.olYellow;
      }
    }

    /// <summary>
    /// Both notes pass through fresh, unsaved Outlook items first, so they are compared as Outlook
    /// would hold them; only body and categories are compared, and color is not.
    /// </summary>
    private bool NoteItemsEqual(NoteItem item, NoteItem item2)
    {
      Outlook.NoteItem o1 = this._application.CreateItem(Outlook.OlItemType.olNoteItem) as Outlook.NoteItem;
      this.NoteItemtoOutlookItem(item, ref o1);
      NoteItem i = this.OutlookItemtoNoteItem(o1);

      Outlook.NoteItem o2 = this._application.CreateItem(Outlook.OlItemType.olNoteItem) as Outlook.NoteItem;
      this.NoteItemtoOutlookItem(item2, ref o2);
      NoteItem i2 = this.OutlookItemtoNoteItem(o2);

      if (i.body != i2.body)
      {
        return false;
      }

      if (i.categories != i2.categories)
      {
        return false;
      }

      return true;
    }

    private NoteItem OutlookItemtoNoteItem(Outlook.NoteItem item)
    {
      NoteItem ni = new NoteItem();
      // guid holds the EntryID, the same key used by the Merge table and by PossibleMaps.
      ni.guid = item.EntryID;
      ni.body = item.Body;
      // Drops the two-letter enum prefix and lowercases the rest, as NoteItemtoOutlookItem reads
      // it. For example, olYellow becomes "yellow".
      ni.color = item.Color.ToString().Remove(0, 2).ToLower();
      ni.categories = item.Categories;
      return ni;
    }

    /// <summary>
    /// Builds parallel key and value arrays in a fixed order; each value is turned from null to
    /// empty, trimmed, then base64 encoded, so a value of only whitespace is sent as an empty
    /// string.
    /// </summary>
    private ZallaLioService.ExNoteItem ExNote(NoteItem item)
    {
      ArrayList keys = new ArrayList();
      ArrayList vals = new ArrayList();

      keys.Add("guid");
      vals.Add(item.guid);

      keys.Add("color");
      vals.Add(item.color);

      keys.Add("body");
      vals.Add(item.body);

      keys.Add("categories");
      vals.Add(item.categories);

      for (int i = 0; i < vals.Count; i++)
      {
        string val = (string)vals[i];
        if (val == null)
        {
          val = string.Empty;
        }
        vals[i] = TextConverter.base64Encode(val.Trim());
      }

      ZallaLioService.ExNoteItem res = new WelveVex.ZallaLioService.ExNoteItem();
      res.key = keys.ToArray(typeof(string)) as string[];
      res.val = vals.ToArray(typeof(string)) as string[];

      return res;
    }

    /// <summary>
    /// Pairs keys with values by index and stops at the shorter array; unknown keys are ignored,
    /// and empty values leave the field at its string.Empty default.
    /// </summary>
    private NoteItem UnExNote(ZallaLioService.ExNoteItem item)
    {
      NoteItem ni = new NoteItem();
      for (int i = 0; i < item.key.Length; i++)
      {
        // make sure a value exists for this key
        if (!(item.val.Length > i))
        {
          break;
        }

        // get contents
        string key = item.key[i];
        string val = TextConverter.base64Decode(item.val[i]);
        if (val == string.Empty)
        {
          continue;
        }

        switch (key)
        {
          case "guid":
            ni.guid = val;
            break;
          case "body":
            ni.body = val;
            break;
          case "categories":
            ni.categories = val;
            break;
          case "color":
            ni.color = val;
            break;

          default:
            break;
        }
      }
      return ni;
    }

    private ArrayList NoteToArrayList(NoteItem ni)
    {
      ArrayList res = new ArrayList();

      res.Add(new DictionaryEntry("Body", ni.body));
      res.Add(new DictionaryEntry("Color", ni.color));
      res.Add(new DictionaryEntry("Categories", ni.categories));

      return res;
    }

    /// <summary>
    /// Looks only at table entries without a map. The first one equal in body and categories is
    /// returned alone; otherwise every entry whose non-empty body is identical to the server body
    /// is collected, in the order the Hashtable yields them.
    /// </summary>
    private NoteItem[] PossibleMaps(Hashtable ht, NoteItem original, GuidMapperClass guidMapper)
    {
      ArrayList res = new ArrayList();

      foreach (string entryid in ht.Keys)
      {
        NoteItem item = this.OutlookItemtoNoteItem(ht[entryid] as Outlook.NoteItem);
        if (item != null)
        {
          GuidMap guidMap;
          if (!guidMapper.ContainsOutlookGuid(item.guid, GuidMapType.Note, out guidMap))
          {
            if (this.NoteItemsEqual(item, original))
            {
              return new NoteItem[] { item };
            }

            // Categories are ignored here, so a note that differs only in categories still becomes
            // a candidate.
            if (item.body.Length > 0 && item.body.Length > 0 && item.body == original.body)
            {
              res.Add(item);
            }
          }
        }
      }

      return res.ToArray(typeof(NoteItem)) as NoteItem[];
    }

    public void Syncronize(ListViewItem listViewItem)
    {
      this.Merge(listViewItem);
    }
    #endregion
    #region NoteItem

    /// <summary>
    /// Plain carrier for a note; guid holds an Outlook EntryID or a server guid depending on where
    /// the note came from.
    /// </summary>
    public class NoteItem
    {
      public string categories = string.Empty;
      public string color = string.Empty;
      public string subject = string.Empty;
      public string body = string.Empty;
      public string guid = string.Empty;
    }
    #endregion
    #region DataMembers

    private Outlook.Application _application;
    private Outlook.NameSpace _namespace;
    private SyncInfo _syncInfo;
    private Outlook.MAPIFolder _folder;
    private Status _conflictOwner;
    private ServiceWrapper _serviceWrapper;
    #endregion
  }
}
