/*
 * Wizard page choosing between the internal database and a SQL Server instance; the constructor
 * fills the localized texts, and the two properties read the radio buttons, with the internal
 * database preselected by the designer.
 */
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// The internal database is SQLite; the other choice is a Microsoft SQL Server instance.
    /// </summary>
    public partial class Form5_ClientServerTypeOfDatabase : FormWithNavigationButtons
    {
        public Form5_ClientServerTypeOfDatabase()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseDescription);
            this.radioButtonUseInternalDatabase.Text = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseUseInternalDatabase);
            this.labelUseInternalDatabase.Text = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseUseInternalDatabaseInstructions);
            this.radioButtonUseSqlServerDatabase.Text = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseUseMicrosoftSqlServer);
            this.labelUseSqlServerDatabase.Text = CoordinatorText.GetText(TextId.Form6_ClientServerTypeOfDatabaseUseMicrosoftSqlServerInstructions);
        }

        public bool UseInternalDatabase
        {
            get { return this.radioButtonUseInternalDatabase.Checked; }
            set
            {
                // Writing both buttons keeps them opposite, so passing false checks the SQL Server
                // button instead of leaving none checked.
                this.radioButtonUseInternalDatabase.Checked = value;
                this.radioButtonUseSqlServerDatabase.Checked = !value;
            }
        }

        public bool UseSqlServerDatabase
        {
            // Read-only and taken from its own button; it becomes true by setting
            // UseInternalDatabase to false or by the user picking that button.
            get { return this.radioButtonUseSqlServerDatabase.Checked; }
        }
    }
}
