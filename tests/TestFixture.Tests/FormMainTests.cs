using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using Xunit;

namespace TestFixture.Tests
{
    /// <summary>
    /// One test a job of the test fixture, each through its main form against a simulated
    /// recorder on 127.0.0.1.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        private readonly int _port = Harness.FreePort();
        private readonly Process _recorder;

        public FormMainTests()
        {
            File.Delete(Harness.DevicesFile);
            _recorder = Harness.StartRecorder(_port);
        }

        public void Dispose()
        {
            _recorder.Kill();
            _recorder.Dispose();
            File.Delete(Harness.DevicesFile);
        }

        [Fact]
        public void Start_RefusesAWrongPasswordAndOpensWithTheRightOne()
        {
            Harness.OnUiThread(() =>
            {
                string refusal = null;
                var watch = new Timer { Interval = 100 };
                watch.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<FormPassword>().FirstOrDefault();
                    if (dialog != null && dialog.Controls["labelError"].Text != "") refusal = refusal ?? dialog.Controls["labelError"].Text;
                };
                watch.Start();
                var formMain = Harness.Start("wrong", Harness.Password);
                watch.Stop();

                Assert.Equal("Wrong password.", refusal);
                Assert.True(formMain.Visible);
                formMain.Close();
            });
        }

        [Fact]
        public void DeviceAdd_IsSavedConnectsComesBackAfterARestartAndIsDeleted()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                var device = Harness.NewDevice(_port);
                Harness.Call(formMain, "AddTestDeviceToTestFixture", device);
                Harness.Call(formMain, "Connect", device);
                Assert.Equal(2, formMain.navigator.AllDevices.Single().Cameras.Count);
                formMain.Close();

                formMain = Harness.Start(Harness.Password);
                var deviceMenu = Harness.Field<ToolStripMenuItem>(formMain, "deviceToolStripMenuItem");
                var entry = (ToolStripMenuItem)((ToolStripMenuItem)deviceMenu.DropDownItems["HikNvrToolStripMenuItem"]).DropDownItems[0];
                entry.DropDownItems[0].PerformClick();
                Assert.True(formMain.navigator.AllDevices.Single().IsConnected);

                using (Harness.Answer("Delete Device", "OK"))
                {
                    entry.DropDownItems[1].PerformClick();
                }
                Assert.DoesNotContain("<TestDevice>", File.ReadAllText(Harness.DevicesFile));
                formMain.Close();
            });
        }

        [Fact]
        public void LiveTile_ShowsTheCameraAndItsTime()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                var video = Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));

                var player = formMain.videoTiledPanel.VideoPlayers.Single();
                Assert.Same(video, player.Video);
                Assert.True(video.IsLive);
                Assert.True(Harness.PumpUntil(() => Math.Abs((player.DateTime - DateTime.Now).TotalSeconds) < 10));
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_SeeksPausesStepsAndSwitchesStreamAndBandwidth()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                var video = Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                var playback = Harness.Field<Playback>(formMain, "playback");
                var hal = Harness.Field<HalFacade>(formMain, "_hal");

                // Releasing the time line two hours back seeks there and plays.
                Harness.Field<TrackBar>(playback, "trackBarTimeLine").Value = 600;
                Harness.Call(playback, "trackBarTimeLine_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(Harness.PumpUntil(() => !video.IsLive && Math.Abs((hal.VideoGetTime(video) - DateTime.Now.AddHours(-2)).TotalMinutes) < 2));

                Harness.Field<Button>(playback, "buttonPause").PerformClick();
                Assert.True(Harness.PumpUntil(() => video.State == VideoState.PlaybackPause));
                var paused = hal.VideoGetTime(video);
                Harness.Field<Button>(playback, "buttonFrameAdvance").PerformClick();
                Assert.True(Harness.PumpUntil(() => hal.VideoGetTime(video) > paused));

                Harness.Field<Button>(playback, "buttonForward").PerformClick();
                Assert.True(Harness.PumpUntil(() => video.State == VideoState.PlaybackFastForward));

                Harness.Field<CheckBox>(playback, "checkBoxLowBandwidth").Checked = true;
                Harness.Field<CheckBox>(playback, "checkBoxUseAlternateStream").Checked = true;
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
                Harness.OnUiThread(() =>
                {
                    var formMain = Harness.Start(Harness.Password);
                    Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                    Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageStreams");
                    var streams = Harness.Field<Streams>(formMain, "streams");

                    Harness.Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    using (Harness.Answer("ERROR", "OK"))
                    {
                        Harness.Field<Button>(streams, "buttonStreamPacketEnable").PerformClick();
                        Assert.True(Harness.PumpUntil(() => Directory.GetFiles(folder, "Packet *.h264").Any(f => new FileInfo(f).Length > 0)));
                    }
                    Harness.Field<Button>(streams, "button1").PerformClick();
                    Assert.Single(Directory.GetFiles(folder, "Snapshot *.bmp"));
                    formMain.Close();
                });
            }
            finally
            {
                foreach (var file in Directory.GetFiles(folder, "Packet *").Concat(Directory.GetFiles(folder, "Snapshot *"))) File.Delete(file);
            }
        }

        [Fact]
        public void NotificationsTab_ListsWhatTheDeviceSendsUntilStopped()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageNotifications");
                var notifications = Harness.Field<Notifications>(formMain, "notification");
                var list = Harness.Field<ListView>(notifications, "listView");
                Harness.Field<CheckBox>(notifications, "checkBoxEnablePort").Checked = true;
                var port = Harness.Field<NumericUpDown>(notifications, "numericUpDownPort");
                port.Value = Enumerable.Range(9000, 1000).First(p => Harness.IsFree(p));

                Harness.Field<RadioButton>(notifications, "radioButtonEnableNotificationsForSelectedDeviceType").Checked = true;
                Harness.PumpUntil(() => false, 1000);
                Harness.Send(_port, "admin 1234 EVENT MotionDetected 1 Motion");
                Assert.True(Harness.PumpUntil(() => list.Items.Count == 1));
                Assert.Equal("MotionDetected", list.Items[0].SubItems[list.Items[0].SubItems.Count - 1].Text);

                Harness.Field<RadioButton>(notifications, "radioButtonDisableNotificationsForSelectedDeviceType").Checked = true;
                Harness.PumpUntil(() => false, 1000);
                Harness.Send(_port, "admin 1234 EVENT MotionDetected 1 Motion");
                Assert.False(Harness.PumpUntil(() => list.Items.Count > 1, 2000));
                formMain.Close();
            });
        }

        [Fact]
        public void SearchTab_ListsTheRecordingsOfTheSelectedDevice()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageSearch");
                var search = Harness.Field<Search>(formMain, "search");

                Harness.Field<Button>(search, "buttonSearch").PerformClick();
                var results = Harness.Field<ListView>(search, "listViewResults");
                Assert.True(Harness.PumpUntil(() => results.Items.Count > 0));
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
                Harness.OnUiThread(() =>
                {
                    var formMain = Harness.Start(Harness.Password);
                    Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                    Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageLocalRecording");
                    var localRecording = Harness.Field<LocalRecording>(formMain, "localRecording");

                    Harness.Field<Button>(localRecording, "buttonStart").PerformClick();
                    Harness.PumpUntil(() => false, 1500);
                    Harness.Field<Button>(localRecording, "buttonStop").PerformClick();
                    Assert.True(new FileInfo(file).Length > 0);

                    Form player = null;
                    using (var timer = new Timer { Interval = 1500 })
                    {
                        timer.Tick += (sender, e) =>
                        {
                            player = Application.OpenForms.OfType<FormLocalFilePlayer>().FirstOrDefault();
                            if (player != null) player.Close();
                        };
                        timer.Start();
                        Harness.Field<Button>(localRecording, "buttonPlay").PerformClick();
                    }
                    Assert.NotNull(player);
                    Assert.Equal(string.Empty, Harness.Field<Label>(player, "labelStatus").Text);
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
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageOther");
                var other = Harness.Field<Other>(formMain, "other");

                Harness.Field<Button>(other, "buttonDiagnostics").PerformClick();
                var result = Harness.Field<TextBox>(other, "textBoxResult");
                Assert.True(Harness.PumpUntil(() => result.Text.StartsWith("Diagnostics of Sim: model ")));
                formMain.Close();
            });
        }

        [Fact]
        public void VideoProtectionTab_ProtectsTheCheckedCameras()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageVideoProtection");
                var protection = Harness.Field<VideoProtection>(formMain, "videoProtection");

                Harness.Field<CheckedListBox>(protection, "checkedListBoxCameras").SetItemChecked(1, true);
                Harness.Field<Button>(protection, "buttonProtect").PerformClick();
                var results = Harness.Field<ListView>(protection, "listViewResults");
                Assert.True(Harness.PumpUntil(() => results.Items.Count == 1));
                Assert.Equal(new[] { "Protected", "Camera 02" }, new[] { results.Items[0].Text, results.Items[0].SubItems[1].Text });
                formMain.Close();
            });
        }

        [Fact]
        public void AutoDiscoveryTab_FindsTheRecorderOnItsPort()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageAutoDisovery");
                var discovery = Harness.Field<Tabs.AutoDiscovery>(formMain, "autoDiscovery");
                Harness.Field<NumericUpDown>(discovery, "numericUpDownCount").Value = 2;
                Harness.Field<NumericUpDown>(discovery, "numericUpDownPort").Value = _port;

                Harness.Field<Button>(discovery, "buttonStart").PerformClick();
                var found = Harness.Field<ListView>(discovery, "listViewDevices");
                Assert.True(Harness.PumpUntil(() => found.Items.Count == 1));
                Assert.Equal("127.0.0.1", found.Items[0].Text);
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_ForwardStepsThroughItsSpeedsAndPlayResumes()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                var video = Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                var playback = Harness.Field<Playback>(formMain, "playback");
                Harness.Field<TrackBar>(playback, "trackBarTimeLine").Value = TrackBarValueAt(25);
                Harness.Call(playback, "trackBarTimeLine_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                Assert.True(Harness.PumpUntil(() => video.State == VideoState.Playback));

                var forward = Harness.Field<Button>(playback, "buttonForward");
                forward.PerformClick();
                var first = video.PlaybackSpeedIndex;
                forward.PerformClick();
                Assert.Equal((first + 1) % video.Camera.Device.Capabilities.PlaybackFastForwardSpeeds.Length, video.PlaybackSpeedIndex);
                Harness.Field<Button>(playback, "buttonPlay").PerformClick();
                Assert.Equal(VideoState.Playback, video.State);
                formMain.Close();
            });
        }

        [Fact]
        public void PlaybackTab_PreviewOfATimeWithNothingRecordedRaisesNoError()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Exception raised = null;
                Harness.Field<HalFacade>(formMain, "_hal").Exception += ex => raised = ex;

                Harness.Field<TrackBar>(Harness.Field<Playback>(formMain, "playback"), "trackBarTimeLine").Value = TrackBarValueAt(55);
                Assert.False(Harness.PumpUntil(() => raised != null, 2000));
                formMain.Close();
            });
        }

        [Fact]
        public void CloseAllVideos_RemovesTheTilesOfTheDevice()
        {
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                var device = Harness.NewDevice(_port);
                var video = Harness.ConnectAndShowLive(formMain, device);

                Harness.Call(formMain, "Navigator_DeviceCloseAllVideos", device);
                Assert.Empty(formMain.videoTiledPanel.VideoPlayers);
                Assert.Equal(VideoState.Closed, video.State);
                formMain.Close();
            });
        }

        [Fact]
        public void StreamsTab_WritesDecodedVideoAudioAndMetadataAndCloseKeepsTheTile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "TestFixtureRawStreams" + _port);
            Directory.CreateDirectory(folder);
            try
            {
                Harness.OnUiThread(() =>
                {
                    var formMain = Harness.Start(Harness.Password);
                    var video = Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                    Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageStreams");
                    var streams = Harness.Field<Streams>(formMain, "streams");
                    Harness.Field<TextBox>(streams, "textBoxFilePath").Text = folder;
                    Harness.Field<CheckBox>(streams, "checkBoxSaveToFile").Checked = true;

                    Harness.Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    Harness.Field<Button>(streams, "buttonStreamVideoEnable").PerformClick();
                    Harness.Field<Button>(streams, "buttonStreamAudioEnable").PerformClick();
                    Harness.Field<Button>(streams, "buttonStreamMetaDataEnable").PerformClick();
                    Assert.True(Harness.PumpUntil(() => Harness.Field<int>(streams, "_audioByteCount") > 0 && Harness.Field<int>(streams, "_metaDataByteCount") > 0));

                    // Closing the stream closes its files.
                    Harness.Field<Button>(streams, "buttonStreamOpen").PerformClick();
                    Func<string, long> written = pattern => Directory.GetFiles(folder, pattern).Sum(f => new FileInfo(f).Length);
                    Assert.True(written("Video *.yuv") > 0 && written("Audio *.pcm") > 0 && written("Metadata *.bin") > 0);
                    Assert.Equal(0, written("Video *.yuv") % (704 * 480 * 3 / 2));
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
            Harness.OnUiThread(() =>
            {
                var formMain = Harness.Start(Harness.Password);
                Harness.ConnectAndShowLive(formMain, Harness.NewDevice(_port));
                Harness.Field<TabControl>(formMain, "tabControlMain").SelectedTab = Harness.Field<TabPage>(formMain, "tabPageNotifications");
                var notifications = Harness.Field<Notifications>(formMain, "notification");
                var list = Harness.Field<ListView>(notifications, "listView");

                Harness.Field<RadioButton>(notifications, "radioButtonEnableAllNotifications").Checked = true;
                Harness.PumpUntil(() => false, 1000);
                Harness.Send(_port, "admin 1234 EVENT MotionDetected 0 Motion");
                Assert.True(Harness.PumpUntil(() => list.Items.Count == 1));
                // The first camera is number 0, shown as 1.
                Assert.Equal("1", list.Items[0].SubItems[3].Text);
                Harness.Field<RadioButton>(notifications, "radioButtonDisableAllNotifications").Checked = true;
                formMain.Close();
            });
        }

        /// <summary>
        /// The playback time line's value for the minute of the hour three hours ago (the simulated
        /// recorder records minutes 0 to 50 of each hour).
        /// </summary>
        private static int TrackBarValueAt(int minute)
        {
            var hour = DateTime.Now.AddHours(-3);
            var time = new DateTime(hour.Year, hour.Month, hour.Day, hour.Hour, minute, 0);
            return 800 - (int)((DateTime.Now - time).TotalSeconds / 36);
        }
    }
}
