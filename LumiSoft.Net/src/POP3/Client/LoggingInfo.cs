/*
 * Keeps a session log that a host fills through Message, lets the user select a sender address in
 * that log and change its status row in an OLE DB database file under myDataPath, and hides the
 * window after a countdown. Each Message shows the form and restarts the countdown in
 * timeLeftCounter, which timer1_Elapsed lowers once per second until the form hides. Pointer
 * movement, the Hide and Disable buttons and the display-time control pause, restart or reset that
 * countdown. The status buttons and their menu twins all go through changeSenderStatus. The View
 * toggles go through toggleMenuCheck into saveAllSettings. MyDataPath has to be set before any of
 * these run, since every file path is built from it.
 */
namespace LumiSoft.Net.POP3.Client
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Data.OleDb;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Timers;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Pop-up that shows the session log and hides itself when a one-second countdown runs out. It
    /// writes sender status to the Jet database under myDataPath and saves the View options to the
    /// XML settings file. The host reads ResetAll and ResetDisplay to learn what changed.
    /// </summary>
    public class LoggingInfo : Form
    {
        /// <summary>
        /// Status codes stored in addressStatus.status. The button handlers pass them to
        /// changeSenderStatus.
        /// </summary>
        private const int ACCEPT = 100;
        /// <summary>
        /// Deduplicated address list. The MyAddresses setter adds to it and addressBox_Click clears
        /// it, but the drop-down is filled from a separate local list.
        /// </summary>
        private ArrayList myAddresses = new ArrayList();
        private const int DENY = 200;
        private const int ADD = 200;
        private const int REMOVE = 100;
        /// <summary>
        /// Seconds the countdown restarts from on load, on activation and on each Message.
        /// displayTimeUD_ValueChanged and the DefaultInterval setter overwrite it.
        /// </summary>
        private int defaultInterval = 10;
        /// <summary>
        /// Set together with defaultInterval from the display-time control.
        /// </summary>
        private int defaultTimeLeft = 10;
        private Button denyButton;
        private const int PENDING = 300;
        private ToolTip toolTip1;
        private MenuItem subjectFilterMI;
        private TextBox loggingBox;
        private MenuItem clearTextCMI;
        private MenuItem clearTextMI;
        private MenuItem copyCMI;
        private MenuItem CopyMI;
        private MenuItem deniedMI;
        private MenuItem denyMI;
        private MenuItem knockUtilitesMI;
        private GroupBox addressesGroupBox;
        private GroupBox actionsGroupBox;
        private GroupBox displayOptionsGroupBox;
        private GroupBox statusGroupBox;
        private ContextMenu knockContextMenu;
        private MainMenu mainMenu1;
        private MenuItem acceptCMI;
        private MenuItem aboutMI;
        private MenuItem editMI;
        private MenuItem findMMI;
        private MenuItem findNextMMI;
        private MenuItem hideMI;
        private MenuItem turningOffMI;
        private MenuItem turnOffHintMI;
        private MenuItem actionsMI;
        private MenuItem denyCMI;
        private MenuItem pendingCMI;
        private MenuItem fileMI;
        private MenuItem exitMI;
        private System.Windows.Forms.MenuItem helpMI;
        private MenuItem toolsMI;
        private MenuItem resetCounterMI;
        private MenuItem helpFilesMI;
        private MenuItem newPendingMI;
        private MenuItem newSendersMI;
        private NumericUpDown displayTimeUD;
        /// <summary>
        /// One connection object shared by every status change. changeSenderStatus sets its
        /// connection string, then opens and closes it around each update.
        /// </summary>
        private OleDbConnection logBoxConnection;
        private MenuItem optionsMI;
        private MenuItem pasteCMI;
        private MenuItem pasteMI;
        private MenuItem pendingMI;
        private Panel logPanel;
        private Panel mainPanel;
        private Panel controlsPanel;
        /// <summary>
        /// Prefix joined directly to file names, so it needs a trailing separator: "C:\App\Data\" +
        /// "knockitV2.mdb" gives a full path.
        /// </summary>
        private string myDataPath = "";
        /// <summary>
        /// Pattern and current match of the last search. findSelectedText sets both, and
        /// getNextMatch moves myMatches forward.
        /// </summary>
        private Regex myExpression = null;
        private Match myMatches = null;
        /// <summary>
        /// Raised by a successful Accept or Accept Once and by Reset Counter. Cleared when the host
        /// reads ResetAll.
        /// </summary>
        private bool resetAll = false;
        private Button nextButton;
        private Button addToSubjectFilterButton;
        private Button onceButton;
        private Button exitButton;
        private Button hideButton;
        private Button hideEnableButton;
        private const int ACCEPTONCE = 600;
        /// <summary>
        /// These positions equal the Index of the View menu items, All through New Senders.
        /// </summary>
        private const int ALL_POS = 0;
        private const int ACCEPT_POS = 1;
        private const int DENIED_POS = 2;
        private const int PENDING_POS = 3;
        private const int NEWPENDING_POS = 4;
        private const int NEWSENDERS_POS = 5;
        /// <summary>
        /// Raised after the View settings are written. Cleared when the host reads ResetDisplay.
        /// </summary>
        private bool resetDisplay = false;
        /// <summary>
        /// Both names are relative to myDataPath. saveAllSettings reads the .xsd and the .xml, and
        /// writeXmlFile rewrites the .xml.
        /// </summary>
        private string settingsFileName = "myXMLSettings.xml";
        private string settingsSchema = "myXMLSettings.xsd";
        /// <summary>
        /// Seconds left before the form hides. timer1_Elapsed lowers it once per tick, and it can
        /// end at -1.
        /// </summary>
        private int timeLeftCounter = 10;
        private System.Windows.Forms.Label userInfo;
        /// <summary>
        /// True while auto-hide is on. TimeLeft, the mouse-leave handlers and
        /// LoggingInfo_Activated_1 check it before they restart timer1.
        /// </summary>
        private bool hideFlag = true;
        /// <summary>
        /// Target a mouse click in the log raises the countdown to. The host sets it through
        /// ClickDisplayTime.
        /// </summary>
        private int clickDisplayTime = 60;
        private System.ComponentModel.IContainer components;
        private MenuItem acceptMI;
        private MenuItem acceptMMI;
        private MenuItem acceptOnceMI;
        private MenuItem allMI;
        private System.Windows.Forms.Label timeLeft;
        private Button acceptButton;
        private Button pendingButton;
        /// <summary>
        /// SynchronizingObject is the form, so Elapsed runs on the form's thread and can change
        /// controls.
        /// </summary>
        private System.Timers.Timer timer1;
        private MenuItem findMI;
        private MenuItem findNextMI;
        private ComboBox addressBox;
        private MenuItem pendingMMI;
        /// <summary>
        /// When the log passes this many lines it is cut down to loggingBoxDefaultCount lines.
        /// </summary>
        private int loggingBoxMaxLines = 100;
        /// <summary>
        /// Lines kept after a trim. It has to stay at or below loggingBoxMaxLines + 1 so the trim's
        /// start index is not negative.
        /// </summary>
        private int loggingBoxDefaultCount = 30;
        private MenuItem acceptOneEmailMI;
        
        public LoggingInfo()
        {
            this.InitializeComponent();
            // Enter inserts a newline in the log box instead of pressing a form button.
            this.loggingBox.AcceptsReturn = true;
        }

        /// <summary>
        /// timer1 is created outside the components container, so it is disposed here on its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
                this.timer1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and menus, wires their handlers and docks three regions: the
        /// controls panel on top, the log filling the middle and the status bar at the bottom.
        /// Several context and main-menu items share handlers with the buttons. displayTimeUD
        /// starts at its maximum of 20000.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LoggingInfo));
            this.loggingBox = new System.Windows.Forms.TextBox();
            this.knockContextMenu = new System.Windows.Forms.ContextMenu();
            this.acceptOnceMI = new System.Windows.Forms.MenuItem();
            this.denyCMI = new System.Windows.Forms.MenuItem();
            this.acceptCMI = new System.Windows.Forms.MenuItem();
            this.pendingCMI = new System.Windows.Forms.MenuItem();
            this.subjectFilterMI = new System.Windows.Forms.MenuItem();
            this.copyCMI = new System.Windows.Forms.MenuItem();
            this.pasteCMI = new System.Windows.Forms.MenuItem();
            this.clearTextCMI = new System.Windows.Forms.MenuItem();
            this.findMI = new System.Windows.Forms.MenuItem();
            this.findNextMI = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Timers.Timer();
            this.userInfo = new System.Windows.Forms.Label();
            this.logBoxConnection = new System.Data.OleDb.OleDbConnection();
            this.timeLeft = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.fileMI = new System.Windows.Forms.MenuItem();
            this.hideMI = new System.Windows.Forms.MenuItem();
            this.turningOffMI = new System.Windows.Forms.MenuItem();
            this.turnOffHintMI = new System.Windows.Forms.MenuItem();
            this.exitMI = new System.Windows.Forms.MenuItem();
            this.editMI = new System.Windows.Forms.MenuItem();
            this.CopyMI = new System.Windows.Forms.MenuItem();
            this.pasteMI = new System.Windows.Forms.MenuItem();
            this.clearTextMI = new System.Windows.Forms.MenuItem();
            this.findMMI = new System.Windows.Forms.MenuItem();
            this.findNextMMI = new System.Windows.Forms.MenuItem();
            this.optionsMI = new System.Windows.Forms.MenuItem();
            this.allMI = new System.Windows.Forms.MenuItem();
            this.acceptMI = new System.Windows.Forms.MenuItem();
            this.deniedMI = new System.Windows.Forms.MenuItem();
            this.pendingMI = new System.Windows.Forms.MenuItem();
            this.newPendingMI = new System.Windows.Forms.MenuItem();
            this.newSendersMI = new System.Windows.Forms.MenuItem();
            this.toolsMI = new System.Windows.Forms.MenuItem();
            this.resetCounterMI = new System.Windows.Forms.MenuItem();
            this.knockUtilitesMI = new System.Windows.Forms.MenuItem();
            this.actionsMI = new System.Windows.Forms.MenuItem();
            this.acceptOneEmailMI = new System.Windows.Forms.MenuItem();
            this.denyMI = new System.Windows.Forms.MenuItem();
            this.acceptMMI = new System.Windows.Forms.MenuItem();
            this.pendingMMI = new System.Windows.Forms.MenuItem();
            this.helpMI = new System.Windows.Forms.MenuItem();
            this.helpFilesMI = new System.Windows.Forms.MenuItem();
            this.aboutMI = new System.Windows.Forms.MenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.addressBox = new System.Windows.Forms.ComboBox();
            this.nextButton = new System.Windows.Forms.Button();
            this.addToSubjectFilterButton = new System.Windows.Forms.Button();
            this.onceButton = new System.Windows.Forms.Button();
            this.denyButton = new System.Windows.Forms.Button();
            this.acceptButton = new System.Windows.Forms.Button();
            this.pendingButton = new System.Windows.Forms.Button();
            this.exitButton = new System.Windows.Forms.Button();
            this.hideButton = new System.Windows.Forms.Button();
            this.hideEnableButton = new System.Windows.Forms.Button();
            this.displayTimeUD = new System.Windows.Forms.NumericUpDown();
            this.statusGroupBox = new System.Windows.Forms.GroupBox();
            this.addressesGroupBox = new System.Windows.Forms.GroupBox();
            this.actionsGroupBox = new System.Windows.Forms.GroupBox();
            this.displayOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.logPanel = new System.Windows.Forms.Panel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayTimeUD)).BeginInit();
            this.statusGroupBox.SuspendLayout();
            this.addressesGroupBox.SuspendLayout();
            this.actionsGroupBox.SuspendLayout();
            this.displayOptionsGroupBox.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.logPanel.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // loggingBox
            // 
            this.loggingBox.ContextMenu = this.knockContextMenu;
            this.loggingBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.loggingBox.Location = new System.Drawing.Point(8, 8);
            this.loggingBox.Multiline = true;
            this.loggingBox.Name = "loggingBox";
            this.loggingBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.loggingBox.Size = new System.Drawing.Size(408, 161);
            this.loggingBox.TabIndex = 0;
            this.loggingBox.Text = "Logging turned on";
            this.loggingBox.WordWrap = false;
            this.loggingBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.loggingBox_MouseDown);
            this.loggingBox.MouseEnter += new System.EventHandler(this.loggingBox_MouseEnter);
            this.loggingBox.MouseLeave += new System.EventHandler(this.loggingBox_MouseLeave);
            this.loggingBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.loggingBox_KeyUp);
            // 
            // knockContextMenu
            // 
            this.knockContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.acceptOnceMI,
                this.denyCMI,
                this.acceptCMI,
                this.pendingCMI,
                this.subjectFilterMI,
                this.copyCMI,
                this.pasteCMI,
                this.clearTextCMI,
                this.findMI,
                this.findNextMI});
            // 
            // acceptOnceMI
            // 
            this.acceptOnceMI.Index = 0;
            this.acceptOnceMI.Text = "Accept Once";
            this.acceptOnceMI.Click += new System.EventHandler(this.acceptOnceMI_Click);
            // 
            // denyCMI
            // 
            this.denyCMI.Index = 1;
            this.denyCMI.Text = "Deny this sender";
            this.denyCMI.Click += new System.EventHandler(this.denyCMI_Click);
            // 
            // acceptCMI
            // 
            this.acceptCMI.Index = 2;
            this.acceptCMI.Text = "Accept this sender";
            this.acceptCMI.Click += new System.EventHandler(this.acceptCMI_Click);
            // 
            // pendingCMI
            // 
            this.pendingCMI.Index = 3;
            this.pendingCMI.Text = "Move sender to Pending";
            this.pendingCMI.Click += new System.EventHandler(this.pendingCMI_Click);
            // 
            // subjectFilterMI
            // 
            this.subjectFilterMI.Index = 4;
            this.subjectFilterMI.Text = "Add to Subject Filter";
            this.subjectFilterMI.Click += new System.EventHandler(this.subjectFilterMI_Click);
            // 
            // copyCMI
            // 
            this.copyCMI.Index = 5;
            this.copyCMI.Text = "Copy";
            this.copyCMI.Click += new System.EventHandler(this.CopyMI_Click);
            // 
            // pasteCMI
            // 
            this.pasteCMI.Index = 6;
            this.pasteCMI.Text = "Paste";
            this.pasteCMI.Click += new System.EventHandler(this.pasteMI_Click);
            // 
            // clearTextCMI
            // 
            this.clearTextCMI.Index = 7;
            this.clearTextCMI.Text = "Clear Text";
            this.clearTextCMI.Click += new System.EventHandler(this.clearTextMI_Click);
            // 
            // findMI
            // 
            this.findMI.Index = 8;
            this.findMI.Text = "Find Selected text";
            this.findMI.Click += new System.EventHandler(this.findMI_Click);
            // 
            // findNextMI
            // 
            this.findNextMI.Index = 9;
            this.findNextMI.Text = "Find Next  F3";
            this.findNextMI.Click += new System.EventHandler(this.findNextMI_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // userInfo
            // 
            this.userInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.userInfo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.userInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.userInfo.Location = new System.Drawing.Point(3, 16);
            this.userInfo.Name = "userInfo";
            this.userInfo.Size = new System.Drawing.Size(381, 21);
            this.userInfo.TabIndex = 6;
            this.userInfo.Text = "Double Click on  email address  to select";
            this.userInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // logBoxConnection
            // 
            this.logBoxConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=C:\\Documents and Settings\\User\\My Documents\\MySetupFiles\\Data\\knockitV2.mdb;Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";
            // 
            // timeLeft
            // 
            this.timeLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.timeLeft.Dock = System.Windows.Forms.DockStyle.Right;
            this.timeLeft.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.timeLeft.Location = new System.Drawing.Point(381, 16);
            this.timeLeft.Name = "timeLeft";
            this.timeLeft.Size = new System.Drawing.Size(40, 21);
            this.timeLeft.TabIndex = 7;
            this.timeLeft.Text = "10";
            this.timeLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.fileMI,
                this.editMI,
                this.optionsMI,
                this.toolsMI,
                this.actionsMI,
                this.helpMI});
            // 
            // fileMI
            // 
            this.fileMI.Index = 0;
            this.fileMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.hideMI,
                this.turningOffMI,
                this.exitMI});
            this.fileMI.Text = "&File";
            // 
            // hideMI
            // 
            this.hideMI.Index = 0;
            this.hideMI.Text = "Hide";
            this.hideMI.Click += new System.EventHandler(this.hideMI_Click);
            // 
            // turningOffMI
            // 
            this.turningOffMI.Index = 1;
            this.turningOffMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.turnOffHintMI});
            this.turningOffMI.Text = "Turning off";
            // 
            // turnOffHintMI
            // 
            this.turnOffHintMI.Index = 0;
            this.turnOffHintMI.Text = "Use Knock Settings to Turn this feature off";
            // 
            // exitMI
            // 
            this.exitMI.Index = 2;
            this.exitMI.Text = "E&xit";
            this.exitMI.Click += new System.EventHandler(this.exitMI_Click);
            // 
            // editMI
            // 
            this.editMI.Index = 1;
            this.editMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.CopyMI,
                this.pasteMI,
                this.clearTextMI,
                this.findMMI,
                this.findNextMMI});
            this.editMI.Text = "&Edit";
            // 
            // CopyMI
            // 
            this.CopyMI.Index = 0;
            this.CopyMI.Text = "Copy";
            this.CopyMI.Click += new System.EventHandler(this.CopyMI_Click);
            // 
            // pasteMI
            // 
            this.pasteMI.Index = 1;
            this.pasteMI.Text = "Paste";
            this.pasteMI.Click += new System.EventHandler(this.pasteMI_Click);
            // 
            // clearTextMI
            // 
            this.clearTextMI.Index = 2;
            this.clearTextMI.Text = "&Clear Text";
            this.clearTextMI.Click += new System.EventHandler(this.clearTextMI_Click);
            // 
            // findMMI
            // 
            this.findMMI.Index = 3;
            this.findMMI.Text = "Find selected text";
            this.findMMI.Click += new System.EventHandler(this.findMI_Click);
            // 
            // findNextMMI
            // 
            this.findNextMMI.Index = 4;
            this.findNextMMI.Text = "Find next  F3";
            this.findNextMMI.Click += new System.EventHandler(this.findNextMI_Click);
            // 
            // optionsMI
            // 
            this.optionsMI.Index = 2;
            this.optionsMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.allMI,
                this.acceptMI,
                this.deniedMI,
                this.pendingMI,
                this.newPendingMI,
                this.newSendersMI});
            this.optionsMI.Text = "View";
            // 
            // allMI
            // 
            this.allMI.Checked = true;
            this.allMI.Index = 0;
            this.allMI.Text = "All";
            this.allMI.Click += new System.EventHandler(this.allMI_Click);
            // 
            // acceptMI
            // 
            this.acceptMI.Index = 1;
            this.acceptMI.Text = "Accept";
            this.acceptMI.Click += new System.EventHandler(this.acceptMI_Click);
            // 
            // deniedMI
            // 
            this.deniedMI.Index = 2;
            this.deniedMI.Text = "Denied";
            this.deniedMI.Click += new System.EventHandler(this.deniedMI_Click);
            // 
            // pendingMI
            // 
            this.pendingMI.Index = 3;
            this.pendingMI.Text = "Pending";
            this.pendingMI.Click += new System.EventHandler(this.pendingMI_Click);
            // 
            // newPendingMI
            // 
            this.newPendingMI.Index = 4;
            this.newPendingMI.Text = "New Pending";
            this.newPendingMI.Click += new System.EventHandler(this.newPendingMI_Click);
            // 
            // newSendersMI
            // 
            this.newSendersMI.Index = 5;
            this.newSendersMI.Text = "New Senders";
            this.newSendersMI.Click += new System.EventHandler(this.newSendersMI_Click);
            // 
            // toolsMI
            // 
            this.toolsMI.Index = 3;
            this.toolsMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.resetCounterMI,
                this.knockUtilitesMI});
            this.toolsMI.Text = "Tools";
            // 
            // resetCounterMI
            // 
            this.resetCounterMI.Index = 0;
            this.resetCounterMI.Text = "Reset Counter";
            this.resetCounterMI.Click += new System.EventHandler(this.resetCounterMI_Click);
            // 
            // knockUtilitesMI
            // 
            this.knockUtilitesMI.Index = 1;
            this.knockUtilitesMI.Text = "Knock Utilities";
            this.knockUtilitesMI.Click += new System.EventHandler(this.knockUtilitesMI_Click);
            // 
            // actionsMI
            // 
            this.actionsMI.Index = 4;
            this.actionsMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.acceptOneEmailMI,
                this.denyMI,
                this.acceptMMI,
                this.pendingMMI});
            this.actionsMI.Text = "Actions";
            // 
            // acceptOneEmailMI
            // 
            this.acceptOneEmailMI.Index = 0;
            this.acceptOneEmailMI.Text = "Accept Once";
            this.acceptOneEmailMI.Click += new System.EventHandler(this.acceptOnceMI_Click);
            // 
            // denyMI
            // 
            this.denyMI.Index = 1;
            this.denyMI.Text = "Deny this sender";
            this.denyMI.Click += new System.EventHandler(this.denyButton_Click);
            // 
            // acceptMMI
            // 
            this.acceptMMI.Index = 2;
            this.acceptMMI.Text = "Accept this sender";
            this.acceptMMI.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // pendingMMI
            // 
            this.pendingMMI.Index = 3;
            this.pendingMMI.Text = "Move sender to Pending";
            this.pendingMMI.Click += new System.EventHandler(this.pendingButton_Click);
            // 
            // helpMI
            // 
            this.helpMI.Index = 5;
            this.helpMI.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                this.helpFilesMI,
                this.aboutMI});
            this.helpMI.Text = "&Help";
            // 
            // helpFilesMI
            // 
            this.helpFilesMI.Index = 0;
            this.helpFilesMI.Text = "&Help";
            this.helpFilesMI.Click += new System.EventHandler(this.helpFilesMI_Click);
            // 
            // aboutMI
            // 
            this.aboutMI.Index = 1;
            this.aboutMI.Text = "&About";
            this.aboutMI.Click += new System.EventHandler(this.aboutMI_Click);
            // 
            // addressBox
            // 
            this.addressBox.DropDownWidth = 180;
            this.addressBox.ItemHeight = 13;
            this.addressBox.Location = new System.Drawing.Point(8, 24);
            this.addressBox.MaxDropDownItems = 100;
            this.addressBox.Name = "addressBox";
            this.addressBox.Size = new System.Drawing.Size(108, 21);
            this.addressBox.TabIndex = 0;
            this.addressBox.Text = "Addresses";
            this.toolTip1.SetToolTip(this.addressBox, "Quickly Search for email Addresses");
            this.addressBox.SelectedIndexChanged += new System.EventHandler(this.addressBox_SelectedIndexChanged);
            this.addressBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.addressBox_MouseUp);
            this.addressBox.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            this.addressBox.Enter += new System.EventHandler(this.addressBox_Click);
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(58, 12);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(54, 20);
            this.nextButton.TabIndex = 13;
            this.nextButton.Text = "Next";
            this.toolTip1.SetToolTip(this.nextButton, "Find next instance of selected text");
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            this.nextButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // addToSubjectFilterButton
            // 
            this.addToSubjectFilterButton.Location = new System.Drawing.Point(116, 12);
            this.addToSubjectFilterButton.Name = "addToSubjectFilterButton";
            this.addToSubjectFilterButton.Size = new System.Drawing.Size(54, 20);
            this.addToSubjectFilterButton.TabIndex = 12;
            this.addToSubjectFilterButton.Text = "S. Filter";
            this.toolTip1.SetToolTip(this.addToSubjectFilterButton, "Add selected text to subject filter");
            this.addToSubjectFilterButton.Click += new System.EventHandler(this.addToSubjectFilterButton_Click);
            this.addToSubjectFilterButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // onceButton
            // 
            this.onceButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(240)), ((System.Byte)(192)));
            this.onceButton.Location = new System.Drawing.Point(6, 12);
            this.onceButton.Name = "onceButton";
            this.onceButton.Size = new System.Drawing.Size(48, 20);
            this.onceButton.TabIndex = 11;
            this.onceButton.Text = "Once";
            this.toolTip1.SetToolTip(this.onceButton, "Accept only 1 email from selected sender");
            this.onceButton.Click += new System.EventHandler(this.onceButton_Click);
            this.onceButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // denyButton
            // 
            this.denyButton.BackColor = System.Drawing.Color.Red;
            this.denyButton.Location = new System.Drawing.Point(116, 34);
            this.denyButton.Name = "denyButton";
            this.denyButton.Size = new System.Drawing.Size(54, 20);
            this.denyButton.TabIndex = 9;
            this.denyButton.Text = "Deny";
            this.toolTip1.SetToolTip(this.denyButton, "Move the selected sender to the Denied list");
            this.denyButton.Click += new System.EventHandler(this.denyButton_Click);
            this.denyButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // acceptButton
            // 
            this.acceptButton.BackColor = System.Drawing.Color.LightGreen;
            this.acceptButton.Location = new System.Drawing.Point(6, 34);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(48, 20);
            this.acceptButton.TabIndex = 8;
            this.acceptButton.Text = "Accept";
            this.toolTip1.SetToolTip(this.acceptButton, "Move selected address to the Accept list");
            this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
            this.acceptButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // pendingButton
            // 
            this.pendingButton.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
            this.pendingButton.Location = new System.Drawing.Point(58, 34);
            this.pendingButton.Name = "pendingButton";
            this.pendingButton.Size = new System.Drawing.Size(54, 20);
            this.pendingButton.TabIndex = 10;
            this.pendingButton.Text = "Pending";
            this.toolTip1.SetToolTip(this.pendingButton, "Move the selected sender to the Pending list");
            this.pendingButton.Click += new System.EventHandler(this.pendingButton_Click);
            this.pendingButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // exitButton
            // 
            this.exitButton.Location = new System.Drawing.Point(64, 36);
            this.exitButton.Name = "exitButton";
            this.exitButton.Size = new System.Drawing.Size(50, 18);
            this.exitButton.TabIndex = 1;
            this.exitButton.Text = "E&xit";
            this.toolTip1.SetToolTip(this.exitButton, "This will prevent the display of this window. Use Advanced settings to make permanent");
            this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
            this.exitButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // hideButton
            // 
            this.hideButton.Location = new System.Drawing.Point(6, 36);
            this.hideButton.Name = "hideButton";
            this.hideButton.Size = new System.Drawing.Size(52, 18);
            this.hideButton.TabIndex = 3;
            this.hideButton.Text = "Hide";
            this.toolTip1.SetToolTip(this.hideButton, "Click me to hide this window immediately");
            this.hideButton.Click += new System.EventHandler(this.hideButton_Click);
            this.hideButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // hideEnableButton
            // 
            this.hideEnableButton.Location = new System.Drawing.Point(64, 14);
            this.hideEnableButton.Name = "hideEnableButton";
            this.hideEnableButton.Size = new System.Drawing.Size(50, 20);
            this.hideEnableButton.TabIndex = 11;
            this.hideEnableButton.Text = "Disable";
            this.toolTip1.SetToolTip(this.hideEnableButton, "If Disabled, Quick Control will not hide and remain visiable");
            this.hideEnableButton.Click += new System.EventHandler(this.hideEnableButton_Click);
            this.hideEnableButton.MouseEnter += new System.EventHandler(this.button_MouseEnter);
            // 
            // displayTimeUD
            // 
            this.displayTimeUD.Increment = new System.Decimal(new int[] {
                5,
                0,
                0,
                0});
            this.displayTimeUD.Location = new System.Drawing.Point(6, 14);
            this.displayTimeUD.Maximum = new System.Decimal(new int[] {
                20000,
                0,
                0,
                0});
            this.displayTimeUD.Minimum = new System.Decimal(new int[] {
                1,
                0,
                0,
                0});
            this.displayTimeUD.Name = "displayTimeUD";
            this.displayTimeUD.Size = new System.Drawing.Size(52, 20);
            this.displayTimeUD.TabIndex = 4;
            this.displayTimeUD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.displayTimeUD, "Duration in seconds I will display before hiding, use Settings to make permanent");
            this.displayTimeUD.Value = new System.Decimal(new int[] {
                20000,
                0,
                0,
                0});
            this.displayTimeUD.TextChanged += new System.EventHandler(this.displayTimeUD_ValueChanged);
            this.displayTimeUD.ValueChanged += new System.EventHandler(this.displayTimeUD_ValueChanged);
            // 
            // statusGroupBox
            // 
            this.statusGroupBox.Controls.Add(this.userInfo);
            this.statusGroupBox.Controls.Add(this.timeLeft);
            this.statusGroupBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusGroupBox.Location = new System.Drawing.Point(0, 233);
            this.statusGroupBox.Name = "statusGroupBox";
            this.statusGroupBox.Size = new System.Drawing.Size(424, 40);
            this.statusGroupBox.TabIndex = 15;
            this.statusGroupBox.TabStop = false;
            // 
            // addressesGroupBox
            // 
            this.addressesGroupBox.Controls.Add(this.addressBox);
            this.addressesGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addressesGroupBox.Location = new System.Drawing.Point(181, 0);
            this.addressesGroupBox.Name = "addressesGroupBox";
            this.addressesGroupBox.Size = new System.Drawing.Size(243, 64);
            this.addressesGroupBox.TabIndex = 12;
            this.addressesGroupBox.TabStop = false;
            this.addressesGroupBox.Text = "Addresses";
            // 
            // actionsGroupBox
            // 
            this.actionsGroupBox.Controls.Add(this.nextButton);
            this.actionsGroupBox.Controls.Add(this.addToSubjectFilterButton);
            this.actionsGroupBox.Controls.Add(this.onceButton);
            this.actionsGroupBox.Controls.Add(this.denyButton);
            this.actionsGroupBox.Controls.Add(this.acceptButton);
            this.actionsGroupBox.Controls.Add(this.pendingButton);
            this.actionsGroupBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.actionsGroupBox.Location = new System.Drawing.Point(0, 0);
            this.actionsGroupBox.Name = "actionsGroupBox";
            this.actionsGroupBox.Size = new System.Drawing.Size(181, 64);
            this.actionsGroupBox.TabIndex = 13;
            this.actionsGroupBox.TabStop = false;
            this.actionsGroupBox.Text = "Actions";
            // 
            // displayOptionsGroupBox
            // 
            this.displayOptionsGroupBox.Controls.Add(this.exitButton);
            this.displayOptionsGroupBox.Controls.Add(this.hideButton);
            this.displayOptionsGroupBox.Controls.Add(this.hideEnableButton);
            this.displayOptionsGroupBox.Controls.Add(this.displayTimeUD);
            this.displayOptionsGroupBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.displayOptionsGroupBox.Location = new System.Drawing.Point(304, 0);
            this.displayOptionsGroupBox.Name = "displayOptionsGroupBox";
            this.displayOptionsGroupBox.Size = new System.Drawing.Size(120, 64);
            this.displayOptionsGroupBox.TabIndex = 14;
            this.displayOptionsGroupBox.TabStop = false;
            this.displayOptionsGroupBox.Text = "Display Options";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.logPanel);
            this.mainPanel.Controls.Add(this.controlsPanel);
            this.mainPanel.Controls.Add(this.statusGroupBox);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(424, 273);
            this.mainPanel.TabIndex = 17;
            this.mainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.mainPanel_Paint);
            // 
            // logPanel
            // 
            this.logPanel.Controls.Add(this.loggingBox);
            this.logPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logPanel.DockPadding.Left = 8;
            this.logPanel.DockPadding.Right = 8;
            this.logPanel.DockPadding.Top = 8;
            this.logPanel.Location = new System.Drawing.Point(0, 64);
            this.logPanel.Name = "logPanel";
            this.logPanel.Size = new System.Drawing.Size(424, 169);
            this.logPanel.TabIndex = 17;
            // 
            // controlsPanel
            // 
            this.controlsPanel.Controls.Add(this.displayOptionsGroupBox);
            this.controlsPanel.Controls.Add(this.addressesGroupBox);
            this.controlsPanel.Controls.Add(this.actionsGroupBox);
            this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlsPanel.Location = new System.Drawing.Point(0, 0);
            this.controlsPanel.Name = "controlsPanel";
            this.controlsPanel.Size = new System.Drawing.Size(424, 64);
            this.controlsPanel.TabIndex = 16;
            // 
            // LoggingInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(424, 273);
            this.Controls.Add(this.mainPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 110);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "LoggingInfo";
            this.Text = "Quick Control and Session Activity Information";
            this.Click += new System.EventHandler(this.LoggingInfo_Click);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.LoggingInfo_Closing);
            this.Load += new System.EventHandler(this.LoggingInfo_Load);
            this.Activated += new System.EventHandler(this.LoggingInfo_Activated_1);
            this.MouseEnter += new System.EventHandler(this.LoggingInfo_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.LoggingInfo_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.displayTimeUD)).EndInit();
            this.statusGroupBox.ResumeLayout(false);
            this.addressesGroupBox.ResumeLayout(false);
            this.actionsGroupBox.ResumeLayout(false);
            this.displayOptionsGroupBox.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.logPanel.ResumeLayout(false);
            this.controlsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void acceptButton_Click(object sender, EventArgs e)
        {
            string address = this.loggingBox.SelectedText.Trim();
            if (this.changeSenderStatus(address, ACCEPT))
            {
                this.userInfo.Text = "Address " + address + " changed to Accept";
            }
            else
            {
                this.userInfo.Text = "No action taken for " + address;
            }
        }

        /// <summary>
        /// The item is flipped first, so toggleMenuCheck sees the new state when it recomputes All
        /// and saves.
        /// </summary>
        private void acceptMI_Click(object sender, EventArgs e)
        {
            this.acceptMI.Checked = !this.acceptMI.Checked;
            this.toggleMenuCheck(this.acceptMI.Index, this.acceptMI.Checked);
        }

        /// <summary>
        /// Both the context-menu item and the Actions menu item route here and reuse the Once
        /// button's handler.
        /// </summary>
        private void acceptOnceMI_Click(object sender, EventArgs e)
        {
            this.onceButton.PerformClick();
        }

        /// <summary>
        /// Wired to Enter, so the list is rebuilt from the current log each time the box gets
        /// focus. Addresses are trimmed, deduplicated and sorted. num starts at 1 and adding stops
        /// at 99, so at most 98 distinct addresses are listed.
        /// </summary>
        private void addressBox_Click(object sender, EventArgs e)
        {
            // myAddresses is cleared here, but the drop-down below is filled from the local list
            // instead.
            this.myAddresses.Clear();
            this.addressBox.Items.Clear();
            ArrayList list = new ArrayList();
            string pattern = @"[\w-\.]+@([\w-]+\.)+[\w-]+";
            // The whole log is scanned, so an address that appears on several lines yields several
            // matches, and the duplicate check below collapses them.
            MatchCollection matches = Regex.Matches(this.loggingBox.Text, pattern);
            if (matches.Count > 0)
            {
                int num = 1;
                foreach (Match match in matches)
                {
                    // Contains compares exactly, so two addresses that differ only in letter case
                    // are listed separately.
                    if (!list.Contains(match.ToString().Trim()) && (num < 99))
                    {
                        list.Add(match.ToString().Trim());
                        num++;
                    }
                }
                // ArrayList.Sort uses the default string comparison, so the drop-down lists
                // addresses alphabetically.
                list.Sort();
                foreach (string address in list)
                {
                    this.addressBox.Items.Add(address);
                }
            }
            else
            {
                // With no match, the old items were already cleared above and the box shows its
                // placeholder text again.
                this.addressBox.Text = "Addresses";
            }
        }

        /// <summary>
        /// Focus goes back to the log box, which is where F3 is handled, after the mouse is
        /// released over the address list.
        /// </summary>
        private void addressBox_MouseUp(object sender, MouseEventArgs e)
        {
            this.loggingBox.Focus();
        }

        /// <summary>
        /// SelectedItem is null when nothing is selected. The empty catch swallows that and any
        /// error from the search.
        /// </summary>
        private void addressBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.addressBox.Items.Count > 0)
                {
                    // Picking an address selects its first occurrence in the log, and Next or F3
                    // then steps through the later ones.
                    this.findSelectedText(this.addressBox.SelectedItem.ToString());
                }
            }
            catch (Exception)
            {
            }
        }

        private void addToSubjectFilterButton_Click(object sender, EventArgs e)
        {
            // Only selections without an "@" go to the subject filter; addresses go to the status
            // buttons.
            if ((this.loggingBox.SelectedText.Length > 0) && (this.loggingBox.SelectedText.IndexOf("@") < 0))
            {
                // The Subjects instance gets the data path first and the trimmed phrase second.
                // Nothing else is called on it.
                Subjects subjects = new Subjects();
                subjects.MyDataPath = this.myDataPath;
                subjects.AddPhrase = this.loggingBox.SelectedText.Trim();
                this.userInfo.Text = this.loggingBox.SelectedText.Trim() + " -- was added to subject filter";
            }
            else
            {
                this.userInfo.Text = this.loggingBox.SelectedText.Trim() + "-- No Action";
            }
        }

        /// <summary>
        /// Checking All checks the five views. Unchecking All leaves them as they are.
        /// </summary>
        private void allMI_Click(object sender, EventArgs e)
        {
            // The item is flipped before the branches, so they test the new state of All.
            this.allMI.Checked = !this.allMI.Checked;
            if (this.allMI.Checked)
            {
                this.acceptMI.Checked = true;
                this.pendingMI.Checked = true;
                this.deniedMI.Checked = true;
                this.newPendingMI.Checked = true;
                this.newSendersMI.Checked = true;
            }
            else if (!this.acceptMI.Checked || !this.pendingMI.Checked || !this.deniedMI.Checked || !this.newPendingMI.Checked || !this.newSendersMI.Checked)
            {
                this.allMI.Checked = false;
            }
            // All goes through the same save path as the single views.
            this.toggleMenuCheck(this.allMI.Index, this.allMI.Checked);
        }

        /// <summary>
        /// Hovering over any action button or the address box pauses the countdown. No MouseLeave
        /// is wired for those controls, so the countdown resumes only through a later leave of the
        /// log or form, an activation or a TimeLeft assignment.
        /// </summary>
        private void button_MouseEnter(object sender, EventArgs e)
        {
            if (this.timer1 != null)
            {
                this.timer1.Stop();
            }
        }

        /// <summary>
        /// Acts only on a single token with an "@" that is not the first character. Returns true
        /// only if at least one row was updated. ACCEPT and ACCEPTONCE also raise
        /// resetAll. Database errors propagate to the calling click handler.
        /// </summary>
        private bool changeSenderStatus(string address, int status)
        {
            // The connection string is rebuilt on each call so Data Source follows myDataPath, not
            // the fixed path set in InitializeComponent.
            this.logBoxConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=" + this.myDataPath + "knockitV2.mdb;Mode=Share Deny None;Extended Properties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Database Password=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=1;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";
            bool updated = false;
            string[] tokens = address.Split(new char[] { ' ' });
            if ((address.IndexOf("@") > 0) && (tokens.Length == 1))
            {
                // status is an int, so only digits go between the quotes and the column gets the
                // code as text. The address goes in as a parameter.
                string cmdText = "UPDATE addressStatus set status = '" + status + "' where (emailAddress = ?)";
                // Open sits outside the try, so a failed open leaves nothing to close. The finally
                // closes the connection even when the command throws.
                this.logBoxConnection.Open();
                try
                {
                    OleDbCommand command = new OleDbCommand(cmdText, this.logBoxConnection);
                    // OLE DB binds "?" markers by position, so the parameter's name is only a
                    // label and its position in the collection is what counts.
                    command.Parameters.AddWithValue("@emailAddress", address);
                    // ExecuteNonQuery returns the number of affected rows. Several rows with the
                    // same address all change and count as one success, while an address with no
                    // row leaves updated false.
                    if (command.ExecuteNonQuery() > 0)
                    {
                        updated = true;
                    }
                    // Deny and Pending leave resetAll as it is, even when their update succeeds.
                    if (updated && ((status == ACCEPT) || (status == ACCEPTONCE)))
                    {
                        this.resetAll = true;
                    }
                }
                finally
                {
                    this.logBoxConnection.Close();
                }
            }
            return updated;
        }

        /// <summary>
        /// The address list is emptied too, so it offers no address that is no longer in the log.
        /// </summary>
        private void clearTextMI_Click(object sender, EventArgs e)
        {
            this.loggingBox.Clear();
            this.addressBox.Items.Clear();
            this.addressBox.Text = "Addresses";
        }

        /// <summary>
        /// Copy shares this handler with the context-menu Copy item.
        /// </summary>
        private void CopyMI_Click(object sender, EventArgs e)
        {
            base.BringToFront();
            // The trimmed selection is copied, so spaces picked up at either end of a drag are
            // dropped.
            Clipboard.SetDataObject(this.loggingBox.SelectedText.Trim());
        }

        private void deniedMI_Click(object sender, EventArgs e)
        {
            this.deniedMI.Checked = !this.deniedMI.Checked;
            this.toggleMenuCheck(this.deniedMI.Index, this.deniedMI.Checked);
        }

        /// <summary>
        /// Same flow as acceptButton_Click with the DENY code. The Actions menu Deny item is wired
        /// straight to this handler.
        /// </summary>
        private void denyButton_Click(object sender, EventArgs e)
        {
            string address = this.loggingBox.SelectedText.Trim();
            if (this.changeSenderStatus(address, DENY))
            {
                this.userInfo.Text = "Address " + address + " changed to Deny";
            }
            else
            {
                this.userInfo.Text = "No action taken for " + address;
            }
        }

        /// <summary>
        /// Wired to both TextChanged and ValueChanged. The control limits input to 1 to 20000 in
        /// steps of 5. The entry becomes both defaults and restarts the countdown.
        /// </summary>
        private void displayTimeUD_ValueChanged(object sender, EventArgs e)
        {
            // Handling the same value from both events is harmless, because each step only assigns
            // it.
            this.defaultTimeLeft = (int) this.displayTimeUD.Value;
            this.defaultInterval = this.defaultTimeLeft;
            this.TimeLeft = this.defaultTimeLeft;
        }

        private void exitButton_Click(object sender, EventArgs e)
        {
            // LoggingInfo_Closing does not cancel, so this closes and disposes the form instead of
            // hiding it. The Hide button is the way to keep it for reuse.
            base.Close();
        }

        private void findMI_Click(object sender, EventArgs e)
        {
            // BringToFront keeps the window above others while the found text is shown.
            base.BringToFront();
            this.findSelectedText(this.loggingBox.SelectedText.Trim());
        }

        /// <summary>
        /// Escaping makes the text match literally, ignoring case. If nothing matches, the failed
        /// Match has Index 0 and length 0, so the caret goes to the start with nothing selected.
        /// The match is kept so getNextMatch can continue from it.
        /// </summary>
        private void findSelectedText(string searchString)
        {
            this.loggingBox.Focus();
            this.myExpression = new Regex(Regex.Escape(searchString), RegexOptions.IgnoreCase);
            // The search starts at the beginning of the log, not at the caret.
            this.myMatches = this.myExpression.Match(this.loggingBox.Text);
            this.loggingBox.Select(this.myMatches.Index, this.myMatches.Value.Length);
            this.loggingBox.ScrollToCaret();
        }

        private void findNextMI_Click(object sender, EventArgs e)
        {
            this.getNextMatch();
        }

        private void getNextMatch()
        {
            this.loggingBox.Focus();
            // myMatches stays null until a first search has run, so F3 or Next before that does
            // nothing.
            if (this.myMatches == null)
            {
                return;
            }
            // NextMatch is called twice on the same Match and gives an equal result both times, so
            // myMatches moves one step per press. With matches at 5, 20 and 40, the search sits on
            // 5, F3 selects 20 and then 40, and further presses do nothing because there is no
            // wrap-around. Only the log text as it was at the last findSelectedText is searched.
            Match match = this.myMatches.NextMatch();
            if (match.Success)
            {
                this.loggingBox.Select(match.Index, match.Value.Length);
                this.loggingBox.ScrollToCaret();
                this.myMatches = this.myMatches.NextMatch();
            }
        }

        /// <summary>
        /// The ID is the current row count plus one, as text. Six rows give "7". The row is only
        /// built here; the caller adds it to the table.
        /// </summary>
        private System.Data.DataRow getNewSettingRow(DataSet ds, string settingName, string newValue)
        {
            System.Data.DataRow row = ds.Tables["setting"].NewRow();
            row["ID"] = (ds.Tables["setting"].Rows.Count + 1).ToString();
            row["name"] = settingName;
            row["value"] = newValue;
            return row;
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            // Stopping first keeps a pending tick from acting on the hidden form. timeLeftCounter
            // is not reset here, so Message, activation or a display-time change sets it again
            // later.
            this.timer1.Stop();
            base.Hide();
        }

        /// <summary>
        /// Toggles auto-hide. While disabled, the timer is stopped so the window stays up.
        /// </summary>
        private void hideEnableButton_Click(object sender, EventArgs e)
        {
            if (this.hideFlag)
            {
                this.hideFlag = false;
                // The disabled look borrows the Exit button's color, and the DefaultInterval
                // setter uses the same two colors.
                this.hideEnableButton.BackColor = this.exitButton.BackColor;
                this.hideEnableButton.Text = "Enable";
                this.timer1.Stop();
            }
            else
            {
                this.hideFlag = true;
                this.hideEnableButton.BackColor = Color.LightGreen;
                this.hideEnableButton.Text = "Disable";
                this.timer1.Start();
            }
        }

        private void knockUtilitesMI_Click(object sender, EventArgs e)
        {
            // The install folder is the part of myDataPath before the first "Data". "C:\App\Data\"
            // gives "C:\App\". A path without "Data" makes Substring throw.
            string installFolder = this.myDataPath.Substring(0, this.myDataPath.IndexOf("Data"));
            ProcessStartInfo startInfo = new ProcessStartInfo { WorkingDirectory = installFolder, FileName = installFolder + @"KnockUtilities.exe" };
            // A missing executable makes Process.Start throw out of this handler, since nothing
            // here catches the error.
            Process.Start(startInfo);
        }

        private void loggingBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only F3 is acted on. Every other key behaves as usual in the text box.
            if (e.KeyCode == Keys.F3)
            {
                this.getNextMatch();
            }
        }

        /// <summary>
        /// A click can lengthen the countdown to clickDisplayTime but never shortens it. Example: 7
        /// seconds left and 60 configured gives 60. The label updates on the next tick.
        /// </summary>
        private void loggingBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the counter changes and the timer is not restarted, so ticks keep their current
            // rhythm.
            if (this.clickDisplayTime > this.timeLeftCounter)
            {
                this.timeLeftCounter = this.clickDisplayTime;
            }
        }

        /// <summary>
        /// The countdown pauses while the pointer is over the log and resumes when it leaves.
        /// </summary>
        private void loggingBox_MouseEnter(object sender, EventArgs e)
        {
            if (this.timer1 != null)
            {
                this.timer1.Stop();
            }
        }

        private void loggingBox_MouseLeave(object sender, EventArgs e)
        {
            // The timer resumes only while auto-hide is on, so leaving the log does not restart a
            // countdown that the Disable button turned off.
            if (this.timer1 != null && this.hideFlag)
            {
                this.timer1.Start();
            }
        }

        private void loggingBox_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Write-only. Message reads the field when it trims the log.
        /// </summary>
        public int LoggingBoxDefaultCount
        {
            set
            {
                this.loggingBoxDefaultCount = value;
            }
        }

        /// <summary>
        /// Write-only threshold that Message checks after each append, 100 unless the host sets
        /// another.
        /// </summary>
        public int LoggingBoxMaxLines
        {
            set
            {
                this.loggingBoxMaxLines = value;
            }
        }

        private void LoggingInfo_Activated(object sender, EventArgs e)
        {
            // Places the form at 0, 90, replaces the whole log with the second comma-separated
            // piece of the assembly full name and resets the countdown.
            this.Left = 0;
            this.Top = 90;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            string[] nameParts = executingAssembly.FullName.Split(new char[] { ',' });
            this.loggingBox.Text = nameParts[1];
            this.timeLeftCounter = this.defaultInterval;
            this.TimeLeft = this.defaultInterval;
        }

        /// <summary>
        /// Every activation restarts the full countdown and, while auto-hide is on, resumes the
        /// timer.
        /// </summary>
        private void LoggingInfo_Activated_1(object sender, EventArgs e)
        {
            this.timeLeftCounter = this.defaultInterval;
            this.TimeLeft = this.defaultInterval;
            if (this.timer1 != null && this.hideFlag)
            {
                this.timer1.Start();
            }
        }

        private void LoggingInfo_Click(object sender, EventArgs e)
        {
            // A click on the form's own surface moves focus to the log, where the selection-based
            // actions and F3 work.
            this.loggingBox.Focus();
        }

        private void LoggingInfo_Closing(object sender, CancelEventArgs e)
        {
        }

        private void LoggingInfo_Load(object sender, EventArgs e)
        {
            // The form is placed at 20, 90 on each load.
            this.Left = 20;
            this.Top = 90;
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // In an assembly full name, the piece after the first comma is the Version part.
            string[] nameParts = executingAssembly.FullName.Split(new char[] { ',' });
            string version = nameParts[1].Replace("=", " = ");
            version = version.Replace("=", " = ");
            // The first Message calls Show, which raises Load before the append, so the first
            // logged line comes after this welcome text.
            this.loggingBox.Text = "Thanks for using KnockKnock " + version + "\r\n\r\nClick anywhere in this window to increase the display time \r\n\r\nKnockKnock has ASI (Anti Spam Intelligence), and learns as you use it.\r\n\r\nQuick control allows you to quickly change the status of a sender\r\n\r\nFor more information click Help  above or check out our website\r\nhttp://www.mail-filter.example  for the latest information\r\n\r\n";
            this.timeLeftCounter = this.defaultInterval;
            this.TimeLeft = this.defaultInterval;
            // AppendText moves the caret to the end and scrolls there, which assigning Text does
            // not.
            this.loggingBox.AppendText(" ");
            this.timer1.Start();
        }

        private void LoggingInfo_MouseEnter(object sender, EventArgs e)
        {
            if (this.timer1 != null)
            {
                this.timer1.Stop();
            }
        }

        private void LoggingInfo_MouseLeave(object sender, EventArgs e)
        {
            if (this.timer1 != null && this.hideFlag)
            {
                this.timer1.Start();
            }
        }

        private void LoggingInfo_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void acceptCMI_Click(object sender, EventArgs e)
        {
            this.acceptButton.PerformClick();
        }

        private void aboutMI_Click(object sender, EventArgs e)
        {
            // Shown modally with this form as owner, so this form takes no input until the box
            // closes.
            AboutBoxPop pop = new AboutBoxPop();
            pop.ShowDialog(this);
        }

        private void hideMI_Click(object sender, EventArgs e)
        {
            this.hideButton.PerformClick();
        }

        private void denyCMI_Click(object sender, EventArgs e)
        {
            this.denyButton.PerformClick();
        }

        private void pendingCMI_Click(object sender, EventArgs e)
        {
            this.pendingButton.PerformClick();
        }

        private void exitMI_Click(object sender, EventArgs e)
        {
            this.exitButton.PerformClick();
        }

        private void resetCounterMI_Click(object sender, EventArgs e)
        {
            // Only raises the flag. The host acts on it the next time it reads ResetAll.
            this.resetAll = true;
        }

        private void helpFilesMI_Click(object sender, EventArgs e)
        {
            // Same install-folder rule as the Knock Utilities item.
            string installFolder = this.myDataPath.Substring(0, this.myDataPath.IndexOf("Data"));
            ProcessStartInfo startInfo = new ProcessStartInfo { FileName = installFolder + @"HelpFiles.chm", WorkingDirectory = installFolder };
            Process.Start(startInfo);
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            // Unlike F3, Next needs some selected text, which is present after a successful
            // search.
            if (this.loggingBox.SelectedText.Length > 0)
            {
                this.getNextMatch();
            }
        }

        private void newPendingMI_Click(object sender, EventArgs e)
        {
            this.newPendingMI.Checked = !this.newPendingMI.Checked;
            this.toggleMenuCheck(this.newPendingMI.Index, this.newPendingMI.Checked);
        }

        private void newSendersMI_Click(object sender, EventArgs e)
        {
            this.newSendersMI.Checked = !this.newSendersMI.Checked;
            this.toggleMenuCheck(this.newSendersMI.Index, this.newSendersMI.Checked);
        }

        private void onceButton_Click(object sender, EventArgs e)
        {
            string address = this.loggingBox.SelectedText.Trim();
            // The Accept Once items in both menus reach this handler through PerformClick.
            if (this.changeSenderStatus(address, ACCEPTONCE))
            {
                this.userInfo.Text = address + " changed to Accept Once";
            }
            else
            {
                this.userInfo.Text = "No action taken for " + address;
            }
        }

        private void mainPanel_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pasteMI_Click(object sender, EventArgs e)
        {
            // Pasted text becomes part of the log, so later address scans and searches include it.
            this.loggingBox.Paste();
        }

        private void pendingButton_Click(object sender, EventArgs e)
        {
            string address = this.loggingBox.SelectedText.Trim();
            // A successful Pending update changes the row but, like Deny, leaves resetAll alone.
            if (this.changeSenderStatus(address, PENDING))
            {
                this.userInfo.Text = "Address " + address + " changed to Pending";
            }
            else
            {
                this.userInfo.Text = "No action taken for " + address;
            }
        }

        private void pendingMI_Click(object sender, EventArgs e)
        {
            this.pendingMI.Checked = !this.pendingMI.Checked;
            this.toggleMenuCheck(this.pendingMI.Index, this.pendingMI.Checked);
        }

        /// <summary>
        /// The schema is read first so the "setting" table has its key. Rows.Find by name requires
        /// that key. The schema is read before the try that shows the message box, so a missing
        /// .xsd throws to the caller instead.
        /// </summary>
        private void saveAllSettings()
        {
            string columnName = "";
            string newValue = "";
            System.Data.DataRow row;
            DataSet dataSetToSchema = new DataSet();
            // The schema file must exist under myDataPath; FileShare.Read still lets other readers
            // open it at the same time.
            FileStream stream = new FileStream(this.myDataPath + this.settingsSchema, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                dataSetToSchema.ReadXmlSchema(stream);
            }
            finally
            {
                stream.Close();
            }
            FileStream stream2 = null;
            try
            {
                stream2 = new FileStream(this.myDataPath + this.settingsFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                dataSetToSchema.ReadXml(stream2);
                // The read handle is closed here, before writeXmlFile reopens the same file with
                // FileMode.Create. That open allows no sharing, so it would fail while this handle
                // stayed open.
                stream2.Close();
                columnName = "displayAll";
                newValue = this.allMI.Checked.ToString();
                // Each View flag is stored as "True" or "False" under its name. An existing row is
                // updated and a missing one is added.
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    // getNewSettingRow numbers each row from the current count, so with 6 rows a
                    // missing displayAll gets "7", and a second missing flag added after it gets
                    // "8".
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                columnName = "displayAccept";
                newValue = this.acceptMI.Checked.ToString();
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                columnName = "displayPending";
                newValue = this.pendingMI.Checked.ToString();
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                columnName = "displayDenied";
                newValue = this.deniedMI.Checked.ToString();
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                columnName = "displayNewPending";
                newValue = this.newPendingMI.Checked.ToString();
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                // The New Senders item is saved under the key "displayAllNew". Any reader of the
                // file must use that name.
                columnName = "displayAllNew";
                newValue = this.newSendersMI.Checked.ToString();
                row = dataSetToSchema.Tables["setting"].Rows.Find(columnName);
                if (row != null)
                {
                    row["value"] = newValue;
                }
                else
                {
                    dataSetToSchema.Tables["setting"].Rows.Add(this.getNewSettingRow(dataSetToSchema, columnName, newValue));
                }
                // resetDisplay is set only after a successful write. On an error the message box
                // shows and the host sees no change.
                this.writeXmlFile(dataSetToSchema);
                this.resetDisplay = true;
            }
            catch (Exception exception)
            {
                // Errors from reading, finding or writing are shown in a message box and not
                // rethrown, so the View click itself completes.
                MessageBox.Show("error = " + exception.Message);
            }
            finally
            {
                // Closing a stream that is already closed does nothing. This close covers a
                // failure in ReadXml before the explicit close above.
                if (stream2 != null)
                {
                    stream2.Close();
                }
            }
        }

        private void subjectFilterMI_Click(object sender, EventArgs e)
        {
            this.addToSubjectFilterButton.PerformClick();
        }

        private void timer1_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Post-decrement: num holds the value before the decrement. With a counter of 2 the
            // label shows 1, then 0, and the window hides on the third tick. A start value of N
            // therefore gives N+1 ticks.
            int num = this.timeLeftCounter--;
            if (num <= 0)
            {
                // Stopping before Hide means no more ticks lower the counter while the form is
                // hidden. The next TimeLeft assignment or activation sets it again.
                this.timer1.Stop();
                base.Hide();
            }
            else
            {
                // The label changes only while time remains, so it still reads 0 when the form
                // hides.
                this.timeLeft.Text = this.timeLeftCounter.ToString();
            }
        }

        /// <summary>
        /// Any single view turned off clears All. Every click then saves all six flags.
        /// </summary>
        private void toggleMenuCheck(int index, bool newStatus)
        {
            if (!this.acceptMI.Checked || !this.pendingMI.Checked || !this.deniedMI.Checked || !this.newPendingMI.Checked || !this.newSendersMI.Checked)
            {
                this.allMI.Checked = false;
            }
            this.saveAllSettings();
        }

        /// <summary>
        /// The View flags are exposed so the host can restore saved state. Setting them here
        /// neither saves nor recomputes All.
        /// </summary>
        public bool AcceptMI
        {
            get
            {
                return this.acceptMI.Checked;
            }
            set
            {
                this.acceptMI.Checked = value;
            }
        }

        /// <summary>
        /// Setting this does not check or uncheck the five views, unlike clicking the menu item.
        /// </summary>
        public bool AllMI
        {
            get
            {
                return this.allMI.Checked;
            }
            set
            {
                this.allMI.Checked = value;
            }
        }

        /// <summary>
        /// No range check. A value at or below the remaining time makes clicks in the log change
        /// nothing.
        /// </summary>
        public int ClickDisplayTime
        {
            set
            {
                this.clickDisplayTime = value;
            }
        }

        public int DefaultInterval
        {
            get
            {
                return this.defaultInterval;
            }
            set
            {
                // The field is assigned before the control, so it holds the value even when Value
                // already equals it and no change event fires.
                this.defaultInterval = value;
                // Setting Value raises ValueChanged when it differs, which also updates
                // defaultTimeLeft and the countdown. Values outside 1 to 20000 throw.
                this.displayTimeUD.Value = this.defaultInterval;
                // Syncs the Disable button's color with hideFlag. InitializeComponent gives the
                // button no color, so this or a click on the button sets its first colored look.
                if (this.hideFlag)
                {
                    this.hideEnableButton.BackColor = Color.LightGreen;
                }
                else
                {
                    this.hideEnableButton.BackColor = this.exitButton.BackColor;
                }
            }
        }

        public bool DeniedMI
        {
            get
            {
                return this.deniedMI.Checked;
            }
            set
            {
                this.deniedMI.Checked = value;
            }
        }

        /// <summary>
        /// Adds the trimmed value only if it is not already in the list.
        /// </summary>
        private string MyAddresses
        {
            set
            {
                if (!this.myAddresses.Contains(value.Trim()))
                {
                    this.myAddresses.Add(value.Trim());
                }
            }
        }

        public string MyDataPath
        {
            // Must be set before any status change, help, utilities or View toggle, since each
            // builds its paths from this value.
            set
            {
                this.myDataPath = value;
            }
        }

        /// <summary>
        /// Each message shows the window, appends a line and restarts the countdown. Past
        /// loggingBoxMaxLines lines, only the last loggingBoxDefaultCount are kept. Example: 101
        /// lines, max 100, count 30 keeps the last 30. The count must not exceed the line count, or
        /// the start index goes negative.
        /// </summary>
        public string Message
        {
            set
            {
                // On the first call Show raises Load, which writes the welcome text and resets the
                // countdown before this line is appended.
                base.Show();
                // Each entry starts on a new line and carries one leading space.
                this.loggingBox.AppendText("\r\n " + value);
                this.TimeLeft = this.defaultInterval;
                string[] lines = this.loggingBox.Lines;
                if (lines.Length > this.loggingBoxMaxLines)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    string text1 = "";
                    for (int i = lines.Length - this.loggingBoxDefaultCount; i < lines.Length; i++)
                    {
                        // Every kept line is followed by CRLF, so the space appended below starts
                        // one more line after them.
                        text1 = text1 + lines[i] + "\r\n";
                    }
                    this.loggingBox.Text = text1;
                    Cursor.Current = Cursors.Default;
                }
                this.loggingBox.AppendText(" ");
            }
        }

        public bool NewPendingMI
        {
            get
            {
                return this.newPendingMI.Checked;
            }
            set
            {
                this.newPendingMI.Checked = value;
            }
        }

        public bool NewSendersMI
        {
            get
            {
                return this.newSendersMI.Checked;
            }
            set
            {
                this.newSendersMI.Checked = value;
            }
        }

        public bool PendingMI
        {
            get
            {
                return this.pendingMI.Checked;
            }
            set
            {
                this.pendingMI.Checked = value;
            }
        }

        /// <summary>
        /// Read-once flag: the first read after a status change or counter reset returns true and
        /// clears it.
        /// </summary>
        public bool ResetAll
        {
            get
            {
                if (this.resetAll)
                {
                    this.resetAll = false;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Read-once flag, like ResetAll.
        /// </summary>
        public bool ResetDisplay
        {
            get
            {
                bool reset = this.resetDisplay;
                this.resetDisplay = false;
                return reset;
            }
        }

        /// <summary>
        /// When auto-hide is on, the timer is stopped and started again, so the new value gets a
        /// full second before the first tick. When auto-hide is off, only the counter and label
        /// change and the timer stays stopped.
        /// </summary>
        private int TimeLeft
        {
            set
            {
                if (this.hideFlag)
                {
                    this.timer1.Stop();
                    this.timeLeftCounter = value;
                    this.timeLeft.Text = this.timeLeftCounter.ToString();
                    this.timer1.Start();
                }
                else
                {
                    this.timeLeftCounter = value;
                    this.timeLeft.Text = this.timeLeftCounter.ToString();
                }
            }
        }
        /// <summary>
        /// FileMode.Create truncates the file, and the whole data set is rewritten as UTF-16. The
        /// literal file name equals settingsFileName.
        /// </summary>
        private void writeXmlFile(DataSet ds)
        {
            string path = this.myDataPath + "myXMLSettings.xml";
            FileStream stream = new FileStream(path, FileMode.Create);
            XmlTextWriter writer = new XmlTextWriter(stream, Encoding.Unicode);
            try
            {
                // WriteXml writes the data without the schema, and saveAllSettings loads the
                // schema from the .xsd again on each save.
                ds.WriteXml(writer);
            }
            finally
            {
                // The writer is closed first so its buffered XML reaches the stream. Closing the
                // stream again afterwards has no effect.
                writer.Close();
                stream.Close();
            }
        }
    }
}
