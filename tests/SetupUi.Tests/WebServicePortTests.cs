using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using SetupUi;
using Xunit;

namespace SetupUi.Tests
{
    public class WebServicePortTests
    {
        /// The port dialog of the confirmation page: OK on a busy port keeps it open with the
        /// error; once the port is free, OK takes it.
        [Fact]
        public void BusyPort_KeepsTheDialogOpen_ThenOkTakesThePort()
        {
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int port = ((IPEndPoint)busy.LocalEndpoint).Port;
            using (var form = new FormWebServicePort { WebServicePort = port })
            {
                bool stayedOpen = false;
                int step = 0;
                var clicks = new Timer { Interval = 300 };
                clicks.Tick += (s, e) =>
                {
                    if (++step == 2)
                    {
                        stayedOpen = form.Visible;
                        busy.Stop();
                    }
                    ((Button)form.Controls.Find("buttonOk", true)[0]).PerformClick();
                };
                clicks.Start();

                DialogResult result = form.ShowDialog();
                clicks.Stop();

                Assert.True(stayedOpen);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(port, form.WebServicePort);
            }
        }
    }
}
