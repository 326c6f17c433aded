// Part of the FenvoBex.Hal stand-in: the control a VideoPlayer's pictures are painted into, with its
// marker, POS text and error message drawn over them. Digital zoom makes it larger than the player's
// viewport and moves it there.
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    internal class VideoSurface : Panel
    {
        public VideoSurface()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public Point? Marker { get; set; }
        public string PosText { get; set; }
        public string ErrorMessage { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Marker.HasValue)
            {
                Point m = Marker.Value;
                e.Graphics.DrawLine(Pens.Red, m.X - 8, m.Y, m.X + 8, m.Y);
                e.Graphics.DrawLine(Pens.Red, m.X, m.Y - 8, m.X, m.Y + 8);
            }
            if (!string.IsNullOrEmpty(PosText))
            {
                e.Graphics.DrawString(PosText, Font, Brushes.Yellow, 4, 4);
            }
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                TextRenderer.DrawText(e.Graphics, ErrorMessage, Font, ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}
