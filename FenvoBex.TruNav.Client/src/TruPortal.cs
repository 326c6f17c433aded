/*
 * Discovers TruPortal access-control panels over multicast DNS. The constructor opens a socket on
 * the mDNS group and port, and SendProbeMessage multicasts a PTR query for HTTP services.
 * HandleResponse parses each reply and takes the model from the record name chosen by GetRawType,
 * dropping replies that are not TruPortal. It then fills a HardwareInfo with fixed capabilities,
 * the A-record address, a MAC cut from the record name, a subnet mask guessed from the address
 * class, and serial, port and IPv6 values from TXT, SRV and AAAA answers, before raising
 * FireHardwareFound.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class TruPortal : Driver
    {
        #region Constants
        private const string MulticastDiscoveryGroup = "224.0.0.251";
        private const Int32 MulticastDnsPort = 5353;
        #endregion

        #region Data Members
        private SocketMulticastUdp _multicastSocket;
        /// <summary>
        /// Model names that count as access-control equipment; GetEquipmentType compares against
        /// them ignoring case.
        /// </summary>
        private List<string> _accessControlModels = new List<string>() { "TruPortal" };
        #endregion

        #region Constructors
        public TruPortal()
            : base(EquipmentManufacturer.Lorreria)
        {
            IPAddress.Parse(MulticastDiscoveryGroup);

            //NOTE: Have to specify 0 for interface index or a cast exception happens deep within .Net.
            _multicastSocket = new SocketMulticastUdp(IPAddress.Parse(MulticastDiscoveryGroup), MulticastDnsPort, 0);
            _multicastSocket.ResponseReceived += ResponseReceived;
            _multicastSocket.Exception += FireException;
            _multicastSocket.Start("TruPortal autodiscovery listener");
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Stops the multicast listener opened by the constructor.
        /// </summary>
        public override void Dispose()
        {
            _multicastSocket.Stop();
        }
        #endregion

        #region Discovery

        #region Send Discovery Request

        /// <summary>
        /// One PTR question of class IN for _http._tcp.local, which asks mDNS responders to list
        /// their HTTP services; request.Data carries the encoded query bytes.
        /// </summary>
        private byte[] GetProbeMessage()
        {
            var request = new Request();
            var question = new Question("_http._tcp.local", QType.PTR, QClass.IN);
            request.AddQuestion(question);
            return request.Data;
        }

        /// <summary>
        /// Sends the discovery message.
        /// </summary>
        public override void SendProbeMessage()
        {
            System.Diagnostics.Debug.WriteLine("Sending TruPortal discovery probe.");
            byte[] bytes = GetProbeMessage();
            _multicastSocket.Send(bytes);
        }
        #endregion

        #region Parse Discovery Response
        /// <summary>
        /// Handles the response.
        /// </summary>
        /// <param name="endPoint">The end point.</param>
        /// <param name="bytes">The bytes.</param>
        /// <returns></returns>
        protected override void HandleResponse(IPEndPoint endPoint, byte[] bytes)
        {
            // An empty datagram is rejected before any DNS parsing is attempted.
            if (bytes.Length == 0)
            {
                return;
            }

            var response = new Response(endPoint, bytes);
            // A reply with neither answers nor additional records has nothing to take a model or
            // address from.
            if (response.Answers.Count == 0 && response.Additionals.Count == 0)
            {
                System.Diagnostics.Debug.WriteLine("Empty Response from " + endPoint.Address.ToString());
                return; 
            }

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Manufacturer = EquipmentManufacturer.Lorreria;
            hardwareInfo.Model = GetModel(response);
            // An empty model means GetModel found no record name starting with TRUPORTAL, so the
            // reply is ignored and no hardware event is raised.
            if (string.IsNullOrEmpty(hardwareInfo.Model))
            {
                return;
            }

            PopulateHardwareInfo(response, ref hardwareInfo);

            FireHardwareFound(hardwareInfo);
        }

        private void PopulateHardwareInfo(Response response, ref HardwareInfo hardwareInfo)
        {
            // Along the HandleResponse path the model can only be "TruPortal" at this point, so
            // this lookup yields AccessControl.
            hardwareInfo.Classification = GetEquipmentType(hardwareInfo.Model);

            hardwareInfo.Capabilities.DefaultUsername = "admin";
            hardwareInfo.Capabilities.DefaultPassword = "demo"; // TruPortal 1.5.2 requires >=4 character password.
            // Only ping and the web page are flagged as supported; IP change, default-credential
            // checks, firmware queries and rebooting are all switched off.
            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = false;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            hardwareInfo.IpAddress = GetIpAddress(response);
            hardwareInfo.MacAddress = GetMacAddress(response);
            hardwareInfo.SubnetMask = GetSubnetMaskFromIp(hardwareInfo.IpAddress);

            // Only the answer section is scanned here, not the additional records. A later record
            // of the same type overwrites an earlier one, so with two SRV answers the port comes
            // from the second.
            foreach (AnswerRR answer in response.Answers)
            {
                if (answer.Type == DnsParameterType.Txt)
                {
                    RecordTxt recordText = answer.Record as RecordTxt;
                    foreach (KeyValuePair<String, String> txtKeyValue in recordText.Strings)
                    {
                        // A case-sensitive prefix match, so keys such as "Serial" or
                        // "SerialNumber" both qualify, and the last matching key wins.
                        if (txtKeyValue.Key.StartsWith("Serial"))
                        {
                            hardwareInfo.SerialNumber = txtKeyValue.Value;
                        }
                    }
                }
                else if (answer.Type == DnsParameterType.Srv)
                {
                    RecordSrv recordSrv = answer.Record as RecordSrv;
                    hardwareInfo.Port = recordSrv.Port;
                }
                else if (answer.Type == DnsParameterType.Aaaa)
                {
                    RecordAaaa aaaaRecord = answer.Record as RecordAaaa;
                    hardwareInfo.IpAddressV6 = aaaaRecord.Address;
                }
            }
        }

        /// <summary>
        /// Takes the text from position 92 up to the next NUL character, turns colons into dashes
        /// and upper-cases it. For example, "00:10:18:01:0f:06" becomes "00-10-18-01-0F-06" before
        /// parsing. When no NUL follows position 92 the result is PhysicalAddress.None. The string
        /// must be at least 92 characters long for IndexOf to accept the start index.
        /// </summary>
        private PhysicalAddress GetMacAddress(String response)
        {
            var index = response.IndexOf('\x00', 92); if (index < 0)
            {
                return PhysicalAddress.None;
            }
            var strMacAddress = response.Substring(92, index - 92).Replace(":", "-").ToUpper();
            return PhysicalAddress.Parse(strMacAddress);
        }

        /// <summary>
        /// Gets the first octet from the IPAddress.
        /// </summary>
        /// <param name="addr">The address to retrieve information from.</param>
        /// <returns></returns>
        private uint GetFirstOctetFromIp(IPAddress addr)
        {
            // GetAddressBytes returns network order, so index 0 is the leftmost octet, for example
            // 192 for 192.168.1.10.
            var addressBytes = addr.GetAddressBytes();
            return (uint)addressBytes[0];
        }

        /// <summary>
        /// Gets the subnet mask from an IPAddress by examining the first byte in the IP Address.
        /// </summary>
        /// <param name="ipAddress">The Ip Address to retrieve data from.</param>
        /// <returns></returns>
        private IPAddress GetSubnetMaskFromIp(IPAddress ipAddress)
        {
            // http://en.wikipedia.org/wiki/Subnetwork#Subnetting_without_CIDR
            var subnetMask = "255.255.255.255";
            var address = GetFirstOctetFromIp(ipAddress);

            //Class A 0.0.0.0 – 127.255.255.255 255.0.0.0
            if (address >= 0 && address <= 127)
            {
                subnetMask = "255.0.0.0";
            }
            //Class B 128.0.0.0 – 191.255.255.255 255.255.0.0
            else if (address >= 128 && address <= 191)
            {
                subnetMask = "255.255.0.0";
            }
            //Class C 192.0.0.0 – 223.255.255.255 255.255.255.0
            else if (address >= 192 && address <= 223)
            {
                subnetMask = "255.255.255.0";
            }
            else
            {
                subnetMask = "0.0.0.0";
            }

            return IPAddress.Parse(subnetMask);
        }

        private bool IsAuthorizationProblem(HttpStatusCode httpStatusCode)
        {
            // True only for 401 Unauthorized and 403 Forbidden.
            return (httpStatusCode == HttpStatusCode.Unauthorized || httpStatusCode == HttpStatusCode.Forbidden);
        }

        /// <summary>
        /// Gets the type of the TruVision Equipment
        /// </summary>
        /// <param name="cameraModel">The camera model.</param>
        /// <returns></returns>
        private EquipmentType GetEquipmentType(String cameraModel)
        {
            // Both sides are upper-cased before comparing, so "truportal" matches. Any model not
            // in the list gives Unknown.
            foreach (string model in _accessControlModels)
            {
                if (cameraModel.ToUpper() == model.ToUpper())
                {
                    return EquipmentType.AccessControl;
                }
            }

            return EquipmentType.Unknown;
        }

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        private IPAddress GetIpAddress(Response response)
        {
            // An A record in the answer section is preferred over one in the additional records.
            // Once a record is found, a Record that is not a RecordA yields IPAddress.Any rather
            // than a search for another record.
            var answer = this.FindAnswer(response, DnsParameterType.A);
            if (answer != null)
            {
                var recordA = answer.Record as RecordA;
                return recordA == null ? IPAddress.Any : recordA.Address;
            }

            var additionalRecord = this.FindAdditionalAnswer(response, DnsParameterType.A);
            if (additionalRecord != null)
            {
                var recordA = additionalRecord.Record as RecordA;
                return recordA == null ? IPAddress.Any : recordA.Address;
            }

            return IPAddress.Any;
        }

        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        private PhysicalAddress GetMacAddress(Response response)
        {
            // An empty string comes back whenever the record name does not have the TRUPORTAL
            // (xxxxxxxxxxxx) shape, and that case maps to PhysicalAddress.None.
            var macAddressString = GetMacAddressString(response);
            if (string.IsNullOrEmpty(macAddressString))
            {
                return PhysicalAddress.None;
            }
            var bytes = new byte[6];
            // Splits the twelve hex digits into six pairs: "001018010F06" gives 00, 10, 18, 01, 0F
            // and 06. A non-hex character makes byte.Parse throw a FormatException.
            for (int i = 0; i < bytes.Length; i++)
            {
                var chunk = macAddressString.Substring(i * 2, 2);
                bytes[i] = byte.Parse(chunk, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            }
            return new PhysicalAddress(bytes);
        }

        /// <summary>
        /// Gets the MAC address string.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        private string GetMacAddressString(Response response)
        {
            // Note - Access Control type is specified in txt record format: 
            //        TRUPORTAL (001018010F06) (6653d755e7e0b4ead3089c902396f3b3) [1.0.1.3439]
            //        So grab the MAC address from this string.
            string rawType = this.GetRawType(response);
            if (rawType == string.Empty)
            {
                return string.Empty;
            }

            // This prefix test is case-sensitive, unlike the one in GetModel. A name starting with
            // "TruPortal (" therefore still gets a model but no MAC.
            if (!rawType.StartsWith("TRUPORTAL ("))
            {
                return string.Empty;
            }

            // Traced with "TRUPORTAL (001018010F06) (...)": " (" is found at 9, and the text from
            // index 11 begins "001018010F06)". The first ")" in that text is at 12, which leaves
            // exactly the twelve hex digits.
            int startIndex = rawType.IndexOf(" (");
            if (startIndex < 0)
            {
                return string.Empty;
            }

            var hexAddress = rawType.Substring(startIndex + 2);
            var endIndex = hexAddress.IndexOf(")");
            if (endIndex < 0)
            {
                return string.Empty;
            }

            hexAddress = hexAddress.Substring(0, endIndex);
            // Only exactly twelve characters are accepted, which matches six bytes of two hex
            // digits each.
            if (hexAddress.Length != 12)
            {
                return string.Empty;
            }

            return hexAddress;
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        private string GetModel(Response response)
        {
            //Note: Device calls itself TRUPORTAL internally.
            string rawType = this.GetRawType(response);
            if (rawType == string.Empty)
            {
                return string.Empty;
            }

            // The match ignores case, and the result is normalised to "TruPortal" so that it
            // equals the entry in _accessControlModels.
            if (!rawType.StartsWith("TRUPORTAL", StringComparison.CurrentCultureIgnoreCase))
            {
                return string.Empty;
            }

            return "TruPortal";
        }

        /// <summary>
        /// Gets the raw type.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        private string GetRawType(Response response)
        {
            // Search order is answer TXT, SRV, PTR, then additional TXT and SRV. The first type
            // that FindAnswer or FindAdditionalAnswer returns decides the result, even when its
            // cast fails and an empty string comes back. TXT and SRV return the record's own name,
            // while PTR returns the domain name it points to.
            var answer = this.FindAnswer(response, DnsParameterType.Txt);
            if (answer != null)
            {
                var recordText = answer.Record as RecordTxt;
                return recordText == null ? string.Empty : recordText.RR.Name;
            }

            answer = this.FindAnswer(response, DnsParameterType.Srv);
            if (answer != null)
            {
                var recordSrv = answer.Record as RecordSrv;
                return recordSrv == null ? string.Empty : recordSrv.RR.Name;
            }

            answer = this.FindAnswer(response, DnsParameterType.Ptr);
            if (answer != null)
            {
                var recordPtr = answer.Record as RecordPtr;
                return recordPtr == null ? string.Empty : recordPtr.DomainName;
            }

            var aditionalRecord = this.FindAdditionalAnswer(response, DnsParameterType.Txt);
            if (aditionalRecord != null)
            {
                var recordText = aditionalRecord.Record as RecordTxt;
                return recordText == null ? string.Empty : recordText.RR.Name;
            }

            aditionalRecord = this.FindAdditionalAnswer(response, DnsParameterType.Srv);
            if (aditionalRecord != null)
            {
                var recordSrv = aditionalRecord.Record as RecordSrv;
                return recordSrv == null ? string.Empty : recordSrv.RR.Name;
            }

            return string.Empty;
        }
        #endregion

        #endregion
    }
}
