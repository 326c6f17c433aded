// Stand-in for the device layer FenvoBex.Hal's VideoIndicator (the maker's library is not available): the members the code names.

using System;

namespace FenvoBex.Hal
{
    [Flags]
    public enum VideoIndicator
    {
        Alarm = 1,
        Event = 2,
        Motion = 4,
        Video = 8,
    }
}
