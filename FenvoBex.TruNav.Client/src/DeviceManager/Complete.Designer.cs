namespace DeviceManager
{
    partial class Complete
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
            this.labelWizardTitle = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            this.labelWizardTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelWizardTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.labelWizardTitle.Name = "labelWizardTitle";
            this.labelWizardTitle.Size = new System.Drawing.Size(460, 30);
            this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Name = "pictureBox";
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(460, 40);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelWizardTitle);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "Complete";
            this.Size = new System.Drawing.Size(460, 320);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Label labelWizardTitle;
        public System.Windows.Forms.PictureBox pictureBox;
        public System.Windows.Forms.Label labelStatus;
    }
}
