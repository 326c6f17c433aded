/*
 * Adds two things to DeviceTreeFixture's setup: a started coordinator server, and a SimPanel.exe
 * process run under mono on a port from FreePort. The panel starts only after message pumping has
 * let the server's notification processor hold its access-control coordinator. Dispose kills the
 * panel, stops the server, then runs the base cleanup.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Threading;
using FenvoBex.TruNav.Client;

namespace Client.Tests
{
    /// DeviceTreeFixture's client with its server started, and a simulated 4-door panel on 127.0.0.3 (admin, demo).
    public class AccessPanelFixture : DeviceTreeFixture
    {
        public const string PanelAddress = "127.0.0.3";
        public readonly int PanelPort = FreePort();
        private readonly Process _panel;

        public AccessPanelFixture()
        {
            StartServer();
            // Pumped until the server's own thread has made the access-control coordinator that adding a panel uses.
            var processor = Builder.CoordinatorServer.NotificationProcessor;
            var accessControl = processor.GetType().GetField("_coordinatorAcessControl", BindingFlags.NonPublic | BindingFlags.Instance);
            // At most 300 rounds of 100 ms, about 30 seconds; on timeout the setup goes on without
            // failing.
            for (int i = 0; i < 300 && accessControl.GetValue(processor) == null; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(100);
            }
            Thread.Sleep(1000);

            _panel = Process.Start(new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --address {1} --port {2} --user admin --password demo",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimPanel.exe"), PanelAddress, PanelPort)) { UseShellExecute = false });
            // At most 50 checks 200 ms apart, about 10 seconds, and again no failure if the panel
            // never listens.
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
