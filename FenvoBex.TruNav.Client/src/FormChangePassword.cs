/*
 * Collects a new password for the user named in the window title; OK closes the dialog only when
 * the password is not blank and the confirmation matches it, after which the caller reads
 * Password.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for a user's new password twice: an administrator setting another user's password,
    /// or a user replacing a temporary password at login.
    /// </summary>
    public partial class FormChangePassword : Form
    {
        public FormChangePassword(string userName)
        {
            InitializeComponent();
            Text = CoordinatorText.GetText(TextId.FormLoginChangePassword_ChangePassword) + " - " + userName;
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Clearing first removes the mark left by an earlier failed attempt, so only the
            // current failure is shown.
            errorProvider.Clear();
            // Text of spaces only counts as blank, but an accepted password keeps any leading or
            // trailing spaces.
            if (textBoxPassword.Text.Trim().Length == 0)
            {
                errorProvider.SetError(textBoxPassword, CoordinatorText.GetText(TextId.FormLoginChangePassword_ErrorProviderPasswordRequired));
                return;
            }
            if (textBoxPassword.Text != textBoxConfirmPassword.Text)
            {
                errorProvider.SetError(textBoxConfirmPassword, CoordinatorText.GetText(TextId.InvalidPasswordConfirm));
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
