using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using FenvoBex.TruNav;
using FenvoBex.TruNav.Client;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Discovery of access-control panels: the multicast DNS reply a panel sends, read by the
    /// TruPortal driver into the hardware the discovery list shows.
    /// </summary>
    public class DiscoveryTests
    {
        private static void Name(List<byte> data, string name)
        {
            foreach (string label in name.Split('.'))
            {
                data.Add((byte)label.Length);
                data.AddRange(Encoding.ASCII.GetBytes(label));
            }
            data.Add(0);
        }

        private static void Record(List<byte> data, string name, int type, byte[] rdata)
        {
            Name(data, name);
            data.AddRange(new byte[] { 0, (byte)type, 0, 1, 0, 0, 0, 120, (byte)(rdata.Length >> 8), (byte)rdata.Length });
            data.AddRange(rdata);
        }

        [Fact]
        public void PanelReply_IsReadIntoItsModelSerialMacAddressAndPort()
        {
            const string service = "TRUPORTAL (0011223344AB)._http._tcp.local";
            var reply = new List<byte> { 0, 0, 0x84, 0, 0, 0, 0, 2, 0, 0, 0, 1 };
            var txt = new List<byte> { 13 };
            txt.AddRange(Encoding.ASCII.GetBytes("Serial=TP1234"));
            Record(reply, service, 16, txt.ToArray());
            var srv = new List<byte> { 0, 0, 0, 0, 1, 187 };
            Name(srv, "panel.local");
            Record(reply, service, 33, srv.ToArray());
            Record(reply, "panel.local", 1, new byte[] { 127, 0, 0, 1 });

            var found = new List<HardwareInfo>();
            var driver = new TruPortal();
            driver.HardwareFound += found.Add;
            driver.ResponseReceived(new IPEndPoint(IPAddress.Loopback, 5353), reply.ToArray());
            driver.Dispose();

            HardwareInfo panel = found.Single();
            Assert.Equal("TruPortal", panel.Model);
            Assert.Equal(EquipmentType.AccessControl, panel.Classification);
            Assert.Equal("TP1234", panel.SerialNumber);
            Assert.Equal("0011223344AB", panel.MacAddress.ToString());
            Assert.Equal(443, panel.Port);
            Assert.Equal(IPAddress.Loopback, panel.IpAddress);
        }
    }
}
