/*
 * Keeps the timeline panel's buttons, switches and trackbar in step with the selected video tiles.
 * It also turns clicks on those controls into hardware-layer calls for live view, playback, speed
 * changes, stream and bandwidth switching, local recording, snapshots, clip export and bookmarks.
 * Nearly every enabled or visible decision is a property that walks VideoPlayersSelected and
 * combines video state, device capabilities and per-camera permissions; UpdateControls recomputes
 * them and pushes the results onto the controls. The constructor wires the panel's events to the
 * private handlers, so Builder must already hold the panel when the controller is built. A
 * separate path fetches disk-analysis clips day by day for one selected camera, caches them in the
 * camera's CameraInfo tag, drives timeouts, retries and follow-up days with one WinForms timer,
 * and draws the clips on the timeline.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Client.Properties;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// 
    /// This class is the controller for the timeline controls
    /// 
    /// Control/User Interface |  Method
    /// camera selection        | updatecontrols  
    /// set days range          | updatecontrols
    /// set time range          | updatecontrols
    /// set stream              | updatecontrols (from code)
    /// set audio               | updatecontrols
    /// drag timebar            | updatecontrols
    /// dbl click timebar       | dbl click event (custom event)
    /// timebar maxrange        | redo timestamp event (custom event)
    /// timebar minrange        | undo timestamp event (custom event) 
    /// 
    /// </summary>
    public class CoordinatorController
    {

        /// <summary>
        /// Reads through Builder on every access, so it returns whatever panel Builder holds at
        /// that moment; nothing is cached in this class.
        /// </summary>
        private TimelineControls TimelineControls
        {
            get { return Builder.ControllerPanel.timeLineControls; }
        }
        private ControllerPanel ControllerPanel
        {
            get { return Builder.ControllerPanel; }
        }
        /// <summary>
        /// The selected tiles as the viewer coordinator holds them. Almost every rule below
        /// iterates this list, so its contents at the moment of the call decide the answer, and an
        /// empty list makes most rules return false.
        /// </summary>
        private List<VideoPlayer> VideoPlayersSelected
        {
            get { return Builder.CoordinatorViewer.VideoPlayersSelected; }
        }
        /// <summary>
        /// All tiles of the viewer, selected or not. IsAnyVideoRecordingLocally,
        /// GetStreamIndexOfFirstVideoTile and the audio and analysis handlers use this wider list.
        /// </summary>
        private List<VideoPlayer> VideoPlayers
        {
            get { return Builder.CoordinatorViewer.VideoPlayers; }
        }
        /// <summary>
        /// True as soon as any tile in the viewer, selected or not, is recording locally.
        /// IsPlaybackRecordingEnabled uses it so that only one tile can start a local recording at
        /// a time.
        /// </summary>
        public bool IsAnyVideoRecordingLocally
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayers)
                {
                    if (player.Video.State == VideoState.RecordingLocally)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The same scan limited to the selected tiles. Most transport and timeline rules return
        /// false first when this is true, which freezes those controls while a selected tile
        /// records.
        /// </summary>
        public bool IsSelectedVideoRecordingLocally
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.RecordingLocally)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// This scan and the three that follow answer "is at least one selected tile in this mode",
        /// not "are all". With a mixed selection several of them can be true at once. Tiles whose
        /// Video is null are skipped.
        /// </summary>
        public bool IsSelectedVideoPaused
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video != null && player.Video.IsPaused)
                        return true;
                }
                return false;
            }
        }
        public bool IsSelectedVideoLive
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video != null && player.Video.IsLive)
                        return true;
                }
                return false;
            }
        }
        public bool IsSelectedVideoPlayback
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video != null && player.Video.IsPlayback)
                        return true;
                }
                return false;
            }
        }

        public bool IsSelectedVideoLocalFilePlayback
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video != null && player.Video.IsLocalFilePlayback)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Unlike IsSelectedVideoLocalFilePlayback, this requires exactly one selected tile, which
        /// UpdateControlsTimelineTrackbar relies on before it reads the first player's
        /// LocalFilePlayback span.
        /// </summary>
        private bool IsLocalPlaybackFileSelected
        {
            get
            {
                if (VideoPlayersSelected.Count != 1)
                    return false;
                return VideoPlayersSelected[0].Video.IsLocalFilePlayback;

            }
        }
        /// <summary>
        /// The timeline follows only the first selected tile, and UpdateVideoTime drops time
        /// reports from every other video. The value is null when nothing is selected, so a report
        /// arriving then never matches.
        /// </summary>
        private Video VideoTrackedByTimeline
        {
            get
            {
                if (VideoPlayersSelected.Count == 0)
                    return null;
                return VideoPlayersSelected[0].Video;
            }
        }
        /// <summary>
        /// CenterTime and PlayTime are separate trackbar values: the first is the middle of the
        /// visible window, the second is the play cursor position.
        /// </summary>
        public DateTime TimelineCenter
        {
            get { return TimelineControls.trackbarTimeline.CenterTime; }
            set { TimelineControls.trackbarTimeline.CenterTime = value; }
        }
        public DateTime TimelinePlayCursor
        {
            get { return TimelineControls.trackbarTimeline.PlayTime; }
            set { TimelineControls.trackbarTimeline.PlayTime = value; }
        }

        public DateTime TimelineVisibleStartTime { get { return TimelineControls.trackbarTimeline.VisibleStartTime; } }
        public DateTime TimelineVisibleEndTime { get { return TimelineControls.trackbarTimeline.VisibleEndTime; } }

        public void ShowTimeLineLabel(bool show)
        {
            TimelineControls.ShowTimeLabel(show);
        }
		/// <summary>
		/// Decides whether the centre and zoom buttons and the trackbar cursors are available. It
		/// needs a non-empty selection, no local recording in it, watch-playback permission on at
		/// least one tile, and at least one selected device that reports PlaybackSeek.
		/// </summary>
		private bool IsTimelineSeekEnabled
        {
            get
            {
                if (IsSelectedVideoRecordingLocally) return false;

                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.PlaybackSeek)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// PTZ is offered only for exactly one selected tile. Either the tile is live and its
        /// camera has PTZ enabled, or it is a VideoView showing the quad dewarp layout of a dewarp
        /// stream. Every other case, local file playback included, yields false.
        /// </summary>
        public bool IsTimelinePtzEnabled
        {
            get
            {
                if (VideoPlayersSelected.Count != 1) return false;

                if (!UserHasPtzPermission) return false;

                VideoPlayer tile = VideoPlayersSelected[0];

                // With exactly one tile selected, IsSelectedVideoLive reduces to whether this
                // single tile is live.
                if (IsSelectedVideoLive && tile.Video.Camera.PtzEnabled) return true;

                if (tile.Video is VideoView)
                {
                    return IsDewarpPtz(tile.Video as VideoView);
                }
                if (tile.Video.IsLocalFilePlayback) return false;

                return false;
            }
        }

        /// <summary>
        /// Digital PTZ is possible only when the view shows the quad dewarp layout and the stream
        /// itself is a dewarp stream; either condition alone gives false.
        /// </summary>
        private bool IsDewarpPtz(VideoView video)
        {
            return video.DisplayType == DewarpDisplayType.Quad && video.IsDewarpStream;
        }
		/// <summary>
		/// The command is withheld once every selected tile is already in playback, so it is
		/// offered only when at least one tile can still switch. A single virtual-stream tile never
		/// gets it.
		/// </summary>
		private bool IsTimelinePlaybackEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                //
                // Make sure something is selected
                //
                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                if (AllSelectedPlayersInPlaybackMode) return false;

                if (IsVStreamVideo) return false;

                return true;
            }
        }

        /// <summary>
        /// Only the single-selection case is checked. In a multi-selection a virtual-stream camera
        /// does not make this true.
        /// </summary>
        private bool IsVStreamVideo
        {
            get
            {
                if (VideoPlayersSelected.Count != 1) return false;

                return VideoPlayersSelected[0].Video.Camera.IsVirtualStream;
            }
        }

        /// <summary>
        /// Vacuously true for an empty list, but every caller has already returned false on an
        /// empty selection.
        /// </summary>
        private bool AllSelectedPlayersInPlaybackMode
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (!player.Video.IsPlayback) return false;
                }
                return true;
            }
        }
		/// <summary>
		/// Mirrors the playback rule for live. It is refused for local file playback and for local
		/// recording, and also when every selected tile is already live.
		/// </summary>
		private bool IsTimelineLiveEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoLocalFilePlayback) return false;

                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                //
                // Make sure something is selected
                //
                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasWatchLiveVideoPermission) return false;

                if (AllSelectedPlayersInLiveMode) return false;

                return true;
            }
        }
        /// <summary>
        /// For one selected tile the answer is exactly that device's PlaybackSeek flag, and virtual
        /// streams are excluded. For several tiles, one seek-capable device is enough.
        /// </summary>
        private bool IsTimelineGotoEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoLocalFilePlayback) return false;

                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                //
                // Make sure something is selected
                //
                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                if (VideoPlayersSelected.Count == 1)
                {
                    if (VideoPlayersSelected[0].Video.Camera.IsVirtualStream) return false;
                    return VideoPlayersSelected[0].Video.Camera.Device.Capabilities.PlaybackSeek;
                }
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.PlaybackSeek)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Like AllSelectedPlayersInPlaybackMode, this is vacuously true on an empty list, which
        /// IsTimelineLiveEnabled has already ruled out.
        /// </summary>
        private bool AllSelectedPlayersInLiveMode
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (!player.Video.IsLive) return false;
                }
                return true;
            }
        }
		/// <summary>
		/// Push-to-talk needs exactly one selected tile that is live, watch-live permission, and a
		/// device with at least one audio output. For a tile that is not live the second test
		/// refuses regardless of permission. The loop then runs over that single tile.
		/// </summary>
		public bool IsTimelineTalkEnabled
        {
            get
            {
                if (IsSelectedVideoLive && !UserHasWatchLiveVideoPermission)
                    return false;

                if (!IsSelectedVideoLive)
                    return false;

                if (VideoPlayersSelected.Count != 1)
                    return false;
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.AudioOutputs > 0)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Blank and no-video tiles are skipped. The first showing tile that plays a local file
        /// ends the scan with its device's ExportSnapshotsFromFile flag. Any showing device tile
        /// whose device supports ExportSnapshot, met before such a file tile, enables the button.
        /// </summary>
        public bool IsTimelineSnapshotEnabled
        {
            get
            {
                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasVideoExportPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State != VideoState.Blank && player.Video.State != VideoState.NoVideo)
                    {
                        if (player.Video.IsLocalFilePlayback)
                        {
                            return player.Video.Camera.Device.Capabilities.ExportSnapshotsFromFile;
                        }
                        if (player.Video.Camera.Device.Capabilities.ExportSnapshot)
                            return true;
                    }
                }
              
                return false;
            }
        }
		/// <summary>
		/// Needs a non-zero selection range on the trackbar, no local file playback, not a lone
		/// virtual-stream tile, and at least one selected tile, other than a max-memory view tile,
		/// whose device can export and whose camera grants ExportVideo.
		/// trackbarTimeline_SelectionChanged re-evaluates this whenever the range changes.
		/// </summary>
		private bool IsTimelineVideoExportEnabled
        {
            get
            {
                if (IsSelectedVideoLocalFilePlayback)
                    return false;
                //
                // Make sure something is selected
                //
                if (VideoPlayersSelected.Count == 0)
                	return false;
                if (!UserHasVideoExportPermission) return false;
                
                if (ControllerPanel.timeLineControls.trackbarTimeline.SelectionDuration == TimeSpan.Zero) return false;

                if (VideoPlayersSelected.Count == 1 && VideoPlayersSelected[0].Video.Camera.IsVirtualStream) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    // Tiles that the viewer reports as max-memory view tiles are left out here,
                    // just as Playback and VideoInstantPlayback skip them.
                    if (Builder.CoordinatorViewer.IsMaxMemViewTile(player)) continue;
                    if (UserHasVideoExportPermissionOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Bookmarks need exactly one selected tile showing a device camera: not a local file, not
        /// a null camera, not a virtual stream and not a max-memory view tile. Export permission is
        /// also required. UpdateControlsTimeline drives four bookmark controls from this one value.
        /// </summary>
        public bool IsBookmarkEnabled
        {
            get
            {
                if (!UserHasVideoExportPermission) return false;

                if (VideoPlayersSelected.Count != 1) return false;

                VideoPlayer tile = VideoPlayersSelected[0];

                if (tile.Video.IsLocalFilePlayback) return false;

                if (tile.Video.Camera == null) return false;

                if (tile.Video.Camera.IsVirtualStream) return false;

                if (Builder.CoordinatorViewer.IsMaxMemViewTile(tile)) return false;

                return true;
            }
        }
        /// <summary>
        /// Public twin of IsLocalPlaybackFileSelected. TimelineBookmarksUpdate uses it to decide
        /// whether bookmarks come from the tile's Tag.
        /// </summary>
        public bool IsLocalFilePlayback
        {
            get
            {
                if (VideoPlayersSelected.Count != 1) return false;

                return VideoPlayersSelected[0].Video.IsLocalFilePlayback;
            }
        }
		/// <summary>
		/// Only the first selected tile is inspected, because the loop returns on its first pass. A
		/// local file answers with the file capability. A device video needs both the device
		/// capability and the playback state.
		/// </summary>
		public bool IsPlaybackFramePreviousEnabled
        {
            get
            {
                if (!IsSelectedVideoPlayback)
                    return false;

                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;


                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.IsLocalFilePlayback)
                    {
                        return player.Video.Camera.Device.Capabilities.PlaybackFramePreviousFromFile;
                    }
                    return player.Video.Camera.Device.Capabilities.PlaybackFramePrevious
                        && player.Video.IsPlayback;
                }
                return false;
            }
        }
        /// <summary>
        /// Also decided by the first selected tile alone. Unlike frame-previous there is no
        /// up-front playback test, but a device tile must itself be in playback. An empty selection
        /// yields false because the permission check fails first.
        /// </summary>
        public bool IsPlaybackRewindEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;


                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.IsLocalFilePlayback)
                    {
                        return player.Video.Camera.Device.Capabilities.PlaybackRewindFromFile;
                    }
                    return player.Video.Camera.Device.Capabilities.PlaybackRewind
                        && player.Video.IsPlayback;
                }
                return false;
            }
        }
        /// <summary>
        /// The loop returns on the first tile that is blank, no-video, live or live-paused. A
        /// paused live tile therefore enables Play only if no blank or live tile comes before it,
        /// and tiles in playback states are passed over.
        /// </summary>
        public bool IsLivePlayEnabled
        {
            get
            {
                //
                // Can't switch between live and playback mode if recording local playback file. 
                //
                if (IsSelectedVideoRecordingLocally) return false;

                if (!UserHasWatchLiveVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.Blank || player.Video.State == VideoState.NoVideo) return false;

                    if (player.Video.State == VideoState.LiveVideo) return false;

                    if (player.Video.State == VideoState.LiveVideoPause)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The first conclusive tile decides. A tile already playing enables Play only when its
        /// device lists more than one speed, because pressing Play then cycles speeds in
        /// HandlePlayButton. Paused tiles enable it, and other playback states fall back on the
        /// PlaybackPlay capability. Blank, no-video or live tiles end the scan with false.
        /// </summary>
        public bool IsPlaybackPlayEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.Blank || player.Video.State == VideoState.NoVideo) return false;

                    if (player.Video.State == VideoState.LiveVideo) return false;

                    if (player.Video.State == VideoState.Playback)
                    {
                        return player.Video.Camera.Device.Capabilities.PlaybackPlaySpeeds.Length > 1;
                    }
                    if (player.Video.State == VideoState.PlaybackPause ||
                        player.Video.State == VideoState.LiveVideoPause)
                        return true;

                    if (player.Video.Camera.Device.Capabilities.PlaybackPlay)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Either watch permission is enough. Blank, no-video and already-paused tiles end the scan
        /// with false. The first tile in any other state whose device supports PlaybackPause
        /// enables the button.
        /// </summary>
        public bool IsPausedEnabled
        {
            get
            {
                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                if (!UserHasWatchLiveVideoPermission && !UserHasWatchPlaybackVideoPermission)
                    return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.Blank || player.Video.State == VideoState.NoVideo) return false;
                    
                    if (player.Video.State == VideoState.LiveVideoPause)
                        return false;

                    if (player.Video.State == VideoState.PlaybackPause)
                        return false;

                    if (player.Video.Camera.Device.Capabilities.PlaybackPause)
                        return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Any selected device with PlaybackFastForward suffices. The file variant counts only for
        /// a tile that is actually playing a local file.
        /// </summary>
        public bool IsPlaybackFastForwardEnabled
        {
            get
            {
                if (!IsSelectedVideoPlayback)
                    return false;

                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.PlaybackFastForward)
                        return true;
                    if (player.Video.Camera.Device.Capabilities.PlaybackFastForwardFromFile && player.Video.IsLocalFilePlayback)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Either capability flag on any selected device enables the button. Unlike fast forward,
        /// the file flag is not tied to the tile playing a file.
        /// </summary>
        public bool IsPlaybackFrameNextEnabled
        {
            get
            {
                if (!IsSelectedVideoPlayback)
                    return false;

                //
                // Do not allow command if user decided to record locally.
                //
                if (IsSelectedVideoRecordingLocally) return false;


                if (!UserHasWatchPlaybackVideoPermission) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.PlaybackFrameNext) return true;
                    if (player.Video.Camera.Device.Capabilities.PlaybackFrameNextFromFile) return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Local recording is for one live, non-dewarp tile on a device that supports
        /// LiveLocalRecording over a protocol other than HTTP. A tile already recording stays
        /// enabled so the same button can stop it. Otherwise a recording elsewhere or a paused tile
        /// disables it. The recording check comes before IsAnyVideoRecordingLocally, which would
        /// count the tile itself.
        /// </summary>
        public bool IsPlaybackRecordingEnabled
        {
            get
            {
                if (!UserHasVideoExportPermission) return false;
                if (VideoPlayersSelected.Count != 1) return false;

                VideoPlayer player = VideoPlayersSelected[0];

                if (player.Video is VideoView && (player.Video as VideoView).IsDewarpStream) return false;

                if (!player.Video.Camera.Device.Capabilities.LiveLocalRecording) return false;

                if (player.Video.Camera.Device.StreamingProtocol == VideoStreamingProtocol.Http) return false;

                if (player.Video.IsLocalFileRecording) return true;

                if (IsAnyVideoRecordingLocally) return false;

                if (player.Video.IsPaused) return false;

                if (player.Video.IsLive) return true;

                return false;
            }
        }
        /// <summary>
        /// Branches on whether any selected tile is live, then applies the matching permissions. IP
        /// cameras are judged by their own capability lists, other cameras by their device's lists.
        /// In both branches a tile counts only when the camera-level LiveBandwidthsKbps is
        /// non-null. The first IP camera that meets this decides the answer outright.
        /// </summary>
        public bool IsPlaybackBandwidthSelectionEnabled
        {
            get
            {
                if (IsSelectedVideoRecordingLocally) return false;
                if (IsSelectedVideoLocalFilePlayback) return false;
                if (VideoPlayersSelected.Count == 0) return false;

                if (IsSelectedVideoLive)
                {
                    if (!UserHasWatchLiveVideoPermission) return false;

                    if (!UserHasWatchHighBandwidthLiveVideoPermission) return false;

                    foreach (VideoPlayer _video in VideoPlayersSelected)
                    {
                        if ((_video.Video.Camera.IsIpCamera) && !(_video.Video.Camera.Capabilities.LiveBandwidthsKbps == null))
                        {
                            return _video.Video.Camera.Capabilities.LiveBandwidthsKbps.Length > 1;
                        }
                        else if ((_video.Video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1) && !(_video.Video.Camera.Capabilities.LiveBandwidthsKbps == null))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    if (!UserHasWatchPlaybackVideoPermission) return false;

                    if (!UserHasWatchHighBandwidthPlaybackVideoPermission) return false;

                    foreach (VideoPlayer _video in VideoPlayersSelected)
                    {
                        if ((_video.Video.Camera.IsIpCamera) && _video.Video.Camera.Capabilities.LiveBandwidthsKbps!=null)
                        {
                            return _video.Video.Camera.Capabilities.PlaybackBandwidthsKbps.Length > 1;
                        }
                        else if (_video.Video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1 && _video.Video.Camera.Capabilities.LiveBandwidthsKbps!=null)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// Needs one of the two watch permissions and one of the two main-stream permissions
        /// somewhere in the selection. After that, any tile whose GetStreams count exceeds one
        /// enables the main/sub switch.
        /// </summary>
        public bool IsPlaybackStreamSelectionEnabled
        {
            get
            {
                if (IsSelectedVideoRecordingLocally) return false;
                if (IsSelectedVideoLocalFilePlayback) return false;
                if (VideoPlayersSelected.Count == 0) return false;

                if (!UserHasWatchLiveVideoPermission && !UserHasWatchPlaybackVideoPermission) return false;
                if (!UserHasWatchLiveMainStreamVideoPermission && !UserHasWatchPlaybackMainStreamVideoPermission) return false;

                foreach (VideoPlayer _video in VideoPlayersSelected)
                {
                    if (GetStreams(_video.Video) > 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Counts the streams available in the tile's current mode. IP cameras read device
        /// capabilities, except when the manufacturer equals one specific string, in which case the
        /// camera's own capabilities are used. Virtual streams count as one. Non-IP cameras treat
        /// blank and no-video tiles as live, so an idle tile reports its live stream count.
        /// </summary>
        private int GetStreams(Video video)
        {
            if (video.Camera.IsIpCamera)
            {
                // only check if ipcamera attribute is set and we are requesting ip camera methods
                // revert back to  video.Camera.Device.Capabilities to remove this logic and speed up processing
                if (video.Camera.Manufacturer != "Lorreria") return video.IsLive ? video.Camera.Device.Capabilities.LiveStreams : video.Camera.Device.Capabilities.PlaybackStreams;
                return video.IsLive ? video.Camera.Capabilities.LiveStreams : video.Camera.Capabilities.PlaybackStreams;
            }
            else if (video.Camera.IsVirtualStream)
            {
                return 1;
            }
            else
            {
                return (video.IsLive || video.State == VideoState.Blank || video.State == VideoState.NoVideo) ? video.Camera.Device.Capabilities.LiveStreams : video.Camera.Device.Capabilities.PlaybackStreams;
            }
        }
        /// <summary>
        /// Disabled when the selection mixes device types, since speed lists belong to devices.
        /// Otherwise any tile in plain Playback whose device lists more than one speed enables
        /// speed selection.
        /// </summary>
        public bool IsPlaybackSpeedEnabled
        {
            get
            {
                if (IsSelectedVideoRecordingLocally) return false;
                if (IsSelectedVideoLocalFilePlayback) return false;

                if (!UserHasWatchPlaybackVideoPermission) return false;

                if (MultipleDeviceTypesSelected) return false;

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.Playback && player.Video.Camera.Device.Capabilities.PlaybackPlaySpeeds.Length > 1)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Collects the distinct device types of the selection; two or more means mixed. An empty
        /// selection gives zero types and false.
        /// </summary>
        private bool MultipleDeviceTypesSelected
        {
            get
            {
                List<DeviceType> deviceTypes = new List<DeviceType>();

                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (!deviceTypes.Contains(player.Video.Camera.Device.Type))
                        deviceTypes.Add(player.Video.Camera.Device.Type);
                }

                return deviceTypes.Count > 1;
            }
        }
        /// <summary>
        /// The permission depends on mode: a selection with a live tile needs watch-live, any other
        /// needs watch-playback. After that, any device with an audio input enables the speakers.
        /// </summary>
        public bool IsPlaybackSpeakersEnabled
        {
            get
            {
                if (IsSelectedVideoLive && !UserHasWatchLiveVideoPermission)
                    return false;
                if (!IsSelectedVideoLive && !UserHasWatchPlaybackVideoPermission)
                    return false;
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.Camera.Device.Capabilities.AudioInputs > 0)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Only for a single selected tile, using the DiskAnalysis permission code. Unlike
        /// GetTimelineAnalysisCamera, it does not look at the device's CameraAnalysis capability.
        /// </summary>
        public bool IsDiskAnalysisLegendEnabled
        {
            get
            {
                if (VideoPlayersSelected.Count != 1)
                    return false;
                return UserHasDiskAnalysisPermissionAtCamera(VideoPlayersSelected[0].Video.Camera);
            }
        }
        /// <summary>
        /// Local file playback counts as permitted without asking the server, so a selection that
        /// contains a local file always passes. Otherwise one camera granting WatchPlaybackVideo is
        /// enough. Because of these "any" semantics, the action methods repeat the check per tile.
        /// </summary>
        public bool UserHasWatchPlaybackVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (player.Video.IsLocalFilePlayback)
                        return true;
                    if (UserHasWatchPlaybackVideoPermissionOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Asks the current user's permission set for WatchPlaybackVideo on this camera's directory
        /// node. Playback, Rewind, frame-previous and the switch methods call it for each tile.
        /// </summary>
        private bool UserHasWatchPlaybackVideoPermissionOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlaybackVideo);
        }

        /// <summary>
        /// True when any selected camera grants main-stream playback.
        /// IsPlaybackStreamSelectionEnabled accepts this or its live counterpart.
        /// </summary>
        private bool UserHasWatchPlaybackMainStreamVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasPlaybackVideoInMainStreamOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }

        private bool UserHasPlaybackVideoInMainStreamOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlaybackMainStreamVideo);

        }
        /// <summary>
        /// Any selected camera granting WatchLiveVideo is enough, so in a mixed selection this can
        /// be true while individual tiles are refused live view.
        /// </summary>
        private bool UserHasWatchLiveVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasWatchLiveVideoPermissionOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        private bool UserHasWatchLiveMainStreamVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasWatchLiveVideoInMainStreamOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        private bool UserHasWatchLiveVideoPermissionOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLiveVideo);
        }
        private bool UserHasWatchLiveVideoInMainStreamOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLiveMainStreamVideo);
        }
        public bool UserHasVideoExportPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasVideoExportPermissionOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The device must support exporting video or snapshots before the ExportVideo permission
        /// is queried at all. Snapshot export, clip export and the export button rules all gate on
        /// this per camera.
        /// </summary>
        private bool UserHasVideoExportPermissionOnCamera(Camera camera)
        {
            if (!camera.Device.Capabilities.ExportVideoFromDevice && !camera.Device.Capabilities.ExportSnapshotsFromDevice)
                return false;
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.ExportVideo);
        }

		/// <summary>
		/// High bandwidth is tied to the main-stream permission codes. The live variant uses
		/// WatchLiveMainStreamVideo; the playback variant below uses WatchPlaybackMainStreamVideo.
		/// </summary>
		private bool UserHasWatchHighBandwidthLiveVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasWatchHighBandwidthVideoPermissionOnCamera(player.Video.Camera, true))
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The islive flag only chooses which permission code is checked; the camera's actual mode
        /// is not consulted here.
        /// </summary>
        private bool UserHasWatchHighBandwidthVideoPermissionOnCamera(Camera camera, bool islive)
        {
            if (islive)
            {
                return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                        DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLiveMainStreamVideo);
            }
            else
            {
                return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                        DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlaybackMainStreamVideo);

            }

        }
        private bool UserHasWatchHighBandwidthPlaybackVideoPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasWatchHighBandwidthVideoPermissionOnCamera(player.Video.Camera,false))
                        return true;
                }
                return false;
            }
        }
		/// <summary>
		/// A camera counts only when its device reports PtzPan and the user holds ControlPanTilt on
		/// that camera.
		/// </summary>
		private bool UserHasPtzPermission
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (UserHasPtzPermissionOnCamera(player.Video.Camera))
                        return true;
                }
                return false;
            }
        }
        private bool UserHasPtzPermissionOnCamera(Camera camera)
        {
            if (!camera.Device.Capabilities.PtzPan) return false;
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                    DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.ControlPanTilt);
        }
		/// <summary>
		/// Uses the same permission code as the disk-analysis legend, separate from the
		/// CanUserViewDiskAnalysisAtCamera check that GetTimelineAnalysisCamera uses.
		/// </summary>
		private bool UserHasDiskAnalysisPermissionAtCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.DiskAnalysis);
        }
        /// <summary>
        /// Latest clip end seen in disk-analysis results, starting at MinValue to mean none yet.
        /// TimelineCameraAnalysisUpdate only moves it later. buttonGoto_Click reads it through
        /// CalcEndTime to cap the goto selection.
        /// </summary>
        private DateTime _clipEndTime = DateTime.MinValue;
        #region Timeline

        /// <summary>
        /// Pushes the timeline rules onto button visibility. It then syncs the switch buttons with
        /// the first selected tile's state and finally adjusts the trackbar cursors, clips and
        /// selection. Each rule property is recomputed on every read, so the seek and bookmark
        /// rules run several times here.
        /// </summary>
        private void UpdateControlsTimeline()
        {
            //
            // Timeline Seek
            //
            TimelineControls.buttonCenter.Visible = IsTimelineSeekEnabled;
            TimelineControls.buttonZoomIn.Visible = IsTimelineSeekEnabled;
            TimelineControls.buttonZoomOut.Visible = IsTimelineSeekEnabled;

            TimelineControls.buttonPtz.Visible = IsTimelinePtzEnabled;

            TimelineControls.buttonGoto.Visible = IsTimelineGotoEnabled;
            TimelineControls.buttonTalk.Visible = IsTimelineTalkEnabled;
            TimelineControls.buttonExportSnapshot.Visible = IsTimelineSnapshotEnabled;
            TimelineControls.buttonExportVideo.Visible = IsTimelineVideoExportEnabled;

            TimelineControls.bitmapBookmarkShowHide.Visible = IsBookmarkEnabled;
            TimelineControls.buttonBookmarkAdd.Visible = IsBookmarkEnabled;
            TimelineControls.bitmapButtonBookmarkNext.Visible = IsBookmarkEnabled;
            TimelineControls.bitmapButtonBookmarkPrevious.Visible = IsBookmarkEnabled;
            //
            // Update the video state to the timeline.
            //
            UpdateVideoState();
            UpdateControlsTimelineTrackbar();

        }
        /// <summary>
        /// Receives time reports from videos. The play cursor moves only for the video the timeline
        /// tracks, only when the trackbar is enabled, and not while the user drags it, so a drag is
        /// not overwritten mid-gesture. A MinValue time is still written to PlayTime, but the
        /// cursors are not switched on for it.
        /// </summary>
        public void UpdateVideoTime(Video video, DateTime time)
        {
            //
            // Make sure the timeline is initalized.  The frist event to come through gets the honor.
            //
            if (!ControllerPanel.timeLineControls.trackbarTimeline.Enabled) return;

            //
            // Ignore information about the Videos not associated with the Timeline.
            //
            if (video != VideoTrackedByTimeline) return;

            if (ControllerPanel.timeLineControls.trackbarTimeline.DraggingMouse) return;

            ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = time;
            //
            // For live, this is unknown.  So the cursor will not be displayed.
            //
            if (time == DateTime.MinValue) return;

            ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = true;
        }
        /// <summary>
        /// Syncs the three switch buttons with the first selected tile only. A blank tile returns
        /// early, before the stream and bandwidth switch states are set. The mappings are:
        /// alternate stream shows main/sub On, high bandwidth shows Off and low shows On, live
        /// states set the live/playback switch Off and device playback states set it On.
        /// </summary>
        private void UpdateVideoState()
        {
            if (VideoPlayersSelected.Count == 0) return;

            Video video = VideoPlayersSelected[0].Video;

            switch (video.State)
            {
                case VideoState.Blank:
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.EnableControls(false);
                    return;

                // While recording locally, the stream, bandwidth and live/playback switches are
                // all hidden.
                case VideoState.RecordingLocally:
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.Visible = false;
                    ControllerPanel.timeLineControls.switchButtonMainSubstream.Visible = false;
                    ControllerPanel.timeLineControls.switchButtonLivePlayback.Visible = false;
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.Visible = false;
                    break;

                case VideoState.LiveVideo:
                case VideoState.LiveVideoPause:
                    ControllerPanel.timeLineControls.switchButtonMainSubstream.Enabled = true;
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.Enabled = true;
                    ControllerPanel.timeLineControls.switchButtonMainSubstream.EnableControls(true);
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.EnableControls(true);
                    ControllerPanel.timeLineControls.switchButtonLivePlayback.EnableControls(true);
                    ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
                    break;

                case VideoState.PlaybackRewind:
                case VideoState.PlaybackFastForward:
                case VideoState.PlaybackPause:
                case VideoState.Playback:
                case VideoState.PlaybackStopped:
                case VideoState.PlaybackFrameStep:
                // NoVideo falls in with the playback states, so a tile without video shows the
                // playback side of the switch unless it plays a local file.
                case VideoState.NoVideo:
                    // Local file playback calls EnableControls(false) on all three switches, and
                    // the live/playback switch state is left as it was.
                    if (video.IsLocalFilePlayback)
                    {
                        ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.EnableControls(false);
                        ControllerPanel.timeLineControls.switchButtonMainSubstream.EnableControls(false);
                        ControllerPanel.timeLineControls.switchButtonLivePlayback.EnableControls(false);
                    }
                    else
                    {
                        ControllerPanel.timeLineControls.switchButtonMainSubstream.EnableControls(true);
                        ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.EnableControls(true);
                        ControllerPanel.timeLineControls.switchButtonLivePlayback.EnableControls(true);
                        ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.On;
                    }
                    break;

                // Any other state hides only the bandwidth switch and then continues to the stream
                // and bandwidth state updates below.
                default:
                    ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.Visible = false;
                    break;
            }

            if (video.IsAlternateStream)
            {
                ControllerPanel.timeLineControls.switchButtonMainSubstream.State = SwitchButton.ButtonState.On;
            }
            else
            {
                ControllerPanel.timeLineControls.switchButtonMainSubstream.State = SwitchButton.ButtonState.Off;
            }

            if (video.IsBandwidthHigh)
            {
                ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.State = SwitchButton.ButtonState.Off;
            }
            else
            {
                ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.State = SwitchButton.ButtonState.On;
            }
        }

        /// <summary>
        /// A single live tile clears the selection range. Cursors follow the seek rule, and without
        /// seek the clips and bookmarks are dropped. For a lone local file, the file's span becomes
        /// the selection and the selection cursor is hidden. If the play cursor lies outside that
        /// span, the window is refitted around the file first.
        /// </summary>
        private void UpdateControlsTimelineTrackbar()
        {
            //
            // If the selected cameras are live, clear the selection.
            //
            if (VideoPlayersSelected.Count == 1 && VideoPlayersSelected[0].Video.IsLive)
            {
                //
                // In Clear Selection the clip shades will be cleared also!!!
                //
                ControllerPanel.timeLineControls.trackbarTimeline.ClearSelectionRange();
            }
            //
            // Dont show the cursors if the device does not allow playback.
            //
            ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = IsTimelineSeekEnabled;

            if (!IsTimelineSeekEnabled)
            {
                ControllerPanel.timeLineControls.trackbarTimeline.TrackClipsClear();
                ControllerPanel.timeLineControls.trackbarTimeline.BookmarksClear();
            }

            ControllerPanel.timeLineControls.trackbarTimeline.DrawSelectionCursor = true;
            if (!IsLocalPlaybackFileSelected) return;

            VideoPlayer player = VideoPlayersSelected[0];

            if (ControllerPanel.timeLineControls.trackbarTimeline.PlayTime < player.Video.LocalFilePlayback.StartTime
                || ControllerPanel.timeLineControls.trackbarTimeline.PlayTime > player.Video.LocalFilePlayback.EndTime)
            {
                // The margin is 5 % of the file length on each side. A file running 40 minutes
                // from 10:00 to 10:40 gives a 2-minute margin, so the window becomes 09:58 to
                // 10:42.
                double minutes = player.Video.LocalFilePlayback.EndTime.Subtract(player.Video.LocalFilePlayback.StartTime).TotalMinutes * 0.05;
                SetTimelineStartEndTimes(player.Video.LocalFilePlayback.StartTime.AddMinutes(-minutes), player.Video.LocalFilePlayback.EndTime.AddMinutes(minutes));
            }

            ControllerPanel.timeLineControls.trackbarTimeline.SetSelectionRange(player.Video.LocalFilePlayback.StartTime, player.Video.LocalFilePlayback.EndTime);
            ControllerPanel.timeLineControls.trackbarTimeline.DrawSelectionCursor = false;
        }

        /// <summary>
        /// Opens the PTZ form each time the button is clicked; this handler never hides the button.
        /// </summary>
        private void buttonPtz_Click(object sender, EventArgs e)
        {
            //
            // If the user turns off PTZ then the button will only turn
            // off after resizing of window or selection of new camera .
            //
            Builder.CoordinatorPtz.ShowPtzForm();
        }

        /// <summary>
        /// A press with any button other than the right one opens the audio output of the single
        /// selected tile, and the matching MouseUp below closes it, which gives push-to-talk. Right
        /// clicks and multi-selections are ignored on both edges.
        /// </summary>
        private void buttonTalk_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                return;

            if (VideoPlayersSelected.Count != 1)
                return;
            Video video = VideoPlayersSelected[0].Video;
            Builder.CoordinatorHal.AudioOutputEnable(video, true);
        }

        private void buttonTalk_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                return;

            if (VideoPlayersSelected.Count != 1)
                return;
            Video video = VideoPlayersSelected[0].Video;
            Builder.CoordinatorHal.AudioOutputEnable(video, false);
        }

        /// <summary>
        /// A double-click starts playback at the clicked time for all selected tiles. A tile
        /// recording locally aborts the whole action with a message. Device tiles clear the
        /// selection range first, while local-file tiles keep their file span. A null entry ends
        /// the method without playing anything.
        /// </summary>
        private void trackBarTimeline_TimelineDoubleClicked(DateTime cursorTime)
        {
            if (!UserHasWatchPlaybackVideoPermission) return;

            foreach (VideoPlayer player in VideoPlayersSelected)
            {
                if (player == null) return;
                if (player.Video.IsLocalFileRecording)
                {
                    MessageBox.Show(
                        CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                    return;
                }
                if (!player.Video.IsLocalFilePlayback) ControllerPanel.timeLineControls.trackbarTimeline.ClearSelectionRange();
            }
            Playback(cursorTime);
        }

        /// <summary>
        /// Dragging the play cursor replays from the trackbar's new PlayTime. It uses the same
        /// local-recording guard as the double-click but no up-front permission check, since
        /// Playback checks each tile itself.
        /// </summary>
        private void trackbarTimeline_CursorMoved(object sender, EventArgs e)
        {
            foreach (VideoPlayer player in VideoPlayersSelected)
            {
                if (player == null) return;
                if (player.Video.IsLocalFileRecording)
                {
                    MessageBox.Show(
                        CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                    return;
                }
            }
            Playback(ControllerPanel.timeLineControls.trackbarTimeline.PlayTime);
        }

        private void TrackbarTimeline_TrackbarMoved(object sender, EventArgs e)
        {
            TrackbarMoved();
        }

        /// <summary>
        /// Scrolling the window requests disk-analysis data for the days now visible of the single
        /// eligible camera. A null camera makes TimelineCameraAnalysisRetrieve return at once.
        /// </summary>
        public void TrackbarMoved()
        {
            Camera selectedCamera = GetTimelineAnalysisCamera();
            TimelineCameraAnalysisRetrieve(selectedCamera, false);
        }

        /// <summary>
        /// Seeks and plays every selected tile at the given time. Skipped tiles are max-memory view
        /// tiles, tiles on a synchronous device already driven in this call, tiles without playback
        /// permission (their titles are collected into one message), and live alternate-stream
        /// tiles that would not fit playback memory. Trackbar mouse input is off while it runs and
        /// back on afterwards.
        /// </summary>
        public void Playback(DateTime time)
        {
            string playbackMsg = String.Format(CoordinatorText.GetText(TextId.PlaybackAtTime), time);
            Builder.FormMain.ShowStatusMessage(playbackMsg);

            //
            // Set cursor and disable mouse events.
            //
            Cursor.Current = Cursors.WaitCursor;
            ControllerPanel.timeLineControls.trackbarTimeline.MouseDisabled = true;
            // Refresh repaints the trackbar at once, before the blocking hardware calls that
            // follow.
            ControllerPanel.timeLineControls.trackbarTimeline.Refresh();

            // TPR: 2964, 3485 - PERMISSIONS - Using timeline without watch playback permission - don't allow playback if user does not have watch playback permissions
            StringBuilder notPermittedCameraTitles = new StringBuilder();
            // Shared with IsSynchronousPlayback across this loop, so only the first tile of a
            // synchronous-playback device receives the seek and play; later tiles on that device
            // are skipped.
            List<Device> deviceList = new List<Device>();

            // TPR:2984 - Favorites on multiple pages, playback does not work when switching pages.
            // Caused by all coordinates being the same - temp fixed by using a seperate boolean for mutli stream check
            bool hasMultiStreamingSupport = false;

            try
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (Builder.CoordinatorViewer.IsMaxMemViewTile(player)) continue;
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    // The first refused camera contributes the full formatted message with its
                    // trailing period trimmed, and later ones are appended as " [title]". For
                    // refused cameras A and B the text is A's message followed by " [B]".
                    if (!UserHasWatchPlaybackVideoPermissionOnCamera(player.Video.Camera) && !player.Video.IsLocalFilePlayback)
                    {
                        if (notPermittedCameraTitles.Length == 0)
                        {
                            string temp = String.Format(CoordinatorText.GetText(TextId.NoUserViewIsNoPermission), player.Video.Camera.Title);
                            temp = temp.TrimEnd('.');
                            notPermittedCameraTitles.Append(temp);
                        }
                        else
                        {
                            notPermittedCameraTitles.Append(String.Format(" [{0}]", player.Video.Camera.Title));
                        }
                        continue;
                    }
                    // Live alternate-stream tiles are skipped when the viewer says playback would
                    // not fit memory. The switch-to-main text is appended only once however many
                    // tiles hit this, and the flag later selects the message box without a title.
                    if (player.Video.IsLive && player.Video.IsAlternateStream && !Builder.CoordinatorViewer.IsPlaybackFitMemory(player.Video))
                    {
                        string message = CoordinatorText.GetText(TextId.SwitchToMainStream);
                        if (!hasMultiStreamingSupport)
                        {
                            notPermittedCameraTitles.Append(message);
                            hasMultiStreamingSupport = true;
                        }
                        continue;
                    }

                    // DoEvents pumps pending window messages between tiles, so the UI keeps
                    // painting during the blocking calls. It can also run other event handlers
                    // re-entrantly in the middle of this loop.
                    Application.DoEvents();
                    player.PosTextClear();

                    Builder.CoordinatorHal.PlaybackSeek(player.Video, time);
                    Builder.CoordinatorHal.PlaybackPlay(player.Video);
                    // Audio input is on only when the machine setting is on, the tile is selected
                    // and it is the only selected tile. The & binds tighter than &&, so this
                    // evaluates as (setting & selected) && single selection.
                    player.Video.IsAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled & player.IsSelected && VideoPlayersSelected.Count == 1;
                    Builder.CoordinatorHal.AudioInputEnable(player.Video, player.Video.IsAudioInputEnabled);
                    //
                    // Sync the PTZ with playback speed
                    //
                    Builder.CoordinatorPtz.UpdateControls();
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop for the remaining tiles. The cleanup below still runs
                // because the catch only reports and does not rethrow.
                ProcessException(ex);
            }
            //
            // Clear the cursor and enable mouse events.
            //
            Cursor.Current = Cursors.Default;
            Builder.FormMain.ShowStatusMessage(String.Empty);
            Application.DoEvents();
            // Mouse input is re-enabled only here, after the loop, so trackbar clicks made during
            // playback setup are not acted on.
            ControllerPanel.timeLineControls.trackbarTimeline.MouseDisabled = false;

            if (notPermittedCameraTitles.Length > 0)
            {
                // TPR: 3181 - When watching playback, if local file playback is in group along with other cameras, local file playback UI does not properly update
                if (hasMultiStreamingSupport)
                {
                    // With the switch-to-main flag set, the combined text is shown without the
                    // permission title, even when it also holds refused camera names.
                    MessageBox.Show(notPermittedCameraTitles.ToString().TrimEnd(','));
                }
                else
                {
                    MessageBox.Show(notPermittedCameraTitles.ToString().TrimEnd(','), CoordinatorText.GetText(TextId.NoUserViewIsNoPermissionTitle));
                }

            }
        }
        /// <summary>
        /// Restores the UI after a hardware-layer error: default cursors, the message shown in the
        /// status bar with vendor information removed, trackbar mouse input back on, and the
        /// navigator's wait form closed.
        /// </summary>
        public void CoordinatorHal_Exception(Exception ex)
        {
            //
            // Clear the cursor and enable mouse events.
            //
            Cursor.Current = Cursors.Default;
            Builder.FormMain.Cursor = Cursors.Default;
            Builder.FormMain.ShowStatusMessageError(Builder.CoordinatorMain.RemoveVendorInformation(ex.Message));
            ControllerPanel.timeLineControls.trackbarTimeline.MouseDisabled = false;
            Builder.CoordinatorNavigator.FormWaitClose();

            Application.UseWaitCursor = false;
            // Writing the cursor position back to itself produces a mouse move, which makes
            // Windows refresh the cursor shape now that UseWaitCursor is off.
            Cursor.Position = Cursor.Position;
            Application.DoEvents();
        }
        
        /// <summary>
        /// Only the export button depends on the selection range, so only its visibility is
        /// recomputed here.
        /// </summary>
        private void trackbarTimeline_SelectionChanged(object sender, EventArgs e)
        {
            ControllerPanel.timeLineControls.buttonExportVideo.Visible = IsTimelineVideoExportEnabled;
        }
        /// <summary>
        /// Zoom in divides the visible duration by four and zoom out multiplies it by four, so a
        /// 1-hour window becomes 15 minutes or 4 hours. Live selections keep the current midpoint;
        /// otherwise the window is centred on the play cursor. Disk analysis is then requested for
        /// the days now visible.
        /// </summary>
        public void AdjustTimelineDuration(ZoomModeEnum zoomMode)
        {
            //
            // If camera is playback then keep the cursor in the center.
            //
            TimeSpan newDuration = GetNewDuration(zoomMode);
            if (IsSelectedVideoLive)
            {
                //
                // Keep the same center time.
                //
                TimeSpan center = ControllerPanel.timeLineControls.trackbarTimeline.EndTime.Subtract(ControllerPanel.timeLineControls.trackbarTimeline.StartTime);
                // Adding half the window length to StartTime gives the current midpoint: a window
                // from 12:00 to 14:00 is recentred on 13:00. The variable named center holds the
                // full length.
                DateTime newStartTime = ControllerPanel.timeLineControls.trackbarTimeline.StartTime.AddSeconds(center.TotalSeconds / 2);
                //
                // Get the  start and end times.  Reset the time span to build the start and end times.
                //
                ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(newStartTime, newDuration, false);
            }
            else
            {
                DateTime playCursor = ControllerPanel.timeLineControls.trackbarTimeline.PlayTime;
                ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(playCursor, newDuration, false);
            }
            Camera camera = GetTimelineAnalysisCamera();
            TimelineCameraAnalysisRetrieve(camera, false);
        }

        /// <summary>
        /// Makes the window end at endTime with a length of endTime minus startTime; reversed input
        /// is ignored. The play cursor moves to startTime unless it lies strictly inside the new
        /// window, so a cursor exactly on either edge is moved too.
        /// </summary>
        public void SetTimelineStartEndTimes(DateTime startTime, DateTime endTime)
        {
            TimeSpan existingEndTimeToCenterValue = endTime.Subtract(startTime);

            if (existingEndTimeToCenterValue.TotalSeconds < 0) return;

            ControllerPanel.timeLineControls.trackbarTimeline.SetWindowEndTime(existingEndTimeToCenterValue, endTime);
            if (ControllerPanel.timeLineControls.trackbarTimeline.PlayTime > startTime
                && ControllerPanel.timeLineControls.trackbarTimeline.PlayTime < endTime) return;

            ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = startTime;
        }

        /// <summary>
        /// Each selection setter also turns the cursors on, so a selection set from outside becomes
        /// visible even when seeking had hidden the cursors.
        /// </summary>
        public void SetTimelineSelection(DateTime startTime, DateTime endTime)
        {
            ControllerPanel.timeLineControls.trackbarTimeline.SetSelectionRange(startTime, endTime);
            ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = true;
        }
        public void SetTimelineSelectionStartTime(DateTime startTime)
        {
            ControllerPanel.timeLineControls.trackbarTimeline.SetSelectionStartTime(startTime);
            ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = true;
        }
        public void SetTimelineSelectionEndTime(DateTime endTime)
        {
            ControllerPanel.timeLineControls.trackbarTimeline.SetSelectionEndTime(endTime);
            ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = true;
        }
        public bool SelectionVisible
        {
            get { return ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors; }
            set { ControllerPanel.timeLineControls.trackbarTimeline.DrawCursors = value; }
        }
        /// <summary>
        /// Any mode other than zoom in or out returns the current duration unchanged.
        /// </summary>
        private TimeSpan GetNewDuration(ZoomModeEnum zoomMode)
        {
            switch (zoomMode)
            {
                case ZoomModeEnum.ZoomIn:
                    return TimeSpan.FromSeconds(ControllerPanel.timeLineControls.trackbarTimeline.Duration.TotalSeconds / 4);
                case ZoomModeEnum.ZoomOut:
                    return TimeSpan.FromSeconds(ControllerPanel.timeLineControls.trackbarTimeline.Duration.TotalSeconds * 4);
                default:
                    return ControllerPanel.timeLineControls.trackbarTimeline.Duration;
            }
        }


        private void buttonZoomIn_Click(object sender, EventArgs e)
        {
            AdjustTimelineDuration(ZoomModeEnum.ZoomIn);
        }
        private void buttonZoomOut_Click(object sender, EventArgs e)
        {
            AdjustTimelineDuration(ZoomModeEnum.ZoomOut);
        }
        private void buttonCenter_Click(object sender, EventArgs e)
        {
            CenterTimeline();
        }
        /// <summary>
        /// One goto dialog is created with the controller and reused for every click.
        /// </summary>
        private FormTimelineGotoDate form = new FormTimelineGotoDate();

        private void buttonGoto_Click(object sender, EventArgs e)
        {
            // Places the dialog so that its lower-right corner sits at the mouse pointer.
            form.Location = new Point(Cursor.Position.X - form.Width, Cursor.Position.Y - form.Height);
            // Cancelling the dialog leaves the timeline and playback untouched.
            if (form.ShowDialog(Builder.FormMain) != DialogResult.OK) return;

            ControllerPanel.timeLineControls.trackbarTimeline.CenterTime = form.StartTime;
            ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = form.StartTime;

            // The Goto selection is one hour long but is capped at the latest analysed clip end,
            // if one is known and lies after the start.
            DateTime endTime = CalcEndTime(form.StartTime.AddHours(1));
            // With analysed clips ending at 09:30 and a chosen start of 10:00, CalcEndTime returns
            // 09:30, which lies before the start, so the plain one-hour end of 11:00 is used. A
            // start of 09:00 would keep the capped 09:30.
            if (endTime < form.StartTime) endTime = form.StartTime.AddHours(1);
            
            SetTimelineSelection(form.StartTime, endTime);
            Builder.CoordinatorController.CenterTimelineWithTime(form.StartTime);
            Playback(form.StartTime);
        }

        /// <summary>
        /// MinValue in LastClipEndTime means no analysed clip is known, and the requested end is
        /// then returned unchanged.
        /// </summary>
        private DateTime CalcEndTime(DateTime endTime)
        {
            if (endTime > LastClipEndTime && LastClipEndTime != DateTime.MinValue)
            {
                endTime = LastClipEndTime;
            }
            return endTime;
        }

        /// <summary>
        /// Switches every selected device tile to instant replay, skipping local files and virtual
        /// streams and collecting refused cameras into one message. The finally block restores the
        /// cursors and status even if a step throws.
        /// </summary>
        private void buttonPlayback_Click(object sender, EventArgs e)
        {
            try
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Playback));

                // Set cursor to Waitcursor
                Cursor.Current = Cursors.WaitCursor;
                // UseWaitCursor shows the wait cursor across all application windows, not just the
                // current control, until the finally block resets it.
                Application.UseWaitCursor = true;
                
                // Convsersion, it's a stringbuffer
                StringBuilder notPermittedCameraTitles = new StringBuilder();

                //
                // Try playback for all tiles
                //
                foreach (VideoPlayer tile in Builder.CoordinatorViewer.VideoPlayersSelected)
                {
                    // Exclude local files from check 
                    if (!tile.Video.IsLocalFilePlayback && !tile.Video.Camera.IsVirtualStream)
                    {
                        // TPR: 2975 - Restricted users see main window status text update for group of cameras with no permission
                        if (!UserHasWatchPlaybackVideoPermissionOnCamera(tile.Video.Camera))
                        {
                            // If it's the first tile thats does'nt have watch playback permissions, store some stuff
                            if (notPermittedCameraTitles.Length == 0)
                            {
                                // Store permission message and camera name
                                string temp = String.Format(CoordinatorText.GetText(TextId.NoUserViewIsNoPermission), tile.Video.Camera.Title);

                                // Remove the period from the string, so we can eeth  out the message box
                                temp = temp.TrimEnd('.');

                                // Apend the name of our restricted camera to the message
                                notPermittedCameraTitles.Append(temp);
                            }
                            else
                            {
                                // If it's not the first tile, just append the name in brackets
                                notPermittedCameraTitles.Append(String.Format(" [{0}]", tile.Video.Camera.Title));
                            }
                        }
                        else
                        {
                            // To prevent playback from coming to focus and hide message box.
                            Application.DoEvents();
                            VideoInstantPlayback(tile);
                        }
                    }                    
                }

                //
                // Adjust time line to correct position.
                //
                CenterTimeline();

                if (notPermittedCameraTitles.Length > 0)
                {
                    MessageBox.Show(notPermittedCameraTitles.ToString().TrimEnd(','), CoordinatorText.GetText(TextId.NoUserViewIsNoPermissionTitle));
                }
            }
            finally
            {
                // Clean up what we messed with before.
                Cursor.Current = Cursors.Default;
                Application.UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage("");
            }
        }
        /// <summary>
        /// Moves a tile from live into playback a configured interval in the past. The time comes
        /// from the video, or else from the device clock. Max-memory view tiles, and
        /// alternate-stream tiles whose playback would not fit memory, set the switch back to Off
        /// and stay live. Errors are reported through ProcessException.
        /// </summary>
        private void VideoInstantPlayback(VideoPlayer player)
        {
            if (Builder.CoordinatorViewer.IsMaxMemViewTile(player))
            {
                ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
                return;
            }
            try
            {
                if (player.Video.IsAlternateStream && !Builder.CoordinatorViewer.IsPlaybackFitMemory(player.Video))
                {
                    ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
                    MessageBox.Show(CoordinatorText.GetText(TextId.SwitchToMainStream));
                    return;
                }
                DateTime time = Builder.CoordinatorHal.VideoGetTime(player.Video);

                // Not supported then use the time from the device.
                if (time == DateTime.MinValue)
                {
                    time = Builder.CoordinatorHal.GetDeviceDateTime(player.Video);
                }
                // When neither source knows the time, the tile is left live and untouched.
                if (time == DateTime.MinValue) return;

                // get time difference from options dialog
                TimeSpan futureTime = Builder.CoordinatorDataStore.Settings.Server.Business.InstantReplayInterval;
                // With a device time of 14:00:00 and an InstantReplayInterval of 30 seconds,
                // playback starts at 13:59:30.
                time = time.Subtract(futureTime);

                player.PosTextClear();

                // From live to playback should always use primary stream
                player.Video.IsAlternateStream = false;

                // The stream flag is cleared just before this seek, so playback opens on the
                // primary stream.
                Builder.CoordinatorHal.PlaybackSeek(player.Video, time);
                Builder.CoordinatorHal.PlaybackPlay(player.Video);
                player.Video.IsAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled & player.IsSelected && VideoPlayersSelected.Count == 1;
                Builder.CoordinatorHal.AudioInputEnable(player.Video, player.Video.IsAudioInputEnabled);
                // The play cursor is set to the replay time at once rather than waiting for the
                // next timer tick.
                ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = time;
                //
                // Sync the PTZ with playback speed
                //
                Builder.CoordinatorPtz.UpdateControls();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        
        private void buttonLive_Click(object sender, EventArgs e)
        {
            Builder.CoordinatorController.SwitchToLiveForSelectedTiles();
        }
        
        /// <summary>
        /// Resets the speed index to the device default. The tile is moved to the substream when it
        /// is not in a maximised single-tile view and the viewer asks for that. A player whose
        /// parent is not a Tile returns before going live, as does a camera the user may no longer
        /// watch live. Afterwards POS mode, audio input and all controls are refreshed.
        /// </summary>
        private void VideoSwitchToLive(VideoPlayer player)
        {
            //
            // Set the playback speed to normal.
            //
            try
            {
                //
                // Set the playback speed to normal.
                //
                player.Video.PlaybackSpeedIndex = player.Video.Camera.Device.Capabilities.
                    PlaybackPlaySpeedsDefaultIndex;
                player.PosTextClear();
                //
                // If the view is currently in substream and the current viewer is not the max single tile view, then change to sustream
                // Dont change to sub stream for max single tile maximized viewer.
                //
                Tile tile = player.Parent as Tile;
                if (tile == null) return;
                if (!tile.Viewer.IsSingleTileMaximized && Builder.CoordinatorViewer.ShouldSwitchToSubStream(player, true, false))
                {
                    player.Video.IsAlternateStream = true;
                }
                //
                // Make sure the user is authorized. May get here if user deleted the favorites with a live tile.  The device might still be connected.
                //
                if (!Builder.CoordinatorPermissions.CanUserVieweLiveVideo(player.Video.Camera.Id)) return;
                //
                // Switch to live, using the substream.
                //
                Builder.CoordinatorHal.LiveVideoShow(player.Video);
                Builder.CoordinatorViewer.SetPosMode(player);
                player.Video.IsAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled & player.IsSelected && VideoPlayersSelected.Count == 1;
                Builder.CoordinatorHal.AudioInputEnable(player.Video, player.Video.IsAudioInputEnabled);
                Builder.CoordinatorController.UpdateControls();
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Polls the playback time for the play cursor. GetPlaybackTime returns MinValue when no
        /// selected tile plays back, and that value is then written to PlayTime.
        /// </summary>
        private void timerTimeline_Tick(object sender, EventArgs e)
        {
            // Returon if form is disposed
            if (!ControllerPanel.timeLineControls.Enabled) return;
            if (VideoPlayersSelected.Count == 0)
                return;
            ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = GetPlaybackTime();
        }
        /// <summary>
        /// The first selected tile in playback supplies the time. A live-only selection gives
        /// MinValue.
        /// </summary>
        public DateTime GetPlaybackTime()
        {
            if (VideoPlayersSelected.Count == 0)
                return DateTime.MinValue;
            foreach (VideoPlayer player in VideoPlayersSelected)
            {
                if (player.Video.IsPlayback)
                {
                    return Builder.CoordinatorHal.VideoGetTime(player.Video);
                }
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// MinValue is the marker for "no known time", as written by the timer and by
        /// UpdateVideoTime for live video, so there is nothing to centre on.
        /// </summary>
        public void CenterTimeline()
        {
            //
            // If there is no valid play cursor then just return.
            //
            if (ControllerPanel.timeLineControls.trackbarTimeline.PlayTime == DateTime.MinValue) return;
            //
            // Keep the same duration.
            //
            ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(ControllerPanel.timeLineControls.trackbarTimeline.PlayTime, TimeSpan.Zero, true);
        }

        /// <summary>
        /// Both DateTime extremes are treated as "no time" and leave the window alone. The
        /// constructor calls this with DateTime.Now.
        /// </summary>
        public void CenterTimelineWithTime(DateTime time)
        {
            if (time == DateTime.MinValue) return;
            if (time == DateTime.MaxValue) return;
            ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(time, TimeSpan.Zero, true);
        }
        /// <summary>
        /// SwitchStream and UpdateStream read this to restart playback at the same position on the
        /// other stream.
        /// </summary>
        public DateTime GetTimelineTime()
        {
            return ControllerPanel.timeLineControls.trackbarTimeline.PlayTime;
        }
        #endregion

        #region I. Playback Controls

        /// <summary>
        /// Play combines two routes: resuming playback for playback tiles and resuming live for
        /// paused live tiles, each with its own permission. Pause needs its rule plus either watch
        /// permission. The live/playback switch is shown whenever playback permission holds for the
        /// selection, which includes any local-file tile.
        /// </summary>
        private void UpdateControlsPlayback()
        {
            //
            // Playback Controls
            //
            TimelineControls.buttonFramePrevious.Enabled = IsPlaybackFramePreviousEnabled && UserHasWatchPlaybackVideoPermission;
            TimelineControls.buttonRewind.Enabled = IsPlaybackRewindEnabled && UserHasWatchPlaybackVideoPermission;
            TimelineControls.buttonPlay.Enabled = (IsPlaybackPlayEnabled && UserHasWatchPlaybackVideoPermission) || (IsLivePlayEnabled && UserHasWatchLiveVideoPermission);
            TimelineControls.buttonPause.Enabled = (IsPausedEnabled && UserHasWatchPlaybackVideoPermission) || (IsPausedEnabled && UserHasWatchLiveVideoPermission);
            TimelineControls.buttonFastForward.Enabled = IsPlaybackFastForwardEnabled && UserHasWatchPlaybackVideoPermission;
            TimelineControls.buttonFrameNext.Enabled = IsPlaybackFrameNextEnabled && UserHasWatchPlaybackVideoPermission;
            TimelineControls.buttonRecording.Enabled = IsPlaybackRecordingEnabled && UserHasWatchPlaybackVideoPermission;
            TimelineControls.switchButtonMainSubstream.Visible = IsPlaybackStreamSelectionEnabled;
            TimelineControls.switchButtonBandwidthHighLow.Visible = IsPlaybackBandwidthSelectionEnabled;
            TimelineControls.switchButtonLivePlayback.Visible = UserHasWatchPlaybackVideoPermission;
        }
        /// <summary>
        /// Reads the switch after the click: Off means high bandwidth, the same mapping
        /// UpdateBandwidth and UpdateVideoState use. On failure the error is logged and shown. The
        /// finally then clears the status bar, which replaces the Failed message set in the catch.
        /// </summary>
        private void SwitchButtonBandwidth_Click(object sender, EventArgs e)
        {
            bool IsSelectHighBandwidth = ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.State == SwitchButton.ButtonState.Off;
            Cursor.Current = Cursors.WaitCursor;
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.ProcessingRequest));
            try
            {
                ChangeBandwidthsForSelectedTiles(IsSelectHighBandwidth);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.Failed));
                CoordinatorLogging.LogError("Couldn't switch bandwidth", ex);
                MessageBox.Show(ex.Message, "Couldn't switch bandwidths on one or more cameras");
            }
            finally
            {
                Builder.FormMain.ShowStatusMessage(String.Empty);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Off after the click means the primary (main) stream.
        /// </summary>
        private void SwitchButtonStream_Click(object sender, EventArgs e)
        {
            bool istostreamPrimary = false;
            istostreamPrimary = ControllerPanel.timeLineControls.switchButtonMainSubstream.State == SwitchButton.ButtonState.Off;
            SwitchStream(istostreamPrimary);
        }
        /// <summary>
        /// To primary, only alternate-stream tiles with main-stream permission change. To sub, or
        /// without that permission, main-stream tiles move to the alternate stream: live tiles
        /// directly, playback tiles by restarting playback at the timeline time.
        /// </summary>
        public void SwitchStream(bool isPrimary)
        {
            var maxMainStream = Builder.CoordinatorSettings.Machine.MaxMainStream;
            var mainStreamVideos = Builder.CoordinatorViewer.MainStreamVideos;

            foreach (VideoPlayer _player in VideoPlayersSelected)
            {
                // permission && default = primary
                // switch view for single item window on the fly to avoid entering / exit fullscreen mode during change
                if (isPrimary && UserHasWatchHighBandwidthPermissionOnCamera(_player.Video.Camera))
                {
                    if (_player.Video.IsAlternateStream)
                    {
                        // mainStreamVideos starts as the viewer's count of main-stream videos and
                        // is increased here as tiles switch. With a MaxMainStream of 4 and 4
                        // already on main, the next live tile takes this branch.
                        if (mainStreamVideos + 1 > maxMainStream && _player.Video.IsLive)
                        {
                            Tile _tile = _player.Parent as Tile;

                            if (_tile == null) continue;

                            // Inside a maximised single-tile view the switch is made anyway and
                            // the loop stops. In a mixed viewer the user is told, the switches are
                            // re-synced with UpdateVideoState and the method returns.
                            if (_tile.Viewer.IsSingleTileMaximized)
                            {
                                Builder.CoordinatorHal.StreamSetPrimary(_player.Video);
                                break;
                            }
                            else
                            {
                                MessageBox.Show(CoordinatorText.GetText(TextId.SwitchStreamInMixedViewerDisabled));
                                UpdateVideoState();
                                return;
                            }
                        }
                        else if (_player.Video.IsLive || _player.Video.State == VideoState.Blank || _player.Video.State == VideoState.NoVideo)
                        {
                            // Check whether the resolution falls in limitted range
                            if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
                            {
                                // The switch is set back to On (alternate) before the message,
                                // since this tile stays on the substream.
                                ControllerPanel.timeLineControls.switchButtonMainSubstream.State = SwitchButton.ButtonState.On;
                                MessageBox.Show(CoordinatorText.GetText(TextId.TileResolutionBig));
                                return;
                            }
                            Builder.CoordinatorHal.StreamSetPrimary(_player.Video);
                            // Counted locally, so later tiles in the same loop see the new total.
                            mainStreamVideos++;
                        }
                        else
                        {
                            // restart playback at new stream with same time as before
                            DateTime time = Builder.CoordinatorController.GetTimelineTime();
                            // Playback(time) replays every selected tile, not only this one, at
                            // the timeline time; the flag cleared here makes this tile reopen on
                            // the main stream.
                            _player.Video.IsAlternateStream = false;
                            Builder.CoordinatorController.Playback(time);
                        }
                    }
                }
                // if not permission = substream
                // switch view for single item window on the fly to avoid entering / exit fullscreen mode during change
                else if (!_player.Video.IsAlternateStream)
                {
                    if (_player.Video.IsLive)
                    {
                        // For a live tile, the hardware layer switches the stream directly without
                        // a restart.
                        Builder.CoordinatorHal.StreamSetAlternate(_player.Video);
                    }
                    else
                    {
                        // restart playback at new stream with same time as before
                        DateTime time = Builder.CoordinatorController.GetTimelineTime();
                        _player.Video.IsAlternateStream = true;
                        Builder.CoordinatorController.Playback(time);

                    }
                }
            }
        }
        /// <summary>
        /// Off after the click means live, On means playback. A lone local-file, virtual-stream or
        /// locally recording tile forces the switch back to Off and nothing else happens.
        /// </summary>
        private void SwitchButtonLivePlayback_Click(object sender, EventArgs e)
        {
            //
            // Don't swtich the Single Tile.
            //
            if (IsSingleTileLocalRecordingSwitch())
            {
                ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
                return;
            }
            if (ControllerPanel.timeLineControls.switchButtonLivePlayback.State == SwitchButton.ButtonState.Off)
            {
                SwitchToLiveForSelectedTiles();
                return;
            }
            SwitchToPlaybackForSelectedTiles();
        }
        /// <summary>
        /// Returns false for any selection that is not exactly one tile, leaving the per-tile
        /// checks in the switch methods to filter such tiles.
        /// </summary>
        private bool IsSingleTileLocalRecordingSwitch()
        {
            if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
                return false;
            VideoPlayer player = Builder.CoordinatorViewer.VideoPlayersSelected[0];

            if (player.Video.IsLocalFilePlayback)
                return true;
            if (player.Video.Camera.IsVirtualStream)
                return true;
            if (player.Video.IsLocalFileRecording)
            {
                MessageBox.Show(
                    CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                return true;
            }
            return false;
        }
        /// <summary>
        /// Only tiles that support more than one bandwidth in their current mode change. High needs
        /// main-stream permission on that camera; low is applied without a permission check.
        /// </summary>
        private void ChangeBandwidthsForSelectedTiles(bool doSelectHighBandwidth)
        {
            foreach (VideoPlayer player in VideoPlayersSelected)
            {
                if (VideoSupportsMultipleBandwidths(player.Video))
                {
                    if (doSelectHighBandwidth)
                    {
                        if (UserHasWatchHighBandwidthPermissionOnCamera(player.Video.Camera))
                        {
                            Builder.CoordinatorHal.BandwidthSetHigh(player.Video);
                        }
                    }
                    else
                    {
                        Builder.CoordinatorHal.BandwidthSetLow(player.Video);
                    }
                }
            }
        }
        /// <summary>
        /// Each selected tile that is not recording locally goes live and then gets
        /// DigitalZoom(0.1f) at its location. A recording tile shows its own message and is
        /// skipped. Afterwards the play cursor is set to local now and the window is centred on it.
        /// </summary>
        public void SwitchToLiveForSelectedTiles()
        {
            try
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Live));
                Cursor.Current = Cursors.WaitCursor;
                foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
                {
                    Application.DoEvents();
                    //
                    // Exclude local file
                    //
                    if (player == null) continue;
                    if (player.Video.IsLocalFileRecording)
                    {
                        MessageBox.Show(
                            CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                        continue;
                    }
                    VideoSwitchToLive(player);
                    player.DigitalZoom(0.1f, player.Location);
                }
                ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = DateTime.Now;
                //
                //Adjust time line to correct position.
                //
                CenterTimeline();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                Builder.FormMain.ShowStatusMessage(string.Empty);
            }
        }
        /// <summary>
        /// Switches every selected device tile to instant replay. Local files and virtual streams
        /// are left out, tiles recording locally get a message each, and refused cameras are
        /// gathered into one message shown after the window is centred.
        /// </summary>
        public void SwitchToPlaybackForSelectedTiles()
        {
            try
            {
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Playback));
                // Set cursor to Waitcursor

                Cursor.Current = Cursors.WaitCursor;
                Application.UseWaitCursor = true;

                // Convsersion, it's a stringbuffer
                StringBuilder notPermittedCameraTitles = new StringBuilder();

                //
                // Try playback for all tiles
                //
                foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
                {
                    // Exclude local files
                    if (!player.Video.IsLocalFilePlayback && !player.Video.Camera.IsVirtualStream)
                    {
                        if (player.Video.IsLocalFileRecording)
                        {
                            MessageBox.Show(
                                CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                            continue;
                        }
                        // TPR: 2975 - Restricted users see main window status text update for group of cameras with no permission
                        if (!UserHasWatchPlaybackVideoPermissionOnCamera(player.Video.Camera))
                        {
                            // If it's the first tile thats does'nt have watch playback permissions, store some stuff
                            if (notPermittedCameraTitles.Length == 0)
                            {
                                // Store permission message and camera name
                                string temp = String.Format(CoordinatorText.GetText(TextId.NoUserViewIsNoPermission), player.Video.Camera.Title);

                                // Remove the period from the string, so we can eeth  out the message box
                                temp = temp.TrimEnd('.');

                                // Apend the name of our restricted camera to the message
                                notPermittedCameraTitles.Append(temp);
                            }
                            else
                            {
                                // If it's not the first tile, just append the name in brackets
                                notPermittedCameraTitles.Append(String.Format(" [{0}]", player.Video.Camera.Title));
                            }
                            continue;
                        }
                        else
                        {
                            Application.DoEvents();
                            VideoInstantPlayback(player);
                            player.DigitalZoom(0.1f, player.Location);
                        }
                    }
                }
                //
                // Adjust time line to correct position.
                //
                CenterTimeline();

                // If user did have the correct preset permissions and we saved video names, display the message box now.
                if (notPermittedCameraTitles.Length > 0)
                {
                    MessageBox.Show(notPermittedCameraTitles.ToString().TrimEnd(','), CoordinatorText.GetText(TextId.NoUserViewIsNoPermissionTitle));
                }
            }
            finally
            {
                // Clean up what we messed with before.
                Cursor.Current = Cursors.Default;
                Application.UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(string.Empty);
            }
        }
        /// <summary>
        /// Either main-stream permission code counts, live or playback, regardless of the tile's
        /// current mode.
        /// </summary>
        private bool UserHasWatchHighBandwidthPermissionOnCamera(Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchPlaybackMainStreamVideo) ||
                Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.WatchLiveMainStreamVideo);
        }
        /// <summary>
        /// IP cameras use camera-level lists, virtual streams never qualify, and other cameras use
        /// device-level lists. Each case picks the live or playback list by IsLive.
        /// </summary>
        private bool VideoSupportsMultipleBandwidths(Video video)
        {
            if (video.Camera.IsIpCamera)
            {
                // only check if ipcamera attribute is set and we are requesting ip camera methods
                // revert back to video.Camera.Device.Capabilities to remove this logic and speed up processing
                if (video.IsLive)
                {
                    return (video.Camera.Capabilities.LiveBandwidthsKbps.Length > 1);
                }
                else
                {
                    return (video.Camera.Capabilities.PlaybackBandwidthsKbps.Length > 1);
                }

            }
            else if (video.Camera.IsVirtualStream)
            {
                return false;
            }
            else
            {
                if (video.IsLive)
                {
                    return (video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1);
                }
                else
                {
                    return (video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1);
                }
            }
        }
       
        /// <summary>
        /// Toggle form of talk: the panel reports the button state, and the single selected tile's
        /// audio output follows it.
        /// </summary>
        private void ButtonTalk_StateChanged(bool isClicked)
        {
            if (VideoPlayersSelected.Count != 1)
                return;
            Builder.CoordinatorHal.AudioOutputEnable(VideoPlayersSelected[0].Video, isClicked);
        }

        /// <summary>
        /// Synchronous devices step once per device. Local files skip the permission check, and
        /// refused cameras are silently passed over.
        /// </summary>
        private void buttonFramePrevious_Click(object sender, EventArgs e)
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    if (player.Video.IsLocalFilePlayback || UserHasWatchPlaybackVideoPermissionOnCamera(player.Video.Camera))
                        Builder.CoordinatorHal.PlaybackFramePrevious(player.Video);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        private void buttonRewind_Click(object sender, EventArgs e)
        {
            Rewind();
        }
        /// <summary>
        /// Each press either starts rewind at the default speed index or, when already rewinding,
        /// moves to the next entry, wrapping round by modulo. Local files use the file speed list
        /// when it is non-empty. The speed index is updated before the synchronous-device check, so
        /// every tile's index follows even when no second command is sent to its device.
        /// </summary>
        public void Rewind()
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                for (int count = 0; count < VideoPlayersSelected.Count; count++)
                {
                    VideoPlayer player = VideoPlayersSelected[count];
                    // Starts empty so that a device tile, or a file whose device has no file
                    // speeds, falls through to the device list below.
                    float[] speeds = new float[] { };
                    bool isFile = false;
                    if (player.Video.IsLocalFilePlayback)
                    {
                        speeds = player.Video.Camera.Device.Capabilities.PlaybackRewindSpeedsFromFile;
                        isFile = true;
                    }
                    // use non-file list if it either is not a file, or the file speeds do not exist.
                    if (speeds.Length == 0)
                    {
                        speeds = player.Video.Camera.Device.Capabilities.PlaybackRewindSpeeds;
                        isFile = false;
                    }
                    if (speeds.Length == 0) continue;
                    if (!player.Video.IsLocalFilePlayback && !UserHasWatchPlaybackVideoPermissionOnCamera(player.Video.Camera)) continue;
                    if (player.Video.State != VideoState.PlaybackRewind)
                    {
                        if (isFile)
                        {
                            player.Video.PlaybackSpeedIndex =
                            player.Video.Camera.Device.Capabilities.PlaybackRewindSpeedsFromFileDefaultIndex;
                        }
                        else
                        {
                            player.Video.PlaybackSpeedIndex =
                            player.Video.Camera.Device.Capabilities.PlaybackRewindSpeedsDefaultIndex;
                        }
                    }
                    else
                    {
                        player.Video.PlaybackSpeedIndex++;
                    }
                    // With speeds {2, 4, 8} and index 2 while rewinding, the press gives 3 % 3 =
                    // 0, the first entry. The modulo also folds a default index at or above the
                    // list length back into range.
                    player.Video.PlaybackSpeedIndex %= speeds.Length;
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    float playbackSpeed = speeds[player.Video.PlaybackSpeedIndex];
                    Builder.CoordinatorHal.PlaybackRewind(player.Video, playbackSpeed);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        private void buttonPlay_Click(object sender, EventArgs e)
        {
            Play();
        }
        /// <summary>
        /// Each synchronous device is driven once, through its first selected tile; the remaining
        /// tiles on it are skipped.
        /// </summary>
        public void Play()
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    HandlePlayButton(player);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        private void buttonPause_Click(object sender, EventArgs e)
        {
            Pause();
        }
        public void Pause()
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    HandlePauseButton(player);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        /// <summary>
        /// Acts by state. Blank, no-video or live tiles get nothing. A paused live tile resumes
        /// live. Pause, frame step, stop, rewind and fast forward resume normal playback. A tile
        /// already playing steps to the next play speed. A NotSupportedException from the hardware
        /// layer goes to the status bar rather than a dialog.
        /// </summary>
        private void HandlePlayButton(VideoPlayer player)
        {
            try
            {
                //
                // If "play" is on, then user was playing back and user has clicked "pause"
                //
                if (player.Video.State == VideoState.Blank || player.Video.State == VideoState.NoVideo)
                    return;
                if (player.Video.State == VideoState.LiveVideo)
                    return;

                //
                // "Pause" is on, so now the user has clicked "play".
                //
                if (player.Video.State == VideoState.LiveVideoPause)
                {
                    LiveResume(player);
                    return;
                }
                //
                // "Play" is on, so now the user has clicked "stop"
                // or, currently fast-forward, simply stop the fast-forward action
                // an clear the speed so video starts to play at regular speed.
                //
                if (player.Video.State == VideoState.PlaybackPause ||
                    player.Video.State == VideoState.PlaybackFrameStep ||
                    player.Video.State == VideoState.PlaybackStopped ||
                    player.Video.State == VideoState.PlaybackRewind ||
                    player.Video.State == VideoState.PlaybackFastForward)
                {
                    
                    PlaybackResume(player);
                    return;
                }
                if (player.Video.State == VideoState.Playback)
                {
                    //
                    // Get the speeds from the drop down list.
                    //
                    float[] speeds = player.Video.Camera.Device.Capabilities.PlaybackPlaySpeeds;

                    //
                    // If there are no speeds, just return.
                    //
                    if (speeds.Length == 0) return;

                    //
                    // I the first time.
                    //
                    player.Video.PlaybackSpeedIndex++;
                    // With speeds {1, 2, 4} and index 2, the press wraps to index 0 and plays at
                    // speed 1.
                    player.Video.PlaybackSpeedIndex %= speeds.Length;
                    float playbackSpeed = speeds[player.Video.PlaybackSpeedIndex];
                    Builder.CoordinatorHal.PlaybackPlay(player.Video, playbackSpeed);
                }
            }
            catch (NotSupportedException ex)
            {
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }
        /// <summary>
        /// Already paused or idle tiles are left alone. Live tiles use the live pause; every other
        /// state uses the playback pause, which also pushes the paused time to the tile and the
        /// timeline.
        /// </summary>
        private void HandlePauseButton(VideoPlayer player)
        {
            try
            {
                //
                // "Stop" is on, so now the user has clicked "pause".
                // RTSP Pause initiated from TimelineControls
                //
                if (player.Video.State == VideoState.Blank || player.Video.State == VideoState.NoVideo)
                    return;
                if (player.Video.State == VideoState.LiveVideoPause)
                    return;
                if (player.Video.State == VideoState.PlaybackPause)
                    return;
                if (player.Video.State == VideoState.LiveVideo)
                {
                    LivePause(player);
                }
                else
                {
                    PlaybackPause(player);
                }
            }
            catch (NotSupportedException ex)
            {
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }
        private void buttonFastForward_Click(object sender, EventArgs e)
        {
            FastForward();
        }
        /// <summary>
        /// Same speed-cycling scheme as Rewind, with the fast-forward lists. Unlike Rewind there is
        /// no per-tile playback permission check here.
        /// </summary>
        public void FastForward()
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                for (int count = 0; count < VideoPlayersSelected.Count; count++)
                {
                    VideoPlayer player = VideoPlayersSelected[count];
                    float[] speeds = new float[] { };
                    bool isFile = false;
                    if (player.Video.IsLocalFilePlayback)
                    {
                        speeds = player.Video.Camera.Device.Capabilities.PlaybackFastForwardSpeedsFromFile;
                        isFile = true;
                    }
                    // use non-file list if it either is not a file, or the file speeds do not exist.
                    if (speeds.Length == 0)
                    {
                        speeds = player.Video.Camera.Device.Capabilities.PlaybackFastForwardSpeeds;
                        isFile = false;
                    }
                    if (speeds.Length == 0) continue;
                    if (player.Video.State != VideoState.PlaybackFastForward)
                    {
                        if (isFile)
                        {
                            player.Video.PlaybackSpeedIndex =
                            player.Video.Camera.Device.Capabilities.PlaybackFastForwardSpeedsFromFileDefaultIndex;
                        }
                        else
                        {
                            player.Video.PlaybackSpeedIndex =
                            player.Video.Camera.Device.Capabilities.PlaybackFastForwardSpeedsDefaultIndex;
                        }
                    }
                    else
                    {
                        player.Video.PlaybackSpeedIndex++;
                    }
                    player.Video.PlaybackSpeedIndex %= speeds.Length;
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    //
                    // Set the speed to off
                    //
                    float playbackSpeed = speeds[player.Video.PlaybackSpeedIndex];
                    Builder.CoordinatorHal.PlaybackFastForward(player.Video, playbackSpeed);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        /// <summary>
        /// Steps every selected tile, once per synchronous device, without a per-tile permission
        /// check.
        /// </summary>
        private void buttonFrameNext_Click(object sender, EventArgs e)
        {
            try
            {
                List<Device> deviceList = new List<Device>();
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    if (IsSynchronousPlayback(player.Video, ref deviceList)) continue;
                    Builder.CoordinatorHal.PlaybackFrameNext(player.Video);
                }
            }
            catch (Exception ex)
            {
                ProcessException(ex);
            }
        }
        /// <summary>
        /// Toggles local recording. If any selected tile records, every recording selected tile is
        /// stopped; otherwise recording starts for each selected tile, and LocalRecordingStart
        /// refuses when another tile already records. The sender is cast to PlaybackButton, so this
        /// handler expects that control type.
        /// </summary>
        private void buttonRecording_Click(object sender, EventArgs e)
        {
            //
            // Dont turn on or off if it is not enabled
            //
            if (!((PlaybackButton)sender).Enabled)
                return;

            if (IsSelectedVideoRecordingLocally)
            {
                //
                // The event handler will take care of resetting in the event of error.
                //
                foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
                {
                    if (player.Video.State == VideoState.RecordingLocally)
                    {
                        LocalRecordingStop(player.Video);
                    }
                }
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.Recording));
            }
            else
            {
                foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
                {
                    LocalRecordingStart(player.Video);
                }
            }
        }
        /// <summary>
        /// Creates a collector item, records into the user's local recording folder under the
        /// item's file name, copies the recording's start time into the item and refreshes the
        /// controls. A different tile already recording makes it show a message and return before
        /// anything is created.
        /// </summary>
        public void LocalRecordingStart(Video video)
        {
            CollectorItemLocalRecording item = null;
            bool recordingStarted = false;
            //
            // If there is already a local recording in progress, then return
            //
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayers)
            {
                if (player.Video != video && player.Video.IsLocalFileRecording)
                {
                    MessageBox.Show(
                        CoordinatorText.GetText(TextId.StreamSwitchPlaybackDisabled), CoordinatorText.GetText(TextId.PlaybackDisabled));
                    return;
                }
            }

            try
            {
                item = Builder.CoordinatorCollector.AddLocalRecording(video);
                // The combined path ends in the collector item's file name, so each recording goes
                // to its own file inside the configured folder.
                string folder = Path.Combine(Builder.CoordinatorDataStore.Settings.User.FolderLocalRecordings, item.Filename);
                Builder.CoordinatorHal.LocalRecordingStart(video, folder);
                item.StartTime = video.LocalFileRecording.StartTime;
                UpdateControls();

                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.RecordingLocalyStarted));
                recordingStarted = true;
            }
            catch (Exception ex)
            {
                // If starting fails, the collector item and the recording state are undone. The
                // finally block below starts the button animation only after a successful start.
                Builder.CoordinatorCollector.RemoveItem(item);
                video.LocalFileRecording = null;
                ControllerPanel.timeLineControls.buttonRecording.StopAnimation();
                UpdateControls();
                CoordinatorLogging.LogError("Couldn't start local recording", ex);
                MessageBox.Show(ex.Message, "Error");
            }
            finally
            {
                // Start annimation
                if (recordingStarted)
                    Builder.ControllerPanel.timeLineControls.buttonRecording.StartAnimation();
            }
        }

        /// <summary>
        /// Returns early when the video is not recording; the finally still stops the button
        /// animation in that case.
        /// </summary>
        public void LocalRecordingStop(Video video)
        {
            try
            {
                if (!video.IsLocalFileRecording)
                    return;
                Builder.CoordinatorHal.LocalRecordingStop(video);
                ControllerPanel.timeLineControls.buttonRecording.StopAnimation();

                UpdateControls();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't stop local recording", ex);
                MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.Error));
            }
            finally
            {
                Builder.ControllerPanel.timeLineControls.buttonRecording.StopAnimation();
            }
        }
        /// <summary>
        /// Common error path for the playback actions. Vendor information is removed from the
        /// message shown in the status bar and dialog, while the full exception goes to the log.
        /// </summary>
        private void ProcessException(Exception ex)
        {
            Builder.FormMain.ShowStatusMessageError(Builder.CoordinatorMain.RemoveVendorInformation(ex.Message));
            MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(ex.Message), "Error");
            CoordinatorLogging.LogError(ex);
        }
        //
        // Methods parse the videos set controls to match the Video state and Device Capabilities
        //
        public int PlaybackStreamSelectionGetIndex
        {
            get
            {
                return GetStreamIndexOfFirstSelectedVideoTile();
            }
        }
        /// <summary>
        /// Counts selected tiles with more than one stream in their current mode, using the same
        /// GetStreams rule as the stream switch.
        /// </summary>
        private int GetNumberOfSelectedVideoPlayersThatSupportMultiStreaming()
        {
            int cnt = 0;
            foreach (VideoPlayer player in VideoPlayersSelected)
            {
                if (GetStreams(player.Video) > 1)
                { cnt++; }
            }
            return cnt;
        }
        /// <summary>
        /// Returns 0 for main and 1 for alternate, taken from the first tile that reports at least
        /// one stream; a single-stream tile reads as 0. The result is -1 when no tile reports a
        /// stream, including an empty selection.
        /// </summary>
        private int GetStreamIndexOfFirstSelectedVideoTile()
        {
            foreach (VideoPlayer _player in VideoPlayersSelected)
            {
                int isMultiStreamPossible = GetStreams(_player.Video);
                if (isMultiStreamPossible == 1)
                {
                    return 0;//low stream
                }
                else if (isMultiStreamPossible > 1)
                {
                    return _player.Video.IsAlternateStream ? 1 : 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Looks at all players, not only the selected ones, and returns 0 when the viewer has
        /// none.
        /// </summary>
        private int GetStreamIndexOfFirstVideoTile()
        {
            if (VideoPlayers.Count > 0)
            {
                return VideoPlayers[0].Video.IsAlternateStream ? 1 : 0;
            }
            return 0;
        }
        /// <summary>
        /// 0 means high, 1 low and -1 undetermined. With no multi-bandwidth tile the index is -1.
        /// With exactly one, a user lacking high-bandwidth playback permission is shown low. With
        /// several, the shared state is returned, or -1 when they differ.
        /// </summary>
        public int PlaybackBandwidthSelectionGetIndex
        {
            get
            {
                switch (GetNumberOfSelectedVideoPlayersThatSupportMultipleBandwidths())
                {
                    case 0:
                        return -1;
                    case 1:
                        if (!UserHasWatchHighBandwidthPlaybackVideoPermission)
                            return 1;
                        return GetBandwidthIndexOfFirstSelectedVideoTile();
                    default:
                        return GetBandwidthIndexOfAllSelectedVideoTile();
                }
            }
        }
        /// <summary>
        /// Uses device-level lists for every camera, unlike VideoSupportsMultipleBandwidths, which
        /// uses camera-level lists for IP cameras.
        /// </summary>
        private int GetNumberOfSelectedVideoPlayersThatSupportMultipleBandwidths()
        {
            int cnt = 0;

            foreach (VideoPlayer player in VideoPlayersSelected)
            {

                if (player.Video.IsLive)
                {
                    if (player.Video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1)
                    { cnt++; }
                }
                else
                {
                    if (player.Video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1)
                    { cnt++; }
                }
            }
            return cnt;
        }
        private int GetBandwidthIndexOfFirstSelectedVideoTile()
        {
            foreach (VideoPlayer _player in VideoPlayersSelected)
            {
                if (_player.Video.IsLive)
                {
                    if (_player.Video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1)
                    {
                        return _player.Video.IsBandwidthHigh ? 0 : 1;
                    }
                }
                else
                {
                    if (_player.Video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1)
                    {
                        return _player.Video.IsBandwidthHigh ? 0 : 1;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Tracks whether every counted tile is high (allOn) or low (allOff). Two tiles on high and
        /// one on low clear both flags and give -1, while all low gives 1. With no counted tile
        /// both flags stay true and the result is also -1.
        /// </summary>
        private int GetBandwidthIndexOfAllSelectedVideoTile()
        {
            int currentStatus = -1;
            bool allOn = true;
            bool allOff = true;
            foreach (VideoPlayer _player in VideoPlayersSelected)
            {
                if (_player.Video.IsLive)
                {
                    if (_player.Video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1)
                    {
                        currentStatus = _player.Video.IsBandwidthHigh ? 0 : 1;
                        if (currentStatus == 0)
                        {
                            allOff = false;
                        }
                        else
                        {
                            allOn = false;
                        }
                    }
                }
                else
                {
                    if (_player.Video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1)
                    {

                        currentStatus = _player.Video.IsBandwidthHigh ? 0 : 1;
                        if (currentStatus == 0)
                        {
                            allOff = false;
                        }
                        else
                        {
                            allOn = false;
                        }
                    }
                }
            }

            if (allOff == true && allOn == false)
                return 1;
            else if (allOff == false && allOn == true)
                return 0;
            return -1;
        }
        #endregion

        #region Controls

        //Video is live, Playback
        private bool IsInPlaybackMode
        {
            get
            {
                foreach (VideoPlayer player in VideoPlayersSelected)
                {
                    //
                    // one of the players is in playback mode
                    //
                    if (player.Video.IsPlayback)
                        return true;
                }

                return false;
            }
        }
        private bool IsPlaybackPausedOrPlaying(Video video)
        {
            return (video.State == VideoState.PlaybackPause || video.State == VideoState.Playback);
        }
        private void LivePause(VideoPlayer player)
        {
            Builder.CoordinatorHal.LiveVideoPause(player.Video);
        }
        /// <summary>
        /// Resuming live reopens the live view and reapplies the single-selection audio input rule.
        /// </summary>
        private void LiveResume(VideoPlayer player)
        {
            Builder.CoordinatorHal.LiveVideoShow(player.Video);
            player.Video.IsAudioInputEnabled = Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled & player.IsSelected && VideoPlayersSelected.Count == 1;
            Builder.CoordinatorHal.AudioInputEnable(player.Video, player.Video.IsAudioInputEnabled);
        }
        /// <summary>
        /// After pausing, the frozen time is read back and pushed to the tile and to the timeline.
        /// A MinValue (unknown) time leaves both untouched.
        /// </summary>
        private void PlaybackPause(VideoPlayer player)
        {
            Builder.CoordinatorHal.PlaybackPause(player.Video);
            DateTime time = Builder.CoordinatorHal.VideoGetTime(player.Video);
            if (time == DateTime.MinValue) return;
            player.UpdateVideoTime(time);
            Builder.CoordinatorController.UpdateVideoTime(player.Video, time);
        }
        private void PlaybackResume(VideoPlayer player)
        {
            Builder.CoordinatorHal.PlaybackResume(player.Video);
        }
        /// <summary>
        /// Subscribes to the panel's events, so Builder.ControllerPanel must exist first. It also
        /// routes the analysis request event to its own handler and creates the analysis timer, and
        /// finally centres the window on the current local time.
        /// </summary>
        public CoordinatorController()
        {
            //
            // Subscribe to Timeline controls events.
            //
            ControllerPanel.timeLineControls.buttonZoomIn.Click += buttonZoomIn_Click;
            ControllerPanel.timeLineControls.buttonZoomOut.Click += buttonZoomOut_Click;
            ControllerPanel.timeLineControls.buttonCenter.Click += buttonCenter_Click;
            ControllerPanel.timeLineControls.buttonPtz.Click += buttonPtz_Click;
            ControllerPanel.timeLineControls.buttonTalk.MouseDown += buttonTalk_MouseDown;
            ControllerPanel.timeLineControls.buttonTalk.MouseUp += buttonTalk_MouseUp;
            ControllerPanel.timeLineControls.buttonGoto.Click += buttonGoto_Click;
            ControllerPanel.timeLineControls.buttonExportSnapshot.Click += buttonExportSnapshot_Click;
            ControllerPanel.timeLineControls.buttonExportVideo.Click += buttonExportVideo_Click;

            ControllerPanel.timeLineControls.trackbarTimeline.TimelineDoubleClicked += trackBarTimeline_TimelineDoubleClicked;
            ControllerPanel.timeLineControls.trackbarTimeline.SelectionChanged += trackbarTimeline_SelectionChanged;
            ControllerPanel.timeLineControls.trackbarTimeline.CursorMoved += trackbarTimeline_CursorMoved;
            ControllerPanel.timeLineControls.trackbarTimeline.TrackbarMoved += TrackbarTimeline_TrackbarMoved;

            // Subscribe to Timer Tick
            ControllerPanel.timeLineControls.timerTimeline.Tick += timerTimeline_Tick;

            //
            // Subscribe to Timeline Bookmarks controls
            //
            ControllerPanel.timeLineControls.BookmarkAdd += BookmarkAdd_Click;
            ControllerPanel.timeLineControls.BookmarkEdit += BookmarkEdit_Click;
            ControllerPanel.timeLineControls.BookmarkDelete += BookmarkDelete_Click;
            ControllerPanel.timeLineControls.BookmarkPlay += BookmarkPlay_Click;
            ControllerPanel.timeLineControls.BookmarkShowHide += BookmarkShowHide_Click;
            ControllerPanel.timeLineControls.BookmarkPlaySeek += BookmarkPlaySeek_Click;

            //
            // Subscribe to Playback controls
            //
            ControllerPanel.timeLineControls.buttonFramePrevious.Click += buttonFramePrevious_Click;
            ControllerPanel.timeLineControls.buttonRewind.Click += buttonRewind_Click;
            ControllerPanel.timeLineControls.buttonPlay.Click += buttonPlay_Click;
            ControllerPanel.timeLineControls.buttonPause.Click += buttonPause_Click;
            ControllerPanel.timeLineControls.buttonFastForward.Click += buttonFastForward_Click;
            ControllerPanel.timeLineControls.buttonFrameNext.Click += buttonFrameNext_Click;
            ControllerPanel.timeLineControls.buttonRecording.Click += buttonRecording_Click;
            ControllerPanel.timeLineControls.switchButtonMainSubstream.Click += SwitchButtonStream_Click;
            ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.Click += SwitchButtonBandwidth_Click;
            ControllerPanel.timeLineControls.switchButtonLivePlayback.Click += SwitchButtonLivePlayback_Click;
            ControllerPanel.timeLineControls.ButtonTalkStateChanged += ButtonTalk_StateChanged;

            TimelineCameraAnalysisRequest +=
                new TimelineCameraAnalysisRequestHandler(CoordinatorController_TimelineCameraAnalysisRequest);
            _timelineCameraAnalysisTimer = new System.Windows.Forms.Timer();
            _timelineCameraAnalysisTimer.Tick += TimelineCameraAnalysisTimer_Tick;
            CenterTimelineWithTime(DateTime.Now);
        }


        /// <summary>
        /// Skipped while the active viewer is an event monitor; otherwise recomputes the timeline
        /// controls and then the playback controls.
        /// </summary>
        public void UpdateControls()
        {
            // avoid unesessary updates that slows the program down during event monitor events
            if (Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.IsEventMonitor)
                return;

            UpdateControlsTimeline();
            UpdateControlsPlayback();
        }
        /// <summary>
        /// Reapplies the audio input rule to every player with audio inputs. A failure is logged
        /// and shown for that player without stopping the loop. Controls are then refreshed, disk
        /// analysis restarts for the new selection and bookmarks are reloaded.
        /// </summary>
        public void CoordinatorViewer_VideoPlayerSelectionChanged()
        {
            foreach (VideoPlayer player in VideoPlayers)
            {
                if (player.Video != null && player.Video.Camera.Device.Capabilities.AudioInputs >= 1)
                {
                    try
                    {
                        player.Video.IsAudioInputEnabled =
                            Builder.CoordinatorDataStore.Settings.Machine.AudioInputEnabled & player.IsSelected &&
                            VideoPlayersSelected.Count == 1;
                        Builder.CoordinatorHal.AudioInputEnable(player.Video, player.Video.IsAudioInputEnabled);
                    }
                    catch (Exception ex)
                    {
                        CoordinatorLogging.LogError(ex);
                        Builder.FormMain.ShowStatusMessageError(ex.Message);
                        continue;
                    }
                }
            }
            UpdateControls();
            TimelineCameraAnalysisInitialize();
            TimelineBookmarksUpdate();
        }
        /// <summary>
        /// Deselects every player before refreshing controls, so all selection-based rules see an
        /// empty selection, and then notifies map listeners.
        /// </summary>
        public void CoordinatorViewer_MapViewSelectionChanged()
        {
            foreach (VideoPlayer player in VideoPlayers)
            {
                player.IsSelected = false;
            }

            UpdateControls();

            // Notify that some player(s) are being selected or de-selected in the VPI Map individual tile
            FireMapTilesSelectedToTreeViewMaps();

        }
        /// <summary>
        /// Scans every viewer's players. The first live tile whose camera the user may no longer
        /// watch live is closed, and the method returns without updating controls. A change for a
        /// video shown in an event monitor viewer also returns when that tile is reached in the
        /// scan.
        /// </summary>
        public void CoordinatorHal_VideoStateChanged(Video video)
        {
            // Check camera permission for post running.
            foreach (Viewer viewer in Builder.CoordinatorViewer.TabbedViewer.Viewers)
            {
                foreach (VideoPlayer player in viewer.VideoPlayers)
                {
                    if (player.Video.IsLive && !Builder.CoordinatorPermissions.CanUserVieweLiveVideo(player.Video.Camera.Id))
                    {
                        video.IsAlternateStream = false;
                        Builder.CoordinatorHal.VideoClose(player.Video);
                        return;
                    }
                    if (player.Video == video && viewer.IsEventMonitor)
                    {
                        return;
                    }
                }
            }

            UpdateLivePlay(video);
            UpdateControls();
        }

        /// <summary>
        /// Only a blank video that is neither live nor playback sets the switch back to Off.
        /// </summary>
        private void UpdateLivePlay(Video video)
        {
            if (video.State == VideoState.Blank
                && !video.IsLive
                && !video.IsPlayback)
            {
                ControllerPanel.timeLineControls.switchButtonLivePlayback.State = SwitchButton.ButtonState.Off;
            }
        }
        /// <summary>
        /// Same mapping as UpdateVideoState: the alternate stream shows On.
        /// </summary>
        public void UpdateAlternateStream(bool streamEnable)
        {
            if (streamEnable)
            {
                ControllerPanel.timeLineControls.switchButtonMainSubstream.State = SwitchButton.ButtonState.On;
            }
            else
            {
                ControllerPanel.timeLineControls.switchButtonMainSubstream.State = SwitchButton.ButtonState.Off;
            }
        }
        /// <summary>
        /// Inverted mapping: high bandwidth shows Off and low shows On.
        /// </summary>
        public void UpdateBandwidth(bool banwidthEnable)
        {
            if (banwidthEnable)
            {
                ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.State = SwitchButton.ButtonState.Off;
            }
            else
            {
                ControllerPanel.timeLineControls.switchButtonBandwidthHighLow.State = SwitchButton.ButtonState.On;
            }
        }
        /// <summary>
        /// Forces one tile's stream. Main is chosen only when the substream is not requested and
        /// the user has main-stream permission; otherwise a main-stream tile is moved to the
        /// alternate stream. A tile for which CheckLocalRecordingOn returns false stays as it is,
        /// and playback tiles switch by restarting playback at the timeline time.
        /// </summary>
        public void UpdateStream(VideoPlayer player, bool isSubstream)
        {
            // Force switch to main stream if only havently substream select from dewarp menu
            if (!isSubstream && UserHasWatchHighBandwidthPermissionOnCamera(player.Video.Camera))
            {
                if (player.Video.IsAlternateStream)
                {
                    // ensure tile does not have a single local recording
                    if (!Builder.CoordinatorViewer.CheckLocalRecordingOn(player)) return;

                    if (player.Video.IsPlayback)
                    {
                        // restart playback at new stream with same time as before
                        DateTime time = Builder.CoordinatorController.GetTimelineTime();
                        player.Video.IsAlternateStream = false;
                        Builder.CoordinatorController.Playback(time);
                    }
                    else
                    {
                        // Check whether the resolution falls in limitted range
                        if (Builder.CoordinatorViewer.IsMemoryInLimittedRange()) return;

                        Builder.CoordinatorHal.StreamSetPrimary(player.Video);
                    }
                }
            }
            // Force switch to substream if not has permission for mainstream
            else if (!player.Video.IsAlternateStream)
            {
                // ensure tile does not have a single local recording
                if (!Builder.CoordinatorViewer.CheckLocalRecordingOn(player)) return;

                if (player.Video.IsPlayback)
                {
                    // restart playback at new stream with same time as before
                    DateTime time = Builder.CoordinatorController.GetTimelineTime();
                    player.Video.IsAlternateStream = true;
                    Builder.CoordinatorController.Playback(time);
                }
                else
                {
                    Builder.CoordinatorHal.StreamSetAlternate(player.Video);
                }
            }
        }
        private bool IsLive(Video video)
        {
            // return tue if the video is live
            return (video.State == VideoState.LiveVideo ||
                    video.State == VideoState.LiveVideoPause);
        }
        /// <summary>
        /// True when any player shows a camera on this exact device and the device's type is
        /// DrvmeCsCd.
        /// </summary>
        public bool IsAnyVideoDrvmeCsCd(Device device)
        {
            foreach (VideoPlayer player in VideoPlayers)
            {
                if (player.Video.Camera.Device.Type == DeviceType.DrvmeCsCd &&
                    player.Video.Camera.Device == device)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Lets a batch command reach each synchronous-playback device only once. Callers pass a
        /// fresh list per batch. The first non-live tile of such a device is recorded and returns
        /// false (send the command); later tiles of that device return true (skip). For tiles A1
        /// and A2 on synchronous device A and B1 on another device, the results are false, true,
        /// false.
        /// </summary>
        public bool IsSynchronousPlayback(Video video, ref List<Device> DevicesProcessed)
        {
            //
            // ignore for live mode
            //
            if (video.State == VideoState.LiveVideo ||
                video.State == VideoState.LiveVideoPause)
            {
                return false;
            }
            if (!video.Camera.Device.Capabilities.PlaybackSynchronous)
                return false;
            if (DevicesProcessed.Contains(video.Camera.Device))
                return true;
            if (video.State != VideoState.LiveVideo &&
                video.State != VideoState.LiveVideoPause)
            {
                DevicesProcessed.Add(video.Camera.Device);
                return false;
            }
            return false;
        }
        /// <summary>
        /// Falls back to local now when the camera has no open video or the query throws.
        /// </summary>
        private DateTime GetDeviceDateTime(Camera camera)
        {
            DateTime time = DateTime.Now;
            try
            {
                Video video = Builder.CoordinatorViewer.VideoGet(camera);
                if (video == null)
                    return time;
                return Builder.CoordinatorHal.GetDeviceDateTime(video);
            }
            catch
            {

            }
            return time;

        }
        /// <summary>
        /// Centres on the selected tile's DateTime, or on local now when that is MinValue; any
        /// selection other than one tile is ignored.
        /// </summary>
        private void CenterTimelineSelectedVideo()
        {
            if (VideoPlayersSelected.Count != 1)
                return;
            DateTime startTime = Builder.CoordinatorViewer.VideoPlayersSelected[0].DateTime;
            if (startTime == DateTime.MinValue)
            {
                ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(DateTime.Now, TimeSpan.Zero, true);
                return;
            }

            ControllerPanel.timeLineControls.trackbarTimeline.CenterTimeline(startTime, TimeSpan.Zero, true);
        }

        #endregion

        #region CollectorMode
        /// <summary>
        /// For one selected tile, clears that camera's bookmarks, adds those stored in the tile's
        /// Tag when it plays a local file, and then asks the bookmark coordinator to refresh. A
        /// local-file tile without a bookmark list returns before that refresh.
        /// </summary>
        public void TimelineBookmarksUpdate()
        {
            if (VideoPlayersSelected.Count != 1) return;
            Camera camera = VideoPlayersSelected[0].Video.Camera;
            TimelineBookmarksClear(camera);
            if (IsLocalFilePlayback)
            {
                List<BookmarkInfo> bookmarks = VideoPlayersSelected[0].Tag as List<BookmarkInfo>;
                if (bookmarks == null) return;
                TimelineBookmarkAdd(camera, bookmarks, false);
            }
            Builder.CoordinatorBookmarks.TimelineBookmarkUpdate(camera);
        }

        /// <summary>
        /// Hands the list to the trackbar for this camera, then repaints and resets the cursor,
        /// which may still show a wait cursor from an earlier action.
        /// </summary>
        public void TimelineBookmarkAdd(Camera camera, List<BookmarkInfo> bookmarks, bool loadingFromFile)
        {
            //
            // Cameras must be unique.
            // 
            ControllerPanel.timeLineControls.trackbarTimeline.BookmarksSet(camera, bookmarks, loadingFromFile);
            ControllerPanel.timeLineControls.trackbarTimeline.Refresh();
            Cursor.Current = Cursors.Default;
        }
        public void TimelineBookmarksClear(Camera camera)
        {
            ControllerPanel.timeLineControls.trackbarTimeline.BookmarksClear(camera);
        }
        public void TimelineBookmarksClear()
        {
            ControllerPanel.timeLineControls.trackbarTimeline.BookmarksClear();
        }
        public delegate void BookmarkAddEventHandler(Video video, DateTime bookmarkTime);
        public event BookmarkAddEventHandler BookmarkAdd;
        /// <summary>
        /// The add event fires only under a licence and with a subscriber; without a licence the
        /// click does nothing.
        /// </summary>
        private void FireBookmarkAdd(Video video, DateTime bookmarkTime)
        {
            if (!Builder.CoordinatorNavigator.IsLicensed()) return;
            if (BookmarkAdd == null) return;
            BookmarkAdd(video, bookmarkTime);
        }
        public delegate void BookmarkEditEventHandler(Video video, BookmarkInfo bookmark);
        public event BookmarkEditEventHandler BookmarkEdit;
        private void FireBookmarkEdit(Video video, BookmarkInfo bookmark)
        {
            if (BookmarkEdit == null)
            {
                return;
            }
            BookmarkEdit(video, bookmark);
        }
        public delegate void BookmarkDeleteEventHandler(Camera camera, BookmarkInfo bookmark);
        public event BookmarkDeleteEventHandler BookmarkDelete;
        /// <summary>
        /// Both delete and play pass the Camera property, which is null unless exactly one tile is
        /// selected, so handlers can receive a null camera.
        /// </summary>
        private void FireBookmarkDelete(BookmarkInfo bookmark)
        {
            if (BookmarkDelete == null) return;
            BookmarkDelete(Camera, bookmark);
        }

        public delegate void BookmarkPlayEventHandler(Camera camera, DateTime bookmarkTime);
        public event BookmarkPlayEventHandler BookmarkPlay;
        private void FireBookmarkPlay(BookmarkInfo bookmark)
        {
            if (BookmarkPlay == null) return;
            BookmarkPlay(Camera, bookmark.Timestamp);
        }
        /// <summary>
        /// Null for any selection other than exactly one tile.
        /// </summary>
        private Camera Camera
        {
            get
            {
                if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
                    return null;
                return Builder.CoordinatorViewer.VideoPlayersSelected[0].Video.Camera;
            }
        }
        /// <summary>
        /// The bookmark time is the trackbar's BookMarkPosition, not the play cursor.
        /// </summary>
        public void BookmarkAdd_Click()
        {
            if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
                return;
            Video video = Builder.CoordinatorViewer.VideoPlayersSelected[0].Video;
            DateTime bookmarkTime = ControllerPanel.timeLineControls.trackbarTimeline.BookMarkPosition;
            FireBookmarkAdd(video, bookmarkTime);
        }
        /// <summary>
        /// Edit, delete and play all require the trackbar's cursor to be over a bookmark, and
        /// otherwise return at once.
        /// </summary>
        public void BookmarkEdit_Click()
        {
            if (ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark == null)
            {
                return;
            }
            if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
                return;
            BookmarkInfo bookmark = ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark;
            Video video = Builder.CoordinatorViewer.VideoPlayersSelected[0].Video;

            FireBookmarkEdit(video, bookmark);
        }
        public void BookmarkDelete_Click()
        {
            if (ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark == null)
            {
                return;
            }
            BookmarkInfo bookmark = ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark;
            FireBookmarkDelete(bookmark);

        }
        /// <summary>
        /// The trackbar's current-bookmark index is set before the play event is raised.
        /// </summary>
        public void BookmarkPlay_Click()
        {
            if (ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark == null)
            {
                return;
            }
            BookmarkInfo bookmark = ControllerPanel.timeLineControls.trackbarTimeline.CursorHitAreaBookMark;
            ControllerPanel.timeLineControls.trackbarTimeline.BookmarkCurrentSetIndex();
            FireBookmarkPlay(bookmark);
        }
        /// <summary>
        /// Toggles bookmark display under a licence. Hiding clears all bookmarks and hides the next
        /// and previous buttons. Showing asks the bookmark coordinator to refill the single
        /// selected camera, which is null for any other selection count.
        /// </summary>
        public void BookmarkShowHide_Click()
        {
            if (!Builder.CoordinatorNavigator.IsLicensed()) return;

            if (ControllerPanel.timeLineControls.trackbarTimeline.IsBookmarkEnabled)
            {
                ControllerPanel.timeLineControls.bitmapBookmarkShowHide.Image = Resources.hidebookmark;
                ControllerPanel.timeLineControls.trackbarTimeline.IsBookmarkEnabled = false;
                TimelineBookmarksClear();
                ControllerPanel.timeLineControls.bitmapButtonBookmarkNext.Visible = false;
                ControllerPanel.timeLineControls.bitmapButtonBookmarkPrevious.Visible = false;
            }
            else
            {
                ControllerPanel.timeLineControls.bitmapBookmarkShowHide.Image = Resources.showBootkmark;
                ControllerPanel.timeLineControls.trackbarTimeline.IsBookmarkEnabled = true;
                ControllerPanel.timeLineControls.bitmapButtonBookmarkNext.Visible = true;
                ControllerPanel.timeLineControls.bitmapButtonBookmarkPrevious.Visible = true;
                Builder.CoordinatorBookmarks.TimelineBookmarkUpdate(Camera);
            }
        }
        /// <summary>
        /// Plays back from the bookmark's time, moves the play cursor there and centres the window.
        /// It needs a licence and exactly one selected tile.
        /// </summary>
        public void BookmarkPlaySeek_Click(BookmarkInfo bookmark)
        {
            if (!Builder.CoordinatorNavigator.IsLicensed()) return;
            if (CurrentVideo() == null) return;
            Playback(bookmark.Timestamp);
            ControllerPanel.timeLineControls.trackbarTimeline.PlayTime = bookmark.Timestamp;
            CenterTimeline();
        }

        private Video CurrentVideo()
        {
            if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
                return null;
            return Builder.CoordinatorViewer.VideoPlayersSelected[0].Video;
        }
        public void RefreshTimelineBookMarkControlsLicenseStatus(bool enable)
        {
            ControllerPanel.timeLineControls.RefreshTimelineBookMarkControlsLicenseStatus(enable);
        }

        /// <summary>
        /// Holding Ctrl takes one snapshot of the whole active viewer instead of one per tile. The
        /// choice is kept in a field because the collector calls pass it on. Any exception only
        /// produces a status message.
        /// </summary>
        private void buttonExportSnapshot_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                //
                // Hold the CTRL key down to get a snap shot of the entire VideoRendererWindow.
                //
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    _isActiveViewerSnapshot = true;
                else
                    _isActiveViewerSnapshot = false;
                AddSnapshotsToCollector();
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.ErrorSavingSnapshot));
            }
        }
        /// <summary>
        /// The whole-viewer snapshot needs at least one player in the active viewer and does not
        /// check per-camera export permission. Per-tile snapshots are taken only for cameras that
        /// grant export.
        /// </summary>
        private void AddSnapshotsToCollector()
        {
            //
            // If there is an export request and user has CTRL key down, simply export the active viewer.
            // 
            if (_isActiveViewerSnapshot)
            {
                if(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.VideoPlayers.Count == 0)
                {
                    // TPR: 2985 - Data container content from a restricted user gets saved to collector with no message regarding permissions
                    MessageBox.Show(CoordinatorText.GetText(TextId.ExportNoCamerasMessage), CoordinatorText.GetText(TextId.ExportNoCamerasTitle));
                }
                else
                {
                    AddActiveViewerSnapshotToCollector();
                }
                return;
            }
            //
            // Simply export the VideoPlayers in the active tile channel.
            //
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (UserHasVideoExportPermissionOnCamera(player.Video.Camera))
                {
                    AddSnapshotToCollector(player);
                }
            }
        }
        /// <summary>
        /// Copies the active viewer's on-screen pixels into a bitmap of the same size with BitBlt
        /// between the window's device context and the bitmap's. Both device contexts are released
        /// in the finally block, errors are logged, and the bitmap built so far is returned.
        /// </summary>
        private Bitmap ExportActiveViewerSnapshot()
        {
            IntPtr hdcSrc = IntPtr.Zero;
            IntPtr hdcDest = IntPtr.Zero;
            Graphics windowGraphics = null;
            Graphics imageGraphics = null;
            Bitmap bitmap = null;
            try
            {
                windowGraphics = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.CreateGraphics();
                bitmap = new Bitmap(Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.Width, Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.Height, windowGraphics);
                imageGraphics = Graphics.FromImage(bitmap);
                hdcSrc = windowGraphics.GetHdc();
                hdcDest = imageGraphics.GetHdc();
                BitBlt(hdcDest, 0, 0, Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.Width, Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.Height, hdcSrc, 0, 0, 0x00CC0020 /*SRCCOPY*/);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                windowGraphics.ReleaseHdc(hdcSrc);
                imageGraphics.ReleaseHdc(hdcDest);
            }
            return bitmap;
        }

        /// <summary>
        /// Crops the exported frame to the part visible under digital zoom. For a 1920×1080 frame,
        /// a 480×270 tile and a 960×540 surface at (−240, −135), the zoom is 2, X is |−240/2×4| =
        /// 480 and Y is 270, giving a 960×540 centre crop. A surface equal to the tile at (0, 0)
        /// keeps the whole frame.
        /// </summary>
        private Bitmap ExportSnapshotOnDigitalPtz(Video video, Size originalTileRect, Bitmap cameraBitmap)
        {
            Rectangle rectangle = new Rectangle();
            float xScale = (float)cameraBitmap.Width / (float)originalTileRect.Width;
            float yScale = (float)cameraBitmap.Height / (float)originalTileRect.Height;
            float xDigitalPtzScale = (float)video.DrawingSurface.Bounds.Width / (float)originalTileRect.Width;
            float yDigitalPtzScale = (float)video.DrawingSurface.Bounds.Height / (float)originalTileRect.Height;
            rectangle.X = Math.Abs((int)((video.DrawingSurface.Bounds.Left / xDigitalPtzScale) * xScale));
            rectangle.Y = Math.Abs((int)((video.DrawingSurface.Bounds.Top / yDigitalPtzScale) * yScale));
            rectangle.Width = Math.Abs((int)(cameraBitmap.Width / xDigitalPtzScale));
            rectangle.Height = Math.Abs((int)(cameraBitmap.Height / yDigitalPtzScale));

            return cameraBitmap.Clone(rectangle, cameraBitmap.PixelFormat);
        }

        /// <summary>
        /// Exports the frame, crops it for digital zoom, stacks a caption bar above it, hands the
        /// result to the collector and writes an export audit entry. The timestamp comes from the
        /// caption bar, then the video time, then the device clock, then local now. The audit entry
        /// goes to the offline store when the database type is XmlBackup.
        /// </summary>
        public void AddSnapshotToCollector(VideoPlayer player)
        {
            //
            // Get the bitmap from the video.
            //

            Bitmap bitmap = Builder.CoordinatorHal.ExportSnapshot(player.Video);

            // If using a digital PTZ bitmap clone it and return the clipped bitmap to save
            bitmap = ExportSnapshotOnDigitalPtz(player.Video, player.OriginalTileRect, bitmap);

            // The caption bar is 18 pixels high, so the stored image is 18 pixels taller than the
            // frame.
            Bitmap captionBar = new Bitmap(bitmap.Width, 18);
            DateTime timestamp = player.CaptionBar.DateTime;
            //
            // Try to get the time from the video first.
            //
            if (timestamp == DateTime.MinValue)
            {
                timestamp = Builder.CoordinatorHal.VideoGetTime(player.Video);
            }
            //
            // If that didn't work then try to get the time from the device.
            //
            if (timestamp == DateTime.MinValue)
            {
                timestamp = Builder.CoordinatorHal.GetDeviceDateTime(player.Video);
            }
            //
            // If that didn't work then try to get just simple local time.
            //
            if (timestamp == DateTime.MinValue)
            {
                timestamp = DateTime.Now;
            }
            // The text form of the chosen timestamp ends up in the audit history entry.
            string text = timestamp.ToString();
            AddCaptionBar(player, bitmap, captionBar, timestamp);
            //
            // Warp it up in a new bitmap.
            //
            Bitmap show = new Bitmap(bitmap.Width, bitmap.Height + captionBar.Height);
            using (Graphics graphics = Graphics.FromImage(show))
            {
                graphics.DrawImage(captionBar, new Point(0, 0));
                graphics.DrawImage(bitmap, new Point(0, captionBar.Height));
            }
            Builder.CoordinatorCollector.AddSnapshot(player.Video, show, timestamp, _isActiveViewerSnapshot);

            string item = CoordinatorText.GetText(TextId.SnapshotTaken);
            string history = string.Format("{0}: {1}", item, text);

            if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.XmlBackup)
                Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.Export, player.Video.Camera.Title, history);
            else
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Export, player.Video.Camera.Title, history);

        }
        /// <summary>
        /// The collector item has no video and uses local now as its time. The audit entry is named
        /// after the active viewer panel plus a _Snapshot suffix.
        /// </summary>
        public void AddActiveViewerSnapshotToCollector()
        {

            Bitmap show = null;

            show = ExportActiveViewerSnapshot();



            Builder.CoordinatorCollector.AddSnapshot(null, show, DateTime.Now, _isActiveViewerSnapshot);
            
            string history = string.Format("{0}_Snapshot", Builder.ViewerPanel.ActiveViewer.Name);
            
            if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.XmlBackup)
                Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.Export, history, string.Format("Snapshot taken on viewer {0} with timestamp {1}", history, DateTime.Now));
            else
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.Export, history, string.Format("Snapshot taken on viewer {0} with timestamp {1}", history, DateTime.Now));
        }

        /// <summary>
        /// Draws the camera title on the left and the timestamp flush right, with a black box of
        /// indicator letters just left of the time. Each set flag adds one letter width (the width
        /// of "M" minus 4 pixels). If "M" is 12 pixels wide, Alarm and Motion give a 16-pixel box,
        /// with "A" drawn 20 and "M" 12 pixels left of the time.
        /// </summary>
        private void AddCaptionBar(VideoPlayer player, Bitmap bitmap, Bitmap captionBarBitmap, DateTime timestamp)
        {
            using (Graphics captionBarGraphics = Graphics.FromImage(captionBarBitmap))
            {
                captionBarGraphics.Clear(Color.DarkGray);
                Font font = new Font("Microsoft Sans Serif", 8);
                captionBarGraphics.DrawString(player.CameraTitle, font, Brushes.Black, new PointF(0, 3), new StringFormat());
                VideoIndicator indicators = player.VideoIndicators;
                SizeF sizeF = captionBarGraphics.MeasureString("M", font);
                int texty = 3;
                int indicatorWidth = (int)sizeF.Width;
                int indicatorOffset = 0;
                int width = 0;
                int padIndicator = 4;
                int individualIndicatorWidth = indicatorWidth - padIndicator;

                // calculate width of draw box
                if ((indicators & VideoIndicator.Alarm) == VideoIndicator.Alarm) width = width + individualIndicatorWidth;
                if ((indicators & VideoIndicator.Video) == VideoIndicator.Video) width = width + individualIndicatorWidth;
                if ((indicators & VideoIndicator.Motion) == VideoIndicator.Motion) width = width + individualIndicatorWidth;
                if ((indicators & VideoIndicator.Event) == VideoIndicator.Event) width = width + individualIndicatorWidth;

                // add offset only if there an indicator
                if (width > 0) indicatorOffset = width + padIndicator;

                SizeF sizeTime = captionBarGraphics.MeasureString(timestamp.ToString(), font);
                // The box starts 3 pixels down and is the caption height minus 6, which is 12
                // pixels for the 18-pixel bar; a zero width leaves no visible box.
                Rectangle rectangle = new Rectangle(bitmap.Width - (int)sizeTime.Width - indicatorOffset, texty, width, captionBarBitmap.Height - 6);
                
                captionBarGraphics.FillRectangle(Brushes.Black, rectangle);
                captionBarGraphics.DrawRectangle(new Pen(Color.Black), rectangle);
                
                // Draw Alarm
                if ((indicators & VideoIndicator.Alarm) == VideoIndicator.Alarm)
                {
                    captionBarGraphics.DrawString("A", font, Brushes.Red, new PointF(bitmap.Width - sizeTime.Width - indicatorOffset, texty), new StringFormat());
                    indicatorOffset = indicatorOffset - individualIndicatorWidth;
                }
                // Draw Video Lost
                if ((indicators & VideoIndicator.Video) == VideoIndicator.Video)
                {
                    captionBarGraphics.DrawString("V", font, Brushes.DarkTurquoise, new PointF(bitmap.Width - sizeTime.Width - indicatorOffset, texty), new StringFormat());
                    indicatorOffset = indicatorOffset - individualIndicatorWidth;
                }
                // Draw Video Motion
                if ((indicators & VideoIndicator.Motion) == VideoIndicator.Motion)
                {
                    captionBarGraphics.DrawString("M", font, Brushes.Orange, new PointF(bitmap.Width - sizeTime.Width - indicatorOffset, texty), new StringFormat());
                    indicatorOffset = indicatorOffset - individualIndicatorWidth;
                }
                // Draw Video Exception
                if ((indicators & VideoIndicator.Event) == VideoIndicator.Event)
                {
                    captionBarGraphics.DrawString("E", font, Brushes.Yellow, new PointF(bitmap.Width - sizeTime.Width - indicatorOffset, texty), new StringFormat());
                    indicatorOffset = indicatorOffset - individualIndicatorWidth;
                }
                //
                // Draw the text in the caption bar.
                //
                captionBarGraphics.DrawString(timestamp.ToString(), font, Brushes.Black, new PointF(bitmap.Width - sizeTime.Width, texty), new StringFormat());
            }
        }
        private void buttonExportVideo_Click(object sender, EventArgs e)
        {
            ExportVideo();
        }
        /// <summary>
        /// The trackbar's selection range gives the clip bounds. Any exception only produces a
        /// status message.
        /// </summary>
        public void ExportVideo()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DateTime startTime = ControllerPanel.timeLineControls.trackbarTimeline.SelectionStartTime;
                DateTime stopTime = ControllerPanel.timeLineControls.trackbarTimeline.SelectionEndTime;
                AddVideoClipsToCollector(startTime, stopTime);
                Cursor.Current = Cursors.Default;
            }
            catch
            {
                Cursor.Current = Cursors.Default;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.ErrorSavingVideo));
            }
        }
        /// <summary>
        /// Adds one collector clip per selected camera with export permission, carrying the
        /// bookmarks within the range; hasBookmarks is false for a null or empty list.
        /// </summary>
        private void AddVideoClipsToCollector(DateTime startTime, DateTime endTime)
        {
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (UserHasVideoExportPermissionOnCamera(player.Video.Camera))
                {
                    //
                    // Determine if the clip has bookmarks and store them to the collector item.
                    //
                    List<BookmarkInfo> bookmarks = Builder.CoordinatorBookmarks.BookmarksGet(player.Video.Camera, startTime, endTime);
                    bool hasBookmarks = (bookmarks != null && bookmarks.Count > 0);
                    CollectorItemVideoClip item = Builder.CoordinatorCollector.AddVideoClip(player.Video, startTime, endTime, hasBookmarks);
                    item.Bookmarks = bookmarks;
                }
            }
        }

        #endregion

        #region Disk Analysis

        // Disk Analysis slice the expected clip to maximum of 24 hours period .
        // Disk Analyis only consider start time, so end timw will  be set with startiem+24.


        DateTime LastClipEndTime
        {
            get
            {
                return _clipEndTime;
            }
            set
            {
                _clipEndTime = value;
            }
        }

        /// <summary>
        /// A null argument clears all drawn clips and their keys. A list adds its new clips to the
        /// accumulated set and redraws them. Afterwards the window is reapplied with its current
        /// start and end, and the visible range is set to match.
        /// </summary>
        public void TimelineCameraAnalysisUpdate(List<SearchResult> results)
        {
            if (results == null)
            {
                //
                // user, then deselected the camera or the
                // analysis retrieval times out or raises an exception
                //
                if (trackClips != null)
                    trackClips.Clear();
                _trackClipKeys.Clear();
                ControllerPanel.timeLineControls.trackbarTimeline.TrackClipsClear();
                ControllerPanel.timeLineControls.trackbarTimeline.Refresh();
                return;
            }

            if (trackClips == null)
            {
                trackClips = new List<TrackClipTimeLine>();
            }

            //
            // receive search result to draw on timeline
            // analysis result is typically in reverse
            // order from search result
            //
            foreach (SearchResult r in results)
            {
                if (r == null) continue;
                if (r.EndTime > _clipEndTime)
                { _clipEndTime = r.EndTime; }
                // Clips accumulate across days and calls, and the list is only reset on a null
                // update; a clip already drawn is skipped when its day is served again.
                string clipKey = String.Format("{0}|{1}|{2}", r.Type, r.StartTime.Ticks, r.EndTime.Ticks);
                // Two results with the same type, start and end give the same key, so HashSet.Add
                // returns false for the second one and it is not drawn again.
                if (!_trackClipKeys.Add(clipKey)) continue;
                trackClips.Add(new TrackClipTimeLine(r.Type, r.StartTime, r.EndTime));
            }

            ControllerPanel.timeLineControls.trackbarTimeline.TrackClipsSet(trackClips);

            TimeSpan existingEndTimeToCenterValue = ControllerPanel.timeLineControls.trackbarTimeline.EndTime.Subtract(ControllerPanel.timeLineControls.trackbarTimeline.StartTime);
            ControllerPanel.timeLineControls.trackbarTimeline.SetWindowEndTime(existingEndTimeToCenterValue, ControllerPanel.timeLineControls.trackbarTimeline.EndTime);
            ControllerPanel.timeLineControls.trackbarTimeline.SetVisibleRange(ControllerPanel.timeLineControls.trackbarTimeline.StartTime, ControllerPanel.timeLineControls.trackbarTimeline.EndTime);
            ControllerPanel.timeLineControls.Update();
        }

        /// <summary>
        /// The single timer serves as a timeout for a pending day query, a pause before retrying
        /// and a periodic refresh. It is stopped first. With pending days, the outstanding day is
        /// retried; otherwise the current day is queried again from live device time. Any selection
        /// other than one tile clears the clips.
        /// </summary>
        private void TimelineCameraAnalysisTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                TimelineCameraAnalysisTimerStop();
                //
                // send to timeline if exactly one camera is selected
                //
                if (VideoPlayersSelected.Count != 1)
                {
                    TimelineCameraAnalysisUpdate(null);
                    return;
                }
                //
                // dont do diskanalysis for this camera
                //
                Camera camera = GetTimelineAnalysisCamera();
                if (camera == null) return;

                CameraInfo cameraInfo = camera.Tag as CameraInfo;
                if (cameraInfo == null) return;

                if (cameraInfo.CameraAnalysisDaysRange.Count > 0)
                {
                    CameraAnalysisRetry(camera);
                }
                else
                {
                    //
                    // Retrieve from last day of selected time range.
                    //
                    TimelineCameraAnalysisRetrieve(camera, true);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }
        /// <summary>
        /// The interval is in milliseconds, so an argument of 30 becomes 30000.
        /// </summary>
        public void TimelineCameraAnalysisTimerStart(int intervalInSeconds)
        {
            _timelineCameraAnalysisTimer.Interval = intervalInSeconds * 1000;

            _timelineCameraAnalysisTimer.Start();
        }
        public void TimelineCameraAnalysisTimerStop()
        {
            _timelineCameraAnalysisTimer.Stop();
        }

        /// <summary>
        /// Runs on every selection change. Selecting the same eligible camera again returns at
        /// once. Otherwise the timer stops, old clips are cleared, the camera is remembered and the
        /// selection range is cleared. If the device permits disk analysis, the timeline centres on
        /// the tile and a request event fires, which this class handles itself.
        /// </summary>
        private void TimelineCameraAnalysisInitialize()
        {
            // 
            // method can be called multiple times per sec
            // if it is called by the user tuning the timeline
            // dont requery for the same camera during time line tuning
            //
            //
            // send to timeline if exactly one camera is selected
            //
            if (Builder.CoordinatorViewer.VideoPlayersSelected.Count != 1)
            {
                _currentCamera = null;
                Builder.CoordinatorController.TimelineCameraAnalysisUpdate(null);
                return;
            }

            //
            // dont do diskanalysis for this camera
            //
            Camera camera = GetTimelineAnalysisCamera();

            // camera is null for an ineligible tile, and null never takes this early return, so
            // moving between ineligible tiles still clears the clips.
            if (camera != null && camera == _currentCamera) return;

            //
            // changed or first time selected
            //
            TimelineCameraAnalysisTimerStop();
            TimelineCameraAnalysisUpdate(null);              // clear from previous camera
            _currentCamera = camera;

            if (camera == null) return;

            //
            // non-ipcamera: hide selection cursors if not play back device.
            // ip camera - show the selection cursors regardless of playback.
            // 

            this.ControllerPanel.timeLineControls.trackbarTimeline.ClearSelectionRange(); // Clears the selection range along with the clips followed by refresh on timeline.

            // if it doesnt support disk analysis then just return
            if (!Builder.CoordinatorNavigator.IsDiskAnalysisPermitted(camera.Device)) return;

            //
            // center onto currently selected video if correct
            //
            CenterTimelineSelectedVideo();
            FireTimelineCameraAnalysisRequest(camera);
        }

        /// <summary>
        /// A camera is eligible only for a single selected tile that is not local file playback and
        /// not a virtual stream, on a device with CameraAnalysis, and only if the user may view
        /// disk analysis for it. Otherwise the result is null.
        /// </summary>
        private Camera GetTimelineAnalysisCamera()
        {
            if (VideoPlayersSelected.Count != 1)
            {
                return null;
            }
            //
            // decide if  should do disk analysis for this camera;
            //
            Video video = Builder.CoordinatorViewer.VideoPlayersSelected[0].Video;
            if (video == null || video.IsLocalFilePlayback)
            {
                return null;
            }
            Camera camera = video.Camera;
            if (camera == null || camera.IsVirtualStream)
            {
                return null;
            }
            if (!camera.Device.Capabilities.CameraAnalysis)
            {
                return null;
            }
            //
            // Disk analysis permisssion for this camera
            //
            if (!Builder.CoordinatorPermissions.CanUserViewDiskAnalysisAtCamera(camera.Id))
            {
                return null;
            }

            return camera;
        }
        private void CoordinatorController_TimelineCameraAnalysisRequest(Camera camera)
        {
            TimelineCameraAnalysisRetrieve(camera, false);
        }

        /// <summary>
        /// Builds the list of days to query. For a live update both ends are the device's current
        /// time, so only that day is listed; otherwise the window's start and end dates are used,
        /// each capped at device time. If earlier requests are still pending, the new list replaces
        /// them and a retry waits 30 seconds. Otherwise cached days are drawn and the first
        /// uncached day is queried.
        /// </summary>
        private void TimelineCameraAnalysisRetrieve(Camera camera, bool useLiveTime)
        {
            if (camera == null)
            {
                return;
            }
            if (camera.Videos.Count == 0)
            {
                return;
            }
            //
            // Check from live time if query for live update.
            //
            DateTime deviceCurrentTime = Builder.CoordinatorHal.GetDeviceDateTime(camera.Videos[0]);

            DateTime startTime;
            DateTime endTime;
            if (useLiveTime)
            {
                startTime = deviceCurrentTime;
                endTime = deviceCurrentTime;
            }
            else
            {
                // .Date truncates to midnight, so the list of days starts with a whole day.
                startTime = ControllerPanel.timeLineControls.trackbarTimeline.StartTime.Date;
                if (startTime > deviceCurrentTime)
                {
                    startTime = deviceCurrentTime;
                }
                endTime = ControllerPanel.timeLineControls.trackbarTimeline.EndTime.Date;
                if (endTime > deviceCurrentTime)
                {
                    endTime = deviceCurrentTime;
                }
            }

            CameraInfo cameraInfo = camera.Tag as CameraInfo;

            if (cameraInfo == null)
            {
                camera.Tag = new CameraInfo();
                cameraInfo = camera.Tag as CameraInfo;
            }

            //
            // Put all selected date time period into a queue
            //for later usage.
            //
            List<DateTime> range = GetDaysFromTimeRange(startTime, endTime, deviceCurrentTime); if (range.Count == 0) return;

            // The range list object itself becomes cameraInfo's pending list, so the removals from
            // range below also shrink the pending list.
            bool requestsAreActive = CameraAnalysisAddRequestedDays(cameraInfo, range);
            if (requestsAreActive)
            {
                // dont start new queries if they are in progress
                TimelineCameraAnalysisTimerStart(30);   // some failed connection attempts by the HAL may take 30s
                return;
            }
            //
            // Make sure live time is outside the cashed data time.
            //
            foreach (DateTime day in range.ToArray())
            {
                // The loop runs over a copy because cached days are removed from range inside it.
                // With live time the cache is bypassed, so the day is always fetched again.
                if (cameraInfo.CameraAnalysisData.ContainsKey(day) && !useLiveTime)
                {
                    TimelineCameraAnalysisUpdate(cameraInfo.CameraAnalysisData[day]);
                    range.Remove(day);
                }
                else
                {
                    // Call disk analysis
                    CameraAnalysisRetrieve(camera, day, useLiveTime);
                    //START QUERY - ALL UPDATES ARE PERFORMED IN THE CALLBACK FUNCTION Hal_CameraAnalysisResultsRetrieved
                    return;
                }
            }

            // Every listed day came from the cache, so only a refresh in 5 seconds is scheduled.
            TimelineCameraAnalysisTimerStart(5);
            return;
        }

        /// <summary>
        /// Re-sends the day stored as requested. When the minutes part of the elapsed time is
        /// negative, meaning the stored request time lies at least a minute after now, the retry is
        /// postponed by 30 seconds.
        /// </summary>
        private void CameraAnalysisRetry(Camera camera)
        {
            CameraInfo temp = camera.Tag as CameraInfo;

            if (temp == null) return;

            TimeSpan span = DateTime.Now.Subtract(temp.CameraAnalysisRequesteTimeStamp);
            if (span.Minutes < 0)
            {
                TimelineCameraAnalysisTimerStart(30);   // some failed connection attempts by the HAL may take 30s
                return;
            }

            DateTime day = temp.CameraAnalysisRequestedDay;
            CameraAnalysisRetrieve(camera, day, false);
        }

        /// <summary>
        /// Returns whether days were already pending, then installs daysRange itself, not a copy,
        /// as the new pending list. With {D} pending and a new {D+1, D+2}, it returns true and
        /// leaves {D+1, D+2} pending. The old list is cleared first, so any code still holding it
        /// sees it empty.
        /// </summary>
        private bool CameraAnalysisAddRequestedDays(CameraInfo cameraInfo, List<DateTime> daysRange)
        {
            //
            // Lock for thread safety
            //
            bool requestsAreActive = cameraInfo.CameraAnalysisDaysRange.Count > 0;

            lock (this)
            {
                if (requestsAreActive)
                {
                    cameraInfo.CameraAnalysisDaysRange.Clear();
                }

                cameraInfo.CameraAnalysisDaysRange = daysRange; // = time range in timeline
            }

            return requestsAreActive;
        }
        /// <summary>
        /// Lists each midnight from the start date to the end date, stopping at the device time.
        /// From 10:00 on day D to 18:00 on D+2, with the device at 12:00 on D+2, it gives D, D+1
        /// and D+2. A start later on the device's own day than the device time yields an empty
        /// list, because the first entry is compared with its time of day.
        /// </summary>
        private List<DateTime> GetDaysFromTimeRange(DateTime startTime, DateTime endTime, DateTime curdeviceTime)
        {
            List<DateTime> range = new List<DateTime>();

            if (startTime.Date > curdeviceTime.Date) return range;

            while (startTime.Date <= endTime.Date)
            {
                if (startTime > curdeviceTime) break;

                range.Add(startTime.Date);
                startTime = startTime.Date.AddDays(1);
            }
            return range;
        }

        /// <summary>
        /// Queries one day. A cached day, unless this is a live update, is drawn, dropped from the
        /// pending list, and the next day follows at once. Otherwise the requested day and request
        /// time are stored on cameraInfo, where CameraAnalysisAddRecords and CameraAnalysisRetry
        /// read them, and the query is sent.
        /// </summary>
        private void CameraAnalysisRetrieve(Camera camera, DateTime startTime, bool isLiveUpdate)
        {
            if (camera == null)
            {
                return;
            }

            if (camera.Videos.Count == 0)
            {
                return;
            }

            DateTime deviceCurrentTime = Builder.CoordinatorHal.GetDeviceDateTime(camera.Videos[0]);

            // Days after the device's current date are never queried.
            if (startTime.Date > deviceCurrentTime.Date)
            {
                return;
            }

            //
            // Reuse cached data.
            //
            CameraInfo cameraInfo = camera.Tag as CameraInfo;

            if (cameraInfo == null) return;

            if (cameraInfo.CameraAnalysisData.ContainsKey(startTime) && !isLiveUpdate)
            {
                TimelineCameraAnalysisUpdate(cameraInfo.CameraAnalysisData[startTime]);
                cameraInfo.CameraAnalysisDaysRange.Remove(startTime);
                CameraAnalysisRetrieveNextDay(camera);
                return;
            }
            //
            // Construct a search request that fits within the 24 hours period
            //
            SearchRequest request = TimelineSearchRequestPerDay(camera, startTime);

            //
            // Query fom search result only.
            //
            try
            {
                //
                // Set in property, then add to property
                //
                cameraInfo.CameraAnalysisRequestedDay = startTime;
                cameraInfo.CameraAnalysisRequesteTimeStamp = DateTime.Now;
                Builder.CoordinatorHal.CameraAnalysisRetrieve(camera, request);

                // FAILOVER MECHANISM
                // Ensure that the query completes with 60 seconds
                // otherwise the query will be aborted
                TimelineCameraAnalysisTimerStart(60);
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogError(e);
                // ignore any errors and start another query cycle
                TimelineCameraAnalysisTimerStart(5);
            }
        }

        /// <summary>
        /// Takes the first pending day. Because served days are removed, this is the next day not
        /// yet answered.
        /// </summary>
        private void CameraAnalysisRetrieveNextDay(Camera camera)
        {
            CameraInfo cameraInfo = camera.Tag as CameraInfo;
            if (cameraInfo == null) return;

            if (cameraInfo.CameraAnalysisDaysRange.Count == 0)
            {
                TimelineCameraAnalysisTimerStart(60);   // wait one minute after all requests are served
                return;
            }

            CameraAnalysisRetrieve(camera, cameraInfo.CameraAnalysisDaysRange[0], false);
        }

        /// <summary>
        /// Covers midnight through 23:59:59 of the given day. CameraView cameras are addressed by
        /// Slot and others by Number, and only camera analysis data is requested, with
        /// UseCachedData set.
        /// </summary>
        private SearchRequest TimelineSearchRequestPerDay(Camera camera, DateTime startTime)
        {
            DateTime endTime = startTime.AddDays(1).AddSeconds(-1);

            SearchRequest request = new SearchRequest();
            //
            // Find only analysis data
            //
            request.EventTypes.Add(SearchRequestType.CameraAnalysisData);
            //
            // Find only one camera
            //
            if (camera is CameraView)
                request.CameraNumbers.Add(camera.Slot);
            else
                request.CameraNumbers.Add(camera.Number);
            //
            // Set the start and end times.
            //
            request.FromDate = startTime;
            request.ToDate = endTime;

            request.UseCachedData = true;
            return request;
        }
        /// <summary>
        /// Ignored while a separate disk-analysis run is in progress. Otherwise it stops the
        /// timeout and stores the results for the requested day. If the selection has moved to
        /// another camera, the queue and the drawn clips are cleared; if not, the results are drawn
        /// and the next pending day is requested.
        /// </summary>
        public void Hal_CameraAnalysisResultsRetrieved(Camera camera, List<SearchResult> results)
        {
            if (Builder.CoordinatorDiskAnalysisClient._isDiskAnalysisInProgress)
                return;
            TimelineCameraAnalysisTimerStop();

            CameraInfo cameraInfo = camera.Tag as CameraInfo;
            if (cameraInfo == null)
                return;

            CameraAnalysisAddRecords(cameraInfo, results);

            if (IsSelectedCameraChanged(camera))
            {
                // clear this cameras query queue
                cameraInfo.CameraAnalysisDaysRange.Clear();
                TimelineCameraAnalysisUpdate(null);
                return;
            }
            TimelineCameraAnalysisUpdate(results);
            CameraAnalysisRetrieveNextDay(camera);
        }

        /// <summary>
        /// A selection of anything but exactly one tile also counts as a change.
        /// </summary>
        private bool IsSelectedCameraChanged(Camera camera)
        {
            //
            // Did the user jump to a camera per user request?
            //
            if (VideoPlayersSelected.Count != 1) return true;
            Camera selected = Builder.CoordinatorViewer.VideoPlayersSelected[0].Video.Camera;

            if (camera != selected)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Results are cached under CameraAnalysisRequestedDay, overwriting an older entry for that
        /// day, and the day leaves the pending list. The lock is on this controller, the same
        /// object CameraAnalysisAddRequestedDays locks.
        /// </summary>
        private void CameraAnalysisAddRecords(CameraInfo cameraInfo, List<SearchResult> results)
        {
            // if days range is zero then we dont want to store this cache because the camera
            // has already changed and the range has been reset
            if (cameraInfo.CameraAnalysisDaysRange.Count == 0) return;
            lock (this)
            {
                if (cameraInfo.CameraAnalysisData.ContainsKey(cameraInfo.CameraAnalysisRequestedDay))
                {
                    cameraInfo.CameraAnalysisData[cameraInfo.CameraAnalysisRequestedDay] = results;
                    cameraInfo.CameraAnalysisDaysRange.Remove(cameraInfo.CameraAnalysisRequestedDay);
                    return;
                }
                //
                //start holding trackClips
                //
                cameraInfo.CameraAnalysisData.Add(cameraInfo.CameraAnalysisRequestedDay, results);
                cameraInfo.CameraAnalysisDaysRange.Remove(cameraInfo.CameraAnalysisRequestedDay);

            }
        }

        public delegate void TimelineCameraAnalysisRequestHandler(Camera camera);
        public event TimelineCameraAnalysisRequestHandler TimelineCameraAnalysisRequest;
        /// <summary>
        /// Raised by TimelineCameraAnalysisInitialize. The constructor subscribes
        /// CoordinatorController_TimelineCameraAnalysisRequest, which runs the retrieval straight
        /// away on the calling thread.
        /// </summary>
        protected void FireTimelineCameraAnalysisRequest(Camera camera)
        {
            if (TimelineCameraAnalysisRequest == null) return;
            TimelineCameraAnalysisRequest(camera);
        }
        #endregion

        #region Analysis
        /// <summary>
        /// Accumulated analysis clips handed to the trackbar. The list is created on the first
        /// non-null update and cleared, not discarded, on a null one.
        /// </summary>
        private List<TrackClipTimeLine> trackClips;
        /// <summary>
        /// Keys of the clips already in trackClips, so results served again from the cache are not
        /// added twice; it is cleared together with the list.
        /// </summary>
        private HashSet<string> _trackClipKeys = new HashSet<string>();
        /// <summary>
        /// The one timer behind every analysis timeout, retry and refresh.
        /// TimelineCameraAnalysisTimerStart sets its interval in seconds.
        /// </summary>
        private System.Windows.Forms.Timer _timelineCameraAnalysisTimer = null;
        /// <summary>
        /// The last camera for which analysis was started, so that TimelineCameraAnalysisInitialize
        /// ignores repeated calls for the same camera.
        /// </summary>
        private Camera _currentCamera = null;

        /// <summary>
        /// Set on each snapshot click from the Ctrl key and passed to the collector with every
        /// snapshot added in that click.
        /// </summary>
        private bool _isActiveViewerSnapshot = false;

        /// <summary>
        /// Win32 BitBlt from gdi32, used by ExportActiveViewerSnapshot to copy pixels between
        /// device contexts.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth,
            int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        #endregion

        #region MapTilesSelectedInCoordinatorViewer
        public delegate void UniversalHandler();
        public event UniversalHandler MapTilesSelectedToTreeViewMaps;
        /// <summary>
        /// Raised after a map view selection change. Without a subscriber nothing happens.
        /// </summary>
        public void FireMapTilesSelectedToTreeViewMaps()
        {
            if (MapTilesSelectedToTreeViewMaps == null) return;
            MapTilesSelectedToTreeViewMaps();
        }
        #endregion
    }
}
