/*
 * Checks that the shared library works on the database a standalone install leaves. Each test
 * starts from an uninstall followed by a standalone install with the internal database, using
 * InstallTests' helpers, and uninstalls again when done. Open builds a data store from the machine
 * settings that install wrote, and LogIn also authenticates the default administrator and sets the
 * current user. Sharing the Install collection keeps these tests from running alongside
 * InstallTests, which use the same folders.
 */
using System;
using System.Linq;
using FenvoBex.TruNav.Common;
using Xunit;

namespace FirstRun.Tests
{
    /// The programs' first run: the shared library on the database a standalone install made.
    [Collection("Install")]
    public class FirstRunTests : IDisposable
    {
        public FirstRunTests()
        {
            CustomActionLibrary.Tests.InstallTests.Uninstall();
            CustomActionLibrary.Tests.InstallTests.Install(new CustomActionLibrary.UserProperties { IsStandAloneMode = true, UseInternalDatabase = true });
        }

        public void Dispose()
        {
            CustomActionLibrary.Tests.InstallTests.Uninstall();
        }

        /// A data store on the database the machine settings name, as the programs' Builders make it.
        static CoordinatorDataStore Open()
        {
            var store = new CoordinatorDataStore();
            store.DataAdapter.DatabaseType = store.Settings.Machine.DatabaseTypeServer;
            store.DataAdapter.ConnectionString = store.Settings.Machine.DatabaseConnectionString;
            return store;
        }

        static CoordinatorDataStore LogIn()
        {
            var store = Open();
            // Authentication and setting CurrentUser are separate steps, so the user is fetched
            // and assigned after the check.
            store.UserAuthenticate("admin", "admin");
            store.CurrentUser = store.UserGet("admin");
            return store;
        }

        [Fact]
        public void DeviceFolderAndDevice_ComeBackAfterAReload()
        {
            var store = LogIn();
            var folder = new DeviceFolder { Title = "Site A" };
            store.DeviceFolderAdd(folder);
            store.DeviceAdd(new FenvoBex.Hal.Device
            {
                Title = "Recorder 1", Address = "127.0.0.2", Port = 8000, Model = "TVN", SerialNumber = "1",
                FirmwareVersion = "1.0", UserName = "admin", Password = "secret", ParentFolderId = folder.Id
            });

            // A second store reads the database again, so the checks see what was stored,
            // including the device password, not objects held by the first store.
            var reloaded = LogIn();
            reloaded.DevicesAndCamerasPopulate();
            Assert.Contains(reloaded.DeviceFolders, f => f.Title == "Site A");
            var device = reloaded.Devices.Single(d => d.Title == "Recorder 1");
            Assert.Equal(folder.Id, device.ParentFolderId);
            Assert.Equal("secret", device.Password);
        }
    }
}
