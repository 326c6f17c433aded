namespace DeviceManager
{
    partial class SummaryPage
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
            this.labelRecorder = new System.Windows.Forms.Label();
            this.listViewCameras = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            this.labelRecorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelRecorder.Name = "labelRecorder";
            this.labelRecorder.Size = new System.Drawing.Size(460, 30);
            this.listViewCameras.Columns.Add("Camera", 150);
            this.listViewCameras.Columns.Add("Address", 120);
            this.listViewCameras.Columns.Add("Resolution", 90);
            this.listViewCameras.Columns.Add("GB a day", 80);
            this.listViewCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCameras.Name = "listViewCameras";
            this.listViewCameras.View = System.Windows.Forms.View.Details;
            this.Controls.Add(this.listViewCameras);
            this.Controls.Add(this.labelRecorder);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "SummaryPage";
            this.Size = new System.Drawing.Size(460, 320);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelRecorder;
        private System.Windows.Forms.ListView listViewCameras;
    }
}
