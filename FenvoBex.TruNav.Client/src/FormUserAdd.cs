/*
 * Dialog that collects a new user's details, checks them, and hands back a User built from the
 * fields. IsSmtpConfigured switches between two modes. When it is false, the administrator types
 * and confirms a password. When it is true, the password boxes are disabled, the password checks
 * are skipped, and a generated password replaces whatever was typed. OK closes the dialog only
 * after IsValid passes, and the caller then reads User, which builds a new object on every access.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class FormUserAdd : Form
    {
        /// <summary>
        /// Backing value for IsSmtpConfigured; it is read both when validating and when building
        /// the user.
        /// </summary>
        private bool _isSmtpConfigured;

        private IContainer components;
        private Label labelNote;
        private TextBox textBoxUserName;
        private Label labelUserName;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Label labelConfirmPassword;
        private TextBox textBoxConfirmPassword;
        private Label labelFirstName;
        private TextBox textBoxFirstName;
        private Label labelLastName;
        private TextBox textBoxLastName;
        private Label labelEmailAddress;
        private TextBox textBoxEmailAddress;
        private Button buttonOk;
        private Button buttonCancel;
        private ErrorProvider errorProvider;
        private Panel panel1;
        private Panel dialogPanelBorder;

        /// <summary>
        /// SMTP configuration
        /// </summary>
        public bool IsSmtpConfigured
        {
            get { return _isSmtpConfigured; }
            // Besides storing the flag, this enables or disables both password boxes, so setting
            // it before showing the dialog fixes which fields the user can edit.
            set
            {
                _isSmtpConfigured = value;

                // Do not use password on creation; it is generated
                textBoxPassword.Enabled = !_isSmtpConfigured;
                textBoxConfirmPassword.Enabled = !_isSmtpConfigured;
            }
        }

        public FormUserAdd()
        {
            InitializeComponent();

            Text = CoordinatorText.GetText(TextId.AddUser);
            labelUserName.Text = CoordinatorText.GetText(TextId.UserName);
            labelPassword.Text = CoordinatorText.GetText(TextId.Password);
            labelConfirmPassword.Text = CoordinatorText.GetText(TextId.ConfirmPassword);

            labelFirstName.Text = CoordinatorText.GetText(TextId.FirstName);
            labelLastName.Text = CoordinatorText.GetText(TextId.LastName);
            labelEmailAddress.Text = CoordinatorText.GetText(TextId.EmailAddress);

            buttonOk.Text = CoordinatorText.GetText(TextId.Ok);
            buttonCancel.Text = CoordinatorText.GetText(TextId.Cancel);

            labelNote.Text = CoordinatorText.GetText(TextId.PasswordChangeNote);

            // On focus, if user name is empty, use left side of email address
            textBoxUserName.GotFocus += textBoxUserName_GotFocus;
        }

        /// <summary>
        /// Fills an empty user name from the text before the '@' of the email field. Nothing
        /// changes if the user name already has text or the email is empty. An index of -1 (no '@')
        /// or 0 (a leading '@') also stops it. A 70-character prefix would be cut to the box's
        /// MaxLength of 64.
        /// </summary>
        private void textBoxUserName_GotFocus(object sender, EventArgs e)
        {
            if (textBoxUserName.Text.Length > 0) return;
            string emailAddress = textBoxEmailAddress.Text;
            if (emailAddress.Length == 0) return;
            int atIndex = emailAddress.IndexOf('@');
            if (atIndex <= 0) return;
            string user = emailAddress.Substring(0, atIndex);
            int length = Math.Min(user.Length, textBoxUserName.MaxLength);
            textBoxUserName.Text = user.Substring(0, length);
        }

        /// <summary>
        /// Each get calls CreateUser again, so with SMTP configured every read yields a different
        /// random password.
        /// </summary>
        public User User
        {
            get { return CreateUser(); }
        }

        private User CreateUser()
        {
            // The user name is trimmed and lowercased here.
            User user = new User(textBoxUserName.Text.Trim().ToLower());
            user.Password = textBoxPassword.Text.Trim();
            user.FirstName = textBoxFirstName.Text.Trim();
            user.LastName = textBoxLastName.Text.Trim();
            user.Email = textBoxEmailAddress.Text.Trim();
            user.IsActive = true;
            // Every new user gets a temporary password, matching the note label shown in the
            // dialog.
            user.IsTemporaryPassword = true;
            user.ConnectionPriority = 1;

            if (IsSmtpConfigured)
            {
                // Overrides the typed password; the generator is called with 8 and 12.
                user.Password = PasswordGenerator.GenerateRandomPassword(8, 12);
            }

            return user;
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog; on invalid input it stays open with error
        /// markers shown.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (!IsValid()) return;
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Every check runs even after one fails, so all bad fields get an error icon at once.
        /// Earlier errors are cleared first so fixed fields lose their markers.
        /// </summary>
        private bool IsValid()
        {
            errorProvider.Clear();

            bool valid = true;

            if (!IsValidUsername())
            {
                valid = false;
            }

            // Password checks apply only when no password is generated.
            if (!IsSmtpConfigured && textBoxPassword.Text.Trim() == string.Empty)
            {
                errorProvider.SetError(textBoxPassword, CoordinatorText.GetText(TextId.InvalidPasswordEmpty));
                valid = false;
            }

            if (!IsSmtpConfigured && textBoxConfirmPassword.Text.Trim() == string.Empty)
            {
                errorProvider.SetError(textBoxConfirmPassword, CoordinatorText.GetText(TextId.InvalidPasswordConfirmEmpty));
                valid = false;
            }

            // Compares the untrimmed text, so a trailing space in only one box counts as a
            // mismatch even though CreateUser trims it away.
            if (!IsSmtpConfigured && textBoxPassword.Text != textBoxConfirmPassword.Text)
            {
                errorProvider.SetError(textBoxPassword, CoordinatorText.GetText(TextId.InvalidPasswordConfirm));
                errorProvider.SetError(textBoxConfirmPassword, CoordinatorText.GetText(TextId.InvalidPasswordConfirm));
                valid = false;
            }

            if (!RegularExpressions.IsValidPersonName(textBoxFirstName.Text))
            {
                errorProvider.SetError(textBoxFirstName, CoordinatorText.GetText(TextId.InvalidFirstName));
                valid = false;
            }

            if (!RegularExpressions.IsValidPersonName(textBoxLastName.Text))
            {
                errorProvider.SetError(textBoxLastName, CoordinatorText.GetText(TextId.InvalidLastName));
                valid = false;
            }

            if (!RegularExpressions.IsValidEmailAddress(textBoxEmailAddress.Text))
            {
                errorProvider.SetError(textBoxEmailAddress, CoordinatorText.GetText(TextId.InvalidEmail));
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Stops at the first failure, so only one user-name error shows at a time, and the data
        /// store is queried only after the local checks pass. For example, "abc" fails the
        /// six-character minimum and never reaches the regex or the store.
        /// </summary>
        private bool IsValidUsername()
        {
            if (textBoxUserName.Text.Trim() == string.Empty)
            {
                errorProvider.SetError(textBoxUserName, CoordinatorText.GetText(TextId.UserNameEmpty));
                return false;
            }

            if (textBoxUserName.Text.Trim().Length < 6)
            {
                errorProvider.SetError(textBoxUserName, CoordinatorText.GetText(TextId.UserNameMinLength));
                return false;
            }

            if (!RegularExpressions.IsValidUsername(textBoxUserName.Text.Trim()))
            {
                errorProvider.SetError(textBoxUserName, CoordinatorText.GetText(TextId.UserNameNotRecognized));
                return false;
            }

            // Check if specified username already exists in database
            if (Builder.CoordinatorDataStore.UserNameExists(textBoxUserName.Text.Trim()))
            {
                // The message shows the text as typed, not the trimmed value that was checked.
                errorProvider.SetError(textBoxUserName, string.Format(CoordinatorText.GetText(TextId.UserNameExists), textBoxUserName.Text));
                return false;
            }

            // Check if specified email address already exists as a user name in database
            if (IsSmtpConfigured && Builder.CoordinatorDataStore.UserNameExists(textBoxEmailAddress.Text.Trim()))
            {
                // The error marker goes on the email field, since the clash is with its value.
                errorProvider.SetError(textBoxEmailAddress, string.Format(CoordinatorText.GetText(TextId.UserNameExists), textBoxEmailAddress.Text));
                return false;
            }

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The ErrorProvider is created with the components container, so the Dispose override
        /// releases it along with the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelNote = new Label();
            this.textBoxUserName = new TextBox();
            this.labelUserName = new Label();
            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.labelConfirmPassword = new Label();
            this.textBoxConfirmPassword = new TextBox();
            this.labelFirstName = new Label();
            this.textBoxFirstName = new TextBox();
            this.labelLastName = new Label();
            this.textBoxLastName = new TextBox();
            this.labelEmailAddress = new Label();
            this.textBoxEmailAddress = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.errorProvider = new ErrorProvider(this.components);
            this.panel1 = new Panel();
            this.dialogPanelBorder = new Panel();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            //
            // labelNote
            //
            this.labelNote.AutoEllipsis = true;
            this.labelNote.ForeColor = Color.Teal;
            this.labelNote.Location = new Point(20, 221);
            this.labelNote.Margin = new Padding(4, 0, 4, 0);
            this.labelNote.Name = "labelNote";
            this.labelNote.Size = new Size(556, 16);
            this.labelNote.TabIndex = 0;
            this.labelNote.Text = "Note: User will be prompted to set new password after login";
            //
            // textBoxUserName
            //
            this.textBoxUserName.Location = new Point(320, 38);
            this.textBoxUserName.Margin = new Padding(4, 4, 4, 4);
            this.textBoxUserName.MaxLength = 64;
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new Size(251, 22);
            this.textBoxUserName.TabIndex = 4;
            //
            // labelUserName
            //
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new Point(320, 18);
            this.labelUserName.Margin = new Padding(4, 0, 4, 0);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new Size(79, 17);
            this.labelUserName.TabIndex = 3;
            this.labelUserName.Text = "User Name";
            //
            // labelPassword
            //
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(20, 77);
            this.labelPassword.Margin = new Padding(4, 0, 4, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new Size(69, 17);
            this.labelPassword.TabIndex = 5;
            this.labelPassword.Text = "Password";
            //
            // textBoxPassword
            //
            this.textBoxPassword.Location = new Point(20, 98);
            this.textBoxPassword.Margin = new Padding(4, 4, 4, 4);
            this.textBoxPassword.MaxLength = 32;
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new Size(265, 22);
            this.textBoxPassword.TabIndex = 6;
            //
            // labelConfirmPassword
            //
            this.labelConfirmPassword.AutoSize = true;
            this.labelConfirmPassword.Location = new Point(320, 77);
            this.labelConfirmPassword.Margin = new Padding(4, 0, 4, 0);
            this.labelConfirmPassword.Name = "labelConfirmPassword";
            this.labelConfirmPassword.Size = new Size(121, 17);
            this.labelConfirmPassword.TabIndex = 7;
            this.labelConfirmPassword.Text = "Confirm Password";
            //
            // textBoxConfirmPassword
            //
            this.textBoxConfirmPassword.Location = new Point(320, 98);
            this.textBoxConfirmPassword.Margin = new Padding(4, 4, 4, 4);
            this.textBoxConfirmPassword.MaxLength = 32;
            this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
            this.textBoxConfirmPassword.PasswordChar = '*';
            this.textBoxConfirmPassword.Size = new Size(255, 22);
            this.textBoxConfirmPassword.TabIndex = 8;
            //
            // labelFirstName
            //
            this.labelFirstName.AutoSize = true;
            this.labelFirstName.Location = new Point(20, 148);
            this.labelFirstName.Margin = new Padding(4, 0, 4, 0);
            this.labelFirstName.Name = "labelFirstName";
            this.labelFirstName.Size = new Size(76, 17);
            this.labelFirstName.TabIndex = 10;
            this.labelFirstName.Text = "First Name";
            //
            // textBoxFirstName
            //
            this.textBoxFirstName.Location = new Point(20, 169);
            this.textBoxFirstName.Margin = new Padding(4, 4, 4, 4);
            this.textBoxFirstName.MaxLength = 50;
            this.textBoxFirstName.Name = "textBoxFirstName";
            this.textBoxFirstName.Size = new Size(265, 22);
            this.textBoxFirstName.TabIndex = 11;
            //
            // labelLastName
            //
            this.labelLastName.AutoSize = true;
            this.labelLastName.Location = new Point(320, 148);
            this.labelLastName.Margin = new Padding(4, 0, 4, 0);
            this.labelLastName.Name = "labelLastName";
            this.labelLastName.Size = new Size(76, 17);
            this.labelLastName.TabIndex = 12;
            this.labelLastName.Text = "Last Name";
            //
            // textBoxLastName
            //
            this.textBoxLastName.Location = new Point(320, 169);
            this.textBoxLastName.Margin = new Padding(4, 4, 4, 4);
            this.textBoxLastName.MaxLength = 50;
            this.textBoxLastName.Name = "textBoxLastName";
            this.textBoxLastName.Size = new Size(255, 22);
            this.textBoxLastName.TabIndex = 13;
            //
            // labelEmailAddress
            //
            this.labelEmailAddress.AutoSize = true;
            this.labelEmailAddress.Location = new Point(20, 18);
            this.labelEmailAddress.Margin = new Padding(4, 0, 4, 0);
            this.labelEmailAddress.Name = "labelEmailAddress";
            this.labelEmailAddress.Size = new Size(98, 17);
            this.labelEmailAddress.TabIndex = 1;
            this.labelEmailAddress.Text = "Email Address";
            //
            // textBoxEmailAddress
            //
            this.textBoxEmailAddress.Location = new Point(20, 38);
            this.textBoxEmailAddress.Margin = new Padding(4, 4, 4, 4);
            this.textBoxEmailAddress.MaxLength = 128;
            this.textBoxEmailAddress.Name = "textBoxEmailAddress";
            this.textBoxEmailAddress.Size = new Size(269, 22);
            this.textBoxEmailAddress.TabIndex = 2;
            //
            // buttonOk
            //
            this.buttonOk.BackColor = SystemColors.Control;
            this.buttonOk.Location = new Point(368, 270);
            this.buttonOk.Margin = new Padding(4, 4, 4, 4);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new Size(100, 26);
            this.buttonOk.TabIndex = 2;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            //
            // buttonCancel
            //
            this.buttonCancel.BackColor = SystemColors.Control;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(476, 270);
            this.buttonCancel.Margin = new Padding(4, 4, 4, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(100, 26);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // panel1
            //
            this.panel1.BackColor = SystemColors.Window;
            this.panel1.Controls.Add(this.textBoxFirstName);
            this.panel1.Controls.Add(this.labelNote);
            this.panel1.Controls.Add(this.textBoxUserName);
            this.panel1.Controls.Add(this.labelEmailAddress);
            this.panel1.Controls.Add(this.labelUserName);
            this.panel1.Controls.Add(this.textBoxEmailAddress);
            this.panel1.Controls.Add(this.textBoxPassword);
            this.panel1.Controls.Add(this.labelLastName);
            this.panel1.Controls.Add(this.labelPassword);
            this.panel1.Controls.Add(this.textBoxLastName);
            this.panel1.Controls.Add(this.textBoxConfirmPassword);
            this.panel1.Controls.Add(this.labelFirstName);
            this.panel1.Controls.Add(this.labelConfirmPassword);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(4, 4, 4, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(613, 261);
            this.panel1.TabIndex = 0;
            //
            // dialogPanelBorder
            //
            this.dialogPanelBorder.BackColor = SystemColors.ActiveBorder;
            this.dialogPanelBorder.Dock = DockStyle.Top;
            this.dialogPanelBorder.Location = new Point(0, 261);
            this.dialogPanelBorder.Margin = new Padding(4, 4, 4, 4);
            this.dialogPanelBorder.Name = "dialogPanelBorder";
            this.dialogPanelBorder.Size = new Size(613, 1);
            this.dialogPanelBorder.TabIndex = 1;
            //
            // FormUserAdd
            //
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(613, 309);
            this.Controls.Add(this.dialogPanelBorder);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUserAdd";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Add User";
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
