using System;

namespace SetupUi
{
    /// <summary>
    /// Statuses combine as bits, the same values as the client's LicenseStatus; the licensing
    /// library's status converts to it by value.
    /// </summary>
    [Serializable]
    [Flags()]
    public enum LicenseStatus
    {
        None = 0,
        PreEvaluation = 1,
        Permanent = 2,
        Evaluating = 4,
        Invalid = 8,
        ProductInvalid = 16,
        VersionInvalid = 32,
        Expired = 64,
        Tampered = 128,
        MachineInvalid = 256,
        NeedsActivation = 512,
        ExceededAllowedInstances = 1024
    }
}
