/*
 * Drives the client's device tree, user and website renames, address book export and import, and
 * device jobs through Builder.CoordinatorNavigator and Builder.CoordinatorDataStore. It checks
 * each result in the live tree and in a store Reopened from the machine's database, which proves
 * it was written. A fresh DeviceTreeFixture for each test supplies the recorder port and, where
 * needed, the server. Jobs that open modal dialogs run through RunUntilDialog, whose Windows Forms
 * timer finds the dialog while the job is blocked in it and lets the test act on it; Wait then
 * pumps messages until a stored result appears.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// The device tree's jobs, run through the navigator's coordinator as the tree's menus run them.
    public class DeviceTreeTests : IDisposable
    {
        /// <summary>
        /// Built and disposed once per test, not shared through a class fixture.
        /// </summary>
        private readonly DeviceTreeFixture _fixture;

        /// The client is built on the test's own thread: its dispatchers marshal to the thread that built it.
        public DeviceTreeTests()
        {
            _fixture = new DeviceTreeFixture();
        }

        public void Dispose()
        {
            _fixture.Dispose();
        }

        /// <summary>
        /// The instance method hides the statically imported ClientMachine.AddDevice, so that call
        /// must name its class; every device here is a HikNvr on the fixture's recorder port with
        /// the default address and password 1234.
        /// </summary>
        private Device AddDevice(string title)
        {
            return ClientMachine.AddDevice(title, DeviceType.HikNvr, _fixture.RecorderPort);
        }

        [Fact]
        public void AddDevice_ConnectsToTheRecorder_StoresItWithItsCameras_AndShowsIt()
        {
            AddDevice("Added recorder");

            // Reopened reads the database again, so the four cameras prove the recorder's channels
            // were stored, not only held in memory.
            var stored = Reopened().Devices.Single(d => d.Title == "Added recorder");
            Assert.Equal(4, stored.Cameras.Count);
            Assert.Contains(Builder.Navigator.TreeNodeDevices.Nodes.Cast<TreeNode>(), n => n.Text == "Added recorder");
        }

        [Fact]
        public void DeleteDevice_RemovesItFromTheStoreAndTheTree()
        {
            Device device = AddDevice("Deleted recorder");

            // Removes the device without asking; both the store and the tree node must go.
            Builder.CoordinatorNavigator.Navigator_DeviceRemoveSilently(device);

            Assert.DoesNotContain(Reopened().Devices, d => d.Title == "Deleted recorder");
            Assert.DoesNotContain(Builder.Navigator.TreeNodeDevices.Nodes.Cast<TreeNode>(), n => n.Text == "Deleted recorder");
        }

        [Fact]
        public void AddressBook_ExportedCsvImportsBack_AndAKnownTitleIsAnError()
        {
            AddDevice("Exported recorder");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");

            // The exported file is imported back while the exported device still exists.
            new AddressBookExport(file).ExportToFile();
            var import = new AddressBookImportGeNav(file);
            import.ImportFromFile();

            // The imported device keeps the port and the password 1234, but because its title is
            // already known it carries an error message and nothing counts as imported
            // successfully.
            AddressBookDeviceInfo imported = import.DevicesImported.Single(i => i.Device.Title == "Exported recorder");
            Assert.Equal(_fixture.RecorderPort, imported.Device.Port);
            Assert.Equal("1234", imported.Device.Password);
            Assert.NotEmpty(imported.ErrorMessage);
            Assert.Equal(0, import.DevicesImportedSuccessfully);
        }

        [Fact]
        public void AddressBook_TitlesWithACommaImportWhole_AndAnOlderFileStillReads()
        {
            AddDevice("Gate, north");
            // A folder title with a comma is exported too, to check that commas inside fields do
            // not split them.
            Builder.CoordinatorDataStore.DeviceFolderAdd(new DeviceFolder { Title = "Site, east" });
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            new AddressBookExport(file).ExportToFile();
            // A hand-written device line is appended after the export; the assertions below expect
            // it to import with port 8000 and password 1234.
            File.AppendAllText(file, "Device,HikNvr,Older recorder,127.0.0.2,8000,Tcp,admin,MQAyADMANAA=,-1" + Environment.NewLine);

            var import = new AddressBookImportGeNav(file);
            import.ImportFromFile();

            AddressBookDeviceInfo imported = import.DevicesImported.Single(i => i.Device.Title == "Gate, north");
            Assert.Equal(_fixture.RecorderPort, imported.Device.Port);
            Assert.Equal("1234", imported.Device.Password);
            Assert.Contains(import.FoldersImported, f => f.DeviceFolder.Title == "Site, east");
            AddressBookDeviceInfo older = import.DevicesImported.Single(i => i.Device.Title == "Older recorder");
            Assert.Equal(8000, older.Device.Port);
            Assert.Equal("1234", older.Device.Password);
        }

        [Fact]
        public void RenameUser_IsStored_AndAnEmptyNameIsRefused()
        {
            var user = new User("operator1") { FirstName = "Op", LastName = "One", Email = "op@example.com", Password = "Passw0rd!x" };
            Builder.CoordinatorDataStore.UserAdd(user);

            // A name of only spaces is refused and the old name is returned; a real name is taken
            // and returned.
            Assert.Equal("operator1", Builder.CoordinatorNavigator.Navigator_UserNameEdited(user, "  "));
            Assert.Equal("operator2", Builder.CoordinatorNavigator.Navigator_UserNameEdited(user, "operator2"));

            // The new name is read back from a freshly opened store, so the rename was saved.
            Assert.Equal("operator2", Reopened().UserGet(user.Id).Name);
        }

        [Fact]
        public void RenameUser_WithCapitals_IsFoundByItsNewNameOnly()
        {
            var user = new User("Operator1") { FirstName = "Op", LastName = "One", Email = "op@example.com", Password = "Passw0rd!x" };
            Builder.CoordinatorDataStore.UserAdd(user);

            Builder.CoordinatorNavigator.Navigator_UserNameEdited(user, "Operator2");

            // After the rename the same in-memory user is found by its new name, and the old name
            // is no longer known, so the capital letters do not leave it behind.
            Assert.Same(user, Builder.CoordinatorDataStore.UserGet("Operator2"));
            Assert.False(Builder.CoordinatorDataStore.UserNameExists("Operator1"));
        }

        [Fact]
        public void Website_RenamedInTheTree_ShowsAndKeepsItsNewTitle()
        {
            var website = new Website { Title = "Intranet", Url = "http://127.0.0.1/" };
            Builder.CoordinatorDataStore.WebSiteAdd(website);
            TreeNode node = Builder.Navigator.WebsiteAdd(Builder.Navigator.TreeNodeWebsites, website);

            // Puts the node in label editing, as the tree does before it raises AfterLabelEdit.
            node.BeginEdit();
            // The private handler is invoked through reflection with the edited label, as if the
            // user had finished typing.
            Call(Builder.Navigator, "TreeView_AfterLabelEdit", null, new NodeLabelEditEventArgs(node, "Extranet"));

            Assert.Equal("Extranet", node.Text);
            CoordinatorDataStore reopened = Reopened();
            // A reopened store loads websites only after WebSitesPopulate, so without it
            // WebSiteGet would find nothing to match.
            reopened.WebSitesPopulate();
            Assert.Equal("Extranet", reopened.WebSiteGet(website.Id).Title);
        }

        [Fact]
        public void WebSite_AddedByAnotherClient_IsLoadedByTheFoldersAndWebSitesRefresh()
        {
            // A second store on the same database stands in for another client adding a website.
            Reopened().WebSiteAdd(new Website { Title = "Staff site", Url = "http://intranet.local/" });

            // The refresh reads the database again, so the live store lists the website it never
            // added itself.
            Builder.CoordinatorDataStore.WebSiteFoldersAndWebSitesRefresh();

            Assert.Contains(Builder.CoordinatorDataStore.WebSites, w => w.Title == "Staff site");
        }

        [Fact]
        public void MapFolder_AtTheTopLevel_IsRenamed_AndKeptByTheNextRefresh()
        {
            var folder = new MapFolder { Title = "Site maps" };
            Builder.CoordinatorDataStore.MapFolderAdd(folder);

            // The title is changed on the object, written with MapFolderUpdate, and the refresh
            // must read back that title, not an older one.
            folder.Title = "Campus maps";
            Builder.CoordinatorDataStore.MapFolderUpdate(folder);
            Builder.CoordinatorDataStore.MapFoldersRefresh();

            Assert.Equal("Campus maps", Builder.CoordinatorDataStore.MapFolders.Single(f => f.Id == folder.Id).Title);
        }

        [Fact]
        public void StorageCalculator_OneCameraAtTheDefaultStream_TakesItsBitRateForADay()
        {
            var calculator = new DeviceManager.StorageCalculatorControl();
            // With no devices the calculator is expected to hold a single default camera row.
            calculator.LoadData((List<DeviceManager.Device>)null);

            DeviceManager.CameraParameters camera = calculator.CameraParameters.Single();
            // A day's storage is kilobits per second times 86400 seconds, over 8 bits and 1000000
            // kilobytes per gigabyte; 4096 kbps gives 44.237 GB, compared to three decimal places.
            Assert.Equal(camera.BitRateKbps * 86400.0 / 8 / 1000000, camera.StoragePerDayGb, 3);
            Assert.True(camera.StoragePerDayGb > 0);
        }

        /// Runs the job and waits for the modal dialog it opens, which the user's act closes.
        private static Form RunUntilDialog(Action job, Action<Form> act)
        {
            Form shown = null;
            // The timer ticks every 100 ms, also inside the modal loop of a job blocked in
            // ShowDialog, and picks up the first visible modal form.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (shown != null)
                {
                    // Stopped before acting, so a slow act cannot be reached by a second tick
                    // while the same dialog is still open.
                    timer.Stop();
                    act(shown);
                }
            };
            timer.Start();
            try
            {
                job();
                // If the dialog opens only after the job returns, this pumps messages until the
                // timer has found it, or fails after 15 seconds.
                Wait(() => shown != null);
            }
            finally
            {
                // Stopped in finally too, so a failed job leaves no timer acting on later tests'
                // dialogs.
                timer.Stop();
            }
            // Returned after the act has closed it, so callers can still read its text or fields.
            return shown;
        }

        private static void Wait(Func<bool> done)
        {
            // Every wait in this class pumps window messages for at most 15 seconds.
            ClientMachine.WaitUntil(done, 15);
        }

        [Fact]
        public void ConfigureDevice_OpensTheSimulatorsConfiguration_AndAChangedTitleIsStored()
        {
            Device device = AddDevice("Configured recorder");

            RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceConfigure(null, device), form =>
            {
                // The configuration dialog is expected to hold a single text box with the
                // simulator's configuration; the first camera's quoted title is replaced in it.
                TextBox text = All<TextBox>(form).Single();
                Assert.Contains("Camera 01", text.Text);
                text.Text = text.Text.Replace("\"Camera 01\"", "\"Lobby\"");
                All<Button>(form).Single(b => b.Text == "OK").PerformClick();
            });

            // Polls a reopened store until the camera titled Lobby appears, so the change went
            // through the recorder and back into the database.
            Wait(() => Reopened().Devices.Single(d => d.Title == "Configured recorder").Cameras.Any(c => c.Title == "Lobby"));
        }

        [Fact]
        public void DeviceReport_OpensTheReportOfTheDevice_AndIsFreeAgainWhenClosed()
        {
            Device device = AddDevice("Reported recorder");

            Form report = RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceRunReport(null, device), form => form.Close());

            Assert.Contains("Reported recorder", report.Text);
            // The report coordinator must be free again once the report window is closed.
            Wait(() => !Builder.CoordinatorDeviceReport.IsBusy);
        }

        [Fact]
        public void AddressBook_DeletedDevicesImportedFromCsv_AreBackWithTheirCamerasInTheTree_AlsoAfterARestart()
        {
            AddDevice("Address book recorder");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            new AddressBookExport(file).ExportToFile();
            // Every stored device is removed before the import, copied into a list first because
            // removal changes the collection.
            foreach (Device device in Builder.CoordinatorDataStore.Devices.ToList())
            {
                Builder.CoordinatorNavigator.Navigator_DeviceRemoveSilently(device);
            }

            Builder.CoordinatorNavigator.DevicesAddressBookImport(file);

            Device imported = Builder.CoordinatorDataStore.Devices.Single(d => d.Title == "Address book recorder");
            // The device's tree node must have four camera children after the import.
            Assert.Equal(4, Builder.Navigator.DeviceNodeFind(imported).Nodes.Count);
            Device stored = Reopened().Devices.Single(d => d.Title == "Address book recorder");
            Assert.Equal(4, stored.Cameras.Count);
            // The device is stored as connected and its tag as verified, so it stays usable after
            // a restart.
            Assert.True(stored.IsConnected && ((DeviceInfo)stored.Tag).IsVerified);
        }

        [Fact]
        public void DeleteFolder_AsksForItByName_AndTakesItsNodeFromTheTree()
        {
            Builder.CoordinatorNavigator.Navigator_DevicesAddFolder(Builder.Navigator.TreeNodeDevices);
            // The folder just added is taken to be the selected node.
            TreeNode folder = Builder.Navigator.SelectedNode;

            Form question = RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceFolderDeleteFolder(folder, null),
                form => All<Button>(form).Single(b => b.Text == "Yes").PerformClick());

            // The question's text, read from the message box's private field, must contain the
            // folder's name.
            Assert.Contains(folder.Text, Field<string>(question, "msgbox_text"));
            Assert.DoesNotContain(folder, Builder.Navigator.TreeNodeDevices.Nodes.Cast<TreeNode>());
        }

        [Fact]
        public void UpdateFolder_MovedUnderAFolderWithoutANode_KeepsItsNode()
        {
            Builder.CoordinatorNavigator.Navigator_DevicesAddFolder(Builder.Navigator.TreeNodeDevices);
            TreeNode folder = Builder.Navigator.SelectedNode;
            var deviceFolder = (DeviceFolder)folder.Tag;
            // A parent with an id 1000 above the folder's own has no node in the tree.
            deviceFolder.Parent = new DeviceFolder { Id = deviceFolder.Id + 1000, Title = "Not in the tree" };

            // The folder must keep its node at the top level instead of losing it when its parent
            // is not in the tree.
            Builder.Navigator.DeviceFolderUpdate(deviceFolder);

            Assert.Contains(folder, Builder.Navigator.TreeNodeDevices.Nodes.Cast<TreeNode>());
        }

        [Fact]
        public void AddEncoder_ToTheNetworkRecorder_IsStoredWithItsCamera()
        {
            Device recorder = AddDevice("Encoder recorder");

            RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_EncoderAdd(Builder.Navigator.DeviceNodeFind(recorder.Id), recorder), form =>
            {
                // The encoder's connection control is expected once in the dialog; it gets the
                // simulator's address, the fixture's port and password 1234.
                EncoderAddUi connection = All<EncoderAddUi>(form).Single();
                connection.EncoderTitle = "Lobby encoder";
                connection.EncoderAddress = "127.0.0.1";
                connection.EncoderPort = _fixture.RecorderPort;
                connection.EncoderPassword = "1234";
                All<Button>(form).Single(b => b.Text == "OK").PerformClick();
            });

            // Passes once the reopened store lists the encoder with exactly one camera.
            Wait(() => Reopened().Devices.Single(d => d.Title == "Encoder recorder").Encoders.Any(e => e.Title == "Lobby encoder" && e.Cameras.Count == 1));
        }

        [Fact]
        public void UploadFirmwareNow_ReachesTheRecorder_AndItsNewVersionIsStored()
        {
            Device device = AddDevice("Upgraded recorder");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bin");
            // The file starts with the simulator's firmware header, so the recorder accepts it as
            // version V2.0.0.
            File.WriteAllText(file, "SIMRECORDER-FIRMWARE V2.0.0\nimage\n");

            RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceUploadFirmware(null, device), form =>
            {
                All<TextBox>(form).Single().Text = file;
                All<Button>(form).Single(b => b.Name == "buttonUploadNow").PerformClick();
            });

            // Passes once the reopened store holds the new firmware version for the device.
            Wait(() => Reopened().Devices.Single(d => d.Title == "Upgraded recorder").FirmwareVersion == "V2.0.0");
        }

        /// Runs the job, which takes the device offline, with the server started: its 30 s ping finds it again.
        private void BackOnlineAtTheNextPing(Device device, Action job)
        {
            // Started here because only the server's ping, every 30 seconds, brings the device
            // back online.
            _fixture.StartServer();
            try
            {
                job();
                // The job must first take the device offline within 15 seconds.
                Wait(() => !device.IsConnected);

                // Waits up to 45 seconds, more than one 30-second ping period, for both the device
                // object and the store to report it connected.
                ClientMachine.WaitUntil(() => device.IsConnected && Builder.CoordinatorDataStore.GetConnectedStatus(device.Id), 45);
            }
            finally
            {
                // The server's stop waits for its dispatcher, which may be handing a ping result to this thread.
                var stop = new Thread(Builder.CoordinatorServer.Stop);
                // Wait keeps pumping this thread's messages while the stop thread runs, so
                // anything the dispatcher hands to this thread can be delivered and the stop can
                // finish.
                stop.Start();
                Wait(() => !stop.IsAlive);
            }
        }

        [Fact]
        public void UploadConfig_TheDeviceIsBackOnlineAtTheNextPing()
        {
            Device device = AddDevice("Reconfigured recorder");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            // Four channel elements numbered 0 to 3; for n = 0 the element reads Channel
            // Number='0' Title='Camera 0'.
            File.WriteAllText(file, "<Configuration>" + string.Concat(Enumerable.Range(0, 4).Select(n => string.Format("<Channel Number='{0}' Title='Camera {0}' />", n))) + "</Configuration>");

            // The menu's file dialog, given the file as the user types it.
            BackOnlineAtTheNextPing(device, () => RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceConfigurationUpload(null, device), form =>
            {
                // The file name box of the open dialog is its combo box with the DropDown style.
                All<ComboBox>(form).Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                All<Button>(form).Single(b => b.Text == "Open").PerformClick();
            }));
        }

        [Fact]
        public void UploadFirmware_RefusedByTheRecorder_TheDeviceIsBackOnlineAtTheNextPing()
        {
            Device device = AddDevice("Refused firmware recorder");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bin");
            // Without the firmware header line, the recorder refuses this file.
            File.WriteAllText(file, "no firmware\n");

            BackOnlineAtTheNextPing(device, () => RunUntilDialog(() => Builder.CoordinatorNavigator.Navigator_DeviceUploadFirmware(null, device), form =>
            {
                All<TextBox>(form).Single().Text = file;
                All<Button>(form).Single(b => b.Name == "buttonUploadNow").PerformClick();
            }));
        }

        private static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            // Collects matching direct children first, then the matches in each child's subtree at
            // any depth; callers rely on Single, so a dialog with two such controls fails the
            // test.
            return parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().SelectMany(All<T>));
        }
    }
}
