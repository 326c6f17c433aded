// Stand-in for the device layer FenvoBex.Hal's AnalyticsDisplayRule (the maker's library is not available): the members the code names.
// Unknown (none set) means the overlays shown are not known; Vca is another name of VCA.

using System;

namespace FenvoBex.Hal
{
    [Flags]
    public enum AnalyticsDisplayRule
    {
        Unknown = 0,
        Motion = 1,
        OnDevice = 2,
        ThermalImageryTemperatureOsd = 4,
        VCA = 8,
        Vca = VCA,
        VisualContent = 16,
    }
}
