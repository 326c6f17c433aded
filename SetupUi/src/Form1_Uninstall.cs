using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The first page when the product is already installed; the data (database, settings) is
    /// removed only when the user ticks it.
    /// </summary>
    public partial class Form1_Uninstall : FormWithNavigationButtons
    {
        public Form1_Uninstall()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form1_UninstallBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form1_UninstallDescription);
            this.checkBoxDeleteAllData.Text = "Delete all data";
            this.buttonNext.Text = CoordinatorText.GetText(TextId.Form1_UninstallButtonUninstall);
            this.buttonBack.Visible = false;
        }

        public bool DeleteAllData
        {
            get { return this.checkBoxDeleteAllData.Checked; }
        }
    }
}
