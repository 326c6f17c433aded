/*
 * Routes the navigation events of the wizard screen forms held by Builder to handler methods on
 * Builder.CoordinatorMain. Screen changes and the coordinator's outgoing events then happen in
 * response to clicks. Bind must run after Builder has created those forms and the coordinator.
 * Each call adds another subscription, so calling it again would run every handler once per call.
 */
using SetupUi;

namespace ClientOnlySetupUi
{
    public class Binder
    {
        public static void Bind()
        {
            Builder.Form1_Uninstall.ButtonNextClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.Form1_Uninstall_ButtonNextClicked);
            // Every Cancel button except the completion screen's goes to this one handler, which
            // raises UserCanceled.
            Builder.Form1_Uninstall.ButtonCancelClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked);

            Builder.Form1_Eula.ButtonNextClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.Form1_Eula_ButtonNextClicked);
            Builder.Form1_Eula.ButtonCancelClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked);

            Builder.Form2_InstallationFolder.ButtonBackClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.Form2_InstallationFolder_ButtonBackClicked);
            Builder.Form2_InstallationFolder.ButtonNextClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.Form2_InstallationFolder_ButtonNextClicked);
            Builder.Form2_InstallationFolder.ButtonCancelClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked);

            // The progress screen only reports Cancel, so the user cannot navigate away while it
            // is shown.
            Builder.FormProgress.ButtonCancelClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked);

            Builder.Form3_Completion.ViewInstallationLog += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormCompletion_ViewInstallationLog);
            // On the completion screen the Cancel event closes the wizard through
            // FormCompletion_ButtonCloseClicked instead of raising UserCanceled.
            Builder.Form3_Completion.ButtonCancelClicked += new FormWithNavigationButtons.UniversalHandler(Builder.CoordinatorMain.FormCompletion_ButtonCloseClicked);
        }
    }
}
