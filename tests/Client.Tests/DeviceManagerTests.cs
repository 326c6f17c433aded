/*
 * Exercises the Device Manager against recorder simulators that run as separate processes:
 * discovery, credentials, activation, password and address changes, firmware upload, the recording
 * wizard's camera upload, the Hikvision and Axis discovery drivers, and the storage calculator
 * row. Each test gets a free port, starts an active and an inactive simulator on it at two
 * loopback addresses, and kills both in Dispose. Discovered polls the shared
 * CoordinatorDeviceManager from DeviceManager.Builder until a simulator shows up, then sets the
 * credentials that later calls send. Most waits sleep in 100 ms steps, so a loop limit of 50 means
 * 5 seconds.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceManager;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// The Device Manager's jobs on two simulated recorders (127.0.0.2 active, 127.0.0.3 inactive).
    public class DeviceManagerTests : IClassFixture<DeviceTreeFixture>, IDisposable
    {
        private readonly Process _active;
        private readonly Process _inactive;
        /// <summary>
        /// xunit builds a new instance for each test, so each test gets its own port, and both
        /// simulators share it on different loopback addresses.
        /// </summary>
        private readonly int _port = DeviceTreeFixture.FreePort();

        /// <summary>
        /// The class fixture is not read here; xunit builds one DeviceTreeFixture and shares it
        /// across this class's tests.
        /// </summary>
        public DeviceManagerTests(DeviceTreeFixture fixture)
        {
            _active = DeviceTreeFixture.StartRecorder("127.0.0.2", _port, "--password 1234 --reset-key 9999");
            _inactive = DeviceTreeFixture.StartRecorder("127.0.0.3", _port, "--password x --inactive");
        }

        public void Dispose()
        {
            // Killed after every test, so the next test's simulators can start on their own new
            // port without stale state.
            _active.Kill();
            _inactive.Kill();
        }

        /// The device found at the address, with user admin and the password given.
        private Device Discovered(string address, string password)
        {
            // The manager is static on DeviceManager.Builder, so the device list can keep entries
            // from earlier tests; the filter by address and this test's port picks the current
            // simulator.
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            manager.StartListening();
            // Up to 50 tries of 100 ms, so a simulator that is not listed within about 5 seconds
            // fails the test with a TimeoutException.
            for (int i = 0; i < 50; i++)
            {
                Device device = manager.Devices.FirstOrDefault(d => d.IPAddress == address && d.Port == _port);
                if (device != null)
                {
                    // The credentials are set on the listed Device object itself, so every later
                    // manager call on it sends them.
                    device.Username = "admin";
                    device.Password = password;
                    return device;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(address + " not discovered");
        }

        [Fact]
        public void Discovery_ListsTheSimulatorsAndTellsAWrongPassword()
        {
            Device active = Discovered("127.0.0.2", "wrong");
            // A null password is enough here: the test only reads the Activated flag of the
            // inactive simulator.
            Device inactive = Discovered("127.0.0.3", null);
            Assert.Equal(DeviceType.Recorder, active.Type);
            Assert.Equal("V1.0.0", active.Firmware);
            Assert.False(inactive.Activated);
            // With the wrong password the check returns false and also marks the device's status
            // as InvalidCredentials, which the next line asserts.
            Assert.False(DeviceManager.Builder.CoordinatorDeviceManager.TestCredentials(active));
            Assert.Equal(DeviceStatus.InvalidCredentials, active.Status);
        }

        [Fact]
        public void ActivateResetAndChangePassword_TheDeviceTakesTheNewPassword()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            Device inactive = Discovered("127.0.0.3", string.Empty);
            // Activation with the empty password is expected to fail; only the second try, with a
            // non-empty password, activates the simulator.
            Assert.False(manager.ActivateDevice(inactive));
            inactive.Password = "first1";
            Assert.True(manager.ActivateDevice(inactive));
            Assert.True(manager.TestCredentials(inactive));

            Device active = Discovered("127.0.0.2", "1234");
            Assert.True(manager.ChangePassword(active, "5678"));
            // A separate Device with the new password proves the recorder accepted the change,
            // rather than relying on what the listed object now holds.
            Assert.True(manager.TestCredentials(new Device { IPAddress = "127.0.0.2", Port = _port, Username = "admin", Password = "5678" }));

            // 9999 is the reset key this simulator was started with; after the reset the
            // credentials carried by the listed object no longer log in.
            Assert.True(manager.PasswordReset(active, "9999"));
            Assert.False(manager.TestCredentials(active));
        }

        /// A new password longer than the recorder's sixteen-byte field is not set, and the change is reported failed.
        [Fact]
        public void ChangePassword_LongerThanTheDeviceTakes_IsReportedFailed()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            Device active = Discovered("127.0.0.2", "1234");
            // "seventeen-letters" is 17 characters: nine for seventeen, one hyphen and seven for
            // letters, one more than the field holds.
            Assert.False(manager.ChangePassword(active, "seventeen-letters"));
            // The old password 1234 still logs in, so the refused change left the recorder as it
            // was.
            Assert.True(manager.TestCredentials(active));
        }

        [Fact]
        public void ChangeNetworkSettings_TheRecorderAnswersOnItsNewAddressAndReboots()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            Device device = Discovered("127.0.0.2", "1234");
            // The new address and a new free port are written onto the listed device before the
            // call, because ChangeIpForDevice sends the values the object holds.
            device.IPAddress = "127.0.0.5";
            device.Port = DeviceTreeFixture.FreePort();
            Assert.True(manager.ChangeIpForDevice(device));
            // Waits up to 5 seconds for the simulator to listen on its new address before the
            // reboot is sent there.
            for (int i = 0; i < 50 && !DeviceTreeFixture.Listening("127.0.0.5", device.Port); i++)
            {
                Thread.Sleep(100);
            }
            manager.RebootDevice(device);
            Assert.Equal(DeviceStatus.SuccessIpChange, device.Status);
        }

        /// A change of address that the recorder refuses leaves the discovery list's row as it was.
        [Fact]
        public void DiscoveryListChangeAddress_WithAWrongPassword_KeepsTheRow()
        {
            Device device = Discovered("127.0.0.2", "wrong");
            var form = DeviceManager.Builder.FormDeviceDiscovery;
            // The list view is private to the form and is read through reflection.
            var list = Field<ListView>(form, "listViewDevices");
            // The row is found again by its Tag each time rather than kept, so the final check
            // reads whichever item stands for the device after the attempt.
            Func<ListViewItem> row = () => list.Items.Cast<ListViewItem>().First(i => i.Tag == device);
            form.Show();
            form.UpdateListTruNav();
            row().Selected = true;
            // Text of the row's third column before the change, compared at the end.
            string shown = row().SubItems[2].Text;
            // menuChangeNetwork_Click shows modal dialogs and does not return until they close;
            // this Windows Forms timer keeps ticking inside their message loop and answers them.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // The address editor gets a new address and this test's port; every visible
                    // modal dialog, editor or message, is then accepted with OK.
                    if (dialog is FenvoBex.TruNav.Client.FormEditText edit)
                    {
                        edit.TextToEdit = "127.0.0.9:" + _port;
                    }
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            Call(form, "menuChangeNetwork_Click", null, EventArgs.Empty);
            // Stopped once the handler returns, so it cannot answer dialogs opened by later tests.
            timer.Stop();
            form.Hide();
            Assert.Equal(shown, row().SubItems[2].Text);
        }

        [Fact]
        public void FirmwareUpload_TheRecorderRunsTheNewVersion()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            Device device = Discovered("127.0.0.2", "1234");
            string file = System.IO.Path.GetTempFileName();
            // A text file starting with the simulator's firmware header line and version V2.0.0
            // stands in for the image the recorder takes.
            System.IO.File.WriteAllText(file, "SIMRECORDER-FIRMWARE V2.0.0\n");
            // Makes SynchronizationContext.Current a Windows Forms context on this thread when the
            // upload starts.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            manager.FirmwareUpload(new FirmwareTask { Device = device, FirmwarePath = file });
            // The list's firmware column shows what the device reports once it is back from its reboot.
            for (int i = 0; i < 600 && device.Firmware == "V1.0.0"; i++)
            {
                Thread.Sleep(100);
            }
            // The simulator reports the new version followed by a build stamp in yyMMdd form of
            // today's date.
            Assert.Equal("V2.0.0 build " + DateTime.Today.ToString("yyMMdd"), device.Firmware);
        }

        /// The recording wizard's summary (past its licence check) adding the IP camera Door of the workbook's
        /// channel 1 to a recorder started with the options, on the channel given (from 0).
        private void WizardSummary(string address, string options, int channel, Action check)
        {
            // A third simulator, on its own address and this test's port, so the wizard's upload
            // does not touch the two started by the constructor.
            Process process = DeviceTreeFixture.StartRecorder(address, _port, options);
            try
            {
                Device recorder = Discovered(address, "1234");
                var calculator = new StorageCalculatorControl();
                calculator.LoadData(recorder, new System.Collections.Generic.List<Device> { new Device { IPAddress = "127.0.0.7", HttpPort = 80 } });
                // The row's name box is private; the name Door is typed into it and then written
                // into the workbook.
                Field<TextBox>(calculator.CameraParameters[0], "TextBoxCameraName").Text = "Door";
                // The workbook saved here is the file the upload below reads.
                string file = calculator.SaveToExcelFile(System.IO.Path.GetTempFileName());
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // The upload call is expected to return null for this workbook.
                Assert.Null(DeviceManager.Builder.CoordinatorDeviceManager.DeviceUploadIpCameraInfo(recorder, file, true));
                Func<string> info = () => IsApi.GetDeviceInfo(address, _port, "admin", "1234", false).Notes;
                // Polls the device's notes for up to 90 seconds until the channel line carries
                // Door; the 0-based channel number is part of the key, e.g. channel 4 is matched
                // as channel.4=Door.
                for (int i = 0; i < 900 && !info().Contains("channel." + channel + "=Door"); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Contains("ip." + channel + "=127.0.0.7", info());
                Assert.Contains("channel." + channel + "=Door", info());
                check();
            }
            finally
            {
                // The extra simulator is killed even when an assertion fails, since Dispose only
                // stops the two from the constructor.
                process.Kill();
            }
        }

        [Fact]
        public void WizardSummary_OnAnNvr_PutsTheIpCameraOnItsWorkbookChannel()
        {
            // On an NVR model the IP camera is expected on channel 0, and nothing further is
            // checked.
            WizardSummary("127.0.0.8", "--password 1234", 0, () => { });
        }

        [Fact]
        public void WizardSummary_AddsTheIpCameraSwitchesAnAnalogOneOffAndSetsItsTitle()
        {
            // With the HikHDDvr model the IP camera is expected on channel 4, after the analog
            // ones.
            WizardSummary("127.0.0.6", "--password 1234 --model HikHDDvr", 4, () =>
            {
                using (var client = new System.Net.Sockets.TcpClient("127.0.0.6", _port))
                using (var stream = client.GetStream())
                {
                    // The request is "=admin =1234 CONFIG-GET" plus a newline, 6 + 1 + 5 + 1 + 10
                    // + 1 = 24 bytes, so the count covers the whole string.
                    stream.Write(System.Text.Encoding.UTF8.GetBytes("=admin =1234 CONFIG-GET\n"), 0, 24);
                    // Reads the configuration until the simulator closes the connection, and
                    // checks that the analog channel titled Camera 04 is now disabled.
                    Assert.Contains("Title=\"Camera 04\" Resolution=\"704x480\" FrameRate=\"5\" Enabled=\"false\"", new System.IO.StreamReader(stream).ReadToEnd());
                }
            });
        }

        /// What Add device from list and the device network tool send and list.
        [Fact]
        public void DiscoveryDriver_FindsTheSimulatorsAsLorreriaRecorders()
        {
            // A concurrent bag, so HardwareFound can add from the driver's threads while this loop
            // counts.
            var found = new System.Collections.Concurrent.ConcurrentBag<FenvoBex.TruNav.Client.HardwareInfo>();
            var driver = new FenvoBex.TruNav.Client.Hikvision();
            driver.HardwareFound += found.Add;
            driver.SendProbeMessage();
            // Waits up to 5 seconds for two answers on this test's port, one from each simulator,
            // pumping messages between checks.
            for (int i = 0; i < 50 && found.Count(h => h.Port == _port) < 2; i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            driver.Dispose();
            var recorder = found.First(h => h.Port == _port && h.IpAddress.ToString() == "127.0.0.3");
            Assert.True(recorder.IsVideoRecorder);
            Assert.Equal(FenvoBex.TruNav.EquipmentManufacturer.Lorreria, recorder.Manufacturer);
            Assert.Equal("SIM-HikNvr", recorder.Model);
        }

        /// An Axis camera's mDNS reply (PTR, then its SRV and A records), its parameters asked by HTTP and answered
        /// in CRLF lines.
        [Fact]
        public void AxisDiscovery_ReportsTheCameraWithItsSubnetMaskAndFirmware()
        {
            int port = DeviceTreeFixture.FreePort();
            var camera = new System.Net.HttpListener();
            camera.Prefixes.Add("http://127.0.0.1:" + port + "/");
            camera.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                var context = camera.GetContext();
                // Answers one request; the firmware and subnet mask lines, ended by CRLF, come
                // only when the request body asks for Network.eth0.SubnetMask, otherwise the body
                // is empty.
                bool asked = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd().Contains("Network.eth0.SubnetMask");
                byte[] answer = System.Text.Encoding.ASCII.GetBytes(asked ? "Properties.Firmware.Version=5.40.9\r\nNetwork.eth0.SubnetMask=255.255.255.0\r\n" : string.Empty);
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            });
            // Encodes a name given as labels split by '|' in DNS form: each label prefixed by its
            // length, then a zero byte, e.g. _axis-video|_tcp|local becomes 11 _axis-video 4 _tcp
            // 5 local 0.
            Func<string, byte[]> name = n => n.Split('|').SelectMany(l => new[] { (byte)l.Length }.Concat(System.Text.Encoding.ASCII.GetBytes(l))).Concat(new byte[] { 0 }).ToArray();
            // A resource record: the encoded name, a two-byte type, class 1, a TTL of 120, a
            // two-byte data length, then the data; the lengths go in the low byte only.
            Func<string, int, byte[], byte[]> record = (n, type, data) => name(n).Concat(new byte[] { 0, (byte)type, 0, 1, 0, 0, 0, 120, 0, (byte)data.Length }).Concat(data).ToArray();
            string service = "AXIS M1031 - 00408C123456|_axis-video|_tcp|local";
            // Record types 12, 33 and 1 are PTR, SRV and A; the SRV data holds priority and weight
            // 0, then the port big-endian (port 50000 gives 195, 80), then the root name as a
            // single zero byte.
            byte[] reply = new byte[] { 0, 0, 0x84, 0, 0, 0, 0, 1, 0, 0, 0, 2 }.Concat(record("_axis-video|_tcp|local", 12, name(service)))
                .Concat(record(service, 33, new byte[] { 0, 0, 0, 0, (byte)(port >> 8), (byte)port, 0 })).Concat(record(service, 1, new byte[] { 127, 0, 0, 1 })).ToArray();
            var found = new System.Collections.Generic.List<FenvoBex.TruNav.Client.HardwareInfo>();
            var axis = new FenvoBex.TruNav.Client.Axis();
            axis.HardwareFound += found.Add;
            // The reply is handed straight to the driver as if from the mDNS port 5353 on
            // loopback, so no multicast traffic is needed.
            axis.ResponseReceived(new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, 5353), reply);
            axis.Dispose();
            camera.Stop();
            Assert.Equal("255.255.255.0", found.Single().SubnetMask.ToString());
            Assert.Equal("5.40.9", found.Single().FirmwareVersion);
        }

        [Fact]
        public void StorageCalculatorRow_ShowsTheFailurePictureThenTheSnapshotOfTheTypedRecorder()
        {
            // This simulator listens on port 8000 instead of this test's port, so the row can
            // reach the address typed into it.
            Process recorder = DeviceTreeFixture.StartRecorder("127.0.0.4", 8000, "--password 1234");
            try
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                var calculator = DeviceManager.Builder.FormStorageCalculator;
                calculator.LoadData(null);
                CameraParameters row = Field<StorageCalculatorControl>(calculator, "storageCalculator").CameraParameters.First();
                row.IpAddress = "127.0.0.4";
                row.Username = "admin";
                var password = Field<TextBox>(row, "textBoxPassword");
                row.Password = "wrong";
                // OnLeave is protected, so leaving the password box is raised through reflection;
                // this is what starts the row's attempt.
                Call(password, "OnLeave", EventArgs.Empty);
                // A refused login shows the failure picture.
                ClientMachine.WaitUntil(() => Field<PictureBox>(row, "pictureBoxThumbnail").Image != null, 30);
                Assert.Null(row._snapShot);
                // Changing the password and leaving the box again starts a new attempt that is
                // expected to succeed.
                row.Password = "1234";
                Call(password, "OnLeave", EventArgs.Empty);
                // The row's worker keeps the snapshot it got.
                ClientMachine.WaitUntil(() => row._snapShot != null, 30);
                // 704 is the width of the snapshot the simulator serves.
                Assert.Equal(704, row._snapShot.Width);
            }
            finally
            {
                recorder.Kill();
            }
        }

        [Fact]
        public void FirmwareDownloadComplete_ReachesItsHandler()
        {
            var manager = DeviceManager.Builder.CoordinatorDeviceManager;
            string completed = null;
            // The handler only keeps the path it is given, so the assertion shows the event
            // reached it.
            CoordinatorDeviceManager.DeviceFirmwareDownloadProgressHandler handler = (path, percent) => completed = path;
            manager.FirmwareDownloadComplete += handler;
            try
            {
                // The private raise method is invoked through reflection with a 100 percent
                // progress value.
                Call(manager, "FireFirmewareDownloadComplete", new Firmware { Path = "Recorders/V2.0.0/fw.dav" }, 100);
            }
            finally
            {
                // Removed in finally because the manager is shared through DeviceManager.Builder
                // and would otherwise keep this handler for later tests.
                manager.FirmwareDownloadComplete -= handler;
            }
            Assert.Equal("Recorders/V2.0.0/fw.dav", completed);
        }

        /// A hardware address that is empty (not the None instance) or not six bytes long.
        [Fact]
        public void MacAddressText_OfAnEmptyOrEightByteAddress()
        {
            Assert.Equal("<none>", FenvoBex.TruNav.Client.Driver.FormattedMacAddress(new System.Net.NetworkInformation.PhysicalAddress(new byte[0])));
            // An eight-byte address keeps all eight bytes, in lower case and separated by hyphens.
            Assert.Equal("00-1a-2b-3c-4d-5e-6f-70", FenvoBex.TruNav.Client.CoordinatorDevicesDiscovered.FormattedMacAddress(System.Net.NetworkInformation.PhysicalAddress.Parse("001A2B3C4D5E6F70")));
        }
    }
}
