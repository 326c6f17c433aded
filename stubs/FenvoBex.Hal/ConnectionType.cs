// Stand-in for the device layer FenvoBex.Hal's ConnectionType (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum ConnectionType
    {
        ControlAndCommand,
        Live,
        Playback,
        ReadProductAndVideoInformation,
        ReadProductUpgradeAndVideoInformation,
        SoftwareUpgrade,
    }
}
