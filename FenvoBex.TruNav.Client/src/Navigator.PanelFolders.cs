/*
 * Keeps the panel-folder nodes of the tree in step with folder objects: it adds a node per folder,
 * finds folder nodes by object or Id, deletes them, and renames and moves them when a folder
 * changes. Lookups match by the folder's Id, either by scanning AllNodes or by a depth-first walk
 * from treeNodeAccessControlPanels. AccessControlPanelFolderUpdate uses GetIndexOf to place a
 * moved folder among its new siblings. It goes before the first panel or non-folder child and
 * after sibling folders whose titles sort earlier. The context-menu handlers at the end forward
 * the selected node, or all selected nodes, to the matching Fire methods.
 */
#region Using Directives

using System.Windows.Forms;
using Common = FenvoBex.TruNav.Common;

#endregion

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        /// <summary>
        /// Builds a node with the folder as Tag and appends it without sorting. A folder with no
        /// Parent, or a call with no parentFolder node, lands directly under the panels root.
        /// Otherwise the node goes under the given parentFolder node, whatever that node's Tag
        /// holds.
        /// </summary>
        public TreeNode AccessControlPanelFolderAdd(TreeNode parentFolder, Common.AccessControlPanelFolder folder)
        {
            var nodeFolder = new TreeNode(folder.Title) { Tag = folder, ImageIndex = ImageIndex.Folder, SelectedImageIndex = ImageIndex.Folder };

            if (folder.Parent == null)
            {
                treeNodeAccessControlPanels.Nodes.Add(nodeFolder);
            }
            else if (parentFolder == null)
            {
                treeNodeAccessControlPanels.Nodes.Add(nodeFolder);
            }
            else
            {
                parentFolder.Nodes.Add(nodeFolder);
            }
            return nodeFolder;
        }

        /// <summary>
        /// Resolves the node by Id and hands it to the node overload, which ignores a null result,
        /// so a folder with no node in the tree is simply skipped.
        /// </summary>
        public void AccessControlPanelFolderDelete(Common.AccessControlPanelFolder folder)
        {
            if (folder == null)
            {
                return;
            }

            var node = FindAccessControlFolderNode(folder);
            AccessControlPanelFolderDelete(node);
        }

        /// <summary>
        /// Removes only folder nodes that hang under some parent. Removing a TreeNode also takes
        /// all of its child folders, panels and doors out of the tree.
        /// </summary>
        public void AccessControlPanelFolderDelete(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (!IsAccessControlPanelFolderNode(node))
            {
                return;
            }
            // A node without a parent sits directly in the TreeView's own collection and is left
            // where it is.
            if (node.Parent == null)
            {
                return;
            }

            node.Parent.Nodes.Remove(node);
        }

        /// <summary>
        /// Linear scan over AllNodes that returns the first folder node with the same Id, so a
        /// different folder instance carrying that Id still matches.
        /// </summary>
        public TreeNode FindAccessControlFolderNode(Common.AccessControlPanelFolder folder)
        {
            if (folder == null)
            {
                return null;
            }

            foreach (var node in AllNodes)
            {
                var nodeFolder = node.Tag as Common.AccessControlPanelFolder;
                if (node.Tag == null)
                {
                    continue;
                }
                if (!(node.Tag is Common.AccessControlPanelFolder))
                {
                    continue;
                }

                if (nodeFolder.Id != folder.Id)
                {
                    continue;
                }

                return node;
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first from the panels root and returns null when that root has not been
        /// created yet.
        /// </summary>
        public TreeNode FindAccessControlFolderNode(int panelFolderId)
        {
            return FindAccessControlFolderNode(panelFolderId, treeNodeAccessControlPanels);
        }

        /// <summary>
        /// Checks the node itself before its children and returns the first match in pre-order. If
        /// a folder and its subfolder both carried Id 7, the outer folder would be returned.
        /// </summary>
        public TreeNode FindAccessControlFolderNode(int panelFolderId, TreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            var panelFolder = node.Tag as Common.AccessControlPanelFolder;
            if (panelFolder != null)
            {
                if (panelFolder.Id == panelFolderId)
                {
                    return node;
                }
            }

            foreach (TreeNode child in node.Nodes)
            {
                var nodePanelFolder = FindAccessControlFolderNode(panelFolderId, child);
                if (nodePanelFolder != null)
                {
                    return nodePanelFolder;
                }
            }
            return null;
        }

        public TreeNode AccessControlPanelFolderNodeFind(int acpFolderId)
        {
            return AccessControlPanelFolderNodeFind(acpFolderId, treeNodeAccessControlPanels);
        }

        /// <summary>
        /// Same pre-order walk as FindAccessControlFolderNode(int, TreeNode): the node first, then
        /// each child subtree in order.
        /// </summary>
        private TreeNode AccessControlPanelFolderNodeFind(int acpFolderId, TreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            var panelFolder = node.Tag as Common.AccessControlPanelFolder;
            if (panelFolder != null)
            {
                if (panelFolder.Id == acpFolderId)
                {
                    return node;
                }
            }

            foreach (TreeNode child in node.Nodes)
            {
                var nodePanelFolder = AccessControlPanelFolderNodeFind(acpFolderId, child);
                if (nodePanelFolder != null)
                {
                    return nodePanelFolder;
                }
            }
            return null;
        }

        /// <summary>
        /// Refreshes the text and icon of the folder's node, then moves the node if the folder's
        /// Parent no longer matches the node's current parent. A null folder, or one with no node
        /// in the tree, is ignored.
        /// </summary>
        public void AccessControlPanelFolderUpdate(Common.AccessControlPanelFolder folder)
        {
            if (folder == null)
            {
                return;
            }

            var nodeFolder = this.AccessControlPanelFolderNodeFind(folder.Id);
            if (nodeFolder == null)
            {
                return;
            }

            // The same fixed index is applied to both the normal and the selected icon, whatever
            // the folder's contents.
            int imageIndex = 18;
            nodeFolder.Text = folder.Title;
            nodeFolder.ImageIndex = imageIndex;
            nodeFolder.SelectedImageIndex = imageIndex;

            // stop if folder is on root level and is already on the root level
            if ((folder.Parent == null) && (nodeFolder.Parent == treeNodeAccessControlPanels))
            {
                return;
            }

            // stop if moved folder stays within thy parent folder
            if ((folder.Parent != null) && (folder.Parent == nodeFolder.Parent.Tag as Common.AccessControlPanelFolder))
            {
                return;
            }

            TreeNode oldParentNode = nodeFolder.Parent;
            int oldIndex = nodeFolder.Index;
            // The node is taken out before the target is looked up, so the search never looks
            // inside the moved subtree. A folder assigned to one of its own descendants therefore
            // finds no target and goes back.
            nodeFolder.Parent.Nodes.Remove(nodeFolder);

            // If the parent folder has no node, the node goes back to its old position.
            TreeNode targetNode = (folder.Parent == null) ? (treeNodeAccessControlPanels) : (this.AccessControlPanelFolderNodeFind(folder.Parent.Id));
            if (targetNode == null)
            {
                // Reinserting at oldIndex restores the exact sibling position the node had before
                // the removal.
                oldParentNode.Nodes.Insert(oldIndex, nodeFolder);
                return;
            }

            // For example, the title 'Charlie' among children 'Alpha', 'Delta' and a panel gets
            // index 1 from GetIndexOf.
            int idx = this.GetIndexOf(targetNode, folder);
            if (idx < 0)
            {
                // -1 means there are no children, or every child is a folder that sorts before
                // this one, so appending keeps the order.
                targetNode.Nodes.Add(nodeFolder);
                return;
            }

            targetNode.Nodes.Insert(idx, nodeFolder);
        }

        /// <summary>
        /// Matches by Id, not by reference, over the folder nodes yielded by
        /// AllNodesAccessControlPanelFolder.
        /// </summary>
        public bool ContainsAccessControlPanelFolder(Common.AccessControlPanelFolder acpFolder)
        {
            foreach (var node in AllNodesAccessControlPanelFolder)
            {
                var pf = node.Tag as Common.AccessControlPanelFolder;
                if (pf == null)
                {
                    continue;
                }

                if (pf.Id != acpFolder.Id)
                {
                    continue;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Passing false leaves the node as it is; this method never collapses the node.
        /// </summary>
        public void AccessControlPanelsExpandNode(bool doExpand)
        {
            if (treeNodeAccessControlPanels == null)
            {
                return;
            }

            if (doExpand)
            {
                treeNodeAccessControlPanels.Expand();
            }
        }

        /// <summary>
        /// Returns null both for a null node and for a node whose Tag is not a folder, such as a
        /// panel or door node.
        /// </summary>
        public Common.AccessControlPanelFolder AccessControlPanelFolderGet(TreeNode node)
        {
            if (node == null)
            {
                return null;
            }
            return node.Tag as Common.AccessControlPanelFolder;
        }

        private void accessControlPanelFolderToolStripMenuItemAddPanelManually_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderAddPanelManually(treeView.SelectedNode);
        }

        private void accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderAddPanelViaDiscovery(treeView.SelectedNode);
        }        

        private void accessControlPanelFolderToolStripMenuItemAddFolder_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderAddFolder(treeView.SelectedNode);
        }

        private void accessControlPanelFolderToolStripMenuItemDelete_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderDeleteFolder(treeView.SelectedNode);
        }

        /// <summary>
        /// Works on SelectedNodes rather than treeView.SelectedNode, and raises a single event for
        /// the whole list.
        /// </summary>
        private void accessControlPanelFoldersToolStripMenuItemDelete_Click(object sender, System.EventArgs e)
        {
            if (this.SelectedNodes.Count == 0)
            {
                return;
            }

            this.FireAccessControlPanelFolderDeleteFolders(this.SelectedNodes);            
        }

        /// <summary>
        /// If the selected node is not a folder, the cast yields null and the permission event
        /// still receives it.
        /// </summary>
        private void accessControlPanelFolderToolStripMenuItemRename_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // get AccessControlPanelFolder
            Common.AccessControlPanelFolder panelFolder = treeView.SelectedNode.Tag as Common.AccessControlPanelFolder;

            // request if we may rename
            treeView.LabelEdit = this.FireAccessControlPanelFolderTitleEditingAllowed(treeView.SelectedNode, panelFolder);
            // BeginEdit throws InvalidOperationException while LabelEdit is false, so the
            // permission answer must be stored in LabelEdit before editing starts.
            if (!(treeView.LabelEdit))
            {
                return;
            }

            treeView.SelectedNode.BeginEdit();
        }

        private void accessControlPanelFolderToolStripMenuItemLockoutAll_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderLockOutAllDoors(treeView.SelectedNode);
        }

        private void accessControlPanelFolderToolStripMenuItemReinstateAll_Click(object sender, System.EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            this.FireAccessControlPanelFolderReinstateAllDoors(treeView.SelectedNode);
        }

        /// <summary>
        /// Returns the index at which folder should be inserted under parentNode, or -1 to append.
        /// Scanning stops at the first panel or other non-folder child, so the folder lands no
        /// later than that child. Folder children whose titles sort before folder.Title under the
        /// current culture are skipped.
        /// </summary>
        private int GetIndexOf(TreeNode parentNode, Common.AccessControlPanelFolder folder)
        {
            if (parentNode == null)
            {
                return -1;
            }

            if (parentNode.Nodes.Count == 0)
            {
                return -1;
            }

            foreach (TreeNode childNode in parentNode.Nodes)
            {
                // don't reorder if the current node is an access control panel
                if (this.IsAccessControlPanelNode(childNode))
                {
                    return childNode.Index;
                }
                var folderChild = childNode.Tag as Common.AccessControlPanelFolder;
                if (folderChild == null)
                {
                    return childNode.Index;
                }

                // Inserting 'Zulu' among 'Alpha', 'Delta' and panel 'P1' skips both folders
                // (Compare > 0) and returns the panel's index 2. An equal title returns the
                // existing folder's index, placing the new one ahead of it.
                int compareValue = string.Compare(folder.Title, folderChild.Title);
                if (compareValue > 0)
                {
                    continue;
                }
                return childNode.Index;
            }
            return -1;
        }
    }
}
