namespace FenvoBex.TruNav.Client
{
    partial class ServerSettings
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
            this.flowLayoutPanelTasks = new System.Windows.Forms.FlowLayoutPanel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.labelSmtpAddress = new System.Windows.Forms.Label();
            this.textBoxSmtpAddress = new System.Windows.Forms.TextBox();
            this.labelSmtpPort = new System.Windows.Forms.Label();
            this.numericUpDownSmtpPort = new System.Windows.Forms.NumericUpDown();
            this.labelSmtpUsername = new System.Windows.Forms.Label();
            this.textBoxSmtpUsername = new System.Windows.Forms.TextBox();
            this.labelSmtpPassword = new System.Windows.Forms.Label();
            this.textBoxSmtpPassword = new System.Windows.Forms.TextBox();
            this.labelSmtpSsl = new System.Windows.Forms.Label();
            this.checkBoxSmtpSsl = new System.Windows.Forms.CheckBox();
            this.labelPermissionModel = new System.Windows.Forms.Label();
            this.comboBoxPermissionModel = new System.Windows.Forms.ComboBox();
            this.labelComplexity = new System.Windows.Forms.Label();
            this.comboBoxComplexity = new System.Windows.Forms.ComboBox();
            this.labelCustomHelpTitle = new System.Windows.Forms.Label();
            this.textBoxCustomHelpTitle = new System.Windows.Forms.TextBox();
            this.labelCustomHelpLink = new System.Windows.Forms.Label();
            this.textBoxCustomHelpLink = new System.Windows.Forms.TextBox();
            this.buttonBackup = new System.Windows.Forms.Button();
            this.buttonRestore = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonTestEmail = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSmtpPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 320F));
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel.AutoSize = true;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this.labelSmtpAddress.AutoSize = true;
            this.labelSmtpAddress.Name = "labelSmtpAddress";
            this.labelSmtpAddress.Text = "SMTP server";
            this.textBoxSmtpAddress.Name = "textBoxSmtpAddress";
            this.textBoxSmtpAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelSmtpAddress, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textBoxSmtpAddress, 1, 0);
            this.labelSmtpPort.AutoSize = true;
            this.labelSmtpPort.Name = "labelSmtpPort";
            this.labelSmtpPort.Text = "SMTP port";
            this.numericUpDownSmtpPort.Name = "numericUpDownSmtpPort";
            this.numericUpDownSmtpPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelSmtpPort, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.numericUpDownSmtpPort, 1, 1);
            this.labelSmtpUsername.AutoSize = true;
            this.labelSmtpUsername.Name = "labelSmtpUsername";
            this.labelSmtpUsername.Text = "SMTP user name";
            this.textBoxSmtpUsername.Name = "textBoxSmtpUsername";
            this.textBoxSmtpUsername.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelSmtpUsername, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.textBoxSmtpUsername, 1, 2);
            this.labelSmtpPassword.AutoSize = true;
            this.labelSmtpPassword.Name = "labelSmtpPassword";
            this.labelSmtpPassword.Text = "SMTP password";
            this.textBoxSmtpPassword.Name = "textBoxSmtpPassword";
            this.textBoxSmtpPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelSmtpPassword, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.textBoxSmtpPassword, 1, 3);
            this.labelSmtpSsl.AutoSize = true;
            this.labelSmtpSsl.Name = "labelSmtpSsl";
            this.labelSmtpSsl.Text = "SMTP uses SSL";
            this.checkBoxSmtpSsl.Name = "checkBoxSmtpSsl";
            this.checkBoxSmtpSsl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelSmtpSsl, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.checkBoxSmtpSsl, 1, 4);
            this.labelPermissionModel.AutoSize = true;
            this.labelPermissionModel.Name = "labelPermissionModel";
            this.labelPermissionModel.Text = "Permission model";
            this.comboBoxPermissionModel.Name = "comboBoxPermissionModel";
            this.comboBoxPermissionModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelPermissionModel, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.comboBoxPermissionModel, 1, 5);
            this.labelComplexity.AutoSize = true;
            this.labelComplexity.Name = "labelComplexity";
            this.labelComplexity.Text = "Password complexity";
            this.comboBoxComplexity.Name = "comboBoxComplexity";
            this.comboBoxComplexity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelComplexity, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.comboBoxComplexity, 1, 6);
            this.labelCustomHelpTitle.AutoSize = true;
            this.labelCustomHelpTitle.Name = "labelCustomHelpTitle";
            this.labelCustomHelpTitle.Text = "Custom help title";
            this.textBoxCustomHelpTitle.Name = "textBoxCustomHelpTitle";
            this.textBoxCustomHelpTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelCustomHelpTitle, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.textBoxCustomHelpTitle, 1, 7);
            this.labelCustomHelpLink.AutoSize = true;
            this.labelCustomHelpLink.Name = "labelCustomHelpLink";
            this.labelCustomHelpLink.Text = "Custom help link";
            this.textBoxCustomHelpLink.Name = "textBoxCustomHelpLink";
            this.textBoxCustomHelpLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Controls.Add(this.labelCustomHelpLink, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.textBoxCustomHelpLink, 1, 8);
            this.numericUpDownSmtpPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.textBoxSmtpPassword.UseSystemPasswordChar = true;
            this.comboBoxPermissionModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxComplexity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // flowLayoutPanelTasks
            // 
            this.flowLayoutPanelTasks.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelTasks.Name = "flowLayoutPanelTasks";
            this.flowLayoutPanelTasks.Padding = new System.Windows.Forms.Padding(10);
            this.flowLayoutPanelTasks.Size = new System.Drawing.Size(836, 50);
            this.buttonBackup.Name = "buttonBackup";
            this.buttonBackup.Size = new System.Drawing.Size(130, 25);
            this.buttonBackup.Text = "Back up database";
            this.buttonBackup.Click += new System.EventHandler(this.buttonBackup_Click);
            this.flowLayoutPanelTasks.Controls.Add(this.buttonBackup);
            this.buttonRestore.Name = "buttonRestore";
            this.buttonRestore.Size = new System.Drawing.Size(130, 25);
            this.buttonRestore.Text = "Restore database";
            this.buttonRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            this.flowLayoutPanelTasks.Controls.Add(this.buttonRestore);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(130, 25);
            this.buttonExport.Text = "Export navigator";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            this.flowLayoutPanelTasks.Controls.Add(this.buttonExport);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new System.Drawing.Size(130, 25);
            this.buttonImport.Text = "Import navigator";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            this.flowLayoutPanelTasks.Controls.Add(this.buttonImport);
            this.buttonTestEmail.Name = "buttonTestEmail";
            this.buttonTestEmail.Size = new System.Drawing.Size(130, 25);
            this.buttonTestEmail.Text = "Send test e-mail";
            this.buttonTestEmail.Click += new System.EventHandler(this.buttonTestEmail_Click);
            this.flowLayoutPanelTasks.Controls.Add(this.buttonTestEmail);
            // 
            // ServerSettings
            // 
            this.Controls.Add(this.flowLayoutPanelTasks);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ServerSettings";
            this.Size = new System.Drawing.Size(836, 563);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSmtpPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelTasks;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label labelSmtpAddress;
        private System.Windows.Forms.TextBox textBoxSmtpAddress;
        private System.Windows.Forms.Label labelSmtpPort;
        private System.Windows.Forms.NumericUpDown numericUpDownSmtpPort;
        private System.Windows.Forms.Label labelSmtpUsername;
        private System.Windows.Forms.TextBox textBoxSmtpUsername;
        private System.Windows.Forms.Label labelSmtpPassword;
        private System.Windows.Forms.TextBox textBoxSmtpPassword;
        private System.Windows.Forms.Label labelSmtpSsl;
        private System.Windows.Forms.CheckBox checkBoxSmtpSsl;
        private System.Windows.Forms.Label labelPermissionModel;
        private System.Windows.Forms.ComboBox comboBoxPermissionModel;
        private System.Windows.Forms.Label labelComplexity;
        private System.Windows.Forms.ComboBox comboBoxComplexity;
        private System.Windows.Forms.Label labelCustomHelpTitle;
        private System.Windows.Forms.TextBox textBoxCustomHelpTitle;
        private System.Windows.Forms.Label labelCustomHelpLink;
        private System.Windows.Forms.TextBox textBoxCustomHelpLink;
        private System.Windows.Forms.Button buttonBackup;
        private System.Windows.Forms.Button buttonRestore;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonTestEmail;
    }
}
