// Stand-in for the device layer FenvoBex.Hal's Encoder: a video encoder attached to a recorder.
namespace FenvoBex.Hal
{
    public class Encoder : Device
    {
        public Device ParentDevice { get; set; }
    }
}
