using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// Typical installation goes straight to the confirmation with detected settings; custom walks
    /// through folder, configuration and database pages.
    /// </summary>
    public partial class Form2_TypeOfInstallation : FormWithNavigationButtons
    {
        public Form2_TypeOfInstallation()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Common_ApplicationName);
            this.radioButtonTypical.Text = "Typical";
            this.labelTypical.Text = CoordinatorText.GetText(TextId.Form2_TypicalDescription);
            this.radioButtonCustom.Text = "Custom";
            this.labelCustom.Text = CoordinatorText.GetText(TextId.Form2_AdvancedDescription);
        }

        public bool IsTypical
        {
            get { return this.radioButtonTypical.Checked; }
        }
    }
}
