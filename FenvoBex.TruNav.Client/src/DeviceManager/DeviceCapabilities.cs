/*
 * Bit flags for device operations; each is its own power of two, so they combine with OR.
 */
using System;

namespace DeviceManager
{
    /// <summary>
    /// The operations a device supports.
    /// </summary>
    [Flags]
    public enum DeviceCapabilities
    {
        /// <summary>
        /// Zero, the value when no flag is set.
        /// </summary>
        None = 0,
        ChangeIp = 1,
        FirmwareUpgrade = 2,
        Reboot = 4,
        PasswordReset = 8,
        ConfigUpload = 16,
        ChangePassword = 32,
        IpCameraSettingsUpload = 64
    }
}
