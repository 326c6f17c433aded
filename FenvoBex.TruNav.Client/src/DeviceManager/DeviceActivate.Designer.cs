namespace DeviceManager
{
    partial class DeviceActivate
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
            this.listViewDevices = new System.Windows.Forms.ListView();
            this.panelPassword = new System.Windows.Forms.Panel();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.buttonApply = new System.Windows.Forms.Button();
            this.panelPassword.SuspendLayout();
            this.SuspendLayout();
            this.listViewDevices.Columns.Add("Device", 150);
            this.listViewDevices.Columns.Add("Address", 120);
            this.listViewDevices.Columns.Add("State", 160);
            this.listViewDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevices.Name = "listViewDevices";
            this.listViewDevices.View = System.Windows.Forms.View.Details;
            this.panelPassword.Controls.Add(this.labelPassword);
            this.panelPassword.Controls.Add(this.textBoxPassword);
            this.panelPassword.Controls.Add(this.buttonApply);
            this.panelPassword.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelPassword.Size = new System.Drawing.Size(460, 36);
            this.labelPassword.Location = new System.Drawing.Point(6, 10);
            this.labelPassword.Size = new System.Drawing.Size(70, 20);
            this.labelPassword.Text = "Password";
            this.textBoxPassword.Location = new System.Drawing.Point(80, 7);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.UseSystemPasswordChar = true;
            this.buttonApply.Location = new System.Drawing.Point(290, 5);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(80, 23);
            this.buttonApply.Text = "Apply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            this.Controls.Add(this.listViewDevices);
            this.Controls.Add(this.panelPassword);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "DeviceActivate";
            this.Size = new System.Drawing.Size(460, 320);
            this.panelPassword.ResumeLayout(false);
            this.panelPassword.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewDevices;
        private System.Windows.Forms.Panel panelPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Button buttonApply;
    }
}
