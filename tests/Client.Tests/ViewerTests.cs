/*
 * These tests drive the viewer, controller, PTZ, map, collector and layout dialogs through the
 * members that menus and buttons call. They run against a simulated recorder from a
 * DeviceTreeFixture that the whole class shares. Most tests open a camera with OpenLive and poll
 * with Wait, whose limit is 10. Modal dialogs are answered from System.Windows.Forms.Timer ticks,
 * which the modal loop runs on the test thread while the opening call blocks. The map test moves
 * the X server's real mouse through libX11 and libXtst. All tests share the one viewer, so several
 * restore its layout, close their tiles or put back its timer when they end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;
using static Client.Tests.ClientMachine;

namespace Client.Tests
{
    /// The viewer's jobs on the simulated recorder's cameras, as the menus and buttons run them.
    public class ViewerTests : IClassFixture<DeviceTreeFixture>
    {
        /// <summary>
        /// With IClassFixture, xUnit builds one DeviceTreeFixture for all tests here and hands the
        /// same instance to each test's constructor.
        /// </summary>
        private readonly DeviceTreeFixture _fixture;

        public ViewerTests(DeviceTreeFixture fixture)
        {
            _fixture = fixture;
            // The viewer panel is shown, as in the main window, so its tiles have their sizes.
            if (Builder.ViewerPanel.FindForm() == null)
            {
                // xUnit makes an instance per test. The FindForm check means the panel is placed
                // in a 1000 by 700 window only the first time.
                var window = new Form { Width = 1000, Height = 700 };
                Builder.ViewerPanel.Dock = DockStyle.Fill;
                window.Controls.Add(Builder.ViewerPanel);
                window.Show();
            }
        }

        /// Adds the recorder and opens its first camera live, as a double-click on its node does.
        private Video OpenLive(string title)
        {
            // Each test passes its own title, which later look-ups such as DeviceGetByTitle rely
            // on.
            Device device = AddDevice(title, DeviceType.HikNvr, _fixture.RecorderPort);
            Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
            // A null result fails here, before the wait for LiveVideo.
            Video video = Builder.CoordinatorViewer.CameraOpenLive(viewer, device.Cameras[0]);
            Assert.NotNull(video);
            Wait(() => video.State == VideoState.LiveVideo);
            return video;
        }

        private static void Wait(Func<bool> done)
        {
            ClientMachine.WaitUntil(done, 10);
        }

        [Fact]
        public void LiveView_ShowsTheCameraInATileOfTheActiveViewer()
        {
            Video video = OpenLive("Live recorder");

            // Opening live both places the camera in a tile of the active viewer and makes that
            // tile's player the only selected one.
            Tile tile = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.TileGet(video.Camera);
            Assert.Same(video, tile.VideoPlayer.Video);
            Assert.Same(tile.VideoPlayer, Builder.CoordinatorViewer.VideoPlayersSelected.Single());
            Assert.NotNull(Builder.CoordinatorHal.ExportSnapshot(video));
        }

        [Fact]
        public void TileDoubleClick_MaximizesAnyTile_AndRestoresTheLayoutsTileSizes()
        {
            Video first = OpenLive("Maximize recorder");
            Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
            // This layout has 13 tiles, and the first is about twice as wide as the second (see
            // the checks below).
            viewer.LayoutModeSet(LayoutMode.Tiles13_1);
            Camera camera = Builder.CoordinatorDataStore.DeviceGetByTitle("Maximize recorder").Cameras[1];
            Video second = Builder.CoordinatorViewer.CameraOpenLive(viewer, camera);
            Tile tile = viewer.Tiles.Single(t => t.VideoPlayer != null && t.VideoPlayer.Video == second);
            // The second camera must land away from the large first tile, so the maximized tile is
            // one of the small ones.
            Assert.NotSame(viewer.Tiles[0], tile);

            Builder.CoordinatorViewer.VideoPlayer_DoubleClicked(tile.VideoPlayer);
            // DoEvents lets the new layout run before the sizes are read. In a viewer 1000 pixels
            // wide, the tile must pass 900.
            Application.DoEvents();
            Assert.True(tile.Width > viewer.Width * 0.9 && tile.Height > viewer.Height * 0.9);
            Builder.CoordinatorViewer.VideoPlayer_DoubleClicked(tile.VideoPlayer);
            Application.DoEvents();

            Assert.False(viewer.IsSingleTileMaximized);
            Assert.Equal(13, viewer.Tiles.Count);
            // Four pixels of slack either side. With tile 1 at 200 wide, tile 0 must be between
            // 396 and 404.
            Assert.InRange(viewer.Tiles[0].Width, 2 * viewer.Tiles[1].Width - 4, 2 * viewer.Tiles[1].Width + 4);
            // Puts back the Grid4 layout that the other tests of this class use.
            viewer.LayoutModeSet(LayoutMode.Grid4);
        }

        [Fact]
        public void Playback_FromTheTimeline_PlaysTheSelectedTileAtThatTime()
        {
            Video video = OpenLive("Playback recorder");
            DateTime time = DateTime.Now.AddMinutes(-30);

            // Playback acts on the selected tile, which OpenLive left as the new camera's.
            Builder.CoordinatorController.Playback(time);

            Wait(() => video.IsPlayback);
            DateTime shown = Builder.CoordinatorHal.VideoGetTime(video);
            // The shown time may be up to 5 seconds before the asked time or up to a minute after
            // it.
            Assert.InRange(shown, time.AddSeconds(-5), time.AddMinutes(1));
        }

        [Fact]
        public void PlayFromBookmark_PlaysTheSelectedTileAtTheBookmarksTime()
        {
            Video video = OpenLive("Bookmark recorder");
            DateTime time = DateTime.Now.AddMinutes(-20);
            // Behind the licence gate: the bookmark under the cursor of the timeline's menu.
            Builder.ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark = new BookmarkInfo { Title = "Door", Timestamp = time, Notes = string.Empty };

            // The bookmark set just above is the one that BookmarkPlay_Click plays.
            Builder.CoordinatorController.BookmarkPlay_Click();

            Wait(() => video.IsPlayback);
            // Same window as the timeline playback test: 5 seconds before to one minute after.
            Assert.InRange(Builder.CoordinatorHal.VideoGetTime(video), time.AddSeconds(-5), time.AddMinutes(1));
        }

        [Fact]
        public void BandwidthSwitch_ShowsHighWhileTheStreamIsHigh_AndLowWhileItIsLow()
        {
            SwitchButton bandwidth = Builder.ControllerPanel.timeLineControls.switchButtonBandwidthHighLow;
            // Off shows StateOffText and any other state shows StateOnText.
            Func<string> shown = () => bandwidth.State == SwitchButton.ButtonState.Off ? bandwidth.StateOffText : bandwidth.StateOnText;

            // true must give the High text and false the Low text.
            Builder.CoordinatorController.UpdateBandwidth(true);
            Assert.Equal(CoordinatorText.GetText(TextId.NavigatorHigh), shown());
            Builder.CoordinatorController.UpdateBandwidth(false);
            Assert.Equal(CoordinatorText.GetText(TextId.NavigatorLow), shown());
        }

        [Fact]
        public void PlaybackLeases_ThreeLiveTilesOfATwoPlaybackDvrSwitchedToPlayback_AreLeasedTillTheyClose()
        {
            int port = DeviceTreeFixture.FreePort();
            Process dvr = DeviceTreeFixture.StartRecorder("127.0.0.5", port, "--password 1234 --model HikDvr");
            try
            {
                Device device = AddDevice("Lease recorder", DeviceType.HikDvr, port, "127.0.0.5");
                Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
                // The first three cameras go live in the active viewer.
                List<Video> videos = device.Cameras.Take(3).Select(c => Builder.CoordinatorViewer.CameraOpenLive(viewer, c)).ToList();
                Wait(() => videos.All(v => v.State == VideoState.LiveVideo));
                CoordinatorDataStore dataStore = Builder.CoordinatorDataStore;
                // 0 is taken here as no lease for this machine and device.
                Func<int> leaseDeviceId = () => dataStore.LeaseDeviceIdGet(dataStore.Settings.Machine.Id, device.Id);

                Builder.CoordinatorViewer.SelectAllTiles(viewer);
                // Afterwards all three must be in playback, the device must hold a lease, and
                // exactly three of its camera lease rows must be of type Playback.
                Builder.CoordinatorController.Playback(DateTime.Now.AddMinutes(-30));

                // The third playback is over the DVR's two, both this user's: CoordinatorLeases opens it unasked.
                Wait(() => videos.All(v => v.IsPlayback) && leaseDeviceId() != 0 && dataStore.DataAdapter.LeaseCameraGetByLeaseDeviceId(leaseDeviceId()).Tables[0].Rows
                    .Cast<DataRow>().Count(r => Convert.ToInt32(r["ConnectionType"]) == (int)ConnectionType.Playback) == 3);
                // Closing the selected tiles must bring the device's lease back to 0 and leave no
                // lease rows for any of its cameras.
                Builder.CoordinatorViewer.SelectedViewerTilesClose();
                Wait(() => leaseDeviceId() == 0 && device.Cameras.All(c => dataStore.DataAdapter.LeaseCameraGetByCameraId(c.Id).Tables[0].Rows.Count == 0));
            }
            finally
            {
                // Runs whether or not the test passed.
                dvr.Kill();
            }
        }

        [Fact]
        public void Ptz_TheFormFollowsTheSelectedCamera_AndItsButtonsMoveIt()
        {
            Video video = OpenLive("Ptz recorder");

            // The form takes the selected video, which is the one just opened.
            Builder.CoordinatorPtz.ShowPtzForm();

            Assert.Same(video, Builder.FormCameraPtz.Video);
            // The single FlowLayoutPanel of the PTZ controls holds exactly one button labelled
            // "Zoom +".
            Button zoomIn = Builder.FormCameraPtz.cameraPtzControls.Controls.OfType<FlowLayoutPanel>().Single()
                .Controls.OfType<Button>().Single(b => b.Text == "Zoom +");
            long before = PtzPosition(video);
            // The button is held down for 1.5 seconds, then the test waits half a second after
            // release before sampling the picture again.
            Call(zoomIn, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Thread.Sleep(1500);
            Call(zoomIn, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Thread.Sleep(500);
            Assert.NotEqual(before, PtzPosition(video));
        }

        /// The band of the picture where the simulated camera writes its PTZ position.
        private static long PtzPosition(Video video)
        {
            // The value hashes every second pixel of every second row from 68% to 75% of the
            // height. For a height of 480 that is rows 326 to 358. Each step multiplies by 31 and
            // adds the ARGB value, wrapping on overflow under C#'s default unchecked arithmetic.
            // Equal pictures give equal values.
            System.Drawing.Bitmap picture = Builder.CoordinatorHal.ExportSnapshot(video);
            long sum = 0;
            for (int y = picture.Height * 68 / 100; y < picture.Height * 75 / 100; y += 2)
                for (int x = 0; x < picture.Width; x += 2)
                    sum = sum * 31 + picture.GetPixel(x, y).ToArgb();
            return sum;
        }

        [Fact]
        public void PtzSequences_TestedInTheSequencesWindow_VisitThePresetsOfThePtzForm_WithItsControlsOff()
        {
            Video video = OpenLive("Sequence recorder");
            Builder.CoordinatorPtz.ShowPtzForm();
            CameraPtzControls controls = Builder.FormCameraPtz.cameraPtzControls;
            FlowLayoutPanel buttons = controls.Controls.OfType<FlowLayoutPanel>().Single();
            var positions = new List<long>();
            // For presets 1 and 2: store the current position with Set and record its picture,
            // then zoom in for half a second. This stores preset 2 at a different place from
            // preset 1.
            foreach (int preset in new[] { 1, 2 })
            {
                Field<NumericUpDown>(controls, "numericUpDownPreset").Value = preset;
                buttons.Controls.OfType<Button>().Single(b => b.Text == "Set").PerformClick();
                positions.Add(PtzPosition(video));
                Builder.CoordinatorHal.PtzZoomIn(video, 50);
                Thread.Sleep(500);
                Builder.CoordinatorHal.PtzStop(video);
                Thread.Sleep(1000);
            }

            // The PTZ form's own switch: the modal window turns the whole form off besides.
            Func<bool> on = () => (bool)typeof(Control).GetField("is_enabled", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(buttons);
            // The check reads the panel's own non-public is_enabled flag. Enabled would also read
            // false while the modal window disables the whole form.
            bool offWhileRunning = false;
            Exception failure = null;
            // The Tick runs inside the modal loop of ShowPtzSequencesForm below. It stops the
            // timer first, so its body runs once.
            var user = new System.Windows.Forms.Timer { Interval = 300 };
            user.Tick += (s, e) =>
            {
                user.Stop();
                Form window = Application.OpenForms.Cast<Form>().Single(f => f.Controls.OfType<CameraPtzSequences>().Any());
                try
                {
                    var sequences = window.Controls.OfType<CameraPtzSequences>().Single();
                    // Adds a sequence, selects its node, then adds the presets from rows 0 and 1.
                    Call(sequences, "toolStripButtonAddSequence_Click", null, EventArgs.Empty);
                    var tree = Field<TreeView>(sequences, "treeViewSequences");
                    tree.SelectedNode = tree.Nodes[0];
                    foreach (int row in new[] { 0, 1 })
                    {
                        Field<ListBox>(sequences, "listBoxPresets").SelectedIndex = row;
                        Call(sequences, "buttonAddPreset_Click", null, EventArgs.Empty);
                    }
                    // Test must reach preset 1's picture with the controls off, then preset 2's
                    // picture, then turn the controls back on.
                    window.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Test").PerformClick();
                    Wait(() => PtzPosition(video) == positions[0]);
                    offWhileRunning = !on();
                    Wait(() => PtzPosition(video) == positions[1]);
                    Wait(on);
                }
                catch (Exception ex)
                {
                    // The exception is kept for the assertion after the modal call. The window is
                    // closed either way, so that call returns.
                    failure = ex;
                }
                window.Close();
            };
            user.Start();

            // Blocks until the Tick closes the window.
            Builder.CoordinatorPtz.ShowPtzSequencesForm(video.Camera);
            Assert.Null(failure);
            Assert.True(offWhileRunning);
        }

        [Fact]
        public void DiskAnalysis_AfterAnalyseWithNoCameraOrAfterAbort_TheFormIsUsable()
        {
            Video video = OpenLive("Disk analysis recorder");
            // The form is reached through the coordinator's private field.
            Builder.CoordinatorDiskAnalysisClient.DiskAnalysisShow(video.Camera.Device);
            var form = Field<FormDiskAnalysisClient>(Builder.CoordinatorDiskAnalysisClient, "_formDiskAnalysisClient");
            var analyse = Field<Button>(form, "buttonRetrieve");
            var cameras = Field<CheckedListBox>(form, "checkedListBoxCameras");
            for (int i = 0; i < cameras.Items.Count; i++)
                cameras.SetItemChecked(i, false);

            // With no camera checked, the click leaves the button enabled.
            analyse.PerformClick();
            Assert.True(analyse.Enabled);
            cameras.SetItemChecked(0, true);
            analyse.PerformClick();
            // With a camera checked, analysis runs and the button is disabled until Abort.
            Assert.False(analyse.Enabled);
            Field<Button>(form, "buttonAbort").PerformClick();
            Assert.True(analyse.Enabled);
            // The form is hidden rather than closed.
            form.Hide();
        }

        [Fact]
        public void SaveCustomView_WithAnEmptyTitle_StaysOpenWithTheMessage_ThenSavesTheCorrectedTitle()
        {
            Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
            bool stayedOpen = false;
            int step = 0;
            // The clicks timer presses OK on the visible save dialog every 300 ms. The messages
            // timer closes any form whose type name contains MessageBox every 100 ms.
            var clicks = new System.Windows.Forms.Timer { Interval = 300 };
            var messages = new System.Windows.Forms.Timer { Interval = 100 };
            messages.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList().ForEach(f => f.Close());
            clicks.Tick += (s, e) =>
            {
                FormCustomViewSave dialog = Application.OpenForms.OfType<FormCustomViewSave>().FirstOrDefault();
                // A tick with no visible dialog returns without counting a step.
                if (dialog == null || !dialog.Visible) return;
                // If the dialog is still open on the second press after the first (empty-title)
                // OK, it stayed open; the title is corrected and OK is pressed again.
                if (++step == 2)
                {
                    stayedOpen = true;
                    dialog.Title = "Corrected title";
                }
                dialog.buttonOk.PerformClick();
            };
            clicks.Start();
            messages.Start();

            // Blocks until the dialog has closed.
            Builder.CoordinatorViewer.Viewer_CustomViewSave(viewer);
            clicks.Stop();
            messages.Stop();

            Assert.True(stayedOpen);
            Assert.Contains("Corrected title", Builder.CoordinatorDataStore.CustomViews.Select(view => view.Title));
        }

        [Fact]
        public void RenameCameraSequenceLayout_KeepsItsDwellTime()
        {
            Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
            var sequence = new CustomView { Title = "Sequence layout" };
            // A camera sequence with a dwell time of 5000.
            sequence.Settings.IsCameraSquence = true;
            sequence.Settings.CameraSqeuenceDwellTime = 5000;
            Builder.CoordinatorDataStore.CustomViewAdd(sequence);
            // Refills the layout drop-down so the new view is listed there.
            Builder.CoordinatorViewer.PopulateCustomViews();
            // The list reports a selection only once its window exists, as when the user opens it.
            Assert.NotEqual(IntPtr.Zero, viewer.FormLayoutDropDown.listViewCustomViews.Handle);
            // Selects the item whose Tag is the view just added.
            viewer.FormLayoutDropDown.listViewCustomViews.Items.Cast<ListViewItem>().Single(item => ((CustomView)item.Tag).Title == "Sequence layout").Selected = true;
            // Each tick sets the new title and presses OK once the rename dialog is visible.
            var clicks = new System.Windows.Forms.Timer { Interval = 300 };
            clicks.Tick += (s, e) =>
            {
                FormCustomViewRename dialog = Application.OpenForms.OfType<FormCustomViewRename>().FirstOrDefault();
                if (dialog == null || !dialog.Visible) return;
                dialog.NewTitle = "Renamed sequence";
                dialog.buttonOk.PerformClick();
            };
            clicks.Start();

            Call(Builder.CoordinatorViewer, "Viewer_CustomViewRename", viewer);
            clicks.Stop();

            // The renamed view must still have 5000 as its dwell time.
            Assert.Equal(5000, Builder.CoordinatorDataStore.CustomViews.Single(view => view.Title == "Renamed sequence").Settings.CameraSqeuenceDwellTime);
        }

        /// <summary>
        /// XOpenDisplay with a null name opens the display named by the DISPLAY environment
        /// variable.
        /// </summary>
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);

        /// The mouse of the X server: presses at from, moves to to in steps, releases there.
        private static void DragWithTheMouse(System.Drawing.Point from, System.Drawing.Point to)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XTestFakeMotionEvent(display, -1, from.X, from.Y, 0);
            // Presses at the start point and moves 10 pixels right before the stepped path.
            XTestFakeButtonEvent(display, 1, true, 0);
            XTestFakeMotionEvent(display, -1, from.X + 10, from.Y, 0);
            // Ten steps, each sent 150 ms after a flush, with integer arithmetic. From x 100 to x
            // 400, step 3 lands on 100 + 300 * 3 / 10 = 190.
            for (int step = 1; step <= 10; step++)
            {
                XFlush(display);
                Thread.Sleep(150);
                XTestFakeMotionEvent(display, -1, from.X + (to.X - from.X) * step / 10, from.Y + (to.Y - from.Y) * step / 10, 0);
            }
            XFlush(display);
            // Rests half a second on the target before the release.
            Thread.Sleep(500);
            XTestFakeButtonEvent(display, 1, false, 0);
            XFlush(display);
        }

        [Fact]
        public void Map_TwoCamerasDraggedFromTheEditorsTreeAndSaved_AreMarkersWhenReopened_AndADoubleClickOpensOne()
        {
            Video video = OpenLive("Map recorder");
            Device device = video.Camera.Device;
            // A blank 400 by 300 image.
            var map = new Map { Title = "Floor", Image = new System.Drawing.Bitmap(400, 300) };
            Builder.CoordinatorDataStore.MapAdd(map);
            // The map that ShowMapConfigure below edits.
            Builder.CoordinatorFormMapConfigure.Map = map;
            Exception failure = null;
            // The Tick runs once, inside the modal loop of ShowMapConfigure.
            var drags = new System.Windows.Forms.Timer { Interval = 300 };
            drags.Tick += (s, e) =>
            {
                drags.Stop();
                FormMapConfigure form = Application.OpenForms.OfType<FormMapConfigure>().Single();
                try
                {
                    Panel panel = form.MapControl.panelMain;
                    Navigator tree = Builder.CoordinatorFormMapConfigure.MapNavigator.Navigator;
                    for (int i = 0; i < 2; i++)
                    {
                        TreeNode node = tree.AllNodes.Single(n => n.Tag == device.Cameras[i]);
                        node.EnsureVisible();
                        // The drag starts 10 pixels into the camera's node, halfway down it. It
                        // targets the centre height of the panel at one third and then two thirds
                        // of its width; for a panel 600 wide, that is x 200 and then 400.
                        System.Drawing.Point from = tree.TreeView.PointToScreen(new System.Drawing.Point(node.Bounds.X + 10, node.Bounds.Y + node.Bounds.Height / 2));
                        System.Drawing.Point to = panel.PointToScreen(new System.Drawing.Point(panel.Width * (i + 1) / 3, panel.Height / 2));
                        // The mouse moves on a separate thread while this thread waits, up to 15,
                        // for that thread to end and the marker count to reach i + 1.
                        var mouse = new Thread(() => DragWithTheMouse(from, to));
                        mouse.Start();
                        ClientMachine.WaitUntil(() => !mouse.IsAlive && form.MapControl.Markers.Count == i + 1, 15);
                    }
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                // OK is pressed even after a failure, so the modal call returns.
                form.buttonOk.PerformClick();
            };
            drags.Start();

            Assert.Equal(DialogResult.OK, Builder.CoordinatorFormMapConfigure.ShowMapConfigure());
            Assert.Null(failure);
            // Reloads the maps, so the reopened map comes from the saved data.
            Builder.CoordinatorDataStore.MapsPopulate();
            MapControl reopened = Builder.CoordinatorViewer.MapAdd(Builder.CoordinatorDataStore.MapGet(map.Id));

            List<MarkerCamera> markers = reopened.Markers.OfType<MarkerCamera>().ToList();
            // The markers must carry the two cameras' ids in the order they were dropped.
            Assert.Equal(new[] { device.Cameras[0].Id, device.Cameras[1].Id }, markers.Select(m => m.CameraId));
            // Runs the second marker's non-public double-click handler with a null sender and a
            // click count of 2.
            typeof(Marker).GetMethod("Marker_MouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(markers[1], new object[] { null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
            Assert.NotNull(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.TileGet(device.Cameras[1]));
            // The tiles go, as the user closes them, for the next tests of the viewer.
            Builder.CoordinatorViewer.CamerasClose(device);
            // Closes the map opened above.
            Builder.CoordinatorViewer.MapClose(reopened);
        }

        [Fact]
        public void Snapshot_GoesToTheCollector_AndIsExportedAsAnImageFile()
        {
            OpenLive("Snapshot recorder");
            VideoPlayer player = Builder.CoordinatorViewer.VideoPlayersSelected.Single();
            // The collector's count before the snapshot is added.
            int before = Builder.CollectorPanel.CollectorItems.Count;

            Builder.CoordinatorController.AddSnapshotToCollector(player);

            CollectorItem item = Builder.CollectorPanel.CollectorItems.Last();
            Assert.Equal(before + 1, Builder.CollectorPanel.CollectorItems.Count);
            Assert.IsType<CollectorItemSnapshot>(item);
            // A new folder under the temp path with a random name, so it starts empty.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Builder.CollectorPanel.ExportFolder = folder;
            // Only the new snapshot is selected for export.
            foreach (CollectorItem other in Builder.CollectorPanel.CollectorItems)
                other.IsSelected = other == item;
            Call(Builder.CoordinatorCollector, "ExportCollectorItems", DateTime.Now, false);
            // The export must write exactly one file.
            Assert.Single(Directory.GetFiles(folder));
        }

        [Fact]
        public void MapMarker_SavedWhereTheDecimalSeparatorIsAComma_LoadsAtTheSamePlaceElsewhere()
        {
            // Centre at 0.25, 0.5 in normalized units.
            var saved = new MarkerCameraBrick { NormalizedCenter = new System.Drawing.PointF(0.25f, 0.5f) };
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            var loaded = new MarkerCameraBrick();
            try
            {
                // The XML is written under de-DE, where the decimal separator is a comma, and read
                // under en-US, where it is a point.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                var xml = new System.Xml.XmlDocument();
                xml.LoadXml(saved.ToXml());
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                loaded.FromXml(xml.DocumentElement);
            }
            finally
            {
                // Puts the thread's culture back even if parsing throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(saved.NormalizedCenter, loaded.NormalizedCenter);
        }

        [Fact]
        public void CameraSequencePause_StopsTheSequencesTimer_AndResumeStartsItAgain()
        {
            Viewer viewer = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer;
            System.Windows.Forms.Timer kept = viewer.SequenceTimer;
            // Replaces the viewer's timer with one of 60 seconds, which will not tick during the
            // test. The finally block puts the viewer's own timer back.
            viewer.SequenceTimer = new System.Windows.Forms.Timer { Interval = 60000 };
            viewer.SequenceTimer.Start();
            try
            {
                Call(Builder.CoordinatorViewer, "Viewer_CameraSequencePause", viewer);
                // Pause must stop the timer, and resume must start it again.
                Assert.False(viewer.SequenceTimer.Enabled);
                Call(Builder.CoordinatorViewer, "Viewer_CameraSequenceResume", viewer);
                Assert.True(viewer.SequenceTimer.Enabled);
            }
            finally
            {
                viewer.SequenceTimer.Stop();
                viewer.SequenceTimer = kept;
            }
        }

        /// The fisheye and dome markers show each camera state.
        [Fact]
        public void MapMarker_FisheyeAndDome_ShowMotionOpenAndAlarm()
        {
            foreach (MarkerCamera marker in new MarkerCamera[] { new MarkerCameraFisheye(), new MarkerCameraDome() })
            {
                foreach (MarkerCamera.CameraState state in new[] { MarkerCamera.CameraState.Motion, MarkerCamera.CameraState.Open, MarkerCamera.CameraState.Alarm })
                {
                    // States are set one after another on the same marker, and each state must
                    // give the private pictureBox an image.
                    marker.State = state;
                    Assert.NotNull(Field<PictureBox>(marker, "pictureBox").Image);
                }
            }
        }
    }
}
