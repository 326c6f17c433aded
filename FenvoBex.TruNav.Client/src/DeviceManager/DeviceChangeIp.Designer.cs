namespace DeviceManager
{
    partial class DeviceChangeIp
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
            this.SuspendLayout();
            this.listViewDevices.Columns.Add("Device", 150);
            this.listViewDevices.Columns.Add("Address", 120);
            this.listViewDevices.Columns.Add("State", 100);
            this.listViewDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.Controls.Add(this.listViewDevices);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "DeviceChangeIp";
            this.Size = new System.Drawing.Size(460, 320);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewDevices;
    }
}
