/*
 * Opens and closes camera videos in the viewer's tiles: live streams, playback from a start time,
 * and dewarped views that hang off a fisheye parent video. Each open path first finds a tile. It
 * reuses the camera's existing tile unless the device supports multiple streams; otherwise it
 * grows the layout and takes the next unoccupied tile. It then checks permission, CPU and memory,
 * creates or reuses a VideoPlayer, binds the Video's DrawingSurface to that player, and has
 * CoordinatorHal show live video or seek then play. Finally it registers the video through
 * VideoAdd and refreshes the navigator. Closing runs in reverse: dewarp views whose Parent is the
 * closing video go first, then local recording, the HAL stream, the video registration, the tile
 * and the player.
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
    #region videoplayer
    /// <summary>
    /// Closes a player without asking the user. Errors during stream shutdown are logged and put in
    /// the status bar instead of thrown, and the tile is still closed afterwards. For a
    /// multi-stream device with inSync false, the rest is handed to VideoCloseAsync, and this
    /// method returns before the tile close, navigator update and Dispose below. The error paths of
    /// the open methods pass true so the close runs inline.
    /// </summary>
    public void VideoPlayerCloseSilent(VideoPlayer videoPlayer, bool inSync)
    {
      if (videoPlayer == null) { return; }

      // Dewarped views of a local-file playback VideoView are closed before their parent, since
      // they refer to it through Parent.
      if (videoPlayer.Video.IsLocalFilePlayback && videoPlayer.Video is VideoView)
      {
        DewarpStreamsClose(videoPlayer);
      }

      // For a camera whose CameraInfo settings enable dewarp, its dewarped views are closed the
      // same way.
      if (IsDewarpEnabled(videoPlayer.Video.Camera))
      {
        DewarpStreamsClose(videoPlayer);
      }


      Tile tile = TileGet(videoPlayer);
      try
      {
        // Stream-level shutdown only runs while the camera still has videos; otherwise only the
        // tile and player are torn down.
        if (videoPlayer.Video.Camera.Videos.Count > 0)
        {
          // A local recording is stopped, and the record button animation halted, before the video
          // is closed.
          if ((videoPlayer.Video.IsLocalFileRecording) == true)
          {
            Builder.ControllerPanel.timeLineControls.buttonRecording.StopAnimation();
            Builder.CoordinatorController.LocalRecordingStop(videoPlayer.Video);
          }
          if (videoPlayer.Video.Camera.Device.Capabilities.SupportsMultiStream && !inSync)
          {
            VideoCloseAsync(tile);
            return;
          }
          // A selected player has its fisheye marker turned off; EnableFisheyeVideoPlayerMarker
          // acts only for a VideoView with DisplayType None that has a Parent.
          if (videoPlayer.IsSelected)
          {
            EnableFisheyeVideoPlayerMarker(videoPlayer.Video, false);
          }
          Builder.CoordinatorHal.VideoClose(videoPlayer.Video);
          VideoRemove(videoPlayer.Video);
        }
      }
      catch (Exception ex)
      {
        CoordinatorLogging.LogError("Error while closing video", ex);
        Builder.StatusBar.ErrorMessage = ex.Message;
      }

      if (tile != null)
      {
        // Suspending layout around TileClose makes the tile recalculate its controls once instead
        // of on every change.
        tile.SuspendLayout();
        TileClose(tile);
        tile.ResumeLayout();
      }

      // Local file playback has no camera entry in the navigator to refresh, so only camera-backed
      // videos trigger CameraUpdate.
      if (!videoPlayer.Video.IsLocalFilePlayback)
        Builder.CoordinatorNavigator.CameraUpdate(videoPlayer.Video.Camera);
      videoPlayer.Dispose();
      Builder.FormMain.ShowStatusMessage("");
    }

    /// <summary>
    /// Walks every player and closes each VideoView whose Parent is the given player's video,
    /// taking down its tile, HAL stream and registration. A view from local file playback counts
    /// only when flagged IsDewarpStream; a non-local view is always checked against Parent.
    /// </summary>
    private void DewarpStreamsClose(VideoPlayer videoPlayer)
    {
      foreach (VideoPlayer player in VideoPlayers)
      {
        if (player.Video is VideoView)
        {
          if ((player.Video is VideoView && player.Video.IsLocalFilePlayback && (player.Video as VideoView).IsDewarpStream) || !player.Video.IsLocalFilePlayback)
          {
            VideoView view = player.Video as VideoView;
            if (view.Parent == videoPlayer.Video)
            {
              Tile tile = TileGet(player);
              TileClose(tile);
              Builder.CoordinatorHal.VideoClose(view);
              VideoRemove(view);
            }
          }
        }
      }
    }


    public bool IsDewarpEnabled(Camera camera)
    {
      // Dewarp counts as off when the camera's Tag is not a CameraInfo or has no Settings.
      CameraInfo cameraInfo = camera.Tag as CameraInfo;
      if (cameraInfo == null || cameraInfo.Settings == null) return false;
      return cameraInfo.Settings.IsDewarp;
    }

    public DewarpMountType MountTypeGet(Camera camera)
    {
      CameraInfo cameraInfo = camera.Tag as CameraInfo;
      // Under the same conditions the mount type falls back to Ceiling.
      if (cameraInfo == null || cameraInfo.Settings == null) return DewarpMountType.Ceiling;
      return cameraInfo.Settings.MountType;
    }


    /// <summary>
    /// Runs the non-selecting open under a wait cursor, then selects the player showing the
    /// returned video and clears the status message.
    /// </summary>
    public Video CameraOpenPlayback(Camera camera, DateTime startTime, bool isMultistream)
    {
      Cursor.Current = Cursors.WaitCursor;
      Video video = CameraOpenPlaybackWithoutSelecting(camera, startTime, isMultistream);
      VideoPlayer player = VideoPlayerGet(video);
      VideoPlayerSelect(player);
      Builder.FormMain.ShowStatusMessage("");
      Cursor.Current = Cursors.Default;
      return video;
    }

    /// <summary>
    /// Each refusal returns null: no start time, no permission, hidden camera, a video recording to
    /// a local file, no free tile, too much CPU, or low memory. Exceptions are reported in a
    /// message box, and whatever player was reached is closed silently. The method has two paths.
    /// It either seeks the camera's existing tile to startTime and plays it, or it puts a player
    /// into the next unoccupied tile of the active viewer.
    /// </summary>
    public Video CameraOpenPlaybackWithoutSelecting(Camera camera, DateTime startTime, bool isMultistream)
    {
      VideoPlayer videoPlayer = null;
      // DateTime.MinValue means no start time was found, so playback cannot be positioned.
      if (startTime.Equals(DateTime.MinValue))
      {
        string message = string.Format(
            CoordinatorText.GetText(TextId.MSG_CAMERA_CANT_OPEN_PLAYBACK), camera.Title);
        Builder.FormMain.ShowStatusMessageError(message);
        MessageBox.Show(message, CoordinatorText.GetText(TextId.MSG_APP_NAME));
        return null;
      }
      // Check user permission
      try
      {
        if (!UserHasWatchPlaybackVideoPermissionOnCamera(camera))
        {
          MessageBox.Show(
          string.Format(CoordinatorText.GetText(TextId.MSG_CAMERA_NO_PERMISSION), camera.Title),
              CoordinatorText.GetText(TextId.MSG_APPLYING_PERMISSIONS));
          return null;
        }

        if (!camera.IsVisible) { return null; }

        Tile tile = null;
        // A second stream is opened only when the caller asks for multistream and the device
        // supports it; otherwise an already open camera is reused in its tile.
        bool isMulti = isMultistream && Builder.CoordinatorViewer.IsMultiStreamSupport(camera.Device);
        // If camera is already open, do not open a new player and new stream.
        if (camera.Videos.Count > 0 && !isMulti)
        {
          tile = TileGet(camera);
        }
        if (tile != null)
        {
          Video video = VideoGet(camera);
          if (video == null)
          {
            return null;
          }
          if (video != null)
            if (video.IsLocalFileRecording)
            {
              System.Windows.Forms.MessageBox.Show(
                CoordinatorText.GetText(TextId.MSG_LOCAL_CAMERA_PRIVACY_MODE_COINSTANTPLAYBACK),
                CoordinatorText.GetText(TextId.MSG_APP_NAME_2));
              return null;
            }

          videoPlayer = tile.VideoPlayer;
          videoPlayer.PosTextClear();
          // The reused player goes back to the main stream before seeking.
          videoPlayer.Video.IsAlternateStream = false;
          // Seek comes before Play so playback starts at startTime and not at the old position.
          Builder.CoordinatorHal.PlaybackSeek(video, startTime);
          Builder.CoordinatorHal.PlaybackPlay(video);
          VideoAdd(video);
          return video;
        }
        else
        {
          // The layout is sized for one more occupied tile before a free one is looked for. With 4
          // occupied tiles it is asked for 5, and TileGetNextUnoccupied then returns the empty
          // tile or null.
          AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);
          tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);
          if (tile == null)
          {
            MessageBox.Show(
              CoordinatorText.GetText(TextId.MSG_TILES_ARE_ALL_OCCUPIED),
              CoordinatorText.GetText(TextId.MSG_APP_NAME));
            return null;
          }

        // Under high CPU load the open is refused; the dialog is shown only when it is not already
        // visible.
        if (this.IsCpuLoadTooHigh)
        {
          if (!_formCpuThresholdExceeded.Visible)
          {

            _formCpuThresholdExceeded.Title = CoordinatorText.GetText(TextId.TITLE_CANT_OPEN_CAMERA);
            _formCpuThresholdExceeded.Message = CoordinatorText.GetText(TextId.MSG_CPU_THRESHOLD_EXCEEDED);
            _formCpuThresholdExceeded.ShowDialog(Builder.FormMain);
          }
          return null;
        }

          videoPlayer = tile.VideoPlayer;

          Builder.FormMain.ShowStatusMessage(
            CoordinatorText.GetText(TextId.MSG_OPENING_CAMERA_PLAYBACK));

          // An unoccupied tile can still hold a player, which is reused with the video it already
          // holds once the memory check passes.
          if (videoPlayer != null)
          {
            if (!IsPlaybackFitMemory(videoPlayer.Video))
            {
              System.Windows.Forms.MessageBox.Show(
                         CoordinatorText.GetText(TextId.MSG_LOW_MEMORY));
              VideoPlayerClose(videoPlayer);
              return null;
            }

            videoPlayer.PosTextClear();
            Builder.CoordinatorHal.PlaybackSeek(videoPlayer.Video, startTime);
            Builder.CoordinatorHal.PlaybackPlay(videoPlayer.Video);
            SetPosMode(videoPlayer);
          }
          else
          {
            // A fresh player is added to the tile before the video is built, so the video can draw
            // on the player's DrawingSurface.
            videoPlayer = new VideoPlayer();
            VideoPlayerAdd(videoPlayer, tile);

            Video video = CreateVideoForCamera(camera);
            video.DrawingSurface = videoPlayer.DrawingSurface;
            video.IsBandwidthHigh = UserHasWatchHighBandwidthPermissionOnCamera(camera);

            videoPlayer.Video = video;
            videoPlayer.StatusBar.IsInstantPlaybackButtonVisible =
              IsInstantPlaybackSupported(video, tile);

            videoPlayer.CaptionBarDisplayMode =
              Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
              VideoPlayer.CaptionBarMode.ShowAuto : VideoPlayer.CaptionBarMode.Hide;

            // Memory is checked after the player is in the tile, so VideoPlayerClose can take it
            // out again on refusal.
            if (this.IsMemoryInLimittedRange())
            {
              System.Windows.Forms.MessageBox.Show(
                         CoordinatorText.GetText(TextId.MSG_LOW_MEMORY));
              VideoPlayerClose(videoPlayer);
              return null;
            }

            Builder.CoordinatorHal.PlaybackSeek(video, startTime);
            Builder.CoordinatorHal.PlaybackPlay(video);
            SetPosMode(videoPlayer);
            VideoAdd(video);

            // Update right list
            Builder.CoordinatorNavigator.CameraUpdate(camera);
          }
        }
      }
      catch (Exception ex)
      {
        string msgOnFormMain = string.Format(CoordinatorText.GetText(TextId.MSG_CAMERA_CANT_OPEN_PLAYBACK), camera.Title);
        string message = string.Format("{0}  {1}", msgOnFormMain, ex.Message);
        Builder.FormMain.ShowStatusMessageError(msgOnFormMain);
        MessageBox.Show(message, CoordinatorText.GetText(TextId.MSG_APP_NAME));
        VideoPlayerCloseSilent(videoPlayer, true);
      }
      // After an exception, videoPlayer may be set but already closed; the result is whatever
      // Video it still holds, or null.
      if (videoPlayer == null) { return null; }
      if (videoPlayer.Video == null) { return null; }
      return videoPlayer.Video;
    }

    /// <summary>
    /// A dewarp-enabled camera gets a VideoView carrying the camera's mount type; any other camera
    /// gets a plain Video.
    /// </summary>
    private Video CreateVideoForCamera(Camera camera)
    {
      if (!IsDewarpEnabled(camera))
      {
        return new Video(camera);
      }
      else
      {
        VideoView view = new VideoView(camera);
        view.MountType = MountTypeGet(camera);
        return view;
      }

    }

    /// <summary>
    /// Picks a tile in the given viewer and hands off to the tile overload. A non-multistream
    /// camera that is already open just returns its existing video. A maximized single tile is
    /// restored first so the layout can grow. The all-occupied message is not shown for an event
    /// monitor viewer.
    /// </summary>
    public Video CameraOpenLive(Viewer viewer, Camera camera, bool selectePlayer = true)
    {
      if (camera == null) { return null; }

      Video video = null;
      Tile tile = null;
      bool isMulti = camera != null && Builder.CoordinatorViewer.IsMultiStreamSupport(camera.Device);

        if (!isMulti)
        tile = TileGet(camera);

      if (tile != null)
      {
        return VideoGet(camera);
      }

      if (viewer.IsSingleTileMaximized)
      {
        viewer.TileRestore();
      }

      AdjustTileLayout(viewer, viewer.OccupiedTilesCount + 1);
      tile = TileGetNextUnoccupied(viewer);
      if (tile == null && (!viewer.IsEventMonitor))
      {
        MessageBox.Show(
          CoordinatorText.GetText(TextId.MSG_TILES_ARE_ALL_OCCUPIED),
          CoordinatorText.GetText(TextId.MSG_CANNOT_OPEN_CAMERAS));
        return null;
      }

      video = CameraOpenLive(camera, tile);
      if (video == null) { return null; }
      // An event monitor highlights the new tile instead of selecting it; a slide show viewer
      // selects nothing.
      if (viewer.IsEventMonitor)
      {
        tile.Highlight();
      }
      else if (!viewer.IsSlideShowViewer)
      {
        if (selectePlayer)
        {
          VideoPlayer player = VideoPlayerGet(video);
          VideoPlayerSelect(player);
        }
      }

      return video;
    }

    /// <summary>
    /// Replaces whatever player sits in the tile with a live player for the camera. The order is:
    /// permission, visibility, reuse of an open single-stream camera, closing the old player, CPU
    /// check, creating the player (which adds the player and video), committed-memory check, then
    /// LiveVideoShow.
    /// </summary>
    public Video CameraOpenLive(Camera camera, Tile tile, bool isCustomView = false)
    {
      try
      {
        if (camera == null) { return null; }

        // Check user permission
        if (!UserHasWatchLiveVideoPermissionOnCamera(camera))
        {
          return null;
        }

        if (!camera.IsVisible) { return null; }

        // If camera is already open, do not open a new player and new stream.
        bool isMulti = Builder.CoordinatorViewer.IsMultiStreamSupport(camera.Device);
        if (camera.Videos.Count > 0 && !isMulti)
        {
          return VideoGet(camera);
        }

        if (tile.VideoPlayer != null)
        {
          VideoPlayerClose(tile.VideoPlayer);
        }

        if (IsCpuThresholdExceeded(tile))
        {
            return null;
        }

        VideoPlayer player = CreateVideoPlayerForCamera(camera, tile, isCustomView);

        // The new player is already in the tile, so when committed memory is at its maximum it
        // stays there showing the error text and null is returned.
        if (this.IsMaxCommitedSize())
        {
            player.ErrorMessage = CoordinatorText.GetText(TextId.MSG_MAX_COMMITED_SIZE);
            return null;
        }

        Builder.CoordinatorHal.LiveVideoShow(player.Video);
        SetPosMode(player);
        Builder.CoordinatorNavigator.CameraUpdate(camera);

        Builder.FormMain.ShowStatusMessage("");

        return player.Video;
      }
      catch (Exception ex)
      {
        // On failure the tile's player is closed inline and the error goes to the status bar. The
        // navigator marks the device offline if it is no longer connected.
        VideoPlayerCloseSilent(tile.VideoPlayer, true);
        string msgForStatusBar = string.Format(CoordinatorText.GetText(TextId.MSG_CAMERA_CANT_OPEN_PLAYBACK), camera.Title);
        string msg = string.Format("{0} {1}.", msgForStatusBar, ex.Message);
        Builder.FormMain.ShowStatusMessageError(msg);
        if (!camera.Device.IsConnected)
        {
            Builder.CoordinatorNavigator.DeviceUpdateOffline(camera.Device);
        }
        return null;
      }
    }

    /// <summary>
    /// Clears POS text and returns early for a missing, stopped or closed video, or for a camera
    /// without CameraInfo settings. The POS text box is shown only when the settings choose Event
    /// and the device's PosMode capability flags contain the Event bit. The configured mode is sent
    /// to the HAL whatever the device supports.
    /// </summary>
    public void SetPosMode(VideoPlayer player)
    {
      player.PosTextClear();
      Video video = player.Video;
      if (video == null) { return; }
      if (video.State == VideoState.Stopped || video.State == VideoState.Closed) { return; }
      Camera camera = video.Camera;
      if (camera == null) { return; }
      CameraInfo cameraInfo = video.Camera.Tag as CameraInfo;
      if (cameraInfo == null || cameraInfo.Settings == null) { return; }
      player.IsPosTextBoxVisible = (cameraInfo.Settings.PosMode == PosMode.Event) && ((camera.Device.Capabilities.PosMode & PosMode.Event) == PosMode.Event);
      Builder.CoordinatorHal.PosModeSet(video, cameraInfo.Settings.PosMode);
    }

    /// <summary>
    /// Returns true only when CPU load is too high and the dialog is not already visible; while it
    /// is visible the method returns false. On refusal a maximized single tile is restored to the
    /// normal layout.
    /// </summary>
    private bool IsCpuThresholdExceeded(Tile tile)
    {
      if (IsCpuLoadTooHigh && !_formCpuThresholdExceeded.Visible)
      {
        _formCpuThresholdExceeded.Title = CoordinatorText.GetText(TextId.TITLE_CANT_OPEN_CAMERA);
        _formCpuThresholdExceeded.Message = CoordinatorText.GetText(TextId.MSG_CPU_THRESHOLD_EXCEEDED);
        _formCpuThresholdExceeded.ShowDialog(Builder.FormMain);
        if (tile.Viewer.IsSingleTileMaximized)
        {
          tile.Viewer.TileRestoreWhenNoVideo();
        }
        return true;
      }

      return false;
    }

    /// <summary>
    /// Builds a live player and its video. Audio input is on only when the machine setting allows
    /// it, the player is selected, and exactly one player is selected. The selection checkbox
    /// follows the instant-playback button's visibility. The player is added to the tile before the
    /// video is registered.
    /// </summary>
    private VideoPlayer CreateVideoPlayerForCamera(Camera camera, Tile tile, bool isCustomView)
    {
      VideoPlayer player = new VideoPlayer();

      Video video = CreateVideoForCamera(camera);
      video.DrawingSurface = player.DrawingSurface;
      video.IsBandwidthHigh = UserHasWatchHighBandwidthPermissionOnCamera(camera);

      bool isAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled
          && player.IsSelected
          && (VideoPlayersSelected.Count == 1);
      video.IsAudioInputEnabled = isAudioInputEnabled;

      player.Video = video;
      player.StatusBar.IsInstantPlaybackButtonVisible =
          IsInstantPlaybackSupported(video, tile);
      player.StatusBar.IsSelectionCheckboxVisible = player.StatusBar.IsInstantPlaybackButtonVisible;

      player.CaptionBarDisplayMode =
          Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
          VideoPlayer.CaptionBarMode.ShowAuto : VideoPlayer.CaptionBarMode.Hide;

      bool isSlideShowViewer = tile.Viewer.IsSlideShowViewer;
      // The sub-stream switch is considered only outside custom views and slide show viewers, and
      // only sets IsAlternateStream when it is not set yet.
      if (!isCustomView && !isSlideShowViewer)
      if (this.ShouldSwitchToSubStream(player, false, false) && !video.IsAlternateStream)
         video.IsAlternateStream = true;
        
      VideoPlayerAdd(player, tile);
      
      VideoAdd(video);

      return player;
    }

    /// <summary>
    /// Opens a dewarped view of an existing video in a new tile of the active viewer. Setting
    /// Parent lets DewarpStreamsClose and the fisheye marker find the view later. The mount type
    /// comes from the view itself for local file playback, otherwise from the camera settings. The
    /// bookmarks ride along in the player's Tag.
    /// </summary>
    public void VideoViewOpen(Video video, DewarpDisplayType displayType, PointF point, List<BookmarkInfo> bookmarks)
    {
      DewarpMountType mountType = DewarpMountType.Ceiling;
      if (video is VideoView && video.IsLocalFilePlayback)
      {
        mountType = (video as VideoView).MountType;
      }
      else
      {
        mountType = Builder.CoordinatorViewer.MountTypeGet(video.Camera);
      }

      if (TabbedViewer.ActiveViewer.IsSingleTileMaximized)
      {
        TabbedViewer.ActiveViewer.TileRestore();
      }

      AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);
      Tile tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);
      if (tile == null && !TabbedViewer.ActiveViewer.IsEventMonitor)
      {
        MessageBox.Show(
          CoordinatorText.GetText(TextId.MSG_TILES_ARE_ALL_OCCUPIED),
          CoordinatorText.GetText(TextId.MSG_CANNOT_OPEN_CAMERAS));
        return;
      }

      VideoView view = new VideoView(video.Camera);
      view.IsDewarpStream = true;
      view.DisplayType = displayType;
      view.MountType = mountType;
      view.Position = point;
      view.Parent = video;
      if (video.IsLocalFilePlayback)
      {
        view.LocalFilePlayback = video.LocalFilePlayback;
      }

      VideoPlayer player = VideoPlayerCreate(view);
      player.Tag = bookmarks;
      VideoPlayerAdd(player, tile);
      Builder.CoordinatorHal.LiveVideoShow(view);
      VideoAdd(view);

    }

    /// <summary>
    /// Builds a player for a dewarped view with its caption as "camera - display type". The instant
    /// playback and bookmark buttons are hidden. IsDomeCamera is set for DisplayType None, the same
    /// case in which the fisheye marker is driven.
    /// </summary>
    private VideoPlayer VideoPlayerCreate(VideoView view)
    {
      VideoPlayer player = new VideoPlayer();
      view.DrawingSurface = player.DrawingSurface;
      player.Video = view;
      player.StatusBar.IsInstantPlaybackButtonVisible = false;
      player.StatusBar.IsBookmarkButtonVisible = false;

      player.CaptionBarDisplayMode =
          Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
          VideoPlayer.CaptionBarMode.ShowAuto : VideoPlayer.CaptionBarMode.Hide;
      player.CaptionBar.CameraTitle = string.Format("{0} - {1}", view.Camera, DewarpDisplayTypeConverter.GetDisplayText(view.DisplayType));
      player.StatusBar.IsDomeCamera = view.DisplayType == DewarpDisplayType.None;
      return player;
    }

    #endregion videoplayer

    #region Close cameras
    /// <summary>
    /// Closes the camera of each player in the viewer. An exception stops the loop and is logged
    /// and shown. The finally block clears an event monitor's alarm even after an error.
    /// </summary>
    public void CamerasCloseAll(Viewer viewer)
    {
      try
      {
        foreach (VideoPlayer player in viewer.VideoPlayers)
        {
          CameraClose(player.Video.Camera);
        }
      }
      catch (Exception ex)
      {
        CoordinatorLogging.LogError("Error closing cameras", ex);
        MessageBox.Show(ex.ToString(), CoordinatorText.GetText(TextId.MSG_ERROR));
      }
      finally
      {
        if (viewer.IsEventMonitor)
        {
          viewer.TabButton.ShowAlarm = false;
        }
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Finds the video through the camera's tile; null when there is no tile or the tile is empty.
    /// </summary>
    public Video VideoGet(Camera camera)
    {
      Tile tile = TileGet(camera);
      if (tile == null) { return null; }
      if (tile.VideoPlayer == null) { return null; }
      return tile.VideoPlayer.Video;
    }

    /// <summary>
    /// Matches players by reference to the video; null when none shows it.
    /// </summary>
    public VideoPlayer VideoPlayerGet(Video video)
    {
      foreach (VideoPlayer videoPlayer in VideoPlayers)
      {
        if (videoPlayer.Video == video)
        {
          return videoPlayer;
        }
      }
      return null;
    }  

    /// <summary>
    /// Copies the digital PTZ flag from the new player. If the player is already selected, only the
    /// change event fires and other selections stay. Otherwise newPlayer alone ends up selected,
    /// and null deselects all players. Maps and websites are deselected either way.
    /// </summary>
    public void VideoPlayerSelect(VideoPlayer newPlayer)
    {
      if (newPlayer != null)
      {
        _isDigitalPtz = newPlayer.IsDigitalPtz;
      }

      if (VideoPlayersSelected.Contains(newPlayer))
      {
        FireVideoPlayerSelectionChanged();
        return;
      }

      foreach (VideoPlayer videoPlayer in VideoPlayers)
      {
        videoPlayer.IsSelected = videoPlayer == newPlayer;
      }

      foreach (VideoPlayer videoPlayer in VideoPlayers)
      {
        if (!videoPlayer.IsSelected)
        {
          // Only the first viewer's SelectAll is cleared, because the loop breaks after one pass.
          foreach (Viewer viewer in TabbedViewer.Viewers)
          {
            viewer.SelectAll = false;
            break;
          }
          EnableFisheyeVideoPlayerMarker(videoPlayer.Video, false);
        }
      }

      foreach (MapControl map in Builder.CoordinatorViewer.MapsSelected)
        map.IsSelected = false;

      foreach (WebsiteControl website in Builder.CoordinatorViewer.WebsitesSelected)
        website.IsSelected = false;

      FireVideoPlayerSelectionChanged();
    }
    /// <summary>
    /// Moves the marker on the parent fisheye player to the view's Position, truncated to int, so
    /// (120.7, 45.2) becomes (120, 45). Does nothing unless the video is a VideoView with
    /// DisplayType None, a Parent and a player for that parent.
    /// </summary>
    public void EnableFisheyeVideoPlayerMarker(Video video, bool isEnable)
    {
      if (video == null) return;
      if (!(video is VideoView)) return;
      VideoView videoView = video as VideoView;
      if (videoView.DisplayType != DewarpDisplayType.None) return;
      Video parentVideo = videoView.Parent;
      if (parentVideo == null) return;
      VideoPlayer videoPlayer = VideoPlayerGet(parentVideo);
      if (videoPlayer == null) return;
      videoPlayer.MarkerEnable(isEnable);
      if (isEnable)
      {
        videoPlayer.MarkerMove((int)videoView.Position.X, (int)videoView.Position.Y);
      }
    }

    /// <summary>
    /// Memory is checked before each camera. The loop stops at the first low-memory result, and
    /// cameras opened before it stay open.
    /// </summary>
    public void VideoOpenPlayback(List<Camera> cameras, DateTime startTime)
    {
      foreach (Camera camera in cameras)
      {
        if (this.IsMemoryInLimittedRange())
        {
          System.Windows.Forms.MessageBox.Show(
                     CoordinatorText.GetText(TextId.MSG_LOW_MEMORY));
          return;
        }
        VideoOpenPlayback(camera, startTime);
      }
    }

    /// <summary>
    /// Builds the video first, then uses the camera's existing video when it is open in a tile and
    /// the device is single-stream. A camera with videos but no tile ends with the all-occupied
    /// message. An event monitor viewer does not grow its layout. Permission is skipped for local
    /// file playback.
    /// </summary>
    public Video VideoOpenPlayback(Camera camera, DateTime startTime)
    {
      Video video = CreateVideoForCamera(camera);
      Tile tile = null;
      // If camera is already open, do not open a new player and new stream.
      if ((video.Camera.Videos.Count > 0) && (!Builder.CoordinatorViewer.IsMultiStreamSupport(video.Camera.Device)))
      {
        tile = TileGet(video.Camera);
        if (tile != null)
        {
          video = VideoGet(video.Camera);
          if (!IsPlaybackFitMemory(video))
          {
            System.Windows.Forms.MessageBox.Show(
                       CoordinatorText.GetText(TextId.MSG_LOW_MEMORY));
            VideoPlayerClose(tile.VideoPlayer);
            return null;
          }
          Builder.CoordinatorHal.PlaybackSeek(video, startTime);
          Builder.CoordinatorHal.PlaybackPlay(video);
          return video;
        }
      }
      else
      {
        if (!TabbedViewer.ActiveViewer.IsEventMonitor)
        {
          AdjustTileLayout(TabbedViewer.ActiveViewer, TabbedViewer.ActiveViewer.OccupiedTilesCount + 1);
        }
        tile = TileGetNextUnoccupied(TabbedViewer.ActiveViewer);
      }

      if (tile == null)
      {
        MessageBox.Show(
          CoordinatorText.GetText(TextId.MSG_TILES_ARE_ALL_OCCUPIED),
          CoordinatorText.GetText(TextId.MSG_APP_NAME));
        return null;
      }
      // Virtual-stream cameras return null without a message.
      if (video.Camera.IsVirtualStream) {return null;}
      if (!UserHasWatchPlaybackVideoPermissionOnCamera(video.Camera) &&
          !video.IsLocalFilePlayback)
      {
        MessageBox.Show(
        string.Format(CoordinatorText.GetText(TextId.MSG_CAMERA_NO_PERMISSION), video.Camera.Title),
            CoordinatorText.GetText(TextId.MSG_APPLYING_PERMISSIONS));
        return null;
      }

      VideoPlayer videoPlayer = tile.VideoPlayer;

      Builder.FormMain.ShowStatusMessage(
        CoordinatorText.GetText(TextId.MSG_OPENING_CAMERA_PLAYBACK));

      Cursor.Current = Cursors.WaitCursor;

      if (videoPlayer == null)
      {
        videoPlayer = new VideoPlayer();
        videoPlayer.CaptionBarDisplayMode =
          Builder.CoordinatorSettings.User.ShowVideoPlayerCaption ?
          VideoPlayer.CaptionBarMode.ShowAuto : VideoPlayer.CaptionBarMode.Hide;
        VideoPlayerAdd(videoPlayer, tile);
      }

      // A tile player whose video is recording to a local file is not replaced; the user gets a
      // message instead.
      if (videoPlayer.Video != null)
        if (videoPlayer.Video.IsLocalFileRecording)
        {
          System.Windows.Forms.MessageBox.Show(
            CoordinatorText.GetText(TextId.MSG_LOCAL_CAMERA_PRIVACY_MODE_COINSTANTPLAYBACK),
            CoordinatorText.GetText(TextId.MSG_APP_NAME_2));
          return null;
        }

      videoPlayer.Video = video;
      video.DrawingSurface = videoPlayer.DrawingSurface;
      video.IsBandwidthHigh = UserHasWatchHighBandwidthPermissionOnCamera(video.Camera);

      videoPlayer.Video = video;
      videoPlayer.StatusBar.IsInstantPlaybackButtonVisible =
        IsInstantPlaybackSupported(video, tile);
      videoPlayer.PosTextClear();

      // Memory is checked after the video is bound, so VideoPlayerClose removes the player and
      // video together.
      if (!IsPlaybackFitMemory(videoPlayer.Video))
      {
        System.Windows.Forms.MessageBox.Show(
                   CoordinatorText.GetText(TextId.MSG_LOW_MEMORY));
        VideoPlayerClose(videoPlayer);
        return null;
      }

      Builder.CoordinatorHal.PlaybackSeek(video, startTime);
      Builder.CoordinatorHal.PlaybackPlay(video);
      VideoAdd(video);
      VideoPlayerSelect(videoPlayer);

      Builder.CoordinatorNavigator.CameraUpdate(video.Camera);

      SetPosMode(videoPlayer);

      Builder.FormMain.ShowStatusMessage("");
      Cursor.Current = Cursors.Default;
      return video;
    }

    /// <summary>
    /// Opens each camera with multistream requested and selects the player of the first camera that
    /// opened. Application.DoEvents between opens lets the UI process pending messages. When none
    /// opens, nothing is selected and the status message is left as it is.
    /// </summary>
    public void CamerasOpenPlayback(List<Camera> cameras, DateTime startTime)
    {
      Video video = null;

      Cursor.Current = Cursors.WaitCursor;

      foreach (Camera camera in cameras)
      {
        Video tempVideo = this.CameraOpenPlaybackWithoutSelecting(camera, startTime, true);
        Application.DoEvents();
        if (video == null)
        {
          video = tempVideo;
        }
      }

      Cursor.Current = Cursors.Default;

      if (video == null)
        return;

      VideoPlayer player = VideoPlayerGet(video);
      VideoPlayerSelect(player);

      Builder.FormMain.ShowStatusMessage("");
    }

    #endregion Private Methods  
  }
}
