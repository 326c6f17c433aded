// Stand-in for the device layer FenvoBex.Hal's DewarpMountTypeConverter: the text of a dewarp mount type as shown and stored, and back.
namespace FenvoBex.Hal
{
    public static class DewarpMountTypeConverter
    {
        public static string GetDisplayText(DewarpMountType value)
        {
            return EnumText.GetDisplayText(value);
        }

        public static DewarpMountType GetDewarpDisplayType(string text)
        {
            return EnumText.Parse(text, DewarpMountType.Ceiling);
        }
    }
}
