namespace FenvoBex.TruNav.Client
{
    partial class FormLicenseFeatures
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
            this.labelLicenseType = new System.Windows.Forms.Label();
            this.labelDaysRemaining = new System.Windows.Forms.Label();
            this.buttonUpdateLicense = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelLicenseType
            // 
            this.labelLicenseType.Location = new System.Drawing.Point(12, 15);
            this.labelLicenseType.Name = "labelLicenseType";
            this.labelLicenseType.Size = new System.Drawing.Size(400, 40);
            // 
            // labelDaysRemaining
            // 
            this.labelDaysRemaining.Location = new System.Drawing.Point(12, 60);
            this.labelDaysRemaining.Name = "labelDaysRemaining";
            this.labelDaysRemaining.Size = new System.Drawing.Size(400, 20);
            // 
            // buttonUpdateLicense
            // 
            this.buttonUpdateLicense.Location = new System.Drawing.Point(12, 95);
            this.buttonUpdateLicense.Name = "buttonUpdateLicense";
            this.buttonUpdateLicense.Size = new System.Drawing.Size(150, 25);
            this.buttonUpdateLicense.Click += new System.EventHandler(this.buttonUpdateLicense_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(337, 95);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 25);
            // 
            // FormLicenseFeatures
            // 
            this.AcceptButton = this.buttonClose;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(424, 132);
            this.Controls.Add(this.labelLicenseType);
            this.Controls.Add(this.labelDaysRemaining);
            this.Controls.Add(this.buttonUpdateLicense);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicenseFeatures";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label labelLicenseType;
        private System.Windows.Forms.Label labelDaysRemaining;
        private System.Windows.Forms.Button buttonUpdateLicense;
        private System.Windows.Forms.Button buttonClose;
    }
}
