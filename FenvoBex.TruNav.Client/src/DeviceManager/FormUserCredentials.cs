/*
 * A modal dialog that shows a device's model and address, prefills its stored credentials, and
 * after OK returns the edited user name and password and the shared-password choice through
 * read-only properties.
 */
using System;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// Asks for a device's user name and password; with several devices, whether to use the same
    /// password for the others.
    /// </summary>
    public partial class FormUserCredentials : Form
    {
        public FormUserCredentials()
        {
            InitializeComponent();
            // Stays hidden unless a caller sets EnableSavePassword to true.
            checkBoxSavePassword.Visible = false;
        }

        public Device Device
        {
            set
            {
                // Trim drops the separating space when the model or address is empty; the setter
                // needs a non-null device.
                labelDevice.Text = string.Format("{0} {1}", value.Model, value.IPAddress).Trim();
                textBoxUsername.Text = value.Username;
                textBoxPassword.Text = value.Password;
            }
        }

        public bool EnableSavePassword
        {
            set { checkBoxSavePassword.Visible = value; }
        }

        public string Username
        {
            get { return textBoxUsername.Text; }
        }

        public string Password
        {
            get { return textBoxPassword.Text; }
        }

        public bool SavePassword
        {
            get { return checkBoxSavePassword.Checked; }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal dialog; Cancel needs no handler because its
            // button already carries DialogResult.Cancel.
            DialogResult = DialogResult.OK;
        }
    }
}
