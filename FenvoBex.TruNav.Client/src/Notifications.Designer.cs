namespace FenvoBex.TruNav.Client
{
    partial class Notifications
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
            this.labelLifeSpan = new System.Windows.Forms.Label();
            this.numericUpDownLifeSpan = new System.Windows.Forms.NumericUpDown();
            this.labelEmailOnAlarm = new System.Windows.Forms.Label();
            this.checkBoxEmailOnAlarm = new System.Windows.Forms.CheckBox();
            this.labelEmailOnVideoLoss = new System.Windows.Forms.Label();
            this.checkBoxEmailOnVideoLoss = new System.Windows.Forms.CheckBox();
            this.labelEmailOnMotion = new System.Windows.Forms.Label();
            this.checkBoxEmailOnMotion = new System.Windows.Forms.CheckBox();
            this.labelEmailOnDiskFull = new System.Windows.Forms.Label();
            this.checkBoxEmailOnDiskFull = new System.Windows.Forms.CheckBox();
            this.labelEmailOnDiskFailure = new System.Windows.Forms.Label();
            this.checkBoxEmailOnDiskFailure = new System.Windows.Forms.CheckBox();
            this.labelEmailOnVcaAlarm = new System.Windows.Forms.Label();
            this.checkBoxEmailOnVcaAlarm = new System.Windows.Forms.CheckBox();
            this.labelEmailOnCameraTampering = new System.Windows.Forms.Label();
            this.checkBoxEmailOnCameraTampering = new System.Windows.Forms.CheckBox();
            this.labelEmailOnTrulogix = new System.Windows.Forms.Label();
            this.checkBoxEmailOnTrulogix = new System.Windows.Forms.CheckBox();
            this.labelEmailOnAccessPortal = new System.Windows.Forms.Label();
            this.checkBoxEmailOnAccessPortal = new System.Windows.Forms.CheckBox();
            this.labelEmailOnDeviceOnOffLine = new System.Windows.Forms.Label();
            this.checkBoxEmailOnDeviceOnOffLine = new System.Windows.Forms.CheckBox();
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
            this.labelLifeSpan.AutoSize = true;
            this.labelLifeSpan.Name = "labelLifeSpan";
            this.labelLifeSpan.Text = "Keep notifications (days)";
            this.numericUpDownLifeSpan.Name = "numericUpDownLifeSpan";
            this.numericUpDownLifeSpan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericUpDownLifeSpan.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.tableLayoutPanel.Controls.Add(this.labelLifeSpan, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownLifeSpan, 1, 2);
            this.labelEmailOnAlarm.AutoSize = true;
            this.labelEmailOnAlarm.Name = "labelEmailOnAlarm";
            this.labelEmailOnAlarm.Text = "E-mail on Alarm";
            this.checkBoxEmailOnAlarm.Name = "checkBoxEmailOnAlarm";
            this.checkBoxEmailOnAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnAlarm, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnAlarm, 1, 3);
            this.labelEmailOnVideoLoss.AutoSize = true;
            this.labelEmailOnVideoLoss.Name = "labelEmailOnVideoLoss";
            this.labelEmailOnVideoLoss.Text = "E-mail on VideoLoss";
            this.checkBoxEmailOnVideoLoss.Name = "checkBoxEmailOnVideoLoss";
            this.checkBoxEmailOnVideoLoss.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnVideoLoss, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnVideoLoss, 1, 4);
            this.labelEmailOnMotion.AutoSize = true;
            this.labelEmailOnMotion.Name = "labelEmailOnMotion";
            this.labelEmailOnMotion.Text = "E-mail on Motion";
            this.checkBoxEmailOnMotion.Name = "checkBoxEmailOnMotion";
            this.checkBoxEmailOnMotion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnMotion, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnMotion, 1, 5);
            this.labelEmailOnDiskFull.AutoSize = true;
            this.labelEmailOnDiskFull.Name = "labelEmailOnDiskFull";
            this.labelEmailOnDiskFull.Text = "E-mail on DiskFull";
            this.checkBoxEmailOnDiskFull.Name = "checkBoxEmailOnDiskFull";
            this.checkBoxEmailOnDiskFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnDiskFull, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnDiskFull, 1, 6);
            this.labelEmailOnDiskFailure.AutoSize = true;
            this.labelEmailOnDiskFailure.Name = "labelEmailOnDiskFailure";
            this.labelEmailOnDiskFailure.Text = "E-mail on DiskFailure";
            this.checkBoxEmailOnDiskFailure.Name = "checkBoxEmailOnDiskFailure";
            this.checkBoxEmailOnDiskFailure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnDiskFailure, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnDiskFailure, 1, 7);
            this.labelEmailOnVcaAlarm.AutoSize = true;
            this.labelEmailOnVcaAlarm.Name = "labelEmailOnVcaAlarm";
            this.labelEmailOnVcaAlarm.Text = "E-mail on VcaAlarm";
            this.checkBoxEmailOnVcaAlarm.Name = "checkBoxEmailOnVcaAlarm";
            this.checkBoxEmailOnVcaAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnVcaAlarm, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnVcaAlarm, 1, 8);
            this.labelEmailOnCameraTampering.AutoSize = true;
            this.labelEmailOnCameraTampering.Name = "labelEmailOnCameraTampering";
            this.labelEmailOnCameraTampering.Text = "E-mail on CameraTampering";
            this.checkBoxEmailOnCameraTampering.Name = "checkBoxEmailOnCameraTampering";
            this.checkBoxEmailOnCameraTampering.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnCameraTampering, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnCameraTampering, 1, 9);
            this.labelEmailOnTrulogix.AutoSize = true;
            this.labelEmailOnTrulogix.Name = "labelEmailOnTrulogix";
            this.labelEmailOnTrulogix.Text = "E-mail on Trulogix";
            this.checkBoxEmailOnTrulogix.Name = "checkBoxEmailOnTrulogix";
            this.checkBoxEmailOnTrulogix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnTrulogix, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnTrulogix, 1, 10);
            this.labelEmailOnAccessPortal.AutoSize = true;
            this.labelEmailOnAccessPortal.Name = "labelEmailOnAccessPortal";
            this.labelEmailOnAccessPortal.Text = "E-mail on AccessPortal";
            this.checkBoxEmailOnAccessPortal.Name = "checkBoxEmailOnAccessPortal";
            this.checkBoxEmailOnAccessPortal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnAccessPortal, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnAccessPortal, 1, 11);
            this.labelEmailOnDeviceOnOffLine.AutoSize = true;
            this.labelEmailOnDeviceOnOffLine.Name = "labelEmailOnDeviceOnOffLine";
            this.labelEmailOnDeviceOnOffLine.Text = "E-mail on DeviceOnOffLine";
            this.checkBoxEmailOnDeviceOnOffLine.Name = "checkBoxEmailOnDeviceOnOffLine";
            this.checkBoxEmailOnDeviceOnOffLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelEmailOnDeviceOnOffLine, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.checkBoxEmailOnDeviceOnOffLine, 1, 12);
            // 
            // Notifications
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "Notifications";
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
        private System.Windows.Forms.Label labelLifeSpan;
        private System.Windows.Forms.NumericUpDown numericUpDownLifeSpan;
        private System.Windows.Forms.Label labelEmailOnAlarm;
        private System.Windows.Forms.CheckBox checkBoxEmailOnAlarm;
        private System.Windows.Forms.Label labelEmailOnVideoLoss;
        private System.Windows.Forms.CheckBox checkBoxEmailOnVideoLoss;
        private System.Windows.Forms.Label labelEmailOnMotion;
        private System.Windows.Forms.CheckBox checkBoxEmailOnMotion;
        private System.Windows.Forms.Label labelEmailOnDiskFull;
        private System.Windows.Forms.CheckBox checkBoxEmailOnDiskFull;
        private System.Windows.Forms.Label labelEmailOnDiskFailure;
        private System.Windows.Forms.CheckBox checkBoxEmailOnDiskFailure;
        private System.Windows.Forms.Label labelEmailOnVcaAlarm;
        private System.Windows.Forms.CheckBox checkBoxEmailOnVcaAlarm;
        private System.Windows.Forms.Label labelEmailOnCameraTampering;
        private System.Windows.Forms.CheckBox checkBoxEmailOnCameraTampering;
        private System.Windows.Forms.Label labelEmailOnTrulogix;
        private System.Windows.Forms.CheckBox checkBoxEmailOnTrulogix;
        private System.Windows.Forms.Label labelEmailOnAccessPortal;
        private System.Windows.Forms.CheckBox checkBoxEmailOnAccessPortal;
        private System.Windows.Forms.Label labelEmailOnDeviceOnOffLine;
        private System.Windows.Forms.CheckBox checkBoxEmailOnDeviceOnOffLine;
    }
}
