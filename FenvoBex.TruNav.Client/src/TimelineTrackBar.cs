/*
 * Shows a window of time that starts at _startTime and lasts _duration. TimeAt and XAt convert
 * between pixels and times by a straight proportion, and OnPaint draws every item (clips, grid,
 * selection, bookmarks, play cursor) by mapping its time through XAt. Callers move the window with
 * CenterTimeline, SetWindowEndTime or SetVisibleRange and feed in clips and per-camera bookmarks,
 * while the mouse handlers change PlayTime or the selection and raise the events. Setters call
 * Invalidate, so the next paint shows the new state, and only that paint rebuilds the bookmark hit
 * rectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// The playback timeline: a visible window of time with grid lines, recorded clips, bookmarks,
    /// a selection range and the play cursor. Clicking or dragging moves the play cursor (CursorMoved
    /// on release), Shift+drag selects a range, double-click asks for playback at that time.
    /// </summary>
    public class TimelineTrackBar : Control
    {
        public delegate void TimeHandler(DateTime cursorTime);

        public event TimeHandler TimelineDoubleClicked;
        public event EventHandler SelectionChanged;
        public event EventHandler CursorMoved;
        public event EventHandler TrackbarMoved;

        /// <summary>
        /// Filled during OnPaint with the rectangle drawn for each bookmark, so it matches what was
        /// last painted and is empty until the first paint.
        /// </summary>
        public Dictionary<BookmarkInfo, Rectangle> _bookmarks = new Dictionary<BookmarkInfo, Rectangle>();
        /// <summary>
        /// Bookmarks are kept per camera so that one camera's list can be replaced or cleared
        /// without touching the others.
        /// </summary>
        private readonly Dictionary<Camera, List<BookmarkInfo>> _cameraBookmarks = new Dictionary<Camera, List<BookmarkInfo>>();
        private List<TrackClipTimeLine> _trackClips = new List<TrackClipTimeLine>();
        private DateTime _startTime;
        private TimeSpan _duration = TimeSpan.FromHours(1);
        /// <summary>
        /// Starts as DateTime.MinValue, which OnPaint treats as having no play cursor.
        /// </summary>
        private DateTime _playTime;
        private int _bookmarkIndex = -1;
        private bool _selecting;
        /// <summary>
        /// Time under the mouse when a Shift+drag began; the selection always spans from here to
        /// the current mouse time.
        /// </summary>
        private DateTime _selectionAnchor;
        private Point _mousePosition;

        public TimelineTrackBar()
        {
            // Double buffering with user painting stops the flicker of clearing and redrawing the
            // whole bar. ResizeRedraw repaints on a size change, since every x position depends on
            // Width.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            BackgroundColor = Color.FromArgb(30, 30, 30);
            GridlineColor = Color.Gray;
            SelectionColor = Color.FromArgb(100, Color.SteelBlue);
            DrawCursors = true;
            DrawSelectionCursor = true;
            // The default window is the hour that ends at construction time.
            _startTime = DateTime.Now.Subtract(_duration);
        }

        #region Properties

        public Color BackgroundColor { get; set; }
        public Color GridlineColor { get; set; }
        public Color SelectionColor { get; set; }
        public bool DrawCursors { get; set; }
        public bool DrawSelectionCursor { get; set; }
        public bool DrawCenterLine { get; set; }
        public bool MouseDisabled { get; set; }
        public bool IsBookmarkEnabled { get; set; }
        public bool DraggingMouse { get; private set; }
        public DateTime BookMarkPosition { get; set; }
        public BookmarkInfo CursorHitAreaBookMark { get; set; }
        public DateTime SelectionStartTime { get; set; }
        public DateTime SelectionEndTime { get; set; }

        public DateTime StartTime
        {
            get { return _startTime; }
        }

        public DateTime EndTime
        {
            get { return _startTime.Add(_duration); }
        }

        public DateTime VisibleStartTime
        {
            get { return StartTime; }
        }

        public DateTime VisibleEndTime
        {
            get { return EndTime; }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
        }

        public DateTime PlayTime
        {
            get { return _playTime; }
            set { _playTime = value; Invalidate(); }
        }

        public DateTime CenterTime
        {
            get { return _startTime.AddTicks(_duration.Ticks / 2); }
            set
            {
                // MinValue is ignored so that an unset time does not move the window to the start
                // of the calendar.
                if (value == DateTime.MinValue) return;
                _startTime = value.AddTicks(-_duration.Ticks / 2);
                Invalidate();
            }
        }

        public TimeSpan SelectionDuration
        {
            // An empty or reversed range counts as zero and is not drawn; this includes the
            // cleared state, where both ends are MinValue.
            get { return SelectionEndTime > SelectionStartTime ? SelectionEndTime - SelectionStartTime : TimeSpan.Zero; }
        }

        public DateTime TimeAtMousePosition
        {
            // Uses the position stored by the last mouse down, move or up, and this stays current
            // even while MouseDisabled is set.
            get { return TimeAt(_mousePosition.X); }
        }

        #endregion

        #region Window

        /// <summary>
        /// Centres the window on a time; a zero duration keeps the current one. With
        /// movePlayCursor the play cursor goes to that time too.
        /// </summary>
        public void CenterTimeline(DateTime center, TimeSpan duration, bool movePlayCursor)
        {
            // A zero or negative duration keeps the current zoom and only moves the window.
            // Example: a centre of 12:00 with one hour gives 11:30 to 12:30.
            if (duration > TimeSpan.Zero)
                _duration = duration;
            _startTime = center.AddTicks(-_duration.Ticks / 2);
            if (movePlayCursor)
                _playTime = center;
            Invalidate();
        }

        public void SetWindowEndTime(TimeSpan duration, DateTime endTime)
        {
            if (duration > TimeSpan.Zero)
                _duration = duration;
            _startTime = endTime.Subtract(_duration);
            Invalidate();
        }

        public void SetVisibleRange(DateTime startTime, DateTime endTime)
        {
            // An empty or reversed range is ignored, which also keeps _duration above zero for the
            // division in XAt.
            if (endTime <= startTime) return;
            _startTime = startTime;
            _duration = endTime - startTime;
            Invalidate();
        }

        public void FireTrackbarMoved()
        {
            if (TrackbarMoved != null) TrackbarMoved(this, EventArgs.Empty);
        }

        #endregion

        #region Selection and clips

        public void SetSelectionStartTime(DateTime time)
        {
            SelectionStartTime = time;
            FireSelectionChanged();
        }

        public void SetSelectionEndTime(DateTime time)
        {
            SelectionEndTime = time;
            FireSelectionChanged();
        }

        public void SetSelectionRange(DateTime startTime, DateTime endTime)
        {
            SelectionStartTime = startTime;
            SelectionEndTime = endTime;
            FireSelectionChanged();
        }

        public void ClearSelectionRange()
        {
            SetSelectionRange(DateTime.MinValue, DateTime.MinValue);
        }

        private void FireSelectionChanged()
        {
            Invalidate();
            // Raised on every call, even when the range did not change, so a Shift+drag raises it
            // on each mouse move.
            if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
        }

        public void TrackClipsSet(List<TrackClipTimeLine> trackClips)
        {
            // The list is kept by reference, so later changes to it show on the next paint; null
            // is treated as no clips.
            _trackClips = trackClips ?? new List<TrackClipTimeLine>();
            Invalidate();
        }

        public void TrackClipsClear()
        {
            _trackClips = new List<TrackClipTimeLine>();
            Invalidate();
        }

        #endregion

        #region Bookmarks

        public void BookmarksSet(Camera camera, List<BookmarkInfo> bookmarks, bool loadingFromFile)
        {
            // A copy is stored in place of any earlier list for that camera, so later changes to
            // the caller's list do not show.
            _cameraBookmarks[camera] = new List<BookmarkInfo>(bookmarks);
            Invalidate();
        }

        public void BookmarksClear()
        {
            _cameraBookmarks.Clear();
            _bookmarks.Clear();
            Invalidate();
        }

        public void BookmarksClear(Camera camera)
        {
            _cameraBookmarks.Remove(camera);
            Invalidate();
        }

        private List<BookmarkInfo> SortedBookmarks()
        {
            return _cameraBookmarks.Values.SelectMany(b => b).OrderBy(b => b.Timestamp).ToList();
        }

        public void BookmarkCurrentSetIndex()
        {
            // IndexOf gives -1 when the hit bookmark is null or is no longer in any camera's list.
            _bookmarkIndex = SortedBookmarks().IndexOf(CursorHitAreaBookMark);
        }

        public BookmarkInfo BookmarkNext()
        {
            List<BookmarkInfo> bookmarks = SortedBookmarks();
            // Only bookmarks strictly after the play time count, so one exactly at the cursor is
            // skipped. With none left the result is null and the index becomes -1.
            BookmarkInfo next = bookmarks.FirstOrDefault(b => b.Timestamp > _playTime);
            _bookmarkIndex = bookmarks.IndexOf(next);
            return next;
        }

        public BookmarkInfo BookmarkPrevious()
        {
            List<BookmarkInfo> bookmarks = SortedBookmarks();
            // Mirror of BookmarkNext: the nearest bookmark strictly before the play time, or null.
            BookmarkInfo previous = bookmarks.LastOrDefault(b => b.Timestamp < _playTime);
            _bookmarkIndex = bookmarks.IndexOf(previous);
            return previous;
        }

        #endregion

        #region Mouse and painting

        private DateTime TimeAt(int x)
        {
            if (Width <= 0) return _startTime;
            // Linear mapping: with Width 600 and a one-hour window, x = 150 gives the start plus
            // 15 minutes. A zero width returns the start to avoid dividing by zero.
            return _startTime.AddTicks((long)(_duration.Ticks * (x / (double)Width)));
        }

        private int XAt(DateTime time)
        {
            // Inverse of TimeAt. Times outside the window give an x below 0 or above Width, which
            // the paint code clamps or lets fall off the control.
            return (int)(Width * ((time - _startTime).Ticks / (double)_duration.Ticks));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _mousePosition = e.Location;
            // The position is stored before this check, so TimeAtMousePosition stays current even
            // for disabled or right-button clicks.
            if (MouseDisabled || e.Button != MouseButtons.Left) return;
            if ((ModifierKeys & Keys.Shift) != 0)
            {
                _selecting = true;
                _selectionAnchor = TimeAt(e.X);
                // The range starts empty at the anchor, so nothing is drawn until the mouse moves.
                SetSelectionRange(_selectionAnchor, _selectionAnchor);
                return;
            }
            DraggingMouse = true;
            // Dragging moves the cursor live, but CursorMoved waits for the release, so listeners
            // are told once.
            PlayTime = TimeAt(e.X);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            _mousePosition = e.Location;
            if (_selecting)
            {
                DateTime time = TimeAt(e.X);
                // The anchor and the current time are put in order, so the start is never after
                // the end whichever way the mouse moves.
                SetSelectionRange(time < _selectionAnchor ? time : _selectionAnchor, time < _selectionAnchor ? _selectionAnchor : time);
            }
            else if (DraggingMouse)
            {
                PlayTime = TimeAt(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _mousePosition = e.Location;
            if (_selecting)
            {
                // Ending a selection neither moves the play cursor nor raises CursorMoved.
                _selecting = false;
                return;
            }
            if (!DraggingMouse) return;
            DraggingMouse = false;
            PlayTime = TimeAt(e.X);
            if (CursorMoved != null) CursorMoved(this, EventArgs.Empty);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (MouseDisabled) return;
            if (TimelineDoubleClicked != null) TimelineDoubleClicked(TimeAt(e.X));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackgroundColor);
            // Only the background is drawn when there is no width or no duration, since XAt
            // divides by the duration.
            if (Width <= 0 || _duration.Ticks <= 0) return;

            // Clips: motion/alarm/event in their colours, continuous recording in green.
            foreach (TrackClipTimeLine clip in _trackClips)
            {
                // Clamping keeps the bar inside the control, the check below skips clips wholly
                // outside the window, and Math.Max keeps a very short clip at least one pixel
                // wide.
                int x1 = Math.Max(0, XAt(clip.StartTime));
                int x2 = Math.Min(Width, XAt(clip.EndTime));
                if (x2 < 0 || x1 > Width) continue;
                using (Brush brush = new SolidBrush(ClipColor(clip.Type)))
                    g.FillRectangle(brush, x1, Height / 2, Math.Max(1, x2 - x1), Height / 2);
            }

            // Grid lines with labels, about one every 100 pixels.
            long step = Math.Max(TimeSpan.TicksPerSecond, _duration.Ticks * 100 / Math.Max(1, Width));
            // step is the length of time per 100 pixels, at least one second: one hour over 600
            // pixels gives ten minutes. The first line is the next multiple of step after
            // _startTime, counted from tick zero, so ten-minute steps fall on whole ten-minute
            // marks.
            DateTime tick = new DateTime(_startTime.Ticks - _startTime.Ticks % step + step);
            using (Pen pen = new Pen(GridlineColor))
            using (Brush text = new SolidBrush(ForeColor == Color.Empty ? Color.White : ForeColor))
            {
                for (; tick < EndTime; tick = tick.AddTicks(step))
                {
                    int x = XAt(tick);
                    g.DrawLine(pen, x, 0, x, Height / 2);
                    // Dates replace clock times once the window is longer than two days.
                    g.DrawString(tick.ToString(_duration.TotalDays > 2 ? "MM-dd" : "HH:mm:ss"), Font, text, x + 2, 0);
                }
            }

            if (DrawSelectionCursor && SelectionDuration > TimeSpan.Zero)
            {
                // The selection covers the full height on top of the clips and grid, in
                // SelectionColor, which is semi-transparent by default.
                int x1 = XAt(SelectionStartTime), x2 = XAt(SelectionEndTime);
                using (Brush brush = new SolidBrush(SelectionColor))
                    g.FillRectangle(brush, x1, 0, Math.Max(1, x2 - x1), Height);
            }

            // Rebuilt on every paint so that hit testing uses the rectangles actually drawn; each
            // 8 by 10 marker is centred on its timestamp at the bottom edge.
            _bookmarks.Clear();
            foreach (BookmarkInfo bookmark in SortedBookmarks())
            {
                Rectangle area = new Rectangle(XAt(bookmark.Timestamp) - 4, Height - 10, 8, 10);
                _bookmarks[bookmark] = area;
                g.FillRectangle(Brushes.Gold, area);
            }

            // The play cursor and centre line are drawn last so they stay on top of everything
            // else.
            if (DrawCursors && _playTime > DateTime.MinValue)
                g.DrawLine(Pens.Red, XAt(_playTime), 0, XAt(_playTime), Height);
            if (DrawCenterLine)
                g.DrawLine(Pens.White, Width / 2, 0, Width / 2, Height);
        }

        private static Color ClipColor(NotificationType type)
        {
            // Chosen by the text of the enum name: a name containing Motion gives gold, Alarm
            // gives red, and every other value gives sea green.
            string name = type.ToString();
            if (name.Contains("Motion")) return Color.Gold;
            if (name.Contains("Alarm")) return Color.Red;
            return Color.SeaGreen;
        }

        #endregion
    }
}
