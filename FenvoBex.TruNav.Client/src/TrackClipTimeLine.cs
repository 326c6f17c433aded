using System;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One recorded span drawn on the timeline, coloured by its recording type.
    /// </summary>
    public class TrackClipTimeLine
    {
        public TrackClipTimeLine(NotificationType type, DateTime startTime, DateTime endTime)
        {
            Type = type;
            StartTime = startTime;
            EndTime = endTime;
        }

        public NotificationType Type { get; private set; }
        public DateTime StartTime { get; private set; }
        public DateTime EndTime { get; private set; }
    }
}
