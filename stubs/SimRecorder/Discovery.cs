// Part of the simulated recorder: its answer to the discovery inquiry. The device listens on UDP
// port 37020 of every address (the inquiry comes as a broadcast) and answers an XML
// <Probe><Types>inquiry</Types></Probe> from its own address with a <ProbeMatch> that describes it:
// model, serial number, MAC and IPv4 address, command and HTTP port (both its one port), firmware
// and whether it is activated.
using System;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;

namespace SimRecorder
{
    public class Discovery
    {
        public const int Port = 37020;

        private readonly Recorder _recorder;

        public Discovery(Recorder recorder)
        {
            _recorder = recorder;
        }

        public void Run()
        {
            UdpClient listener = new UdpClient(AddressFamily.InterNetwork);
            listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            try
            {
                listener.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
            }
            catch (SocketException ex)
            {
                Console.Error.WriteLine("No discovery answers: UDP port {0} is taken ({1})", Port, ex.Message);
                return;
            }
            while (true)
            {
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                string probe = Encoding.UTF8.GetString(listener.Receive(ref sender));
                if (!probe.Contains("<Probe>") || !probe.Contains("<Types>inquiry</Types>"))
                {
                    continue;
                }
                try
                {
                    using (UdpClient answer = new UdpClient(new IPEndPoint(IPAddress.Parse(_recorder.Address), 0)))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(Match(probe));
                        answer.Send(bytes, bytes.Length, sender);
                    }
                }
                catch (SocketException ex)
                {
                    Console.Error.WriteLine("Discovery answer not sent to {0}: {1}", sender, ex.Message);
                }
            }
        }

        private string Match(string probe)
        {
            int start = probe.IndexOf("<Uuid>");
            int end = probe.IndexOf("</Uuid>");
            string uuid = start >= 0 && end > start ? probe.Substring(start + 6, end - start - 6) : string.Empty;
            StringBuilder xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><ProbeMatch>");
            Element(xml, "Uuid", uuid);
            Element(xml, "Types", "inquiry");
            Element(xml, "DeviceType", "SIM-" + _recorder.Model);
            Element(xml, "DeviceDescription", _recorder.Model);
            Element(xml, "DeviceSN", _recorder.Serial);
            Element(xml, "CommandPort", _recorder.Port.ToString());
            Element(xml, "HttpPort", _recorder.Port.ToString());
            Element(xml, "MAC", _recorder.Mac.Replace(':', '-').ToLowerInvariant());
            Element(xml, "IPv4Address", _recorder.Address);
            Element(xml, "IPv4SubnetMask", "255.0.0.0");
            Element(xml, "IPv4Gateway", "0.0.0.0");
            Element(xml, "DHCP", "false");
            Element(xml, "SoftwareVersion", _recorder.FirmwareVersion);
            Element(xml, "Activated", _recorder.Activated ? "true" : "false");
            return xml.Append("</ProbeMatch>").ToString();
        }

        private static void Element(StringBuilder xml, string name, string value)
        {
            xml.AppendFormat("<{0}>{1}</{0}>", name, SecurityElement.Escape(value));
        }
    }
}
