namespace SetupUi
{
    partial class FormCompletion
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxSuccess = new System.Windows.Forms.PictureBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.linkLabelViewInstallationLog = new System.Windows.Forms.LinkLabel();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxSuccess
            // 
            this.pictureBoxSuccess.Location = new System.Drawing.Point(20, 10);
            this.pictureBoxSuccess.Name = "pictureBoxSuccess";
            this.pictureBoxSuccess.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxSuccess.TabIndex = 0;
            this.pictureBoxSuccess.BackColor = System.Drawing.Color.ForestGreen;
            this.pictureBoxSuccess.Visible = false;
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(60, 10);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(480, 60);
            this.labelMessage.TabIndex = 1;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.Location = new System.Drawing.Point(20, 80);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(520, 100);
            this.labelErrorMessage.TabIndex = 2;
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            // 
            // linkLabelViewInstallationLog
            // 
            this.linkLabelViewInstallationLog.Location = new System.Drawing.Point(20, 190);
            this.linkLabelViewInstallationLog.Name = "linkLabelViewInstallationLog";
            this.linkLabelViewInstallationLog.Size = new System.Drawing.Size(520, 20);
            this.linkLabelViewInstallationLog.TabIndex = 3;
            this.linkLabelViewInstallationLog.Visible = false;
            this.linkLabelViewInstallationLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelViewInstallationLog_LinkClicked);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.pictureBoxSuccess);
            this.panelContent.Controls.Add(this.labelMessage);
            this.panelContent.Controls.Add(this.labelErrorMessage);
            this.panelContent.Controls.Add(this.linkLabelViewInstallationLog);
            // 
            // FormCompletion
            // 
            this.Name = "FormCompletion";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxSuccess;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Label labelErrorMessage;
        public System.Windows.Forms.LinkLabel linkLabelViewInstallationLog;
    }
}
