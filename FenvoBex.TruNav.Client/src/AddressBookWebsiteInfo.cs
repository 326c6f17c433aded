using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a website from an address book import with the error message for that website.
    /// </summary>
    public class AddressBookWebsiteInfo
    {
        public Website website;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="web">Imported website record</param>
        /// <param name="errorMessage">Error message for the imported website</param>
        public AddressBookWebsiteInfo(Website web, string errorMessage)
        {
            this.website = web;
            this.ErrorMessage = errorMessage;
        }
    }
}
