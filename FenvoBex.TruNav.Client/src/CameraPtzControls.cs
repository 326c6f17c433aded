/*
 * Builds a PTZ panel for one Video: a direction pad, a speed slider and a row of buttons for zoom,
 * focus, iris, presets and tours. Every command goes through Send, which does nothing until a
 * Video is set and turns any failure into a log entry and a status-bar message. Direction, zoom,
 * focus and iris start a move on press and send PtzStop on release, while the other buttons send
 * one command per click. Assigning Video enables or disables the whole panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// PTZ controls of one video: the direction arrows (move while pressed, stop on release),
    /// zoom, focus and iris, presets and tours, all sent through CoordinatorHal.
    /// </summary>
    public class CameraPtzControls : UserControl
    {
        private Video _video;
        private PtzControls ptzControls;
        private TrackBar trackBarSpeed;
        private NumericUpDown numericUpDownPreset;
        private NumericUpDown numericUpDownTour;
        private FlowLayoutPanel panelButtons;

        public CameraPtzControls()
        {
            ptzControls = new PtzControls { Dock = DockStyle.Left };
            // Minimum and maximum both start at 1, so Speed stays 1 until SpeedMaximum is raised.
            trackBarSpeed = new TrackBar { Dock = DockStyle.Bottom, Minimum = 1, Maximum = 1, Value = 1 };
            panelButtons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            numericUpDownPreset = new NumericUpDown { Minimum = 1, Maximum = 255, Width = 50 };
            numericUpDownTour = new NumericUpDown { Minimum = 1, Maximum = 8, Width = 50 };

            HoldButton("Zoom +", v => Builder.CoordinatorHal.PtzZoomIn(v, Speed));
            HoldButton("Zoom -", v => Builder.CoordinatorHal.PtzZoomOut(v, Speed));
            HoldButton("Focus +", v => Builder.CoordinatorHal.PtzFocusNear(v, Speed));
            HoldButton("Focus -", v => Builder.CoordinatorHal.PtzFocusFar(v, Speed));
            HoldButton("Iris +", v => Builder.CoordinatorHal.PtzIrisEnlarge(v, Speed));
            HoldButton("Iris -", v => Builder.CoordinatorHal.PtzIrisShrink(v, Speed));
            ClickButton("Auto focus", v => Builder.CoordinatorHal.PtzFocusAuto(v));
            panelButtons.Controls.Add(new Label { Text = "Preset", AutoSize = true });
            panelButtons.Controls.Add(numericUpDownPreset);
            // The preset number is read from the box when the button is clicked, not when the
            // button is made.
            ClickButton("Go", v => Builder.CoordinatorHal.PtzPresetGoto(v, (int)numericUpDownPreset.Value));
            ClickButton("Set", v => Builder.CoordinatorHal.PtzPresetSet(v, (int)numericUpDownPreset.Value));
            panelButtons.Controls.Add(new Label { Text = "Tour", AutoSize = true });
            panelButtons.Controls.Add(numericUpDownTour);
            ClickButton("Run", v => Builder.CoordinatorHal.PtzTourGoto(v, (int)numericUpDownTour.Value));

            // Positive pan goes east and positive tilt north; diagonals move both axes at the same
            // speed.
            ptzControls.PtzN += () => Move(0, 1);
            ptzControls.PtzNE += () => Move(1, 1);
            ptzControls.PtzE += () => Move(1, 0);
            ptzControls.PtzSE += () => Move(1, -1);
            ptzControls.PtzS += () => Move(0, -1);
            ptzControls.PtzSW += () => Move(-1, -1);
            ptzControls.PtzW += () => Move(-1, 0);
            ptzControls.PtzNW += () => Move(-1, 1);
            ptzControls.PtzStop += () => Send(v => Builder.CoordinatorHal.PtzStop(v));

            // The fill panel is added first and the bottom slider last, so docking gives the
            // slider its strip first, then the pad its left column, and the buttons take what is
            // left.
            Controls.Add(panelButtons);
            Controls.Add(ptzControls);
            Controls.Add(trackBarSpeed);
            // The panel stays disabled until a Video is assigned.
            EnableUi(false);
        }

        public Video Video
        {
            get { return _video; }
            set
            {
                _video = value;
                EnableUi(value != null);
                // Combined PTZ is switched on only when the camera, its device and its
                // capabilities are all present; otherwise the flag keeps its earlier value.
                if (value != null && value.Camera != null && value.Camera.Device != null && value.Camera.Device.Capabilities != null)
                    ptzControls.SupportsCombinedPtz = true;
            }
        }

        public int Speed
        {
            get { return trackBarSpeed.Value; }
            // Clamps into the slider range: with a range of 1 to 10, 15 gives 10 and 0 gives 1.
            set { trackBarSpeed.Value = Math.Max(trackBarSpeed.Minimum, Math.Min(trackBarSpeed.Maximum, value)); }
        }

        public int SpeedMaximum
        {
            get { return trackBarSpeed.Maximum; }
            set { trackBarSpeed.Maximum = value; }
        }

        public int SpeedMinimum
        {
            get { return trackBarSpeed.Minimum; }
            set { trackBarSpeed.Minimum = value; }
        }

        public void EnableUi(bool enable)
        {
            ptzControls.Enabled = enable;
            panelButtons.Enabled = enable;
            trackBarSpeed.Enabled = enable;
        }

        private void Move(int pan, int tilt)
        {
            // Each axis is the direction sign times Speed, with no zoom: north-east at speed 5
            // sends pan 5, tilt 5.
            Send(v => Builder.CoordinatorHal.Ptz(v, pan * Speed, tilt * Speed, 0));
        }

        private void Send(Action<Video> command)
        {
            // No video means no command is sent and no error is shown.
            if (_video == null)
                return;
            try
            {
                command(_video);
            }
            catch (Exception ex)
            {
                // Failures are not rethrown, so a failing camera command does not escape the UI
                // event handler.
                CoordinatorLogging.LogError(ex);
                Builder.FormMain.ShowStatusMessageError(ex.Message);
            }
        }

        private void ClickButton(string text, Action<Video> command)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => Send(command);
            panelButtons.Controls.Add(button);
        }

        private void HoldButton(string text, Action<Video> command)
        {
            Button button = new Button { Text = text, AutoSize = true };
            // MouseDown starts the action and MouseUp stops it, so the action lasts as long as the
            // button is held.
            button.MouseDown += (s, e) => Send(command);
            button.MouseUp += (s, e) => Send(v => Builder.CoordinatorHal.PtzStop(v));
            panelButtons.Controls.Add(button);
        }
    }
}
