/*
 * Row linking a camera id to a view, with separate ViewId and LogicalViewId fields.
 */
namespace FenvoBex.TruNav.Common
{
    public class LogicalViewCamera
    {
        public int ViewId;
        public int CameraId;
        public int LogicalViewId;
    }
}
