namespace FenvoBex.TruNav.Client
{
    partial class FormImportedTreeNodesError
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
            System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImportedTreeNodesError));
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.exportButton = new System.Windows.Forms.Button();
            this.dataGridViewErrors = new System.Windows.Forms.DataGridView();
            this.NodeType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Error = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelLogicalViewError = new System.Windows.Forms.Label();
            this.labelPanelError = new System.Windows.Forms.Label();
            this.labelWebsiteError = new System.Windows.Forms.Label();
            this.labelMapError = new System.Windows.Forms.Label();
            this.labelDeviceError = new System.Windows.Forms.Label();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttonClose);
            this.panelBottom.Controls.Add(this.exportButton);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 446);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(691, 42);
            this.panelBottom.TabIndex = 5;
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(606, 11);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 21);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // exportButton
            // 
            this.exportButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.exportButton.BackColor = System.Drawing.SystemColors.Control;
            this.exportButton.Location = new System.Drawing.Point(525, 11);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(75, 21);
            this.exportButton.TabIndex = 2;
            this.exportButton.Text = "Export";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // dataGridViewErrors
            // 
            this.dataGridViewErrors.AllowUserToAddRows = false;
            this.dataGridViewErrors.AllowUserToDeleteRows = false;
            this.dataGridViewErrors.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewErrors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridViewErrors.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dataGridViewErrors.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewErrors.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NodeType,
            this.Title,
            this.IP,
            this.Error});
            this.dataGridViewErrors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewErrors.Location = new System.Drawing.Point(0, 141);
            this.dataGridViewErrors.MultiSelect = false;
            this.dataGridViewErrors.Name = "dataGridViewErrors";
            this.dataGridViewErrors.ReadOnly = true;
            this.dataGridViewErrors.RowHeadersVisible = false;
            this.dataGridViewErrors.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewErrors.Size = new System.Drawing.Size(691, 305);
            this.dataGridViewErrors.TabIndex = 7;
            // 
            // NodeType
            // 
            this.NodeType.HeaderText = "Node Type";
            this.NodeType.Name = "NodeType";
            this.NodeType.ReadOnly = true;
            this.NodeType.Width = 120;
            // 
            // Title
            // 
            this.Title.HeaderText = "Title";
            this.Title.Name = "Title";
            this.Title.ReadOnly = true;
            // 
            // IP
            // 
            this.IP.HeaderText = "IP Address";
            this.IP.Name = "IP";
            this.IP.ReadOnly = true;
            this.IP.Width = 120;
            // 
            // Error
            // 
            this.Error.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Error.HeaderText = "Error";
            this.Error.Name = "Error";
            this.Error.ReadOnly = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.labelLogicalViewError);
            this.panelTop.Controls.Add(this.labelPanelError);
            this.panelTop.Controls.Add(this.labelWebsiteError);
            this.panelTop.Controls.Add(this.labelMapError);
            this.panelTop.Controls.Add(this.labelDeviceError);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(691, 141);
            this.panelTop.TabIndex = 4;
            // 
            // labelLogicalViewError
            // 
            this.labelLogicalViewError.AutoEllipsis = true;
            this.labelLogicalViewError.Location = new System.Drawing.Point(12, 108);
            this.labelLogicalViewError.Name = "labelLogicalViewError";
            this.labelLogicalViewError.Size = new System.Drawing.Size(667, 23);
            this.labelLogicalViewError.TabIndex = 4;
            this.labelLogicalViewError.Text = "Logical View Errors";
            // 
            // labelPanelError
            // 
            this.labelPanelError.AutoEllipsis = true;
            this.labelPanelError.Location = new System.Drawing.Point(12, 84);
            this.labelPanelError.Name = "labelPanelError";
            this.labelPanelError.Size = new System.Drawing.Size(667, 23);
            this.labelPanelError.TabIndex = 3;
            this.labelPanelError.Text = "Panel Errors";
            // 
            // labelWebsiteError
            // 
            this.labelWebsiteError.AutoEllipsis = true;
            this.labelWebsiteError.Location = new System.Drawing.Point(12, 59);
            this.labelWebsiteError.Name = "labelWebsiteError";
            this.labelWebsiteError.Size = new System.Drawing.Size(667, 23);
            this.labelWebsiteError.TabIndex = 2;
            this.labelWebsiteError.Text = "WebSite Errors";
            // 
            // labelMapError
            // 
            this.labelMapError.AutoEllipsis = true;
            this.labelMapError.Location = new System.Drawing.Point(12, 34);
            this.labelMapError.Name = "labelMapError";
            this.labelMapError.Size = new System.Drawing.Size(667, 23);
            this.labelMapError.TabIndex = 1;
            this.labelMapError.Text = "Map Errors";
            // 
            // labelDeviceError
            // 
            this.labelDeviceError.AutoEllipsis = true;
            this.labelDeviceError.Location = new System.Drawing.Point(12, 9);
            this.labelDeviceError.Name = "labelDeviceError";
            this.labelDeviceError.Size = new System.Drawing.Size(667, 23);
            this.labelDeviceError.TabIndex = 0;
            this.labelDeviceError.Text = "Device Errors";
            // 
            // FormImportedTreeNodesError
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(691, 488);
            this.Controls.Add(this.dataGridViewErrors);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormImportedTreeNodesError";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Navigator Nodes Importing Issues";
            this.panelBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewErrors)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button exportButton;
        private System.Windows.Forms.DataGridView dataGridViewErrors;
        private System.Windows.Forms.DataGridViewTextBoxColumn NodeType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Title;
        private System.Windows.Forms.DataGridViewTextBoxColumn IP;
        private System.Windows.Forms.DataGridViewTextBoxColumn Error;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelLogicalViewError;
        private System.Windows.Forms.Label labelPanelError;
        private System.Windows.Forms.Label labelWebsiteError;
        private System.Windows.Forms.Label labelMapError;
        private System.Windows.Forms.Label labelDeviceError;
    }
}
