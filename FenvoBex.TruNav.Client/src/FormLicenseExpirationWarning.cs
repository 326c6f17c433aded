/*
 * Shows a licence expiry message with an OK button and a check box that can be hidden; the caller
 * sets Message and the check box visibility, shows the dialog, then reads DontWarnMeAgain.
 */
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Warns that the licence runs out; during an evaluation the user may ask not to be warned
    /// again.
    /// </summary>
    public partial class FormLicenseExpirationWarning : Form
    {
        public FormLicenseExpirationWarning()
        {
            InitializeComponent();
            Text = CoordinatorText.GetText(TextId.FormLicenseExpirationWarning_Caption);
            checkBoxDontWarnMeAgain.Text = CoordinatorText.GetText(TextId.FormLicenseExpirationWarning_CheckBoxDontWarnMeAgain);
            buttonOk.Text = CoordinatorText.GetText(TextId.Common_OK);
        }

        /// <summary>
        /// Hiding the check box does not clear it, so DontWarnMeAgain still returns its last state.
        /// </summary>
        public bool ShowCheckBoxDontWarnMeAgain
        {
            set { checkBoxDontWarnMeAgain.Visible = value; }
        }

        public string Message
        {
            set { labelMessage.Text = value; }
        }

        public bool DontWarnMeAgain
        {
            get { return checkBoxDontWarnMeAgain.Checked; }
            set { checkBoxDontWarnMeAgain.Checked = value; }
        }
    }
}
