/*
 * Runs a WiX Burn bootstrapper UI for a client-only setup. Run first builds the forms, then stops
 * if the user is not an administrator, the client program is running, or a client-server product
 * is registered. Otherwise it hooks coordinator and engine events and shows the main dialog
 * modally. Detection starts once the window appears: package detection decides between install and
 * uninstall, a related bundle can flag a downgrade, and detect-complete shows the uninstall page
 * or the licence page. The user's choice plans an install or an uninstall, plan-complete applies
 * it, and apply-complete fills the completion page. Engine callbacks and completion share the
 * _uninstall, _errorMessage and _cancelRequested state, and handlers that touch the UI marshal
 * onto the main form's thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Security.Principal;
using System.Diagnostics;
using CustomActionLibrary;
using Microsoft.Win32;

[assembly: BootstrapperApplication(typeof(ClientOnlySetupUi.BootstrapperApp))]

namespace ClientOnlySetupUi
{
    /// <summary>
    /// The assembly attribute above names this type as the bundle's bootstrapper application; the
    /// engine creates it and calls Run.
    /// </summary>
    public class BootstrapperApp : BootstrapperApplication
    {
        /// <summary>
        /// Null means no error. It is set by the engine's Error event, the server check or the
        /// downgrade check, and the completion pages choose success or failure wording and log-link
        /// visibility from it.
        /// </summary>
        string _errorMessage;
        /// <summary>
        /// Set in DetectPackageComplete from the client MSI's state, and read when choosing the
        /// first page and the completion wording.
        /// </summary>
        bool _uninstall;
        /// <summary>
        /// True when another holder already owns the named mutex. Then the window sits off-screen,
        /// the uninstall is planned without user input, and the completion step ends the dialog by
        /// itself.
        /// </summary>
        bool _uninstallingAfterUpgrade;
        /// <summary>
        /// Once set by a user cancel it is never reset, and every engine callback that checks it
        /// answers Result.Cancel from then on.
        /// </summary>
        bool _cancelRequested;
        /// <summary>
        /// One-shot flag: set or cleared by each related-bundle callback, so the last one reported
        /// decides, and consumed in DetectComplete.
        /// </summary>
        bool _downgrade;
        /// <summary>
        /// Version of the last related bundle reported; used only in the downgrade message.
        /// </summary>
        Version _installedVersion;

        /// <summary>
        /// Parent key of installed products' uninstall entries; IsServerInstalled looks up a
        /// product guid beneath it.
        /// </summary>
        private const string TruNavRegistryPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        /// <summary>
        /// Delegate type used to re-invoke LogEngineMessage on the UI thread.
        /// </summary>
        private delegate void StringHandler(string message);

        /// <summary>
        /// Build and Bind must come first because the guard checks below use Builder's forms and
        /// text. Each failing guard has already shown its message and called Engine.Quit, so Run
        /// only returns.
        /// </summary>
        protected override void Run()
        {
            Builder.Build();
            Binder.Bind();

            // The guards run in this order and each one short-circuits the rest, so the
            // administrator check comes before any process or registry scan.
            if (!IsAdministrator) return;
            if (IsTruNavRunning) return;
            if (IsServerInstalled) return;

            var productInfo = ProductKeys.LatestProductInfo;
            LogMessage(string.Format("Launching bootstrapper for TruNav version {0}", productInfo.FullProductVersion));
            LogMessage("-------------------------");

            // Coordinator events are wired before DoRun opens the dialog, so no user action is
            // missed.
            Builder.CoordinatorMain.StatusMessage += CoordinatorMain_StatusMessage;
            Builder.CoordinatorMain.UiCompleted += CoordinatorMain_UiCompleted;
            Builder.CoordinatorMain.UserCanceled += CoordinatorMain_UserCanceled;
            Builder.CoordinatorMain.UninstallClicked += CoordinatorMain_UninstallClicked;

            // Engine events must be attached before detection starts in the form's Shown handler,
            // or detect callbacks would go unhandled.
            AddBootstrapEventHandlers();

            // A system-wide named mutex shared by every bootstrapper process that uses the same
            // name.
            const string InstallerGuid = "{20001225-AAAA-BBBB-CCCC-DEC252000000}";
            var mutex = new System.Threading.Mutex(true, InstallerGuid);
            try
            {
                // A zero timeout makes WaitOne answer at once without blocking. A first instance
                // gets true and runs the normal UI; an instance started while another process
                // holds the mutex gets false and runs an unattended uninstall.
                _uninstallingAfterUpgrade = !mutex.WaitOne(TimeSpan.Zero, true);
                // DoRun blocks here until the modal main dialog closes.
                DoRun();
            }
            catch (System.Exception ex)
            {
                // An exception is only logged here; DoRun's Engine.Quit is skipped when it throws.
                LogMessageError(ex.Message);
            }
            finally
            {
                // ReleaseMutex runs whether or not DoRun threw, but only when this thread
                // acquired the mutex.
                if (!_uninstallingAfterUpgrade) mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Checks every known product guid, skipping those that are not client-server. At the first
        /// one whose uninstall key exists, it logs, stores a localized error, shows the error
        /// completion page in a modal dialog and quits the engine. A dialog closed with OK gives
        /// exit code 0, anything else gives 1, and the getter then returns true so Run stops. With
        /// no match it has no side effects and returns false.
        /// </summary>
        private bool IsServerInstalled
        {
            get
            {
                foreach (var guid in ProductKeys.AllGuids)
                {
                    var productInfo = ProductKeys.FindProductInfo(guid);
                    if (!productInfo.IsClientServer) continue;

                    // Looks up the guid's key under the uninstall path.
                    var keyExists = RegistryInfo.KeyExists(TruNavRegistryPath, guid);
                    if (keyExists)
                    {
                        LogMessage(string.Format("Product TruNav server {0} with guid found: {1}", productInfo.FullProductVersion, guid));
                        _errorMessage = string.Format(CoordinatorText.GetText(TextId.Message_TruNavServerFound), productInfo.FullProductVersion);
                        Builder.FormMain.Load += FormMain_Load;
                        // _uninstall is still false here, so the page names the operation an
                        // installation.
                        ShowCompletion(Result.Error);
                        var result = Builder.FormMain.ShowDialog();
                        int exitCode = result == System.Windows.Forms.DialogResult.OK ? 0 : 1;
                        Engine.Quit(exitCode);
                        return true;
                    }
                }

                return false;
            }
        }

        private void DoRun()
        {
            // Moves the window to x = -1000 so the unattended uninstall runs with its window out
            // of sight.
            if (_uninstallingAfterUpgrade) Builder.FormMain.Location = new Point(-1000, 0);
            // Detection starts only from the form's Shown handler, so the engine's detect callbacks
            // arrive after the window is on screen and can marshal onto its UI thread (under Mono, a
            // page swapped in while the window is still loading leaves dead copies of its controls).
            Builder.FormMain.Shown += FormMain_Load;
            // The progress screen with a marquee bar stays up while detection runs; ExecuteBegin
            // later switches the bar to blocks.
            Builder.CoordinatorMain.ShowScreen(Builder.FormProgress);
            Builder.FormProgress.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // Blocks until a handler closes the form or sets its DialogResult; OK maps to exit
            // code 0 and every other result to 1.
            var dialogResult = Builder.FormMain.ShowDialog();
            int exitCode = dialogResult == System.Windows.Forms.DialogResult.OK ? 0 : 1;
            LogMessage(string.Format("Closing down TruNav bootstrapper UI. Result: {0}  DialogResult: {1}", exitCode, dialogResult));
            Engine.Quit(exitCode);
        }

        /// <summary>
        /// Used for both Load (server-found path) and Shown (normal path); each time it is raised
        /// it starts engine detection.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            Engine.Detect();
        }

        /// <summary>
        /// Selections are saved and the settings file renamed before planning, because the install
        /// reads them. Engine.Plan returns at once and the result arrives in PlanComplete.
        /// </summary>
        private void CoordinatorMain_UiCompleted()
        {
            SaveUserSelectionsFromUi();
            UserProperties.RenameInstallerSettingFile("TruNav.settings", "TruNavCopy.settings");
            Install();
        }

        /// <summary>
        /// Stores the chosen folder both in an engine string variable and in the saved properties.
        /// All other options are fixed for a client-only setup: not standalone, internal existing
        /// database, Windows authentication, not typical. Only the delete-data choice comes from
        /// the UI.
        /// </summary>
        private void SaveUserSelectionsFromUi()
        {
            LogMessage("Saving TruNav properties in registry");

            var coordinator = Builder.CoordinatorMain;

            var userProperties = new UserProperties();
            Engine.StringVariables["MyApplicationMsiInstallFolder"] = coordinator.InstallationFolder;
            userProperties.InstallationFolder = coordinator.InstallationFolder;
            // WixBundleOriginalSource is the Burn variable holding the path the bundle was
            // launched from.
            userProperties.ClientOnlySetupFilePath = Engine.StringVariables["WixBundleOriginalSource"]; // Installer path and filename
            // The server's web service port: the one this machine's settings name, else the
            // default port a server installs with.
            userProperties.WebServicePort = SettingsFile.WebServicePort;
            userProperties.IsStandAloneMode = false;
            userProperties.UseInternalDatabase = true;
            userProperties.UseExistingDatabase = true;
            userProperties.UseSqlServerAuthentication = false;
            userProperties.IsTypicalInstallation = false;
            userProperties.DeleteAllDataOnUninstall = coordinator.DeleteAllDataOnUninstall;
            userProperties.Save();
        }

        private int GetWebServicePort()
        {
            var firewall = new Firewall();
            return firewall.FindFirstAvailablePort();
        }

        /// <summary>
        /// Caption and marquee are set before planning because no percentage arrives until
        /// execution starts.
        /// </summary>
        private void Install()
        {
            Builder.FormProgress.Caption = CoordinatorText.GetText(TextId.FormProgress_CaptionInstallingProduct);
            Builder.FormProgress.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            LogMessage("-------------------------");
            Engine.Plan(LaunchAction.Install);
        }

        /// <summary>
        /// The completion page appears at once, while the flag makes the engine's next checked
        /// callback return Cancel.
        /// </summary>
        private void CoordinatorMain_UserCanceled()
        {
            LogMessageError("User canceled");
            LogMessage("-------------------------");
            _cancelRequested = true;
            ShowCompletion(Result.Cancel);
        }

        /// <summary>
        /// The delete-data choice of the uninstall page is saved for the uninstall's custom action.
        /// </summary>
        private void CoordinatorMain_UninstallClicked()
        {
            LogMessage("User clicked uninstall");
            // Loading first keeps the previously saved properties, so only the delete-data flag
            // changes when saving.
            var userProperties = new UserProperties();
            userProperties.Load();
            userProperties.DeleteAllDataOnUninstall = Builder.CoordinatorMain.DeleteAllDataOnUninstall;
            userProperties.Save();
            // Planning result arrives in PlanComplete, which calls Apply.
            Engine.Plan(LaunchAction.Uninstall);
        }

        /// <summary>
        /// Tries the 32-bit registry view first and reads the 64-bit view only when the 32-bit one
        /// yields null. It returns null when neither view has a string value; each base key is
        /// disposed after use.
        /// </summary>
        private string GetRegistryKeyValue(RegistryHive hive, string path, string key, string value)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry32))
            {
                var retValue = GetRegistryKeyValue(baseKey, path, key, value);
                if (retValue != null) return retValue;
            }

            using (var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            {
                return GetRegistryKeyValue(baseKey, path, key, value);
            }
        }

        private string GetRegistryKeyValue(RegistryKey baseKey, string path, string key, string valueName)
        {
            // For example, "Installer\\Dependencies" and "{code}" combine to
            // "Installer\\Dependencies\\{code}".
            var fullKeyPath = Path.Combine(path, key);
            using (var registryKey = baseKey.OpenSubKey(fullKeyPath))
            {
                if (registryKey == null) return null;

                // A missing value or a value that is not a string (such as a DWORD) gives null
                // through the as cast.
                return registryKey.GetValue(valueName) as string;
            }
        }

        /// <summary>
        /// The operation name comes from _uninstall, so the wording matches what detection decided.
        /// Error, Cancel and Abort each get a red caption with a "no changes" message and a log
        /// link, and only Error shows _errorMessage. None and Ok both go to the success path.
        /// </summary>
        private void ShowCompletion(Result result)
        {
            string operationName = _uninstall ? CoordinatorText.GetText(TextId.Form3_Completion_OperationUninstallation) : CoordinatorText.GetText(TextId.Form3_Completion_OperationInstallation);
            LogMessage(string.Format("{0} ended (Result: {1})", operationName, result));

            string noChangesMessage = CoordinatorText.GetText(TextId.Form3_Completion_NoChangesMadeMessage);
            switch (result)
            {
                case Result.Error:
                    string failed = CoordinatorText.GetText(TextId.Form3_Completion_ResultFailed);
                    Builder.Form3_Completion.ShowCaption(operationName + " " + failed, Color.Red);
                    Builder.Form3_Completion.Message = noChangesMessage;
                    Builder.Form3_Completion.ErrorMessage = _errorMessage;
                    Builder.Form3_Completion.linkLabelViewInstallationLog.Visible = true;
                    break;

                // Success still depends on _errorMessage, so an Ok result after an engine Error
                // event shows the failure page.
                case Result.None:
                case Result.Ok:
                    ShowCompletion();
                    break;

                case Result.Cancel:
                    string canceled = CoordinatorText.GetText(TextId.Form3_Completion_ResultCanceled);
                    Builder.Form3_Completion.ShowCaption(string.Format("{0} {1}", operationName, canceled), Color.Red);
                    Builder.Form3_Completion.Message = noChangesMessage;
                    Builder.Form3_Completion.linkLabelViewInstallationLog.Visible = true;
                    break;

                case Result.Abort:
                    string aborted = CoordinatorText.GetText(TextId.Form3_Completion_ResultAborted);
                    Builder.Form3_Completion.ShowCaption(string.Format("{0} {1}", operationName, aborted), Color.Red);
                    Builder.Form3_Completion.Message = noChangesMessage;
                    Builder.Form3_Completion.linkLabelViewInstallationLog.Visible = true;
                    break;

                // Any other Result, for example Restart, is shown as unexpected termination with
                // the enum name as the error text.
                default:
                    Builder.Form3_Completion.ShowCaption(CoordinatorText.GetText(TextId.Form3_Completion_UnexpectedTermination), Color.Red);
                    Builder.Form3_Completion.ErrorMessage = result.ToString();
                    Builder.Form3_Completion.linkLabelViewInstallationLog.Visible = true;
                    break;
            }

            Builder.CoordinatorMain.ShowScreen(Builder.Form3_Completion);

            // In unattended mode, setting FormMain.DialogResult ends ShowDialog in DoRun. Ok or
            // None becomes OK and exit code 0; anything else becomes Abort and exit code 1.
            if (_uninstallingAfterUpgrade)
            {
                Builder.Form3_Completion.Close();
                Builder.FormMain.DialogResult = result == Result.Ok || result == Result.None ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Abort;
            }
        }

        /// <summary>
        /// The log link appears only when an error message was recorded.
        /// </summary>
        private void ShowCompletion()
        {
            if (_uninstall) ShowCompletionUninstall();
            else ShowCompletionInstall();

            Builder.Form3_Completion.linkLabelViewInstallationLog.Visible = _errorMessage != null;
        }

        private void ShowCompletionUninstall()
        {
            if (_errorMessage == null)
            {
                Builder.Form3_Completion.ShowCaption(CoordinatorText.GetText(TextId.Form3_CompletionCaption_ProductUninstalled), Color.Black);
                Builder.Form3_Completion.Message = CoordinatorText.GetText(TextId.Form3_Completion_TruNavRemovedMessage);
                Builder.Form3_Completion.ShowSuccessIcon = true;
            }
            else
            {
                Builder.Form3_Completion.ShowCaption(CoordinatorText.GetText(TextId.Form3_Completion_TruNavProductNotUninstalled), Color.Red);
                Builder.Form3_Completion.ErrorMessage = _errorMessage;
            }
        }

        private void ShowCompletionInstall()
        {
            if (_errorMessage == null)
            {
                Builder.Form3_Completion.ShowCaption(CoordinatorText.GetText(TextId.Form3_CompletionCaption_ProductInstalled), Color.Black);
                Builder.Form3_Completion.Message = CoordinatorText.GetText(TextId.Form3_CompletionMessage_ProductInstalled);
                Builder.Form3_Completion.ShowSuccessIcon = true;
            }
            else
            {
                Builder.Form3_Completion.ShowCaption(CoordinatorText.GetText(TextId.Form3_CompletionCaption_ProductNotInstalled), Color.Red);
                Builder.Form3_Completion.ErrorMessage = _errorMessage;
            }
        }

        void CoordinatorMain_StatusMessage(string message)
        {
            LogMessage(message);
        }

        private void LogMessage(string message)
        {
            // The messages form shows the text first, then the same text goes to the engine log.
            Builder.FormMessages.LogMessage = message;
            LogEngineMessage(message);
        }

        private void LogMessageError(string message)
        {
            // Same as LogMessage but shown through the form's error property.
            Builder.FormMessages.LogMessageError = message;
            LogEngineMessage(message);
        }

        private void LogEngineMessage(string message)
        {
            // Engine callbacks arrive on a non-UI thread, so logging is marshalled synchronously
            // onto the main form's thread before calling the engine.
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new StringHandler(LogEngineMessage), message);
                return;
            }

            // The prefix marks this UI's lines in the engine log.
            message = "##### " + message;
#pragma warning disable 612
            // Warning 612 (use of an obsolete member) is silenced around Engine.Log.
            Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, message);
#pragma warning restore 612
        }

        /// <summary>
        /// Reading the property has side effects: when the user is not an administrator it shows a
        /// message box and quits with DialogResult.Abort cast to int (3).
        /// </summary>
        public bool IsAdministrator
        {
            get
            {
                var current = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(current);
                bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                if (isAdmin) return true;

                MessageBox.Show(CoordinatorText.GetText(TextId.MessageBox_NotAdministrator));
                Engine.Quit((int)DialogResult.Abort);
                return false;
            }
        }

        private bool IsTruNavRunning
        {
            get
            {
                // The process is matched by name without the ".exe" extension; any instance found,
                // under any user, blocks setup. Under Mono every program's process is named
                // mono-sgen: there the client is the one that has loaded TruvisionNavigator.exe.
                var isRunning = Process.GetProcessesByName("TruvisionNavigator").Length != 0 ||
                    Process.GetProcessesByName("mono-sgen").Any(p => p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName.Equals("TruvisionNavigator.exe", StringComparison.OrdinalIgnoreCase)));
                // When found, it shows a message and quits the engine with exit code -1.
                if (!isRunning) return false;

                MessageBox.Show(CoordinatorText.GetText(TextId.MessageBox_TruNavRunning));
                Engine.Quit(-1);
                return true;
            }
        }

        private void BootstrapperApp_DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            // BeginInvoke, unlike the Invoke used elsewhere, queues the call and lets the engine
            // thread return without waiting.
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.BeginInvoke(new EventHandler<DetectCompleteEventArgs>(BootstrapperApp_DetectComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("DetectComplete (Status: {0})", e.Status));

            // The flag is cleared so a later detection does not repeat the error; planning is
            // never reached on this path.
            if (_downgrade)
            {
                _downgrade = false;
                _errorMessage = string.Format(CoordinatorText.GetText(TextId.Message_DowngradeNotAllowed), _installedVersion);
                LogMessage(_errorMessage);
                ShowCompletion(Result.Error);
                return;
            }

            // DetectPackageComplete has already run by now, so _uninstall reflects the client
            // package's state.
            if (_uninstall) Builder.CoordinatorMain.ShowScreen(Builder.Form1_Uninstall);
            else Builder.CoordinatorMain.ShowScreen(Builder.Form1_Eula);

            // Unattended mode skips waiting for the uninstall page and plans the uninstall
            // directly.
            if (_uninstallingAfterUpgrade) CoordinatorMain_UninstallClicked();

            LogMessage("DetectComplete finished");
        }

        /// <summary>
        /// Logging only.
        /// </summary>
        private void BootstrapperApp_DetectForwardCompatibleBundle(object sender, DetectForwardCompatibleBundleEventArgs e)
        {
            LogMessage(string.Format("DetectForwardCompatibleBundle (BundleId: {0})", e.BundleId));
            LogMessage(string.Format("  BundleTag: {0}   PerMachine: {1}", e.BundleTag, e.PerMachine));
            LogMessage(string.Format("  RelationType: {0}", e.RelationType));
            LogMessage(string.Format("  Version: {0}", e.Version));
        }

        private void BootstrapperApp_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<DetectPackageCompleteEventArgs>(BootstrapperApp_DetectPackageComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("DetectPackageComplete ({0})", e.PackageId));
            LogMessage(string.Format("  State: {0}     Status: {1}", e.State, e.Status));

            // Only the client MSI decides the mode; the other packages are just logged.
            if (e.PackageId != "ClientOnlySetup.msi") return;

            // Present, Superseded or Obsolete means uninstall; any other state, for example
            // Absent, means install.
            _uninstall = (e.State == PackageState.Present || e.State == PackageState.Superseded) || e.State == PackageState.Obsolete;

            if (_uninstall) LogMessage("Product will be uninstalled.");
            else LogMessage("Product will be installed.");
        }

        private void BootstrapperApp_DetectPriorBundle(object sender, DetectPriorBundleEventArgs e)
        {
            LogMessage(string.Format("DetectPriorBundle (BundleId: {0})", e.BundleId));
        }

        private void BootstrapperApp_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            // Each related bundle overwrites both fields, so with several bundles the last one
            // reported decides the downgrade.
            _downgrade = e.Operation == RelatedOperation.Downgrade;
            _installedVersion = e.Version;

            var extraInfo = "";
            // Name and version are read from the dependency entry keyed by the product code; the
            // extra text is added only when a display name exists, and a missing version formats
            // as empty.
            var productName = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.ProductCode, "DisplayName");
            var productVersion = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.ProductCode, "Version");
            if (productName != null) extraInfo = string.Format("({0} installer, build {1})", productName, productVersion);

            LogMessage(string.Format("DetectRelatedBundle ({0})", e.BundleTag));
            LogMessage(string.Format("  Product code: {0} {1}", e.ProductCode, extraInfo));
            LogMessage(string.Format("  Operation: {0}  Version: {1}", e.Operation, e.Version));
            LogMessage(string.Format("  Relation type: {0}", e.RelationType));
        }

        private void BootstrapperApp_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            var extraInfo = "";
            // Same dependency-entry lookup as above, keyed by the package id; it only enriches the
            // log.
            var productName = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.PackageId, "DisplayName");
            var productVersion = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.PackageId, "Version");
            if (productName != null) extraInfo = string.Format("{0} installer, build {1}", productName, productVersion);

            LogMessage(string.Format("DetectRelatedMsiPackage"));
            LogMessage(string.Format("  Product code: {0} ({1})", e.ProductCode, extraInfo));
            LogMessage(string.Format("  Operation: {0}  Version: {1}", e.Operation, e.Version));

            var productInfo = ProductKeys.FindProductInfo(e.ProductCode);
            // Products that ProductKeys does not know are logged without a product name.
            if (productInfo == null) return;

            LogMessage(string.Format("  Product: {0}", productInfo.ProductNameAndVersion));
        }

        /// <summary>
        /// Logging only.
        /// </summary>
        private void BootstrapperApp_DetectUpdate(object sender, DetectUpdateEventArgs e)
        {
            LogMessage(string.Format("DetectUpdate (Title: {0})", e.Title));
            LogMessage(string.Format("  Content: {0}", e.Content));
            LogMessage(string.Format("  ContentType: {0}", e.ContentType));
            LogMessage(string.Format("  Size: {0}", e.Size));
            LogMessage(string.Format("  Summary: {0}", e.Summary));
            LogMessage(string.Format("  UpdateLocation: {0}", e.UpdateLocation));
            LogMessage(string.Format("  Version: {0}", e.Version));
        }

        private void BootstrapperApp_ExecuteBegin(object sender, ExecuteBeginEventArgs e)
        {
            // Invoke is synchronous, so the Result set on the UI thread is on the args object
            // before the engine reads it.
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ExecuteBeginEventArgs>(BootstrapperApp_ExecuteBegin), new object[] { sender, e });
                return;
            }

            if (_cancelRequested) e.Result = Result.Cancel;
            // Execution reports percentages from here on, so the bar leaves marquee mode.
            Builder.FormProgress.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Blocks;
            LogMessage(string.Format("ExecuteBegin (packages {0})", e.PackageCount));
        }

        private void BootstrapperApp_ExecuteComplete(object sender, ExecuteCompleteEventArgs e)
        {
            LogMessage(string.Format("ExecuteComplete (Status: {0})", e.Status));
            LogMessage("-------------------------");
        }

        /// <summary>
        /// Logs only; the engine's own result for the files-in-use prompt is left unchanged.
        /// </summary>
        private void BootstrapperApp_ExecuteFilesInUse(object sender, ExecuteFilesInUseEventArgs e)
        {
            LogMessageError(string.Format("ExecuteFilesInUse - installation aborted"));
            LogMessageError(string.Format("  PackageId: {0}", e.PackageId));
            LogMessageError(string.Format("  Result: {0}", e.Result));
            LogMessageError(string.Format("  Files: {0}", e.Files.Count));
            LogMessageError(string.Format("  Filenames: {0}", string.Join(",", e.Files)));
        }

        private void BootstrapperApp_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ExecuteMsiMessageEventArgs>(BootstrapperApp_ExecuteMsiMessage), new object[] { sender, e });
                return;
            }

            // The cancel answer is set before any filtering, so every MSI message can carry it.
            if (_cancelRequested) e.Result = Result.Cancel;

            string message = string.Format("ExecuteMsiMessage  Type: {0}   Message: {1}  DisplayParameters: {2} ", e.MessageType, e.Message, e.DisplayParameters);
            LogMessage(message);

            // Only ActionData messages whose second data field is non-empty update the progress
            // text; for example, a message with a single data entry is only logged.
            if (e.MessageType != InstallMessage.ActionData) return;
            if (e.Data.Count < 2) return;
            if (String.IsNullOrEmpty(e.Data[1])) return;

            message = e.Data[1];
            Builder.FormProgress.ProgressMessage = message;
            Builder.FormMessages.ProgressMessage = message;
        }

        private void BootstrapperApp_ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
        {
            // Not marshalled to the UI thread; it only sets the result and logs.
            if (_cancelRequested) e.Result = Result.Cancel;

            var extraInfo = "";
            var productName = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.PackageId, "DisplayName");
            var productVersion = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.PackageId, "Version");
            // The registry's display name and version are used when known; otherwise the package
            // id itself is shown.
            if (productName != null) extraInfo = string.Format("{0} installer, version {1}", productName, productVersion);
            else extraInfo = e.PackageId;

            LogMessage(string.Format("ExecutePackageBegin"));
            LogMessage(string.Format("  PackageId: {0}  ({1})", e.PackageId, extraInfo));
            LogMessage(string.Format("  ShouldExecute: {0}", e.ShouldExecute));
        }

        private void BootstrapperApp_ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
        {
            if (_cancelRequested) e.Result = Result.Cancel;

            LogMessage(string.Format("ExecutePackageComplete (Package: {0}  Status: {1})", e.PackageId, e.Status));
        }

        /// <summary>
        /// Starts at -1 so the first report, even 0%, is handled. Repeats are skipped; for example,
        /// 5, 5, 6 logs and displays only 5 and 6.
        /// </summary>
        private int _lastProgressValue = -1;
        private void BootstrapperApp_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            // The cancel answer comes before the repeat check, so repeated reports still return
            // Cancel.
            if (_cancelRequested) e.Result = Result.Cancel;

            if (e.ProgressPercentage == _lastProgressValue) return;

            LogMessage(string.Format("ExecuteProgress: {0}", e.ProgressPercentage));

            Guid guidOut;
            // A package id that parses as a GUID is shown under the fixed name "Setup.msi".
            var isGuid = Guid.TryParse(e.PackageId, out guidOut);
            if (isGuid) Builder.FormProgress.ProgressMessage = string.Format(CoordinatorText.GetText(TextId.FormProgress_ProcessingMessage), "Setup.msi");
            else Builder.FormProgress.ProgressMessage = string.Format(CoordinatorText.GetText(TextId.FormProgress_ProcessingMessage), e.PackageId);

            Builder.FormProgress.ProgressValue = e.ProgressPercentage;

            _lastProgressValue = e.ProgressPercentage;
        }

        private void BootstrapperApp_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<PlanCompleteEventArgs>(BootstrapperApp_PlanComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("PlanComplete (Status: {0})", e.Status));

            // A negative status is a failed HRESULT; the error page is shown and nothing is
            // applied.
            if (e.Status < 0)
            {
                ShowCompletion(Result.Error);
                return;
            }
            LogMessage("-------------------------");
            LogMessage("Applying changes");
            // Apply returns at once; progress and the result come through the Execute callbacks
            // and ApplyComplete.
            Engine.Apply(Builder.FormMain.Handle);
        }

        /// <summary>
        /// Logging only, like the plan handlers below.
        /// </summary>
        private void BootstrapperApp_PlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
        {
            LogMessage(string.Format("PlanMsiFeature ({0}  state: {1})", e.FeatureId, e.State));
        }

        private void BootstrapperApp_PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
        {
            LogMessage(string.Format("PlanPackageBegin ({0}  state: {1}", e.PackageId, e.State));
        }

        private void BootstrapperApp_PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
        {
            LogMessage(string.Format("PlanPackageComplete (PackageId: {0})", e.PackageId));
            LogMessage(string.Format("  Execute: {0}  Requested: {1}", e.Execute, e.Requested));
            LogMessage(string.Format("  Rollback: {0}  State: {1}", e.Rollback, e.State));
            LogMessage(string.Format("  Status: {0}", e.Status));
        }

        /// <summary>
        /// The extra name and version come from the dependency entry keyed by the bundle id, when
        /// one exists.
        /// </summary>
        private void BootstrapperApp_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
        {
            var extraInfo = "";
            var productName = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.BundleId, "DisplayName");
            var productVersion = GetRegistryKeyValue(RegistryHive.ClassesRoot, "Installer\\Dependencies", e.BundleId, "Version");
            if (productName != null) extraInfo = string.Format("{0} installer, version {1}", productName, productVersion);

            LogMessage(string.Format("PlanRelatedBundle"));
            LogMessage(string.Format("  BundleId: {0} ({1})", e.BundleId, extraInfo));
            LogMessage(string.Format("  State: {0}", e.State));
        }

        private void BootstrapperApp_PlanTargetMsiPackage(object sender, PlanTargetMsiPackageEventArgs e)
        {
            LogMessage(string.Format("PlanTargetMsiPackage (PackageId: {0})", e.PackageId));
            LogMessage(string.Format("  ProductCode: {0}", e.ProductCode));
            LogMessage(string.Format("  State: {0}", e.State));
        }

        /// <summary>
        /// Attaches every engine callback this UI handles; Run calls it once, before detection can
        /// start.
        /// </summary>
        private void AddBootstrapEventHandlers()
        {
            ApplyComplete += BootstrapperApp_ApplyComplete;
            CacheAcquireProgress += BootstrapperApp_CacheAcquireProgress;
            DetectComplete += BootstrapperApp_DetectComplete;
            DetectForwardCompatibleBundle += BootstrapperApp_DetectForwardCompatibleBundle;
            DetectPackageComplete += BootstrapperApp_DetectPackageComplete;
            DetectPriorBundle += BootstrapperApp_DetectPriorBundle;
            DetectRelatedBundle += BootstrapperApp_DetectRelatedBundle;
            DetectRelatedMsiPackage += BootstrapperApp_DetectRelatedMsiPackage;
            DetectUpdate += BootstrapperApp_DetectUpdate;
            Error += BootstrapperApp_Error;
            ExecuteBegin += BootstrapperApp_ExecuteBegin;
            ExecuteComplete += BootstrapperApp_ExecuteComplete;
            ExecuteMsiMessage += BootstrapperApp_ExecuteMsiMessage;
            ExecutePackageBegin += BootstrapperApp_ExecutePackageBegin;
            ExecutePackageComplete += BootstrapperApp_ExecutePackageComplete;
            ExecuteProgress += BootstrapperApp_ExecuteProgress;
            ExecuteFilesInUse += BootstrapperApp_ExecuteFilesInUse;
            PlanComplete += BootstrapperApp_PlanComplete;
            PlanPackageBegin += BootstrapperApp_PlanPackageBegin;
            PlanPackageComplete += BootstrapperApp_PlanPackageComplete;
            PlanMsiFeature += BootstrapperApp_PlanMsiFeature;
            PlanRelatedBundle += BootstrapperApp_PlanRelatedBundle;
            PlanTargetMsiPackage += BootstrapperApp_PlanTargetMsiPackage;
            RegisterComplete += BootstrapperApp_RegisterComplete;
            RestartRequired += BootstrapperApp_RestartRequired;
            UnregisterComplete += BootstrapperApp_UnregisterComplete;
        }

        // WIX event handlers below

        void BootstrapperApp_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            // Status 0 passes the engine's result on, usually Ok or None, so success or failure
            // then depends on _errorMessage. A failure status shows Cancel when the user cancelled
            // and Error otherwise.
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ApplyCompleteEventArgs>(BootstrapperApp_ApplyComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("ApplyComplete (Status: {0})", e.Status));

            if (e.Status == 0) ShowCompletion(e.Result);
            else if (_cancelRequested) ShowCompletion(Result.Cancel);
            else ShowCompletion(Result.Error);
        }

        private void BootstrapperApp_RestartRequired(object sender, RestartRequiredEventArgs e)
        {
            // Logging only; no restart is started from here.
            LogMessage(string.Format("RestartRequired  Restart: {0}", e.Restart));
        }

        private void BootstrapperApp_RegisterComplete(object sender, RegisterCompleteEventArgs e)
        {
            LogMessage(string.Format("RegisterComplete  Status: {0}", e.Status));
        }

        private void BootstrapperApp_CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            // Cancel is also honoured while payloads are being acquired.
            if (_cancelRequested) e.Result = Result.Cancel;

            LogMessage(string.Format("CacheAcquireProgress  Progress: {0},  PackageOrContainerId: {1},  PayloadId: {2}", e.Progress, e.PackageOrContainerId, e.PayloadId));
        }

        void BootstrapperApp_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            // Each error overwrites the previous one, so the completion page shows the last error
            // reported.
            _errorMessage = e.ErrorMessage;
            LogMessageError("******* Error: " + e.ErrorMessage);
        }

        private void BootstrapperApp_UnregisterComplete(object sender, UnregisterCompleteEventArgs e)
        {
            // Logging only.
            LogMessage(string.Format("UnregisterComplete  Status: {0}", e.Status));
        }
    }
}
