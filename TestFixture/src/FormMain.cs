/*
 * Runs the main test window: it creates one HalFacade, hands it to every tab control, and turns
 * navigator, video-player and HAL events into tile changes, status-bar text and log entries. The
 * current selection flows downward through properties: setting Video also sets Camera from that
 * video, and setting Camera also sets Device from its camera, so every tab sees the same video,
 * camera and device. Each opened video is shown by a VideoPlayer inside a tile of videoTiledPanel,
 * and open videos are found again by scanning those tiles rather than through a separate list. A
 * list of test devices is read from an XML file beside the executable at startup and turned into
 * Device menu entries; that file is rewritten whenever a device is added or deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using FenvoBex.Hal;
using FormDeviceAdd = FenvoBex.Hal.FormDeviceAdd;
using Encoder = FenvoBex.Hal.Encoder;

namespace TestFixture
{
    public partial class FormMain : Form
    {
        #region Data

        /// <summary>
        /// The single facade created in the constructor. Every tab receives this same instance, and
        /// DisconnectAll disposes it when the form closes.
        /// </summary>
        HalFacade _hal;
        /// <summary>
        /// The log window is created once and then only shown or hidden. HAL info, warning and
        /// exception events are written into it even while it is hidden.
        /// </summary>
        private readonly FormLog _formLog = new FormLog();
        /// <summary>
        /// Collects the configuration messages raised by the Configuration* HAL events. Its
        /// visibility follows the View &gt; Configuration Traffic check mark.
        /// </summary>
        private FormXmlViewer _formXmlViewer = new FormXmlViewer();
        /// <summary>
        /// Created on the first About click and reused for later clicks.
        /// </summary>
        FormHelpAbout _formHelpAbout;
        /// <summary>
        /// Shown modally from FormMain_Load; cancelling it closes the main form.
        /// </summary>
        private FormPassword _formPassword = new FormPassword();
        /// <summary>
        /// Created on the first Device &gt; Add click, and its event handlers are attached only at
        /// that moment, so repeated clicks reuse one dialog without attaching the handlers again.
        /// </summary>
        private FormDeviceAdd formDeviceAdd;

        #endregion

        #region Properties

        /// <summary>
        /// Gives code outside this class access to the log window.
        /// </summary>
        public FormLog FormLog
        {
            get
            {
                return _formLog;
            }
        }

        /// <summary>
        /// The Configuration* handlers below write through this property rather than through the
        /// field.
        /// </summary>
        public FormXmlViewer FormXmlViewer
        {
            get
            {
                return _formXmlViewer;
            }
        }

        /// <summary>
        /// Write-only selection setter that passes the device to the tabs that work per device. The
        /// Camera setter calls it with the camera's device, so selecting a camera also updates
        /// these four tabs.
        /// </summary>
        Device Device
        {
            set
            {
                other.Device = value;
                search.Device = value;
                videoProtection.Device = value;
                localRecording.Device = value;
            }
        }

        /// <summary>
        /// Write-only. Only the Other tab receives the selected encoder.
        /// </summary>
        Encoder Encoder
        {
            set
            {
                other.Encoder = value;
            }
        }

        /// <summary>
        /// The getter reads the Playback tab's video, treating that tab as the reference copy. The
        /// setter writes the same video to every tab and then passes the selection on to Camera.
        /// </summary>
        public Video Video
        {
            get
            {
                return playback.Video;
            }
            set
            {
                playback.Video = value;
                panTiltZoom.Video = value;
                localRecording.Video = value;
                notification.Video = value;
                other.Video = value;
                search.Video = value;
                videoPlayerTesting.Video = value;
                connections.Video = value;
                textOverlay.Video = value;
                streams.Video = value;
                videoProtection.Video = value;
                fisheyeDewarp.Video = value;
                // A null video clears Camera, and through it Device. Otherwise the video's own
                // camera becomes the selected camera, so tabs never show a video of one camera
                // next to a different selected camera.
                Camera = value == null ? null : value.Camera;
            }
        }

        /// <summary>
        /// The getter reads the Pan Tilt Zoom tab's camera as the reference copy.
        /// </summary>
        Camera Camera
        {
            get
            {
                return panTiltZoom.Camera;
            }
            set
            {
                panTiltZoom.Camera = value;
                other.Camera = value;
                // Keeps the navigator's highlighted camera in step with the selection, including
                // when the selection comes from clicking a video tile rather than the navigator.
                this.navigator.CameraSelect(value);
                // Ends the cascade. A null camera clears the device on the per-device tabs.
                Device = value == null ? null : value.Device;
            }
        }

        /// <summary>
        /// The tooltip repeats the label text, so a long message that the single-line label clips
        /// can still be read in full.
        /// </summary>
        string StatusMessage
        {
            set
            {
                this.labelStatusBar.Text = value;
                // Repaints the label at once, so the text appears before a blocking call that
                // follows, such as the synchronous connect in DoConnect.
                this.labelStatusBar.Update();
                this.toolTip1.SetToolTip(this.labelStatusBar, this.labelStatusBar.Text);
            }
        }

        #endregion

        #region Ctors/dtor

        /// <summary>
        /// Builds the controls, subscribes this form to the facade's events, shares the facade and
        /// the navigator with the tabs, then fills the Device menu from the saved device file.
        /// </summary>
        public FormMain()
        {
            // Must run first, because the wiring below reads designer-created controls such as
            // videoProtection and the tab fields.
            InitializeComponent();

            // The handlers subscribed below all run in this form. Most of them only update the
            // status bar, the log, the XML viewer or the tiles.
            _hal = new HalFacade();
            _hal.DeviceConnecting += Hal_Connecting;
            _hal.DeviceConnected += Hal_Connected;

            _hal.ConfigurationDeviceChanging += Hal_ConfigurationDeviceChanging;
            _hal.ConfigurationDeviceChanged += Hal_ConfigurationDeviceChanged;
            _hal.ConfigurationDeviceRetrieving += Hal_ConfigurationDeviceRetrieving;
            _hal.ConfigurationDeviceRetrieved += Hal_ConfigurationDeviceRetrieved;
            _hal.ConfigurationCameraChanging += Hal_ConfigurationCameraChanging;
            _hal.ConfigurationCameraChanged += Hal_ConfigurationCameraChanged;
            _hal.ConfigurationCameraRetrieving += Hal_ConfigurationCameraRetrieving;
            _hal.ConfigurationCameraRetrieved += Hal_ConfigurationCameraRetrieved;

            _hal.DeviceDisconnected += Hal_Disconnected;
            _hal.CommandCompleted += Hal_CommandCompleted;
            _hal.CommandVideoCompleted += Hal_CommandVideoCompleted;
            _hal.CommandVideoFailed += Hal_CommandVideoFailed;
            _hal.CommandVideoFailed += Hal_CommandVideoFailed;
            _hal.LogInfo += Hal_LogInfo;
            _hal.LogWarning += Hal_LogWarning;
            _hal.Exception += Hal_Exception;
            _hal.VideoTimeChanged += Hal_VideoTimeChanged;
            _hal.VideoStateChanged += Hal_VideoStateChanged;
            _hal.BandwidthChanged += Hal_BandwidthChanged;
            _hal.PosTextChanged += Hal_PosTextChanged;
            _hal.VideoIndicatorChanged += Hal_VideoIndicatorChanged;
            _hal.GpsDataReceived += Hal_GpsDataReceived;

            _hal.VideoProtectionStateChanged += Hal_VideoProtectionStateChanged;
            _hal.VideoProtectAborted += Hal_VideoProtectAborted;
            _hal.VideoProtectCompleted += Hal_VideoProtectCompleted;
            // The Video Protection tab also subscribes directly to the abort and completion
            // events, so both that tab and this form react to each one.
            _hal.VideoProtectAborted += videoProtection.Hal_VideoProtectAborted;
            _hal.VideoProtectCompleted += videoProtection.Hal_VideoProtectCompleted;

            // Every tab shares this single facade, so a device connected from one tab is the same
            // connection the other tabs use.
            playback.Hal = _hal;
            panTiltZoom.Hal = _hal;
            localRecording.Hal = _hal;
            notification.Hal = _hal;
            other.Hal = _hal;
            search.Hal = _hal;
            videoPlayerTesting.Hal = _hal;
            connections.Hal = _hal;
            textOverlay.Hal = _hal;
            streams.Hal = _hal;
            autoDiscovery.Hal = _hal;
            videoProtection.Hal = _hal;
            fisheyeDewarp.Hal = _hal;

            // These tabs need to look up devices or tiles themselves, so they get direct
            // references to the navigator and the tile panel.
            other.Navigator = this.navigator;
            this.connections.Navigator = this.navigator;
            this.localRecording.Navigator = this.navigator;
            other.VideoTiledPanel = this.videoTiledPanel;

            // The log window starts hidden, which matches the View > Log item starting unchecked.
            LogViewerShowHide(false);

            // TestDevicesFileLoad returns an empty list when the file is missing, and null after
            // it has shown a read error. The fallback lets the menu build go ahead with no saved
            // entries either way.
            AddTestDevicesToToolStrip(TestDevicesFileLoad() ?? new TestDevices());
        }

        /// <summary>
        /// Like the seven handlers after it, this passes an event name, the object and its Settings
        /// to the XML viewer.
        /// </summary>
        private void Hal_ConfigurationDeviceRetrieving(Device device)
        {
            FormXmlViewer.AddMessageDevice("ConfigurationDeviceRetrieving", device, device.Settings);
        }

        /// <summary>
        /// A reloaded configuration may change the device's camera list. The current video is kept
        /// only if its camera is still one of the device's cameras, and setting Video also resets
        /// Camera. The next line then checks the camera left behind in the same way.
        /// </summary>
        private void Hal_ConfigurationDeviceRetrieved(Device device)
        {
            Video = Video != null && device.Cameras.Contains(Video.Camera) ? Video : null;
            Camera = Camera != null && device.Cameras.Contains(Camera) ? Camera : null;
            FormXmlViewer.AddMessageDevice("ConfigurationDeviceRetrieved", device, device.Settings);
        }

        private void Hal_ConfigurationDeviceChanging(Device device)
        {
            FormXmlViewer.AddMessageDevice("ConfigurationDeviceChanging", device, device.Settings);
        }

        private void Hal_ConfigurationDeviceChanged(Device device)
        {
            FormXmlViewer.AddMessageDevice("ConfigurationDeviceChanged", device, device.Settings);
        }

        private void Hal_ConfigurationCameraRetrieving(Camera camera)
        {
            FormXmlViewer.AddMessageCamera("ConfigurationCameraRetrieving", camera, camera.Settings);
        }

        private void Hal_ConfigurationCameraRetrieved(Camera camera)
        {
            FormXmlViewer.AddMessageCamera("ConfigurationCameraRetrieved", camera, camera.Settings);
        }

        private void Hal_ConfigurationCameraChanging(Camera camera)
        {
            FormXmlViewer.AddMessageCamera("ConfigurationCameraChanging", camera, camera.Settings);
        }

        private void Hal_ConfigurationCameraChanged(Camera camera)
        {
            FormXmlViewer.AddMessageCamera("ConfigurationCameraChanged", camera, camera.Settings);
        }
        #endregion

        #region Implemetation - event handlers - other

        /// <summary>
        /// The dialog is modal and reused across clicks.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_formHelpAbout == null)
            {
                _formHelpAbout = new FormHelpAbout();
            }
            _formHelpAbout.ShowDialog();
        }

        /// <summary>
        /// The add dialog's title-uniqueness callback returns null for every text.
        /// </summary>
        private string formDeviceAdd_IsDeviceTitleUnique(string text)
        {
            return null;
        }

        /// <summary>
        /// The address-uniqueness callback likewise returns null for every text.
        /// </summary>
        private string formDeviceAdd_IsDeviceAddressUnique(string text)
        {
            return null;
        }

        /// <summary>
        /// The common handler that the designer file attaches to most tabs' StatusMessage events.
        /// </summary>
        private void StatusMessageSet(string text)
        {
            this.StatusMessage = text;
        }

        /// <summary>
        /// Asks for the password before the form is used. The null check recreates the dialog if
        /// the field has been cleared.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            if (_formPassword == null)
            {
                _formPassword = new FormPassword();
            }
            if (_formPassword.ShowDialog() == DialogResult.Cancel)
            {
                // Closing from Load raises FormClosing, so the shutdown steps in
                // FormMain_FormClosing still run when the password is refused.
                Close();
            }
        }

        /// <summary>
        /// Streams and auto discovery shut down their own work first. DisconnectAll then stops the
        /// playback timer and disposes the facade. The wait cursor is not reset here.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            streams.Shutdown();
            autoDiscovery.Shutdown();
            DisconnectAll();
        }

        /// <summary>
        /// Opens a recorded file through the HAL and shows its videos in a modal player. After that
        /// window closes, the first video is closed and its device disconnected synchronously.
        /// </summary>
        private void localRecordingControls_PlayLocalFile(string filepath)
        {
            Cursor = Cursors.WaitCursor;
            StatusMessage = "Playing video file...";
            var videos = _hal.PlaybackLocalFileOpen(filepath);
            // A null result and an empty array are handled the same way: the cursor is restored
            // and an explanation is shown before returning.
            if (videos == null || videos.Length == 0)
            {
                Cursor = Cursors.Default;
                StatusMessage = "No videos found in file";
                MessageBox.Show(
                    "No videos found in the file. The file may be empty or it contains invalid data. Check whether the file has a valid footer.",
                    "Can't play file " + filepath);
                return;
            }
            // ShowDialog blocks, so the cleanup below runs only after the user closes the player
            // window.
            var form = new FormLocalFilePlayer(_hal, videos);
            form.ShowDialog();
            // Only videos[0] is closed, and only the device of its camera is disconnected.
            _hal.VideoClose(videos[0]);
            _hal.DisconnectSync(videos[0].Camera.Device);
            StatusMessage = string.Empty;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Flips the check mark first and then applies the new state, so the check mark and the log
        /// window's visibility stay the same.
        /// </summary>
        private void logToolStripMenuItem_Click(object sender, EventArgs e)
        {
            logToolStripMenuItem.Checked = !logToolStripMenuItem.Checked;
            LogViewerShowHide(logToolStripMenuItem.Checked);
        }

        private void LogViewerShowHide(bool doShow)
        {
            _formLog.Visible = doShow;
        }

        /// <summary>
        /// Uses the same toggle pattern for the configuration-traffic viewer.
        /// </summary>
        private void configurationTrafficToolStripMenuItem_Click(object sender, EventArgs e)
        {
            configurationTrafficToolStripMenuItem.Checked = !configurationTrafficToolStripMenuItem.Checked;
            XmlViewerShowHide(configurationTrafficToolStripMenuItem.Checked);
        }

        private void XmlViewerShowHide(bool doShow)
        {
            _formXmlViewer.Visible = doShow;
        }
        #endregion

        #region Implementation - control events

        /// <summary>
        /// Wraps DoConnect with a wait cursor. On failure the cursor is restored and the status bar
        /// names the device type and address.
        /// </summary>
        private void Connect(Device device)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                DoConnect(device);
                Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Default;
                var message = ex.Message;
                // When an inner exception exists, only its message is shown. Deeper inner
                // exceptions are not read.
                if (ex.InnerException != null)
                {
                    message = ex.InnerException.Message;
                }

                StatusMessage = string.Format("Couldn't connect to {0} at {1}",
                                              device.Type,
                                              device.Address);
                MessageBox.Show(message, "Error while connecting");
            }
        }

        /// <summary>
        /// ConnectSync returns only after connecting, or it throws. The device is added to the
        /// navigator and selected only after it returns, so a failed connect leaves the navigator
        /// and the tabs unchanged.
        /// </summary>
        private void DoConnect(Device device)
        {
            StatusMessage = string.Format("Connecting to {0}...", device.Type);
            _hal.ConnectSync(device);
            navigator.AddDevice(device, null);
            StatusMessage = string.Format("{0} connected", device.Type);
            Device = device;
        }

        /// <summary>
        /// Called from FormClosing. The Playback tab's video-time timer is stopped before the
        /// facade is disposed, and then all tiles are cleared.
        /// </summary>
        private void DisconnectAll()
        {
            StatusMessage = "Disconnecting all devices...";
            this.playback.timerVideoTime.Stop();
            _hal.Dispose();
            videoTiledPanel.Clear();
        }

        /// <summary>
        /// Puts a new VideoPlayer into the first free tile, points the video's drawing surface at
        /// it, starts live video and then selects the new tile. Mouse events on the player are
        /// passed to the video player testing tab.
        /// </summary>
        void CameraShowLiveVideo(Video video)
        {
            VideoPlayer videoPlayer = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                StatusMessage = "Requesting live video...";
                var flowLayoutPanel = videoTiledPanel.GetFirstAvailableTile();
                videoPlayer = new VideoPlayer();
                videoPlayer.Dock = DockStyle.Fill;
                videoPlayer.Video = video;
                videoPlayer.Clicked += VideoPlayer_Clicked;
                videoPlayer.Replay += VideoPlayer_Replay;
                videoPlayer.Closed += VideoPlayer_Closed;
                videoPlayer.StatusBarCheckBoxClicked += VideoPlayer_StatusBarCheckboxClicked;
                videoPlayer.VideoMouseDown += videoPlayerTesting.VideoPlayer_VideoMouseDown;
                videoPlayer.VideoMouseMove += videoPlayerTesting.VideoPlayer_VideoMouseMove;
                videoPlayer.VideoMouseUp += videoPlayerTesting.VideoPlayer_VideoMouseUp;
                videoPlayer.VideoMouseWheel += videoPlayerTesting.VideoPlayer_VideoMouseWheel;
                flowLayoutPanel.Controls.Add(videoPlayer);
                // The HAL draws into this surface, so the surface is set before LiveVideoShow.
                // VideoPlayerGet later finds the player again by walking up from this surface.
                video.DrawingSurface = videoPlayer.DrawingSurface;
                video.IsBandwidthHigh = true;
                videoPlayer.Update();
                // On success the wait cursor stays set here. HAL handlers such as
                // Hal_CommandVideoCompleted and Hal_BandwidthChanged set it back to Default.
                _hal.LiveVideoShow(video);
				video.Camera.IsOpen = true;
                // Selecting the tile sets Video, which gives the video to all tabs and updates the
                // selected camera and device.
                VideoPlayer_Clicked(videoPlayer);
            }
            catch (Exception ex)
            {
                // The player has a Parent only once it has been added to the tile. Removing that
                // parent discards the tile taken from GetFirstAvailableTile, so a failed open
                // leaves no empty tile behind.
                if (videoPlayer != null && videoPlayer.Parent != null)
                {
                    videoTiledPanel.RemoveTile(videoPlayer.Parent);
                }
                Cursor = Cursors.Default;
                StatusMessage = "Couldn't open live video";
                MessageBox.Show(string.Format("Couldn't open live video for Camera {0}: {1}", video.Camera.Number, ex.Message));
            }
        }

        /// <summary>
        /// Sets up the tile like CameraShowLiveVideo but without mouse forwarding, then seeks and
        /// plays. It sets Video directly instead of selecting the tile, so the selection marks on
        /// other tiles are left as they were.
        /// </summary>
        void CameraShowPlaybackVideo(Video video)
        {
            VideoPlayer videoPlayer = null;
            try
            {
                Cursor = Cursors.WaitCursor;
                StatusMessage = "Requesting live video...";
                var flowLayoutPanel = videoTiledPanel.GetFirstAvailableTile();
                videoPlayer = new VideoPlayer();
                videoPlayer.Dock = DockStyle.Fill;
                videoPlayer.Video = video;
                videoPlayer.Clicked += VideoPlayer_Clicked;
                videoPlayer.Replay += VideoPlayer_Replay;
                videoPlayer.Closed += VideoPlayer_Closed;
                videoPlayer.StatusBarCheckBoxClicked += VideoPlayer_StatusBarCheckboxClicked;
                flowLayoutPanel.Controls.Add(videoPlayer);
                video.DrawingSurface = videoPlayer.DrawingSurface;
                video.IsBandwidthHigh = true;
                videoPlayer.Update();
                // Seeks to one hour before the local time now. For example, an open at 10:15
                // starts playback from 09:15.
                _hal.PlaybackSeek(video, DateTime.Now.AddHours(-1));
                _hal.PlaybackPlay(video);
                Video = video;
            }
            catch (Exception ex)
            {
                if (videoPlayer != null && videoPlayer.Parent != null)
                {
                    videoTiledPanel.RemoveTile(videoPlayer.Parent);
                }
                Cursor = Cursors.Default;
                StatusMessage = "Couldn't open playback video";
                MessageBox.Show(string.Format("Couldn't open playback video for Camera {0}: {1}", video.Camera.Number, ex.Message));
            }
        }

        /// <summary>
        /// Collects the videos first and closes them afterwards. Closing removes tiles from
        /// videoTiledPanel.VideoPlayers, the same collection GetVideosFor scans.
        /// </summary>
        void DeviceVideosCloseAll(Device device)
        {
            // cache videos for device before user is allowed to open/close more cameras
            var videos = Program.FormMain.GetVideosFor(device);
            foreach (var video in videos)
            {
                VideoClose(video);
            }
        }

        /// <summary>
        /// Only cameras whose video has no tile yet are opened. A device that reports zero live
        /// streams is skipped entirely.
        /// </summary>
        void DeviceLiveVideoAllCameras(Device device)
        {
            if (device.Capabilities.LiveStreams == 0)
            {
                return;
            }
            // open a video for each camera of the device that has no tile yet
            foreach (var camera in device.Cameras)
            {
                // Skips cameras that already have a tile, live or playback, so running this again
                // does not open the same camera twice.
                if (VideoIsOpen(camera))
                {
                    continue;
                }
                var video = new Video(camera);
                // Each new video takes its audio-input setting from the Playback tab.
                video.IsAudioInputEnabled = playback.AudioInputEnabled;

                // CameraShowLiveVideo catches its own errors, so a failing camera shows a message
                // box and the loop goes on with the next camera.
                CameraShowLiveVideo(video);
            }
        }

        /// <summary>
        /// Works like DeviceLiveVideoAllCameras but has no live-stream count check and no audio
        /// setting. Each camera starts playback one hour back.
        /// </summary>
        private void DevicePlaybackVideoAllCameras(Device device)
        {
            // open a video for each camera of the device that has no tile yet
            foreach (var camera in device.Cameras)
            {
                if (VideoIsOpen(camera))
                {
                    continue;
                }
                var video = new Video(camera);
                CameraShowPlaybackVideo(video);
            }
        }

        /// <summary>
        /// Removes the tile only. Navigator_CameraClosed calls _hal.VideoClose before calling this.
        /// </summary>
        private void VideoRemoveTile(Video video)
        {
            if (video.DrawingSurface == null)       // will be null if video hasn't been shown yet
            {
                return;
            }
            StatusMessage = "Closing camera...";
            // The third ancestor of the drawing surface is its VideoPlayer; RemoveTile removes the
            // player's tile. Unlike VideoClose, this does not call _hal.VideoClose.
            videoTiledPanel.RemoveTile(video.DrawingSurface.Parent.Parent.Parent);
            StatusMessage = "Camera closed";
        }

        /// <summary>
        /// Closes the video in the HAL first, then removes its tile when VideoPlayerGet can still
        /// find the player from the drawing surface.
        /// </summary>
        private void VideoClose(Video video)
        {
            if (video != null)
            {
                _hal.VideoClose(video);
            }
            var videoPlayer = VideoPlayerGet(video);
            if (videoPlayer == null)
            {
                return;
            }
            videoTiledPanel.RemoveTile(videoPlayer.Parent);
        }

        /// <summary>
        /// Scans the tiles in order. A camera counts as open if any player's video belongs to it,
        /// whether live or playback.
        /// </summary>
        bool VideoIsOpen(Camera camera)
        {
            foreach (var videoPlayer in videoTiledPanel.VideoPlayers)
            {
                if (videoPlayer.Video.Camera == camera)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns at most one video per camera, in the device's camera order. Cameras without a
        /// tile are left out, so the list is empty when none of the device's cameras is open.
        /// </summary>
        public List<Video> GetVideosFor(Device device)
        {
            var videos = new List<Video>();
            foreach (var camera in device.Cameras)
            {
                var video = FindVideo(camera);
                if (video != null)
                {
                    videos.Add(video);
                }
            }
            return videos;
        }

        /// <summary>
        /// Returns the first match. If two tiles show the same camera, only the first one found is
        /// returned.
        /// </summary>
        Video FindVideo(Camera camera)
        {
            foreach (var videoPlayer in videoTiledPanel.VideoPlayers)
            {
                if (videoPlayer.Video.Camera == camera)
                {
                    return videoPlayer.Video;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks three parents up from the drawing surface and returns null at the first missing
        /// level. It also returns null when the third ancestor is not a VideoPlayer.
        /// VideoRemoveTile relies on the same three-level nesting.
        /// </summary>
        VideoPlayer VideoPlayerGet(Video video)
        {
            if (video.DrawingSurface == null)
            {
                return null;
            }
            if (video.DrawingSurface.Parent == null)
            {
                return null;
            }
            if (video.DrawingSurface.Parent.Parent == null)
            {
                return null;
            }
            if (video.DrawingSurface.Parent.Parent.Parent == null)
            {
                return null;
            }
            return video.DrawingSurface.Parent.Parent.Parent as VideoPlayer;
        }

        #endregion

        #region Implementation - navigator events

        /// <summary>
        /// Does nothing when the camera has no tile. Otherwise the HAL close comes before the tile
        /// removal.
        /// </summary>
        void Navigator_CameraClosed(Camera camera)
        {
            var video = FindVideo(camera);
            if (video == null)
            {
                return;
            }
            _hal.VideoClose(video);
            VideoRemoveTile(video);
            StatusMessage = string.Format("Closed video of camera {0} from {1}", camera.Title, camera.Device.Title);
        }

        void Navigator_CameraClicked(Camera camera)
        {
            // Goes through the selection cascade, so the navigator, the PTZ and Other tabs and the
            // per-device tabs all follow.
            Camera = camera;
            StatusMessage = string.Format("Selected camera \"{0}\" from \"{1}\"", camera.Title, camera.Device.Title);
            // The Local Recording tab gets a new Video only while it has none. Later clicks on
            // other cameras keep the first one.
            if (localRecording.Video == null)
            {
                localRecording.Video = new Video(camera);
            }
        }

        /// <summary>
        /// The guards run in order: an offline IP camera, then a disconnected device, then a camera
        /// that already has a tile. A video is created only if all three pass.
        /// </summary>
        void Navigator_CameraDoubleClicked(Camera camera)
        {
            if (camera.IsIpCamera && !camera.IsOnline)
            {
                MessageBox.Show("Camera is not online.", "Can't open video.");
                return;
            }
            if (!camera.Device.IsConnected)
            {
                MessageBox.Show("Device is not connected.", "Can't open video.");
                return;
            }
            if (VideoIsOpen(camera))
            {
                return;
            }
			Video video = null;
			// Cameras matched by IsFisheyeCamera get a VideoView. It takes its mount type from the
			// Fisheye - Dewarp tab at the moment the video is opened.
			if (IsFisheyeCamera(camera))
            {
				video = new VideoView(camera);
				((VideoView)video).MountType = this.fisheyeDewarp.MountType;
			}
            else
            {
                video = new Video(camera);
            }
			video.Camera = camera;
            // Uses the same audio-input source as the open-all path.
            video.IsAudioInputEnabled = playback.AudioInputEnabled;
            CameraShowLiveVideo(video);
            StatusMessage = string.Format("Opened video of camera \"{0}\" from \"{1}\"", video.Camera.Title, video.Camera.Device.Title);
        }

        /// <summary>
        /// True when either the camera's device or camera.Parent has one particular DeviceType
        /// value.
        /// </summary>
        bool IsFisheyeCamera(Camera camera)
        {
            return camera.Device.Type == DeviceType.VeldeVioMv6 ||
                camera.Parent.Type == DeviceType.VeldeVioMv6; // is a camera of a fisheye
        }

        /// <summary>
        /// Closes the tiles and HAL videos while the device is still connected, removes it from the
        /// navigator, and only then disconnects synchronously.
        /// </summary>
        void Navigator_ConnectionClosed(Device device)
        {
            StatusMessage = "Disconnecting device...";
            DeviceVideosCloseAll(device);
            navigator.RemoveDevice(device);
            _hal.DisconnectSync(device);
            StatusMessage = "";
        }

        /// <summary>
        /// Closes the videos but keeps the connection and the navigator entry.
        /// </summary>
        void Navigator_DeviceCloseAllVideos(Device device)
        {
            StatusMessage = "Closing all videos";
            DeviceVideosCloseAll(device);
            StatusMessage = "";
        }

        /// <summary>
        /// Asks the HAL for the device configuration. The Retrieving and Retrieved handlers above
        /// log the traffic and check the current selection again.
        /// </summary>
        void navigator_DeviceConfigurationRequested(Device device)
        {
            StatusMessage = "Retrieving Device Configuration";
            _hal.ConfigurationDeviceRetrieve(device);
        }

        /// <summary>
        /// The status text is cleared once every camera has been tried, including after per-camera
        /// failures.
        /// </summary>
        void Navigator_DeviceLiveVideoAllCameras(Device device)
        {
            StatusMessage = "Opening live videos";
            DeviceLiveVideoAllCameras(device);
            StatusMessage = "";
        }

        void Navigator_DevicePlaybackVideoAllCameras(Device device)
        {
            StatusMessage = "Opening recorded videos";
            DevicePlaybackVideoAllCameras(device);
            StatusMessage = "";
        }

        /// <summary>
        /// Updates only the per-device tabs. The selected camera and video are left as they are.
        /// </summary>
        void Navigator_DeviceSelected(Device device)
        {
            Device = device;
            StatusMessage = string.Format("Selected Device \"{0}\"", device.Title);
        }

        void Navigator_EncoderSelected(Encoder encoder)
        {
            // Only the Other tab receives this.
            Encoder = encoder;
            StatusMessage = string.Format("Selected Encoder \"{0}\"", encoder.Title);
        }

        #endregion

        #region Implementation - video events

        /// <summary>
        /// Flips the clicked player's selection and clears all others, so at most one player is
        /// selected. Clicking an already selected checkbox leaves none selected. Unlike
        /// VideoPlayer_Clicked, this does not change Video.
        /// </summary>
        void VideoPlayer_StatusBarCheckboxClicked(VideoPlayer videoPlayer)
        {
            foreach (VideoPlayer vp in videoTiledPanel.VideoPlayers)
            {
                if (vp != videoPlayer)
                {
                    vp.IsSelected = false;
                }
                else
                {
                    vp.IsSelected = !vp.IsSelected;
                }
            }
        }

        /// <summary>
        /// Makes exactly the clicked player the selected one. Its video then becomes the form's
        /// Video, which passes down to Camera and Device, and the testing tab is pointed at this
        /// player.
        /// </summary>
        void VideoPlayer_Clicked(VideoPlayer videoPlayer)
        {
            foreach (VideoPlayer vp in videoTiledPanel.VideoPlayers)
            {
                vp.IsSelected = vp == videoPlayer;
            }
            Video = videoPlayer.Video;
            videoPlayerTesting.VideoPlayer = videoPlayer;
        }

        /// <summary>
        /// Removes the tile, closes the video in the HAL, then disposes the player.
        /// </summary>
        void VideoPlayer_Closed(VideoPlayer videoPlayer)
        {
            videoTiledPanel.RemoveTile(videoPlayer.Parent);
            _hal.VideoClose(videoPlayer.Video);
            videoPlayer.Dispose();
        }

        /// <summary>
        /// Passes the zoom rectangle for this player's video to the HAL.
        /// </summary>
        void videoPlayer_PlaybackDigitalZoom(VideoPlayer videoPlayer, Rectangle rect)
        {
            _hal.PlaybackDigitalZoom(videoPlayer.Video, rect);
        }

        void VideoPlayer_Replay(VideoPlayer videoPlayer)
        {

        }

        /// <summary>
        /// The designer file attaches this to the Playback tab's UpdateVideoTime event. Errors only
        /// go to the status bar, prefixed with the current time, so repeated requests do not open
        /// dialogs.
        /// </summary>
        private void videoControls_GetVideoTime(Video video)
        {
            try
            {
                var videoTime = _hal.VideoGetTime(video);
                videoTiledPanel.UpdateVideoTime(video, videoTime);
            }
            catch (Exception ex)
            {
                StatusMessage = string.Format("{0} Error getting video time from {1} ({2})",
                                              DateTime.Now, video.Camera.Device.Title, ex.Message);
            }
        }

        #endregion

        #region Implementation - video player testing events

        /// <summary>
        /// This handler and the ones after it apply the testing tab's display settings to the tiles
        /// through videoTiledPanel.
        /// </summary>
        private void videoPlayerTesting_ShowPosText(Video video, string text)
        {
            videoTiledPanel.ShowPosText(video, text);
        }

        private void videoPlayerTesting_PosModeChanged(PosMode mode)
        {
            // The POS text box is shown only in Continuous mode. Any other mode hides it.
            videoTiledPanel.IsPosTextBoxVisible = mode == PosMode.Continuous;
        }

        private void videoPlayerTesting_ShowCaptionBar(bool doShow)
        {
            videoTiledPanel.IsCaptionBarVisible = doShow;
        }

        private void videoPlayerTesting_ShowStatusBar(bool doShow)
        {
            videoTiledPanel.IsStatusBarVisible = doShow;
        }

        private void videoPlayerTesting_ShowCloseButtonOnCaptionBar(bool doShow)
        {
            videoTiledPanel.IsCloseButtonOnCaptionBarVisible = doShow;
        }

        private void videoPlayerTesting_ShowCloseButtonOnStatusBar(bool doShow)
        {
            videoTiledPanel.IsCloseButtonOnStatusBarVisible = doShow;
        }

        private void videoPlayerTesting_ShowInstantPlaybackButton(bool doShow)
        {
            videoTiledPanel.IsInstantPlaybackButtonVisible = doShow;
        }

        private void videoPlayerTesting_ShowSelectionCheckbox(bool doShow)
        {
            videoTiledPanel.IsSelectionCheckboxVisible = doShow;
        }

        private void videoPlayerTesting_ShowRecordingLocally(bool doShow)
        {
            videoTiledPanel.IsRecordingLocallyVisible = doShow;
        }

        private void videoPlayerTesting_SelectedColorChanged(Color color)
        {
            videoTiledPanel.SelectedColor = color;
        }

        private void videoPlayerTesting_UnselectedColorChanged(Color color)
        {
            videoTiledPanel.UnselectedColor = color;
        }

        #endregion

        #region Implementation - hal events

        /// <summary>
        /// This handler and several below reset the wait cursor that the open and connect paths
        /// leave set.
        /// </summary>
        void Hal_BandwidthChanged(Video video)
        {
            Cursor = Cursors.Default;
        }

        void Hal_Connected(Device device, ConnectionType connectionType)
        {
        }

        /// <summary>
        /// Leaves e.Cancel unchanged, so this form does not cancel connections.
        /// </summary>
        void Hal_Connecting(Device device, ConnectionType connectionType, CancelEventArgs e)
        {
        }

        void Hal_CommandCompleted(Device device, Command command)
        {
            Cursor = Cursors.Default;
            StatusMessage = string.Format("Command completed ({0})", command);
        }

        /// <summary>
        /// A successful command clears any error text shown on the video's tile. With no tile, only
        /// the status bar changes.
        /// </summary>
        void Hal_CommandVideoCompleted(Video video, Command command)
        {
            Cursor = Cursors.Default;
            StatusMessage = string.Format("Command completed ({0} - Device {1}, Camera {2})", command, video.Camera.Device.Address, video.Camera.Number);
            var videoPlayer = VideoPlayerGet(video);
            if (videoPlayer == null)
            {
                return;
            }
            videoPlayer.ErrorMessage = null;
        }

        /// <summary>
        /// Shows the error on the video's tile when one exists, and always on the status bar.
        /// </summary>
        void Hal_CommandVideoFailed(Video video, Command command, string errorMessage)
        {
            Cursor = Cursors.Default;
            StatusMessage = string.Format("Command Failed (Command {0}, Device {1}, Camera {2}) - {3}", command, video.Camera.Device.Address, video.Camera.Number, errorMessage);
            var videoPlayer = VideoPlayerGet(video);
            if (videoPlayer == null)
            {
                return;
            }
            videoPlayer.ErrorMessage = errorMessage;
        }

        /// <summary>
        /// A null device still resets the cursor but writes no status text.
        /// </summary>
        void Hal_Disconnected(Device device, ConnectionType connectionType)
        {
            Cursor = Cursors.Default;
            if (device == null)
            {
                return;
            }
            StatusMessage = string.Format("{0} disconnected", device.Type);
        }

        /// <summary>
        /// Logs the whole exception, then builds a dialog text from the chain of messages. For
        /// example, outer "Connect failed", inner "Timeout" and innermost "Socket closed" give
        /// "Connect failed. ", two line breaks, "Details: Timeout. Socket closed.".
        /// </summary>
        void Hal_Exception(Exception ex)
        {
            Cursor = Cursors.Default;
            StatusMessage = ex.Message;
            _formLog.AddException(ex);
            var message = new StringBuilder(ex.Message);
            if (ex.InnerException != null)
            {
                // The first inner message goes after two line breaks with a "Details:" label.
                message.AppendFormat(". {0}{0}Details: {1}", Environment.NewLine, ex.InnerException.Message);
                ex = ex.InnerException;
            }
            // Each deeper inner message is added after ". ", down to the innermost exception.
            while (ex.InnerException != null)
            {
                message.Append(". " + ex.InnerException.Message);
                ex = ex.InnerException;
            }
            // Adds a final period only when the text does not already end with one.
            if (!message.ToString().EndsWith("."))
            {
                message.Append(".");
            }
            MessageBox.Show(message.ToString(), "Exception");
        }

        /// <summary>
        /// Shows the GPS values in label2, replacing the "Video" title above the tiles. Nothing
        /// here restores that title.
        /// </summary>
        void Hal_GpsDataReceived(Device device)
        {
            var gpsData = device.GpsData;
            label2.Text = string.Format("Longitude:{0}  Latitude:{1} Acceleration (x:{2} y:{3} z={4}), Speed:{5}",
                gpsData.Location.X, gpsData.Location.Y, gpsData.Acceleration.X, gpsData.Acceleration.Y, gpsData.Acceleration.Z, gpsData.Speed);
        }

        void Hal_LogWarning(string text)
        {
            _formLog.AddWarning(text);
        }

        void Hal_LogInfo(string text)
        {
            _formLog.AddInfo(text);
        }

        void Hal_PosTextChanged(Video video, string text)
        {
            videoTiledPanel.ShowPosText(video, text);
        }

        /// <summary>
        /// Both the tile and the Playback tab are told of the state change.
        /// </summary>
        void Hal_VideoStateChanged(Video video)
        {
            videoTiledPanel.UpdateVideoState(video);
            playback.VideoStateChanged(video);
        }

        void Hal_VideoTimeChanged(Video video, DateTime time)
        {
            videoTiledPanel.UpdateVideoTime(video, time);
        }

        void Hal_VideoIndicatorChanged(Video video, VideoIndicator indicator)
        {
            videoTiledPanel.ShowIndicator(video, indicator);

        }

        /// <summary>
        /// Reports a single camera. Each end of the range is written as a short date plus a long
        /// time in the current culture.
        /// </summary>
        private void Hal_VideoProtectionStateChanged(Camera camera, DateTime startTime, DateTime endTime, bool isProtected)
        {
            if (isProtected)
            {
                StatusMessageSet(string.Format("Video Protect Completed for Camera {0} from {1} {2} to {3} {4}", camera.Title, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));
            }
            else
            {
                StatusMessageSet(string.Format("Video Unprotect Completed for Camera {0} from {1} {2} to {3} {4}", camera.Title, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));
            }
        }

        /// <summary>
        /// The message includes the time range that was handled before the cancel.
        /// </summary>
        private void Hal_VideoProtectAborted(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected)
        {
            var cameraNumbers = GetCameraNumbers(cameras);
            if (isProtected)
            {
                StatusMessageSet(string.Format("Video Protect Aborted for Cameras {0}. Video was Protected from {1} {2} to {3} {4} before it was canceled.", cameraNumbers, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));
            }
            else
            {
                StatusMessageSet(string.Format("Video Unprotect Aborted for Cameras {0}. Video was Unprotected from from {1} {2} to {3} {4} before it was canceled.", cameraNumbers, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));
            }
        }

        /// <summary>
        /// Same message format as the aborted case, for a list of cameras.
        /// </summary>
        private void Hal_VideoProtectCompleted(List<Camera> cameras, DateTime startTime, DateTime endTime, bool isProtected)
        {
            var cameraNumbers = GetCameraNumbers(cameras);
            if (isProtected)
            {
                StatusMessageSet(string.Format("Video Protect Completed for Cameras {0} from {1} {2} to {3} {4}", cameraNumbers, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));
            }
            else
            {
                StatusMessageSet(string.Format("Video Unprotect Completed for Cameras {0} from {1} {2} to {3} {4}", cameraNumbers, startTime.ToShortDateString(), startTime.ToLongTimeString(), endTime.ToShortDateString(), endTime.ToLongTimeString()));

            }
        }

        /// <summary>
        /// Joins camera numbers shifted by one with commas. For example, Numbers 0, 2 and 3 give
        /// "1,3,4". An empty list gives an empty string.
        /// </summary>
        private static string GetCameraNumbers(List<Camera> cameras)
        {
            var cameraNumbers = string.Empty;
            foreach (var camera in cameras)
            {
                cameraNumbers += (camera.Number + 1) + ",";
            }
            // Removes the trailing comma left by the loop.
            cameraNumbers = cameraNumbers.TrimEnd(',');
            return cameraNumbers;
        }

        /// <summary>
        /// Builds a device with only its Type set, not connected, and shows the HAL's provisioning
        /// window for it modally, centred on this form.
        /// </summary>
        private void mV3PlusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var device = new Device();
            device.Type = DeviceType.VeldeVioMv3x;
            var form = _hal.ProvisionDeviceGetUi(device);
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
        }

        /// <summary>
        /// Same as the item above, with a different device type.
        /// </summary>
        private void mV7000ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var device = new Device();
            device.Type = DeviceType.VeldeVioMv7000;
            var form = _hal.ProvisionDeviceGetUi(device);
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowDialog(this);
        }

        /// <summary>
        /// Creates a new metadata test window on each click and shows it modally.
        /// </summary>
        private void MV7000MetadataTest_Click(object sender, EventArgs e)
        {
            var form = new FormMetadataPlayerTest();
            form.ShowDialog();
        }
        #endregion

        /// <summary>
        /// Raised by the Fisheye - Dewarp tab. The cursor is reset here because CameraShowLiveVideo
        /// leaves it waiting on success.
        /// </summary>
        void fisheyeDewarp_VideoOpen(Video video)
        {
            CameraShowLiveVideo(video);
            Cursor = Cursors.Default;
        }

        #region TestFixture.exe.devices.xml

        /// <summary>
        /// Holds the Device and HardDriveCaddy lists
        /// </summary>
        [System.Serializable()]
        public class TestDevices
        {
            /// <summary>
            /// XmlSerializer calls the constructor first, so a file without a Devices element still
            /// yields an empty list rather than null.
            /// </summary>
            public List<TestDevice> Devices;
            /// <summary>
            /// Caddies are kept in a separate list from Devices; both are read at startup.
            /// </summary>
            public List<TestHardDriveCaddy> HardDriveCaddies;

            /// <summary>
            /// Both lists start empty, so a new TestDevices can be saved or iterated straight away.
            /// </summary>
            public TestDevices()
            {
                this.Devices = new List<TestDevice>();
                this.HardDriveCaddies = new List<TestHardDriveCaddy>();
            }
        }

        /// <summary>
        /// Holds information for one device
        /// </summary>
        [System.Serializable()]
        public class TestDevice                 
        {            
            /// <summary>
            /// Backing fields for the public properties that XmlSerializer reads and writes.
            /// </summary>
            string title;
            string type;
            string ipAddress;
            int port;
            string streamingProtocol;
            string username;
            string password;

            public string Title
            {
                get { return title; }
                set { title = value; }
            }
            public string Type
            {
                get { return type; }
                set { type = value; }
            }

            public string IpAddress
            {
                get { return ipAddress; }
                set { ipAddress = value; }
            }

            public int Port
            {
                get { return port; }
                set { port = value; }
            }

            public string StreamingProtocol
            {
                get { return streamingProtocol; }
                set { streamingProtocol = value; }
            }

            public string Username
            {
                get { return username; }
                set { username = value; }
            }

            public string Password
            {
                get { return password; }
                set { password = value; }
            }

        }

        /// <summary>
        /// Holds device information plus the number of hard drives
        /// </summary>
        [System.Serializable()]
        public class TestHardDriveCaddy : TestDevice
        {
            /// <summary>
            /// ConvertToHalHardDriveCaddy creates this many drives, with Ids starting at 1.
            /// </summary>
            private int hardDriveCount;
            public int HardDriveCount
            {
                get { return hardDriveCount; }
                set { hardDriveCount = value; }
            }

        }

        /// <summary>
        /// Add a device to the toolstrip menu and to the
        /// TestFixture.exe.devices.xml file.
        /// </summary>
        private void AddTestDeviceToTestFixture(Device device)
        {
            // Adds the menu entry first, then appends to the file. If the file cannot be read, the
            // device appears only in the menu.
            AddTestDeviceToToolStripMenu(device);
            TestDevicesFileAddDevice(device);
        }

        /// <summary>
        /// At startup, create the toolstrip menu with all the test devices in 
        /// the TestFixture.exe.devices.xml file.
        /// </summary>
        private void AddTestDevicesToToolStrip(TestDevices devices)
        {
            // Both loops use the TestDevice overload, so caddies appear as plain devices and their
            // drive count is not used for the menu.
            foreach (TestDevice testDevice in devices.Devices)
            {
                AddTestDeviceToToolStripMenu(testDevice);
            }

            foreach (TestHardDriveCaddy testCaddy in devices.HardDriveCaddies)
            {
                AddTestDeviceToToolStripMenu(testCaddy);
            }
        }

        /// <summary>
        /// Add a Device to the toolstrip menu
        /// </summary>
        private void AddTestDeviceToToolStripMenu(TestDevice testDevice)
        {
            // Enum.Parse inside the conversion throws on an unknown type or protocol name, and
            // nothing here catches it, so a bad entry in the file propagates out of the
            // constructor.
            Device device = ConvertToHalDevice(testDevice);
            AddTestDeviceToToolStripMenu(device);
        }

        /// <summary>
        /// Add a Device to the toolstrip menu
        /// </summary>
        private void AddTestDeviceToToolStripMenu(Device device)
        {
            // Groups devices by type into one submenu named "<Type>ToolStripMenuItem", created the
            // first time that type appears. Two devices of the same type share one "<Type>
            // Devices" submenu.
            string menuItemName = String.Format("{0}ToolStripMenuItem", device.Type);
            if (!deviceToolStripMenuItem.DropDownItems.ContainsKey(menuItemName))
            {
                ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                toolStripMenuItem.Name = menuItemName;
                toolStripMenuItem.Text = String.Format("{0} Devices", device.Type.ToString());
                deviceToolStripMenuItem.DropDownItems.Add(toolStripMenuItem);
            }
            ToolStripMenuItem toolStripMenuItemDevice = new ToolStripMenuItem();
            // The text reads "Type-Address (Protocol)". The Tag keeps the Device so the Connect
            // item can reach it.
            toolStripMenuItemDevice.Name = String.Format("add{0}-{1}ToolStripMenuItem", device.Title, device.Address);
            toolStripMenuItemDevice.Text = string.Format("{0}-{1} ({2})", device.Type.ToString(), device.Address, device.StreamingProtocol);
            toolStripMenuItemDevice.Tag = device;

            ToolStripMenuItem toolStripMenuItemDeviceConnect = new ToolStripMenuItem();
            // Connect item. Its Tag is the Device itself, which
            // toolStripMenuItemDeviceConnect_Click reads back.
            toolStripMenuItemDeviceConnect.Name = String.Format("toolStripMenuItemDeviceConnect_{0}", device.Title);
            toolStripMenuItemDeviceConnect.Text = "Connect";
            toolStripMenuItemDeviceConnect.Click += new System.EventHandler(this.toolStripMenuItemDeviceConnect_Click);
            toolStripMenuItemDeviceConnect.Tag = device;

            ToolStripMenuItem toolStripMenuItemDeviceDelete = new ToolStripMenuItem();
            toolStripMenuItemDeviceDelete.Name = String.Format("toolStripMenuItemDeviceDelete_{0}", device.Title);
            toolStripMenuItemDeviceDelete.Text = "Delete";
            toolStripMenuItemDeviceDelete.Click += new System.EventHandler(this.toolStripMenuItemDeviceDelete_Click);
            // The Delete item's Tag is the device's menu entry, not the device. The delete handler
            // can then remove that entry and still reach the Device through the entry's Tag.
            toolStripMenuItemDeviceDelete.Tag = toolStripMenuItemDevice;

            toolStripMenuItemDevice.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItemDeviceConnect, toolStripMenuItemDeviceDelete });
            ((ToolStripMenuItem)deviceToolStripMenuItem.DropDownItems.Find(menuItemName, true)[0]).DropDownItems.Add(toolStripMenuItemDevice);
        }

        /// <summary>
        /// Load the TestFixture.exe.devices.xml file.
        /// </summary>
        private TestDevices TestDevicesFileLoad()
        {
            // A missing file gives an empty TestDevices. Any read or parse error shows a message
            // and returns null, which callers treat as a reason to leave the file alone.
            try
            {
                // The file is looked up in the application's base directory, not the current
                // working directory.
                string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestFixture.exe.devices.xml");
                if (!File.Exists(filePath))
                {
                    return new TestDevices();
                }

                using (FileStream fileStream = new FileStream(filePath, FileMode.Open))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With DTD processing prohibited and no resolver, the reader rejects DTDs and
                    // does not load external resources.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(fileStream, settings))
                    {
                        XmlSerializer deserializer = new XmlSerializer(typeof(TestDevices));
                        return (FormMain.TestDevices)deserializer.Deserialize(xmlReader);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error occurred while adding a device from TestFixture.exe.devices.xml: {0}.  Device not be added.", ex.Message));
                return null;
            }
        }

        /// <summary>
        /// Add a device to the TestFixture.exe.devices.xml file.
        /// </summary>
        private void TestDevicesFileAddDevice(Device device)
        {
            // Loads, changes and saves. A failed load returns early, leaving the file unchanged.
            TestDevices testDevices = TestDevicesFileLoad();
            if (testDevices == null)
            {
                return;
            }
            TestDevice testDevice = ConvertToTestDevice(device);
            testDevices.Devices.Add(testDevice);
            TestDevicesFileUpdate(testDevices);
        }

        /// <summary>
        /// Remove a device from the TestFixture.exe.devices.xml file.
        /// </summary>
        private void TestDevicesFileRemoveDevice(Device device)
        {
            // Matches on IpAddress and Port only, so title and type do not matter. Only the first
            // match is removed, and the file is rewritten only when a match is found.
            TestDevices testDevices = TestDevicesFileLoad();
            if (testDevices == null)
            {
                return;
            }
            TestDevice testDevice = ConvertToTestDevice(device);
            for (int index = 0; index < testDevices.Devices.Count; index++)
            {
                if (testDevice.IpAddress == testDevices.Devices[index].IpAddress &&
                    testDevice.Port== testDevices.Devices[index].Port)
                {
                    testDevices.Devices.RemoveAt(index);
                    TestDevicesFileUpdate(testDevices);
                    return;
                }
            }
        }  

        /// <summary>
        /// Update the TestFixture.exe.devices.xml file with the specified TestDevices object
        /// </summary>
        private void TestDevicesFileUpdate(TestDevices testDevices)
        {
            // FileMode.Create truncates or creates the file, so the whole list is written again
            // each time.
            try
            {
                string filename = "TestFixture.exe.devices.xml";
                string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filename);
                using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(TestDevices));
                    serializer.Serialize(fileStream, testDevices);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("Error occurred while adding a device from TestFixture.exe.devices.xml: {0}.  Device not be added.", ex.Message));
            }
        }

        /// <summary>
        /// Type and StreamingProtocol must be exact names of enum values. Enum.Parse is
        /// case-sensitive and throws for other text.
        /// </summary>
        private Device ConvertToHalDevice(TestDevice testDevice)
        {
            Device device = new Device();
            device.Type = (DeviceType)Enum.Parse(typeof(DeviceType), testDevice.Type);
            device.Title = testDevice.Title;
            device.Address = testDevice.IpAddress;
            device.Port = testDevice.Port;
            device.StreamingProtocol = (VideoStreamingProtocol)Enum.Parse(typeof(VideoStreamingProtocol), testDevice.StreamingProtocol);
            device.UserName = testDevice.Username;
            device.Password = testDevice.Password;

            return device;
        }

        private TestDevice ConvertToTestDevice(Device device)
        {
            TestDevice testDevice = new TestDevice();
            testDevice.Type = device.Type.ToString();
            // A title of exactly one space is replaced by "Type-Address (Protocol)", the same text
            // the menu entry shows. Any other title, including an empty one, is kept.
            testDevice.Title = device.Title != " " ? device.Title :
                String.Format("{0}-{1} ({2})", device.Type.ToString(), device.Address, device.StreamingProtocol);
            testDevice.IpAddress = device.Address;
            testDevice.Port = device.Port;
            testDevice.StreamingProtocol = device.StreamingProtocol.ToString();
            testDevice.Username = device.UserName;
            testDevice.Password = device.Password;

            return testDevice;
        }

        /// <summary>
        /// Builds a caddy with HardDriveCount drives whose Ids run from 1 upward. A count of 3
        /// gives Ids 1, 2 and 3, and a count of 0 or less gives none.
        /// </summary>
        private HardDriveCaddy ConvertToHalHardDriveCaddy(TestHardDriveCaddy testCaddy)
        {
            HardDriveCaddy caddy = new HardDriveCaddy();
            caddy.Type = (DeviceType)Enum.Parse(typeof(DeviceType), testCaddy.Type);
            caddy.Title = testCaddy.Title;
            caddy.Address = testCaddy.IpAddress;
            caddy.Port = testCaddy.Port;
            caddy.StreamingProtocol = (VideoStreamingProtocol)Enum.Parse(typeof(VideoStreamingProtocol), testCaddy.StreamingProtocol);
            caddy.UserName = testCaddy.Username;
            caddy.Password = testCaddy.Password;
            for (int index = 0; index < testCaddy.HardDriveCount; index++)
            {
                caddy.HardDiskDrives.Add(new HardDiskDrive());
                caddy.HardDiskDrives[index].Id = index + 1;
            }

            return caddy;
        }

        /// <summary>
        /// The caddy overload of ConvertToTestDevice. It uses the same title rule and also saves
        /// the number of drives.
        /// </summary>
        private TestHardDriveCaddy ConvertToTestDevice(HardDriveCaddy hardDriveCaddy)
        {
            TestHardDriveCaddy testCaddy = new TestHardDriveCaddy();
            testCaddy.Type = hardDriveCaddy.Type.ToString();
            testCaddy.Title = hardDriveCaddy.Title != " " ? hardDriveCaddy.Title :
                String.Format("{0}-{1} ({2})", hardDriveCaddy.Type.ToString(), hardDriveCaddy.Address, hardDriveCaddy.StreamingProtocol);
            testCaddy.IpAddress = hardDriveCaddy.Address;
            testCaddy.Port = hardDriveCaddy.Port;
            testCaddy.StreamingProtocol = hardDriveCaddy.StreamingProtocol.ToString();
            testCaddy.Username = hardDriveCaddy.UserName;
            testCaddy.Password = hardDriveCaddy.Password;
            testCaddy.HardDriveCount = hardDriveCaddy.HardDiskDrives.Count;

            return testCaddy;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        } 

        /// <summary>
        /// Shows the add dialog, saves the new device to the menu and the file, then connects. A
        /// cancelled dialog changes nothing, and the device stays saved even if the connect fails.
        /// </summary>
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Repaints the form so the menu drop-down is cleared before the dialog opens.
            this.Update();
            if (formDeviceAdd == null)
            {
                formDeviceAdd = new FormDeviceAdd();
                formDeviceAdd.IsDeviceAddressUnique += formDeviceAdd_IsDeviceAddressUnique;
                formDeviceAdd.IsDeviceTitleUnique += formDeviceAdd_IsDeviceTitleUnique;
                formDeviceAdd.Load += formDeviceAdd_Load;
            }
            if (formDeviceAdd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            Device device = formDeviceAdd.Device;
            AddTestDeviceToTestFixture(device);
            Connect(device);
        } 

        private void formDeviceAdd_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The Tag is the Device stored when the menu entry was built.
        /// </summary>
        private void toolStripMenuItemDeviceConnect_Click(object sender, EventArgs e)
        {
            this.Update();
            Device device = (sender as ToolStripMenuItem).Tag as Device;
            Connect(device);
        } 

        /// <summary>
        /// After confirmation, the file entry is removed first, then the device's menu entry is
        /// taken out of its type submenu, or out of the Device menu if it has no owner. An emptied
        /// type submenu stays in place.
        /// </summary>
        private void toolStripMenuItemDeviceDelete_Click(object sender, EventArgs e)
        {
            this.Update();
            ToolStripMenuItem toolStripMenuItemDevice = (sender as ToolStripMenuItem).Tag as ToolStripMenuItem;
            Device device = toolStripMenuItemDevice.Tag as Device;
            if (MessageBox.Show("Are you sure you want to Delete device?", "Delete Device", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                TestDevicesFileRemoveDevice(device);
                ToolStripMenuItem parentMenuItem = toolStripMenuItemDevice.OwnerItem as ToolStripMenuItem;
                if (parentMenuItem != null)
                {
                    parentMenuItem.DropDownItems.Remove(toolStripMenuItemDevice);
                }
                else
                {
                    deviceToolStripMenuItem.DropDownItems.Remove(toolStripMenuItemDevice);
                }
            }
        }

        #endregion
    }
}
