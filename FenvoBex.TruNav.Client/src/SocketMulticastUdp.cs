/*
 * Sends to one multicast group and port through a separate IPv4 UdpClient for each qualifying
 * network interface, and listens for replies on all of those clients. The constructor picks
 * interfaces with GetNics, then binds one socket per interface and joins the group on it. Start
 * runs one background thread that polls every socket in turn, drops datagrams from this machine
 * and raises ResponseReceived. After Stop sets its flag, the thread leaves the group and closes
 * each socket. As in SocketBroadcastUdp, the list of local addresses is static and shared by all
 * instances.
 */
namespace FenvoBex.TruNav.Client
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Net;
    using System.Threading;

    #endregion

    public class SocketMulticastUdp
    {
        #region Event Handling
        public delegate void ExceptionHandler(Exception ex);
        /// <summary>
        /// Raised on the listener thread; once it fires, the listener has stopped for good.
        /// </summary>
        public event ExceptionHandler Exception;

        public delegate void DataHandler(IPEndPoint endPoint, byte[] bytes);
        public event DataHandler ResponseReceived;
        #endregion

        #region Fields

        /// <summary>
        /// Set by Stop, cleared by Start and read once per polling round.
        /// </summary>
        private bool _stopRequested;
        private Thread _listenerThread;
        private IPEndPoint _multicastEndPoint;
        /// <summary>
        /// Holds one client for each interface that bound and joined without error; when the list
        /// is empty, Send sends nothing and the listener only sleeps.
        /// </summary>
        private List<UdpClient> _udpClients = new List<UdpClient>();
        private static List<string> _myNicAddresses;
        #endregion

        #region Constructor

        public SocketMulticastUdp(IPAddress multicastAddress, int remotePort)
            : this(multicastAddress, remotePort, 0)
        {
        }

        public SocketMulticastUdp(IPAddress multicastAddress, int remotePort, int localPort)
        {
            _multicastEndPoint = new IPEndPoint(multicastAddress, remotePort);
            // Every socket binds this same endpoint; with localPort 0 each gets its own ephemeral
            // port, and with a fixed port ReuseAddress lets them share it.
            var listenerEndPoint = new IPEndPoint(IPAddress.Any, localPort);

            var nics = GetNics();

            foreach (var nic in nics)
            {
                var udpClient = new UdpClient(AddressFamily.InterNetwork);
                udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                // Chooses this socket's outgoing multicast interface by the NIC's IPv4 index,
                // given in network byte order as the index form of this option takes it.
                udpClient.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(nic.GetIPProperties().GetIPv4Properties().Index));
                
                try
                {
                    // If Bind or the join fails, that interface is left out silently and its
                    // socket is not added.
                    udpClient.Client.Bind(listenerEndPoint);
                    udpClient.JoinMulticastGroup(multicastAddress);
                    _udpClients.Add(udpClient);
                }
                catch
                {
                    // ignored
                }
            }

            // Later instances reuse the list that the first instance built.
            if (_myNicAddresses != null)
            {
                return;
            }

            _myNicAddresses = GetMyNicAddresses();
        }

        private List<NetworkInterface> GetNics()
        {
            var goodNics = new List<NetworkInterface>();

            try
            {
                // Any exception ends the scan and returns the interfaces accepted up to that
                // point.
                var allNics = NetworkInterface.GetAllNetworkInterfaces();

                foreach (var nic in allNics)
                {
                    // To qualify, an interface must be up, support multicast, be Ethernet or
                    // 802.11 wireless, have at least one multicast address and have IPv4
                    // properties; failing any one test skips it.
                    if (nic.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }

                    if (!nic.SupportsMulticast)
                    {
                        continue;
                    }

                    switch (nic.NetworkInterfaceType)
                    {
                        // ethernets and wifi
                        case NetworkInterfaceType.Ethernet:
                        case NetworkInterfaceType.FastEthernetT:
                        case NetworkInterfaceType.FastEthernetFx:
                        case NetworkInterfaceType.Wireless80211:
                        case NetworkInterfaceType.GigabitEthernet:
                            break;
                        default:
                            continue;
                    }

                    if(nic.GetIPProperties().MulticastAddresses.Count == 0)
                    {
                        continue;
                    }

                    // Needed because the constructor reads the IPv4 index from these properties.
                    if(nic.GetIPProperties().GetIPv4Properties() == null)
                    {
                        continue;
                    }

                    goodNics.Add(nic);
                }
            }
            catch
            {
            }
            return goodNics;
        }

        private List<string> GetMyNicAddresses()
        {
            try
            {
                return DoGetMyNicAddresses();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        private List<string> DoGetMyNicAddresses()
        {
            var nicAddresses = new List<string>();

            // Errors are swallowed here, and the addresses gathered so far are returned.
            try
            {
                var nicInterfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface nic in nicInterfaces)
                {
                    var properties = nic.GetIPProperties();
                    var description = nic.Description;

                    foreach (var addressInformation in properties.UnicastAddresses)
                    {
                        nicAddresses.Add(addressInformation.Address.ToString());
                    }
                }
            }
            catch
            {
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

            _listenerThread = new Thread(ListenForTraffic);
            _listenerThread.Name = threadName;
            // A background thread does not keep the process alive.
            _listenerThread.IsBackground = true;
            _listenerThread.Start();
        }

        public void Send(byte[] udpMessage)
        {
            // The message goes out once per socket, that is once through each qualifying
            // interface, as chosen by MulticastInterface.
            foreach(var udpClient in _udpClients)
            {
                udpClient.Send(udpMessage, udpMessage.Length, _multicastEndPoint);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Continually loops until the stop request flag is set, checking for udp traffic arriving on the multicast address.
        /// Wraps the main loop in a try/catch so that any internal exception is fired as an exception event.
        /// </summary>
        private void ListenForTraffic()
        {
            try
            {
                // One exception anywhere in this loop ends the thread after Exception is raised,
                // and the group drop and close below are then skipped.
                while (!_stopRequested)
                {
                    CheckIncomingMessages();
                }

                foreach (var udpClient in _udpClients)
                {
                    // Each socket leaves the group before it is closed.
                    udpClient.DropMulticastGroup(_multicastEndPoint.Address);
                    udpClient.Close();
                }
            }
            catch (Exception ex)
            {
                var message = string.Format("Error in {0}. Details: {1}", Thread.CurrentThread.Name, ex.Message);
                FireException(new Exception(message, ex));
            }
        }

        private void CheckIncomingMessages()
        {
            // The sockets are polled one after another on this single thread.
            foreach (var udpClient in _udpClients)
            {
                DoCheckIncomingMessages(udpClient);
            }

            // The 1 ms sleep per round gives up the CPU; because each poll waits only about 1
            // microsecond, the loop would otherwise spin.
            Thread.Sleep(1); // Do not remove this!
        }

        private void DoCheckIncomingMessages(UdpClient udpClient)
        {
            if(!IsDataAvailable(udpClient))
            {
                return;
            }

            var remoteClient = new IPEndPoint(IPAddress.Any, 0);
            // Receive returns one datagram and sets remoteClient to its sender.
            var bytes = udpClient.Receive(ref remoteClient);

            if(MessageWasSentByMe(remoteClient.Address))
            {
                return;
            }

            FireResponseReceived(remoteClient, bytes);
        }

        /// <summary>
        /// Tells us whether there is udp traffic arriving on the multicast address.
        /// </summary>
        private bool IsDataAvailable(UdpClient udpClient)
        {
            const int waitSeconds = 1;
            // Poll's timeout is in microseconds, so each socket is waited on for at most 1
            // microsecond.
            bool dataAvailable = udpClient.Client.Poll(waitSeconds, SelectMode.SelectRead);

            if(dataAvailable)
            {
                return true;
            }

            return false;
        }

        private bool MessageWasSentByMe(IPAddress messageSender)
        {
            // Loopback counts as local even when enumeration failed and the cached list is empty.
            if (messageSender.Equals(IPAddress.Loopback))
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
