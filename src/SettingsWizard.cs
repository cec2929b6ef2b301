/*
 * Shows a multi-page wizard form that lists the accounts in the caller's SyncInfoCollection and
 * lets the user add, change or remove one. It then takes the chosen account through server
 * details, a live server check, folder choices and startup/shutdown sync options before saving the
 * collection. The form opens on AccountsPage, which is last in page order. Change, Add and
 * double-click call Back, and AccountsPage's CloseFromBack handler loads the selected account (or
 * a new SyncInfo) into _currentAccount, keeps a serialized copy in _originalAccount, and redirects
 * to ServerPage. Closing SettingsPage with Next validates the fields, writes them into
 * _currentAccount through GetAccount and saves; if validation fails, the wizard returns to
 * ServerPage.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using WelveVex.Controls;
using WelveVex.Gui.Wizard;
using WelveVex.ZallaLioService;

namespace WelveVex
{
  /// <summary>
  /// Wizard to change properties
  /// </summary>
  public class SettingsWizard : System.Windows.Forms.Form
  {
    /// <summary>
    /// The collection passed in by the caller; it is edited in place and saved after each add,
    /// change or removal.
    /// </summary>
    private SyncInfoCollection _accounts;
    /// <summary>
    /// The account being edited; when an existing account is chosen this is the same object that
    /// sits in _accounts and in the list item's Tag.
    /// </summary>
    private SyncInfo _currentAccount;
    /// <summary>
    /// Snapshot of _currentAccount taken when editing starts; GetAccount compares folder EntryIDs
    /// against it to decide which id mappings to clear.
    /// </summary>
    private SyncInfo _originalAccount;
    private Gui.Wizard.Wizard WizardControl;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Button RemoveAccount;
    private System.Windows.Forms.Button AddAccount;
    private System.Windows.Forms.Button ChangeAccount;
    private System.Windows.Forms.ListView AccountsView;
    private System.Windows.Forms.ColumnHeader NameColumn;
    private System.Windows.Forms.ColumnHeader AccountColumn;
    private System.Windows.Forms.CheckBox LoggingCheck;
    private System.Windows.Forms.TextBox Password;
    private System.Windows.Forms.TextBox Username;
    private System.Windows.Forms.TextBox ZallaLioAddress;
    private System.Windows.Forms.TextBox AccountName;
    private System.Windows.Forms.ErrorProvider Errors;
    private WizardPage DummyWizardPage;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label12;
    private WizardPage StatusPage;
    private WizardPage FoldersPage;
    private WizardPage SettingsPage;
    private FolderSelection TasksFolders;
    private FolderSelection NotesFolders;
    private FolderSelection CalendarFolders;
    private FolderSelection ContactsFolders;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton SyncStartupNever;
    private System.Windows.Forms.RadioButton SyncStartupPrompt;
    private System.Windows.Forms.RadioButton SyncStartupAlways;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.RadioButton SyncShutdownNever;
    private System.Windows.Forms.RadioButton SyncShutdownPrompt;
    private System.Windows.Forms.RadioButton SyncShutdownAlways;
    private WizardPage ServerPage;
    private WizardPage AccountsPage;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label17;
    private System.Windows.Forms.Label label18;
    private System.Windows.Forms.RichTextBox ServerConnection;
    private System.Windows.Forms.RichTextBox ServerReport;
    private System.Windows.Forms.Label label19;
    /// <summary>
    /// Set by CheckConnection from the server's VersionNumber call; it keeps its earlier value when
    /// that call fails.
    /// </summary>
    private string ServerVersion = "Unknown";
    /// <summary>
    /// Filled by CheckConnection and read only when StatusPage builds its report.
    /// </summary>
    private bool HasNotes;
    private bool HasShared;
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    /// <summary>
    /// Wizard to display properties
    /// </summary>
    /// <param name="currentExplorer">Current explorer window</param>
    /// <param name="accounts">Accounts to synchronize</param>
    public SettingsWizard(Microsoft.Office.Interop.Outlook.Explorer currentExplorer, SyncInfoCollection accounts)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      // Runs after InitializeComponent so this.Width and this.Height already hold the designed
      // size; StartPosition is Manual, so the form keeps this position.
      SetPosition(currentExplorer);
      _accounts = accounts;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Disposes designer components only on an explicit Dispose, not from the finalizer.
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SettingsWizard));
      this.WizardControl = new WelveVex.Gui.Wizard.Wizard();
      this.FoldersPage = new WelveVex.Gui.Wizard.WizardPage();
      this.panel3 = new System.Windows.Forms.Panel();
      this.label14 = new System.Windows.Forms.Label();
      this.label15 = new System.Windows.Forms.Label();
      this.TasksFolders = new WelveVex.Controls.FolderSelection();
      this.NotesFolders = new WelveVex.Controls.FolderSelection();
      this.CalendarFolders = new WelveVex.Controls.FolderSelection();
      this.ContactsFolders = new WelveVex.Controls.FolderSelection();
      this.label6 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.StatusPage = new WelveVex.Gui.Wizard.WizardPage();
      this.label19 = new System.Windows.Forms.Label();
      this.ServerReport = new System.Windows.Forms.RichTextBox();
      this.label18 = new System.Windows.Forms.Label();
      this.ServerConnection = new System.Windows.Forms.RichTextBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label8 = new System.Windows.Forms.Label();
      this.label13 = new System.Windows.Forms.Label();
      this.ServerPage = new WelveVex.Gui.Wizard.WizardPage();
      this.panel4 = new System.Windows.Forms.Panel();
      this.label9 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.Password = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.Username = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.ZallaLioAddress = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.AccountName = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.DummyWizardPage = new WelveVex.Gui.Wizard.WizardPage();
      this.AccountsPage = new WelveVex.Gui.Wizard.WizardPage();
      this.panel2 = new System.Windows.Forms.Panel();
      this.label11 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.LoggingCheck = new System.Windows.Forms.CheckBox();
      this.RemoveAccount = new System.Windows.Forms.Button();
      this.AddAccount = new System.Windows.Forms.Button();
      this.ChangeAccount = new System.Windows.Forms.Button();
      this.AccountsView = new System.Windows.Forms.ListView();
      this.NameColumn = new System.Windows.Forms.ColumnHeader();
      this.AccountColumn = new System.Windows.Forms.ColumnHeader();
      this.label7 = new System.Windows.Forms.Label();
      this.SettingsPage = new WelveVex.Gui.Wizard.WizardPage();
      this.panel5 = new System.Windows.Forms.Panel();
      this.label16 = new System.Windows.Forms.Label();
      this.label17 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.SyncStartupNever = new System.Windows.Forms.RadioButton();
      this.SyncStartupPrompt = new System.Windows.Forms.RadioButton();
      this.SyncStartupAlways = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.SyncShutdownNever = new System.Windows.Forms.RadioButton();
      this.SyncShutdownPrompt = new System.Windows.Forms.RadioButton();
      this.SyncShutdownAlways = new System.Windows.Forms.RadioButton();
      this.Errors = new System.Windows.Forms.ErrorProvider();
      this.WizardControl.SuspendLayout();
      this.FoldersPage.SuspendLayout();
      this.panel3.SuspendLayout();
      this.StatusPage.SuspendLayout();
      this.panel1.SuspendLayout();
      this.ServerPage.SuspendLayout();
      this.panel4.SuspendLayout();
      this.AccountsPage.SuspendLayout();
      this.panel2.SuspendLayout();
      this.SettingsPage.SuspendLayout();
      this.panel5.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // WizardControl
      // 
      this.WizardControl.Controls.Add(this.DummyWizardPage);
      this.WizardControl.Controls.Add(this.AccountsPage);
      this.WizardControl.Controls.Add(this.SettingsPage);
      this.WizardControl.Controls.Add(this.FoldersPage);
      this.WizardControl.Controls.Add(this.StatusPage);
      this.WizardControl.Controls.Add(this.ServerPage);
      this.WizardControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.WizardControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.WizardControl.Location = new System.Drawing.Point(0, 0);
      this.WizardControl.Name = "WizardControl";
      this.WizardControl.Pages.AddRange(new WelveVex.Gui.Wizard.WizardPage[] {                     this.DummyWizardPage,                     this.ServerPage,                     this.StatusPage,                     this.FoldersPage,                     this.SettingsPage,                     this.AccountsPage});
      this.WizardControl.Size = new System.Drawing.Size(490, 280);
      this.WizardControl.TabIndex = 0;
      this.WizardControl.Load += new System.EventHandler(this.WizardControl_Load);
      // 
      // FoldersPage
      // 
      this.FoldersPage.Controls.Add(this.panel3);
      this.FoldersPage.Controls.Add(this.TasksFolders);
      this.FoldersPage.Controls.Add(this.NotesFolders);
      this.FoldersPage.Controls.Add(this.CalendarFolders);
      this.FoldersPage.Controls.Add(this.ContactsFolders);
      this.FoldersPage.Controls.Add(this.label6);
      this.FoldersPage.Controls.Add(this.label5);
      this.FoldersPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.FoldersPage.IsFinishPage = false;
      this.FoldersPage.Location = new System.Drawing.Point(0, 0);
      this.FoldersPage.Name = "FoldersPage";
      this.FoldersPage.Size = new System.Drawing.Size(490, 232);
      this.FoldersPage.TabIndex = 5;
      // 
      // panel3
      // 
      this.panel3.BackColor = System.Drawing.SystemColors.Window;
      this.panel3.Controls.Add(this.label14);
      this.panel3.Controls.Add(this.label15);
      this.panel3.Location = new System.Drawing.Point(0, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(608, 56);
      this.panel3.TabIndex = 44;
      // 
      // label14
      // 
      this.label14.Location = new System.Drawing.Point(32, 24);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(376, 16);
      this.label14.TabIndex = 1;
      this.label14.Text = "Select the folders you wish to syncronize.";
      // 
      // label15
      // 
      this.label15.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label15.Location = new System.Drawing.Point(8, 8);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(168, 24);
      this.label15.TabIndex = 0;
      this.label15.Text = "Folders";
      // 
      // TasksFolders
      // 
      this.TasksFolders.CurrentAccount = null;
      this.TasksFolders.FolderInfo = null;
      this.TasksFolders.ItemType = WelveVex.ZallaLioService.FolderItemType.Appointment;
      this.TasksFolders.Location = new System.Drawing.Point(9, 136);
      this.TasksFolders.Name = "TasksFolders";
      this.TasksFolders.Selected = false;
      this.TasksFolders.SharedFoldersEnabled = false;
      this.TasksFolders.Size = new System.Drawing.Size(472, 22);
      this.TasksFolders.TabIndex = 42;
      // 
      // NotesFolders
      // 
      this.NotesFolders.CurrentAccount = null;
      this.NotesFolders.FolderInfo = null;
      this.NotesFolders.ItemType = WelveVex.ZallaLioService.FolderItemType.Appointment;
      this.NotesFolders.Location = new System.Drawing.Point(9, 160);
      this.NotesFolders.Name = "NotesFolders";
      this.NotesFolders.Selected = false;
      this.NotesFolders.SharedFoldersEnabled = false;
      this.NotesFolders.Size = new System.Drawing.Size(472, 22);
      this.NotesFolders.TabIndex = 43;
      // 
      // CalendarFolders
      // 
      this.CalendarFolders.CurrentAccount = null;
      this.CalendarFolders.FolderInfo = null;
      this.CalendarFolders.ItemType = WelveVex.ZallaLioService.FolderItemType.Appointment;
      this.CalendarFolders.Location = new System.Drawing.Point(9, 88);
      this.CalendarFolders.Name = "CalendarFolders";
      this.CalendarFolders.Selected = false;
      this.CalendarFolders.SharedFoldersEnabled = false;
      this.CalendarFolders.Size = new System.Drawing.Size(472, 22);
      this.CalendarFolders.TabIndex = 40;
      // 
      // ContactsFolders
      // 
      this.ContactsFolders.CurrentAccount = null;
      this.ContactsFolders.FolderInfo = null;
      this.ContactsFolders.ItemType = WelveVex.ZallaLioService.FolderItemType.Appointment;
      this.ContactsFolders.Location = new System.Drawing.Point(9, 112);
      this.ContactsFolders.Name = "ContactsFolders";
      this.ContactsFolders.Selected = false;
      this.ContactsFolders.SharedFoldersEnabled = false;
      this.ContactsFolders.Size = new System.Drawing.Size(472, 22);
      this.ContactsFolders.TabIndex = 41;
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(297, 72);
      this.label6.Name = "label6";
      this.label6.TabIndex = 39;
      this.label6.Text = "Outlook:";
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(105, 72);
      this.label5.Name = "label5";
      this.label5.TabIndex = 38;
      this.label5.Text = "ZallaLio:";
      // 
      // StatusPage
      // 
      this.StatusPage.Controls.Add(this.label19);
      this.StatusPage.Controls.Add(this.ServerReport);
      this.StatusPage.Controls.Add(this.label18);
      this.StatusPage.Controls.Add(this.ServerConnection);
      this.StatusPage.Controls.Add(this.panel1);
      this.StatusPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.StatusPage.IsFinishPage = false;
      this.StatusPage.Location = new System.Drawing.Point(0, 0);
      this.StatusPage.Name = "StatusPage";
      this.StatusPage.Size = new System.Drawing.Size(490, 232);
      this.StatusPage.TabIndex = 4;
      this.StatusPage.ShowFromNext += new System.EventHandler(this.StatusPage_ShowFromNext);
      // 
      // label19
      // 
      this.label19.Location = new System.Drawing.Point(248, 64);
      this.label19.Name = "label19";
      this.label19.TabIndex = 45;
      this.label19.Text = "Server Report:";
      // 
      // ServerReport
      // 
      this.ServerReport.BackColor = System.Drawing.SystemColors.Control;
      this.ServerReport.Location = new System.Drawing.Point(248, 88);
      this.ServerReport.Name = "ServerReport";
      this.ServerReport.ReadOnly = true;
      this.ServerReport.Size = new System.Drawing.Size(232, 128);
      this.ServerReport.TabIndex = 44;
      this.ServerReport.Text = "";
      // 
      // label18
      // 
      this.label18.Location = new System.Drawing.Point(8, 64);
      this.label18.Name = "label18";
      this.label18.TabIndex = 43;
      this.label18.Text = "Server Query:";
      // 
      // ServerConnection
      // 
      this.ServerConnection.BackColor = System.Drawing.SystemColors.Control;
      this.ServerConnection.Location = new System.Drawing.Point(8, 88);
      this.ServerConnection.Name = "ServerConnection";
      this.ServerConnection.ReadOnly = true;
      this.ServerConnection.Size = new System.Drawing.Size(216, 128);
      this.ServerConnection.TabIndex = 42;
      this.ServerConnection.Text = "";
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.Window;
      this.panel1.Controls.Add(this.label8);
      this.panel1.Controls.Add(this.label13);
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(608, 56);
      this.panel1.TabIndex = 39;
      // 
      // label8
      // 
      this.label8.Location = new System.Drawing.Point(32, 24);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(376, 16);
      this.label8.TabIndex = 1;
      this.label8.Text = "Displays ZallaLio server status and capabilities.";
      // 
      // label13
      // 
      this.label13.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label13.Location = new System.Drawing.Point(8, 8);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(168, 24);
      this.label13.TabIndex = 0;
      this.label13.Text = "ZallaLio Server Status";
      // 
      // ServerPage
      // 
      this.ServerPage.Controls.Add(this.panel4);
      this.ServerPage.Controls.Add(this.Password);
      this.ServerPage.Controls.Add(this.label4);
      this.ServerPage.Controls.Add(this.Username);
      this.ServerPage.Controls.Add(this.label3);
      this.ServerPage.Controls.Add(this.ZallaLioAddress);
      this.ServerPage.Controls.Add(this.label2);
      this.ServerPage.Controls.Add(this.AccountName);
      this.ServerPage.Controls.Add(this.label1);
      this.ServerPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ServerPage.IsFinishPage = false;
      this.ServerPage.Location = new System.Drawing.Point(0, 0);
      this.ServerPage.Name = "ServerPage";
      this.ServerPage.Size = new System.Drawing.Size(490, 232);
      this.ServerPage.TabIndex = 0;
      this.ServerPage.CloseFromBack += new WelveVex.Gui.Wizard.PageEventHandler(this.DetailsWizardPage_CloseFromBack);
      this.ServerPage.ShowFromBack += new System.EventHandler(this.DetailsWizardPage_ShowFromBack);
      // 
      // panel4
      // 
      this.panel4.BackColor = System.Drawing.SystemColors.Window;
      this.panel4.Controls.Add(this.label9);
      this.panel4.Controls.Add(this.label10);
      this.panel4.Location = new System.Drawing.Point(0, 0);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(608, 56);
      this.panel4.TabIndex = 38;
      // 
      // label9
      // 
      this.label9.Location = new System.Drawing.Point(32, 24);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(376, 16);
      this.label9.TabIndex = 1;
      this.label9.Text = "Enter the settings for the ZallaLio server you are using.";
      // 
      // label10
      // 
      this.label10.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label10.Location = new System.Drawing.Point(8, 8);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(168, 24);
      this.label10.TabIndex = 0;
      this.label10.Text = "ZallaLio Server";
      // 
      // Password
      // 
      this.Password.Location = new System.Drawing.Point(216, 160);
      this.Password.Name = "Password";
      this.Password.PasswordChar = '*';
      this.Password.Size = new System.Drawing.Size(96, 21);
      this.Password.TabIndex = 7;
      this.Password.Text = "";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(216, 144);
      this.label4.Name = "label4";
      this.label4.TabIndex = 6;
      this.label4.Text = "Password:";
      // 
      // Username
      // 
      this.Username.Location = new System.Drawing.Point(8, 160);
      this.Username.Name = "Username";
      this.Username.Size = new System.Drawing.Size(200, 21);
      this.Username.TabIndex = 5;
      this.Username.Text = "";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 144);
      this.label3.Name = "label3";
      this.label3.TabIndex = 4;
      this.label3.Text = "Email Address:";
      // 
      // ZallaLioAddress
      // 
      this.ZallaLioAddress.Location = new System.Drawing.Point(8, 120);
      this.ZallaLioAddress.Name = "ZallaLioAddress";
      this.ZallaLioAddress.Size = new System.Drawing.Size(304, 21);
      this.ZallaLioAddress.TabIndex = 3;
      this.ZallaLioAddress.Text = "";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 104);
      this.label2.Name = "label2";
      this.label2.TabIndex = 2;
      this.label2.Text = "ZallaLio URL:";
      // 
      // AccountName
      // 
      this.AccountName.Location = new System.Drawing.Point(8, 80);
      this.AccountName.Name = "AccountName";
      this.AccountName.Size = new System.Drawing.Size(160, 21);
      this.AccountName.TabIndex = 1;
      this.AccountName.Text = "";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 64);
      this.label1.Name = "label1";
      this.label1.TabIndex = 0;
      this.label1.Text = "Display Name:";
      // 
      // DummyWizardPage
      // 
      this.DummyWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.DummyWizardPage.IsFinishPage = false;
      this.DummyWizardPage.Location = new System.Drawing.Point(0, 0);
      this.DummyWizardPage.Name = "DummyWizardPage";
      this.DummyWizardPage.Size = new System.Drawing.Size(490, 232);
      this.DummyWizardPage.TabIndex = 3;
      this.DummyWizardPage.Visible = false;
      // 
      // AccountsPage
      // 
      this.AccountsPage.Controls.Add(this.panel2);
      this.AccountsPage.Controls.Add(this.LoggingCheck);
      this.AccountsPage.Controls.Add(this.RemoveAccount);
      this.AccountsPage.Controls.Add(this.AddAccount);
      this.AccountsPage.Controls.Add(this.ChangeAccount);
      this.AccountsPage.Controls.Add(this.AccountsView);
      this.AccountsPage.Controls.Add(this.label7);
      this.AccountsPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.AccountsPage.IsFinishPage = false;
      this.AccountsPage.Location = new System.Drawing.Point(0, 0);
      this.AccountsPage.Name = "AccountsPage";
      this.AccountsPage.Size = new System.Drawing.Size(490, 232);
      this.AccountsPage.TabIndex = 2;
      this.AccountsPage.ShowFromBack += new System.EventHandler(this.AccountsWizardPage_ShowFromBack);
      this.AccountsPage.CloseFromNext += new WelveVex.Gui.Wizard.PageEventHandler(this.AccountsWizardPage_CloseFromNext);
      this.AccountsPage.ShowFromNext += new System.EventHandler(this.AccountsWizardPage_ShowFromNext);
      this.AccountsPage.CloseFromBack += new WelveVex.Gui.Wizard.PageEventHandler(this.AccountsWizardPage_CloseFromBack);
      // 
      // panel2
      // 
      this.panel2.BackColor = System.Drawing.SystemColors.Window;
      this.panel2.Controls.Add(this.label11);
      this.panel2.Controls.Add(this.label12);
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(608, 56);
      this.panel2.TabIndex = 6;
      // 
      // label11
      // 
      this.label11.Location = new System.Drawing.Point(32, 24);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(376, 16);
      this.label11.TabIndex = 1;
      this.label11.Text = "You can select an account and change its settings or remove it.";
      // 
      // label12
      // 
      this.label12.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label12.Location = new System.Drawing.Point(8, 8);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(168, 24);
      this.label12.TabIndex = 0;
      this.label12.Text = "ZallaLio Accounts";
      // 
      // LoggingCheck
      // 
      this.LoggingCheck.Location = new System.Drawing.Point(384, 200);
      this.LoggingCheck.Name = "LoggingCheck";
      this.LoggingCheck.TabIndex = 5;
      this.LoggingCheck.Text = "Enable Logging";
      // 
      // RemoveAccount
      // 
      this.RemoveAccount.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.RemoveAccount.Location = new System.Drawing.Point(384, 152);
      this.RemoveAccount.Name = "RemoveAccount";
      this.RemoveAccount.TabIndex = 4;
      this.RemoveAccount.Text = "Remove";
      this.RemoveAccount.Click += new System.EventHandler(this.RemoveAccount_Click);
      // 
      // AddAccount
      // 
      this.AddAccount.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.AddAccount.Location = new System.Drawing.Point(384, 120);
      this.AddAccount.Name = "AddAccount";
      this.AddAccount.TabIndex = 3;
      this.AddAccount.Text = "Add...";
      this.AddAccount.Click += new System.EventHandler(this.AddAccount_Click);
      // 
      // ChangeAccount
      // 
      this.ChangeAccount.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.ChangeAccount.Location = new System.Drawing.Point(384, 88);
      this.ChangeAccount.Name = "ChangeAccount";
      this.ChangeAccount.TabIndex = 2;
      this.ChangeAccount.Text = "Change...";
      this.ChangeAccount.Click += new System.EventHandler(this.ChangeAccount_Click);
      // 
      // AccountsView
      // 
      this.AccountsView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                    this.NameColumn,
                                                                                    this.AccountColumn});
      this.AccountsView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.AccountsView.FullRowSelect = true;
      this.AccountsView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.AccountsView.HideSelection = false;
      this.AccountsView.Location = new System.Drawing.Point(8, 88);
      this.AccountsView.MultiSelect = false;
      this.AccountsView.Name = "AccountsView";
      this.AccountsView.Size = new System.Drawing.Size(368, 136);
      this.AccountsView.TabIndex = 1;
      this.AccountsView.View = System.Windows.Forms.View.Details;
      this.AccountsView.DoubleClick += new System.EventHandler(this.AccountsView_DoubleClick);
      // 
      // NameColumn
      // 
      this.NameColumn.Text = "Name";
      this.NameColumn.Width = 175;
      // 
      // AccountColumn
      // 
      this.AccountColumn.Text = "Account";
      this.AccountColumn.Width = 175;
      // 
      // label7
      // 
      this.label7.Location = new System.Drawing.Point(8, 72);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(256, 23);
      this.label7.TabIndex = 0;
      this.label7.Text = "ZallaLio will synchronize with these accounts.";
      // 
      // SettingsPage
      // 
      this.SettingsPage.Controls.Add(this.panel5);
      this.SettingsPage.Controls.Add(this.groupBox1);
      this.SettingsPage.Controls.Add(this.groupBox2);
      this.SettingsPage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.SettingsPage.IsFinishPage = false;
      this.SettingsPage.Location = new System.Drawing.Point(0, 0);
      this.SettingsPage.Name = "SettingsPage";
      this.SettingsPage.Size = new System.Drawing.Size(490, 232);
      this.SettingsPage.TabIndex = 6;
      this.SettingsPage.CloseFromNext += new WelveVex.Gui.Wizard.PageEventHandler(this.SettingsPage_CloseFromNext);
      // 
      // panel5
      // 
      this.panel5.BackColor = System.Drawing.SystemColors.Window;
      this.panel5.Controls.Add(this.label16);
      this.panel5.Controls.Add(this.label17);
      this.panel5.Location = new System.Drawing.Point(0, 0);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(608, 56);
      this.panel5.TabIndex = 39;
      // 
      // label16
      // 
      this.label16.Location = new System.Drawing.Point(32, 24);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(376, 16);
      this.label16.TabIndex = 1;
      this.label16.Text = "Select additional options for automatic syncronization.";
      // 
      // label17
      // 
      this.label17.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.label17.Location = new System.Drawing.Point(8, 8);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(168, 24);
      this.label17.TabIndex = 0;
      this.label17.Text = "Additional Settings";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.SyncStartupNever);
      this.groupBox1.Controls.Add(this.SyncStartupPrompt);
      this.groupBox1.Controls.Add(this.SyncStartupAlways);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox1.Location = new System.Drawing.Point(16, 64);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(200, 96);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Syncronize at Startup";
      // 
      // SyncStartupNever
      // 
      this.SyncStartupNever.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncStartupNever.Location = new System.Drawing.Point(16, 64);
      this.SyncStartupNever.Name = "SyncStartupNever";
      this.SyncStartupNever.TabIndex = 3;
      this.SyncStartupNever.Text = "Never";
      // 
      // SyncStartupPrompt
      // 
      this.SyncStartupPrompt.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncStartupPrompt.Location = new System.Drawing.Point(16, 40);
      this.SyncStartupPrompt.Name = "SyncStartupPrompt";
      this.SyncStartupPrompt.TabIndex = 2;
      this.SyncStartupPrompt.Text = "Prompt";
      // 
      // SyncStartupAlways
      // 
      this.SyncStartupAlways.Checked = true;
      this.SyncStartupAlways.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncStartupAlways.Location = new System.Drawing.Point(16, 16);
      this.SyncStartupAlways.Name = "SyncStartupAlways";
      this.SyncStartupAlways.TabIndex = 1;
      this.SyncStartupAlways.TabStop = true;
      this.SyncStartupAlways.Text = "Always";
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.SyncShutdownNever);
      this.groupBox2.Controls.Add(this.SyncShutdownPrompt);
      this.groupBox2.Controls.Add(this.SyncShutdownAlways);
      this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox2.Location = new System.Drawing.Point(232, 64);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(200, 96);
      this.groupBox2.TabIndex = 1;
      this.groupBox2.TabStop = false;
      this.groupBox2.Text = "Syncronize at Shutdown";
      // 
      // SyncShutdownNever
      // 
      this.SyncShutdownNever.Checked = true;
      this.SyncShutdownNever.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncShutdownNever.Location = new System.Drawing.Point(16, 64);
      this.SyncShutdownNever.Name = "SyncShutdownNever";
      this.SyncShutdownNever.TabIndex = 3;
      this.SyncShutdownNever.TabStop = true;
      this.SyncShutdownNever.Text = "Never";
      // 
      // SyncShutdownPrompt
      // 
      this.SyncShutdownPrompt.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncShutdownPrompt.Location = new System.Drawing.Point(16, 40);
      this.SyncShutdownPrompt.Name = "SyncShutdownPrompt";
      this.SyncShutdownPrompt.TabIndex = 2;
      this.SyncShutdownPrompt.Text = "Prompt";
      // 
      // SyncShutdownAlways
      // 
      this.SyncShutdownAlways.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.SyncShutdownAlways.Location = new System.Drawing.Point(16, 16);
      this.SyncShutdownAlways.Name = "SyncShutdownAlways";
      this.SyncShutdownAlways.TabIndex = 1;
      this.SyncShutdownAlways.Text = "Always";
      // 
      // Errors
      // 
      this.Errors.ContainerControl = this;
      // 
      // SettingsWizard
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(490, 280);
      this.Controls.Add(this.WizardControl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SettingsWizard";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = "Account Settings";
      this.Load += new System.EventHandler(this.SettingsWizard_Load);
      this.WizardControl.ResumeLayout(false);
      this.FoldersPage.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.StatusPage.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ServerPage.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.AccountsPage.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.SettingsPage.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.groupBox2.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// The designer gives every folder row the Appointment item type, so each row's caption and
    /// item type are set here. The wizard then jumps straight to AccountsPage.
    /// </summary>
    private void SettingsWizard_Load( object sender, System.EventArgs e )
    {
      CalendarFolders.Text = "Calendars";
      CalendarFolders.ItemType = FolderItemType.Appointment;
      ContactsFolders.Text = "Contacts";
      ContactsFolders.ItemType = FolderItemType.Contact;
      NotesFolders.Text = "Notes";
      NotesFolders.ItemType = FolderItemType.Note;
      TasksFolders.Text = "Tasks";
      TasksFolders.ItemType = FolderItemType.Task;
      // Jumping forward raises AccountsPage's ShowFromNext, which turns off Back and fills the
      // list.
      WizardControl.NextTo( AccountsPage );
    }
    #region Events

    private void ChangeAccount_Click( object sender, System.EventArgs e )
    {
      Change();
    }

    private void AccountsView_DoubleClick( object sender, System.EventArgs e )
    {
      Change();
    }

    /// <summary>
    /// Back from AccountsPage runs AccountsWizardPage_CloseFromBack, which edits the selected list
    /// item.
    /// </summary>
    private void Change()
    {
      WizardControl.Back();
    }

    private void AddAccount_Click( object sender, System.EventArgs e )
    {
      // With no selection, AccountsWizardPage_CloseFromBack creates a new SyncInfo instead of
      // editing an existing one.
      AccountsView.SelectedItems.Clear();
      WizardControl.Back();
    }

    private void RemoveAccount_Click( object sender, System.EventArgs e )
    {
      // Does nothing when no account is selected; otherwise it removes the account, saves at once
      // and rebuilds the list.
      if ( AccountsView.SelectedItems.Count != 0 )
      {
        SyncInfo currentAccount = (SyncInfo)AccountsView.SelectedItems[ 0 ].Tag;
        _accounts.RemoveEx( currentAccount );
        _accounts.Save();
        PopulateAccountsView();
      }
    }

    private void AccountsWizardPage_ShowFromNext( object sender, System.EventArgs e )
    {
      // On this page Back is reached only through the Change/Add buttons or a double-click, so the
      // wizard's own Back button is disabled here.
      WizardControl.BackEnabled = false;
      PopulateAccountsView();
    }

    private void AccountsWizardPage_ShowFromBack( object sender, System.EventArgs e )
    {
      WizardControl.BackEnabled = false;
      PopulateAccountsView();
    }

    /// <summary>
    /// Saves the logging choice to the shared settings, then sets the log level from the checkbox:
    /// -1000 when checked, int.MaxValue when not.
    /// </summary>
    private void AccountsWizardPage_CloseFromNext( object sender, PageEventArgs e )
    {
      PositionInfoClass currentSettings = Connect.Settings;
      currentSettings.IsLogging = LoggingCheck.Checked;
      currentSettings.Save();
      if ( LoggingCheck.Checked )
      {
        Log.LogLevel = -1000;
      }
      else
      {
        Log.LogLevel = int.MaxValue;
      }
    }

    private void AccountsWizardPage_CloseFromBack( object sender, PageEventArgs e )
    {
      // Back is turned on again for the detail pages, since it was turned off while AccountsPage
      // was shown.
      WizardControl.BackEnabled = true;
      if ( AccountsView.SelectedItems.Count == 0 )
      {
        _currentAccount = new SyncInfo();
      }
      else
      {
        _currentAccount = (SyncInfo)AccountsView.SelectedItems[ 0 ].Tag;
      }
      // The original is a copy of the account as it is now, so that GetAccount can tell which
      // folders the user changed; it shares the account's id mappings.
      System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer( typeof( SyncInfo ) );
      // The copy is serialized into memory, and the stream is rewound to position 0 so Deserialize
      // reads it from the start.
      System.IO.MemoryStream copy = new System.IO.MemoryStream();
      serializer.Serialize( copy, _currentAccount );
      copy.Position = 0;
      _originalAccount = (SyncInfo)serializer.Deserialize( copy );
      _originalAccount.GuidMapper = _currentAccount.GuidMapper;
      PopulateAccountDetails( _currentAccount );
      // Sends the wizard to ServerPage, not to the page before AccountsPage in page order.
      e.Page = ServerPage;
    }

    private void DetailsWizardPage_ShowFromBack( object sender, System.EventArgs e )
    {
      AccountName.Focus();
    }

    private void DetailsWizardPage_CloseFromBack( object sender, PageEventArgs e )
    {
      // Back from the first detail page returns to the accounts list, skipping the hidden
      // DummyWizardPage.
      e.Page = AccountsPage;
    }

    /// <summary>
    /// Next stays disabled unless both the connection and the login succeed. The DoEvents calls let
    /// each status line paint before the blocking network calls.
    /// </summary>
    private void StatusPage_ShowFromNext( object sender, System.EventArgs e )
    {
      System.Windows.Forms.Application.DoEvents();
      WizardControl.NextEnabled = false;
      System.Windows.Forms.Application.DoEvents();
      ServerConnection.Text = "Connecting...";
      System.Windows.Forms.Application.DoEvents();
      if ( CheckConnection() )
      {
        ServerConnection.AppendText( "Connected\n" );
      }
      else
      {
        ServerConnection.AppendText( "No Response\n");
        // Returns before the report is built, so a failed connection leaves the report empty and
        // Next disabled.
        return;
      }
      ServerConnection.AppendText( "Login..." );
      System.Windows.Forms.Application.DoEvents();
      if ( CheckCredentials() )
      {
        ServerConnection.AppendText( "Passed\n" );
        WizardControl.NextEnabled = true;
      }
      else
      {
        ServerConnection.AppendText( "Failed\n" );
      }
      // ü marks a feature as present and û as missing. Calendars, Contacts and Tasks always get ü,
      // while Notes and Shared Folders depend on HasNotes and HasShared.
      ServerReport.Text = "Version " + ServerVersion + "\n" +
        "ü\tCalendars\n" +
        "ü\tContacts\n" +
        ( HasNotes ? "ü" : "û" ) + "\tNotes\n" +
        "ü\tTasks\n" +
        ( HasShared ? "ü" : "û" ) + "\tShared Folders" ;
      System.Windows.Forms.Application.DoEvents();
      // Each marker character is then found in turn and drawn in 12-point Wingdings: red for û and
      // green for ü. Each search starts one past the last hit, and the loop ends when Find returns
      // -1.
      Font wingdings = new Font("Wingdings", 12);
      int index = ServerReport.Find("û", 0, RichTextBoxFinds.None);
      while ( index >= 0 )
      {
        ServerReport.Select(index, 1);
        ServerReport.SelectionFont = wingdings;
        ServerReport.SelectionColor = Color.Red;
        index = ServerReport.Find("û", index+1, RichTextBoxFinds.None);
      }
      index = ServerReport.Find("ü", 0, RichTextBoxFinds.None);
      while ( index >= 0 )
      {
        ServerReport.Select(index, 1);
        ServerReport.SelectionFont = wingdings;
        ServerReport.SelectionColor = Color.Green;
        index = ServerReport.Find("ü", index+1, RichTextBoxFinds.None);
      }
    }

    private void SettingsPage_CloseFromNext( object sender, PageEventArgs e )
    {
      // For a new account (nothing selected in the list) the edited object is added to the
      // collection. For an existing one it is already in the collection, so only Save is needed.
      if ( ValidateAccount() )
      {
        _currentAccount = GetAccount();
        if ( AccountsView.SelectedItems.Count == 0 )
        {
          _accounts.Add( _currentAccount );
        }
        _accounts.Save();
      }
      else
      {
        // On validation failure the wizard returns to ServerPage, where the error icons are shown.
        e.Page = ServerPage;
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Populates the accounts view that has all the ZallaLio accounts stored in Outlook.
    /// </summary>
    private void PopulateAccountsView()
    {
      // Rebuilds the list from scratch; each item's Tag holds its SyncInfo, which the Change,
      // Remove and CloseFromBack handlers read back.
      AccountsView.Items.Clear();
      ListViewItem listItem;
      foreach ( SyncInfo account in _accounts )
      {
        listItem = new ListViewItem( account.Name );
        listItem.SubItems.Add( account.Username );
        listItem.Tag = account;
        AccountsView.Items.Add( listItem );
      }
      AccountsView.Focus();
      if ( AccountsView.Items.Count > 0 )
      {
        // Selecting the first item lets Change and Remove act right away; with an empty collection
        // nothing is selected, so Back creates a new account.
        AccountsView.Items[ 0 ].Selected = true;
      }
      LoggingCheck.Checked = Connect.Settings.IsLogging;
    }

    private void PopulateAccountDetails( SyncInfo currentAccount )
    {
      // Clears error icons left over from an earlier validation; label5 is the anchor used for the
      // folder error.
      Errors.SetError( AccountName, "" );
      Errors.SetError( ZallaLioAddress, "" );
      Errors.SetError( Username, "" );
      Errors.SetError( label5, "" );

      AccountName.Text = currentAccount.Name;
      ZallaLioAddress.Text = currentAccount.Url;
      Username.Text = currentAccount.Username;
      Password.Text = currentAccount.Password;

      CalendarFolders.FolderInfo = currentAccount.CalendarFolderInfo;
      CalendarFolders.Selected = currentAccount.Calendars;

      ContactsFolders.FolderInfo = currentAccount.ContactFolderInfo;
      ContactsFolders.Selected = currentAccount.Contacts;

      NotesFolders.FolderInfo = currentAccount.NoteFolderInfo;
      NotesFolders.Selected = currentAccount.Notes;

      TasksFolders.FolderInfo = currentAccount.TaskFolderInfo;
      TasksFolders.Selected = currentAccount.Tasks;

      // Reads _currentAccount rather than the parameter; its one caller passes _currentAccount, so
      // both are the same object.
      switch( _currentAccount.SyncStartup )
      {
        case SyncInfo.SyncTime.Always:
          SyncStartupAlways.Checked = true;
          break;
        case SyncInfo.SyncTime.Prompt:
          SyncStartupPrompt.Checked = true;
          break;
        case SyncInfo.SyncTime.Never:
          SyncStartupNever.Checked = true;
          break;
      }

      switch( _currentAccount.SyncShutdown )
      {
        case SyncInfo.SyncTime.Always:
          SyncShutdownAlways.Checked = true;
          break;
        case SyncInfo.SyncTime.Prompt:
          SyncShutdownPrompt.Checked = true;
          break;
        case SyncInfo.SyncTime.Never:
          SyncShutdownNever.Checked = true;
          break;
      }
    }

    /// <summary>
    /// Gets the current account based on the wizard set values.
    /// </summary>
    /// <returns>SyncInfo object with the settings specified in wizard.</returns>
    private SyncInfo GetAccount()
    {
      // Writes into the same object as _currentAccount rather than a copy. ValidateAccount and
      // CheckCredentials also call this, so field values reach the account before the final save.
      SyncInfo currentAccount = _currentAccount;
      // Takes the mapper from the snapshot, which is the same mapper object that
      // AccountsWizardPage_CloseFromBack shared with it.
      currentAccount.GuidMapper = _originalAccount.GuidMapper;
      currentAccount.Name = AccountName.Text;
      currentAccount.Url = ZallaLioAddress.Text;
      currentAccount.Username = Username.Text;
      currentAccount.Password = Password.Text;

      currentAccount.Calendars = CalendarFolders.Selected;
      // Mappings for a folder type are cleared only when that type stays selected and its EntryID
      // differs from the snapshot. For example, choosing a new calendar folder clears the Calendar
      // mappings and leaves the Contact, Note and Task mappings alone.
      if ( currentAccount.Calendars )
      {
        currentAccount.CalendarFolderInfo = CalendarFolders.FolderInfo;
        if ( CalendarFolders.FolderInfo.EntryID != _originalAccount.CalendarFolderInfo.EntryID )
        {
          currentAccount.GuidMapper.Clear( GuidMapType.Calendar );
        }
      }
      else
      {
        // Deselecting a type drops its folder info but keeps its id mappings.
        currentAccount.CalendarFolderInfo = null;
      }

      currentAccount.Contacts = ContactsFolders.Selected;
      if ( currentAccount.Contacts )
      {
        currentAccount.ContactFolderInfo = ContactsFolders.FolderInfo;
        if ( ContactsFolders.FolderInfo.EntryID != _originalAccount.ContactFolderInfo.EntryID )
        {
          currentAccount.GuidMapper.Clear( GuidMapType.Contact );
        }
      }
      else
      {
        currentAccount.ContactFolderInfo = null;
      }

      currentAccount.Notes = NotesFolders.Selected;
      if ( currentAccount.Notes )
      {
        currentAccount.NoteFolderInfo = NotesFolders.FolderInfo;
        if ( NotesFolders.FolderInfo.EntryID != _originalAccount.NoteFolderInfo.EntryID )
        {
          currentAccount.GuidMapper.Clear( GuidMapType.Note );
        }
      }
      else
      {
        currentAccount.NoteFolderInfo = null;
      }

      currentAccount.Tasks = TasksFolders.Selected;
      if ( currentAccount.Tasks )
      {
        currentAccount.TaskFolderInfo = TasksFolders.FolderInfo;
        if ( TasksFolders.FolderInfo.EntryID != _originalAccount.TaskFolderInfo.EntryID )
        {
          currentAccount.GuidMapper.Clear( GuidMapType.Task );
        }
      }
      else
      {
        currentAccount.TaskFolderInfo = null;
      }

      // Each group of three radio buttons has only one checked, so exactly one assignment per
      // group takes effect.
      if ( SyncStartupAlways.Checked )
      {
        currentAccount.SyncStartup = SyncInfo.SyncTime.Always;
      }
      if ( SyncStartupPrompt.Checked )
      {
        currentAccount.SyncStartup = SyncInfo.SyncTime.Prompt;
      }
      if ( SyncStartupNever.Checked )
      {
        currentAccount.SyncStartup = SyncInfo.SyncTime.Never;
      }
      if ( SyncShutdownAlways.Checked )
      {
        currentAccount.SyncShutdown = SyncInfo.SyncTime.Always;
      }
      if ( SyncShutdownPrompt.Checked )
      {
        currentAccount.SyncShutdown = SyncInfo.SyncTime.Prompt;
      }
      if ( SyncShutdownNever.Checked )
      {
        currentAccount.SyncShutdown = SyncInfo.SyncTime.Never;
      }
      return currentAccount;
    }

    private void SetPosition( Microsoft.Office.Interop.Outlook.Explorer currentExplorer )
    {
      // Centres the form over the Outlook window. For example, with Left 100, Width 800 and a form
      // width of 490: 100 + 400 - 245 = 255.
      this.Left = currentExplorer.Left + currentExplorer.Width / 2 - this.Width / 2;
      this.Top = currentExplorer.Top + currentExplorer.Height / 2 - this.Height / 2;
    }

    private bool ValidateAccount()
    {
      bool validationPassed = true;
      // Every check runs even after an earlier one fails, so all faulty fields get their error
      // icons together.
      if ( AccountName.Text == "" )
      {
        Errors.SetError( AccountName, "Name cannot be blank" );
        validationPassed = false;
      }
      else
      {
        Errors.SetError( AccountName, "" );
      }

      string url = ZallaLioAddress.Text;
      url = url.Trim();
      url = url.Replace( @"\", @"/" );
      if ( !url.StartsWith( "http://" ) &&
           !url.StartsWith( "https://" ) )
      {
        Errors.SetError( ZallaLioAddress, "URL should start with 'http://' or 'https://'" );
        validationPassed = false;
      }
      else
      {
        Errors.SetError( ZallaLioAddress, "" );
      }
      ZallaLioAddress.Text = url;

      if ( Username.Text == "" )
      {
        Errors.SetError( Username, "Email Address cannot be blank" );
        validationPassed = false;
      }
      else
      {
        Errors.SetError( Username, "" );
      }

      // The folder check uses the normalized address and the account just built from the form by
      // GetAccount.
      IZallaLioServer server = ServerManager.CreateServer( new Uri( ZallaLioAddress.Text ) );
      SyncInfo account = GetAccount();
      if ( !server.IsValidFolders( account ) )
      {
        Errors.SetError( label5, "Invalid folders" );
        validationPassed = false;
      }
      else
      {
        Errors.SetError( label5, "" );
      }
      return validationPassed;
    }

    private void SetDefaultFolders( IZallaLioServer server, SyncInfo currentAccount )
    {
    }

    /// <summary>
    /// Returns false when the address does not parse as a Uri or the server throws a WebException.
    /// On success it records the version and the notes and shared-folder capabilities, and enables
    /// shared folders on every folder row according to the server.
    /// </summary>
    private bool CheckConnection()
    {
      Uri url = null;
      bool returnResult = false;
      try
      {
        url = new Uri( ZallaLioAddress.Text );
      }
      catch ( System.UriFormatException )
      {
      }
      if ( url != null )
      {
        ServiceWrapper service = new ServiceWrapper( url );
        try
        {
          // The version is fetched first; if that call throws, the capability flags and the folder
          // rows keep their earlier values.
          ServerVersion = service.Service.VersionNumber();
          IZallaLioServer server = ServerManager.CreateServer( url );
          HasNotes = server.HasNotes();
          HasShared = server.IsShareFoldersEnabled();

          CalendarFolders.SharedFoldersEnabled = server.IsShareFoldersEnabled();
          ContactsFolders.SharedFoldersEnabled = server.IsShareFoldersEnabled();
          NotesFolders.SharedFoldersEnabled = server.IsShareFoldersEnabled();
          TasksFolders.SharedFoldersEnabled = server.IsShareFoldersEnabled();
          returnResult = true;
        }
        catch ( System.Net.WebException )
        {
        }
      }
      return returnResult;
    }

    /// <summary>
    /// Runs CheckConnection again before logging in. Any exception not caught inside, including a
    /// bad address, makes it return false.
    /// </summary>
    public bool CheckCredentials()
    {
      try
      {
        bool credentialsOK = false;
        if ( CheckConnection() )
        {
          // An empty email address fails without contacting the server.
          if ( Username.Text.Length > 0 )
          {
            ServiceWrapper service = new ServiceWrapper( new Uri( ZallaLioAddress.Text ) );
            try
            {
              GenericResult result = service.Service.Login( Username.Text, Password.Text );
              if ( result.Result )
              {
                // After a successful login the form values go into the account. If SetDefaults
                // returns true, the filled folder choices are copied back into the four folder
                // rows.
                _currentAccount = GetAccount();
                if ( _currentAccount.SetDefaults() )
                {
                  CalendarFolders.FolderInfo = _currentAccount.CalendarFolderInfo;
                  CalendarFolders.Selected = _currentAccount.Calendars;
                  ContactsFolders.FolderInfo = _currentAccount.ContactFolderInfo;
                  ContactsFolders.Selected = _currentAccount.Contacts;
                  NotesFolders.FolderInfo = _currentAccount.NoteFolderInfo;
                  NotesFolders.Selected = _currentAccount.Notes;
                  TasksFolders.FolderInfo = _currentAccount.TaskFolderInfo;
                  TasksFolders.Selected = _currentAccount.Tasks;
                }
                // The folder rows get the account whether or not defaults were applied.
                CalendarFolders.CurrentAccount = _currentAccount;
                ContactsFolders.CurrentAccount = _currentAccount;
                NotesFolders.CurrentAccount = _currentAccount;
                TasksFolders.CurrentAccount = _currentAccount;
                credentialsOK = true;
              }
            }
            catch ( System.Net.WebException )
            {
            }
          }
        }
        return credentialsOK;
      }
      catch
      {
        return false;
      }
    }
    #endregion

    private void WizardControl_Load(object sender, System.EventArgs e)
    {
    
    }
  }
}
