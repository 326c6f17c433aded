/*
 * Tells whether a Windows geographical location id belongs to a fixed list of countries in the
 * Americas. It also wraps kernel32 calls that read the user's location id and a country's display
 * name. IsAmericas makes no native call; it only checks the id against GeoId.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FenvoBex.TruNav.Common
{
    public class WindowsRegion
    {
        /// <summary>
        /// Each member names a country and holds its Windows location id. Only ids listed here
        /// count as the Americas, so adding a country means adding a member with its id.
        /// </summary>
        enum GeoId
        {
            Canada = 39,
            Us = 244,
            Mexico = 166,
            Guatemala = 99,
            Belize = 24,
            Honduras = 106,
            ElSalvador = 72,
            Nicaragua = 182,
            CostaRica = 54,
            Panama = 192,
            Bahamas = 22,
            Cuba = 56,
            CaymanIslands = 307,
            Jamaica = 124,
            Haiti = 103,
            DominicanRepublic = 65,
            TurksAndCaicos = 349,
            PuertoRico = 202,
            BritishVirginIslands = 351,
            UsVirginIslands = 252,
            Anguilla = 300,
            StKittsAndNevis = 207,
            AntiguaAndBarbuda = 2,
            MontSerrat = 332,
            Dominica = 63,
            StLucia = 218,
            StVincentGrenadines = 248,
            Barbados = 18,
            Grenada = 91,
            TrinidadAndTobago = 225,
            Aruba = 302,
            Colombia = 51,
            Venezuela = 249,
            Guyana = 101,
            Suriname = 181,
            Ecuador = 66,
            Brazil = 32,
            Peru = 187,
            Bolivia = 26,
            Paraguay = 185,
            Chile = 46,
            Uruguay = 246,
            Argentina = 11
        }
        
        #region Dll Imports
        [DllImport("kernel32.dll")]
        private static extern int GetUserGeoID(int geoId);

        [DllImport("kernel32.dll")]
        private static extern int GetGeoInfo(
            int geoid, int GeoType,
            StringBuilder lpGeoData, int cchData, int langid);
        
        [DllImport("kernel32.dll")]
        private static extern int GetUserDefaultLCID();
        #endregion 

        #region Methods
        private int GetCurrentGeoId()
        {
            return GetUserGeoID((int)16);
        }

        private string GetGeoName(GeoId geoId)
        {
            // The user's default locale id is passed so that the name comes back in the user's
            // language. The buffer holds at most 50 characters, and if GetGeoInfo writes nothing
            // the method returns an empty string.
            int langid = GetUserDefaultLCID();
            StringBuilder sb = new StringBuilder(50);
            GetGeoInfo((int)geoId, (int)8 /* GeoType-8 is GEO_FRIENDLYNAME */, sb, sb.Capacity, langid);
            return sb.ToString();
        }

        public bool IsAmericas(int geoIdCurrent)
        {
            // Enum.IsDefined compares the raw integer with the member values, so 244 returns true
            // and an id not listed, such as 0, returns false. CoordinatorLicensing passes
            // settings.Rid here, not the result of GetCurrentGeoId.
            return Enum.IsDefined(typeof(GeoId), geoIdCurrent);
        }
        #endregion
    }
}
