namespace DeviceManager
{
    partial class FormUserCredentials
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
            this.labelDeviceCaption = new System.Windows.Forms.Label();
            this.labelDeviceCaption.Location = new System.Drawing.Point(12, 15);
            this.labelDeviceCaption.Size = new System.Drawing.Size(120, 20);
            this.labelDeviceCaption.Text = "Device";
            this.labelDevice = new System.Windows.Forms.Label();
            this.labelDevice.Location = new System.Drawing.Point(140, 12);
            this.labelDevice.Name = "labelDevice";
            this.labelDevice.Size = new System.Drawing.Size(200, 20);
            this.labelUsername = new System.Windows.Forms.Label();
            this.labelUsername.Location = new System.Drawing.Point(12, 43);
            this.labelUsername.Size = new System.Drawing.Size(120, 20);
            this.labelUsername.Text = "User name";
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.textBoxUsername.Location = new System.Drawing.Point(140, 40);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(200, 20);
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelPassword.Location = new System.Drawing.Point(12, 71);
            this.labelPassword.Size = new System.Drawing.Size(120, 20);
            this.labelPassword.Text = "Password";
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.textBoxPassword.Location = new System.Drawing.Point(140, 68);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.checkBoxSavePassword = new System.Windows.Forms.CheckBox();
            this.checkBoxSavePassword.Location = new System.Drawing.Point(12, 96);
            this.checkBoxSavePassword.Name = "checkBoxSavePassword";
            this.checkBoxSavePassword.Size = new System.Drawing.Size(328, 20);
            this.checkBoxSavePassword.Text = "Use this password for the other devices";
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonOk.Location = new System.Drawing.Point(184, 132);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(265, 132);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.SuspendLayout();
            // 
            // FormUserCredentials
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(356, 168);
            this.Controls.Add(this.labelDeviceCaption);
            this.Controls.Add(this.labelDevice);
            this.Controls.Add(this.labelUsername);
            this.Controls.Add(this.textBoxUsername);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.checkBoxSavePassword);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserCredentials";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device Credentials";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelDeviceCaption;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.CheckBox checkBoxSavePassword;
        public System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
