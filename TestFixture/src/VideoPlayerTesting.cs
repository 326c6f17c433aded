/*
 * Turns this panel's controls into events for the host: each checkbox reports its new state, the
 * color buttons report the picked color, the combo reports the POS mode, and the Show POS Text
 * button reports the Video with the typed text. The host attaches the public VideoPlayer_ handlers
 * to video players' mouse events, and each one shows the event in labelMouse. Mouse down stores
 * its location, and mouse up pairs it with its own location to make the zoom rectangle. That zoom
 * is the only call here that goes to the Hal facade.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Tries out the video player's display options on every tile, POS text on the selected
    /// video, and the mouse on the video: a rectangle dragged with the left button zooms into
    /// that part of recorded video.
    /// </summary>
    public partial class VideoPlayerTesting : UserControl
    {
        private HalFacade _hal;
        /// <summary>
        /// Written by every mouse down and read by the next mouse up, whichever player either event
        /// came from.
        /// </summary>
        private Point _mouseDownLocation;

        #region Events

        public delegate void BoolHandler(bool value);
        public delegate void ColorChanged(Color color);
        public delegate void PosModeHandler(PosMode mode);
        public delegate void VideoTextHandler(Video video, string text);

        [Browsable(true)]
        public event VideoTextHandler ShowPosText;
        [Browsable(true)]
        public event PosModeHandler PosModeChanged;
        [Browsable(true)]
        public event BoolHandler ShowCaptionBar;
        [Browsable(true)]
        public event BoolHandler ShowStatusBar;
        [Browsable(true)]
        public event BoolHandler ShowCloseButtonOnStatusBar;
        [Browsable(true)]
        public event BoolHandler ShowCloseButtonOnCaptionBar;
        [Browsable(true)]
        public event BoolHandler ShowInstantPlaybackButton;
        [Browsable(true)]
        public event BoolHandler ShowSelectionCheckbox;
        [Browsable(true)]
        public event BoolHandler ShowRecordingLocally;
        [Browsable(true)]
        public event ColorChanged SelectedColorChanged;
        [Browsable(true)]
        public event ColorChanged UnselectedColorChanged;

        #endregion

        public VideoPlayerTesting()
        {
            InitializeComponent();
            comboBoxPosMode.DataSource = Enum.GetValues(typeof(PosMode));
            // Attached after DataSource is set, so binding the enum values, which selects the
            // first one, does not raise PosModeChanged while the control is built.
            comboBoxPosMode.SelectedIndexChanged += comboBoxPosMode_SelectedIndexChanged;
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

        public VideoPlayer VideoPlayer { get; set; }

        /// <summary>
        /// Passes the box's Checked value after the change, not a toggle; with no subscriber the
        /// change is dropped.
        /// </summary>
        private static void Fire(BoolHandler handler, CheckBox checkBox)
        {
            if (handler != null) handler(checkBox.Checked);
        }

        private void checkBoxCaptionBar_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowCaptionBar, checkBoxCaptionBar);
        }

        private void checkBoxStatusBar_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowStatusBar, checkBoxStatusBar);
        }

        private void checkBoxCloseButtonOnCaptionBar_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowCloseButtonOnCaptionBar, checkBoxCloseButtonOnCaptionBar);
        }

        private void checkBoxCloseButtonOnStatusBar_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowCloseButtonOnStatusBar, checkBoxCloseButtonOnStatusBar);
        }

        private void checkBoxInstantPlaybackButton_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowInstantPlaybackButton, checkBoxInstantPlaybackButton);
        }

        private void checkBoxSelectionCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowSelectionCheckbox, checkBoxSelectionCheckbox);
        }

        private void checkBoxRecordingLocally_CheckedChanged(object sender, EventArgs e)
        {
            Fire(ShowRecordingLocally, checkBoxRecordingLocally);
        }

        private void buttonSelectedColor_Click(object sender, EventArgs e)
        {
            // Cancelling leaves the button color and listeners unchanged. Both buttons share one
            // dialog, so it opens on the last color picked with either.
            if (colorDialog.ShowDialog(this) != DialogResult.OK) return;
            buttonSelectedColor.BackColor = colorDialog.Color;
            if (SelectedColorChanged != null) SelectedColorChanged(colorDialog.Color);
        }

        private void buttonUnselectedColor_Click(object sender, EventArgs e)
        {
            if (colorDialog.ShowDialog(this) != DialogResult.OK) return;
            buttonUnselectedColor.BackColor = colorDialog.Color;
            if (UnselectedColorChanged != null) UnselectedColorChanged(colorDialog.Color);
        }

        private void comboBoxPosMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PosModeChanged != null) PosModeChanged((PosMode)comboBoxPosMode.SelectedItem);
        }

        private void buttonShowPosText_Click(object sender, EventArgs e)
        {
            // Without a Video or a listener the click does nothing; the text is sent as typed,
            // even when empty.
            if (Video == null || ShowPosText == null) return;
            ShowPosText(Video, textBoxPosText.Text);
        }

        #region Video mouse events

        private void ShowMouse(VideoPlayer videoPlayer, string action, MouseEventArgs e)
        {
            // Delta is nonzero only for wheel events, and the player must have a Video for the
            // camera title to be read.
            labelMouse.Text = string.Format("{0} at {1},{2} on camera {3} ({4}, delta {5})",
                action, e.X, e.Y, videoPlayer.Video.Camera.Title, e.Button, e.Delta);
        }

        public void VideoPlayer_VideoMouseDown(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            // e.Location is kept for VideoPlayer_VideoMouseUp to pair with its own location.
            _mouseDownLocation = e.Location;
            ShowMouse(videoPlayer, "Mouse down", e);
        }

        public void VideoPlayer_VideoMouseMove(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            ShowMouse(videoPlayer, "Mouse move", e);
        }

        /// <summary>
        /// A left-button drag over recorded video zooms into the dragged rectangle.
        /// </summary>
        public void VideoPlayer_VideoMouseUp(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            ShowMouse(videoPlayer, "Mouse up", e);
            // Right or middle button releases, and any release over live video, are only shown.
            if (e.Button != MouseButtons.Left || videoPlayer.Video.IsLive) return;
            // Min and max order the corners whatever the drag direction: down at 300,200 and up at
            // 100,50 give left 100, top 50, right 300 and bottom 200, so a rectangle 200 by 150.
            var rect = Rectangle.FromLTRB(Math.Min(_mouseDownLocation.X, e.X), Math.Min(_mouseDownLocation.Y, e.Y),
                                          Math.Max(_mouseDownLocation.X, e.X), Math.Max(_mouseDownLocation.Y, e.Y));
            // A click without movement, or a drag along only one axis, makes an empty rectangle
            // and is not sent.
            if (rect.Width == 0 || rect.Height == 0) return;
            // Hal must be set before a zoom drag, as the facade is called here without a null
            // check.
            _hal.PlaybackDigitalZoom(videoPlayer.Video, rect);
        }

        public void VideoPlayer_VideoMouseWheel(VideoPlayer videoPlayer, MouseEventArgs e)
        {
            ShowMouse(videoPlayer, "Mouse wheel", e);
        }

        #endregion
    }
}
