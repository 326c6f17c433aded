// Stand-in for the device layer FenvoBex.Hal's EquipmentType (the maker's library is not available): the members the code names.

namespace FenvoBex.TruNav
{
    public enum EquipmentType
    {
        AccessControl,
        NetworkSwitch,
        Unknown,
        VideoCamera,
        VideoCameraPanoramic,
        VideoDecoder,
        VideoEncoder,
        VideoRecorder,
    }
}
