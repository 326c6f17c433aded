using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Threading;

namespace FenvoBex.TruNav.Client
{
    public class Axis : Driver
    {
        private const string MulticastDiscoveryGroup = "224.0.0.251";
        private const int MulticastDnsPort = 5353;
        /// <summary>
        /// Models listed here are reported as VideoEncoder, and every other model is reported as
        /// VideoCamera. The list is filled once by PopulateEncoders in the constructor.
        /// </summary>
        private readonly List<string> _encoderModels = new List<string>();

        private SocketMulticastUdp _multicastSocket;

        public Axis()
            : base(EquipmentManufacturer.Axis)
        {
            IPAddress.Parse(MulticastDiscoveryGroup);
            // Replies arrive on the same multicast group and port that the query is sent to.
            _multicastSocket = new SocketMulticastUdp(IPAddress.Parse(MulticastDiscoveryGroup), MulticastDnsPort);
            _multicastSocket.ResponseReceived += ResponseReceived;
            _multicastSocket.Exception += FireException;
            _multicastSocket.Start("Axis autodiscovery listener");

            PopulateEncoders();
            // This runs on every construction. The setting it changes applies to every
            // HttpWebRequest in the application domain, not only to this driver.
            UseUnsafeHeaderParsing();
        }

        private void PopulateEncoders()
        {
            // These entries are compared against the model case-insensitively in GetEquipmentType.
            _encoderModels.Add("2400");
            _encoderModels.Add("240Q");
            _encoderModels.Add("241Q");
            _encoderModels.Add("241QA");
        }

        #region Driver Members

        /// <summary>
        /// Clean up resources.
        /// </summary>
        public override void Dispose()
        {
            // Stops the multicast socket started in the constructor.
            _multicastSocket.Stop();
        }

        private byte[] GetProbeMessage()
        {
            var request = new Request();

            // The query asks for PTR records, which map the service type to named instances.
            // Devices answer with records that GetRawType looks through.
            var questin = new Question("_axis-video._tcp.local", QType.PTR, QClass.IN);
            request.AddQuestion(questin);

            return request.Data;
        }

        /// <summary>
        /// Sends a message out that is designed to elicit a response from application-specific hardware.
        /// </summary>
        public override void SendProbeMessage()
        {
            byte[] message = GetProbeMessage();

            _multicastSocket.Send(message);
        }

        /// <summary>
        /// Parses incoming data that was received as a result of sending out the probe message.
        /// </summary>
        /// <param name="endPoint">The IP address of the hardware that sent the response.</param>
        /// <param name="bytes">The data sent in response by the hardware.</param>
        protected override void HandleResponse(IPEndPoint endPoint, byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return;
            }

            // This is an mDNS response:
            var response = new Response(endPoint, bytes);
            // A reply with neither answer nor additional records cannot carry a device name, so it
            // is dropped before any HTTP traffic.
            if ((response.Answers.Count == 0) && (response.Additionals.Count == 0))
            {
                // We sent a probe packet and got an mDNS response from something, but not
                // the Axis gear. Not interested in it.
                return;
            }

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Manufacturer = EquipmentManufacturer.Axis;

            hardwareInfo.Model = GetModel(response);
            // Classification depends on Model, so Model must be set first.
            hardwareInfo.Classification = GetEquipmentType(hardwareInfo.Model);

            hardwareInfo.IpAddress = GetIpAddress(response);
            // The port comes from the inherited GetPort. The HTTP query below uses it together
            // with IpAddress, so both must be set before GetSubnetMaskAndVersion runs.
            hardwareInfo.Port = GetPort(response);
            hardwareInfo.MacAddress = GetMacAddress(response);
            // The serial number is the same 12-hex-digit string that the MAC address is parsed
            // from.
            hardwareInfo.SerialNumber = GetMacAddressString(response);

            // SendHttpCommand reads these default credentials, so they must be set before
            // GetSubnetMaskAndVersion is called.
            hardwareInfo.Capabilities.DefaultUsername = "root";
            hardwareInfo.Capabilities.DefaultPassword = "axis";

            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = false;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            // This HTTP round trip can block for up to the 3-second request timeout and happens
            // before the model check below.
            GetSubnetMaskAndVersion(hardwareInfo, response);

            // Replies whose record name does not start with "AXIS " give an empty model and are
            // not reported.
            if (!string.IsNullOrEmpty(hardwareInfo.Model))
            {
                FireHardwareFound(hardwareInfo);
            }
        }

        /// <summary>
        /// Asks the device for two parameters in one request and stores them on hardwareInfo. On
        /// any exception, SubnetMask is set to IPAddress.Any, FirmwareVersion to "Unknown", and the
        /// error is stored in LastException; nothing is thrown. If the request succeeds but a key
        /// is missing, or the reply is empty, that field is left untouched.
        /// </summary>
        private void GetSubnetMaskAndVersion(HardwareInfo hardwareInfo, Response response)
        {
            string param;

            try
            {
                const string requestCgi = "axis-cgi/admin/param.cgi";
                const string requestBody = "action=list&group=Properties.Firmware.Version,Network.eth0.SubnetMask";

                param = SendHttpCommand(hardwareInfo, requestCgi, requestBody);
            }
            catch (WebException webException)
            {
                hardwareInfo.SubnetMask = IPAddress.Any;
                hardwareInfo.FirmwareVersion = "Unknown";

                if (webException.Status == WebExceptionStatus.Timeout)
                {
                    // Hard to know why it timed out...
                    hardwareInfo.LastException = 
                        new Exception("Not available. Device may be on a different network.");
                }
                else
                {
                    hardwareInfo.LastException = webException;
                }

                // Response is null when no HTTP reply was received at all, such as on a timeout or
                // refused connection. In that case the status cannot be checked.
                var httpWebResponse = webException.Response as HttpWebResponse;
                if (httpWebResponse == null)
                {
                    return;
                }

                // A 401 or 403 replaces any earlier LastException with a credentials message,
                // which keeps the WebException as its inner exception.
                if (IsAuthorizationProblem(httpWebResponse.StatusCode))
                {
                    hardwareInfo.LastException = 
                        new Exception("Not authorized. Check your credentials.", webException);
                }

                return;
            }
            catch (Exception exception)
            {
                hardwareInfo.SubnetMask = IPAddress.Any;
                hardwareInfo.FirmwareVersion = "Unknown";
                hardwareInfo.LastException = exception;
                return;
            }

            // The reply is parsed as "key=value" lines, ended by LF or CRLF. Lines without exactly
            // one '=' are skipped, so a value that itself contains '=' is dropped. StringDictionary
            // keys are case-insensitive, and Add throws if the same key appears twice.
            var settings = new StringDictionary();
            var lines = param.Split('\r', '\n');
            foreach (var line in lines)
            {
                var setting = line.Split('=');
                if (setting.Length == 2)
                {
                    settings.Add(setting[0], setting[1]);
                }
            }

            if (settings.ContainsKey("Network.eth0.SubnetMask"))
            {
                // A malformed value falls back to IPAddress.Any, as a failed request does.
                IPAddress subnetMask;
                hardwareInfo.SubnetMask = IPAddress.TryParse(settings["Network.eth0.SubnetMask"], out subnetMask) ? subnetMask : IPAddress.Any;
            }

            if (settings.ContainsKey("Properties.Firmware.Version"))
            {
                hardwareInfo.FirmwareVersion = settings["Properties.Firmware.Version"];
            }
        }

        private bool IsAuthorizationProblem(HttpStatusCode httpStatusCode)
        {
            const HttpStatusCode unauthorized = HttpStatusCode.Unauthorized;
            const HttpStatusCode forbidden = HttpStatusCode.Forbidden;

            // Only 401 Unauthorized and 403 Forbidden count as credential problems.
            return ((httpStatusCode == unauthorized) || (httpStatusCode == forbidden));
        }

        public string SendHttpCommand(HardwareInfo hardwareInfo, string requestCgi, string requestBody)
        {
            var url = string.Format("http://{0}:{1}/{2}", hardwareInfo.IpAddress, hardwareInfo.Port, requestCgi);
            var credentialCache = new CredentialCache();
            var networkCredential = new NetworkCredential(
                hardwareInfo.Capabilities.DefaultUsername,
                hardwareInfo.Capabilities.DefaultPassword);
            // The credentials are registered for Basic authentication against this URL only.
            credentialCache.Add(new Uri(url), "Basic", networkCredential);

            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Credentials = credentialCache;

            var explicitTimeout = TimeSpan.FromSeconds(3);
            // A 3-second timeout gives 3000 ms.
            request.Timeout = (int)explicitTimeout.TotalMilliseconds;
            request.Method = "POST";

            // The body must be written and the request stream closed before GetResponse is called.
            using (Stream outgoingStream = request.GetRequestStream())
            {
                var data = Encoding.UTF8.GetBytes(requestBody);
                outgoingStream.Write(data, 0, data.Length);
            }

            using (var response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream incomingStream = response.GetResponseStream())
                {
                    // GetResponse already throws for error statuses, so this test only sees the
                    // other statuses it returns; for any of those except 200, the result is an
                    // empty string.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        return string.Empty;
                    }

                    using (var reader = new StreamReader(incomingStream, Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Uses reflection to set a non-public field on the framework's internal network settings
        /// section to true. If the assembly, type, static Section property or field cannot be
        /// found, it returns without changing anything.
        /// </summary>
        public void UseUnsafeHeaderParsing()
        {
            var assembly = Assembly.GetAssembly(typeof(SettingsSection));
            if (assembly == null)
                return;
            var type = assembly.GetType("System.Net.Configuration.SettingsSectionInternal");
            if (type == null)
                return;
            // Reads the non-public static Section property to get the settings instance whose
            // field is set below.
            var obj = type.InvokeMember("Section",
                BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new object[0]);
            if (obj == null)
                return;
            var field = type.GetField("useUnsafeHeaderParsing",
                BindingFlags.Instance | BindingFlags.NonPublic);
            if (field == null)
                return;
            field.SetValue(obj, true);
        }
        #endregion

        private EquipmentType GetEquipmentType(string cameraModel)
        {
            // The model is matched against each encoder entry with both sides uppercased, so
            // "240q" matches "240Q". The match must be exact; a prefix does not count.
            foreach (string encoderModel in _encoderModels)
            {
                if (cameraModel.ToUpper() == encoderModel.ToUpper())
                {
                    return EquipmentType.VideoEncoder;
                }
            }

            return EquipmentType.VideoCamera;
        }

        private IPAddress GetIpAddress(Response response)
        {
            // An A record in the answers is used first and one in the additional records second.
            // If neither is found, or the record is not a RecordA, the result is IPAddress.Any.
            AnswerRR answer = FindAnswer(response, DnsParameterType.A);
            if (answer != null)
            {
                var record = answer.Record as RecordA;
                return (record == null) ? IPAddress.Any : record.Address;
            }

            AdditionalRR additionalAnswer = FindAdditionalAnswer(response, DnsParameterType.A);
            if (additionalAnswer != null)
            {
                var record = additionalAnswer.Record as RecordA;
                return (record == null) ? IPAddress.Any : record.Address;
            }

            return IPAddress.Any;
        }

        private PhysicalAddress GetMacAddress(Response response)
        {
            // Expects exactly 12 hex digits, which GetMacAddressString enforces.
            string macAddress = GetMacAddressString(response);
            if (string.IsNullOrEmpty(macAddress))
            {
                return PhysicalAddress.None;
            }

            var bytes = new byte[6];
            // Each pair of characters becomes one byte, so "AABBCC010203" gives AA BB CC 01 02 03.
            // A non-hex pair makes byte.Parse throw.
            for (int i = 0; i < bytes.Length; i++)
            {
                string hex = macAddress.Substring(i * 2, 2);
                bytes[i] = byte.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return new PhysicalAddress(bytes);
        }

        /// <summary>
        /// Takes the text between " - " and the next dot in the device name. For example, "AXIS
        /// M1011 - AABBCC010203._axis-video._tcp.local" gives "AABBCC010203". Any missing piece, or
        /// a result that is not 12 characters, gives an empty string.
        /// </summary>
        private string GetMacAddressString(Response response)
        {
            string rawType = GetRawType(response);
            if (rawType == string.Empty)
            {
                return string.Empty;
            }

            if (!rawType.StartsWith("AXIS "))
            {
                return string.Empty;
            }

            int indexOfDash = rawType.IndexOf(" - ");
            if (indexOfDash < 0)
            {
                return string.Empty;
            }

            // The first cut keeps " - " at the start, and the second cut removes it.
            string afterDash = rawType.Substring(indexOfDash);
            afterDash = afterDash.Substring(" - ".Length);

            int indexOfDot = afterDash.IndexOf(".");
            if (indexOfDot < 0)
            {
                return string.Empty;
            }

            string macAddress = afterDash.Substring(0, indexOfDot);
            if (macAddress.Length != 12)
            {
                return string.Empty;
            }

            return macAddress;
        }

        /// <summary>
        /// Takes the text after "AXIS " up to the first " - ". For example, "AXIS M1011 -
        /// AABBCC010203._axis-video._tcp.local" gives "M1011". If there is no dash, the whole
        /// remainder is returned.
        /// </summary>
        private string GetModel(Response response)
        {
            string rawType = GetRawType(response);
            if (rawType == string.Empty)
            {
                return string.Empty;
            }

            if (!rawType.StartsWith("AXIS "))
            {
                return string.Empty;
            }

            string afterAxis = rawType;
            if (rawType.StartsWith("AXIS "))
            {
                afterAxis = rawType.Substring("AXIS ".Length);
            }

            int indexOfDash = afterAxis.IndexOf(" - ");
            // A dash at index 0, meaning the name is "AXIS  - ...", is not cut, so the remainder
            // keeps the dash.
            if (indexOfDash > 0)
            {
                afterAxis = afterAxis.Substring(0, indexOfDash);
            }

            return afterAxis;
        }

        /// <summary>
        /// Searches record types in a fixed order: TXT, SRV and PTR in the answers, then TXT and
        /// SRV in the additional records. The first type found decides the result even if its cast
        /// fails and gives an empty string. TXT and SRV give the record's own name, while PTR gives
        /// the name it points to.
        /// </summary>
        private string GetRawType(Response response)
        {
            AnswerRR answer = FindAnswer(response, DnsParameterType.Txt);
            if (answer != null)
            {
                var record = answer.Record as RecordTxt;
                return (record == null) ? string.Empty : record.RR.Name;
            }

            answer = FindAnswer(response, DnsParameterType.Srv);
            if (answer != null)
            {
                var record = answer.Record as RecordSrv;
                return (record == null) ? string.Empty : record.RR.Name;
            }

            answer = FindAnswer(response, DnsParameterType.Ptr);
            if (answer != null)
            {
                var record = answer.Record as RecordPtr;
                return (record == null) ? string.Empty : record.DomainName;
            }

            AdditionalRR additionalAnswer = FindAdditionalAnswer(response, DnsParameterType.Txt);
            if (additionalAnswer != null)
            {
                var record = additionalAnswer.Record as RecordTxt;
                return (record == null) ? string.Empty : record.RR.Name;
            }

            additionalAnswer = FindAdditionalAnswer(response, DnsParameterType.Srv);
            if (additionalAnswer != null)
            {
                var record = additionalAnswer.Record as RecordSrv;
                return (record == null) ? string.Empty : record.RR.Name;
            }

            return string.Empty;
        }
    }
}
