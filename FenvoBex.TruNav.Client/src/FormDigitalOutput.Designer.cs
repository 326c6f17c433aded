namespace FenvoBex.TruNav.Client
{
    partial class FormDigitalOutput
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
            this.listViewOutputs = new System.Windows.Forms.ListView();
            this.columnHeaderTitle = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderState = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewOutputs
            // 
            this.listViewOutputs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTitle,
            this.columnHeaderState});
            this.listViewOutputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewOutputs.FullRowSelect = true;
            this.listViewOutputs.MultiSelect = false;
            this.listViewOutputs.Name = "listViewOutputs";
            this.listViewOutputs.View = System.Windows.Forms.View.Details;
            this.listViewOutputs.DoubleClick += new System.EventHandler(this.listViewOutputs_DoubleClick);
            this.columnHeaderTitle.Text = "Output";
            this.columnHeaderTitle.Width = 200;
            this.columnHeaderState.Text = "State";
            this.columnHeaderState.Width = 80;
            // 
            // FormDigitalOutput
            // 
            this.ClientSize = new System.Drawing.Size(300, 250);
            this.Controls.Add(this.listViewOutputs);
            this.Name = "FormDigitalOutput";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDigitalOutput_FormClosing);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listViewOutputs;
        private System.Windows.Forms.ColumnHeader columnHeaderTitle;
        private System.Windows.Forms.ColumnHeader columnHeaderState;
    }
}
