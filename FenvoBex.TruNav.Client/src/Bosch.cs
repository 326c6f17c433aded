/*
 * Finds cameras by broadcasting a fixed 12-byte UDP probe to port 1757 and listening on port 1758.
 * HandleResponse takes replies that are XML documents and reads device fields from elements in the
 * "OEMExt50:device-1-0" namespace. It then reports one HardwareInfo per reply through
 * FireHardwareFound. HandleResponse replaces the shared _manager field on each reply, and
 * GetXmlElementValue reads it, so the field-reading helpers only work after HandleResponse has set
 * it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace FenvoBex.TruNav.Client
{
    public class Bosch : Driver
    {
        /// <summary>
        /// Probes go out on one port and replies are read on another.
        /// </summary>
        private const int BroadcastToPort = 1757;
        private const int ListenerPort = 1758;
        private SocketBroadcastUdp _broadcastSocket;
        /// <summary>
        /// Maps the "bosch" prefix used in every XPath query. It is rebuilt for each reply from
        /// that document's name table.
        /// </summary>
        private XmlNamespaceManager _manager;

        public Bosch()
            : base(EquipmentManufacturer.Bosch)
        {
            _broadcastSocket = new SocketBroadcastUdp(BroadcastToPort, ListenerPort);
            _broadcastSocket.ResponseReceived += ResponseReceived;
            _broadcastSocket.Exception += FireException;
            _broadcastSocket.Start("Bosch discovery");
        }

        #region Driver Members

        /// <summary>
        /// Clean up resources.
        /// </summary>
        public override void Dispose()
        {
            _broadcastSocket.Stop();
        }

        private byte[] GetProbeMessage()
        {
            // Fixed probe bytes, built as a new array on each call.
            var bytes = new byte[12];
            bytes[0] = 0x99;
            bytes[1] = 0x39;
            bytes[2] = 0xA4;
            bytes[3] = 0x27;
            bytes[4] = 0xFF;
            bytes[5] = 0xFF;
            bytes[6] = 0xFF;
            bytes[7] = 0xFF;
            bytes[8] = 0x00;
            bytes[9] = 0x00;
            bytes[10] = 0x06;
            bytes[11] = 0xDE;

            return bytes;
        }

        /// <summary>
        /// Sends a message out that is designed to elicit a response from application-specific hardware.
        /// </summary>
        public override void SendProbeMessage()
        {
            byte[] message = GetProbeMessage();

            _broadcastSocket.Send(message);
        }

        /// <summary>
        /// Parses incoming data that was received as a result of sending out the probe message.
        /// </summary>
        /// <param name="endPoint">The IP address of the hardware that sent the response.</param>
        /// <param name="response">The data sent in response by the hardware.</param>
        protected override void HandleResponse(IPEndPoint endPoint, Byte[] response)
        {
            if (response.Length == 0)
            {
                return;
            }

            string stringResponse = Encoding.UTF8.GetString(response);

            // Make sure this is an XML response:
            if (!stringResponse.StartsWith("<?xml"))
            {
                return;
            }

            // DTDs are ignored and no resolver is set, so the parser does not load external
            // resources named in the document.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            var document = new XPathDocument(XmlReader.Create(new StringReader(stringResponse), readerSettings));
            XPathNavigator navigator = document.CreateNavigator();

            // This must be set before any GetXmlElementValue call.
            _manager = new XmlNamespaceManager(navigator.NameTable);
            _manager.AddNamespace("bosch", "OEMExt50:device-1-0");

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Classification = EquipmentType.VideoCamera;
            hardwareInfo.Manufacturer = EquipmentManufacturer.Bosch;

            // Each field is read on its own, so a missing element only empties that field, except
            // where the parse helpers below throw.
            hardwareInfo.FirmwareVersion = GetFirmwareVersion(navigator);
            hardwareInfo.IpAddress = GetIpAddress(navigator);
            hardwareInfo.MacAddress = GetMacAddress(navigator);
            hardwareInfo.Model = GetModel(navigator);
            hardwareInfo.Port = GetPort(navigator);
            hardwareInfo.SerialNumber = GetSerialNumber(navigator);
            hardwareInfo.SubnetMask = GetSubnetMask(navigator);

            // Default credentials are stored on the capabilities object for callers. They are not
            // used in this file.
            hardwareInfo.Capabilities.DefaultUsername = "service";
            hardwareInfo.Capabilities.DefaultPassword = "service";

            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = false;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            FireHardwareFound(hardwareInfo);
        }

        /// <summary>
        /// The firmware version is the part of serialNumber after the first colon. For example,
        /// "ABC123:4.10" gives "4.10". Without a colon, the result is empty.
        /// </summary>
        private string GetFirmwareVersion(XPathNavigator navigator)
        {
            string serialNumber = GetXmlElementValue(navigator, "serialNumber");
            if (!serialNumber.Contains(":"))
            {
                return string.Empty;
            }

            return serialNumber.Substring(serialNumber.IndexOf(":") + 1);
        }

        private IPAddress GetIpAddress(XPathNavigator navigator)
        {
            string ipAddress = GetXmlElementValue(navigator, "unitIPAddress");
            // A missing element gives IPAddress.None. Text that is present but malformed makes
            // IPAddress.Parse throw.
            if (string.IsNullOrEmpty(ipAddress))
            {
                return IPAddress.None;
            }

            return IPAddress.Parse(ipAddress);
        }

        private PhysicalAddress GetMacAddress(XPathNavigator navigator)
        {
            string macAddress = GetXmlElementValue(navigator, "physAddress");
            if (string.IsNullOrEmpty(macAddress))
            {
                return PhysicalAddress.None;
            }

            // The text is uppercased because PhysicalAddress.Parse accepts only uppercase hex,
            // either dash-separated or as plain digits. Any other form throws.
            return PhysicalAddress.Parse(macAddress.ToUpper());
        }

        private string GetModel(XPathNavigator navigator)
        {
            return GetXmlElementValue(navigator, "friendlyName");
        }

        private int GetPort(XPathNavigator navigator)
        {
            string port = GetXmlElementValue(navigator, "HTTPPort");
            if (port == null)
            {
                return 0;
            }

            // Turns the element's text into a number through the GetPort overload that takes a
            // string.
            return GetPort(port);
        }

        private string GetSerialNumber(XPathNavigator navigator)
        {
            // The whole serialNumber text is returned, including any ":version" suffix that
            // GetFirmwareVersion splits off.
            return GetXmlElementValue(navigator, "serialNumber");
        }

        private IPAddress GetSubnetMask(XPathNavigator navigator)
        {
            string subnetMask = GetXmlElementValue(navigator, "unitSubnetMask");
            // The element text, possibly empty, is converted by the GetSubnetMask overload that
            // takes a string.
            return GetSubnetMask(subnetMask);
        }

        private string GetXmlElementValue(XPathNavigator navigator, string elementPath)
        {
            // The "//" matches the element at any depth, and SelectSingleNode returns the first
            // match in document order.
            string xpath = string.Format("//bosch:{0}", elementPath);
            XPathNavigator node = navigator.SelectSingleNode(xpath, _manager);
            if (node == null)
            {
                return string.Empty;
            }

            // InnerXml returns the node's content as markup, so child elements or escaped
            // characters such as "&amp;" appear as written rather than as plain text.
            return node.InnerXml;
        }

        #endregion

        /// <summary>
        /// Passes a failed command on to FireCommandFailed. The endpoint argument is not forwarded.
        /// </summary>
        private void socket_CommandFailed(string commandName, HardwareInfo hardware, IPEndPoint endPoint,
                                          Exception ex)
        {
            FireCommandFailed(commandName, hardware, ex);
        }

        /// <summary>
        /// Passes a successful command and its raw reply on to FireCommandSucceeded. The endpoint
        /// is not forwarded.
        /// </summary>
        private void socket_CommandSucceeded(string commandName, HardwareInfo hardware, IPEndPoint endPoint,
                                             byte[] response)
        {
            FireCommandSucceeded(commandName, hardware, response);
        }
    }
}
