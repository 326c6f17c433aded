/*
 * Drives the client-only setup wizard the way a user would: the Burn engine runs the bundle on a
 * worker task while the test clicks through the screens. Each test makes a new application domain
 * from the test folder's ClientOnlySetupUi.config and creates an instance of this class there. The
 * public methods then run inside that domain against its Builder forms. The domain is unloaded
 * afterwards, so each wizard starts with fresh static state. Each public method starts a run,
 * waits for a screen, acts on its controls on the UI thread and returns the run's result or the
 * text shown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CustomActionLibrary;
using Xunit;

// Both wizards install into the same machine folders, so their tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SetupUi.Tests
{
    using Builder = ClientOnlySetupUi.Builder;

    /// The client-only bundle runs in a domain whose configuration names ClientOnlySetupUi as Burn's application.
    public class ClientOnlyWizardTests : MarshalByRefObject
    {
        /// A client-only install writes settings for the server's web service, without a database; the next run
        /// uninstalls it with its data.
        [Fact]
        public void ClientOnlyInstallWritesRemoteSettings()
        {
            AppDomain domain = Domain();
            try
            {
                // With no earlier installation's settings on the machine, the server is this machine.
                new SettingsFile().DeleteSettingFolder();
                var wizard = Wizard(domain);
                // Install returns the engine's result, and 0 is expected.
                Assert.Equal(0, wizard.Install());
                var settings = SettingsMachine.Load();
                Assert.Equal(DatabaseType.Remote, settings.DatabaseTypeClient);
                Assert.Equal("", settings.DatabaseConnectionString);
                Assert.Matches(@"^http://localhost:\d+/TruNavWebService$", settings.WebServiceUri);
                Assert.Equal(0, wizard.Uninstall());
                // Because the uninstall had delete-all-data checked, it must remove the settings
                // folder.
                Assert.False(Directory.Exists(SettingsFile.SettingsFolder));
            }
            finally
            {
                // The client-only uninstall keeps the copy of the user's choices.
                new SettingsFile().DeleteSettingFolder();
                UserProperties.DeleteRenamedSettingsFile("TruNavCopy.settings");
                AppDomain.Unload(domain);
            }
        }

        /// Where the full product is registered, the client-only setup refuses with its message.
        [Fact]
        public void ClientOnlySetupRefusesWhereTheFullProductIsInstalled()
        {
            string customActions = typeof(SettingsFile).Assembly.Location;
            // The product code of the latest full product, used both to install it and to
            // uninstall it outside the wizard.
            string productCode = ProductKeys.LatestProductInfo.Guid;
            new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true }.Save();
            // Runs the Install custom action from the custom actions assembly directly for that
            // product, with stand-alone mode and the internal database. This way the machine holds
            // a full installation before the wizard opens.
            Assert.Equal(0, Microsoft.Deployment.WindowsInstaller.Program.Main(new[] { customActions, "Install", productCode }));
            AppDomain domain = Domain();
            try
            {
                var wizard = Wizard(domain);
                Assert.Equal(string.Format(CoordinatorText.GetText(TextId.Message_TruNavServerFound), "7.1"), wizard.Refuse());
            }
            finally
            {
                // Delete-all-data is saved before the uninstall so that the data goes with the
                // product.
                new UserProperties { DeleteAllDataOnUninstall = true }.Save();
                Microsoft.Deployment.WindowsInstaller.Program.Main(new[] { customActions, "Uninstall", productCode });
                AppDomain.Unload(domain);
            }
        }

        /// With the client running, the client-only setup says so and quits.
        [Fact]
        public void ClientOnlySetupRefusesWhileTheClientRuns()
        {
            // The client is started from its build output folder, reached by a relative path up
            // from the test folder.
            var client = Process.Start(new ProcessStartInfo("mono", "TruVisionNavigator.exe") { WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../FenvoBex.TruNav.Client/bin/Release/net48") });
            AppDomain domain = Domain();
            try
            {
                // Three seconds for the client to come up before the setup checks for it.
                Thread.Sleep(3000);
                var wizard = Wizard(domain);
                // -1 is the result expected when the setup ends after its message box is closed.
                Assert.Equal(-1, wizard.CloseMessageBox());
            }
            finally
            {
                client.Kill();
                client.WaitForExit();
                AppDomain.Unload(domain);
            }
        }

        private static AppDomain Domain()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The domain shares this folder and so loads the same assemblies, but it reads
            // ClientOnlySetupUi.config as its configuration.
            return AppDomain.CreateDomain("ClientOnlySetupUi", null, new AppDomainSetup { ApplicationBase = folder, ConfigurationFile = Path.Combine(folder, "ClientOnlySetupUi.config") });
        }

        private static ClientOnlyWizardTests Wizard(AppDomain domain)
        {
            // The class derives from MarshalByRefObject, so the object stays in the new domain and
            // the caller gets a proxy; calls on it run there.
            return (ClientOnlyWizardTests)domain.CreateInstanceAndUnwrap(typeof(ClientOnlyWizardTests).Assembly.FullName, typeof(ClientOnlyWizardTests).FullName);
        }

        public int CloseMessageBox()
        {
            Task<int> run = Run();
            var watch = Stopwatch.StartNew();
            Form box = null;
            while (box == null && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(100);
                // The first open modal form is taken as the message box. The search gives up after
                // 60 seconds.
                box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            }
            // Close runs on the box's own thread through Invoke; Result then waits for the engine
            // to finish.
            box.Invoke((Action)box.Close);
            return run.Result;
        }

        public string Refuse()
        {
            Task<int> run = Run();
            WaitForScreen(() => Builder.Form3_Completion);
            // Find searches the completion screen's controls recursively for the error label.
            string message = Builder.Form3_Completion.Content.Controls.Find("labelErrorMessage", true)[0].Text;
            Click(Builder.Form3_Completion, "buttonCancel");
            // Waits for the engine to end after Cancel before the text is returned.
            run.Wait();
            return message;
        }

        public int Install()
        {
            Task<int> install = Run();
            WaitForScreen(() => Builder.Form1_Eula);
            // The EULA must be accepted before Next, and the check box is set on the UI thread.
            OnUi(() => ((CheckBox)Builder.Form1_Eula.Content.Controls.Find("checkBoxAccept", true)[0]).Checked = true);
            Click(Builder.Form1_Eula, "buttonNext");
            // The folder screen is clicked right after the EULA's Next, keeping its default
            // folder.
            Click(Builder.Form2_InstallationFolder, "buttonNext");
            WaitForScreen(() => Builder.Form3_Completion);
            Click(Builder.Form3_Completion, "buttonCancel");
            return install.Result;
        }

        public int Uninstall()
        {
            // Both runs share one process, which keeps the installer's mutex: take it and free it.
            using (var mutex = new Mutex(false, "{20001225-AAAA-BBBB-CCCC-DEC252000000}"))
            {
                // Waits up to 10 seconds. An AbandonedMutexException still leaves the mutex owned
                // by this thread, so the release below holds in that case too.
                try { mutex.WaitOne(TimeSpan.FromSeconds(10)); }
                catch (AbandonedMutexException) { }
                mutex.ReleaseMutex();
            }
            Task<int> uninstall = Run();
            WaitForScreen(() => Builder.Form1_Uninstall);
            // Checking delete-all-data makes the uninstall remove the settings as well.
            OnUi(() => ((CheckBox)Builder.Form1_Uninstall.Content.Controls.Find("checkBoxDeleteAllData", true)[0]).Checked = true);
            Click(Builder.Form1_Uninstall, "buttonNext");
            WaitForScreen(() => Builder.Form3_Completion);
            Click(Builder.Form3_Completion, "buttonCancel");
            return uninstall.Result;
        }

        private static Task<int> Run()
        {
            string customActions = typeof(SettingsFile).Assembly.Location;
            // Runs on the thread pool, leaving the calling thread free to drive the wizard. The
            // result is the engine's return value for the MSI run with the custom actions
            // assembly.
            return Task.Run(() => new Burn.BurnEngine().Run("ClientOnlySetup.msi", customActions, "SetupUi.Tests"));
        }

        /// <summary>
        /// Builder's forms exist only once the wizard has made them, so the screen is passed as a
        /// function and asked for again on each 100 ms try. The screen counts as shown when the
        /// main form is visible, has a handle, and its Content is the screen's Content. After 60
        /// seconds a TimeoutException names the screen.
        /// </summary>
        private static void WaitForScreen(Func<FormWithNavigationButtons> screen)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                var main = Builder.FormMain;
                if (main != null && main.Visible && main.IsHandleCreated && screen() != null && main.Content == screen().Content) return;
                Thread.Sleep(100);
            }
            throw new TimeoutException("The wizard did not show " + screen().Name);
        }

        private static void OnUi(Action action)
        {
            // Invoke runs the action on the main form's thread and waits for it; it needs the
            // handle that WaitForScreen checked.
            Builder.FormMain.Invoke(action);
        }

        private static void Click(FormWithNavigationButtons screen, string button)
        {
            // The button is found by name among the screen's navigation buttons.
            OnUi(() => ((Button)screen.NavigationButtons.Controls[button]).PerformClick());
        }
    }
}
