namespace DeviceManager
{
    partial class FormMain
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
            this.buttonDeviceDiscovery = new System.Windows.Forms.Button();
            this.buttonRecordingWizard = new System.Windows.Forms.Button();
            this.buttonStorageCalculator = new System.Windows.Forms.Button();
            this.buttonFirmwareDownload = new System.Windows.Forms.Button();
            this.labelStatusMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.buttonDeviceDiscovery.Location = new System.Drawing.Point(12, 12);
            this.buttonDeviceDiscovery.Name = "buttonDeviceDiscovery";
            this.buttonDeviceDiscovery.Size = new System.Drawing.Size(200, 30);
            this.buttonDeviceDiscovery.Text = "Device discovery";
            this.buttonDeviceDiscovery.Click += new System.EventHandler(this.buttonDeviceDiscovery_Click);
            this.buttonRecordingWizard.Location = new System.Drawing.Point(12, 48);
            this.buttonRecordingWizard.Name = "buttonRecordingWizard";
            this.buttonRecordingWizard.Size = new System.Drawing.Size(200, 30);
            this.buttonRecordingWizard.Text = "Recording wizard";
            this.buttonRecordingWizard.Click += new System.EventHandler(this.buttonRecordingWizard_Click);
            this.buttonStorageCalculator.Location = new System.Drawing.Point(12, 84);
            this.buttonStorageCalculator.Name = "buttonStorageCalculator";
            this.buttonStorageCalculator.Size = new System.Drawing.Size(200, 30);
            this.buttonStorageCalculator.Text = "Storage calculator";
            this.buttonStorageCalculator.Click += new System.EventHandler(this.buttonStorageCalculator_Click);
            this.buttonFirmwareDownload.Location = new System.Drawing.Point(12, 120);
            this.buttonFirmwareDownload.Name = "buttonFirmwareDownload";
            this.buttonFirmwareDownload.Size = new System.Drawing.Size(200, 30);
            this.buttonFirmwareDownload.Text = "Firmware downloads";
            this.buttonFirmwareDownload.Click += new System.EventHandler(this.buttonFirmwareDownload_Click);
            this.labelStatusMessage.Location = new System.Drawing.Point(12, 160);
            this.labelStatusMessage.Name = "labelStatusMessage";
            this.labelStatusMessage.Size = new System.Drawing.Size(200, 40);
            this.ClientSize = new System.Drawing.Size(224, 210);
            this.Controls.Add(this.buttonDeviceDiscovery);
            this.Controls.Add(this.buttonRecordingWizard);
            this.Controls.Add(this.buttonStorageCalculator);
            this.Controls.Add(this.buttonFirmwareDownload);
            this.Controls.Add(this.labelStatusMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Device Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button buttonDeviceDiscovery;
        private System.Windows.Forms.Button buttonRecordingWizard;
        private System.Windows.Forms.Button buttonStorageCalculator;
        private System.Windows.Forms.Button buttonFirmwareDownload;
        private System.Windows.Forms.Label labelStatusMessage;
    }
}
