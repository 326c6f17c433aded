namespace FenvoBex.TruNav.Client
{
    partial class CameraPtzSequences
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonRemovePreset = new System.Windows.Forms.Button();
            this.labelPresets = new System.Windows.Forms.Label();
            this.treeViewSequences = new System.Windows.Forms.TreeView();
            this.buttonUp = new System.Windows.Forms.Button();
            this.dataGridViewSequences = new System.Windows.Forms.DataGridView();
            this.presetNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.presetNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dwellTimeDataGridTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSourceDataGridView = new System.Windows.Forms.BindingSource(this.components);
            this.buttonAddPreset = new System.Windows.Forms.Button();
            this.labelPresetOrder = new System.Windows.Forms.Label();
            this.listBoxPresets = new System.Windows.Forms.ListBox();
            this.timerTreeViewUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonAddSequence = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRemoveSequence = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSequences)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDataGridView)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonDown
            // 
            this.buttonDown.Font = new System.Drawing.Font("Webdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.buttonDown.Location = new System.Drawing.Point(585, 104);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(35, 23);
            this.buttonDown.TabIndex = 18;
            this.buttonDown.Text = "6";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonRemovePreset
            // 
            this.buttonRemovePreset.Font = new System.Drawing.Font("Webdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.buttonRemovePreset.Location = new System.Drawing.Point(281, 104);
            this.buttonRemovePreset.Name = "buttonRemovePreset";
            this.buttonRemovePreset.Size = new System.Drawing.Size(32, 23);
            this.buttonRemovePreset.TabIndex = 30;
            this.buttonRemovePreset.Text = "3";
            this.buttonRemovePreset.UseVisualStyleBackColor = true;
            this.buttonRemovePreset.Click += new System.EventHandler(this.buttonRemovePreset_Click);
            // 
            // labelPresets
            // 
            this.labelPresets.AutoSize = true;
            this.labelPresets.Location = new System.Drawing.Point(155, 24);
            this.labelPresets.Name = "labelPresets";
            this.labelPresets.Size = new System.Drawing.Size(42, 13);
            this.labelPresets.TabIndex = 26;
            this.labelPresets.Text = "Presets";
            // 
            // treeViewSequences
            // 
            this.treeViewSequences.FullRowSelect = true;
            this.treeViewSequences.Indent = 5;
            this.treeViewSequences.LabelEdit = true;
            this.treeViewSequences.Location = new System.Drawing.Point(16, 43);
            this.treeViewSequences.Name = "treeViewSequences";
            this.treeViewSequences.ShowLines = false;
            this.treeViewSequences.ShowRootLines = false;
            this.treeViewSequences.Size = new System.Drawing.Size(121, 121);
            this.treeViewSequences.TabIndex = 25;
            this.treeViewSequences.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewSequences_AfterLabelEdit);
            this.treeViewSequences.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewSequences_AfterSelect);
            this.treeViewSequences.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeViewSequences_KeyDown);
            // 
            // buttonUp
            // 
            this.buttonUp.Font = new System.Drawing.Font("Webdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.buttonUp.Location = new System.Drawing.Point(585, 75);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(35, 23);
            this.buttonUp.TabIndex = 17;
            this.buttonUp.Text = "5";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // dataGridViewSequences
            // 
            this.dataGridViewSequences.AllowUserToOrderColumns = true;
            this.dataGridViewSequences.AutoGenerateColumns = false;
            this.dataGridViewSequences.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.ColumnHeader;
            this.dataGridViewSequences.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSequences.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.presetNumberDataGridViewTextBoxColumn,
            this.presetNameDataGridViewTextBoxColumn,
            this.dwellTimeDataGridTextBoxColumn});
            this.dataGridViewSequences.DataSource = this.bindingSourceDataGridView;
            this.dataGridViewSequences.Location = new System.Drawing.Point(319, 43);
            this.dataGridViewSequences.MultiSelect = false;
            this.dataGridViewSequences.Name = "dataGridViewSequences";
            this.dataGridViewSequences.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewSequences.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSequences.Size = new System.Drawing.Size(260, 121);
            this.dataGridViewSequences.TabIndex = 6;
            this.dataGridViewSequences.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSequences_CellClick);
            this.dataGridViewSequences.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSequences_CellEndEdit);
            this.dataGridViewSequences.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewSequences_CellFormatting);
            this.dataGridViewSequences.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewSequences_CellValidating);
            // 
            // presetNumberDataGridViewTextBoxColumn
            // 
            this.presetNumberDataGridViewTextBoxColumn.DataPropertyName = "PresetNumber";
            this.presetNumberDataGridViewTextBoxColumn.HeaderText = "Preset";
            this.presetNumberDataGridViewTextBoxColumn.Name = "presetNumberDataGridViewTextBoxColumn";
            this.presetNumberDataGridViewTextBoxColumn.ReadOnly = true;
            this.presetNumberDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.presetNumberDataGridViewTextBoxColumn.Width = 43;
            // 
            // presetNameDataGridViewTextBoxColumn
            // 
            this.presetNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.presetNameDataGridViewTextBoxColumn.DataPropertyName = "PresetName";
            this.presetNameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.presetNameDataGridViewTextBoxColumn.Name = "presetNameDataGridViewTextBoxColumn";
            this.presetNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.presetNameDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dwellTimeDataGridTextBoxColumn
            // 
            this.dwellTimeDataGridTextBoxColumn.DataPropertyName = "DwellTime";
            this.dwellTimeDataGridTextBoxColumn.HeaderText = "Dwell Time (s)";
            this.dwellTimeDataGridTextBoxColumn.MaxInputLength = 10;
            this.dwellTimeDataGridTextBoxColumn.Name = "dwellTimeDataGridTextBoxColumn";
            this.dwellTimeDataGridTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dwellTimeDataGridTextBoxColumn.Width = 79;
            // 
            // bindingSourceDataGridView
            // 
            this.bindingSourceDataGridView.AllowNew = false;
            this.bindingSourceDataGridView.DataSource = typeof(FenvoBex.TruNav.Common.PtzSequencePreset);
            // 
            // buttonAddPreset
            // 
            this.buttonAddPreset.Font = new System.Drawing.Font("Webdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.buttonAddPreset.Location = new System.Drawing.Point(281, 75);
            this.buttonAddPreset.Name = "buttonAddPreset";
            this.buttonAddPreset.Size = new System.Drawing.Size(32, 23);
            this.buttonAddPreset.TabIndex = 15;
            this.buttonAddPreset.Text = "4";
            this.buttonAddPreset.UseVisualStyleBackColor = true;
            this.buttonAddPreset.Click += new System.EventHandler(this.buttonAddPreset_Click);
            // 
            // labelPresetOrder
            // 
            this.labelPresetOrder.AutoSize = true;
            this.labelPresetOrder.Location = new System.Drawing.Point(316, 27);
            this.labelPresetOrder.Name = "labelPresetOrder";
            this.labelPresetOrder.Size = new System.Drawing.Size(66, 13);
            this.labelPresetOrder.TabIndex = 3;
            this.labelPresetOrder.Text = "Preset Order";
            // 
            // listBoxPresets
            // 
            this.listBoxPresets.FormattingEnabled = true;
            this.listBoxPresets.Location = new System.Drawing.Point(155, 43);
            this.listBoxPresets.Name = "listBoxPresets";
            this.listBoxPresets.Size = new System.Drawing.Size(120, 121);
            this.listBoxPresets.TabIndex = 14;
            // 
            // timerTreeViewUpdate
            // 
            this.timerTreeViewUpdate.Interval = 10;
            this.timerTreeViewUpdate.Tick += new System.EventHandler(this.timerTreeViewUpdate_Tick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonAddSequence,
            this.toolStripButtonRemoveSequence});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new System.Drawing.Point(16, 21);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(121, 20);
            this.toolStrip1.TabIndex = 35;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButtonAddSequence
            // 
            this.toolStripButtonAddSequence.AutoSize = false;
            this.toolStripButtonAddSequence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonAddSequence.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ButtonCheckedAdd;
            this.toolStripButtonAddSequence.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonAddSequence.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonAddSequence.Name = "toolStripButtonAddSequence";
            this.toolStripButtonAddSequence.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.toolStripButtonAddSequence.Size = new System.Drawing.Size(23, 19);
            this.toolStripButtonAddSequence.Text = "Add";
            this.toolStripButtonAddSequence.Click += new System.EventHandler(this.toolStripButtonAddSequence_Click);
            // 
            // toolStripButtonRemoveSequence
            // 
            this.toolStripButtonRemoveSequence.AutoSize = false;
            this.toolStripButtonRemoveSequence.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemoveSequence.Image = global::FenvoBex.TruNav.Client.Properties.Resources.ButtonCheckedDelete;
            this.toolStripButtonRemoveSequence.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonRemoveSequence.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRemoveSequence.Name = "toolStripButtonRemoveSequence";
            this.toolStripButtonRemoveSequence.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
            this.toolStripButtonRemoveSequence.Size = new System.Drawing.Size(23, 19);
            this.toolStripButtonRemoveSequence.Text = "Delete";
            this.toolStripButtonRemoveSequence.Click += new System.EventHandler(this.toolStripButtonRemoveSequence_Click);
            // 
            // CameraPtzSequences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.buttonRemovePreset);
            this.Controls.Add(this.dataGridViewSequences);
            this.Controls.Add(this.listBoxPresets);
            this.Controls.Add(this.labelPresets);
            this.Controls.Add(this.labelPresetOrder);
            this.Controls.Add(this.treeViewSequences);
            this.Controls.Add(this.buttonAddPreset);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Name = "CameraPtzSequences";
            this.Size = new System.Drawing.Size(705, 184);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSequences)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceDataGridView)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.DataGridView dataGridViewSequences;
        private System.Windows.Forms.Button buttonAddPreset;
        private System.Windows.Forms.Label labelPresetOrder;
        private System.Windows.Forms.ListBox listBoxPresets;
        private System.Windows.Forms.TreeView treeViewSequences;
        private System.Windows.Forms.Label labelPresets;
        private System.Windows.Forms.Button buttonRemovePreset;
        private System.Windows.Forms.BindingSource bindingSourceDataGridView;
        private System.Windows.Forms.Timer timerTreeViewUpdate;
        private System.Windows.Forms.DataGridViewTextBoxColumn presetNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn presetNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dwellTimeDataGridTextBoxColumn;
        private System.Windows.Forms.ToolStrip toolStrip1;
        public System.Windows.Forms.ToolStripButton toolStripButtonAddSequence;
        public System.Windows.Forms.ToolStripButton toolStripButtonRemoveSequence;
    }
}
