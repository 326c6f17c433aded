using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs an access control panel folder from an address book import with the error message for
    /// that folder.
    /// </summary>
    public class AddressBookAccessControlPanelFolderInfo
    {
        public AccessControlPanelFolder ControlPanelFolder;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="panelFolder">Imported AccessControlPanelFolder object</param>
        /// <param name="errorMessage">Error message for the imported panel folder</param>
        public AddressBookAccessControlPanelFolderInfo(AccessControlPanelFolder panelFolder, string errorMessage)
        {
            this.ControlPanelFolder = panelFolder;
            this.ErrorMessage = errorMessage;
        }
    }
}
