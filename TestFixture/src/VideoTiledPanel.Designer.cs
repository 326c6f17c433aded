namespace TestFixture
{
    partial class VideoTiledPanel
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
            this.SuspendLayout();
            // 
            // VideoTiledPanel
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.Name = "VideoTiledPanel";
            this.Size = new System.Drawing.Size(640, 480);
            this.Resize += new System.EventHandler(this.VideoTiledPanel_Resize);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
