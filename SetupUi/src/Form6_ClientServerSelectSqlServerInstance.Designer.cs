namespace SetupUi
{
    partial class Form6_ClientServerSelectSqlServerInstance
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
            this.labelSqlServerInstance = new System.Windows.Forms.Label();
            this.textBoxSqlServerInstance = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.checkBoxSqlServerAuthentication = new System.Windows.Forms.CheckBox();
            this.labelUsername = new System.Windows.Forms.Label();
            this.textBoxUsername = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelErrorMessage = new System.Windows.Forms.Label();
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
            // labelSqlServerInstance
            // 
            this.labelSqlServerInstance.Location = new System.Drawing.Point(20, 55);
            this.labelSqlServerInstance.Name = "labelSqlServerInstance";
            this.labelSqlServerInstance.Size = new System.Drawing.Size(520, 20);
            this.labelSqlServerInstance.TabIndex = 1;
            // 
            // textBoxSqlServerInstance
            // 
            this.textBoxSqlServerInstance.Location = new System.Drawing.Point(20, 78);
            this.textBoxSqlServerInstance.Name = "textBoxSqlServerInstance";
            this.textBoxSqlServerInstance.Size = new System.Drawing.Size(420, 20);
            this.textBoxSqlServerInstance.TabIndex = 2;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(450, 76);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(90, 25);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // checkBoxSqlServerAuthentication
            // 
            this.checkBoxSqlServerAuthentication.Location = new System.Drawing.Point(20, 110);
            this.checkBoxSqlServerAuthentication.Name = "checkBoxSqlServerAuthentication";
            this.checkBoxSqlServerAuthentication.Size = new System.Drawing.Size(520, 24);
            this.checkBoxSqlServerAuthentication.TabIndex = 4;
            this.checkBoxSqlServerAuthentication.Checked = true;
            this.checkBoxSqlServerAuthentication.CheckedChanged += new System.EventHandler(this.checkBoxSqlServerAuthentication_CheckedChanged);
            // 
            // labelUsername
            // 
            this.labelUsername.Location = new System.Drawing.Point(40, 140);
            this.labelUsername.Name = "labelUsername";
            this.labelUsername.Size = new System.Drawing.Size(100, 20);
            this.labelUsername.TabIndex = 5;
            // 
            // textBoxUsername
            // 
            this.textBoxUsername.Location = new System.Drawing.Point(140, 138);
            this.textBoxUsername.Name = "textBoxUsername";
            this.textBoxUsername.Size = new System.Drawing.Size(200, 20);
            this.textBoxUsername.TabIndex = 6;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(40, 168);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(100, 20);
            this.labelPassword.TabIndex = 7;
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Location = new System.Drawing.Point(140, 166);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxPassword.TabIndex = 8;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.Location = new System.Drawing.Point(20, 200);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(520, 36);
            this.labelErrorMessage.TabIndex = 9;
            this.labelErrorMessage.ForeColor = System.Drawing.Color.Red;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.labelDescription);
            this.panelContent.Controls.Add(this.labelSqlServerInstance);
            this.panelContent.Controls.Add(this.textBoxSqlServerInstance);
            this.panelContent.Controls.Add(this.buttonBrowse);
            this.panelContent.Controls.Add(this.checkBoxSqlServerAuthentication);
            this.panelContent.Controls.Add(this.labelUsername);
            this.panelContent.Controls.Add(this.textBoxUsername);
            this.panelContent.Controls.Add(this.labelPassword);
            this.panelContent.Controls.Add(this.textBoxPassword);
            this.panelContent.Controls.Add(this.labelErrorMessage);
            // 
            // Form6_ClientServerSelectSqlServerInstance
            // 
            this.Name = "Form6_ClientServerSelectSqlServerInstance";
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.Label labelSqlServerInstance;
        private System.Windows.Forms.TextBox textBoxSqlServerInstance;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.CheckBox checkBoxSqlServerAuthentication;
        private System.Windows.Forms.Label labelUsername;
        private System.Windows.Forms.TextBox textBoxUsername;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelErrorMessage;
    }
}
