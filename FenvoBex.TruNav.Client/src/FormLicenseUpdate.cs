/*
 * Dialog for entering a licence key, with a read-only customer key box and one feature check box.
 * The caller fills it through License and listens to LicenseChanged and FeaturesChanged. It
 * answers by writing CustomerKey and either MessageError or MessageStatus, and after OK it reads
 * LicenseKey and IsFeatureEnabled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Takes a new licence key. Each change of the key or of the feature choice is reported, so
    /// the licensing coordinator can derive the customer key and say whether the key is valid.
    /// </summary>
    public partial class FormLicenseUpdate : Form
    {
        public delegate void UniversalHandler();

        public event UniversalHandler LicenseChanged;
        public event UniversalHandler FeaturesChanged;

        public FormLicenseUpdate()
        {
            InitializeComponent();
            Text = CoordinatorText.GetText(TextId.FormLicenseUpdate_Caption);
            labelInstructions.Text = CoordinatorText.GetText(TextId.FormLicenseUpdate_Instructions);
            labelLicenseKey.Text = CoordinatorText.GetText(TextId.FormLicenseUpdate_LicenseKey);
            labelCustomerKey.Text = CoordinatorText.GetText(TextId.FormLicenseUpdate_CustomerKey);
            checkBoxFeaturePro.Text = CoordinatorText.GetText(TextId.FormLicenseUpdate_GroupBoxLicensedFeatures);
            buttonOk.Text = CoordinatorText.GetText(TextId.Common_OK);
            buttonCancel.Text = CoordinatorText.GetText(TextId.Common_Cancel);
        }

        public License License
        {
            set
            {
                // Setting Checked here does not raise FeaturesChanged, because that event also
                // needs the check box to have focus.
                textBoxLicenseKey.Text = value.LicenseKey;
                textBoxCustomerKey.Text = value.CustomerKey;
                checkBoxFeaturePro.Checked = value.IsFeatureProEnabled;
            }
        }

        public string LicenseKey
        {
            // Trimmed, so spaces around a pasted key are dropped; CustomerKey is returned exactly
            // as it stands in its box.
            get { return textBoxLicenseKey.Text.Trim(); }
        }

        public string CustomerKey
        {
            get { return textBoxCustomerKey.Text; }
            set { textBoxCustomerKey.Text = value; }
        }

        public bool IsFeatureEnabled
        {
            get { return checkBoxFeaturePro.Checked; }
        }

        public string MessageError
        {
            set
            {
                // Error and status share one label, so whichever setter runs last decides both the
                // text and its colour.
                labelMessage.ForeColor = Color.Red;
                labelMessage.Text = value;
            }
        }

        public string MessageStatus
        {
            set
            {
                labelMessage.ForeColor = SystemColors.ControlText;
                labelMessage.Text = value;
            }
        }

        private void textBoxLicenseKey_Leave(object sender, EventArgs e)
        {
            // Leave fires whenever focus leaves the key box, so LicenseChanged is raised even when
            // the key did not change.
            if (LicenseChanged != null)
            {
                LicenseChanged();
            }
        }

        private void checkBoxFeaturePro_CheckedChanged(object sender, EventArgs e)
        {
            // The focus test keeps the event to changes made by the user, so code that sets
            // Checked does not raise it.
            if (FeaturesChanged != null && checkBoxFeaturePro.Focused)
            {
                FeaturesChanged();
            }
        }
    }
}
