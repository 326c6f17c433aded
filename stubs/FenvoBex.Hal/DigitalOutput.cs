// Stand-in for the device layer FenvoBex.Hal's DigitalOutput: an alarm output (relay) of a device.
namespace FenvoBex.Hal
{
    public class DigitalOutput
    {
        public int Number { get; set; }
        public int Slot { get; set; }
        public int CameraSlot { get; set; }
        public string Title { get; set; }
        public bool IsTriggered { get; set; }
        public string AlarmType { get; set; }
    }
}
