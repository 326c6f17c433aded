namespace DeviceManager
{
    /// <summary>
    /// The pages of the recording wizard, in order.
    /// </summary>
    public enum WizardState
    {
        Start,
        DeviceSelection,
        DeviceCredentials,
        ActivateDevice,
        ChangeIpDevice,
        SetupParameters,
        Summary,
        Complete
    }
}
