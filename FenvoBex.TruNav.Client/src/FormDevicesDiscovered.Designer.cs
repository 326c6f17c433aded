namespace FenvoBex.TruNav.Client
{
    partial class FormDevicesDiscovered
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefreshList = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowDevices = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowCameras = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowNetworkSwitches = new System.Windows.Forms.ToolStripButton();
            this.listViewDevicesDiscovered = new FenvoBex.TruNav.Client.ListViewDoubleBuffered();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMacAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderIpAddressPort = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSubnetMask = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSerialNumber = new System.Windows.Forms.ColumnHeader();
            this.labelMessages = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelItemsSelected = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolStripMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefreshList,
            this.toolStripButtonShowDevices,
            this.toolStripButtonShowCameras,
            this.toolStripButtonShowNetworkSwitches});
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripButtonRefreshList.Name = "toolStripButtonRefreshList";
            this.toolStripButtonRefreshList.Text = "Refresh List";
            this.toolStripButtonShowDevices.CheckOnClick = true;
            this.toolStripButtonShowDevices.Name = "toolStripButtonShowDevices";
            this.toolStripButtonShowDevices.Text = "Recorders";
            this.toolStripButtonShowDevices.Click += new System.EventHandler(this.toolStripButtonFilter_Click);
            this.toolStripButtonShowCameras.CheckOnClick = true;
            this.toolStripButtonShowCameras.Name = "toolStripButtonShowCameras";
            this.toolStripButtonShowCameras.Text = "Cameras";
            this.toolStripButtonShowCameras.Click += new System.EventHandler(this.toolStripButtonFilter_Click);
            this.toolStripButtonShowNetworkSwitches.CheckOnClick = true;
            this.toolStripButtonShowNetworkSwitches.Name = "toolStripButtonShowNetworkSwitches";
            this.toolStripButtonShowNetworkSwitches.Text = "Switches";
            this.toolStripButtonShowNetworkSwitches.Click += new System.EventHandler(this.toolStripButtonFilter_Click);
            // 
            // listViewDevicesDiscovered
            // 
            this.listViewDevicesDiscovered.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderModel,
            this.columnHeaderMacAddress,
            this.columnHeaderIpAddressPort,
            this.columnHeaderSubnetMask,
            this.columnHeaderSerialNumber});
            this.listViewDevicesDiscovered.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevicesDiscovered.FullRowSelect = true;
            this.listViewDevicesDiscovered.HideSelection = false;
            this.listViewDevicesDiscovered.Name = "listViewDevicesDiscovered";
            this.listViewDevicesDiscovered.View = System.Windows.Forms.View.Details;
            this.listViewDevicesDiscovered.Visible = false;
            this.listViewDevicesDiscovered.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDevicesDiscovered_ColumnClick);
            this.listViewDevicesDiscovered.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewDevicesDiscovered_ItemSelectionChanged);
            this.listViewDevicesDiscovered.DoubleClick += new System.EventHandler(this.listViewDevicesDiscovered_DoubleClick);
            this.columnHeaderModel.Text = "Model";
            this.columnHeaderModel.Width = 120;
            this.columnHeaderMacAddress.Text = "MAC Address";
            this.columnHeaderMacAddress.Width = 122;
            this.columnHeaderIpAddressPort.Text = "IP Address and Port";
            this.columnHeaderIpAddressPort.Width = 139;
            this.columnHeaderSubnetMask.Text = "Subnet Mask";
            this.columnHeaderSubnetMask.Width = 110;
            this.columnHeaderSerialNumber.Text = "Serial Number";
            this.columnHeaderSerialNumber.Width = 200;
            // 
            // labelMessages
            // 
            this.labelMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessages.Name = "labelMessages";
            this.labelMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelItemsSelected);
            this.panelBottom.Controls.Add(this.buttonAdd);
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(700, 40);
            this.labelItemsSelected.AutoSize = true;
            this.labelItemsSelected.Location = new System.Drawing.Point(12, 14);
            this.labelItemsSelected.Name = "labelItemsSelected";
            this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAdd.Location = new System.Drawing.Point(520, 9);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.Text = "Add";
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(610, 9);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            // 
            // FormDevicesDiscovered
            // 
            this.AcceptButton = this.buttonAdd;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(700, 450);
            this.Controls.Add(this.listViewDevicesDiscovered);
            this.Controls.Add(this.labelMessages);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.toolStripMain);
            this.Name = "FormDevicesDiscovered";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStripMain;
        public System.Windows.Forms.ToolStripButton toolStripButtonRefreshList;
        protected System.Windows.Forms.ToolStripButton toolStripButtonShowDevices;
        protected System.Windows.Forms.ToolStripButton toolStripButtonShowCameras;
        protected System.Windows.Forms.ToolStripButton toolStripButtonShowNetworkSwitches;
        public FenvoBex.TruNav.Client.ListViewDoubleBuffered listViewDevicesDiscovered;
        public System.Windows.Forms.ColumnHeader columnHeaderModel;
        public System.Windows.Forms.ColumnHeader columnHeaderMacAddress;
        public System.Windows.Forms.ColumnHeader columnHeaderIpAddressPort;
        public System.Windows.Forms.ColumnHeader columnHeaderSubnetMask;
        public System.Windows.Forms.ColumnHeader columnHeaderSerialNumber;
        private System.Windows.Forms.Label labelMessages;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Label labelItemsSelected;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonCancel;
    }
}
