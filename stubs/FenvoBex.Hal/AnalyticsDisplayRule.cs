// Stand-in for the device layer FenvoBex.Hal's AnalyticsDisplayRule (the maker's library is not available): the members the code names.

using System;

namespace FenvoBex.Hal
{
    [Flags]
    public enum AnalyticsDisplayRule
    {
        Motion = 1,
        OnDevice = 2,
        ThermalImageryTemperatureOsd = 4,
        Unknown = 8,
        VCA = 16,
        Vca = 32,
        VisualContent = 64,
    }
}
