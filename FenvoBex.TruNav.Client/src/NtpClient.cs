/*
 * Checks whether an NTP server answers. PingServer stores the address and the calling thread's
 * dispatcher, then a background thread resolves the host, sends one UDP request to port 123 and
 * waits for a reply. The result is raised through ResponseReceived on the captured dispatcher:
 * true when a reply arrives, false on any exception. Each call overwrites the stored address and
 * dispatcher.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Threading;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class NtpClient
    {
        public delegate void ResponseHandler(bool succeeded);

        private byte[] NtpData = new byte[48];

        private string _address;
        private Dispatcher _dispatcher;

        public void PingServer(string address)
        {
            // Captured here because the event must be raised back on the caller's thread, not on
            // the worker thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _address = address;

            // As a background thread, it does not keep the process alive if it is still waiting
            // when the application exits.
            var thread = new Thread(PingServerInBackground) {Name = "Ntp server ping", IsBackground = true};
            thread.Start();
        }

        private void PingServerInBackground()
        {
            try
            {
                DoPingServerInBackground();
                FireResponseReceived(true);
            }
            catch (Exception e)
            {
                FireResponseReceived(false);
                CoordinatorLogging.LogError("Error pinging NTP server", e);
            }
        }

        private void DoPingServerInBackground()
        {
            var s = new UdpClient(AddressFamily.InterNetwork);
            var hostEntry = Dns.GetHostEntry(_address);
            var address = hostEntry.AddressList[0];

            // The socket is IPv4 only, so when the first resolved address is IPv6 link-local and
            // another address exists, the second one is used; with a single address, the first is
            // kept either way.
            if (address.IsIPv6LinkLocal && hostEntry.AddressList.Length > 1)
            {
                address = hostEntry.AddressList[1];
            }

            var ep = new IPEndPoint(address, 123);
            s.Connect(ep);

            InitializeRequest();
            // A missing reply ends in a timeout exception, which reports false.
            s.Client.ReceiveTimeout = 5000;
            s.Send(NtpData, NtpData.Length);
            NtpData = s.Receive(ref ep);
        }

        /// <summary>
        /// Rebuilds the 48-byte request on each call, setting the first byte and zeroing the rest,
        /// because NtpData may still hold the previous reply.
        /// </summary>
        private void InitializeRequest()
        {
            NtpData[0] = 27;
            for (var i = 1; i < 48; i++)
            {
                NtpData[i] = 0;
            }
        }

        public event ResponseHandler ResponseReceived;

        /// <summary>
        /// Does nothing when there are no subscribers; Invoke blocks the worker thread until the
        /// handlers finish on the dispatcher.
        /// </summary>
        private void FireResponseReceived(bool succeeded)
        {
            if (ResponseReceived != null)
            {
                _dispatcher.Invoke(ResponseReceived, succeeded);
            }
        }
    }
}
