/*
 * Wizard page for standalone mode asking whether to use an existing database or create a new one;
 * it fills the localized texts and exposes the choice as one boolean, with the existing database
 * preselected by the designer.
 */
using CustomActionLibrary;

namespace SetupUi
{
    public partial class Form5_StandaloneNewOrExistingDatabase : FormWithNavigationButtons
    {
        public Form5_StandaloneNewOrExistingDatabase()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseDescription);
            this.radioButtonUseExistingDatabase.Text = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseUseExistingDatabase);
            this.labelUseExistingDatabase.Text = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseUseExistingDatabaseInstructions);
            this.radioButtonCreateNewDatabase.Text = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseCreateNewDatabase);
            this.labelCreateNewDatabase.Text = CoordinatorText.GetText(TextId.Form6_StandaloneNewOrExistingDatabaseCreateNewDatabaseInstructions);
        }

        public bool UseExistingDatabase
        {
            get { return this.radioButtonUseExistingDatabase.Checked; }
            set
            {
                // Both buttons are written so that false checks the create-new button rather than
                // leaving neither checked; the getter reads only the existing-database button.
                this.radioButtonUseExistingDatabase.Checked = value;
                this.radioButtonCreateNewDatabase.Checked = !value;
            }
        }
    }
}
