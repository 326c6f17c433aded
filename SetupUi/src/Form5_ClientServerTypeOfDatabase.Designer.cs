namespace SetupUi
{
    partial class Form5_ClientServerTypeOfDatabase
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelDescription = new System.Windows.Forms.Label();
            this.radioButtonUseInternalDatabase = new System.Windows.Forms.RadioButton();
            this.labelUseInternalDatabase = new System.Windows.Forms.Label();
            this.radioButtonUseSqlServerDatabase = new System.Windows.Forms.RadioButton();
            this.labelUseSqlServerDatabase = new System.Windows.Forms.Label();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(20, 10);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(520, 40);
            this.labelDescription.TabIndex = 0;
            // 
            // radioButtonUseInternalDatabase
            // 
            this.radioButtonUseInternalDatabase.Location = new System.Drawing.Point(20, 60);
            this.radioButtonUseInternalDatabase.Name = "radioButtonUseInternalDatabase";
            this.radioButtonUseInternalDatabase.Size = new System.Drawing.Size(520, 24);
            this.radioButtonUseInternalDatabase.TabIndex = 1;
            this.radioButtonUseInternalDatabase.Checked = true;
            this.radioButtonUseInternalDatabase.TabStop = true;
            // 
            // labelUseInternalDatabase
            // 
            this.labelUseInternalDatabase.Location = new System.Drawing.Point(40, 84);
            this.labelUseInternalDatabase.Name = "labelUseInternalDatabase";
            this.labelUseInternalDatabase.Size = new System.Drawing.Size(500, 40);
            this.labelUseInternalDatabase.TabIndex = 2;
            // 
            // radioButtonUseSqlServerDatabase
            // 
            this.radioButtonUseSqlServerDatabase.Location = new System.Drawing.Point(20, 134);
            this.radioButtonUseSqlServerDatabase.Name = "radioButtonUseSqlServerDatabase";
            this.radioButtonUseSqlServerDatabase.Size = new System.Drawing.Size(520, 24);
            this.radioButtonUseSqlServerDatabase.TabIndex = 3;
            // 
            // labelUseSqlServerDatabase
            // 
            this.labelUseSqlServerDatabase.Location = new System.Drawing.Point(40, 158);
            this.labelUseSqlServerDatabase.Name = "labelUseSqlServerDatabase";
            this.labelUseSqlServerDatabase.Size = new System.Drawing.Size(500, 40);
            this.labelUseSqlServerDatabase.TabIndex = 4;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.radioButtonUseInternalDatabase);
            this.panelContent.Controls.Add(this.labelUseInternalDatabase);
            this.panelContent.Controls.Add(this.radioButtonUseSqlServerDatabase);
            this.panelContent.Controls.Add(this.labelUseSqlServerDatabase);
            // 
            // Form5_ClientServerTypeOfDatabase
            // 
            this.Name = "Form5_ClientServerTypeOfDatabase";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.RadioButton radioButtonUseInternalDatabase;
        private System.Windows.Forms.Label labelUseInternalDatabase;
        private System.Windows.Forms.RadioButton radioButtonUseSqlServerDatabase;
        private System.Windows.Forms.Label labelUseSqlServerDatabase;
    }
}
