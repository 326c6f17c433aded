namespace TestFixture.Tabs
{
    partial class FisheyeDewarp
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
            this.comboBoxMountType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxDisplayType = new System.Windows.Forms.ComboBox();
            this.buttonOpenView = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Text = "Mount Type:";
            // 
            // comboBoxMountType
            // 
            this.comboBoxMountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMountType.Location = new System.Drawing.Point(90, 8);
            this.comboBoxMountType.Name = "comboBoxMountType";
            this.comboBoxMountType.Size = new System.Drawing.Size(150, 21);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Text = "Display Type:";
            // 
            // comboBoxDisplayType
            // 
            this.comboBoxDisplayType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDisplayType.Location = new System.Drawing.Point(90, 36);
            this.comboBoxDisplayType.Name = "comboBoxDisplayType";
            this.comboBoxDisplayType.Size = new System.Drawing.Size(150, 21);
            // 
            // buttonOpenView
            // 
            this.buttonOpenView.Location = new System.Drawing.Point(260, 35);
            this.buttonOpenView.Name = "buttonOpenView";
            this.buttonOpenView.Size = new System.Drawing.Size(100, 23);
            this.buttonOpenView.Text = "Open View";
            this.buttonOpenView.Click += new System.EventHandler(this.buttonOpenView_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(8, 70);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(500, 16);
            // 
            // FisheyeDewarp
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxMountType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxDisplayType);
            this.Controls.Add(this.buttonOpenView);
            this.Controls.Add(this.labelStatus);
            this.Name = "FisheyeDewarp";
            this.Size = new System.Drawing.Size(911, 173);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxMountType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxDisplayType;
        private System.Windows.Forms.Button buttonOpenView;
        private System.Windows.Forms.Label labelStatus;
    }
}
