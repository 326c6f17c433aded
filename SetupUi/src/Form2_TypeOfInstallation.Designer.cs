namespace SetupUi
{
    partial class Form2_TypeOfInstallation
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
            this.radioButtonTypical = new System.Windows.Forms.RadioButton();
            this.labelTypical = new System.Windows.Forms.Label();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.labelCustom = new System.Windows.Forms.Label();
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
            // radioButtonTypical
            // 
            this.radioButtonTypical.Location = new System.Drawing.Point(20, 60);
            this.radioButtonTypical.Name = "radioButtonTypical";
            this.radioButtonTypical.Size = new System.Drawing.Size(520, 24);
            this.radioButtonTypical.TabIndex = 1;
            this.radioButtonTypical.Checked = true;
            this.radioButtonTypical.TabStop = true;
            // 
            // labelTypical
            // 
            this.labelTypical.Location = new System.Drawing.Point(40, 84);
            this.labelTypical.Name = "labelTypical";
            this.labelTypical.Size = new System.Drawing.Size(500, 40);
            this.labelTypical.TabIndex = 2;
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.Location = new System.Drawing.Point(20, 134);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(520, 24);
            this.radioButtonCustom.TabIndex = 3;
            // 
            // labelCustom
            // 
            this.labelCustom.Location = new System.Drawing.Point(40, 158);
            this.labelCustom.Name = "labelCustom";
            this.labelCustom.Size = new System.Drawing.Size(500, 40);
            this.labelCustom.TabIndex = 4;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.radioButtonTypical);
            this.panelContent.Controls.Add(this.labelTypical);
            this.panelContent.Controls.Add(this.radioButtonCustom);
            this.panelContent.Controls.Add(this.labelCustom);
            // 
            // Form2_TypeOfInstallation
            // 
            this.Name = "Form2_TypeOfInstallation";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.RadioButton radioButtonTypical;
        private System.Windows.Forms.Label labelTypical;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.Label labelCustom;
    }
}
