// Stand-in for the device layer FenvoBex.Hal's VideoPlayer: the control a Video is shown in; a caption
// bar, the picture (DrawingSurface, which HalFacade paints) in a viewport for digital zoom, and a
// status bar.
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class VideoPlayer : UserControl
    {
        public enum CaptionBarMode
        {
            CaptionAlways,
            Hidden,
            Hide,
            ShowAuto,
            StaticWithButtons,
            Visible,
        }

        public delegate void ClickedHandler(VideoPlayer videoPlayer);
        public delegate void DoubleClickedHandler(VideoPlayer videoPlayer);
        public delegate void ClosedHandler(VideoPlayer videoPlayer);
        public delegate void ReplayHandler(VideoPlayer videoPlayer);
        public delegate void BookmarkAddHandler(VideoPlayer videoPlayer);
        public delegate void DigitalPtzClickedHandler(VideoPlayer videoPlayer);
        public delegate void StatusBarCheckBoxClickedHandler(VideoPlayer videoPlayer);
        public delegate void CaptionBarMouseUpHandler(VideoPlayer videoPlayer, MouseEventArgs e);
        public delegate void VideoMouseHandler(VideoPlayer videoPlayer, MouseEventArgs e);

        public event ClickedHandler Clicked;
        public event DoubleClickedHandler DoubleClicked;
        public event ClosedHandler Closed;
        public event ReplayHandler Replay;
        public event BookmarkAddHandler BookmarkAdd;
        public event DigitalPtzClickedHandler DigitalPtzClicked;
        public event StatusBarCheckBoxClickedHandler StatusBarCheckBoxClicked;
        public event CaptionBarMouseUpHandler CaptionBarMouseUp;
        public event VideoMouseHandler VideoMouseDown;
        public event VideoMouseHandler VideoMouseMove;
        public event VideoMouseHandler VideoMouseUp;
        public event VideoMouseHandler VideoMouseWheel;

        private const float MaximumZoom = 16f;
        private readonly Panel _frame = new Panel();
        private readonly Panel _viewport = new Panel();
        private readonly VideoSurface _surface = new VideoSurface();
        private Video _video;
        private bool _isSelected;
        private Color _borderColorSelected = Color.LimeGreen;
        private Color _borderColorUnselected = SystemColors.Control;
        private float _zoom = 1f;

        public VideoPlayer()
        {
            CaptionBar = new VideoCaptionBar();
            StatusBar = new VideoStatusBar();
            ToolTip = new ToolTip();
            Padding = new Padding(2);
            BackColor = _borderColorUnselected;
            _viewport.Dock = DockStyle.Fill;
            _viewport.BackColor = Color.Black;
            _viewport.Controls.Add(_surface);
            _viewport.Resize += (sender, e) => Zoom(1f, new Point(_viewport.Width / 2, _viewport.Height / 2));
            // The surface sits three levels below the player (surface, viewport, frame), where
            // the callers look for its VideoPlayer.
            _frame.Dock = DockStyle.Fill;
            _frame.Controls.Add(_viewport);
            Controls.Add(_frame);
            Controls.Add(CaptionBar);
            Controls.Add(StatusBar);

            CaptionBar.CloseClicked += (sender, e) => Closed?.Invoke(this);
            CaptionBar.MouseUp += (sender, e) => CaptionBarMouseUp?.Invoke(this, e);
            CaptionBar.MouseClick += (sender, e) => Clicked?.Invoke(this);
            CaptionBar.MouseDoubleClick += (sender, e) => DoubleClicked?.Invoke(this);
            StatusBar.ReplayClicked += (sender, e) => Replay?.Invoke(this);
            StatusBar.BookmarkClicked += (sender, e) => BookmarkAdd?.Invoke(this);
            StatusBar.SelectionClicked += (sender, e) => StatusBarCheckBoxClicked?.Invoke(this);
            StatusBar.DigitalPtzClicked += (sender, e) => DigitalPtzClicked?.Invoke(this);
            _surface.MouseClick += (sender, e) => Clicked?.Invoke(this);
            _surface.MouseDoubleClick += (sender, e) => DoubleClicked?.Invoke(this);
            _surface.MouseDown += (sender, e) => VideoMouseDown?.Invoke(this, e);
            _surface.MouseMove += (sender, e) => VideoMouseMove?.Invoke(this, e);
            _surface.MouseUp += (sender, e) => VideoMouseUp?.Invoke(this, e);
            _surface.MouseWheel += (sender, e) => VideoMouseWheel?.Invoke(this, e);
        }

        public Video Video
        {
            get { return _video; }
            set
            {
                _video = value;
                CameraUpdate();
                UpdateVideoState();
            }
        }

        /// <summary>
        /// The control the video's pictures are painted into (give it to Video.DrawingSurface).
        /// </summary>
        public Control DrawingSurface
        {
            get { return _surface; }
        }

        public VideoCaptionBar CaptionBar { get; private set; }
        public VideoStatusBar StatusBar { get; private set; }
        public ToolTip ToolTip { get; set; }
        public VideoIndicator VideoIndicators { get; set; }

        public CaptionBarMode CaptionBarDisplayMode
        {
            set { CaptionBar.Visible = value != CaptionBarMode.Hidden && value != CaptionBarMode.Hide; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                StatusBar.IsSelectionChecked = value;
                BackColor = value ? _borderColorSelected : _borderColorUnselected;
            }
        }

        public Color BorderColorSelected
        {
            set
            {
                _borderColorSelected = value;
                IsSelected = _isSelected;
            }
        }

        public Color BorderColorUnselected
        {
            set
            {
                _borderColorUnselected = value;
                IsSelected = _isSelected;
            }
        }

        public string CameraTitle
        {
            get { return CaptionBar.CameraTitle; }
        }

        /// <summary>
        /// The time of the picture shown.
        /// </summary>
        public DateTime DateTime
        {
            get { return CaptionBar.DateTime; }
        }

        public string ErrorMessage
        {
            get { return _surface.ErrorMessage ?? string.Empty; }
            set
            {
                _surface.ErrorMessage = value;
                _surface.Invalidate();
            }
        }

        public bool IsPosTextBoxVisible { get; set; }

        public string PosText
        {
            set
            {
                _surface.PosText = IsPosTextBoxVisible ? value : null;
                _surface.Invalidate();
            }
        }

        public void PosTextClear()
        {
            PosText = null;
        }

        /// <summary>
        /// The size of the picture's viewport (what is seen without digital zoom).
        /// </summary>
        public Size OriginalTileRect
        {
            get { return _viewport.ClientSize; }
        }

        /// <summary>
        /// True while the picture is digitally zoomed in.
        /// </summary>
        public bool IsDigitalPtz
        {
            get { return _zoom > 1f; }
        }

        public void CameraUpdate()
        {
            CaptionBar.CameraTitle = _video == null || _video.Camera == null ? string.Empty : _video.Camera.Title;
        }

        public void UpdateVideoState()
        {
            CaptionBar.StateText = _video == null ? string.Empty : StateName(_video.State);
            StatusBar.IsRecordingLocally = _video != null && _video.IsLocalFileRecording;
            CaptionBar.DateTime = CaptionBar.DateTime;
        }

        /// <summary>
        /// The state's name as the device layer sets it (the test fixture's names for the same
        /// states are declared after it).
        /// </summary>
        private static string StateName(VideoState state)
        {
            return typeof(VideoState).GetFields(BindingFlags.Public | BindingFlags.Static).First(f => state.Equals(f.GetValue(null))).Name;
        }

        public void UpdateVideoTime(DateTime time)
        {
            CaptionBar.DateTime = time;
        }

        /// <summary>
        /// Zooms the picture by the factor about the point (in viewport pixels); back to the whole
        /// picture when it would get smaller than the viewport.
        /// </summary>
        public void DigitalZoom(float factor, Point center)
        {
            Zoom(factor, center);
        }

        /// <summary>
        /// Moves the zoomed picture by the distance.
        /// </summary>
        public void DigitalZoomMove(Size distance)
        {
            Place(_surface.Left - distance.Width, _surface.Top - distance.Height);
        }

        public void MarkerEnable(bool enable)
        {
            _surface.Marker = enable ? (Point?)Point.Empty : null;
            _surface.Invalidate();
        }

        public void MarkerMove(int x, int y)
        {
            if (_surface.Marker.HasValue)
            {
                _surface.Marker = new Point(x, y);
                _surface.Invalidate();
            }
        }

        private void Zoom(float factor, Point center)
        {
            Size view = _viewport.ClientSize;
            float zoom = Math.Min(MaximumZoom, _zoom * factor);
            if (zoom <= 1f || view.Width == 0 || view.Height == 0)
            {
                _zoom = 1f;
                _surface.Bounds = new Rectangle(Point.Empty, view);
                return;
            }
            // The point of the picture under center stays under it.
            float x = (center.X - _surface.Left) * zoom / _zoom;
            float y = (center.Y - _surface.Top) * zoom / _zoom;
            _zoom = zoom;
            _surface.Size = new Size((int)(view.Width * zoom), (int)(view.Height * zoom));
            Place((int)(center.X - x), (int)(center.Y - y));
        }

        private void Place(int left, int top)
        {
            Size view = _viewport.ClientSize;
            left = Math.Min(0, Math.Max(view.Width - _surface.Width, left));
            top = Math.Min(0, Math.Max(view.Height - _surface.Height, top));
            _surface.Location = new Point(left, top);
        }
    }
}
