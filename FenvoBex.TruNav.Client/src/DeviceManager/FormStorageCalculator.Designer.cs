namespace DeviceManager
{
    partial class FormStorageCalculator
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
            this.panelStorageCalc = new System.Windows.Forms.Panel();
            this.storageCalculator = new DeviceManager.StorageCalculatorControl();
            this.panelStorageCalc.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStorageCalc
            // 
            this.panelStorageCalc.Controls.Add(this.storageCalculator);
            this.panelStorageCalc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelStorageCalc.Location = new System.Drawing.Point(0, 0);
            this.panelStorageCalc.Margin = new System.Windows.Forms.Padding(2);
            this.panelStorageCalc.Name = "panelStorageCalc";
            this.panelStorageCalc.Size = new System.Drawing.Size(1070, 462);
            this.panelStorageCalc.TabIndex = 0;
            // 
            // storageCalculator
            // 
            this.storageCalculator.AutoScroll = true;
            this.storageCalculator.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.storageCalculator.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.storageCalculator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.storageCalculator.Font = new System.Drawing.Font("Arial", 8.25F);
            this.storageCalculator.Location = new System.Drawing.Point(0, 0);
            this.storageCalculator.Margin = new System.Windows.Forms.Padding(2);
            this.storageCalculator.MinimumSize = new System.Drawing.Size(1062, 492);
            this.storageCalculator.Name = "storageCalculator";
            this.storageCalculator.Size = new System.Drawing.Size(1070, 492);
            this.storageCalculator.TabIndex = 0;
            // 
            // FormStorageCalculator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1070, 462);
            this.Controls.Add(this.panelStorageCalc);
            this.DoubleBuffered = true;
            this.Name = "FormStorageCalculator";
            this.Text = "FormStorageCalculator";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormStorageCalculator_FormClosing);
            this.panelStorageCalc.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelStorageCalc;
        private DeviceManager.StorageCalculatorControl storageCalculator;
    }
}
