/*
 * Connects each wizard form's button events to handler methods on the shared coordinator, so the
 * forms only raise events and the coordinator decides which screen comes next. Bind reads every
 * form and the coordinator from Builder's static fields, so Builder.Build must have run first;
 * otherwise the first event subscription fails on a null field. Every screen's Cancel, including
 * the progress screen's, goes to one shared cancel handler, while the completion screen routes its
 * Cancel event to a separate close handler. Calling Bind more than once attaches each handler
 * again, and each click then runs it that many times.
 */
namespace SetupUi
{
    public class Binder
    {
        /// <summary>
        /// Static, so no Binder instance is needed to call it; each line subscribes one form event
        /// to the coordinator handler named after that form and button.
        /// </summary>
        public static void Bind()
        {
            //"Next" on uninstall screen (value will be "no" or "yes"
            Builder.Form1_Uninstall.ButtonNextClicked += Builder.CoordinatorMain.Form1_Uninstall_ButtonNextClicked;
            // The uninstall and EULA screens are wired for Next and Cancel only; no Back handler
            // is attached to either of them.
            Builder.Form1_Uninstall.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Next" on Eula screen 
            Builder.Form1_Eula.ButtonNextClicked += Builder.CoordinatorMain.Form1_Eula_ButtonNextClicked;
            Builder.Form1_Eula.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked; 

            // From this screen on, each page subscribes Back, Next and Cancel, so the coordinator
            // can step the wizard in either direction.
            Builder.Form2_TypeOfInstallation.ButtonBackClicked += Builder.CoordinatorMain.Form2_TypeOfInstallation_ButtonBackClicked;
            Builder.Form2_TypeOfInstallation.ButtonNextClicked += Builder.CoordinatorMain.Form2_TypeOfInstallation_ButtonNextClicked;
            Builder.Form2_TypeOfInstallation.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;  
            
            Builder.Form3_InstallationFolder.ButtonBackClicked += Builder.CoordinatorMain.Form3_InstallationFolder_ButtonBackClicked;
            Builder.Form3_InstallationFolder.ButtonNextClicked += Builder.CoordinatorMain.Form3_InstallationFolder_ButtonNextClicked;
            Builder.Form3_InstallationFolder.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Back" on Standalone or Client/Server Page
            Builder.Form4_Configuration.ButtonBackClicked += Builder.CoordinatorMain.Form4_Configuration_ButtonBackClicked;
            Builder.Form4_Configuration.ButtonNextClicked += Builder.CoordinatorMain.Form4_Configuration_ButtonNextClicked;
            Builder.Form4_Configuration.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Back" on New/Existing database with SQLite
            Builder.Form5_StandaloneNewOrExistingDatabase.ButtonBackClicked += Builder.CoordinatorMain.Form5_StandaloneNewOrExistingDatabase_ButtonBackClicked;
            Builder.Form5_StandaloneNewOrExistingDatabase.ButtonNextClicked += Builder.CoordinatorMain.Form5_StandaloneNewOrExistingDatabase_ButtonNextClicked;
            Builder.Form5_StandaloneNewOrExistingDatabase.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Back" on confirm selections to go to configuration or client/server page or with sqlite, the new/existing database selection page   
            Builder.FormConfirmSelections.ButtonBackClicked += Builder.CoordinatorMain.FormConfirmation_ButtonBackClicked;
            Builder.FormConfirmSelections.ButtonNextClicked += Builder.CoordinatorMain.FormConfirmation_ButtonNextClicked;
            Builder.FormConfirmSelections.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Back" on Client/Server New Database or Existing Database
            Builder.Form5_ClientServerTypeOfDatabase.ButtonBackClicked += Builder.CoordinatorMain.Form5_ClientServerTypeOfDatabase_ButtonBackClicked;
            Builder.Form5_ClientServerTypeOfDatabase.ButtonNextClicked += Builder.CoordinatorMain.Form5_ClientServerTypeOfDatabase_ButtonNextClicked;
            Builder.Form5_ClientServerTypeOfDatabase.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;   
        
            //"Back" on SQL daetabase name and password with Client/Server configuration
            Builder.Form6_ClientServerSelectSqlServerInstance.ButtonBackClicked += Builder.CoordinatorMain.Form6_ClientServerSelectSqlServerInstance_ButtonBackClicked;
            Builder.Form6_ClientServerSelectSqlServerInstance.ButtonNextClicked += Builder.CoordinatorMain.Form6_ClientServerSelectSqlServerInstance_ButtonNextClicked;
            Builder.Form6_ClientServerSelectSqlServerInstance.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //"Back" on New/Existing database with existing server
            Builder.Form7_ClientServerNewOrExistingDatabase.ButtonBackClicked += Builder.CoordinatorMain.Form7_ClientServerNewOrExistingDatabase_ButtonBackClicked;
            Builder.Form7_ClientServerNewOrExistingDatabase.ButtonNextClicked += Builder.CoordinatorMain.Form7_ClientServerNewOrExistingDatabase_ButtonNextClicked;
            Builder.Form7_ClientServerNewOrExistingDatabase.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            //Cancel listener for progress form
            Builder.FormProgress.ButtonCancelClicked += Builder.CoordinatorMain.FormNavigation_ButtonCancelClicked;

            // The completion screen raises its own event for viewing the installation log, and
            // that event has a dedicated coordinator method.
            Builder.FormCompletion.ViewInstallationLog += Builder.CoordinatorMain.FormCompletion_ViewInstallationLog;
            // Unlike every other screen, the completion screen's Cancel event goes to a close
            // handler rather than to the shared cancel handler.
            Builder.FormCompletion.ButtonCancelClicked += Builder.CoordinatorMain.FormCompletion_ButtonCloseClicked;
        }
    }
}
