/*
 * Dialog that edits a website's title and address. The constructor copies the held Website's
 * values into the text boxes. OK validates both fields and, only if both pass, writes the trimmed
 * text back into the held Website and sets DialogResult. The parameterless constructor starts from
 * a new Website. After OK the caller reads the result through the Website property.
 */
using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Edits a website's title and address; Website holds the result once the user presses OK.
    /// </summary>
    public partial class FormWebsiteConfigure : Form
    {
        private Website _website;

        public FormWebsiteConfigure()
            : this(new Website())
        {
        }

        public FormWebsiteConfigure(Website website)
        {
            InitializeComponent();
            _website = website;
            textBoxTitle.Text = website.Title;
            textBoxUrl.Text = website.Url;
        }

        public Website Website
        {
            get { return _website; }
        }

        /// <summary>
        /// Both fields are required; the address must be an absolute URI.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Clearing first removes error marks left from an earlier attempt whose fields are now
            // valid.
            errorProvider.Clear();
            bool valid = true;
            if (textBoxTitle.Text.Trim().Length == 0)
            {
                errorProvider.SetError(textBoxTitle, CoordinatorText.GetText(TextId.Title));
                valid = false;
            }
            if (!Uri.IsWellFormedUriString(textBoxUrl.Text.Trim(), UriKind.Absolute))
            {
                errorProvider.SetError(textBoxUrl, CoordinatorText.GetText(TextId.WarningInvalidIpOrDnsAddress));
                valid = false;
            }
            if (!valid)
            {
                return;
            }
            _website.Title = textBoxTitle.Text.Trim();
            _website.Url = textBoxUrl.Text.Trim();
            // buttonOk has no DialogResult of its own, so invalid input keeps the dialog open;
            // setting DialogResult here closes a modal dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
