namespace SetupUi
{
    partial class Form4_Configuration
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
            this.radioButtonStandalone = new System.Windows.Forms.RadioButton();
            this.labelStandalone = new System.Windows.Forms.Label();
            this.radioButtonClientServer = new System.Windows.Forms.RadioButton();
            this.labelClientServer = new System.Windows.Forms.Label();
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
            // radioButtonStandalone
            // 
            this.radioButtonStandalone.Location = new System.Drawing.Point(20, 60);
            this.radioButtonStandalone.Name = "radioButtonStandalone";
            this.radioButtonStandalone.Size = new System.Drawing.Size(520, 24);
            this.radioButtonStandalone.TabIndex = 1;
            this.radioButtonStandalone.Checked = true;
            this.radioButtonStandalone.TabStop = true;
            // 
            // labelStandalone
            // 
            this.labelStandalone.Location = new System.Drawing.Point(40, 84);
            this.labelStandalone.Name = "labelStandalone";
            this.labelStandalone.Size = new System.Drawing.Size(500, 40);
            this.labelStandalone.TabIndex = 2;
            // 
            // radioButtonClientServer
            // 
            this.radioButtonClientServer.Location = new System.Drawing.Point(20, 134);
            this.radioButtonClientServer.Name = "radioButtonClientServer";
            this.radioButtonClientServer.Size = new System.Drawing.Size(520, 24);
            this.radioButtonClientServer.TabIndex = 3;
            // 
            // labelClientServer
            // 
            this.labelClientServer.Location = new System.Drawing.Point(40, 158);
            this.labelClientServer.Name = "labelClientServer";
            this.labelClientServer.Size = new System.Drawing.Size(500, 40);
            this.labelClientServer.TabIndex = 4;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.radioButtonStandalone);
            this.panelContent.Controls.Add(this.labelStandalone);
            this.panelContent.Controls.Add(this.radioButtonClientServer);
            this.panelContent.Controls.Add(this.labelClientServer);
            // 
            // Form4_Configuration
            // 
            this.Name = "Form4_Configuration";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.RadioButton radioButtonStandalone;
        private System.Windows.Forms.Label labelStandalone;
        private System.Windows.Forms.RadioButton radioButtonClientServer;
        private System.Windows.Forms.Label labelClientServer;
    }
}
