namespace SetupUi
{
    partial class Form1_Eula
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
            this.textBoxEula = new System.Windows.Forms.TextBox();
            this.checkBoxAccept = new System.Windows.Forms.CheckBox();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(20, 10);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(520, 30);
            this.labelDescription.TabIndex = 0;
            // 
            // textBoxEula
            // 
            this.textBoxEula.Location = new System.Drawing.Point(20, 45);
            this.textBoxEula.Name = "textBoxEula";
            this.textBoxEula.Size = new System.Drawing.Size(520, 150);
            this.textBoxEula.TabIndex = 1;
            this.textBoxEula.Multiline = true;
            this.textBoxEula.ReadOnly = true;
            this.textBoxEula.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            // 
            // checkBoxAccept
            // 
            this.checkBoxAccept.Location = new System.Drawing.Point(20, 205);
            this.checkBoxAccept.Name = "checkBoxAccept";
            this.checkBoxAccept.Size = new System.Drawing.Size(520, 24);
            this.checkBoxAccept.TabIndex = 2;
            this.checkBoxAccept.CheckedChanged += new System.EventHandler(this.checkBoxAccept_CheckedChanged);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.textBoxEula);
            this.panelContent.Controls.Add(this.checkBoxAccept);
            // 
            // Form1_Eula
            // 
            this.Name = "Form1_Eula";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.TextBox textBoxEula;
        private System.Windows.Forms.CheckBox checkBoxAccept;
    }
}
