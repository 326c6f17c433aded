/*
 * Wraps one IPv4 UdpClient that both sends broadcast probes and receives the replies. Start
 * launches a background thread that polls the socket, drops datagrams from this machine's own
 * addresses and raises ResponseReceived for the rest. An error inside one pass is wrapped with the
 * thread name and raised as Exception, and the loop carries on. Stop only sets a flag; the thread
 * closes the client when it next checks that flag. The list of local addresses is static: the
 * first instance fills it and every later instance shares it.
 */
namespace FenvoBex.TruNav.Client
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Threading;

    #endregion

    /// <summary>
    /// Sends to the broadcast address of each interface on one port and raises ResponseReceived, on a
    /// background thread, for every datagram from another host.
    /// </summary>
    public class SocketBroadcastUdp
    {
        #region Event Handling
        public delegate void ExceptionHandler(Exception ex);
        /// <summary>
        /// Raised on the listener thread with a wrapper exception whose message names the thread.
        /// </summary>
        public event ExceptionHandler Exception;

        public delegate void DataHandler(IPEndPoint endPoint, byte[] bytes);
        /// <summary>
        /// Raised on the listener thread for each datagram whose sender is not a local address.
        /// </summary>
        public event DataHandler ResponseReceived;
        #endregion

        #region Fields

        /// <summary>
        /// Set by Stop, cleared by Start and checked once per loop pass by the listener thread.
        /// </summary>
        private bool _stopRequested;
        private Thread _listenerThread;
        private UdpClient _udpClient;
        /// <summary>
        /// Only its Port is used; Send swaps in each interface's broadcast address.
        /// </summary>
        private IPEndPoint _broadcastIpEndPoint;
        /// <summary>
        /// 0 lets the operating system pick the local port, which is where unicast replies to a
        /// probe come back.
        /// </summary>
        private int _listenerPort;
        /// <summary>
        /// Static, so the address set seen by the first instance is used by all; addresses added to
        /// the machine later are not recognised as local.
        /// </summary>
        private static List<string> _myNicAddresses;
        #endregion

        #region Constructor
        public SocketBroadcastUdp(int sendToPort)
            : this(sendToPort, 0) 
        { 
        }

        public SocketBroadcastUdp(int sendToPort, int listenerPort)
        {
            _broadcastIpEndPoint = new IPEndPoint(IPAddress.Broadcast, sendToPort);
            _listenerPort = listenerPort;

            _udpClient = CreateUdpClient();

            if(_myNicAddresses != null)
            {
                return;
            }

            _myNicAddresses = GetMyNicAddresses();
        }

        private UdpClient CreateUdpClient()
        {
            var udpClient = new UdpClient(AddressFamily.InterNetwork);
            // ReuseAddress is set before Bind so that several sockets may share the port;
            // EnableBroadcast is needed before anything is sent to a broadcast address.
            udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            var listenerEndPoint = new IPEndPoint(IPAddress.Any, _listenerPort);
            udpClient.Client.Bind(listenerEndPoint);
            udpClient.EnableBroadcast = true;
            return udpClient;
        }

        private List<string> GetMyNicAddresses()
        {
            try
            {
                return DoGetMyNicAddresses();
            }
            catch (Exception)
            {
                // On any failure the list is empty, and only loopback senders are then filtered
                // out as our own.
                return new List<string>();
            }
        }

        private List<string> DoGetMyNicAddresses()
        {
            var nicAddresses = new List<string>();
            var nicInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface nic in nicInterfaces)
            {
                var properties = nic.GetIPProperties();
                var description = nic.Description;

                foreach (var addressInformation in properties.UnicastAddresses)
                {
                    // Addresses of every family are stored in ToString form, which is the form
                    // MessageWasSentByMe compares against.
                    nicAddresses.Add(addressInformation.Address.ToString());
                }
            }

            return nicAddresses;
        }
        #endregion

        #region Public Methods

        public void Stop()
        {
            _stopRequested = true;
        }

        public void Start(string threadName)
        {
            _stopRequested = false;

            // Rebuilds the client when it has no underlying socket, so Start can follow a Stop
            // whose listener thread has already closed it.
            if (_udpClient.Client == null)
            {
                _udpClient = CreateUdpClient();
            }

            _listenerThread = new Thread(ProcessIncomingMessages);
            _listenerThread.Name = threadName;
            // A background thread does not keep the process alive.
            _listenerThread.IsBackground = true;
            _listenerThread.Start();
        }

        /// <summary>
        /// Goes to the broadcast address of each interface: the limited broadcast address reaches
        /// one interface only, and none where loopback is the only one.
        /// </summary>
        public void Send(byte[] udpMessage)
        {
            // Broadcast addresses are worked out again on every send; with no qualifying
            // interface, nothing is sent.
            foreach (IPAddress broadcast in BroadcastAddresses())
            {
                _udpClient.Send(udpMessage, udpMessage.Length, new IPEndPoint(broadcast, _broadcastIpEndPoint.Port));
            }
        }

        /// <summary>
        /// The broadcast address of every IPv4 address of the interfaces that are up.
        /// </summary>
        public static List<IPAddress> BroadcastAddresses()
        {
            List<IPAddress> broadcasts = new List<IPAddress>();
            // Interfaces in any state except Down count, including Unknown and Testing.
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus != OperationalStatus.Down))
            {
                // Only IPv4 addresses with a known mask qualify.
                foreach (UnicastIPAddressInformation address in nic.GetIPProperties().UnicastAddresses.Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork && a.IPv4Mask != null))
                {
                    byte[] bytes = address.Address.GetAddressBytes();
                    byte[] mask = address.IPv4Mask.GetAddressBytes();
                    for (int i = 0; i < 4; i++)
                    {
                        bytes[i] |= (byte)~mask[i];
                    }
                    broadcasts.Add(new IPAddress(bytes));
                }
            }
            return broadcasts;
        }

        #endregion Public Methods
                
        #region Private Methods

        private void ProcessIncomingMessages()
        {
            while (!_stopRequested)
            {
                DoProcessIncomingMessages();
            }

            // The listener thread closes the client once it sees the stop flag; Stop itself does
            // not close it.
            _udpClient.Close();
        }

        private void DoProcessIncomingMessages()
        {
            try
            {
                if (!IsDataAvailable) return;

                var remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                // Receive sets remoteEndPoint to the sender's address and port.
                var bytes = _udpClient.Receive(ref remoteEndPoint);

                // Datagrams from local addresses are dropped, our own broadcasts echoed back among
                // them.
                if (MessageWasSentByMe(remoteEndPoint.Address)) return;

                FireResponseReceived(remoteEndPoint, bytes);
            }
            catch (Exception ex)
            {
                var message = string.Format("Error in {0}. Details: {1}", Thread.CurrentThread.Name, ex.Message);
                // The outer loop keeps running after this, so one bad datagram does not stop
                // listening.
                FireException(new Exception(message, ex));
            }
        }

        /// <summary>
        /// Tells us whether there is udp traffic arriving on the socket or not.
        /// </summary>
        private bool IsDataAvailable
        {
            get
            {
                const int waitSeconds = 1;
                // Socket.Poll takes microseconds, so this waits at most 1 microsecond and the
                // check hardly blocks.
                bool dataAvailable = _udpClient.Client.Poll(waitSeconds, SelectMode.SelectRead);

                if(dataAvailable)
                {
                    return true;
                }

                // With no data waiting, the 100 ms sleep keeps the loop from spinning and bounds
                // how long Stop takes to be seen.
                Thread.Sleep(100); // Do not remove this!
                return false;
            }
        }

        private bool MessageWasSentByMe(IPAddress messageSender)
        {
            // Loopback is checked by value because the cached list may be empty if enumerating the
            // interfaces failed.
            if(messageSender.Equals(IPAddress.Loopback))
            {
                return true;
            }

            return _myNicAddresses.Contains(messageSender.ToString());
        }

        private void FireException(Exception ex)
        {
            // Skipped when nobody subscribes; handlers run on the listener thread.
            if (Exception == null) return;
            Exception(ex);
        }

        private void FireResponseReceived(IPEndPoint endPoint, byte[] bytes)
        {
            if (ResponseReceived == null) return;
            ResponseReceived(endPoint, bytes);
        }

        #endregion Private Methods
    }
}
