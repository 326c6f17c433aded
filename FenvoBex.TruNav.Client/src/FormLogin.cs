/*
 * Builds a login dialog whose labels come from CoordinatorText and applies the coordinator's theme
 * on load when one is set. Pressing the login button raises LoginClicked with the trimmed user
 * name and the password as typed, under a wait cursor. The handler reports back through
 * ErrorMessage or StatusMessage, which both write the same status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Asks for the user name and password. The login coordinator checks them when the login
    /// button is pressed and closes the form with OK once they are accepted.
    /// </summary>
    public partial class FormLogin : Form
    {
        public delegate void LoginHandler(string userName, string password);

        /// <summary>
        /// Raised synchronously on the UI thread, so the form stays busy until every handler
        /// returns.
        /// </summary>
        public event LoginHandler LoginClicked;

        public FormLogin()
        {
            InitializeComponent();
            Text = Application.ProductName;
            labelUserName.Text = CoordinatorText.GetText(TextId.Common_UserName);
            labelPassword.Text = CoordinatorText.GetText(TextId.Common_Password);
            buttonLogin.Text = CoordinatorText.GetText(TextId.FormLogin_ButtonLogin);
            buttonCancel.Text = CoordinatorText.GetText(TextId.Common_Cancel);
            // This caption is replaced by the theme's application name in OnLoad when a theme is
            // set.
            labelAppName.Text = Application.ProductName;
        }

        public string ErrorMessage
        {
            set
            {
                labelStatus.ForeColor = Color.Red;
                labelStatus.Text = value;
                // Selecting and focusing the password lets the user retype it at once after a
                // failed attempt.
                textBoxPassword.SelectAll();
                textBoxPassword.Focus();
            }
        }

        public string StatusMessage
        {
            set
            {
                // The form's own fore color undoes the red left by a previous ErrorMessage.
                labelStatus.ForeColor = ForeColor;
                labelStatus.Text = value;
                // Refresh repaints the label immediately, so the message shows even while a
                // LoginClicked handler keeps the UI thread busy.
                labelStatus.Refresh();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Builder.CoordinatorTheme.HasTheme)
            {
                BackColor = Builder.CoordinatorTheme.Theme.LoginBackgroundColor.Color;
                labelAppName.Text = Builder.CoordinatorTheme.Theme.ApplicationName;
                pictureBoxLogo.Image = Builder.CoordinatorTheme.Theme.LoginLogo;
            }
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing, not even the wait cursor.
            if (LoginClicked == null)
            {
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // Only the user name is trimmed; leading or trailing spaces in the password are
                // kept.
                LoginClicked(textBoxUserName.Text.Trim(), textBoxPassword.Text);
            }
            finally
            {
                // The finally restores the cursor even when a handler throws; the exception still
                // propagates.
                Cursor = Cursors.Default;
            }
        }

        private void checkBoxShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the password as plain text; unchecked masks it again.
            textBoxPassword.UseSystemPasswordChar = !checkBoxShowPassword.Checked;
        }
    }
}
