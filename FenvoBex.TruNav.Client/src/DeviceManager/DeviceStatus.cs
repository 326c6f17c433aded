/*
 * Status codes a device carries after an operation; FormDeviceDiscovery casts a value to int for
 * the coordinator's message lookup, so the members are numbered by their order, starting from
 * zero.
 */
namespace DeviceManager
{
    /// <summary>
    /// The outcome of the last operation on a device.
    /// </summary>
    public enum DeviceStatus
    {
        None,
        Activated,
        NoActivate,
        ErrorActivate,
        LoginSuccess,
        InvalidCredentials,
        ErrorGetParam,
        ErrorReadSystemConfig,
        SuccessIpChange,
        ErrorIpChange,
        IpUnreachable,
        IpConflict,
        PasswordChanged,
        SuccessPasswordChange,
        ErrorPasswordChange,
        ErrorPasswordComplexity,
        InvalidFile,
        UpToDate,
        Incomplete,
        InDatabase,
        UpatedToTruNav
    }
}
