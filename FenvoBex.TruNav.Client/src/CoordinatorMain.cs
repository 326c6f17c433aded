/*
 * Runs the main window of the client: menu and navigator actions open dialogs and child forms,
 * license details are logged and evaluation warnings are shown on a daily timer, the user's tab
 * and viewer layout is restored on load and captured on close, and server connect or disconnect
 * notices switch the data store between online and offline database modes. Nearly all work is
 * delegated through the static Builder, which exposes the shared forms and coordinators; this
 * class keeps only a few fields of its own. Initialize logs the license, initializes the form,
 * loads the collector and pushes feature flags. FormMain_Load starts the server or activity
 * polling and restores views. FormMain_FormClosing saves state, writes the audit entry and
 * disposes the panels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Server;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Coordinates the main application form: menu actions, licensing,
    /// user view state, server connection changes and shutdown.
    /// </summary>
    public class CoordinatorMain
    {
        /// <summary>
        /// Compared with the current user's id in CoordinatorDataStore_LastActivityChangedUser; a
        /// user with this id skips the active and forced-logout checks entirely.
        /// </summary>
        private const int SystemUserId = 2;

        /// <summary>
        /// Dialog built by the latest NavigatorPanel_ShowSettings call, kept so RefreshGroups can
        /// update it later; it stays null until the settings page has been opened once, and
        /// RefreshGroups does nothing while it is null.
        /// </summary>
        protected FormSettings _formSettings;

        /// <summary>
        /// Whether daily warnings should continue. The tick handler re-reads the warning getter
        /// only while this is true, so once the user opts out it stays false for later ticks;
        /// InitializeLicense overwrites it unconditionally.
        /// </summary>
        private bool _continueToWarnUserAboutLicenseExpiration = true;

        /// <summary>
        /// Three-second timer started by an Alt+click on the CPU status item and stopped by a click
        /// on the user name, both only in maintenance mode.
        /// </summary>
        private Timer _timerLicenseReset;

        /// <summary>
        /// Daily timer toggled through WarnUserPeriodicallyAboutLicenseExpiration; each tick stops
        /// it, may show the warning and re-enables it only while the license is still evaluating.
        /// </summary>
        private Timer _timerLicenseExpirationWarning;

        /// <summary>
        /// Fixed at construction from the keys held down at that moment; both status bar click
        /// handlers return early unless it is true.
        /// </summary>
        private bool _maintenanceMode ;

        /// <summary>
        /// Created on first use and reused, so the DontWarnMeAgain checkbox can be read back after
        /// ShowDialog returns.
        /// </summary>
        private FormLicenseExpirationWarning _formHelpLicenseExpirationWarning;

        public DateTime _lastStatusCheck = DateTime.Now;
        private string _appTitle = string.Empty;

        #region Menu strip event handlers

        /// <summary>
        /// A No answer to the confirmation leaves the session untouched; only Yes reaches
        /// CoordinatorLogin.Logout.
        /// </summary>
        public void NavigatorPanel_Logout()
        {
            var displayMessage = CoordinatorText.GetText(TextId.FormMain_ConfirmLogoutMessage);
            var caption = CoordinatorText.GetText(TextId.FormMain_ConfirmLogoutCaption);

            if (MessageBox.Show(displayMessage, caption, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            Builder.CoordinatorLogin.Logout();
        }

        /// <summary>
        /// Opens the settings dialog with tabs filtered by permission, then saves and applies side
        /// effects only when the user confirms with OK.
        /// </summary>
        public void NavigatorPanel_ShowSettings()
        {
            //Update the machinename when settings page is going to be opened
            Builder.CoordinatorSettings.RefreshServerSetting();

            // All three permissions are checked against the root directory node with id 0.
            var isUserAuthorizedForServer = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.ManageServerSettings);

            var isUserAuthorizedForClient = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.ManageClientSettings);

            var isUserAuthorizedForGroupsAndUsers = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.ManageUsers);

            _formSettings = new FormSettings();

            // While the server is offline, the server and user tabs are hidden whatever the
            // permissions; only the client tab follows its permission.
            if (Builder.CoordinatorDataStore.IsServerOffline)
            {
                _formSettings.ClientTabVisibile = isUserAuthorizedForClient;
                _formSettings.ServerTabsVisibile = _formSettings.UserTabVisibile = false;
            }
            else
            {
                _formSettings.ClientTabVisibile = isUserAuthorizedForClient;
                _formSettings.ServerTabsVisibile = isUserAuthorizedForServer;
                _formSettings.UserTabVisibile = isUserAuthorizedForGroupsAndUsers;
            }

            // Tab choice: the client tab wins if allowed. Otherwise, if only groups and users are
            // allowed (server false, users true), that page is populated before showing. If the
            // server tab is allowed, the dialog's default selection is kept.
            if (isUserAuthorizedForClient)
            {
                _formSettings.SelectedTab = FormSettings.SettingsTab.Client;
            }
            else if (!isUserAuthorizedForServer && isUserAuthorizedForGroupsAndUsers)
            {
                _formSettings.GroupsAndUsersPopulate();
            }

            // Captured before the dialog so that, after saving, the device tree is rebuilt only
            // when the camera order compares unequal.
            var existingCameraOrder = Builder.CoordinatorSettings.Machine.CameraOrder;

            // Any result other than OK skips both saves, the tree refresh and the server start.
            if (_formSettings.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            Builder.CoordinatorSettings.Save();
            Builder.CoordinatorSettings.SaveCustomNotifications();

            if (existingCameraOrder != Builder.CoordinatorSettings.Machine.CameraOrder)
            {
                Builder.CoordinatorNavigator.RepopulateDeviceTree();
            }

            // In standalone mode CoordinatorServer is started after saving; a status message is
            // shown while Start runs and cleared once it returns.
            if (Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                string message = CoordinatorText.GetText(TextId.FormMain_Services_Standalone_Mode_Started);
                Builder.FormMain.ShowStatusMessage(message);
                Builder.CoordinatorServer.Start();
                Builder.FormMain.ShowStatusMessage(string.Empty);
            }
        }

        public void NavigatorPanel_ShowHelp()
        {
            // The four help actions are wired to this class's handlers before the dialog is shown
            // modally over the main form.
            var formHelp = new FormHelp();
            formHelp.ShowHelp += FormHelp_ShowHelp;
            formHelp.ShowCustomHelp += FormHelp_ShowCustomHelp;
            formHelp.ShowEula += FormHelp_ShowEula;
            formHelp.Licensing += FormHelp_Licensing;
            formHelp.ShowDialog(Builder.FormMain);
        }

        public void NavigatorPanel_ShowTasks()
        {
            Builder.FormTasks.Show();
        }

        public void NavigatorPanel_ShowStorageCalc()
        {
            // Owner is set so the calculator stays above and minimizes with the main form;
            // LoadData receives null here.
            DeviceManager.Builder.FormStorageCalculator.Owner = Builder.FormMain;

            DeviceManager.Builder.FormStorageCalculator.LoadData(null);
            DeviceManager.Builder.FormStorageCalculator.Show();
        }

        public void NavigatorPanel_ShowDeviceManager()
        {
            // The current device list is handed to discovery before showing, and the status is
            // cleared and the list refreshed every time the form is opened.
            DeviceManager.Builder.FormDeviceDiscovery.ExistingDeviceList = Builder.CoordinatorNavigator.GetExistingDevices();
            DeviceManager.Builder.FormMain.Owner = Builder.FormMain;
            DeviceManager.Builder.FormMain.ClearStatusMessage();
            Builder.CoordinatorNavigator.RefreshDeviceManagerList();
            DeviceManager.Builder.FormMain.Show();
        }

        public void NavigatorPanel_ShowLicenseFeature()
        {
            // Cancel leaves everything as it was; any other result recomputes the license state
            // once and pushes it to the navigator views, bookmark toolbar and device manager.
            var dialogResult = Builder.CoordinatorLicensingUi.LicenseShowForm();
            if (dialogResult == DialogResult.Cancel)
            {
                return;
            }

            bool isLicensed = Builder.CoordinatorNavigator.IsLicensed();
            Builder.CoordinatorNavigator.WebSiteRefreshLicenseStatus(isLicensed);
            Builder.CoordinatorNavigator.AccessPanelRefreshLicenseStatus(isLicensed);
            Builder.CoordinatorNavigator.LogicalViewRefreshLicenseStatus(isLicensed);
            Builder.NavigatorPanel.RefreshBookmarkManagerToolbarLicense(isLicensed);

            DeviceManager.Builder.EnabledLicneseFeatures = isLicensed;
            DeviceManager.Builder.FormMain.ApplyFeatures();

            // Outside standalone mode, and only for an administrator, the service of the
            // ServiceType value named in the call is restarted after a license change.
            if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode 
                && Builder.CoordinatorLicensingUi.IsUserAdministrator())
            {
                Builder.CoordinatorServices.RestartService(ServiceType.Hikvision);
            }
        }

        public void NavigatorPanel_ShowBookmarkManager()
        {
            // Already visible means no change, so Owner is not reassigned and Show is not
            // repeated.
            if (Builder.FormBookmarkManager.Visible)
            {
                return;
            }

            Builder.FormBookmarkManager.Owner = Builder.FormMain;
            Builder.FormBookmarkManager.Show();
        }

        #endregion

        #region Documentation paths

        /// <summary>
        /// Gets the Docs subfolder of the installation folder.
        /// </summary>
        private string DocsFilepath => Path.Combine(Application.StartupPath, "Docs");

        #endregion

        #region FormHelp handlers

        /// <summary>
        /// Checks for the help PDF first so a missing file gets its own message, then opens it
        /// through Process.Start.
        /// </summary>
        public void FormHelp_ShowHelp()
        {
            string docFile = Path.Combine(DocsFilepath, "TruNavHelp.pdf");
            if (!File.Exists(docFile))
            {
                var docTitle = CoordinatorText.GetText(TextId.FormHelp_ApplicationHelp);
                MessageBox.Show(CoordinatorText.GetText(TextId.HelpFile_NotFound), docTitle);
                return;
            }

            try
            {
                var info = new ProcessStartInfo(docFile);
                System.Diagnostics.Process.Start(info);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Source: Error 1155 
                // https://msdn.microsoft.com/en-us/library/windows/desktop/ms681386(v=vs.85).aspx
                // ERROR_NO_ASSOCIATION 
                // "No application is associated with the specified file for this operation."
                // http://www.trainsignaltraining.com/system-error-codes-windows-7-64-bits#List_of_System_Error_Codes

                if (ex.NativeErrorCode == 1155)
                {
                    // Native error 1155 gets the reader-not-installed message instead of the
                    // generic one.
                    MessageBox.Show(CoordinatorText.GetText(TextId.AcrobatReader_NotInstalled), CoordinatorText.GetText(TextId.MessageBox_Error));
                }
                else
                {
                    // Any other Win32 error falls back to the could-not-read message, with the
                    // file name as the first format argument and an empty second one.
                    MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.CouldNotReadFile), "TruNavHelp.pdf", string.Empty), CoordinatorText.GetText(TextId.MessageBox_Error));
                }
            }
            catch (Exception)
            {
                // Non-Win32 failures show the same generic message but, unlike the custom-help
                // path, are not logged.
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.CouldNotReadFile), "TruNavHelp.pdf", string.Empty), CoordinatorText.GetText(TextId.MessageBox_Error));
            }
        }

        public void NavigatorPanel_PlayFile()
        {
            Builder.CoordinatorNavigator.Navigator_DevicesOpenExportedVideoFile(null);
        }

        #endregion
        #region License Notification Support

        /// <summary>
        /// Mirrors the daily timer's Enabled flag; setting it true while stopped starts a full
        /// one-day countdown, and false stops it.
        /// </summary>
        public bool WarnUserPeriodicallyAboutLicenseExpiration
        {
            get { return _timerLicenseExpirationWarning.Enabled; }
            set { _timerLicenseExpirationWarning.Enabled = value; }
        }

        #endregion

        #region Window size

        /// <summary>
        /// Form size before it was maximized, when saved.
        /// </summary>
        private Rectangle NormalSize = Builder.FormMain.Bounds;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates the coordinator, its license timers and status bar handlers.
        /// </summary>
        public CoordinatorMain()
        {
            // Control.ModifierKeys is read here, so Ctrl and Shift must both be held while the
            // coordinator is being built to enter maintenance mode.
            _maintenanceMode = Control.ModifierKeys.HasFlag(Keys.Control) && Control.ModifierKeys.HasFlag(Keys.Shift);

            _timerLicenseExpirationWarning = new Timer();
            // One day is 86,400,000 ms, which fits in the int Interval (maximum 2,147,483,647).
            _timerLicenseExpirationWarning.Interval = (int)TimeSpan.FromDays(1).TotalMilliseconds;
            _timerLicenseExpirationWarning.Tick += TimerLicenseExpirationWarning_Tick;

            _timerLicenseReset = new Timer();
            // 3 seconds gives 3,000 ms.
            _timerLicenseReset.Interval = (int)TimeSpan.FromSeconds(3).TotalMilliseconds;

            // The status bar handlers are attached here, for the lifetime of this coordinator.
            Builder.StatusBar.CpuClick += StatusBar_CpuClick;
            Builder.StatusBar.UserNameClick += StatusBar_UserNameClick;
        }

        /// <summary>
        /// Requires maintenance mode and Alt held at click time; both conditions must pass before
        /// the reset timer starts.
        /// </summary>
        private void StatusBar_CpuClick()
        {
            if (!_maintenanceMode)
            {
                return;
            }

            if (!Control.ModifierKeys.HasFlag(Keys.Alt))
            {
                return;
            }
            //License restart timer
            _timerLicenseReset.Start();
        }

        /// <summary>
        /// Only stops the reset timer if it is currently running; without maintenance mode the
        /// click is ignored.
        /// </summary>
        private void StatusBar_UserNameClick()
        {
            if (!_maintenanceMode)
            {
                return;
            }

            if (!_timerLicenseReset.Enabled)
            {
                return;
            }

            //License Reset timer
            _timerLicenseReset.Stop();
        }

        #endregion

        #region License Notification Support

        private void TimerLicenseExpirationWarning_Tick(object sender, EventArgs e)
        {
            // Stopped first, so no further tick can queue while the modal warning dialog below
            // pumps messages.
            _timerLicenseExpirationWarning.Stop();

            // Once the license is no longer evaluating, the handler returns with the timer left
            // stopped, ending the daily warnings.
            if (!Builder.CoordinatorLicensingUi.License.IsEvaluating)
            {
                return;
            }

            // After an opt-out the getter is not called again, so no validation runs and no dialog
            // is shown on later ticks.
            if (_continueToWarnUserAboutLicenseExpiration)
            {
                _continueToWarnUserAboutLicenseExpiration = WarnUserAboutEvaluationLicenseExpiration;
            }

            // The current choice is written to machine settings on every evaluating tick.
            Builder.CoordinatorSettings.Machine.WarnUserAboutLicenseExpiration = _continueToWarnUserAboutLicenseExpiration;

            _timerLicenseExpirationWarning.Enabled = Builder.CoordinatorLicensingUi.License.IsEvaluating;
        }

        /// <summary>
        /// Masks all but the last four characters of a license key for logging. Convert.ToString of
        /// null gives an empty string, which returns empty. Keys of four characters or fewer are
        /// starred completely. For example, a 10-character "ABCD1234EF" becomes six stars plus
        /// "34EF".
        /// </summary>
        private static string MaskLicenseKey(object licenseKey)
        {
            string key = Convert.ToString(licenseKey);

            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            if (key.Length <= 4)
            {
                return new string('*', key.Length);
            }

            return new string('*', key.Length - 4) + key.Substring(key.Length - 4);
        }

        /// <summary>
        /// Reads the license from the data store and logs it; it returns silently when none is
        /// loaded.
        /// </summary>
        public void InitializeLicense()
        {
            FenvoBex.TruNav.Common.License license = Builder.CoordinatorDataStore.License;

            if (license == null)
            {
                return;
            }

            // The key is masked before it goes into the log line; the other fields are written as
            // they are.
            CoordinatorLogging.LogInfo(
                                       string.Format(
                                                     " {0} License Type: {1} {0}  License Key: {2} {0}  Is Purchased License: {3} {0}  Computer Name: {4} {0}  Computer Id: {5} {0}  Pro Feature Enabled: {6} {0}  Days Remaining If evaluation: {7} {0}  Days Total: {8} {0}",
                                                     Environment.NewLine,
                                                     license.Status.ToString(),
                                                     MaskLicenseKey(license.LicenseKey),
                                                     license.IsLicenseRegion,
                                                     license.ComputerName,
                                                     license.ComputerId,
                                                     license.IsFeatureProEnabled,
                                                     license.DaysRemainingInEvaluationPeriod,
                                                     license.DaysTotalInEvaluationPeriod));

            // Only a license-region license that is currently evaluating goes on to the warning
            // check at startup.
            if (!license.IsLicenseRegion)
            {
                return;
            }

            if (!license.IsEvaluating)
            {
                return;
            }

            // The getter may show the warning dialog modally, and its result becomes both the
            // field and the persisted machine setting.
            _continueToWarnUserAboutLicenseExpiration = WarnUserAboutEvaluationLicenseExpiration;
            Builder.CoordinatorSettings.Machine.WarnUserAboutLicenseExpiration = _continueToWarnUserAboutLicenseExpiration;

            // Control.Update repaints the login form's invalidated area synchronously.
            Builder.FormLogin.Update();
        }

        /// <summary>
        /// Starts evaluation warnings for a license-region license in pre-evaluation or evaluation.
        /// If the daily timer is already running it returns, so LicenseStartEvaluation is not
        /// called a second time.
        /// </summary>
        public void LicenseStartEvaluationTimer()
        {
            FenvoBex.TruNav.Common.License license = Builder.CoordinatorLicensingUi.License;

            if (!license.IsLicenseRegion)
            {
                return;
            }

            if (!(license.IsPreEvaluation || license.IsEvaluating))
            {
                return;
            }

            if (WarnUserPeriodicallyAboutLicenseExpiration)
            {
                return;
            }

            // The timer is enabled before evaluation starts.
            WarnUserPeriodicallyAboutLicenseExpiration = true;
            Builder.CoordinatorLicensingUi.LicenseStartEvaluation();
        }

        #endregion

        #region FormHelp Licensing handler

        private void FormHelp_Licensing()
        {
        }

        /// <summary>
        /// A getter with side effects: it validates the license and may show a modal dialog. It
        /// returns false without a license or without a warning message. When the stored setting is
        /// false, the checkbox is preset true, no dialog appears and the result is false. When the
        /// setting is true, the dialog is shown and the result is IsEvaluating unless the user
        /// ticks the checkbox.
        /// </summary>
        public bool WarnUserAboutEvaluationLicenseExpiration
        {
            get
            {
                if (Builder.CoordinatorLicensingUi.License == null)
                {
                    return false;
                }

                Builder.CoordinatorLicensingUi.LicenseValidate();

                string message = Builder.CoordinatorLicensingUi.ExpirationWarningMessage;

                if (message == null)
                {
                    return false;
                }

                if (_formHelpLicenseExpirationWarning == null)
                {
                    _formHelpLicenseExpirationWarning = new FormLicenseExpirationWarning();
                }

                // The opt-out checkbox is offered only while evaluating.
                _formHelpLicenseExpirationWarning.ShowCheckBoxDontWarnMeAgain = Builder.CoordinatorLicensingUi.License.IsEvaluating;
                _formHelpLicenseExpirationWarning.Message = message;
                _formHelpLicenseExpirationWarning.DontWarnMeAgain = !Builder.CoordinatorSettings.Machine.WarnUserAboutLicenseExpiration;

                if (Builder.CoordinatorSettings.Machine.WarnUserAboutLicenseExpiration)
                {
                    _formHelpLicenseExpirationWarning.ShowDialog(Builder.FormMain);
                }

                return Builder.CoordinatorLicensingUi.License.IsEvaluating && !_formHelpLicenseExpirationWarning.DontWarnMeAgain;
            }
        }

        #endregion

        #region Initialize and Start Application Load

        /// <summary>
        /// Order here: license check and log, form initialization, collector load from disk, then
        /// feature flags pushed to the viewer, controller and device manager.
        /// </summary>
        public void Initialize()
        {
            InitializeLicense();
            Builder.FormMain.Initialize();
            Builder.CoordinatorCollector.LoadFromDisk();

            UpdateLicenseFeature();
        }
        #endregion

        #region FormMain.Load, and all support methods

        /// <summary>
        /// In standalone mode the server is started and its notification and ping events are routed
        /// to the viewer, map, notifier and navigator. TimeChanged is subscribed too; it is a
        /// static event, so it is removed again on close. Otherwise the client polls for last
        /// activity.
        /// </summary>
        public void FormMain_Load(object sender, EventArgs e)
        {
            if (Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                Builder.CoordinatorServer.Start();
                Builder.CoordinatorServer.NotificationReceived += Builder.CoordinatorViewer.CoordinatorDataStore_LastActivityChangedNotification;
                Builder.CoordinatorServer.NotificationReceived += Builder.CoordinatorMapControl.CoordinatorDataStore_LastActivityChangedNotification;
                Builder.CoordinatorServer.NotificationReceived += Builder.Notifier.CoordinatorDataStore_LastActivityChangedNotification;
                Builder.CoordinatorServer.PingStatusMonitor += Builder.CoordinatorNavigator.CoordinatorServer_DevicePingResponseReceived;
                SystemEvents.TimeChanged += SystemEvents_TimeChanged;
            }
            else
            {
                Builder.CoordinatorDataStore.LastActivityPollingStart();
            }

            // The layout is restored only when the user setting asks for it.
            if (Builder.CoordinatorSettings.User.RestoreLastViewState)
            {
                ViewStateUserLoad();
            }

            // An event-monitor viewer is added when cameras are assigned to it and none exists
            // yet.
            if (Builder.CoordinatorViewer.CamerasAssignedToEventMonitor > 0 && !Builder.CoordinatorViewer.HasEventMontior)
            {
                Builder.CoordinatorViewer.AddEventMonitor();
            }
        }

        /// <summary>
        /// Evaluates IsLicensed once and pushes that single value to the video player bookmarks,
        /// timeline controls, bookmark toolbar and device manager.
        /// </summary>
        public void UpdateLicenseFeature()
        {
            bool hasLicenseFeature = Builder.CoordinatorNavigator.IsLicensed();

            Builder.CoordinatorViewer.RefreshBookmarkLicenseStatusOnVideoPlayer(hasLicenseFeature);
            Builder.CoordinatorController.RefreshTimelineBookMarkControlsLicenseStatus(hasLicenseFeature);
            Builder.NavigatorPanel.RefreshBookmarkManagerToolbarLicense(hasLicenseFeature);

            DeviceManager.Builder.EnabledLicneseFeatures = hasLicenseFeature;
            DeviceManager.Builder.FormMain.ApplyFeatures();
        }

        #endregion

        /// <summary>
        /// Alternates 0 and 1, so a license refresh runs on every other TimeChanged event: events
        /// 1, 2, 3, 4 refresh on 1 and 3, while 2 and 4 only reset the count.
        /// </summary>
        private int _timeChangeCount;
        public void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            if (_timeChangeCount == 1)
            {
                // Resetting the report event to 0.
                _timeChangeCount = 0;
                return;
            }

            Builder.CoordinatorNavigator.CoordinatorDataStore_LicenseChanged();

            _timeChangeCount++;
        }

        #region Form Closing Event Handler

        /// <summary>
        /// Saves view state while the viewers still exist, then closes video and stops every
        /// polling source before logging out, auditing and saving. Any exception skips the
        /// remaining steps and is logged. The finally block restores the cursor and clears Cancel,
        /// so the window closes either way.
        /// </summary>
        public void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
               ViewStateUserSave();
               CloseAllVideo();             
               Builder.CpuMonitor.Stop();
               Builder.CoordinatorDataStore.LastActivityPollingStop();
               Builder.CoordinatorTasks.Stop();
               Builder.CoordinatorDigitalOutputStatus.PollingStop();

               // In standalone mode the server is stopped and disposed, and the static TimeChanged
               // subscription is removed.
               if (Builder.CoordinatorSettings.Machine.IsStandaloneMode)
               {
                   Builder.CoordinatorServer.Stop();
                   Builder.CoordinatorServer.Dispose();
                   SystemEvents.TimeChanged -= SystemEvents_TimeChanged;
               }

               // Marks the current user as not logged in.
               Builder.CoordinatorDataStore.UserLoggedIn(Builder.CoordinatorDataStore.CurrentUser.Id, false);

               // With a remote server, the data store is also written to a local file.
               if (Builder.CoordinatorSettings.Machine.IsServerRemote)
               {
                   Builder.CoordinatorDataStore.SaveToFile();
               }

                string message = CoordinatorText.GetText(TextId.Closing_Application);
                string logEntry = CoordinatorText.GetText(TextId.AuditHistory_TruVisionRemoteRestart);
                // DatabaseType None means no database connection, so the stop entry goes to the
                // offline audit history instead of the server.
                if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.None)
                {
                    Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.ApplicationStop, message, logEntry);
                }
                else
                {
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.ApplicationStop, message, logEntry);
                }
               
               // Runs whichever branch was taken above.
               Builder.CoordinatorDataStore.SaveOfflineAuditHistory();
               
               Builder.CoordinatorCollector.Save();
               Builder.CoordinatorDataStore.Settings.Save();

               // Splitter collapse states and positions are copied into the user settings.
               Builder.CoordinatorSettings.User.LeftPaneIsCollapsed = Builder.FormMain.splitterLeft.IsCollapsed;
               Builder.CoordinatorSettings.User.LeftPaneWidth = Builder.FormMain.splitterLeft.SplitPosition;
               Builder.CoordinatorSettings.User.RightPaneIsCollapsed = Builder.FormMain.splitterRight.IsCollapsed;
               Builder.CoordinatorSettings.User.RightPaneWidth = Builder.FormMain.splitterRight.SplitPosition;

               //Set the User to loggedout , if Client is offline so no entry in Database, where requests comes from clients
                if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode && Builder.CoordinatorDataStore.DataAdapter.DatabaseType != DatabaseType.None)
                {
                    Builder.CoordinatorDataStore.LastActivityClientLogout();
                }

               // Panels and devices are disposed last, after all saving.
               Builder.CoordinatorHal.Dispose();
               Builder.ViewerPanel.Dispose();
               Builder.NavigatorPanel.Dispose();
               Builder.ControllerPanel.Dispose();
               Builder.CollectorPanel.Dispose();
               Builder.StatusBar.Dispose();
               Builder.CoordinatorJoystick.Dispose();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                CoordinatorLogging.LogError("Error closing application.", ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                e.Cancel = false;
            }
        }

        #endregion

        #region Accessors

        public float CurrentMemoryUtilizationInMb => Builder.StatusBar.CurrentMemoryUtilizationInMb;

        #endregion

        #region View state load and save

        /// <summary>
        /// Loads user state from persistent storage.
        /// </summary>
        private void ViewStateUserLoad()
        {
            // Rebuilds one tab for each stored setting. Tabs that end up with no occupied tiles
            // are collected and deleted only after the loop.
            var viewState = Builder.CoordinatorSettings.UserViewState;

            var viewersToBeRemoved = new List<Viewer>();

            for (var index = 0; index < viewState.UserViewSettings.Count; index++)
            {
                var userViewSetting = viewState.UserViewSettings[index];

                Viewer viewer = null;

                //viewer has to add in main thread otherwise the videoplayer wont pick the Hals innitilized in current thread
                //so no start decode will be performed for the viewer..

                if (index > 0)
                {
                    // The first setting reuses the existing tab at index 0; every later setting
                    // adds a new viewer.
                    viewer = Builder.CoordinatorViewer.AddViewer();
                }
                else
                {
                    viewer = Builder.CoordinatorViewer.TabbedViewer.Viewers[0];
                }

                viewer.layoutSelector.ShowLayoutTitle(userViewSetting.Title);
                // The " - Loading" title, the tab click and DoEvents let the tab paint before the
                // possibly slow UserStateOpen. On failure the plain title is put back.
                viewer.TabButton.Text = userViewSetting.Title + " - Loading";
                viewer.TabButton.FireTabClicked();
                Application.DoEvents();

                try
                {
                   Builder.CoordinatorViewer.UserStateOpen(viewer, userViewSetting);
                }
                catch (Exception ex)
                {
                    viewer.TabButton.Text = userViewSetting.Title;
                    CoordinatorLogging.LogError(ex);
                    Builder.FormMain.ShowStatusMessageError("Error while loading last view state");
                }

                // A viewer that opened no tiles is queued for deletion; only a viewer with tiles
                // is detached again.
                if (viewer.OccupiedTilesCount == 0)
                {
                    viewersToBeRemoved.Add(viewer);
                }
                else if(userViewSetting.IsDetached)
                {
                    viewer.TabButton.FireTabDetatched();
                }
            }

            // Iterates a copy of the list while the tabs are deleted.
            foreach (var view in viewersToBeRemoved.ToArray())
            {
                view.TabButton.FireTabDelete();
            }
        }

        /// <summary>
        /// With restore enabled, the stored list is rebuilt from the open viewers; with it
        /// disabled, the list is emptied. The user state is saved in both cases.
        /// </summary>
        private void ViewStateUserSave()
        {
            if (Builder.CoordinatorSettings.User.RestoreLastViewState)
            {
                ViewStateUserCreateCustomViews();
            }
            else
            {
                // when setting is disabled , clear out any stored view state
                Builder.CoordinatorSettings.UserViewState.UserViewSettings.Clear();
            }
            // always save last state, regardless of restore flag
            Builder.CoordinatorDataStore.Settings.SaveUserState();
        }

        /// <summary>
        /// Walks the viewers from last to first, skipping empty and event-monitor viewers and
        /// restoring a maximized tile so the full layout is stored. Detached viewers are appended
        /// after the docked ones. For example, occupied viewers A, B (detached) and C are stored as
        /// C, A, B.
        /// </summary>
        private void ViewStateUserCreateCustomViews()
        {
            Builder.CoordinatorSettings.UserViewState.UserViewSettings.Clear();

            int viewCount = Builder.CoordinatorViewer.TabbedViewer.Viewers.Count;
            var detachedViews = new List<Viewer>();

            for (int i = viewCount - 1; i >= 0; i--)
            {
                var viewer = Builder.CoordinatorViewer.TabbedViewer.Viewers[i];
                if (viewer.OccupiedTilesCount == 0)
                {
                    continue;
                }

                if (viewer.IsEventMonitor)
                {
                    continue;
                }

                if (viewer.IsSingleTileMaximized)
                {
                    viewer.TileRestore();
                }

                if (viewer.IsDetached)
                {
                    detachedViews.Add(viewer);
                    continue;
                }

                ViewStateUserCreateCustomView(viewer);
            }

            foreach (var detachedviewer in detachedViews)
            {
                if (detachedviewer.OccupiedTilesCount == 0)
                {
                    continue;
                }

                ViewStateUserCreateCustomView(detachedviewer);
            }
        }

        /// <summary>
        /// The tab text becomes the stored title. Slide-show viewers store null layout settings;
        /// all others store the viewer's custom view settings.
        /// </summary>
        private void ViewStateUserCreateCustomView(Viewer viewer)
        {
            var userViewSetting = new UserViewSetting
                {
                    Title = viewer.TabButton.Text,
                    IsDetached = viewer.IsDetached,
                    IsLayoutLocked = viewer.IsLayoutLocked,
                    IsSlideShow = viewer.IsSlideShowViewer
                };

            if (userViewSetting.IsSlideShow)
            {
                userViewSetting.Settings = null;
            }
            else
            {
                userViewSetting.Settings = Builder.CoordinatorViewer.CustomViewGetSettings(viewer);
            }
            Builder.CoordinatorSettings.UserViewState.UserViewSettings.Add(userViewSetting);
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// The viewer is shut down before the HAL is disposed.
        /// </summary>
        public void CloseAllVideo()
        {
            Builder.CoordinatorViewer.ShutDown();
            Builder.CoordinatorHal.Dispose();
        }

        /// <summary>
        /// Stops the timers before closing the main form; exceptions are logged and not rethrown.
        /// </summary>
        public void ShutdownApplication()
        {
            try
            {
                DisableMainTimers();
                Builder.FormMain.Close();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Stops the CPU monitor, leases, tasks, activity polling and digital output polling. In
        /// standalone mode the server is stopped but not disposed here.
        /// </summary>
        public void DisableMainTimers()
        {
            Builder.CpuMonitor.Stop();
            Builder.CoordinatorLeases.StopTimer();
            Builder.CoordinatorTasks.Stop();
            Builder.CoordinatorDataStore.LastActivityPollingStop();
            Builder.CoordinatorDigitalOutputStatus.PollingStop();

            if (Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                Builder.CoordinatorServer.Stop();
            }
        }

        /// <summary>
        /// Toggles full-screen video. Redrawing is switched off on every video surface and on the
        /// form during the change and switched back on at the end. The panels take the old
        /// IsMaximized value: from false they are hidden, the border is removed and the form covers
        /// the whole screen, then the flag flips to true.
        /// </summary>
        public void ViewerPanelMaximizeClicked()
        {
            foreach (VideoPlayer viewerPanel in Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.VideoPlayers)
                Win32.SendMessage(viewerPanel.DrawingSurface.Handle, (int)Win32.Message.WM_SETREDRAW, 0, 0);

            Builder.FormMain.SuspendLayout();
            Win32.SendMessage(Builder.FormMain.Handle, (int)Win32.Message.WM_SETREDRAW, 0, 0);

            Builder.FormMain.panelNavigator.Visible = Builder.ViewerPanel.IsMaximized;
            Builder.FormMain.splitterLeft.Visible = Builder.ViewerPanel.IsMaximized;
            Builder.FormMain.panelRight.Visible = Builder.ViewerPanel.IsMaximized;
            Builder.FormMain.splitterRight.Visible = Builder.ViewerPanel.IsMaximized;

            Builder.FormMain.panelController.Visible = Builder.ViewerPanel.IsMaximized;
            Builder.FormMain.panelStatusBar.Visible = Builder.ViewerPanel.IsMaximized;

            Builder.FormMain.FormBorderStyle = Builder.ViewerPanel.IsMaximized
                                     ? FormBorderStyle.Sizable
                                     : FormBorderStyle.None;

            if (!Builder.ViewerPanel.IsMaximized)
            {
                var screen = Screen.FromControl(Builder.FormMain);
                // Records the working area of the screen holding the form.
                NormalSize = Screen.GetWorkingArea(Builder.FormMain);

                // Leaves the maximized state first, so the screen bounds set next apply to the
                // visible window.
                if (Builder.FormMain.WindowState == FormWindowState.Maximized)
                {
                    Builder.FormMain.WindowState = FormWindowState.Normal;
                }
                
                Builder.FormMain.Bounds = screen.Bounds;
            }
            else
            {
                // Going back, the window is maximized again; the Sizable border was already
                // restored above.
                Builder.FormMain.WindowState = FormWindowState.Maximized;
            }

            Builder.ViewerPanel.IsMaximized = !Builder.ViewerPanel.IsMaximized;

            Builder.FormMain.ResumeLayout();
            Builder.FormMain.Invalidate();

            // The form is redrawn before the video surfaces, the reverse of the order in which
            // they were disabled.
            Win32.SendMessage(Builder.FormMain.Handle, (int)Win32.Message.WM_SETREDRAW, 1, 0);

            foreach (VideoPlayer viewerPanel in Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.VideoPlayers)
                Win32.SendMessage(viewerPanel.DrawingSurface.Handle, (int)Win32.Message.WM_SETREDRAW, 1, 0);
        }

        public void CoordinatorViewer_TabActivated(Viewer viewer)
        {
            // The controller panel is hidden in full-screen mode and on an event-monitor tab.
            Builder.FormMain.panelController.Visible = !Builder.ViewerPanel.IsMaximized && !viewer.IsEventMonitor;
            // With InactiveTabVideoPause set, activation passes true and deactivation passes false
            // to ViewerVideoStateChange.
            if (Builder.CoordinatorDataStore.Settings.User.InactiveTabVideoPause)
            {
                viewer.ViewerVideoStateChange(true);
            }
        }

        public void CoordinatorViewer_TabDeactivated(Viewer viewer)
        {
            if (Builder.CoordinatorDataStore.Settings.User.InactiveTabVideoPause)
            {
                viewer.ViewerVideoStateChange(false);
            }
        }

        /// <summary>
        /// Clears the status message and resets the wait cursor when the form's visibility changes.
        /// </summary>
        private void FormAuditHistory_VisibleChanged(object sender, EventArgs e)
        {
            Builder.StatusBar.Message = string.Empty;
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region FormHelp_ShowCustomHelp

        /// <summary>
        /// The custom help link from the server business settings goes straight to Process.Start;
        /// any failure is logged and the link text is shown in the error message.
        /// </summary>
        private void FormHelp_ShowCustomHelp()
        {
            string docFile = Builder.CoordinatorDataStore.Settings.Server.Business.CustomHelpLink;

            try
            {
                var info = new ProcessStartInfo(docFile);
                System.Diagnostics.Process.Start(info);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't show Help file", ex);

                string message = string.Format(CoordinatorText.GetText(TextId.CouldNotReadFile), docFile, string.Empty);
                string caption = CoordinatorText.GetText(TextId.MessageBox_Error);

                MessageBox.Show(message, caption);
            }
        }

        #endregion

        #region Eula handlers

        private void FormHelp_ShowEula()
        {
            // The EULA file name comes from the server business settings and is resolved inside
            // the Docs folder.
            string eulaFile = Path.Combine(DocsFilepath, Builder.CoordinatorDataStore.Settings.Server.Business.Eula);
            if (!File.Exists(eulaFile))
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.EULA_NotFound), CoordinatorText.GetText(TextId.FormHelp_ApplicationHelp));
                return;
            }

            try
            {
                var info = new ProcessStartInfo(eulaFile);
                System.Diagnostics.Process.Start(info);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // Source: Error 1155 
                // https://msdn.microsoft.com/en-us/library/windows/desktop/ms681386(v=vs.85).aspx
                // ERROR_NO_ASSOCIATION 
                // "No application is associated with the specified file for this operation."
                // http://www.trainsignaltraining.com/system-error-codes-windows-7-64-bits#List_of_System_Error_Codes

                if (ex.NativeErrorCode == 1155)
                {
                    // Error 1155 gets the PDF-reader message; other Win32 errors are treated as a
                    // missing EULA.
                    MessageBox.Show(
                                    CoordinatorText.GetText(TextId.PdfReader_NotInstalled),
                                    CoordinatorText.GetText(TextId.EndUserLicenseAgreement));
                }
                else
                {
                    MessageBox.Show(
                                    CoordinatorText.GetText(TextId.EULA_NotFound),
                                    CoordinatorText.GetText(TextId.EndUserLicenseAgreement));
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't show EULA", ex);

                MessageBox.Show(
                                CoordinatorText.GetText(TextId.EULA_NotFound), 
                                CoordinatorText.GetText(TextId.EndUserLicenseAgreement));
            }
        }

        #endregion

        #region CoordinatorHal event handlers

        /// <summary>
        /// Only reboot and connect completions are acted on; every other command is ignored.
        /// </summary>
        public void CoordinatorHal_CommandCompleted(Device device, Command command)
        {
            if (command == Command.RebootDevice)
            {
                Builder.CoordinatorNavigator.DeviceUpdateForReboot(device);
            }
            else if (command == Command.DeviceConnect)
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.FormMain_DeviceConnect));
            }
        }
        #endregion

        #region CoordinatorDataStore event handlers

        /// <summary>
        /// Skipped for the user whose id is SystemUserId. The _Active status is written back as the
        /// logged-in flag. A disabled account takes priority over a forced logout. Either case
        /// shows a message that closes itself after 15,000 ms (15 s), then shuts the application
        /// down.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedUser()
        {
            if (Builder.CoordinatorDataStore.CurrentUser.Id == SystemUserId)
            {
                return;
            }

            bool userStatusActive = Builder.CoordinatorDataStore.UserGetStatus(Builder.CoordinatorDataStore.CurrentUser.Id, "_Active");
            bool isForceLoggedOut = Builder.CoordinatorDataStore.UserGetStatus(Builder.CoordinatorDataStore.CurrentUser.Id, "IsForceLoggedOut");
            Builder.CoordinatorDataStore.UserLoggedIn(Builder.CoordinatorDataStore.CurrentUser.Id, userStatusActive);

            string logOutMessage = CoordinatorText.GetText(TextId.UserAccountStatus) + " ";
            int messageTime = 15000;

            if (!userStatusActive)
            {
               logOutMessage += CoordinatorText.GetText(TextId.UserAccountDisabledMessageWithOutReason);
               string title = CoordinatorText.GetText(TextId.Account_Disabled);
               AutoClosingMessageBox.Show(logOutMessage, title, messageTime);
               ShutdownApplication();
               return;
            }

            if (isForceLoggedOut)
            {
                // Both flags are cleared and stored before shutdown, so the same forced-logout
                // request is not read again.
                Builder.CoordinatorDataStore.CurrentUser.IsForceLoggedOut = false;
                Builder.CoordinatorDataStore.CurrentUser.IsLoggedIn = false;
                Builder.CoordinatorDataStore.UserUpdateStatus(Builder.CoordinatorDataStore.CurrentUser);
                string title =  CoordinatorText.GetText(TextId.Account_LoggedOut);
                logOutMessage += CoordinatorText.GetText(TextId.UserAccountLoggedOutMessageWithOutReason);
                AutoClosingMessageBox.Show(logOutMessage, title, messageTime);
                ShutdownApplication();
                return;
            }
        }

        #endregion

        #region Branding support

        /// <summary>
        /// Replaces each listed vendor name with the product brand and "Vendors" with "Devices".
        /// String.Replace is case-sensitive, so two capitalisations of one name are listed and any
        /// other spelling passes through unchanged. For example, "Vendors list" becomes "Devices
        /// list".
        /// </summary>
        public string RemoveVendorInformation(string message)
        {
            return message
                .Replace("Hikvision", "TruVision")
                .Replace("HikVision", "TruVision")
                .Replace("DynaColor", "TruVision")
                .Replace("EverFocus", "TruVision")
                .Replace("Vendors", "Devices");
        }

        #endregion

        #region Language support

        public void LanguageConfigure()
        {
            try
            {
                string selectedLanguageCode;

                // A blank machine setting falls back to the code that CoordinatorText retrieves.
                if (string.IsNullOrWhiteSpace(Builder.CoordinatorSettings.Machine.SelectedLanguageCode))
                {
                    selectedLanguageCode = CoordinatorText.LanguageCodeRetrieve();
                }
                else
                {
                    selectedLanguageCode = Builder.CoordinatorSettings.Machine.SelectedLanguageCode;
                }

                // Underscores become hyphens, so "en_US" becomes "en-US", the form CultureInfo
                // accepts.
                selectedLanguageCode = selectedLanguageCode.Replace("_", "-");

                // This exact lowercase code is sent to the HAL by a fixed name and returns early;
                // "zh-TW" would go through CultureInfo instead.
                if (selectedLanguageCode == "zh-tw")
                {
                    Builder.CoordinatorHal.SetLanguage("Chinese(Traditional)");
                    return;
                }

                // An unknown culture name throws here. The catch logs it and shows it in the
                // status bar, and the HAL language is left unchanged.
                var cultureInfoForLanguage = new System.Globalization.CultureInfo(selectedLanguageCode);

                if (cultureInfoForLanguage == null)
                {
                    Builder.CoordinatorHal.SetLanguage("English");
                }
                else
                {
                    Builder.CoordinatorHal.SetLanguage(cultureInfoForLanguage.DisplayName);
                }
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError(exception);
                Builder.FormMain.ShowStatusMessageError(exception.Message);
            }
        }
        #endregion

        #region Event Notification Show Event Center

        public void Notifier_ShowEventCenter()
        {
            // Does nothing while the event center is visible; otherwise it sets the wait cursor
            // and a status message before Show. FormNotifier_VisibleChanged resets both.
            if (Builder.FormEventCenter.Visible)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            Builder.StatusBar.Message = CoordinatorText.GetText(TextId.FormMain_NotifierCreatingEventCenter);
            
            Builder.FormEventCenter.Show();
        }

        public void FormNotifier_VisibleChanged(object sender, EventArgs e)
        {
            Builder.StatusBar.Message = string.Empty;
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region Media control support

        public void ToggleCollector()
        {
            Builder.FormMain.FormMain_ToggleCollectorPanel();
        }

        #endregion


        #region Server connection changes

        /// <summary>
        /// Saves the offline audit history first. If the adapter is already MsSql, it returns at
        /// once, so the remaining steps run only on a change from offline to online.
        /// </summary>
        public void LastActivityChanged_ServerConnected()
        {
            CoordinatorLogging.LogInfo("Server Connected");
            Builder.CoordinatorDataStore.SaveOfflineAuditHistory();

            if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.MsSql)
            {
                return;
            }

            // Folder and device creation is re-enabled, and the adapter is switched back to the
            // server database.
            Builder.NavigatorPanel.toolStripButtonAddFolder.Enabled = true;
            Builder.NavigatorPanel.toolStripDropDownAddDevice.Enabled = true;
            Builder.CoordinatorDataStore.IsServerPresent = true;
            Builder.CoordinatorDataStore.DataAdapter.DatabaseType = DatabaseType.MsSql;

            // For a license-region license the license is re-initialized from the server and
            // logged. Licensed means permanent or evaluating, and that value is pushed to the
            // navigator views and feature flags.
            if (Builder.CoordinatorLicensingUi.License.IsLicenseRegion)
            {
                Builder.CoordinatorDataStore.LicenseInitialize();
                FenvoBex.TruNav.Common.License license = Builder.CoordinatorLicensingUi.License;
                CoordinatorLogging.LogInfo(string.Format(
                                                         " {0} License Type: {1} {0}  License Key: {2} {0}  Is Purchased License: {3} {0}  Computer Name: {4} {0}  Computer Id: {5} {0}  Pro Feature Enabled: {6} {0}  Days Remaining If evaluation: {7} {0}  Days Total: {8} {0}",
                                                          Environment.NewLine,
                                                          license.Status.ToString(),
                                                          MaskLicenseKey(license.LicenseKey),
                                                          license.IsLicenseRegion,
                                                          license.ComputerName,
                                                          license.ComputerId,
                                                          license.IsFeatureProEnabled,
                                                          license.DaysRemainingInEvaluationPeriod,
                                                          license.DaysTotalInEvaluationPeriod));

                bool isLicensed = license.IsPermanent || license.IsEvaluating;
                Builder.CoordinatorNavigator.WebSiteRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorNavigator.AccessPanelRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorNavigator.LogicalViewRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorMain.UpdateLicenseFeature();
            }

            Builder.StatusBar.ServerOnline = true;

            // The offline file is deleted only when sending reports success, so a failed send
            // keeps it for the next connection.
            if (Builder.CoordinatorDataStore.SendOfflineAuditHistoryToServer())
            {
                File.Delete(Builder.CoordinatorDataStore.OfflineAuditHistoryFilepath);
            }
        }

        /// <summary>
        /// An unlicensed client is warned and logged out at once. An adapter already at None
        /// returns with no change. If the server still answers at the configured web host and port,
        /// nothing is switched either.
        /// </summary>
        public void LastActivityChanged_ServerDisconnected()
        {
            CoordinatorLogging.LogInfo("Server Dis-connected");

            if (!Builder.CoordinatorNavigator.IsLicensed())
            {
                MessageBox.Show(
                                CoordinatorText.GetText(TextId.FormMain_DeviceLicenseExpiredCloseWithServerOffline),
                                CoordinatorText.GetText(TextId.FormMain_TruNavExpired),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                Builder.CoordinatorLogin.Logout();
                return;
            }

            if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.None)
            {
                return;
            }

         
            string host = Builder.CoordinatorSettings.Machine.WebServerName;

            int port = Builder.CoordinatorSettings.Machine.WebServerPort;

            if (Builder.CoordinatorDataStore.IsTruNavServerPresent(host, port))
            {
                return;
            }

            // Creating folders and devices is disabled, the adapter is switched to None, and the
            // data store is written to file for offline use.
            Builder.NavigatorPanel.toolStripButtonAddFolder.Enabled = false;
            Builder.NavigatorPanel.toolStripDropDownAddDevice.Enabled = false;
            Builder.CoordinatorDataStore.IsServerPresent = false;
            Builder.CoordinatorDataStore.DataAdapter.DatabaseType = DatabaseType.None;
            Builder.CoordinatorDataStore.SaveToFile();

            if (Builder.CoordinatorLicensingUi.License.IsLicenseRegion)
            {
                // The license is re-read from the data store, logged, and its licensed state
                // (permanent or evaluating) is pushed to the views.
                FenvoBex.TruNav.Common.License license = Builder.CoordinatorDataStore.License;
                CoordinatorLogging.LogInfo(string.Format(
                                                         " {0} License Type: {1} {0}  License Key: {2} {0}  Is Purchased License: {3} {0}  Computer Name: {4} {0}  Computer Id: {5} {0}  Pro Feature Enabled: {6} {0}  Days Remaining If evaluation: {7} {0}  Days Total: {8} {0}",
                                                         Environment.NewLine,
                                                         license.Status.ToString(),
                                                         MaskLicenseKey(license.LicenseKey),
                                                         license.IsLicenseRegion,
                                                         license.ComputerName,
                                                         license.ComputerId,
                                                         license.IsFeatureProEnabled,
                                                         license.DaysRemainingInEvaluationPeriod,
                                                         license.DaysTotalInEvaluationPeriod));

                if (!license.IsLicenseRegion)
                {
                    return;
                }

                bool isLicensed = license.IsPermanent || license.IsEvaluating;
                Builder.CoordinatorNavigator.WebSiteRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorNavigator.AccessPanelRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorNavigator.LogicalViewRefreshLicenseStatus(isLicensed);
                Builder.CoordinatorMain.UpdateLicenseFeature();
            }

            Builder.StatusBar.ServerOnline = false;
        }

        #endregion
      
        #region Refresh Existing User Interface .. on Changes

        /// <summary>
        /// Refreshes groups on the last settings dialog created; it does nothing until the settings
        /// page has been opened once.
        /// </summary>
        public void RefreshGroups()
        {
            if(_formSettings == null) return;

            _formSettings.RefreshGroups();
        }

        #endregion
    }
}
