namespace TestFixture
{
    partial class Navigator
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeView = new System.Windows.Forms.TreeView();
            this.contextMenuStripDevice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openAllLiveVideosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openAllRecordedVideosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllVideosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripCamera = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeVideoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripDevice.SuspendLayout();
            this.contextMenuStripCamera.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseDoubleClick);
            // 
            // contextMenuStripDevice
            // 
            this.contextMenuStripDevice.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openAllLiveVideosToolStripMenuItem,
            this.openAllRecordedVideosToolStripMenuItem,
            this.closeAllVideosToolStripMenuItem,
            this.disconnectToolStripMenuItem});
            this.contextMenuStripDevice.Name = "contextMenuStripDevice";
            // 
            // openAllLiveVideosToolStripMenuItem
            // 
            this.openAllLiveVideosToolStripMenuItem.Name = "openAllLiveVideosToolStripMenuItem";
            this.openAllLiveVideosToolStripMenuItem.Text = "Live Video - All Cameras";
            this.openAllLiveVideosToolStripMenuItem.Click += new System.EventHandler(this.openAllLiveVideosToolStripMenuItem_Click);
            // 
            // openAllRecordedVideosToolStripMenuItem
            // 
            this.openAllRecordedVideosToolStripMenuItem.Name = "openAllRecordedVideosToolStripMenuItem";
            this.openAllRecordedVideosToolStripMenuItem.Text = "Playback - All Cameras";
            this.openAllRecordedVideosToolStripMenuItem.Click += new System.EventHandler(this.openAllRecordedVideosToolStripMenuItem_Click);
            // 
            // closeAllVideosToolStripMenuItem
            // 
            this.closeAllVideosToolStripMenuItem.Name = "closeAllVideosToolStripMenuItem";
            this.closeAllVideosToolStripMenuItem.Text = "Close All Videos";
            this.closeAllVideosToolStripMenuItem.Click += new System.EventHandler(this.closeAllVideosToolStripMenuItem_Click);
            // 
            // disconnectToolStripMenuItem
            // 
            this.disconnectToolStripMenuItem.Name = "disconnectToolStripMenuItem";
            this.disconnectToolStripMenuItem.Text = "Disconnect";
            this.disconnectToolStripMenuItem.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // contextMenuStripCamera
            // 
            this.contextMenuStripCamera.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openVideoToolStripMenuItem,
            this.closeVideoToolStripMenuItem});
            this.contextMenuStripCamera.Name = "contextMenuStripCamera";
            // 
            // openVideoToolStripMenuItem
            // 
            this.openVideoToolStripMenuItem.Name = "openVideoToolStripMenuItem";
            this.openVideoToolStripMenuItem.Text = "Live Video";
            this.openVideoToolStripMenuItem.Click += new System.EventHandler(this.openVideoToolStripMenuItem_Click);
            // 
            // closeVideoToolStripMenuItem
            // 
            this.closeVideoToolStripMenuItem.Name = "closeVideoToolStripMenuItem";
            this.closeVideoToolStripMenuItem.Text = "Close Video";
            this.closeVideoToolStripMenuItem.Click += new System.EventHandler(this.closeVideoToolStripMenuItem_Click);
            // 
            // Navigator
            // 
            this.Controls.Add(this.treeView);
            this.Name = "Navigator";
            this.Size = new System.Drawing.Size(180, 260);
            this.contextMenuStripDevice.ResumeLayout(false);
            this.contextMenuStripCamera.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TreeView treeView;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripDevice;
        private System.Windows.Forms.ToolStripMenuItem openAllLiveVideosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openAllRecordedVideosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllVideosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem disconnectToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCamera;
        private System.Windows.Forms.ToolStripMenuItem openVideoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeVideoToolStripMenuItem;
    }
}
