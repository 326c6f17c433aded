/*
 * Sends pan, tilt, zoom and preset commands for the selected Video through the HalFacade. Each
 * mouse-down handler starts a move at the current speed, the shared mouse-up handler sends a stop,
 * and the preset buttons store or recall the number in the preset box. Every action goes through
 * Command, which checks for a selected video, runs the call and reports the outcome or the
 * exception text through StatusMessage.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Moves the selected video's camera: each direction runs while its button is held down and
    /// stops when it is released. Presets are stored and recalled by number.
    /// </summary>
    public partial class PanTiltZoom : UserControl
    {
        /// <summary>
        /// Set through the Hal property; a null assignment leaves the previous facade in place.
        /// </summary>
        private HalFacade _hal;

        public delegate void StringHandler(string text);

        /// <summary>
        /// Browsable so the event appears in the designer's property grid.
        /// </summary>
        [Browsable(true)]
        public event StringHandler StatusMessage;

        public PanTiltZoom()
        {
            InitializeComponent();
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                if (value == null) return;
                _hal = value;
            }
        }

        public Video Video { get; set; }

        public Camera Camera { get; set; }

        /// <summary>
        /// Read at each mouse-down, so changing the box affects the next move, not one already
        /// running; the decimal is truncated to int.
        /// </summary>
        private int Speed
        {
            get { return (int)numericUpDownSpeed.Value; }
        }

        private void FireStatusMessage(string message)
        {
            // With no subscriber the message is dropped.
            if (StatusMessage != null) StatusMessage(message);
        }

        /// <summary>
        /// Runs a command on the selected video; without one it only says so.
        /// </summary>
        private void Command(string name, Action<Video> command)
        {
            if (Video == null)
            {
                FireStatusMessage("Select a video first.");
                return;
            }
            try
            {
                // The status line is sent only after the command returns without throwing;
                // otherwise the exception's message is shown instead.
                command(Video);
                FireStatusMessage(string.Format("PTZ {0} (camera {1})", name, Video.Camera.Title));
            }
            catch (Exception ex)
            {
                FireStatusMessage(ex.Message);
            }
        }

        private void buttonPanLeft_MouseDown(object sender, MouseEventArgs e)
        {
            Command("pan left", video => _hal.PtzPanLeft(video, Speed));
        }

        private void buttonPanRight_MouseDown(object sender, MouseEventArgs e)
        {
            Command("pan right", video => _hal.PtzPanRight(video, Speed));
        }

        private void buttonTiltUp_MouseDown(object sender, MouseEventArgs e)
        {
            Command("tilt up", video => _hal.PtzTiltUp(video, Speed));
        }

        private void buttonTiltDown_MouseDown(object sender, MouseEventArgs e)
        {
            Command("tilt down", video => _hal.PtzTiltDown(video, Speed));
        }

        private void buttonZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            Command("zoom in", video => _hal.PtzZoomIn(video, Speed));
        }

        private void buttonZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            Command("zoom out", video => _hal.PtzZoomOut(video, Speed));
        }

        /// <summary>
        /// One stop command ends whichever move is running; without a selected video it gives the
        /// same prompt as the moves.
        /// </summary>
        private void buttonMove_MouseUp(object sender, MouseEventArgs e)
        {
            Command("stop", video => _hal.PtzStop(video));
        }

        private void buttonPresetSet_Click(object sender, EventArgs e)
        {
            // The preset number is read at click time and truncated to int; set and go to read the
            // same box.
            Command("preset set", video => _hal.PtzPresetSet(video, (int)numericUpDownPreset.Value));
        }

        private void buttonPresetGoto_Click(object sender, EventArgs e)
        {
            Command("preset go to", video => _hal.PtzPresetGoto(video, (int)numericUpDownPreset.Value));
        }
    }
}
