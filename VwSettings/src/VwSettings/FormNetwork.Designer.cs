namespace VwSettings
{
    using System.Windows.Forms;

    partial class FormNetwork
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox IpText;
        private Label label2;
        private NumericUpDown tunnelPortNumeric;
        private Label label3;
        private TextBox netmaskText;
        private Label label4;
        private TextBox gatewayText;
        private Button buttonUpdate;
        private Label statusLabel;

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
            this.label1 = new System.Windows.Forms.Label();
            this.IpText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tunnelPortNumeric = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.netmaskText = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.gatewayText = new System.Windows.Forms.TextBox();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tunnelPortNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Host:";
            // 
            // IpText
            // 
            this.IpText.Location = new System.Drawing.Point(90, 12);
            this.IpText.Name = "IpText";
            this.IpText.Size = new System.Drawing.Size(141, 20);
            this.IpText.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "TunnelPort:";
            // 
            // tunnelPortNumeric
            // 
            this.tunnelPortNumeric.Location = new System.Drawing.Point(90, 38);
            this.tunnelPortNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.tunnelPortNumeric.Name = "tunnelPortNumeric";
            this.tunnelPortNumeric.Size = new System.Drawing.Size(75, 20);
            this.tunnelPortNumeric.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(50, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Netmask:";
            // 
            // netmaskText
            // 
            this.netmaskText.Location = new System.Drawing.Point(90, 64);
            this.netmaskText.Name = "netmaskText";
            this.netmaskText.Size = new System.Drawing.Size(141, 20);
            this.netmaskText.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Gateway:";
            // 
            // gatewayText
            // 
            this.gatewayText.Location = new System.Drawing.Point(90, 90);
            this.gatewayText.Name = "gatewayText";
            this.gatewayText.Size = new System.Drawing.Size(141, 20);
            this.gatewayText.TabIndex = 7;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(156, 116);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(75, 29);
            this.buttonUpdate.TabIndex = 8;
            this.buttonUpdate.Text = "Update";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 124);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(24, 13);
            this.statusLabel.TabIndex = 9;
            this.statusLabel.Text = "Idle";
            // 
            // FormNetwork
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(244, 157);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.IpText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tunnelPortNumeric);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.netmaskText);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.gatewayText);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.statusLabel);
            this.Name = "FormNetwork";
            this.Text = "Update Netmask + Gateway";
            ((System.ComponentModel.ISupportInitialize)(this.tunnelPortNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
