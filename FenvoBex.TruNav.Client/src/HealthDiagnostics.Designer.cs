namespace FenvoBex.TruNav.Client
{
    partial class HealthDiagnostics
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
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelPrimaryEmail = new System.Windows.Forms.Label();
            this.textBoxPrimaryEmail = new System.Windows.Forms.TextBox();
            this.labelAlternateEmail = new System.Windows.Forms.Label();
            this.textBoxAlternateEmail = new System.Windows.Forms.TextBox();
            this.labelPollingInterval = new System.Windows.Forms.Label();
            this.numericUpDownPollingInterval = new System.Windows.Forms.NumericUpDown();
            this.labelPollingStartTime = new System.Windows.Forms.Label();
            this.dateTimePickerPollingStartTime = new System.Windows.Forms.DateTimePicker();
            this.labelMaxAttempts = new System.Windows.Forms.Label();
            this.numericUpDownMaxAttempts = new System.Windows.Forms.NumericUpDown();
            this.labelLifeSpan = new System.Windows.Forms.Label();
            this.numericUpDownLifeSpan = new System.Windows.Forms.NumericUpDown();
            this.labelEmailOnTotalHealth = new System.Windows.Forms.Label();
            this.checkBoxEmailOnTotalHealth = new System.Windows.Forms.CheckBox();
            this.labelEmailOnCamerasInAlarm = new System.Windows.Forms.Label();
            this.checkBoxEmailOnCamerasInAlarm = new System.Windows.Forms.CheckBox();
            this.labelEmailOnCamerasInVideoLoss = new System.Windows.Forms.Label();
            this.checkBoxEmailOnCamerasInVideoLoss = new System.Windows.Forms.CheckBox();
            this.labelEmailOnRecordStatus = new System.Windows.Forms.Label();
            this.checkBoxEmailOnRecordStatus = new System.Windows.Forms.CheckBox();
            this.labelEmailOnHddStatus = new System.Windows.Forms.Label();
            this.checkBoxEmailOnHddStatus = new System.Windows.Forms.CheckBox();
            this.labelEmailOnDeviceOffline = new System.Windows.Forms.Label();
            this.checkBoxEmailOnDeviceOffline = new System.Windows.Forms.CheckBox();
            this.labelEmailOnHddTemp = new System.Windows.Forms.Label();
            this.checkBoxEmailOnHddTemp = new System.Windows.Forms.CheckBox();
            this.labelHddTempMax = new System.Windows.Forms.Label();
            this.numericUpDownHddTempMax = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 320F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this.labelPrimaryEmail.AutoSize = true;
            this.labelPrimaryEmail.Name = "labelPrimaryEmail";
            this.labelPrimaryEmail.Text = "Primary e-mail";
            this.textBoxPrimaryEmail.Name = "textBoxPrimaryEmail";
            this.textBoxPrimaryEmail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelPrimaryEmail, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textBoxPrimaryEmail, 1, 0);
            this.labelAlternateEmail.AutoSize = true;
            this.labelAlternateEmail.Name = "labelAlternateEmail";
            this.labelAlternateEmail.Text = "Alternate e-mail";
            this.textBoxAlternateEmail.Name = "textBoxAlternateEmail";
            this.textBoxAlternateEmail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelAlternateEmail, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.textBoxAlternateEmail, 1, 1);
            this.labelPollingInterval.AutoSize = true;
            this.labelPollingInterval.Name = "labelPollingInterval";
            this.labelPollingInterval.Text = "Check every (hours)";
            this.numericUpDownPollingInterval.Name = "numericUpDownPollingInterval";
            this.numericUpDownPollingInterval.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownPollingInterval.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.tableLayoutPanel.Controls.Add(this.labelPollingInterval, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownPollingInterval, 1, 2);
            this.labelPollingStartTime.AutoSize = true;
            this.labelPollingStartTime.Name = "labelPollingStartTime";
            this.labelPollingStartTime.Text = "First check at";
            this.dateTimePickerPollingStartTime.Name = "dateTimePickerPollingStartTime";
            this.dateTimePickerPollingStartTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dateTimePickerPollingStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dateTimePickerPollingStartTime.ShowUpDown = true;
            this.tableLayoutPanel.Controls.Add(this.labelPollingStartTime, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.dateTimePickerPollingStartTime, 1, 3);
            this.labelMaxAttempts.AutoSize = true;
            this.labelMaxAttempts.Name = "labelMaxAttempts";
            this.labelMaxAttempts.Text = "Attempts per check";
            this.numericUpDownMaxAttempts.Name = "numericUpDownMaxAttempts";
            this.numericUpDownMaxAttempts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownMaxAttempts.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.tableLayoutPanel.Controls.Add(this.labelMaxAttempts, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownMaxAttempts, 1, 4);
            this.labelLifeSpan.AutoSize = true;
            this.labelLifeSpan.Name = "labelLifeSpan";
            this.labelLifeSpan.Text = "Keep results (days)";
            this.numericUpDownLifeSpan.Name = "numericUpDownLifeSpan";
            this.numericUpDownLifeSpan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownLifeSpan.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.tableLayoutPanel.Controls.Add(this.labelLifeSpan, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownLifeSpan, 1, 5);
            this.labelEmailOnTotalHealth.AutoSize = true;
            this.labelEmailOnTotalHealth.Name = "labelEmailOnTotalHealth";
            this.labelEmailOnTotalHealth.Text = "E-mail on TotalHealth";
            this.checkBoxEmailOnTotalHealth.Name = "checkBoxEmailOnTotalHealth";
            this.checkBoxEmailOnTotalHealth.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnTotalHealth, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnTotalHealth, 1, 6);
            this.labelEmailOnCamerasInAlarm.AutoSize = true;
            this.labelEmailOnCamerasInAlarm.Name = "labelEmailOnCamerasInAlarm";
            this.labelEmailOnCamerasInAlarm.Text = "E-mail on CamerasInAlarm";
            this.checkBoxEmailOnCamerasInAlarm.Name = "checkBoxEmailOnCamerasInAlarm";
            this.checkBoxEmailOnCamerasInAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnCamerasInAlarm, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnCamerasInAlarm, 1, 7);
            this.labelEmailOnCamerasInVideoLoss.AutoSize = true;
            this.labelEmailOnCamerasInVideoLoss.Name = "labelEmailOnCamerasInVideoLoss";
            this.labelEmailOnCamerasInVideoLoss.Text = "E-mail on CamerasInVideoLoss";
            this.checkBoxEmailOnCamerasInVideoLoss.Name = "checkBoxEmailOnCamerasInVideoLoss";
            this.checkBoxEmailOnCamerasInVideoLoss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnCamerasInVideoLoss, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnCamerasInVideoLoss, 1, 8);
            this.labelEmailOnRecordStatus.AutoSize = true;
            this.labelEmailOnRecordStatus.Name = "labelEmailOnRecordStatus";
            this.labelEmailOnRecordStatus.Text = "E-mail on RecordStatus";
            this.checkBoxEmailOnRecordStatus.Name = "checkBoxEmailOnRecordStatus";
            this.checkBoxEmailOnRecordStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnRecordStatus, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnRecordStatus, 1, 9);
            this.labelEmailOnHddStatus.AutoSize = true;
            this.labelEmailOnHddStatus.Name = "labelEmailOnHddStatus";
            this.labelEmailOnHddStatus.Text = "E-mail on HddStatus";
            this.checkBoxEmailOnHddStatus.Name = "checkBoxEmailOnHddStatus";
            this.checkBoxEmailOnHddStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnHddStatus, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnHddStatus, 1, 10);
            this.labelEmailOnDeviceOffline.AutoSize = true;
            this.labelEmailOnDeviceOffline.Name = "labelEmailOnDeviceOffline";
            this.labelEmailOnDeviceOffline.Text = "E-mail on DeviceOffline";
            this.checkBoxEmailOnDeviceOffline.Name = "checkBoxEmailOnDeviceOffline";
            this.checkBoxEmailOnDeviceOffline.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnDeviceOffline, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnDeviceOffline, 1, 11);
            this.labelEmailOnHddTemp.AutoSize = true;
            this.labelEmailOnHddTemp.Name = "labelEmailOnHddTemp";
            this.labelEmailOnHddTemp.Text = "E-mail on HDD temperature";
            this.checkBoxEmailOnHddTemp.Name = "checkBoxEmailOnHddTemp";
            this.checkBoxEmailOnHddTemp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnHddTemp, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnHddTemp, 1, 12);
            this.labelHddTempMax.AutoSize = true;
            this.labelHddTempMax.Name = "labelHddTempMax";
            this.labelHddTempMax.Text = "Highest HDD temperature";
            this.numericUpDownHddTempMax.Name = "numericUpDownHddTempMax";
            this.numericUpDownHddTempMax.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownHddTempMax.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.tableLayoutPanel.Controls.Add(this.labelHddTempMax, 0, 13);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownHddTempMax, 1, 13);
            // 
            // HealthDiagnostics
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "HealthDiagnostics";
            this.Size = new System.Drawing.Size(836, 563);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label labelPrimaryEmail;
        private System.Windows.Forms.TextBox textBoxPrimaryEmail;
        private System.Windows.Forms.Label labelAlternateEmail;
        private System.Windows.Forms.TextBox textBoxAlternateEmail;
        private System.Windows.Forms.Label labelPollingInterval;
        private System.Windows.Forms.NumericUpDown numericUpDownPollingInterval;
        private System.Windows.Forms.Label labelPollingStartTime;
        private System.Windows.Forms.DateTimePicker dateTimePickerPollingStartTime;
        private System.Windows.Forms.Label labelMaxAttempts;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxAttempts;
        private System.Windows.Forms.Label labelLifeSpan;
        private System.Windows.Forms.NumericUpDown numericUpDownLifeSpan;
        private System.Windows.Forms.Label labelEmailOnTotalHealth;
        private System.Windows.Forms.CheckBox checkBoxEmailOnTotalHealth;
        private System.Windows.Forms.Label labelEmailOnCamerasInAlarm;
        private System.Windows.Forms.CheckBox checkBoxEmailOnCamerasInAlarm;
        private System.Windows.Forms.Label labelEmailOnCamerasInVideoLoss;
        private System.Windows.Forms.CheckBox checkBoxEmailOnCamerasInVideoLoss;
        private System.Windows.Forms.Label labelEmailOnRecordStatus;
        private System.Windows.Forms.CheckBox checkBoxEmailOnRecordStatus;
        private System.Windows.Forms.Label labelEmailOnHddStatus;
        private System.Windows.Forms.CheckBox checkBoxEmailOnHddStatus;
        private System.Windows.Forms.Label labelEmailOnDeviceOffline;
        private System.Windows.Forms.CheckBox checkBoxEmailOnDeviceOffline;
        private System.Windows.Forms.Label labelEmailOnHddTemp;
        private System.Windows.Forms.CheckBox checkBoxEmailOnHddTemp;
        private System.Windows.Forms.Label labelHddTempMax;
        private System.Windows.Forms.NumericUpDown numericUpDownHddTempMax;
    }
}
