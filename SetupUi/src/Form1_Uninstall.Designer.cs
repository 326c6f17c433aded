namespace SetupUi
{
    partial class Form1_Uninstall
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
            this.checkBoxDeleteAllData = new System.Windows.Forms.CheckBox();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(20, 10);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(520, 60);
            this.labelDescription.TabIndex = 0;
            // 
            // checkBoxDeleteAllData
            // 
            this.checkBoxDeleteAllData.Location = new System.Drawing.Point(20, 80);
            this.checkBoxDeleteAllData.Name = "checkBoxDeleteAllData";
            this.checkBoxDeleteAllData.Size = new System.Drawing.Size(520, 24);
            this.checkBoxDeleteAllData.TabIndex = 1;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.checkBoxDeleteAllData);
            // 
            // Form1_Uninstall
            // 
            this.Name = "Form1_Uninstall";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.CheckBox checkBoxDeleteAllData;
    }
}
