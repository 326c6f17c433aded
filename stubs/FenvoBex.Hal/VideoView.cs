// Stand-in for the device layer FenvoBex.Hal's VideoView: a dewarped view of a panoramic camera's video.
using System.Drawing;

namespace FenvoBex.Hal
{
    public class VideoView : Video
    {
        public VideoView()
        {
        }

        public VideoView(Camera camera)
            : base(camera)
        {
        }

        public DewarpDisplayType DisplayType { get; set; }
        public DewarpMountType MountType { get; set; }
        public PointF Position { get; set; }
        public bool IsDewarpStream { get; set; }
        public Video Parent { get; set; }

        public bool IsDewarpEnabled
        {
            get { return IsDewarpStream && DisplayType != DewarpDisplayType.None; }
        }
    }
}
