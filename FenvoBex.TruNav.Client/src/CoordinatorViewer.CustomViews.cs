/*
 * Saves a viewer's tile contents as custom view settings and replays them, either as a fixed
 * layout or as a timed camera sequence. CustomViewGetSettings turns each tile into a
 * CustomViewItem keyed by tile index. Dewarp views also record their parent tile index and a
 * position scaled to percentages of the drawing surface. CustomViewOpen and UserStateOpen go the
 * other way: they set the layout and then hand each saved item to ShowCameraVideo, ShowMap or
 * ShowWebsite according to its type. Sequence views skip tile filling; CustomViewSequencePlay
 * builds the viewer's video sequence list and timer instead.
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
    public partial class CoordinatorViewer
    {
        /// <summary>
        /// Every tile gets an entry keyed by its zero-based position, including a null item for
        /// tiles that GetCustomViewItem rejects, so saved keys line up with tile indices when the
        /// view is reopened.
        /// </summary>
        public CustomViewSettings CustomViewGetSettings(Viewer viewer)
        {
            CustomViewSettings customViewSettings = new CustomViewSettings();
            int tileNumber = 0;

            foreach (Tile tile in viewer.Tiles)
            {
                CustomViewItem customViewItem = GetCustomViewItem(tile);

                // Dewarp views are VideoView instances. Only these gain mount type, display type,
                // parent tile index and percentage position, which ShowCameraVideo later needs to
                // rebuild them.
                if (customViewItem != null && tile != null && tile.VideoPlayer != null && tile.VideoPlayer.Video is VideoView)
                {
                    var view = tile.VideoPlayer.Video as VideoView;
                    customViewItem.MountType = DewarpMountTypeConverter.GetDisplayText(view.MountType);
                    customViewItem.DisplayType = DewarpDisplayTypeConverter.GetDisplayText(view.DisplayType);
                    // Gets -1 when no tile of this viewer shows the parent video, and
                    // ShowCameraVideo then treats the item as an ordinary live camera.
                    customViewItem.DewrapParentTileIndex = DewrapStreamParentTileIndexRetrieve(viewer, view.Parent);
                    customViewItem.DewarpPosition = CalculateStandardPosition(view);
                }

                customViewSettings.TileCameraAssignments.Add(tileNumber, customViewItem);
                tileNumber++;
            }

            customViewSettings.LayoutMode = viewer.LayoutMode;

            return customViewSettings;
        }

        /// <summary>
        /// Scales a view position to percentages of its drawing surface so it can be restored on a
        /// surface of another size; for example (320, 120) on a 640 by 480 surface becomes (50,
        /// 25).
        /// </summary>
        public System.Drawing.PointF CalculateStandardPosition(VideoView view)
        {
            return new System.Drawing.PointF(100 * view.Position.X / view.DrawingSurface.Width, 100 * view.Position.Y / view.DrawingSurface.Height);
        }

        /// <summary>
        /// Inverse of CalculateStandardPosition: the saved (50, 25) on an 800 by 600 surface gives
        /// (400, 150).
        /// </summary>
        public System.Drawing.PointF CalculateViewPosition(VideoView view, System.Drawing.PointF standardPoint)
        {
            return new System.Drawing.PointF(view.DrawingSurface.Width * standardPoint.X / 100, view.DrawingSurface.Height * standardPoint.Y / 100);
        }

        /// <summary>
        /// Returns the index of the first tile whose video is the given parent video, compared with
        /// ==, or -1 if no tile shows it; empty and playerless tiles are passed over.
        /// </summary>
        private int DewrapStreamParentTileIndexRetrieve(Viewer viewer, Video parentVideo)
        {
            for (int i = 0; i < viewer.Tiles.Count; i++)
            {
                Tile tile = viewer.Tiles[i];
                if((tile != null) && (tile.VideoPlayer != null) && (tile.VideoPlayer.Video != null) && (parentVideo == viewer.Tiles[i].VideoPlayer.Video))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns null for tiles that can't be saved: no content, a player without video, local
        /// file playback, a website with an id below 1, or content that is neither video, map nor
        /// website. A video item stores the camera id, whether the primary stream is in use, the
        /// bandwidth state and the analytics overlay flags.
        /// </summary>
        private CustomViewItem GetCustomViewItem(Tile tile)
        {
            bool motionDetection, visualContentAnalytics;

            if (tile.Content == null)
            {
                return null;
            }

            if (tile.VideoPlayer != null)
            {
                if (tile.VideoPlayer.Video == null)
                {
                    return null;
                }


                if (tile.VideoPlayer.Video.IsLocalFilePlayback)
                {
                    return null;
                }

                var analyticsRules = Builder.CoordinatorHal.GetDisplayVideoAnalyticsRules(tile.VideoPlayer.Video);
                // A rules value of exactly OnDevice turns on both the motion and the visual
                // content flag, even though neither the Motion nor the VisualContent flag is set.
                motionDetection = analyticsRules.HasFlag(AnalyticsDisplayRule.Motion) || (analyticsRules == AnalyticsDisplayRule.OnDevice);
                visualContentAnalytics = analyticsRules.HasFlag(AnalyticsDisplayRule.VisualContent) || (analyticsRules == AnalyticsDisplayRule.OnDevice);

                return new CustomViewItem(tile.VideoPlayer.Video.Camera.Id, !tile.VideoPlayer.Video.IsAlternateStream, tile.VideoPlayer.Video.IsBandwidthHigh, visualContentAnalytics, motionDetection);
            }
            else if (tile.Map != null)
            {
                return new CustomViewItem(tile.Map.Id, tile.Map.Location, tile.Map.Magnification);
            }
            else if (tile.Website != null)
            {
                if (tile.Website.Website.Id < 1)
                {
                    return null;
                }
                return new CustomViewItem(tile.Website.Website.Id);
            }

            return null;
        }

        /// <summary>
        /// Event monitor viewers can't show custom views, so the user gets a message instead. Any
        /// exception from opening is logged and reported in the status bar, and the cursor is reset
        /// on both paths.
        /// </summary>
        private void Viewer_CustomViewClicked(Viewer viewer)
        {
            try
            {
                if (viewer.IsEventMonitor)
                {
                    MessageBox.Show(CoordinatorText.GetText(TextId.MsgUnableToOpenCustomViewInEventMonitor), viewer.TabButton.Text);
                    return;
                }

                Cursor.Current = Cursors.WaitCursor;
                CustomViewOpen(viewer);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception exception)
            {
                Cursor.Current = Cursors.Default;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.MsgUnableToOpenCustomViewInEventMonitor));
                CoordinatorLogging.LogError("Couldn't open custom view", exception);
            }
        }

        /// <summary>
        /// Opens the custom view that GetCustomView returns for this viewer; nothing changes if
        /// there is none, and opening stops if CloseAllTiles returns false.
        /// </summary>
        private void CustomViewOpen(Viewer viewer)
        {
            if (viewer.IsEventMonitor)
            {
                return;
            }

            CustomView customView = GetCustomView(viewer);
            if (customView == null)
            {
                return;
            }

            if (CloseAllTiles(viewer, true) == false)
            {
                return;
            }

            // Sequence views hand over to CustomViewSequencePlay once the tiles are closed and
            // fill no tiles here.
            if (customView.Settings.IsCameraSquence == true)
            {
                CustomViewSequencePlay(viewer, customView);
                return;
            }

            // The layout is applied before the tiles are filled, so the Show methods check saved
            // tile indices against the new tile count and skip any index beyond it.
            viewer.LayoutMode = customView.Settings.LayoutMode;
            viewer.layoutSelector.ShowLayoutTitle(customView.Title);
            viewer.TabButton.Text = customView.Title;

            // Items are handled in the collection's key order. A dewarp item needs its parent tile
            // to already hold a player; otherwise ShowCameraVideo returns without showing it.
            foreach (int tileNumber in customView.Settings.TileCameraAssignments.Keys)
            {
                CustomViewItem customViewItem = customView.Settings.TileCameraAssignments[tileNumber];
                if (customViewItem != null)
                {
                    if (customViewItem.Type == TileContent.CameraLive)
                    {
                        ShowCameraVideo(viewer, tileNumber, customViewItem);
                    }
                    else if (customViewItem.Type == TileContent.Map)
                    {
                        ShowMap(viewer, tileNumber, customViewItem);
                    }
                    else if (customViewItem.Type == TileContent.Website)
                    {
                        ShowWebsite(viewer, tileNumber, customViewItem);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the viewer into a slide show: the live camera items become the viewer's video
        /// sequence list, and a timer set to the saved dwell time drives it. Returns early for a
        /// null viewer or view, for an event monitor, or for a view not marked as a camera
        /// sequence.
        /// </summary>
        private void CustomViewSequencePlay(Viewer viewer, CustomView customView)
        {
            if (viewer == null || customView == null)
            {
                return;
            }

            if (viewer.IsEventMonitor)
            {
                return;
            }

            if (customView.Settings.IsCameraSquence != true)
            {
                return;
            }

            viewer.IsSlideShowViewer = true;

            if (viewer.VideoSequenceList == null)
            {
                viewer.VideoSequenceList = new List<Video>();
            }
            // The list is reused and emptied so that a previous sequence doesn't carry over.
            viewer.VideoSequenceList.Clear();

            viewer.LastLayout = customView.Settings.LayoutMode;
            viewer.ViewerTitle = customView.Title;

            foreach(CustomViewItem customViewItem in customView.Settings.TileCameraAssignments.Values)
            {
                if ((customViewItem != null) && (customViewItem.Type == TileContent.CameraLive))
                {
                    // Cameras missing from the data store are skipped, so the sequence can be
                    // shorter than the saved item list; map and website items are ignored.
                    Camera camera = Builder.CoordinatorDataStore.CameraGet(customViewItem.CameraId);

                    if (camera != null)
                    {
                        viewer.VideoSequenceList.Add(new Video(camera) { IsAlternateStream = !customViewItem.IsPrimaryStream });
                    }
                }
            }

            // The timer is created and hooked up once per viewer, and later calls only change its
            // interval. Tag carries the viewer so the shared tick handler knows which viewer to
            // advance.
            if (viewer.SequenceTimer == null)
            {
                viewer.SequenceTimer = new System.Windows.Forms.Timer();
                viewer.SequenceTimer.Tick += Builder.CoordinatorViewer.SequenceTimer_Tick;
                viewer.SequenceTimer.Tag = viewer;
            }

            viewer.TabButton.Text = customView.Title;
            // Windows Forms timer intervals are in milliseconds, and a dwell time below 1 makes
            // this setter throw.
            viewer.SequenceTimer.Interval = customView.Settings.CameraSqeuenceDwellTime;
            Builder.CoordinatorViewer.StartCameraSequence(viewer);
        }

        /// <summary>
        /// Restores a saved user state, applying the layout and lock state first. A slide show
        /// state is replayed by looking up the custom view with the same title; nothing plays if
        /// none is found, because CustomViewSequencePlay returns on null. Unlike CustomViewOpen, no
        /// tiles are closed first, and the title is set after the tiles are filled.
        /// </summary>
        public void UserStateOpen(Viewer viewer, UserViewSetting userViewSetting)
        {
            CustomViewSettings customViewSettings = userViewSetting.Settings;

            viewer.LayoutMode = customViewSettings.LayoutMode;
            viewer.IsLayoutLocked = userViewSetting.IsLayoutLocked;

            if (userViewSetting.IsSlideShow)
            {
                var viewSequence = GetCustomViewByTitle(viewer, userViewSetting.Title);
                CustomViewSequencePlay(viewer, viewSequence);
                return;
            }

            foreach (int tileNumber in customViewSettings.TileCameraAssignments.Keys)
            {
                CustomViewItem customViewItem = customViewSettings.TileCameraAssignments[tileNumber];
                if (customViewItem != null)
                {
                    if (customViewItem.Type == TileContent.CameraLive)
                    {
                        ShowCameraVideo(viewer, tileNumber, customViewItem);
                    }
                    else if (customViewItem.Type == TileContent.Map)
                    {
                        ShowMap(viewer, tileNumber, customViewItem);
                    }
                    else if (customViewItem.Type == TileContent.Website)
                    {
                        ShowWebsite(viewer, tileNumber, customViewItem);
                    }
                }
            }

            viewer.layoutSelector.ShowLayoutTitle(userViewSetting.Title);
            viewer.TabButton.Text = userViewSetting.Title;
        }

        /// <summary>
        /// Shows one saved camera item in the tile at tileNumber. Unknown cameras, disconnected
        /// devices and indices beyond the tile count are skipped.
        /// </summary>
        private void ShowCameraVideo(Viewer viewer, int tileNumber, CustomViewItem customViewItem)
        {
            Camera camera = Builder.CoordinatorDataStore.CameraGet(customViewItem.CameraId);
            if (camera == null)
            {
                return;
            }

            if (!camera.Device.IsConnected)
            {
                return;
            }

            if (tileNumber >= viewer.Tiles.Count)
            {
                return;
            }

            Tile tile = viewer.tableLayoutPanel.Controls[tileNumber] as Tile;

            // A negative parent index marks an ordinary live stream, and the saved stream,
            // bandwidth and analytics overlay choices are applied to the freshly opened video.
            // Overlays are only switched on here, never off.
            if (customViewItem.DewrapParentTileIndex < 0)
            {
                Video video = CameraOpenLive(camera, tile, true);

                if (video == null)
                {
                    return;
                }

                if (customViewItem.IsHighBandwidth == false)
                {
                    Builder.CoordinatorHal.BandwidthSetLow(video);
                }
                if (customViewItem.IsPrimaryStream == false)
                {
                    Builder.CoordinatorHal.StreamSetAlternate(video);
                }
                if (customViewItem.AnalyticsVca)
                {
                    Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.VisualContent, show: true);
                }
                if (customViewItem.AnalyticsMotion)
                {
                    Builder.CoordinatorHal.SetDisplayVideoAnalyticsRules(video, AnalyticsDisplayRule.Motion, show: true);
                }
            }
            else
            {
                // Dewarp items need both the display and the mount text to rebuild the view;
                // without them the tile stays empty.
                if (string.IsNullOrWhiteSpace(customViewItem.DisplayType) || string.IsNullOrWhiteSpace(customViewItem.MountType))
                {
                    return;
                }

                var parentTile = viewer.Tiles[customViewItem.DewrapParentTileIndex];
                
                Video parentVideo = null;
                if ((parentTile == null) || (parentTile.VideoPlayer == null))
                {
                    return;
                }
                parentVideo = parentTile.VideoPlayer.Video;

                // The dewarp view is built on the camera of the video in the parent tile and is
                // linked to that video as its Parent.
                VideoView dewarpVideo = new VideoView(parentVideo.Camera) { IsDewarpStream = true };
                dewarpVideo.DisplayType = DewarpDisplayTypeConverter.GetDewarpDisplayType(customViewItem.DisplayType);
                dewarpVideo.MountType = DewarpMountTypeConverter.GetDewarpDisplayType(customViewItem.MountType);
                dewarpVideo.Parent = parentVideo;
                VideoPlayer videoPlayer = VideoPlayerCreate(dewarpVideo);
                VideoPlayerAdd(videoPlayer, tile);
                // The position is restored only after the view is placed in its tile, because
                // CalculateViewPosition scales the saved percentages by the view's drawing surface
                // size.
                dewarpVideo.Position = CalculateViewPosition(dewarpVideo, customViewItem.DewarpPosition);
                Builder.CoordinatorHal.LiveVideoShow(dewarpVideo);
            }
        }

        /// <summary>
        /// Opens the saved map in the tile and restores its location and magnification; unknown
        /// maps and out-of-range indices are skipped.
        /// </summary>
        private void ShowMap(Viewer viewer, int tileNumber, CustomViewItem customViewItem)
        {
            if (tileNumber >= viewer.Tiles.Count)
            {
                return;
            }

            Map map = Builder.CoordinatorDataStore.MapGet(customViewItem.MapId);
            if (map == null)
            {
                return;
            }

            Tile tile = viewer.tableLayoutPanel.Controls[tileNumber] as Tile;
            MapControl mapControl = MapAdd(map, tile);
            mapControl.Location = customViewItem.Location;
            mapControl.Magnification = customViewItem.Magnification;
        }

        /// <summary>
        /// Opens the saved website in the tile and refreshes it in the navigator; unknown websites
        /// and out-of-range indices are skipped.
        /// </summary>
        private void ShowWebsite(Viewer viewer, int tileNumber, CustomViewItem customViewItem)
        {
            if (tileNumber >= viewer.Tiles.Count)
            {
                return;
            }

            Website website = Builder.CoordinatorDataStore.WebSiteGet(customViewItem.WebsiteId);
            if (website == null)
            {
                return;
            }

            Tile tile = viewer.tableLayoutPanel.Controls[tileNumber] as Tile;
            WebsiteAdd(website, tile, null).Website = website;
            Builder.CoordinatorNavigator.WebsiteUpdate(website);
        }

        /// <summary>
        /// Marks the viewer's current custom view as public, saves it, and rebuilds the custom view
        /// list so the change shows.
        /// </summary>
        private void Viewer_CustomViewMakePublic(Viewer viewer)
        {
            CustomView customView = GetCustomView(viewer);
            if (customView == null)
            {
                return;
            }

            customView.IsPublic = true;
            Builder.CoordinatorDataStore.CustomViewUpdate(customView);

            PopulateCustomViews();
        }
    }
}
