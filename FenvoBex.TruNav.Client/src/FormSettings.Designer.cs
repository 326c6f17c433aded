namespace FenvoBex.TruNav.Client
{
    partial class FormSettings
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageClient = new System.Windows.Forms.TabPage();
            this.clientSettings = new ClientSettings();
            this.labelClient = new System.Windows.Forms.Label();
            this.tabPageServer = new System.Windows.Forms.TabPage();
            this.serverSettings = new ServerSettings();
            this.labelServer = new System.Windows.Forms.Label();
            this.tabPageNotifications = new System.Windows.Forms.TabPage();
            this.notifications = new Notifications();
            this.labelNotifications = new System.Windows.Forms.Label();
            this.tabPageHealthDiagnostics = new System.Windows.Forms.TabPage();
            this.healthDiagnostics = new HealthDiagnostics();
            this.labelHealthDiagnostics = new System.Windows.Forms.Label();
            this.tabPageGroupsAndUsers = new System.Windows.Forms.TabPage();
            this.groupsAndUsers = new GroupsAndUsers();
            this.labelGroupsAndUsers = new System.Windows.Forms.Label();
            this.tabPageAuditHistory = new System.Windows.Forms.TabPage();
            this.auditHistory = new AuditHistory();
            this.labelAuditHistory = new System.Windows.Forms.Label();
            this.tabPageCustomNotifications = new System.Windows.Forms.TabPage();
            this.customNotifications = new CustomNotificationSettings();
            this.labelTruLogix = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.labelLogicalEventFiltering = new System.Windows.Forms.Label();
            this.tabControlMain.SuspendLayout();
            this.tabPageClient.SuspendLayout();
            this.tabPageServer.SuspendLayout();
            this.tabPageNotifications.SuspendLayout();
            this.tabPageHealthDiagnostics.SuspendLayout();
            this.tabPageGroupsAndUsers.SuspendLayout();
            this.tabPageAuditHistory.SuspendLayout();
            this.tabPageCustomNotifications.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.BackColor = System.Drawing.SystemColors.Control;
            this.buttonOk.Location = new System.Drawing.Point(674, 12);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 21);
            this.buttonOk.TabIndex = 5;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(755, 12);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 21);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageClient);
            this.tabControlMain.Controls.Add(this.tabPageServer);
            this.tabControlMain.Controls.Add(this.tabPageNotifications);
            this.tabControlMain.Controls.Add(this.tabPageHealthDiagnostics);
            this.tabControlMain.Controls.Add(this.tabPageGroupsAndUsers);
            this.tabControlMain.Controls.Add(this.tabPageAuditHistory);
            this.tabControlMain.Controls.Add(this.tabPageCustomNotifications);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(0, 0);
            this.tabControlMain.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.ShowToolTips = true;
            this.tabControlMain.Size = new System.Drawing.Size(844, 615);
            this.tabControlMain.TabIndex = 7;
            this.tabControlMain.SelectedIndexChanged += new System.EventHandler(this.tabControlMain_SelectedIndexChanged);
            this.tabControlMain.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlMain_Selecting);
            // 
            // tabPageClient
            // 
            this.tabPageClient.Controls.Add(this.clientSettings);
            this.tabPageClient.Controls.Add(this.labelClient);
            this.tabPageClient.Location = new System.Drawing.Point(4, 22);
            this.tabPageClient.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageClient.Name = "tabPageClient";
            this.tabPageClient.Size = new System.Drawing.Size(836, 589);
            this.tabPageClient.TabIndex = 1;
            this.tabPageClient.Text = "Client";
            this.tabPageClient.UseVisualStyleBackColor = true;
            // 
            // clientSettings
            // 
            this.clientSettings.BackColor = System.Drawing.SystemColors.Control;
            this.clientSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clientSettings.EnableAudioFromDevices = false;
            this.clientSettings.InactiveTabVideoPause = false;
            this.clientSettings.Location = new System.Drawing.Point(0, 26);
            this.clientSettings.MaxCpuUsageEnabled = false;
            this.clientSettings.MaxCpuUsageLimit = 80;
            this.clientSettings.MaxMainStream = 4;
            this.clientSettings.Name = "clientSettings";
            this.clientSettings.RestoreLastViewState = false;
            this.clientSettings.SelectedLanguageCode = null;
            this.clientSettings.ShowCaptionInformation = false;
            this.clientSettings.ShowViewerGridLines = false;
            this.clientSettings.Size = new System.Drawing.Size(836, 563);
            this.clientSettings.TabIndex = 0;
            // 
            // labelClient
            // 
            this.labelClient.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelClient.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelClient.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClient.ForeColor = System.Drawing.Color.White;
            this.labelClient.Location = new System.Drawing.Point(0, 0);
            this.labelClient.Margin = new System.Windows.Forms.Padding(0);
            this.labelClient.Name = "labelClient";
            this.labelClient.Size = new System.Drawing.Size(836, 26);
            this.labelClient.TabIndex = 2;
            this.labelClient.Text = "Client";
            this.labelClient.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageServer
            // 
            this.tabPageServer.Controls.Add(this.serverSettings);
            this.tabPageServer.Controls.Add(this.labelServer);
            this.tabPageServer.Location = new System.Drawing.Point(4, 22);
            this.tabPageServer.Name = "tabPageServer";
            this.tabPageServer.Size = new System.Drawing.Size(836, 589);
            this.tabPageServer.TabIndex = 0;
            this.tabPageServer.Text = "Server";
            this.tabPageServer.UseVisualStyleBackColor = true;
            // 
            // serverSettings
            // 
            this.serverSettings.BackColor = System.Drawing.SystemColors.Control;
            this.serverSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.serverSettings.Location = new System.Drawing.Point(0, 26);
            this.serverSettings.Name = "serverSettings";
            this.serverSettings.Size = new System.Drawing.Size(836, 563);
            this.serverSettings.TabIndex = 0;
            // 
            // labelServer
            // 
            this.labelServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelServer.ForeColor = System.Drawing.Color.White;
            this.labelServer.Location = new System.Drawing.Point(0, 0);
            this.labelServer.Margin = new System.Windows.Forms.Padding(0);
            this.labelServer.Name = "labelServer";
            this.labelServer.Size = new System.Drawing.Size(836, 26);
            this.labelServer.TabIndex = 3;
            this.labelServer.Text = "Server";
            this.labelServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageNotifications
            // 
            this.tabPageNotifications.Controls.Add(this.notifications);
            this.tabPageNotifications.Controls.Add(this.labelNotifications);
            this.tabPageNotifications.Location = new System.Drawing.Point(4, 22);
            this.tabPageNotifications.Name = "tabPageNotifications";
            this.tabPageNotifications.Size = new System.Drawing.Size(836, 589);
            this.tabPageNotifications.TabIndex = 2;
            this.tabPageNotifications.Text = "Notifications";
            this.tabPageNotifications.UseVisualStyleBackColor = true;
            // 
            // notifications
            // 
            this.notifications.BackColor = System.Drawing.SystemColors.Control;
            this.notifications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.notifications.Location = new System.Drawing.Point(0, 26);
            this.notifications.Name = "notifications";
            this.notifications.Size = new System.Drawing.Size(836, 563);
            this.notifications.TabIndex = 0;
            // 
            // labelNotifications
            // 
            this.labelNotifications.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelNotifications.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelNotifications.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelNotifications.ForeColor = System.Drawing.Color.White;
            this.labelNotifications.Location = new System.Drawing.Point(0, 0);
            this.labelNotifications.Margin = new System.Windows.Forms.Padding(0);
            this.labelNotifications.Name = "labelNotifications";
            this.labelNotifications.Size = new System.Drawing.Size(836, 26);
            this.labelNotifications.TabIndex = 3;
            this.labelNotifications.Text = "Notifications";
            this.labelNotifications.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageHealthDiagnostics
            // 
            this.tabPageHealthDiagnostics.Controls.Add(this.healthDiagnostics);
            this.tabPageHealthDiagnostics.Controls.Add(this.labelHealthDiagnostics);
            this.tabPageHealthDiagnostics.Location = new System.Drawing.Point(4, 22);
            this.tabPageHealthDiagnostics.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageHealthDiagnostics.Name = "tabPageHealthDiagnostics";
            this.tabPageHealthDiagnostics.Size = new System.Drawing.Size(836, 589);
            this.tabPageHealthDiagnostics.TabIndex = 3;
            this.tabPageHealthDiagnostics.Text = "Health Diagnostics";
            this.tabPageHealthDiagnostics.UseVisualStyleBackColor = true;
            // 
            // healthDiagnostics
            // 
            this.healthDiagnostics.BackColor = System.Drawing.SystemColors.Control;
            this.healthDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.healthDiagnostics.Location = new System.Drawing.Point(0, 26);
            this.healthDiagnostics.Name = "healthDiagnostics";
            this.healthDiagnostics.Size = new System.Drawing.Size(836, 563);
            this.healthDiagnostics.TabIndex = 0;
            // 
            // labelHealthDiagnostics
            // 
            this.labelHealthDiagnostics.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelHealthDiagnostics.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHealthDiagnostics.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHealthDiagnostics.ForeColor = System.Drawing.Color.White;
            this.labelHealthDiagnostics.Location = new System.Drawing.Point(0, 0);
            this.labelHealthDiagnostics.Margin = new System.Windows.Forms.Padding(0);
            this.labelHealthDiagnostics.Name = "labelHealthDiagnostics";
            this.labelHealthDiagnostics.Size = new System.Drawing.Size(836, 26);
            this.labelHealthDiagnostics.TabIndex = 3;
            this.labelHealthDiagnostics.Text = "Health Diagnostics";
            this.labelHealthDiagnostics.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageGroupsAndUsers
            // 
            this.tabPageGroupsAndUsers.Controls.Add(this.groupsAndUsers);
            this.tabPageGroupsAndUsers.Controls.Add(this.labelGroupsAndUsers);
            this.tabPageGroupsAndUsers.Location = new System.Drawing.Point(4, 22);
            this.tabPageGroupsAndUsers.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageGroupsAndUsers.Name = "tabPageGroupsAndUsers";
            this.tabPageGroupsAndUsers.Size = new System.Drawing.Size(836, 589);
            this.tabPageGroupsAndUsers.TabIndex = 4;
            this.tabPageGroupsAndUsers.Text = "Groups and Users";
            this.tabPageGroupsAndUsers.UseVisualStyleBackColor = true;
            // 
            // groupsAndUsers
            // 
            this.groupsAndUsers.BackColor = System.Drawing.SystemColors.Control;
            this.groupsAndUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupsAndUsers.GroupsVisible = false;
            this.groupsAndUsers.Location = new System.Drawing.Point(0, 26);
            this.groupsAndUsers.Name = "groupsAndUsers";
            this.groupsAndUsers.Size = new System.Drawing.Size(836, 563);
            this.groupsAndUsers.TabIndex = 0;
            // 
            // labelGroupsAndUsers
            // 
            this.labelGroupsAndUsers.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelGroupsAndUsers.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelGroupsAndUsers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelGroupsAndUsers.ForeColor = System.Drawing.Color.White;
            this.labelGroupsAndUsers.Location = new System.Drawing.Point(0, 0);
            this.labelGroupsAndUsers.Margin = new System.Windows.Forms.Padding(0);
            this.labelGroupsAndUsers.Name = "labelGroupsAndUsers";
            this.labelGroupsAndUsers.Size = new System.Drawing.Size(836, 26);
            this.labelGroupsAndUsers.TabIndex = 1;
            this.labelGroupsAndUsers.Text = "Groups and Users";
            this.labelGroupsAndUsers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageAuditHistory
            // 
            this.tabPageAuditHistory.Controls.Add(this.auditHistory);
            this.tabPageAuditHistory.Controls.Add(this.labelAuditHistory);
            this.tabPageAuditHistory.Location = new System.Drawing.Point(4, 22);
            this.tabPageAuditHistory.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageAuditHistory.Name = "tabPageAuditHistory";
            this.tabPageAuditHistory.Size = new System.Drawing.Size(836, 589);
            this.tabPageAuditHistory.TabIndex = 5;
            this.tabPageAuditHistory.Text = "Audit History";
            this.tabPageAuditHistory.UseVisualStyleBackColor = true;
            // 
            // auditHistory
            // 
            this.auditHistory.BackColor = System.Drawing.SystemColors.Control;
            this.auditHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.auditHistory.Location = new System.Drawing.Point(0, 26);
            this.auditHistory.Name = "auditHistory";
            this.auditHistory.Size = new System.Drawing.Size(836, 563);
            this.auditHistory.TabIndex = 0;
            // 
            // labelAuditHistory
            // 
            this.labelAuditHistory.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelAuditHistory.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelAuditHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAuditHistory.ForeColor = System.Drawing.Color.White;
            this.labelAuditHistory.Location = new System.Drawing.Point(0, 0);
            this.labelAuditHistory.Name = "labelAuditHistory";
            this.labelAuditHistory.Size = new System.Drawing.Size(836, 26);
            this.labelAuditHistory.TabIndex = 3;
            this.labelAuditHistory.Text = "Audit History";
            this.labelAuditHistory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageCustomNotifications
            // 
            this.tabPageCustomNotifications.Controls.Add(this.customNotifications);
            this.tabPageCustomNotifications.Controls.Add(this.labelTruLogix);
            this.tabPageCustomNotifications.Location = new System.Drawing.Point(4, 22);
            this.tabPageCustomNotifications.Name = "tabPageCustomNotifications";
            this.tabPageCustomNotifications.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCustomNotifications.Size = new System.Drawing.Size(836, 589);
            this.tabPageCustomNotifications.TabIndex = 6;
            this.tabPageCustomNotifications.Text = "Logical event filtering";
            this.tabPageCustomNotifications.UseVisualStyleBackColor = true;
            // 
            // customNotifications
            // 
            this.customNotifications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customNotifications.Location = new System.Drawing.Point(3, 29);
            this.customNotifications.Name = "customNotifications";
            this.customNotifications.Size = new System.Drawing.Size(830, 557);
            this.customNotifications.TabIndex = 0;
            // 
            // labelTruLogix
            // 
            this.labelTruLogix.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelTruLogix.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTruLogix.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTruLogix.ForeColor = System.Drawing.Color.White;
            this.labelTruLogix.Location = new System.Drawing.Point(3, 3);
            this.labelTruLogix.Name = "labelTruLogix";
            this.labelTruLogix.Size = new System.Drawing.Size(830, 26);
            this.labelTruLogix.TabIndex = 4;
            this.labelTruLogix.Text = "Logical Event Filtering";
            this.labelTruLogix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonCancel);
            this.panelBottom.Controls.Add(this.buttonOk);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 615);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(844, 43);
            this.panelBottom.TabIndex = 8;
            // 
            // labelLogicalEventFiltering
            // 
            this.labelLogicalEventFiltering.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.labelLogicalEventFiltering.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelLogicalEventFiltering.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLogicalEventFiltering.ForeColor = System.Drawing.Color.White;
            this.labelLogicalEventFiltering.Location = new System.Drawing.Point(3, 3);
            this.labelLogicalEventFiltering.Name = "labelLogicalEventFiltering";
            this.labelLogicalEventFiltering.Size = new System.Drawing.Size(830, 26);
            this.labelLogicalEventFiltering.TabIndex = 4;
            this.labelLogicalEventFiltering.Text = "Logical event filtering";
            this.labelLogicalEventFiltering.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(844, 658);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.panelBottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(860, 655);
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageClient.ResumeLayout(false);
            this.tabPageServer.ResumeLayout(false);
            this.tabPageNotifications.ResumeLayout(false);
            this.tabPageHealthDiagnostics.ResumeLayout(false);
            this.tabPageGroupsAndUsers.ResumeLayout(false);
            this.tabPageAuditHistory.ResumeLayout(false);
            this.tabPageCustomNotifications.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageServer;
        private System.Windows.Forms.TabPage tabPageClient;
        private System.Windows.Forms.TabPage tabPageNotifications;
        private System.Windows.Forms.TabPage tabPageHealthDiagnostics;
        private System.Windows.Forms.TabPage tabPageAuditHistory;
        private System.Windows.Forms.TabPage tabPageGroupsAndUsers;
        private ClientSettings clientSettings;
        private ServerSettings serverSettings;
        private Notifications notifications;
        private HealthDiagnostics healthDiagnostics;
        private GroupsAndUsers groupsAndUsers;
        private AuditHistory auditHistory;
        private System.Windows.Forms.Label labelGroupsAndUsers;
        private System.Windows.Forms.Label labelClient;
        private System.Windows.Forms.Label labelServer;
        private System.Windows.Forms.Label labelNotifications;
        private System.Windows.Forms.Label labelHealthDiagnostics;
        private System.Windows.Forms.Label labelAuditHistory;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.TabPage tabPageCustomNotifications;
        private CustomNotificationSettings customNotifications;
        private System.Windows.Forms.Label labelTruLogix;
        private System.Windows.Forms.Label labelLogicalEventFiltering;
    }
}
