// Stand-in for the device layer FenvoBex.Hal's PosMode (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum PosMode
    {
        Disabled,
        InBand,
        OutOfBand,
        Continuous,
        Event,
        PositionMode,
    }
}
