/*
 * Drives a wizard-style installer UI: each public handler reacts to a Next or Back click on one of
 * the screens that Builder holds, then picks the screen to show next. Every forward move pushes
 * the current screen onto _formStack, and every Back pops it, so Back always returns to the screen
 * the user came from. The user's choices stay in the screens' own properties, and the pass-through
 * properties here read and write them. All install paths end on FormConfirmSelections, which is
 * filled with installation type, folder, SQL Server instance, existing database and port. Leaving
 * the wizard raises UiCompleted, UninstallClicked or UserCanceled for the caller to act on.
 */
namespace SetupUi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Forms;

    using CustomActionLibrary;

    public class CoordinatorMain
    {
        /// <summary>
        /// Reads Builder.FormMain and Builder.FormConfirmSelections directly, so those forms are
        /// created or fetched when this runs. Seeding the port here means WebServicePort returns
        /// the settings-file value until a handler overwrites it.
        /// </summary>
        public CoordinatorMain()
        {
            // Using a double-click on the picture box to show messages to prevent showing messages to regular users.
            Builder.FormMain.pictureBoxLogo.DoubleClick += FormMainPictureBoxLogo_DoubleClick;

            // Read settings from the external text file first before the form is displayed.
            Builder.FormConfirmSelections.WebServicePort = SettingsFile.WebServicePort;
        }

        #region Navigation Properties
        public delegate void StringHandler(string message);
        public delegate void UniversalHandler();

        public bool TypicalInstallation
        {
            get { return Builder.Form2_TypeOfInstallation.IsTypical; }
        }

        public string InstallationFolder
        {
            get { return Builder.Form3_InstallationFolder.InstallationFolder; }
            set { Builder.Form3_InstallationFolder.InstallationFolder = value; }
        }

        public bool IsStandAloneMode
        {
            get { return Builder.Form4_Configuration.IsStandAloneMode; }
            set { Builder.Form4_Configuration.IsStandAloneMode = value; }
        }

        public bool UseInternalDatabase
        {
            get { return Builder.Form5_ClientServerTypeOfDatabase.UseInternalDatabase; }
            set { Builder.Form5_ClientServerTypeOfDatabase.UseInternalDatabase = value; }
        }

        public string SqlServerInstanceName
        {
            get { return Builder.Form6_ClientServerSelectSqlServerInstance.SqlServerInstanceName; }
            set { Builder.Form6_ClientServerSelectSqlServerInstance.SqlServerInstanceName = value; }
        }

        public string SqlServerUsername
        {
            get { return Builder.Form6_ClientServerSelectSqlServerInstance.Username; }
        }

        public string SqlServerPassword
        {
            get { return Builder.Form6_ClientServerSelectSqlServerInstance.Password; }
        }

        /// <summary>
        /// The getter reads only the Form7 screen, but the setter writes both the standalone and
        /// client/server screens, so whichever screen is shown next starts with the same choice.
        /// </summary>
        public bool UseExistingDatabase
        {
            get { return Builder.Form7_ClientServerNewOrExistingDatabase.UseExistingDatabase; }
            set
            {
                Builder.Form5_StandaloneNewOrExistingDatabase.UseExistingDatabase = value;
                Builder.Form7_ClientServerNewOrExistingDatabase.UseExistingDatabase = value;
            }
        }

        public bool UseSqlServerAuthentication
        {
            get { return Builder.Form6_ClientServerSelectSqlServerInstance.UseSqlServerAuthentication; }
        }

        public int WebServicePort
        {
            get { return Builder.FormConfirmSelections.WebServicePort; }
        }

        public bool DeleteAllDataOnUninstall
        {
            get { return Builder.Form1_Uninstall.DeleteAllData; }
        }



        /// <summary>
        /// Write-only. DoEvents lets the cursor change paint before the blocking SQL Server checks
        /// that follow a true assignment.
        /// </summary>
        protected bool UseWaitCursor
        {
            set
            {
                Cursor.Current = value ? Cursors.WaitCursor : Cursors.Default;
                Application.DoEvents();
            }
        }
        #endregion Navigation Properties

        /// <summary>
        /// Back handlers pop without checking, so each screen reachable by Back relies on the
        /// handler that left it having pushed it; Stack.Pop on an empty stack throws
        /// InvalidOperationException.
        /// </summary>
        private Stack<FormWithNavigationButtons> _formStack = new Stack<FormWithNavigationButtons>();
        /// <summary>
        /// Shared between Form6 Next, which fills in credentials and the found database name, and
        /// Form7 Next, which reads that name back; other handlers create their own local SqlServer.
        /// </summary>
        private SqlServer _sqlServer = new SqlServer();

        #region Navigation events
        private void FormMainPictureBoxLogo_DoubleClick(object sender, System.EventArgs e)
        {
            ShowMessages();
        }

        /// <summary>
        /// Looks in the temp folder for installer logs whose name embeds the latest product
        /// version, e.g. version V gives the pattern TruVision_Navigator_V_*.msi.log, and opens the
        /// one with the newest LastAccessTime. It returns silently when no log matches.
        /// </summary>
        public void FormCompletion_ViewInstallationLog()
        {
            // Search for the latest installation log.
            string path = Path.GetTempPath();
            ProductInfo productInfo = ProductKeys.LatestProductInfo;

            // Matching the new fixed name format for installer log.
            string filelog = $"TruVision_Navigator_{productInfo.Version}_*.msi.log";

            DirectoryInfo di = new DirectoryInfo(path);
            FileInfo fileInfo = di.GetFiles(filelog, System.IO.SearchOption.TopDirectoryOnly).OrderByDescending(f => f.LastAccessTime).FirstOrDefault();
            if (fileInfo == null) return;

            string sourceFile = fileInfo.FullName;
            // Guards against the file disappearing between the directory listing and this point.
            if (!File.Exists(sourceFile)) return;

            // notepad is absent off Windows; xmessage (x11-utils) shows the file there.
            bool unix = Environment.OSVersion.Platform == PlatformID.Unix;
            // On Unix the path is passed as "-file <path>" to xmessage; on Windows it is Notepad's
            // only argument.
            Process.Start(unix ? "xmessage" : "notepad.exe", (unix ? "-file " : string.Empty) + sourceFile);
        }

        /// <summary>
        /// Bringing an already visible form to front avoids calling Show on it again.
        /// </summary>
        private void ShowMessages()
        {
            if (Builder.FormMessages.Visible) Builder.FormMessages.BringToFront();
            else Builder.FormMessages.Show();
        }

        public void FormNavigation_ButtonCancelClicked()
        {
            FireUserCanceled();
        }

        public event UniversalHandler UserCanceled;
        /// <summary>
        /// Returns quietly when nobody subscribed; the same pattern is used by every Fire method
        /// below.
        /// </summary>
        private void FireUserCanceled()
        {
            if (UserCanceled == null) return;
            UserCanceled();
        }

        /// <summary>
        /// The progress screen is shown before the event is raised, so the subscriber's uninstall
        /// work runs with it visible. Nothing is pushed, so this path has no Back.
        /// </summary>
        public void Form1_Uninstall_ButtonNextClicked()
        {
            Builder.FormMessages.LogMessage = "Uninstalling product";
            Builder.FormProgress.Caption = CoordinatorText.GetText(TextId.FormProgress_CaptionUninstallingProduct);
            ShowScreen(Builder.FormProgress);

            FireUninstallClicked();
        }

        public event UniversalHandler UninstallClicked;
        private void FireUninstallClicked()
        {
            if (UninstallClicked == null) return;
            UninstallClicked();
        }

        public void Form1_Eula_ButtonNextClicked()
        {
            // Pushed so that Back on the installation-type screen returns to the EULA.
            _formStack.Push(Builder.Form1_Eula);
            ShowScreen(Builder.Form2_TypeOfInstallation);
        }

        public void Form2_TypeOfInstallation_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// Form2 is pushed before branching, so both the typical shortcut and the custom path can
        /// return here with Back.
        /// </summary>
        public void Form2_TypeOfInstallation_ButtonNextClicked()
        {
            _formStack.Push(Builder.Form2_TypeOfInstallation);

            if (TypicalInstallation) HandleTypicalInstallation();
            else ShowScreen(Builder.Form3_InstallationFolder);
        }


        /// <summary>
        /// Typical install skips the folder, configuration and database screens and fills
        /// FormConfirmSelections from what is already on the machine. An existing SQLite file wins
        /// over a SQL Server database. If an existing database is reported but neither name is set,
        /// no branch runs and the confirmation fields keep their earlier values.
        /// </summary>
        private void HandleTypicalInstallation()
        {
            SqlServer sqlServer = new SqlServer();

            FormConfirmSelections form = Builder.FormConfirmSelections;
            // Reset first; the branches below set it to true for the SQLite, fallback and
            // new-install cases.
            UseInternalDatabase = false;
            UseExistingDatabase = Sqlite.IsDatabasePresent || sqlServer.IsTruNavDatabasePresent;
            Builder.FormConfirmSelections.InstallationTypeNew = !UseExistingDatabase;
            Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
            IsStandAloneMode = SettingsFile.IsStandalone;
            // Standalone uses port 0; otherwise the machine default is used, without the free-port
            // search of the custom path.
            Builder.FormConfirmSelections.WebServicePort = IsStandAloneMode ? 0 : SettingsMachine.DefaultWebServicePort;
            if (UseExistingDatabase)
            {
                if (!string.IsNullOrEmpty(Sqlite.ExistingFilename))
                {
                    UseInternalDatabase = true;
                    form.ExistingDatabase = Sqlite.ExistingFilename;
                    Builder.FormConfirmSelections.SqlServerInstance = null;
                    Builder.FormConfirmSelections.UseSqlServer = false;
                }
                else if (!string.IsNullOrEmpty(sqlServer.ExistingTruNavDatabase))
                {
                    // On Windows Server 2003 or XP the SQL Server database is not used: the
                    // internal database is chosen and a stop message is shown, but the SQL Server
                    // name and instance are still recorded with UseSqlServer false.
                    if (RegistryInfo.IsWinServer2003OrWinXP())
                    {
                        UseInternalDatabase = true;
                        string msg = CoordinatorText.GetText(TextId.Form2_TypicalInstallDatabaseWarning);
                        string caption = CoordinatorText.GetText(TextId.Form5_DatabaseWarningCaption);
                        MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    else
                    {
                        UseInternalDatabase = false;
                    }

                    form.ExistingDatabase = sqlServer.ExistingTruNavDatabase;
                    // Prefixes ".\" to mean the local machine, so an instance named SQLEXPRESS
                    // becomes .\SQLEXPRESS, while the confirmation screen gets the bare name.
                    // Requires at least one entry in SqlServer.Instances.
                    SqlServerInstanceName = $".\\{SqlServer.Instances[0]}";
                    form.ExistingDatabase = sqlServer.ExistingTruNavDatabase;
                    Builder.FormConfirmSelections.SqlServerInstance = SqlServer.Instances[0];
                    Builder.FormConfirmSelections.UseSqlServer = !UseInternalDatabase;
                }
            }
            else
            {
                // No existing database anywhere, so a fresh internal database is installed and all
                // SQL Server fields are cleared.
                UseInternalDatabase = true;
                Builder.FormConfirmSelections.ExistingDatabase = null;
                Builder.FormConfirmSelections.SqlServerInstance = null;
                Builder.FormConfirmSelections.UseSqlServer = false;
            }

            // In case standalone, then show a configuration text with some settings.
            Builder.FormConfirmSelections.SetConfigurationText = IsStandAloneMode;

            ShowScreen(form);
        }


        public void Form3_InstallationFolder_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        public void Form3_InstallationFolder_ButtonNextClicked()
        {
            _formStack.Push(Builder.Form3_InstallationFolder);
            ShowScreen(Builder.Form4_Configuration);
        }


        public void Form4_Configuration_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// Decides existing-versus-new before branching to the standalone or client/server path.
        /// The error text on the instance screen is cleared so it does not show when that screen is
        /// reached.
        /// </summary>
        public void Form4_Configuration_ButtonNextClicked()
        {
            _formStack.Push(Builder.Form4_Configuration);

            Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = "";

            UseWaitCursor = true;

            SqlServer sqlServer = new SqlServer();
            // Any exception from the detection is swallowed, leaving UseExistingDatabase at its
            // previous value.
            try
            {
                if (sqlServer.IsInstalled) UseExistingDatabase = Sqlite.IsDatabasePresent || sqlServer.IsTruNavDatabasePresent;
                else UseExistingDatabase = Sqlite.IsDatabasePresent;
            }
            catch (Exception) { /* Do nothing */ }

            UseWaitCursor = false;

            // Check if a standalone installation is used.
            if (IsStandAloneMode)
            {
                // In case a db is present then show the db screen.
                Builder.FormConfirmSelections.SetConfigurationText = true;
                // Only a present SQLite file needs the new-or-existing question in standalone;
                // otherwise the wizard goes straight to confirmation as a new install with no SQL
                // Server and port 0.
                if (Sqlite.IsDatabasePresent)
                {
                    ShowScreen(Builder.Form5_StandaloneNewOrExistingDatabase);
                }
                else
                {
                    Builder.FormConfirmSelections.InstallationTypeNew = !Sqlite.IsDatabasePresent && !sqlServer.IsTruNavDatabasePresent;
                    Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
                    Builder.FormConfirmSelections.ExistingDatabase = null;
                    Builder.FormConfirmSelections.WebServicePort = 0;
                    Builder.FormConfirmSelections.SqlServerInstance = null;
                    Builder.FormConfirmSelections.UseSqlServer = false;

                    ShowScreen(Builder.FormConfirmSelections);
                }
            }
            else
            {
                // Hide the configuration.
                Builder.FormConfirmSelections.SetConfigurationText = false;
                // The port is chosen now, before the database type is picked, using the
                // existing-database flag set just above.
                Builder.FormConfirmSelections.WebServicePort = GetWebServicePortToUse();

                ShowScreen(Builder.Form5_ClientServerTypeOfDatabase);
            }
        }

        /// <summary>
        /// Returns a free networkport to use.
        /// </summary>
        private int GetWebServicePortToUse()
        {
            if (UseExistingDatabase) return SettingsFile.WebServicePort;
            // In case of standalone we always use a specific port not available for the public.
            else if (IsStandAloneMode) return 0;
            else
            {
                Firewall firewall = new Firewall();
                return firewall.FindFirstAvailablePort();
            }
        }

        /// <summary>
        /// Setting DialogResult closes FormMain if it was shown with ShowDialog and hands OK to its
        /// caller.
        /// </summary>
        public void FormCompletion_ButtonCloseClicked()
        {
            Builder.FormMain.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The progress bar switches to block style before the screen appears, and UiCompleted is
        /// raised only after that, so the subscriber starts installing with progress already
        /// visible.
        /// </summary>
        public void FormConfirmation_ButtonNextClicked()
        {
            Builder.FormProgress.progressBar.Style = ProgressBarStyle.Blocks;
            ShowScreen(Builder.FormProgress);
            FireUiCompleted();
        }

        public event UniversalHandler UiCompleted;
        private void FireUiCompleted()
        {
            if (UiCompleted == null) return;
            UiCompleted();
        }

        public event StringHandler StatusMessage;
        private void FireStatusMessage(string message)
        {
            if (StatusMessage == null) return;
            StatusMessage(message);
        }

        public void FormConfirmation_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// Does not open a window: it moves the screen's caption, content and buttons into
        /// FormMain, so every step is a content swap in one form. It does not touch _formStack;
        /// callers push or pop themselves.
        /// </summary>
        public void ShowScreen(FormWithNavigationButtons screen)
        {
            Builder.FormMain.ShowCaption(screen.Caption, screen.CaptionColor);
            Builder.FormMain.Content = screen.Content;

            Builder.FormMain.NavigationButtons = screen.NavigationButtons;
        }
        #endregion Navigation events

        #region Client/Server events
        public void Form5_ClientServerTypeOfDatabase_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// The internal database leads to Form7 only when a SQLite file exists to reuse. Otherwise
        /// it goes straight to confirmation as a new install. The instance name is still recorded
        /// there, but UseSqlServer is false.
        /// </summary>
        public void Form5_ClientServerTypeOfDatabase_ButtonNextClicked()
        {
            _formStack.Push(Builder.Form5_ClientServerTypeOfDatabase);
            Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = "";
            if (Builder.Form5_ClientServerTypeOfDatabase.UseInternalDatabase)
            {
                if (Sqlite.IsDatabasePresent)
                {
                    ShowScreen(Builder.Form7_ClientServerNewOrExistingDatabase);
                }
                else
                {
                    Builder.FormConfirmSelections.InstallationTypeNew = !Sqlite.IsDatabasePresent;
                    Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
                    Builder.FormConfirmSelections.SqlServerInstance = SqlServerInstanceName;
                    Builder.FormConfirmSelections.ExistingDatabase = null;
                    Builder.FormConfirmSelections.UseSqlServer = false;

                    ShowScreen(Builder.FormConfirmSelections);
                }
            }
            else if (Builder.Form5_ClientServerTypeOfDatabase.UseSqlServerDatabase)
            {
                // On Windows Server 2003 or XP the SQL Server option is refused with a stop
                // message and no screen change. If neither option is selected, nothing is shown
                // either.
                if (RegistryInfo.IsWinServer2003OrWinXP())
                {
                    string msg = CoordinatorText.GetText(TextId.Form5_WinServer2003AndXPMessage);
                    string caption = CoordinatorText.GetText(TextId.Form5_DatabaseWarningCaption);
                    MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else ShowScreen(Builder.Form6_ClientServerSelectSqlServerInstance);
            }
        }

        public void Form6_ClientServerSelectSqlServerInstance_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// Unlike the other Next handlers, this one pushes Form6 only when it actually moves on, so
        /// failed connection attempts leave the stack unchanged and the user can retry.
        /// </summary>
        public void Form6_ClientServerSelectSqlServerInstance_ButtonNextClicked()
        {
            bool hasTruNavDatabase = false;
            Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = "";

            // Copies the screen's credentials into the shared _sqlServer, which is reused by the
            // checks below and later by Form7 Next.
            _sqlServer.UseSqlServerAuthentication = Builder.Form6_ClientServerSelectSqlServerInstance.UseSqlServerAuthentication;
            _sqlServer.Username = Builder.Form6_ClientServerSelectSqlServerInstance.Username;
            _sqlServer.Password = Builder.Form6_ClientServerSelectSqlServerInstance.Password;
            _sqlServer.SqlServerInstanceName = Builder.Form6_ClientServerSelectSqlServerInstance.SqlServerInstanceName;
            SqlServerInstanceName = _sqlServer.SqlServerInstanceName;
            if (!_sqlServer.CheckSqlConnection(SqlServerInstanceName))
            {
                Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = CoordinatorText.GetText(TextId.Form6_SqlConnectionError);
                FireStatusMessage("Couldn't connect to SQL Server. Please check the credentials and instance name");
            }
            else
            {
                UseWaitCursor = true;

                // A server that allows only Windows authentication is rejected with a warning,
                // because mixed mode is required; the user stays on this screen.
                if (_sqlServer.IsSqlServerWindowsAuthenticationMode(SqlServerInstanceName))
                {
                    UseWaitCursor = false;
                    string msg = CoordinatorText.GetText(TextId.Form6_ClientServerSQL_AuthenticationModeMessage);
                    string caption = CoordinatorText.GetText(TextId.Form6_ClientServerSQL_AuthenticationMessageCaption);

                    MessageBox.Show(msg, caption, MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                    FireStatusMessage("Truvision Navigator requires SQL server authentication in Mixed Mode.Please change the authentication mode of sql server and then continue the installation. Or go back choose Use Internal database option.");
                }
                else
                {
                    // A failure while searching for an existing database shows the connection
                    // error and returns, with the wait cursor reset and nothing pushed.
                    try
                    {
                        string truNavDatabaseName = _sqlServer.GetMostRecentTruNavDatabase(SqlServerInstanceName);
                        if (!string.IsNullOrEmpty(truNavDatabaseName))
                        {
                            // Stored on the shared instance because Form7 Next reads this name to
                            // decide between new and existing installs.
                            _sqlServer.ExistingTruNavDatabaseNameSql = truNavDatabaseName;
                            hasTruNavDatabase = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        UseWaitCursor = false;
                        Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = CoordinatorText.GetText(TextId.Form6_SqlConnectionError);
                        FireStatusMessage("Couldn't connect to SQL Server to verify if TruNav database was present. Details: " + ex.ToString());
                        return;
                    }
                    UseWaitCursor = false;
                    Builder.Form6_ClientServerSelectSqlServerInstance.ErrorMessage = "";
                    if (hasTruNavDatabase)
                    {
                        UseExistingDatabase = true;
                        _formStack.Push(Builder.Form6_ClientServerSelectSqlServerInstance);
                        ShowScreen(Builder.Form7_ClientServerNewOrExistingDatabase);
                    }
                    else
                    {
                        UseExistingDatabase = false;
                        // With no SQL Server database found, the install is new unless a SQLite
                        // file exists; e.g. no SQL database and no SQLite file gives true.
                        Builder.FormConfirmSelections.InstallationTypeNew = !hasTruNavDatabase && !Sqlite.IsDatabasePresent;
                        Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
                        Builder.FormConfirmSelections.SqlServerInstance = SqlServerInstanceName;
                        Builder.FormConfirmSelections.ExistingDatabase = null;
                        Builder.FormConfirmSelections.UseSqlServer = !UseInternalDatabase;
                        // Reads FormConfirmSelections' own port back, so this keeps the value
                        // chosen during the configuration step.
                        Builder.FormConfirmSelections.WebServicePort = WebServicePort;

                        // Push the screen so a back-buttom goes to the make sql selection screen.
                        _formStack.Push(Builder.Form6_ClientServerSelectSqlServerInstance);
                        ShowScreen(Builder.FormConfirmSelections);
                    }
                }
            }
        }

        public void Form7_ClientServerNewOrExistingDatabase_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// InstallationTypeNew is true only when no SQL Server database name was stored and no
        /// SQLite file exists. This reads .Length, so ExistingTruNavDatabaseNameSql must not be
        /// null here. When reusing a database, UseInternalDatabase decides whether the SQLite file
        /// or the SQL Server database name is offered.
        /// </summary>
        public void Form7_ClientServerNewOrExistingDatabase_ButtonNextClicked()
        {
            _formStack.Push(Builder.Form7_ClientServerNewOrExistingDatabase);

            Builder.FormConfirmSelections.InstallationTypeNew = _sqlServer.ExistingTruNavDatabaseNameSql.Length <= 0 && !Sqlite.IsDatabasePresent;
            Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
            Builder.FormConfirmSelections.SqlServerInstance = SqlServerInstanceName;
            Builder.FormConfirmSelections.UseSqlServer = !UseInternalDatabase;
            Builder.FormConfirmSelections.WebServicePort = WebServicePort;
            if (UseExistingDatabase)
            {
                if (UseInternalDatabase) Builder.FormConfirmSelections.ExistingDatabase = Sqlite.ExistingFilename;
                else Builder.FormConfirmSelections.ExistingDatabase = _sqlServer.ExistingTruNavDatabaseNameSql;
            }
            else Builder.FormConfirmSelections.ExistingDatabase = null;

            ShowScreen(Builder.FormConfirmSelections);
        }
        #endregion Client/Server events

        #region Stand-alone events
        public void Form5_StandaloneNewOrExistingDatabase_ButtonBackClicked()
        {
            ShowScreen(_formStack.Pop());
        }

        /// <summary>
        /// Reads the choice from the standalone screen and writes it back through the setter, so
        /// the Form7 screen, which the getter reads, agrees with it. Standalone always confirms
        /// with port 0 and no SQL Server.
        /// </summary>
        public void Form5_StandaloneNewOrExistingDatabase_ButtonNextClicked()
        {
            UseExistingDatabase = Builder.Form5_StandaloneNewOrExistingDatabase.UseExistingDatabase;

            Builder.FormConfirmSelections.InstallationTypeNew = !Sqlite.IsDatabasePresent;
            Builder.FormConfirmSelections.InstallationFolder = InstallationFolder;
            Builder.FormConfirmSelections.WebServicePort = 0;
            Builder.FormConfirmSelections.SqlServerInstance = null;
            Builder.FormConfirmSelections.UseSqlServer = false;

            if (UseExistingDatabase) Builder.FormConfirmSelections.ExistingDatabase = Sqlite.ExistingFilename;
            else Builder.FormConfirmSelections.ExistingDatabase = null;

            // Pushed after the confirmation fields are filled, so Back from confirmation returns
            // to this screen.
            _formStack.Push(Builder.Form5_StandaloneNewOrExistingDatabase);
            ShowScreen(Builder.FormConfirmSelections);
        }
        #endregion Stand-alone events
    }
}
