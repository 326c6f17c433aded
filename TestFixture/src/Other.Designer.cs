namespace TestFixture
{
    partial class Other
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
            this.labelSelection = new System.Windows.Forms.Label();
            this.buttonConfigurationRetrieve = new System.Windows.Forms.Button();
            this.buttonDiagnostics = new System.Windows.Forms.Button();
            this.buttonReboot = new System.Windows.Forms.Button();
            this.buttonDeviceTime = new System.Windows.Forms.Button();
            this.buttonUpdateCameras = new System.Windows.Forms.Button();
            this.buttonSnapshot = new System.Windows.Forms.Button();
            this.textBoxResult = new System.Windows.Forms.TextBox();
            this.pictureBoxSnapshot = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSnapshot)).BeginInit();
            this.SuspendLayout();
            // 
            // labelSelection
            // 
            this.labelSelection.Location = new System.Drawing.Point(12, 8);
            this.labelSelection.Name = "labelSelection";
            this.labelSelection.Size = new System.Drawing.Size(560, 16);
            this.labelSelection.Text = "Device: -   Encoder: -   Camera: -";
            // 
            // buttonConfigurationRetrieve
            // 
            this.buttonConfigurationRetrieve.Location = new System.Drawing.Point(12, 30);
            this.buttonConfigurationRetrieve.Name = "buttonConfigurationRetrieve";
            this.buttonConfigurationRetrieve.Size = new System.Drawing.Size(140, 23);
            this.buttonConfigurationRetrieve.Text = "Retrieve Configuration";
            this.buttonConfigurationRetrieve.Click += new System.EventHandler(this.buttonConfigurationRetrieve_Click);
            // 
            // buttonDiagnostics
            // 
            this.buttonDiagnostics.Location = new System.Drawing.Point(158, 30);
            this.buttonDiagnostics.Name = "buttonDiagnostics";
            this.buttonDiagnostics.Size = new System.Drawing.Size(110, 23);
            this.buttonDiagnostics.Text = "Diagnostics";
            this.buttonDiagnostics.Click += new System.EventHandler(this.buttonDiagnostics_Click);
            // 
            // buttonReboot
            // 
            this.buttonReboot.Location = new System.Drawing.Point(274, 30);
            this.buttonReboot.Name = "buttonReboot";
            this.buttonReboot.Size = new System.Drawing.Size(110, 23);
            this.buttonReboot.Text = "Reboot";
            this.buttonReboot.Click += new System.EventHandler(this.buttonReboot_Click);
            // 
            // buttonDeviceTime
            // 
            this.buttonDeviceTime.Location = new System.Drawing.Point(12, 59);
            this.buttonDeviceTime.Name = "buttonDeviceTime";
            this.buttonDeviceTime.Size = new System.Drawing.Size(140, 23);
            this.buttonDeviceTime.Text = "Device Time";
            this.buttonDeviceTime.Click += new System.EventHandler(this.buttonDeviceTime_Click);
            // 
            // buttonUpdateCameras
            // 
            this.buttonUpdateCameras.Location = new System.Drawing.Point(158, 59);
            this.buttonUpdateCameras.Name = "buttonUpdateCameras";
            this.buttonUpdateCameras.Size = new System.Drawing.Size(110, 23);
            this.buttonUpdateCameras.Text = "Update Cameras";
            this.buttonUpdateCameras.Click += new System.EventHandler(this.buttonUpdateCameras_Click);
            // 
            // buttonSnapshot
            // 
            this.buttonSnapshot.Location = new System.Drawing.Point(274, 59);
            this.buttonSnapshot.Name = "buttonSnapshot";
            this.buttonSnapshot.Size = new System.Drawing.Size(110, 23);
            this.buttonSnapshot.Text = "Snapshot";
            this.buttonSnapshot.Click += new System.EventHandler(this.buttonSnapshot_Click);
            // 
            // textBoxResult
            // 
            this.textBoxResult.Location = new System.Drawing.Point(12, 90);
            this.textBoxResult.Multiline = true;
            this.textBoxResult.Name = "textBoxResult";
            this.textBoxResult.ReadOnly = true;
            this.textBoxResult.Size = new System.Drawing.Size(560, 100);
            // 
            // pictureBoxSnapshot
            // 
            this.pictureBoxSnapshot.Location = new System.Drawing.Point(590, 30);
            this.pictureBoxSnapshot.Name = "pictureBoxSnapshot";
            this.pictureBoxSnapshot.Size = new System.Drawing.Size(200, 160);
            this.pictureBoxSnapshot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // Other
            // 
            this.Controls.Add(this.labelSelection);
            this.Controls.Add(this.buttonConfigurationRetrieve);
            this.Controls.Add(this.buttonDiagnostics);
            this.Controls.Add(this.buttonReboot);
            this.Controls.Add(this.buttonDeviceTime);
            this.Controls.Add(this.buttonUpdateCameras);
            this.Controls.Add(this.buttonSnapshot);
            this.Controls.Add(this.textBoxResult);
            this.Controls.Add(this.pictureBoxSnapshot);
            this.Name = "Other";
            this.Size = new System.Drawing.Size(854, 213);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSnapshot)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label labelSelection;
        private System.Windows.Forms.Button buttonConfigurationRetrieve;
        private System.Windows.Forms.Button buttonDiagnostics;
        private System.Windows.Forms.Button buttonReboot;
        private System.Windows.Forms.Button buttonDeviceTime;
        private System.Windows.Forms.Button buttonUpdateCameras;
        private System.Windows.Forms.Button buttonSnapshot;
        private System.Windows.Forms.TextBox textBoxResult;
        private System.Windows.Forms.PictureBox pictureBoxSnapshot;
    }
}
