/*
 * Shows a progress window for one account's sync between Outlook and a ZallaLio web service, run
 * as a fixed chain of stages that each write their state into a row of the list view. After the
 * form loads, a one-shot timer calls SyncThread on the UI thread. SyncThread builds the service
 * URL, runs DoConnect, DoLogin and CheckLicense, fetches item counts, then syncs contacts,
 * calendars, tasks and notes in that order, stopping at the first failing gate stage. Because the
 * work blocks the UI thread, DoEvents calls inside it and a 1 ms pump timer keep the window and
 * Cancel button responsive, and cancellation is only a flag checked between stages. The caller
 * must set applicationObject and syncInfo before showing the form; when the run ends the button
 * becomes Finish, and the window either closes itself or, after a real error, raises Error and
 * stays open.
 */
namespace WelveVex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Outlook;
    using WelveVex.ZallaLioService;
    using Application = System.Windows.Forms.Application;
    using Exception = System.Exception;
    using Timer = System.Windows.Forms.Timer;
    using View = System.Windows.Forms.View;

    public class Status : Form
    {
        private Panel AccountsPanel;
        private Panel panel3;
        private Panel panel2;
        private Label label8;
        private Label label7;
        private ProgressBar progressBar1;
        private Button button2;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private IContainer components;
        private Microsoft.Office.Interop.Outlook.Application _applicationObject;
        private SyncInfo _syncInfo;
        private Label txtStatus;
        private Button btnCancelFinish;
        /// <summary>
        /// Finished turns true only near the end of SyncThread; until then a close or a button
        /// click is treated as a cancel request.
        /// </summary>
        private bool _finished;
        /// <summary>
        /// Canceled is only a request flag: no stage is interrupted midway, SyncThread reads it
        /// between stages.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Errored is set by any failing gate stage and also by a cancel, because the cancel path
        /// throws and lands in SyncThread's general catch.
        /// </summary>
        private bool _errored;
        /// <summary>
        /// One row per stage, created at the start of SyncThread; every stage method writes into
        /// SubItems[1] of these rows, so none of them may run before the rows exist.
        /// </summary>
        private ListViewItem Connecting;
        private ListViewItem Login;
        private ListViewItem License;
        private ListViewItem Contact;
        private ListViewItem Calendar;
        private ListViewItem Task;
        private ListViewItem NoteView;
        private Thread syncThread;
        public string _path;
        private Timer timer1;
        private Timer timer2;
        /// <summary>
        /// Set true when an instance is constructed and false again on a finished close or in the
        /// finalizer.
        /// </summary>
        public static bool Active;
        private EventHandler errorHandlers;
        /// <summary>
        /// Re-entrancy guard for timer2_Tick, since Application.DoEvents can dispatch another tick
        /// of the same timer, which must not start a nested pump.
        /// </summary>
        private bool doingEvents;
        /// <summary>
        /// Handlers live in errorHandlers and are combined or removed under a lock on the form, so
        /// subscriptions from different threads don't overwrite each other; ErrorEvent invokes the
        /// stored list.
        /// </summary>
        public event EventHandler Error
        {
            add
            {
                lock (this)
                {
                    this.errorHandlers = (EventHandler)Delegate.Combine(this.errorHandlers, value);
                }
            }
            remove
            {
                lock (this)
                {
                    this.errorHandlers = (EventHandler)Delegate.Remove(this.errorHandlers, value);
                }
            }
        }
        public bool Errored
        {
            get
            {
                return this._errored;
            }
            set
            {
                this._errored = value;
            }
        }
        public bool Canceled
        {
            get
            {
                return this._canceled;
            }
            set
            {
                this._canceled = value;
            }
        }
        public bool Finished
        {
            get
            {
                return this._finished;
            }
            set
            {
                this._finished = value;
            }
        }
        /// <summary>
        /// Must be set before the form loads; SyncThread takes the MAPI namespace from it and
        /// clears it once the run is over.
        /// </summary>
        public Microsoft.Office.Interop.Outlook.Application applicationObject
        {
            get
            {
                return this._applicationObject;
            }
            set
            {
                this._applicationObject = value;
            }
        }
        /// <summary>
        /// Supplies the account name, URL, credentials, per-type flags and folders, and the GUID
        /// mapper; it must be set before Load, which reads Name for the title.
        /// </summary>
        public SyncInfo syncInfo
        {
            get
            {
                return this._syncInfo;
            }
            set
            {
                this._syncInfo = value;
            }
        }

        /// <summary>
        /// Marks a status window as active, builds the controls and positions the window by hand,
        /// since StartPosition is Manual: centred over the active Outlook explorer when one exists,
        /// otherwise over the primary screen.
        /// </summary>
        public Status()
        {
            Active = true;

            this.InitializeComponent();

            Explorer activeExplorer = Connect.applicationObject.ActiveExplorer();

            if (activeExplorer == null) {
                this.Left = Screen.PrimaryScreen.Bounds.Width / 2 - (this.Width / 2);
                this.Top = Screen.PrimaryScreen.Bounds.Height / 2 - (this.Height / 2);
            }
            else {
                // Example: an explorer with Left 100 and Width 1000 and a form 540 wide gives Left
                // = 100 + 500 - 270 = 330; Top is worked out the same way.
                this.Left = (activeExplorer.Left + (activeExplorer.Width / 2)) - (this.Width / 2);
                this.Top = (activeExplorer.Top + (activeExplorer.Height / 2)) - (this.Height / 2);
            }

            // Replaces the designer's placeholder with "0 of 6 tasks completed successfully.".
            this.SetStatusText(0);
            
        }
        
        /// <summary>
        /// Clears Active if the form is collected without passing through a finished close.
        /// </summary>
        ~Status()
        {
            Active = false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer-style layout. The list view is disabled so it only displays; timer1 is created
        /// stopped at 500 ms and is started from Load, while timer2 is already enabled at 1 ms and
        /// keeps pumping messages until FormClosed stops it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Status));
            this.AccountsPanel = new Panel();
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.txtStatus = new Label();
            this.button2 = new Button();
            this.btnCancelFinish = new Button();
            this.progressBar1 = new ProgressBar();
            this.panel3 = new Panel();
            this.panel2 = new Panel();
            this.label8 = new Label();
            this.label7 = new Label();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.AccountsPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            base.SuspendLayout();

            this.AccountsPanel.Controls.Add(this.listView1);
            this.AccountsPanel.Controls.Add(this.txtStatus);
            this.AccountsPanel.Controls.Add(this.button2);
            this.AccountsPanel.Controls.Add(this.btnCancelFinish);
            this.AccountsPanel.Controls.Add(this.progressBar1);
            this.AccountsPanel.Controls.Add(this.panel3);
            this.AccountsPanel.Controls.Add(this.panel2);
            this.AccountsPanel.Location = new Point(0, 0);
            this.AccountsPanel.Name = "AccountsPanel";
            this.AccountsPanel.Size = new Size(528, 328);
            this.AccountsPanel.TabIndex = 0x25;

            this.listView1.BackColor = System.Drawing.SystemColors.Control;
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.listView1.Enabled = false;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.Location = new Point(8, 0x88);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(0x200, 160);
            this.listView1.TabIndex = 0x2b;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.columnHeader1.Text = "Task";
            this.columnHeader1.Width = 150;
            this.columnHeader2.Text = "Progress";
            this.columnHeader2.Width = 350;
            this.txtStatus.Location = new Point(0x10, 0x48);
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.Size = new Size(0x1a8, 0x10);
            this.txtStatus.TabIndex = 0x2a;
            this.txtStatus.Text = "{0} of {1} Tasks have completed successfully";
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Location = new Point(0x1c8, 0x60);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x40, 0x18);
            this.button2.TabIndex = 0x29;
            this.button2.Text = "Details";
            this.button2.Click += new EventHandler(this.button2_Click);
            this.btnCancelFinish.FlatStyle = FlatStyle.System;
            this.btnCancelFinish.Location = new Point(0x1c8, 0x40);
            this.btnCancelFinish.Name = "btnCancelFinish";
            this.btnCancelFinish.Size = new Size(0x40, 0x18);
            this.btnCancelFinish.TabIndex = 40;
            this.btnCancelFinish.Text = "Cancel";
            this.btnCancelFinish.Click += new EventHandler(this.btnCancelFinish_Click);
            this.progressBar1.Location = new Point(0x10, 0x68);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(0x1a8, 0x10);
            this.progressBar1.TabIndex = 0x27;
            this.panel3.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlDarkDark);
            this.panel3.Location = new Point(0, 0x38);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(680, 1);
            this.panel3.TabIndex = 0x26;
            this.panel2.BackColor = System.Drawing.Color.FromKnownColor(KnownColor.Window);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x260, 0x38);
            this.panel2.TabIndex = 1;
            this.label8.Location = new Point(0x20, 0x18);
            this.label8.Name = "label8";
            this.label8.Size = new Size(0x178, 0x10);
            this.label8.TabIndex = 1;
            this.label8.Text = "Please wait while ZallaLio and Outlook synchronize...";
            this.label7.Font = new System.Drawing.Font("Arial", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label7.Location = new Point(8, 8);
            this.label7.Name = "label7";
            this.label7.Size = new Size(0xf8, 0x18);
            this.label7.TabIndex = 0;
            this.label7.Text = "ZallaLio Synchronization";
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer2.Enabled = true;
            this.timer2.Interval = 1;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            base.AutoScaleBaseSize = new Size(5, 13);
            base.ClientSize = new Size(0x210, 0x133);
            base.Controls.Add(this.AccountsPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "Status";
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "Status";
            base.FormClosed += new FormClosedEventHandler(this.Status_FormClosed);
            base.Closing += new CancelEventHandler(this.Status_Closing);
            base.Load += new EventHandler(this.Status_Load);
            this.AccountsPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Restores the state saved by the Details button: the settings file is found under the
        /// user's home drive and path, and when its details flag is false a window taller than 250
        /// px loses its 176 px details area, e.g. 339 becomes 163.
        /// </summary>
        private void Status_Load(object sender, EventArgs e)
        {
            PositionInfoClass positionInfo = PositionInfoClass.LoadFromXml(Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + @"\Local Settings\Application Data\EvbeDex\WelveVex\Outlook\Settings.xml");

            if (this.Height > 250 && false == positionInfo.details)
            {
                this.Height -= 176;
            }
            this.Text = "Syncronize Status for Account '" + this._syncInfo.Name + "'";
            Log.Add("Sync Started", LogLevels.LightDebug);
            Log.Flush();
            // Starting timer1 here rather than in the constructor means the sync begins only after
            // the window is loaded; its single tick, 500 ms later, runs the whole sync.
            this.timer1.Enabled = true;
            this.timer1.Start();
            this.timer2.Start();
        }

        /// <summary>
        /// The total is fixed at 6, so SetStatusText(4) shows "4 of 6 tasks completed
        /// successfully.".
        /// </summary>
        private void SetStatusText(int number)
        {
            this.txtStatus.Text = string.Format("{0} of {1} tasks completed successfully.", number, 6);
        }

        /// <summary>
        /// Runs on the UI thread because timer1_Tick calls it, so control updates here are direct
        /// and each Application.DoEvents call is where queued clicks, Cancel included, get handled.
        /// Gate stages stop the chain when they fail; each data stage has its own try, so one
        /// failing type doesn't stop the next.
        /// </summary>
        private void SyncThread()
        {
            
            Application.DoEvents();
            NameSpace outlookNameSpace = this.applicationObject.GetNamespace("MAPI");
            try
            {
                // Each row gets one sub-item below so that SubItems[1], the Progress column,
                // exists for the stage methods and the synchronizers to write to.
                this.Connecting = this.listView1.Items.Add(new ListViewItem("Connect"));
                this.Login = this.listView1.Items.Add(new ListViewItem("Login"));
                this.License = this.listView1.Items.Add(new ListViewItem("License"));
                this.Contact = this.listView1.Items.Add(new ListViewItem("Sync Contacts"));
                this.Calendar = this.listView1.Items.Add(new ListViewItem("Sync Calendars"));
                this.Task = this.listView1.Items.Add(new ListViewItem("Sync Tasks"));
                this.NoteView = this.listView1.Items.Add(new ListViewItem("Sync Notes"));
                this.Connecting.SubItems.Add("Not Started");
                this.Login.SubItems.Add("Not Started");
                this.License.SubItems.Add("Not Started");
                this.Contact.SubItems.Add("Not Started");
                this.Calendar.SubItems.Add("Not Started");
                this.Task.SubItems.Add("Not Started");
                this.NoteView.SubItems.Add("Not Started");
                this.Connecting.SubItems[1].Text = "Started";
                ZallaLioService.svcOutlookAddin service = new ZallaLioService.svcOutlookAddin();
                service.Url = this._syncInfo.Url + (this._syncInfo.Url.EndsWith("/") ? "" : "/") + "Services/svcOutlookAddin.asmx";
                // DoConnect marks every row itself on failure, so only the flag is set here.
                if (!this.DoConnect(service))
                {
                    this.Errored = true;
                }
                else
                {
                    Application.DoEvents();
                    if (!this.DoLogin(service))
                    {
                        this.progressBar1.Value = 100;
                        this.SetStatusText(1);
                        this.Errored = true;
                    }
                    else
                    {
                        Application.DoEvents();
                        if (!this.CheckLicense(service))
                        {
                            // CheckLicense marks only its own row, so the four data rows are
                            // failed here.
                            this.Contact.SubItems[1].Text = "Failed";
                            this.Contact.ForeColor = Color.Red;
                            this.Calendar.SubItems[1].Text = "Failed";
                            this.Calendar.ForeColor = Color.Red;
                            this.Task.SubItems[1].Text = "Failed";
                            this.Task.ForeColor = Color.Red;
                            this.NoteView.SubItems[1].Text = "Failed";
                            this.NoteView.ForeColor = Color.Red;
                            this.progressBar1.Value = 100;
                            this.SetStatusText(2);
                            this.Errored = true;
                        }
                        else
                        {
                            Application.DoEvents();
                            // These server-side counts feed CancelIfEmpty in each data stage;
                            // notes get no count from here.
                            CountResult count = service.GetItemCount(this._syncInfo.Username, this.syncInfo.Password);

                            // Cancel is honoured only at these checks: throwing sends the run to
                            // the outer catch, which sets Errored, logs "Canceled" and skips every
                            // later stage.
                            if (this.Canceled)
                            {
                                throw new Exception("Canceled");
                            }
                            // Each Sync method logs and swallows its own exceptions, so this catch
                            // only sees what escapes those handlers; an exception handled inside a
                            // stage doesn't set Errored.
                            try
                            {
                                Application.DoEvents();
                                this.SyncContacts(outlookNameSpace, count.ContactCount);
                            }
                            catch (Exception exc)
                            {
                                this.Errored = true;
                                Log.Add(exc.Message + "\r\n" + exc.StackTrace, LogLevels.Exception);
                                Log.Flush();
                            }

                            if (this.Canceled)
                            {
                                throw new Exception("Canceled");
                            }
                            try
                            {
                                Application.DoEvents();
                                this.SyncCalendars(outlookNameSpace, count.CalendarCount);
                            }
                            catch (Exception exc)
                            {
                                this.Errored = true;
                                Log.Add(exc.Message + "\r\n" + exc.StackTrace, LogLevels.Exception);
                                Log.Flush();
                            }

                            if (this.Canceled)
                            {
                                throw new Exception("Canceled");
                            }
                            try
                            {
                                Application.DoEvents();
                                this.SyncTasks(outlookNameSpace, count.TaskCount);
                            }
                            catch (Exception exc)
                            {
                                this.Errored = true;
                                Log.Add(exc.Message + "\r\n" + exc.StackTrace, LogLevels.Exception);
                                Log.Flush();
                            }

                            if (this.Canceled)
                            {
                                throw new Exception("Canceled");
                            }
                            try
                            {
                                Application.DoEvents();
                                // Passing 1 as the server count means CancelIfEmpty's
                                // ZallaLio-empty prompt, which needs a count of 0, never appears
                                // for notes.
                                this.SyncNotes(outlookNameSpace, 1);
                            }
                            catch (Exception exc)
                            {
                                this.Errored = true;
                                Log.Add(exc.Message + "\r\n" + exc.StackTrace, LogLevels.Exception);
                                Log.Flush();
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                this.Errored = true;
            }
            catch (Exception exc)
            {
                this.Errored = true;
                Log.Add(exc.Message + "\r\n" + exc.StackTrace, LogLevels.Exception);
                Log.Flush();
            }
            finally
            {
                outlookNameSpace = null;
            }
            Application.DoEvents();
            // The Outlook application reference is dropped here; nothing below reads it.
            this._applicationObject = null;
            Log.Add("Sync Completed", LogLevels.LightDebug);
            Log.Flush();
            // From here the button acts as Finish, and Status_Closing lets the window close.
            this.btnCancelFinish.Text = "Finish";
            this.btnCancelFinish.Enabled = true;
            this.Finished = true;
            // Errored also covers cancels, so a cancelled run expands the details area too before
            // it closes.
            if (this.Errored)
            {
                this.ShowDetails();
            }
            // Only a real error raises Error and leaves the window open so the rows can be read
            // before Finish is pressed; a clean or cancelled run waits 500 ms and closes itself,
            // which runs Status_Closing and saves the account.
            if (this.Errored && !this.Canceled)
            {
                this.ErrorEvent();
            }
            else
            {
                Thread.Sleep(500);
                base.Close();
            }
        }

        /// <summary>
        /// Returns true only when IsLicensed reports Result. A licensed non-trial account marks the
        /// row Finished and moves the count to 3; a trial shows "Trial" only when Expiration isn't
        /// the invariant text of DateTime.MinValue, otherwise it returns true with the row left at
        /// "Started" and the count at 2.
        /// </summary>
        private bool CheckLicense(ZallaLioService.svcOutlookAddin WebService)
        {
            LicenseResult result = null;
            this.SetStatusText(2);
            this.License.SubItems[1].Text = "Started";
            try
            {
                result = WebService.IsLicensed(this._syncInfo.Username, this._syncInfo.Password, "WelveVexOutlook", Connect.VersionString);
                if (result.Result)
                {
                    if (result.Trial)
                    {
                        if ((result.Expiration != DateTime.MinValue.ToString(CultureInfo.InvariantCulture)) && (result.Expiration != DateTime.MinValue.ToString(CultureInfo.InvariantCulture)))
                        {
                            this.SetStatusText(3);
                            this.License.SubItems[1].Text = "Trial";
                        }
                        return result.Result;
                    }
                    this.SetStatusText(3);
                    this.License.SubItems[1].Text = "Finished";
                    return result.Result;
                }
                // Unlicensed: only this row is marked here, and SyncThread fails the data rows.
                this.progressBar1.Value = 100;
                this.License.SubItems[1].Text = "No License - Please contact your domain administrator";
                this.License.ForeColor = Color.Red;
            }
            catch
            {
                MessageBox.Show("Unable to contact the ZallaLio website. Please ensure that the URL is correct and that it is accessible.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return ((result != null) && result.Result);
        }

        /// <summary>
        /// Calls VersionNumber again, this time to parse it, then logs in; success needs both a
        /// supported server version and an accepted login.
        /// </summary>
        private bool DoLogin(ZallaLioService.svcOutlookAddin WebService)
        {
            GenericResult result = new GenericResult();
            try
            {
                string versionNumber = WebService.VersionNumber();
                string[] versionParts = versionNumber.Split(new char[] { '.' });
                if (versionParts.Length < 3)
                {
                    throw new Exception("Invalid ZallaLio Version");
                }
                bool supportedVersion = false;
                // The first three dot-separated parts decide: 3.0.2294, 3.1.0 and 4.0.0 pass;
                // 3.0.2293 and 2.9.9999 don't. A non-numeric part makes int.Parse throw into the
                // catch below.
                if ((int.Parse(versionParts[0]) == 3 && int.Parse(versionParts[1]) == 0 && int.Parse(versionParts[2]) > 2293) || (int.Parse(versionParts[0]) == 3 && int.Parse(versionParts[1]) > 0) || int.Parse(versionParts[0]) > 3)
                {
                    supportedVersion = true;
                }
                this.Login.SubItems[1].Text = "Started";
                // Login still runs when the version is unsupported; both conditions must hold, so
                // an unsupported server fails the same way as a rejected password.
                result = WebService.Login(this._syncInfo.Username, this._syncInfo.Password);
                if (result.Result && supportedVersion)
                {
                    this.Login.SubItems[1].Text = "Finished";
                    this.progressBar1.Value = 40;
                    this.SetStatusText(2);
                    Log.Add("Login Success", LogLevels.NormalDebug);
                    Log.Flush();
                }
                else
                {
                    this.Login.SubItems[1].Text = "Failed";
                    this.Login.ForeColor = Color.Red;
                    this.License.SubItems[1].Text = "Failed";
                    this.License.ForeColor = Color.Red;
                    this.Contact.SubItems[1].Text = "Failed";
                    this.Contact.ForeColor = Color.Red;
                    this.Calendar.SubItems[1].Text = "Failed";
                    this.Calendar.ForeColor = Color.Red;
                    this.Task.SubItems[1].Text = "Failed";
                    this.Task.ForeColor = Color.Red;
                    this.NoteView.SubItems[1].Text = "Failed";
                    this.NoteView.ForeColor = Color.Red;
                    this.progressBar1.Value = 100;
                    this.SetStatusText(1);
                    Log.Add("Login Failed", LogLevels.NormalDebug);
                    Log.Flush();
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Marks the same rows as the failure branch; the return value then comes from
                // result, which is the GenericResult made at the top unless Login had already
                // returned.
                this.Login.SubItems[1].Text = "Failed";
                this.Login.ForeColor = Color.Red;
                this.Contact.SubItems[1].Text = "Failed";
                this.Contact.ForeColor = Color.Red;
                this.License.SubItems[1].Text = "Failed";
                this.License.ForeColor = Color.Red;
                this.Calendar.SubItems[1].Text = "Failed";
                this.Calendar.ForeColor = Color.Red;
                this.Task.SubItems[1].Text = "Failed";
                this.Task.ForeColor = Color.Red;
                this.NoteView.SubItems[1].Text = "Failed";
                this.NoteView.ForeColor = Color.Red;
                this.progressBar1.Value = 100;
                this.SetStatusText(1);
                Log.Add(exception.Message + "\r\n" + exception.StackTrace, LogLevels.Exception);
                Log.Flush();
            }
            return ((result != null) && result.Result);
        }

        /// <summary>
        /// Steps shared by the four stage methods: skip when the account's flag is off; otherwise
        /// open the configured folder by EntryID and StoreID or fall back to the default folder,
        /// let CancelIfEmpty confirm one-sided emptiness, then let the server-made synchronizer
        /// report into this row. The count and bar advance after either branch, but not when an
        /// exception is caught and logged.
        /// </summary>
        private void SyncContacts(NameSpace OutlookNameSpace, int SMCount)
        {
            try
            {
                Log.Add("SyncContact()", LogLevels.DetailedDebug);
                Log.Flush();
                if (this._syncInfo.Contacts)
                {
                    this.Contact.SubItems[1].Text = "Started";
                    Log.Add("Contacts Starting", LogLevels.NormalDebug);
                    Log.Flush();
                    MAPIFolder folder = null;
                    if (this._syncInfo.ContactFolderInfo != null)
                    {
                        folder = OutlookNameSpace.GetFolderFromID(this._syncInfo.ContactFolderInfo.EntryID, this._syncInfo.ContactFolderInfo.StoreID);
                    }
                    else
                    {
                        folder = OutlookNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                    }
                    Items items = folder.Items;
                    // items.Count is the Outlook side; SMCount is the server side from
                    // GetItemCount.
                    if (this.CancelIfEmpty(SMCount, items.Count, "Contacts", GuidMapType.Contact))
                    {
                        this.Contact.SubItems[1].Text = "Canceled";
                        Log.Add("Contacts Canceled", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                    else
                    {
                        // A server object is made per stage from the account URL; new Uri throws
                        // on a malformed URL, which the catch below logs.
                        IZallaLioServer server = ServerManager.CreateServer(new Uri(this._syncInfo.Url));
                        ISyncronizable thesync = server.CreateContacts(this.applicationObject, OutlookNameSpace, this._syncInfo, folder, this);

                        // The form and this row are passed in so the synchronizer can report its
                        // progress into the row's Progress column.
                        thesync.Syncronize(this.Contact);
                        this.Contact.SubItems[1].Text = "Finished";
                        Log.Add("Contacts Finished", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                }
                else
                {
                    this.Contact.SubItems[1].Text = "Skipped";
                    Log.Add("Contacts Skipped", LogLevels.NormalDebug);
                    Log.Flush();
                }
                // Contacts is the fourth of six counted steps: 4 of 6, bar at 60.
                this.SetStatusText(4);
                this.progressBar1.Value = 60;
            }
            catch (Exception exception)
            {
                Log.Add(exception.ToString(), LogLevels.Exception);
                Log.Flush();
            }
        }

        /// <summary>
        /// Same steps as SyncContacts, for the calendar folder; it moves the count to 5 and the bar
        /// to 80.
        /// </summary>
        private void SyncCalendars(NameSpace OutlookNameSpace, int SMCount)
        {
            try
            {
                if (this._syncInfo.Calendars)
                {
                    this.Calendar.SubItems[1].Text = "Started";
                    Log.Add("Calendars Started", LogLevels.NormalDebug);
                    Log.Flush();
                    MAPIFolder folder = null;
                    if (this._syncInfo.CalendarFolderInfo != null)
                    {
                        folder = OutlookNameSpace.GetFolderFromID(this._syncInfo.CalendarFolderInfo.EntryID, this._syncInfo.CalendarFolderInfo.StoreID);
                    }
                    else
                    {
                        folder = OutlookNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                    }
                    Items items = folder.Items;
                    if (this.CancelIfEmpty(SMCount, items.Count, "Appointments", GuidMapType.Calendar))
                    {
                        this.Calendar.SubItems[1].Text = "Canceled";
                        Log.Add("Calendars Canceled", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                    else
                    {
                        IZallaLioServer server = ServerManager.CreateServer(new Uri(this._syncInfo.Url));
                        ISyncronizable thesync = server.CreateCalendars(this.applicationObject, OutlookNameSpace, this._syncInfo, folder, this);

                        thesync.Syncronize(this.Calendar);
                        this.Calendar.SubItems[1].Text = "Finished";
                        Log.Add("Calandars Finished", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                }
                else
                {
                    this.Calendar.SubItems[1].Text = "Skipped";
                    Log.Add("Calendars Skipped", LogLevels.NormalDebug);
                    Log.Flush();
                }
                this.SetStatusText(5);
                this.progressBar1.Value = 80;
            }
            catch (Exception exception)
            {
                Log.Add(exception.ToString(), LogLevels.Exception);
                Log.Flush();
            }
        }

        /// <summary>
        /// Same steps as SyncContacts, for the task folder; it moves the count to 6 and the bar to
        /// 100.
        /// </summary>
        private void SyncTasks(NameSpace OutlookNameSpace, int SMCount)
        {
            try
            {
                if (this._syncInfo.Tasks)
                {
                    this.Task.SubItems[1].Text = "Started";
                    Log.Add("Tasks Started", LogLevels.NormalDebug);
                    Log.Flush();
                    MAPIFolder folder = null;
                    if (this._syncInfo.TaskFolderInfo != null)
                    {
                        folder = OutlookNameSpace.GetFolderFromID(this._syncInfo.TaskFolderInfo.EntryID, this._syncInfo.TaskFolderInfo.StoreID);
                    }
                    else
                    {
                        folder = OutlookNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderTasks);
                    }
                    Items items = folder.Items;
                    if (this.CancelIfEmpty(SMCount, items.Count, "Tasks", GuidMapType.Task))
                    {
                        this.Task.SubItems[1].Text = "Canceled";
                        Log.Add("Tasks Canceled", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                    else
                    {
                        IZallaLioServer server = ServerManager.CreateServer(new Uri(this._syncInfo.Url));
                        ISyncronizable thesync = server.CreateTasks(this.applicationObject, OutlookNameSpace, this._syncInfo, folder, this);

                        thesync.Syncronize(this.Task);
                        this.Task.SubItems[1].Text = "Finished";
                        Log.Add("Tasks Finished", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                }
                else
                {
                    this.Task.SubItems[1].Text = "Skipped";
                    Log.Add("Tasks Skipped", LogLevels.NormalDebug);
                    Log.Flush();
                }
                this.SetStatusText(6);
                this.progressBar1.Value = 100;
            }
            catch (Exception exception)
            {
                Log.Add(exception.ToString(), LogLevels.Exception);
                Log.Flush();
            }
        }

        /// <summary>
        /// Same steps for notes, except the synchronizer may come back null, in which case the row
        /// is still marked Finished; like tasks, it leaves the count at 6 and the bar at 100.
        /// </summary>
        private void SyncNotes(NameSpace OutlookNameSpace, int SMCount)
        {
            try
            {
                if (this._syncInfo.Notes)
                {
                    this.NoteView.SubItems[1].Text = "Started";
                    Log.Add("Tasks Started", LogLevels.NormalDebug);
                    Log.Flush();
                    MAPIFolder folder = null;
                    if (this._syncInfo.NoteFolderInfo != null)
                    {
                        folder = OutlookNameSpace.GetFolderFromID(this._syncInfo.NoteFolderInfo.EntryID, this._syncInfo.NoteFolderInfo.StoreID);
                    }
                    else
                    {
                        folder = OutlookNameSpace.GetDefaultFolder(OlDefaultFolders.olFolderNotes);
                    }
                    Items items = folder.Items;
                    if (this.CancelIfEmpty(SMCount, items.Count, "Notes", GuidMapType.Note))
                    {
                        this.NoteView.SubItems[1].Text = "Canceled";
                        Log.Add("Notes Canceled", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                    else
                    {
                        IZallaLioServer server = ServerManager.CreateServer(new Uri(this._syncInfo.Url));
                        ISyncronizable thesync = server.CreateNotes(this.applicationObject, OutlookNameSpace, this._syncInfo, folder, this);

                        if (thesync != null)
                        {
                            thesync.Syncronize(this.NoteView);
                        }
                        this.NoteView.SubItems[1].Text = "Finished";
                        Log.Add("Notes Finished", LogLevels.NormalDebug);
                        Log.Flush();
                    }
                }
                else
                {
                    this.NoteView.SubItems[1].Text = "Skipped";
                    Log.Add("Notes Skipped", LogLevels.NormalDebug);
                    Log.Flush();
                }
                this.SetStatusText(6);
                this.progressBar1.Value = 100;
            }
            catch (Exception exception)
            {
                Log.Add(exception.ToString(), LogLevels.Exception);
                Log.Flush();
            }
        }

        /// <summary>
        /// Asks before syncing a type that is empty on one side only. A prompt needs one count at
        /// zero, the other above zero, and more than one GUID mapper entry for this type; the two
        /// conditions exclude each other, so at most one prompt appears. Returns true only for
        /// Cancel.
        /// </summary>
        private bool CancelIfEmpty(int SMCount, int OutlookCount, string DisplayName, GuidMapType Type)
        {
            bool cancel = false;
            // Example: server 12, Outlook 0, mapper 5 shows the first prompt; with a mapper count
            // of 1 or 0 nothing is asked and the stage syncs.
            if (((OutlookCount == 0) && (this._syncInfo.GuidMapper.Count(Type) > 1)) && (SMCount > 0))
            {
                DialogResult result = MessageBox.Show("Your Outlook " + DisplayName + " have all been removed. Do you wish to re-import them from ZallaLio?\r\n\r\nNote: Selecting 'No' will remove all of your " + DisplayName + " in ZallaLio!", "Re-import?", MessageBoxButtons.YesNoCancel);
                // Yes clears this type's mapper entries before the stage syncs; No changes nothing
                // and returns false, so the stage syncs with the existing mappings.
                if (result == DialogResult.Yes)
                {
                    this._syncInfo.GuidMapper.Clear(Type);
                    Log.Add(DisplayName + " are empty in Outlook. User chose to re-import.", LogLevels.NormalDebug);
                    Log.Flush();
                }
                if (result == DialogResult.Cancel)
                {
                    // Cancel makes the caller mark the row "Canceled" and skip this type only; the
                    // run goes on to the next stage.
                    cancel = true;
                    Log.Add(DisplayName + " are empty in Outlook. User chose to clear.", LogLevels.NormalDebug);
                    Log.Flush();
                }
            }
            if (((SMCount == 0) && (this._syncInfo.GuidMapper.Count(Type) > 1)) && (OutlookCount > 0))
            {
                DialogResult result = MessageBox.Show("Your ZallaLio " + DisplayName + " have all been removed. Do you wish to re-import them from Outlook?\r\n\r\nNote: Selecting 'No' will remove all of your " + DisplayName + " in Outlook!", "Re-import?", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    this._syncInfo.GuidMapper.Clear(Type);
                    Log.Add(DisplayName + " are empty in ZallaLio. User chose to re-import.", LogLevels.NormalDebug);
                    Log.Flush();
                }
                if (result == DialogResult.Cancel)
                {
                    cancel = true;
                    Log.Add(DisplayName + " are empty in ZallaLio. User chose to clear.", LogLevels.NormalDebug);
                    Log.Flush();
                }
            }
            return cancel;
        }

        /// <summary>
        /// Aborts and waits for syncThread only when it exists and has not finished. The sync runs
        /// on this form's thread, so a close before it finishes is taken as Cancel: the window
        /// stays until the sync stops at the next stage boundary and closes it. The account
        /// settings are saved on every close, including a cancelled or errored run.
        /// </summary>
        private void Status_Closing(object sender, CancelEventArgs e)
        {
            if (!this.Finished)
            {
                this.Canceled = true;
                e.Cancel = true;
                return;
            }
            if (this.syncThread != null)
            {
                if (!this.Finished)
                {
                    this.syncThread.Abort();
                    this.syncThread.Join();
                }
                this.syncThread = null;
            }
            this._syncInfo.Parent.Save();
            Active = false;
        }

        /// <summary>
        /// While the sync runs, this click is only handled during a DoEvents call; it sets the flag
        /// and disables the button until SyncThread re-enables it as Finish.
        /// </summary>
        private void btnCancelFinish_Click(object sender, EventArgs e)
        {
            if (this.Finished)
            {
                this.Close();
            }
            else
            {
                this.Canceled = true;
                this.btnCancelFinish.Enabled = false;
            }
        }

        /// <summary>
        /// Toggles the 176 px details area using the same 250 px threshold as Status_Load, e.g. 163
        /// to 339 and back, and writes the new state to the settings file so the next window opens
        /// the same way.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            PositionInfoClass positionInfo = PositionInfoClass.LoadFromXml(Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + @"\Local Settings\Application Data\EvbeDex\WelveVex\Outlook\Settings.xml");

            if (this.Height > 250)
            {
                this.Height -= 176;
                positionInfo.details = false;
            }
            else
            {
                this.Height += 176;
                positionInfo.details = true;
            }

            positionInfo.SaveToXml(Environment.GetEnvironmentVariable("HOMEDRIVE") + Environment.GetEnvironmentVariable("HOMEPATH") + @"\Local Settings\Application Data\EvbeDex\WelveVex\Outlook\Settings.xml");
        }

        /// <summary>
        /// Sets an absolute height rather than the relative change in button2_Click; 339 minus 176
        /// gives HideDetails' 163.
        /// </summary>
        private void ShowDetails()
        {
            this.Height = 339;
        }

        private void HideDetails()
        {
            this.Height = 163;
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
        }

        private void Status_Activated(object sender, EventArgs e)
        {
            MessageBox.Show("Status_Activated");
        }

        /// <summary>
        /// Stops itself before calling SyncThread, so the DoEvents calls inside the sync can't
        /// deliver another tick and start a second run.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.timer1.Stop();
            this.timer1.Enabled = false;

            this.SyncThread();
        }

        /// <summary>
        /// Pumps pending messages on every 1 ms tick so the window stays responsive; the flag skips
        /// a tick that arrives while a pump is already running.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (doingEvents)
                return;

            this.doingEvents = true;
            Application.DoEvents();
            this.doingEvents = false;
        }

        /// <summary>
        /// Any exception from VersionNumber is read as an unreachable or pre-3.1 server; the reply
        /// itself isn't checked here, DoLogin parses it.
        /// </summary>
        private bool DoConnect(ZallaLioService.svcOutlookAddin WebService)
        {
            bool Old31Check = false;
            try
            {
                WebService.VersionNumber();
            }
            catch (Exception)
            {
                Old31Check = true;
            }
            if (Old31Check)
            {
                this.Connecting.SubItems[1].Text = "Could not connect - ZallaLio 3.1 or greater required";
                this.Connecting.ForeColor = Color.Red;
                this.Login.SubItems[1].Text = "Failed";
                this.Login.ForeColor = Color.Red;
                this.Contact.SubItems[1].Text = "Failed";
                this.Contact.ForeColor = Color.Red;
                this.License.SubItems[1].Text = "Failed";
                this.License.ForeColor = Color.Red;
                this.Calendar.SubItems[1].Text = "Failed";
                this.Calendar.ForeColor = Color.Red;
                this.Task.SubItems[1].Text = "Failed";
                this.Task.ForeColor = Color.Red;
                this.NoteView.SubItems[1].Text = "Failed";
                this.NoteView.ForeColor = Color.Red;
                this.progressBar1.Value = 100;
                // Nothing has completed, so the count reads 0 of 6 with the bar full.
                this.SetStatusText(0);
                return false;
            }
            this.Connecting.SubItems[1].Text = "Finished";
            this.progressBar1.Value = 20;
            this.SetStatusText(1);
            return true;
        }

        /// <summary>
        /// Invokes the handlers with the form as sender; with no subscribers the list is null and
        /// nothing happens.
        /// </summary>
        private void ErrorEvent()
        {
            if (this.errorHandlers != null)
            {
                this.errorHandlers(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Stops the pump timer so no more DoEvents ticks run once the window is closed.
        /// </summary>
        private void Status_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.timer2.Stop();
        }

    }
}
