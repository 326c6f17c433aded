// Stand-in for the device layer FenvoBex.Hal's DewarpMountType (the maker's library is not available): the members the code names.

namespace FenvoBex.Hal
{
    public enum DewarpMountType
    {
        Ceiling,
        Desktop,
        Wall,
    }
}
