/*
 * Wizard page offering standalone or client-server mode as two radio buttons, with standalone
 * checked by default in the designer and the choice exposed as one boolean.
 */
using CustomActionLibrary;

namespace SetupUi
{
    public partial class Form4_Configuration : FormWithNavigationButtons
    {
        public Form4_Configuration()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form4_ConfigurationBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form4_ConfigurationDescription);
            this.radioButtonStandalone.Text = CoordinatorText.GetText(TextId.Form4_ConfigurationStandaloneMode);
            this.labelStandalone.Text = CoordinatorText.GetText(TextId.Form4_ConfigurationStandaloneModeInstructions);
            this.radioButtonClientServer.Text = CoordinatorText.GetText(TextId.Form4_ConfigurationClientServerMode);
            this.labelClientServer.Text = CoordinatorText.GetText(TextId.Form4_ConfigurationClientServerModeInstructions);
        }

        public bool IsStandAloneMode
        {
            get { return this.radioButtonStandalone.Checked; }
            set
            {
                // Both buttons are set so that false really selects client-server; clearing only
                // the standalone button would leave neither checked, and the getter reads only
                // that button.
                this.radioButtonStandalone.Checked = value;
                this.radioButtonClientServer.Checked = !value;
            }
        }
    }
}
