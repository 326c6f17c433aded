namespace FenvoBex.TruNav.Client
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    partial class NavigatorPanel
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigatorPanel));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelSearch = new System.Windows.Forms.Label();
            this.panelSearch = new System.Windows.Forms.Panel();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.toolStripButtons = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownAddDevice = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemAddDeviceManually = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemAddDeviceViaDiscoveryTool = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonAddFolder = new System.Windows.Forms.ToolStripButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.pictureBoxCaptionBar = new System.Windows.Forms.Panel();
            this.buttonNavigatorMenu = new FenvoBex.TruNav.Client.BitmapButton();
            this.labelCaption = new System.Windows.Forms.Label();
            this.panelTreeView = new System.Windows.Forms.Panel();
            this.contextMenuStripNavigator = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tasksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.licensingtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bookmarkManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.storageCalculatorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playRecordedFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.logOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelSearch.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.toolStripButtons.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.pictureBoxCaptionBar.SuspendLayout();
            this.contextMenuStripNavigator.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 100;
            this.toolTip.ReshowDelay = 100;
            this.toolTip.ShowAlways = true;
            // 
            // labelSearch
            // 
            this.labelSearch.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSearch.Image = ((System.Drawing.Image)(resources.GetObject("labelSearch.Image")));
            this.labelSearch.Location = new System.Drawing.Point(235, 0);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(18, 18);
            this.labelSearch.TabIndex = 1;
            this.toolTip.SetToolTip(this.labelSearch, "Search");
            this.labelSearch.Click += new System.EventHandler(this.labelSearch_Click);
            // 
            // panelSearch
            // 
            this.panelSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSearch.BackColor = System.Drawing.Color.White;
            this.panelSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSearch.Controls.Add(this.textBoxSearch);
            this.panelSearch.Controls.Add(this.labelSearch);
            this.panelSearch.Location = new System.Drawing.Point(0, 31);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new System.Drawing.Size(255, 20);
            this.panelSearch.TabIndex = 8;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSearch.Location = new System.Drawing.Point(2, 2);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(190, 13);
            this.textBoxSearch.TabIndex = 2;
            this.textBoxSearch.Enter += new System.EventHandler(this.textBoxSearch_Enter);
            this.textBoxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSearch_KeyPress);
            this.textBoxSearch.Leave += new System.EventHandler(this.textBoxSearch_Leave);
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.BackColor = System.Drawing.SystemColors.Control;
            this.panelButtons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelButtons.Controls.Add(this.toolStripButtons);
            this.panelButtons.Location = new System.Drawing.Point(0, 50);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(255, 25);
            this.panelButtons.TabIndex = 9;
            // 
            // toolStripButtons
            // 
            this.toolStripButtons.AutoSize = false;
            this.toolStripButtons.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.toolStripButtons.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.toolStripButtons.CanOverflow = false;
            this.toolStripButtons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownAddDevice,
            this.toolStripButtonAddFolder});
            this.toolStripButtons.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStripButtons.Location = new System.Drawing.Point(0, 0);
            this.toolStripButtons.Name = "toolStripButtons";
            this.toolStripButtons.Padding = new System.Windows.Forms.Padding(0);
            this.toolStripButtons.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripButtons.Size = new System.Drawing.Size(253, 25);
            this.toolStripButtons.Stretch = true;
            this.toolStripButtons.TabIndex = 0;
            this.toolStripButtons.Text = "toolStripButtons";
            this.toolStripButtons.Resize += new System.EventHandler(this.toolStripButtons_Resize);
            // 
            // toolStripDropDownAddDevice
            // 
            this.toolStripDropDownAddDevice.AutoSize = false;
            this.toolStripDropDownAddDevice.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAddDeviceManually,
            this.toolStripMenuItemAddDeviceViaDiscoveryTool});
            this.toolStripDropDownAddDevice.Image = global::FenvoBex.TruNav.Client.Properties.Resources.NavigatorToolbar_AddDevice;
            this.toolStripDropDownAddDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripDropDownAddDevice.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripDropDownAddDevice.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownAddDevice.Name = "toolStripDropDownAddDevice";
            this.toolStripDropDownAddDevice.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripDropDownAddDevice.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.toolStripDropDownAddDevice.Size = new System.Drawing.Size(45, 21);
            this.toolStripDropDownAddDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripMenuItemAddDeviceManually
            // 
            this.toolStripMenuItemAddDeviceManually.Name = "toolStripMenuItemAddDeviceManually";
            this.toolStripMenuItemAddDeviceManually.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemAddDeviceManually.Text = "Add Manually";
            this.toolStripMenuItemAddDeviceManually.Click += new System.EventHandler(this.toolStripButtonAddDeviceManually_Click);
            // 
            // toolStripMenuItemAddDeviceViaDiscoveryTool
            // 
            this.toolStripMenuItemAddDeviceViaDiscoveryTool.Name = "toolStripMenuItemAddDeviceViaDiscoveryTool";
            this.toolStripMenuItemAddDeviceViaDiscoveryTool.Size = new System.Drawing.Size(194, 22);
            this.toolStripMenuItemAddDeviceViaDiscoveryTool.Text = "Add via Discovery Tool";
            this.toolStripMenuItemAddDeviceViaDiscoveryTool.Click += new System.EventHandler(this.toolStripMenuItemAddFromList_Click);
            // 
            // toolStripButtonAddFolder
            // 
            this.toolStripButtonAddFolder.AutoSize = false;
            this.toolStripButtonAddFolder.Image = global::FenvoBex.TruNav.Client.Properties.Resources.NavigatorToolbar_AddFolder;
            this.toolStripButtonAddFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripButtonAddFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddFolder.Name = "toolStripButtonAddFolder";
            this.toolStripButtonAddFolder.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.toolStripButtonAddFolder.Size = new System.Drawing.Size(45, 21);
            this.toolStripButtonAddFolder.Click += new System.EventHandler(this.toolStripButtonAddFolder_Click);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.ForestGreen;
            this.panelTop.Controls.Add(this.panelSearch);
            this.panelTop.Controls.Add(this.pictureBoxCaptionBar);
            this.panelTop.Controls.Add(this.panelButtons);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Margin = new System.Windows.Forms.Padding(0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(254, 75);
            this.panelTop.TabIndex = 10;
            // 
            // pictureBoxCaptionBar
            // 
            this.pictureBoxCaptionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCaptionBar.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxCaptionBar.BackgroundImage = global::FenvoBex.TruNav.Client.Properties.Resources.Panel_Inactive;
            this.pictureBoxCaptionBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxCaptionBar.Controls.Add(this.buttonNavigatorMenu);
            this.pictureBoxCaptionBar.Controls.Add(this.labelCaption);
            this.pictureBoxCaptionBar.Location = new System.Drawing.Point(0, 4);
            this.pictureBoxCaptionBar.Name = "pictureBoxCaptionBar";
            this.pictureBoxCaptionBar.Padding = new System.Windows.Forms.Padding(6, 2, 0, 0);
            this.pictureBoxCaptionBar.Size = new System.Drawing.Size(255, 28);
            this.pictureBoxCaptionBar.TabIndex = 1;
            // 
            // buttonNavigatorMenu
            // 
            this.buttonNavigatorMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonNavigatorMenu.BorderShape = FenvoBex.TruNav.Client.BorderShapes.Rectangle;
            this.buttonNavigatorMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonNavigatorMenu.DrawSelection = true;
            this.buttonNavigatorMenu.Image = ((System.Drawing.Image)(resources.GetObject("buttonNavigatorMenu.Image")));
            this.buttonNavigatorMenu.ImageHoverGradientEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.buttonNavigatorMenu.ImageHoverGradientStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.buttonNavigatorMenu.ImagePressedColor = System.Drawing.Color.FromArgb(((int)(((byte)(122)))), ((int)(((byte)(184)))), ((int)(((byte)(0)))));
            this.buttonNavigatorMenu.ImageTransparentColor = System.Drawing.Color.Empty;
            this.buttonNavigatorMenu.Location = new System.Drawing.Point(225, 2);
            this.buttonNavigatorMenu.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.buttonNavigatorMenu.Name = "buttonNavigatorMenu";
            this.buttonNavigatorMenu.SelectedBorderColor = System.Drawing.Color.Black;
            this.buttonNavigatorMenu.Size = new System.Drawing.Size(30, 26);
            this.buttonNavigatorMenu.TabIndex = 1;
            this.buttonNavigatorMenu.Toggle = false;
            this.buttonNavigatorMenu.ToggleImage = null;
            this.buttonNavigatorMenu.Click += new System.EventHandler(this.buttonNavigatorMenu_Click);
            // 
            // labelCaption
            // 
            this.labelCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCaption.ForeColor = System.Drawing.Color.White;
            this.labelCaption.Location = new System.Drawing.Point(6, 2);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(249, 26);
            this.labelCaption.TabIndex = 0;
            this.labelCaption.Text = "Navigator";
            this.labelCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelTreeView
            // 
            this.panelTreeView.BackColor = System.Drawing.Color.Black;
            this.panelTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTreeView.Location = new System.Drawing.Point(0, 75);
            this.panelTreeView.Margin = new System.Windows.Forms.Padding(0);
            this.panelTreeView.Name = "panelTreeView";
            this.panelTreeView.Size = new System.Drawing.Size(254, 260);
            this.panelTreeView.TabIndex = 11;
            // 
            // contextMenuStripNavigator
            // 
            this.contextMenuStripNavigator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.contextMenuStripNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem,
            this.deviceManagerToolStripMenuItem,
            this.bookmarkManagerToolStripMenuItem,
            this.tasksToolStripMenuItem,
            this.playRecordedFileToolStripMenuItem,
            this.storageCalculatorToolStripMenuItem,
            this.licensingtoolStripMenuItem,
            this.helpToolStripMenuItem,
            this.toolStripSeparator1,
            this.logOffToolStripMenuItem});
            this.contextMenuStripNavigator.Name = "contextMenuStripNavigator";
            this.contextMenuStripNavigator.Size = new System.Drawing.Size(179, 230);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.settingsToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.StatusBar_Settings;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // tasksToolStripMenuItem
            // 
            this.tasksToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.tasksToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.StatusBar_Tasks;
            this.tasksToolStripMenuItem.Name = "tasksToolStripMenuItem";
            this.tasksToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.tasksToolStripMenuItem.Text = "Tasks";
            this.tasksToolStripMenuItem.Click += new System.EventHandler(this.tasksToolStripMenuItem_Click);
            // 
            // licensingtoolStripMenuItem
            // 
            this.licensingtoolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.licensingtoolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Licensing;
            this.licensingtoolStripMenuItem.Name = "licensingtoolStripMenuItem";
            this.licensingtoolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.licensingtoolStripMenuItem.Text = "Licensing";
            this.licensingtoolStripMenuItem.Click += new System.EventHandler(this.licensingtoolStripMenuItem_Click);
            // 
            // bookmarkManagerToolStripMenuItem
            // 
            this.bookmarkManagerToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.bookmarkManagerToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.Settings_BookmarkManager;
            this.bookmarkManagerToolStripMenuItem.Name = "bookmarkManagerToolStripMenuItem";
            this.bookmarkManagerToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.bookmarkManagerToolStripMenuItem.Text = "Bookmark Manager";
            this.bookmarkManagerToolStripMenuItem.Click += new System.EventHandler(this.bookmarkManagerToolStripMenuItem_Click);
            // 
            // storageCalculatorToolStripMenuItem
            // 
            this.storageCalculatorToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.storageCalculatorToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.StatusBar_StorageCalc;
            this.storageCalculatorToolStripMenuItem.Name = "storageCalculatorToolStripMenuItem";
            this.storageCalculatorToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.storageCalculatorToolStripMenuItem.Text = "Storage Calculator";
            this.storageCalculatorToolStripMenuItem.Click += new System.EventHandler(this.storageCalculatorToolStripMenuItem_Click);
            // 
            // playRecordedFileToolStripMenuItem
            // 
            this.playRecordedFileToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.playRecordedFileToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.PlayVideo;
            this.playRecordedFileToolStripMenuItem.Name = "playRecordedFileToolStripMenuItem";
            this.playRecordedFileToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.playRecordedFileToolStripMenuItem.Text = "Play Recorded File";
            this.playRecordedFileToolStripMenuItem.Click += new System.EventHandler(this.playRecordedFileToolStripMenuItem_Click);
            // 
            // deviceManagerToolStripMenuItem
            // 
            this.deviceManagerToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.deviceManagerToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.deviceApps;
            this.deviceManagerToolStripMenuItem.Name = "deviceManagerToolStripMenuItem";
            this.deviceManagerToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.deviceManagerToolStripMenuItem.Text = "Device Manager";
            this.deviceManagerToolStripMenuItem.Click += new System.EventHandler(this.deviceManagerToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.helpToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.StatusBar_Help;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(175, 6);
            // 
            // logOffToolStripMenuItem
            // 
            this.logOffToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.logOffToolStripMenuItem.Image = global::FenvoBex.TruNav.Client.Properties.Resources.StatusBar_User;
            this.logOffToolStripMenuItem.Name = "logOffToolStripMenuItem";
            this.logOffToolStripMenuItem.Size = new System.Drawing.Size(178, 22);
            this.logOffToolStripMenuItem.Text = "Log off";
            this.logOffToolStripMenuItem.Click += new System.EventHandler(this.logOffToolStripMenuItem_Click);
            // 
            // NavigatorPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(8)))), ((int)(((byte)(87)))), ((int)(((byte)(152)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panelTreeView);
            this.Controls.Add(this.panelTop);
            this.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.Name = "NavigatorPanel";
            this.Size = new System.Drawing.Size(254, 335);
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.toolStripButtons.ResumeLayout(false);
            this.toolStripButtons.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.pictureBoxCaptionBar.ResumeLayout(false);
            this.contextMenuStripNavigator.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panelSearch;
        private System.Windows.Forms.TextBox textBoxSearch;
        private System.Windows.Forms.Label labelSearch;
        private System.Windows.Forms.Panel pictureBoxCaptionBar;
        private System.Windows.Forms.Label labelCaption;
        public System.Windows.Forms.ToolStripButton toolStripButtonAddFolder;        
        public System.Windows.Forms.Panel panelTreeView;
        public System.Windows.Forms.ToolStripDropDownButton toolStripDropDownAddDevice;
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddDeviceManually;
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAddDeviceViaDiscoveryTool;
        public System.Windows.Forms.Panel panelButtons;
        public System.Windows.Forms.ToolStrip toolStripButtons;
        public System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripNavigator;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tasksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem logOffToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private BitmapButton buttonNavigatorMenu;
        private System.Windows.Forms.ToolStripMenuItem licensingtoolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem storageCalculatorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bookmarkManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem playRecordedFileToolStripMenuItem;
    }
}
