/*
 * Declares the events raised for actions on panel folders in the access control tree, each paired
 * with a private Fire method. The folder context-menu handlers and other Navigator code call these
 * methods. Each Fire method copies its event to a local, returns early or with a default when
 * nothing is subscribed, and otherwise passes the node, the folder or the proposed title to the
 * handlers. Deleting several folders raises one event carrying the whole list of nodes rather than
 * one event per node. Title editing and rearranging are refused by default, and a title edit with
 * no subscriber keeps the typed name.
 */
using Common = FenvoBex.TruNav.Common;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        #region AccessControlPanelFolder

        public event NodeHandler AccessControlPanelFolderAddFolder;
        private void FireAccessControlPanelFolderAddFolder(TreeNode node)
        {
            // Read once into a local so the null check and the invocation see the same delegate
            // even if subscriptions change in between.
            var ev = AccessControlPanelFolderAddFolder;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelFolderAddPanelManually;
        private void FireAccessControlPanelFolderAddPanelManually(TreeNode node)
        {
            var ev = AccessControlPanelFolderAddPanelManually;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelFolderAddPanelViaDiscovery;
        private void FireAccessControlPanelFolderAddPanelViaDiscovery(TreeNode node)
        {
            var ev = AccessControlPanelFolderAddPanelViaDiscovery;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelFolderDeleteFolder;
        private void FireAccessControlPanelFolderDeleteFolder(TreeNode node)
        {
            var ev = AccessControlPanelFolderDeleteFolder;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodesHandler AccessControlPanelFolderDeleteFolders;
        /// <summary>
        /// The list is passed as the same reference the caller holds, so handlers see the caller's
        /// own List. The shown caller passes SelectedNodes.
        /// </summary>
        private void FireAccessControlPanelFolderDeleteFolders(System.Collections.Generic.List<TreeNode> nodes)
        {
            var ev = AccessControlPanelFolderDeleteFolders;
            if (ev == null)
            {
                return;
            }

            ev(nodes);
        }

        public event BoolNodeAccessControlPanelFolderHandler AccessControlPanelFolderTitleEditingAllowed;
        /// <summary>
        /// Defaults to false, so without a subscriber label editing stays off for the folder and
        /// the rename handler returns before BeginEdit.
        /// </summary>
        private bool FireAccessControlPanelFolderTitleEditingAllowed(TreeNode node, Common.AccessControlPanelFolder folder)
        {
            var ev = AccessControlPanelFolderTitleEditingAllowed;
            if (ev == null)
            {
                return false;
            }

            return ev(node, folder);
        }

        public event RenameAccessControlPanelFolderTitleEditedHandler AccessControlPanelFolderTitleEdited;
        /// <summary>
        /// With no subscriber the proposed name is returned unchanged. With several subscribers,
        /// only the last handler's returned string is kept.
        /// </summary>
        private string FireAccessControlPanelFolderTitleEdited(TreeNode node, Common.AccessControlPanelFolder folder, string newName)
        {
            var ev = AccessControlPanelFolderTitleEdited;
            if (ev == null)
            {
                return newName;
            }

            return ev(node, folder, newName);
        }

        public event NodeHandler AccessControlPanelFolderLockOutAllDoors;
        private void FireAccessControlPanelFolderLockOutAllDoors(TreeNode node)
        {
            var ev = AccessControlPanelFolderLockOutAllDoors;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeHandler AccessControlPanelFolderReinstateAllDoors;
        private void FireAccessControlPanelFolderReinstateAllDoors(TreeNode node)
        {
            var ev = AccessControlPanelFolderReinstateAllDoors;
            if (ev == null)
            {
                return;
            }

            ev(node);
        }

        public event NodeAccessControlPanelFolderHandler AccessControlPanelFolderMoved;
        private void FireAccessControlPanelFolderMoved(TreeNode node, Common.AccessControlPanelFolder panelFolder)
        {
            var ev = AccessControlPanelFolderMoved;
            if (ev == null)
            {
                return;
            }

            ev(node, panelFolder);
        }

        public event NodeAccessControlPanelFolderHandler AccsessControlPanelFolderNodeSelected;
        private void FireAccsessControlPanelFolderNodeSelected(TreeNode node, Common.AccessControlPanelFolder panelFolder)
        {
            var ev = AccsessControlPanelFolderNodeSelected;
            if (ev == null)
            {
                return;
            }

            ev(node, panelFolder);
        }

        public event BoolNodeAccessControlPanelFolderHandler AccessControlPanelFolderRearrangingAllowed;
        /// <summary>
        /// Defaults to false, so folders cannot be reordered unless some handler answers true.
        /// </summary>
        private bool FireAccessControlPanelFolderRearrangingAllowed(TreeNode node, Common.AccessControlPanelFolder panelFolder)
        {
            var ev = AccessControlPanelFolderRearrangingAllowed;
            if (ev == null)
            {
                return false;
            }

            return ev(node, panelFolder);
        }

        #endregion AccessControlPanelFolder
    }
}
