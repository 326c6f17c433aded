/*
 * Adds, refreshes, finds and removes panel nodes in the tree. Each panel node holds its panel as
 * Tag and has one child node per door. The panel context-menu items forward the selected node to
 * the matching Fire methods. Panel nodes sit under a folder node or directly under
 * treeNodeAccessControlPanels, and lookups match panels by Id, walking either AllNodes or the
 * subtree below that root. Bulk delete asks for confirmation and then goes through
 * Builder.CoordinatorNavigator for each selected node.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Common = FenvoBex.TruNav.Common;
using System.Windows.Forms;

#endregion

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        /// <summary>
        /// Attaches the panel under folderNode, or under the panels root when folderNode is null,
        /// and sets panel.Folder to match, so the panel object changes along with the tree. Passing
        /// the root node itself clears panel.Folder, and so does a folderNode whose Tag is not a
        /// folder.
        /// </summary>
        public TreeNode AccessControlPanelAdd(TreeNode folderNode, Common.AccessControlPanel panel)
        {
            var parentNode = folderNode == null ? treeNodeAccessControlPanels : folderNode;
            panel.Folder = parentNode == treeNodeAccessControlPanels ? null : folderNode.Tag as Common.AccessControlPanelFolder;

            var nodePanel = new TreeNode(panel.Title) { Tag = panel, ToolTipText = Common.CoordinatorText.GetText(Common.TextId.ParentNodeAccessPanel) };
            // Online and offline panels get different icons, and the same index is reused for the
            // selected state.
            nodePanel.ImageIndex = panel.IsOnline ? 60 : 62;
            nodePanel.SelectedImageIndex = nodePanel.ImageIndex;
            if (folderNode == null)
            {
                treeNodeAccessControlPanels.Nodes.Add(nodePanel);
            }
            else
            {
                folderNode.Nodes.Add(nodePanel);
            }

            // Every door starts with the closed-door icon whatever its state. panel.Doors must not
            // be null, since foreach would throw.
            foreach (var door in panel.Doors)
            {
                var nodeDoor = new TreeNode(door.Title) { Tag = door, ToolTipText = Common.CoordinatorText.GetText(Common.TextId.TreeNodeToolTipHardwareDoor) };
                nodeDoor.ImageIndex = ImageIndex.AccessControllerDoorClosed;
                nodeDoor.SelectedImageIndex = nodeDoor.ImageIndex;
                nodePanel.Nodes.Add(nodeDoor);
            }
            return nodePanel;
        }

        /// <summary>
        /// Clears all door children first, so an offline panel is left with no door nodes and keeps
        /// its old title. Only an online panel gets its title and doors rebuilt from the given
        /// panel.
        /// </summary>
        public void AccessControlPanelUpdate(TreeNode nodePanel, Common.AccessControlPanel panel)
        {
            nodePanel.Nodes.Clear();
            nodePanel.ImageIndex = panel.IsOnline ? 60 : 62;
            nodePanel.SelectedImageIndex = nodePanel.ImageIndex;

            if (!panel.IsOnline)
            {
                return;
            }

            // update the title, as well
            var title = panel.Title;
            if (nodePanel.Text != title)
            {
                nodePanel.Text = title;
            }

            // Door nodes are recreated rather than matched, so any state held on the old door
            // nodes, such as expansion, is lost.
            foreach (var door in panel.Doors)
            {
                var nodeDoor = new TreeNode(door.Title) { Tag = door, ToolTipText = Common.CoordinatorText.GetText(Common.TextId.TreeNodeToolTipHardwareDoor) };
                nodeDoor.ImageIndex = ImageIndex.AccessControllerDoorClosed;
                nodeDoor.SelectedImageIndex = nodeDoor.ImageIndex;
                nodePanel.Nodes.Add(nodeDoor);
            }
        }

        private void accessControlPanelToolStripMenuItemProperties_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelProperties(treeView.SelectedNode);
        }

        private void accessControlPanelToolStripMenuItemConfigure_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelConfigure(treeView.SelectedNode);
        }

        /// <summary>
        /// panel is null when the selected node is not a panel, and it is passed to the permission
        /// event anyway.
        /// </summary>
        private void accessControlPanelToolStripMenuItemRename_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // get access control panel
            var panel = treeView.SelectedNode.Tag as Common.AccessControlPanel;

            // request if we may rename
            treeView.LabelEdit = FireAccessControlPanelTitleEditingAllowed(treeView.SelectedNode, panel);
            // BeginEdit throws InvalidOperationException while LabelEdit is false, so the
            // permission result must be stored there first.
            if (!(treeView.LabelEdit))
            {
                return;
            }

            treeView.SelectedNode.BeginEdit();
        }

        private void accessControlPanelToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelDeletePanel(treeView.SelectedNode);
        }

        /// <summary>
        /// Asks for Yes/No confirmation, then deletes each selected node's panel through
        /// Builder.CoordinatorNavigator instead of raising AccessControlPanelDeletePanel.
        /// </summary>
        private void ToolStripMenuItemDeleteAccessPanel_Click(object sender, EventArgs e)
        {
            var caption = Common.CoordinatorText.GetText(Common.TextId.RevisionHardwareBulkDelete);
            var mbr = MessageBox.Show(Common.CoordinatorText.GetText(Common.TextId.RevisionHardwareBulkDeleteCaption), caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (mbr != DialogResult.Yes)
            {
                return;
            }

            // ToArray takes a snapshot so the loop does not enumerate SelectedNodes while
            // deletions may change it. The loop stops early once the tree has no selected node.
            foreach (var panelNode in this.SelectedNodes.ToArray())
            {
                if (treeView.SelectedNode == null)
                {
                    break;
                }

                // A selected node that is not a panel passes null here.
                Builder.CoordinatorNavigator.AccessControlPanelDelete(panelNode.Tag as Common.AccessControlPanel);
            }
        }

        private void toolStripMenuItemAcessPanelConnect_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelConnect(treeView.SelectedNode);
        }

        private void accessControlpanelToolStripMenuItemRecentActivities_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // The event is raised with a null panel if the selected node is not a panel.
            FireAccessControlPanelRecentActivity(treeView.SelectedNode, treeView.SelectedNode.Tag as Common.AccessControlPanel);
        }

        /// <summary>
        /// Removes only panel nodes that have a parent, and their door children go with them.
        /// </summary>
        public void AccessControlPanelDelete(TreeNode nodeAccessControlPanel)
        {
            if (nodeAccessControlPanel == null)
            {
                return;
            }
            if (!IsAccessControlPanelNode(nodeAccessControlPanel))
            {
                return;
            }
            if (nodeAccessControlPanel.Parent == null)
            {
                return;
            }

            nodeAccessControlPanel.Parent.Nodes.Remove(nodeAccessControlPanel);
        }

        /// <summary>
        /// A panel with no node makes the lookup return null, which the node overload ignores.
        /// </summary>
        public void AccessControlPanelDelete(Common.AccessControlPanel panel)
        {
            var nodeAccessControlPanel = AccessControlPanelFind(panel);
            AccessControlPanelDelete(nodeAccessControlPanel);
        }

        /// <summary>
        /// Scans AllNodes for the first panel node whose panel has the same Id. The panel argument
        /// must not be null, since its Id is read for each panel node.
        /// </summary>
        private TreeNode AccessControlPanelFind(Common.AccessControlPanel panel)
        {
            foreach (var node in AllNodes)
            {
                var nodePanel = node.Tag as Common.AccessControlPanel;
                if (node.Tag == null)
                {
                    continue;
                }
                if (!IsAccessControlPanelNode(node))
                {
                    continue;
                }
                if (nodePanel.Id != panel.Id)
                {
                    continue;
                }

                return node;
            }
            return null;
        }

        /// <summary>
        /// Pre-order depth-first search, checking the node before its children. Negative Ids are
        /// rejected at once without walking the tree.
        /// </summary>
        private TreeNode AccessControlPanelNodeFind(int panelId, TreeNode node)
        {
            if (panelId < 0)
            {
                return null;
            }
            if (node == null)
            {
                return null;
            }
            var panel = node.Tag as Common.AccessControlPanel;
            if (panel != null)
            {
                if (panel.Id == panelId)
                {
                    return node;
                }
            }

            foreach (TreeNode child in node.Nodes)
            {
                var nodePanel = AccessControlPanelNodeFind(panelId, child);
                if (nodePanel != null)
                {
                    return nodePanel;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches only below the panels root, so panels outside it are not found, and returns
        /// null before that root exists.
        /// </summary>
        public Common.AccessControlPanel AccessControlPanelFind(int panelId)
        {
            var nodePanel = AccessControlPanelNodeFind(panelId, treeNodeAccessControlPanels);
            if (nodePanel == null)
            {
                return null;
            }
            return nodePanel.Tag as Common.AccessControlPanel;
        }

        private void accessControlPanelToolStripMenuItemUnlockAllDoors_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelUnlockAllDoors(treeView.SelectedNode);
        }

        private void accessControlPanelToolStripMenuItemLockOutAllDoors_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelLockOutAllDoors(treeView.SelectedNode);
        }

        private void accessControlPanelToolStripMenuItemReinstateAllDoors_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            FireAccessControlPanelReinstateAllDoors(treeView.SelectedNode);
        }
    }
}
