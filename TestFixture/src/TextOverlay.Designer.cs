namespace TestFixture
{
    partial class TextOverlay
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxPosMode = new System.Windows.Forms.ComboBox();
            this.buttonSet = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.listBoxText = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "POS Mode:";
            // 
            // comboBoxPosMode
            // 
            this.comboBoxPosMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPosMode.Location = new System.Drawing.Point(80, 8);
            this.comboBoxPosMode.Name = "comboBoxPosMode";
            this.comboBoxPosMode.Size = new System.Drawing.Size(150, 21);
            // 
            // buttonSet
            // 
            this.buttonSet.Location = new System.Drawing.Point(236, 7);
            this.buttonSet.Name = "buttonSet";
            this.buttonSet.Size = new System.Drawing.Size(75, 23);
            this.buttonSet.Text = "Set";
            this.buttonSet.Click += new System.EventHandler(this.buttonSet_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(12, 38);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(600, 16);
            // 
            // listBoxText
            // 
            this.listBoxText.Location = new System.Drawing.Point(12, 60);
            this.listBoxText.Name = "listBoxText";
            this.listBoxText.Size = new System.Drawing.Size(600, 134);
            // 
            // TextOverlay
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxPosMode);
            this.Controls.Add(this.buttonSet);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.listBoxText);
            this.Name = "TextOverlay";
            this.Size = new System.Drawing.Size(854, 213);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxPosMode;
        private System.Windows.Forms.Button buttonSet;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ListBox listBoxText;
    }
}
