namespace SetupUi
{
    partial class Form7_ClientServerNewOrExistingDatabase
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
            this.radioButtonUseExistingDatabase = new System.Windows.Forms.RadioButton();
            this.labelUseExistingDatabase = new System.Windows.Forms.Label();
            this.radioButtonCreateNewDatabase = new System.Windows.Forms.RadioButton();
            this.labelCreateNewDatabase = new System.Windows.Forms.Label();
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
            // radioButtonUseExistingDatabase
            // 
            this.radioButtonUseExistingDatabase.Location = new System.Drawing.Point(20, 60);
            this.radioButtonUseExistingDatabase.Name = "radioButtonUseExistingDatabase";
            this.radioButtonUseExistingDatabase.Size = new System.Drawing.Size(520, 24);
            this.radioButtonUseExistingDatabase.TabIndex = 1;
            this.radioButtonUseExistingDatabase.Checked = true;
            this.radioButtonUseExistingDatabase.TabStop = true;
            // 
            // labelUseExistingDatabase
            // 
            this.labelUseExistingDatabase.Location = new System.Drawing.Point(40, 84);
            this.labelUseExistingDatabase.Name = "labelUseExistingDatabase";
            this.labelUseExistingDatabase.Size = new System.Drawing.Size(500, 40);
            this.labelUseExistingDatabase.TabIndex = 2;
            // 
            // radioButtonCreateNewDatabase
            // 
            this.radioButtonCreateNewDatabase.Location = new System.Drawing.Point(20, 134);
            this.radioButtonCreateNewDatabase.Name = "radioButtonCreateNewDatabase";
            this.radioButtonCreateNewDatabase.Size = new System.Drawing.Size(520, 24);
            this.radioButtonCreateNewDatabase.TabIndex = 3;
            // 
            // labelCreateNewDatabase
            // 
            this.labelCreateNewDatabase.Location = new System.Drawing.Point(40, 158);
            this.labelCreateNewDatabase.Name = "labelCreateNewDatabase";
            this.labelCreateNewDatabase.Size = new System.Drawing.Size(500, 40);
            this.labelCreateNewDatabase.TabIndex = 4;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.radioButtonUseExistingDatabase);
            this.panelContent.Controls.Add(this.labelUseExistingDatabase);
            this.panelContent.Controls.Add(this.radioButtonCreateNewDatabase);
            this.panelContent.Controls.Add(this.labelCreateNewDatabase);
            // 
            // Form7_ClientServerNewOrExistingDatabase
            // 
            this.Name = "Form7_ClientServerNewOrExistingDatabase";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.RadioButton radioButtonUseExistingDatabase;
        private System.Windows.Forms.Label labelUseExistingDatabase;
        private System.Windows.Forms.RadioButton radioButtonCreateNewDatabase;
        private System.Windows.Forms.Label labelCreateNewDatabase;
    }
}
