/*
 * Holds a server's sync and permission flags. IsSynced starts true and HasPermissions starts false
 * until they are set.
 */
namespace FenvoBex.TruNav.Common
{
    public class Server
    {
        private bool _isSynced = true;
        private bool _hasPermissions;

        public Server()
        {
        }

        public bool HasPermissions
        {
            get { return _hasPermissions; }
            set { _hasPermissions = value; }
        }

        public bool IsSynced
        {
            get { return _isSynced; }
            set { _isSynced = value; }
        }
    }
}
