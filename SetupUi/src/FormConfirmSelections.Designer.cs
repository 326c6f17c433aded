namespace SetupUi
{
    partial class FormConfirmSelections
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
            this.labelSelections = new System.Windows.Forms.Label();
            this.linkLabelChangeWebServicePort = new System.Windows.Forms.LinkLabel();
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
            // labelSelections
            // 
            this.labelSelections.Location = new System.Drawing.Point(20, 45);
            this.labelSelections.Name = "labelSelections";
            this.labelSelections.Size = new System.Drawing.Size(520, 160);
            this.labelSelections.TabIndex = 1;
            // 
            // linkLabelChangeWebServicePort
            // 
            this.linkLabelChangeWebServicePort.Location = new System.Drawing.Point(20, 210);
            this.linkLabelChangeWebServicePort.Name = "linkLabelChangeWebServicePort";
            this.linkLabelChangeWebServicePort.Size = new System.Drawing.Size(520, 20);
            this.linkLabelChangeWebServicePort.TabIndex = 2;
            this.linkLabelChangeWebServicePort.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelChangeWebServicePort_LinkClicked);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.labelSelections);
            this.panelContent.Controls.Add(this.linkLabelChangeWebServicePort);
            // 
            // FormConfirmSelections
            // 
            this.Name = "FormConfirmSelections";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelSelections;
        private System.Windows.Forms.LinkLabel linkLabelChangeWebServicePort;
    }
}
