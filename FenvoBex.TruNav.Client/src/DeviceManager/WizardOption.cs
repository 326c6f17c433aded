namespace DeviceManager
{
    /// <summary>
    /// How the recording wizard starts: from devices found, or with a blank system.
    /// </summary>
    public enum WizardOption
    {
        SelectDevices,
        BuildBlankSystem
    }
}
