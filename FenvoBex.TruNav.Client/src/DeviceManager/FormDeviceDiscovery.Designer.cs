namespace DeviceManager
{
    partial class FormDeviceDiscovery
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
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.labelStatusMessage = new System.Windows.Forms.Label();
            this.contextMenuDevice = new System.Windows.Forms.ContextMenuStrip();
            this.contextMenuDevice.Items.Add("Activate...", null, this.menuActivate_Click);
            this.contextMenuDevice.Items.Add("Change password...", null, this.menuChangePassword_Click);
            this.contextMenuDevice.Items.Add("Reset password...", null, this.menuResetPassword_Click);
            this.contextMenuDevice.Items.Add("Change network settings...", null, this.menuChangeNetwork_Click);
            this.contextMenuDevice.Items.Add("Reboot", null, this.menuReboot_Click);
            this.contextMenuDevice.Items.Add("Upload firmware...", null, this.menuFirmwareUpload_Click);
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            this.listViewDevices.Columns.Add("Type", 80);
            this.listViewDevices.Columns.Add("Model", 110);
            this.listViewDevices.Columns.Add("Address", 130);
            this.listViewDevices.Columns.Add("MAC address", 120);
            this.listViewDevices.Columns.Add("Firmware", 100);
            this.listViewDevices.Columns.Add("In TruNav", 70);
            this.listViewDevices.Columns.Add("Status", 150);
            this.listViewDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevices.FullRowSelect = true;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.listViewDevices.ContextMenuStrip = this.contextMenuDevice;
            this.panelBottom.Controls.Add(this.buttonSearch);
            this.panelBottom.Controls.Add(this.labelStatusMessage);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Size = new System.Drawing.Size(780, 40);
            this.buttonSearch.Location = new System.Drawing.Point(12, 8);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new System.Drawing.Size(90, 23);
            this.buttonSearch.Text = "Search";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            this.labelStatusMessage.Location = new System.Drawing.Point(115, 12);
            this.labelStatusMessage.Name = "labelStatusMessage";
            this.labelStatusMessage.Size = new System.Drawing.Size(600, 20);
            this.ClientSize = new System.Drawing.Size(780, 400);
            this.Controls.Add(this.listViewDevices);
            this.Controls.Add(this.panelBottom);
            this.Name = "FormDeviceDiscovery";
            this.Text = "Device Discovery";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDeviceDiscovery_FormClosing);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewDevices;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.Label labelStatusMessage;
        private System.Windows.Forms.ContextMenuStrip contextMenuDevice;
    }
}
