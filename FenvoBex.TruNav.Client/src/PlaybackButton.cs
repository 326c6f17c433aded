/*
 * Shows one image from its ImageList according to state: index 0 at rest, 1 under the mouse, 2
 * while pressed and 3 when disabled. Mouse and EnabledChanged handlers switch between them. A 500
 * ms timer alternates images 0 and 2 for the blink until StopAnimation is called.
 */
using System;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A playback command button drawn from its image list (normal, hover, pressed, disabled);
    /// the record button can blink while a local recording runs.
    /// </summary>
    public class PlaybackButton : PictureBox
    {
        public enum CommandType
        {
            Record,
            FrameBack,
            Rewind,
            FrameNext,
            Pause,
            FastForward,
            Play
        }

        private ImageList _imageList;
        private readonly Timer _animationTimer = new Timer { Interval = 500 };
        private bool _animationFrame;

        public PlaybackButton()
        {
            SizeMode = PictureBoxSizeMode.CenterImage;
            // Each tick flips the frame, so the image changes every 500 ms and one full blink
            // takes a second.
            _animationTimer.Tick += (s, e) => { _animationFrame = !_animationFrame; ShowImage(_animationFrame ? 2 : 0); };
            MouseEnter += (s, e) => ShowImage(1);
            MouseLeave += (s, e) => ShowImage(0);
            MouseDown += (s, e) => ShowImage(2);
            MouseUp += (s, e) => ShowImage(1);
            EnabledChanged += (s, e) => ShowImage(0);
        }

        public ImageList ImageList
        {
            get { return _imageList; }
            set { _imageList = value; ShowImage(0); }
        }

        private void ShowImage(int index)
        {
            if (_imageList == null || _imageList.Images.Count == 0)
                return;
            // The disabled image is used only when a fourth image exists.
            if (!Enabled && _imageList.Images.Count > 3)
                index = 3;
            // Clamps the index to the images present; for example, with two images the pressed
            // state (2) shows image 1.
            Image = _imageList.Images[Math.Min(index, _imageList.Images.Count - 1)];
        }

        public void StartAnimation()
        {
            _animationTimer.Start();
        }

        public void StopAnimation()
        {
            _animationTimer.Stop();
            // Returns to the rest image whichever frame the blink stopped on.
            ShowImage(0);
        }
    }
}
