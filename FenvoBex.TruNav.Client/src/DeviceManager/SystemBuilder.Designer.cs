namespace DeviceManager
{
    partial class SystemBuilder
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
            this.comboBoxRecorder = new System.Windows.Forms.ComboBox();
            this.listViewCameras = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            this.comboBoxRecorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.comboBoxRecorder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRecorder.FormattingEnabled = true;
            this.comboBoxRecorder.Name = "comboBoxRecorder";
            this.comboBoxRecorder.SelectedIndexChanged += new System.EventHandler(this.comboBoxRecorder_SelectedIndexChanged);
            this.comboBoxRecorder.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.comboBoxRecorder_Format);
            this.listViewCameras.CheckBoxes = true;
            this.listViewCameras.Columns.Add("Camera", 150);
            this.listViewCameras.Columns.Add("Address", 120);
            this.listViewCameras.Columns.Add("MAC address", 120);
            this.listViewCameras.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCameras.Name = "listViewCameras";
            this.listViewCameras.View = System.Windows.Forms.View.Details;
            this.Controls.Add(this.listViewCameras);
            this.Controls.Add(this.comboBoxRecorder);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "SystemBuilder";
            this.Size = new System.Drawing.Size(460, 320);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox comboBoxRecorder;
        private System.Windows.Forms.ListView listViewCameras;
    }
}
