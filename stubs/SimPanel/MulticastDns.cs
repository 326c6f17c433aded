// Stand-in for the panel's multicast DNS responder (part of SimPanel, see Program.cs): it listens
// on the mDNS group 224.0.0.251:5353 of every interface that can join it and answers a PTR query
// for _http._tcp.local, from the panel's own address, with the panel's service name
// "TRUPORTAL (<MAC>)._http._tcp.local", a TXT record with its serial number, an SRV record with
// its port and an A record with its address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SimPanel
{
    public static class MulticastDns
    {
        private static readonly IPAddress Group = IPAddress.Parse("224.0.0.251");
        private const int DnsPort = 5353;

        public static void Start(Panel panel)
        {
            UdpClient listener = new UdpClient(AddressFamily.InterNetwork);
            listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            try
            {
                listener.Client.Bind(new IPEndPoint(IPAddress.Any, DnsPort));
            }
            catch (SocketException ex)
            {
                Console.WriteLine("No multicast DNS: {0}", ex.Message);
                return;
            }
            int joined = 0;
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicast in nic.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                    {
                        continue;
                    }
                    try
                    {
                        listener.JoinMulticastGroup(Group, unicast.Address);
                        joined++;
                    }
                    catch (SocketException)
                    {
                        // an interface without multicast
                    }
                }
            }
            Console.WriteLine("Multicast DNS on {0} interface(s)", joined);
            UdpClient sender = new UdpClient(new IPEndPoint(IPAddress.Parse(panel.Address), 0));
            new Thread(() => Listen(panel, listener, sender)) { IsBackground = true }.Start();
        }

        private static void Listen(Panel panel, UdpClient listener, UdpClient sender)
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] query = listener.Receive(ref from);
                try
                {
                    if (IsServiceQuery(query))
                    {
                        byte[] reply = Reply(panel, query);
                        sender.Send(reply, reply.Length, from);
                        Console.WriteLine("mDNS query from {0} answered", from);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("mDNS: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// A query (not a response) whose first question is PTR _http._tcp.local.
        /// </summary>
        private static bool IsServiceQuery(byte[] query)
        {
            if (query.Length < 12 || (query[2] & 0x80) != 0 || query[4] * 256 + query[5] == 0)
            {
                return false;
            }
            List<string> labels = new List<string>();
            int at = 12;
            while (at < query.Length && query[at] != 0 && query[at] < 64)
            {
                labels.Add(Encoding.ASCII.GetString(query, at + 1, query[at]));
                at += query[at] + 1;
            }
            return at + 3 <= query.Length && string.Join(".", labels).Equals("_http._tcp.local", StringComparison.OrdinalIgnoreCase)
                && query[at + 1] * 256 + query[at + 2] == 12;
        }

        private static byte[] Reply(Panel panel, byte[] query)
        {
            string service = string.Format("TRUPORTAL ({0})._http._tcp.local", panel.MacAddress);
            string host = string.Format("truportal-{0}.local", panel.MacAddress.ToLowerInvariant());
            List<byte> data = new List<byte> { query[0], query[1], 0x84, 0, 0, 0, 0, 3, 0, 0, 0, 1 };
            Record(data, "_http._tcp.local", 12, Name(service));
            byte[] serial = Encoding.ASCII.GetBytes("Serial=" + panel.SerialNumber);
            Record(data, service, 16, new[] { (byte)serial.Length }.Concat(serial).ToArray());
            Record(data, service, 33, new byte[] { 0, 0, 0, 0, (byte)(panel.Port >> 8), (byte)panel.Port }.Concat(Name(host)).ToArray());
            Record(data, host, 1, IPAddress.Parse(panel.Address).GetAddressBytes());
            return data.ToArray();
        }

        private static byte[] Name(string name)
        {
            List<byte> data = new List<byte>();
            // The service name's first label holds spaces and parentheses, so split it off whole.
            int service = name.IndexOf("._");
            List<string> labels = service > 0 ? new List<string> { name.Substring(0, service) } : new List<string>();
            labels.AddRange(name.Substring(service > 0 ? service + 1 : 0).Split('.'));
            foreach (string label in labels)
            {
                data.Add((byte)label.Length);
                data.AddRange(Encoding.ASCII.GetBytes(label));
            }
            data.Add(0);
            return data.ToArray();
        }

        private static void Record(List<byte> data, string name, int type, byte[] rdata)
        {
            data.AddRange(Name(name));
            data.AddRange(new byte[] { 0, (byte)type, 0, 1, 0, 0, 0, 120, (byte)(rdata.Length >> 8), (byte)rdata.Length });
            data.AddRange(rdata);
        }
    }
}
