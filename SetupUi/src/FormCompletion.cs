/*
 * The coordinator fills this page through write-only members: ShowCaption stores the caption and
 * its color, while Message, ErrorMessage and ShowSuccessIcon go straight to their controls. Back
 * and Next are hidden, Cancel reads Close, and clicking the log link, which stays hidden until
 * something shows it through its public field, raises ViewInstallationLog.
 */
using System.Drawing;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The last page: the outcome, any error, and a link to the installation log. Its Cancel button
    /// is the Close button.
    /// </summary>
    public partial class FormCompletion : FormWithNavigationButtons
    {
        public event UniversalHandler ViewInstallationLog;

        public FormCompletion()
        {
            InitializeComponent();
            this.buttonBack.Visible = false;
            this.buttonNext.Visible = false;
            this.buttonCancel.Text = CoordinatorText.GetText(TextId.Common_ButtonClose);
            this.linkLabelViewInstallationLog.Text = "View installation log";
        }

        public void ShowCaption(string caption, Color color)
        {
            // Stores both values in the base properties; nothing is redrawn here.
            this.Caption = caption;
            this.CaptionColor = color;
        }

        public string Message
        {
            set { this.labelMessage.Text = value; }
        }

        public string ErrorMessage
        {
            set { this.labelErrorMessage.Text = value; }
        }

        public bool ShowSuccessIcon
        {
            set { this.pictureBoxSuccess.Visible = value; }
        }

        private void linkLabelViewInstallationLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // With no subscriber the event is null and invoking it would throw, so the click is
            // ignored.
            if (ViewInstallationLog == null) return;
            ViewInstallationLog();
        }
    }
}
