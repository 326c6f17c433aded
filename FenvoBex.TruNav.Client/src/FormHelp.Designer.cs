namespace FenvoBex.TruNav.Client
{
    partial class FormHelp
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormHelp));
            this.labelAbout = new System.Windows.Forms.Label();
            this.linkLabelEula = new System.Windows.Forms.LinkLabel();
            this.labelHelpInstructions = new System.Windows.Forms.Label();
            this.linkLabelCustomHelp = new System.Windows.Forms.LinkLabel();
            this.linkLabelLaunchHelp = new System.Windows.Forms.LinkLabel();
            this.labelMessageLog = new System.Windows.Forms.Label();
            this.pictureBoxAppLogo = new System.Windows.Forms.PictureBox();
            this.labelHalVersion = new System.Windows.Forms.Label();
            this.linkLabelLicensing = new System.Windows.Forms.LinkLabel();
            this.labelClientOnly = new System.Windows.Forms.Label();
            this.labelAmericas = new System.Windows.Forms.Label();
            this.labelAppName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAbout
            // 
            this.labelAbout.AutoSize = true;
            this.labelAbout.BackColor = System.Drawing.Color.Transparent;
            this.labelAbout.ForeColor = System.Drawing.Color.White;
            this.labelAbout.Location = new System.Drawing.Point(12, 249);
            this.labelAbout.Name = "labelAbout";
            this.labelAbout.Size = new System.Drawing.Size(151, 13);
            this.labelAbout.TabIndex = 52;
            this.labelAbout.Text = "Version 5.0 SP2 (Build 5.0.0.0)";
            // 
            // linkLabelEula
            // 
            this.linkLabelEula.ActiveLinkColor = System.Drawing.Color.White;
            this.linkLabelEula.AutoEllipsis = true;
            this.linkLabelEula.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelEula.ForeColor = System.Drawing.Color.Black;
            this.linkLabelEula.LinkColor = System.Drawing.Color.SkyBlue;
            this.linkLabelEula.Location = new System.Drawing.Point(326, 164);
            this.linkLabelEula.Name = "linkLabelEula";
            this.linkLabelEula.Size = new System.Drawing.Size(162, 13);
            this.linkLabelEula.TabIndex = 0;
            this.linkLabelEula.TabStop = true;
            this.linkLabelEula.Text = "End-User License Agreement";
            this.linkLabelEula.VisitedLinkColor = System.Drawing.Color.CornflowerBlue;
            this.linkLabelEula.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEula_LinkClicked);
            // 
            // labelHelpInstructions
            // 
            this.labelHelpInstructions.AutoEllipsis = true;
            this.labelHelpInstructions.BackColor = System.Drawing.Color.Transparent;
            this.labelHelpInstructions.ForeColor = System.Drawing.Color.White;
            this.labelHelpInstructions.Location = new System.Drawing.Point(12, 295);
            this.labelHelpInstructions.Name = "labelHelpInstructions";
            this.labelHelpInstructions.Size = new System.Drawing.Size(413, 18);
            this.labelHelpInstructions.TabIndex = 55;
            this.labelHelpInstructions.Text = "You can view the Help documentation at any time by pressing the F1 key";
            // 
            // linkLabelCustomHelp
            // 
            this.linkLabelCustomHelp.ActiveLinkColor = System.Drawing.Color.White;
            this.linkLabelCustomHelp.AutoEllipsis = true;
            this.linkLabelCustomHelp.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelCustomHelp.ForeColor = System.Drawing.Color.Black;
            this.linkLabelCustomHelp.LinkColor = System.Drawing.Color.SkyBlue;
            this.linkLabelCustomHelp.Location = new System.Drawing.Point(326, 223);
            this.linkLabelCustomHelp.Name = "linkLabelCustomHelp";
            this.linkLabelCustomHelp.Size = new System.Drawing.Size(162, 13);
            this.linkLabelCustomHelp.TabIndex = 2;
            this.linkLabelCustomHelp.TabStop = true;
            this.linkLabelCustomHelp.Text = "Custom Help Link";
            this.linkLabelCustomHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCustomHelp_LinkClicked);
            // 
            // linkLabelLaunchHelp
            // 
            this.linkLabelLaunchHelp.ActiveLinkColor = System.Drawing.Color.White;
            this.linkLabelLaunchHelp.AutoEllipsis = true;
            this.linkLabelLaunchHelp.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelLaunchHelp.ForeColor = System.Drawing.Color.Black;
            this.linkLabelLaunchHelp.LinkColor = System.Drawing.Color.SkyBlue;
            this.linkLabelLaunchHelp.Location = new System.Drawing.Point(326, 137);
            this.linkLabelLaunchHelp.Name = "linkLabelLaunchHelp";
            this.linkLabelLaunchHelp.Size = new System.Drawing.Size(162, 13);
            this.linkLabelLaunchHelp.TabIndex = 56;
            this.linkLabelLaunchHelp.TabStop = true;
            this.linkLabelLaunchHelp.Text = "Launch Help";
            this.linkLabelLaunchHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLaunchHelp_LinkClicked);
            // 
            // labelMessageLog
            // 
            this.labelMessageLog.BackColor = System.Drawing.Color.Transparent;
            this.labelMessageLog.Location = new System.Drawing.Point(12, 49);
            this.labelMessageLog.Name = "labelMessageLog";
            this.labelMessageLog.Size = new System.Drawing.Size(171, 157);
            this.labelMessageLog.TabIndex = 57;
            this.labelMessageLog.Visible = false;
            this.labelMessageLog.Click += new System.EventHandler(this.labelMessageLog_Click);
            // 
            // pictureBoxAppLogo
            // 
            this.pictureBoxAppLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxAppLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxAppLogo.Location = new System.Drawing.Point(15, 49);
            this.pictureBoxAppLogo.Name = "pictureBoxAppLogo";
            this.pictureBoxAppLogo.Size = new System.Drawing.Size(168, 157);
            this.pictureBoxAppLogo.TabIndex = 63;
            this.pictureBoxAppLogo.TabStop = false;
            this.pictureBoxAppLogo.Click += new System.EventHandler(this.labelMessageLog_Click);
            // 
            // labelHalVersion
            // 
            this.labelHalVersion.AutoSize = true;
            this.labelHalVersion.BackColor = System.Drawing.Color.Transparent;
            this.labelHalVersion.ForeColor = System.Drawing.Color.White;
            this.labelHalVersion.Location = new System.Drawing.Point(12, 266);
            this.labelHalVersion.Name = "labelHalVersion";
            this.labelHalVersion.Size = new System.Drawing.Size(152, 13);
            this.labelHalVersion.TabIndex = 58;
            this.labelHalVersion.Text = "HAL Version 4.0 (Build 4.0.0.7)";
            // 
            // linkLabelLicensing
            // 
            this.linkLabelLicensing.ActiveLinkColor = System.Drawing.Color.White;
            this.linkLabelLicensing.AutoEllipsis = true;
            this.linkLabelLicensing.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelLicensing.ForeColor = System.Drawing.Color.Black;
            this.linkLabelLicensing.LinkColor = System.Drawing.Color.SkyBlue;
            this.linkLabelLicensing.Location = new System.Drawing.Point(326, 193);
            this.linkLabelLicensing.Name = "linkLabelLicensing";
            this.linkLabelLicensing.Size = new System.Drawing.Size(162, 13);
            this.linkLabelLicensing.TabIndex = 59;
            this.linkLabelLicensing.TabStop = true;
            this.linkLabelLicensing.Text = "Licensing";
            this.linkLabelLicensing.Visible = false;
            this.linkLabelLicensing.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLicensing_LinkClicked);
            // 
            // labelClientOnly
            // 
            this.labelClientOnly.AutoSize = true;
            this.labelClientOnly.BackColor = System.Drawing.Color.Transparent;
            this.labelClientOnly.ForeColor = System.Drawing.Color.White;
            this.labelClientOnly.Location = new System.Drawing.Point(435, 299);
            this.labelClientOnly.Name = "labelClientOnly";
            this.labelClientOnly.Size = new System.Drawing.Size(57, 13);
            this.labelClientOnly.TabIndex = 60;
            this.labelClientOnly.Text = "Client Only";
            this.labelClientOnly.Visible = false;
            // 
            // labelAmericas
            // 
            this.labelAmericas.AutoSize = true;
            this.labelAmericas.BackColor = System.Drawing.Color.Transparent;
            this.labelAmericas.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAmericas.ForeColor = System.Drawing.Color.LimeGreen;
            this.labelAmericas.Location = new System.Drawing.Point(431, 278);
            this.labelAmericas.Name = "labelAmericas";
            this.labelAmericas.Size = new System.Drawing.Size(66, 17);
            this.labelAmericas.TabIndex = 61;
            this.labelAmericas.Text = "Americas";
            // 
            // labelAppName
            // 
            this.labelAppName.AutoEllipsis = true;
            this.labelAppName.BackColor = System.Drawing.Color.Transparent;
            this.labelAppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAppName.ForeColor = System.Drawing.Color.White;
            this.labelAppName.Location = new System.Drawing.Point(199, 59);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new System.Drawing.Size(289, 31);
            this.labelAppName.TabIndex = 62;
            this.labelAppName.Text = "TruVision Navigator";
            this.labelAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelAppName.Visible = false;
            // 
            // FormHelp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = global::FenvoBex.TruNav.Client.Properties.Resources.Trunav6_Splash;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(500, 317);
            this.Controls.Add(this.labelAbout);
            this.Controls.Add(this.labelAppName);
            this.Controls.Add(this.labelAmericas);
            this.Controls.Add(this.labelClientOnly);
            this.Controls.Add(this.linkLabelLicensing);
            this.Controls.Add(this.labelHalVersion);
            this.Controls.Add(this.labelMessageLog);
            this.Controls.Add(this.linkLabelLaunchHelp);
            this.Controls.Add(this.linkLabelCustomHelp);
            this.Controls.Add(this.labelHelpInstructions);
            this.Controls.Add(this.linkLabelEula);
            this.Controls.Add(this.pictureBoxAppLogo);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Help";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxAppLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelAbout;
        private System.Windows.Forms.LinkLabel linkLabelEula;
        private System.Windows.Forms.Label labelHelpInstructions;
        private System.Windows.Forms.LinkLabel linkLabelCustomHelp;
        private System.Windows.Forms.LinkLabel linkLabelLaunchHelp;
        private System.Windows.Forms.Label labelMessageLog;
        private System.Windows.Forms.Label labelHalVersion;
        private System.Windows.Forms.LinkLabel linkLabelLicensing;
        private System.Windows.Forms.Label labelClientOnly;
        private System.Windows.Forms.Label labelAmericas;
        private System.Windows.Forms.Label labelAppName;
        private System.Windows.Forms.PictureBox pictureBoxAppLogo;
    }
}
