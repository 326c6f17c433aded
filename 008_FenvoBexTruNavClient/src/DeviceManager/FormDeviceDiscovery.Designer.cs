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
    }
}
