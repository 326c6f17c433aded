namespace FenvoBex.TruNav.Client
{
    partial class FormLeaseRequestee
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLeaseRequestee));
            this.textBoxMessageLog = new System.Windows.Forms.TextBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.buttonDeny = new System.Windows.Forms.Button();
            this.buttonAllow = new System.Windows.Forms.Button();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.labelTimeToRespond = new System.Windows.Forms.Label();
            this.labelSeconds = new System.Windows.Forms.Label();
            this.labelTimeout = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelCloseToContinue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxMessageLog
            // 
            this.textBoxMessageLog.Location = new System.Drawing.Point(12, 85);
            this.textBoxMessageLog.Multiline = true;
            this.textBoxMessageLog.Name = "textBoxMessageLog";
            this.textBoxMessageLog.ReadOnly = true;
            this.textBoxMessageLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessageLog.Size = new System.Drawing.Size(420, 136);
            this.textBoxMessageLog.TabIndex = 27;
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Location = new System.Drawing.Point(12, 227);
            this.textBoxMessage.MaxLength = 250;
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(420, 64);
            this.textBoxMessage.TabIndex = 1;
            this.textBoxMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMessage_KeyPress);
            // 
            // buttonDeny
            // 
            this.buttonDeny.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDeny.AutoEllipsis = true;
            this.buttonDeny.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonDeny.Location = new System.Drawing.Point(276, 297);
            this.buttonDeny.Name = "buttonDeny";
            this.buttonDeny.Size = new System.Drawing.Size(75, 23);
            this.buttonDeny.TabIndex = 3;
            this.buttonDeny.Text = "Deny";
            this.buttonDeny.UseVisualStyleBackColor = true;
            this.buttonDeny.Click += new System.EventHandler(this.buttonDeny_Click);
            // 
            // buttonAllow
            // 
            this.buttonAllow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonAllow.AutoEllipsis = true;
            this.buttonAllow.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonAllow.Location = new System.Drawing.Point(195, 297);
            this.buttonAllow.Name = "buttonAllow";
            this.buttonAllow.Size = new System.Drawing.Size(75, 23);
            this.buttonAllow.TabIndex = 2;
            this.buttonAllow.Text = "Allow";
            this.buttonAllow.UseVisualStyleBackColor = true;
            this.buttonAllow.Click += new System.EventHandler(this.buttonAllow_Click);
            // 
            // labelInstructions
            // 
            this.labelInstructions.AutoEllipsis = true;
            this.labelInstructions.Location = new System.Drawing.Point(12, 9);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(420, 51);
            this.labelInstructions.TabIndex = 35;
            this.labelInstructions.Text = "{0} has requested access to {1}.  Please type a message and either allow or deny access to the device within the time specified below.";
            // 
            // labelTimeToRespond
            // 
            this.labelTimeToRespond.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTimeToRespond.AutoEllipsis = true;
            this.labelTimeToRespond.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeToRespond.ForeColor = System.Drawing.Color.Teal;
            this.labelTimeToRespond.Location = new System.Drawing.Point(12, 302);
            this.labelTimeToRespond.Name = "labelTimeToRespond";
            this.labelTimeToRespond.Size = new System.Drawing.Size(108, 16);
            this.labelTimeToRespond.TabIndex = 37;
            this.labelTimeToRespond.Text = "Time to Respond:";
            // 
            // labelSeconds
            // 
            this.labelSeconds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSeconds.AutoEllipsis = true;
            this.labelSeconds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSeconds.ForeColor = System.Drawing.Color.Teal;
            this.labelSeconds.Location = new System.Drawing.Point(136, 302);
            this.labelSeconds.Name = "labelSeconds";
            this.labelSeconds.Size = new System.Drawing.Size(56, 16);
            this.labelSeconds.TabIndex = 38;
            this.labelSeconds.Text = "Seconds";
            // 
            // labelTimeout
            // 
            this.labelTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTimeout.AutoEllipsis = true;
            this.labelTimeout.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeout.ForeColor = System.Drawing.Color.Teal;
            this.labelTimeout.Location = new System.Drawing.Point(118, 302);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(21, 16);
            this.labelTimeout.TabIndex = 39;
            this.labelTimeout.Text = "30";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.AutoEllipsis = true;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonClose.Location = new System.Drawing.Point(357, 297);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 40;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelCloseToContinue
            // 
            this.labelCloseToContinue.AutoEllipsis = true;
            this.labelCloseToContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCloseToContinue.ForeColor = System.Drawing.Color.Teal;
            this.labelCloseToContinue.Location = new System.Drawing.Point(15, 302);
            this.labelCloseToContinue.Name = "labelCloseToContinue";
            this.labelCloseToContinue.Size = new System.Drawing.Size(177, 13);
            this.labelCloseToContinue.TabIndex = 41;
            this.labelCloseToContinue.Text = "Close this dialog to continue";
            this.labelCloseToContinue.Visible = false;
            // 
            // FormLeaseRequestee
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(444, 332);
            this.Controls.Add(this.labelCloseToContinue);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelTimeout);
            this.Controls.Add(this.labelSeconds);
            this.Controls.Add(this.labelTimeToRespond);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.buttonDeny);
            this.Controls.Add(this.buttonAllow);
            this.Controls.Add(this.textBoxMessage);
            this.Controls.Add(this.textBoxMessageLog);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLeaseRequestee";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLeaseRequestee_FormClosing);
            this.Load += new System.EventHandler(this.FormLeaseRequestee_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxMessageLog;
        private System.Windows.Forms.TextBox textBoxMessage;
        private System.Windows.Forms.Button buttonDeny;
        private System.Windows.Forms.Button buttonAllow;
        private System.Windows.Forms.Label labelInstructions;
        private System.Windows.Forms.Label labelTimeToRespond;
        private System.Windows.Forms.Label labelSeconds;
        private System.Windows.Forms.Label labelTimeout;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelCloseToContinue;
    }
}
