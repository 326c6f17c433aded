// Part of the FenvoBex.Hal stand-in: the display text of an enum member (its name split into words)
// and the member a display text or a name stands for, for the converters.
using System;
using System.Text.RegularExpressions;

namespace FenvoBex.Hal
{
    internal static class EnumText
    {
        public static string GetDisplayText(Enum value)
        {
            return Regex.Replace(value.ToString(), "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        public static T Parse<T>(string text, T fallback) where T : struct
        {
            T value;
            if (text != null && Enum.TryParse(text.Replace(" ", string.Empty), true, out value) && Enum.IsDefined(typeof(T), value))
            {
                return value;
            }
            return fallback;
        }
    }
}
