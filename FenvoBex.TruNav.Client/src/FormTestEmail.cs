/*
 * Collects a recipient address for a test email in a modal dialog, relabeling its controls with
 * localized text at construction; Accept closes with OK only after the address passes validation,
 * and callers then read Recipient.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
	public class FormTestEmail : Form
	{
		private IContainer components;
		private Button buttonAccept;
		private Button buttonCancel;
		private TextBox textBoxTo;
		private Label labelTo;
		private ErrorProvider errorProvider;

		public string Recipient
		{
			get
			{
				// Returns the text as typed, untrimmed, although validation checks the trimmed
				// value.
				return textBoxTo.Text;
			}
		}

		public FormTestEmail()
		{
			InitializeComponent();
			Text = CoordinatorText.GetText(TextId.SendTestEmail);
			buttonAccept.Text = CoordinatorText.GetText(TextId.ButtonSave);
			buttonCancel.Text = CoordinatorText.GetText(TextId.ButtonCancel);
			labelTo.Text = CoordinatorText.GetText(TextId.TestEmailToLabel);
		}

		private void buttonAccept_Click(object sender, EventArgs e)
		{
			// Clears earlier errors so only the current failure shows.
			errorProvider.Clear();
			if (textBoxTo.Text.Trim().Length == 0)
			{
				errorProvider.SetError(textBoxTo, CoordinatorText.GetText(TextId.TestEmailErrorToRequired));
				return;
			}
			Regex regex = new Regex("^[\\w\\.-]{1,}\\@([\\da-zA-Z-]{1,}\\.){1,}[\\da-zA-Z-]+$");
			if (!regex.IsMatch(textBoxTo.Text.Trim()))
			{
				errorProvider.SetError(textBoxTo, CoordinatorText.GetText(TextId.TestEmailErrorToInvalid));
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(FormTestEmail));
			buttonAccept = new Button();
			buttonCancel = new Button();
			textBoxTo = new TextBox();
			labelTo = new Label();
			errorProvider = new ErrorProvider(components);
			((ISupportInitialize)errorProvider).BeginInit();
			base.SuspendLayout();
			buttonAccept.Location = new Point(53, 57);
			buttonAccept.Name = "buttonAccept";
			buttonAccept.Size = new Size(66, 23);
			buttonAccept.TabIndex = 1;
			buttonAccept.Text = "OK";
			buttonAccept.UseVisualStyleBackColor = true;
			buttonAccept.Click += buttonAccept_Click;
			buttonCancel.Location = new Point(133, 57);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(66, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += buttonCancel_Click;
			textBoxTo.Location = new Point(37, 22);
			textBoxTo.Name = "textBoxTo";
			textBoxTo.Size = new Size(188, 20);
			textBoxTo.TabIndex = 0;
			labelTo.AutoEllipsis = true;
			labelTo.Location = new Point(9, 24);
			labelTo.Name = "labelTo";
			labelTo.Size = new Size(23, 13);
			labelTo.TabIndex = 6;
			labelTo.Text = "To:";
			errorProvider.ContainerControl = this;
			base.AcceptButton = buttonAccept;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Control;
			base.ClientSize = new Size(237, 92);
			base.Controls.Add(labelTo);
			base.Controls.Add(textBoxTo);
			base.Controls.Add(buttonCancel);
			base.Controls.Add(buttonAccept);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FormTestEmail";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			Text = "Send Test Email";
			((ISupportInitialize)errorProvider).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
