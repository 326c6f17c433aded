namespace TestFixture
{
    partial class Connections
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderAddress = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderState = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCameras = new System.Windows.Forms.ColumnHeader();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonTestConnection = new System.Windows.Forms.Button();
            this.buttonTestCredentials = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewDevices
            // 
            this.listViewDevices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTitle,
            this.columnHeaderAddress,
            this.columnHeaderType,
            this.columnHeaderState,
            this.columnHeaderCameras});
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.HideSelection = false;
            this.listViewDevices.Location = new System.Drawing.Point(8, 8);
            this.listViewDevices.MultiSelect = false;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.Size = new System.Drawing.Size(620, 190);
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaders
            // 
            this.columnHeaderTitle.Text = "Device";
            this.columnHeaderTitle.Width = 150;
            this.columnHeaderAddress.Text = "Address";
            this.columnHeaderAddress.Width = 130;
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 120;
            this.columnHeaderState.Text = "State";
            this.columnHeaderState.Width = 100;
            this.columnHeaderCameras.Text = "Cameras";
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(640, 8);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(120, 23);
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonTestConnection
            // 
            this.buttonTestConnection.Location = new System.Drawing.Point(640, 37);
            this.buttonTestConnection.Name = "buttonTestConnection";
            this.buttonTestConnection.Size = new System.Drawing.Size(120, 23);
            this.buttonTestConnection.Text = "Test Connection";
            this.buttonTestConnection.Click += new System.EventHandler(this.buttonTestConnection_Click);
            // 
            // buttonTestCredentials
            // 
            this.buttonTestCredentials.Location = new System.Drawing.Point(640, 66);
            this.buttonTestCredentials.Name = "buttonTestCredentials";
            this.buttonTestCredentials.Size = new System.Drawing.Size(120, 23);
            this.buttonTestCredentials.Text = "Test Credentials";
            this.buttonTestCredentials.Click += new System.EventHandler(this.buttonTestCredentials_Click);
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.Location = new System.Drawing.Point(640, 95);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(120, 23);
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(640, 124);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(120, 23);
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // Connections
            // 
            this.Controls.Add(this.listViewDevices);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonTestConnection);
            this.Controls.Add(this.buttonTestCredentials);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Name = "Connections";
            this.Size = new System.Drawing.Size(854, 213);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView listViewDevices;
        private System.Windows.Forms.ColumnHeader columnHeaderTitle;
        private System.Windows.Forms.ColumnHeader columnHeaderAddress;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderState;
        private System.Windows.Forms.ColumnHeader columnHeaderCameras;
        private System.Windows.Forms.Button buttonRefresh;
        private System.Windows.Forms.Button buttonTestConnection;
        private System.Windows.Forms.Button buttonTestCredentials;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Button buttonConnect;
    }
}
