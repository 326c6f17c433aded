using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Signs the user in before the main window opens: points the data store at the database or
    /// server named by the machine settings, shows FormLogin until the credentials are accepted,
    /// then starts the in-process server (standalone) and the main coordinator. Logout restarts
    /// the program, which brings the login back.
    /// </summary>
    public class CoordinatorLogin
    {
        private const string AuditSource = "TruVisionNavigator";

        public User User
        {
            get { return Builder.CoordinatorDataStore.CurrentUser; }
        }

        /// <summary>
        /// Returns false when the user cancels the login, so the program ends.
        /// </summary>
        public bool Login()
        {
            var dataStore = Builder.CoordinatorDataStore;
            var machine = Builder.CoordinatorSettings.Machine;

            dataStore.DataAdapter.DatabaseType = machine.DatabaseTypeClient;
            dataStore.DataAdapter.ConnectionString = machine.DatabaseConnectionString;
            dataStore.DataAdapter.ServerTimeout = machine.TimeoutInSeconds;
            dataStore.DataAdapter.WebServiceUri = machine.WebServiceUri;

            // A remote client whose server does not answer logs in against the copy of the data
            // saved at its last session.
            if (machine.IsServerRemote && !dataStore.IsTruNavServerPresent(machine.WebServerName, machine.WebServerPort))
            {
                dataStore.LoadFromFile();
                dataStore.DataAdapter.DatabaseType = DatabaseType.RemoteOffline;
            }

            Builder.FormLogin.LoginClicked += FormLogin_LoginClicked;
            try
            {
                if (Builder.FormLogin.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            finally
            {
                Builder.FormLogin.LoginClicked -= FormLogin_LoginClicked;
            }

            Builder.FormLogin.StatusMessage = CoordinatorText.GetText(TextId.CoordinatorLogin_StatusBarMessageLoadingApplication);
            CoordinatorLogging.LogInfo(string.Format(CoordinatorText.GetText(TextId.CoordinatorLogin_UserLoggedIn), User.Name));

            // The navigator and viewers read what the data store holds; offline it was read from
            // the saved copy above.
            if (dataStore.DataAdapter.DatabaseType != DatabaseType.RemoteOffline)
            {
                dataStore.DevicesAndCamerasPopulate();
                dataStore.MapsPopulate();
                dataStore.WebSitesPopulate();
                dataStore.AccessControlPanelsPopulate();
                dataStore.LogicalViewsPopulate();
                dataStore.PtzSequencesPopulate();
                dataStore.CustomViewsPopulate();
                dataStore.ScheduledTasksPopulate();
                // The devices, cameras and panels whose alarms this user may see, as the server's
                // NotificationProcessor builds them: the change poll drops any other alarm.
                dataStore.NotificationsPopulate();
            }

            // A client-only machine holds no licence of its own: it takes the server's.
            if (machine.IsClientOnlyMode)
            {
                dataStore.LicenseInitialize();
            }

            if (machine.IsStandaloneMode)
            {
                FenvoBex.TruNav.Server.Builder.Build(dataStore);
                Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            }

            Builder.CoordinatorMain.Initialize();
            Builder.CoordinatorMain.LicenseStartEvaluationTimer();
            return true;
        }

        /// <summary>
        /// Checks the entries of the login form and authenticates them; on success the form closes
        /// with OK and the user is the data store's current user.
        /// </summary>
        public void FormLogin_LoginClicked(string userName, string password)
        {
            var form = Builder.FormLogin;
            var dataStore = Builder.CoordinatorDataStore;

            if (string.IsNullOrEmpty(userName))
            {
                form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_MissingUsername);
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_MissingPassword);
                return;
            }

            try
            {
                form.StatusMessage = CoordinatorText.GetText(TextId.FormLogin_StatusBarMessageCheckingClientVersion);
                if (!dataStore.AuthenticateClientVersion(userName, dataStore.LocalVersion))
                {
                    form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_VersionIsOld);
                    return;
                }

                form.StatusMessage = CoordinatorText.GetText(TextId.FormLogin_StatusBarMessageCheckingCredentials);
                dataStore.UserAuthenticate(userName, password);
            }
            catch (AuthenticationException ex)
            {
                switch (ex.Result)
                {
                    case AuthenticationResult.AccountLocked:
                        form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_AccountIsLocked);
                        break;
                    case AuthenticationResult.PasswordExpired:
                        form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_PasswordExpired);
                        break;
                    default:
                        form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_LoginDenied);
                        break;
                }
                return;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Login failed", ex);
                form.ErrorMessage = CoordinatorText.GetText(TextId.FormLogin_LoginError);
                return;
            }

            dataStore.RefreshUsers();
            dataStore.CurrentUser = dataStore.UserGet(userName);
            // A temporary password (a new user's, or one an administrator set) is replaced before
            // the login goes on.
            if (dataStore.CurrentUser.IsTemporaryPassword)
            {
                var change = new FormChangePassword(userName);
                if (change.ShowDialog(form) != DialogResult.OK)
                {
                    dataStore.CurrentUser = null;
                    return;
                }
                dataStore.CurrentUser.Password = change.Password;
                dataStore.UserUpdateAuthentication(dataStore.CurrentUser);
            }
            dataStore.UserLoggedIn(dataStore.CurrentUser.Id, true);
            dataStore.AuditHistoryAdd(AuditEvents.Logon, AuditSource, string.Format("{0} logged in.", dataStore.CurrentUser.Name));

            form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Ends this run and starts the program again, so the new instance asks for a login.
        /// </summary>
        public void Logout()
        {
            var dataStore = Builder.CoordinatorDataStore;
            if (dataStore.CurrentUser != null && dataStore.DataAdapter.DatabaseType != DatabaseType.RemoteOffline)
            {
                dataStore.AuditHistoryAdd(AuditEvents.Logoff, AuditSource, string.Format("{0} logged off.", dataStore.CurrentUser.Name));
            }
            Builder.CoordinatorMain.ShutdownApplication();
            Application.Restart();
        }
    }
}
