// Stand-in for the TruPortal panels' network-settings web service: the simulated panel
// (stubs/SimPanel) serves it as JSON over HTTP, asked through the client's TruPortalDriver.
using System;
using System.Collections.Generic;

namespace DeviceManager
{
    /// <summary>
    /// Reads and changes the network settings of a TruPortal panel through the panel's JSON web
    /// service: GET api/network answers {address, subnetMask, gateway, dhcp}; a PUT of the same
    /// needs the session key that POST api/auth {username, password} gives.
    /// </summary>
    public static class TruportalWebService
    {
        public static string NetworkSettingsGatewayGet(Device device)
        {
            Dictionary<string, object> settings = Send(device.IPAddress, device, "GET", "api/network", null, null);
            return settings["gateway"] as string;
        }

        public static void NetworkSettingsUpdate(string currentAddress, Device device)
        {
            var login = new Dictionary<string, object> { { "username", device.Username }, { "password", device.Password } };
            string sessionKey = Send(currentAddress, device, "POST", "api/auth", login, null)["sessionKey"] as string;

            var settings = new Dictionary<string, object> { { "address", device.IPAddress }, { "subnetMask", device.Subnet }, { "gateway", device.Gateway }, { "dhcp", device.Dhcp } };
            Send(currentAddress, device, "PUT", "api/network", settings, sessionKey);
        }

        private static Dictionary<string, object> Send(string address, Device device, string method, string path, object body, string sessionKey)
        {
            string url = string.Format("{0}://{1}:{2}/{3}", device.UseSSL ? "https" : "http", address, device.Port, path);
            return FenvoBex.TruNav.Common.TruPortalDriver.Request<Dictionary<string, object>>(url, method, body, sessionKey);
        }
    }
}
