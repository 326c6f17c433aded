// Stand-in for the device layer FenvoBex.Hal's VideoStatusBar: the bar under a VideoPlayer's picture
// with its instant playback and bookmark buttons, its selection box and the local recording mark.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoBex.Hal
{
    public class VideoStatusBar : Panel
    {
        private readonly Button _replay = new Button();
        private readonly CheckBox _selection = new CheckBox();
        private readonly Button _digitalPtz = new Button();
        private readonly Label _recording = new Label();

        public VideoStatusBar()
        {
            Height = 22;
            Dock = DockStyle.Bottom;
            labelBookmark = new Label();
            labelBookmark.Text = "Bookmark";
            labelBookmark.Dock = DockStyle.Left;
            labelBookmark.Width = 64;
            labelBookmark.TextAlign = ContentAlignment.MiddleCenter;
            labelBookmark.Cursor = Cursors.Hand;
            labelBookmark.Click += (sender, e) => BookmarkClicked?.Invoke(this, EventArgs.Empty);
            _replay.Text = "Replay";
            _replay.Dock = DockStyle.Left;
            _replay.Width = 60;
            _replay.Click += (sender, e) => ReplayClicked?.Invoke(this, EventArgs.Empty);
            _digitalPtz.Text = "PTZ";
            _digitalPtz.Dock = DockStyle.Left;
            _digitalPtz.Width = 40;
            _digitalPtz.Visible = false;
            _digitalPtz.Click += (sender, e) => DigitalPtzClicked?.Invoke(this, EventArgs.Empty);
            _selection.Dock = DockStyle.Right;
            _selection.Width = 20;
            _selection.Visible = false;
            _selection.Click += (sender, e) => SelectionClicked?.Invoke(this, EventArgs.Empty);
            _recording.Text = "REC";
            _recording.ForeColor = Color.Red;
            _recording.Dock = DockStyle.Right;
            _recording.Width = 40;
            _recording.Visible = false;
            Controls.Add(_recording);
            Controls.Add(_selection);
            Controls.Add(_digitalPtz);
            Controls.Add(labelBookmark);
            Controls.Add(_replay);
        }

        internal event EventHandler ReplayClicked;
        internal event EventHandler BookmarkClicked;
        internal event EventHandler SelectionClicked;
        internal event EventHandler DigitalPtzClicked;

        public Label labelBookmark { get; private set; }

        public bool IsInstantPlaybackButtonVisible
        {
            get { return _replay.Visible; }
            set { _replay.Visible = value; }
        }

        public bool IsBookmarkButtonVisible
        {
            get { return labelBookmark.Visible; }
            set { labelBookmark.Visible = value; }
        }

        public bool IsSelectionCheckboxVisible
        {
            get { return _selection.Visible; }
            set { _selection.Visible = value; }
        }

        internal bool IsSelectionChecked
        {
            get { return _selection.Checked; }
            set { _selection.Checked = value; }
        }

        /// <summary>
        /// Whether the picture is a panoramic camera's full view, which digital PTZ can move in.
        /// </summary>
        public bool IsDomeCamera
        {
            get { return _digitalPtz.Visible; }
            set { _digitalPtz.Visible = value; }
        }

        public bool IsRecordingLocally
        {
            get { return _recording.Visible; }
            set { _recording.Visible = value; }
        }
    }
}
