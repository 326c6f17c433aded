namespace FenvoBex.TruNav.Client
{
    public partial class CustomNotificationDetails
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewCameras;
        private System.Windows.Forms.ColumnHeader columnHeaderDevice;
        private System.Windows.Forms.ColumnHeader columnHeaderCamera;
        private System.Windows.Forms.ComboBox comboBoxNotifications;
        private System.Windows.Forms.Label labelCustomName;
        private System.Windows.Forms.Label labelTimeSpan;
        private System.Windows.Forms.NumericUpDown numericUpDownTimespan;
        private System.Windows.Forms.Label labelSec;
        private System.Windows.Forms.Label labelInstructions1;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.GroupBox groupBoxAccess;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorUnlocked;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorTamperedReader;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorTampered;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorOffline;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorLockedOut;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorHeldOpen;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorLocked;
        private System.Windows.Forms.CheckBox checkBoxAccessDoorForcedOpen;
        private System.Windows.Forms.GroupBox groupBoxVideo;
        private System.Windows.Forms.CheckedListBox checkedListBoxVcaAlarms;
        private System.Windows.Forms.CheckBox checkBoxMotion;
        private System.Windows.Forms.CheckBox checkBoxVideoloss;
        private System.Windows.Forms.CheckBox checkBoxAlarm;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Panel panelObjectCounterThreshold;
        private System.Windows.Forms.CheckBox checkBoxObjectCountingOccupants;
        private System.Windows.Forms.NumericUpDown numericUpDownOccupants;
        private System.Windows.Forms.CheckBox checkBoxObjectCountingEntered;
        private System.Windows.Forms.NumericUpDown numericUpDownEntered;
        private System.Windows.Forms.CheckBox checkBoxVcaAlarms;
        private System.Windows.Forms.CheckBox checkBoxObjectCounting;
        private System.Windows.Forms.CheckBox checkBoxObjectCountingExit;
        private System.Windows.Forms.NumericUpDown numericUpDownExit;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.listViewCameras = new System.Windows.Forms.ListView();
            this.columnHeaderDevice = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCamera = new System.Windows.Forms.ColumnHeader();
            this.comboBoxNotifications = new System.Windows.Forms.ComboBox();
            this.labelCustomName = new System.Windows.Forms.Label();
            this.labelTimeSpan = new System.Windows.Forms.Label();
            this.numericUpDownTimespan = new System.Windows.Forms.NumericUpDown();
            this.labelSec = new System.Windows.Forms.Label();
            this.labelInstructions1 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxAccess = new System.Windows.Forms.GroupBox();
            this.checkBoxAccessDoorUnlocked = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorTamperedReader = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorTampered = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorOffline = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorLockedOut = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorHeldOpen = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorLocked = new System.Windows.Forms.CheckBox();
            this.checkBoxAccessDoorForcedOpen = new System.Windows.Forms.CheckBox();
            this.groupBoxVideo = new System.Windows.Forms.GroupBox();
            this.panelObjectCounterThreshold = new System.Windows.Forms.Panel();
            this.checkBoxObjectCountingOccupants = new System.Windows.Forms.CheckBox();
            this.numericUpDownOccupants = new System.Windows.Forms.NumericUpDown();
            this.checkBoxObjectCountingEntered = new System.Windows.Forms.CheckBox();
            this.numericUpDownEntered = new System.Windows.Forms.NumericUpDown();
            this.checkBoxVcaAlarms = new System.Windows.Forms.CheckBox();
            this.checkBoxObjectCounting = new System.Windows.Forms.CheckBox();
            this.checkedListBoxVcaAlarms = new System.Windows.Forms.CheckedListBox();
            this.checkBoxMotion = new System.Windows.Forms.CheckBox();
            this.checkBoxVideoloss = new System.Windows.Forms.CheckBox();
            this.checkBoxAlarm = new System.Windows.Forms.CheckBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.checkBoxObjectCountingExit = new System.Windows.Forms.CheckBox();
            this.numericUpDownExit = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimespan)).BeginInit();
            this.groupBoxAccess.SuspendLayout();
            this.groupBoxVideo.SuspendLayout();
            this.panelObjectCounterThreshold.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccupants)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEntered)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExit)).BeginInit();
            this.SuspendLayout();
            // 
            // listViewCameras
            // 
            this.listViewCameras.AllowDrop = true;
            this.listViewCameras.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listViewCameras.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDevice,
            this.columnHeaderCamera});
            this.listViewCameras.FullRowSelect = true;
            this.listViewCameras.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewCameras.HideSelection = false;
            this.listViewCameras.Location = new System.Drawing.Point(6, 87);
            this.listViewCameras.MultiSelect = false;
            this.listViewCameras.Name = "listViewCameras";
            this.listViewCameras.Size = new System.Drawing.Size(347, 412);
            this.listViewCameras.TabIndex = 41;
            this.listViewCameras.UseCompatibleStateImageBehavior = false;
            this.listViewCameras.View = System.Windows.Forms.View.Details;
            this.listViewCameras.SelectedIndexChanged += new System.EventHandler(this.listViewCameras_SelectedIndexChanged);
            this.listViewCameras.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewCameras_DragDrop);
            this.listViewCameras.DragEnter += new System.Windows.Forms.DragEventHandler(this.listViewCameras_DragEnter);
            this.listViewCameras.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewCameras_DragOver);
            this.listViewCameras.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewCameras_KeyDown);
            this.listViewCameras.Resize += new System.EventHandler(this.listViewCameras_Resize);
            // 
            // columnHeaderDevice
            // 
            this.columnHeaderDevice.Text = "Device";
            this.columnHeaderDevice.Width = 148;
            // 
            // columnHeaderCamera
            // 
            this.columnHeaderCamera.Text = "Camera";
            this.columnHeaderCamera.Width = 180;
            // 
            // comboBoxNotifications
            // 
            this.comboBoxNotifications.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNotifications.FormattingEnabled = true;
            this.comboBoxNotifications.Location = new System.Drawing.Point(96, 31);
            this.comboBoxNotifications.Name = "comboBoxNotifications";
            this.comboBoxNotifications.Size = new System.Drawing.Size(254, 21);
            this.comboBoxNotifications.TabIndex = 42;
            this.comboBoxNotifications.SelectionChangeCommitted += new System.EventHandler(this.comboBoxNotifications_SelectionChangeCommitted);
            // 
            // labelCustomName
            // 
            this.labelCustomName.AutoEllipsis = true;
            this.labelCustomName.Location = new System.Drawing.Point(3, 36);
            this.labelCustomName.Name = "labelCustomName";
            this.labelCustomName.Size = new System.Drawing.Size(87, 13);
            this.labelCustomName.TabIndex = 43;
            this.labelCustomName.Text = "Custom:";
            // 
            // labelTimeSpan
            // 
            this.labelTimeSpan.AutoEllipsis = true;
            this.labelTimeSpan.Location = new System.Drawing.Point(371, 64);
            this.labelTimeSpan.Name = "labelTimeSpan";
            this.labelTimeSpan.Size = new System.Drawing.Size(112, 13);
            this.labelTimeSpan.TabIndex = 42;
            this.labelTimeSpan.Text = "Notification Timespan:";
            // 
            // numericUpDownTimespan
            // 
            this.numericUpDownTimespan.Location = new System.Drawing.Point(489, 61);
            this.numericUpDownTimespan.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDownTimespan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownTimespan.Name = "numericUpDownTimespan";
            this.numericUpDownTimespan.Size = new System.Drawing.Size(43, 20);
            this.numericUpDownTimespan.TabIndex = 43;
            this.numericUpDownTimespan.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // labelSec
            // 
            this.labelSec.AutoSize = true;
            this.labelSec.Location = new System.Drawing.Point(538, 63);
            this.labelSec.Name = "labelSec";
            this.labelSec.Size = new System.Drawing.Size(24, 13);
            this.labelSec.TabIndex = 44;
            this.labelSec.Text = "sec";
            // 
            // labelInstructions1
            // 
            this.labelInstructions1.ForeColor = System.Drawing.Color.Teal;
            this.labelInstructions1.Location = new System.Drawing.Point(3, 3);
            this.labelInstructions1.Name = "labelInstructions1";
            this.labelInstructions1.Size = new System.Drawing.Size(621, 25);
            this.labelInstructions1.TabIndex = 46;
            this.labelInstructions1.Text = "To add a camera to the list, drag it from the navigator.";
            this.labelInstructions1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(96, 61);
            this.textBoxTitle.MaxLength = 50;
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(254, 20);
            this.textBoxTitle.TabIndex = 48;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoEllipsis = true;
            this.labelTitle.Location = new System.Drawing.Point(3, 64);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(87, 13);
            this.labelTitle.TabIndex = 49;
            this.labelTitle.Text = "Title:";
            // 
            // buttonSave
            // 
            this.buttonSave.AutoEllipsis = true;
            this.buttonSave.Location = new System.Drawing.Point(514, 470);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(97, 29);
            this.buttonSave.TabIndex = 50;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonDelete.Location = new System.Drawing.Point(463, 30);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(88, 24);
            this.buttonDelete.TabIndex = 51;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Visible = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // groupBoxAccess
            // 
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorUnlocked);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorTamperedReader);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorTampered);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorOffline);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorLockedOut);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorHeldOpen);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorLocked);
            this.groupBoxAccess.Controls.Add(this.checkBoxAccessDoorForcedOpen);
            this.groupBoxAccess.Location = new System.Drawing.Point(632, 87);
            this.groupBoxAccess.Name = "groupBoxAccess";
            this.groupBoxAccess.Size = new System.Drawing.Size(238, 221);
            this.groupBoxAccess.TabIndex = 255;
            this.groupBoxAccess.TabStop = false;
            this.groupBoxAccess.Text = "Access";
            // 
            // checkBoxAccessDoorUnlocked
            // 
            this.checkBoxAccessDoorUnlocked.AutoEllipsis = true;
            this.checkBoxAccessDoorUnlocked.Location = new System.Drawing.Point(20, 190);
            this.checkBoxAccessDoorUnlocked.Name = "checkBoxAccessDoorUnlocked";
            this.checkBoxAccessDoorUnlocked.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorUnlocked.TabIndex = 32;
            this.checkBoxAccessDoorUnlocked.Tag = "AccessControlDoorUnlocked";
            this.checkBoxAccessDoorUnlocked.Text = "Door Unlocked";
            this.checkBoxAccessDoorUnlocked.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorUnlocked.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorTamperedReader
            // 
            this.checkBoxAccessDoorTamperedReader.AutoEllipsis = true;
            this.checkBoxAccessDoorTamperedReader.Location = new System.Drawing.Point(20, 158);
            this.checkBoxAccessDoorTamperedReader.Name = "checkBoxAccessDoorTamperedReader";
            this.checkBoxAccessDoorTamperedReader.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorTamperedReader.TabIndex = 30;
            this.checkBoxAccessDoorTamperedReader.Tag = "AccessControlDoorTamperedReader";
            this.checkBoxAccessDoorTamperedReader.Text = "Door Tampered Reader";
            this.checkBoxAccessDoorTamperedReader.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorTamperedReader.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorTampered
            // 
            this.checkBoxAccessDoorTampered.AutoEllipsis = true;
            this.checkBoxAccessDoorTampered.Location = new System.Drawing.Point(20, 126);
            this.checkBoxAccessDoorTampered.Name = "checkBoxAccessDoorTampered";
            this.checkBoxAccessDoorTampered.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorTampered.TabIndex = 29;
            this.checkBoxAccessDoorTampered.Tag = "AccessControlDoorTampered";
            this.checkBoxAccessDoorTampered.Text = "Door Tampered";
            this.checkBoxAccessDoorTampered.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorTampered.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorOffline
            // 
            this.checkBoxAccessDoorOffline.AutoEllipsis = true;
            this.checkBoxAccessDoorOffline.Location = new System.Drawing.Point(20, 94);
            this.checkBoxAccessDoorOffline.Name = "checkBoxAccessDoorOffline";
            this.checkBoxAccessDoorOffline.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorOffline.TabIndex = 27;
            this.checkBoxAccessDoorOffline.Tag = "AccessControlDoorOffline";
            this.checkBoxAccessDoorOffline.Text = "Door Offline";
            this.checkBoxAccessDoorOffline.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorOffline.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorLockedOut
            // 
            this.checkBoxAccessDoorLockedOut.AutoEllipsis = true;
            this.checkBoxAccessDoorLockedOut.Location = new System.Drawing.Point(20, 62);
            this.checkBoxAccessDoorLockedOut.Name = "checkBoxAccessDoorLockedOut";
            this.checkBoxAccessDoorLockedOut.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorLockedOut.TabIndex = 26;
            this.checkBoxAccessDoorLockedOut.Tag = "AccessControlDoorLockedOut";
            this.checkBoxAccessDoorLockedOut.Text = "Door Locked Out";
            this.checkBoxAccessDoorLockedOut.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorLockedOut.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorHeldOpen
            // 
            this.checkBoxAccessDoorHeldOpen.AutoEllipsis = true;
            this.checkBoxAccessDoorHeldOpen.Location = new System.Drawing.Point(15, -17);
            this.checkBoxAccessDoorHeldOpen.Name = "checkBoxAccessDoorHeldOpen";
            this.checkBoxAccessDoorHeldOpen.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorHeldOpen.TabIndex = 25;
            this.checkBoxAccessDoorHeldOpen.Tag = "AccessControlDoorHeldOpen";
            this.checkBoxAccessDoorHeldOpen.Text = "Door Held Open";
            this.checkBoxAccessDoorHeldOpen.UseVisualStyleBackColor = true;
            // 
            // checkBoxAccessDoorLocked
            // 
            this.checkBoxAccessDoorLocked.AutoEllipsis = true;
            this.checkBoxAccessDoorLocked.Location = new System.Drawing.Point(20, 30);
            this.checkBoxAccessDoorLocked.Name = "checkBoxAccessDoorLocked";
            this.checkBoxAccessDoorLocked.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorLocked.TabIndex = 24;
            this.checkBoxAccessDoorLocked.Tag = "AccessControlDoorLocked";
            this.checkBoxAccessDoorLocked.Text = "Door Locked";
            this.checkBoxAccessDoorLocked.UseVisualStyleBackColor = true;
            this.checkBoxAccessDoorLocked.CheckStateChanged += new System.EventHandler(this.checkBoxAccessNotifications_CheckStateChanged);
            // 
            // checkBoxAccessDoorForcedOpen
            // 
            this.checkBoxAccessDoorForcedOpen.AutoEllipsis = true;
            this.checkBoxAccessDoorForcedOpen.Location = new System.Drawing.Point(15, -41);
            this.checkBoxAccessDoorForcedOpen.Name = "checkBoxAccessDoorForcedOpen";
            this.checkBoxAccessDoorForcedOpen.Size = new System.Drawing.Size(179, 17);
            this.checkBoxAccessDoorForcedOpen.TabIndex = 23;
            this.checkBoxAccessDoorForcedOpen.Tag = "AccessControlDoorForcedOpen";
            this.checkBoxAccessDoorForcedOpen.Text = "Door Forced Open";
            this.checkBoxAccessDoorForcedOpen.UseVisualStyleBackColor = true;
            // 
            // groupBoxVideo
            // 
            this.groupBoxVideo.Controls.Add(this.panelObjectCounterThreshold);
            this.groupBoxVideo.Controls.Add(this.checkBoxVcaAlarms);
            this.groupBoxVideo.Controls.Add(this.checkBoxObjectCounting);
            this.groupBoxVideo.Controls.Add(this.checkedListBoxVcaAlarms);
            this.groupBoxVideo.Controls.Add(this.checkBoxMotion);
            this.groupBoxVideo.Controls.Add(this.checkBoxVideoloss);
            this.groupBoxVideo.Controls.Add(this.checkBoxAlarm);
            this.groupBoxVideo.Location = new System.Drawing.Point(373, 87);
            this.groupBoxVideo.Name = "groupBoxVideo";
            this.groupBoxVideo.Size = new System.Drawing.Size(238, 377);
            this.groupBoxVideo.TabIndex = 256;
            this.groupBoxVideo.TabStop = false;
            this.groupBoxVideo.Text = "Video";
            // 
            // panelObjectCounterThreshold
            // 
            this.panelObjectCounterThreshold.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelObjectCounterThreshold.Controls.Add(this.checkBoxObjectCountingExit);
            this.panelObjectCounterThreshold.Controls.Add(this.numericUpDownExit);
            this.panelObjectCounterThreshold.Controls.Add(this.checkBoxObjectCountingOccupants);
            this.panelObjectCounterThreshold.Controls.Add(this.numericUpDownOccupants);
            this.panelObjectCounterThreshold.Controls.Add(this.checkBoxObjectCountingEntered);
            this.panelObjectCounterThreshold.Controls.Add(this.numericUpDownEntered);
            this.panelObjectCounterThreshold.Location = new System.Drawing.Point(36, 126);
            this.panelObjectCounterThreshold.Name = "panelObjectCounterThreshold";
            this.panelObjectCounterThreshold.Size = new System.Drawing.Size(196, 77);
            this.panelObjectCounterThreshold.TabIndex = 28;
            // 
            // checkBoxObjectCountingOccupants
            // 
            this.checkBoxObjectCountingOccupants.AutoSize = true;
            this.checkBoxObjectCountingOccupants.Location = new System.Drawing.Point(22, 26);
            this.checkBoxObjectCountingOccupants.Name = "checkBoxObjectCountingOccupants";
            this.checkBoxObjectCountingOccupants.Size = new System.Drawing.Size(78, 17);
            this.checkBoxObjectCountingOccupants.TabIndex = 36;
            this.checkBoxObjectCountingOccupants.Text = "Occupants";
            this.checkBoxObjectCountingOccupants.UseVisualStyleBackColor = true;
            this.checkBoxObjectCountingOccupants.CheckStateChanged += new System.EventHandler(this.checkBoxObjectCounterAvailable_CheckStateChanged);
            // 
            // numericUpDownOccupants
            // 
            this.numericUpDownOccupants.Location = new System.Drawing.Point(126, 24);
            this.numericUpDownOccupants.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownOccupants.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownOccupants.Name = "numericUpDownOccupants";
            this.numericUpDownOccupants.Size = new System.Drawing.Size(63, 20);
            this.numericUpDownOccupants.TabIndex = 35;
            this.numericUpDownOccupants.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownOccupants.ValueChanged += new System.EventHandler(this.numericUpDownAvailable_ValueChanged);
            // 
            // checkBoxObjectCountingEntered
            // 
            this.checkBoxObjectCountingEntered.AutoSize = true;
            this.checkBoxObjectCountingEntered.Location = new System.Drawing.Point(22, 3);
            this.checkBoxObjectCountingEntered.Name = "checkBoxObjectCountingEntered";
            this.checkBoxObjectCountingEntered.Size = new System.Drawing.Size(51, 17);
            this.checkBoxObjectCountingEntered.TabIndex = 34;
            this.checkBoxObjectCountingEntered.Text = "Enter";
            this.checkBoxObjectCountingEntered.UseVisualStyleBackColor = true;
            this.checkBoxObjectCountingEntered.CheckStateChanged += new System.EventHandler(this.checkBoxObjectCounterEnter_CheckStateChanged);
            // 
            // numericUpDownEntered
            // 
            this.numericUpDownEntered.Location = new System.Drawing.Point(126, 2);
            this.numericUpDownEntered.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownEntered.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownEntered.Name = "numericUpDownEntered";
            this.numericUpDownEntered.Size = new System.Drawing.Size(63, 20);
            this.numericUpDownEntered.TabIndex = 33;
            this.numericUpDownEntered.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownEntered.ValueChanged += new System.EventHandler(this.numericUpDownEnter_ValueChanged);
            // 
            // checkBoxVcaAlarms
            // 
            this.checkBoxVcaAlarms.AutoEllipsis = true;
            this.checkBoxVcaAlarms.Location = new System.Drawing.Point(20, 209);
            this.checkBoxVcaAlarms.Name = "checkBoxVcaAlarms";
            this.checkBoxVcaAlarms.Size = new System.Drawing.Size(90, 17);
            this.checkBoxVcaAlarms.TabIndex = 27;
            this.checkBoxVcaAlarms.Text = "VCA Alarms";
            this.checkBoxVcaAlarms.UseVisualStyleBackColor = true;
            this.checkBoxVcaAlarms.CheckStateChanged += new System.EventHandler(this.checkBoxVcaAlarms_CheckedChanged);
            // 
            // checkBoxObjectCounting
            // 
            this.checkBoxObjectCounting.AutoEllipsis = true;
            this.checkBoxObjectCounting.Location = new System.Drawing.Point(20, 103);
            this.checkBoxObjectCounting.Name = "checkBoxObjectCounting";
            this.checkBoxObjectCounting.Size = new System.Drawing.Size(203, 17);
            this.checkBoxObjectCounting.TabIndex = 21;
            this.checkBoxObjectCounting.Text = "Object Counting Threshold";
            this.checkBoxObjectCounting.UseVisualStyleBackColor = true;
            this.checkBoxObjectCounting.CheckStateChanged += new System.EventHandler(this.checkBoxObjectCounting_CheckStateChanged);
            // 
            // checkedListBoxVcaAlarms
            // 
            this.checkedListBoxVcaAlarms.BackColor = System.Drawing.SystemColors.Control;
            this.checkedListBoxVcaAlarms.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.checkedListBoxVcaAlarms.CheckOnClick = true;
            this.checkedListBoxVcaAlarms.Enabled = false;
            this.checkedListBoxVcaAlarms.ForeColor = System.Drawing.Color.Black;
            this.checkedListBoxVcaAlarms.FormattingEnabled = true;
            this.checkedListBoxVcaAlarms.HorizontalScrollbar = true;
            this.checkedListBoxVcaAlarms.Items.AddRange(new object[] {
            "Cross Line",
            "Intrusion Detection",
            "Audio Exception",
            "Face Detection",
            "Defocus Detection",
            "Scene Change",
            "Other"});
            this.checkedListBoxVcaAlarms.Location = new System.Drawing.Point(19, 232);
            this.checkedListBoxVcaAlarms.Name = "checkedListBoxVcaAlarms";
            this.checkedListBoxVcaAlarms.Size = new System.Drawing.Size(204, 137);
            this.checkedListBoxVcaAlarms.TabIndex = 20;
            this.checkedListBoxVcaAlarms.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxVcaAlarms_ItemCheck);
            // 
            // checkBoxMotion
            // 
            this.checkBoxMotion.AutoEllipsis = true;
            this.checkBoxMotion.Location = new System.Drawing.Point(20, 55);
            this.checkBoxMotion.Name = "checkBoxMotion";
            this.checkBoxMotion.Size = new System.Drawing.Size(76, 17);
            this.checkBoxMotion.TabIndex = 18;
            this.checkBoxMotion.Text = "Motion";
            this.checkBoxMotion.UseVisualStyleBackColor = true;
            this.checkBoxMotion.CheckStateChanged += new System.EventHandler(this.checkBoxMotion_CheckStateChanged);
            // 
            // checkBoxVideoloss
            // 
            this.checkBoxVideoloss.AutoEllipsis = true;
            this.checkBoxVideoloss.Location = new System.Drawing.Point(20, 79);
            this.checkBoxVideoloss.Name = "checkBoxVideoloss";
            this.checkBoxVideoloss.Size = new System.Drawing.Size(78, 17);
            this.checkBoxVideoloss.TabIndex = 17;
            this.checkBoxVideoloss.Text = "Videoloss";
            this.checkBoxVideoloss.UseVisualStyleBackColor = true;
            this.checkBoxVideoloss.CheckStateChanged += new System.EventHandler(this.checkBoxVideoloss_CheckStateChanged);
            // 
            // checkBoxAlarm
            // 
            this.checkBoxAlarm.AutoEllipsis = true;
            this.checkBoxAlarm.Location = new System.Drawing.Point(20, 31);
            this.checkBoxAlarm.Name = "checkBoxAlarm";
            this.checkBoxAlarm.Size = new System.Drawing.Size(78, 17);
            this.checkBoxAlarm.TabIndex = 16;
            this.checkBoxAlarm.Text = "Alarm";
            this.checkBoxAlarm.UseVisualStyleBackColor = true;
            this.checkBoxAlarm.CheckStateChanged += new System.EventHandler(this.checkBoxAlarm_CheckStateChanged);
            // 
            // buttonRemove
            // 
            this.buttonRemove.AutoEllipsis = true;
            this.buttonRemove.Location = new System.Drawing.Point(373, 470);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(96, 29);
            this.buttonRemove.TabIndex = 257;
            this.buttonRemove.Text = "Remove Item";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonAdd.Location = new System.Drawing.Point(369, 30);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(88, 24);
            this.buttonAdd.TabIndex = 258;
            this.buttonAdd.Text = "New";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Visible = false;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // checkBoxObjectCountingExit
            // 
            this.checkBoxObjectCountingExit.AutoSize = true;
            this.checkBoxObjectCountingExit.Location = new System.Drawing.Point(22, 49);
            this.checkBoxObjectCountingExit.Name = "checkBoxObjectCountingExit";
            this.checkBoxObjectCountingExit.Size = new System.Drawing.Size(43, 17);
            this.checkBoxObjectCountingExit.TabIndex = 38;
            this.checkBoxObjectCountingExit.Text = "Exit";
            this.checkBoxObjectCountingExit.UseVisualStyleBackColor = true;
            this.checkBoxObjectCountingExit.CheckStateChanged += new System.EventHandler(this.checkBoxObjectCountingExit_CheckStateChanged);
            // 
            // numericUpDownExit
            // 
            this.numericUpDownExit.Location = new System.Drawing.Point(126, 47);
            this.numericUpDownExit.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownExit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownExit.Name = "numericUpDownExit";
            this.numericUpDownExit.Size = new System.Drawing.Size(63, 20);
            this.numericUpDownExit.TabIndex = 37;
            this.numericUpDownExit.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownExit.ValueChanged += new System.EventHandler(this.numericUpDownExit_ValueChanged);
            // 
            // CustomNotificationDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelSec);
            this.Controls.Add(this.groupBoxAccess);
            this.Controls.Add(this.numericUpDownTimespan);
            this.Controls.Add(this.labelInstructions1);
            this.Controls.Add(this.labelTimeSpan);
            this.Controls.Add(this.groupBoxVideo);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.labelCustomName);
            this.Controls.Add(this.comboBoxNotifications);
            this.Controls.Add(this.listViewCameras);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(624, 438);
            this.Name = "CustomNotificationDetails";
            this.Size = new System.Drawing.Size(627, 527);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimespan)).EndInit();
            this.groupBoxAccess.ResumeLayout(false);
            this.groupBoxVideo.ResumeLayout(false);
            this.panelObjectCounterThreshold.ResumeLayout(false);
            this.panelObjectCounterThreshold.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownOccupants)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEntered)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
