using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Pairs an access control panel from an address book import with the error message for that
    /// panel.
    /// </summary>
    public class AddressBookAccessControlPanelInfo
    {
        public AccessControlPanel ControlPanel;
        public string ErrorMessage;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="panel">Imported AccessControlPanel object</param>
        /// <param name="errorMessage">Error message for the imported panel</param>
        public AddressBookAccessControlPanelInfo(AccessControlPanel panel, string errorMessage)
        {
            this.ControlPanel = panel;
            this.ErrorMessage = errorMessage;
        }
    }
}
