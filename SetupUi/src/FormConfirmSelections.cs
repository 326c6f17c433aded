/*
 * Builds the pre-install summary shown in a single label. Each setter stores its value in a field
 * and calls UpdateSelections, which rebuilds the whole text from all fields, so a partly filled
 * page shows blanks or defaults until the remaining values arrive. The port link opens a
 * FormWebServicePort dialog and writes an accepted port back through WebServicePort, which redraws
 * the summary. Next is relabelled Install.
 */
using System.Text;
using System.Windows.Forms;
using CustomActionLibrary;

namespace SetupUi
{
    /// <summary>
    /// Lists the choices before installing. Every setter redraws the list, so the coordinator may
    /// set them in any order.
    /// </summary>
    public partial class FormConfirmSelections : FormWithNavigationButtons
    {
        private int _webServicePort;
        /// <summary>
        /// Starts true so the summary reads as a new installation until the coordinator says
        /// otherwise; the other fields start null, false or zero.
        /// </summary>
        private bool _installationTypeNew = true;
        private string _installationFolder;
        private string _existingDatabase;
        private string _sqlServerInstance;
        private bool _useSqlServer;
        /// <summary>
        /// Chooses standalone or client-server text, and also decides whether the port line and the
        /// change-port link appear.
        /// </summary>
        private bool _setConfigurationText;

        public FormConfirmSelections()
        {
            InitializeComponent();
            this.Caption = CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsBanner);
            this.labelDescription.Text = CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsDescription);
            this.linkLabelChangeWebServicePort.Text = CoordinatorText.GetText(TextId.FormConfirmation_WebServicePort);
            this.buttonNext.Text = CoordinatorText.GetText(TextId.Common_ButtonInstall);
        }

        public int WebServicePort
        {
            get { return _webServicePort; }
            set { _webServicePort = value; UpdateSelections(); }
        }

        public bool InstallationTypeNew
        {
            set { _installationTypeNew = value; UpdateSelections(); }
        }

        public string InstallationFolder
        {
            set { _installationFolder = value; UpdateSelections(); }
        }

        public string ExistingDatabase
        {
            set { _existingDatabase = value; UpdateSelections(); }
        }

        public string SqlServerInstance
        {
            set { _sqlServerInstance = value; UpdateSelections(); }
        }

        public bool UseSqlServer
        {
            set { _useSqlServer = value; UpdateSelections(); }
        }

        /// <summary>
        /// True shows the standalone configuration; false shows client-server with its web service
        /// port, which the user may change.
        /// </summary>
        public bool SetConfigurationText
        {
            set { _setConfigurationText = value; UpdateSelections(); }
        }

        /// <summary>
        /// Rebuilds the text from scratch each time, in a fixed order: installation type,
        /// configuration, database, optional SQL Server instance, folder, optional port.
        /// </summary>
        private void UpdateSelections()
        {
            var text = new StringBuilder();
            text.AppendLine(CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsInstallationTypeLabel) + ": " +
                CoordinatorText.GetText(_installationTypeNew ? TextId.Form7_StandaloneConfirmSelectionsInstallationTypeNewInstallation : TextId.Form7_StandaloneConfirmSelectionsInstallationTypeUpgrade));
            text.AppendLine(CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsConfigurationLabel) + ": " +
                CoordinatorText.GetText(_setConfigurationText ? TextId.Form7_StandaloneConfirmSelectionsConfigurationStandalone : TextId.Form9_ClientServerConfirmSelectionsClientServer));
            // A null or empty database name means a new database; a name such as Db1 gives the
            // use-existing text, a space, then Db1.
            text.AppendLine(CoordinatorText.GetText(TextId.Form9_ClientServerConfirmSelectionsDatabaseLabel) + ": " +
                (string.IsNullOrEmpty(_existingDatabase) ? CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsDatabaseCreateNew) : CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsDatabaseUseExisting) + " " + _existingDatabase));
            // The instance line appears only when UseSqlServer was set true, even if an instance
            // name was given.
            if (_useSqlServer) text.AppendLine(CoordinatorText.GetText(TextId.Form9_ClientServerConfirmSelectionsSqlServerInstanceLabel) + ": " + _sqlServerInstance);
            text.AppendLine(CoordinatorText.GetText(TextId.Form7_StandaloneConfirmSelectionsInstallationFolderLabel) + ": " + _installationFolder);
            if (!_setConfigurationText) text.AppendLine(CoordinatorText.GetText(TextId.Installer_WebServicePort) + ": " + _webServicePort);
            this.labelSelections.Text = text.ToString();
            // The link follows the same flag as the port line, so the port can be changed only
            // while it is shown.
            this.linkLabelChangeWebServicePort.Visible = !_setConfigurationText;
        }

        private void linkLabelChangeWebServicePort_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog starts from the current port and is disposed when the block ends; only OK
            // writes back, and that setter redraws the summary.
            using (var form = new FormWebServicePort())
            {
                form.WebServicePort = this.WebServicePort;
                if (form.ShowDialog() == DialogResult.OK) this.WebServicePort = form.WebServicePort;
            }
        }
    }
}
