using System.Collections.Generic;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Holds an imported logical view, its error message, and the Ids of the cameras it contains.
    /// The list is stored as the same reference that was passed in.
    /// </summary>
    public class AddressBookLogicalViewInfo
    {
        public LogicalView View;
        public string ErrorMessage;
        public List<int> CameraIdList;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="view">Imported logical view</param>
        /// <param name="cameraIds">cameras included in the logical view</param>
        /// <param name="errorMessage">Error message for the imported logical view</param>
        public AddressBookLogicalViewInfo(LogicalView view, List<int> cameraIds, string errorMessage)
        {
            this.View = view;
            this.ErrorMessage = errorMessage;
            this.CameraIdList = cameraIds;
        }
    }
}
