namespace FenvoBex.TruNav.Client
{
   partial class FormMessageLog
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMessageLog));
         this.panelTop = new System.Windows.Forms.Panel();
         this.comboBoxMessageTypes = new System.Windows.Forms.ComboBox();
         this.label1 = new System.Windows.Forms.Label();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.checkBoxClient = new System.Windows.Forms.CheckBox();
         this.checkBoxServer = new System.Windows.Forms.CheckBox();
         this.panelBottom = new System.Windows.Forms.Panel();
         this.labelStatusBar = new System.Windows.Forms.Label();
         this.panelMiddle = new System.Windows.Forms.Panel();
         this.listViewMessages = new System.Windows.Forms.ListView();
         this.columnHeaderTimestamp = new System.Windows.Forms.ColumnHeader();
         this.columnHeaderSource = new System.Windows.Forms.ColumnHeader();
         this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
         this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
         this.labelMessages = new System.Windows.Forms.Label();
         this.panelTop.SuspendLayout();
         this.groupBox1.SuspendLayout();
         this.panelBottom.SuspendLayout();
         this.panelMiddle.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelTop
         // 
         this.panelTop.BackColor = System.Drawing.SystemColors.Control;
         this.panelTop.Controls.Add(this.comboBoxMessageTypes);
         this.panelTop.Controls.Add(this.label1);
         this.panelTop.Controls.Add(this.groupBox1);
         this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
         this.panelTop.Location = new System.Drawing.Point(0, 0);
         this.panelTop.Name = "panelTop";
         this.panelTop.Size = new System.Drawing.Size(744, 79);
         this.panelTop.TabIndex = 0;
         // 
         // comboBoxMessageTypes
         // 
         this.comboBoxMessageTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.comboBoxMessageTypes.FormattingEnabled = true;
         this.comboBoxMessageTypes.Items.AddRange(new object[] {
            "Errors",
            "Errors & warnings",
            "All message types"});
         this.comboBoxMessageTypes.Location = new System.Drawing.Point(290, 36);
         this.comboBoxMessageTypes.Name = "comboBoxMessageTypes";
         this.comboBoxMessageTypes.Size = new System.Drawing.Size(156, 21);
         this.comboBoxMessageTypes.TabIndex = 3;
         this.comboBoxMessageTypes.SelectedIndexChanged += new System.EventHandler(this.comboBoxMessageTypes_SelectedIndexChanged);
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
         this.label1.Location = new System.Drawing.Point(287, 22);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(138, 13);
         this.label1.TabIndex = 2;
         this.label1.Text = "Types of messages to show";
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.checkBoxClient);
         this.groupBox1.Controls.Add(this.checkBoxServer);
         this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
         this.groupBox1.Location = new System.Drawing.Point(12, 12);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size(246, 57);
         this.groupBox1.TabIndex = 1;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Show messages from these sources";
         // 
         // checkBoxClient
         // 
         this.checkBoxClient.AutoEllipsis = true;
         this.checkBoxClient.Checked = true;
         this.checkBoxClient.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxClient.ForeColor = System.Drawing.SystemColors.ControlText;
         this.checkBoxClient.Location = new System.Drawing.Point(16, 28);
         this.checkBoxClient.Name = "checkBoxClient";
         this.checkBoxClient.Size = new System.Drawing.Size(105, 17);
         this.checkBoxClient.TabIndex = 0;
         this.checkBoxClient.Text = "Client";
         this.checkBoxClient.UseVisualStyleBackColor = true;
         this.checkBoxClient.CheckedChanged += new System.EventHandler(this.CheckboxesMessagesToShow_CheckChanged);
         // 
         // checkBoxServer
         // 
         this.checkBoxServer.AutoEllipsis = true;
         this.checkBoxServer.Checked = true;
         this.checkBoxServer.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxServer.ForeColor = System.Drawing.SystemColors.ControlText;
         this.checkBoxServer.Location = new System.Drawing.Point(141, 28);
         this.checkBoxServer.Name = "checkBoxServer";
         this.checkBoxServer.Size = new System.Drawing.Size(99, 17);
         this.checkBoxServer.TabIndex = 1;
         this.checkBoxServer.Text = "Server";
         this.checkBoxServer.UseVisualStyleBackColor = true;
         this.checkBoxServer.CheckedChanged += new System.EventHandler(this.CheckboxesMessagesToShow_CheckChanged);
         // 
         // panelBottom
         // 
         this.panelBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.panelBottom.Controls.Add(this.labelStatusBar);
         this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panelBottom.Location = new System.Drawing.Point(0, 377);
         this.panelBottom.Name = "panelBottom";
         this.panelBottom.Size = new System.Drawing.Size(744, 20);
         this.panelBottom.TabIndex = 1;
         // 
         // labelStatusBar
         // 
         this.labelStatusBar.Dock = System.Windows.Forms.DockStyle.Fill;
         this.labelStatusBar.Location = new System.Drawing.Point(0, 0);
         this.labelStatusBar.Name = "labelStatusBar";
         this.labelStatusBar.Size = new System.Drawing.Size(740, 16);
         this.labelStatusBar.TabIndex = 0;
         this.labelStatusBar.Text = "Messages: 0";
         this.labelStatusBar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // panelMiddle
         // 
         this.panelMiddle.Controls.Add(this.listViewMessages);
         this.panelMiddle.Controls.Add(this.labelMessages);
         this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panelMiddle.Location = new System.Drawing.Point(0, 79);
         this.panelMiddle.Name = "panelMiddle";
         this.panelMiddle.Size = new System.Drawing.Size(744, 298);
         this.panelMiddle.TabIndex = 2;
         // 
         // listViewMessages
         // 
         this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTimestamp,
            this.columnHeaderSource,
            this.columnHeaderType,
            this.columnHeaderMessage});
         this.listViewMessages.Dock = System.Windows.Forms.DockStyle.Fill;
         this.listViewMessages.FullRowSelect = true;
         this.listViewMessages.HideSelection = false;
         this.listViewMessages.Location = new System.Drawing.Point(0, 23);
         this.listViewMessages.Name = "listViewMessages";
         this.listViewMessages.Size = new System.Drawing.Size(744, 275);
         this.listViewMessages.TabIndex = 1;
         this.listViewMessages.UseCompatibleStateImageBehavior = false;
         this.listViewMessages.View = System.Windows.Forms.View.Details;
         this.listViewMessages.DoubleClick += new System.EventHandler(this.listViewMessages_DoubleClick);
         // 
         // columnHeaderTimestamp
         // 
         this.columnHeaderTimestamp.Text = "Timestamp";
         this.columnHeaderTimestamp.Width = 132;
         // 
         // columnHeaderSource
         // 
         this.columnHeaderSource.Text = "Source";
         this.columnHeaderSource.Width = 115;
         // 
         // columnHeaderType
         // 
         this.columnHeaderType.Text = "Type";
         this.columnHeaderType.Width = 78;
         // 
         // columnHeaderMessage
         // 
         this.columnHeaderMessage.Text = "Message";
         this.columnHeaderMessage.Width = 237;
         // 
         // labelMessages
         // 
         this.labelMessages.BackColor = System.Drawing.Color.Black;
         this.labelMessages.Dock = System.Windows.Forms.DockStyle.Top;
         this.labelMessages.ForeColor = System.Drawing.Color.White;
         this.labelMessages.Location = new System.Drawing.Point(0, 0);
         this.labelMessages.Name = "labelMessages";
         this.labelMessages.Size = new System.Drawing.Size(744, 23);
         this.labelMessages.TabIndex = 0;
         this.labelMessages.Text = "Messages";
         this.labelMessages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // FormMessageLog
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(744, 397);
         this.Controls.Add(this.panelMiddle);
         this.Controls.Add(this.panelBottom);
         this.Controls.Add(this.panelTop);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "FormMessageLog";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Message Log";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMessageLog_FormClosing);
         this.Resize += new System.EventHandler(this.FormMessageLog_Resize);
         this.panelTop.ResumeLayout(false);
         this.panelTop.PerformLayout();
         this.groupBox1.ResumeLayout(false);
         this.panelBottom.ResumeLayout(false);
         this.panelMiddle.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Panel panelTop;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.CheckBox checkBoxClient;
      private System.Windows.Forms.CheckBox checkBoxServer;
      private System.Windows.Forms.Panel panelBottom;
      private System.Windows.Forms.Panel panelMiddle;
      private System.Windows.Forms.Label labelMessages;
      private System.Windows.Forms.ListView listViewMessages;
      private System.Windows.Forms.Label labelStatusBar;
      private System.Windows.Forms.ColumnHeader columnHeaderTimestamp;
      private System.Windows.Forms.ColumnHeader columnHeaderSource;
      private System.Windows.Forms.ColumnHeader columnHeaderType;
      private System.Windows.Forms.ColumnHeader columnHeaderMessage;
      private System.Windows.Forms.ComboBox comboBoxMessageTypes;
      private System.Windows.Forms.Label label1;
   }
}
