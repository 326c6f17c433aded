/*
 * Describes a recorder clip queued in the collector for export. At construction it captures what
 * the export needs: the time range, the estimated size, whether the stream is the alternate one
 * and, for a dewarped VideoView, its display type, mount and position. All of these are read-only
 * after construction except Bookmarks, which callers assign. As with local recordings, the label
 * shows the range and GetTimestamp returns the start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A recorder video clip (camera, start, end) waiting in the collector to be exported.
    /// </summary>
    public class CollectorItemVideoClip : CollectorItem
    {
        private Label labelTime;

        public CollectorItemVideoClip(string title, Video video, Image thumbnail, DateTime startTime, DateTime endTime, long estimatedFileSize, bool isSafeToRemove)
            : base(title, video, thumbnail)
        {
            StartTime = startTime;
            EndTime = endTime;
            FileSize = estimatedFileSize;
            IsSafeToRemove = isSafeToRemove;
            IsAlternateStream = video.IsAlternateStream;
            // Only a VideoView carries dewarp settings. For any other Video, IsDewarpedStream
            // stays false and the dewarp properties keep their default values.
            VideoView view = video as VideoView;
            if (view != null && view.IsDewarpStream)
            {
                IsDewarpedStream = true;
                DewarpDisplayType = view.DisplayType;
                DewarpMountingType = view.MountType;
                DewarpPosition = view.Position;
            }
            // The label text is built once here; that is enough because the start and end times
            // cannot change after construction.
            labelTime = new Label { Dock = DockStyle.Bottom, Height = 16, Text = GetFormattedDateTime(startTime) + " - " + endTime.ToLongTimeString() };
            Controls.Add(labelTime);
        }

        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
        public bool IsSafeToRemove { get; private set; }
        public bool IsAlternateStream { get; private set; }
        public bool IsDewarpedStream { get; private set; }
        public DewarpDisplayType DewarpDisplayType { get; private set; }
        public DewarpMountType DewarpMountingType { get; private set; }
        public PointF DewarpPosition { get; private set; }
        /// <summary>
        /// Stays null until a caller assigns it.
        /// </summary>
        public List<BookmarkInfo> Bookmarks { get; set; }

        public override DateTime GetTimestamp()
        {
            return StartTime;
        }
    }
}
