namespace FenvoBex.TruNav.Client
{
    public partial class PtzControls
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PtzControls));
            this.panelCenter = new System.Windows.Forms.Panel();
            this.pictureBoxSE = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxNW = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxN = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxSW = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxS = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxNE = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxE = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            this.pictureBoxW = new FenvoBex.TruNav.Client.PictureBoxPtzArrow();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxW)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCenter
            // 
            this.panelCenter.BackColor = System.Drawing.Color.Black;
            this.panelCenter.Location = new System.Drawing.Point(33, 32);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new System.Drawing.Size(32, 32);
            this.panelCenter.TabIndex = 60;
            // 
            // pictureBoxSE
            // 
            this.pictureBoxSE.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxSE.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSE.Image")));
            this.pictureBoxSE.ImageHidden = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSE_Hidden;
            this.pictureBoxSE.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSE_Hover;
            this.pictureBoxSE.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSE_Pressed;
            this.pictureBoxSE.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSE;
            this.pictureBoxSE.Location = new System.Drawing.Point(65, 63);
            this.pictureBoxSE.Name = "pictureBoxSE";
            this.pictureBoxSE.Size = new System.Drawing.Size(30, 30);
            this.pictureBoxSE.SupportsCombinedPtz = false;
            this.pictureBoxSE.TabIndex = 54;
            this.pictureBoxSE.TabStop = false;
            this.pictureBoxSE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSE_MouseDown);
            this.pictureBoxSE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxNW
            // 
            this.pictureBoxNW.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxNW.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxNW.Image")));
            this.pictureBoxNW.ImageHidden = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNW_Hidden;
            this.pictureBoxNW.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNW_Hover;
            this.pictureBoxNW.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNW_Pressed;
            this.pictureBoxNW.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNW;
            this.pictureBoxNW.Location = new System.Drawing.Point(3, 3);
            this.pictureBoxNW.Name = "pictureBoxNW";
            this.pictureBoxNW.Size = new System.Drawing.Size(30, 30);
            this.pictureBoxNW.SupportsCombinedPtz = false;
            this.pictureBoxNW.TabIndex = 58;
            this.pictureBoxNW.TabStop = false;
            this.pictureBoxNW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxNW_MouseDown);
            this.pictureBoxNW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxN
            // 
            this.pictureBoxN.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxN.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pictureBoxN.ErrorImage")));
            this.pictureBoxN.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxN.Image")));
            this.pictureBoxN.ImageHidden = null;
            this.pictureBoxN.ImageHover = ((System.Drawing.Image)(resources.GetObject("pictureBoxN.ImageHover")));
            this.pictureBoxN.ImagePressed = ((System.Drawing.Image)(resources.GetObject("pictureBoxN.ImagePressed")));
            this.pictureBoxN.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonN;
            this.pictureBoxN.Location = new System.Drawing.Point(33, 0);
            this.pictureBoxN.Name = "pictureBoxN";
            this.pictureBoxN.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxN.SupportsCombinedPtz = false;
            this.pictureBoxN.TabIndex = 49;
            this.pictureBoxN.TabStop = false;
            this.pictureBoxN.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxN_MouseDown);
            this.pictureBoxN.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxSW
            // 
            this.pictureBoxSW.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxSW.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxSW.Image")));
            this.pictureBoxSW.ImageHidden = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSW_Hidden;
            this.pictureBoxSW.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSW_Hover;
            this.pictureBoxSW.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSW_Pressed;
            this.pictureBoxSW.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonSW;
            this.pictureBoxSW.Location = new System.Drawing.Point(3, 63);
            this.pictureBoxSW.Name = "pictureBoxSW";
            this.pictureBoxSW.Size = new System.Drawing.Size(30, 30);
            this.pictureBoxSW.SupportsCombinedPtz = false;
            this.pictureBoxSW.TabIndex = 55;
            this.pictureBoxSW.TabStop = false;
            this.pictureBoxSW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxSW_MouseDown);
            this.pictureBoxSW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxS
            // 
            this.pictureBoxS.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxS.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxS.Image")));
            this.pictureBoxS.ImageHidden = null;
            this.pictureBoxS.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonS_Hover;
            this.pictureBoxS.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonS_Pressed;
            this.pictureBoxS.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonS;
            this.pictureBoxS.Location = new System.Drawing.Point(33, 63);
            this.pictureBoxS.Name = "pictureBoxS";
            this.pictureBoxS.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxS.SupportsCombinedPtz = false;
            this.pictureBoxS.TabIndex = 56;
            this.pictureBoxS.TabStop = false;
            this.pictureBoxS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxS_MouseDown);
            this.pictureBoxS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxNE
            // 
            this.pictureBoxNE.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxNE.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxNE.Image")));
            this.pictureBoxNE.ImageHidden = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNE_Hidden;
            this.pictureBoxNE.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNE_Hover;
            this.pictureBoxNE.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNE_Pressed;
            this.pictureBoxNE.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonNE;
            this.pictureBoxNE.Location = new System.Drawing.Point(65, 3);
            this.pictureBoxNE.Name = "pictureBoxNE";
            this.pictureBoxNE.Size = new System.Drawing.Size(30, 30);
            this.pictureBoxNE.SupportsCombinedPtz = false;
            this.pictureBoxNE.TabIndex = 50;
            this.pictureBoxNE.TabStop = false;
            this.pictureBoxNE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxNE_MouseDown);
            this.pictureBoxNE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxE
            // 
            this.pictureBoxE.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxE.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxE.Image")));
            this.pictureBoxE.ImageHidden = null;
            this.pictureBoxE.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonE_Hover;
            this.pictureBoxE.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonE_Pressed;
            this.pictureBoxE.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonE;
            this.pictureBoxE.Location = new System.Drawing.Point(65, 32);
            this.pictureBoxE.Name = "pictureBoxE";
            this.pictureBoxE.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxE.SupportsCombinedPtz = false;
            this.pictureBoxE.TabIndex = 51;
            this.pictureBoxE.TabStop = false;
            this.pictureBoxE.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxE_MouseDown);
            this.pictureBoxE.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // pictureBoxW
            // 
            this.pictureBoxW.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxW.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxW.Image")));
            this.pictureBoxW.ImageHidden = null;
            this.pictureBoxW.ImageHover = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonW_Hover;
            this.pictureBoxW.ImagePressed = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonW_Pressed;
            this.pictureBoxW.InitialImage = global::FenvoBex.TruNav.Client.Properties.Resources.Ptz_ButtonW;
            this.pictureBoxW.Location = new System.Drawing.Point(1, 32);
            this.pictureBoxW.Name = "pictureBoxW";
            this.pictureBoxW.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxW.SupportsCombinedPtz = false;
            this.pictureBoxW.TabIndex = 57;
            this.pictureBoxW.TabStop = false;
            this.pictureBoxW.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxW_MouseDown);
            this.pictureBoxW.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
            // 
            // PtzControls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBoxSE);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.pictureBoxNW);
            this.Controls.Add(this.pictureBoxN);
            this.Controls.Add(this.pictureBoxSW);
            this.Controls.Add(this.pictureBoxS);
            this.Controls.Add(this.pictureBoxNE);
            this.Controls.Add(this.pictureBoxE);
            this.Controls.Add(this.pictureBoxW);
            this.Name = "PtzControls";
            this.Size = new System.Drawing.Size(99, 97);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxW)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelCenter;
        private PictureBoxPtzArrow pictureBoxN;
        private PictureBoxPtzArrow pictureBoxNE;
        private PictureBoxPtzArrow pictureBoxE;
        private PictureBoxPtzArrow pictureBoxSE;
        private PictureBoxPtzArrow pictureBoxS;
        private PictureBoxPtzArrow pictureBoxSW;
        private PictureBoxPtzArrow pictureBoxW;
        private PictureBoxPtzArrow pictureBoxNW;
    }
}
