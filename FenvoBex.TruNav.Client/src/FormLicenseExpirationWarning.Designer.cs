namespace FenvoBex.TruNav.Client
{
    partial class FormLicenseExpirationWarning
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
            this.labelMessage = new System.Windows.Forms.Label();
            this.checkBoxDontWarnMeAgain = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(360, 60);
            // 
            // checkBoxDontWarnMeAgain
            // 
            this.checkBoxDontWarnMeAgain.Location = new System.Drawing.Point(12, 80);
            this.checkBoxDontWarnMeAgain.Name = "checkBoxDontWarnMeAgain";
            this.checkBoxDontWarnMeAgain.Size = new System.Drawing.Size(270, 20);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(297, 78);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            // 
            // FormLicenseExpirationWarning
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(384, 115);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.checkBoxDontWarnMeAgain);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicenseExpirationWarning";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.CheckBox checkBoxDontWarnMeAgain;
        private System.Windows.Forms.Button buttonOk;
    }
}
