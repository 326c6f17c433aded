namespace DeviceManager
{
    partial class FormFirmwareDownload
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
            this.listViewDownloads = new System.Windows.Forms.ListView();
            this.listBoxCompleted = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.listViewDownloads.Columns.Add("Device type", 100);
            this.listViewDownloads.Columns.Add("Version", 100);
            this.listViewDownloads.Columns.Add("Device", 120);
            this.listViewDownloads.Columns.Add("File", 200);
            this.listViewDownloads.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDownloads.Name = "listViewDownloads";
            this.listViewDownloads.View = System.Windows.Forms.View.Details;
            this.listBoxCompleted.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listBoxCompleted.Name = "listBoxCompleted";
            this.listBoxCompleted.Size = new System.Drawing.Size(540, 100);
            this.ClientSize = new System.Drawing.Size(540, 360);
            this.Controls.Add(this.listViewDownloads);
            this.Controls.Add(this.listBoxCompleted);
            this.Name = "FormFirmwareDownload";
            this.Text = "Firmware Downloads";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFirmwareDownload_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewDownloads;
        private System.Windows.Forms.ListBox listBoxCompleted;
    }
}
