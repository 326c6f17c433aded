/*
 * Implements a playback-control panel that turns button, checkbox, track-bar and dialog input into
 * commands on a HAL facade for one current Video, and shows HAL feedback as status messages,
 * cursor resets and a snapshot thumbnail. The Hal property must be assigned before Load, because
 * Load fills the language list from it and starts the time timer. Assigning Video enables the
 * timeline, copies the audio checkbox states into it and calls VideoStateChanged, which sets each
 * option's Enabled state from the device capabilities. Three guard flags keep those programmatic
 * checkbox writes from sending commands back to the HAL. A 500 ms timer raises UpdateVideoTime for
 * every tiled player's video.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    public class Playback : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Facade that receives every command; its events are wired up in the Hal setter.
        /// </summary>
        private HalFacade _hal;

        /// <summary>
        /// Sorted language names that back the combo box; GetIndexOfLanguage searches this list.
        /// </summary>
        private readonly List<String> _supportedLanguages = new List<String>();
        /// <summary>
        /// Video that the buttons act on; when it is null, the button handlers return early and the
        /// timeline is disabled.
        /// </summary>
        private Video _video;

        /// <summary>
        /// Preview created on first snapshot, added to Controls while the track bar is dragged and
        /// removed on mouse-up.
        /// </summary>
        private PictureBox _thumbnail;

        #endregion

        #region Public Happings
        public delegate void StringHandler(String text);

        public delegate void VideoHandler(Video video);
        #endregion

        public Playback()
        {
            InitializeComponent();
        }

        #region Public Properties
        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null assignment is ignored, so the previous facade and its subscriptions stay
                // in place.
                if (value == null) return;
                _hal = value;
                _hal.CommandCompleted += Hal_CommandCompleted;
                _hal.Exception += Hall_Exception;
                _hal.BandwidthChanged += Hal_BandwidthChanged;
                _hal.StreamSelectedChanged += Hal_StreamSelectedChanged;
                _hal.ExportSnapshotRetrieved += Hal_ExportSnapshotRetrieved;
            }
        }

        public Video Video
        {
            get { return _video; }
            set
            {
                // The field is stored before the null check, so assigning null does clear the
                // current video and disable the timeline.
                _video = value;
                trackBarTimeLine.Enabled = _video != null;
                if (_video == null) return;
                SetForwardRewindButtons();
                // The speakers box maps to audio input and the microphone box to audio output,
                // matching AudioInputEnabled and VideoStateChanged.
                _video.IsAudioInputEnabled = checkBoxEnableSpeakers.Checked;
                _video.IsAudioOutputEnabled = checkBoxEnableMicrophone.Checked;
                VideoStateChanged(_video);
            }
        }
        
         /// <summary>
         /// Reads the speakers checkbox; Play and buttonPause_Click copy it into the video before
         /// each command.
         /// </summary>
         public Boolean AudioInputEnabled
         {
             get { return checkBoxEnableSpeakers.Checked; }
         }
        #endregion

        #region Creating and Firing Events

        /// <summary>
        /// Raised on whichever thread the HAL event arrives on, because FireStatusMessage does not
        /// marshal to the UI thread.
        /// </summary>
        [Browsable(true)]
        public event StringHandler StatusMessage;

        private void FireStatusMessage(String message)
        {
            if (StatusMessage == null) return;
            StatusMessage(message);
        }

        [Browsable(true)]
        public event VideoHandler UpdateVideoTime;

        private void FireUpdateVideoTime(Video video)
        {
            if (UpdateVideoTime == null) return;
            // Calls arriving from another thread are re-sent through Invoke, so subscribers always
            // run on the control's thread.
            if (InvokeRequired)
            {
                Invoke(new VideoHandler(FireUpdateVideoTime), new Object[] {video});
                return;
            }
            UpdateVideoTime(video);
        }
        #endregion

        private void PopulateLanguagesComboBox()
        {
            // Precondition: Hal is set, because Load calls this and _hal is dereferenced here.
            var strings = _hal.GetSupportedLanguages();
            Array.Sort(strings);
            _supportedLanguages.AddRange(strings);
            var bindingSource = new BindingSource();
            bindingSource.DataSource = _supportedLanguages;
            comboBoxHalLanguages.DataSource = bindingSource;
            // The handler is attached only after the data source is bound, so binding the list
            // does not send a language to the HAL; moving Position afterwards can.
            comboBoxHalLanguages.SelectedIndexChanged += comboBoxHalLanguages_SelectedIndexChanged;
            bindingSource.Position = GetIndexOfLanguage("English"); // Hal - English is default

        }

        /// <summary>
        /// Linear, case-insensitive search that returns -1 when the name is absent; for example
        /// "english" matches "English".
        /// </summary>
        private Int32 GetIndexOfLanguage(String language)
        {
            for (var i = 0; i < _supportedLanguages.Count; i++)
                if (String.Compare(language, _supportedLanguages[i], true) == 0) return i;
            return -1;
        }

        private void comboBoxHalLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            _hal.SetLanguage(comboBoxHalLanguages.SelectedItem.ToString());
        }

        private void Playback_Load(object sender, EventArgs e)
        {
            // Skips the HAL calls while the control is hosted in the designer.
            if (DesignMode) return;
            timerVideoTime.Start();
            PopulateLanguagesComboBox();
        }

        #region Hal Event Handlers

        private void Hal_StreamSelectedChanged(Video video)
        {
            FireStatusMessage(String.Format(
                "Video selection changed to {0} stream.", video.IsAlternateStream ? "alternate" : "primary"));
        }

        private void Hal_BandwidthChanged(Video video)
        {
            FireStatusMessage(String.Format(
                "Video bandwidth changed to {0} bandwidth.", video.IsBandwidthHigh ? "high" : "low"));
        }

        private void Hal_CommandCompleted(Device device, Command command)
        {
            // The HAL reports both completion and exception by restoring the default cursor.
            Cursor = Cursors.Default;
        }

        private void Hall_Exception(Exception ex)
        {
            Cursor = Cursors.Default;
        }
        #endregion

        public void VideoStateChanged(Video video)
        {
            // Ignores state changes for any video other than the current one, so other players'
            // events leave these checkboxes alone.
            if (video != _video) return;
            _changingBandwidthProgrammatically = true;
            // The bandwidth option is offered only when the current mode has more than one rate to
            // choose from, using the live list for live video and the playback list otherwise.
            checkBoxLowBandwidth.Enabled = _video.IsLive
                                               ? _video.Camera.Device.Capabilities.LiveBandwidthsKbps.Length > 1
                                               : _video.Camera.Device.Capabilities.PlaybackBandwidthsKbps.Length > 1;
            checkBoxLowBandwidth.Checked = !_video.IsBandwidthHigh;
            _changingBandwidthProgrammatically = false;

            // Get the number of available streams and change the alternate
            // stream checkbox state to reflect what is supported on the device.
            _changingStreamProgrammatically = true;
            checkBoxUseAlternateStream.Enabled = _video.Camera.Device.Capabilities.LiveStreams > 1;
            checkBoxUseAlternateStream.Checked = _video.IsAlternateStream;
            _changingStreamProgrammatically = false;

            _changingAudioProgrammatically = true;
            // Only the Enabled states are written while the audio guard is set; the Checked values
            // are left as the user set them.
            checkBoxEnableMicrophone.Enabled = _video.Camera.Device.Capabilities.AudioOutputs > 0;
            checkBoxEnableSpeakers.Enabled = _video.Camera.Device.Capabilities.AudioInputs > 0;
            _changingAudioProgrammatically = false;
        }

        private void SetForwardRewindButtons()
        {
            // Rewind and Forward are enabled only when the device lists at least one speed; Frame
            // Reverse follows a boolean capability.
            buttonRewind.Enabled = _video.Camera.Device.Capabilities.PlaybackRewindSpeeds.Length != 0;
            buttonForward.Enabled = _video.Camera.Device.Capabilities.PlaybackFastForwardSpeeds.Length != 0;
            buttonFrameReverse.Enabled = _video.Camera.Device.Capabilities.PlaybackFramePrevious;
        }

        private void buttonRewind_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            var rewindSpeeds = _video.Camera.Device.Capabilities.PlaybackRewindSpeeds;
            if (rewindSpeeds.Length == 0) return;

            // Increase the speed of the rewind
            // Note that the maximum speed can be different between live
            // and playback video on some devices.
            if (_video.State != VideoState.Rewind)
                _video.PlaybackSpeedIndex = _video.Camera.Device.Capabilities.PlaybackRewindSpeedsDefaultIndex;
            else _video.PlaybackSpeedIndex += 1;
            // Speed cycles and wraps: with 3 rewind speeds and the index at 2, a further click
            // gives (2+1)%3 = 0. The first click from another state starts at the device default
            // index.
            _video.PlaybackSpeedIndex %= rewindSpeeds.Length;
            var speed = rewindSpeeds[_video.PlaybackSpeedIndex];
            _hal.PlaybackRewind(_video, speed);
        }

        private void Play()
        {
            if (_video == null) return;
            // The audio flag is refreshed before playing, and the pause button's text is reset to
            // "Pause".
            _video.IsAudioInputEnabled = AudioInputEnabled;
            _hal.PlaybackPlay(_video);
            buttonPause.Text = "Pause";
        }

        private void buttonPause_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            _video.IsAudioInputEnabled = AudioInputEnabled;
            // Live and recorded video use separate pause commands.
            if (_video.IsLive) _hal.LiveVideoPause(_video);
            else _hal.PlaybackPause(_video);
        }

        private void buttonPlay_Click(object sender, EventArgs e)
        {
            if (_video == null) return;
            // The command depends on state: live video is shown again; Rendering, Resumed and
            // Started resume at the default play speed; Playing steps to the next speed; Rewind
            // and FastForward return to the default speed. Any other state does nothing.
            switch (_video.State)
            {
                case VideoState.Live:
                    _hal.LiveVideoShow(_video);
                    break;
                case VideoState.Rendering:
                case VideoState.Resumed:
                case VideoState.Started:
                    _video.PlaybackSpeedIndex = _video.Camera.Device.Capabilities.PlaybackPlaySpeedsDefaultIndex;
                    _hal.PlaybackResume(_video);
                    break;
                case VideoState.Playing:
                    var speeds = _video.Camera.Device.Capabilities.PlaybackPlaySpeeds;
                    if (speeds.Length == 0) return;
                    // Increase the speed of the video playback.
                    // Note that the maximum speed can be different between live
                    // and playback video on some devices.
                    if (_video.State != VideoState.Playing)
                    _video.PlaybackSpeedIndex = _video.Camera.Device.Capabilities.PlaybackPlaySpeedsDefaultIndex;
                    else _video.PlaybackSpeedIndex += 1;
                    // Same wrap-around stepping as rewind, using the play-speed list.
                    _video.PlaybackSpeedIndex %= speeds.Length;
                    var speed = speeds[_video.PlaybackSpeedIndex];
                    _hal.PlaybackPlay(_video, speed);
                    break;
                case VideoState.Rewind:
                case VideoState.FastForward:
                    _video.PlaybackSpeedIndex = _video.Camera.Device.Capabilities.PlaybackPlaySpeedsDefaultIndex;
                    _hal.PlaybackResume(_video);
                    break;
            }
        }

        private void buttonForward_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            // Fast forward is ignored for live video.
            if (_video.IsLive) return;
            var speeds = _video.Camera.Device.Capabilities.PlaybackFastForwardSpeeds;
            if (speeds.Length == 0) return;

            // Increase the speed of the fast forward.
            // Note that the maximum speed can be different between live
            // and playback video on some devices.
            if (_video.State != VideoState.FastForward)
                _video.PlaybackSpeedIndex = _video.Camera.Device.Capabilities.PlaybackFastForwardSpeedsDefaultIndex;
            else _video.PlaybackSpeedIndex += 1;
            _video.PlaybackSpeedIndex %= speeds.Length;
            var speed = speeds[_video.PlaybackSpeedIndex];
            _hal.PlaybackFastForward(_video, speed);
        }

        private void buttonFrameReverse_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            _hal.PlaybackFramePrevious(_video);
        }

        private void buttonLive_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            _hal.LiveVideoShow(_video);
            // Moves the track bar to its right-hand "Now" end; if the value changes, ValueChanged
            // fires and requests a snapshot.
            trackBarTimeLine.Value = trackBarTimeLine.Maximum;
        }

        private void buttonFrameAdvance_Click(Object sender, EventArgs e)
        {
            if (_video == null) return;
            _hal.PlaybackFrameNext(_video);
        }


        /// <summary>
        /// Return the time that is represented by the track bar
        /// </summary>
        private DateTime GetTrackbarTime()
        {
            // Maps the track bar onto the last 8 hours. With Maximum 800 and Value 600, pctToLeft
            // is 0.25, so leftDelta is 7200 seconds and the result is two hours before now.
            var pctToLeft = (Double) (trackBarTimeLine.Maximum - trackBarTimeLine.Value)/trackBarTimeLine.Maximum;
            var leftDelta = TimeSpan.FromHours(8).TotalSeconds*pctToLeft;
            return DateTime.Now - TimeSpan.FromSeconds(leftDelta);
        }

        /// <summary>
        /// Returns the video time as the track bar moves.
        /// </summary>
        private void trackBarTimeLine_ValueChanged(object sender, EventArgs e)
        {
            var timestamp = GetTrackbarTime();
            labelSeekTime.Text = timestamp.ToString("H:mm:ss");
            // Forces the label to repaint at once so the time follows the drag.
            labelSeekTime.Update();
            if (Video == null) return;
            // The image comes back asynchronously through Hal_ExportSnapshotRetrieved.
            _hal.ExportSnapshotRetrieve(Video, timestamp);
        }

        private void Hal_ExportSnapshotRetrieved(Video video, Image image, DateTime timestamp)
        {
            // Snapshots are shown only while the left mouse button is held, so one that arrives
            // after the drag ends is dropped.
            if (!MouseButtons.HasFlag(MouseButtons.Left)) return;
            if (_thumbnail == null)
            {
                _thumbnail = new PictureBox();
                _thumbnail.Location = new Point(560, 75);
                _thumbnail.Size = new Size(200,150);
                _thumbnail.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            // When the preview is already showing, its old image is disposed before being
            // replaced; otherwise the preview is added to the control.
            if (Controls.Contains(_thumbnail)) _thumbnail.Image.Dispose();
            else Controls.Add(_thumbnail);
            _thumbnail.Image = image;
        }

        /// <summary>
        /// Moves the playback video time as the track bar moves.
        /// </summary>
        private void trackBarTimeLine_MouseUp(object sender, MouseEventArgs e)
        {
            if (_thumbnail != null)
                Controls.Remove(_thumbnail);
            if (_video == null) return;
            // Seeks to the time shown by the track bar, then starts playback through Play.
            _hal.PlaybackSeek(_video, GetTrackbarTime());
            Play();
        }

        private Boolean IsInPlaybackMode(Video video)
        {
            // True only for FastForward, Playing and Rewind; Live, Started and the other states
            // return false.
            return video.State == VideoState.FastForward || video.State == VideoState.Playing ||
                   video.State == VideoState.Rewind;
        }

        private void checkBoxLowBandwidth_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while VideoStateChanged sets the box, so only user clicks switch the
            // bandwidth.
            if (_changingBandwidthProgrammatically) return;
            if (checkBoxLowBandwidth.Checked) _hal.BandwidthSetLow(_video);
            else _hal.BandwidthSetHigh(_video);
        }

        private void checkBoxEnableMicrophone_CheckedChanged(object sender, EventArgs e)
        {
            if (_changingAudioProgrammatically) return;
            _hal.AudioOutputEnable(_video, checkBoxEnableMicrophone.Checked);
        }
        
        private void checkBoxEnableSpeakers_CheckedChanged(object sender, EventArgs e)
        {
            if (_changingAudioProgrammatically) return;
            if (_video == null) return;
            // Stores the flag on the video as well, so later Play and Pause calls send the same
            // audio setting.
            _video.IsAudioInputEnabled = checkBoxEnableSpeakers.Checked;
            _hal.AudioInputEnable(_video, checkBoxEnableSpeakers.Checked);
        }

        private void checkBoxUpdateVideoTimeAutomatically_CheckedChanged(object sender, EventArgs e)
        {
            // Starts or stops the periodic time updates.
            timerVideoTime.Enabled = checkBoxUpdateVideoTimeAutomatically.Checked;
        }

        private void linkLabelUpdateVideoTimeNow_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowVideoTime(_video);
        }

        private void timerVideoTime_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopping the timer during the pass keeps another Elapsed from being raised mid-loop;
            // Start then begins a fresh 500 ms interval.
            timerVideoTime.Stop();
            // Updates every tiled player's video, not only the current one.
            foreach (var videoPlayer in Program.FormMain.videoTiledPanel.VideoPlayers)
            {
                ShowVideoTime(videoPlayer.Video);
            }
            timerVideoTime.Start();
        }

        private void ShowVideoTime(Video video)
        {
            if (video == null) return;
            // Videos in state None have no time to report and are skipped.
            if (video.State == VideoState.None) return;
            FireUpdateVideoTime(video);
        }
        
        private void checkBoxUseAlternateStream_CheckedChanged(object sender, EventArgs e)
        {
            if (_changingStreamProgrammatically) return;
            if (checkBoxUseAlternateStream.Checked) _hal.StreamSetAlternate(_video);
            else _hal.StreamSetPrimary(_video);
        }

        /// <summary>
        /// Guard flags set around the programmatic checkbox writes in VideoStateChanged; while one
        /// is true, the matching CheckedChanged handler returns without sending a HAL command.
        /// </summary>
        private bool _changingBandwidthProgrammatically;
        private bool _changingAudioProgrammatically;
        private bool _changingStreamProgrammatically;

        private FormTimelineGotoDate formTimelineGotoDate;

        private void linkLabelGotoTime_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (_video == null) return;
            // A single dialog is created and reused; the seek happens only when it returns OK.
            if (formTimelineGotoDate == null) formTimelineGotoDate = new FormTimelineGotoDate();
            if (formTimelineGotoDate.ShowDialog() != DialogResult.OK) return;           
            _hal.PlaybackSeek(_video, formTimelineGotoDate.Time);
            Play();
        }

        private Int32 PlaybackSpeedAsPercent(Video video)
        {
            // A device with fewer than two play speeds is reported as 100.
            if (video.Camera.Device.Capabilities.PlaybackPlaySpeeds.Length < 2) return 100;
            var speeds = video.Camera.Device.Capabilities.PlaybackPlaySpeeds;
            var min = speeds[0];
            var max = speeds[speeds.Length - 1];
            var speed = speeds[video.PlaybackSpeedIndex%speeds.Length];
            // Linear position of the current speed between the slowest and fastest. For speeds
            // {1,2,4,8} at index 2: 100×(4−1)/(8−1) ≈ 42.9, which truncates to 42.
            return (Int32) (100f*(speed - min)/(max - min));
        }

        /// <summary>
        /// Turn on/off playback in "I-only" mode.
        /// </summary>
        private void checkBoxIframeOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Sends the checkbox state to the HAL for the current video.
            _hal.PlaybackDecodeIFrameOnly(_video, checkBoxIframeOnly.Checked);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.playBackGroupBox = new System.Windows.Forms.GroupBox();
            this.buttonPlay = new System.Windows.Forms.Button();
            this.linkLabelGotoTime = new System.Windows.Forms.LinkLabel();
            this.labelSeekTime = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.trackBarTimeLine = new System.Windows.Forms.TrackBar();
            this.buttonForward = new System.Windows.Forms.Button();
            this.buttonFrameReverse = new System.Windows.Forms.Button();
            this.buttonLive = new System.Windows.Forms.Button();
            this.buttonFrameAdvance = new System.Windows.Forms.Button();
            this.buttonPause = new System.Windows.Forms.Button();
            this.buttonRewind = new System.Windows.Forms.Button();
            this.checkBoxLowBandwidth = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableSpeakers = new System.Windows.Forms.CheckBox();
            this.checkBoxUpdateVideoTimeAutomatically = new System.Windows.Forms.CheckBox();
            this.linkLabelUpdateVideoTimeNow = new System.Windows.Forms.LinkLabel();
            this.checkBoxUseAlternateStream = new System.Windows.Forms.CheckBox();
            this.checkBoxEnableMicrophone = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.timerVideoTime = new System.Timers.Timer();
            this.comboBoxHalLanguages = new System.Windows.Forms.ComboBox();
            this.labelHalLanguage = new System.Windows.Forms.Label();
            this.checkBoxIframeOnly = new System.Windows.Forms.CheckBox();
            this.playBackGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTimeLine)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerVideoTime)).BeginInit();
            this.SuspendLayout();
            // 
            // playBackGroupBox
            // 
            this.playBackGroupBox.Controls.Add(this.buttonPlay);
            this.playBackGroupBox.Controls.Add(this.linkLabelGotoTime);
            this.playBackGroupBox.Controls.Add(this.labelSeekTime);
            this.playBackGroupBox.Controls.Add(this.label4);
            this.playBackGroupBox.Controls.Add(this.label3);
            this.playBackGroupBox.Controls.Add(this.label2);
            this.playBackGroupBox.Controls.Add(this.trackBarTimeLine);
            this.playBackGroupBox.Controls.Add(this.buttonForward);
            this.playBackGroupBox.Controls.Add(this.buttonFrameReverse);
            this.playBackGroupBox.Controls.Add(this.buttonLive);
            this.playBackGroupBox.Controls.Add(this.buttonFrameAdvance);
            this.playBackGroupBox.Controls.Add(this.buttonPause);
            this.playBackGroupBox.Controls.Add(this.buttonRewind);
            this.playBackGroupBox.Location = new System.Drawing.Point(8, 8);
            this.playBackGroupBox.Name = "playBackGroupBox";
            this.playBackGroupBox.Size = new System.Drawing.Size(376, 168);
            this.playBackGroupBox.TabIndex = 23;
            this.playBackGroupBox.TabStop = false;
            this.playBackGroupBox.Text = "Playback Controls";
            // 
            // buttonPlay
            // 
            this.buttonPlay.Location = new System.Drawing.Point(195, 24);
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(93, 24);
            this.buttonPlay.TabIndex = 31;
            this.buttonPlay.Text = "Play";
            this.buttonPlay.UseVisualStyleBackColor = true;
            this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
            // 
            // linkLabelGotoTime
            // 
            this.linkLabelGotoTime.AutoSize = true;
            this.linkLabelGotoTime.Location = new System.Drawing.Point(266, 147);
            this.linkLabelGotoTime.Name = "linkLabelGotoTime";
            this.linkLabelGotoTime.Size = new System.Drawing.Size(56, 13);
            this.linkLabelGotoTime.TabIndex = 30;
            this.linkLabelGotoTime.TabStop = true;
            this.linkLabelGotoTime.Text = "Goto Time";
            this.linkLabelGotoTime.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelGotoTime_LinkClicked);
            // 
            // labelSeekTime
            // 
            this.labelSeekTime.AutoSize = true;
            this.labelSeekTime.Location = new System.Drawing.Point(181, 147);
            this.labelSeekTime.Name = "labelSeekTime";
            this.labelSeekTime.Size = new System.Drawing.Size(66, 13);
            this.labelSeekTime.TabIndex = 29;
            this.labelSeekTime.Text = "<undefined>";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(117, 147);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 13);
            this.label4.TabIndex = 28;
            this.label4.Text = "Seek Time:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(24, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "-8H";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(339, 107);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Now";
            // 
            // trackBarTimeLine
            // 
            this.trackBarTimeLine.Enabled = false;
            this.trackBarTimeLine.Location = new System.Drawing.Point(40, 104);
            this.trackBarTimeLine.Maximum = 800;
            this.trackBarTimeLine.Name = "trackBarTimeLine";
            this.trackBarTimeLine.Size = new System.Drawing.Size(304, 45);
            this.trackBarTimeLine.TabIndex = 18;
            this.trackBarTimeLine.TickFrequency = 100;
            this.trackBarTimeLine.Value = 800;
            this.trackBarTimeLine.ValueChanged += new System.EventHandler(this.trackBarTimeLine_ValueChanged);
            this.trackBarTimeLine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarTimeLine_MouseUp);
            // 
            // buttonForward
            // 
            this.buttonForward.Location = new System.Drawing.Point(294, 24);
            this.buttonForward.Name = "buttonForward";
            this.buttonForward.Size = new System.Drawing.Size(73, 24);
            this.buttonForward.TabIndex = 4;
            this.buttonForward.Text = "Forward";
            this.buttonForward.UseVisualStyleBackColor = true;
            this.buttonForward.Click += new System.EventHandler(this.buttonForward_Click);
            // 
            // buttonFrameReverse
            // 
            this.buttonFrameReverse.Location = new System.Drawing.Point(16, 56);
            this.buttonFrameReverse.Name = "buttonFrameReverse";
            this.buttonFrameReverse.Size = new System.Drawing.Size(70, 40);
            this.buttonFrameReverse.TabIndex = 6;
            this.buttonFrameReverse.Text = "Frame Reverse";
            this.buttonFrameReverse.UseVisualStyleBackColor = true;
            this.buttonFrameReverse.Click += new System.EventHandler(this.buttonFrameReverse_Click);
            // 
            // buttonLive
            // 
            this.buttonLive.Location = new System.Drawing.Point(96, 56);
            this.buttonLive.Name = "buttonLive";
            this.buttonLive.Size = new System.Drawing.Size(192, 40);
            this.buttonLive.TabIndex = 17;
            this.buttonLive.Text = "Live";
            this.buttonLive.UseVisualStyleBackColor = true;
            this.buttonLive.Click += new System.EventHandler(this.buttonLive_Click);
            // 
            // buttonFrameAdvance
            // 
            this.buttonFrameAdvance.Location = new System.Drawing.Point(296, 56);
            this.buttonFrameAdvance.Name = "buttonFrameAdvance";
            this.buttonFrameAdvance.Size = new System.Drawing.Size(72, 40);
            this.buttonFrameAdvance.TabIndex = 5;
            this.buttonFrameAdvance.Text = "Frame Advance";
            this.buttonFrameAdvance.UseVisualStyleBackColor = true;
            this.buttonFrameAdvance.Click += new System.EventHandler(this.buttonFrameAdvance_Click);
            // 
            // buttonPause
            // 
            this.buttonPause.Location = new System.Drawing.Point(96, 24);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(93, 24);
            this.buttonPause.TabIndex = 2;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = true;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // buttonRewind
            // 
            this.buttonRewind.Location = new System.Drawing.Point(16, 24);
            this.buttonRewind.Name = "buttonRewind";
            this.buttonRewind.Size = new System.Drawing.Size(68, 24);
            this.buttonRewind.TabIndex = 3;
            this.buttonRewind.Text = "Rewind";
            this.buttonRewind.UseVisualStyleBackColor = true;
            this.buttonRewind.Click += new System.EventHandler(this.buttonRewind_Click);
            // 
            // checkBoxLowBandwidth
            // 
            this.checkBoxLowBandwidth.AutoSize = true;
            this.checkBoxLowBandwidth.Location = new System.Drawing.Point(10, 24);
            this.checkBoxLowBandwidth.Name = "checkBoxLowBandwidth";
            this.checkBoxLowBandwidth.Size = new System.Drawing.Size(99, 17);
            this.checkBoxLowBandwidth.TabIndex = 26;
            this.checkBoxLowBandwidth.Text = "Low Bandwidth";
            this.checkBoxLowBandwidth.UseVisualStyleBackColor = true;
            this.checkBoxLowBandwidth.CheckedChanged += new System.EventHandler(this.checkBoxLowBandwidth_CheckedChanged);
            // 
            // checkBoxEnableSpeakers
            // 
            this.checkBoxEnableSpeakers.AutoSize = true;
            this.checkBoxEnableSpeakers.Location = new System.Drawing.Point(14, 24);
            this.checkBoxEnableSpeakers.Name = "checkBoxEnableSpeakers";
            this.checkBoxEnableSpeakers.Size = new System.Drawing.Size(107, 17);
            this.checkBoxEnableSpeakers.TabIndex = 30;
            this.checkBoxEnableSpeakers.Text = "Enable Speakers";
            this.checkBoxEnableSpeakers.UseVisualStyleBackColor = true;
            this.checkBoxEnableSpeakers.CheckedChanged += new System.EventHandler(this.checkBoxEnableSpeakers_CheckedChanged);
            // 
            // checkBoxUpdateVideoTimeAutomatically
            // 
            this.checkBoxUpdateVideoTimeAutomatically.AutoSize = true;
            this.checkBoxUpdateVideoTimeAutomatically.Checked = true;
            this.checkBoxUpdateVideoTimeAutomatically.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxUpdateVideoTimeAutomatically.Location = new System.Drawing.Point(24, 184);
            this.checkBoxUpdateVideoTimeAutomatically.Name = "checkBoxUpdateVideoTimeAutomatically";
            this.checkBoxUpdateVideoTimeAutomatically.Size = new System.Drawing.Size(182, 17);
            this.checkBoxUpdateVideoTimeAutomatically.TabIndex = 31;
            this.checkBoxUpdateVideoTimeAutomatically.Text = "Update Video Time Automatically";
            this.checkBoxUpdateVideoTimeAutomatically.UseVisualStyleBackColor = true;
            this.checkBoxUpdateVideoTimeAutomatically.CheckedChanged += new System.EventHandler(this.checkBoxUpdateVideoTimeAutomatically_CheckedChanged);
            // 
            // linkLabelUpdateVideoTimeNow
            // 
            this.linkLabelUpdateVideoTimeNow.AutoSize = true;
            this.linkLabelUpdateVideoTimeNow.Location = new System.Drawing.Point(262, 188);
            this.linkLabelUpdateVideoTimeNow.Name = "linkLabelUpdateVideoTimeNow";
            this.linkLabelUpdateVideoTimeNow.Size = new System.Drawing.Size(123, 13);
            this.linkLabelUpdateVideoTimeNow.TabIndex = 32;
            this.linkLabelUpdateVideoTimeNow.TabStop = true;
            this.linkLabelUpdateVideoTimeNow.Text = "Update Video Time Now";
            this.linkLabelUpdateVideoTimeNow.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelUpdateVideoTimeNow_LinkClicked);
            // 
            // checkBoxUseAlternateStream
            // 
            this.checkBoxUseAlternateStream.AutoSize = true;
            this.checkBoxUseAlternateStream.Location = new System.Drawing.Point(10, 45);
            this.checkBoxUseAlternateStream.Name = "checkBoxUseAlternateStream";
            this.checkBoxUseAlternateStream.Size = new System.Drawing.Size(126, 17);
            this.checkBoxUseAlternateStream.TabIndex = 33;
            this.checkBoxUseAlternateStream.Text = "Use Alternate Stream";
            this.checkBoxUseAlternateStream.UseVisualStyleBackColor = true;
            this.checkBoxUseAlternateStream.CheckedChanged += new System.EventHandler(this.checkBoxUseAlternateStream_CheckedChanged);
            // 
            // checkBoxEnableMicrophone
            // 
            this.checkBoxEnableMicrophone.AutoSize = true;
            this.checkBoxEnableMicrophone.Location = new System.Drawing.Point(14, 45);
            this.checkBoxEnableMicrophone.Name = "checkBoxEnableMicrophone";
            this.checkBoxEnableMicrophone.Size = new System.Drawing.Size(118, 17);
            this.checkBoxEnableMicrophone.TabIndex = 34;
            this.checkBoxEnableMicrophone.Text = "Enable Microphone";
            this.checkBoxEnableMicrophone.UseVisualStyleBackColor = true;
            this.checkBoxEnableMicrophone.CheckedChanged += new System.EventHandler(this.checkBoxEnableMicrophone_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxIframeOnly);
            this.groupBox1.Controls.Add(this.checkBoxLowBandwidth);
            this.groupBox1.Controls.Add(this.checkBoxUseAlternateStream);
            this.groupBox1.Location = new System.Drawing.Point(401, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(141, 96);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Video";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxEnableMicrophone);
            this.groupBox2.Controls.Add(this.checkBoxEnableSpeakers);
            this.groupBox2.Location = new System.Drawing.Point(401, 115);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(141, 86);
            this.groupBox2.TabIndex = 38;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Audio";
            // 
            // timerVideoTime
            // 
            this.timerVideoTime.Interval = 500D;
            this.timerVideoTime.SynchronizingObject = this;
            this.timerVideoTime.Elapsed += new System.Timers.ElapsedEventHandler(this.timerVideoTime_Elapsed);
            // 
            // comboBoxHalLanguages
            // 
            this.comboBoxHalLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHalLanguages.FormattingEnabled = true;
            this.comboBoxHalLanguages.Location = new System.Drawing.Point(680, 30);
            this.comboBoxHalLanguages.Name = "comboBoxHalLanguages";
            this.comboBoxHalLanguages.Size = new System.Drawing.Size(147, 21);
            this.comboBoxHalLanguages.TabIndex = 39;
            // 
            // labelHalLanguage
            // 
            this.labelHalLanguage.AutoSize = true;
            this.labelHalLanguage.Location = new System.Drawing.Point(557, 32);
            this.labelHalLanguage.Name = "labelHalLanguage";
            this.labelHalLanguage.Size = new System.Drawing.Size(117, 13);
            this.labelHalLanguage.TabIndex = 32;
            this.labelHalLanguage.Text = "Localization Language:";
            // 
            // checkBoxIframeOnly
            // 
            this.checkBoxIframeOnly.AutoSize = true;
            this.checkBoxIframeOnly.Location = new System.Drawing.Point(10, 68);
            this.checkBoxIframeOnly.Name = "checkBoxIframeOnly";
            this.checkBoxIframeOnly.Size = new System.Drawing.Size(120, 17);
            this.checkBoxIframeOnly.TabIndex = 34;
            this.checkBoxIframeOnly.Text = "Decode Iframe Only";
            this.checkBoxIframeOnly.UseVisualStyleBackColor = true;
            this.checkBoxIframeOnly.CheckedChanged += new System.EventHandler(this.checkBoxIframeOnly_CheckedChanged);
            // 
            // Playback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHalLanguage);
            this.Controls.Add(this.comboBoxHalLanguages);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.linkLabelUpdateVideoTimeNow);
            this.Controls.Add(this.checkBoxUpdateVideoTimeAutomatically);
            this.Controls.Add(this.playBackGroupBox);
            this.Name = "Playback";
            this.Size = new System.Drawing.Size(854, 213);
            this.Load += new System.EventHandler(this.Playback_Load);
            this.playBackGroupBox.ResumeLayout(false);
            this.playBackGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTimeLine)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerVideoTime)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.GroupBox playBackGroupBox;
        private System.Windows.Forms.Button buttonForward;
        private System.Windows.Forms.Button buttonFrameReverse;
        private System.Windows.Forms.Button buttonLive;
        private System.Windows.Forms.Button buttonFrameAdvance;
        private System.Windows.Forms.Button buttonPause;
        private System.Windows.Forms.Button buttonRewind;
        private System.Windows.Forms.TrackBar trackBarTimeLine;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelSeekTime;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxLowBandwidth;
        private System.Windows.Forms.CheckBox checkBoxEnableSpeakers;
        private System.Windows.Forms.CheckBox checkBoxUpdateVideoTimeAutomatically;
        private System.Windows.Forms.LinkLabel linkLabelUpdateVideoTimeNow;
        private System.Windows.Forms.CheckBox checkBoxUseAlternateStream;
        private System.Windows.Forms.CheckBox checkBoxEnableMicrophone;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private IContainer components;
        private System.Windows.Forms.LinkLabel linkLabelGotoTime;
        /// <summary>
        /// Public timer raised on this control's thread because its SynchronizingObject is the
        /// control; Load starts it regardless of the checkbox.
        /// </summary>
        public System.Timers.Timer timerVideoTime;
        private System.Windows.Forms.Button buttonPlay;
        private ComboBox comboBoxHalLanguages;
        private Label labelHalLanguage;
        private CheckBox checkBoxIframeOnly;

    }
}
