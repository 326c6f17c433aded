using System;
using System.Configuration;
using System.Windows.Forms;

namespace TestFixture
{
    /// <summary>
    /// Asks for the test fixture's password (appSettings "Password" in TestFixture.exe.config).
    /// A wrong password keeps the dialog open; Cancel closes it with DialogResult.Cancel.
    /// </summary>
    public partial class FormPassword : Form
    {
        public FormPassword()
        {
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (textBoxPassword.Text == ConfigurationManager.AppSettings["Password"])
            {
                DialogResult = DialogResult.OK;
                return;
            }
            labelError.Text = "Wrong password.";
            textBoxPassword.SelectAll();
            textBoxPassword.Focus();
        }
    }
}
