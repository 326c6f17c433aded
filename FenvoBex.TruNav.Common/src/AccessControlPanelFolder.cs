using System.Collections.Generic;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Folder tree node; an Id of -1 means unsaved, and a null Parent means top level.
    /// </summary>
    public class AccessControlPanelFolder
    {
        bool _hasPermissions;

        public int Id = -1;
		public AccessControlPanelFolder Parent;
        public string Title;
        public List<AccessControlPanel> Panels = new List<AccessControlPanel>();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AccessControlPanelFolder()
        {
        }

        /// <summary>
        /// Constructor to only copy fields needed for a reference - because of AccessControlPanelFolder () has circular references we cannot serialize it across the LAN.
        /// </summary>
        public AccessControlPanelFolder(AccessControlPanelFolder acpFolder)
        {
            // Only Id, Title and the parent's Id are copied; Panels stays empty, so the copy has
            // no back references.
            Id = acpFolder.Id;
            Title = acpFolder.Title;
            Parent = new AccessControlPanelFolder();
            // A parent of -1 stands for a root folder.
            Parent.Id = acpFolder.Parent != null ? acpFolder.Parent.Id : -1;
        }

        /// <summary>
        /// Indicates if the username used to connect to Coordinator has permissions to connect and view this specific AccessControlPanelFolder
        /// </summary>
        public bool HasPermissions { get { return _hasPermissions; } set { _hasPermissions = value; } }
    }
}
