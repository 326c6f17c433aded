/*
 * Runs the installer's wizard on top of the bootstrapper engine. Run first builds the forms. It
 * stops early if the user lacks admin rights or the client is running. Otherwise it wires the
 * wizard and engine events and shows the main window modally. Showing the window starts detection:
 * DetectRelatedBundle and DetectPackageComplete set _downgrade, _installedVersion and _uninstall,
 * and DetectComplete reads them to pick the first page or to fail at once. Finishing the wizard,
 * or clicking uninstall, saves UserProperties and calls Plan. PlanComplete then calls Apply, and
 * ApplyComplete shows the completion page. Each engine handler re-enters itself on the UI thread
 * before touching forms or the shared fields, and _errorMessage and _cancelRequested carry failure
 * and cancel state between the callbacks.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using CustomActionLibrary;

[assembly: BootstrapperApplication(typeof(SetupUi.BootstrapperApp))]

namespace SetupUi
{
    /// <summary>
    /// The bundle's user interface, hosted by the Burn engine: it detects whether the product is
    /// installed, runs the wizard, saves the user's choices for the custom actions
    /// (UserProperties) and lets the engine plan and apply the install or the uninstall.
    /// </summary>
    public class BootstrapperApp : BootstrapperApplication
    {
        /// <summary>
        /// The bundle's product package; its detected state decides between install and uninstall.
        /// </summary>
        private const string SetupPackageId = "Setup.msi";

        /// <summary>
        /// Holds the last engine error or the downgrade text, and null while no error has been
        /// reported; ShowCompletion uses null to tell success from failure when the result is Ok.
        /// </summary>
        string _errorMessage;
        /// <summary>
        /// Set from the product package's detected state; it picks the first page and the
        /// completion texts, and false means install.
        /// </summary>
        bool _uninstall;
        /// <summary>
        /// Set by Cancel; the execute handlers answer Cancel to the engine while it is set, and
        /// ApplyComplete uses it to report a nonzero status as cancelled rather than failed.
        /// </summary>
        bool _cancelRequested;
        /// <summary>
        /// Set by DetectRelatedBundle and consumed, then cleared, by DetectComplete.
        /// </summary>
        bool _downgrade;
        /// <summary>
        /// Version of the related bundle reported last, or null when none was reported; it feeds
        /// the downgrade message and OldTrunavVersion.
        /// </summary>
        Version _installedVersion;

        /// <summary>
        /// Lets LogEngineMessage marshal itself onto the UI thread through Invoke.
        /// </summary>
        private delegate void StringHandler(string message);

        protected override void Run()
        {
            // The forms are built first, because the checks below show messages and text.
            Builder.Build();
            Binder.Bind();

            // Both properties show their own message and call Engine.Quit with their own exit
            // code, so Run only has to return.
            if (!IsAdministrator) return;
            if (IsTruNavRunning) return;

            LogMessage(string.Format("Launching bootstrapper for TruNav version {0}", ProductKeys.LatestProductInfo.FullProductVersion));
            LogMessage("-------------------------");

            // Every handler is attached before ShowDialog, because detection, and with it every
            // engine callback, starts only once the window is shown.
            Builder.CoordinatorMain.StatusMessage += CoordinatorMain_StatusMessage;
            Builder.CoordinatorMain.UiCompleted += CoordinatorMain_UiCompleted;
            Builder.CoordinatorMain.UserCanceled += CoordinatorMain_UserCanceled;
            Builder.CoordinatorMain.UninstallClicked += CoordinatorMain_UninstallClicked;

            ApplyComplete += BootstrapperApp_ApplyComplete;
            DetectComplete += BootstrapperApp_DetectComplete;
            DetectPackageComplete += BootstrapperApp_DetectPackageComplete;
            DetectRelatedBundle += BootstrapperApp_DetectRelatedBundle;
            Error += BootstrapperApp_Error;
            ExecuteMsiMessage += BootstrapperApp_ExecuteMsiMessage;
            ExecuteProgress += BootstrapperApp_ExecuteProgress;
            PlanComplete += BootstrapperApp_PlanComplete;

            // Detection starts once the window is on screen, so the engine's callbacks change a
            // shown window.
            Builder.FormMain.Shown += FormMain_Shown;
            // Detection has no percentage to report, so the progress page runs a marquee;
            // ExecuteProgress later switches the bar to blocks.
            Builder.CoordinatorMain.ShowScreen(Builder.FormProgress);
            Builder.FormProgress.progressBar.Style = ProgressBarStyle.Marquee;
            // ShowDialog blocks until the wizard closes the main window.
            var dialogResult = Builder.FormMain.ShowDialog();
            // For example, OK gives exit code 0, while Cancel, Abort or closing the window gives
            // 1.
            int exitCode = dialogResult == DialogResult.OK ? 0 : 1;
            LogMessage(string.Format("Closing down TruNav bootstrapper UI. Result: {0}  DialogResult: {1}", exitCode, dialogResult));
            Engine.Quit(exitCode);
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            // The outcome arrives through DetectRelatedBundle, DetectPackageComplete and finally
            // DetectComplete.
            Engine.Detect();
        }

        /// <summary>
        /// The choices are saved before planning, because the custom actions of the package read
        /// them back.
        /// </summary>
        private void CoordinatorMain_UiCompleted()
        {
            SaveUserSelectionsFromUi();
            Builder.FormProgress.Caption = CoordinatorText.GetText(TextId.FormProgress_CaptionInstallingProduct);
            Builder.CoordinatorMain.ShowScreen(Builder.FormProgress);
            LogMessage("-------------------------");
            // PlanComplete receives the result of this plan and applies it.
            Engine.Plan(LaunchAction.Install);
        }

        private void SaveUserSelectionsFromUi()
        {
            LogMessage("Saving TruNav properties");

            var coordinator = Builder.CoordinatorMain;
            // Besides going into UserProperties, the folder is also stored in this engine string
            // variable.
            Engine.StringVariables["MyApplicationMsiInstallFolder"] = coordinator.InstallationFolder;

            // A fresh UserProperties is filled on install, unlike the uninstall path, which loads
            // the saved one first.
            var userProperties = new UserProperties();
            userProperties.InstallationFolder = coordinator.InstallationFolder;
            userProperties.SqlServerInstanceName = coordinator.SqlServerInstanceName;
            userProperties.SqlServerUsername = coordinator.SqlServerUsername;
            userProperties.SqlServerPassword = coordinator.SqlServerPassword;
            userProperties.WebServicePort = coordinator.WebServicePort;
            userProperties.IsStandAloneMode = coordinator.IsStandAloneMode;
            userProperties.UseInternalDatabase = coordinator.UseInternalDatabase;
            userProperties.UseExistingDatabase = coordinator.UseExistingDatabase;
            userProperties.UseSqlServerAuthentication = coordinator.UseSqlServerAuthentication;
            userProperties.IsTypicalInstallation = coordinator.TypicalInstallation;
            userProperties.DeleteAllDataOnUninstall = coordinator.DeleteAllDataOnUninstall;
            // Null when no related bundle was reported.
            userProperties.OldTrunavVersion = _installedVersion == null ? null : _installedVersion.ToString();
            // The region comes from the machine defaults, not from the UI.
            userProperties.RegionId = SettingsMachine.DefaultRegionId;
            userProperties.Save();
        }

        private void CoordinatorMain_UserCanceled()
        {
            LogMessageError("User canceled");
            _cancelRequested = true;
            // The completion page appears at once; if Apply is running, ApplyComplete later shows
            // it again with the engine's own outcome.
            ShowCompletion(Result.Cancel);
        }

        /// <summary>
        /// The delete-data choice of the uninstall page is saved for the uninstall's custom action.
        /// </summary>
        private void CoordinatorMain_UninstallClicked()
        {
            LogMessage("User clicked uninstall");
            // Loading first keeps the choices saved at install time, so only the delete flag
            // changes.
            var userProperties = new UserProperties();
            userProperties.Load();
            userProperties.DeleteAllDataOnUninstall = Builder.CoordinatorMain.DeleteAllDataOnUninstall;
            userProperties.Save();
            // PlanComplete then applies this uninstall plan the same way it applies an install.
            Engine.Plan(LaunchAction.Uninstall);
        }

        /// <summary>
        /// Reading this property has side effects: when the user is not an administrator it shows a
        /// message and quits the engine.
        /// </summary>
        private bool IsAdministrator
        {
            get
            {
                var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                if (principal.IsInRole(WindowsBuiltInRole.Administrator)) return true;

                MessageBox.Show(CoordinatorText.GetText(TextId.MessageBox_NotAdministrator));
                // The exit code is the numeric value of DialogResult.Abort.
                Engine.Quit((int)DialogResult.Abort);
                return false;
            }
        }

        /// <summary>
        /// Like IsAdministrator, reading this property shows a message and quits the engine when
        /// the client is found running.
        /// </summary>
        private bool IsTruNavRunning
        {
            get
            {
                // Under Mono every program's process is named mono-sgen: there the client is the one
                // that has loaded TruvisionNavigator.exe.
                if (Process.GetProcessesByName("TruvisionNavigator").Length == 0 &&
                    !Process.GetProcessesByName("mono-sgen").Any(p => p.Modules.Cast<ProcessModule>().Any(m => m.ModuleName.Equals("TruvisionNavigator.exe", StringComparison.OrdinalIgnoreCase)))) return false;

                MessageBox.Show(CoordinatorText.GetText(TextId.MessageBox_TruNavRunning));
                Engine.Quit(-1);
                return true;
            }
        }

        /// <summary>
        /// Maps the engine result to the caption, message, icon and log link of the completion
        /// page; operationName follows _uninstall. For example, a cancelled install gets the
        /// installation operation name followed by the cancelled text, in red, with the no-changes
        /// message.
        /// </summary>
        private void ShowCompletion(Result result)
        {
            string operationName = CoordinatorText.GetText(_uninstall ? TextId.FormCompletion_OperationUninstallation : TextId.FormCompletion_OperationInstallation);
            LogMessage(string.Format("{0} ended (Result: {1})", operationName, result));

            var form = Builder.FormCompletion;
            string noChangesMessage = CoordinatorText.GetText(TextId.FormCompletion_NoChangesMadeMessage);
            switch (result)
            {
                case Result.None:
                case Result.Ok:
                    // The engine's Error event can report a failure while the result is Ok.
                    if (_errorMessage == null)
                    {
                        form.ShowCaption(CoordinatorText.GetText(_uninstall ? TextId.FormCompletion_ProductUninstalled : TextId.FormCompletionCaption_ProductInstalled), Color.Black);
                        form.Message = CoordinatorText.GetText(_uninstall ? TextId.FormCompletion_BrileRioRemovedMessage : TextId.FormCompletionMessage_ProductInstalled);
                        form.ShowSuccessIcon = true;
                    }
                    else
                    {
                        form.ShowCaption(CoordinatorText.GetText(_uninstall ? TextId.FormCompletion_BrileRioProductNotUninstalled : TextId.FormCompletionCaption_ProductNotInstalled), Color.Red);
                        form.ErrorMessage = _errorMessage;
                    }
                    // The log link shows only when an error was recorded.
                    form.linkLabelViewInstallationLog.Visible = _errorMessage != null;
                    break;

                case Result.Cancel:
                    form.ShowCaption(operationName + " " + CoordinatorText.GetText(TextId.FormCompletion_ResultCanceled), Color.Red);
                    form.Message = noChangesMessage;
                    form.linkLabelViewInstallationLog.Visible = true;
                    break;

                case Result.Abort:
                    form.ShowCaption(operationName + " " + CoordinatorText.GetText(TextId.FormCompletion_ResultAborted), Color.Red);
                    form.Message = noChangesMessage;
                    form.linkLabelViewInstallationLog.Visible = true;
                    break;

                // Every other result, including the Error passed for a downgrade or a failed plan
                // or apply, shows the failed caption with the last recorded engine error, if any.
                default:
                    form.ShowCaption(operationName + " " + CoordinatorText.GetText(TextId.FormCompletion_ResultFailed), Color.Red);
                    form.Message = noChangesMessage;
                    form.ErrorMessage = _errorMessage;
                    form.linkLabelViewInstallationLog.Visible = true;
                    break;
            }

            Builder.CoordinatorMain.ShowScreen(form);
        }

        /// <summary>
        /// Status text from the wizard goes to both the messages form and the engine log.
        /// </summary>
        void CoordinatorMain_StatusMessage(string message)
        {
            LogMessage(message);
        }

        private void LogMessage(string message)
        {
            Builder.FormMessages.LogMessage = message;
            LogEngineMessage(message);
        }

        private void LogMessageError(string message)
        {
            Builder.FormMessages.LogMessageError = message;
            LogEngineMessage(message);
        }

        /// <summary>
        /// When called off the UI thread this method re-invokes itself there; the prefix sets these
        /// lines apart in the engine's verbose log.
        /// </summary>
        private void LogEngineMessage(string message)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new StringHandler(LogEngineMessage), message);
                return;
            }

            Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "##### " + message);
        }

        // WIX event handlers below; they run on the UI thread.

        private void BootstrapperApp_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<DetectRelatedBundleEventArgs>(BootstrapperApp_DetectRelatedBundle), new object[] { sender, e });
                return;
            }

            // Each related bundle overwrites both fields, so when several are reported the last
            // one decides.
            _downgrade = e.Operation == RelatedOperation.Downgrade;
            _installedVersion = e.Version;
            LogMessage(string.Format("DetectRelatedBundle (Operation: {0}  Version: {1})", e.Operation, e.Version));
        }

        private void BootstrapperApp_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<DetectPackageCompleteEventArgs>(BootstrapperApp_DetectPackageComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("DetectPackageComplete ({0}  State: {1}  Status: {2})", e.PackageId, e.State, e.Status));
            // Only the product package decides install or uninstall; other packages are only
            // logged.
            if (e.PackageId != SetupPackageId) return;

            // Present, Superseded or Obsolete count as installed and lead to uninstall; any other
            // state, such as Absent, leads to install.
            _uninstall = e.State == PackageState.Present || e.State == PackageState.Superseded || e.State == PackageState.Obsolete;
            LogMessage(_uninstall ? "Product will be uninstalled." : "Product will be installed.");
        }

        private void BootstrapperApp_DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                // BeginInvoke lets the engine thread go on without waiting for the page switch;
                // every other handler uses Invoke and waits until its UI work is done.
                Builder.FormMain.BeginInvoke(new EventHandler<DetectCompleteEventArgs>(BootstrapperApp_DetectComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("DetectComplete (Status: {0})", e.Status));

            if (_downgrade)
            {
                _downgrade = false;
                // The message is formatted with the installed version and then shown as the
                // failure text.
                _errorMessage = string.Format(CoordinatorText.GetText(TextId.Message_DowngradeNotAllowed), _installedVersion);
                LogMessage(_errorMessage);
                // Nothing is planned: Error falls to the failed branch of ShowCompletion, which
                // shows this message.
                ShowCompletion(Result.Error);
                return;
            }

            // The first page depends only on _uninstall, which DetectPackageComplete set earlier.
            if (_uninstall) Builder.CoordinatorMain.ShowScreen(Builder.Form1_Uninstall);
            else Builder.CoordinatorMain.ShowScreen(Builder.Form1_Eula);
        }

        private void BootstrapperApp_PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<PlanCompleteEventArgs>(BootstrapperApp_PlanComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("PlanComplete (Status: {0})", e.Status));
            // A negative status means planning failed, so nothing is applied and the failure is shown.
            if (e.Status < 0)
            {
                ShowCompletion(Result.Error);
                return;
            }
            LogMessage("Applying changes");
            // The main window's handle is passed as the parent for the apply; ApplyComplete
            // reports the outcome.
            Engine.Apply(Builder.FormMain.Handle);
        }

        private void BootstrapperApp_ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ExecuteMsiMessageEventArgs>(BootstrapperApp_ExecuteMsiMessage), new object[] { sender, e });
                return;
            }

            // Invoke is used here because e.Result must already be set when the handler returns to
            // the engine; Cancel asks the engine to stop, and the message is still logged and
            // shown.
            if (_cancelRequested) e.Result = Result.Cancel;
            LogMessage(string.Format("ExecuteMsiMessage  Type: {0}   Message: {1}", e.MessageType, e.Message));

            // Only ActionData messages with a second data field update the progress text.
            if (e.MessageType != InstallMessage.ActionData || e.Data.Count < 2 || string.IsNullOrEmpty(e.Data[1])) return;
            // For example, data fields "a" and "b" show "b"; a single field, or an empty second
            // field, leaves the text unchanged.
            Builder.FormProgress.ProgressMessage = e.Data[1];
            Builder.FormMessages.ProgressMessage = e.Data[1];
        }

        private void BootstrapperApp_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ExecuteProgressEventArgs>(BootstrapperApp_ExecuteProgress), new object[] { sender, e });
                return;
            }

            if (_cancelRequested) e.Result = Result.Cancel;
            // The first progress event ends the marquee that was started during detection.
            Builder.FormProgress.progressBar.Style = ProgressBarStyle.Blocks;
            // This text names the package and overwrites any ActionData text in the same label.
            Builder.FormProgress.ProgressMessage = string.Format(CoordinatorText.GetText(TextId.FormProgress_ProcessingMessage), e.PackageId);
            // The bar keeps its default 0 to 100 range, which matches a percentage.
            Builder.FormProgress.ProgressValue = e.ProgressPercentage;
        }

        private void BootstrapperApp_ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<ApplyCompleteEventArgs>(BootstrapperApp_ApplyComplete), new object[] { sender, e });
                return;
            }

            LogMessage(string.Format("ApplyComplete (Status: {0})", e.Status));
            // Status 0 passes the engine's result through; a nonzero status becomes Cancel when
            // the user cancelled and Error otherwise. For example, a cancel during apply that ends
            // with a nonzero status shows the cancelled page.
            if (e.Status == 0) ShowCompletion(e.Result);
            else if (_cancelRequested) ShowCompletion(Result.Cancel);
            else ShowCompletion(Result.Error);
        }

        private void BootstrapperApp_Error(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new EventHandler<Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs>(BootstrapperApp_Error), new object[] { sender, e });
                return;
            }

            // The last engine error is kept for the completion page.
            _errorMessage = e.ErrorMessage;
            LogMessageError("******* Error: " + e.ErrorMessage);
        }
    }
}
