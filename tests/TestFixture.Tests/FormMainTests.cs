/*
 * Exercises the test fixture's main form one feature at a time against a simulated recorder. xUnit
 * builds a new instance for each test, so each test gets its own recorder process on a free port
 * and an empty device file, and Dispose removes both. Every test body runs through OnUiThread and
 * opens the form with Start. Most tests add a device for that recorder and show its first camera
 * live. They reach private controls and handlers by name through Field and Call, and poll with
 * PumpUntil until the expected state arrives. Each test body ends by closing the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using Xunit;
using static TestFixture.Tests.Harness;

namespace TestFixture.Tests
{
    /// One test a job of the test fixture, through its main form.
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// One free port per test. The same number serves the device, the simulator's events and
        /// the discovery scan.
        /// </summary>
        private readonly int _port = FreePort();
        private readonly Process _recorder;

        public FormMainTests()
        {
            // File.Delete raises no error when the file is missing, so a first run starts the same
            // way as a run after an earlier test.
            File.Delete(DevicesFile);
            _recorder = StartRecorder(_port);
        }

        public void Dispose()
        {
            // The device file is removed too, so the next test's form starts with no devices.
            _recorder.Kill();
            _recorder.Dispose();
            File.Delete(DevicesFile);
        }

        [Fact]
        public void Start_RefusesAWrongPasswordAndOpensWithTheRightOne()
        {
            OnUiThread(() =>
            {
                string refusal = null;
                // A WinForms timer ticks on this UI thread, also while Start waits on the password
                // dialog. Every 100 ms it looks for the dialog showing an error and keeps only the
                // first text seen.
                var watch = new Timer { Interval = 100 };
                watch.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<FormPassword>().FirstOrDefault();
                    if (dialog != null && dialog.Controls["labelError"].Text != "") refusal = refusal ?? dialog.Controls["labelError"].Text;
                };
                watch.Start();
                // Start gets the wrong password and then the right one, and the form must open
                // after the refusal.
                var formMain = Start("wrong", Password);
                watch.Stop();

                Assert.Equal("Wrong password.", refusal);
                Assert.True(formMain.Visible);
                formMain.Close();
            });
        }

        [Fact]
        public void DeviceAdd_IsSavedConnectsComesBackAfterARestartAndIsDeleted()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var device = NewDevice(_port);
                // The form's handlers add the device and connect it; once connected, this
                // recorder's device has two cameras.
                Call(formMain, "AddTestDeviceToTestFixture", device);
                Call(formMain, "Connect", device);
                Assert.Equal(2, formMain.navigator.AllDevices.Single().Cameras.Count);
                formMain.Close();

                // A second Start reads the device back from the device file.
                formMain = Start(Password);
                var deviceMenu = Field<ToolStripMenuItem>(formMain, "deviceToolStripMenuItem");
                // The model's submenu lists the saved device as its first entry. That entry's
                // first item connects the device and its second deletes it.
                var entry = (ToolStripMenuItem)((ToolStripMenuItem)deviceMenu.DropDownItems["HikNvrToolStripMenuItem"]).DropDownItems[0];
                entry.DropDownItems[0].PerformClick();
                Assert.True(formMain.navigator.AllDevices.Single().IsConnected);

                // The delete asks for a confirmation; Answer gets its caption and OK for the time
                // of the click.
                using (Answer("Delete Device", "OK"))
                {
                    entry.DropDownItems[1].PerformClick();
                }
                // After the delete, the device file has no TestDevice element left.
                Assert.DoesNotContain("<TestDevice>", File.ReadAllText(DevicesFile));
                formMain.Close();
            });
        }

        [Fact]
        public void LiveTile_ShowsTheCameraAndItsTime()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var video = ConnectAndShowLive(formMain, NewDevice(_port));

                var player = formMain.videoTiledPanel.VideoPlayers.Single();
                Assert.Same(video, player.Video);
                Assert.True(video.IsLive);
                // The tile's time must come within 10 seconds of the local clock while PumpUntil
                // polls.
                Assert.True(PumpUntil(() => Math.Abs((player.DateTime - DateTime.Now).TotalSeconds) < 10));
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_SeeksPausesStepsAndSwitchesStreamAndBandwidth()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var video = ConnectAndShowLive(formMain, NewDevice(_port));
                var playback = Field<Playback>(formMain, "playback");
                var hal = Field<HalFacade>(formMain, "_hal");

                // Releasing the time line two hours back seeks there and plays.
                Field<TrackBar>(playback, "trackBarTimeLine").Value = 600;
                // Setting Value alone raises no mouse event, so the handler is called directly.
                // With each unit 36 seconds and 800 as now, 600 is 200 × 36 = 7200 seconds, two
                // hours back.
                Call(playback, "trackBarTimeLine_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // Playback counts as reached once the video is no longer live and the HAL's time
                // is within two minutes of two hours ago.
                Assert.True(PumpUntil(() => !video.IsLive && Math.Abs((hal.VideoGetTime(video) - DateTime.Now.AddHours(-2)).TotalMinutes) < 2));

                Field<Button>(playback, "buttonPause").PerformClick();
                Assert.True(PumpUntil(() => video.State == VideoState.PlaybackPause));
                var paused = hal.VideoGetTime(video);
                Field<Button>(playback, "buttonFrameAdvance").PerformClick();
                // Frame advance while paused must move the video's time past the paused time.
                Assert.True(PumpUntil(() => hal.VideoGetTime(video) > paused));

                Field<Button>(playback, "buttonForward").PerformClick();
                Assert.True(PumpUntil(() => video.State == VideoState.PlaybackFastForward));

                Field<CheckBox>(playback, "checkBoxLowBandwidth").Checked = true;
                Field<CheckBox>(playback, "checkBoxUseAlternateStream").Checked = true;
                // Checking low bandwidth turns IsBandwidthHigh off, and the alternate-stream box
                // turns IsAlternateStream on, both at once.
                Assert.False(video.IsBandwidthHigh);
                Assert.True(video.IsAlternateStream);
                formMain.Close();
            });
        }

        [Fact]
        public void StreamsTab_WritesThePacketsAndTheSnapshotToFilesInTheDefaultFolder()
        {
            // The default c:\temp.
            var folder = "/temp";
            Directory.CreateDirectory(folder);
            try
            {
                OnUiThread(() =>
                {
                    var formMain = OpenTab("Streams");
                    var streams = Field<Streams>(formMain, "streams");

                    Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    // Answer covers a box captioned ERROR during this step. The wait ends once a
                    // non-empty .h264 packet file exists in the folder.
                    using (Answer("ERROR", "OK"))
                    {
                        Field<Button>(streams, "buttonStreamPacketEnable").PerformClick();
                        Assert.True(PumpUntil(() => Directory.GetFiles(folder, "Packet *.h264").Any(f => new FileInfo(f).Length > 0)));
                    }
                    // button1 takes the snapshot, and exactly one bitmap must appear.
                    Field<Button>(streams, "button1").PerformClick();
                    Assert.Single(Directory.GetFiles(folder, "Snapshot *.bmp"));
                    formMain.Close();
                });
            }
            finally
            {
                // Only the Packet and Snapshot files are removed; the folder stays.
                foreach (var file in Directory.GetFiles(folder, "Packet *").Concat(Directory.GetFiles(folder, "Snapshot *"))) File.Delete(file);
            }
        }

        [Fact]
        public void NotificationsTab_ListsWhatTheDeviceSendsUntilStopped()
        {
            OnUiThread(() =>
            {
                var formMain = OpenTab("Notifications");
                var notifications = Field<Notifications>(formMain, "notification");
                var list = Field<ListView>(notifications, "listView");
                Field<CheckBox>(notifications, "checkBoxEnablePort").Checked = true;
                var port = Field<NumericUpDown>(notifications, "numericUpDownPort");
                // The first free port from 9000 to 9999 becomes the listening port.
                port.Value = Enumerable.Range(9000, 1000).First(p => IsFree(p));

                Field<RadioButton>(notifications, "radioButtonEnableNotificationsForSelectedDeviceType").Checked = true;
                // A condition that never holds, so PumpUntil only lets about a second of messages
                // be pumped before the event is sent.
                PumpUntil(() => false, 1000);
                Send(_port, "admin 1234 EVENT MotionDetected 1 Motion");
                Assert.True(PumpUntil(() => list.Items.Count == 1));
                // The notification type is read from the row's last column.
                Assert.Equal("MotionDetected", list.Items[0].SubItems[list.Items[0].SubItems.Count - 1].Text);

                Field<RadioButton>(notifications, "radioButtonDisableNotificationsForSelectedDeviceType").Checked = true;
                PumpUntil(() => false, 1000);
                Send(_port, "admin 1234 EVENT MotionDetected 1 Motion");
                // After disabling, the same event must add no row within two seconds.
                Assert.False(PumpUntil(() => list.Items.Count > 1, 2000));
                formMain.Close();
            });
        }

        [Fact]
        public void SearchTab_ListsTheRecordingsOfTheSelectedDevice()
        {
            OnUiThread(() =>
            {
                var formMain = OpenTab("Search");
                var search = Field<Search>(formMain, "search");

                Field<Button>(search, "buttonSearch").PerformClick();
                var results = Field<ListView>(search, "listViewResults");
                Assert.True(PumpUntil(() => results.Items.Count > 0));
                // Every listed recording must end within the last nine hours.
                Assert.All(results.Items.Cast<ListViewItem>(), item => Assert.True(((SearchResult)item.Tag).EndTime > DateTime.Now.AddHours(-9)));
                formMain.Close();
            });
        }

        [Fact]
        public void LocalRecordingTab_RecordsTheLiveVideoToTheDefaultFileAndPlaysIt()
        {
            // The default c:\temp\LocalRecording.vid.
            var file = "/temp/LocalRecording.vid";
            try
            {
                OnUiThread(() =>
                {
                    var formMain = OpenTab("LocalRecording");
                    var localRecording = Field<LocalRecording>(formMain, "localRecording");

                    Field<Button>(localRecording, "buttonStart").PerformClick();
                    // About a second and a half of live video is recorded.
                    PumpUntil(() => false, 1500);
                    Field<Button>(localRecording, "buttonStop").PerformClick();
                    Assert.True(new FileInfo(file).Length > 0);

                    Form player = null;
                    // buttonPlay is clicked after this timer starts, and the player is expected to
                    // be found and closed from a tick while the click is still running. If the
                    // click returned first, the timer would be disposed and player would stay
                    // null.
                    using (var timer = new Timer { Interval = 1500 })
                    {
                        timer.Tick += (sender, e) =>
                        {
                            player = Application.OpenForms.OfType<FormLocalFilePlayer>().FirstOrDefault();
                            if (player != null) player.Close();
                        };
                        timer.Start();
                        Field<Button>(localRecording, "buttonPlay").PerformClick();
                    }
                    Assert.NotNull(player);
                    Assert.Equal(string.Empty, Field<Label>(player, "labelStatus").Text);
                    formMain.Close();
                });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OtherTab_ShowsTheDiagnosticsOfTheSelectedDevice()
        {
            OnUiThread(() =>
            {
                var formMain = OpenTab("Other");
                var other = Field<Other>(formMain, "other");

                Field<Button>(other, "buttonDiagnostics").PerformClick();
                var result = Field<TextBox>(other, "textBoxResult");
                Assert.True(PumpUntil(() => result.Text.StartsWith("Diagnostics of Sim: model ")));
                formMain.Close();
            });
        }

        [Fact]
        public void VideoProtectionTab_ProtectsTheCheckedCameras()
        {
            OnUiThread(() =>
            {
                var formMain = OpenTab("VideoProtection");
                var protection = Field<VideoProtection>(formMain, "videoProtection");

                // Index 1 is the second camera, which the result lists as Camera 02.
                Field<CheckedListBox>(protection, "checkedListBoxCameras").SetItemChecked(1, true);
                Field<Button>(protection, "buttonProtect").PerformClick();
                var results = Field<ListView>(protection, "listViewResults");
                Assert.True(PumpUntil(() => results.Items.Count == 1));
                Assert.Equal(new[] { "Protected", "Camera 02" }, new[] { results.Items[0].Text, results.Items[0].SubItems[1].Text });
                formMain.Close();
            });
        }

        [Fact]
        public void AutoDiscoveryTab_FindsTheRecorderOnItsPort()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                // The tab page's field name is used as spelled.
                Field<TabControl>(formMain, "tabControlMain").SelectedTab = Field<TabPage>(formMain, "tabPageAutoDisovery");
                var discovery = Field<Tabs.AutoDiscovery>(formMain, "autoDiscovery");
                Field<NumericUpDown>(discovery, "numericUpDownCount").Value = 2;
                Field<NumericUpDown>(discovery, "numericUpDownPort").Value = _port;

                Field<Button>(discovery, "buttonStart").PerformClick();
                var found = Field<ListView>(discovery, "listViewDevices");
                Assert.True(PumpUntil(() => found.Items.Count == 1));
                Assert.Equal("127.0.0.1", found.Items[0].Text);
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_ForwardStepsThroughItsSpeedsAndPlayResumes()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var video = ConnectAndShowLive(formMain, NewDevice(_port));
                var playback = Field<Playback>(formMain, "playback");
                // Minute 25 of the hour three hours ago lies within the minutes the simulator
                // records.
                Field<TrackBar>(playback, "trackBarTimeLine").Value = TrackBarValueAt(25);
                Call(playback, "trackBarTimeLine_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(PumpUntil(() => video.State == VideoState.Playback));

                var forward = Field<Button>(playback, "buttonForward");
                forward.PerformClick();
                var first = video.PlaybackSpeedIndex;
                forward.PerformClick();
                // Each Forward click moves to the next fast-forward speed and wraps: with 4
                // speeds, index 3 goes to 0.
                Assert.Equal((first + 1) % video.Camera.Device.Capabilities.PlaybackFastForwardSpeeds.Length, video.PlaybackSpeedIndex);
                // Play leaves fast forward for normal playback right away.
                Field<Button>(playback, "buttonPlay").PerformClick();
                Assert.Equal(VideoState.Playback, video.State);
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_PreviewOfATimeWithNothingRecordedRaisesNoError()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                ConnectAndShowLive(formMain, NewDevice(_port));
                Exception raised = null;
                // Any exception the HAL raises is kept for the assert below.
                Field<HalFacade>(formMain, "_hal").Exception += ex => raised = ex;

                // Minute 55 is outside the simulated minutes 0 to 50. The value is set without
                // MouseUp, so no seek is released.
                Field<TrackBar>(Field<Playback>(formMain, "playback"), "trackBarTimeLine").Value = TrackBarValueAt(55);
                Assert.False(PumpUntil(() => raised != null, 2000));
                formMain.Close();
            });
        }

        [Fact]
        public void CloseAllVideos_RemovesTheTilesOfTheDevice()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var device = NewDevice(_port);
                var video = ConnectAndShowLive(formMain, device);

                Call(formMain, "Navigator_DeviceCloseAllVideos", device);
                // No tile is left, and the live video is closed.
                Assert.Empty(formMain.videoTiledPanel.VideoPlayers);
                Assert.Equal(VideoState.Closed, video.State);
                formMain.Close();
            });
        }

        [Fact]
        public void LiveVideoAllCameras_OpensEachCameraOnce_AndCloseVideoClosesIt()
        {
            OnUiThread(() =>
            {
                var formMain = Start(Password);
                var device = NewDevice(_port);
                var video = ConnectAndShowLive(formMain, device);

                // The camera already live is not opened twice: the tiles' cameras must equal the
                // device's cameras, in order.
                Call(formMain, "Navigator_DeviceLiveVideoAllCameras", device);
                Assert.Equal(device.Cameras, formMain.videoTiledPanel.VideoPlayers.Select(player => player.Video.Camera));

                // Closing the first camera closes its video and leaves one tile, the other
                // camera's.
                Call(formMain, "Navigator_CameraClosed", video.Camera);
                Assert.Equal(VideoState.Closed, video.State);
                Assert.Single(formMain.videoTiledPanel.VideoPlayers);
                formMain.Close();
            });
        }

        [Fact]
        public void StreamsTab_WritesDecodedVideoAudioAndMetadataAndCloseKeepsTheTile()
        {
            // One folder per port under the system temp folder, removed with its files at the end.
            var folder = Path.Combine(Path.GetTempPath(), "TestFixtureRawStreams" + _port);
            Directory.CreateDirectory(folder);
            try
            {
                OnUiThread(() =>
                {
                    var formMain = OpenTab("Streams");
                    var video = formMain.Video;
                    var streams = Field<Streams>(formMain, "streams");
                    Field<TextBox>(streams, "textBoxFilePath").Text = folder;
                    Field<CheckBox>(streams, "checkBoxSaveToFile").Checked = true;

                    Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    Field<Button>(streams, "buttonStreamVideoEnable").PerformClick();
                    Field<Button>(streams, "buttonStreamAudioEnable").PerformClick();
                    Field<Button>(streams, "buttonStreamMetaDataEnable").PerformClick();
                    // The wait ends when both the audio and the metadata byte counters exceed
                    // zero.
                    Assert.True(PumpUntil(() => Field<int>(streams, "_audioByteCount") > 0 && Field<int>(streams, "_metaDataByteCount") > 0));

                    // Closing the stream closes its files.
                    Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    Func<string, long> written = pattern => Directory.GetFiles(folder, pattern).Sum(f => new FileInfo(f).Length);
                    Assert.True(written("Video *.yuv") > 0 && written("Audio *.pcm") > 0 && written("Metadata *.bin") > 0);
                    // The YUV output must hold whole frames of 704 × 480 at 1.5 bytes a pixel for
                    // 4:2:0 video: 704 × 480 × 3 / 2 = 506880 bytes each.
                    Assert.Equal(0, written("Video *.yuv") % (704 * 480 * 3 / 2));
                    // Closing the stream leaves the same live video in the single tile.
                    Assert.Same(video, formMain.videoTiledPanel.VideoPlayers.Single().Video);
                    Assert.True(video.IsLive);
                    formMain.Close();
                });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NotificationsTab_EnableAllListensOnTheDevicesDefaultPort()
        {
            OnUiThread(() =>
            {
                var formMain = OpenTab("Notifications");
                var notifications = Field<Notifications>(formMain, "notification");
                var list = Field<ListView>(notifications, "listView");

                Field<RadioButton>(notifications, "radioButtonEnableAllNotifications").Checked = true;
                PumpUntil(() => false, 1000);
                // This time the simulator's event names camera 0.
                Send(_port, "admin 1234 EVENT MotionDetected 0 Motion");
                Assert.True(PumpUntil(() => list.Items.Count == 1));
                // The first camera is number 0, shown as 1.
                Assert.Equal("1", list.Items[0].SubItems[3].Text);
                // Notifications are disabled again before the form closes.
                Field<RadioButton>(notifications, "radioButtonDisableAllNotifications").Checked = true;
                formMain.Close();
            });
        }

        /// The main form with the first camera live and the tab shown.
        private FormMain OpenTab(string tab)
        {
            var formMain = Start(Password);
            ConnectAndShowLive(formMain, NewDevice(_port));
            Field<TabControl>(formMain, "tabControlMain").SelectedTab = Field<TabPage>(formMain, "tabPage" + tab);
            return formMain;
        }

        /// The time line's value for the minute, three hours ago (the simulator records minutes 0 to 50).
        private static int TrackBarValueAt(int minute)
        {
            // The minute is placed in the hour three hours ago, so the time lies between two and
            // four hours back, depending on the current minute.
            var hour = DateTime.Now.AddHours(-3);
            var time = new DateTime(hour.Year, hour.Month, hour.Day, hour.Hour, minute, 0);
            // Each time-line unit is 36 seconds and 800 is now, so 800 units span 8 hours. At
            // 14:30, minute 25 gives 11:25, which is 11100 seconds back, 308 units after
            // truncation, and so the value 492.
            return 800 - (int)((DateTime.Now - time).TotalSeconds / 36);
        }
    }
}
