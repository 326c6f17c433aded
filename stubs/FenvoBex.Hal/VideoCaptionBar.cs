// Stand-in for the device layer FenvoBex.Hal's VideoCaptionBar: the bar over a VideoPlayer's picture
// with the camera's title, the video's time and state, and its close button.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class VideoCaptionBar : Panel
    {
        private readonly Label _title = new Label();
        private readonly Label _time = new Label();
        private readonly Button _close = new Button();
        private DateTime _dateTime;

        public VideoCaptionBar()
        {
            Height = 20;
            Dock = DockStyle.Top;
            BackColor = Color.FromArgb(48, 48, 48);
            ForeColor = Color.White;
            _close.Text = "X";
            _close.Width = 20;
            _close.Dock = DockStyle.Right;
            _close.FlatStyle = FlatStyle.Flat;
            _close.ForeColor = Color.White;
            _close.Click += (sender, e) => CloseClicked?.Invoke(this, EventArgs.Empty);
            _time.Dock = DockStyle.Right;
            _time.Width = 190;
            _time.TextAlign = ContentAlignment.MiddleRight;
            _title.Dock = DockStyle.Fill;
            _title.TextAlign = ContentAlignment.MiddleLeft;
            _title.AutoEllipsis = true;
            Controls.Add(_title);
            Controls.Add(_time);
            Controls.Add(_close);
            foreach (Control control in new Control[] { _title, _time })
            {
                control.MouseUp += (sender, e) => OnMouseUp(e);
                control.MouseClick += (sender, e) => OnMouseClick(e);
                control.MouseDoubleClick += (sender, e) => OnMouseDoubleClick(e);
                control.MouseDown += (sender, e) => OnMouseDown(e);
            }
        }

        internal event EventHandler CloseClicked;

        public bool IsCloseButtonVisible
        {
            get { return _close.Visible; }
            set { _close.Visible = value; }
        }

        /// <summary>
        /// Whether the player may be dragged by its caption (to another tile).
        /// </summary>
        public bool AllowDragging { get; set; }

        public string CameraTitle
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        /// <summary>
        /// The video time shown.
        /// </summary>
        public DateTime DateTime
        {
            get { return _dateTime; }
            set
            {
                _dateTime = value;
                _time.Text = value == DateTime.MinValue ? string.Empty : value.ToString("yyyy-MM-dd HH:mm:ss") + "  " + StateText;
            }
        }

        internal string StateText { get; set; }
    }
}
