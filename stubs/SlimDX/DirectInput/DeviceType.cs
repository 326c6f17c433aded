// Stand-in for SlimDX DirectInput's device type.
namespace SlimDX.DirectInput
{
    public enum DeviceType
    {
        Joystick
    }
}
