namespace FenvoBex.TruNav.Client
{
    partial class FormChangeNetworkSettings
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
            this.labelItemsSelected = new System.Windows.Forms.Label();
            this.labelItemsSelected.Location = new System.Drawing.Point(12, 15);
            this.labelItemsSelected.Size = new System.Drawing.Size(120, 20);
            this.labelItemsSelected.Text = "Items selected";
            this.labelItemsSelectedValue = new System.Windows.Forms.Label();
            this.labelItemsSelectedValue.Location = new System.Drawing.Point(140, 12);
            this.labelItemsSelectedValue.Name = "labelItemsSelectedValue";
            this.labelItemsSelectedValue.Size = new System.Drawing.Size(200, 20);
            this.labelStartingIpAddress = new System.Windows.Forms.Label();
            this.labelStartingIpAddress.Location = new System.Drawing.Point(12, 43);
            this.labelStartingIpAddress.Size = new System.Drawing.Size(120, 20);
            this.labelStartingIpAddress.Text = "Starting IP address";
            this.textBoxStartingIpAddress = new System.Windows.Forms.TextBox();
            this.textBoxStartingIpAddress.Location = new System.Drawing.Point(140, 40);
            this.textBoxStartingIpAddress.Name = "textBoxStartingIpAddress";
            this.textBoxStartingIpAddress.Size = new System.Drawing.Size(200, 20);
            this.labelSubnetMask = new System.Windows.Forms.Label();
            this.labelSubnetMask.Location = new System.Drawing.Point(12, 71);
            this.labelSubnetMask.Size = new System.Drawing.Size(120, 20);
            this.labelSubnetMask.Text = "Subnet mask";
            this.textBoxSubnetMask = new System.Windows.Forms.TextBox();
            this.textBoxSubnetMask.Location = new System.Drawing.Point(140, 68);
            this.textBoxSubnetMask.Name = "textBoxSubnetMask";
            this.textBoxSubnetMask.Size = new System.Drawing.Size(200, 20);
            this.labelPort = new System.Windows.Forms.Label();
            this.labelPort.Location = new System.Drawing.Point(12, 99);
            this.labelPort.Size = new System.Drawing.Size(120, 20);
            this.labelPort.Text = "Port";
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPort.Location = new System.Drawing.Point(140, 96);
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(200, 20);
            this.numericUpDownPort.Maximum = 65535;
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
            // FormChangeNetworkSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(356, 168);
            this.Controls.Add(this.labelItemsSelected);
            this.Controls.Add(this.labelItemsSelectedValue);
            this.Controls.Add(this.labelStartingIpAddress);
            this.Controls.Add(this.textBoxStartingIpAddress);
            this.Controls.Add(this.labelSubnetMask);
            this.Controls.Add(this.textBoxSubnetMask);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.numericUpDownPort);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangeNetworkSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelItemsSelected;
        public System.Windows.Forms.Label labelItemsSelectedValue;
        private System.Windows.Forms.Label labelStartingIpAddress;
        public System.Windows.Forms.TextBox textBoxStartingIpAddress;
        private System.Windows.Forms.Label labelSubnetMask;
        public System.Windows.Forms.TextBox textBoxSubnetMask;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        public System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
    }
}
