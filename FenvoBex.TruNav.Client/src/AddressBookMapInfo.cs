using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a map from an address book import with the error message for that map.
    /// </summary>
    public class AddressBookMapInfo
    {
        public Map MapImport;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="map">Imported map</param>
        /// <param name="errorMessage">Error message for the imported map</param>
        public AddressBookMapInfo(Map map, string errorMessage)
        {
            this.MapImport = map;
            this.ErrorMessage = errorMessage;
        }
    }
}
