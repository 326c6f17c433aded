namespace FenvoBex.TruNav.Client
{
    partial class FormCameraProperties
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
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelTitle.Location = new System.Drawing.Point(12, 15);
            this.labelTitle.Size = new System.Drawing.Size(120, 20);
            this.labelTitle.Text = "Title";
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.textBoxTitle.Location = new System.Drawing.Point(140, 12);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(200, 20);
            this.labelNumber = new System.Windows.Forms.Label();
            this.labelNumber.Location = new System.Drawing.Point(12, 43);
            this.labelNumber.Size = new System.Drawing.Size(120, 20);
            this.labelNumber.Text = "Number";
            this.textBoxNumber = new System.Windows.Forms.TextBox();
            this.textBoxNumber.Location = new System.Drawing.Point(140, 40);
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.Size = new System.Drawing.Size(200, 20);
            this.labelModel = new System.Windows.Forms.Label();
            this.labelModel.Location = new System.Drawing.Point(12, 71);
            this.labelModel.Size = new System.Drawing.Size(120, 20);
            this.labelModel.Text = "Model";
            this.textBoxModel = new System.Windows.Forms.TextBox();
            this.textBoxModel.Location = new System.Drawing.Point(140, 68);
            this.textBoxModel.Name = "textBoxModel";
            this.textBoxModel.Size = new System.Drawing.Size(200, 20);
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelAddress.Location = new System.Drawing.Point(12, 99);
            this.labelAddress.Size = new System.Drawing.Size(120, 20);
            this.labelAddress.Text = "Address";
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.textBoxAddress.Location = new System.Drawing.Point(140, 96);
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(200, 20);
            this.labelDevice = new System.Windows.Forms.Label();
            this.labelDevice.Location = new System.Drawing.Point(12, 127);
            this.labelDevice.Size = new System.Drawing.Size(120, 20);
            this.labelDevice.Text = "Device";
            this.textBoxDevice = new System.Windows.Forms.TextBox();
            this.textBoxDevice.Location = new System.Drawing.Point(140, 124);
            this.textBoxDevice.Name = "textBoxDevice";
            this.textBoxDevice.Size = new System.Drawing.Size(200, 20);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonOk.Location = new System.Drawing.Point(184, 160);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.SuspendLayout();
            // 
            // FormCameraProperties
            // 
            this.AcceptButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(356, 196);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.textBoxNumber);
            this.Controls.Add(this.labelModel);
            this.Controls.Add(this.textBoxModel);
            this.Controls.Add(this.labelAddress);
            this.Controls.Add(this.textBoxAddress);
            this.Controls.Add(this.labelDevice);
            this.Controls.Add(this.textBoxDevice);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCameraProperties";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Camera Properties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelNumber;
        private System.Windows.Forms.TextBox textBoxNumber;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.TextBox textBoxModel;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelDevice;
        private System.Windows.Forms.TextBox textBoxDevice;
        public System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button buttonOk;
    }
}
