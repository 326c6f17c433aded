using System;
using System.Drawing;
using System.Linq;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    public class CollectorTests : IClassFixture<DeviceTreeFixture>
    {
        [Fact]
        public void Snapshot_TakenBeforeLogOff_IsInTheCollectorAfterTheNextLogin()
        {
            var dataStore = Builder.CoordinatorDataStore;
            FenvoBex.TruNav.Server.Builder.Build(dataStore);
            Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            Builder.CoordinatorCollector.AddSnapshot(null, new Bitmap(64, 48), DateTime.Now, "Before log off");
            IntPtr window = Builder.FormMain.Handle;
            Builder.CpuMonitor.Start(); // as the main window's Load does

            // Log off ends the main window the way ShutdownApplication does, then logs in again.
            Builder.CoordinatorMain.ShutdownApplication();
            Builder.Build();
            Builder.CoordinatorDataStore.DataAdapter.DatabaseType = DatabaseType.SqLite;
            Builder.CoordinatorDataStore.DataAdapter.ConnectionString = Builder.CoordinatorSettings.Machine.DatabaseConnectionString;
            ClientMachine.LogInAdministrator();
            Builder.CoordinatorMain.Initialize();

            Assert.Contains("Before log off", Builder.CollectorPanel.CollectorItems.Select(item => item.Title));
        }
    }
}
