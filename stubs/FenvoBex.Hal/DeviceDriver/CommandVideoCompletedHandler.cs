// Stand-in for the device layer FenvoBex.Hal.DeviceDriver's CommandVideoCompletedHandler: a video command (export, stop) finished.
namespace FenvoBex.Hal.DeviceDriver
{
    public delegate void CommandVideoCompletedHandler(Video video, Command command);
}
