/*
 * Finds cameras that answer a fixed UDP broadcast probe on port 6005. SendProbeMessage broadcasts
 * the probe, and HandleResponse turns each 268-byte reply into a HardwareInfo, which it reports
 * through FireHardwareFound. A reply is a fixed-layout record: the maker tag sits at the start,
 * and the model, IP address, MAC address, firmware and serial number are null-terminated text
 * fields at fixed offsets. The port is a two-byte little-endian value. The constructor starts the
 * socket and Dispose stops it.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace FenvoBex.TruNav.Client
{
    public class Acti : Driver
    {
        /// <summary>
        /// The same port is used as the broadcast target and the local listening port.
        /// </summary>
        private const int ActiPort = 6005;
        private SocketBroadcastUdp _broadcastSocket;

        public Acti()
            : base(EquipmentManufacturer.Acti)
        {
            // Both constructor arguments are ActiPort, so the probe is sent to 6005 and replies
            // are read on 6005.
            _broadcastSocket = new SocketBroadcastUdp(ActiPort, ActiPort);
            _broadcastSocket.ResponseReceived += ResponseReceived;
            _broadcastSocket.Exception += FireException;
            _broadcastSocket.Start("ACTi discovery");
        }

        #region Driver Members

        /// <summary>
        /// Clean up resources.
        /// </summary>
        public override void Dispose()
        {
            // Stops the broadcast socket created in the constructor. Nothing else in this class
            // holds resources.
            _broadcastSocket.Stop();
        }

        private byte[] GetProbeMessage()
        {
            // The probe is the UTF-8 encoding of a fixed ASCII string, and a new array is built on
            // each call.
            return Encoding.UTF8.GetBytes("80503736");
        }

        /// <summary>
        /// Sends a message out that is designed to elicit a response from application-specific hardware.
        /// </summary>
        public override void SendProbeMessage()
        {
            var message = GetProbeMessage();

            _broadcastSocket.Send(message);
        }

        /// <summary>
        /// Parses incoming data that was received as a result of sending out the probe message.
        /// </summary>
        /// <param name="endPoint">The IP address of the hardware that sent the response.</param>
        /// <param name="packet">The data sent in response by the hardware.</param>
        protected override void HandleResponse(IPEndPoint endPoint, Byte[] packet)
        {
            if (packet.Length == 0)
            {
                return;
            }

            // Every offset read below assumes a packet of exactly this size. Replies of any other
            // length are dropped before parsing.
            if (packet.Length != 268)
            {
                return;
            }
            
            // The helpers index characters of this decoded string, so their offsets match packet
            // byte offsets only while decoding yields one character per byte.
            string response = Encoding.UTF8.GetString(packet);

            // Make sure this is an ACTi product that has responded:
            if (GetManufacturer(response) == null)
            {
                return;
            }

            // Every reply that passes the length and maker checks is reported as a video camera.
            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Classification = EquipmentType.VideoCamera;
            hardwareInfo.Manufacturer = EquipmentManufacturer.Acti;
            hardwareInfo.Model = GetCameraModel(response);
            hardwareInfo.MacAddress = GetMacAddress(response);
            hardwareInfo.IpAddress = GetIpAddress(response);
            // The subnet mask is not in the packet. It comes from the inherited GetSubnetMask,
            // which gets the HardwareInfo after IpAddress has been set on the line above.
            hardwareInfo.SubnetMask = GetSubnetMask(hardwareInfo);
            hardwareInfo.Port = GetPort(response);
            hardwareInfo.FirmwareVersion = GetFirmwareVersion(response);
            hardwareInfo.SerialNumber = GetSerialNumber(response);

            // Default credentials are stored on the capabilities object for callers. This driver
            // does not use them itself.
            hardwareInfo.Capabilities.DefaultUsername = "admin";
            hardwareInfo.Capabilities.DefaultPassword = "123456";

            // These flags tell callers which operations to offer for this device.
            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = true;
            hardwareInfo.Capabilities.SupportsWebPage = true;

            FireHardwareFound(hardwareInfo);
        }

        private string GetManufacturer(string response)
        {
            // Reads the first four characters. This is safe to index because the packet length was
            // already fixed at 268.
            var text = response.Substring(0, 4);

            // The comparison ignores case, so "ACTI" or "acti" also pass. The matched text is
            // returned; null means the reply is rejected.
            return string.Compare(text, "ACTi", true) == 0 ? text : null;
        }
        private IPAddress GetIpAddress(string response)
        {
            // The IP text starts at offset 60 and runs to the next null character.
            int indexOfNull = response.IndexOf('\0', 60);
            if (indexOfNull < 0)
            {
                // With no terminator, or with text that does not parse, the result is
                // IPAddress.None instead of an exception.
                return IPAddress.None;
            }

            string ipAddress = response.Substring(60, indexOfNull - 60);

            IPAddress value;
            if (IPAddress.TryParse(ipAddress, out value))
            {
                return value;
            }

            return IPAddress.None;
        }

        private int GetPort(string response)
        {
            const int IndexOfPort = 168;

            // Each char is cast to a byte, which keeps its low 8 bits.
            byte lowByte = (byte)response[IndexOfPort + 0];
            byte highByte = (byte)response[IndexOfPort + 1];

            // The value is little-endian. For example, 0x90 at offset 168 and 0x1F at 169 give
            // (0x1F << 8) + 0x90 = 8080.
            return (highByte << 8) + lowByte;
        }

        private PhysicalAddress GetMacAddress(string response)
        {
            // The MAC text starts at offset 92 and ends at the next null character.
            int indexOfNull = response.IndexOf('\0', 92);
            if (indexOfNull < 0)
            {
                return PhysicalAddress.None;
            }

            var macAddress = response.Substring(92, indexOfNull - 92);

            // Colons become dashes and the text is uppercased to match the format
            // PhysicalAddress.Parse accepts, e.g. "aa:bb:cc:01:02:03" becomes "AA-BB-CC-01-02-03".
            // Text that still does not match makes Parse throw.
            return PhysicalAddress.Parse(macAddress.Replace(":", "-").ToUpper());
        }

        private string GetCameraModel(string response)
        {
            // The model text runs from offset 36 to the next null character. If there is no
            // terminator, the result is an empty string.
            int indexOfNull = response.IndexOf('\0', 36);
            if (indexOfNull < 0) return "";

            return response.Substring(36, indexOfNull - 36);
        }

        private string GetFirmwareVersion(string response)
        {
            // The firmware text runs from offset 128 to the next null character, with the same
            // empty-string fallback.
            int indexOfNull = response.IndexOf('\0', 128);
            if (indexOfNull < 0) return "";

            return response.Substring(128, indexOfNull - 128);
        }

        private string GetSerialNumber(string response)
        {
            // The serial number text runs from offset 192 to the next null character, with the
            // same empty-string fallback.
            int indexOfNull = response.IndexOf('\0', 192);
            if (indexOfNull < 0) return "";

            return response.Substring(192, indexOfNull - 192);
        }

        public override void Reboot(HardwareInfo hardwareInfo)
        {
            
        }

        public override void ChangeIpAddress(HardwareInfo hardwareInfo, IPAddress ipAddress, IPAddress subnetMask, int port)
        {

        }

        #endregion

        /// <summary>
        /// Passes a failed command on to FireCommandFailed. The endpoint argument is not forwarded.
        /// </summary>
        private void TcpSocket_CommandFailed(string commandName, HardwareInfo hardware, IPEndPoint endPoint,
                                             Exception ex)
        {
            FireCommandFailed(commandName, hardware, ex);
        }

        /// <summary>
        /// Passes a successful command and its raw reply on to FireCommandSucceeded. The endpoint
        /// is not forwarded.
        /// </summary>
        private void TcpSocket_CommandSucceeded(string commandName, HardwareInfo hardware, IPEndPoint endPoint,
                                                byte[] response)
        {
            FireCommandSucceeded(commandName, hardware, response);
        }
    }
}
