// Stand-in for the device layer FenvoBex.Hal's BookmarkInfo: a marked moment in a video.
using System;

namespace FenvoBex.Hal
{
    public class BookmarkInfo
    {
        public string Title { get; set; }
        public string Notes { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
