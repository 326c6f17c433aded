using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a website folder from an address book import with the error message for that folder.
    /// </summary>
    public class AddressBookWebsiteFolderInfo
    {
        public WebsiteFolder websiteFolder;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="webFolder">Imported website folder record</param>
        /// <param name="errorMessage">Error message for the imported website folder</param>
        public AddressBookWebsiteFolderInfo(WebsiteFolder webFolder, string errorMessage)
        {
            this.websiteFolder = webFolder;
            this.ErrorMessage = errorMessage;
        }
    }
}
