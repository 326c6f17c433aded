/*
 * Connects a CoordinatorLicensing instance to the Windows Forms license dialogs and turns its
 * license state into localized status text. The License property reads and writes the wrapped
 * instance directly, so every dialog step shares one license object. LicenseShowForm refreshes
 * that license from the data store and opens the features dialog. Clicking update there checks
 * admin rights, builds a candidate license and opens an update dialog, which re-validates on every
 * key or feature edit. If the key changed when the user confirms, it is copied back, stored and
 * activated.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorLicensingUi
    {
        /// <summary>
        /// Set once by the constructor and never null afterwards, so members dereference it without
        /// checks.
        /// </summary>
        private CoordinatorLicensing _coordinatorLicensing;

        /// <summary>
        /// Passes straight through to the wrapped instance, so an assignment here changes what
        /// LicenseStatusMessage and ExpirationWarningMessage report.
        /// </summary>
        public License License
        {
            get { return _coordinatorLicensing.License; }
            set { _coordinatorLicensing.License = value; }
        }

        public CoordinatorLicensingUi(CoordinatorLicensing coordinatorLicensing)
        {
            if (coordinatorLicensing == null) { throw new ArgumentNullException("CoordinatorLicensing"); }
            _coordinatorLicensing = coordinatorLicensing;
        }
        
        public void LicenseStartEvaluation()
        {
            _coordinatorLicensing.LicenseStartEvaluation();
        }

        public void LicenseValidate()
        {
            _coordinatorLicensing.LicenseValidate();
        }

        /// <summary>
        /// Exists only while LicenseShowForm is running; the update handler closes it by setting
        /// its DialogResult.
        /// </summary>
        private FormLicenseFeatures _formLicenseFeatures = null;
        /// <summary>
        /// Kept in a field so the key-change handlers can read the typed key and feature flag and
        /// write back the customer key and messages.
        /// </summary>
        private FormLicenseUpdate _formHelpLicenseUpdate = null;

        public DialogResult LicenseShowForm()
        {
            // The field is cleared after every dialog, so a fresh form is normally built and
            // subscribed on each call.
            if (_formLicenseFeatures == null)
            {
                _formLicenseFeatures = new FormLicenseFeatures();
            }

            _formLicenseFeatures.LicenseUpdateClicked += new FormLicenseFeatures.UniversalHandler(FormHelpLicensedFeatures_LicenseUpdateClicked);

            // Reloads the license from the data store through the License setter before display,
            // replacing whatever the wrapped instance held.
            License = Builder.CoordinatorDataStore.LicenseValidate();
            
            _formLicenseFeatures.License = License;

            // Blocks until the dialog closes; the update-click handler runs inside this call.
            var dialogResult = _formLicenseFeatures.ShowDialog();

            Builder.FormMain.Update();

            // Disposing and nulling here makes the next call start with a new form and a single
            // event subscription.
            _formLicenseFeatures.Dispose();
            _formLicenseFeatures = null;

            return dialogResult;
        }

        private void FormHelpLicensedFeatures_LicenseUpdateClicked()
        {
            if (_coordinatorLicensing == null)
            {
                throw new ArgumentNullException("_coordinatorLicensing");
            }
            License newLicense;
            string originalLicenseKey;

            // Without Administrator membership, a warning is shown and the features dialog is
            // closed as cancelled.
            if (!IsUserAdministrator())
            {
                string message = String.Format(CoordinatorText.GetText(TextId.MsgUpdateLicensePermissionError));

                string caption = CoordinatorText.GetText(TextId.MessageBoxCaptionWarning);

                MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Setting DialogResult on a modal form closes it, and ShowDialog in
                // LicenseShowForm then returns Cancel.
                _formLicenseFeatures.DialogResult = DialogResult.Cancel;
                return;
            }

            if (License == null)
            {
                License = new License();
                License.LicenseKey = _coordinatorLicensing.Key1;
                License.ComputerId = _coordinatorLicensing.ComputerId;
            }

            // A rejected license is edited in place; otherwise a copy with the pro feature enabled
            // and a freshly derived customer key is edited, leaving License untouched if the user
            // cancels.
            if (License.Status == LicenseStatus.IsRejected)
            {
                newLicense = License;
            }
            else
            {
                newLicense = new License();
                newLicense.LicenseKey = License.LicenseKey;
                newLicense.ComputerId = License.ComputerId;
                newLicense.IsFeatureProEnabled = true;
                newLicense.CustomerKey = _coordinatorLicensing.CustomerKeyGet(newLicense);
                newLicense.Status = License.Status;
            }

            _formHelpLicenseUpdate = new FormLicenseUpdate();
            _formHelpLicenseUpdate.License = newLicense;
            // Both events go to the same handler, so editing the key or toggling the feature
            // re-derives the customer key and re-validates.
            _formHelpLicenseUpdate.LicenseChanged += new FormLicenseUpdate.UniversalHandler(FormHelpLicenseUpdate_LicenseKeysChanged);
            _formHelpLicenseUpdate.FeaturesChanged += new FormLicenseUpdate.UniversalHandler(FormHelpLicenseUpdate_LicenseKeysChanged);

            // Kept to tell whether the user entered a different key before anything is written
            // back.
            originalLicenseKey = newLicense.LicenseKey;

            // Cancelling the update dialog closes the features dialog as cancelled too.
            if (_formHelpLicenseUpdate.ShowDialog() != DialogResult.OK)
            {
                _formLicenseFeatures.DialogResult = DialogResult.Cancel;
                return;
            }

            // license key was not changed
            if (originalLicenseKey == _formHelpLicenseUpdate.LicenseKey)
            {
                // A feature toggle with the same key returns here, so nothing is stored.
                return;
            }

            // The shared License receives the typed key and the customer key that the change
            // handler last derived. Next it is stored with CustomerKeySet, then activated, and
            // only then shown again in the features form.
            License.LicenseKey = _formHelpLicenseUpdate.LicenseKey;
            License.CustomerKey = _formHelpLicenseUpdate.CustomerKey;

            _coordinatorLicensing.CustomerKeySet(License);
            _coordinatorLicensing.LicenseValidateAndActivate();
            _formLicenseFeatures.License = License;

            // In standalone mode the navigator is told about the license change directly.
            if (Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                Builder.CoordinatorNavigator.CoordinatorDataStore_LicenseChanged();
            }
        }

        /// <summary>
        /// Any exception from deriving or validating is logged and shown in the dialog and a
        /// message box, so a bad key cannot escape the form's event.
        /// </summary>
        private void FormHelpLicenseUpdate_LicenseKeysChanged()
        {
            try
            {
                DoFormHelpLicenseUpdate_LicenseKeysChanged();
            }
            catch (Exception error)
            {
                CoordinatorLogging.LogError("Couldn't process license key", error);
                _formHelpLicenseUpdate.MessageError = CoordinatorText.GetText(TextId.MsgLicenseKeyInvalid);
                string message = String.Format(CoordinatorText.GetText(TextId.MsgCouldNotValidateLicenseKey), error.Message);
                string caption = CoordinatorText.GetText(TextId.MessageBoxCaptionMessage);
                MessageBox.Show(message, caption);
            }
        }

        /// <summary>
        /// Builds a throwaway license from the dialog's current key and feature flag plus this
        /// machine's ComputerId. It derives the customer key and pushes it to the dialog, so
        /// confirming carries a matching key pair.
        /// </summary>
        private void DoFormHelpLicenseUpdate_LicenseKeysChanged()
        {
            License newLicense = new License();
            newLicense.LicenseKey = _formHelpLicenseUpdate.LicenseKey;
            newLicense.ComputerId = _coordinatorLicensing.ComputerId;
            newLicense.IsFeatureProEnabled = _formHelpLicenseUpdate.IsFeatureEnabled;
            newLicense.CustomerKey = _coordinatorLicensing.CustomerKeyGet(newLicense);
            _formHelpLicenseUpdate.CustomerKey = newLicense.CustomerKey;

            string message = string.Empty;

            // On failure, IsLicenseKeyValid fills message by reference, and that reason is logged
            // as a warning.
            if (_coordinatorLicensing.IsLicenseKeyValid(newLicense.LicenseKey, newLicense.CustomerKey, ref message))
            {
                _formHelpLicenseUpdate.MessageStatus = CoordinatorText.GetText(TextId.MsgLicenseKeyActive);
            }
            else
            {
                CoordinatorLogging.LogWarning(message);
                _formHelpLicenseUpdate.MessageError = CoordinatorText.GetText(TextId.MsgLicenseKeyInvalid);
            }
        }

        /// <summary>
        /// Returns the unknown-status text when no license is loaded; any status without its own
        /// case falls back to its enum name.
        /// </summary>
        public string LicenseStatusMessage
        {
            get
            {
                if (_coordinatorLicensing.License == null)
                {
                    return CoordinatorText.GetText(TextId.MsgLicenseStatusUnknown);
                }

                switch (_coordinatorLicensing.License.Status)
                {
                    case LicenseStatus.IsActive:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsActive);
                    case LicenseStatus.IsExpired:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsExpired);
                    case LicenseStatus.IsExpiringSoon:
                        // This text may be null, because ExpirationWarningMessage returns null for
                        // a permanent license.
                        return ExpirationWarningMessage;
                    case LicenseStatus.IsEvaluating:
                        return String.Format(CoordinatorText.GetText(TextId.MsgLicenseStatusIsEvaluating), _coordinatorLicensing.License.DaysTotalInEvaluationPeriod);
                    case LicenseStatus.IsInvalid:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsInvalid);
                    case LicenseStatus.IsKeyInvalid:
                        return CoordinatorText.GetText(TextId.MsgLicenseKeyInvalid);
                    case LicenseStatus.IsLocked:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsLocked);
                    case LicenseStatus.IsNotActivated:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsNotActivated);
                    case LicenseStatus.IsNotEvaluated:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsNotEvaluated);
                    case LicenseStatus.IsPermanent:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsPermanent);
                    case LicenseStatus.IsPreEvaluation:
                        return CoordinatorText.GetText(TextId.MsgLicenseKeyIsPreEvaluation);
                    case LicenseStatus.IsRejected:
                        return CoordinatorText.GetText(TextId.MsgLicenseStatusIsRejected);
                    default:
                        return _coordinatorLicensing.License.Status.ToString();
                }
            }
        }

        /// <summary>
        /// Reads the wrapped license without a null check, so it needs a loaded license. Checks run
        /// in order: permanent, then expired, invalid or locked, then evaluating, then everything
        /// else.
        /// </summary>
        public string ExpirationWarningMessage
        {
            get
            {
                License license = _coordinatorLicensing.License;
                if (license.IsPermanent)
                {
                    return null;
                }

                // Expired, invalid and locked licenses all show the evaluation-period text rather
                // than a status of their own.
                if ((license.IsExpired) || (license.IsInvalid) || (license.IsLocked))
                {
                    return String.Format(CoordinatorText.GetText(TextId.MsgLicenseStatusIsEvaluating), license.DaysTotalInEvaluationPeriod);
                }

                if (license.IsEvaluating || license.IsPreEvaluation)
                {
                    // Picks the text from the days remaining. With 1 day left the expiring-soon
                    // text is shown. With 30 total and 5 left, the days-left text is formatted
                    // with 30 and 5. With 0 or fewer, it falls through to the plain evaluation
                    // text.
                    if (license.DaysRemainingInEvaluationPeriod == 1)
                    {
                        return String.Format(CoordinatorText.GetText(TextId.MsgEvaluationIsSoonExpiring), license.DaysTotalInEvaluationPeriod);
                    }

                    if (license.DaysRemainingInEvaluationPeriod > 1)
                    {
                        return String.Format(CoordinatorText.GetText(TextId.MsgEvaluationDaysLeft), license.DaysTotalInEvaluationPeriod, license.DaysRemainingInEvaluationPeriod);
                    }

                    return String.Format(CoordinatorText.GetText(TextId.MsgLicenseStatusIsEvaluating), license.DaysTotalInEvaluationPeriod);
                }

                // Any other status is formatted into the expiring text by its enum name.
                return String.Format(CoordinatorText.GetText(TextId.MsgLicenseIsExpiring), license.Status);
            }
        }

        /// <summary>
        /// Reports whether the current Windows identity is in the built-in Administrators role; any
        /// exception is logged and yields false.
        /// </summary>
        public bool IsUserAdministrator()
        {
            bool isAdmin = false;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException error)
            {
                isAdmin = false;
                CoordinatorLogging.LogError("Couldn't update license", error);
            }
            catch (Exception error)
            {
                isAdmin = false;
                CoordinatorLogging.LogError("Couldn't update license", error);
            }

            return isAdmin;
        }
    }
}
