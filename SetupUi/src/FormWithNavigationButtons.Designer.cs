namespace SetupUi
{
    partial class FormWithNavigationButtons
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
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelNavigationButtons = new System.Windows.Forms.Panel();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panelNavigationButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelContent.Name = "panelContent";
            this.panelContent.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            this.panelContent.TabIndex = 0;
            // 
            // panelNavigationButtons
            // 
            this.panelNavigationButtons.Controls.Add(this.buttonBack);
            this.panelNavigationButtons.Controls.Add(this.buttonNext);
            this.panelNavigationButtons.Controls.Add(this.buttonCancel);
            this.panelNavigationButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelNavigationButtons.Name = "panelNavigationButtons";
            this.panelNavigationButtons.Size = new System.Drawing.Size(560, 44);
            this.panelNavigationButtons.TabIndex = 1;
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonBack.Location = new System.Drawing.Point(270, 10);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new System.Drawing.Size(85, 25);
            this.buttonBack.TabIndex = 0;
            this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonNext.Location = new System.Drawing.Point(361, 10);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(85, 25);
            this.buttonNext.TabIndex = 1;
            this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.Location = new System.Drawing.Point(465, 10);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(85, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // FormWithNavigationButtons
            // 
            this.ClientSize = new System.Drawing.Size(560, 330);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelNavigationButtons);
            this.Name = "FormWithNavigationButtons";
            this.panelNavigationButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        protected System.Windows.Forms.Panel panelContent;
        protected System.Windows.Forms.Panel panelNavigationButtons;
        protected System.Windows.Forms.Button buttonBack;
        protected System.Windows.Forms.Button buttonNext;
        protected System.Windows.Forms.Button buttonCancel;
    }
}
