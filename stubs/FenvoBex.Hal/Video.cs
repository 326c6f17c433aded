// Stand-in for the device layer FenvoBex.Hal's Video: one video stream of a camera (live, playback
// or local file) as HalFacade opens and drives it.
using System;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class Video
    {
        public Video()
        {
            IsBandwidthHigh = true;
        }

        public Video(Camera camera)
            : this()
        {
            Camera = camera;
        }

        public Camera Camera { get; set; }
        public Control DrawingSurface { get; set; }
        public object Tag { get; set; }
        public bool IsAlternateStream { get; set; }
        public bool IsBandwidthHigh { get; set; }
        public bool IsAudioInputEnabled { get; set; }
        public bool IsAudioOutputEnabled { get; set; }
        public int PlaybackSpeedIndex { get; set; }
        public VideoState State { get; internal set; }
        public bool IsLive { get; internal set; }
        public bool IsPlayback { get; internal set; }
        public bool IsPaused { get; internal set; }
        public LocalFileInfo LocalFilePlayback { get; set; }
        public LocalFileInfo LocalFileRecording { get; set; }

        public bool IsLocalFilePlayback
        {
            get { return LocalFilePlayback != null; }
        }

        public bool IsLocalFileRecording
        {
            get { return LocalFileRecording != null && LocalFileRecording.EndTime == DateTime.MinValue; }
        }

        public IntPtr DisplayHandle
        {
            get { return DrawingSurface == null ? IntPtr.Zero : DrawingSurface.Handle; }
        }

        /// <summary>
        /// The playback engine HalFacade runs for this video while it is open.
        /// </summary>
        internal VideoPump Pump { get; set; }
    }
}
