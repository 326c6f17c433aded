// Stand-in for the device layer FenvoBex.Hal's Command (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum Command
    {
        DeviceConnect,
        RebootDevice,
        VideoExport,
        VideoStop,
    }
}
