using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a map folder from an address book import with the error message for that folder.
    /// </summary>
    public class AddressBookMapFolderInfo
    {
        public MapFolder MapFolder;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="mFolder">Imported map folder</param>
        /// <param name="errorMessage">Error message for the imported map folder</param>
        public AddressBookMapFolderInfo(MapFolder mFolder, string errorMessage)
        {
            this.MapFolder = mFolder;
            this.ErrorMessage = errorMessage;
        }
    }
}
