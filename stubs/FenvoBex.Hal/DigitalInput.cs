// Stand-in for the device layer FenvoBex.Hal's DigitalInput: an alarm input of a device.
namespace FenvoBex.Hal
{
    public class DigitalInput
    {
        public int Number { get; set; }
        public string Title { get; set; }
    }
}
