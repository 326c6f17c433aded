// Stand-in for SlimDX DirectInput's device enumeration flags.
namespace SlimDX.DirectInput
{
    public enum DeviceEnumerationFlags
    {
        AttachedOnly
    }
}
