using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	partial class FormLeaseRequestor
	{
		#region Windows Form Designer generated code

		#region Fields

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private IContainer components = null;
		private TextBox textBoxMessageLog;
		private TextBox textBoxMessage;
		private Button buttonRequest;
		private Button buttonForce;
		private Label labelConnectedUsers;
		private ComboBox comboBoxConnectedUsers;
		private Label labelInstructions;
		private Button buttonClose;
		private Label labelCloseToContinue;

		#endregion Controls

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Dispose

		#region InitializeComponent

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLeaseRequestor));
            this.textBoxMessageLog = new System.Windows.Forms.TextBox();
            this.textBoxMessage = new System.Windows.Forms.TextBox();
            this.buttonRequest = new System.Windows.Forms.Button();
            this.buttonForce = new System.Windows.Forms.Button();
            this.labelConnectedUsers = new System.Windows.Forms.Label();
            this.comboBoxConnectedUsers = new System.Windows.Forms.ComboBox();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelCloseToContinue = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // textBoxMessageLog
            // 
            this.textBoxMessageLog.Location = new System.Drawing.Point(12, 85);
            this.textBoxMessageLog.Multiline = true;
            this.textBoxMessageLog.Name = "textBoxMessageLog";
            this.textBoxMessageLog.ReadOnly = true;
            this.textBoxMessageLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxMessageLog.Size = new System.Drawing.Size(420, 136);
            this.textBoxMessageLog.TabIndex = 27;
            // 
            // textBoxMessage
            // 
            this.textBoxMessage.Location = new System.Drawing.Point(12, 227);
            this.textBoxMessage.MaxLength = 250;
            this.textBoxMessage.Multiline = true;
            this.textBoxMessage.Name = "textBoxMessage";
            this.textBoxMessage.Size = new System.Drawing.Size(420, 64);
            this.textBoxMessage.TabIndex = 1;
            this.textBoxMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxMessage_KeyPress);
            // 
            // buttonRequest
            // 
            this.buttonRequest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonRequest.AutoEllipsis = true;
            this.buttonRequest.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonRequest.Location = new System.Drawing.Point(276, 297);
            this.buttonRequest.Name = "buttonRequest";
            this.buttonRequest.Size = new System.Drawing.Size(75, 23);
            this.buttonRequest.TabIndex = 3;
            this.buttonRequest.Text = "Request";
            this.buttonRequest.UseVisualStyleBackColor = true;
            this.buttonRequest.Click += new System.EventHandler(this.buttonRequest_Click);
            // 
            // buttonForce
            // 
            this.buttonForce.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonForce.AutoEllipsis = true;
            this.buttonForce.Enabled = false;
            this.buttonForce.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonForce.Location = new System.Drawing.Point(195, 297);
            this.buttonForce.Name = "buttonForce";
            this.buttonForce.Size = new System.Drawing.Size(75, 23);
            this.buttonForce.TabIndex = 2;
            this.buttonForce.Text = "Force";
            this.buttonForce.UseVisualStyleBackColor = true;
            this.buttonForce.Click += new System.EventHandler(this.buttonForce_Click);
            // 
            // labelConnectedUsers
            // 
            this.labelConnectedUsers.AutoEllipsis = true;
            this.labelConnectedUsers.Location = new System.Drawing.Point(12, 60);
            this.labelConnectedUsers.Name = "labelConnectedUsers";
            this.labelConnectedUsers.Size = new System.Drawing.Size(103, 13);
            this.labelConnectedUsers.TabIndex = 33;
            this.labelConnectedUsers.Text = "Connected Users:";
            // 
            // comboBoxConnectedUsers
            // 
            this.comboBoxConnectedUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxConnectedUsers.FormattingEnabled = true;
            this.comboBoxConnectedUsers.Location = new System.Drawing.Point(121, 56);
            this.comboBoxConnectedUsers.Name = "comboBoxConnectedUsers";
            this.comboBoxConnectedUsers.Size = new System.Drawing.Size(161, 21);
            this.comboBoxConnectedUsers.TabIndex = 34;
            this.comboBoxConnectedUsers.SelectedIndexChanged += new System.EventHandler(this.comboBoxConnectedUsers_SelectedIndexChanged);
            // 
            // labelInstructions
            // 
            this.labelInstructions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelInstructions.AutoEllipsis = true;
            this.labelInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelInstructions.Location = new System.Drawing.Point(12, 9);
            this.labelInstructions.Name = "labelInstructions";
            this.labelInstructions.Size = new System.Drawing.Size(420, 44);
            this.labelInstructions.TabIndex = 38;
            this.labelInstructions.Text = "Maximum connections have been reached on {0}. The user(s) listed below currently" +
                " maintain connections. Please type a message to the selected user and either forc" +
                "e or request access to the device.";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.AutoEllipsis = true;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonClose.Location = new System.Drawing.Point(357, 297);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 39;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelCloseToContinue
            // 
            this.labelCloseToContinue.AutoEllipsis = true;
            this.labelCloseToContinue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCloseToContinue.ForeColor = System.Drawing.Color.Teal;
            this.labelCloseToContinue.Location = new System.Drawing.Point(12, 302);
            this.labelCloseToContinue.Name = "labelCloseToContinue";
            this.labelCloseToContinue.Size = new System.Drawing.Size(177, 13);
            this.labelCloseToContinue.TabIndex = 40;
            this.labelCloseToContinue.Text = "Close this dialog to continue";
            this.labelCloseToContinue.Visible = false;
            // 
            // FormLeaseRequestor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(444, 332);
            this.Controls.Add(this.labelCloseToContinue);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.comboBoxConnectedUsers);
            this.Controls.Add(this.labelConnectedUsers);
            this.Controls.Add(this.buttonRequest);
            this.Controls.Add(this.buttonForce);
            this.Controls.Add(this.textBoxMessage);
            this.Controls.Add(this.textBoxMessageLog);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormLeaseRequestor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Manager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormLeaseRequestor_FormClosing);
            this.Load += new System.EventHandler(this.FormLeaseRequestor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion InitializeComponent

		#endregion Windows Form Designer generated code
	}
}
