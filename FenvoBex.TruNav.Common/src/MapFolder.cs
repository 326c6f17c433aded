namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Map folder; an Id of -1 means unsaved and a null Parent means root.
    /// </summary>
    public class MapFolder
    {
        bool _hasPermissions;
        public int Id = -1;
        public MapFolder Parent;
        public string Title;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public MapFolder()		
        {
        }

        /// <summary>
        /// Constructor to only copy fields needed for a reference - because of MapFolder () has circular references we cannot serialize it across the LAN.
		/// </summary>
        public MapFolder(MapFolder mapFolder)		
        {
            Id = mapFolder.Id;
            Title = mapFolder.Title;
            // Only the parent's Id is kept, which cuts the chain of back references; a missing
            // parent becomes -1.
            Parent = new MapFolder();
            Parent.Id = mapFolder.Parent != null ? mapFolder.Parent.Id : -1;
        }

        /// <summary>
        /// Indicates if the username used to connect to Coordinator has permissions to connect and view this specific MapFolder
        /// </summary>
        public bool HasPermissions { get { return _hasPermissions; } set { _hasPermissions = value; } }
    }
}
