/*
 * Edits the server's notification settings: two e-mail addresses, how many days notifications are
 * kept, and which kinds of notification trigger an e-mail. Populate copies the values from
 * Builder.CoordinatorSettings.Server.Service into the controls, IsValid marks bad addresses with
 * the error provider, and SaveState writes the controls back into the same settings object.
 * SaveState does not validate by itself, so checking IsValid is left to the caller.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The notifications tab of the settings: who the server e-mails about which device
    /// notifications, and how long notifications are kept.
    /// </summary>
    public partial class Notifications : UserControl
    {
        public Notifications()
        {
            InitializeComponent();
        }

        public void Populate()
        {
            var service = Builder.CoordinatorSettings.Server.Service;
            textBoxPrimaryEmail.Text = service.NotificationProcessor_PrimaryEmail;
            textBoxAlternateEmail.Text = service.NotificationProcessor_AlternateEmail;
            // The life span in days is capped at the control's Maximum of 100000, because
            // NumericUpDown throws when Value is set above Maximum; a span of 200000 days shows as
            // 100000.
            numericUpDownLifeSpan.Value = Math.Min(numericUpDownLifeSpan.Maximum, (decimal)service.NotificationProcessor_NotificationLifeSpan.TotalDays);
            checkBoxEmailOnAlarm.Checked = service.NotificationProcessor_EmailOnAlarm;
            checkBoxEmailOnVideoLoss.Checked = service.NotificationProcessor_EmailOnVideoLoss;
            checkBoxEmailOnMotion.Checked = service.NotificationProcessor_EmailOnMotion;
            checkBoxEmailOnDiskFull.Checked = service.NotificationProcessor_EmailOnDiskFull;
            checkBoxEmailOnDiskFailure.Checked = service.NotificationProcessor_EmailOnDiskFailure;
            checkBoxEmailOnVcaAlarm.Checked = service.NotificationProcessor_EmailOnVcaAlarm;
            checkBoxEmailOnCameraTampering.Checked = service.NotificationProcessor_EmailOnCameraTampering;
            checkBoxEmailOnTrulogix.Checked = service.NotificationProcessor_EmailOnTrulogix;
            checkBoxEmailOnAccessPortal.Checked = service.NotificationProcessor_EmailOnAccessPortal;
            checkBoxEmailOnDeviceOnOffLine.Checked = service.NotificationProcessor_EmailOnDeviceOnOffLine;
        }

        /// <summary>
        /// E-mail addresses, where given, must hold an @.
        /// </summary>
        public bool IsValid()
        {
            // The non-short-circuit & checks both boxes, so each gets its error icon set or
            // cleared even when the first is invalid.
            return IsEmailValid(textBoxPrimaryEmail) & IsEmailValid(textBoxAlternateEmail);
        }

        private bool IsEmailValid(TextBox textBox)
        {
            // Surrounding spaces are ignored; an empty box counts as valid, and any text holding
            // an @, even a@, passes.
            string email = textBox.Text.Trim();
            bool isValid = email.Length == 0 || email.Contains("@");
            // An empty error string clears an icon left by an earlier failed check.
            errorProvider.SetError(textBox, isValid ? string.Empty : "Not a valid e-mail address");
            return isValid;
        }

        public void SaveState()
        {
            var service = Builder.CoordinatorSettings.Server.Service;
            // Addresses are saved trimmed, matching what IsEmailValid checked.
            service.NotificationProcessor_PrimaryEmail = textBoxPrimaryEmail.Text.Trim();
            service.NotificationProcessor_AlternateEmail = textBoxAlternateEmail.Text.Trim();
            // The day count becomes a TimeSpan again, so 7 in the box saves as seven days.
            service.NotificationProcessor_NotificationLifeSpan = TimeSpan.FromDays((double)numericUpDownLifeSpan.Value);
            service.NotificationProcessor_EmailOnAlarm = checkBoxEmailOnAlarm.Checked;
            service.NotificationProcessor_EmailOnVideoLoss = checkBoxEmailOnVideoLoss.Checked;
            service.NotificationProcessor_EmailOnMotion = checkBoxEmailOnMotion.Checked;
            service.NotificationProcessor_EmailOnDiskFull = checkBoxEmailOnDiskFull.Checked;
            service.NotificationProcessor_EmailOnDiskFailure = checkBoxEmailOnDiskFailure.Checked;
            service.NotificationProcessor_EmailOnVcaAlarm = checkBoxEmailOnVcaAlarm.Checked;
            service.NotificationProcessor_EmailOnCameraTampering = checkBoxEmailOnCameraTampering.Checked;
            service.NotificationProcessor_EmailOnTrulogix = checkBoxEmailOnTrulogix.Checked;
            service.NotificationProcessor_EmailOnAccessPortal = checkBoxEmailOnAccessPortal.Checked;
            service.NotificationProcessor_EmailOnDeviceOnOffLine = checkBoxEmailOnDeviceOnOffLine.Checked;
        }
    }
}
