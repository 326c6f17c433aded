// Stand-in for the device layer FenvoBex.Hal's DewarpDisplayType (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum DewarpDisplayType
    {
        None,
        Panoramic180,
        Panoramic360,
        Quad,
        RegularPtz,
    }
}
