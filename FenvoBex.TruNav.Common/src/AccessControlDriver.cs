using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Class that handles the communication with the AccessControlPanel hardware
    /// </summary>
    public class AccessControlDriver
    {
        /// <summary>
        /// The panel that this driver will be communicating with
        /// </summary>
        protected AccessControlPanel _panel;

        /// <summary>
        /// Gets the panel
        /// </summary>
        public AccessControlPanel Panel
        {
            get { return _panel; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="panel"></param>
        public AccessControlDriver(AccessControlPanel panel)
        {
            _panel = panel;
        }

        /// <summary>
        /// Test the connection  for this driver
        /// </summary>
        /// <returns></returns>
        public virtual bool TestConnectionSync()
        {
            try
            {
                TcpClient client = new TcpClient();

                string address = _panel.Address;
                int port = _panel.Port;

                // resolve Hostnames (flase or true, we aren't using the result just yet)
                IPAddress hostIP;
                if (!IPAddress.TryParse(address, out hostIP))
                {
                    string url = string.Empty;
                    int urlPort;
                    // Throws from the HTTP request (timeout, refused, 401) land in the catch
                    // below, so a failed DDNS lookup reports the panel as unreachable.
                    ResolveDdnsConnection(address, _panel.Port, _panel.UserName, _panel.Password, out url, out urlPort);
                    // A DDNS lookup that ends on a host name, not an address, falls back to a
                    // plain DNS lookup of that name; the port then stays the panel's own port
                    // rather than the one from the HTTP response.
                    if (!IPAddress.TryParse(url, out hostIP))
                    {
                        // yes yes, we know this won't work, but there is no guarentee that the device should respond on port 80
                        address = ResolveDeviceAddress(url);
                    }
                    else
                    {
                        address = url;
                        port = urlPort;
                    }
                }

                // address may still be a host name at this point when DDNS returned an address, so
                // BeginConnect performs its own DNS lookup only in the paths that did not resolve
                // it already.
                IAsyncResult result = client.BeginConnect(address, port, null, null);
                bool success = false;
                // Waits at most 2000 ms for the TCP handshake. A timeout leaves success false;
                // EndConnect is only called after the handle is signalled and rethrows any connect
                // error, which the catch turns into false.
                if (result.AsyncWaitHandle.WaitOne(2000, false))
                {
                    client.EndConnect(result);
                    success = true;
                }

                client.Close();

                return success;
            }
            catch (Exception ex)
            {
                // Errors are only logged as warnings, never raised through FireException, and the
                // method always answers false instead of throwing.
                FireLogWarning(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Follows the HTTP redirect chain of a DDNS host name and returns the host and port of the
        /// final response URI. A literal IP address returns at once with port 80, whatever
        /// devicePort holds.
        /// </summary>
        public virtual void ResolveDdnsConnection(string url, int devicePort, string username, string password, out string ipAddress, out int port)
        {
            string responseXml = string.Empty;
            ipAddress = url;
            port = 80;

            IPAddress address;
            if (IPAddress.TryParse(url, out address))
            {
                ipAddress = address.ToString();
                return;
            }

            if (!url.StartsWith("http://"))
            {
                url = string.Format("{0}{1}", "http://", url);
            }

            // The colon must lie past "http:" (index 4) to count as a port separator, so the
            // scheme colon is never taken as one. When the text after it parses, port takes that
            // value and the URL is sent unchanged; when it does not parse, port is reset to 0 by
            // TryParse and the URL is cut one character before the colon.
            int colon = url.LastIndexOf(":");
            if (colon > 4)
            {
                if (!int.TryParse(url.Substring(colon + 1, url.Length - colon - 1), out port))
                {
                    url = url.Substring(0, colon - 1);    // strip off the :port
                }
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = null;
            request.KeepAlive = false;
            // The 15000 ms timeout is far longer than the 2000 ms connect wait in
            // TestConnectionSync, so a test can block for up to about 17 seconds.
            request.Timeout = 15000;
            request.Headers["Accept-Encoding"] = "gzip";
            request.UseDefaultCredentials = true;

            // Empty user name and password both fall back to admin/admin; null values throw here,
            // since Length is read before any check.
            if (username.Length == 0 && password.Length == 0)
            {
                username = "admin";
                password = "admin";
            }

            request.Credentials = new NetworkCredential(username, password);
            // ResponseUri is the address after any redirects, so a forwarding DDNS service yields
            // the device's real host. Non-2xx answers throw a WebException to the caller.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (StreamReader reader = new StreamReader(stream))
            {
                responseXml = reader.ReadToEnd();
                ipAddress = response.ResponseUri.Host;
                port = response.ResponseUri.Port;
                reader.Close();
                stream.Close();
                response.Close();
            }
        }

        /// <summary>
        /// Drops everything from the last colon, then returns the text as-is if it is an IP, or
        /// else the first DNS address. For example, "panel.local:8080" resolves "panel.local".
        /// Throws ArgumentException when DNS returns no address.
        /// </summary>
        protected string ResolveDeviceAddress(string address)
        {
            IPAddress ipAddress = null;
            if (address.Contains(":"))
            {
                // LastIndexOf also cuts an IPv6 literal at its last group, so an IPv6 address with
                // no port here is not kept whole.
                address = address.Substring(0, address.LastIndexOf(":"));
            }

            if (!IPAddress.TryParse(address, out ipAddress))
            {
                IPAddress[] addr = Dns.GetHostAddresses(address);
                if (addr.Length > 0)
                    ipAddress = addr[0];
                else
                    throw new ArgumentException("Invalid IP Address", address);
            }
            return ipAddress.ToString();
        }

        /// <summary>
        /// Connectthe panel
        /// </summary>
        public virtual void ConnectSync()
        {
        }

        public virtual void DisconnectSync()
        {
        }

        /// <summary>
        /// Start the notification event listener
        /// </summary>
        public virtual void NotifcationStart()
        {
        }

        /// <summary>
        /// Stop the notifcation event listener
        /// </summary>
        public virtual void NotificationStop()
        {
        }

        /// <summary>
        /// Retrieve the current configuration of the panel - this will create the doors that are attached to the panel
        /// </summary>
        public virtual void ConfigurationPanelRetrieve()
        {
        }

        /// <summary>
        /// Open a door
        /// </summary>
        /// <param name="door">The door to open</param>
        public virtual void DoorOpen(AccessControlDoor door)
        {
        }

        /// <summary>
        /// Unlock a door
        /// </summary>
        /// <param name="door">The door to unlock</param>
        public virtual void DoorUnlock(AccessControlDoor door)
        {
        }

        /// <summary>
        /// Lockout  a door
        /// </summary>
        /// <param name="door">The door to lockout</param>
        public virtual void DoorLockOut(AccessControlDoor door)
        {
        }

        /// <summary>
        /// Reintates a  door
        /// </summary>
        /// <param name="door">The door to reinstate</param>
        public virtual void DoorReinstate(AccessControlDoor door)
        {
        }

        /// <summary>
        /// Secures the door
        /// </summary>
        public virtual void DoorSecure(AccessControlDoor door)
        {
        }

        /// <summary>
        /// Reinstate all the doors
        /// </summary>
        public virtual void DoorsReinstate(AccessControlPanel panel)
        {
        }

        /// <summary>
        /// Unlocks all the doors
        /// </summary>
        public virtual void DoorsUnlock(AccessControlPanel panel)
        {
        }

        /// <summary>
        /// Locks out all the doors
        /// </summary>
        public virtual void DoorsLockOut(AccessControlPanel panel)
        {
        }

        /// <summary>
        /// Retrieves the events for a door
        /// </summary>
        /// <param name="door">The door to retrieve events for</param>
        /// <returns></returns>
        public virtual List<AccessControlEvent> GetEventsForDoor(AccessControlDoor door)
        {
            // Default for drivers without event support: a new empty list, never null, so callers
            // can enumerate without checking.
            return new List<AccessControlEvent>();
        }

        /// <summary>
        /// Retrieves the events for a Panel
        /// </summary>
        /// <param name="panel">The panel to retrieve events for</param>
        /// <returns></returns>
        public virtual List<AccessControlEvent> GetEventsForPanel(AccessControlPanel panel)
        {
            return new List<AccessControlEvent>();
        }

        /// <summary>
        /// Called when a status message needs to be logged
        /// </summary>
        public event DeviceStringHandler LogInfo;

        /// <summary>
        /// Fires the LogInfo events
        /// </summary>
        /// <param name="text"></param>
        public void FireLogInfo(string text)
        {
            // The events are not copied to a local before the null check, so a handler removed on
            // another thread between the check and the call can cause a NullReferenceException.
            if (LogInfo != null)
                LogInfo(this.Panel, text);
        }

        /// <summary>
        /// Called when a status message needs to be logged
        /// </summary>
        public event DeviceStringHandler LogWarning;

        /// <summary>
        /// Fires the FireLogWarningevents
        /// </summary>
        /// <param name="text"></param>
        public void FireLogWarning(string text)
        {
            if (LogWarning != null)
                LogWarning(this.Panel, text);
        }

        /// <summary>
        /// Called when an exception occurs
        /// </summary>
        public event DeviceExceptionHandler Exception;

        /// <summary>
        /// Fires the Exception event
        /// </summary>
        /// <param name="ex"></param>
        public void FireException(Exception ex)
        {
            if (Exception != null)
                Exception(this.Panel, ex);
        }

        /// <summary>
        /// Called when there is a notification generated from a device
        /// </summary>
        public event DeviceNotifcationHandler NotificationReceived;

        /// <summary>
        /// Fires the Notification Received event
        /// </summary>
        /// <param name="panel">The panel</param>
        public void FireNotificationReceived(AccessControlPanel panel, NotificationAccessControl notification)
        {
            // Passes the given panel, not this driver's Panel, so a driver can raise notifications
            // on behalf of another panel.
            if (NotificationReceived != null)
                NotificationReceived(panel, notification);
        }

        /// <summary>
        /// Delegate for string events triggered from this device
        /// </summary>
        /// <param name="panel">The origin of the communication</param>
        /// <param name="text">The text to be displayed</param>
        public delegate void DeviceStringHandler(AccessControlPanel panel, string text);

        /// <summary>
        /// Delegate for exception events triggered from this device
        /// </summary>
        /// <param name="panel">The origin of the communication</param>
        /// <param name="ex">The exception</param>
        public delegate void DeviceExceptionHandler(AccessControlPanel panel, Exception ex);

        /// <summary>
        /// Delegate for device notifications
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="notification"></param>
        public delegate void DeviceNotifcationHandler(AccessControlPanel panel, NotificationAccessControl notification);
    }
}
