/*
 * Converts between TemperatureType values and their display names, in both directions.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    public class TemperatureTypeConverter
    {
        public static string GetDisplayText(TemperatureType type)
        {
            switch (type)
            {
                case TemperatureType.Metric:
                    return "Metric";

                case TemperatureType.English:
                    return "English";
            }
            // Any value other than Metric or English yields an empty string.
            return string.Empty;
        }

        public static TemperatureType GeTemperatureDisplayType(string type)
        {
            // Matching ignores case, so "metric" maps to Metric. A null argument throws, and any
            // unrecognised text falls back to English.
            switch (type.ToUpperInvariant())
            {
                case "ENGLISH":
                    return TemperatureType.English;
                case "METRIC":
                    return TemperatureType.Metric;
                default:
                    return TemperatureType.English;
            }
        }
    }
}
