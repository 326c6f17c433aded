/*
 * Converts EquipmentManufacturer values to text and back. GetDisplayText yields vendor-styled
 * names such as "ACTi" or "IQinVision". GetEquipmentManufacturer matches text case-insensitively
 * by upper-casing it first, so every display name produced here parses back to the same value.
 * Values without a display name fall back to "<unknown vendor>", which in turn parses to Unknown.
 */
using System;
using System.Net.NetworkInformation;
using FenvoBex.TruNav.Client;

namespace FenvoBex.TruNav.Client
{
    public class EquipmentManufacturerConverter
    {

        /// <summary>
        /// A new enum member needs a case here and a matching upper-case key in
        /// GetEquipmentManufacturer; otherwise it shows as "&lt;unknown vendor&gt;" and its name
        /// parses to Unknown.
        /// </summary>
        public static string GetDisplayText(EquipmentManufacturer type)
        {
            switch (type)
            {
                case EquipmentManufacturer.Acti:
                    return "ACTi";
                case EquipmentManufacturer.ArecontVision:
                    return "Arecont Vision";
                case EquipmentManufacturer.Axis:
                    return "Axis";
                case EquipmentManufacturer.Bosch:
                    return "Bosch";
                case EquipmentManufacturer.Baxall:
                    return "Baxall";
                case EquipmentManufacturer.Dynacolor:
                    return "Dynacolor";
                case EquipmentManufacturer.Everfocus:
                    return "Everfocus";
                case EquipmentManufacturer.Ge:
                    return "GE";
                case EquipmentManufacturer.Hikvision:
                    return "Hikvision";
                case EquipmentManufacturer.Ifs:
                    return "IFS";
                case EquipmentManufacturer.Infinova:
                    return "Infinova";
                case EquipmentManufacturer.Lorreria:
                    return "Lorreria";
                case EquipmentManufacturer.IqInvision:
                    return "IQinVision";
                case EquipmentManufacturer.Lenel:
                    return "Lenel";
                case EquipmentManufacturer.Lumenera:
                    return "Lumenera";
                case EquipmentManufacturer.Mobotix:
                    return "Mobotix";
                case EquipmentManufacturer.Jvc:
                    return "JVC";
                case EquipmentManufacturer.Onvif:
                    return "Onvif";
                case EquipmentManufacturer.Panasonic:
                    return "Panasonic";
                case EquipmentManufacturer.Planet:
                    return "Planet";
                case EquipmentManufacturer.Psia:
                    return "PSIA";
                case EquipmentManufacturer.Samsung:
                    return "Samsung";
                case EquipmentManufacturer.Toshiba:
                    return "Toshiba";
                case EquipmentManufacturer.Sony:
                    return "Sony";
                case EquipmentManufacturer.Vivotek:
                    return "Vivotek";

                // Reached by Unknown, by any member not listed, and by integers cast to the enum
                // that match no member.
                default:
                    return "<unknown vendor>";
            }
        }

        /// <summary>
        /// Upper-cases with the invariant culture so the match does not depend on the current
        /// locale: "axis", "Axis" and "AXIS" all give Axis. Surrounding spaces are not trimmed, so
        /// " Axis" gives Unknown, and a null argument throws NullReferenceException.
        /// </summary>
        public static EquipmentManufacturer GetEquipmentManufacturer(string type)
        {
            // Every key here must stay upper-case, because the input is upper-cased before it is
            // compared.
            switch (type.ToUpperInvariant())
            {
                case "ACTI":
                    return EquipmentManufacturer.Acti;
                case "ARECONTVISION":
                    return EquipmentManufacturer.ArecontVision;
                // Both the joined and the spaced spelling are accepted; the spaced one is what
                // GetDisplayText returns.
                case "ARECONT VISION":
                    return EquipmentManufacturer.ArecontVision;
                case "AXIS":
                    return EquipmentManufacturer.Axis;
                case "BAXALL":
                    return EquipmentManufacturer.Baxall;
                case "BOSCH":
                    return EquipmentManufacturer.Bosch;
                case "DYNACOLOR":
                    return EquipmentManufacturer.Dynacolor;
                case "EVERFOCUS":
                    return EquipmentManufacturer.Everfocus;
                case "GE":
                    return EquipmentManufacturer.Ge;
                case "HIKVISION":
                    return EquipmentManufacturer.Hikvision;
                case "IFS":
                    return EquipmentManufacturer.Ifs;
                case "INFINOVA":
                    return EquipmentManufacturer.Infinova;
                case "LORRERIA":
                    return EquipmentManufacturer.Lorreria;
                case "IQINVISION":
                    return EquipmentManufacturer.IqInvision;
                case "JVC":
                    return EquipmentManufacturer.Jvc;
                case "LENEL":
                    return EquipmentManufacturer.Lenel;
                case "LUMENERA":
                    return EquipmentManufacturer.Lumenera;
                case "MOBOTIX":
                    return EquipmentManufacturer.Mobotix;
                case "ONVIF":
                    return EquipmentManufacturer.Onvif;
                case "PANASONIC":
                    return EquipmentManufacturer.Panasonic;
                case "PLANET":
                    return EquipmentManufacturer.Planet;
                case "PSIA":
                    return EquipmentManufacturer.Psia;
                case "SAMSUNG":
                    return EquipmentManufacturer.Samsung;
                case "SONY":
                    return EquipmentManufacturer.Sony;
                case "TOSHIBA":
                    return EquipmentManufacturer.Toshiba;
                case "VIVOTEK":
                    return EquipmentManufacturer.Vivotek;

                // Unrecognised text maps to Unknown instead of throwing, so callers have to check
                // for that value.
                default:
                    return EquipmentManufacturer.Unknown;
            }
        }
    }
}
