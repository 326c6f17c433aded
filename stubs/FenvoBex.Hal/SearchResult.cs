// Stand-in for the device layer FenvoBex.Hal's SearchResult: one recorded range a device holds.
using System;

namespace FenvoBex.Hal
{
    public class SearchResult
    {
        public int CameraNumber { get; set; }
        public NotificationType Type { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
