/*
 * Exposes each access control panel action in the tree as a public event, paired with a private
 * Fire method that other Navigator code calls, such as the panel context-menu click handlers. Each
 * Fire method reads the event into a local and returns a default when nothing is subscribed.
 * Otherwise it invokes the handlers with the tree node and, where the signature has one, the
 * panel, door or proposed name. The permission events default to false, so dragging doors, editing
 * panel titles and rearranging panels are refused until a subscriber allows them. The rename event
 * defaults to keeping the proposed name.
 */
using Common = FenvoBex.TruNav.Common;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        #region AccessControlPanel

        /// <summary>
        /// Void events like this one ignore any result from subscribers, so each handler in the
        /// invocation list simply runs in turn with the node.
        /// </summary>
        public event NodeHandler AccessControlPanelProperties;
        private void FireAccessControlPanelProperties(TreeNode node)
        {
            // The delegate is copied first so that a subscriber removed on another thread between
            // the null check and the call cannot leave the invocation working on a null event
            // field.
            var ev = AccessControlPanelProperties;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelConfigure;
        private void FireAccessControlPanelConfigure(TreeNode node)
        {
            var ev = AccessControlPanelConfigure;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event BoolNodeAccessControlDoorHandler AccessControlDoorDraggingAllowed;
        /// <summary>
        /// Returns false when nobody is subscribed, so a door cannot be dragged unless some handler
        /// explicitly answers true.
        /// </summary>
        private bool FireAccessControlDoorDraggingAllowed(TreeNode node, Common.AccessControlDoor door)
        {
            var ev = AccessControlDoorDraggingAllowed;
            if (ev == null)
            {
                return false;
            }

            // With several subscribers, a delegate call returns only the last handler's result,
            // and earlier answers are discarded.
            return ev(node, door);
        }


        public event BoolNodeAccessControlPanelHandler AccessControlPanelTitleEditingAllowed;
        private bool FireAccessControlPanelTitleEditingAllowed(TreeNode node, Common.AccessControlPanel panel)
        {
            var ev = AccessControlPanelTitleEditingAllowed;
            if (ev == null)
            {
                return false;
            }

            return ev(node, panel);
        }

        public event NodeAccessControlPanelRenameHandler AccessControlPanelTitleEdited;
        /// <summary>
        /// Returns the title the subscribers settle on. With no subscriber, newName comes back
        /// unchanged, so typing 'Lobby' yields 'Lobby'.
        /// </summary>
        private string FireAccessControlPanelTitleEdited(TreeNode node, Common.AccessControlPanel panel, string newName)
        {
            var ev = AccessControlPanelTitleEdited;
            if (ev == null)
            {
                return newName;
            }

            return ev(node, panel, newName);
        }

        public event NodeHandler AccessControlPanelDeletePanel;
        private void FireAccessControlPanelDeletePanel(TreeNode node)
        {
            var ev = AccessControlPanelDeletePanel;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelUnlockAllDoors;
        private void FireAccessControlPanelUnlockAllDoors(TreeNode node)
        {
            var ev = AccessControlPanelUnlockAllDoors;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelLockOutAllDoors;
        private void FireAccessControlPanelLockOutAllDoors(TreeNode node)
        {
            var ev = AccessControlPanelLockOutAllDoors;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelReinstateAllDoors;
        private void FireAccessControlPanelReinstateAllDoors(TreeNode node)
        {
            var ev = AccessControlPanelReinstateAllDoors;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeAccessControlPanelHandler AccessControlPanelMoved;
        private void FireAccessControlPanelMoved(TreeNode node, Common.AccessControlPanel panel)
        {
            var ev = AccessControlPanelMoved;
            if (ev == null)
            {
                return;
            }

            ev(node, panel);
        }

        public event BoolNodeAccessControlPanelHandler AccessControlPanelRearrangingAllowed;
        /// <summary>
        /// Follows the same default-deny rule as the other bool events: without a subscriber,
        /// panels cannot be reordered in the tree.
        /// </summary>
        private bool FireAccessControlPanelRearrangingAllowed(TreeNode node, Common.AccessControlPanel panel)
        {
            var ev = AccessControlPanelRearrangingAllowed;
            if (ev == null)
            {
                return false;
            }

            return ev(node, panel);
        }

        public event NodeAccessControlPanelHandler AccessControlPanelSelected;
        private void FireAccessControlPanelSelected(TreeNode node, Common.AccessControlPanel panel)
        {
            var ev = AccessControlPanelSelected;
            if (ev == null)
            {
                return;
            }

            ev(node, panel);
        }

        public event NodeHandler AccessControlPanelConnect;
        private void FireAccessControlPanelConnect(TreeNode node)
        {
            var ev = AccessControlPanelConnect;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeAccessControlPanelHandler AccessControlPanelRecentActivity;
        private void FireAccessControlPanelRecentActivity(TreeNode node, Common.AccessControlPanel panel)
        {
            var ev = AccessControlPanelRecentActivity;
            if (ev == null)
            {
                return;
            }

            ev(node, panel);
        }

        #endregion AccessControlPanel
    }
}
