namespace SetupUi {
	partial class FormWebServicePort {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWebServicePort));
			this.labelWebServiceDescription = new System.Windows.Forms.Label();
			this.labelWebServicePort = new System.Windows.Forms.Label();
			this.numericUpDownWebServicePort = new System.Windows.Forms.NumericUpDown();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWebServicePort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// labelWebServiceDescription
			// 
			this.labelWebServiceDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelWebServiceDescription.ForeColor = System.Drawing.Color.Teal;
			this.labelWebServiceDescription.Location = new System.Drawing.Point(5, 5);
			this.labelWebServiceDescription.Name = "labelWebServiceDescription";
			this.labelWebServiceDescription.Size = new System.Drawing.Size(439, 120);
			this.labelWebServiceDescription.TabIndex = 0;
			this.labelWebServiceDescription.Text = resources.GetString("labelWebServiceDescription.Text");
			// 
			// labelWebServicePort
			// 
			this.labelWebServicePort.AutoEllipsis = true;
			this.labelWebServicePort.Location = new System.Drawing.Point(19, 161);
			this.labelWebServicePort.Name = "labelWebServicePort";
			this.labelWebServicePort.Size = new System.Drawing.Size(196, 17);
			this.labelWebServicePort.TabIndex = 1;
			this.labelWebServicePort.Text = "Web Service Port:";
			this.labelWebServicePort.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// numericUpDownWebServicePort
			// 
			this.numericUpDownWebServicePort.Location = new System.Drawing.Point(218, 159);
			this.numericUpDownWebServicePort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericUpDownWebServicePort.Minimum = new decimal(new int[] {
            80,
            0,
            0,
            0});
			this.numericUpDownWebServicePort.Name = "numericUpDownWebServicePort";
			this.numericUpDownWebServicePort.Size = new System.Drawing.Size(63, 20);
			this.numericUpDownWebServicePort.TabIndex = 2;
			this.numericUpDownWebServicePort.Value = new decimal(new int[] {
            19738,
            0,
            0,
            0});
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(357, 210);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(276, 210);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 23);
			this.buttonOk.TabIndex = 3;
			this.buttonOk.Text = "OK";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// FormWebServicePort
			// 
			this.AcceptButton = this.buttonOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(449, 241);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.numericUpDownWebServicePort);
			this.Controls.Add(this.labelWebServicePort);
			this.Controls.Add(this.labelWebServiceDescription);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormWebServicePort";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "WebService Port";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownWebServicePort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label labelWebServiceDescription;
		private System.Windows.Forms.Label labelWebServicePort;
		private System.Windows.Forms.NumericUpDown numericUpDownWebServicePort;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ErrorProvider errorProvider;
	}
}
