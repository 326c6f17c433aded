// Stand-in for the device layer FenvoBex.Hal's LocalFileInfo: a video file on this computer and the time it covers.
using System;

namespace FenvoBex.Hal
{
    public class LocalFileInfo
    {
        public string FileName { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
