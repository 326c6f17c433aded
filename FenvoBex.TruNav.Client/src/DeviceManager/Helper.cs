using System.Globalization;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace DeviceManager
{
    /// <summary>
    /// MAC addresses in the one form the device list keys on: lower-case hex pairs joined by '-'.
    /// </summary>
    public static class Helper
    {
        public static string FormattedMacAddress(PhysicalAddress macAddress)
        {
            if (macAddress == null || macAddress.GetAddressBytes().Length == 0)
            {
                return string.Empty;
            }
            return FormatMacAddress(macAddress.ToString());
        }

        /// <summary>
        /// Any separators (':', '-', '.') or none; text that isn't twelve hex digits is kept as it is.
        /// </summary>
        public static string FormatMacAddress(string macAddress)
        {
            string hex = Regex.Replace(macAddress ?? string.Empty, "[^0-9A-Fa-f]", string.Empty).ToLowerInvariant();
            if (hex.Length != 12)
            {
                return macAddress;
            }
            return Regex.Replace(hex, "(..)(?!$)", "$1-");
        }

        public static PhysicalAddress MacToPhysicalAddress(string macAddress)
        {
            string hex = Regex.Replace(macAddress ?? string.Empty, "[^0-9A-Fa-f]", string.Empty);
            if (hex.Length != 12)
            {
                return PhysicalAddress.None;
            }
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return new PhysicalAddress(bytes);
        }
    }
}
