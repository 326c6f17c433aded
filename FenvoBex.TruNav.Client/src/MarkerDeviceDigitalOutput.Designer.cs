namespace FenvoBex.TruNav.Client
{
    partial class MarkerDeviceDigitalOutput
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelButton;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerDeviceDigitalOutput));
            this.labelButton = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmOutputOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmOutputOffToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.ErrorImage = null;
            this.pictureBox.InitialImage = null;
            this.pictureBox.Size = new System.Drawing.Size(32, 32);
            // 
            // labelButton
            // 
            this.labelButton.AutoSize = true;
            this.labelButton.BackColor = System.Drawing.Color.Transparent;
            this.labelButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelButton.ImageIndex = 1;
            this.labelButton.ImageList = this.imageList;
            this.labelButton.Location = new System.Drawing.Point(0, 0);
            this.labelButton.Margin = new System.Windows.Forms.Padding(0);
            this.labelButton.Name = "labelButton";
            this.labelButton.Size = new System.Drawing.Size(0, 13);
            this.labelButton.TabIndex = 2;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "AlarmTrigger_Disabled.png");
            this.imageList.Images.SetKeyName(1, "AlarmTrigger_Disabled.png");
            this.imageList.Images.SetKeyName(2, "AlarmTrigger.png");
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.alarmOutputOnToolStripMenuItem,
            this.alarmOutputOffToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(108, 70);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // alarmOutputOnToolStripMenuItem
            // 
            this.alarmOutputOnToolStripMenuItem.Name = "alarmOutputOnToolStripMenuItem";
            this.alarmOutputOnToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.alarmOutputOnToolStripMenuItem.Text = "On";
            this.alarmOutputOnToolStripMenuItem.Click += new System.EventHandler(this.onToolStripMenuItem_Click);
            // 
            // alarmOutputOffToolStripMenuItem
            // 
            this.alarmOutputOffToolStripMenuItem.Name = "alarmOutputOffToolStripMenuItem";
            this.alarmOutputOffToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.alarmOutputOffToolStripMenuItem.Text = "Off";
            this.alarmOutputOffToolStripMenuItem.Click += new System.EventHandler(this.offToolStripMenuItem_Click);
            // 
            // MarkerDeviceDigitalOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Controls.Add(this.labelButton);
            this.Name = "MarkerDeviceDigitalOutput";
            this.Size = new System.Drawing.Size(32, 32);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.labelButton, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmOutputOnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem alarmOutputOffToolStripMenuItem;

    }
}
