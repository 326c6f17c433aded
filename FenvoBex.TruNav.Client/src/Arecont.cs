/*
 * Finds Arecont Vision devices by broadcasting a fixed 22-byte probe to UDP port 69 on every
 * interface. It then reads the replies at fixed byte offsets into HardwareInfo records. The
 * constructor builds and starts the SocketBroadcastUdp listener at once, so replies arrive on its
 * background thread through ResponseReceived as soon as SendProbeMessage has run. HandleResponse
 * checks a reply and raises the result with FireHardwareFound. Reboot sends a framed text command
 * through a SocketUnicastUdp and passes its outcome on through the base Fire methods.
 */
namespace FenvoBex.TruNav.Client
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Text;

    #endregion

    #region Class: Arecont

    public class Arecont : Driver
    {
        #region Fields

        /// <summary>
        /// Used only as the destination port; the listener binds an ephemeral local port because
        /// the one-argument SocketBroadcastUdp constructor passes 0.
        /// </summary>
        private const int TftpPort = 69;
        private SocketBroadcastUdp _broadcastSocket;
        /// <summary>
        /// Models classed as video encoders; GetEquipmentType compares against these
        /// case-insensitively and classes any other model as a camera.
        /// </summary>
        private List<string> _encoderArecontByModel = new List<string>();

        #endregion Fields

        #region Constructor

        public Arecont() : base(EquipmentManufacturer.ArecontVision)
        {
            // Construct listener
            _broadcastSocket = new SocketBroadcastUdp(TftpPort);
            // Handlers are attached before Start, so the listener thread never raises an event
            // that has no subscriber.
            _broadcastSocket.ResponseReceived += ResponseReceived;
            _broadcastSocket.Exception += FireException;
            _broadcastSocket.Start("Arecont discovery");
            PopulateEncodersList();
        }

        private void PopulateEncodersList()
        {
            _encoderArecontByModel.Add("AV8180");
            _encoderArecontByModel.Add("AV8185");
            _encoderArecontByModel.Add("AV8360");
            _encoderArecontByModel.Add("AV8365");
        }
        #endregion Constructor

        #region Public Methods

        public override void Dispose()
        {
            // Only sets the stop flag; the listener thread closes the socket on its next pass, so
            // a reply already being handled can still be raised after this returns.
            _broadcastSocket.Stop();
        }

        #endregion Public Methods

        #region Private Methods
        private byte[] GetProbeMessage()
        {
            // The text is 22 ASCII characters, so UTF-8 gives 22 bytes; the trailing '*' is then
            // overwritten with byte 1, the same 21-byte header that ChangeIpAddress follows with
            // byte 2.
            var b = Encoding.UTF8.GetBytes("Arecont_Vision-AV2000*");
            b[b.Length - 1] = 1;
            return b;
        }

        public override void SendProbeMessage()
        {
            var data = GetProbeMessage();
            _broadcastSocket.Send(data);
        }

        protected override void HandleResponse(IPEndPoint endPoint, byte[] response)
        {
            var msgLength = response.Length;

            if(msgLength == 0)
            {
                return;
            }

            // Shorter replies are dropped before any fixed-offset read takes place.
            if(response.Length < 35)
            {
                return;
            }

            // Bytes 0-13 must read Arecont_Vision, ignoring case; any other sender on the port is
            // ignored.
            var manufacturer = GetManufacturer(response);

            if(manufacturer == null)
            {
                return;
            }

            var hardwareInfo = new HardwareInfo();
            hardwareInfo.Manufacturer = EquipmentManufacturer.ArecontVision;
            // Example: prefix "AV" with bytes 34-35 of 0x1F,0xF4 gives model AV8180, which is in
            // the encoder list, so the device is classed VideoEncoder.
            hardwareInfo.Classification = GetEquipmentType(GetCameraModel(response));
            hardwareInfo.MacAddress = GetMacAddress(response);
            hardwareInfo.IpAddress = GetIpAddress(response);
            hardwareInfo.SubnetMask = GetSubnetMask(hardwareInfo);
            // The port, default credentials and capability flags are fixed values and are not read
            // from the reply.
            hardwareInfo.Port = 80;
            hardwareInfo.FirmwareVersion = GetFirmwareVersion(response);
            hardwareInfo.Capabilities.DefaultUsername = "admin";
            hardwareInfo.Capabilities.DefaultPassword = "admin";
            hardwareInfo.Model = GetCameraModel(response);
            hardwareInfo.Capabilities.SupportsChangingIpAddress = false;
            hardwareInfo.Capabilities.SupportsCheckingDefaultCredentials = false;
            hardwareInfo.Capabilities.SupportsGettingFirmwareVersion = false;
            hardwareInfo.Capabilities.SupportsPing = true;
            hardwareInfo.Capabilities.SupportsRebooting = true;
            hardwareInfo.Capabilities.SupportsWebPage = true;
            // Raised on the listener thread once for each valid reply, so a device that answers
            // twice is reported twice.
            FireHardwareFound(hardwareInfo);
        }

        private EquipmentType GetEquipmentType(string cameraModel)
        {
            foreach (var model in _encoderArecontByModel)
            {
                if (cameraModel.ToUpper() == model.ToUpper())
                {
                    return EquipmentType.VideoEncoder;
                }
            }

            return EquipmentType.VideoCamera;
        }

        private string GetManufacturer(byte[] tftpPayload)
        {
            // Decodes exactly 14 bytes, the length of "Arecont_Vision", so the bytes that follow
            // do not affect the match.
            var availableTypes = Encoding.UTF8.GetString(tftpPayload, 0, 14);

            // With ignoreCase true, string.Compare returns 0 only on a case-insensitive match.
            if (string.Compare(availableTypes, "Arecont_Vision", true) != 0)
            {
                return null;
            }

            return availableTypes;
        }

        private IPAddress GetIpAddress(byte[] tftpPayload)
        {
            var bytes = new byte[4];
            // The IPv4 address is bytes 28-31, already in the network order that IPAddress(byte[])
            // expects.
            Array.Copy(tftpPayload, 28, bytes, 0, bytes.Length);

            return new IPAddress(bytes);
        }
        
        private PhysicalAddress GetMacAddress(byte[] tftpPayload)
        {
            var bytes = new byte[6];
            // The MAC is the six bytes 22-27, directly before the IP address.
            Array.Copy(tftpPayload, 22, bytes, 0, 6);

            return new PhysicalAddress(bytes);
        }

        private string GetCameraModel(byte[] tftpPayload)
        {
            const int prefixOffset = 15;
            // The two characters at offsets 15-16 form the model's letter prefix.
            var prefix = Encoding.UTF8.GetString(tftpPayload, prefixOffset, 2);

            var suffixBytes = new byte[2];
            const int suffixOffset = 34;
            Array.Copy(tftpPayload, suffixOffset, suffixBytes, 0, 2);

            // Bytes 34-35 form a big-endian 16-bit number appended in decimal: 0x1F,0xF4 is
            // 31*256+244 = 8180.
            var suffix = (suffixBytes[0] << 8) + suffixBytes[1];
            return $"{prefix}{suffix}";
        }

        private string GetFirmwareVersion(byte[] response)
        {
            var bytes = new byte[2];
            Array.Copy(response, 32, bytes, 0, 2);
            // Bytes 32-33 form a big-endian number returned in decimal, e.g. 0x01,0x02 gives 258.
            var number = (bytes[0] << 8) + bytes[1];
            return number.ToString();
        }

        public override void Reboot(HardwareInfo hardwareInfo)
        {
            // The credentials come from Capabilities, which HandleResponse fills with the admin
            // defaults; they are joined as user:pass and then passed through Base64Encode.
            var userPass = $"{hardwareInfo.Capabilities.DefaultUsername}:{hardwareInfo.Capabilities.DefaultPassword}";
            userPass = Base64Encode(userPass);

            // Characters 2 and 3 frame the command and character 255 separates its fields; the MAC
            // goes in through PhysicalAddress.ToString, twelve hex digits with no separators.
            var text = $"{(char)2}SETMAC:{hardwareInfo.MacAddress}{(char)255}REBOOT:ON{(char)255}IDPASS:{userPass}{(char)255}{(char)3}";
            var data = Encoding.UTF8.GetBytes(text);
            // Despite the variable name, this is a UDP socket aimed at Capabilities.DefaultPort,
            // not at the Port set in HandleResponse; the result comes back through the two events
            // attached next.
            var tcpSocket = new SocketUnicastUdp("Arecont Reboot", hardwareInfo.IpAddress, hardwareInfo.Capabilities.DefaultPort);
            tcpSocket.CommandSucceeded += TcpSocket_CommandSucceeded;
            tcpSocket.CommandFailed += TcpSocket_CommandFailed;
            tcpSocket.Send("Reboot", data, hardwareInfo);
        }

        public override void ChangeIpAddress(HardwareInfo hardwareInfo, IPAddress ipAddress, IPAddress subnetMask, int port)
        {
            if(hardwareInfo == null)
            {
                return;
            }
            // Layout: bytes 0-20 hold the ASCII header, byte 21 holds type 2, bytes 22-27 the MAC
            // and bytes 28-31 the new address, so ipAddress must be IPv4 because only its first
            // four bytes are copied.
            var portBytes = new byte[32];
            var portHeader = new[] {(byte) 'A', (byte) 'r', (byte) 'e', (byte) 'c', (byte) 'o', (byte) 'n', (byte) 't',
                                    (byte) '_', (byte) 'V', (byte) 'i', (byte) 's', (byte) 'i', (byte) 'o', (byte) 'n',
                                    (byte) '-', (byte) 'A', (byte) 'V', (byte) '2', (byte) '0', (byte) '0', (byte) '0', (byte) 2};
            var mac = hardwareInfo.MacAddress.GetAddressBytes();
            var addrBytes = ipAddress.GetAddressBytes();

            Array.Copy(portHeader, portBytes, 22);
            portBytes[22] = mac[0];
            portBytes[23] = mac[1];
            portBytes[24] = mac[2];
            portBytes[25] = mac[3];
            portBytes[26] = mac[4];
            portBytes[27] = mac[5];
            portBytes[28] = addrBytes[0];
            portBytes[29] = addrBytes[1];
            portBytes[30] = addrBytes[2];
            portBytes[31] = addrBytes[3];
        }

        /// <summary>
        /// Passes the socket result on through the base class and drops the endpoint.
        /// </summary>
        private void TcpSocket_CommandFailed(string commandName, HardwareInfo hardware, IPEndPoint endPoint, Exception ex)
        {
            FireCommandFailed(commandName, hardware, ex);
        }

        private void TcpSocket_CommandSucceeded(string commandName, HardwareInfo hardware, IPEndPoint endPoint, byte[] response)
        {
            FireCommandSucceeded(commandName, hardware, response);
        }
        #endregion
    }
    #endregion
}
