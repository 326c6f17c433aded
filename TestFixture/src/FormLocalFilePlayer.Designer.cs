namespace TestFixture
{
    partial class FormLocalFilePlayer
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.flowLayoutPanelVideos = new System.Windows.Forms.FlowLayoutPanel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonFrameAdvance = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanelVideos
            // 
            this.flowLayoutPanelVideos.AutoScroll = true;
            this.flowLayoutPanelVideos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelVideos.Name = "flowLayoutPanelVideos";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonPlay);
            this.panelButtons.Controls.Add(this.buttonPause);
            this.panelButtons.Controls.Add(this.buttonFrameAdvance);
            this.panelButtons.Controls.Add(this.labelStatus);
            this.panelButtons.Controls.Add(this.buttonClose);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(740, 36);
            // 
            // buttonPlay
            // 
            this.buttonPlay.Location = new System.Drawing.Point(8, 6);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(75, 23);
            this.buttonPlay.Text = "Play";
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // buttonPause
            // 
            this.buttonPause.Location = new System.Drawing.Point(89, 6);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(75, 23);
            this.buttonPause.Text = "Pause";
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonFrameAdvance
            // 
            this.buttonFrameAdvance.Location = new System.Drawing.Point(170, 6);
            this.buttonFrameAdvance.Name = "buttonFrameAdvance";
            this.buttonFrameAdvance.Size = new System.Drawing.Size(100, 23);
            this.buttonFrameAdvance.Text = "Frame Advance";
            this.buttonFrameAdvance.Click += new System.EventHandler(this.buttonFrameAdvance_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(280, 10);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(370, 16);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(657, 6);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.Text = "Close";
            // 
            // FormLocalFilePlayer
            // 
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(740, 300);
            this.Controls.Add(this.flowLayoutPanelVideos);
            this.Controls.Add(this.panelButtons);
            this.Name = "FormLocalFilePlayer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Local File Player";
            this.Load += new System.EventHandler(this.FormLocalFilePlayer_Load);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelVideos;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.Button buttonPause;
        private System.Windows.Forms.Button buttonFrameAdvance;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonClose;
    }
}
