// Stand-in for the device layer FenvoBex.Hal's DeviceTypeConverter: the text of a device type as shown and stored, and back.
namespace FenvoBex.Hal
{
    public static class DeviceTypeConverter
    {
        public static string GetDisplayText(DeviceType value)
        {
            return EnumText.GetDisplayText(value);
        }

        public static DeviceType GetDeviceType(string text)
        {
            return EnumText.Parse(text, DeviceType.Unknown);
        }
    }
}
