namespace FenvoBex.TruNav.Client
{
    partial class FormDevicesFirmwareUpload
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
            this.components = new System.ComponentModel.Container();
            this.labelFirmwareFile = new System.Windows.Forms.Label();
            this.textBoxFirmwareFile = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.comboBoxDeviceType = new System.Windows.Forms.ComboBox();
            this.destinationTree = new FenvoBex.TruNav.Client.DeviceBrowser();
            this.buttonUploadNow = new System.Windows.Forms.Button();
            this.buttonSchedule = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.SuspendLayout();
            this.labelFirmwareFile.Location = new System.Drawing.Point(12, 15);
            this.labelFirmwareFile.Size = new System.Drawing.Size(80, 20);
            this.labelFirmwareFile.Text = "Firmware file";
            this.textBoxFirmwareFile.Location = new System.Drawing.Point(95, 12);
            this.textBoxFirmwareFile.Name = "textBoxFirmwareFile";
            this.textBoxFirmwareFile.Size = new System.Drawing.Size(240, 20);
            this.buttonBrowse.Location = new System.Drawing.Point(345, 10);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(30, 23);
            this.buttonBrowse.Text = "...";
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            this.comboBoxDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceType.Location = new System.Drawing.Point(95, 42);
            this.comboBoxDeviceType.Name = "comboBoxDeviceType";
            this.comboBoxDeviceType.Size = new System.Drawing.Size(240, 21);
            this.comboBoxDeviceType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDeviceType_SelectedIndexChanged);
            this.destinationTree.Location = new System.Drawing.Point(12, 72);
            this.destinationTree.Name = "destinationTree";
            this.destinationTree.Size = new System.Drawing.Size(363, 280);
            this.buttonUploadNow.Location = new System.Drawing.Point(120, 365);
            this.buttonUploadNow.Name = "buttonUploadNow";
            this.buttonUploadNow.Size = new System.Drawing.Size(80, 23);
            this.buttonUploadNow.Text = "Upload now";
            this.buttonSchedule.Location = new System.Drawing.Point(207, 365);
            this.buttonSchedule.Name = "buttonSchedule";
            this.buttonSchedule.Size = new System.Drawing.Size(80, 23);
            this.buttonSchedule.Text = "Schedule";
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(295, 365);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 23);
            this.buttonCancel.Text = "Cancel";
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(390, 400);
            this.Controls.Add(this.labelFirmwareFile);
            this.Controls.Add(this.textBoxFirmwareFile);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.comboBoxDeviceType);
            this.Controls.Add(this.destinationTree);
            this.Controls.Add(this.buttonUploadNow);
            this.Controls.Add(this.buttonSchedule);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormDevicesFirmwareUpload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Firmware Upload";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelFirmwareFile;
        private System.Windows.Forms.TextBox textBoxFirmwareFile;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.ComboBox comboBoxDeviceType;
        private FenvoBex.TruNav.Client.DeviceBrowser destinationTree;
        public System.Windows.Forms.Button buttonUploadNow;
        public System.Windows.Forms.Button buttonSchedule;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ErrorProvider errorProvider;
    }
}
