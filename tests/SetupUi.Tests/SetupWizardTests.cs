/*
 * Runs the full setup bundle twice through the Burn engine on a worker task, while the test thread
 * clicks through the screens. The first run installs through the EULA, type-of-installation and
 * confirmation screens with their defaults; the second uninstalls with all data. Between the runs
 * the test checks that the settings file and the SQLite database appeared, and after the second
 * run that both are gone. The helpers wait for a screen to become the main form's content and make
 * control changes on the wizard's UI thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CustomActionLibrary;
using Xunit;

namespace SetupUi.Tests
{
    public class SetupWizardTests
    {
        /// The bundle as Burn runs it: a typical installation through the wizard writes the
        /// settings and the database; the next run offers the uninstall, which removes them all.
        [Fact]
        public void TypicalInstallThenUninstallWithAllData()
        {
            string customActions = typeof(SettingsFile).Assembly.Location;

            // The engine's result is read only after the completion screen is cancelled, and 0 is
            // expected.
            Task<int> install = Task.Run(() => new Burn.BurnEngine().Run("Setup.msi", customActions, "SetupUi.Tests"));
            WaitForScreen(() => Builder.Form1_Eula);
            OnUi(() => Check(Builder.Form1_Eula, "checkBoxAccept"));
            Click(Builder.Form1_Eula, "buttonNext");
            Click(Builder.Form2_TypeOfInstallation, "buttonNext");
            Click(Builder.FormConfirmSelections, "buttonNext");
            WaitForScreen(() => Builder.FormCompletion);
            Click(Builder.FormCompletion, "buttonCancel");
            Assert.Equal(0, install.Result);
            Assert.True(SettingsFile.Exists);
            Assert.True(Sqlite.IsDatabasePresent);

            // The same MSI runs again on the now installed machine and opens the uninstall screen.
            Task<int> uninstall = Task.Run(() => new Burn.BurnEngine().Run("Setup.msi", customActions, "SetupUi.Tests"));
            WaitForScreen(() => Builder.Form1_Uninstall);
            OnUi(() => Check(Builder.Form1_Uninstall, "checkBoxDeleteAllData"));
            Click(Builder.Form1_Uninstall, "buttonNext");
            WaitForScreen(() => Builder.FormCompletion);
            Click(Builder.FormCompletion, "buttonCancel");
            Assert.Equal(0, uninstall.Result);
            Assert.False(SettingsFile.Exists);
            Assert.False(Sqlite.IsDatabasePresent);
        }

        private static void WaitForScreen(Func<FormWithNavigationButtons> screen)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                var main = Builder.FormMain;
                // The screen is asked for again on each try, since Builder creates it later; after
                // 60 seconds the wait gives up.
                if (main != null && main.Visible && screen() != null && main.Content == screen().Content) return;
                Thread.Sleep(100);
            }
            throw new TimeoutException("The wizard did not show " + screen().Name);
        }

        private static void OnUi(Action action)
        {
            Builder.FormMain.Invoke(action);
        }

        /// <summary>
        /// Sets the box directly, so callers wrap it in OnUi to run on the wizard's thread.
        /// </summary>
        private static void Check(FormWithNavigationButtons screen, string checkBox)
        {
            ((CheckBox)screen.Content.Controls.Find(checkBox, true)[0]).Checked = true;
        }

        private static void Click(FormWithNavigationButtons screen, string button)
        {
            OnUi(() => ((Button)screen.NavigationButtons.Controls[button]).PerformClick());
        }
    }
}
