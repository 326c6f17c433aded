using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs a logical view folder from an address book import with the error message for that
    /// folder.
    /// </summary>
    public class AddressBookLogicalViewFolderInfo
    {
        public LogicalViewFolder ViewFolder;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="viewFolder">Imported logical view folder</param>
        /// <param name="errorMessage">Error message for the imported logical view folder</param>
        public AddressBookLogicalViewFolderInfo(LogicalViewFolder viewFolder, string errorMessage)
        {
            this.ViewFolder = viewFolder;
            this.ErrorMessage = errorMessage;
        }
    }
}
