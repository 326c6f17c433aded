/*
 * Drives a setup wizard that lives inside one main form. ShowScreen copies each screen form's
 * caption, content and navigation buttons into Builder.FormMain, and the click handlers wired by
 * Binder move between screens. The coordinator does no installing itself: it raises UiCompleted,
 * UninstallClicked or UserCanceled for the host application to act on. InstallationFolder reads
 * and writes straight through to the folder screen, whereas DeleteAllDataOnUninstall is copied
 * from the uninstall screen when its Next is pressed. The constructor needs Builder.FormMain to
 * exist already.
 */
using System;
using System.Windows.Forms;
using SetupUi;

namespace ClientOnlySetupUi
{
    public class CoordinatorMain
    {
        /// <summary>
        /// Stays false unless the uninstall screen's Next handler copies the user's choice in.
        /// </summary>
        private bool _deleteAllDataOnUninstall = false;

        public string InstallationFolder
        {
            get
            {
                return Builder.Form2_InstallationFolder.InstallationFolder;
            }
            set
            {
                Builder.Form2_InstallationFolder.InstallationFolder = value;
            }
        }

        public bool DeleteAllDataOnUninstall
        {
            get
            {
                return _deleteAllDataOnUninstall;
            }
            set
            {
                _deleteAllDataOnUninstall = value;
            }
        }

        /// <summary>
        /// Write-only; Application.DoEvents processes pending messages so the cursor change appears
        /// even if the caller then keeps the UI thread busy.
        /// </summary>
        protected bool UseWaitCursor
        {
            set
            {
                if (value)
                {
                    Cursor.Current = Cursors.WaitCursor;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                }
                Application.DoEvents();
            }
        }

        public delegate void StringHandler(string message);
        public event StringHandler StatusMessage;
        private void FireStatusMessage(string message)
        {
            if (StatusMessage == null) { return; }
            StatusMessage(message);
        }

        public delegate void UniversalHandler();
        public event UniversalHandler UiCompleted;
        /// <summary>
        /// Like the other Fire helpers, this returns without doing anything when no handler is
        /// subscribed.
        /// </summary>
        private void FireUiCompleted()
        {
            if (UiCompleted == null) { return; }
            UiCompleted();
        }
        public event UniversalHandler UserCanceled;
        private void FireUserCanceled()
        {
            if (UserCanceled == null) { return; }
            UserCanceled();
        }
        public event UniversalHandler UninstallClicked;
        private void FireUninstallClicked()
        {
            if (UninstallClicked == null) { return; }
            UninstallClicked();
        }

        public CoordinatorMain()
        {
            // Double-clicking the logo opens the message log from any screen, not only from the
            // completion screen.
            Builder.FormMain.pictureBoxLogo.DoubleClick += new EventHandler(FormMainPictureBoxLogo_DoubleClick);
        }

        void FormMainPictureBoxLogo_DoubleClick(object sender, EventArgs e)
        {
            ShowMessages();
        }

        public void FormCompletion_ViewInstallationLog()
        {
            ShowMessages();
        }

        /// <summary>
        /// If the log window is already open, it is raised rather than shown a second time.
        /// </summary>
        private void ShowMessages()
        {
            if (Builder.FormMessages.Visible)
                Builder.FormMessages.BringToFront();
            else
                Builder.FormMessages.Show();
        }

        #region Outgoing events (the UI sends these)

        public void FormNavigation_ButtonCancelClicked()
        {
            FireUserCanceled();
        }

        public void Form1_Uninstall_ButtonNextClicked()
        {
            // The log entry is written and the progress screen is shown before the event, so the
            // host's uninstall work runs with progress visible.
            Builder.FormMessages.LogMessage = "Uninstalling product";
            Builder.FormProgress.Caption = "Uninstalling Product";
            ShowScreen(Builder.FormProgress);
            // Captured before UninstallClicked fires, so its handlers can read the user's choice
            // through DeleteAllDataOnUninstall.
            DeleteAllDataOnUninstall = Builder.Form1_Uninstall.DeleteAllData;
            FireUninstallClicked();
        }

        public void Form1_Eula_ButtonNextClicked()
        {
            ShowScreen(Builder.Form2_InstallationFolder);
        }

        public void Form2_InstallationFolder_ButtonBackClicked()
        {
            ShowScreen(Builder.Form1_Eula);
        }

        public void Form2_InstallationFolder_ButtonNextClicked()
        {
            // The bar is set to Blocks style before the progress screen appears. UiCompleted then
            // tells the host that the folder has been chosen, and it can read InstallationFolder.
            Builder.FormProgress.progressBar.Style = ProgressBarStyle.Blocks;
            ShowScreen(Builder.FormProgress);
            FireUiCompleted();
        }

        /// <summary>
        /// Unlike the other Cancel buttons, this does not raise UserCanceled.
        /// </summary>
        public void FormCompletion_ButtonCloseClicked()
        {
            Builder.FormMain.DialogResult = DialogResult.OK;
            // This will close the UI
        }
        #endregion Outgoing events (the UI sends these)

        #region Incoming commands (sent by the application that includes the bootstrapper)

        /// <summary>
        /// Screen forms are never displayed as windows themselves; their Content and
        /// NavigationButtons replace whatever the main form held, and their caption and colour go
        /// to ShowCaption.
        /// </summary>
        public void ShowScreen(FormWithNavigationButtons screen)
        {
            Builder.FormMain.ShowCaption(screen.Caption, screen.CaptionColor);
            Builder.FormMain.Content = screen.Content;
            Builder.FormMain.NavigationButtons = screen.NavigationButtons;
        }

        #endregion Incoming commands (sent by the application that includes the bootstrapper)
    }
}
