using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Threading;
using FenvoBex.TruNav.Client;

namespace Client.Tests
{
    /// <summary>
    /// The client of DeviceTreeFixture with its standalone server built and started as CoordinatorLogin
    /// and the main window's Load do (it runs the panels' notifications), and a simulated
    /// access-control panel with 4 doors on 127.0.0.3 (user admin, password demo).
    /// </summary>
    public class AccessPanelFixture : DeviceTreeFixture
    {
        public const string PanelAddress = "127.0.0.3";
        public readonly int PanelPort = FreePort();
        private readonly Process _panel;

        public AccessPanelFixture()
        {
            FenvoBex.TruNav.Server.Builder.Build(Builder.CoordinatorDataStore);
            Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            Builder.CoordinatorSettings.Server.Service.NotificationWriter_HikTcpListenerPort = RecorderPort + 1;
            Builder.CoordinatorMain.FormMain_Load(null, EventArgs.Empty);
            // The server's notification start runs on its own thread and reaches the UI thread: pumped until it
            // has made its access-control coordinator, which adding a panel uses.
            var processor = Builder.CoordinatorServer.NotificationProcessor;
            var accessControl = processor.GetType().GetField("_coordinatorAcessControl", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 300 && accessControl.GetValue(processor) == null; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            Thread.Sleep(1000);

            _panel = Process.Start(new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --address {1} --port {2} --user admin --password demo",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimPanel.exe"), PanelAddress, PanelPort)) { UseShellExecute = false });
            for (int i = 0; i < 50 && !Listening(PanelAddress, PanelPort); i++)
            {
                Thread.Sleep(200);
            }
        }

        public override void Dispose()
        {
            _panel.Kill();
            Builder.CoordinatorServer.Stop();
            base.Dispose();
        }
    }
}
