/*
 * Folder node in a tree, linked upward through Parent, with a permission flag.
 */
namespace FenvoBex.TruNav.Common
{
    public class DeviceFolder
    {
        public DeviceFolder Parent;
        public int Id = -1;
        public string Title;
        private bool _hasPermissions;

        public DeviceFolder()
        {
        }

        /// <summary>
        /// Keeps only the parent's Id, or -1 when there is no parent, in a fresh stub, so the copy
        /// never shares the original's ancestor chain. HasPermissions is not copied and stays
        /// false.
        /// </summary>
        public DeviceFolder(DeviceFolder deviceFolder)
        {
            Id = deviceFolder.Id;
            Title = deviceFolder.Title;
            Parent = new DeviceFolder();
            Parent.Id = (deviceFolder.Parent != null) ? deviceFolder.Parent.Id : -1;
        }

        public bool HasPermissions
        {
            get { return _hasPermissions; }
            set { _hasPermissions = value; }
        }
    }
}
