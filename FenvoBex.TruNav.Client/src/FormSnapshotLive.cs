/*
 * Collects live pictures of a device's visible cameras, one camera at a time. Each camera plays in
 * a VideoPlayer docked on this form, the code waits up to five seconds for live video, and then it
 * exports a frame. Each picture is scaled to 320 by 240 and kept by camera. SnapshotsGet returns
 * that same dictionary, so the prepare calls must come first, and Device must be set before
 * SnapshotsPrepare.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Takes live pictures of cameras whose device cannot export a live snapshot: each camera is
    /// opened live in a small player on this form, and a frame is kept once it plays.
    /// </summary>
    public class FormSnapshotLive : Form
    {
        private const int WaitForVideoMs = 5000;
        /// <summary>
        /// One scaled picture per camera; a later snapshot of the same camera replaces the earlier
        /// one.
        /// </summary>
        private readonly Dictionary<Camera, Bitmap> _snapshots = new Dictionary<Camera, Bitmap>();

        public FormSnapshotLive()
        {
            Width = 340;
            Height = 280;
            ShowInTaskbar = false;
        }

        public Device Device { get; set; }

        public void SnapshotsPrepare()
        {
            foreach (Camera camera in Device.Cameras)
            {
                if (camera.IsVisible)
                    SnapshotPrepare(camera);
            }
        }

        public void SnapshotPrepare(Camera camera)
        {
            VideoPlayer player = new VideoPlayer { Dock = DockStyle.Fill };
            Controls.Add(player);
            Video video = new Video(camera);
            player.Video = video;
            // The video draws into the player's surface, which is what ExportSnapshot later reads
            // a frame from.
            video.DrawingSurface = player.DrawingSurface;
            try
            {
                Builder.CoordinatorHal.LiveVideoShow(video);
                DateTime end = DateTime.Now.AddMilliseconds(WaitForVideoMs);
                // DoEvents pumps the message loop so the player can receive and draw frames while
                // this UI-thread method waits, polling every 50 ms until live video or the
                // deadline.
                while (video.State != VideoState.LiveVideo && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                // The export is tried even after a timeout; a null picture simply leaves no entry
                // for that camera.
                Bitmap picture = Builder.CoordinatorHal.ExportSnapshot(video);
                if (picture != null)
                    _snapshots[camera] = new Bitmap(picture, 320, 240);
            }
            finally
            {
                // Runs even when showing or exporting throws, so each camera's video is closed and
                // its player removed and disposed before the next one opens.
                Builder.CoordinatorHal.VideoClose(video);
                Controls.Remove(player);
                player.Dispose();
            }
        }

        public Dictionary<Camera, Bitmap> SnapshotsGet()
        {
            return _snapshots;
        }
    }
}
