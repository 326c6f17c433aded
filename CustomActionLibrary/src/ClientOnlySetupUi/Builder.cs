/*
 * Creates the setup wizard's main form, its screens, the message log, the coordinator and the
 * binder, and keeps each in a public static field that the other classes read. CoordinatorMain's
 * constructor and members reach the screens through these fields, so Build has to run before any
 * of them is used.
 */
using SetupUi;
using Form2_InstallationFolder = SetupUi.Form3_InstallationFolder;
using Form3_Completion = SetupUi.FormCompletion;

namespace ClientOnlySetupUi
{
    public static class Builder
    {
        /// <summary>
        /// Each field is null until Build runs, and calling Build again replaces every instance
        /// with a new one.
        /// </summary>
        public static CoordinatorMain CoordinatorMain;
        public static FormMain FormMain;
        public static Form1_Eula Form1_Eula;
        public static Form1_Uninstall Form1_Uninstall;
        public static Form2_InstallationFolder Form2_InstallationFolder;
        public static Form3_Completion Form3_Completion;
        public static FormProgress FormProgress;
        public static FormMessages FormMessages;
        public static Binder Binder;

        /// <summary>
        /// Screens are created before CoordinatorMain because its constructor hooks into FormMain.
        /// Binder.Bind is not called here.
        /// </summary>
        public static void Build()
        {
            FormMain = new FormMain();
            Form1_Eula = new Form1_Eula();
            Form1_Uninstall = new Form1_Uninstall();
            Form2_InstallationFolder = new Form2_InstallationFolder();
            Form3_Completion = new Form3_Completion();
            FormProgress = new FormProgress();
            FormMessages = new FormMessages();
            CoordinatorMain = new CoordinatorMain();
            Binder = new Binder();
        }
    }
}
