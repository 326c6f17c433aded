namespace FenvoBex.TruNav.Client
{
    partial class ClientSettings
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
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxEnableAudioFromDevices = new System.Windows.Forms.CheckBox();
            this.checkBoxInactiveTabVideoPause = new System.Windows.Forms.CheckBox();
            this.checkBoxRestoreLastViewState = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCaptionInformation = new System.Windows.Forms.CheckBox();
            this.checkBoxShowViewerGridLines = new System.Windows.Forms.CheckBox();
            this.checkBoxMaxCpuUsageEnabled = new System.Windows.Forms.CheckBox();
            this.numericUpDownMaxCpuUsageLimit = new System.Windows.Forms.NumericUpDown();
            this.labelMaxMainStream = new System.Windows.Forms.Label();
            this.numericUpDownMaxMainStream = new System.Windows.Forms.NumericUpDown();
            this.labelCameraOrder = new System.Windows.Forms.Label();
            this.comboBoxCameraOrder = new System.Windows.Forms.ComboBox();
            this.labelTemperature = new System.Windows.Forms.Label();
            this.comboBoxTemperature = new System.Windows.Forms.ComboBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCpuUsageLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxMainStream)).BeginInit();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Controls.Add(this.checkBoxEnableAudioFromDevices);
            this.flowLayoutPanel.Controls.Add(this.checkBoxInactiveTabVideoPause);
            this.flowLayoutPanel.Controls.Add(this.checkBoxRestoreLastViewState);
            this.flowLayoutPanel.Controls.Add(this.checkBoxShowCaptionInformation);
            this.flowLayoutPanel.Controls.Add(this.checkBoxShowViewerGridLines);
            this.flowLayoutPanel.Controls.Add(this.checkBoxMaxCpuUsageEnabled);
            this.flowLayoutPanel.Controls.Add(this.numericUpDownMaxCpuUsageLimit);
            this.flowLayoutPanel.Controls.Add(this.labelMaxMainStream);
            this.flowLayoutPanel.Controls.Add(this.numericUpDownMaxMainStream);
            this.flowLayoutPanel.Controls.Add(this.labelCameraOrder);
            this.flowLayoutPanel.Controls.Add(this.comboBoxCameraOrder);
            this.flowLayoutPanel.Controls.Add(this.labelTemperature);
            this.flowLayoutPanel.Controls.Add(this.comboBoxTemperature);
            this.flowLayoutPanel.Controls.Add(this.labelLanguage);
            this.flowLayoutPanel.Controls.Add(this.comboBoxLanguage);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            // 
            // check boxes
            // 
            this.checkBoxEnableAudioFromDevices.Name = "checkBoxEnableAudioFromDevices";
            this.checkBoxEnableAudioFromDevices.Size = new System.Drawing.Size(400, 22);
            this.checkBoxInactiveTabVideoPause.Name = "checkBoxInactiveTabVideoPause";
            this.checkBoxInactiveTabVideoPause.Size = new System.Drawing.Size(400, 22);
            this.checkBoxRestoreLastViewState.Name = "checkBoxRestoreLastViewState";
            this.checkBoxRestoreLastViewState.Size = new System.Drawing.Size(400, 22);
            this.checkBoxShowCaptionInformation.Name = "checkBoxShowCaptionInformation";
            this.checkBoxShowCaptionInformation.Size = new System.Drawing.Size(400, 22);
            this.checkBoxShowViewerGridLines.Name = "checkBoxShowViewerGridLines";
            this.checkBoxShowViewerGridLines.Size = new System.Drawing.Size(400, 22);
            this.checkBoxMaxCpuUsageEnabled.Name = "checkBoxMaxCpuUsageEnabled";
            this.checkBoxMaxCpuUsageEnabled.Size = new System.Drawing.Size(400, 22);
            // 
            // numericUpDownMaxCpuUsageLimit
            // 
            this.numericUpDownMaxCpuUsageLimit.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownMaxCpuUsageLimit.Name = "numericUpDownMaxCpuUsageLimit";
            this.numericUpDownMaxCpuUsageLimit.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownMaxCpuUsageLimit.Value = new decimal(new int[] { 80, 0, 0, 0 });
            // 
            // labelMaxMainStream
            // 
            this.labelMaxMainStream.AutoSize = true;
            this.labelMaxMainStream.Name = "labelMaxMainStream";
            // 
            // numericUpDownMaxMainStream
            // 
            this.numericUpDownMaxMainStream.Maximum = new decimal(new int[] { 64, 0, 0, 0 });
            this.numericUpDownMaxMainStream.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownMaxMainStream.Name = "numericUpDownMaxMainStream";
            this.numericUpDownMaxMainStream.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownMaxMainStream.Value = new decimal(new int[] { 16, 0, 0, 0 });
            // 
            // labels and combo boxes
            // 
            this.labelCameraOrder.AutoSize = true;
            this.labelCameraOrder.Name = "labelCameraOrder";
            this.comboBoxCameraOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCameraOrder.Name = "comboBoxCameraOrder";
            this.comboBoxCameraOrder.Size = new System.Drawing.Size(200, 21);
            this.labelTemperature.AutoSize = true;
            this.labelTemperature.Name = "labelTemperature";
            this.comboBoxTemperature.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemperature.Name = "comboBoxTemperature";
            this.comboBoxTemperature.Size = new System.Drawing.Size(200, 21);
            this.comboBoxTemperature.SelectedIndexChanged += new System.EventHandler(this.comboBoxTemperature_SelectedIndexChanged);
            this.labelLanguage.AutoSize = true;
            this.labelLanguage.Name = "labelLanguage";
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(200, 21);
            // 
            // ClientSettings
            // 
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "ClientSettings";
            this.Size = new System.Drawing.Size(836, 563);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxCpuUsageLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxMainStream)).EndInit();
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.CheckBox checkBoxEnableAudioFromDevices;
        private System.Windows.Forms.CheckBox checkBoxInactiveTabVideoPause;
        private System.Windows.Forms.CheckBox checkBoxRestoreLastViewState;
        private System.Windows.Forms.CheckBox checkBoxShowCaptionInformation;
        private System.Windows.Forms.CheckBox checkBoxShowViewerGridLines;
        private System.Windows.Forms.CheckBox checkBoxMaxCpuUsageEnabled;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxCpuUsageLimit;
        private System.Windows.Forms.Label labelMaxMainStream;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxMainStream;
        private System.Windows.Forms.Label labelCameraOrder;
        private System.Windows.Forms.ComboBox comboBoxCameraOrder;
        private System.Windows.Forms.Label labelTemperature;
        private System.Windows.Forms.ComboBox comboBoxTemperature;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
    }
}
