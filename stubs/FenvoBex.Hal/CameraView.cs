// Stand-in for the device layer FenvoBex.Hal's CameraView: a channel of a panoramic camera.
namespace FenvoBex.Hal
{
    public class CameraView : Camera
    {
        public CameraPanoramic PanoramicCamera { get; set; }
    }
}
