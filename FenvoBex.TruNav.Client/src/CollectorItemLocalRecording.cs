/*
 * Represents a collector entry for a recording made on this PC. Its end time stays at
 * DateTime.MinValue until LocalRecordingStopped supplies the real one. The bottom label shows the
 * start time followed by " ..." while recording, and by the end time once stopped. The collector
 * orders and dates the entry by its start time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A recording made on this PC; it is complete once the recording has stopped.
    /// </summary>
    public class CollectorItemLocalRecording : CollectorItem
    {
        private Label labelTime;

        /// <summary>
        /// Used for a recording that is still running: the end time is MinValue and the file size
        /// is 0.
        /// </summary>
        public CollectorItemLocalRecording(string title, Video video, Image thumbnail, DateTime startTime, string fileName)
            : this(title, video, thumbnail, startTime, DateTime.MinValue, fileName, 0)
        {
        }

        public CollectorItemLocalRecording(string title, Video video, Image thumbnail, DateTime startTime, DateTime endTime, string fileName, long fileSize)
            : base(title, video, thumbnail)
        {
            Filename = fileName;
            FileSize = fileSize;
            labelTime = new Label { Dock = DockStyle.Bottom, Height = 16 };
            Controls.Add(labelTime);
            StartTime = startTime;
            EndTime = endTime;
            // ShowTime reads both StartTime and EndTime, so it has to run after both have been
            // assigned.
            ShowTime();
        }

        public string Filename { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; private set; }

        public bool IsComplete
        {
            // DateTime.MinValue acts as the "still recording" marker, so a recording given a real
            // end time in the seven-argument constructor counts as complete immediately.
            get { return EndTime != DateTime.MinValue; }
        }

        public void LocalRecordingStopped(DateTime endTime)
        {
            EndTime = endTime;
            ShowTime();
        }

        private void ShowTime()
        {
            // Joins the start, formatted by the base class's GetFormattedDateTime, with either " -
            // " and the end as a long time string, or " ..." while the recording is incomplete.
            labelTime.Text = GetFormattedDateTime(StartTime) + (IsComplete ? " - " + EndTime.ToLongTimeString() : " ...");
        }

        public override DateTime GetTimestamp()
        {
            return StartTime;
        }
    }
}
