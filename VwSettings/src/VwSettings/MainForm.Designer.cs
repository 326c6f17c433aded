namespace VwSettings
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btGet;
        private TableLayoutPanel basePanel;
        private StatusStrip startusBar;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;
        private PropertyGrid propertyGrid;
        private SplitContainer spliterPanel;
        private Button btSet;
        private Panel connectionPanel;
        private Label label2;
        private Label label1;
        private TabControl tabControl;
        private TabPage tabPageWebView;
        private WebBrowser webpage;
        private ToolStripStatusLabel labelTotalTime;
        private Button buttonPush;
        private ComboBox IpText;
        private NumericUpDown tunnelPortNumeric;
        private Button buttonEdit;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem updateNetmaskGatewayToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            this.btGet = new System.Windows.Forms.Button();
            this.basePanel = new System.Windows.Forms.TableLayoutPanel();
            this.btSet = new System.Windows.Forms.Button();
            this.connectionPanel = new System.Windows.Forms.Panel();
            this.tunnelPortNumeric = new System.Windows.Forms.NumericUpDown();
            this.IpText = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageWebView = new System.Windows.Forms.TabPage();
            this.webpage = new System.Windows.Forms.WebBrowser();
            this.buttonPush = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.startusBar = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.labelTotalTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.spliterPanel = new System.Windows.Forms.SplitContainer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateNetmaskGatewayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.basePanel.SuspendLayout();
            this.connectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tunnelPortNumeric)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageWebView.SuspendLayout();
            this.startusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spliterPanel)).BeginInit();
            this.spliterPanel.Panel1.SuspendLayout();
            this.spliterPanel.Panel2.SuspendLayout();
            this.spliterPanel.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btGet
            // 
            this.btGet.Location = new System.Drawing.Point(411, 3);
            this.btGet.Name = "btGet";
            this.btGet.Size = new System.Drawing.Size(44, 29);
            this.btGet.TabIndex = 0;
            this.btGet.Text = "Get";
            this.btGet.UseVisualStyleBackColor = true;
            this.btGet.Click += new System.EventHandler(this.btGet_Click);
            // 
            // basePanel
            // 
            this.basePanel.ColumnCount = 5;
            this.basePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.basePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.basePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.basePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.basePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.basePanel.Controls.Add(this.btGet, 1, 0);
            this.basePanel.Controls.Add(this.btSet, 2, 0);
            this.basePanel.Controls.Add(this.connectionPanel, 0, 0);
            this.basePanel.Controls.Add(this.tabControl, 0, 1);
            this.basePanel.Controls.Add(this.buttonPush, 3, 0);
            this.basePanel.Controls.Add(this.buttonEdit, 4, 0);
            this.basePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.basePanel.Location = new System.Drawing.Point(0, 0);
            this.basePanel.Name = "basePanel";
            this.basePanel.RowCount = 2;
            this.basePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.basePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.basePanel.Size = new System.Drawing.Size(638, 438);
            this.basePanel.TabIndex = 2;
            // 
            // btSet
            // 
            this.btSet.Location = new System.Drawing.Point(461, 3);
            this.btSet.Name = "btSet";
            this.btSet.Size = new System.Drawing.Size(44, 29);
            this.btSet.TabIndex = 3;
            this.btSet.Text = "Load";
            this.btSet.UseVisualStyleBackColor = true;
            this.btSet.Click += new System.EventHandler(this.btSet_Click);
            // 
            // connectionPanel
            // 
            this.connectionPanel.Controls.Add(this.tunnelPortNumeric);
            this.connectionPanel.Controls.Add(this.IpText);
            this.connectionPanel.Controls.Add(this.label2);
            this.connectionPanel.Controls.Add(this.label1);
            this.connectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionPanel.Location = new System.Drawing.Point(3, 3);
            this.connectionPanel.Name = "connectionPanel";
            this.connectionPanel.Size = new System.Drawing.Size(402, 29);
            this.connectionPanel.TabIndex = 4;
            // 
            // tunnelPortNumeric
            // 
            this.tunnelPortNumeric.Location = new System.Drawing.Point(256, 3);
            this.tunnelPortNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.tunnelPortNumeric.Name = "tunnelPortNumeric";
            this.tunnelPortNumeric.Size = new System.Drawing.Size(75, 20);
            this.tunnelPortNumeric.TabIndex = 5;
            // 
            // IpText
            // 
            this.IpText.FormattingEnabled = true;
            this.IpText.Items.AddRange(new object[] {
            "192.168.0.112",
            "192.168.0.113",
            "192.168.0.114",
            "192.168.0.134",
            "192.168.0.251"});
            this.IpText.Location = new System.Drawing.Point(41, 5);
            this.IpText.Name = "IpText";
            this.IpText.Size = new System.Drawing.Size(141, 21);
            this.IpText.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(188, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "TunnelPort:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Host:";
            // 
            // tabControl
            // 
            this.basePanel.SetColumnSpan(this.tabControl, 5);
            this.tabControl.Controls.Add(this.tabPageWebView);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(3, 38);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(632, 397);
            this.tabControl.TabIndex = 6;
            // 
            // tabPageWebView
            // 
            this.tabPageWebView.Controls.Add(this.webpage);
            this.tabPageWebView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tabPageWebView.Location = new System.Drawing.Point(4, 22);
            this.tabPageWebView.Name = "tabPageWebView";
            this.tabPageWebView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWebView.Size = new System.Drawing.Size(624, 371);
            this.tabPageWebView.TabIndex = 0;
            this.tabPageWebView.Text = "Source";
            this.tabPageWebView.UseVisualStyleBackColor = true;
            // 
            // webpage
            // 
            this.webpage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webpage.Location = new System.Drawing.Point(3, 3);
            this.webpage.MinimumSize = new System.Drawing.Size(20, 20);
            this.webpage.Name = "webpage";
            this.webpage.Size = new System.Drawing.Size(618, 365);
            this.webpage.TabIndex = 2;
            this.webpage.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.webpage_Navigated);
            // 
            // buttonPush
            // 
            this.buttonPush.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPush.Location = new System.Drawing.Point(511, 3);
            this.buttonPush.Name = "buttonPush";
            this.buttonPush.Size = new System.Drawing.Size(44, 29);
            this.buttonPush.TabIndex = 7;
            this.buttonPush.Text = "Push";
            this.buttonPush.UseVisualStyleBackColor = true;
            this.buttonPush.Click += new System.EventHandler(this.buttonPush_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonEdit.Location = new System.Drawing.Point(561, 3);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(74, 29);
            this.buttonEdit.TabIndex = 8;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(393, 438);
            this.propertyGrid.TabIndex = 4;
            // 
            // startusBar
            // 
            this.startusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progressBar,
            this.labelTotalTime});
            this.startusBar.Location = new System.Drawing.Point(0, 462);
            this.startusBar.Name = "startusBar";
            this.startusBar.Size = new System.Drawing.Size(1035, 22);
            this.startusBar.TabIndex = 3;
            this.startusBar.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(26, 17);
            this.statusLabel.Text = "Idle";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            // 
            // labelTotalTime
            // 
            this.labelTotalTime.Name = "labelTotalTime";
            this.labelTotalTime.Size = new System.Drawing.Size(0, 17);
            // 
            // spliterPanel
            // 
            this.spliterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spliterPanel.Location = new System.Drawing.Point(0, 24);
            this.spliterPanel.Name = "spliterPanel";
            // 
            // spliterPanel.Panel1
            // 
            this.spliterPanel.Panel1.Controls.Add(this.basePanel);
            // 
            // spliterPanel.Panel2
            // 
            this.spliterPanel.Panel2.Controls.Add(this.propertyGrid);
            this.spliterPanel.Size = new System.Drawing.Size(1035, 438);
            this.spliterPanel.SplitterDistance = 638;
            this.spliterPanel.TabIndex = 4;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1035, 24);
            this.menuStrip1.TabIndex = 5;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.updateNetmaskGatewayToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // updateNetmaskGatewayToolStripMenuItem
            // 
            this.updateNetmaskGatewayToolStripMenuItem.Name = "updateNetmaskGatewayToolStripMenuItem";
            this.updateNetmaskGatewayToolStripMenuItem.Size = new System.Drawing.Size(221, 22);
            this.updateNetmaskGatewayToolStripMenuItem.Text = "Update Netmask + Gateway";
            this.updateNetmaskGatewayToolStripMenuItem.Click += new System.EventHandler(this.updateNetmaskGatewayToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1035, 484);
            this.Controls.Add(this.spliterPanel);
            this.Controls.Add(this.startusBar);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Tvn40 Xml Configuration Tool";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.basePanel.ResumeLayout(false);
            this.connectionPanel.ResumeLayout(false);
            this.connectionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tunnelPortNumeric)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageWebView.ResumeLayout(false);
            this.startusBar.ResumeLayout(false);
            this.startusBar.PerformLayout();
            this.spliterPanel.Panel1.ResumeLayout(false);
            this.spliterPanel.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spliterPanel)).EndInit();
            this.spliterPanel.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
