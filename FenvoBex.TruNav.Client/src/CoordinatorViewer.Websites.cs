/*
 * Opens local playback files and live camera streams into tiles of the active viewer, and manages
 * website tiles, selection and the events other parts of the client subscribe to. The layout is
 * grown before a free tile is taken when content is added. Each camera's Videos list records its
 * open videos, and CameraOpenLiveAsync reads that count to refuse a second stream on devices
 * without multi-stream support. Live opening and video closing run on per-call BackgroundWorker
 * threads: DoWork calls the HAL, and the completed handler updates the navigator or closes the
 * tile. Worker exceptions are routed through _dispatcher to the LogExceptionHandle event. A shared
 * _memoryTimer calls Program.CleanMemory while websites are open and is stopped when a close
 * leaves none.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

#endregion

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorViewer
    {
        #region Public Methods

        /// <summary>
        /// Open local playback file .
        /// </summary>
        /// <param name="video"></param>
        /// <param name="filepath"></param>
        public void VideoOpenPlaybackLocalFile(Video video, string filepath)
        {
            VideoPlayer videoPlayer;
            // first try to get camera's tile
            Tile tile = TileGet(video.Camera);
            // When the camera has no tile yet, the active viewer is first grown to fit one more
            // occupied tile, except in an event monitor, whose layout is left as is.
            // AdjustTileLayout also returns early for locked and slide-show viewers.
            if (tile == null)
            {
                if (!TabbedViewer.ActiveViewer.IsEventMonitor)
                    AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);

                tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);
            }
            // A null tile here means no unoccupied tile was found even after the layout
            // adjustment. The user is told and the method returns before the status message and
            // wait cursor are set.
            if (tile == null)
            {
                // no tile is published yet or allowed on current layout
                MessageBox.Show(CoordinatorText.GetText(TextId.NoTileAvailable_CannotOpen), CoordinatorText.GetText(TextId.CannotPlayVideo));
                return;
            }
            videoPlayer = tile.VideoPlayer;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Opening));
            // The status message and wait cursor set here are cleared again at the end of the
            // method.
            Cursor.Current = Cursors.WaitCursor;
            // A player already in the tile is reused and only its Video is swapped. A new player
            // takes its caption mode from the user setting and, being new to the tile, the
            // viewer's aspect-ratio preference.
            if (videoPlayer == null)
            {
                // no player was published in this camera's tile
                videoPlayer = new VideoPlayer();
                videoPlayer.Video = video;
                videoPlayer.CaptionBarDisplayMode = Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
                    VideoPlayer.CaptionBarMode.CaptionAlways : VideoPlayer.CaptionBarMode.Hide;
                VideoPlayerAdd(videoPlayer, tile);
                // this tile is new to the video player so set its aspect ratio preference
                tile.PreserveAspectRatio = PreserveVideoAspectRatio;
            }
            else
            {
                // video player exists; just load local playback video
                videoPlayer.Video = video;
            }
            // The video draws on the player's surface, so this must come after the player is
            // chosen above. The high-bandwidth flag follows the user's permission on this camera.
            video.DrawingSurface = videoPlayer.DrawingSurface;
            video.IsBandwidthHigh = UserHasWatchHighBandwidthPermissionOnCamera(video.Camera);
            // Instant playback and bookmark buttons are hidden for a local file.
            videoPlayer.StatusBar.IsInstantPlaybackButtonVisible = false;
            videoPlayer.StatusBar.IsBookmarkButtonVisible = false;

            // Playback is started through the HAL first, then the same video is switched to
            // position mode.
            Builder.CoordinatorHal.PlaybackPlay(video);
            Builder.CoordinatorHal.PosModeSet(video, PosMode.PositionMode);

            // Registers the video on its camera without duplicating it, then makes this player the
            // selected one.
            VideoAdd(video);
            VideoPlayerSelect(videoPlayer);
            Builder.FormMain.ShowStatusMessage("");
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Update video time if is not live and not stopped
        /// </summary>
        /// <param name="player"></param>
        public void UpdateVideoTime(VideoPlayer player)
        {

            // Returns without touching the player when there is no player or no video, or when the
            // video is closed, stopped or fatal. Only videos in other states ask the HAL for their
            // time.
            if (player == null)
            {
                return;
            }
            if (player.Video == null)
            {
                return;
            }
            if (player.Video.State == VideoState.Closed || player.Video.State == VideoState.Stopped)
            {
                return;
            }
            if (player.Video.State == VideoState.Fatal)
            {
                return;
            }
            // The player always receives the time, even DateTime.MinValue. The controller is told
            // only about a time other than MinValue.
            DateTime time = Builder.CoordinatorHal.VideoGetTime(player.Video);
            player.UpdateVideoTime(time);

            if (time == DateTime.MinValue)
            {
                return;
            }
            Builder.CoordinatorController.UpdateVideoTime(player.Video, time);
        }

        /// <summary>
        /// Add video to a list of current opened videos.
        /// </summary>
        /// <param name="video"></param>
        public void VideoAdd(Video video)
        {
            // The Contains check keeps each video in camera.Videos at most once.
            // CameraOpenLiveAsync reads this list's count to decide whether another stream may
            // open.
            Camera camera = video.Camera;
            if (!camera.Videos.Contains(video))
                camera.Videos.Add(video);
        }

        /// <summary>
        /// Remove video from a list of current opened videos.
        /// </summary>
        /// <param name="video"></param>
        public void VideoRemove(Video video)
        {
            // Removing a video that is not in the list does nothing. This is also called from the
            // background close worker, off the calling thread.
            Camera camera = video.Camera;
            if (camera.Videos.Contains(video))
            {
                camera.Videos.Remove(video);
            }
        }

        /// <summary>
        /// Check whether a given device supports multi-stream
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsMultiStreamSupport(Device device)
        {
            // Reads the flag straight from the device's capabilities.
            return device.Capabilities.SupportsMultiStream;
        }

        /// <summary>
        /// Select video players (cameras) whose video matches the camera selected in the navigator.
        /// </summary>
        /// <param name="selectedNodesInNavigator"></param>
        public void SelectVideoPlayers(List<TreeNode> selectedNodesInNavigator)
        {
            // Maps and websites are deselected first, so navigator selection only highlights video
            // players. Players in event-monitor viewers keep their current selection. Each other
            // player is selected exactly when its camera matches some node's Tag. For example,
            // nodes tagged with cameras A and B select the players showing A or B and clear all
            // the rest.
            DeselectAllMaps();
            DeselectAllWebsites();
            if (VideoPlayers.Count == 0)
                return;

            foreach (VideoPlayer player in VideoPlayers)
            {
                if (!(player.Parent as Tile).Viewer.IsEventMonitor)
                {
                    player.IsSelected = false;
                    Video video = player.Video;
                    for (int n = 0; n < selectedNodesInNavigator.Count; n++)
                    {
                        // Tag is compared by reference to the camera. A node whose Tag is not a
                        // Camera yields null here.
                        if (video.Camera == selectedNodesInNavigator[n].Tag as Camera)
                        {
                            player.IsSelected = true;
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Deselect all video players.
        /// </summary>
        private void DeselectAllVideoPlayers()
        {
            // Clears every player's selection without raising VideoPlayerSelectionChanged.
            foreach (VideoPlayer player in VideoPlayers)
            {
                player.IsSelected = false;
            }
        }

        /// <summary>
        /// Adjust tile layout to match given video players.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="totalCamerasCount"></param>
        private void AdjustTileLayout(Viewer viewer, int totalCamerasCount)
        {
            // Only ever grows a layout. Locked and slide-show viewers are left alone, and nothing
            // changes while the current layout already holds totalCamerasCount tiles.
            if (viewer.IsLayoutLocked)
                return;

            if (viewer.IsSlideShowViewer)
                return;

            if (totalCamerasCount <= GetMaximumTileForLayout(viewer.LayoutMode))
                return;

            // Otherwise the smallest square grid that fits is picked. For example, 3 gives
            // TwoByTwo, 7 gives ThreeByThree, 12 gives FourByFour, and anything above 16 gives
            // FiveByFive. A OnePlusSeven viewer (8 tiles) asked for 9 therefore switches to
            // ThreeByThree.
            LayoutMode layout = viewer.LayoutMode;

            if (totalCamerasCount == 1)
                layout = LayoutMode.OneByOne;
            else if (totalCamerasCount > 1 && totalCamerasCount <= 4)
                layout = LayoutMode.TwoByTwo;
            else if (totalCamerasCount > 4 && totalCamerasCount <= 9)
                layout = LayoutMode.ThreeByThree;
            else if (totalCamerasCount > 9 && totalCamerasCount <= 16)
                layout = LayoutMode.FourByFour;
            else if (totalCamerasCount > 16)
                layout = LayoutMode.FiveByFive;

            viewer.LayoutModeSet(layout);
        }

        /// <summary>
        ///  Get an integer corresponding with maximum tiles count for the given layout.
        /// </summary>
        /// <param name="layout"></param>
        /// <returns></returns>
        public int GetMaximumTileForLayout(LayoutMode layout)
        {
            // Maps each layout to a fixed tile count, which AdjustTileLayout compares against the
            // number of tiles needed. Several modes share a count: TwoByOne and OneByTwo both give
            // 2, and OneByNine and FiveByOnePlusNine both give 9.
            switch (layout)
            {
                case LayoutMode.OneByOne:
                    return 1;

                case LayoutMode.OnePlusSeven:
                    return 8;

                case LayoutMode.FourByFour:
                    return 16;

                case LayoutMode.FiveByFive:
                    return 25;

                case LayoutMode.TwoByTwo:
                    return 4;

                case LayoutMode.ThreeByThree:
                    return 9;

                case LayoutMode.TwoByOne:
                case LayoutMode.OneByTwo:
                    return 2;

                case LayoutMode.ThreeByOne:
                case LayoutMode.OneByThree:
                    return 3;

                case LayoutMode.OneByFour:
                    return 4;

                case LayoutMode.OneByFive:
                    return 5;

                case LayoutMode.OneByTwelve:
                    return 13;

                case LayoutMode.FourByThree:
                    return 12;

                case LayoutMode.TwoByOnePlusTwelve:
                    return 14;

                case LayoutMode.TwoByOnePlusTwenty:
                    return 21;

                case LayoutMode.PlusFive:
                    return 5;

                case LayoutMode.OneByNine:
                    return 9;

                case LayoutMode.FiveByOnePlusNine:
                    return 9;

                case LayoutMode.OneByThirteen:
                    return 13;

                case LayoutMode.OneByTwenty:
                    return 20;

                // A layout missing from this switch throws, and that exception also leaves
                // AdjustTileLayout. A new LayoutMode value therefore needs a case here before it
                // can be used by a viewer that content is added to.
                default:
                    throw new Exception("Not supported layout mode!");
            }
        }

        #endregion // Public Methods


        #region Public Events

        public event UniversalHandler VideoPlayerSelectionChanged;
        /// <summary>
        /// Each Fire method checks for subscribers first, because invoking an event with none is a
        /// call on a null delegate.
        /// </summary>
        private void FireVideoPlayerSelectionChanged()
        {
            if (VideoPlayerSelectionChanged == null)
                return;

            VideoPlayerSelectionChanged();
        }

        public event BoolHandler MaximizeChanged;
        /// <summary>
        /// Passes the new maximized state to subscribers.
        /// </summary>
        private void FireMaximizeChanged(bool isMaximized)
        {
            if (MaximizeChanged == null)
                return;
            MaximizeChanged(isMaximized);
        }
        /// <summary>
        /// Public event for Video closed
        /// </summary>
        public event VideoHandler VideoClosed;

        /// <summary>
        /// Private event for Video closed
        /// </summary>
        /// <param name="video"></param>
        private void FireVideoClosed(Video video)
        {
            if (VideoClosed == null)
                return;

            VideoClosed(video);
        }

        /// <summary>
        /// Public Event for Video Player Mouse down
        /// </summary>
        public event VideoPlayerMouseEventHandler VideoMouseDown;

        /// <summary>
        /// Private Event for Video Player Mouse down
        /// </summary>
        /// <param name="videoPlayer"></param>
        private void FireVideoMouseDown(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            // The mouse Fire methods forward the originating player and the unchanged WinForms
            // mouse arguments.
            if (VideoMouseDown == null)
                return;

            VideoMouseDown(videoPlayer, e);
        }
        /// <summary>
        /// Public Event for Video Player Mouse move
        /// </summary>
        public event VideoPlayerMouseEventHandler VideoMouseMove;

        /// <summary>
        ///  Private Event for Video Player Mouse move
        /// </summary>
        /// <param name="videoPlayer"></param>
        private void FireVideoMouseMove(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            if (VideoMouseMove == null)
                return;

            VideoMouseMove(videoPlayer, e);
        }

        /// <summary>
        /// Public Event for Video Player Mouse up
        /// </summary>
        public event VideoPlayerMouseEventHandler VideoMouseUp;

        /// <summary>
        /// Private Event for Video Player Mouse up
        /// </summary>
        /// <param name="videoPlayer"></param>
        private void FireVideoMouseUp(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            if (VideoMouseUp == null)
                return;

            VideoMouseUp(videoPlayer, e);
        }

        /// <summary>
        /// Public Event for VideoPlayer mouse wheel
        /// </summary>
        public event VideoPlayerMouseEventHandler VideoMouseWheel;

        /// <summary>
        /// Private Event for VideoPlayer mouse wheel
        /// </summary>
        /// <param name="videoPlayer"></param>
        private void FireVideoMouseWheel(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            if (VideoMouseWheel == null)
                return;

            VideoMouseWheel(videoPlayer, e);
        }

        /// <summary>
        /// Public Event for Tab Activated
        /// </summary>
        public event ViewerHandler TabActivated;

        /// <summary>
        /// Private Event for Tab Activated
        /// </summary>
        /// <param name="viewer"></param>
        private void FireTabActivated(Viewer viewer)
        {
            // Passes on the viewer whose tab became active.
            if (TabActivated == null)
                return;

            TabActivated(viewer);
        }

        /// <summary>
        /// Public Event for Tab Deactivated
        /// </summary>
        public event ViewerHandler TabDeactivated;

        /// <summary>
        /// Private Event for Tab Deactivated
        /// </summary>
        /// <param name="viewer"></param>
        private void FireTabDeactivated(Viewer viewer)
        {
            // Passes on the viewer whose tab was left.
            if (TabDeactivated == null)
                return;

            TabDeactivated(viewer);
        }

        /// <summary>
        /// Public Event for Video Bookmark Add
        /// </summary>
        public event VideoPlayerBookmarkAddHandler VideoPlayerBookmarkAdd;

        /// <summary>
        /// Private Event for Video Bookmark Add
        /// </summary>
        /// <param name="video"></param>
        /// <param name="timestamp"></param>
        private void FireVideoPlayerBookmarkAdd(Video video, DateTime timestamp)
        {
            // When nobody subscribes, the bookmark is not added and the timeline is not touched.
            if (VideoPlayerBookmarkAdd == null)
                return;

            VideoPlayerBookmarkAdd(video, timestamp);

            // After a bookmark is added, the timeline bookmark display is toggled through
            // FireBookmarkShowHide only while bookmarks are not already enabled, so an enabled
            // display is not switched off.
            if (!Builder.ControllerPanel.timeLineControls.trackbarTimeline.IsBookmarkEnabled)
            {
                Builder.ControllerPanel.timeLineControls.FireBookmarkShowHide();
            }
        }

        #endregion // Public Events

        /// <summary>
        /// Returns false as soon as any player shows a video from this device, comparing the device
        /// by reference. Players without a video or camera are skipped. With no players it returns
        /// true.
        /// </summary>
        private bool IsFirstVideo(Device device)
        {
            foreach (VideoPlayer player in VideoPlayers)
            {
                if (player.Video != null && player.Video.Camera != null
                    && device == player.Video.Camera.Device)
                    return false;
            }
            return true;
        }

        #region Camera
        /// <summary>
        /// Open camera using a background thread.
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="tile"></param>
        /// <param name="customViewItem"></param>
        public void CameraOpenLiveAsync(Camera camera, Tile tile, CustomViewItem customViewItem)
        {
            // Returns silently when the user lacks live permission, the camera is not visible, or
            // the camera already has an open video on a device without multi-stream. The tile's
            // previous player is closed before the CPU check, so the tile can be left empty when
            // the threshold is exceeded. Only the HAL open runs on the worker.
            try
            {
                if (!UserHasWatchLiveVideoPermissionOnCamera(camera))
                    return;

                if (!camera.IsVisible)
                    return;

                if (camera.Videos.Count > 0 && !Builder.CoordinatorViewer.IsMultiStreamSupport(camera.Device))
                    return;

                if (tile.VideoPlayer != null)
                    VideoPlayerClose(tile.VideoPlayer);

                if (IsCpuThresholdExceeded(tile))
                    return;

                VideoPlayer player = CreateVideoPlayerForCamera(camera, tile, true);

                // The custom view item travels on Video.Tag so the worker can apply its options
                // after the stream is shown.
                player.Video.Tag = customViewItem;
                CameraOpenLiveAsync(player.Video);
            }
            catch (Exception exc)
            {
                // Any failure while preparing closes the tile's player. It is then reported both
                // in the status bar and in a message box titled with the camera.
                VideoPlayerClose(tile.VideoPlayer);
                string title = string.Format(CoordinatorText.GetText(TextId.OpeningCamera), camera.Title);
                string message = string.Format("{0} {1}.", title, exc.Message);
                Builder.FormMain.ShowStatusMessageError(title);
                MessageBox.Show(message, CoordinatorText.GetText(TextId.CannotPlayVideo));
            }
        }

        /// <summary>
        /// A new BackgroundWorker is made for each video. RunWorkerAsync returns at once, so the
        /// public overload returns before the stream is shown.
        /// </summary>
        private void CameraOpenLiveAsync(Video video)
        {
            BackgroundWorker workerLiveVideoShow = new BackgroundWorker();
            workerLiveVideoShow.DoWork += new DoWorkEventHandler(LiveVideoWorker_DoWork);
            workerLiveVideoShow.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LiveVideoWorker_RunWorkerCompleted);
            workerLiveVideoShow.RunWorkerAsync(video);
        }

        /// <summary>
        /// Background thread operation to open the live video.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LiveVideoWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Video video = e.Argument as Video;
            Common.CustomViewItem customViewItem = video.Tag as Common.CustomViewItem;

            try
            {
                // LiveVideoShow blocks this worker thread rather than the caller. Custom view
                // settings are applied only after it returns, on the same thread.
                Builder.CoordinatorHal.LiveVideoShow(video);

                if (video == null)
                    return;

                if (customViewItem != null)
                    CustomViewSettingsEnable(video, customViewItem);

                // The camera is handed back through e.Result for the completed handler. When an
                // exception is caught below, no result is set and the navigator update is skipped.
                e.Result = video.Camera;
            }
            catch (Exception exception)
            {
                // Exceptions caught here do not reach e.Error. They are logged at Critical level
                // by invoking LogExceptionHandle through _dispatcher.
                _dispatcher.Invoke(LogExceptionHandle, exception, TruNav.Common.LogLevel.Critical);
                return;
            }
        }

        private void LiveVideoWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error is set only by exceptions that leave DoWork; those inside its try block are
            // logged there instead.
            if (e.Error != null)
                CoordinatorLogging.LogError("Live video error", e.Error);

            Camera camera = e.Result as Camera;
            if (camera != null)
            {
                // When the worker was started on the UI thread, BackgroundWorker raises this
                // handler there, so the navigator refresh happens on that thread.
                Builder.CoordinatorNavigator.CameraUpdate(camera);
            }
        }

        /// <summary>
        /// Enable bandwidith and/or stream extera option after the camera settings are retrieved.
        /// </summary>
        /// <param name="video"></param>
        /// The customViewItem parameter default value should be null, otherwise enabling extra option is irrelevant.
        private void CustomViewSettingsEnable(Video video, Common.CustomViewItem customView)
        {
            // Each option is applied on its own. Low bandwidth and the alternate stream are set
            // only when the item turns them off, and analytics overlays only when it turns them
            // on. A failure stops the remaining options and is logged at Error level.
            if (customView == null)
                return;

            try
            {
                if (!customView.IsHighBandwidth)
                    Builder.CoordinatorHal.BandwidthSetLow(video);

                if (!customView.IsPrimaryStream)
                    Builder.CoordinatorHal.StreamSetAlternate(video);

                if (customView.AnalyticsVca)
                    Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.Vca, true);

                if (customView.AnalyticsMotion)
                    Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.Motion, true);
            }
            catch (Exception exception)
            {
                _dispatcher.Invoke(LogExceptionHandle, exception, TruNav.Common.LogLevel.Error);
            }
        }

        #endregion //Camera

        public event VideoClosedAsyncdHandler VideoClosedAsync;
        /// <summary>
        /// The HAL close runs on a new worker, and the tile itself is closed later in the completed
        /// handler.
        /// </summary>
        private void VideoCloseAsync(Tile tile)
        {
            BackgroundWorker workerClose = new BackgroundWorker();
            workerClose.RunWorkerCompleted += new RunWorkerCompletedEventHandler(VideoCloseWorker_RunWorkerCompleted);
            workerClose.DoWork += new DoWorkEventHandler(VideoCloseWorker_DoWork);
            workerClose.RunWorkerAsync(tile);
        }

        /// <summary>
        /// The finally block runs on every path. Once a player has been read from the tile, it
        /// calls VideoRemove and returns the tile as the result, even if VideoClose threw. A
        /// missing tile or player leaves the result null, so the completed handler does nothing.
        /// </summary>
        private void VideoCloseWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Tile tile = e.Argument as Tile;
            VideoPlayer player = null;
            try
            {
                if (tile == null)
                    return;

                player = tile.VideoPlayer;
                if (player == null || player.Video == null)
                    return;

                Builder.CoordinatorHal.VideoClose(player.Video);
                return;
            }
            catch (Exception exception)
            {
                _dispatcher.Invoke(LogExceptionHandle, exception, TruNav.Common.LogLevel.Error);
                return;
            }
            finally
            {
                if (player != null)
                {
                    VideoRemove(player.Video);
                    e.Result = tile;
                }
            }
        }

        /// <summary>
        /// Re-reads the tile's current player. A local-file playback does not raise
        /// VideoClosedAsync, but in both cases the tile is closed with its layout suspended around
        /// TileClose.
        /// </summary>
        private void VideoCloseWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Tile tile = e.Result as Tile;
            if (tile == null)
                return;

            VideoPlayer player = tile.VideoPlayer;

            if (player == null || player.Video == null)
                return;

            Camera camera = player.Video.Camera;

            if (!player.Video.IsLocalFilePlayback)
                FireVideoClosedAsync(player);

            if (tile == null)
                return;

            tile.SuspendLayout();
            TileClose(tile);
            tile.ResumeLayout();
        }

        /// <summary>
        /// Raised with the player whose video finished closing, if anyone subscribes.
        /// </summary>
        private void FireVideoClosedAsync(VideoPlayer player)
        {
            if (VideoClosedAsync == null)
                return;

            VideoClosedAsync(player);
        }

        #region Exception handling

        public event LogExceptionHandler LogExceptionHandle;
        
        /// <summary>
        /// Maps levels one step down: Critical goes to the error log and the status bar, Error
        /// becomes a warning, and Warning becomes info. Any other level is ignored.
        /// </summary>
        public void LogException(Exception exception, LogLevel logLevel)
        {
            if (logLevel == LogLevel.Critical)
            {
                CoordinatorLogging.LogError(exception);
                Builder.FormMain.ShowStatusMessageError(exception.Message);
            }
            else if (logLevel == LogLevel.Error)
            {
                CoordinatorLogging.LogWarning(exception.Message);
            }
            else if (logLevel == LogLevel.Warning)
            {
                CoordinatorLogging.LogInfo(exception.Message);
            }
        }

        #endregion // Execption handling

        #region Website

        /// <summary>
        /// Reads the website controls from _tabbedViewer on every access.
        /// </summary>
        public List<WebsiteControl> Websites
        {
            get
            {
                return _tabbedViewer.Websites;
            }
        }

        /// <summary>
        /// Builds a new list on each get, holding the controls with IsSelected set, in Websites
        /// order. It is empty when none are selected.
        /// </summary>
        public List<WebsiteControl> WebsitesSelected
        {
            get
            {
                List<WebsiteControl> websitesSelected = new List<WebsiteControl>();
                foreach (WebsiteControl website in Websites)
                {
                    if (website.IsSelected)
                    {
                        websitesSelected.Add(website);
                    }
                }
                return websitesSelected;
            }
        }

        /// <summary>
        /// Unlike local playback, this grows the layout even in an event-monitor viewer before
        /// taking the next free tile. When none is free the user is told and nothing is added.
        /// </summary>
        public void WebsiteAdd(Common.Website website, Common.AccessControlPanel panel = null)
        {
            AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);
            Tile tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);

            if (tile == null)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.NoTileAvailable), CoordinatorText.GetText(TextId.CannotPlayVideo));
                return;
            }
            WebsiteAdd(website, tile, panel);
        }

        public WebsiteControl WebsiteAdd(Common.Website website, Tile tile, Common.AccessControlPanel panel = null)
        {
            // The website is marked open, its caption follows the same user setting as video
            // players, and its close, click and double-click events are wired to this class before
            // it is placed in the tile.
            WebsiteControl newWebsite = new WebsiteControl();
            newWebsite.Website = website;
            if (panel != null)
            {
                newWebsite.AccessPanel = panel;
            }
            website.IsOpen = true;
            newWebsite.Dock = DockStyle.Fill;
            newWebsite.CaptionBarDisplayMode = Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
               VideoPlayer.CaptionBarMode.CaptionAlways : VideoPlayer.CaptionBarMode.Hide;
            newWebsite.BorderColorSelected = Builder.LorreriaGreen;
            newWebsite.BorderColorUnselected = SystemColors.Control;
            newWebsite.Closed += new WebsiteControl.WebsiteHandler(WebsiteClosed);
            newWebsite.DoubleClicked += new WebsiteControl.WebsiteHandler(WebsiteControl_DoubleClicked);
            newWebsite.Clicked += new WebsiteControl.WebsiteHandler(WebsiteControl_Clicked);
            tile.Website = newWebsite;
            // The memory timer is created on the first website and restarted whenever it is
            // stopped. 120000 ms is two minutes between cleanups.
            if (_memoryTimer == null)
            {
                _memoryTimer = new System.Timers.Timer();
                _memoryTimer.Interval = 120000;
                _memoryTimer.Elapsed += new System.Timers.ElapsedEventHandler(MemoryTimer_Elapsed);
            }
            if (_memoryTimer.Enabled == false)
            {
                _memoryTimer.Start();
            }
            return newWebsite;
        }

        /// <summary>
        /// Skips cleanup while no websites are open.
        /// </summary>
        private void MemoryTimer_Elapsed(object sender, EventArgs e)
        {
            if (Websites.Count == 0)
            {
                return;
            }

            Program.CleanMemory();
        }

        /// <summary>
        /// A single click selects only this website.
        /// </summary>
        public void WebsiteControl_Clicked(WebsiteControl website)
        {
            WebsiteSelected(website);
        }

        /// <summary>
        /// Double-click toggles maximizing. Nothing happens in a OneByOne layout. A maximized
        /// viewer is restored; otherwise the website is selected and its tile maximized. Memory is
        /// cleaned after either change.
        /// </summary>
        public void WebsiteControl_DoubleClicked(WebsiteControl website)
        {
            if (website == null) 
                return;

            Tile tile = TileGet(website);
            if (tile.Viewer.LayoutMode == LayoutMode.OneByOne)
            {
                return;
            }
            if (tile.Viewer.IsSingleTileMaximized)
            {
                tile.Viewer.TileRestore();
            }
            else
            {
                WebsiteSelected(website);
                tile.Viewer.TileMaximize(tile);
            }

            Program.CleanMemory();
        }

        /// <summary>
        /// Handles a control's own Closed event. A maximized viewer is restored first and the tile
        /// is looked up again, so TileClose gets the tile as it is after the restore. The navigator
        /// and any access panel are refreshed afterward. Errors are logged and not rethrown.
        /// </summary>
        private void WebsiteClosed(WebsiteControl website)
        {
            try
            {
                Tile tile = TileGet(website);
                if (tile != null && tile.Viewer.IsSingleTileMaximized)
                {
                    tile.Viewer.TileRestore();
                    tile = TileGet(website);
                }
                TileClose(tile);

                Program.CleanMemory();

                Builder.CoordinatorNavigator.WebsiteUpdate(website.Website);

                if (website.AccessPanel != null)
                {
                    Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(website.AccessPanel);
                    Builder.CoordinatorNavigator.AccessControlPanelUpdate(website.AccessPanel);
                }
                // The timer is stopped only once the last website is gone.
                if (Websites.Count == 0 && _memoryTimer != null)
                {
                    _memoryTimer.Stop();
                }
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError(exception);
            }
        }

        /// <summary>
        /// Closes every tile showing this website in every viewer, restoring each maximized viewer
        /// first. The loop re-queries after each close, so several tiles with the same website in
        /// one viewer all close. Each control is sent to a blank page before its tile closes. The
        /// navigator is updated once at the end.
        /// </summary>
        public void WebsiteClose(Common.Website website)
        {
            if (website == null)
                return;

            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                if (viewer == null)
                    continue;

                if (viewer.IsSingleTileMaximized)
                    viewer.TileRestore();

                Tile tile = viewer.TileGet(website);
                while (tile != null)
                {
                    WebsiteControl web = tile.Content as WebsiteControl;
                    if (web != null)
                        web.GotoBlankPage();
                    TileClose(tile);

                    Program.CleanMemory();

                    tile = viewer.TileGet(website);
                }
            }
            Builder.CoordinatorNavigator.WebsiteUpdate(website);

            if (Websites.Count == 0 && _memoryTimer != null)
            {
                _memoryTimer.Stop();
            }
        }

        /// <summary>
        /// Closes one control's tile, marks its website as not open before the navigator refresh so
        /// the navigator sees the closed state, and then disposes the control.
        /// </summary>
        public void WebsiteClose(WebsiteControl website)
        {
            if (website == null) return;

            Tile tile = TileGet(website);
            TileClose(tile);

            Program.CleanMemory();

            website.Website.IsOpen = false;
            Builder.CoordinatorNavigator.WebsiteUpdate(website.Website);
            website.Dispose();

            if (Websites.Count == 0 && _memoryTimer != null)
            {
                _memoryTimer.Stop();
            }
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a different Website object with the same Id
        /// counts as opened. Returns false when no websites are open.
        /// </summary>
        public bool IsWebsiteOpened(Common.Website website)
        {
            foreach (WebsiteControl web in Websites)
            {
                if (web.Website.Id == website.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Selects exactly the given website and clears all others, so a website not in the list
        /// leaves none selected. Selected maps and all video players are also cleared before
        /// WebsiteSelectionChanged is raised.
        /// </summary>
        public void WebsiteSelected(WebsiteControl website)
        {
            foreach (WebsiteControl web in Websites)
            {
                web.IsSelected = (web == website);
            }
            foreach (MapControl map in Builder.CoordinatorViewer.MapsSelected)
            {
                map.IsSelected = false;
            }
            foreach (VideoPlayer player in VideoPlayers)
            {
                player.IsSelected = false;
            }
            FireWebsiteSelectionChanged();
        }

        /// <summary>
        /// Mirrors SelectVideoPlayers for websites, matching by Id. Each node's Tag is expected to
        /// be a Common.Website, since its Id is read without a null check.
        /// </summary>
        private void TreeViewNodeSelectionToWebsiteTiles(List<TreeNode> selectedWebsiteNodes)
        {
            DeselectAllVideoPlayers();
            DeselectAllMaps();
            if (Websites.Count == 0)
                return;

            foreach (WebsiteControl tile in Websites)
            {
                tile.IsSelected = false;
                for (int n = 0; n < selectedWebsiteNodes.Count; n++)
                {
                    if (tile.Website.Id == (selectedWebsiteNodes[n].Tag as Common.Website).Id)
                    {
                        tile.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Clears every website's selection without raising WebsiteSelectionChanged.
        /// </summary>
        private void DeselectAllWebsites()
        {
            foreach (WebsiteControl website in Websites)
            {
                website.IsSelected = false;
            }
        }

        public event UniversalHandler WebsiteSelectionChanged;
        /// <summary>
        /// Raised only by WebsiteSelected, not by the other deselect paths.
        /// </summary>
        private void FireWebsiteSelectionChanged()
        {
            if (WebsiteSelectionChanged == null)
                return;
            WebsiteSelectionChanged();
        }

        #endregion //Website

        #region EventHandler Delegate

        /// <summary>
        /// LogExceptionHandler has the same signature as LogException, so LogException can be
        /// subscribed to LogExceptionHandle.
        /// </summary>
        public delegate void LogExceptionHandler(Exception exception, LogLevel logLevel);

        public delegate void UniversalHandler();

        public delegate void VideoPlayerBookmarkAddHandler(Video video, DateTime timestamp);

        public delegate void VideoPlayerMouseEventHandler(VideoPlayer videoPlayer, MouseEventArgs e);

        public delegate void VideoHandler(Video video);

        public delegate void VideoClosedAsyncdHandler(VideoPlayer player);
        public delegate void ViewerHandler(Viewer viewer);
        public delegate void BoolHandler(bool isMaximized);

        #endregion // EventHandler Delegate
    }
}
