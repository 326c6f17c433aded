// Stand-in for the network settings web service of TruPortal access-control panels, which can't be
// had here: every call fails with NotSupportedException.
using System;

namespace DeviceManager
{
    /// <summary>
    /// Reads and changes the network settings of a TruPortal panel.
    /// </summary>
    public static class TruportalWebService
    {
        public static string NetworkSettingsGatewayGet(Device device)
        {
            throw new NotSupportedException(string.Format("The web service of {0} is not available.", device.IPAddress));
        }

        public static void NetworkSettingsUpdate(string currentAddress, Device device)
        {
            throw new NotSupportedException(string.Format("The web service of {0} is not available.", currentAddress));
        }
    }
}
