/*
 * Holds each wizard form, the message form, the coordinator and the binder in public static
 * fields, which other code such as Binder.Bind reads directly. Every field stays null until Build
 * runs. Build only creates objects; wiring the events is a separate call to Binder.Bind that must
 * follow it. Calling Build again replaces each instance, and handlers bound earlier stay attached
 * to the old forms.
 */
namespace SetupUi
{
    /// <summary>
    /// This class builds all the form components and the class that binds them to the coordinator.
    /// </summary>
    public static class Builder
    {
        /// <summary>
        /// These are shared single instances; any access before Build returns null.
        /// </summary>
        public static CoordinatorMain CoordinatorMain = null;
        public static FormMain FormMain = null;
        public static Form1_Uninstall Form1_Uninstall = null;
        public static Form1_Eula Form1_Eula = null;
        public static Form2_TypeOfInstallation Form2_TypeOfInstallation = null;
        public static Form3_InstallationFolder Form3_InstallationFolder = null;
        public static Form4_Configuration Form4_Configuration = null;
        public static Form5_StandaloneNewOrExistingDatabase Form5_StandaloneNewOrExistingDatabase = null;
        public static FormConfirmSelections FormConfirmSelections = null;
        public static Form5_ClientServerTypeOfDatabase Form5_ClientServerTypeOfDatabase = null;
        public static Form6_ClientServerSelectSqlServerInstance Form6_ClientServerSelectSqlServerInstance = null;
        public static Form7_ClientServerNewOrExistingDatabase Form7_ClientServerNewOrExistingDatabase = null;
        public static FormProgress FormProgress = null;
        public static FormCompletion FormCompletion = null;
        public static FormMessages FormMessages = null;
        public static Binder Binder = null;

        /// <summary>
        /// Creates all the forms first, then the coordinator and the binder, so every form field is
        /// already set when the coordinator is constructed.
        /// </summary>
        public static void Build()
        {
            FormMain = new FormMain();
            Form1_Eula = new Form1_Eula();
            Form1_Uninstall = new Form1_Uninstall();
            Form2_TypeOfInstallation = new Form2_TypeOfInstallation();
            Form3_InstallationFolder = new Form3_InstallationFolder();
            Form4_Configuration = new Form4_Configuration();
            Form5_StandaloneNewOrExistingDatabase = new Form5_StandaloneNewOrExistingDatabase();
            FormConfirmSelections = new FormConfirmSelections();
            Form5_ClientServerTypeOfDatabase = new Form5_ClientServerTypeOfDatabase();
            Form6_ClientServerSelectSqlServerInstance = new Form6_ClientServerSelectSqlServerInstance();
            Form7_ClientServerNewOrExistingDatabase = new Form7_ClientServerNewOrExistingDatabase();
            FormProgress = new FormProgress();
            FormCompletion = new FormCompletion();
            FormMessages = new FormMessages();
            CoordinatorMain = new CoordinatorMain();
            // Bind is static, so this instance is not needed to wire the events.
            Binder = new Binder();
        }
    }
}
