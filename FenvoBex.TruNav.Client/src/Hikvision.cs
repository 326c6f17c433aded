/*
 * Opens a UDP broadcast socket on the discovery port as soon as the driver is constructed, and
 * keeps it listening until Dispose stops it. SendProbeMessage broadcasts an inquiry with a fresh
 * identifier. HandleResponse parses each received datagram as XML and turns a ProbeMatch reply
 * into a HardwareInfo with fixed default capabilities, which is raised through FireHardwareFound
 * only when the reply carries a parseable IPv4 address. The socket's receive and error events are
 * wired to the base Driver's ResponseReceived and FireException.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Xml;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Discovers recorders, cameras and encoders with an XML probe broadcast to port 37020 and builds
    /// HardwareInfo from the ProbeMatch replies, as Lorreria hardware.
    /// </summary>
    public class Hikvision : Driver
    {
        private const int DiscoveryPort = 37020;

        /// <summary>
        /// One socket both sends the probes and receives the replies.
        /// </summary>
        private SocketBroadcastUdp _broadcastSocket;

        public Hikvision()
            : base(EquipmentManufacturer.Hikvision)
        {
            _broadcastSocket = new SocketBroadcastUdp(DiscoveryPort);
            // Handlers are attached before Start, so datagrams that arrive once the listener runs
            // already have somewhere to go.
            _broadcastSocket.ResponseReceived += ResponseReceived;
            _broadcastSocket.Exception += FireException;
            _broadcastSocket.Start("Hikvision autodiscovery listener");
        }

        public override void Dispose()
        {
            _broadcastSocket.Stop();
        }

        public override void SendProbeMessage()
        {
            // Each probe gets a new upper-case GUID.
            string probe = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><Probe><Uuid>{0}</Uuid><Types>inquiry</Types></Probe>",
                Guid.NewGuid().ToString().ToUpperInvariant());
            _broadcastSocket.Send(Encoding.UTF8.GetBytes(probe));
        }

        /// <summary>
        /// Only ProbeMatch replies are read; the probes of other clients on the group are ignored.
        /// </summary>
        protected override void HandleResponse(IPEndPoint endPoint, byte[] bytes)
        {
            // Empty datagrams are skipped, since LoadXml throws on an empty string.
            if (bytes.Length == 0)
            {
                return;
            }

            var document = new XmlDocument();
            // A payload that isn't well-formed XML makes LoadXml throw an XmlException, which is
            // not caught here.
            document.LoadXml(Encoding.UTF8.GetString(bytes));
            XmlElement match = document.DocumentElement;
            // The root name is compared exactly and case-sensitively.
            if (match == null || match.Name != "ProbeMatch")
            {
                return;
            }

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Manufacturer = EquipmentManufacturer.Lorreria;
            hardwareInfo.Model = GetText(match, "DeviceType");
            hardwareInfo.Type = GetText(match, "DeviceDescription");
            // Description and model are joined and searched together. For example, "Network Video
            // Recorder" with any model becomes "NETWORK VIDEO RECORDER ..." and matches RECORDER.
            hardwareInfo.Classification = GetEquipmentType(hardwareInfo.Type + " " + hardwareInfo.Model);
            hardwareInfo.SerialNumber = GetText(match, "DeviceSN");
            hardwareInfo.FirmwareVersion = GetText(match, "SoftwareVersion");
            // Missing or unparseable addresses become null; only a null IpAddress stops the report
            // below.
            hardwareInfo.IpAddress = ParseAddress(GetText(match, "IPv4Address"));
            hardwareInfo.SubnetMask = ParseAddress(GetText(match, "IPv4SubnetMask"));
            hardwareInfo.Gateway = ParseAddress(GetText(match, "IPv4Gateway"));
            hardwareInfo.MacAddress = GetMacAddress(GetText(match, "MAC"));
            int port;
            // A missing or non-numeric CommandPort falls back to the same value as DefaultPort.
            hardwareInfo.Port = int.TryParse(GetText(match, "CommandPort"), out port) ? port : 8000;

            hardwareInfo.Capabilities.DefaultUsername = "admin";
            hardwareInfo.Capabilities.DefaultPassword = "12345";
            hardwareInfo.Capabilities.DefaultPort = 8000;
            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = false;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            // Checked only after everything is filled in, so a reply without a usable IPv4 address
            // is never reported.
            if (hardwareInfo.IpAddress == null)
            {
                return;
            }

            FireHardwareFound(hardwareInfo);
        }

        private static EquipmentType GetEquipmentType(string description)
        {
            string text = description.ToUpperInvariant();
            // The checks run in order, so the first match wins: "DVR ENCODER" is a recorder and
            // "FISHEYE NVR" is a recorder too. Anything unmatched, including an empty text, is a
            // plain camera.
            if (text.Contains("NVR") || text.Contains("DVR") || text.Contains("RECORDER"))
            {
                return EquipmentType.VideoRecorder;
            }
            if (text.Contains("ENCODER") || text.Contains("DVS"))
            {
                return EquipmentType.VideoEncoder;
            }
            if (text.Contains("DECODER"))
            {
                return EquipmentType.VideoDecoder;
            }
            if (text.Contains("FISHEYE"))
            {
                return EquipmentType.VideoCameraPanoramic;
            }
            return EquipmentType.VideoCamera;
        }

        private static string GetText(XmlElement parent, string name)
        {
            // The XmlElement indexer returns the first child element with that name, or null when
            // there is none.
            XmlElement element = parent[name];
            return element == null ? string.Empty : element.InnerText.Trim();
        }

        private static IPAddress ParseAddress(string text)
        {
            IPAddress address;
            return IPAddress.TryParse(text, out address) ? address : null;
        }

        private static PhysicalAddress GetMacAddress(string macAddress)
        {
            // Dashes and colons are stripped, so "aa-bb-cc-dd-ee-ff" becomes 12 hex digits.
            string hex = macAddress.Replace("-", "").Replace(":", "");
            // Any other length, empty included, yields PhysicalAddress.None.
            if (hex.Length != 12)
            {
                return PhysicalAddress.None;
            }
            var result = new byte[6];
            for (var i = 0; i < result.Length; i++)
            {
                // Each pair of characters becomes one byte; a pair that isn't hex makes byte.Parse
                // throw a FormatException.
                result[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return new PhysicalAddress(result);
        }
    }
}
