/*
 * Manages the coordinator's tabbed viewer and places content in its tiles. The constructor
 * subscribes to the tab events and the video time timer; the handlers then create, activate, close
 * and dispose viewer tabs. Opening video for a device gathers visible cameras from the device, its
 * encoders and its panoramic cameras, and fills successive empty tiles, checking permission, CPU
 * load and estimated memory before each one. Dropping an existing video player, map control or
 * website control moves it to the target tile or swaps it with what is there, and updates each
 * viewer's VideoPlayers, Maps and Websites lists to match. Dropping navigator items (cameras,
 * maps, websites, doors) walks the selected nodes, checks the remaining tile capacity, may change
 * the layout, and places each item in the next empty tile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Threading;

using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorViewer
    {
        #region Private Variables

        private FormCustomViewSave _formCustomViewSave = new FormCustomViewSave();
        private FormCustomViewRename _formCustomViewRename = new FormCustomViewRename();

        System.Windows.Forms.Padding _padding = new System.Windows.Forms.Padding( 2 );

        /// <summary>
        /// Background given to a tile vacated by a dragged video player when no theme is active;
        /// with a theme, the theme's viewer background colour is used instead.
        /// </summary>
        private Color _tileBackground = Color.FromArgb( 15, 13, 14 );

        /// <summary>
        /// One dialog instance serves both the CPU and the memory threshold warnings; callers check
        /// its Visible flag first, so a second modal is never stacked on one already showing.
        /// </summary>
        private FormCpuThresholdExceeded _formCpuThresholdExceeded = new FormCpuThresholdExceeded();

        #endregion

        #region Constructors

        /// <summary>
        /// Wires this object to the tabbed control's add, delete, activate and deactivate events
        /// and to its video time timer, then sets up the default viewer.
        /// </summary>
        public CoordinatorViewer( TabbedViewerControl tabbedViewer )
        {
            _tabbedViewer = tabbedViewer;

            // listen for events
            _tabbedViewer.TabAddNew += new TabbedViewerControl.UniversalHandler( TabbedViewer_TabAddNew );
            _tabbedViewer.TabDelete += new TabbedViewerControl.TabHandler( TabbedViewer_TabDelete );
            _tabbedViewer.TabActivated += new TabbedViewerControl.ViewerHandler( TabbedViewer_TabActivated );
            _tabbedViewer.TabDeactivated += new TabbedViewerControl.ViewerHandler( TabbedViewer_TabDeactivated );
            
            _tabbedViewer.timerVideoTime.Tick += new EventHandler( TabbedViewer_TimerVideoTime_Tick );

            SetDefaultViewer();

            // Captures the dispatcher of the thread running this constructor, but only if no
            // dispatcher was assigned earlier, so an existing one is left in place.
            if ( _dispatcher == null )
            {
                _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            }
        }

        private void TabbedViewer_TabDeactivated( Viewer viewer )
        {
            FireTabDeactivated( viewer );
        }

        private void TabbedViewer_TabActivated( Viewer viewer )
        {
            FireTabActivated( viewer );
        }

        /// <summary>
        /// The bool goes back to the tabbed control: false when CloseAllTiles(viewer, true)
        /// declines, in which case the viewer is neither stopped nor disposed.
        /// </summary>
        private bool TabbedViewer_TabDelete( Viewer viewer )
        {
            if ( CloseAllTiles( viewer, true ) )
            {
                // A slideshow viewer's camera sequence is stopped before disposal, while the
                // viewer object is still usable.
                if ( viewer.IsSlideShowViewer )
                {
                    Builder.CoordinatorViewer.StopCameraSequence( viewer );
                }
                viewer.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the user's aspect-ratio, grid-line and caption settings before the custom views
        /// are populated and before the video time timer starts, so the first timer tick sees the
        /// configured display.
        /// </summary>
        private void Viewer_Load( object sender, EventArgs e )
        {
            PreserveVideoAspectRatio = Builder.CoordinatorDataStore.Settings.User.KeepAspectRatio;
            ShowGridLines = Builder.CoordinatorDataStore.Settings.User.ShowViewerGridLines;
            ShowPlayerCaption = Builder.CoordinatorDataStore.Settings.User.ShowVideoPlayerCaption;

            PopulateCustomViews();

            _tabbedViewer.timerVideoTime.Start();
        }

        /// <summary>
        /// Handles the tab control's "add new" request: creates a regular viewer, gives it the
        /// default title and activates it through the TabButton stored in the viewer's Tag.
        /// </summary>
        private void TabbedViewer_TabAddNew()
        {
            Viewer viewer = AddViewer();
            SetDefaultTabTitle( viewer );
            _tabbedViewer.ActivateTab( viewer.Tag as TabButton );
        }


        /// <summary>
        /// Creates a regular viewer (CreateNewViewer(false)) and adds it as a tab without
        /// activating it or setting a title.
        /// </summary>
        public Viewer AddViewer()
        {
            Viewer viewer = CreateNewViewer( false );
            _tabbedViewer.AddTabPage( viewer );
            return viewer;
        }

        /// <summary>
        /// Same as AddViewer but creates the viewer with true and gives it the event monitor title
        /// instead of the default one.
        /// </summary>
        public Viewer AddEventMonitor()
        {
            Viewer viewer = CreateNewViewer( true );

            _tabbedViewer.AddTabPage( viewer );
            
            SetEventMonitorTitle( viewer );

            return viewer;
        }
        
        /// <summary>
        /// Does nothing unless the active tab is an event monitor. Otherwise it activates the first
        /// viewer, in tab order, that is neither an event monitor nor detached, and creates a new
        /// default tab only when no such viewer exists.
        /// </summary>
        public void SwitchToNextAvailableTab()
        {

            if ( !Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.IsEventMonitor) return;

            foreach ( Viewer viewer in Builder.CoordinatorViewer.TabbedViewer.Viewers )
            {
                if ( !viewer.IsEventMonitor && !viewer.IsDetached)
                {
                    _tabbedViewer.ActivateTab( viewer.Tag as TabButton );
                    return;
                }
            }

            TabbedViewer_TabAddNew();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Linear scan of all viewers; true as soon as one is an event monitor, false when there
        /// are no viewers.
        /// </summary>
        public bool HasEventMontior
        {
            get
            {
                foreach ( Viewer viewer in Builder.CoordinatorViewer.TabbedViewer.Viewers )
                {
                    if ( viewer.IsEventMonitor )
                    {
                        return true;
                    }
                }

                return false;
             }
        }

        public TabbedViewerControl TabbedViewer
        {
            get{ return _tabbedViewer; }
            set{ _tabbedViewer = value; }
        }

        /// <summary>
        /// returns true if cpu load is read, meaning cop is enabled
        /// and load is higher than threshold
        /// </summary>
        private bool IsCpuLoadTooHigh
        {
            // Reads the CPU cop settings on each access. The comparison is strict: with a
            // threshold of 80, a load of 80 is not too high and 81 is.
            get
            {
                if (!Builder.CoordinatorDataStore.Settings.Machine.CpuCopEnabled)
                {
                    return false;
                }

                return Builder.CpuMonitor.CpuLoad > Builder.CoordinatorDataStore.Settings.Machine.CpuCopThreshold;
            }
        }
        #endregion

        /// <summary>
        /// Opens live video for a device's cameras, one per empty tile, starting at the given tile.
        /// It returns true only when a camera still needs a tile and none is left; the CPU, memory
        /// and disconnect stops and normal completion all return false. Memory use is read once and
        /// then estimated by adding a fixed amount per opened video, and it is read again only
        /// after a cleanup.
        /// </summary>
        private bool OpenVideoForDevice(Tile tile, Device device)
        {
            float memoryInUse = Builder.CoordinatorMain.CurrentMemoryUtilizationInMb;
            // The camera-order setting decides the sort key: Title for CCTV order, otherwise Slot.
            bool isCameraOrderCCTV = (Builder.CoordinatorSettings.Machine.CameraOrder == CameraOrder.CCTV);
            
            // Collects the candidates in group order: the device's own cameras first, then each
            // encoder's, then each panoramic camera's. Sorting applies within a group only, never
            // across groups.
            List<Camera> cameras = new List<Camera>();
            List<Camera> loadableCameras = null;

            if (isCameraOrderCCTV)
            {
                loadableCameras = device.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Title).ToList();
            }
            else
            {
                loadableCameras = device.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Slot).ToList();
            }

            if (loadableCameras != null)
            {
                cameras.AddRange(loadableCameras);
                // AddRange has already copied the elements into cameras, so clearing the temporary
                // list does not affect the collected candidates.
                loadableCameras.Clear();
            }

            foreach (Encoder encoder in device.Encoders)
            {
                if (isCameraOrderCCTV)
                {
                    loadableCameras = encoder.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Title).ToList();
                }
                else
                {
                    loadableCameras = encoder.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Slot).ToList();
                }

                if (loadableCameras != null)
                {
                    cameras.AddRange(loadableCameras);
                    loadableCameras.Clear();
                }
            }

            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                if (isCameraOrderCCTV)
                {
                    loadableCameras = panoramicCamera.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Title).ToList();
                }
                else
                {
                    loadableCameras = panoramicCamera.Cameras.FindAll(x => x.IsVisible).ToList().OrderBy(o => o.Slot).ToList();
                }

                if (loadableCameras != null)
                {
                    cameras.AddRange(loadableCameras);
                    loadableCameras.Clear();
                }
            }

            // A camera is skipped when the user lacks rights to it on this device or when it
            // already has a video, so already-open cameras do not use up a tile.
            foreach (Camera camera in cameras)
            {
                // check if current user has permission to the 
                // camera before allowing the video to be opened
                if (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, device.Id)
                    && camera.Videos.Count <= 0)
                {
                    // A null tile means the previous TileGetNextEmpty found nothing. The wait
                    // cursor and status message are reset before the modal error so the UI does
                    // not look busy behind it.
                    if (tile == null)
                    {
                        System.Windows.Forms.Application.UseWaitCursor = false;
                        Builder.FormMain.ShowStatusMessage("");
                        MessageBox.Show(CoordinatorText.GetText(TextId.__No_Empty_Tile_Is_Available__), CoordinatorText.GetText(TextId.Error));
                        return true;
                    }

                    // The CPU check runs before every camera, not once per call, so a load rise
                    // partway through stops the remaining cameras with the ones already opened
                    // left in place.
                    if (this.IsCpuLoadTooHigh)
                    {
                        System.Windows.Forms.Application.UseWaitCursor = false;
                        Builder.FormMain.ShowStatusMessage("");
                        if ( !_formCpuThresholdExceeded.Visible )
                        {
                            _formCpuThresholdExceeded.Title = CoordinatorText.GetText( TextId.CPU_Threshold_Exceeded_Title );
                            _formCpuThresholdExceeded.Message = CoordinatorText.GetText( TextId.CPU_Threshold_Exceeded_Message );
                            _formCpuThresholdExceeded.ShowDialog( Builder.FormMain );
                        }
                        return false;
                    }
                    

                    //before opening a camera's video, check to ensure we don't exceed memory threshold
                    if (memoryInUse >= MemoryThreashold)
                    {
                        //try to perform garbage collection to free memory.
                        Program.CleanMemory();
                        // After cleanup the estimate is replaced with a fresh reading, which
                        // discards the increments added for videos opened earlier in this call.
                        memoryInUse = Builder.CoordinatorMain.CurrentMemoryUtilizationInMb;

                        //if the memory stays above 1150, then stay put, and don;t load video for this camera.
                        if (memoryInUse >= MemoryThreashold)
                        {
                            System.Windows.Forms.Application.UseWaitCursor = false;
                            Builder.FormMain.ShowStatusMessage("");
                            if (!_formCpuThresholdExceeded.Visible)
                            {
                                _formCpuThresholdExceeded.Title = CoordinatorText.GetText(TextId.Memory_Threshold_Exceeded_Title);
                                _formCpuThresholdExceeded.Message = CoordinatorText.GetText(TextId.Memory_Threshold_Exceeded_Message);
                                _formCpuThresholdExceeded.ShowDialog(Builder.FormMain);
                            }
                            return false;
                        }
                    }

                    if (camera.IsVisible == true)
                    {
                        // A null result continues straight to the next camera without DoEvents or
                        // advancing the tile, so the same tile is offered to the next qualifying
                        // camera.
                        Video video = this.CameraOpenLive(camera, tile, false);
                        if (video == null)
                        {
                            continue;
                        }
                        else
                        {
                            //iterate memory check
                            if (video.IsAlternateStream)
                            {
                                // The estimate grows by 2 MB for an alternate stream and by 30 MB
                                // for any other stream. For example, with the estimate 20 MB below
                                // the threshold, one full stream pushes it 10 MB over, and the
                                // next camera first triggers a cleanup and a re-read.
                                memoryInUse += 2;
                            }
                            else
                            {
                                //memory roughly incremented by 30mb per Video (plugin) open case # 3-10000318125
                                memoryInUse += 30;
                            }

                            // video could be disconnected due to video server not responding.
                            if (camera.Device.IsConnected == false)
                            {
                                return false;
                            }
                        }
                    }

                    // Lets the UI repaint and handle input between openings, since one device can
                    // open many cameras in sequence.
                    Application.DoEvents();

                    // Moves to the next empty tile in the same viewer. A null result is only acted
                    // on if another camera qualifies; otherwise the loop ends and false is
                    // returned.
                    tile = tile.Viewer.TileGetNextEmpty();
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike OpenVideoForDevice, this checks every camera, including invisible ones and ones
        /// the user has no rights to. A device with no cameras at all counts as fully opened.
        /// </summary>
        private bool AreAllCamerasOpenedForDevice(Device device)
        {
            foreach (Camera camera in device.Cameras)
            {
                if (camera.Videos.Count == 0)
                {
                    return false;
                }
            }

            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (camera.Videos.Count == 0)
                    {
                        return false;
                    }
                }
            }

            foreach (CameraPanoramic panoramicCamera in device.PanoramicCameras)
            {
                foreach (Camera camera in panoramicCamera.Cameras)
                {
                    if (camera.Videos.Count == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// With exactly one navigator node selected, the camera goes into the dropped tile through
        /// ShowVideo. With several, capacity is the tile count of the current layout, or of
        /// LayoutMode.Tile16x9 when the layout is unlocked, minus the players, maps and websites
        /// already shown.
        /// </summary>
        private void Viewer_CameraDropped( Tile tile, Camera camera )
        {
            if ( Builder.Navigator.SelectedNodes.Count == 1 )
            {
                ShowVideo( tile, camera );
                return;
            }

            // Maps and websites count toward the limit too, because they take up tiles like video
            // players.
            int shownCount = tile.Viewer.VideoPlayers.Count + tile.Viewer.Maps.Count + tile.Viewer.Websites.Count;

            int maxCount = GetMaximumTileForLayout( tile.Viewer.LayoutMode );

            if ( tile.Viewer.IsLayoutLocked == false )
            {
                maxCount = GetMaximumTileForLayout( LayoutMode.Tile16x9 );
            }

            int remainCount = maxCount - shownCount;

                // Only a successful camera open uses up capacity, but the check runs for every
                // selected node. For example, with 4 tiles and 1 player plus 1 map shown, 2
                // remain: two cameras open, and at the third node, even a non-camera one, the
                // error appears and the rest are skipped.
                foreach ( TreeNode node in Builder.Navigator.SelectedNodes )
                {
                    if ( remainCount <= 0 )
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.__No_Empty_Tile_Is_Available__), CoordinatorText.GetText(TextId.Error));
                        return;
                    }

                    Camera nodeCamera = node.Tag as Camera;

                    if ( nodeCamera != null )
                    {
                        // opens the camera up into the next available tile,
                        // which the method makes available by changing layout 
                        // if IsLayoutLocked = false
                        Video video = CameraOpenLive( tile.Viewer, nodeCamera, false );

                        if ( video != null )
                        {
                            remainCount--;
                        }
                    }
                }
        }

        /// <summary>
        /// Shows video for in current selected tile
        /// </summary>
        /// <param name="camera"></param>
        private void ShowVideo( Tile tile, Camera camera )
        {
            // If the tile already shows video, a multi-stream device's player is simply closed.
            // Otherwise nothing happens when the dropped camera already has a video, and if it has
            // none the camera currently shown in the tile is closed first. The layout grows by one
            // tile only when the tile belongs to the active viewer.
            try
            {
                if ( tile.VideoPlayer != null && tile.VideoPlayer.Video != null )
                {
                    if ( IsMultiStreamSupport( camera.Device ) )
                    {
                        this.VideoPlayerClose( tile.VideoPlayer );
                    }
                    else
                    {
                        // this camera already opened in a viewer.
                        if ( camera.Videos.Count > 0 )
                        {
                            return;
                        }
                        //If all is fine then close the Video with the camera
                        this.CameraClose( tile.VideoPlayer.Video.Camera );
                    }
                }

                if ( tile.Viewer == TabbedViewer.ActiveViewer )
                {
                    AdjustTileLayout( TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1 );
                }

                Video video = this.CameraOpenLive( camera, tile, false );

                if ( video == null )
                {
                    return;
                }

                VideoPlayer player = this.VideoPlayerGet( video );

                // Selects the new player so the drop leaves focus on the video that was opened.
                VideoPlayerSelect( player );
            }
            finally
            {
                // Runs on every exit, including the early returns, so the navigator's camera node
                // always reflects the outcome.
                Builder.Navigator.CameraUpdate( camera );
            }
        }

        /// <summary>
        /// Moves a video player to another tile, or swaps it with that tile's content. Nothing
        /// happens if the player is not found in any tile.
        /// </summary>
        private void Viewer_VideoPlayerDropped( Tile destinationTile, VideoPlayer player )
        {
            Tile sourceTile = this.TileGet( player );
            if ( sourceTile == null )
            {
                return;
            }

            // reset tile color
            if ( Builder.CoordinatorTheme.HasTheme )
            {
                // The vacated tile gets the theme colour or the fallback colour, whatever it
                // receives in the swap.
                sourceTile.BackColor = Builder.CoordinatorTheme.Theme.ViewerBackgroundColor.Color;
            }
            else
            {
                sourceTile.BackColor = _tileBackground;
            }

            // clear from old tile
            sourceTile.Viewer.VideoPlayers.Remove( sourceTile.VideoPlayer );

            // add to new tile
            if ( destinationTile.Content == null )
            {
                destinationTile.VideoPlayer = player;
                destinationTile.Viewer.VideoPlayers.Add( sourceTile.VideoPlayer );

                // Selection happens only when the target tile was empty; in a swap the player is
                // not selected.
                this.VideoPlayerSelect( player );
            }
            else if ( destinationTile.Content is WebsiteControl )
            {
                // exchange website
                destinationTile.Viewer.Websites.Remove( destinationTile.Website );
                WebsiteControl website = destinationTile.Website;
                destinationTile.VideoPlayer = player;
                sourceTile.Website = website;
                sourceTile.Viewer.Websites.Add( destinationTile.Website );
                destinationTile.Viewer.VideoPlayers.Add( sourceTile.VideoPlayer );
            }
            else if ( destinationTile.Content is VideoPlayer )
            {
                // exchange video tiles
                destinationTile.Viewer.VideoPlayers.Remove( destinationTile.VideoPlayer );
                VideoPlayer destinatonPlayer = destinationTile.VideoPlayer;
                destinationTile.VideoPlayer = player;
                sourceTile.VideoPlayer = destinatonPlayer;
                sourceTile.Viewer.VideoPlayers.Add( destinationTile.VideoPlayer );
                destinationTile.Viewer.VideoPlayers.Add( sourceTile.VideoPlayer );
            }
            else if ( destinationTile.Content is MapControl )
            {
                // exchange with map tile
                destinationTile.Viewer.Maps.Remove( destinationTile.Map );
                MapControl map = destinationTile.Map;
                destinationTile.VideoPlayer = sourceTile.VideoPlayer;
                sourceTile.Map = map;
                sourceTile.Viewer.Maps.Add( destinationTile.Map );
                destinationTile.Viewer.VideoPlayers.Add( sourceTile.VideoPlayer );
            }

            // Content is set to the dragged player after every branch, including when the
            // destination holds some other kind of control.
            destinationTile.Content = player;

            // The instant-playback button is recomputed from the user's playback permission on the
            // player's camera once the player is in its new tile.
            player.StatusBar.IsInstantPlaybackButtonVisible = Builder.CoordinatorViewer.UserHasWatchPlaybackVideoPermissionOnCamera( player.Video.Camera );

            // Refreshes the player's bookmark tooltip after the move.
            VideoPlayerBookmarkToolTip(player);
        }

        /// <summary>
        /// Same move-or-swap pattern as for video players, for a map control. No background colour
        /// is reset here, and no selection is made.
        /// </summary>
        private void Viewer_MapControlDropped( Tile destinationTile, MapControl map )
        {
            Tile sourceTile = this.TileGet( map );
            if ( sourceTile == null )
            {
                return;
            }

            // clear from old tile
            sourceTile.Viewer.Maps.Remove( sourceTile.Map );

            // add to new tile
            if ( destinationTile.Content == null )
            {
                destinationTile.Map = map;
                destinationTile.Viewer.Maps.Add( sourceTile.Map );
            }
            else if ( destinationTile.Content is WebsiteControl )
            {
                // exchange website
                destinationTile.Viewer.Websites.Remove( destinationTile.Website );
                WebsiteControl website = destinationTile.Website;
                destinationTile.Map = map;
                sourceTile.Website = website;
                sourceTile.Viewer.Websites.Add( destinationTile.Website );
                destinationTile.Viewer.Maps.Add( sourceTile.Map );
            }
            else if ( destinationTile.Content is MapControl )
            {
                // exchange map tile
                destinationTile.Viewer.Maps.Remove( destinationTile.Map );
                MapControl destinationMap = destinationTile.Map;
                destinationTile.Map = map;
                sourceTile.Map = destinationMap;
                sourceTile.Viewer.Maps.Add( destinationTile.Map );
                destinationTile.Viewer.Maps.Add( sourceTile.Map );
            }
            else if ( destinationTile.Content is VideoPlayer )
            {
                // exchange with video tile
                destinationTile.Viewer.VideoPlayers.Remove( destinationTile.VideoPlayer );
                VideoPlayer player = destinationTile.VideoPlayer;
                destinationTile.Map = map;
                sourceTile.VideoPlayer = player;
                sourceTile.Viewer.VideoPlayers.Add( destinationTile.VideoPlayer );
                destinationTile.Viewer.Maps.Add( sourceTile.Map );
            }

            destinationTile.Content = map;
        }

        /// <summary>
        /// Opens every selected map node, one per empty tile. Capacity is worked out again for each
        /// node because each map added raises the shown count.
        /// </summary>
        private void Viewer_MapDropped( Tile destinationTile, Map map )
        {
            bool hasWarned = false;

            TreeNode[] nodes = Builder.Navigator.SelectedNodes.ToArray(); // avoid lock

            foreach ( TreeNode node in nodes )
            {
                // find all selected map nodes
                Map nodeMap = node.Tag as Map;
                if ( nodeMap != null )
                {
                    int shownCount = destinationTile.Viewer.VideoPlayers.Count
                        + destinationTile.Viewer.Maps.Count
                        + destinationTile.Viewer.Websites.Count;

                    int maxCount = GetMaximumTileForLayout( destinationTile.Viewer.LayoutMode );

                    if ( destinationTile.Viewer.IsLayoutLocked == false )
                    {
                        maxCount = GetMaximumTileForLayout( LayoutMode.Tile16x9 );
                    }

                    int remainCount = maxCount - shownCount;

                    // When no tile remains, the warning is shown and the remaining selected nodes
                    // are not processed.
                    if ( remainCount <= 0 && hasWarned == false )
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.__Maximum_Number_Of_Maps_Have_Been_Reached__), CoordinatorText.GetText(TextId.Warning));
                        return;
                    }

                    bool canContainMapOrWebsite = CanLayoutAccommodateNewMapOrWebsite( destinationTile.Viewer, 1 );

                    // The layout is changed only when it cannot take another map or website and
                    // the dropped tile is already occupied. The new mode is worked out from the
                    // total number of maps in the data store.
                    if ( canContainMapOrWebsite == false && destinationTile.IsOccupied == true )
                    {
                        LayoutMode mode = GetLayoutMode( destinationTile.Viewer, Builder.CoordinatorDataStore.Maps.Count );

                        destinationTile.Viewer.LayoutMode = mode;
                    }

                    destinationTile = destinationTile.Viewer.TileGetNextEmpty();

                    // A null MapAdd result stops processing of all remaining selected nodes.
                    MapControl mapControl = MapAdd(nodeMap, destinationTile);
                    if (mapControl == null)
                    {
                        return;
                    }
                    //if there are digital outputs in the map marker, then we need to update
                    //their current state after adding the map, in the marker icons
                    //  Marker icons will indicate if its in alarm.
                    //  NOTE:  THE REASON BEING WE SHOULD KEEP THE undetermined STATE FOR DOs.
                    if ((mapControl.MarkerAlarmOutputs != null) &&
                        (mapControl.MarkerAlarmOutputs.Count != 0))
                    {
                        Builder.CoordinatorViewer.UpdateMapMarkerAlarmOutputStatus(mapControl);
                    }

                    //If maps count is 1 then start polling for update in map alarm output for the 
                    //Device chanel
                    if (Builder.CoordinatorViewer.Maps.Count == 1)
                    {
                        Builder.CoordinatorDigitalOutputStatus.PollingStart();
                    }
                }
            }
        }

        /// <summary>
        /// The memory limit is checked once, before any selected node is processed; if memory is in
        /// the limited range, no website is added.
        /// </summary>
        private void Viewer_WebsiteDropped( Tile destinationTile, Website website )
        {
            if ( Builder.CoordinatorViewer.IsMemoryInLimittedRange() == true )
            {
                //TruVision Navigator is low on memory, maximum of 12 HTML clients can be open
                MessageBox.Show(CoordinatorText.GetText(TextId.__TruVision_Navigator_is_low_on_memory__maximum_of_12_HTML_clients_can_be_open__));
                return;
            }

            bool hasWarned = false;

            TreeNode[] nodes = Builder.Navigator.SelectedNodes.ToArray(); // avoid lock

            foreach ( TreeNode node in nodes )
            {
                // find all selected website nodes
                Website nodeWebsite = node.Tag as Website;
                if ( nodeWebsite != null )
                {
                    int shownCount = destinationTile.Viewer.VideoPlayers.Count
                        + destinationTile.Viewer.Maps.Count
                        + destinationTile.Viewer.Websites.Count;

                    int maxCount = GetMaximumTileForLayout( destinationTile.Viewer.LayoutMode );

                    if ( destinationTile.Viewer.IsLayoutLocked == false )
                    {
                        maxCount = GetMaximumTileForLayout( LayoutMode.Tile16x9 );
                    }

                    // Same capacity rule as for maps: tiles of the current layout, or of the 16x9
                    // layout when unlocked, minus the players, maps and websites already shown.
                    int remainCount = maxCount - shownCount;

                    if ( remainCount <= 0 && hasWarned == false )
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.__Maximum_Number_Of_Tiles_Have_Been_Reached__), CoordinatorText.GetText(TextId.Warning));
                        return;
                    }

                    // change the viewer.LayoutMode to accommodate this map or website
                    bool canContainMapOrWebsite = CanLayoutAccommodateNewMapOrWebsite( destinationTile.Viewer, 1 );
                    if ( canContainMapOrWebsite == false && destinationTile.IsOccupied == true )
                    {
                        LayoutMode mode = GetLayoutMode( destinationTile.Viewer, Builder.CoordinatorDataStore.Maps.Count );

                        destinationTile.Viewer.LayoutMode = mode;
                    }

                    destinationTile = destinationTile.Viewer.TileGetNextEmpty();
                    // After adding each website, the navigator node is updated so the tree
                    // reflects that it is open.
                    this.WebsiteAdd( nodeWebsite, destinationTile, null );
                    Builder.CoordinatorNavigator.WebsiteUpdate( nodeWebsite );
                }
            }
        }

        /// <summary>
        /// Moving an existing website control is also blocked in the limited memory range, even
        /// though no new web client is created. Otherwise the same move-or-swap pattern as for
        /// players and maps is used.
        /// </summary>
        private void Viewer_WebsiteControlDropped( Tile destinationTile, WebsiteControl website )
        {
            if ( Builder.CoordinatorViewer.IsMemoryInLimittedRange() == true )
            {
                //TruVision Navigator is low on memory, maximum of 12 HTML clients can be open
                MessageBox.Show(CoordinatorText.GetText(TextId.__TruVision_Navigator_is_low_on_memory__maximum_of_12_HTML_clients_can_be_open__));
                return;
            }

            Tile sourceTile = this.TileGet( website as object );
            if ( sourceTile == null )
            {
                return;
            }

            sourceTile.Viewer.Websites.Remove( sourceTile.Website );

            if ( destinationTile.Content == null )
            {
                destinationTile.Website = website;
                destinationTile.Viewer.Websites.Add( sourceTile.Website );
            }
            else if ( destinationTile.Content is WebsiteControl )
            {
                destinationTile.Viewer.Websites.Remove( destinationTile.Website );
                WebsiteControl destinationWebsite = destinationTile.Website;
                destinationTile.Website = website;
                sourceTile.Website = destinationWebsite;
                sourceTile.Viewer.Websites.Add( destinationTile.Website );
                destinationTile.Viewer.Websites.Add( sourceTile.Website );
            }
            else if ( destinationTile.Content is MapControl )
            {
                // exchange with map tile
                destinationTile.Viewer.Maps.Remove( destinationTile.Map );
                MapControl map = destinationTile.Map;
                destinationTile.Website = website;
                sourceTile.Map = map;
                sourceTile.Viewer.Maps.Add( destinationTile.Map );
                destinationTile.Viewer.Websites.Add( sourceTile.Website );
            }
            else if ( destinationTile.Content is VideoPlayer )
            {
                // exchange with video tile
                destinationTile.Viewer.VideoPlayers.Remove( destinationTile.VideoPlayer );
                VideoPlayer player = destinationTile.VideoPlayer;
                destinationTile.Website = website;
                sourceTile.VideoPlayer = player;
                sourceTile.Viewer.VideoPlayers.Add( destinationTile.VideoPlayer );
                destinationTile.Viewer.Websites.Add( sourceTile.Website );
            }

            // As in the other control drops, Content is set to the dragged control whatever the
            // destination held before.
            destinationTile.Content = website;
        }

        /// <summary>
        /// Opens the next available tile with the dropped door location map, and 
        /// highlights the corresponding door.
        /// </summary>
        /// <param name="tile"></param>
        /// <param name="door"></param>
        private void Viewer_AccessControlDoorDropped( Tile tile, AccessControlDoor door )
        {
            // For each selected door node, capacity is checked and then every map containing that
            // door is opened. The originally dropped tile is passed to DoDoorDropped each time,
            // and the search for empty tiles starts from its viewer.
            TreeNode[] nodes = Builder.Navigator.SelectedNodes.ToArray(); // avoid lock
            bool hasWarned = false;

            foreach ( TreeNode node in nodes )
            {
                // find all selected AccessControlDoor nodes
                AccessControlDoor nodeAccessControlDoor = node.Tag as AccessControlDoor;
                if ( nodeAccessControlDoor != null )
                {
                    int shownCount = tile.Viewer.VideoPlayers.Count
                        + tile.Viewer.Maps.Count
                        + tile.Viewer.Websites.Count;

                    int maxCount = GetMaximumTileForLayout( tile.Viewer.LayoutMode );

                    if ( tile.Viewer.IsLayoutLocked == false )
                    {
                        maxCount = GetMaximumTileForLayout( LayoutMode.Tile16x9 );
                    }

                    int remainCount = maxCount - shownCount;

                    if ( remainCount <= 0 && hasWarned == false )
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.__Maximum_Number_Of_Maps_Have_Been_Reached__), CoordinatorText.GetText(TextId.Warning));
                        return;
                    }

                    DoDoorDropped( tile, nodeAccessControlDoor );
                }
            }
        }

        /// <summary>
        /// Every map in the data store that contains the door (matched by parent id and door id) is
        /// opened in its own empty tile, so a door on three maps opens three maps. Processing stops
        /// at the first map for which no empty tile is found.
        /// </summary>
        private void DoDoorDropped( Tile tile, AccessControlDoor door )
        {
            foreach ( Map map in Builder.CoordinatorDataStore.Maps )
            {
                bool hasDoor = map.ContainsDoor( door.ParrentId, door.Id );
                if ( hasDoor == true )
                {
                    bool canContainMapOrWebsite = CanLayoutAccommodateNewMapOrWebsite( tile.Viewer, 1 );

                    if ( canContainMapOrWebsite == false && tile.IsOccupied == true )
                    {
                        LayoutMode modeNew = GetLayoutMode( tile.Viewer, Builder.CoordinatorDataStore.Maps.Count );

                        tile.Viewer.LayoutMode = modeNew;
                    }

                    // The tile variable is advanced to the newly used tile, so the next matching
                    // map searches again from that tile's viewer.
                    tile = tile.Viewer.TileGetNextEmpty();
                    if ( tile == null )
                    {
                        return;
                    }

                    List<MarkerDoor> doors = MapAdd( map, tile ).AccessControlDoors;

                    // Only the first marker whose DoorId matches is highlighted on each opened
                    // map; the break skips any further markers with the same id.
                    foreach ( MarkerDoor markerDoor in doors )
                    {
                        if ( markerDoor.DoorId == door.Id )
                        {
                            markerDoor.HighlightColor = Builder.LorreriaGreen;
                            markerDoor.Highlighted = true;
                            break;
                        }
                    }
                }
            }
        }
    }
}
