namespace FenvoBex.TruNav.Client
{
    partial class FormDeviceManagement
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region - Windows Form Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDeviceManagement));
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefreshList = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReboot = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowWebPage = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonChangeNetworkSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPing = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCheckForDefaultCredentials = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonGroupBy = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemGroupByManufacturer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDontGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonItemsToDisplay = new System.Windows.Forms.ToolStripDropDownButton();
            this.showRecordersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showCamerasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showSwitchesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonExportList = new System.Windows.Forms.ToolStripButton();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.labelMessages = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelItemsSelected = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.listViewHardwareDiscovered = new FenvoBex.TruNav.Client.ListViewDoubleBuffered();
            this.columnHeaderManufacturer = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAssignedTo = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMacAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderIpAddressPort = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSubnetMask = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSerialNumber = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCommandStatus = new System.Windows.Forms.ColumnHeader();
            this.showAccessControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelTop.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolStripMain);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.panelTop.Size = new System.Drawing.Size(1057, 29);
            this.panelTop.TabIndex = 0;
            // 
            // toolStripMain
            // 
            this.toolStripMain.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefreshList,
            this.toolStripButtonReboot,
            this.toolStripButtonShowWebPage,
            this.toolStripButtonChangeNetworkSettings,
            this.toolStripButtonPing,
            this.toolStripButtonCheckForDefaultCredentials,
            this.toolStripDropDownButtonGroupBy,
            this.toolStripDropDownButtonItemsToDisplay,
            this.toolStripButtonExportList});
            this.toolStripMain.Location = new System.Drawing.Point(0, 2);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1057, 25);
            this.toolStripMain.TabIndex = 2;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonRefreshList
            // 
            this.toolStripButtonRefreshList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefreshList.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Refresh;
            this.toolStripButtonRefreshList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefreshList.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
            this.toolStripButtonRefreshList.Name = "toolStripButtonRefreshList";
            this.toolStripButtonRefreshList.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonRefreshList.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonRefreshList.ToolTipText = "Refresh";
            this.toolStripButtonRefreshList.Click += new System.EventHandler(this.toolStripButtonRefreshList_Click);
            // 
            // toolStripButtonReboot
            // 
            this.toolStripButtonReboot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonReboot.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Reboot;
            this.toolStripButtonReboot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReboot.Name = "toolStripButtonReboot";
            this.toolStripButtonReboot.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonReboot.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonReboot.ToolTipText = "Reboot device";
            this.toolStripButtonReboot.Click += new System.EventHandler(this.toolStripButtonReboot_Click);
            // 
            // toolStripButtonShowWebPage
            // 
            this.toolStripButtonShowWebPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShowWebPage.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Toolbutton_WebPage;
            this.toolStripButtonShowWebPage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonShowWebPage.Name = "toolStripButtonShowWebPage";
            this.toolStripButtonShowWebPage.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonShowWebPage.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonShowWebPage.ToolTipText = "Show web page";
            this.toolStripButtonShowWebPage.Click += new System.EventHandler(this.toolStripButtonShowWebPage_Click);
            // 
            // toolStripButtonChangeNetworkSettings
            // 
            this.toolStripButtonChangeNetworkSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonChangeNetworkSettings.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Edit;
            this.toolStripButtonChangeNetworkSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonChangeNetworkSettings.Name = "toolStripButtonChangeNetworkSettings";
            this.toolStripButtonChangeNetworkSettings.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonChangeNetworkSettings.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonChangeNetworkSettings.ToolTipText = "Change network settings";
            this.toolStripButtonChangeNetworkSettings.Click += new System.EventHandler(this.toolStripButtonChangeNetworkSettings_Click);
            // 
            // toolStripButtonPing
            // 
            this.toolStripButtonPing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonPing.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Lightning;
            this.toolStripButtonPing.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonPing.Name = "toolStripButtonPing";
            this.toolStripButtonPing.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonPing.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonPing.ToolTipText = "Ping";
            this.toolStripButtonPing.Click += new System.EventHandler(this.toolStripButtonPing_Click);
            // 
            // toolStripButtonCheckForDefaultCredentials
            // 
            this.toolStripButtonCheckForDefaultCredentials.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCheckForDefaultCredentials.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ToolButton_Key;
            this.toolStripButtonCheckForDefaultCredentials.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCheckForDefaultCredentials.Name = "toolStripButtonCheckForDefaultCredentials";
            this.toolStripButtonCheckForDefaultCredentials.Padding = new System.Windows.Forms.Padding(15, 0, 0, 0);
            this.toolStripButtonCheckForDefaultCredentials.Size = new System.Drawing.Size(35, 22);
            this.toolStripButtonCheckForDefaultCredentials.ToolTipText = "Check for default credentials";
            this.toolStripButtonCheckForDefaultCredentials.Click += new System.EventHandler(this.toolStripButtonCheckForDefaultCredentials_Click);
            // 
            // toolStripDropDownButtonGroupBy
            // 
            this.toolStripDropDownButtonGroupBy.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButtonGroupBy.AutoSize = false;
            this.toolStripDropDownButtonGroupBy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonGroupBy.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemGroupByManufacturer,
            this.toolStripMenuItemDontGroup});
            this.toolStripDropDownButtonGroupBy.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonGroupBy.Image")));
            this.toolStripDropDownButtonGroupBy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonGroupBy.Margin = new System.Windows.Forms.Padding(0, 1, 5, 2);
            this.toolStripDropDownButtonGroupBy.Name = "toolStripDropDownButtonGroupBy";
            this.toolStripDropDownButtonGroupBy.Padding = new System.Windows.Forms.Padding(40, 0, 0, 0);
            this.toolStripDropDownButtonGroupBy.Size = new System.Drawing.Size(187, 22);
            this.toolStripDropDownButtonGroupBy.Text = "Group by Manufacturer";
            this.toolStripDropDownButtonGroupBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolStripDropDownButtonGroupBy.ToolTipText = "Grouping";
            this.toolStripDropDownButtonGroupBy.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownButtonGroupBy_DropDownItemClicked);
            // 
            // toolStripMenuItemGroupByManufacturer
            // 
            this.toolStripMenuItemGroupByManufacturer.Name = "toolStripMenuItemGroupByManufacturer";
            this.toolStripMenuItemGroupByManufacturer.Size = new System.Drawing.Size(198, 22);
            this.toolStripMenuItemGroupByManufacturer.Text = "Group by Manufacturer";
            // 
            // toolStripMenuItemDontGroup
            // 
            this.toolStripMenuItemDontGroup.Name = "toolStripMenuItemDontGroup";
            this.toolStripMenuItemDontGroup.Size = new System.Drawing.Size(198, 22);
            this.toolStripMenuItemDontGroup.Text = "Don\'t Group";
            // 
            // toolStripDropDownButtonItemsToDisplay
            // 
            this.toolStripDropDownButtonItemsToDisplay.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButtonItemsToDisplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonItemsToDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showRecordersToolStripMenuItem,
            this.showCamerasToolStripMenuItem,
            this.showAccessControlToolStripMenuItem,
            this.showSwitchesToolStripMenuItem,
            this.showAllToolStripMenuItem});
            this.toolStripDropDownButtonItemsToDisplay.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonItemsToDisplay.Image")));
            this.toolStripDropDownButtonItemsToDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonItemsToDisplay.Name = "toolStripDropDownButtonItemsToDisplay";
            this.toolStripDropDownButtonItemsToDisplay.Size = new System.Drawing.Size(104, 22);
            this.toolStripDropDownButtonItemsToDisplay.Text = "Show Recorders";
            this.toolStripDropDownButtonItemsToDisplay.ToolTipText = "What to display";
            this.toolStripDropDownButtonItemsToDisplay.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDropDownButtonItemsToDisplay_DropDownItemClicked);
            // 
            // showRecordersToolStripMenuItem
            // 
            this.showRecordersToolStripMenuItem.Name = "showRecordersToolStripMenuItem";
            this.showRecordersToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showRecordersToolStripMenuItem.Text = "Show Recorders";
            // 
            // showCamerasToolStripMenuItem
            // 
            this.showCamerasToolStripMenuItem.Name = "showCamerasToolStripMenuItem";
            this.showCamerasToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showCamerasToolStripMenuItem.Text = "Show Cameras";
            // 
            // showSwitchesToolStripMenuItem
            // 
            this.showSwitchesToolStripMenuItem.Name = "showSwitchesToolStripMenuItem";
            this.showSwitchesToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showSwitchesToolStripMenuItem.Text = "Show IFS Switches";
            // 
            // showAllToolStripMenuItem
            // 
            this.showAllToolStripMenuItem.Name = "showAllToolStripMenuItem";
            this.showAllToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showAllToolStripMenuItem.Text = "Show All";
            // 
            // toolStripButtonExportList
            // 
            this.toolStripButtonExportList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonExportList.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonExportList.Image")));
            this.toolStripButtonExportList.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonExportList.Name = "toolStripButtonExportList";
            this.toolStripButtonExportList.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonExportList.Text = "toolStripButton1";
            this.toolStripButtonExportList.ToolTipText = "Export List";
            this.toolStripButtonExportList.Click += new System.EventHandler(this.toolStripButtonExportList_Click);
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.labelMessages);
            this.panelMiddle.Controls.Add(this.listViewHardwareDiscovered);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMiddle.Location = new System.Drawing.Point(0, 29);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(1057, 397);
            this.panelMiddle.TabIndex = 2;
            // 
            // labelMessages
            // 
            this.labelMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessages.Location = new System.Drawing.Point(0, 205);
            this.labelMessages.Name = "labelMessages";
            this.labelMessages.Size = new System.Drawing.Size(1057, 192);
            this.labelMessages.TabIndex = 4;
            this.labelMessages.Text = "<messages>";
            this.labelMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelItemsSelected);
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 426);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1057, 40);
            this.panelBottom.TabIndex = 3;
            // 
            // labelItemsSelected
            // 
            this.labelItemsSelected.AutoEllipsis = true;
            this.labelItemsSelected.AutoSize = true;
            this.labelItemsSelected.Location = new System.Drawing.Point(17, 13);
            this.labelItemsSelected.Name = "labelItemsSelected";
            this.labelItemsSelected.Size = new System.Drawing.Size(87, 13);
            this.labelItemsSelected.TabIndex = 5;
            this.labelItemsSelected.Text = "Items selected: 0";
            this.labelItemsSelected.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(970, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listViewHardwareDiscovered
            // 
            this.listViewHardwareDiscovered.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderManufacturer,
            this.columnHeaderModel,
            this.columnHeaderAssignedTo,
            this.columnHeaderMacAddress,
            this.columnHeaderIpAddressPort,
            this.columnHeaderSubnetMask,
            this.columnHeaderVersion,
            this.columnHeaderSerialNumber,
            this.columnHeaderCommandStatus});
            this.listViewHardwareDiscovered.Dock = System.Windows.Forms.DockStyle.Top;
            this.listViewHardwareDiscovered.FullRowSelect = true;
            this.listViewHardwareDiscovered.HideSelection = false;
            this.listViewHardwareDiscovered.Location = new System.Drawing.Point(0, 0);
            this.listViewHardwareDiscovered.Name = "listViewHardwareDiscovered";
            this.listViewHardwareDiscovered.Size = new System.Drawing.Size(1057, 205);
            this.listViewHardwareDiscovered.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewHardwareDiscovered.TabIndex = 1;
            this.listViewHardwareDiscovered.UseCompatibleStateImageBehavior = false;
            this.listViewHardwareDiscovered.View = System.Windows.Forms.View.Details;
            this.listViewHardwareDiscovered.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewHardwareDiscovered_ColumnClick);
            this.listViewHardwareDiscovered.SelectedIndexChanged += new System.EventHandler(this.listViewHardwareDiscovered_SelectedIndexChanged);
            this.listViewHardwareDiscovered.DoubleClick += new System.EventHandler(this.listViewHardwareDiscovered_DoubleClick);
            this.listViewHardwareDiscovered.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewHardwareDiscovered_KeyDown);
            this.listViewHardwareDiscovered.Resize += new System.EventHandler(this.listViewHardwareDiscovered_Resize);
            // 
            // columnHeaderManufacturer
            // 
            this.columnHeaderManufacturer.Text = "Manufacturer";
            this.columnHeaderManufacturer.Width = 100;
            // 
            // columnHeaderModel
            // 
            this.columnHeaderModel.Text = "Model";
            this.columnHeaderModel.Width = 105;
            // 
            // columnHeaderAssignedTo
            // 
            this.columnHeaderAssignedTo.Text = "Assigned To";
            this.columnHeaderAssignedTo.Width = 130;
            // 
            // columnHeaderMacAddress
            // 
            this.columnHeaderMacAddress.Text = "MAC Address";
            this.columnHeaderMacAddress.Width = 122;
            // 
            // columnHeaderIpAddressPort
            // 
            this.columnHeaderIpAddressPort.Text = "IP Address and Port";
            this.columnHeaderIpAddressPort.Width = 139;
            // 
            // columnHeaderSubnetMask
            // 
            this.columnHeaderSubnetMask.Text = "Subnet Mask";
            this.columnHeaderSubnetMask.Width = 110;
            // 
            // columnHeaderVersion
            // 
            this.columnHeaderVersion.Text = "Version";
            this.columnHeaderVersion.Width = 98;
            // 
            // columnHeaderSerialNumber
            // 
            this.columnHeaderSerialNumber.Text = "Serial Number";
            this.columnHeaderSerialNumber.Width = 140;
            // 
            // columnHeaderCommandStatus
            // 
            this.columnHeaderCommandStatus.Text = "Command Status";
            this.columnHeaderCommandStatus.Width = 168;
            // 
            // showAccessControlToolStripMenuItem
            // 
            this.showAccessControlToolStripMenuItem.Name = "showAccessControlToolStripMenuItem";
            this.showAccessControlToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showAccessControlToolStripMenuItem.Text = "Show Access Control";
            // 
            // FormDeviceManagement
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1057, 466);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(800, 300);
            this.Name = "FormDeviceManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Device Management";
            this.Load += new System.EventHandler(this.FormDeviceManagement_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.panelMiddle.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>Controls the various button on the top of the window.</summary>
        private System.Windows.Forms.Panel panelTop;

        /// <summary>Used to house the ListView control.</summary>
        private System.Windows.Forms.Panel panelMiddle;

        /// <summary>Used to house the Close button control.</summary>
        private System.Windows.Forms.Panel panelBottom;

        /// <summary>Displays all the discovered hardware.</summary>
        public FenvoBex.TruNav.Client.ListViewDoubleBuffered listViewHardwareDiscovered;

        /// <summary>Column header for the Assigned To label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderAssignedTo;

        /// <summary>Column header for the Manufacturer label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderManufacturer;

        /// <summary>Column header for the IpAddress:Port label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderIpAddressPort;

        /// <summary>Column header for the MacAddress label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderMacAddress;

        /// <summary>Column header for the SubnetMask label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderSubnetMask;

        /// <summary>Column header for the SerialNumber label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderSerialNumber;

        /// <summary>Column header for the Model label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderModel;

        /// <summary>Column header for the Version label.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderVersion;

        /// <summary>Used to store commands ran against device.</summary>
        public System.Windows.Forms.ColumnHeader columnHeaderCommandStatus;

        /// <summary>Container for the action buttons like: Refresh List, Reboot, etc.</summary>
        private System.Windows.Forms.ToolStrip toolStripMain;

        /// <summary>Refreshes the list of discovered devices.</summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonRefreshList;

        /// <summary>Closes the modal form.</summary>
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelItemsSelected;

        /// <summary>Shows the web page of the currently discovered device.</summary>
        public System.Windows.Forms.ToolStripButton toolStripButtonShowWebPage;

        /// <summary>Used to display a non selectable item.</summary>
        private System.Windows.Forms.Label labelMessages;

        /// <summary>Reboots the currently discovered device.</summary>
        public System.Windows.Forms.ToolStripButton toolStripButtonReboot;
        
        /// <summary>Shows the network settings configuration.</summary>
        public System.Windows.Forms.ToolStripButton toolStripButtonChangeNetworkSettings;
        
        /// <summary>Ping the device.</summary>
        public System.Windows.Forms.ToolStripButton toolStripButtonPing;
        
        /// <summary>Checks the device for default credentials.</summary>
        public System.Windows.Forms.ToolStripButton toolStripButtonCheckForDefaultCredentials;

        /// <summary>Allows grouping of the device in the list by manufacturer.</summary>
        public System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonGroupBy;

        /// <summary>Sets the ListView to not group the device in the list.</summary>
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDontGroup;

        /// <summary>Sets the ListView to group the device in the list by manufacturer.</summary>
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItemGroupByManufacturer;

        /// <summary>Allows choosing which devices are displayed in the list.</summary>
        public System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonItemsToDisplay;

        /// <summary>Sets the ListView to display recorders.</summary>
        public System.Windows.Forms.ToolStripMenuItem showRecordersToolStripMenuItem;

        /// <summary>Sets the ListView to display cameras.</summary>
        public System.Windows.Forms.ToolStripMenuItem showCamerasToolStripMenuItem;

        /// <summary>Sets the ListView to display all.</summary>
        public System.Windows.Forms.ToolStripMenuItem showAllToolStripMenuItem;

        /// <summary>Allows exporting the list.</summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonExportList;

        /// <summary>Sets the ListView to display switches.</summary>
        public System.Windows.Forms.ToolStripMenuItem showSwitchesToolStripMenuItem;

        /// <summary>Shared tips for the form.</summary>
        private System.Windows.Forms.ToolTip toolTip;

        public System.Windows.Forms.ToolStripMenuItem showAccessControlToolStripMenuItem;

    }
}
