namespace FenvoBex.TruNav.Client
{
    partial class PermissionListControl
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
            this.checkBoxOverride = new System.Windows.Forms.CheckBox();
            this.checkBoxAll = new System.Windows.Forms.CheckBox();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.columnPermission = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAllow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxOverride
            // 
            this.checkBoxOverride.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxOverride.Name = "checkBoxOverride";
            this.checkBoxOverride.Size = new System.Drawing.Size(364, 22);
            this.checkBoxOverride.Text = "Override group permissions";
            this.checkBoxOverride.CheckedChanged += new System.EventHandler(this.checkBoxOverride_CheckedChanged);
            // 
            // checkBoxAll
            // 
            this.checkBoxAll.Dock = System.Windows.Forms.DockStyle.Top;
            this.checkBoxAll.Name = "checkBoxAll";
            this.checkBoxAll.Size = new System.Drawing.Size(364, 22);
            this.checkBoxAll.Text = "Allow all";
            this.checkBoxAll.CheckedChanged += new System.EventHandler(this.checkBoxAll_CheckedChanged);
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnPermission,
            this.columnAllow});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView_CurrentCellDirtyStateChanged);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellValueChanged);
            // 
            // columnPermission
            // 
            this.columnPermission.HeaderText = "Permission";
            this.columnPermission.Name = "columnPermission";
            this.columnPermission.ReadOnly = true;
            // 
            // columnAllow
            // 
            this.columnAllow.FillWeight = 30F;
            this.columnAllow.HeaderText = "Allow";
            this.columnAllow.Name = "columnAllow";
            // 
            // PermissionListControl
            // 
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.checkBoxAll);
            this.Controls.Add(this.checkBoxOverride);
            this.Name = "PermissionListControl";
            this.Size = new System.Drawing.Size(364, 323);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.CheckBox checkBoxOverride;
        private System.Windows.Forms.CheckBox checkBoxAll;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnPermission;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnAllow;
    }
}
