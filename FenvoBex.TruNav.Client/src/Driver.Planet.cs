using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Discovers Planet network switches by UDP broadcast and can push new IP, subnet and gateway
    /// settings to one, identified by its MAC address.
    /// </summary>
    public class Planet : Driver
    {
        #region Data members

        private const int BroadcastToPort = 62630;
        private const int ListenOnPort = 62631;
        private SocketBroadcastUdp _broadcastSocket;
        private readonly System.Threading.AutoResetEvent _waitHandle;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public Planet()
            : base(EquipmentManufacturer.Planet)
        {
            // If the socket cannot be created, the error is logged and both fields stay null;
            // every later use checks _broadcastSocket first.
            try
            {
                _broadcastSocket = new SocketBroadcastUdp(BroadcastToPort, ListenOnPort);
                _broadcastSocket.ResponseReceived += ResponseReceived;
                _broadcastSocket.Start("Planet autodiscovery listener");
                // The wait handle is created after Start, so a throw in Start leaves it null. Only
                // ChangeIpAddress and the IP-change reply path use it.
                _waitHandle = new System.Threading.AutoResetEvent(false);
            }
            catch (Exception ex)
            {
                _broadcastSocket = null;
                CoordinatorLogging.LogError(ex.Message, ex);
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Only the socket is stopped here. The wait handle is not disposed.
        /// </summary>
        public override void Dispose()
        {
            if (_broadcastSocket != null)
            {
                _broadcastSocket.Stop();
            }
        }

        #endregion

        #region Discovery

        #region Send Discovery Request
        /// <summary>
        /// Returns the Planet discovery probe message.
        /// </summary>
        /// <returns></returns>
        private byte[] GetProbeMessage()
        {
            // "PLANETut" is the protocol ID which comes at the start of every packet
            // \x00 is the version
            // \x16 is the command (literal value is 22, search for devices)
            // \xFF\xFF\xFF\xFF\xFF\xFF is the broadcast MAC Address destination (all mac addresses)
            return new byte[] { 0x50, 0x4C, 0x41, 0x4E, 0x45, 0x54, 0x75, 0x74, 0x00, 0x16, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
        }

        /// <summary>
        /// Sends the Planet discovery probe message.
        /// </summary>
        public override void SendProbeMessage()
        {
            //Request there be any Planet devices.
            if (_broadcastSocket != null)
            {
                var bytes = GetProbeMessage();
                _broadcastSocket.Send(bytes);
            }
        }
        #endregion

        #region Parse Discovery Response

        /// <summary>
        /// Responds to the Planet response message.
        /// </summary>
        /// <param name="endPoint">The remote endpoint reporitng itself as a Planet device.</param>
        /// <param name="response">The packet that was receved from the device.</param>
        protected override void HandleResponse(IPEndPoint endPoint, byte[] response)
        {
            // The length checks must come before any Array.Copy, because each copy reads fixed
            // offsets and would throw on a short packet.
            if (response.Length == 0)
            {
                System.Diagnostics.Debug.WriteLine("Empty Response from " + endPoint.Address.ToString());
                return;
            }

            // Ten bytes are needed to read the 8-byte protocol ID plus the version and command
            // bytes at indexes 8 and 9.
            if (response.Length < 10)
            {
                System.Diagnostics.Debug.WriteLine("Unknown Response from " + endPoint.Address.ToString());
                return;
            }

            {
                var protocolId = new byte[8];
                Array.Copy(response, 0, protocolId, 0, protocolId.Length);
                // Every valid packet starts with the same ASCII ID that GetProbeMessage sends.
                if (!Encoding.ASCII.GetString(protocolId).StartsWith("PLANETut"))
                {
                    System.Diagnostics.Debug.WriteLine("Unknown Response from " + endPoint.Address.ToString());
                    return;
                }
            }

            // Check to see if its a reply from setting the Ip Address
            if (response[9] == '0')
            {
                // An IP-change reply is read as a 6-byte MAC at offset 10 and then a 32-byte
                // message at offset 16, which ends at byte 48.
                if (response.Length < 48)
                {
                    System.Diagnostics.Debug.WriteLine("Unknown Response from " + endPoint.Address.ToString());
                    return;
                }

                var hardwareInfo = new HardwareInfo
                {
                    MacAddress = this.GetMacAddress(response, 10)
                };

                var messageBuffer = new byte[32];
                Array.Copy(response, 16, messageBuffer, 0, messageBuffer.Length);
                var message = Encoding.ASCII.GetString(messageBuffer).Trim('\0');

                // A reply whose text starts with "Set" counts as success. Only success releases
                // the wait in ChangeIpAddress, so a failure reply leaves it to time out and fall
                // back to ping.
                if (message.StartsWith("Set", StringComparison.InvariantCultureIgnoreCase))
                {
                    this.FireIpChangeSuccess(hardwareInfo, message);
                    _waitHandle.Set();
                }
                else
                {
                    this.FireIpChangeFailed(hardwareInfo, message);
                }

                // The probe is sent again so the switch is rediscovered with its new settings.
                SendProbeMessage(); //resend probe message to redetect Planet in case of change
                return;
            }

            // Our minimum length is 112
            // PLANET ATTEST had a length of 114
            // GCS - 8514 has a length of 116
            if (response.Length != 112 && response.Length != 114 && response.Length != 116)
            {
                // Only these three exact sizes are parsed. The largest field read, the firmware at
                // 64..79, fits within all of them.
                return;
            }

            // Response is positive, populate HardwareInfo object
            var response2 = new HardwareInfo
            {
                Classification = EquipmentType.NetworkSwitch,
                Manufacturer = EquipmentManufacturer.Planet,
                IpAddress = this.GetIpAddress(response, 20),
                MacAddress = this.GetMacAddress(response, 10),
                Gateway = this.GetGateway(response, 28),
                Model = this.GetModel(response, 32),
                Port = 80,
                SubnetMask = this.GetSubnetMask(response, 24),
                FirmwareVersion = this.GetFirmwareVersion(response, 64)
            };

            // These capability flags tell the rest of the console which actions to offer for this
            // switch.
            response2.Capabilities.DefaultUsername = "admin";
            response2.Capabilities.DefaultPassword = "admin";
            response2.Capabilities.SupportsChangingIpAddress = true;
            response2.Capabilities.SupportsCheckingDefaultCredentials = false; //To long delay issues
            response2.Capabilities.SupportsGettingFirmwareVersion = false;
            response2.Capabilities.SupportsPing = true;
            response2.Capabilities.SupportsRebooting = false;
            response2.Capabilities.SupportsWebPage = true;

            // Notify listeners that we found a Planet device
            FireHardwareFound(response2);
        }

        /// <summary>
        /// Gets the Ip Address from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private IPAddress GetIpAddress(byte[] response, int offset)
        {
            var addressBytes = new byte[4];
            Array.Copy(response, offset, addressBytes, 0, addressBytes.Length);

            return new IPAddress(addressBytes);
        }

        /// <summary>
        /// Gets the MAC Address from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private PhysicalAddress GetMacAddress(byte[] response, int offset)
        {
            var macAddressBytes = new byte[6];
            Array.Copy(response, offset, macAddressBytes, 0, macAddressBytes.Length);

            return new PhysicalAddress(macAddressBytes);
        }

        /// <summary>
        /// Gets the Model from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private string GetModel(byte[] response, int offset)
        {
            var modelBytes = new byte[28];
            Array.Copy(response, offset, modelBytes, 0, modelBytes.Length);

            // The model is 28 bytes at offset 32, which ends at 60, before the firmware field.
            // Trailing NUL padding is trimmed.
            return Encoding.UTF8.GetString(modelBytes).Trim('\0');
        }

        /// <summary>
        /// Gets the Gateway from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private IPAddress GetGateway(byte[] response, int offset)
        {
            var gatewayBytes = new byte[4];
            Array.Copy(response, offset, gatewayBytes, 0, gatewayBytes.Length);

            return new IPAddress(gatewayBytes);
        }

        /// <summary>
        /// Gets the Subnet Mask from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private IPAddress GetSubnetMask(byte[] response, int offset)
        {
            var subnetMaskBytes = new byte[4];
            Array.Copy(response, offset, subnetMaskBytes, 0, subnetMaskBytes.Length);

            return new IPAddress(subnetMaskBytes);
        }

        /// <summary>
        /// Gets the Firmware Version from the response.
        /// </summary>
        /// <param name="response">The packet that was receved from the device.</param>
        /// <param name="offset">The position to start at in the packet.</param>
        /// <returns></returns>
        private string GetFirmwareVersion(byte[] response, int offset)
        {
            var firmwareVersionBytes = new byte[16];
            Array.Copy(response, offset, firmwareVersionBytes, 0, firmwareVersionBytes.Length);

            return Encoding.UTF8.GetString(firmwareVersionBytes).Trim('\0');
        }
        #endregion

        #region Send Change Ip Request

        /// <summary>
        /// Generates the beginning part of the message header.
        /// </summary>
        /// <param name="message">The expanding data packet builder.</param>
        /// <param name="offset">The current location of the end of the packet.</param>
        private void GenerateMessageHeader(ref byte[] message, ref int offset)
        {
            // This header is 8 ID bytes, then version 0x00 and command 0x90, so offset becomes 10.
            var protocolId = Encoding.ASCII.GetBytes("PLANETut");
            Array.Copy(protocolId, message, protocolId.Length);

            var values = new byte[2] { 0x00, 0x90 };
            Array.Copy(values, 0, message, protocolId.Length, values.Length);

            offset = protocolId.Length + values.Length;
        }

        /// <summary>
        /// Generates the MAC Address and separator.
        /// </summary>
        /// <param name="message">The expanding data packet builder.</param>
        /// <param name="offset">The current location of the end of the packet.</param>
        /// <param name="device">The Device that the information reside in.</param>
        private void GenerateMacAddress(ref byte[] message, ref int offset, DeviceManager.Device device)
        {
            // PhysicalAddress.Parse accepts hyphen-separated or bare hex, and the input is
            // upper-cased first. A malformed MAC throws here, before anything is sent.
            var macAddressBytes = PhysicalAddress.Parse(device.MacAddress.ToUpper()).GetAddressBytes();
            Array.Copy(macAddressBytes, 0, message, offset, macAddressBytes.Length);
            offset += macAddressBytes.Length;

            // Four zero bytes follow the MAC, so the IP fields start at offset 20. The buffer is
            // already zeroed, so this copy only moves the offset forward.
            var separator = new byte[4]; // \0 padding
            Array.ConstrainedCopy(separator, 0, message, offset, separator.Length);
            offset += separator.Length;
        }

        /// <summary>
        /// Generates the Ip Address.
        /// </summary>
        /// <param name="message">The expanding data packet builder.</param>
        /// <param name="offset">The current location of the end of the packet.</param>
        /// <param name="address">The IPAddress to enter in the packet.</param>
        private void GenerateIp(ref byte[] message, ref int offset, IPAddress address)
        {
            // Each address is expected to be IPv4 (4 bytes). An IPv6 address would write 16 bytes
            // and shift every field after it.
            var addressBytes = address.GetAddressBytes();
            Array.Copy(addressBytes, 0, message, offset, addressBytes.Length);
            offset += addressBytes.Length;
        }

        /// <summary>
        /// Generates the Password for the packet.
        /// </summary>
        /// <param name="message">The expanding data packet builder.</param>
        /// <param name="offset">The current location of the end of the packet.</param>
        /// <param name="password">The password as a string.</param>
        private void GeneratePassword(ref byte[] message, ref int offset, string password)
        {
            // The password is written with no length field or padding. With the 98-byte buffer and
            // 62 bytes used before it, it may be at most 36 bytes, or Array.Copy throws.
            var passwordBytes = Encoding.ASCII.GetBytes(password);
            var encodedPhrase = new byte[passwordBytes.Length];

            // Encryption here, convert each value in the byte to a hex string, pull it
            // back into a string to reverse and then convert the string back into
            // a single byte.
            for (var i = 0; i < passwordBytes.Length; i++)
            {
                encodedPhrase[i] = Reverse(passwordBytes[i]);
            }

            Array.Copy(encodedPhrase, 0, message, offset, encodedPhrase.Length);
            offset += encodedPhrase.Length;
        }

        /// <summary>
        /// Reverses the hex digits of the specified byte (i.e. 0x4A becomes 0xA4).
        /// </summary>
        /// <param name="b">A single byte.</param>
        /// <returns></returns>
        private byte Reverse(byte b)
        {
            // Swaps the two hex digits, for example 0x61 ('a') becomes 0x16.
            var hexString = b.ToString("X2").ToCharArray();

            //reverse the string of letters placing the first 
            //index of the array at the end and vice versa.
            Array.Reverse(hexString);

            return byte.Parse(new string(hexString), System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Builds a request to change the IP Address and parameters of a Planet device.
        /// </summary>
        /// <param name="device">The Device to change.</param>
        /// <param name="testIP"></param>
        public override void ChangeIpAddress(DeviceManager.Device device, string testIP = "")
        {
            // This call blocks the caller for up to 5 s waiting for a reply, plus up to 3 s more
            // for the ping.
            if (_broadcastSocket != null)
            {
                // Layout: header 10 + MAC 6 + pad 4 + IP, mask and gateway 12 + command 2 + model
                // 30 = 64, leaving 34 bytes for the password.
                var message = new byte[98];
                var offset = 0;
                GenerateMessageHeader(ref message, ref offset);
                GenerateMacAddress(ref message, ref offset, device);

                // A TryParse failure leaves the out value null, and GenerateIp would then throw on
                // GetAddressBytes.
                IPAddress ipAddress;
                if (!String.IsNullOrEmpty(testIP))
                {
                    // When testIP is given, it replaces the device's stored IP as both the address
                    // sent and the address pinged.
                    IPAddress.TryParse(testIP, out ipAddress);
                }
                else
                {
                    IPAddress.TryParse(device.IPAddress, out ipAddress); 
                }
                IPAddress subnetMask;
                IPAddress.TryParse(device.Subnet, out subnetMask);
                IPAddress gateway;
                IPAddress.TryParse(device.Gateway, out gateway);

                GenerateIp(ref message, ref offset, ipAddress);
                GenerateIp(ref message, ref offset, subnetMask);
                GenerateIp(ref message, ref offset, gateway);

                var command = new byte[2] { 10, 32 };
                Array.Copy(command, 0, message, offset, command.Length);
                offset += command.Length;

                // The model is zero-padded to 30 bytes. A model longer than 30 ASCII bytes throws.
                var modelNumberBytes = new byte[30];
                var bytes = Encoding.ASCII.GetBytes(device.Model);
                Array.Copy(bytes, 0, modelNumberBytes, 0, bytes.Length);
                Array.Copy(modelNumberBytes, 0, message, offset, modelNumberBytes.Length);
                offset += modelNumberBytes.Length;

                GeneratePassword(ref message, ref offset, device.Password);

                _broadcastSocket.Send(message);

                //Give planet a chance to respond.
                if (_waitHandle.WaitOne(5000))
                {
                    device.Status = DeviceManager.DeviceStatus.SuccessIpChange;
                }
                else
                {
                    //see if the ip address can be pinged 
                    var q = DeviceManager.CoordinatorDeviceManager.TestPingIcmp(ipAddress, 3000);
                    // If no reply arrives, a successful ping of the new address is still counted
                    // as success.
                    device.Status = q == true ? DeviceManager.DeviceStatus.SuccessIpChange : DeviceManager.DeviceStatus.IpUnreachable;
                }
            }
        }

        #endregion

        #endregion
    }
}
