using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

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
            var serializer = new JavaScriptSerializer();
            string url = string.Format("{0}://{1}:{2}/{3}", device.UseSSL ? "https" : "http", address, device.Port, path);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Proxy = null;
            request.Timeout = 15000;
            if (sessionKey != null)
                request.Headers["sessionKey"] = sessionKey;

            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(serializer.Serialize(body));
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return serializer.Deserialize<Dictionary<string, object>>(reader.ReadToEnd());
            }
        }
    }
}
