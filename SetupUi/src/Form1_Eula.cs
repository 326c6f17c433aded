using System;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The first page of an installation: Next stays disabled until the licence is accepted.
    /// </summary>
    public partial class Form1_Eula : FormWithNavigationButtons
    {
        public Form1_Eula()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form1_WelcomeBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form2_EulaBanner);
            this.checkBoxAccept.Text = CoordinatorText.GetText(TextId.Form2_EulaAccept);
            this.buttonBack.Visible = false;
            this.buttonNext.Enabled = false;
        }

        private void checkBoxAccept_CheckedChanged(object sender, EventArgs e)
        {
            this.buttonNext.Enabled = this.checkBoxAccept.Checked;
        }
    }
}
