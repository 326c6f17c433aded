namespace DeviceManager
{
    partial class StorageCalculatorControl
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
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.textBoxProjectName = new System.Windows.Forms.TextBox();
            this.labelDays = new System.Windows.Forms.Label();
            this.numericUpDownDays = new System.Windows.Forms.NumericUpDown();
            this.buttonAddCamera = new System.Windows.Forms.Button();
            this.flowLayoutPanelCameras = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTotal = new System.Windows.Forms.Label();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).BeginInit();
            this.SuspendLayout();
            this.panelTop.Controls.Add(this.labelProjectName);
            this.panelTop.Controls.Add(this.textBoxProjectName);
            this.panelTop.Controls.Add(this.labelDays);
            this.panelTop.Controls.Add(this.numericUpDownDays);
            this.panelTop.Controls.Add(this.buttonAddCamera);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Size = new System.Drawing.Size(900, 36);
            this.labelProjectName.Location = new System.Drawing.Point(6, 10);
            this.labelProjectName.Size = new System.Drawing.Size(80, 20);
            this.labelProjectName.Text = "Project";
            this.textBoxProjectName.Location = new System.Drawing.Point(90, 7);
            this.textBoxProjectName.Name = "textBoxProjectName";
            this.textBoxProjectName.Size = new System.Drawing.Size(200, 20);
            this.labelDays.Location = new System.Drawing.Point(305, 10);
            this.labelDays.Size = new System.Drawing.Size(90, 20);
            this.labelDays.Text = "Days to keep";
            this.numericUpDownDays.Location = new System.Drawing.Point(400, 7);
            this.numericUpDownDays.Maximum = new decimal(new int[] { 3650, 0, 0, 0 });
            this.numericUpDownDays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDays.Name = "numericUpDownDays";
            this.numericUpDownDays.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownDays.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.numericUpDownDays.ValueChanged += new System.EventHandler(this.numericUpDownDays_ValueChanged);
            this.buttonAddCamera.Location = new System.Drawing.Point(490, 5);
            this.buttonAddCamera.Name = "buttonAddCamera";
            this.buttonAddCamera.Size = new System.Drawing.Size(100, 23);
            this.buttonAddCamera.Text = "Add camera";
            this.buttonAddCamera.Click += new System.EventHandler(this.buttonAddCamera_Click);
            this.flowLayoutPanelCameras.AutoScroll = true;
            this.flowLayoutPanelCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelCameras.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelCameras.Name = "flowLayoutPanelCameras";
            this.flowLayoutPanelCameras.WrapContents = false;
            this.labelTotal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelTotal.Name = "labelTotal";
            this.labelTotal.Size = new System.Drawing.Size(900, 30);
            this.labelTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Controls.Add(this.flowLayoutPanelCameras);
            this.Controls.Add(this.labelTotal);
            this.Controls.Add(this.panelTop);
            this.MinimumSize = new System.Drawing.Size(900, 500);
            this.Name = "StorageCalculatorControl";
            this.Size = new System.Drawing.Size(900, 500);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDays)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.TextBox textBoxProjectName;
        private System.Windows.Forms.Label labelDays;
        private System.Windows.Forms.NumericUpDown numericUpDownDays;
        private System.Windows.Forms.Button buttonAddCamera;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelCameras;
        private System.Windows.Forms.Label labelTotal;
    }
}
