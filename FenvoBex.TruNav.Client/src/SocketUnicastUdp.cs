/*
 * Sends one datagram per call to the address and port fixed at construction and waits for a single
 * reply, reporting the result through CommandSucceeded or CommandFailed rather than by return
 * value or exception. A new UdpClient is made and disposed for every Send, so no socket state
 * carries over between calls.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Sends one UDP command to one device and reports the reply (or the failure) through its events.
    /// </summary>
    public class SocketUnicastUdp
    {
        public delegate void CommandSucceededHandler(string commandName, HardwareInfo hardwareInfo, IPEndPoint endPoint, byte[] response);
        public delegate void CommandFailedHandler(string commandName, HardwareInfo hardwareInfo, IPEndPoint endPoint, Exception ex);

        public event CommandSucceededHandler CommandSucceeded;
        public event CommandFailedHandler CommandFailed;

        private readonly string _name;
        private readonly IPEndPoint _endPoint;

        public SocketUnicastUdp(string name, IPAddress address, int port)
        {
            _name = name;
            _endPoint = new IPEndPoint(address, port);
        }

        /// <summary>
        /// Waits up to two seconds for the reply.
        /// </summary>
        public void Send(string commandName, byte[] data, HardwareInfo hardwareInfo)
        {
            try
            {
                using (UdpClient client = new UdpClient())
                {
                    // Receive throws a SocketException after 2000 ms with no reply; the catch
                    // below turns that into CommandFailed.
                    client.Client.ReceiveTimeout = 2000;
                    client.Send(data, data.Length, _endPoint);
                    IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    // The first datagram to arrive is taken as the reply, and remote then holds
                    // its sender's endpoint, which is what CommandSucceeded receives.
                    byte[] response = client.Receive(ref remote);
                    if (CommandSucceeded != null)
                    {
                        CommandSucceeded(commandName, hardwareInfo, remote, response);
                    }
                }
            }
            catch (Exception ex)
            {
                if (CommandFailed != null)
                {
                    // The caught exception is kept as the inner exception under a message built
                    // from the name given at construction.
                    CommandFailed(commandName, hardwareInfo, _endPoint, new Exception(_name + " failed.", ex));
                }
            }
        }
    }
}
