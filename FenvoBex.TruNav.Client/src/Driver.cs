/*
 * Base class for vendor discovery drivers. A subclass supplies SendProbeMessage and
 * HandleResponse, and incoming datagrams enter through ResponseReceived. Parsed devices leave
 * through FireHardwareFound. Shared helpers turn probe or DNS reply fields into ports, subnet
 * masks and MAC text, ping a found device, and send it authenticated HTTP GETs. Every Fire method
 * except the single-argument FireException hops onto the thread that owns _uiControl before
 * raising its event, so subscribers run there whichever thread the socket or ping used.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using DeviceManager;
using FenvoBex.TruNav.Client;

// ReSharper disable once CheckNamespace

namespace FenvoBex.TruNav.Client
{
    public class Driver
    {
        protected EquipmentManufacturer _vendor;
        /// <summary>Used to fire our events on the UI thread</summary>
        protected Control _uiControl;

        public Driver(EquipmentManufacturer vendor)
        {
            _vendor = vendor;
            // CreateControl ties the control to the constructing thread, and the Fire methods
            // later marshal to that thread through InvokeRequired and Invoke, so construct a
            // driver on the thread that should receive its events.
            _uiControl = new Control();
            _uiControl.CreateControl();  // Create the new control
        }

        /// <summary>
        /// The base does nothing here; drivers that open sockets override it to release them.
        /// </summary>
        public virtual void Dispose() { }

        public static string FormattedMacAddress(PhysicalAddress macAddress)
        {
            if (macAddress == null || macAddress.Equals(PhysicalAddress.None)) return "<none>";

            var mac = macAddress.GetAddressBytes();
            return BitConverter.ToString(mac).ToLowerInvariant();
        }

        protected virtual string Base64Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public virtual void SendProbeMessage()
        {
            throw new NotImplementedException("SendProbeMessage");
        }

        /// <summary>
        /// Null or empty text yields IPAddress.None. Any other text must be a valid address, or
        /// IPAddress.Parse throws FormatException to the caller.
        /// </summary>
        protected IPAddress GetSubnetMask(string subnetMask)
        {
            if (string.IsNullOrEmpty(subnetMask))
            {
                return IPAddress.None;
            }

            return IPAddress.Parse(subnetMask);
        }

        /// <summary>
        /// Any text that int.TryParse rejects, including null, empty or "80a", yields 0; negative
        /// numbers pass through as parsed.
        /// </summary>
        protected int GetPort(string port)
        {
            var portNumber = 0;
            if (!int.TryParse(port, out portNumber))
            {
                return 0;
            }

            return portNumber;
        }

        /// <summary>
        /// The base device commands either do nothing or return empty or false defaults; a driver
        /// overrides the ones it implements.
        /// </summary>
        public virtual void Reboot(HardwareInfo hardwareInfo)
        {
        }

        public virtual string GetFirmwareVersion(HardwareInfo hardwareInfo)
        {
            return String.Empty;
        }

        public virtual void ChangeIpAddress(Device device, string testIP)
        {
        }

        public virtual void ChangeIpAddress(HardwareInfo hi, IPAddress newAddress, IPAddress newSubnetMask, int newPort)
        {
        }

        public virtual bool UsingDefaultCredentials(HardwareInfo hardwareInfo)
        {
            return false;
        }

        /// <summary>
        /// Starts an asynchronous echo with a 2000 ms timeout and passes hardwareInfo as user state
        /// so the completion handler knows which device answered. An exception thrown synchronously
        /// by SendAsync, such as for a null address, is reported at once as a failed Ping.
        /// </summary>
        public virtual void Ping(HardwareInfo hardwareInfo)
        {
            var ping = new Ping();
            ping.PingCompleted += Pinger_PingCompleted;
            try
            {
                ping.SendAsync(hardwareInfo.IpAddress, 2000, hardwareInfo);
            }
            catch (Exception ex)
            {
                FireCommandFailed("Ping", hardwareInfo, new Exception("Command failed.", ex));
            }
        }

        /// <summary>
        /// Each outcome raises exactly one event. Cancellation, an error, or a non-Success reply
        /// status such as TimedOut raise CommandFailed; only Success raises CommandSucceeded, with
        /// a null payload. A user state that is not a HardwareInfo is ignored.
        /// </summary>
        private void Pinger_PingCompleted(object sender, PingCompletedEventArgs e)
        {
            var hardwareInfo = e.UserState as HardwareInfo;
            if (hardwareInfo == null)
            {
                return;
            }
            if (e.Cancelled)
            {
                FireCommandFailed("Ping", hardwareInfo, new Exception("Command was canceled"));
            }
            else if (e.Error != null)
            {
                FireCommandFailed("Ping", hardwareInfo, new Exception("Command failed.", e.Error));
            }
            else if (e.Reply.Status != IPStatus.Success)
            {
                FireCommandFailed("Ping", hardwareInfo, new Exception(string.Format("Command failed: ({0})", e.Reply.Status)));
            }
            else
            {
                FireCommandSucceeded("Ping", hardwareInfo, null);
            }
        }

        /// <summary>
        /// Entry point for datagrams from a subclass socket. Any exception thrown while parsing in
        /// HandleResponse, such as a short or malformed reply, is caught here and raised as the
        /// Exception event under this driver's vendor instead of reaching the socket.
        /// </summary>
        public virtual void ResponseReceived(IPEndPoint endPoint, byte[] response)
        {
            try
            {
                HandleResponse(endPoint, response);
            }
            catch (Exception ex)
            {
                FireException(_vendor, ex);
            }
        }

        /// <summary>
        /// Subclasses override this to parse a reply; the base throws, and ResponseReceived turns
        /// that into an Exception event.
        /// </summary>
        protected virtual void HandleResponse(IPEndPoint endPoint, byte[] response)
        {
            throw new NotImplementedException("HandleResponse");
        }

        public virtual string SendHttpCommand(HardwareInfo hardwareInfo, string request)
        {
            var url = string.Format("http://{0}:{1}", hardwareInfo.IpAddress, hardwareInfo.Port);

            var userCredentials = new NetworkCredential(hardwareInfo.Capabilities.DefaultUsername, hardwareInfo.Capabilities.DefaultPassword);

            var credentialCache = new CredentialCache();
            credentialCache.Add(new Uri(url), "Basic", userCredentials);

            var httpWebRequest = (HttpWebRequest)WebRequest.Create(url + request);
            httpWebRequest.Credentials = credentialCache;
            var timeout = TimeSpan.FromSeconds(3.0);
            httpWebRequest.Timeout = (int)timeout.TotalMilliseconds;
            httpWebRequest.Proxy = WebRequest.GetSystemWebProxy();
            using (var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                using (var responseStream = httpWebResponse.GetResponseStream())
                {
                    if (httpWebResponse.StatusCode != HttpStatusCode.OK)
                    {
                        return string.Empty;
                    }

                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        protected IPAddress GetSubnetMask(HardwareInfo hardwareInfo)
        {
            var classAMask = new byte[] { 0xff, 0x00, 0x00, 0x00 };
            var classBMask = new byte[] { 0xff, 0xff, 0x00, 0x00 };
            var classCMask = new byte[] { 0xff, 0xff, 0xff, 0x00 };

            var addressBytes = hardwareInfo.IpAddress.GetAddressBytes();
            if (addressBytes.Length == 0)
            {
                return new IPAddress(classCMask);
            }

            var octet1 = addressBytes[0];

            //classA
            if (octet1 >= 1 && octet1 <= 126)
                return new IPAddress(classAMask);

            //classB
            if (octet1 >= 128 && octet1 <= 191)
                return new IPAddress(classBMask);

            //class C
            return new IPAddress(classCMask);
        }

        /// <summary>
        /// Takes the port from the first SRV record in the reply's additional section. If there is
        /// none, or the record is not a RecordSrv, the HTTP default 80 is used.
        /// </summary>
        protected int GetPort(Response response)
        {
            var IsServerNodeServiceFound = FindAdditionalAnswer(response, DnsParameterType.Srv);
            if (IsServerNodeServiceFound == null)
            {
                return 80;
            }

            var srvServerNodeRecord = IsServerNodeServiceFound.Record as RecordSrv;
            if (srvServerNodeRecord == null)
            {
                return 80;
            }
            return srvServerNodeRecord.Port;
        }

        /// <summary>
        /// Reads the "subnet" entry of the first TXT record in the additional section and parses it
        /// through GetSubnetMask(string). A missing record, a missing key or an empty value gives
        /// IPAddress.None, but text that is present and unparsable throws.
        /// </summary>
        protected IPAddress GetSubnetMask(Response response)
        {
            var IsServerNodeServiceFound = FindAdditionalAnswer(response, DnsParameterType.Txt);
            if (IsServerNodeServiceFound == null)
            {
                return IPAddress.None;
            }

            var txtServerNodeRecord = IsServerNodeServiceFound.Record as RecordTxt;
            if (txtServerNodeRecord == null)
            {
                return IPAddress.None;
            }

            if (!txtServerNodeRecord.Strings.ContainsKey("subnet"))
            {
                return IPAddress.None;
            }

            var subnetMaskBinary = txtServerNodeRecord.Strings["subnet"];
            return GetSubnetMask(subnetMaskBinary);
        }

        /// <summary>
        /// Both finders return only the first record of the requested type, or null when none
        /// matches; later records of the same type are ignored.
        /// </summary>
        protected AnswerRR FindAnswer(Response response, DnsParameterType answerType)
        {
            return response.Answers.FirstOrDefault(rr => rr.Type == answerType);
        }

        protected AdditionalRR FindAdditionalAnswer(Response response, DnsParameterType answerType)
        {
            return response.Additionals.FirstOrDefault(rr => rr.Type == answerType);
        }

        protected string GetPropertyValue(RecordTxt recordTxt, string propertyName)
        {
            if (!recordTxt.Strings.ContainsKey(propertyName))
            {
                return string.Empty;
            }

            return recordTxt.Strings[propertyName];
        }

        #region VendorException

        public event VendorExceptionHandler Exception;

        /// <summary>
        /// Unlike the overload below, this raises the event directly, with no switch to the UI
        /// thread. With no subscriber the event is skipped.
        /// </summary>
        protected void FireException(Exception ex)
        {
            if (Exception == null)
            {
                return;
            }
            Exception(_vendor, ex);
        }

        /// <summary>
        /// Re-enters itself through Invoke when it is called off the control's thread, and Invoke
        /// blocks the caller until the handlers return. On the second pass InvokeRequired is false,
        /// so the event is raised. The Fire methods below follow the same pattern.
        /// </summary>
        protected void FireException(EquipmentManufacturer vendor, Exception ex)
        {
            if (Exception == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new VendorExceptionHandler(FireException), vendor, ex);
            }
            else
            {
                Exception(vendor, ex);  // Invoke the method on the UI thread
            }
        }

        public delegate void VendorExceptionHandler(EquipmentManufacturer vendor, Exception ex);

        #endregion VendorException

        #region CommandFailed

        public event CommandFailedHandler CommandFailed;

        /// <summary>
        /// Ping reports use the command name "Ping". The exception carries the underlying cause as
        /// InnerException when there is one.
        /// </summary>
        protected void FireCommandFailed(string commandName, HardwareInfo hardwareInfo, Exception ex)
        {
            if (CommandFailed == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new CommandFailedHandler(FireCommandFailed), commandName, hardwareInfo, ex);
            }
            else
            {
                CommandFailed(commandName, hardwareInfo, ex);   // Invoke the method on the UI thread
            }
        }

        public delegate void CommandFailedHandler(string commandName, HardwareInfo hardwareInfo, Exception ex);

        #endregion CommandFailed

        #region CommandSucceeded

        public event CommandSucceededHandler CommandSucceeded;

        protected void FireCommandSucceeded(string commandName, HardwareInfo hardwareInfo, byte[] response)
        {
            if (CommandSucceeded == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new CommandSucceededHandler(FireCommandSucceeded), commandName, hardwareInfo, response);
            }
            else
            {
                CommandSucceeded(commandName, hardwareInfo, response);   // Invoke the method on the UI thread
            }
        }

        public delegate void CommandSucceededHandler(string commandName, HardwareInfo hardwareInfo, byte[] response);

        #endregion CommandSucceeded

        #region HardwareFound

        public event HardwareInfoHandler HardwareFound;

        /// <summary>
        /// Subclasses call this once a reply is parsed; Dynacolor calls it only for TVR30 and TVR31
        /// models.
        /// </summary>
        protected void FireHardwareFound(HardwareInfo hardwareInfo)
        {
            if (HardwareFound == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new HardwareInfoHandler(FireHardwareFound), hardwareInfo);
            }
            else
            {
                HardwareFound(hardwareInfo);   // Invoke the method on the UI thread
            }
        }

        public delegate void HardwareInfoHandler(HardwareInfo hardwareInfo);

        #endregion HardwareFound

        #region HardwareInfoMessage

        public event HardwareInfoMessageHandler IpChangeSuccess;

        protected void FireIpChangeSuccess(HardwareInfo info, string message)
        {
            if (IpChangeSuccess == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new HardwareInfoMessageHandler(FireIpChangeSuccess), info, message);
            }
            else
            {
                IpChangeSuccess(info, message);   // Invoke the method on the UI thread
            }
        }

        public delegate void HardwareInfoMessageHandler(HardwareInfo info, string message);

        public event HardwareInfoMessageHandler IpChangeFailed;

        protected void FireIpChangeFailed(HardwareInfo info, string message)
        {
            if (IpChangeFailed == null)
            {
                return;
            }
            if (_uiControl.InvokeRequired)
            {
                _uiControl.Invoke(new HardwareInfoMessageHandler(FireIpChangeFailed), info, message);
            }
            else
            {
                IpChangeFailed(info, message);   // Invoke the method on the UI thread
            }
        }

        #endregion HardwareInfoMessage
    }
}
