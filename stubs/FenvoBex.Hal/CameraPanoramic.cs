// Stand-in for the device layer FenvoBex.Hal's CameraPanoramic: a fisheye camera attached to a recorder.
namespace FenvoBex.Hal
{
    public class CameraPanoramic : Device
    {
        public Device ParentDevice { get; set; }
    }
}
