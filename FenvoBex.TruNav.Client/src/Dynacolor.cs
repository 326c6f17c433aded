/*
 * Discovers TVR30 and TVR31 video recorders by UDP broadcast. The constructor opens the broadcast
 * socket, sends its replies to the base ResponseReceived and its errors to FireException, and
 * starts listening; Dispose stops it. SendProbeMessage broadcasts a fixed probe whose bytes are
 * XOR-masked with 0xff and then base64-encoded. HandleResponse reverses that encoding for each
 * reply, reads the comma-separated fields by position into a HardwareInfo and raises
 * HardwareFound.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace FenvoBex.TruNav.Client
{
    public class Dynacolor : Driver
    {
        public Dynacolor()
            : base(EquipmentManufacturer.Dynacolor)
        {
            _broadcastSocket = new SocketBroadcastUdp(DiscoveryProbePort, BroadcastResponsePort);
            _broadcastSocket.ResponseReceived += ResponseReceived;
            _broadcastSocket.Exception += FireException;
            _broadcastSocket.Start("TVR30/31 autodiscovery listener");
        }

        public override void Dispose()
        {
            _broadcastSocket.Stop();
        }

        /// <summary>
        /// Each byte of the NUL-terminated probe text is flipped with XOR 0xff and the result is
        /// base64-encoded; HandleResponse undoes the same two steps in reverse order.
        /// </summary>
        private string GetProbeMessage()
        {
            var probeText = "DynaColor,00,????" + (char)0; // Create the packet we want to send via the socket
            var probeBytes = Encoding.UTF8.GetBytes(probeText);
            for (var index = 0; index < probeBytes.Length; ++index)
            {
                probeBytes[index] ^= 0xff;
            }
            return Convert.ToBase64String(probeBytes);
        }

        public override void SendProbeMessage()
        {
            var probeMessage = GetProbeMessage();
            // Base64 text is ASCII, so its UTF-8 bytes are exactly the characters to send.
            var probeBytes = Encoding.UTF8.GetBytes(probeMessage);
            _broadcastSocket.Send(probeBytes);
        }

        protected override void HandleResponse(IPEndPoint endPoint, byte[] bytes)
        {
            if (bytes.Length == 0)
            {
                return;
            }
            if (bytes.Length < 2)
            {
                return; // This does happen when decoders are found.  The TVA or TVD32 both broadcast '<program>,C..' where they are version 4.30 of the firmware or higher.
            }

            // The final byte of the datagram is dropped before base64 decoding. A reply that is
            // not valid base64 throws FormatException, which ResponseReceived reports through the
            // Exception event.
            var text = Convert.FromBase64String(Encoding.UTF8.GetString(bytes, 0, bytes.Length - 1));
            for (var index = 0; index < text.Length; ++index)
            {
                text[index] ^= 0xff;
            }
            var fields = Encoding.UTF8.GetString(text).Split(',');
            // Only the last field carries the trailing NUL, so only that field is trimmed.
            if (fields.Length != 0) fields[fields.Length - 1] = fields[fields.Length - 1].Trim('\0');

            // Indexes up to 12 are read, so a reply with fewer than 13 fields throws
            // IndexOutOfRangeException here or below, and ResponseReceived reports it.
            var firmwareVersion = fields[MessageFieldFirmwareVersion];

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Classification = EquipmentType.VideoRecorder;
            // Found devices are reported under the Lorreria manufacturer, even though this driver
            // is created for Dynacolor.
            hardwareInfo.Manufacturer = EquipmentManufacturer.Lorreria;
            // Index 4 is the MessageFieldProject position. Only a value beginning with TVR30 or
            // TVR31 yields a type; any other leaves Model empty.
            hardwareInfo.Type = GetDeviceType(fields[4]);
            hardwareInfo.Model = hardwareInfo.Type.ToUpper();
            hardwareInfo.IpAddress = IPAddress.Parse(fields[MessageFieldIpAddress]);
            hardwareInfo.SubnetMask = GetSubnetMask(fields[MessageFieldNetworkMask]);
            hardwareInfo.Port = GetPort(fields[MessageFieldPort]);
            hardwareInfo.MacAddress = GetMacAddress(fields[MessageFieldMacAddress]);
            hardwareInfo.FirmwareVersion = firmwareVersion;

            // Fixed default credentials are stored on every found device, and SendHttpCommand uses
            // them for Basic authentication.
            hardwareInfo.Capabilities.DefaultUsername = "admin";
            hardwareInfo.Capabilities.DefaultPassword = "1234";

            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = false;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            // Parsing finishes before this check, so a malformed reply from another model still
            // throws rather than being skipped.
            if (string.IsNullOrEmpty(hardwareInfo.Model))
            {
                return;
            }

            FireHardwareFound(hardwareInfo);
        }

        /// <summary>
        /// Case-sensitive prefix match: "TVR31-16" gives "Tvr31", while "tvr30" gives an empty
        /// string.
        /// </summary>
        private string GetDeviceType(string model)
        {
            if (model.StartsWith("TVR30"))
            {
                return "Tvr30";
            }

            if (model.StartsWith("TVR31"))
            {
                return "Tvr31";
            }

            return string.Empty;
        }

        /// <summary>
        /// Colons are removed and the first 12 hex digits become six bytes, so "00:1A:2B:3C:4D:5E"
        /// gives 00-1A-2B-3C-4D-5E. Shorter text throws from Substring, and characters after the
        /// twelfth digit are ignored.
        /// </summary>
        private PhysicalAddress GetMacAddress(string macAddress)
        {
            if (string.IsNullOrEmpty(macAddress))
            {
                return PhysicalAddress.None;
            }

            macAddress = macAddress.Replace(":", "");
            var result = new byte[6];
            for (var i = 0; i < result.Length; i++)
            {
                var hex = macAddress.Substring(i * 2, 2);
                result[i] = byte.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return new PhysicalAddress(result);
        }

        #region Private Fields

        /// <summary>
        /// Passed to the broadcast socket as its probe and response ports.
        /// </summary>
        private const int DiscoveryProbePort = 6666;
        private const int BroadcastResponsePort = 6667;

        /// <summary>
        /// Zero-based positions of the fields in a decoded, comma-split reply.
        /// </summary>
        private const int MessageFieldDynaColor = 0;
        private const int MessageFieldType = 1;
        private const int MessageFieldModel = 2;
        private const int MessageFieldDeviceType = 3;
        private const int MessageFieldProject = 4;
        private const int MessageFieldIpAddress = 5;
        private const int MessageFieldPort = 6;
        private const int MessageFieldNetworkMask = 7;
        private const int MessageFieldGateway = 8;
        private const int MessageFieldDns = 9;
        private const int MessageFieldMacAddress = 10;
        private const int MessageFieldHostName = 11;
        private const int MessageFieldFirmwareVersion = 12;

        private SocketBroadcastUdp _broadcastSocket;

        #endregion Private Fields
    }
}
