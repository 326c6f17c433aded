/*
 * Holds one content control per layout cell. Setting Content directly, or through the typed
 * VideoPlayer, Map and Website properties, swaps the child control, and each typed getter returns
 * null when the content is of another type. OnLayout either lets the content fill the tile or,
 * when an aspect ratio is kept, sizes and centres it by hand. Highlight and OnPaint work through
 * Padding: a non-zero padding is the signal to draw the yellow border, and a timer sets it back to
 * zero.
 */
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One cell of a viewer's layout. It shows at most one video player, map or website.
    /// </summary>
    public class Tile : Panel
    {
        private Control _content;

        public Tile(Viewer viewer)
        {
            Viewer = viewer;
            // Drops are accepted here so that the owning viewer can hook DragEnter and DragDrop on
            // each tile.
            AllowDrop = true;
            Margin = new Padding(1);
            Dock = DockStyle.Fill;
            BackColor = Color.Black;
        }

        public Viewer Viewer { get; private set; }

        private AspectRatio _preserveAspectRatio;

        /// <summary>
        /// With 4:3 or 16:9 the content keeps that shape, centred in the tile; None fills it.
        /// </summary>
        public AspectRatio PreserveAspectRatio
        {
            get { return _preserveAspectRatio; }
            // PerformLayout reruns OnLayout at once, so the current content is resized without
            // waiting for the tile itself to change size.
            set { _preserveAspectRatio = value; PerformLayout(); }
        }

        /// <summary>
        /// The control shown in the tile; setting it replaces the previous one.
        /// </summary>
        public Control Content
        {
            get { return _content; }
            set
            {
                if (_content != null && _content != value)
                {
                    // Only the tile's child collection changes and the old control is not
                    // disposed, so the caller still owns it and can place it elsewhere.
                    Controls.Remove(_content);
                }
                _content = value;
                if (_content != null)
                {
                    // Fill is the starting state; OnLayout switches to manual bounds when an
                    // aspect ratio is kept.
                    _content.Dock = DockStyle.Fill;
                    _content.Visible = true;
                    Controls.Add(_content);
                }
            }
        }

        public VideoPlayer VideoPlayer
        {
            get { return _content as VideoPlayer; }
            set { Content = value; }
        }

        public MapControl Map
        {
            get { return _content as MapControl; }
            set { Content = value; }
        }

        public WebsiteControl Website
        {
            get { return _content as WebsiteControl; }
            set { Content = value; }
        }

        public bool IsOccupied
        {
            get { return _content != null; }
        }

        public void Clear()
        {
            Content = null;
        }

        /// <summary>
        /// Flashes the tile border so the user sees where a video was placed.
        /// </summary>
        public void Highlight()
        {
            Padding = new Padding(2);
            Timer timer = new Timer { Interval = 500 };
            // The timer stops and disposes itself on its first tick, so each call gives one 500 ms
            // flash; setting Padding back to zero ends the border drawn in OnPaint.
            timer.Tick += (s, e) => { timer.Stop(); timer.Dispose(); Padding = new Padding(0); };
            timer.Start();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (_content != null && _preserveAspectRatio != AspectRatio.None)
            {
                // Any value other than None and FourThree is treated as 16:9.
                float ratio = _preserveAspectRatio == AspectRatio.FourThree ? 4f / 3f : 16f / 9f;
                Rectangle area = DisplayRectangle;
                int width = area.Width, height = area.Height;
                // Example for 16:9 in a 400 by 200 area: 400 is more than 200 × 1.78 = 355.6, so
                // width becomes 355 and height stays 200, and the content starts 22 pixels from
                // the left.
                if (width > height * ratio)
                    width = (int)(height * ratio);
                else
                    height = (int)(width / ratio);
                // Docking must be off, or the Fill set by Content would override the bounds set
                // here.
                _content.Dock = DockStyle.None;
                _content.Bounds = new Rectangle(area.X + (area.Width - width) / 2, area.Y + (area.Height - height) / 2, width, height);
                // base.OnLayout is skipped so that the default layout does not move the content
                // back.
                return;
            }
            if (_content != null)
                _content.Dock = DockStyle.Fill;
            base.OnLayout(levent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Padding is above zero only while a Highlight flash is running.
            if (Padding.All > 0)
            {
                e.Graphics.DrawRectangle(Pens.Yellow, 0, 0, Width - 1, Height - 1);
            }
        }
    }
}
