namespace FenvoBex.TruNav.Client
{
    #region Using Directives

    using System;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Text;

    #endregion

    #region Class: Ssdp

    public class Ssdp
    {
        #region Event Handling
        public delegate void ExceptionHandler(EquipmentManufacturer vendor, Exception ex);
        public event ExceptionHandler Exception;

        public delegate void HardwareInfoHandler(HardwareInfo hardwareInfo);
        public event HardwareInfoHandler HardwareFound;
        #endregion

        #region Fields

        private const string DiscoveryMulticastGroup = "239.255.255.250";
        private const int MulticastSsdpPort = 1900;        
        private SocketMulticastUdp _multicastSocket;
        #endregion

        #region Constructor, Destructor

        public Ssdp(EquipmentManufacturer vendor)
        {
            var address = IPAddress.Parse(DiscoveryMulticastGroup);
            // The local port defaults to 0, so unicast replies to the probe's source port arrive
            // on the ephemeral ports of the per-interface sockets.
            _multicastSocket = new SocketMulticastUdp(IPAddress.Parse(DiscoveryMulticastGroup), MulticastSsdpPort);
            _multicastSocket.ResponseReceived += Listener_ResponseReceived;
            _multicastSocket.Exception += FireException;
            // The vendor is used only in the listener thread's name.
            _multicastSocket.Start(string.Format("SSDP autodiscovery listener for {0}", vendor));
        }

        public void Dispose()
        {
            // Only sets the stop flag; the listener leaves the group and closes its sockets on its
            // next round.
            _multicastSocket.Stop();
        }

        #endregion Constructor, Destructor

        #region Public Methods

        public byte[] GetProbeMessage()
        {
            // The request line and HOST end in an explicit CRLF; AppendLine ends the later lines
            // with Environment.NewLine, which is CRLF on Windows.
            var sb = new StringBuilder("M-SEARCH * HTTP/1.1\r\n");
            sb.AppendFormat("HOST: {0}:{1}\r\n", DiscoveryMulticastGroup, MulticastSsdpPort);
            sb.AppendLine("MAN: ssdp:discover");
            // MX 1 asks devices to spread their replies over up to one second, and ST ssdp:all
            // asks every device and service to answer.
            sb.AppendLine("MX: 1");
            sb.AppendLine("ST: ssdp:all");
            // The blank line ends the header block; the request has no body.
            sb.AppendLine();

            var ssdpMessage = sb.ToString();
            return Encoding.UTF8.GetBytes(ssdpMessage);
        }

        public void SendProbeMessage()
        {
            var bytes = GetProbeMessage();
            // The multicast socket sends this once through each qualifying interface.
            _multicastSocket.Send(bytes);
        }
        #endregion

        #region Private Methods

        private void Listener_ResponseReceived(IPEndPoint endPoint, byte[] bytes)
        {
            // Empty datagrams are ignored.
            if(bytes.Length == 0)
            {
                return;
            }

            var ssdpMessage = Encoding.UTF8.GetString(bytes);
            // Nothing is parsed from the reply: address, MAC and model are placeholders, and the
            // whole text goes into Notes.
            var hardwareInfo = new HardwareInfo
                {
                    Notes = ssdpMessage, 
                    Classification = EquipmentType.Unknown,
                    IpAddress = IPAddress.None,
                    Model = "SSDP",
                    MacAddress = PhysicalAddress.None,
                    SerialNumber = "None"
                };

            if(string.IsNullOrEmpty(hardwareInfo.Model))
            {
                return;
            }

            FireHardwareFound(hardwareInfo);
        }

        private void FireException(Exception ex)
        {
            if (Exception == null) return;
            Exception(EquipmentManufacturer.Unknown, ex);
        }

        private void FireHardwareFound(HardwareInfo hardwareInfo)
        {
            if (HardwareFound == null) return;
            // Runs on the listener thread.
            HardwareFound(hardwareInfo);
        }

        #endregion Private Methods
    }

    #endregion Class: Ssdp
}
