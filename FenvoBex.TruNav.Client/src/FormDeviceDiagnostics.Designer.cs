namespace FenvoBex.TruNav.Client
{
    partial class FormDeviceDiagnostics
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
            this.listViewDiagnostics = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewDiagnostics
            // 
            this.listViewDiagnostics.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderValue});
            this.listViewDiagnostics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDiagnostics.FullRowSelect = true;
            this.listViewDiagnostics.Name = "listViewDiagnostics";
            this.listViewDiagnostics.View = System.Windows.Forms.View.Details;
            this.columnHeaderName.Text = "Reading";
            this.columnHeaderName.Width = 180;
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 320;
            // 
            // FormDeviceDiagnostics
            // 
            this.ClientSize = new System.Drawing.Size(520, 480);
            this.Controls.Add(this.listViewDiagnostics);
            this.Name = "FormDeviceDiagnostics";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewDiagnostics;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderValue;
    }
}
