/*
 * Drives the client's collector through Builder's static objects, which the whole class shares
 * through DeviceTreeFixture. The first test checks that a snapshot survives a log off and a fresh
 * login. The second checks that a clip's alternate-stream flag survives a save and reload. The
 * third checks that confirming Close All empties the collector panel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    public class CollectorTests : IClassFixture<DeviceTreeFixture>
    {
        private readonly DeviceTreeFixture _fixture;

        public CollectorTests(DeviceTreeFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void Snapshot_TakenBeforeLogOff_IsInTheCollectorAfterTheNextLogin()
        {
            var dataStore = Builder.CoordinatorDataStore;
            // Reading Handle makes WinForms create the main window's handle if it does not exist
            // yet, as showing the window would.
            FenvoBex.TruNav.Server.Builder.Build(dataStore);
            Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            Builder.CoordinatorCollector.AddSnapshot(null, new Bitmap(64, 48), DateTime.Now, "Before log off");
            IntPtr window = Builder.FormMain.Handle;
            Builder.CpuMonitor.Start(); // as the main window's Load does

            // Log off ends the main window the way ShutdownApplication does, then logs in again.
            Builder.CoordinatorMain.ShutdownApplication();
            // The data store in use after Build is pointed at the machine's SQLite file from the
            // settings again, as ClientMachine.Reopened does for a restart, before the login.
            Builder.Build();
            Builder.CoordinatorDataStore.DataAdapter.DatabaseType = DatabaseType.SqLite;
            Builder.CoordinatorDataStore.DataAdapter.ConnectionString = Builder.CoordinatorSettings.Machine.DatabaseConnectionString;
            ClientMachine.LogInAdministrator();
            Builder.CoordinatorMain.Initialize();

            Assert.Contains("Before log off", Builder.CollectorPanel.CollectorItems.Select(item => item.Title));
        }

        [Fact]
        public void VideoClip_FromTheAlternateStream_IsFromItAgainAfterLoading()
        {
            Device device = ClientMachine.AddDevice("Clip recorder", DeviceType.HikNvr, _fixture.RecorderPort);
            var video = new Video(device.Cameras[0]) { IsAlternateStream = true };
            Builder.CoordinatorCollector.AddVideoClip(video, new Bitmap(64, 48), DateTime.Now.AddMinutes(-2), DateTime.Now, 0, "Alternate clip", false);

            Builder.CoordinatorCollector.Save();
            Builder.CoordinatorCollector.LoadFromDisk();

            // Last rather than Single, so an older item with the same title in the shared panel
            // does not fail the test.
            var loaded = (CollectorItemVideoClip)Builder.CollectorPanel.CollectorItems.Last(item => item.Title == "Alternate clip");
            Assert.True(loaded.IsAlternateStream);
        }

        [Fact]
        public void CloseAll_Confirmed_RemovesEveryItem()
        {
            Builder.CoordinatorCollector.AddSnapshot(null, new Bitmap(64, 48), DateTime.Now, "First");
            Builder.CoordinatorCollector.AddSnapshot(null, new Bitmap(64, 48), DateTime.Now, "Second");

            // The user answers Yes to the confirmation.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return;
                timer.Stop();
                box.DialogResult = DialogResult.Yes;
            };
            timer.Start();
            ClientMachine.Call(Builder.CoordinatorCollector, "LabelCloseAll_Click", null, EventArgs.Empty);
            // Stops the timer even if no box ever appeared, so it cannot fire during later tests.
            timer.Stop();

            Assert.Empty(Builder.CollectorPanel.CollectorItems);
        }
    }
}
