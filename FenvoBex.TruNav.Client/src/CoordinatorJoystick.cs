/*
 * Turns joystick driver events into actions on the video tiles that are currently selected. When
 * the user may move a camera and the camera has PTZ enabled, stick and zoom input become PTZ
 * commands sent through the coordinator HAL. Otherwise the same input drives digital zoom and pan
 * on the player: the event handlers store a direction or add up offsets in the _digitalMove
 * fields, and a 100 ms timer applies them and clears the pan offsets. The dial and the rotation
 * control scroll the timeline, move the tile selection or set the playback speed. Buttons map to
 * viewer and controller operations, and digit presses are gathered across several events into a
 * preset number. The constructor subscribes to every driver event, and Connect links the driver to
 * the Joystick instance that the status properties read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorJoystick
    {
        /// <summary>
        /// Source of every input event; the constructor subscribes to all of its events, and
        /// Connect and Dispose pass calls on to it.
        /// </summary>
        private JoystickDriver _joystickDriver;
        /// <summary>
        /// Joystick state that the driver fills in on Connect; IsConnected, Type, JoystickModel,
        /// the Playback button branch and the custom command lookup all read it.
        /// </summary>
        private Joystick _joystrick;
        /// <summary>
        /// Digit and Button_13 presses collected across separate ButtonPress events until
        /// Button_PtzPreset reads and clears them.
        /// </summary>
        private List<JoystickDriver.JoystickButton> _buttonSequence;

        private bool _isSelection;

        /// <summary>
        /// Pan offsets added up by JoystickDriver_PtzMove between timer ticks;
        /// DigitalZoomTimer_Tick applies them and then resets them to zero.
        /// </summary>
        private int _digitalMoveX;
        private int _digitalMoveY;
        /// <summary>
        /// Digital zoom direction: 1 zooms in, -1 zooms out, 0 means no zoom.
        /// JoystickDriver_PtzZoom sets it and JoystickDriver_PtzStop clears it.
        /// </summary>
        private int _digitalMoveZ;
        /// <summary>
        /// Drives digital zoom and pan for cameras without PTZ; its Tag holds the target
        /// VideoPlayer.
        /// </summary>
        private Timer _digitalZoomTimer;
        /// <summary>
        /// When the rotation control is released, playback resumes on every selected tile, not only
        /// the first one.
        /// </summary>
        private void _joystickDriver_PtzRotationStopped(Joystick sender, int speed)
        {
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }

            foreach (VideoPlayer player in players)
            {
                Builder.CoordinatorHal.PlaybackResume(player.Video);
            }
        }

        /// <summary>
        /// A speed of 0 is ignored. Any other speed sets the playback speed of every selected tile
        /// through HandleRotation. The sign chooses rewind or fast forward.
        /// </summary>
        private void _joystickDriver_PtzRotation(Joystick sender, int speed)
        {
            if (speed == 0)
            {
                return;
            }
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }

            foreach (VideoPlayer player in players)
            {
                HandleRotation(speed, player);
            }
        }

        /// <summary>
        /// Runs every 100 ms while digital zoom or pan is active. On each tick zoom takes priority:
        /// while _digitalMoveZ is not zero the pan offsets are left untouched and keep adding up
        /// until zoom stops.
        /// </summary>
        private void DigitalZoomTimer_Tick(object sender, EventArgs e)
        {
            VideoPlayer player = (VideoPlayer)_digitalZoomTimer.Tag;
            // If no player was ever assigned, there is nothing to act on, so the timer stops
            // itself instead of ticking with no target.
            if (player == null)
            {
                _digitalZoomTimer.Stop();
                return;
            }

            // Zoom is always centred on the middle of the tile. For example, a 640x480 player
            // zooms around (320, 240).
            Point point = new Point(player.Width / 2, player.Height / 2);
            // Each tick scales by a fixed factor, so holding the stick for one second (ten ticks)
            // zooms in by about 1.1^10, roughly 2.6 times.
            if (_digitalMoveZ > 0)
            {
                player.DigitalZoom(1.1f, point);
            }
            else if (_digitalMoveZ < 0)
            {
                player.DigitalZoom(0.9f, point);
            }
            else
            {
                if (_digitalMoveX != 0 || _digitalMoveY != 0)
                {
                    // Pans by the offsets added up since the last tick, then clears them so the
                    // same movement is not applied again.
                    System.Drawing.Size moveDelta = new System.Drawing.Size(_digitalMoveX, _digitalMoveY);
                    player.DigitalZoomMove(moveDelta);
                    _digitalMoveX = 0;
                    _digitalMoveY = 0;
                }
            }
        }

        /// <summary>
        /// Event handlers are attached before any connection is made, so events raised during
        /// Connect are already handled.
        /// </summary>
        public CoordinatorJoystick()
        {
            _joystickDriver = new JoystickDriver();
            _joystickDriver.ButtonPress += new JoystickDriver.JoystickButtonHandler(JoystickDriver_ButtonPress);
            _joystickDriver.PtzMove += new JoystickDriver.JoystickMoveHandler(JoystickDriver_PtzMove);
            _joystickDriver.PtzStop += new JoystickDriver.JoystickHandler(JoystickDriver_PtzStop);
            _joystickDriver.PtzZoom += new JoystickDriver.JoystickZoomHandler(JoystickDriver_PtzZoom);
            _joystickDriver.PtzRotation += new JoystickDriver.JoystickRotationHandler(_joystickDriver_PtzRotation);
            _joystickDriver.PtzRotationStopped += new JoystickDriver.JoystickRotationHandler(_joystickDriver_PtzRotationStopped);
            _joystickDriver.JoystickConnected += new JoystickDriver.JoystickHandler(JoystickDriver_JoystickConnected);
            _joystickDriver.JoystickDisconnected += new JoystickDriver.JoystickHandler(JoystickDriver_JoystickDisconnected);
            _joystrick = new Joystick();
            _buttonSequence = new List<JoystickDriver.JoystickButton>();

            // The Windows Forms timer raises Tick on the UI thread, so the tick handler can call
            // player methods directly.
            _digitalZoomTimer = new Timer();
            _digitalZoomTimer.Tick += new EventHandler(DigitalZoomTimer_Tick);
            _digitalZoomTimer.Interval = 100; // 0.1 seconds
        }

        /// <summary>
        /// Returns false when there is no driver. Otherwise it returns the driver's result for
        /// connecting the joystick instance that the status properties read.
        /// </summary>
        public bool Connect()
        {
            if (_joystickDriver == null)
            {
                return false;
            }

            return _joystickDriver.Connect(_joystrick);
        }

        public void Dispose()
        {
            if (_joystickDriver == null)
            {
                return;
            }

            _joystickDriver.Dipose();
        }

        /// <summary>
        /// The disconnect handler and the connect handler both copy the joystick's current
        /// IsConnected value to the status bar, rather than assuming true or false.
        /// </summary>
        private void JoystickDriver_JoystickDisconnected(Joystick sender)
        {
            Builder.StatusBar.JoystickConnected = sender.IsConnected;
        }

        private void JoystickDriver_JoystickConnected(Joystick sender)
        {
            Builder.StatusBar.JoystickConnected = sender.IsConnected;
        }

        public bool IsConnected
        {
            get
            {
                return _joystrick.IsConnected;
            }
        }

        /// <summary>
        /// Display name of the connected model; a type that is not listed gives an empty string.
        /// </summary>
        public string JoystickModel
        {
            get
            {
                switch (_joystrick.Type)
                {
                    case JoystickType.Tvk400:
                        return "TVK-400";
                    case JoystickType.Tvk200:
                        return "TVK-200";
                    case JoystickType.NSICST100:
                        return "NSI-CST100";
                    default:
                        return string.Empty;
                }
            }
        }

        public JoystickType Type
        {
            get
            {
                return _joystrick.Type;
            }
        }

        /// <summary>
        /// Acts only when exactly one tile is selected. When PTZ is allowed, any non-zero zoom
        /// input zooms at the camera's maximum PTZ speed, whatever the stick deflection. Otherwise
        /// the sign of the input sets the digital zoom direction for the timer.
        /// </summary>
        private void JoystickDriver_PtzZoom(Joystick sender, int zoomSpeed)
        {
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }
            if (players.Count > 1)
            {
                return;
            }

            VideoPlayer player = players[0];

            if (!CanPerformPtz(player.Video.Camera))
            {
                // A zero zoom speed leaves any digital zoom already running as it is; only PtzStop
                // clears the direction and stops the timer.
                if (zoomSpeed == 0)
                {
                    return;
                }

                _digitalMoveZ = zoomSpeed > 0 ? 1 : -1;
                // Pointing the timer at the current tile means that if the selection changes, the
                // next tick acts on the new tile.
                _digitalZoomTimer.Tag = player;
                if (!_digitalZoomTimer.Enabled)
                {
                    _digitalZoomTimer.Start();
                }
                return;
            }

            // The magnitude of zoomSpeed is not used; only its sign chooses in or out.
            int maxSpeed = player.Video.Camera.Device.Capabilities.PtzSpeedMax;
            if (zoomSpeed > 0)
            {
                Builder.CoordinatorHal.PtzZoomIn(player.Video, maxSpeed);
            }
            else if (zoomSpeed < 0)
            {
                Builder.CoordinatorHal.PtzZoomOut(player.Video, maxSpeed);
            }
        }

        /// <summary>
        /// Unlike the zoom and move handlers, this runs for every selected tile. For a tile without
        /// PTZ it stops the digital timer and clears all three offsets. A HAL PtzStop is still sent
        /// for every tile either way.
        /// </summary>
        private void JoystickDriver_PtzStop(Joystick sender)
        {
            foreach (VideoPlayer player in Builder.CoordinatorViewer.VideoPlayersSelected)
            {
                if (!CanPerformPtz(player.Video.Camera))
                {
                    if (_digitalZoomTimer.Enabled)
                    {
                        _digitalZoomTimer.Stop();
                    }
                    _digitalMoveX = 0;
                    _digitalMoveY = 0;
                    _digitalMoveZ = 0;
                }
                Builder.CoordinatorHal.PtzStop(player.Video);
            }
        }

        /// <summary>
        /// Each axis is scaled from the stick range to the camera's speed range by MapRange before
        /// the method decides between physical PTZ and digital pan.
        /// </summary>
        private void JoystickDriver_PtzMove(Joystick sender, int xPos, int yPos, int zPos)
        {
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }
            if (players.Count > 1)
            {
                return;
            }

            VideoPlayer player = players[0];
            // MapRange reads the camera's PtzSpeedMax, so the camera's device capabilities must be
            // available even for tiles that end up using digital pan.
            int xSpeed = this.MapRange(xPos, player.Video.Camera);
            int ySpeed = this.MapRange(yPos, player.Video.Camera);
            int zSpeed = this.MapRange(zPos, player.Video.Camera);

            // A VideoView tile always uses digital pan, even if the camera supports PTZ.
            if (player.Video is VideoView)
            {
                _digitalZoomTimer.Tag = player;
                // X is subtracted and Y is added, so the digital pan direction is the opposite of
                // the stick on the X axis and the same on the Y axis. Calls between ticks add up;
                // for example, two events with xSpeed 3 give _digitalMoveX of -6 at the next tick.
                _digitalMoveX -= xSpeed;
                _digitalMoveY += ySpeed;
                if (!_digitalZoomTimer.Enabled)
                {
                    _digitalZoomTimer.Start();
                }
                return;
            }
            else
            {
                if (!CanPerformPtz(player.Video.Camera))
                {
                    _digitalZoomTimer.Tag = player;
                    _digitalMoveX -= xSpeed;
                    _digitalMoveY += ySpeed;
                    if (!_digitalZoomTimer.Enabled)
                    {
                        _digitalZoomTimer.Start();
                    }
                    return;
                }
            }

            // zSpeed only reaches the camera through this PTZ call; the digital paths ignore it.
            Builder.CoordinatorHal.Ptz(player.Video, xSpeed, ySpeed, zSpeed);
        }

        private void JoystickDriver_ButtonPress(Joystick sender, JoystickDriver.JoystickButton button)
        {
            // Dial buttons are handled before the single-selection check because they change the
            // selection or the timeline themselves.
            if (button == JoystickDriver.JoystickButton.Button_Dial_Left
                || button == JoystickDriver.JoystickButton.Button_Dial_Right)
            {
                HandleButtonDial(button);
                return;
            }

            // Every other button needs exactly one selected tile; with zero or several tiles
            // selected the press is ignored.
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }
            if (players.Count > 1)
            {
                return;
            }

            VideoPlayer player = players[0];
            HandleButtonPress(button, player);
        }

        /// <summary>
        /// A negative speed rewinds and any other speed fast-forwards. Callers never pass 0,
        /// because the rotation handler filters it out first.
        /// </summary>
        private void HandleRotation(int speed, VideoPlayer player)
        {
            if (speed < 0)
            {
                DoRewind(speed, player);
            }
            else
            {
                DoFastForward(speed, player);
            }
        }

        /// <summary>
        /// Splits the absolute speed into three bands: 1 to 32 gives index -1, 33 to 67 gives index
        /// 0, and 68 or more gives index 1. For example, a speed of -50 gives 50 and index 0. The
        /// speed index is set before Rewind is called, so the controller uses the new speed.
        /// </summary>
        private void DoRewind(int speed, VideoPlayer player)
        {
            if (speed < 0)
            {
                speed = Math.Abs(speed);
                if (speed > 0 && speed < 33)
                {
                    player.Video.PlaybackSpeedIndex = -1;
                    Builder.CoordinatorController.Rewind();
                }
                else if (speed >= 33 && speed <= 67)
                {
                    player.Video.PlaybackSpeedIndex = 0;
                    Builder.CoordinatorController.Rewind();
                }
                else if (speed > 67)
                {
                    player.Video.PlaybackSpeedIndex = 1;
                    Builder.CoordinatorController.Rewind();
                }
            }
        }

        /// <summary>
        /// Splits the speed into bands: 1 to 17 gives index -1, 18 to 38 gives 0, 39 to 62 gives 1,
        /// and 63 to 87 gives 2. For example, a speed of 40 sets index 1 before FastForward is
        /// called.
        /// </summary>
        private void DoFastForward(int speed, VideoPlayer player)
        {
            if (speed > 0)
            {
                if (speed > 0 && speed <= 17)
                {
                    player.Video.PlaybackSpeedIndex = -1;
                    Builder.CoordinatorController.FastForward();
                }
                else if (speed > 17 && speed <= 38)
                {
                    player.Video.PlaybackSpeedIndex = 0;
                    Builder.CoordinatorController.FastForward();
                }
                else if (speed > 38 && speed <= 62)
                {
                    player.Video.PlaybackSpeedIndex = 1;
                    Builder.CoordinatorController.FastForward();
                }
                else if (speed > 62 && speed <= 87)
                {
                    player.Video.PlaybackSpeedIndex = 2;
                    Builder.CoordinatorController.FastForward();
                }
                else if (speed > 87)
                {
                    // Above 87, a tile already at index 3 is left as it is and no FastForward call
                    // is made.
                    if (player.Video.PlaybackSpeedIndex == 3)
                    {
                        return;
                    }

                    player.Video.PlaybackSpeedIndex = 2;
                    Builder.CoordinatorController.FastForward();
                }
            }
        }

        private void HandleButtonPress(JoystickDriver.JoystickButton button, VideoPlayer player)
        {
            switch (button)
            {
                // Button_PtzPreset ends a preset entry: it reads the collected presses and then
                // clears them, whether or not a preset command was sent.
                case JoystickDriver.JoystickButton.Button_PtzPreset:
                    HandleButtonPtzPreset(player.Video, _buttonSequence);
                    _buttonSequence.Clear();
                    break;
                // Button_13 starts a new entry and drops any digits typed before it, so it must
                // come first for the entry to count as a preset set.
                case JoystickDriver.JoystickButton.Button_13:
                    _buttonSequence.Clear();
                    _buttonSequence.Add(button);
                    break;
                case JoystickDriver.JoystickButton.Button_1:
                case JoystickDriver.JoystickButton.Button_2:
                case JoystickDriver.JoystickButton.Button_3:
                case JoystickDriver.JoystickButton.Button_4:
                case JoystickDriver.JoystickButton.Button_5:
                case JoystickDriver.JoystickButton.Button_6:
                case JoystickDriver.JoystickButton.Button_7:
                case JoystickDriver.JoystickButton.Button_8:
                case JoystickDriver.JoystickButton.Button_9:
                case JoystickDriver.JoystickButton.Button_0:
                    // Digits are added to the sequence without any check; HandleButtonPtzPreset
                    // turns them into a number later.
                    _buttonSequence.Add(button);
                    break;
                case JoystickDriver.JoystickButton.Button_PtzZoomIn:
                    HandlePtzZoomIn(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_PtzZoomOut:
                    HandlePtzZoomOut(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_Focus_Near:
                    HandlePtzFocusNear(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_Focus_Far:
                    HandlePtzFocusFar(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_Iris_Open:
                    HandlePtzIrisOpen(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_Iris_Close:
                    HandlePtzIrisClose(player.Video);
                    break;
                case JoystickDriver.JoystickButton.Button_Maximize:
                    Builder.CoordinatorViewer.VideoPlayer_DoubleClicked(player);
                    break;
                // Toggles local recording. Recording stops whenever it is active, but it only
                // starts on a live, connected stream.
                case JoystickDriver.JoystickButton.Button_Menu:
                    if (player.Video.IsLocalFileRecording)
                    {
                        Builder.CoordinatorController.LocalRecordingStop(player.Video);
                    }
                    else if (player.Video.IsLive && player.Video.State == VideoState.Connected)
                    {
                        Builder.CoordinatorController.LocalRecordingStart(player.Video);
                    }
                    break;
                case JoystickDriver.JoystickButton.Button_ALT:
                    // Switching streams is blocked only while a live stream is being recorded
                    // locally.
                    if (player.Video.IsLive && player.Video.IsLocalFileRecording)
                    {
                        break;
                    }

                    Builder.CoordinatorController.SwitchStream(player.Video.IsAlternateStream);
                    break;
                case JoystickDriver.JoystickButton.Button_Snapshot:
                    Builder.CoordinatorController.AddSnapshotToCollector(player);
                    break;
                case JoystickDriver.JoystickButton.Button_Rewind:
                    if (!player.Video.IsPlayback)
                    {
                        break;
                    }
                    Builder.CoordinatorController.Rewind();
                    break;
                case JoystickDriver.JoystickButton.Button_Play:
                    // Toggles between Play and Pause based on the tile's paused state.
                    if (player.Video.IsPaused)
                    {
                        Builder.CoordinatorController.Play();
                    }
                    else
                    {
                        Builder.CoordinatorController.Pause();
                    }
                    break;
                case JoystickDriver.JoystickButton.Button_Forward:
                    if (!player.Video.IsPlayback)
                    {
                        break;
                    }
                    Builder.CoordinatorController.FastForward();
                    break;
                // Local recording blocks the switch and shows an error. On the NSI-CST100 model
                // the button toggles the selected tiles between live and playback, judged by the
                // first selected tile. Other models open playback at the timeline centre when one
                // tile is maximized, and otherwise switch the selected tiles to playback.
                case JoystickDriver.JoystickButton.Button_Playback:
                    if (player.Video.IsLocalFileRecording)
                    {
                        MessageBox.Show(CoordinatorText.GetText(TextId.MenuNotAllowWhileRecordingLocal), CoordinatorText.GetText(TextId.MessageCaptionError));
                    }
                    else if (this._joystrick.Type == JoystickType.NSICST100)
                    {
                        List<VideoPlayer> selected = Builder.CoordinatorViewer.VideoPlayersSelected;
                        if (selected.Count == 0)
                        {
                            break;
                        }
                        if (!selected[0].Video.IsLive)
                        {
                            Builder.CoordinatorController.SwitchToLiveForSelectedTiles();
                        }
                        else
                        {
                            Builder.CoordinatorController.SwitchToPlaybackForSelectedTiles();
                        }
                    }
                    else if (Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.IsSingleTileMaximized)
                    {
                        Builder.CoordinatorController.Playback(Builder.CoordinatorController.TimelineCenter);
                        Builder.CoordinatorController.ShowTimeLineLabel(false);
                    }
                    else
                    {
                        Builder.CoordinatorController.SwitchToPlaybackForSelectedTiles();
                    }

                    break;
                case JoystickDriver.JoystickButton.Button_Live:
                    Builder.CoordinatorController.SwitchToLiveForSelectedTiles();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With a single maximized tile the dial scrolls the timeline; otherwise it moves the
        /// selection between the visible tiles.
        /// </summary>
        private void HandleButtonDial(JoystickDriver.JoystickButton button)
        {
            if (Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.IsSingleTileMaximized)
            {
                HandleMoveTimeline(button);
            }
            else
            {
                HandlePlayerSelection(button);
            }
        }

        /// <summary>
        /// Moves the selection one step through the active viewer's tiles and wraps at both ends.
        /// For example, with 4 tiles and index 3 selected, Dial_Right selects index 0.
        /// </summary>
        private void HandlePlayerSelection(JoystickDriver.JoystickButton button)
        {
            List<VideoPlayer> visiblePlayers = Builder.CoordinatorViewer.TabbedViewer.ActiveViewer.VideoPlayers;
            // With one tile or none there is nothing to move to.
            if (visiblePlayers.Count <= 1)
            {
                return;
            }

            // When no tile is selected the index stays 0, so Dial_Left selects the last tile and
            // Dial_Right selects the second tile.
            int index = 0;
            for (int i = 0; i < visiblePlayers.Count; i++)
            {
                if (visiblePlayers[i].IsSelected)
                {
                    index = i;
                    break;
                }
            }

            if (button == JoystickDriver.JoystickButton.Button_Dial_Left)
            {
                if (index == 0)
                {
                    index = visiblePlayers.Count - 1;
                }
                else
                {
                    index--;
                }
            }
            else
            {
                if (index == visiblePlayers.Count - 1)
                {
                    index = 0;
                }
                else
                {
                    index++;
                }
            }

            Builder.CoordinatorViewer.VideoPlayerSelect(visiblePlayers[index]);
        }

        /// <summary>
        /// Needs exactly one selected tile, although the selected player is not used further.
        /// </summary>
        private void HandleMoveTimeline(JoystickDriver.JoystickButton button)
        {
            List<VideoPlayer> players = Builder.CoordinatorViewer.VideoPlayersSelected;
            if (players.Count == 0)
            {
                return;
            }
            if (players.Count > 1)
            {
                return;
            }

            VideoPlayer player = players[0];
            DateTime start = Builder.CoordinatorController.TimelineVisibleStartTime;
            DateTime end = Builder.CoordinatorController.TimelineVisibleEndTime;

            TimeSpan duration = end.Subtract(start);
            // Each dial step shifts the visible window by a tenth of its length. For example, a
            // 60-minute window moves 6 minutes earlier or later, and its length stays the same.
            double a = duration.TotalMinutes / 10;
            if (button == JoystickDriver.JoystickButton.Button_Dial_Left)
            {
                Builder.CoordinatorController.SetTimelineStartEndTimes(start.AddMinutes(-a), end.AddMinutes(-a));
                // While _isSelection is true, the selection edge follows the new timeline centre:
                // its start for Dial_Left and its end for Dial_Right.
                if (this._isSelection)
                {
                    Builder.CoordinatorController.SetTimelineSelectionStartTime(Builder.CoordinatorController.TimelineCenter);
                }
            }
            else if (button == JoystickDriver.JoystickButton.Button_Dial_Right)
            {
                Builder.CoordinatorController.SetTimelineStartEndTimes(start.AddMinutes(a), end.AddMinutes(a));
                if (this._isSelection)
                {
                    Builder.CoordinatorController.SetTimelineSelectionEndTime(Builder.CoordinatorController.TimelineCenter);
                }
            }
            // The timeline label is shown and TrackbarMoved is called after every dial step,
            // whichever direction it was.
            Builder.CoordinatorController.ShowTimeLineLabel(true);
            Builder.CoordinatorController.TrackbarMoved();
        }

        /// <summary>
        /// The iris buttons are not limited to live video, unlike focus; they check only the PTZ
        /// permission and use the camera's default PTZ speed.
        /// </summary>
        private void HandlePtzIrisOpen(Video video)
        {
            if (!CanPerformPtz(video.Camera))
            {
                return;
            }

            Builder.CoordinatorHal.PtzIrisEnlarge(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
        }

        private void HandlePtzIrisClose(Video video)
        {
            if (!CanPerformPtz(video.Camera))
            {
                return;
            }

            Builder.CoordinatorHal.PtzIrisShrink(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
        }

        /// <summary>
        /// Focus needs a live stream and PTZ permission; both focus buttons use the camera's
        /// default speed.
        /// </summary>
        private void HandlePtzFocusNear(Video video)
        {
            if (!video.IsLive)
            {
                return;
            }

            if (!CanPerformPtz(video.Camera))
            {
                return;
            }

            Builder.CoordinatorHal.PtzFocusNear(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
        }

        private void HandlePtzFocusFar(Video video)
        {
            if (!video.IsLive)
            {
                return;
            }

            if (!CanPerformPtz(video.Camera))
            {
                return;
            }

            Builder.CoordinatorHal.PtzFocusFar(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
        }

        /// <summary>
        /// The same button does two jobs: on a live tile it zooms the camera, and during playback
        /// it narrows the timeline. Tiles that are neither live nor playback are ignored.
        /// </summary>
        private void HandlePtzZoomIn(Video video)
        {
            if (video.IsLive)
            {
                if (!CanPerformPtz(video.Camera))
                {
                    return;
                }

                Builder.CoordinatorHal.PtzZoomIn(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
            }
            else if (video.IsPlayback)
            {
                Builder.CoordinatorController.AdjustTimelineDuration(ZoomModeEnum.ZoomIn);
            }
        }

        /// <summary>
        /// Mirrors HandlePtzZoomIn: it zooms the camera out on live video and widens the timeline
        /// during playback.
        /// </summary>
        private void HandlePtzZoomOut(Video video)
        {
            if (video.IsLive)
            {
                if (!CanPerformPtz(video.Camera))
                {
                    return;
                }

                Builder.CoordinatorHal.PtzZoomOut(video, video.Camera.Device.Capabilities.PtzSpeedDefault);
            }
            else if (video.IsPlayback)
            {
                Builder.CoordinatorController.AdjustTimelineDuration(ZoomModeEnum.ZoomOut);
            }
        }

        /// <summary>
        /// Turns the collected presses into a preset number. A leading Button_13 means store the
        /// current position; otherwise the camera goes to that preset. For example, Button_13
        /// followed by the buttons that produce "12" stores preset 12, which is sent to the HAL as
        /// index 11.
        /// </summary>
        private void HandleButtonPtzPreset(Video video, List<JoystickDriver.JoystickButton> buttonSequence)
        {
            if (!CanPerformPtz(video.Camera))
            {
                return;
            }

            if (buttonSequence.Count == 0)
            {
                return;
            }

            bool set = false;
            // Only the first entry decides the mode, because Button_13 always clears the list
            // before adding itself.
            if (buttonSequence[0] == JoystickDriver.JoystickButton.Button_13)
            {
                set = true;
            }

            StringBuilder sb = new StringBuilder();
            foreach (JoystickDriver.JoystickButton button in buttonSequence)
            {
                if (button != JoystickDriver.JoystickButton.Button_13)
                {
                    if (button == JoystickDriver.JoystickButton.Button_0)
                    {
                        sb.Append("0");
                    }
                    else
                    {
                        // Each non-zero digit comes from the button's underlying enum value plus
                        // one, while Button_0 is appended as "0" directly.
                        int num = (int)button + 1;
                        sb.Append(num.ToString());
                    }
                }
            }

            int presetIndex = -1;
            // A sequence holding only Button_13 builds an empty string, which fails to parse, so
            // nothing is sent.
            if (!Int32.TryParse(sb.ToString(), out presetIndex))
            {
                return;
            }
            // The entered number is 1-based and is checked against the camera's preset count; a
            // number equal to that count is still accepted.
            if (presetIndex > video.Camera.Device.Capabilities.PtzPresets)
            {
                return;
            }
            // The entered number is 1-based, and the HAL receives it minus one.
            if (set)
            {
                Builder.CoordinatorHal.PtzPresetSet(video, presetIndex - 1);
            }
            else
            {
                Builder.CoordinatorHal.PtzPresetGoto(video, presetIndex - 1);
            }
        }

        /// <summary>
        /// Looks up the command assigned to the button in the joystick's custom command table. If
        /// the button has no entry, it returns without doing anything.
        /// </summary>
        private void HandleCustomCommand(VideoPlayer player, JoystickDriver.JoystickButton button)
        {
            if (!_joystrick.CustumizeCommands.ContainsKey(button))
            {
                return;
            }

            JoystickDriver.JoysticCustomCommand cmd = _joystrick.CustumizeCommands[button];
            switch (cmd)
            {
                case JoystickDriver.JoysticCustomCommand.Snapshot:
                    Builder.CoordinatorController.AddSnapshotToCollector(player);
                    break;
                case JoystickDriver.JoysticCustomCommand.Logout:
                    Builder.CoordinatorLogin.Logout();
                    break;
                case JoystickDriver.JoysticCustomCommand.Maximize:
                    Builder.CoordinatorViewer.VideoPlayer_DoubleClicked(player);
                    break;
                case JoystickDriver.JoysticCustomCommand.Record:
                    // Recording stops whenever it is active, but it only starts on a live stream;
                    // unlike the Menu button, the connected state is not checked.
                    if (player.Video.IsLocalFileRecording)
                    {
                        Builder.CoordinatorController.LocalRecordingStop(player.Video);
                    }
                    else if (!player.Video.IsLive)
                    {
                        break;
                    }
                    else
                    {
                        Builder.CoordinatorController.LocalRecordingStart(player.Video);
                    }

                    break;
                case JoystickDriver.JoysticCustomCommand.Stream:
                    Builder.CoordinatorController.SwitchStream(player.Video.IsAlternateStream);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// PTZ needs both the user's permission for this camera id and PTZ enabled on the camera
        /// itself. The permission is checked first, and if it fails, PtzEnabled is never read.
        /// </summary>
        private bool CanPerformPtz(Camera camera)
        {
            if (!Builder.CoordinatorPermissions.CanUserPerformPtzAtCamera(camera.Id))
            {
                return false;
            }

            if (!camera.PtzEnabled)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maps from -100 to 100 => min to max
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private int MapRange(int x, Camera camera)
        {
            // Maps the linear stick range -100..100 onto the symmetric range
            // -PtzSpeedMax..PtzSpeedMax. For example, with PtzSpeedMax 8 and x 50: -8 + 150 * 16 /
            // 200 = 4. An input of 0 always maps to 0.
            double min = 0 - camera.Device.Capabilities.PtzSpeedMax;
            double max = camera.Device.Capabilities.PtzSpeedMax;

            double val = min + (x - (-100)) * (max - min) / 200;
            // Math.Round with its default setting rounds a midpoint to the even value. For
            // example, with PtzSpeedMax 2 and x 25 the value is 0.5, which rounds to 0.
            return (int)Math.Round(val, 0);
        }
    }
}
