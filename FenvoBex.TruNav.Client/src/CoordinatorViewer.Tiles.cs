/*
 * Manages the content of the viewer tiles: map controls, video players and the tiles that host
 * them across every viewer of the tabbed viewer. Lookups scan `TabbedViewer.Viewers` in order and
 * return the first tile holding a camera, player, map, website or other content; closing,
 * restoring and updating then work on those tiles. Layout helpers count the players, websites and
 * maps already shown plus the new ones and pick a grid size, or count empty tiles to test for
 * room. Video players get their look and event handlers wired in `VideoPlayerAdd`, and those
 * handlers then drive selection, replay, bookmarks, maximize or restore, and closing. HAL
 * callbacks such as state changes, indicators, POS text and command results are sent to the
 * matching players. Methods that change which players are shown end by firing the video player
 * selection event, while their "Silent" forms leave that to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Encapsulation of the video adapter interaction and visualization
    /// </summary>
    public partial class CoordinatorViewer
    {
        /// <summary>
        /// Refresh markers, set to readonly and zoom to fit.
        /// </summary>
        /// <remarks>
        /// No need to call load as refresh markers loads all tiles, called often so don't add load
        /// </remarks>
        public void MapRefreshMarkers()
        {
            // For each map control, markers are reloaded, editing is switched off, and the view is
            // then fitted to the refreshed markers.
            foreach (MapControl map in Maps)
            {
                map.RefreshMarkers();
                map.IsReadOnly = true;
                map.ZoomToFit();
            }
        }

        private void TreeViewNodeSelectionToMapTiles(List<TreeNode> selectedMapNodes)
        {
            // Selecting map nodes in the tree clears any video player and website selection first,
            // so only maps stay selected.
            DeselectAllVideoPlayers();
            DeselectAllWebsites();

            if (Maps.Count == 0)
            {
                return;
            }

            foreach (MapControl map in Maps)
            {
                // Every map is reset first, so a map that is not among the selected nodes ends up
                // deselected. The inner loop only ever sets the flag to true, which means a match
                // on any node keeps the map selected.
                map.IsSelected = false;

                for (int i = 0; i < selectedMapNodes.Count; i++)
                {
                    // Each node's Tag is expected to hold the Map it stands for; matching goes by
                    // Id, not by reference.
                    var selectedMap = selectedMapNodes[i].Tag as Map;
                    if (map.Map.Id == selectedMap.Id)
                    {
                        map.IsSelected = true;
                    }
                }
            }
        }

        private void DeselectAllMaps()
        {
            foreach (MapControl map in Maps)
            {
                map.IsSelected = false;
            }
        }

        public event UniversalHandler MapViewSelectionChanged;

        public void FireMapViewSelectionChanged()
        {
            // With no subscribers the event is null, and invoking it would throw.
            if (MapViewSelectionChanged == null)
            {
                return;
            }
            MapViewSelectionChanged();
        }

        public void UpdateMapMarkerAlarmOutputStatus(MapControl mapControl)
        {
            // For every device on a map that currently shows alarms with known
            // output statuses, refresh the alarm output status
            foreach (Device device in GetDevicesByMap(mapControl))
            {
                // Each device comes back only once from GetDevicesByMap, so its output status is
                // refreshed once, even when several markers point to it.
                MapControl_UpdateMarkerOutputStatus(mapControl, device);
            }
        }

        public List<Device> GetDevicesByMap(MapControl map)
        {
            // Go through all of the performable actions and get a unique list of
            // devices that have actions that are directly performable against them
            var markerAlarmDevices = map.MarkerAlarmOutputs.Select(x => x.CameraId).Distinct().ToList();

            // Alarm outputs are keyed by camera id and digital outputs by device id, so the two
            // lists are resolved differently below.
            var markerDigitalDevices = map.MarkerDeviceDigitalOutputs.Select(x => x.DeviceId).Distinct().ToList();

            var devices = new List<Device>();

            foreach (int id in markerAlarmDevices)
            {
                // Camera ids are mapped to their owning device. Ids missing from the data store
                // are skipped rather than failing the whole list.
                Camera camera = Builder.CoordinatorDataStore.CameraGet(id);
                if (camera == null)
                {
                    continue;
                }

                // Add the device if we haven't added the device
                if (!devices.Exists(d => d.Id == camera.Device.Id))
                {
                    devices.Add(camera.Device);
                }
            }

            foreach (int id in markerDigitalDevices)
            {
                Device device = Builder.CoordinatorDataStore.DeviceGetByDeviceId(id);

                if (device == null)
                {
                    continue;
                }

                // Add the device if we haven't added the device
                if (!devices.Exists(d => d.Id == device.Id))
                {
                    devices.Add(device);
                }
            }

            return devices;
        }


        /// <summary>
        /// Check each of the tiles and get the first unoccupied one and return it.  If all tiles are 
        /// occupied then return null.
        /// </summary>
        public Tile TileGetNextUnoccupied(Viewer viewer)
        {
            if (viewer == null)
            {
                // A null viewer means there is nowhere to look, so no tile is returned.
                return null;
            }

            // Look for an empty tile

            Tile tileEmpty = viewer.TileGetNextEmpty();
            // Empty tiles are the only candidates; the viewer returns null when every tile is
            // taken, and that null is passed on to the caller.
            if (tileEmpty != null)
            {
                return tileEmpty;
            }

            // If we're here, no empty tile to add a video player to has been found.

            return null;
        }

        public void TilesClose(Camera camera)
        {
            // Errors while closing are logged and not rethrown, so callers continue even if a tile
            // fails to close.
            try
            {
                var tiles = TilesGet(camera);
                foreach (var tile in tiles)
                {
                    // A null entry ends the loop, so tiles after it are not closed.
                    if (tile == null)
                    {
                        return;
                    }

                    // Every tile that shows the camera is closed, including copies of it in other
                    // viewers.
                    TileClose(tile);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error closing a tile", ex);
            }
        }

        private Tile TileGet(Camera camera)
        {
            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                // A null viewer ends the search with null, and viewers after it are not checked.
                if (viewer == null)
                {
                    return null;
                }

                // Viewers are searched in list order, and the first tile that shows the camera
                // wins.
                Tile tile = viewer.TileGet(camera);
                if (tile != null)
                {
                    return tile;
                }
            }

            return null;
        }

        private List<Tile> TilesGet(Camera camera)
        {
            var tiles = new List<Tile>();

            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                if (viewer == null)
                {
                    // A null viewer makes the whole result null rather than a partial list, so
                    // callers that iterate the result straight away must allow for that.
                    return null;
                }

                // Tiles from all viewers are collected, so one camera can yield several tiles.
                tiles.AddRange(viewer.TilesGet(camera));
            }

            return tiles;
        }

        private Tile TileGet(VideoPlayer videoPlayer)
        {
            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                if (viewer == null)
                {
                    return null;
                }

                Tile tile = viewer.TileGet(videoPlayer);
                if (tile != null)
                {
                    return tile;
                }
            }

            return null;
        }

        private Tile TileGet(MapControl map)
        {
            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                if (viewer == null)
                {
                    return null;
                }

                Tile tile = viewer.TileGet(map);
                if (tile != null)
                {
                    return tile;
                }
            }

            return null;
        }

        public Tile TileGet(Map map)
        {
            // Unlike the other lookups, only the active viewer is searched, so a map shown in
            // another tab is not found.
            Viewer viewer = TabbedViewer.ActiveViewer;

            if (viewer == null)
            {
                return null;
            }

            return viewer.TileGet(map);
        }

        private Tile TileGet(object content)
        {
            // This overload does not check viewers for null before asking each one for the
            // content.
            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                Tile tile = viewer.TileGet(content);
                if (tile != null)
                {
                    return tile;
                }
            }

            return null;
        }

        private Tile TileGet(WebsiteControl website)
        {
            foreach (Viewer viewer in TabbedViewer.Viewers)
            {
                if (viewer == null)
                {
                    return null;
                }

                Tile tile = viewer.TileGet(website);
                if (tile != null)
                {
                    return tile;
                }
            }

            return null;
        }

        private void TileClose(Tile tile)
        {
            if (tile == null)
            {
                return;
            }


            // The tile goes back to the theme's viewer background when a theme is loaded, and
            // otherwise to the stored default colour.
            tile.BackColor = Builder.CoordinatorTheme.HasTheme
                ? Builder.CoordinatorTheme.Theme.ViewerBackgroundColor.Color
                : _tileBackground;

            if (tile.Content != null)
            {
                // The content is hidden before the tile is cleared, so it stops showing even if
                // the tile keeps no further link to it.
                tile.Content.Visible = false;
            }

            tile.Clear();
        }

        private bool CanLayoutAccommodateNewCameras(Viewer viewer, List<Camera> cameras)
        {
            int emptyCount = 0;

            // Only unoccupied tiles count toward the free space.
            foreach (Tile t in viewer.Tiles)
            {
                if (t.IsOccupied)
                {
                    continue;
                }

                emptyCount++;
            }

            // An example: 9 tiles with 6 occupied leave 3 empty, so 3 cameras fit and 4 do not. An
            // empty camera list always fits.
            return emptyCount >= cameras.Count;
        }

        private LayoutMode GetLayoutModeForCameras(Viewer viewer, List<Camera> cameras)
        {
            // A maximized tile is restored first, so the layout is worked out for the full grid
            // rather than the single maximized view.
            viewer.TileRestore();
            // The total counts everything that needs a tile, new cameras included. For example, 3
            // players, 2 new cameras, no websites and 1 map give 6.
            int currentVideoPlayersCount = viewer.VideoPlayers.Count + cameras.Count + viewer.Websites.Count + viewer.Maps.Count;

            // Thresholds are checked from largest to smallest. With 6 the first two fail and more
            // than 4 selects Layout2x2_4; anything above 16 still gets Layout4x4.
            if (currentVideoPlayersCount > 16)
            {
                return LayoutMode.Layout4x4;
            }

            if (currentVideoPlayersCount > 9)
            {
                return LayoutMode.Layout3x3;
            }

            if (currentVideoPlayersCount > 4)
            {
                return LayoutMode.Layout2x2_4;
            }

            if (currentVideoPlayersCount > 1)
            {
                return LayoutMode.Layout1_1_2;
            }

            // A total of 0 or 1 gets the single-tile layout.
            return LayoutMode.Layout1_1;
        }

        private LayoutMode GetLayoutMode(Viewer viewer, int newcount)
        {
            viewer.TileRestore();
            // Same as GetLayoutModeForCameras, but the number of new items is passed in directly
            // rather than taken from a camera list.
            int currentVideoPlayersCount = viewer.VideoPlayers.Count + viewer.Websites.Count + viewer.Maps.Count + newcount;

            // Same thresholds as above: above 16, 9, 4 and 1 select 4x4, 3x3, 2x2_4 and 1_1_2;
            // anything lower selects 1_1.
            if (currentVideoPlayersCount > 16)
            {
                return LayoutMode.Layout4x4;
            }

            if (currentVideoPlayersCount > 9)
            {
                return LayoutMode.Layout3x3;
            }

            if (currentVideoPlayersCount > 4)
            {
                return LayoutMode.Layout2x2_4;
            }

            if (currentVideoPlayersCount > 1)
            {
                return LayoutMode.Layout1_1_2;
            }

            return LayoutMode.Layout1_1;
        }

        private bool CanLayoutAccommodateNewMapOrWebsite(Viewer viewer, int count)
        {
            int emptyCount = 0;

            foreach (Tile t in viewer.Tiles)
            {
                if (t.IsOccupied)
                {
                    continue;
                }

                emptyCount++;
            }

            // Room for a single empty tile is all this checks.
            return emptyCount >= 1;
        }

        #region Video Players

        public List<VideoPlayer> VideoPlayers
        {
            // The list comes straight from the tabbed viewer and spans all of its viewers.
            get { return _tabbedViewer.VideoPlayers; }
        }

        public List<VideoPlayer> VideoPlayersSelected
        {
            get
            {
                // A new list is built on each read, so changing it does not change selection, and
                // later selection changes are not reflected in it.
                var videoPlayersSelected = new List<VideoPlayer>();
                foreach (VideoPlayer videoPlayer in VideoPlayers)
                {
                    if (videoPlayer.IsSelected)
                    {
                        videoPlayersSelected.Add(videoPlayer);
                    }
                }

                return videoPlayersSelected;
            }
        }

        public void DeviceUpdate(Device device)
        {
            if (device == null)
            {
                return;
            }

            // Devices that are not connected are skipped; no tile is updated for them.
            if (!device.IsConnected)
            {
                return;
            }

            // Update cameras already originating video streaming
            foreach (Camera camera in device.Cameras)
            {
                // Plain cameras, sub-cameras of panoramic cameras and encoder inputs are each
                // updated through CameraUpdate, which touches only tiles that already show them.
                CameraUpdate(camera);
            }

            foreach (CameraPanoramic camera in device.PanoramicCameras)
            {
                foreach (Camera subCamera in camera.Cameras)
                {
                    CameraUpdate(subCamera);
                }
            }

            // update cameras over any inputs on a multi-input encoder
            foreach (Encoder encoder in device.Encoders)
            {
                // Encoder slots and their camera entries may be null and are skipped.
                if (encoder == null)
                {
                    continue;
                }

                foreach (Camera subCamera in encoder.Cameras)
                {
                    if (subCamera == null)
                    {
                        continue;
                    }

                    CameraUpdate(subCamera);
                }
            }
        }

        public void CameraUpdate(Camera camera)
        {
            var tiles = TilesGet(camera);
            foreach (var tile in tiles)
            {
                // A null tile, or a tile with no video player, ends the loop, so later tiles for
                // the same camera are not updated.
                if (tile == null)
                {
                    return;
                }

                if (tile.VideoPlayer == null)
                {
                    return;
                }


                tile.VideoPlayer.CameraUpdate();
            }
        }

        public void ShutDown()
        {
            // The video time timer is stopped before any player is closed.
            TabbedViewer.timerVideoTime.Stop();

            try
            {
                // Check for local file recording before saving layout

                foreach (VideoPlayer videoPlayer in VideoPlayers)
                {
                    // The notice appears once at most, however many players are recording locally;
                    // it only informs and does not stop the shutdown.
                    if (videoPlayer.Video.IsLocalFileRecording)
                    {
                        var caption = CoordinatorText.GetText(TextId.LocalRecordingInfo);
                        var title = CoordinatorText.GetText(TextId.ConfirmTitle);

                        MessageBox.Show(caption, title);
                        break;
                    }
                }

                // Every player is closed through VideoPlayerClose, which also fires the selection
                // changed event.
                foreach (VideoPlayer videoPlayer in VideoPlayers)
                {
                    // Close the video players
                    VideoPlayerClose(videoPlayer);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and also shown to the user, and the shutdown steps after the
                // failure are not run.
                CoordinatorLogging.LogError("Error shutting viewer down", ex);
                MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.ErrorTitle));
            }
        }

        public AspectRatio PreserveVideoAspectRatio
        {
            get
            {
                if (TabbedViewer.Viewers.Count == 0)
                {
                    // With no viewers there is no setting to read, so None is reported.
                    return AspectRatio.None;
                }
                // The first viewer's value stands for all of them, because the setter below writes
                // the same value to every viewer.
                return TabbedViewer.Viewers[0].PreserveVideoAspectRatio;
            }
            set
            {
                foreach (Viewer viewer in TabbedViewer.Viewers)
                {
                    viewer.PreserveVideoAspectRatio = value;
                }
            }
        }

        public bool IsOverlayCountingEnabled(Video video)
        {
            return Builder.CoordinatorHal.IsObjectCountingOverlayEnable(video);
        }

        public bool IsVCARulesEnabled(Video video)
        {
            AnalyticsDisplayRule result = Builder.CoordinatorHal.GetDisplayVideoAnalyticsRules(video);
            // An Unknown result counts as enabled, so the overlay shows when the HAL cannot report
            // the rule state. The motion and thermal checks below follow the same rule.
            return result.HasFlag(AnalyticsDisplayRule.VCA) || result == AnalyticsDisplayRule.Unknown;
        }

        public bool IsMotionRuleEnabled(Video video)
        {
            AnalyticsDisplayRule result = Builder.CoordinatorHal.GetDisplayVideoAnalyticsRules(video);
            return result.HasFlag(AnalyticsDisplayRule.Motion) || result == AnalyticsDisplayRule.Unknown;
        }

        public bool IsThermalOsdEnabled(Video video)
        {
            AnalyticsDisplayRule result = Builder.CoordinatorHal.GetDisplayVideoAnalyticsRules(video);
            return result.HasFlag(AnalyticsDisplayRule.ThermalImageryTemperatureOsd) || result == AnalyticsDisplayRule.Unknown;
        }

        public void EnableVCARule(Video video, bool enable)
        {
            // Only the VCA flag is changed, and other display rules keep their state. The two
            // methods below do the same for their own flags.
            Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.VCA, enable);
        }

        public void EnableMotionRule(Video video, bool enable)
        {
            Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.Motion, enable);
        }

        public void EnableThermalOsd(Video video, bool enable)
        {
            Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.ThermalImageryTemperatureOsd, enable);
        }

        public void CamerasClose(Device device)
        {
            // Closing here is silent for each camera, and the selection event fires once at the
            // end instead of once per camera.
            if (device == null)
            {
                return;
            }

            // Each loop runs over an array copy, so it is not affected if closing a camera changes
            // the device's camera lists.
            foreach (Camera camera in device.Cameras.ToArray())
            {
                CameraCloseSilent(camera);
            }

            // For panoramic cameras
            foreach (CameraPanoramic camera in device.PanoramicCameras)
            {
                foreach (Camera subCamera in camera.Cameras.ToArray())
                {
                    CameraCloseSilent(subCamera);
                }
            }

            // For encoders
            if (device.Encoders.Count > 0)
            {
                foreach (Encoder encoder in device.Encoders)
                {
                    foreach (Camera subCamera in encoder.Cameras.ToArray())
                    {
                        CameraCloseSilent(subCamera);
                    }
                }
            }

            // A single notification after all cameras are closed is enough to update the controls
            // that depend on selection.
            FireVideoPlayerSelectionChanged();
        }

        public void CoordinatorHal_VideoStateChanged(Video video)
        {
            foreach (VideoPlayer videoPlayer in VideoPlayers)
            {
                // Matching is by reference, and the loop does not stop, so every player that shows
                // this video is updated.
                if (videoPlayer.Video == video)
                {
                    videoPlayer.UpdateVideoState();
                    // Update the bandwidth and alt stream indicator buttons
                    Builder.CoordinatorController.UpdateAlternateStream(video.IsAlternateStream);
                    // update bandwidth button on the toolbar
                    Builder.CoordinatorController.UpdateBandwidth(video.IsBandwidthHigh);

                    // The status bar recording flag is set straight from the video state, so it
                    // clears when local recording ends.
                    videoPlayer.StatusBar.IsRecordingLocally = video.State == VideoState.LocalFileRecording;
                }
            }
        }

        public void CoordinatorHal_VideoIndicatorChanged(Video video, VideoIndicator videoIndicators)
        {
            var videoPlayer = VideoPlayerGet(video);
            if (videoPlayer == null)
            {
                // Indicator changes for videos with no player are ignored.
                return;
            }

            videoPlayer.VideoIndicators = videoIndicators;
        }

        public void CoordinatorHal_PosTextChanged(Video video, string text)
        {
            var videoPlayer = VideoPlayerGet(video);
            if (videoPlayer == null)
            {
                // POS text for a video with no player is dropped.
                return;
            }

            videoPlayer.PosText = text;
        }

        public void CoordinatorHal_CommandVideoCompleted(Video video, Command command)
        {
            foreach (VideoPlayer videoPlayer in VideoPlayers)
            {
                if (videoPlayer.Video == video)
                {
                    // A completed command clears the error on the first matching player only.
                    videoPlayer.ErrorMessage = string.Empty;
                    return;
                }
            }
        }


        public void CoordinatorHal_CommandVideoFailed(Video video, Command command, string errorMessage)
        {
            foreach (VideoPlayer videoPlayer in VideoPlayers)
            {
                if (videoPlayer.Video == video)
                {
                    // A failure sets the message on the first matching player only; other players
                    // of the same video keep their text.
                    videoPlayer.ErrorMessage = errorMessage;
                    return;
                }
            }
        }

        public void CameraCloseSilent(Camera camera)
        {
            if (camera == null)
            {
                return;
            }

            // A camera with no videos cannot be on screen, so there is nothing to close.
            if (camera.Videos.Count == 0)
            {
                return;
            }

            // Restoring first means a maximized tile for this camera goes back to the grid before
            // its player is removed.
            TilesRestore(camera);

            foreach (Tile tile in TilesGet(camera))
            {
                // No selection event is raised here; CameraClose and CamerasClose raise it after
                // calling this.
                VideoPlayerClose(tile.VideoPlayer);
            }
        }

        /// <summary>
        /// Returns the total number of video streams without virtual streams.
        /// </summary>
        public int MainStreamVideos
        {
            get
            {
                var count = 0;
                foreach (var player in VideoPlayers)
                {
                    // Alternate stream players are left out. For example, 4 players with 1 on an
                    // alternate stream count as 3.
                    if (player.Video.IsAlternateStream == false)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        private void TilesRestore(Camera camera)
        {
            var tiles = TilesGet(camera);
            // Only the viewer of the first tile found is checked and restored; other viewers
            // showing the same camera are left as they are.
            if (tiles.Count > 0 && tiles[0].Viewer.IsSingleTileMaximized)
            {
                tiles[0].Viewer.TileRestore();
            }
        }

        public void CameraClose(Camera camera)
        {
            CameraCloseSilent(camera);
            // The public close notifies listeners of the change in selection; CameraCloseSilent
            // does not.
            FireVideoPlayerSelectionChanged();
        }

        public void VideoPlayerAdd(VideoPlayer videoPlayer, Tile tile)
        {
            if (videoPlayer == null)
            {
                return;
            }

            if (tile == null)
            {
                return;
            }

            // Selected players get the application's green border, and unselected ones the system
            // control colour.
            videoPlayer.BorderColorSelected = Builder.LorreriaGreen;
            videoPlayer.BorderColorUnselected = SystemColors.Control;

            // The tile takes the viewer-wide aspect ratio setting at the time the player is added.
            tile.PreserveAspectRatio = Builder.CoordinatorViewer.PreserveVideoAspectRatio;
            tile.VideoPlayer = videoPlayer;

            videoPlayer.CaptionBar.IsCloseButtonVisible = true;
            videoPlayer.CaptionBar.AllowDragging = true;
            videoPlayer.Dock = DockStyle.Fill;

            // Each call subscribes the handlers again, so adding the same player twice would make
            // each event run twice.
            videoPlayer.DoubleClicked += VideoPlayer_DoubleClicked;
            videoPlayer.Clicked += VideoPlayer_Clicked;
            videoPlayer.Closed += VideoPlayer_Closed;

            // Mouse up has two handlers: the local one shows the tile context menu on a right
            // click, and the one added further down passes the event on to listeners of this
            // viewer.
            videoPlayer.VideoMouseUp += VideoPlayer_VideoMouseUp;
            videoPlayer.CaptionBarMouseUp += videoPlayer_CaptionBarMouseUp;

            videoPlayer.StatusBarCheckBoxClicked += VideoPlayer_StatusBarCheckBoxClicked;
            videoPlayer.DigitalPtzClicked += VideoPlayer_DigitalPtzClicked;

            videoPlayer.Replay += VideoPlayer_Replay;
            videoPlayer.BookmarkAdd += VideoPlayer_BookmarkAdd;

            // The bookmark tooltip shows the license state when the player is added, and
            // RefreshBookmarkLicenseStatusOnVideoPlayer updates it later.
            VideoPlayerBookmarkToolTip(videoPlayer);

            videoPlayer.VideoMouseDown += FireVideoMouseDown;
            videoPlayer.VideoMouseMove += FireVideoMouseMove;
            videoPlayer.VideoMouseUp += FireVideoMouseUp;
            videoPlayer.VideoMouseWheel += FireVideoMouseWheel;
        }

        public String VideoPlayerBookmarkToolTip()
        {
            String returnMessage = "\r\nNote: ";

            // Checks run in a fixed order: no license, region check, evaluation, failure states,
            // permanent, and finally a generic message. An evaluation license returns the
            // expiration warning before any failure flag is looked at.
            var license = Builder.CoordinatorLicensingUi.License;

            if (license == null)
            {
                return returnMessage + CoordinatorText.GetText(TextId.LicenseNotAvailable);
            }

            if (!license.IsLicenseRegion)
            {
                // A license that is not a region license adds no note.
                return string.Empty;
            }

            if (license.IsEvaluating)
            {
                return returnMessage + Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            }

            if (license.IsExpired || license.IsInvalid || license.IsLocked || license.IsTampered)
            {
                // The read-only note is filled in with the total number of evaluation days.
                return returnMessage
                       + string.Format(CoordinatorText.GetText(TextId.LicenseRunningInReadOnlyModeExpiration),
                           Builder.CoordinatorLicensingUi.License.DaysTotalInEvaluationPeriod);
            }

            if (license.IsPermanent)
            {
                // A permanent license needs no note, so the tooltip reads only "Add Bookmark".
                return string.Empty;
            }

            // Any other license state falls through to the generic not-valid message.
            return returnMessage + CoordinatorText.GetText(TextId.LicenseNotValidMessage);
        }

        public void VideoPlayerBookmarkToolTip(VideoPlayer videoPlayer)
        {
            // The license note is appended to a fixed "Add Bookmark" caption, and the result goes
            // on the status bar's bookmark label.
            string tooTipText = "Add Bookmark" + VideoPlayerBookmarkToolTip();
            videoPlayer.ToolTip.SetToolTip(videoPlayer.StatusBar.labelBookmark, tooTipText);
        }

        public void RefreshBookmarkLicenseStatusOnVideoPlayer(bool enable)
        {
            try
            {
                // The license text is built once and applied to every open player.
                string tooTipText = "Add Bookmark" + VideoPlayerBookmarkToolTip();
                foreach (VideoPlayer videoPlayer in VideoPlayers)
                {
                    videoPlayer.ToolTip.SetToolTip(videoPlayer.StatusBar.labelBookmark, tooTipText);
                }
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Error enabling the license", exception);
            }
        }

        /// <summary>
        /// On replay we must pause and update the controller
        /// </summary>
        /// <param name="videoPlayer"></param>
        private void VideoPlayer_Replay(VideoPlayer videoPlayer)
        {

            // Replay is ignored for tiles the viewer marks as max-mem view tiles.
            if (Builder.CoordinatorViewer.IsMaxMemViewTile(videoPlayer))
            {
                return;
            }

            try
            {
                if (videoPlayer == null)
                {
                    return;
                }

                // The player is selected first, so the controller and timeline act on it.
                VideoPlayerSelect(videoPlayer);

                // Playback is refused while the video is recording to a local file.
                if (videoPlayer.Video.IsLocalFileRecording)
                {
                    MessageBox.Show(CoordinatorText.GetText(TextId.CannotPlaybackDuringLocalRecording), CoordinatorText.GetText(TextId.ConfirmTitle));
                    return;
                }

                // Get the date and time of the video
                DateTime stamp = Builder.CoordinatorHal.VideoGetTime(videoPlayer.Video);
                // MinValue means the video reported no time, so the device clock is used instead.
                if (stamp == DateTime.MinValue)
                {
                    // if still zero, get the datetime of present
                    stamp = Builder.CoordinatorHal.GetDeviceDateTime(videoPlayer.Video);
                }

                // Set the date and time of the video
                // subtract the instant replay time from the internal clock
                stamp = stamp.Subtract(Builder.CoordinatorDataStore.Settings.Server.Business.InstantReplayInterval);

                // Old POS text is cleared so it does not stay on screen from the live view. The
                // seek is sent before play, so playback starts at the replay point.
                videoPlayer.PosTextClear();
                Builder.CoordinatorHal.PlaybackSeek(videoPlayer.Video, stamp);
                Builder.CoordinatorHal.PlaybackPlay(videoPlayer.Video);

                // Audio input stays on only if the machine setting allows it and this player is
                // the one and only selected player.
                videoPlayer.Video.IsAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled &
                                                    videoPlayer.IsSelected && VideoPlayersSelected.Count == 1;
                Builder.CoordinatorHal.AudioInputEnable(videoPlayer.Video, videoPlayer.Video.IsAudioInputEnabled);

                // New style, note controller is what updates the timeline
                Builder.CoordinatorController.CenterTimeline();

                Builder.CoordinatorPtz.UpdateControls();
            }
            catch (Exception ex)
            {
                // On failure the cursor is reset, the error is logged and shown in the status bar,
                // and no exception reaches the caller.
                Cursor.Current = Cursors.Default;
                CoordinatorLogging.LogError("Playback video failed", ex);
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }

        private void VideoPlayer_BookmarkAdd(VideoPlayer videoPlayer)
        {
            // Bookmarks need a valid license; without one the request is dropped without a
            // message.
            if (!Builder.CoordinatorNavigator.IsLicensed())
            {
                return;
            }

            if (!(videoPlayer.IsSelected))
            {
                // The player is selected only if it is not already, so an existing multi-selection
                // is kept.
                VideoPlayerSelect(videoPlayer);
            }

            // Get the date and time
            DateTime stamp = Builder.CoordinatorHal.VideoGetTime(videoPlayer.Video);
            // As in replay, when the video reports no time the device clock is used.
            if (stamp == DateTime.MinValue)
            {
                // if still zero, get the datetime of present
                stamp = Builder.CoordinatorHal.GetDeviceDateTime(videoPlayer.Video);
            }

            // Virtual streams and local file playback do not get bookmarks; the time has already
            // been read, but no event is fired.
            if (videoPlayer.Video.Camera.IsVirtualStream)
            {
                return;
            }

            if (videoPlayer.Video.IsLocalFilePlayback)
            {
                return;
            }

            FireVideoPlayerBookmarkAdd(videoPlayer.Video, stamp);
        }

        private void VideoPlayer_VideoMouseUp(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            // Only the right button opens the tile's context menu.
            if (e.Button != MouseButtons.Right)
            {
                return;
            }

            Tile tile = TileGet(videoPlayer);

            Builder.CoordinatorViewer.ShowContextMenuForTile(tile);
        }

        #endregion

        public void VideoPlayersEnableClose()
        {
            foreach (VideoPlayer videoPlayer in VideoPlayers)
            {
                videoPlayer.CaptionBar.IsCloseButtonVisible = true;
            }
        }

        public void VideoPlayersDisableClose()
        {
            foreach (VideoPlayer videoPlayer in VideoPlayers)
            {
                videoPlayer.CaptionBar.IsCloseButtonVisible = false;
            }
        }

        public bool IsDigitalPtz
        {
            // Besides this setter, the value is also copied from a player whenever its digital PTZ
            // control is clicked.
            get { return _isDigitalPtz; }
            set { _isDigitalPtz = value; }
        }

        public void ShowInfoBar(VideoPlayer player, bool show)
        {
            // Showing the bar uses the static mode with buttons, and hiding it uses Hidden; no
            // other mode is set here.
            player.CaptionBarDisplayMode = show ? VideoPlayer.CaptionBarMode.StaticWithButtons : VideoPlayer.CaptionBarMode.Hidden;
        }

        private void VideoPlayer_StatusBarCheckBoxClicked(VideoPlayer videoPlayer)
        {
            // Toggle the selection actions
            videoPlayer.IsSelected = !videoPlayer.IsSelected;

            if (!videoPlayer.IsSelected)
            {
                // When toggling select all off, reset the select all 
                // so that it is false
                TabbedViewer.ActiveViewer.SelectAll = false;
            }

            FireVideoPlayerSelectionChanged();
        }

        private void VideoPlayer_DigitalPtzClicked(VideoPlayer videoPlayer)
        {
            _isDigitalPtz = videoPlayer.IsDigitalPtz;
        }

        private void VideoPlayer_Clicked(VideoPlayer videoPlayer)
        {
            // Players are expected to sit directly in a Tile. Clicks in an event monitor viewer do
            // not change the selection.
            Tile tile = videoPlayer.Parent as Tile;
            if (tile.Viewer.IsEventMonitor)
            {
                return;
            }

            VideoPlayerSelect(videoPlayer);
        }

        private void videoPlayer_CaptionBarMouseUp(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            // A mouse up on the caption bar selects the player, just like a click on the video,
            // except in event monitor viewers.
            Tile tile = videoPlayer.Parent as Tile;
            if (tile.Viewer.IsEventMonitor)
            {
                return;
            }

            VideoPlayerSelect(videoPlayer);
        }

        private void VideoPlayer_Closed(VideoPlayer videoPlayer)
        {
            try
            {
                if (videoPlayer == null)
                {
                    return;
                }

                Tile tile = TileGet(videoPlayer);

                // If tiles are maximized, minimize it
                if (tile != null && tile.Viewer.IsSingleTileMaximized)
                {
                    tile.Viewer.TileRestore();
                }

                if (videoPlayer.Video.IsLocalFileRecording)
                {
                    var caption = CoordinatorText.GetText(TextId.LocalRecordingStopInfo);
                    var title = CoordinatorText.GetText(TextId.LocalRecordingStopTitle);
                    // Closing a player that is recording locally needs confirmation. No keeps the
                    // player open and recording; Yes stops the recording before closing.
                    var dialogResult = MessageBox.Show(caption, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.No)
                    {
                        return;
                    }

                    Builder.CoordinatorController.LocalRecordingStop(videoPlayer.Video);
                }

                VideoPlayerClose(videoPlayer);
            }
            catch (Exception ex)
            {
                // Errors are logged only, with no message shown to the user.
                CoordinatorLogging.LogError("Video Player Close.", ex);
            }
        }

        public void VideoPlayer_DoubleClicked(VideoPlayer videoPlayer)
        {
            if (videoPlayer == null)
            {
                return;
            }
            Tile tile = TileGet(videoPlayer);

            //Store the original width and height
            int originalWidth = videoPlayer.Width;
            int originalHeight = videoPlayer.Height;

            // A single-tile layout has nothing to maximize or restore.
            if (tile.Viewer.LayoutMode == LayoutMode.Layout1_1)
            {
                // no sense to complete if there is only one panel
                return;
            }

            // Go in to full screen mode if not in full screen mode
            if (tile.Viewer.IsSingleTileMaximized)
            {
                tile.Viewer.TileRestore();
                // On restore, ShouldSwitchToSubStream decides whether the player goes back to the
                // sub stream for the smaller tile.
                Builder.CoordinatorController.UpdateStream(videoPlayer, ShouldSwitchToSubStream(videoPlayer, false, true));
            }
            else
            {
                tile.Viewer.TileMaximize(tile);
                // When maximizing, a player on an alternate stream is moved to the main stream.
                if (videoPlayer.Video.IsAlternateStream)
                {
                    //This will set to Netdvr video player only.
                    //For Ndaas Player, we'll not be playign main stream even in full screen
                    Builder.CoordinatorController.UpdateStream(videoPlayer, false);
                }
            }

            PointF newPosition = new PointF(1f, 1f);
            // Only VideoView videos have an OSD position to rescale.
            if ((videoPlayer.Video is VideoView) == true)
            {
                //We need to edit the Change VideoView OSD Position
                VideoView oldVideoView = (videoPlayer.Video as VideoView);
                int finalWidth = videoPlayer.Width;
                int finalHeight = videoPlayer.Height;

                //Keep the same positon
                PointF oldPosition = oldVideoView.Position;

                //Scale OSD Position to the new size
                var normalizedPositionX = (oldPosition.X * finalWidth);
                var normalizedPositionY = (oldPosition.Y * finalHeight);

                //Normalize against the original size
                var denormalizedPositionX = (normalizedPositionX / originalWidth);
                var denormalizedPositionY = (normalizedPositionY / originalHeight);

                newPosition = new PointF(denormalizedPositionX, denormalizedPositionY);

                //We need to set the proper OSD Positon on Resize
                oldVideoView.Position = newPosition;
            }
            // The bookmark tooltip is refreshed so it shows the current license state after the
            // resize.
            VideoPlayerBookmarkToolTip(videoPlayer);
        }

        public void VideoPlayerClose(VideoPlayer videoPlayer)
        {
            // The selection event is fired after the player is closed.
            VideoPlayerCloseSilent(videoPlayer, true);
            FireVideoPlayerSelectionChanged();
        }
    }
}
