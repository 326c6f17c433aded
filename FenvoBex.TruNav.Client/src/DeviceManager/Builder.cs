/*
 * Creates the program's shared coordinator and form instances and publishes them through static
 * fields for other code to reach. Build makes the coordinator first and the main form last, then
 * connects the recording wizard to the main form.
 */
namespace DeviceManager
{
    using System.Runtime.CompilerServices;

    public static class Builder
    {
        /// <summary>
        /// These fields have no initializer, so they hold null until Build assigns them.
        /// </summary>
        public static FormApps FormApps;
        public static FormDeviceDiscovery FormDeviceDiscovery;
        public static FormMain FormMain;
        public static FormWizardShell FormRecordingWizard;
        public static FormStorageCalculator FormStorageCalculator;
        public static bool IsStandalone = true;
        public static bool EnabledLicneseFeatures = false;
        public static FormFirmwareDownload FormFirmwareDownload;
        public static CoordinatorDeviceManager CoordinatorDeviceManager;

        public static void Build()
        {
            CoordinatorDeviceManager = new DeviceManager.CoordinatorDeviceManager();
            FormFirmwareDownload = new FormFirmwareDownload();
            FormApps = new FormApps();
            FormDeviceDiscovery = new FormDeviceDiscovery();
            FormRecordingWizard = new FormWizardShell();
            FormStorageCalculator = new FormStorageCalculator();
            FormMain = new FormMain();

            FormRecordingWizard.RecorderAdded += new FormWizardShell.DeviceHandler(FormMain.FormRecordingWizard_RecorderAdded);
        }
    }
}
