// Part of the FenvoBex.Hal stand-in: plays one Video. A timer fetches the frame for the playback
// clock (live: the device's current picture; playback: the recording at the clock's time, the clock
// moving by speed while not paused), paints it into the video's DrawingSurface and reports the time.
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    internal class VideoPump : IDisposable
    {
        public const int FrameIntervalMs = 200;

        private readonly HalFacade _hal;
        private readonly Video _video;
        private readonly System.Threading.Timer _timer;
        private readonly object _lock = new object();
        private Control _surface;
        private Image _frame;
        private DateTime _lastTick = DateTime.Now;
        private bool _busy;
        private bool _closed;

        public VideoPump(HalFacade hal, Video video, SimVideoFile localFile)
        {
            _hal = hal;
            _video = video;
            LocalFile = localFile;
            Speed = 1f;
            _timer = new System.Threading.Timer(state => Tick(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public SimVideoFile LocalFile { get; private set; }
        public SimVideoFile Recording { get; set; }
        public bool Live { get; set; }
        public bool Paused { get; set; }
        public float Speed { get; set; }
        public DateTime Position { get; set; }
        public DateTime FrameTime { get; private set; }
        public byte[] FrameJpeg { get; private set; }
        public VideoIndicator Indicators { get; set; }

        public void Start()
        {
            _lastTick = DateTime.Now;
            _timer.Change(0, FrameIntervalMs);
        }

        /// <summary>
        /// Shows the frame at the clock now, paused or not.
        /// </summary>
        public void Refresh()
        {
            ThreadPool.QueueUserWorkItem(state => Tick(true));
        }

        private void Tick()
        {
            Tick(false);
        }

        private void Tick(bool force)
        {
            lock (_lock)
            {
                if (_busy || _closed)
                {
                    return;
                }
                _busy = true;
            }
            try
            {
                DateTime now = DateTime.Now;
                double elapsed = (now - _lastTick).TotalSeconds;
                _lastTick = now;
                if (Paused && !force)
                {
                    return;
                }
                if (!Live && !Paused)
                {
                    Position = Position.AddSeconds(elapsed * Speed);
                    if (LocalFile != null && (Position > LocalFile.EndTime || Position < LocalFile.StartTime))
                    {
                        Position = Position > LocalFile.EndTime ? LocalFile.EndTime : LocalFile.StartTime;
                        Paused = true;
                        _hal.SetState(_video, VideoState.PlaybackStopped);
                    }
                }

                DateTime frameTime;
                byte[] jpeg = _hal.FetchFrame(_video, this, out frameTime);
                if (jpeg == null)
                {
                    _hal.SetState(_video, VideoState.NoVideo);
                    Show(null);
                }
                else
                {
                    if (_video.State == VideoState.NoVideo || _video.State == VideoState.Failed)
                    {
                        _hal.SetState(_video, _hal.RunningState(_video, this));
                    }
                    FrameJpeg = jpeg;
                    FrameTime = frameTime;
                    if (Recording != null)
                    {
                        Recording.Append(frameTime, jpeg);
                    }
                    _hal.ReportPacket(_video, jpeg, frameTime);
                    Show(jpeg);
                }
                _hal.ReportTime(_video, Live ? frameTime : Position);
            }
            catch (CouldntConnectRecorderException)
            {
                _hal.SetState(_video, VideoState.Failed);
            }
            catch (Exception ex)
            {
                _hal.ReportException(ex);
            }
            finally
            {
                lock (_lock)
                {
                    _busy = false;
                }
            }
        }

        /// <summary>
        /// Hands the picture (none: black) to the drawing surface's thread and repaints.
        /// </summary>
        private void Show(byte[] jpeg)
        {
            Image image = null;
            if (jpeg != null)
            {
                using (MemoryStream stream = new MemoryStream(jpeg))
                using (Image decoded = Image.FromStream(stream))
                {
                    image = new Bitmap(decoded);
                }
            }
            Control surface = _video.DrawingSurface;
            if (surface == null || surface.IsDisposed || !surface.IsHandleCreated)
            {
                if (image != null)
                {
                    image.Dispose();
                }
                return;
            }
            try
            {
                surface.BeginInvoke((MethodInvoker)delegate
                {
                    if (_closed)
                    {
                        return;
                    }
                    Attach(surface);
                    Image old = _frame;
                    _frame = image;
                    if (old != null)
                    {
                        old.Dispose();
                    }
                    surface.Invalidate();
                });
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Attach(Control surface)
        {
            if (_surface == surface)
            {
                return;
            }
            Detach();
            _surface = surface;
            _surface.Paint += Surface_Paint;
        }

        private void Detach()
        {
            if (_surface != null)
            {
                _surface.Paint -= Surface_Paint;
                _surface.Invalidate();
                _surface = null;
            }
        }

        private void Surface_Paint(object sender, PaintEventArgs e)
        {
            Control surface = (Control)sender;
            if (_frame == null)
            {
                e.Graphics.FillRectangle(Brushes.Black, surface.ClientRectangle);
                return;
            }
            e.Graphics.DrawImage(_frame, surface.ClientRectangle);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _closed = true;
            }
            _timer.Dispose();
            Control surface = _surface;
            if (surface != null && !surface.IsDisposed && surface.IsHandleCreated)
            {
                try
                {
                    surface.BeginInvoke((MethodInvoker)delegate
                    {
                        Detach();
                        if (_frame != null)
                        {
                            _frame.Dispose();
                            _frame = null;
                        }
                    });
                }
                catch (InvalidOperationException)
                {
                }
            }
            if (Recording != null)
            {
                Recording.Dispose();
            }
            if (LocalFile != null)
            {
                LocalFile.Dispose();
            }
        }
    }
}
