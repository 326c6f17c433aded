using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX.DirectInput;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Polls the first attached DirectInput joystick on a Windows Forms timer. It turns axis and
    /// button changes into PTZ, rotation and button events.
    /// </summary>
    public class JoystickDriver
    {
        private SlimDX.DirectInput.Joystick _dxJoystick;
        private DirectInput _directXInput;
        private Timer _timer;
        private int _xValue;
        private int _yValue;
        private int _zValue;
        private int _xRotate;
        private FenvoBex.TruNav.Common.Joystick _joyStick;
        private JoystickState previousState;
        /// <summary>
        /// Movement threshold on the -100..100 scale produced by MapRange.
        /// </summary>
        private const int Threashold = 12;
        private const int PollIntervalInMs = 15;
        private const int ZoomThreadhold = 8;
        private bool _ptzStarted;
        /// <summary>
        /// These names match the exact names in ParseModel. NSI devices are recognised there by a
        /// name prefix instead.
        /// </summary>
        private string[] SupportedJoystickModels = new string[] { "VM Joystick Interface", "DS_1005K" };

        /// <summary>
        /// Initializes a new instance of the <see cref="JoystickDriver"/> class.
        /// </summary>
        public JoystickDriver()
        {
            _directXInput = new DirectInput();
            _timer = new Timer();
            _timer.Tick += _timer_Tick;
            _timer.Interval = PollIntervalInMs;
        }

        /// <summary>
        /// Connects the specified joystick.
        /// </summary>
        /// <param name="joystick">The joystick.</param>
        /// <returns></returns>
        public bool Connect(FenvoBex.TruNav.Common.Joystick joystick)
        {
            _joyStick = joystick;

            // Initial joystick values
            var joysticks = new List<SlimDX.DirectInput.Joystick>();
            joysticks = GetJoysticks();
            if (joysticks.Count == 0)
                return false;

            _dxJoystick = joysticks[0];        // we only currently support one joystick, use the first one
            var state = _dxJoystick.GetCurrentState();
            _xValue = MapRange(state.X);
            _yValue = MapRange(state.Y);
            _zValue = MapRange(state.Z);
            _xRotate = MapRange(state.RotationX);

            // Save Info 
            joystick.ModelName = _dxJoystick.Information.ProductName;
            // Type must be set before the Other check below, and before any button mapping.
            joystick.Type = ParseModel(joystick.ModelName);
            joystick.ButtonCount = _dxJoystick.Capabilities.ButtonCount;
            previousState = state;

            // Done check
            if (_joyStick.Type == JoystickType.Other)
            {
                return false;
            }

            // Notify listeners
            joystick.IsConnected = true;
            FireJoystickConnected(joystick);

            // Start polling
            _timer.Start();
            return true;
        }

        /// <summary>
        /// Disconnects the specified joystick if one is connected.
        /// </summary>
        /// <param name="joystick">The joystick.</param>
        public void Disconnect(Joystick joystick)
        {
            if (_timer != null)
                _timer.Stop();

            // Notify listeners
            joystick.IsConnected = false;
            FireJoystickDisconnected(joystick);
        }

        /// <summary>
        /// Disposes the joystick object.
        /// </summary>
        public void Dipose()
        {
            if (_directXInput == null)
                return;

            _directXInput.Dispose();
            _directXInput = null;
        }

        private List<SlimDX.DirectInput.Joystick> GetJoysticks()
        {
            var dxJoysticks = new List<SlimDX.DirectInput.Joystick>();

            foreach (var deviceInstance in _directXInput.GetDevices(DeviceType.Joystick, DeviceEnumerationFlags.AttachedOnly))
            {
                try
                {
                    var joystick = new SlimDX.DirectInput.Joystick(_directXInput, deviceInstance.InstanceGuid);
                    joystick.Acquire();
                    dxJoysticks.Add(joystick);
                }
                catch (DirectInputException)
                {
                    continue;
                }
            }
            return dxJoysticks;
        }

        /// <summary>
        /// Scales a raw 0..65535 axis to -100..100. For example, 0 gives -100, 32767 gives 0 after
        /// rounding, and 65535 gives 100.
        /// </summary>
        private int MapRange(int x)
        {
            return (int)Math.Round(-100 + ((x - 0) * 200 / (double)65535), 0);
        }

        /// <summary>
        /// Handles updates from the timer and sends as events through the joystick driver interface.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped while the tick runs so ticks cannot overlap. The finally
                // block always restarts it, and it releases the device each tick.
                _timer.Stop();

                // If the user manually disposed the joystick,
                // then we are going to stop
                if (_dxJoystick == null)
                {
                    _joyStick.IsConnected = false;
                    return;
                }

                // Check to see if we are still connected
                if (_dxJoystick.Acquire().IsFailure || _dxJoystick.Poll().IsFailure)
                {
                    _joyStick.IsConnected = false;
                    return;
                }

                // Handle Events
                HandleJoystickEvents(_dxJoystick);
                // This raises JoystickConnected again after any tick that found the joystick
                // disconnected.
                if (!_joyStick.IsConnected)
                {
                    _joyStick.IsConnected = true;
                    FireJoystickConnected(_joyStick);
                }
            }
            catch (Exception)
            {
                _joyStick.IsConnected = false;
                FireJoystickDisconnected(_joyStick);
            }
            finally
            {
                _dxJoystick.Unacquire();
                _timer.Start();
            }
        }

        /// <summary>
        /// Handles the joystick events.
        /// </summary>
        private void HandleJoystickEvents(SlimDX.DirectInput.Joystick joystick)
        {
            // Collect some values
            var state = joystick.GetCurrentState();
            var x = MapRange(state.X);
            var y = MapRange(state.Y);
            var z = MapRange(state.Z);
            var r = MapRange(state.RotationX);

            // If every axis reads -100 (all raw zero), the state is treated as empty and the whole
            // tick is ignored.
            if (x == y && x == z && r == z && z == -100)
            {
                return;
            }

            // The Joystick is getting values even though we aren not moving anywhere...
            // so ignore false positives
            if (Math.Abs(x - _xValue) < Threashold && Math.Abs(y - _yValue) < Threashold && Math.Abs(z - _zValue) < Threashold)
            {
                if (_ptzStarted)
                {
                    FireStop(_joyStick);
                    _ptzStarted = false;
                }
            }
            else
            {
                // Fire Zoom
                if (!_ptzStarted && Math.Abs(z - _zValue) > ZoomThreadhold)
                {
                    FireZoom(_joyStick, z);
                }

                // Fire Move
                if ((Math.Abs(x - _xValue) > Threashold || Math.Abs(y - _yValue) > Threashold))
                {
                    // Y is negated, so pushing the stick forward gives a positive tilt value.
                    FireMove(_joyStick, x, 0 - y, 0);
                }
                _ptzStarted = true;
            }


            // Fire Rotation
            if (r != 0)
            {
                if (r != _xRotate)
                {
                    FireRotation(_joyStick, r);
                    _xRotate = r;
                    return;
                }
            }
            else
            {
                // Returning the rotation axis to 0 fires one rotation-stopped event.
                if (_xRotate != 0 && r == 0)
                {
                    FireRotationStopped(_joyStick);
                }
                if (_xRotate != r)
                {
                    _xRotate = r;
                }
            }
            // Fire Button Press
            var buttons = state.GetButtons();
            var previous = previousState.GetButtons();

            // A press fires on the transition from released to pressed. Releasing a lens button
            // (ZoomIn through FofcusNear, values 16..21) fires a PTZ stop.
            for (var i = 0; i < _joyStick.ButtonCount; i++)
            {
                if (buttons[i] == true)
                {
                    if (state.IsPressed(i) == true && buttons[i] == true && previous[i] == false)
                        FireButtonPress(_joyStick, MapValueToJoystickCommand(i));
                }
                else if (buttons[i] == false && previous[i] == true)
                {
                    var cmd = MapValueToJoystickCommand(i);
                    if (cmd >= JoystickButton.ZoomIn && cmd <= JoystickButton.FofcusNear)
                    {
                        FireStop(_joyStick);
                    }
                }
            }
            // Saved so the next tick can detect button edges.
            previousState = state;
        }

        /// <summary>
        /// Maps the value to joystick command.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        private JoystickButton MapValueToJoystickCommand(int value)
        {
            switch (_joyStick.Type)
            {
                case JoystickType.TVK400:
                    return (JoystickDriver.JoystickButton)value;
                case JoystickType.TVK200:
                    if (value >= 0 && value <= 9)
                    {
                        return (JoystickDriver.JoystickButton)value;
                    }
                    else
                    {
                        switch (value)
                        {
                            case 10: return JoystickButton.DialLeft;
                            case 11: return JoystickButton.DialRight;
                            case 12: return JoystickButton.Aux4;
                            case 13: return JoystickButton.Monitor;
                            case 14: return JoystickButton.Aux5;
                            case 15: return JoystickButton.CameraPreset;
                            case 16: return JoystickButton.Enter;
                        }
                    }
                    break;
                case JoystickType.NSI_CST100:
                    switch (value)
                    {
                        case 0: return JoystickButton.Aux4;
                        case 1: return JoystickButton.Star;
                    }
                    break;
            };

            return JoystickButton.None;
        }

        /// <summary>
        /// Parses the model.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private JoystickType ParseModel(string name)
        {
            if (name.Equals("VM Joystick Interface", StringComparison.InvariantCultureIgnoreCase))
                return JoystickType.TVK400;
            if (name.Equals("DS_1005K", StringComparison.InvariantCultureIgnoreCase))
                return JoystickType.TVK200;
            if (name.StartsWith("NSI"))
                return JoystickType.NSI_CST100;
            return JoystickType.Other;
        }


        #region Ptz Move
        /// <summary>
        /// Delegate JoystickMoveHandler
        /// </summary>
        /// <param name="xPos">The x position.</param>
        /// <param name="yPos">The y position.</param>
        /// <param name="zPos">The z position.</param>
        public delegate void JoystickMoveHandler(Joystick sender, int xPos, int yPos, int zPos);

        /// <summary>
        /// Occurs when [Joystick Move].
        /// </summary>
        public event JoystickMoveHandler PtzMove;

        /// <summary>
        /// Fires the move. This triggers a PTZ move event.
        /// </summary>
        /// <param name="xPos">The x position.</param>
        /// <param name="yPos">The y position.</param>
        /// <param name="zPos">The z position.</param>
        public void FireMove(Joystick sender, int xPos, int yPos, int zPos)
        {
            if (PtzMove != null)
                PtzMove(sender, xPos, yPos, zPos);
        }
        #endregion

        /// <summary>
        /// Delegate Joystick Zoom
        /// </summary>
        /// <param name="zoomSpeed">The zoom speed.</param>
        public delegate void JoystickZoomHandler(Joystick sender, int zoomSpeed);

        /// <summary>
        /// Occurs when [Joystick Zoom].
        /// </summary>
        public event JoystickZoomHandler PtzZoom;

        /// <summary>
        /// Fires the zoom. This triggers a PTZ zoom event.
        /// </summary>
        /// <param name="zoomSpeed">The zoom speed.</param>
        public void FireZoom(Joystick sender, int zoomSpeed)
        {
            if (PtzZoom != null)
                PtzZoom(sender, zoomSpeed);
        }

        /// <summary>
        /// Delegate Rotation Event
        /// </summary>
        /// <param name="speed">The speed.</param>
        public delegate void JoystickRotationHandler(Joystick sender, int speed);

        /// <summary>
        /// Occurs when [Joystick Rotation].
        /// </summary>
        public event JoystickRotationHandler PtzRotation;

        /// <summary>
        /// Occurs when [Joystick Rotation Stopped].
        /// </summary>
        public event JoystickRotationHandler PtzRotationStopped;

        /// <summary>
        /// Fires the rotation stopped. This triggers a PTZ rotation stopped event.
        /// </summary>
        public void FireRotationStopped(Joystick sender)
        {
            if (PtzRotationStopped != null)
                PtzRotationStopped(sender, 0);
        }

        /// <summary>
        /// Fires the rotation. This triggers a PTZ rotation event.
        /// </summary>
        /// <param name="speed">The speed.</param>
        public void FireRotation(Joystick sender, int speed)
        {
            if (PtzRotation != null)
                PtzRotation(sender, speed);
        }

        /// <summary>
        /// Delegate JoystickButtonHandler
        /// </summary>
        /// <param name="button">The button.</param>
        public delegate void JoystickButtonHandler(Joystick sender, JoystickButton button);

        /// <summary>
        /// Occurs when a joystick button is pressed.
        /// </summary>
        public event JoystickButtonHandler ButtonPress;

        /// <summary>
        /// Fires the button press. This triggers a joystick button event.
        /// </summary>
        /// <param name="button">The button.</param>
        public void FireButtonPress(Joystick sender, JoystickButton button)
        {
            if (ButtonPress != null)
                ButtonPress(sender, button);
        }

        /// <summary>
        /// Delegate JoystickPtzStop
        /// </summary>
        public delegate void JoystickHandler(Joystick sender);

        /// <summary>
        /// Occurs when [Joystick Move Stop].
        /// </summary>
        public event JoystickHandler PtzStop;

        /// <summary>
        /// Fires the stop. This triggers a PTZ stop event.
        /// </summary>
        public void FireStop(Joystick sender)
        {
            if (PtzStop != null)
                PtzStop(sender);
        }

        /// <summary>
        /// Occurs when a new joystick is connected to the client.
        /// </summary>
        public event JoystickHandler JoystickConnected;

        /// <summary>
        /// Fires the joystick connected.
        /// </summary>
        /// <param name="sender">The joystick.</param>
        public void FireJoystickConnected(Joystick sender)
        {
            if (JoystickConnected != null)
                JoystickConnected(sender);
        }

        /// <summary>
        /// Occurs when a joystick is disconnected from the client.
        /// </summary>
        public event JoystickHandler JoystickDisconnected;

        /// <summary>
        /// Fires the joystick disconnected.
        /// </summary>
        /// <param name="sender">The joystick.</param>
        public void FireJoystickDisconnected(Joystick sender)
        {
            if (JoystickDisconnected != null)
                JoystickDisconnected(sender);
        }

        /// <summary>
        /// Defines our custom Joystick commands
        /// </summary>
        public enum JoysticCustomCommand
        {
            CaptureSnapshot = 0,
            ToggleFullscreen = 1,
            ToggleSubstream = 2,
            ToggleLocalRecording = 3,
            Logout = 4,
            DisplayVideoContextMenu = 5,
            // The client's names for the commands above.
            Snapshot = CaptureSnapshot,
            Maximize = ToggleFullscreen,
            Stream = ToggleSubstream,
            Record = ToggleLocalRecording
        }

        /// <summary>
        /// Enumerates our Joystick Models
        /// </summary>
        public enum JoystickModel
        {
            TVK200 = 0,
            TVK400 = 1,
            NSI = 2
        }

        /// <summary>
        /// Defines all of the joystick buttons available. The index corresponds to the ID number printed
        /// on the joystick for buttons. 
        /// </summary>
        public enum JoystickButton
        {
            One = 0,
            Two = 1,
            Three = 2,
            Four = 3,
            Five = 4,
            Six = 5,
            Seven = 6,
            Eight = 7,
            Nine = 8,
            Zero = 9,
            Star = 10,
            Hash = 11,
            CameraPreset = 12,
            Monitor = 13,
            Target = 14,
            Enter = 15,
            ZoomIn = 16,
            ZoomOut = 17,
            IrisClose = 18,
            IrisOpen = 19,
            FocusFar = 20,
            FofcusNear = 21,
            Aux1 = 22,
            Aux2 = 23,
            Aux3 = 24,
            Aux4 = 25,
            Aux5 = 26,
            DialLeft = 27,
            DialRight = 28,
            None = 1000,
            // The client's names for the buttons above, and the keys of the larger joysticks.
            Button_0 = Zero,
            Button_1 = One,
            Button_2 = Two,
            Button_3 = Three,
            Button_4 = Four,
            Button_5 = Five,
            Button_6 = Six,
            Button_7 = Seven,
            Button_8 = Eight,
            Button_9 = Nine,
            Button_13 = Monitor,
            Button_PtzPreset = CameraPreset,
            Button_PtzZoomIn = ZoomIn,
            Button_PtzZoomOut = ZoomOut,
            Button_Iris_Close = IrisClose,
            Button_Iris_Open = IrisOpen,
            Button_Focus_Far = FocusFar,
            Button_Focus_Near = FofcusNear,
            Button_Dial_Left = DialLeft,
            Button_Dial_Right = DialRight,
            Button_ALT = 1001,
            Button_Forward = 1002,
            Button_Live = 1003,
            Button_Maximize = 1004,
            Button_Menu = 1005,
            Button_Play = 1006,
            Button_Playback = 1007,
            Button_Rewind = 1008,
            Button_Snapshot = 1009
        }
    }
}
