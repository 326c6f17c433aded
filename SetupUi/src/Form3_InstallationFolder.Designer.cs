namespace SetupUi
{
    partial class Form3_InstallationFolder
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
            this.labelInstallationFolder = new System.Windows.Forms.Label();
            this.textBoxInstallationFolder = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(20, 10);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(520, 50);
            this.labelDescription.TabIndex = 0;
            // 
            // labelInstallationFolder
            // 
            this.labelInstallationFolder.Location = new System.Drawing.Point(20, 70);
            this.labelInstallationFolder.Name = "labelInstallationFolder";
            this.labelInstallationFolder.Size = new System.Drawing.Size(520, 20);
            this.labelInstallationFolder.TabIndex = 1;
            // 
            // textBoxInstallationFolder
            // 
            this.textBoxInstallationFolder.Location = new System.Drawing.Point(20, 95);
            this.textBoxInstallationFolder.Name = "textBoxInstallationFolder";
            this.textBoxInstallationFolder.Size = new System.Drawing.Size(420, 20);
            this.textBoxInstallationFolder.TabIndex = 2;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(450, 93);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(90, 25);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.labelInstallationFolder);
            this.panelContent.Controls.Add(this.textBoxInstallationFolder);
            this.panelContent.Controls.Add(this.buttonBrowse);
            // 
            // Form3_InstallationFolder
            // 
            this.Name = "Form3_InstallationFolder";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelInstallationFolder;
        private System.Windows.Forms.TextBox textBoxInstallationFolder;
        private System.Windows.Forms.Button buttonBrowse;
    }
}
