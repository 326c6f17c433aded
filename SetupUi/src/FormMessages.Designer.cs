namespace SetupUi {
    partial class FormMessages {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.linkLabelClearList = new System.Windows.Forms.LinkLabel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageAllMessages = new System.Windows.Forms.TabPage();
            this.listViewAllMessages = new System.Windows.Forms.ListView();
            this.columnHeaderTimestamp = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            this.tabPageProgressMessages = new System.Windows.Forms.TabPage();
            this.listViewProgressMessages = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.linkLabelExportList = new System.Windows.Forms.LinkLabel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tabControlMain.SuspendLayout();
            this.tabPageAllMessages.SuspendLayout();
            this.tabPageProgressMessages.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // linkLabelClearList
            // 
            this.linkLabelClearList.AutoSize = true;
            this.linkLabelClearList.Location = new System.Drawing.Point(4, 9);
            this.linkLabelClearList.Name = "linkLabelClearList";
            this.linkLabelClearList.Size = new System.Drawing.Size(50, 13);
            this.linkLabelClearList.TabIndex = 8;
            this.linkLabelClearList.TabStop = true;
            this.linkLabelClearList.Text = "Clear List";
            this.linkLabelClearList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelClearList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelClearList_LinkClicked);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageAllMessages);
            this.tabControlMain.Controls.Add(this.tabPageProgressMessages);
            this.tabControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlMain.Location = new System.Drawing.Point(0, 28);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedIndex = 0;
            this.tabControlMain.Size = new System.Drawing.Size(486, 507);
            this.tabControlMain.TabIndex = 11;
            // 
            // tabPageAllMessages
            // 
            this.tabPageAllMessages.Controls.Add(this.listViewAllMessages);
            this.tabPageAllMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageAllMessages.Name = "tabPageAllMessages";
            this.tabPageAllMessages.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAllMessages.Size = new System.Drawing.Size(478, 481);
            this.tabPageAllMessages.TabIndex = 1;
            this.tabPageAllMessages.Text = "All Messages";
            this.tabPageAllMessages.UseVisualStyleBackColor = true;
            // 
            // listViewAllMessages
            // 
            this.listViewAllMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTimestamp,
            this.columnHeaderMessage});
            this.listViewAllMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewAllMessages.FullRowSelect = true;
            this.listViewAllMessages.HideSelection = false;
            this.listViewAllMessages.Location = new System.Drawing.Point(3, 3);
            this.listViewAllMessages.Name = "listViewAllMessages";
            this.listViewAllMessages.Size = new System.Drawing.Size(472, 475);
            this.listViewAllMessages.TabIndex = 3;
            this.listViewAllMessages.UseCompatibleStateImageBehavior = false;
            this.listViewAllMessages.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderTimestamp
            // 
            this.columnHeaderTimestamp.Text = "Timestamp";
            this.columnHeaderTimestamp.Width = 97;
            // 
            // columnHeaderMessage
            // 
            this.columnHeaderMessage.Text = "Message";
            this.columnHeaderMessage.Width = 340;
            // 
            // tabPageProgressMessages
            // 
            this.tabPageProgressMessages.Controls.Add(this.listViewProgressMessages);
            this.tabPageProgressMessages.Location = new System.Drawing.Point(4, 22);
            this.tabPageProgressMessages.Name = "tabPageProgressMessages";
            this.tabPageProgressMessages.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProgressMessages.Size = new System.Drawing.Size(478, 481);
            this.tabPageProgressMessages.TabIndex = 0;
            this.tabPageProgressMessages.Text = "Progress Messages";
            this.tabPageProgressMessages.UseVisualStyleBackColor = true;
            // 
            // listViewProgressMessages
            // 
            this.listViewProgressMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewProgressMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewProgressMessages.FullRowSelect = true;
            this.listViewProgressMessages.Location = new System.Drawing.Point(3, 3);
            this.listViewProgressMessages.Name = "listViewProgressMessages";
            this.listViewProgressMessages.Size = new System.Drawing.Size(472, 475);
            this.listViewProgressMessages.TabIndex = 4;
            this.listViewProgressMessages.UseCompatibleStateImageBehavior = false;
            this.listViewProgressMessages.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Timestamp";
            this.columnHeader1.Width = 98;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Message";
            this.columnHeader2.Width = 345;
            // 
            // linkLabelExportList
            // 
            this.linkLabelExportList.AutoSize = true;
            this.linkLabelExportList.Location = new System.Drawing.Point(73, 9);
            this.linkLabelExportList.Name = "linkLabelExportList";
            this.linkLabelExportList.Size = new System.Drawing.Size(56, 13);
            this.linkLabelExportList.TabIndex = 12;
            this.linkLabelExportList.TabStop = true;
            this.linkLabelExportList.Text = "Export List";
            this.linkLabelExportList.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.linkLabelExportList.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelExportList_LinkClicked);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.linkLabelClearList);
            this.panelTop.Controls.Add(this.linkLabelExportList);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(486, 28);
            this.panelTop.TabIndex = 13;
            this.panelTop.Visible = false;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "txt";
            this.saveFileDialog.FileName = "InstallationLog.txt";
            this.saveFileDialog.Title = "Export message log to file";
            // 
            // FormMessages
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 535);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.panelTop);
            this.Name = "FormMessages";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Installer Messages";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMessages_FormClosing);
            this.SizeChanged += new System.EventHandler(this.FormMessages_SizeChanged);
            this.tabControlMain.ResumeLayout(false);
            this.tabPageAllMessages.ResumeLayout(false);
            this.tabPageProgressMessages.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.LinkLabel linkLabelClearList;
        public System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.TabPage tabPageProgressMessages;
        private System.Windows.Forms.ListView listViewProgressMessages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.TabPage tabPageAllMessages;
        private System.Windows.Forms.ListView listViewAllMessages;
        private System.Windows.Forms.ColumnHeader columnHeaderTimestamp;
        private System.Windows.Forms.ColumnHeader columnHeaderMessage;
        private System.Windows.Forms.LinkLabel linkLabelExportList;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
