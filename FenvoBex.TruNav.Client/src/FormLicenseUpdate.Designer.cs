namespace FenvoBex.TruNav.Client
{
    partial class FormLicenseUpdate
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
            this.labelInstructions = new System.Windows.Forms.Label();
            this.labelLicenseKey = new System.Windows.Forms.Label();
            this.textBoxLicenseKey = new System.Windows.Forms.TextBox();
            this.labelCustomerKey = new System.Windows.Forms.Label();
            this.textBoxCustomerKey = new System.Windows.Forms.TextBox();
            this.checkBoxFeaturePro = new System.Windows.Forms.CheckBox();
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelInstructions
            // 
            this.labelInstructions.Location = new System.Drawing.Point(12, 10);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(420, 40);
            // 
            // labelLicenseKey
            // 
            this.labelLicenseKey.Location = new System.Drawing.Point(12, 58);
            this.labelLicenseKey.Name = "labelLicenseKey";
            this.labelLicenseKey.Size = new System.Drawing.Size(110, 20);
            // 
            // textBoxLicenseKey
            // 
            this.textBoxLicenseKey.Location = new System.Drawing.Point(130, 55);
            this.textBoxLicenseKey.Name = "textBoxLicenseKey";
            this.textBoxLicenseKey.Size = new System.Drawing.Size(302, 20);
            this.textBoxLicenseKey.Leave += new System.EventHandler(this.textBoxLicenseKey_Leave);
            // 
            // labelCustomerKey
            // 
            this.labelCustomerKey.Location = new System.Drawing.Point(12, 88);
            this.labelCustomerKey.Name = "labelCustomerKey";
            this.labelCustomerKey.Size = new System.Drawing.Size(110, 20);
            // 
            // textBoxCustomerKey
            // 
            this.textBoxCustomerKey.Location = new System.Drawing.Point(130, 85);
            this.textBoxCustomerKey.Name = "textBoxCustomerKey";
            this.textBoxCustomerKey.ReadOnly = true;
            this.textBoxCustomerKey.Size = new System.Drawing.Size(302, 20);
            // 
            // checkBoxFeaturePro
            // 
            this.checkBoxFeaturePro.Location = new System.Drawing.Point(12, 115);
            this.checkBoxFeaturePro.Name = "checkBoxFeaturePro";
            this.checkBoxFeaturePro.Size = new System.Drawing.Size(420, 20);
            this.checkBoxFeaturePro.CheckedChanged += new System.EventHandler(this.checkBoxFeaturePro_CheckedChanged);
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(12, 142);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(420, 30);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(276, 178);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(357, 178);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            // 
            // FormLicenseUpdate
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(444, 215);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.labelLicenseKey);
            this.Controls.Add(this.textBoxLicenseKey);
            this.Controls.Add(this.labelCustomerKey);
            this.Controls.Add(this.textBoxCustomerKey);
            this.Controls.Add(this.checkBoxFeaturePro);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLicenseUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelInstructions;
        private System.Windows.Forms.Label labelLicenseKey;
        private System.Windows.Forms.TextBox textBoxLicenseKey;
        private System.Windows.Forms.Label labelCustomerKey;
        private System.Windows.Forms.TextBox textBoxCustomerKey;
        private System.Windows.Forms.CheckBox checkBoxFeaturePro;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
