/*
 * Shows the server settings held in Builder.CoordinatorSettings.Server.Business and writes them
 * back. Populate copies the stored values into the controls, IsValid checks the help link, and
 * SaveState copies the controls back, trimming every text field except the password. The task
 * buttons only raise events, so whoever subscribes does the backup, restore, export or import;
 * with no subscriber a click does nothing. The test e-mail reads the SMTP values straight from the
 * controls, so unsaved edits are what get tested.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The server tab of the settings: e-mail (SMTP), permission model, password complexity and
    /// custom help link, plus the server tasks (database backup and restore, export and import of
    /// the navigator's nodes), which the coordinators carry out, and a test e-mail sent with the
    /// SMTP values on the page.
    /// </summary>
    public partial class ServerSettings : UserControl
    {
        public delegate void UniversalHandler();

        /// <summary>
        /// Each event is raised with no arguments and is null until a handler is attached, which
        /// the click handlers check before calling.
        /// </summary>
        public event UniversalHandler ServerTasksDatabaseBackup;
        public event UniversalHandler ServerTasksDatabaseRestore;
        public event UniversalHandler ServerTasksExportNavigatorNodes;
        public event UniversalHandler ServerTasksImportNavigatorNodes;

        public ServerSettings()
        {
            InitializeComponent();
            // The permission model list holds only these two values, while the complexity list
            // below takes every value of its enum.
            comboBoxPermissionModel.DataSource = new[] { PermissionsModelEnum.Simple, PermissionsModelEnum.Advanced };
            comboBoxComplexity.DataSource = Enum.GetValues(typeof(AuthenticationComplexityEnum));
        }

        public bool IsPermissionModelAdvanced
        {
            // Reads the stored settings, not the combo box, so a selection changed on the page
            // counts only after SaveState.
            get { return Builder.CoordinatorSettings.Server.Business.PermissionModel == PermissionsModelEnum.Advanced; }
        }

        public void Populate()
        {
            var business = Builder.CoordinatorSettings.Server.Business;
            textBoxSmtpAddress.Text = business.SmtpAddress;
            // The port control accepts only 0 to 65535 (the default minimum and the maximum set in
            // the designer); a stored port outside that range makes this assignment throw.
            numericUpDownSmtpPort.Value = business.SmtpPort;
            textBoxSmtpUsername.Text = business.SmtpUsername;
            textBoxSmtpPassword.Text = business.SmtpPassword;
            checkBoxSmtpSsl.Checked = business.SmtpSsl;
            comboBoxPermissionModel.SelectedItem = business.PermissionModel;
            comboBoxComplexity.SelectedItem = business.AuthenticationComplexity;
            textBoxCustomHelpTitle.Text = business.CustomHelpTitle;
            textBoxCustomHelpLink.Text = business.CustomHelpLink;
        }

        /// <summary>
        /// A custom help link must be an absolute address.
        /// </summary>
        public bool IsValid()
        {
            // Clearing first removes the icon left by an earlier failed check once the link has
            // been corrected.
            errorProvider.SetError(textBoxCustomHelpLink, string.Empty);
            string link = textBoxCustomHelpLink.Text.Trim();
            // An empty link is allowed; a value with no scheme, such as a bare host name, is not
            // absolute and fails.
            if (link.Length > 0 && !Uri.IsWellFormedUriString(link, UriKind.Absolute))
            {
                errorProvider.SetError(textBoxCustomHelpLink, "Not a valid address");
                return false;
            }
            return true;
        }

        public void SaveState()
        {
            var business = Builder.CoordinatorSettings.Server.Business;
            business.SmtpAddress = textBoxSmtpAddress.Text.Trim();
            business.SmtpPort = (int)numericUpDownSmtpPort.Value;
            business.SmtpUsername = textBoxSmtpUsername.Text.Trim();
            // The password is stored as typed, without trimming, so leading or trailing spaces are
            // kept.
            business.SmtpPassword = textBoxSmtpPassword.Text;
            business.SmtpSsl = checkBoxSmtpSsl.Checked;
            business.PermissionModel = (PermissionsModelEnum)comboBoxPermissionModel.SelectedItem;
            business.AuthenticationComplexity = (AuthenticationComplexityEnum)comboBoxComplexity.SelectedItem;
            business.CustomHelpTitle = textBoxCustomHelpTitle.Text.Trim();
            business.CustomHelpLink = textBoxCustomHelpLink.Text.Trim();
        }

        private void buttonBackup_Click(object sender, EventArgs e)
        {
            if (ServerTasksDatabaseBackup != null) ServerTasksDatabaseBackup();
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            if (ServerTasksDatabaseRestore != null) ServerTasksDatabaseRestore();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            if (ServerTasksExportNavigatorNodes != null) ServerTasksExportNavigatorNodes();
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            if (ServerTasksImportNavigatorNodes != null) ServerTasksImportNavigatorNodes();
        }

        private void buttonTestEmail_Click(object sender, EventArgs e)
        {
            var form = new FormTestEmail();
            // Cancelling the recipient dialog sends nothing.
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // Any send error, such as an unreachable server or a rejected recipient, is caught
                // and shown in a message box instead of leaving the handler.
                Builder.CoordinatorEmail.SendTestMessage(form.Recipient.Trim(), textBoxSmtpAddress.Text.Trim(), (int)numericUpDownSmtpPort.Value,
                    textBoxSmtpUsername.Text.Trim(), textBoxSmtpPassword.Text, checkBoxSmtpSsl.Checked);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.EmailSendError), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
