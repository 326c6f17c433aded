namespace FenvoBex.TruNav.Client
{
    partial class DeviceCapabilities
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
            this.listViewCapabilities = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewCapabilities
            // 
            this.listViewCapabilities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderValue});
            this.listViewCapabilities.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewCapabilities.FullRowSelect = true;
            this.listViewCapabilities.Name = "listViewCapabilities";
            this.listViewCapabilities.View = System.Windows.Forms.View.Details;
            this.columnHeaderName.Text = "Capability";
            this.columnHeaderName.Width = 220;
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 140;
            // 
            // DeviceCapabilities
            // 
            this.Controls.Add(this.listViewCapabilities);
            this.Name = "DeviceCapabilities";
            this.Size = new System.Drawing.Size(389, 409);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewCapabilities;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
    }
}
