/*
 * Wizard page collecting a SQL Server instance name, an optional SQL Server login, and a place to
 * show an error. Callers read the values through the properties and push an error text back
 * through ErrorMessage; Browse fills the instance name from a modal list, and the checkbox enables
 * or disables the login fields.
 */
using System;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The SQL Server instance and the credentials used to reach it; Browse lists the instances
    /// found on this machine and the network.
    /// </summary>
    public partial class Form6_ClientServerSelectSqlServerInstance : FormWithNavigationButtons
    {
        public Form6_ClientServerSelectSqlServerInstance()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form7_ClientServerSelectSqlServerInstanceBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form7_ClientServerSelectSqlServerInstanceDescription);
            this.labelSqlServerInstance.Text = CoordinatorText.GetText(TextId.Form7_ClientServerSelectSqlServerInstanceSqlServerInstance);
            this.buttonBrowse.Text = CoordinatorText.GetText(TextId.Common_ButtonBrowse);
            // These three texts are fixed English strings, not looked up through CoordinatorText.
            this.checkBoxSqlServerAuthentication.Text = "SQL Server authentication";
            this.labelUsername.Text = "User name";
            this.labelPassword.Text = "Password";
        }

        public string SqlServerInstanceName
        {
            get { return this.textBoxSqlServerInstance.Text; }
            set { this.textBoxSqlServerInstance.Text = value; }
        }

        public string Username
        {
            // Disabling the field does not clear it, so this returns whatever was typed even when
            // SQL Server authentication is off.
            get { return this.textBoxUsername.Text; }
        }

        public string Password
        {
            get { return this.textBoxPassword.Text; }
        }

        public bool UseSqlServerAuthentication
        {
            get { return this.checkBoxSqlServerAuthentication.Checked; }
        }

        public string ErrorMessage
        {
            // Write-only; the text shows in the label the designer colours red, and an empty
            // string blanks it.
            set { this.labelErrorMessage.Text = value; }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (var form = new FormListOfSqlServerInstances())
            {
                // The name is replaced only on OK with a non-null selection; otherwise the typed
                // name stays.
                if (form.ShowDialog() == DialogResult.OK && form.CurrentItemSelectedSelected != null)
                    this.SqlServerInstanceName = form.CurrentItemSelectedSelected;
            }
        }

        private void checkBoxSqlServerAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxUsername.Enabled = this.checkBoxSqlServerAuthentication.Checked;
            this.textBoxPassword.Enabled = this.checkBoxSqlServerAuthentication.Checked;
        }
    }
}
