namespace FenvoBex.TruNav.Client
{
    partial class StatusBar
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
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelCpu = new System.Windows.Forms.Label();
            this.pictureBoxServer = new System.Windows.Forms.PictureBox();
            this.pictureBoxJoystick = new System.Windows.Forms.PictureBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.AutoEllipsis = true;
            this.labelMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelUserName
            // 
            this.labelUserName.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(140, 25);
            this.labelUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelUserName.Click += new System.EventHandler(this.labelUserName_Click);
            // 
            // labelCpu
            // 
            this.labelCpu.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelCpu.Name = "labelCpu";
            this.labelCpu.Size = new System.Drawing.Size(130, 25);
            this.labelCpu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelCpu.Click += new System.EventHandler(this.labelCpu_Click);
            // 
            // pictureBoxServer
            // 
            this.pictureBoxServer.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxServer.Name = "pictureBoxServer";
            this.pictureBoxServer.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxServer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // pictureBoxJoystick
            // 
            this.pictureBoxJoystick.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBoxJoystick.Name = "pictureBoxJoystick";
            this.pictureBoxJoystick.Size = new System.Drawing.Size(25, 25);
            this.pictureBoxJoystick.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // timerRefresh
            // 
            this.timerRefresh.Enabled = true;
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // StatusBar
            // 
            this.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.ForeColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.labelCpu);
            this.Controls.Add(this.pictureBoxJoystick);
            this.Controls.Add(this.pictureBoxServer);
            this.Controls.Add(this.labelUserName);
            this.Name = "StatusBar";
            this.Size = new System.Drawing.Size(913, 25);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.Label labelCpu;
        private System.Windows.Forms.PictureBox pictureBoxServer;
        private System.Windows.Forms.PictureBox pictureBoxJoystick;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Timer timerRefresh;
    }
}
