using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Standalone notifications: the server built in the client as CoordinatorLogin builds it and
    /// started as the main window's Load starts it, and an alarm the simulated recorder pushes.
    /// </summary>
    public class EventCenterTests : IDisposable
    {
        private readonly DeviceTreeFixture _fixture;

        /// The client is built on the test's own thread: its dispatchers marshal to the thread that built it.
        public EventCenterTests()
        {
            _fixture = new DeviceTreeFixture();
        }

        public void Dispose()
        {
            _fixture.Dispose();
        }

        [Fact]
        public void Alarm_PushedByTheRecorder_ReachesTheNotifierAndTheEventCenter()
        {
            FenvoBex.TruNav.Server.Builder.Build(Builder.CoordinatorDataStore);
            Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            // The recorder pushes to a free port rather than the default 5001, which another program may hold.
            Builder.CoordinatorSettings.Server.Service.NotificationWriter_HikTcpListenerPort = _fixture.RecorderPort + 1;
            Builder.CoordinatorMain.FormMain_Load(null, EventArgs.Empty);
            Wait(() => Builder.CoordinatorServer.NotificationProcessor.CustomNotifications != null);
            var device = new Device { Title = "Alarm recorder", Type = DeviceType.HikNvr, Address = "127.0.0.1", Port = _fixture.RecorderPort, UserName = "admin", Password = "1234", StreamingProtocol = VideoStreamingProtocol.Tcp };
            typeof(CoordinatorNavigator).GetMethod("DeviceConnectAddNewSilently", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Builder.CoordinatorNavigator, new object[] { null, device, false });
            Thread.Sleep(1000);

            using (var client = new TcpClient("127.0.0.1", _fixture.RecorderPort))
            using (var writer = new StreamWriter(client.GetStream()))
            {
                writer.Write("=admin =1234 EVENT =MotionDetected =2\n");
                writer.Flush();
                client.GetStream().ReadByte();
            }

            ListView notifier = Builder.Notifier.Controls.OfType<ListView>().Single();
            Wait(() => notifier.Items.Count > 0);
            // What the Event Center loads when it is shown: today's unacknowledged notifications.
            Builder.CoordinatorDataStore.EventCenterPopulate(false, string.Empty, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1));
            Assert.Contains(Builder.CoordinatorDataStore.DataStore.EventCenter, row => row.NotificationTypeCode == "MotionDetected");
        }

        private static void Wait(Func<bool> done)
        {
            ClientMachine.WaitUntil(done, 30);
        }
    }
}
