/*
 * Display-only licence dialog: the License setter fills two labels, and the update button raises
 * LicenseUpdateClicked for whoever subscribed, so the dialog itself changes nothing.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Shows the licence in force: its status, type and evaluation days. The update button asks
    /// the licensing coordinator to enter a new key.
    /// </summary>
    public partial class FormLicenseFeatures : Form
    {
        public delegate void UniversalHandler();

        public event UniversalHandler LicenseUpdateClicked;

        public FormLicenseFeatures()
        {
            InitializeComponent();
            Text = CoordinatorText.GetText(TextId.FormLicensedFeatures_Caption);
            buttonUpdateLicense.Text = CoordinatorText.GetText(TextId.FormLicensedFeatures_ButtonUpdateLicense);
            buttonClose.Text = CoordinatorText.GetText(TextId.Common_Close);
        }

        public License License
        {
            set
            {
                // With no licence, the type label shows the no-licence text and the days label is
                // blanked.
                if (value == null)
                {
                    labelLicenseType.Text = CoordinatorText.GetText(TextId.FormLicensedFeatures_StatusNoLicenseAvailable);
                    labelDaysRemaining.Text = string.Empty;
                    return;
                }
                labelLicenseType.Text = CoordinatorText.GetText(TextId.FormLicensedFeatures_LabelLicenseType) + " " + Builder.CoordinatorLicensingUi.LicenseStatusMessage;
                // Days appear only while evaluating: an evaluating licence with 12 days left shows
                // the caption, a space and 12; otherwise the label is empty.
                labelDaysRemaining.Text = value.IsEvaluating
                    ? CoordinatorText.GetText(TextId.FormLicensedFeatures_LabelEvaluationDaysRemaining) + " " + value.DaysRemainingInEvaluationPeriod
                    : string.Empty;
            }
        }

        private void buttonUpdateLicense_Click(object sender, EventArgs e)
        {
            // Raised only when at least one handler is attached; with none, the click does
            // nothing.
            if (LicenseUpdateClicked != null)
            {
                LicenseUpdateClicked();
            }
        }
    }
}
