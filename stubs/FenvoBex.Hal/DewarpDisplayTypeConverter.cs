// Stand-in for the device layer FenvoBex.Hal's DewarpDisplayTypeConverter: the text of a dewarp display type as shown and stored, and back.
namespace FenvoBex.Hal
{
    public static class DewarpDisplayTypeConverter
    {
        public static string GetDisplayText(DewarpDisplayType value)
        {
            return EnumText.GetDisplayText(value);
        }

        public static DewarpDisplayType GetDewarpDisplayType(string text)
        {
            return EnumText.Parse(text, DewarpDisplayType.None);
        }
    }
}
