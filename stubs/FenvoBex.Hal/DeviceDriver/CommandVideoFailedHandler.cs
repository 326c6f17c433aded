// Stand-in for the device layer FenvoBex.Hal.DeviceDriver's CommandVideoFailedHandler: a video command (export, stop) failed.
namespace FenvoBex.Hal.DeviceDriver
{
    public delegate void CommandVideoFailedHandler(Video video, Command command, string errorMessage);
}
