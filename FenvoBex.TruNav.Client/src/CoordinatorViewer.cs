/*
 * Handles commands raised by a viewer's tiles and context menus: camera sequences, map actions,
 * dewarped views, event monitor assignment, stream switching, local recording, snapshots, POS text
 * and devices dropped onto a tile. A camera sequence keeps its state on the Viewer itself:
 * VideoSequenceList holds the cameras to rotate, CurrentSequenceIndex the next one to show, and
 * SequenceTimer drives the rotation. The timer's Tag points back to its viewer, so one tick
 * handler serves every viewer. Viewer_CameraSequenceStart is what creates the timer, so
 * StartCameraSequence, Stop, Pause, Resume and the tick all depend on it having run for that
 * viewer first. Most tile commands act on every selected player, not only the tile that was
 * clicked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Threading;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Manages customized TabbedViewerControl events.
    /// </summary>
    public partial class CoordinatorViewer
    {
        private const int MemoryThreashold = 1150;
        private TabbedViewerControl _tabbedViewer;
        private int _camerasAssignedToEventMonitor;
        public bool _isDigitalPtz;
        private Dispatcher _dispatcher;
        private System.Timers.Timer _memoryTimer;
        private const int _memoryCheckerInterval = 120000;

        /// <summary>
        /// Acts as a toggle. If the viewer is already running a sequence, it asks for confirmation
        /// and then tears the sequence down, reopening each remembered camera as a normal live
        /// tile. Otherwise it snapshots the open videos as the sequence, closes their players and
        /// starts rotating. For example, three open tiles A, B and C become the list [A, B, C]. A
        /// is then reopened at once, and the next tick shows B.
        /// </summary>
        private void Viewer_CameraSequenceStart(Viewer viewer, CustomView customView)
        {
            if (viewer.IsSlideShowViewer)
            {
                // Ask before ending the running sequence.
                if (MessageBox.Show(CoordinatorText.GetText(TextId.StopCameraSequenceQuestion), CoordinatorText.GetText(TextId.CameraSequence), MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;

                // The layout saved when the sequence started is restored before the cameras are
                // reopened, so they fill the layout the user had before the sequence.
                viewer.LayoutMode = viewer.LastLayout;
                StopCameraSequence(viewer);

                foreach (VideoPlayer player in viewer.VideoPlayers)
                    VideoPlayerClose(player);

                viewer.IsSlideShowViewer = false;
                viewer.TabButton.Text = viewer.ViewerTitle;

                // Each remembered camera is reopened with false as the last argument, whereas the
                // sequence itself opens cameras with true.
                foreach (Video video in viewer.VideoSequenceList)
                    Builder.CoordinatorViewer.CameraOpenLive(viewer, video.Camera, false);

                return;
            }

            // Saved here so that ending the sequence can put the layout back.
            viewer.LastLayout = viewer.LayoutMode;
            viewer.ViewerTitle = customView.Title;

            // A maximized tile is restored before the players are read and closed.
            if (viewer.IsSingleTileMaximized)
                viewer.TileRestore();

            if (viewer.VideoSequenceList == null)
                viewer.VideoSequenceList = new List<Video>();

            // The list is created only once per viewer and then cleared, so entries from an
            // earlier sequence never carry over.
            viewer.VideoSequenceList.Clear();

            // Remember the open videos and close their players silently.
            foreach (VideoPlayer player in viewer.VideoPlayers)
            {
                viewer.VideoSequenceList.Add(player.Video);
                Builder.CoordinatorViewer.VideoPlayerCloseSilent(player, true);
            }

            viewer.IsSlideShowViewer = true;

            // The timer is built once per viewer and reused on later starts, so the tick handler
            // is attached only once and ticks never fire twice. Tag lets the shared
            // SequenceTimer_Tick find the viewer that fired.
            if (viewer.SequenceTimer == null)
            {
                viewer.SequenceTimer = new System.Windows.Forms.Timer();
                viewer.SequenceTimer.Tick += new EventHandler(Builder.CoordinatorViewer.SequenceTimer_Tick);
                viewer.SequenceTimer.Tag = viewer;
            }

            // A WinForms Timer interval is in milliseconds, so each camera stays on screen for
            // this dwell time.
            viewer.SequenceTimer.Interval = customView.Settings.CameraSqeuenceDwellTime;
            StartCameraSequence(viewer);
        }

        private void Viewer_CameraSequenceResume(Viewer viewer)
        {
            ResumeCameraSequence(viewer);
        }

        private void Viewer_CameraSequencePause(Viewer viewer)
        {
            PauseCameraSequence(viewer);
        }

        /// <summary>
        /// Shows the first camera at once rather than after one dwell period. It then points the
        /// index at the second entry, so the first tick moves on to it. An empty list leaves the
        /// timer untouched.
        /// </summary>
        public void StartCameraSequence(Viewer viewer)
        {
            if (viewer.VideoSequenceList.Count == 0)
                return;

            Video video = viewer.VideoSequenceList[0];
            // The alternate-stream flag is read from the stored entry before CameraOpenLive
            // returns a video, and it is then reapplied to that returned video.
            bool isAlternateStream = video.IsAlternateStream;
            video = Builder.CoordinatorViewer.CameraOpenLive(viewer, video.Camera, true);
            if (isAlternateStream)
                Builder.CoordinatorHal.StreamSetAlternate(video);

            if (viewer.VideoSequenceList.Count > 1)
                viewer.CurrentSequenceIndex = 1;

            // Starts the timer only when it is not already running.
            if (!viewer.SequenceTimer.Enabled)
                viewer.SequenceTimer.Start();
        }

        /// <summary>
        /// Stopping the timer first and setting Enabled in finally restarts the dwell countdown
        /// after each switch. The timer is re-enabled even when a switch returns early or throws.
        /// </summary>
        public void SequenceTimer_Tick(object sender, EventArgs e)
        {
            Viewer viewer = (sender as System.Windows.Forms.Timer).Tag as Viewer;
            viewer.SequenceTimer.Stop();

            try
            {
                if (viewer.VideoSequenceList.Count == 0)
                    return;

                // A single camera that is already showing needs no change.
                if (viewer.VideoSequenceList.Count == 1 && viewer.VideoPlayers.Count == 1)
                    return;

                // Every current player is closed silently before the next camera opens, so only
                // one sequence camera is open at a time.
                foreach (VideoPlayer player in viewer.VideoPlayers)
                    Builder.CoordinatorViewer.VideoPlayerCloseSilent(player, true);

                // Wraps the index around. With three cameras, Start shows index 0 and sets 1. The
                // ticks then show 1 and 2, which leaves the index at 3. The next tick resets it to
                // 0.
                if (viewer.CurrentSequenceIndex == viewer.VideoSequenceList.Count)
                    viewer.CurrentSequenceIndex = 0;

                Video video = viewer.VideoSequenceList[viewer.CurrentSequenceIndex];
                bool isAlternateStream = video.IsAlternateStream;
                video = Builder.CoordinatorViewer.CameraOpenLive(viewer, video.Camera, true);
                if (isAlternateStream)
                    Builder.CoordinatorHal.StreamSetAlternate(video);

                // With a single entry the index stays at 0. That entry is reopened only when its
                // player is no longer open.
                if (viewer.VideoSequenceList.Count > 1)
                    viewer.CurrentSequenceIndex++;
            }
            catch
            {
            }
            finally
            {
                viewer.SequenceTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Stops the timer and resets the index. A later StartCameraSequence sets the index again
        /// whenever the list has more than one camera.
        /// </summary>
        public void StopCameraSequence(Viewer viewer)
        {
            if (viewer.SequenceTimer.Enabled)
                viewer.SequenceTimer.Stop();

            viewer.CurrentSequenceIndex = 0;
        }

        /// <summary>
        /// Leaves CurrentSequenceIndex unchanged, so ResumeCameraSequence carries on with the next
        /// camera in order.
        /// </summary>
        public void PauseCameraSequence(Viewer viewer)
        {
            if (viewer.SequenceTimer.Enabled)
                viewer.SequenceTimer.Stop();
        }

        /// <summary>
        /// Opens no camera itself. The next camera appears after one full interval.
        /// </summary>
        public void ResumeCameraSequence(Viewer viewer)
        {
            if (!viewer.SequenceTimer.Enabled)
                viewer.SequenceTimer.Start();
        }

        private void Viewer_WebsiteClose(Website website)
        {
        }

        /// <summary>
        /// Does nothing unless the tile holds a MapControl. A maximized tile is restored before the
        /// map is closed.
        /// </summary>
        private void Viewer_MapClose(Tile tile, bool isChecked)
        {
            MapControl mapControl = tile.Content as MapControl;
            if (mapControl == null)
                return;

            if (tile != null && tile.Viewer.IsSingleTileMaximized)
                tile.Viewer.TileRestore();

            Builder.CoordinatorViewer.MapClose(mapControl);
        }

        /// <summary>
        /// Fits the map view only when the tile holds a map. Other tile contents are ignored.
        /// </summary>
        private void Viewer_ZoomToFit(Tile tile, bool isChecked)
        {
            MapControl mapControl = tile.Content as MapControl;
            if (mapControl == null)
                return;

            mapControl.ZoomToFit();
        }

        /// <summary>
        /// Refreshes the map's alarm output markers only when the tile's content is a MapControl.
        /// </summary>
        private void Viewer_MapUpdateAlarmOutputsStatus(Tile tile, bool isChecked)
        {
            MapControl mapControl = tile.Content as MapControl;
            if (mapControl == null)
                return;

            Builder.CoordinatorViewer.UpdateMapMarkerAlarmOutputStatus(mapControl);
        }

        /// <summary>
        /// The dewarped view is anchored at the cursor's screen position. For local file playback,
        /// bookmarks stored in the player's Tag are passed along; live or recorded video passes
        /// null.
        /// </summary>
        private void Viewer_OpenVideoViewPanoramic360(Tile tile, bool isChecked)
        {
            PointF eventLocation = new PointF(Cursor.Position.X, Cursor.Position.Y);

            if (tile.VideoPlayer.Video.IsLocalFilePlayback)
            {
                List<BookmarkInfo> viewBookmarks = tile.VideoPlayer.Tag as List<BookmarkInfo>;
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.Panoramic360, eventLocation, viewBookmarks);
            }
            else
            {
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.Panoramic360, eventLocation, null);
            }
        }

        /// <summary>
        /// Same as the 360 handler, except that it asks for a 180-degree panoramic view.
        /// </summary>
        private void Viewer_OpenVideoViewPanoramic180(Tile tile, bool isChecked)
        {
            PointF eventLocation = new PointF(Cursor.Position.X, Cursor.Position.Y);

            if (tile.VideoPlayer.Video.IsLocalFilePlayback)
            {
                List<BookmarkInfo> viewBookmarks = tile.VideoPlayer.Tag as List<BookmarkInfo>;
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.Panoramic180, eventLocation, viewBookmarks);
            }
            else
            {
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.Panoramic180, eventLocation, null);
            }
        }

        /// <summary>
        /// Unlike the panoramic views, the PTZ view is anchored at the centre of the drawing
        /// surface. For example, a 640 by 480 surface gives (320, 240).
        /// </summary>
        private void Viewer_OpenVideoViewPtz(Tile tile, bool isChecked)
        {
            PointF eventLocation = new PointF(tile.VideoPlayer.Video.DrawingSurface.Width / 2, tile.VideoPlayer.Video.DrawingSurface.Height / 2);

            if (tile.VideoPlayer.Video.IsLocalFilePlayback)
            {
                List<BookmarkInfo> viewBookmarks = tile.VideoPlayer.Tag as List<BookmarkInfo>;
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.RegularPtz, eventLocation, viewBookmarks);
            }
            else
            {
                Builder.CoordinatorViewer.VideoViewOpen(tile.VideoPlayer.Video, DewarpDisplayType.RegularPtz, eventLocation, null);
            }
        }

        /// <summary>
        /// Starts a navigator search for the camera shown in the clicked tile.
        /// </summary>
        private void Viewer_SearchCamera(Tile tile, bool isChecked)
        {
            Builder.CoordinatorNavigator.Navigator_CameraSearch(null, tile.VideoPlayer.Video.Camera);
        }

        /// <summary>
        /// isChecked true adds cameras to the event monitor and false removes them. This applies to
        /// every selected player. Virtual streams are skipped. Cameras already in the requested
        /// state are also skipped, so the monitor count is never changed twice for one camera.
        /// </summary>
        private void Viewer_AddToEventMonitor(Tile tile, bool isChecked)
        {
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                Camera camera = player.Video.Camera;

                if (camera.IsVirtualStream)
                    continue;

                CameraInfo cameraInfo = camera.Tag as CameraInfo;
                if (isChecked)
                {
                    if (cameraInfo.IsHotTile)
                        continue;

                    // When the limit is reached, a message is shown and the loop ends. Cameras
                    // handled earlier in the loop keep their new assignment.
                    if (Builder.CoordinatorViewer.ExceededMaximumCamerasAssignedToEventMonitor)
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.MaxNumEventMonitorCameras), CoordinatorText.GetText(TextId.EventMonitor));
                        return;
                    }
                    Builder.CoordinatorViewer.EventMonitorCameraAdd();
                }
                else
                {
                    if (!cameraInfo.IsHotTile)
                        continue;
                    Builder.CoordinatorViewer.EventMonitorCameraRemove();
                }

                cameraInfo.IsHotTile = isChecked;

                // The event monitor is created the first time the count rises above zero while
                // none exists.
                if (!Builder.CoordinatorViewer.HasEventMontior && Builder.CoordinatorViewer.CamerasAssignedToEventMonitor > 0)
                    Builder.CoordinatorViewer.AddEventMonitor();

                // Each changed camera is saved to the data store and refreshed in the navigator.
                Builder.CoordinatorDataStore.CameraUpdate(camera);
                Builder.CoordinatorNavigator.CameraUpdate(camera);
            }
        }

        /// <summary>
        /// The clicked tile's state decides the direction: a live tile sends all selected tiles to
        /// playback, and any other state sends them back to live.
        /// </summary>
        private void Viewer_InstantReplay(Tile tile, bool isChecked)
        {
            if (tile.VideoPlayer.Video.IsLive)
                Builder.CoordinatorController.SwitchToPlaybackForSelectedTiles();
            else
                Builder.CoordinatorController.SwitchToLiveForSelectedTiles();
        }

        /// <summary>
        /// isChecked selects the alternate stream; otherwise the primary stream is selected.
        /// Players that are recording locally are skipped after a message. Playback videos switch
        /// by setting the flag and replaying from the current timeline time. Live videos switch
        /// through the HAL.
        /// </summary>
        private void Viewer_SwitchStream(Tile tile, bool isChecked)
        {
            int maxMainStream = Builder.CoordinatorSettings.Machine.MaxMainStream;
            // The current main-stream count is captured once and raised for each live player
            // switched to primary, so the MaxMainStream limit covers the whole selection. For
            // example, with a maximum of 4 and 3 in use, the first live player switches and the
            // count becomes 4. The next player fails 4 + 1 > 4, so the message appears and the
            // loop stops. The count is raised only on the live path.
            int selectedMainStreamVideos = Builder.CoordinatorViewer.MainStreamVideos;

            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (CheckLocalRecordingOn(player))
                {
                    if (isChecked)
                    {
                        // Altenate (substream) selected.
                        if (!player.Video.IsAlternateStream)
                        {
                            if (player.Video.IsPlayback)
                            {
                                DateTime time = Builder.CoordinatorController.GetTimelineTime();
                                player.Video.IsAlternateStream = true;
                                Builder.CoordinatorController.Playback(time);
                            }
                            else
                                Builder.CoordinatorHal.StreamSetAlternate(player.Video);
                        }
                    }
                    else
                    {
                        // Primary (mainstream) selected.
                        if (tile.Viewer.IsSingleTileMaximized)
                        {
                            if (player.Video.IsPlayback)
                            {
                                DateTime time = Builder.CoordinatorController.GetTimelineTime();
                                player.Video.IsAlternateStream = false;
                                Builder.CoordinatorController.Playback(time);
                            }
                            else
                            {
                                Builder.CoordinatorHal.StreamSetPrimary(player.Video);
                            }
                            return;
                        }
                        else if (selectedMainStreamVideos + 1 > maxMainStream)
                        {
                            MessageBox.Show(CoordinatorText.GetText(TextId.Restriction_MaintStreamToSecondary));
                            return;
                        }
                        else if (player.Video.IsPlayback)
                        {
                            DateTime time = Builder.CoordinatorController.GetTimelineTime();
                            player.Video.IsAlternateStream = false;
                            Builder.CoordinatorController.Playback(time);
                        }
                        else
                        {
                            Builder.CoordinatorHal.StreamSetPrimary(player.Video);
                            selectedMainStreamVideos++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the stream may be changed, meaning the player has no video or the
        /// video is not recording locally. Otherwise it shows a message and returns false.
        /// </summary>
        public bool CheckLocalRecordingOn(VideoPlayer player)
        {
            if (player.Video == null)
                return true;

            if (!player.Video.IsLocalFileRecording)
                return true;

            MessageBox.Show(CoordinatorText.GetText(TextId.CantChangePrimarySecStream),
                                        CoordinatorText.GetText(TextId.LocalRecording));

            return false;
        }

        /// <summary>
        /// Toggles each selected player on its own. A mixed selection ends with the recordings that
        /// were off now started and those that were on now stopped.
        /// </summary>
        private void Viewer_StartLocalRecording(Tile tile, bool isChecked)
        {
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (player.Video.IsLocalFileRecording)
                {
                    Builder.CoordinatorController.LocalRecordingStop(player.Video);
                }
                else
                {
                    Builder.CoordinatorController.LocalRecordingStart(player.Video);
                }
            }
        }

        /// <summary>
        /// The inverse of isChecked is passed, so a checked menu item leads to false.
        /// </summary>
        private void Viewer_ShowVcaRules(Tile tile, bool isChecked)
        {
            Builder.CoordinatorViewer.EnableVCARule(tile.VideoPlayer.Video, !isChecked);
        }

        private void Viewer_ShowMotionRules(Tile tile, bool isChecked)
        {
            Builder.CoordinatorViewer.EnableMotionRule(tile.VideoPlayer.Video, !isChecked);
        }

        private void Viewer_ShowThermalOsd(Tile tile, bool isChecked)
        {
            Builder.CoordinatorViewer.EnableThermalOsd(tile.VideoPlayer.Video, !isChecked);
        }

        /// <summary>
        /// First asks about every selected player that is recording locally. Answering No stops the
        /// whole close, but recordings already stopped for earlier players stay stopped. Only once
        /// every question is answered Yes are all selected players closed.
        /// </summary>
        private void Viewer_VideoPlayerClose(Tile tile, bool isChecked)
        {
            if (tile.Viewer.IsSingleTileMaximized)
                tile.Viewer.TileRestore();

            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (player.Video.IsLocalFileRecording)
                {
                    // Stop Local Recordings
                    string message = CoordinatorText.GetText(TextId.StopLocalFileInTheseTilesQuestion);
                    string caption = CoordinatorText.GetText(TextId.StopRecordingQuestion);
                    if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;

                    Builder.CoordinatorController.LocalRecordingStop(player.Video);
                }
            }

            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                Builder.CoordinatorViewer.VideoPlayerClose(player);
            }
        }

        private void Viewer_CaptureSnapshot(Tile tile, bool isChecked)
        {
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                Builder.CoordinatorController.AddSnapshotToCollector(player);
            }
        }

        /// <summary>
        /// Camera info and its settings are created on demand when missing. The new mode is then
        /// stored, applied to the player and saved to the data store.
        /// </summary>
        private void Viewer_PosTextChange(Tile tile, PosMode posMode)
        {
            if (tile == null || tile.VideoPlayer == null)
                return;

            Video video = tile.VideoPlayer.Video;
            if (video == null || video.Camera == null)
                return;

            CameraInfo cameraInfo = video.Camera.Tag as CameraInfo;
            if (cameraInfo == null)
            {
                cameraInfo = new CameraInfo();
                video.Camera.Tag = cameraInfo;
            }

            if (cameraInfo.Settings == null)
                cameraInfo.Settings = new CameraSettings();

            cameraInfo.Settings.PosMode = posMode;
            SetPosMode(tile.VideoPlayer);
            Builder.CoordinatorDataStore.CameraUpdate(video.Camera);
        }

        /// <summary>
        /// The menu's Tag is set to the tile so the menu item handlers know which tile they act on.
        /// Maps show their menu directly. Video players go through ShowVideoPlayerContextMenu,
        /// which may decide to show nothing.
        /// </summary>
        public void ShowContextMenuForTile(Tile tile)
        {
            if (tile.Content is MapControl)
            {
                tile.Viewer.contextMenuStripMap.Tag = tile;
                tile.Viewer.contextMenuStripMap.Show(Cursor.Position);
                return;
            }

            if (tile.Content is VideoPlayer)
            {
                tile.Viewer.contextMenuVideoPlayer.Tag = tile;
                ShowVideoPlayerContextMenu(tile);
            }
        }

        /// <summary>
        /// The checks run in a fixed order. Dewarped views and virtual streams get no menu. Local
        /// file playback gets its own menu, but only for a VideoView. Closed or failed video gets
        /// the closed-player menu. All other video gets the full menu.
        /// </summary>
        private void ShowVideoPlayerContextMenu(Tile tile)
        {
            VideoPlayer player = tile.Content as VideoPlayer;
            Video video = player.Video;

            // Dewarped streams and virtual streams have no context menu.
            if (video is VideoView && (video as VideoView).IsDewarpStream)
                return;

            if (video.Camera.IsVirtualStream)
                return;

            if (video.IsLocalFilePlayback)
            {
                if (!(video is VideoView))
                    return;

                tile.Viewer.InitializeLocalVideoFilePlayerContextMenu(player);
                tile.Viewer.contextMenuVideoPlayer.Show(Cursor.Position);
                return;
            }

            if (video.State == VideoState.Closed || video.State == VideoState.Failed)
            {
                tile.Viewer.InitializeClosedVideoPlayerContextMenu(player);
                tile.Viewer.contextMenuVideoPlayer.Show(Cursor.Position);
                return;
            }

            tile.Viewer.InitializeVideoPlayerContextMenu(player);
            tile.Viewer.contextMenuVideoPlayer.Show(Cursor.Position);
        }

        /// <summary>
        /// With one node selected, only the dropped device is handled. With several, each selected
        /// node is handled in turn until the layout is full.
        /// </summary>
        private void Viewer_DeviceDropped(Tile tile, Device device)
        {
            try
            {
                if (Builder.Navigator.SelectedNodes.Count == 1)
                {
                    DoDeviceDropped(tile, device);
                    Builder.FormMain.ShowStatusMessage(string.Empty);
                }
                else
                {
                    bool hasDisplayedMaximumLayoutWarning = false;

                    foreach (TreeNode node in Builder.Navigator.SelectedNodes)
                    {
                        // Occupied tiles count players, maps and websites alike. Capacity is the
                        // current layout's when the layout is locked; otherwise it is the capacity
                        // of Layout16, since an unlocked layout can grow. With capacity N and N
                        // tiles occupied, the difference is 0, so the layout counts as full.
                        int currentVideoPlayerViewers = tile.Viewer.VideoPlayers.Count + tile.Viewer.Maps.Count + tile.Viewer.Websites.Count;
                        int maximumNumberOfTiles = GetMaximumTileForLayout(tile.Viewer.LayoutMode);
                        if (!tile.Viewer.IsLayoutLocked)
                            maximumNumberOfTiles = GetMaximumTileForLayout(LayoutMode.Layout16);

                        if ((maximumNumberOfTiles - currentVideoPlayerViewers) <= 0)
                        {
                            // Before any device has opened cameras, a full layout shows the
                            // message and ends the drop. After a successful open, later full
                            // checks skip their nodes without a message.
                            if (!hasDisplayedMaximumLayoutWarning)
                            {
                                MessageBox.Show(CoordinatorText.GetText(TextId.Restriction_Tiles_Exceeded_On_Drop), CoordinatorText.GetText(TextId.Session));
                                return;
                            }
                            continue;
                        }
                        Device selectedDevice = node.Tag as Device;
                        // In a multi-selection, devices that are not connected are skipped.
                        if (selectedDevice.IsConnected)
                        {
                            // The flag takes the result of DoDeviceDropped. It is false when the
                            // device's cameras were all open already.
                            hasDisplayedMaximumLayoutWarning = DoDeviceDropped(tile, selectedDevice);
                        }
                        Builder.FormMain.ShowStatusMessage(string.Empty);
                    }
                }
            }
            finally
            {
                // Runs whatever the outcome: clears the wait cursor and refreshes the navigator
                // for the dropped device. The data store is updated only when that device is not
                // connected.
                Application.UseWaitCursor = false;
                Builder.Navigator.DeviceUpdate(device);
                if (!device.IsConnected)
                    Builder.CoordinatorDataStore.DeviceUpdate(device);
            }
        }

        /// <summary>
        /// Returns false without changing anything when every camera of the device is already open.
        /// Otherwise it collects the cameras to open and grows the layout if it is unlocked and too
        /// small. The result comes from OpenVideoForDevice.
        /// </summary>
        private bool DoDeviceDropped(Tile tile, Device device)
        {
            if (AreAllCamerasOpenedForDevice(device))
                return false;

            List<Camera> cameraList = CamerasToOpen(device);

            // Change the layout if there is not enough room and we are not locked.
            if (!CanLayoutAccommodateNewCameras(tile.Viewer, cameraList) && !tile.Viewer.IsLayoutLocked)
            {
                LayoutMode mode = GetLayoutModeForCameras(tile.Viewer, cameraList);
                tile.Viewer.LayoutMode = mode;
            }

            // Get the next empty tile for a device.
            tile = tile.Viewer.TileGetNextEmpty();

            // Tile is Empty, use it.
            return OpenVideoForDevice(tile, device);
        }

        /// <summary>
        /// First refreshes the device's camera set; when it changed, the navigator and data store
        /// are updated before the cameras are read. It then gathers cameras from the device, its
        /// encoders and its panoramic cameras, in that order. A camera is taken only when it is
        /// visible, the user has rights to it on this device, and it has no open video.
        /// </summary>
        private List<Camera> CamerasToOpen(Device device)
        {
            // Determines if any cameras, encoders, or panoramic cameras have been added to already-loaded devices, as well as devices that have had their
            // video signals changed from analog to digital (or vice versa).
            if (Builder.CoordinatorHal.UpdateDeviceCameras(device))
            {
                Builder.Navigator.DeviceUpdate(device);
                Builder.CoordinatorDataStore.DeviceUpdate(device);
            }

            List<Camera> cameraList = new List<Camera>();

            foreach (Camera camera in device.Cameras)
            {
                if ((camera.IsVisible) && (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, device.Id)) && (camera.Videos.Count <= 0))
                    cameraList.Add(camera);
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if ((camera.IsVisible) && (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, device.Id)) && (camera.Videos.Count <= 0))
                        cameraList.Add(camera);
                }
            }

            foreach (CameraPanoramic panoramic in device.PanoramicCameras)
            {
                foreach (Camera camera in panoramic.Cameras)
                {
                    if ((camera.IsVisible) && (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, device.Id)) && (camera.Videos.Count <= 0))
                        cameraList.Add(camera);
                }
            }
            return cameraList;
        }
    }
}
