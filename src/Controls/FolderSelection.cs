/*
 * A one-row Windows Forms control pairs an Outlook folder with a server folder for syncing one
 * item type. Ticking the checkbox starts a fresh SyncFolderClass and runs the pickers at once: the
 * server one first when shared folders are enabled, then the Outlook one. Cancelling either picker
 * unticks the row and drops the pairing. Both pickers repeat until the user picks a folder whose
 * default item type matches ItemType, or cancels. SetControls keeps the buttons and the read-only
 * text boxes in step with the checkbox, the shared-folder flag and _folderInfo, and it runs after
 * every property change that affects them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using OutlookItemType = Microsoft.Office.Interop.Outlook.OlItemType;

namespace WelveVex.Controls
{
  /// <summary>
  /// Summary description for FolderSelection.
  /// </summary>
  public class FolderSelection : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Pairing being edited. It is set to null whenever the row is unticked or a pick is cancelled,
    /// and the two picker handlers fill it in.
    /// </summary>
    private SyncFolderClass       _folderInfo;
    /// <summary>
    /// Account handed to the server folder dialog; the setter does not refresh the controls.
    /// </summary>
    private SyncInfo              _currentAccount;
    /// <summary>
    /// Item type both pickers insist on. The Outlook picker only works with Appointment, Contact,
    /// Task or Note, because ConvertToOutlookItemType throws on anything else.
    /// </summary>
    private WelveVex.ZallaLioService.FolderItemType      _itemType;
    /// <summary>
    /// When false, the server folder button stays disabled and the server text box stays empty.
    /// </summary>
    private bool                  _shareFoldersEnabled;
    private System.Windows.Forms.TextBox ZallaLioFolder;
    private System.Windows.Forms.TextBox OutlookFolder;
    private System.Windows.Forms.Button ZallaLioFolderSelect;
    private System.Windows.Forms.Button OutlookFolderSelect;
    private System.Windows.Forms.CheckBox SelectedCheckBox;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public FolderSelection()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SelectedCheckBox = new System.Windows.Forms.CheckBox();
      this.ZallaLioFolder = new System.Windows.Forms.TextBox();
      this.ZallaLioFolderSelect = new System.Windows.Forms.Button();
      this.OutlookFolder = new System.Windows.Forms.TextBox();
      this.OutlookFolderSelect = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // SelectedCheckBox
      // 
      this.SelectedCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SelectedCheckBox.Location = new System.Drawing.Point(8, 0);
      this.SelectedCheckBox.Name = "SelectedCheckBox";
      this.SelectedCheckBox.Size = new System.Drawing.Size(104, 20);
      this.SelectedCheckBox.TabIndex = 0;
      this.SelectedCheckBox.Click += new System.EventHandler(this.SelectedCheckBox_Click);
      this.SelectedCheckBox.CheckedChanged += new System.EventHandler(this.SelectedCheckBox_CheckedChanged);
      // 
      // ZallaLioFolder
      // 
      this.ZallaLioFolder.Location = new System.Drawing.Point(96, 0);
      this.ZallaLioFolder.Name = "ZallaLioFolder";
      this.ZallaLioFolder.ReadOnly = true;
      this.ZallaLioFolder.Size = new System.Drawing.Size(152, 20);
      this.ZallaLioFolder.TabIndex = 1;
      this.ZallaLioFolder.Text = "";
      // 
      // ZallaLioFolderSelect
      // 
      this.ZallaLioFolderSelect.Location = new System.Drawing.Point(248, 0);
      this.ZallaLioFolderSelect.Name = "ZallaLioFolderSelect";
      this.ZallaLioFolderSelect.Size = new System.Drawing.Size(24, 20);
      this.ZallaLioFolderSelect.TabIndex = 2;
      this.ZallaLioFolderSelect.Text = "...";
      this.ZallaLioFolderSelect.Click += new System.EventHandler(this.ZallaLioFolderSelect_Click);
      // 
      // OutlookFolder
      // 
      this.OutlookFolder.Location = new System.Drawing.Point(288, 0);
      this.OutlookFolder.Name = "OutlookFolder";
      this.OutlookFolder.ReadOnly = true;
      this.OutlookFolder.Size = new System.Drawing.Size(152, 20);
      this.OutlookFolder.TabIndex = 3;
      this.OutlookFolder.Text = "";
      // 
      // OutlookFolderSelect
      // 
      this.OutlookFolderSelect.Location = new System.Drawing.Point(440, 0);
      this.OutlookFolderSelect.Name = "OutlookFolderSelect";
      this.OutlookFolderSelect.Size = new System.Drawing.Size(24, 20);
      this.OutlookFolderSelect.TabIndex = 4;
      this.OutlookFolderSelect.Text = "...";
      this.OutlookFolderSelect.Click += new System.EventHandler(this.OutlookFolderSelect_Click);
      // 
      // FolderSelection
      // 
      this.Controls.Add(this.OutlookFolderSelect);
      this.Controls.Add(this.OutlookFolder);
      this.Controls.Add(this.ZallaLioFolderSelect);
      this.Controls.Add(this.ZallaLioFolder);
      this.Controls.Add(this.SelectedCheckBox);
      this.Name = "FolderSelection";
      this.Size = new System.Drawing.Size(472, 22);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Checked already holds the state after the click here. Unticking the box inside this handler
    /// raises CheckedChanged, which nulls _folderInfo and clears both text boxes through
    /// SetControls. Example: shared folders are on, the user picks a server folder and then cancels
    /// Outlook's picker. The server box is blanked, the row is unticked and the pairing is
    /// discarded.
    /// </summary>
    private void SelectedCheckBox_Click(object sender, System.EventArgs e)
    {
      if(this.SelectedCheckBox.Checked)
      {
        _folderInfo = new SyncFolderClass();

        if(_shareFoldersEnabled)
        {
          // Called directly rather than through the button, so the server folder is chosen before
          // the Outlook one. The box was cleared when the row was ticked, so it is still empty
          // only if no matching folder was picked.
          ZallaLioFolderSelect_Click(sender, e);

          if(this.ZallaLioFolder.Text == string.Empty)
          {
            this.SelectedCheckBox.Checked = false;
            return;
          }

          OutlookFolderSelect_Click(sender, e);

          if(this.OutlookFolder.Text == string.Empty)
          {
            this.ZallaLioFolder.Text = string.Empty;
            this.SelectedCheckBox.Checked = false;
            _folderInfo = null;
            return;
          }
        }
        else
        {
          // Without shared folders only the Outlook folder is picked, so the new pairing's server
          // folder stays as SyncFolderClass initialises it.
          OutlookFolderSelect_Click(sender, e);

          if(this.OutlookFolder.Text == string.Empty)
          {
            this.ZallaLioFolder.Text = string.Empty;
            this.SelectedCheckBox.Checked = false;
            _folderInfo = null;
          }
        }
      }
    }

    /// <summary>
    /// Runs for user clicks and for programmatic changes of Checked, including those made by the
    /// Click handler and the Selected setter.
    /// </summary>
    private void SelectedCheckBox_CheckedChanged(object sender, System.EventArgs e)
    {
      if(!this.SelectedCheckBox.Checked)
      {
        _folderInfo = null;
      }

      SetControls();
    }

    /// <summary>
    /// Each pass opens a new server folder dialog for _currentAccount and disposes it afterwards. A
    /// folder of the wrong item type shows a warning and reopens the dialog. Only a matching folder
    /// is stored into _folderInfo and shown. Any exception is caught and ignored, so the row keeps
    /// what it showed before.
    /// </summary>
    private void ZallaLioFolderSelect_Click(object sender, System.EventArgs e)
    {
      try
      {
        bool itemTypesMatch = false;
        bool userCancel = false;
        WelveVex.ZallaLioService.Folder smFolder = null;

        do
        {
          WelveVex.ZallaLioSelect selectTree = new WelveVex.ZallaLioSelect(_currentAccount);

          if(selectTree.ShowDialog() == DialogResult.Cancel)
          {
            userCancel = true;
          }
          else
          {
            smFolder = selectTree.SelectedFolder;

            if(smFolder.ItemType == _itemType)
            {
              itemTypesMatch = true;
            }
            else
            {
              MessageBox.Show(
                "The default item type of this folder is not " + _itemType.ToString() + ".",
                "Wrong Item Type",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

              itemTypesMatch = false;
            }
          }
          selectTree.Dispose();
        } while(!itemTypesMatch && !userCancel);

        if(itemTypesMatch)
        {
          _folderInfo.ZallaLioFolder = smFolder;
          this.ZallaLioFolder.Text = _folderInfo.ZallaLioFolder.Name;
        }
      }
      catch(System.Exception)
      {
      }
    }

    /// <summary>
    /// Outlook's folder picker returns null when the user cancels, which ends the loop without
    /// changing the pairing. A matching folder's name, EntryID and StoreID are copied into
    /// _folderInfo. Exceptions are swallowed, including the ArgumentOutOfRangeException for an
    /// unmapped item type.
    /// </summary>
    private void OutlookFolderSelect_Click(object sender, System.EventArgs e)
    {
      try
      {
        bool itemTypesMatch = false;
        bool userCancel = false;
        Microsoft.Office.Interop.Outlook.MAPIFolder activeFolder = null;

        do
        {
          activeFolder = Connect.applicationObject.ActiveExplorer().Session.PickFolder();

          if(activeFolder == null)
          {
            userCancel = true;
          }
          else
          {
            // The server item type is translated to Outlook's enumeration on every pass before it
            // is compared with the folder's default item type.
            if(activeFolder.DefaultItemType == this.ConvertToOutlookItemType(_itemType))
            {
              itemTypesMatch = true;
            }
            else
            {
              MessageBox.Show(
                "The default item type of this folder is not " + _itemType.ToString() + ".",
                "Wrong Item Type",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);

              itemTypesMatch = false;
            }
          }
        } while(!itemTypesMatch && !userCancel);

        if(itemTypesMatch)
        {
          _folderInfo.Name = activeFolder.Name;
          _folderInfo.EntryID = activeFolder.EntryID;
          _folderInfo.StoreID = activeFolder.StoreID;
          this.OutlookFolder.Text = _folderInfo.Name;
        }
      }
      catch(System.Exception)
      {
      }
    }

    /// <summary>
    /// The control's text is the checkbox label, so setting Text on the control renames the row.
    /// </summary>
    public override string Text
    {
      get
      {
        return SelectedCheckBox.Text;
      }
      set
      {
        SelectedCheckBox.Text = value;
      }
    }

    /// <summary>
    /// Setting a pairing redraws the text boxes from it. A null pairing on a ticked row shows both
    /// boxes empty.
    /// </summary>
    public SyncFolderClass FolderInfo
    {
      get
      {
        return _folderInfo;
      }
      set
      {
        _folderInfo = value;
        SetControls();
      }
    }

    public SyncInfo CurrentAccount
    {
      get
      {
        return _currentAccount;
      }
      set
      {
        _currentAccount = value;
      }
    }

    /// <summary>
    /// Changing Checked already triggers SetControls through CheckedChanged. The explicit call also
    /// covers setting the same value, which raises no event. Setting false also discards the
    /// pairing.
    /// </summary>
    public bool Selected
    {
      get
      {
        return this.SelectedCheckBox.Checked;
      }
      set
      {
        this.SelectedCheckBox.Checked = value;
        SetControls();
      }
    }

    /// <summary>
    /// Toggling this refreshes the server button and text box at once. It does not clear a server
    /// folder already stored in _folderInfo.
    /// </summary>
    public bool SharedFoldersEnabled
    {
      get
      {
        return _shareFoldersEnabled;
      }
      set
      {
        _shareFoldersEnabled = value;
        SetControls();
      }
    }

    /// <summary>
    /// Only read when a picker runs, so changing it does not recheck folders already chosen.
    /// </summary>
    public WelveVex.ZallaLioService.FolderItemType ItemType
    {
      get
      {
        return _itemType;
      }
      set
      {
        _itemType = value;
      }
    }

    /// <summary>
    /// Brings the buttons and text boxes in line with the checkbox, the shared-folder flag and
    /// _folderInfo. Server folder selection needs both a tick and shared folders; a pairing with
    /// no server folder shows an empty server box.
    /// </summary>
    private void SetControls()
    {
      this.OutlookFolderSelect.Enabled = this.SelectedCheckBox.Checked;

      this.ZallaLioFolderSelect.Enabled =
        this.SelectedCheckBox.Checked && this._shareFoldersEnabled;

      if(this.SelectedCheckBox.Checked)
      {
        // A ticked row with no pairing shows nothing. This happens just after a tick, before the
        // Click handler builds a pairing.
        if(_folderInfo == null)
        {
          ZallaLioFolder.Text = string.Empty;
          OutlookFolder.Text = string.Empty;

          return;
        }

        // Example: shared folders are off but the pairing holds a server folder. The server box
        // stays empty while the Outlook box shows _folderInfo.Name.
        if(this._shareFoldersEnabled && _folderInfo.ZallaLioFolder != null)
        {
          ZallaLioFolder.Text = _folderInfo.ZallaLioFolder.Name;
        }
        else
        {
          ZallaLioFolder.Text = string.Empty;
        }

        OutlookFolder.Text = _folderInfo.Name;
      }
      else
      {
        ZallaLioFolder.Text = string.Empty;
        OutlookFolder.Text = string.Empty;
      }
    }

    /// <summary>
    /// Maps the four server item types that have Outlook counterparts. Any other value throws
    /// ArgumentOutOfRangeException, which the Outlook picker's catch absorbs, so no folder is
    /// chosen.
    /// </summary>
    private Microsoft.Office.Interop.Outlook.OlItemType ConvertToOutlookItemType(WelveVex.ZallaLioService.FolderItemType itemType)
    {
      switch(itemType)
      {
        case WelveVex.ZallaLioService.FolderItemType.Appointment:
          return Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem;
        case WelveVex.ZallaLioService.FolderItemType.Contact:
          return Microsoft.Office.Interop.Outlook.OlItemType.olContactItem;
        case WelveVex.ZallaLioService.FolderItemType.Task:
          return Microsoft.Office.Interop.Outlook.OlItemType.olTaskItem;
        case WelveVex.ZallaLioService.FolderItemType.Note:
          return Microsoft.Office.Interop.Outlook.OlItemType.olNoteItem;
        default:
          throw new ArgumentOutOfRangeException("itemType");
      }
    }
  }
}
