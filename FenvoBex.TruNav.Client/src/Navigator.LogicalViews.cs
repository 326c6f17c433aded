/*
 * Keeps the navigator tree's access-control-panel, logical-view and website branches in step with
 * model objects, and turns context-menu clicks into events for the host. Update methods find an
 * existing node by searching recursively over node Tags and matching by id. They then refresh its
 * text, icon and child nodes, and move it when its folder changed, inserting it at a title-ordered
 * position among its new siblings. The logical-views and websites root nodes go under
 * TreeNodeServer when it exists, else at the top of treeView, and the current license decides the
 * logical-views root's icon and tooltip. Lookups for views and folders start from
 * treeNodeLogicalViews, so LogicalViewsAdd has to run before them. Each Fire method raises its
 * event only when a handler is subscribed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;
using License = FenvoBex.TruNav.Common.License;
using System.Drawing.Text;

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator : UserControl
    {
        /// <summary>
        /// Returns without doing anything when the tree is disposed, the panel is null or no node
        /// for the panel's Id exists, so it never creates a node for an unknown panel. Otherwise it
        /// refreshes the node's text, icon, tooltip and Tag, rebuilds its door children, and then
        /// relocates the node if its folder changed.
        /// </summary>
        public void AccessControlPanelUpdate(AccessControlPanel panel)
        {
            if (treeView.IsDisposed == true)
            {
                return;
            }
            if (panel == null)
            {
                return;
            }
            TreeNode panelNode = AccessControlPanelNodeFind(treeNodeAccessControlPanels, panel);
            if (panelNode == null)
            {
                return;
            }


            // The icon depends only on IsOnline and is applied to both the normal and the selected
            // image index.
            int imageIndex;
            if (panel.IsOnline == true)
            {
                imageIndex = 60;
            }
            else 
            {
                imageIndex = 62;
            }

            // Text is assigned only when it differs from the panel title, so an unchanged title
            // leaves the node text as it is.
            if (panelNode.Text != panel.Title)
            {
                panelNode.Text = panel.Title;
            }
            panelNode.ImageIndex = imageIndex;
            panelNode.SelectedImageIndex = imageIndex;
            panelNode.ToolTipText = panel.Title;
            panelNode.Tag = panel;
            // Door children are cleared and rebuilt on every update. An offline panel ends up with
            // no door nodes, and every door node gets the closed-door icon whatever the door's
            // state.
            panelNode.Nodes.Clear();

            if (panel.IsOnline == true)
            {
                foreach (AccessControlDoor door in panel.Doors)
                {
                    TreeNode tn = new TreeNode(door.Title);
                    tn.Tag = door;
                    tn.ToolTipText = CoordinatorText.GetText(TextId.LabelAccessControlDoor);
                    tn.ImageIndex = ImageIndex.AccessControllerDoorClosed;
                    tn.SelectedImageIndex = ImageIndex.AccessControllerDoorClosed;
                    panelNode.Nodes.Add(tn);
                }
            }

            // When the folder is unchanged the node stays where it is, so a renamed panel is not
            // re-sorted among its siblings.
            if (PanelParentChanged(panel, panelNode) == false)
            {
                return;
            }
            // The node is detached before the new parent and index are chosen, so the index search
            // never compares the panel against its own node.
            panelNode.Parent.Nodes.Remove(panelNode);

            TreeNode parentNode;
            if (panel.Folder == null)
            {
                parentNode = treeNodeAccessControlPanels;
            }
            else
            {
                parentNode = AccessControlPanelFolderNodeFind(panel.Folder.Id);
            }

            // A negative index means no sibling sorts at or after the title, so the node is
            // appended at the end.
            int index = AccessControlPanelGetIndexOf(parentNode, panel);
            if (index < 0)
            {
                parentNode.Nodes.Add(panelNode);
            }
            else 
            {
                parentNode.Nodes.Insert(index, panelNode);
            }
        }

        /// <summary>
        /// Returns the index of the first child whose text is at or after the panel title, ignoring
        /// case, which keeps already sorted siblings sorted. For example, with children "Alpha" and
        /// "Delta" and the title "beta", "beta" sorts after "Alpha" and before "Delta", so 1 is
        /// returned and the panel lands between them. Every child is compared, folder nodes
        /// included. A null panel, or a title sorting after all children, gives -1.
        /// </summary>
        private int AccessControlPanelGetIndexOf(TreeNode parentNode, AccessControlPanel panel)
        {
            if (panel == null)
            {
                return -1;
            }
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (string.Compare(panel.Title, node.Text, true) <= 0)
                {
                    return node.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns false when the panel has no folder (null or Id -1) and the node already sits
        /// directly under the panels root. Returns true when the panel has no folder but the node
        /// is elsewhere, when the node has no parent, or when the folder Id differs from the Id of
        /// the folder in the parent node's Tag. For example, a panel in folder 3 whose node sits
        /// under folder 7 gives true.
        /// </summary>
        private bool PanelParentChanged(AccessControlPanel panel, TreeNode panelNode)
        {
            if (panel.Folder == null || panel.Folder.Id == -1)
            {
                if (panelNode.Parent == treeNodeAccessControlPanels)
                {
                    return false;
                }
            }

            if (panel.Folder == null || panelNode.Parent == null || panel.Folder.Id != (panelNode.Parent.Tag as AccessControlPanelFolder).Id)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches in two passes: first the direct children, matched by panel Id, then a descent
        /// into children tagged as folders only. A panel directly under parentNode is therefore
        /// found before any nested one, and nodes under non-folder children, such as doors under
        /// panels, are never searched. A null parentNode gives null.
        /// </summary>
        private TreeNode AccessControlPanelNodeFind(TreeNode parentNode, AccessControlPanel acp)
        {
            if (parentNode == null)
            {
                return null;
            }

            foreach (TreeNode node in parentNode.Nodes)
            {
                AccessControlPanel child = node.Tag as AccessControlPanel;
                if (child != null)
                {
                    if (acp.Id == child.Id)
                    {
                        return node;
                    }
                }
            }

            // Depth-first descent. The first folder subtree that holds the panel ends the search.
            foreach (TreeNode node in parentNode.Nodes)
            {
                if ((node.Tag is AccessControlPanelFolder) == true)
                {
                    TreeNode chid = AccessControlPanelNodeFind(node, acp);
                    if (chid != null)
                    {
                        return chid;
                    }
                    continue;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by Id rather than by reference, so a different panel instance with the same Id
        /// counts as contained.
        /// </summary>
        public bool ContainsAccessControlPanel(AccessControlPanel acp)
        {
            foreach (TreeNode node in AllNodesAccessControlPanel)
            {
                AccessControlPanel panel = node.Tag as AccessControlPanel;
                if (acp.Id == panel.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each of these menu handlers ignores the click when nothing is selected. Otherwise it
        /// passes the selected node to the matching event, and the host decides what the node
        /// means.
        /// </summary>
        private void accessControlPanelsToolStripMenuItemAddFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsAddFolder(treeView.SelectedNode);
        }

        private void accessControlPanelsToolStripMenuItemAddPanelManually_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsAddPanelManually(treeView.SelectedNode);
        }

        private void accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsAddPanelViaDiscovery(treeView.SelectedNode);
        }
        /// <summary>
        /// All Fire methods here follow one pattern: they return quietly when no handler is
        /// attached and otherwise invoke the event with the given arguments.
        /// </summary>
        public event NodeHandler AccessControlPanelsAddPanelManually;

        private void FireAccessControlPanelsAddPanelManually(TreeNode node)
        {
            if (AccessControlPanelsAddPanelManually == null)
            {
                return;
            }
            AccessControlPanelsAddPanelManually(node);
        }

        public event NodeHandler AccessControlPanelsAddPanelViaDiscovery;

        private void FireAccessControlPanelsAddPanelViaDiscovery(TreeNode node)
        {
            if (AccessControlPanelsAddPanelViaDiscovery == null)
            {
                return;
            }
            AccessControlPanelsAddPanelViaDiscovery(node);
        }

        public event NodeHandler AccessControlPanelsAddFolder;

        private void FireAccessControlPanelsAddFolder(TreeNode node)
        {
            if (AccessControlPanelsAddFolder == null)
            {
                return;
            }
            AccessControlPanelsAddFolder(node);
        }
        public event NodeHandler AccessControlPanelsUnlockAllDoors;

        private void FireAccessControlPanelsUnlockAllDoors(TreeNode node)
        {
            if (AccessControlPanelsUnlockAllDoors == null)
            {
                return;
            }
            AccessControlPanelsUnlockAllDoors(node);
        }

        public event NodeHandler AccessControlPanelsLockOutAllDoors;

        private void FireAccessControlPanelsLockOutAllDoors(TreeNode node)
        {
            if (AccessControlPanelsLockOutAllDoors == null)
            {
                return;
            }
            AccessControlPanelsLockOutAllDoors(node);
        }

        public event NodeHandler AccessControlPanelsReinstateAllDoors;

        private void FireAccessControlPanelsReinstateAllDoors(TreeNode node)
        {
            if (AccessControlPanelsReinstateAllDoors == null)
            {
                return;
            }
            AccessControlPanelsReinstateAllDoors(node);
        }

        private void accessControlPanelsToolStripMenuItemUnlockAllDoors_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsUnlockAllDoors(treeView.SelectedNode);
        }

        private void accessControlPanelsToolStripMenuItemGlocalLockout_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsLockOutAllDoors(treeView.SelectedNode);
        }

        private void accessControlPanelsToolStripMenuItemGlobalReinstate_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            FireAccessControlPanelsReinstateAllDoors(treeView.SelectedNode);
        }

        public event NodeHandler AccessControlPanelTreeNodeSelected;

        private void FireAccessControlPanelTreeNodeSelected(TreeNode node)
        {
            if (AccessControlPanelTreeNodeSelected == null)
            {
                return;
            }
            AccessControlPanelTreeNodeSelected(node);
        }

        /// <summary>
        /// Creates a new root node on each call and stores it in treeNodeLogicalViews, placing it
        /// under TreeNodeServer when that exists, else at the top level of treeView. Only
        /// ImageIndex is set here; LogicalViewLicenseRefresh later sets both image indexes and the
        /// tooltip again.
        /// </summary>
        public TreeNode LogicalViewsAdd()
        {
            treeNodeLogicalViews = new TreeNode(CoordinatorText.GetText(TextId.LabelLogicalViews));
            treeNodeLogicalViews.ImageIndex = LogicalViewsImageIndex();

            if (TreeNodeServer != null)
            {
                TreeNodeServer.Nodes.Add(treeNodeLogicalViews);
            } else 
            {
                treeView.Nodes.Add(treeNodeLogicalViews);
            }
            treeNodeLogicalViews.ToolTipText = LogicalViewToolTip();
            return treeNodeLogicalViews;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. A license outside the license
        /// region gets the plain label before the null check is reached. Next come: no license,
        /// evaluating (the expiration warning), expired/invalid/locked/tampered (a message
        /// formatted with the total evaluation days), not permanent, and finally the plain label.
        /// Because IsEvaluating is tested before the expiry flags, an evaluating license that is
        /// also flagged expired still shows the warning.
        /// </summary>
        public string LogicalViewToolTip()
        {
            License license = Builder.CoordinatorLicensingUi.License;
            if (license != null && license.IsLicenseRegion == false)
            {
                return CoordinatorText.GetText(TextId.LabelLogicalViews);
            }
            if (license == null)
            {
                return CoordinatorText.GetText(TextId.LicenseTooltipUnavailable);
            }
            if (license.IsEvaluating == true)
            {
                return Builder.CoordinatorLicensingUi.ExpirationWarningMessage;
            }
            if (license.IsExpired == true || license.IsInvalid == true || license.IsLocked == true || license.IsTampered == true)
            {
                return string.Format(CoordinatorText.GetText(TextId.LicenseTooltipEvalExpired), Builder.CoordinatorLicensingUi.License.DaysTotalInEvaluationPeriod);
            }
            if (license.IsPermanent == false)
            {
                return CoordinatorText.GetText(TextId.LicenseTooltipEvaluation);
            }
            return CoordinatorText.GetText(TextId.LabelLogicalViews);
        }

        /// <summary>
        /// Follows the same order of checks as LogicalViewToolTip but has no IsPermanent branch. A
        /// non-permanent license that passes the other checks therefore gets the same icon as the
        /// normal case, while its tooltip differs.
        /// </summary>
        private int LogicalViewsImageIndex()
        {
            License license = Builder.CoordinatorLicensingUi.License;
            if (license != null && license.IsLicenseRegion == false)
            {
                return 70;
            }
            if (license == null)
            {
                return 74;
            }
            if (license.IsEvaluating == true)
            {
                return 74;
            }
            if (license.IsExpired == true || license.IsInvalid == true || license.IsLocked == true | license.IsTampered == true)
            {
                return 75;
            }
            return 70;
        }

        /// <summary>
        /// Does nothing before LogicalViewsAdd has created the root. Otherwise it recomputes the
        /// icon and tooltip from the current license and expands or collapses the root according to
        /// the flag.
        /// </summary>
        public void LogicalViewLicenseRefresh(bool expand)
        {
            if (treeNodeLogicalViews == null)
            {
                return;
            }
            int imageIndex = LogicalViewsImageIndex();
            treeNodeLogicalViews.SelectedImageIndex = imageIndex;
            treeNodeLogicalViews.ImageIndex = imageIndex;
            treeNodeLogicalViews.ToolTipText = LogicalViewToolTip();
            if (expand == true)
            {
                treeNodeLogicalViews.Expand();
            }
            else
            {
                treeNodeLogicalViews.Collapse();
            }
        }

        /// <summary>
        /// Returns the existing node when a node for the view's Id is already in the searched
        /// subtree, so repeated calls do not add duplicates. The search covers only that subtree,
        /// so the same view under another folder is not detected. A new node is appended, not
        /// sorted in, under parrentNode or the root when parrentNode is null.
        /// </summary>
        public TreeNode LogicalViewAdd(LogicalView view, TreeNode parrentNode)
        {
            TreeNode lvNode = LogicalViewNodeFind(view.Id, parrentNode ?? treeNodeLogicalViews);
            if (lvNode != null)
            {
                return lvNode;
            }

            lvNode = new TreeNode(view.Title, ImageIndex.LogicalViewDevice, ImageIndex.LogicalViewDevice);
            lvNode.Tag = view;
            lvNode.ToolTipText = view.Title;
            // Only cameras the user may access become child nodes. The same filtering is repeated
            // in LogicalViewUpdate.
            foreach (Camera camera in view.CameraList)
            {
                if (true == Builder.CoordinatorNavigator.UserHasAccessToCamera(camera))
                {
                    int imageIndex = CameraGetImageIndex(camera);
                    TreeNode camNode = new TreeNode(camera.Title, imageIndex, imageIndex);
                    camNode.ToolTipText = CameraToolTip(camera);
                    camNode.Tag = camera;
                    lvNode.Nodes.Add(camNode);
                }
            }
            // A view with no accessible cameras is not added at all and null is returned, so
            // callers must handle null.
            if (lvNode.Nodes.Count == 0)
            {
                return null;
            }
            if (parrentNode == null)
            {
                parrentNode = treeNodeLogicalViews;
            }
            parrentNode.Nodes.Add(lvNode);
            // After adding, the parent is expanded and the devices branch is collapsed if it was
            // open, so the new view is shown.
            parrentNode.Expand();
            if (treeNodeDevices.IsExpanded == true)
            {
                treeNodeDevices.Collapse();
            }
            return lvNode;
        }

        /// <summary>
        /// Looks up the view from the root and ignores views not already in the tree, so it never
        /// creates nodes. Unlike LogicalViewAdd, a view left with no accessible cameras stays in
        /// the tree with no children. The node is then moved if its folder changed.
        /// </summary>
        public void LogicalViewUpdate(LogicalView view)
        {
            TreeNode lvNode = LogicalViewNodeFind(view.Id, treeNodeLogicalViews);
            if (lvNode == null)
            {
                return;
            }
            lvNode.Text = view.Title;
            lvNode.Tag = view;
            lvNode.ToolTipText = view.Title;

            // As in LogicalViewAdd, this rebuild lists only the cameras the user may access.
            lvNode.Nodes.Clear();
            foreach (Camera camera in view.CameraList)
            {
                if (true == Builder.CoordinatorNavigator.UserHasAccessToCamera(camera))
                {
                    int imageIndex = CameraGetImageIndex(camera);
                    TreeNode camNode = new TreeNode(camera.Title, imageIndex, imageIndex);
                    camNode.ToolTipText = CameraToolTip(camera);
                    camNode.Tag = camera;
                    lvNode.Nodes.Add(camNode);
                }
            }

            // The root is expanded on every update, whether or not the node moves.
            treeNodeLogicalViews.Expand();

            if (LogicalViewParentChanged(view, lvNode) == false)
            {
                return;
            }
            // The node is detached before choosing the new parent and its index, so it is not
            // compared against itself.
            lvNode.Parent.Nodes.Remove(lvNode);

            TreeNode parentNode;
            if (view.Parent == null)
            {
                parentNode = treeNodeLogicalViews;
            }
            else
            {
                parentNode = LogicalViewFolderNodeFind(view.Parent.FolderId);
            }

            // Uses the same case-insensitive title ordering as the panel branch. -1 appends at the
            // end.
            int index = LogicalViewGetIndexOf(parentNode, view);
            if (index < 0)
            {
                parentNode.Nodes.Add(lvNode);
            }
            else
            {
                parentNode.Nodes.Insert(index, lvNode);
            }
        }

        /// <summary>
        /// Returns false when the node is detached, or when the view has no parent folder and the
        /// node already sits directly under the root. Returns true when the view has no folder but
        /// the node is inside one, when the parent node has no Tag, or when the FolderIds differ.
        /// For example, a view with FolderId 5 under the node of folder 5 gives false and is not
        /// moved.
        /// </summary>
        private bool LogicalViewParentChanged(LogicalView view, TreeNode node)
        {
            if (node == null || node.Parent == null)
            {
                return false;
            }

            if (view.Parent == null && node.Parent == treeNodeLogicalViews)
            {
                return false;
            }

            if (view.Parent == null || (node.Parent.Tag == null || view.Parent.FolderId != (node.Parent.Tag as LogicalViewFolder).FolderId))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same rule as AccessControlPanelGetIndexOf: the index of the first child whose text is at
        /// or after the view title, ignoring case, or -1.
        /// </summary>
        private int LogicalViewGetIndexOf(TreeNode parentNode, LogicalView view)
        {
            if (view == null)
            {
                return -1;
            }
            foreach (TreeNode node in parentNode.Nodes)
            {
                if (string.Compare(view.Title, node.Text, true) <= 0)
                {
                    return node.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Unlike the access-control handlers, these logical-view handlers pass SelectedNode
        /// without a null check, so subscribers may receive null.
        /// </summary>
        private void createNewLogicalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewAdd(treeView.SelectedNode);
        }

        private void createNewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewFolderAddFolder(treeView.SelectedNode);
        }

        /// <summary>
        /// First raises the title-edited event with the folder's current title and discards its
        /// result. Then, only when the tree allows label editing, it starts in-place editing on the
        /// node.
        /// </summary>
        private void renameLogicalViewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }
            LogicalViewFolder folder = treeView.SelectedNode.Tag as LogicalViewFolder;
            if (folder == null)
            {
                return;
            }
            FireLogicalViewFolderTitleEdited(treeView.SelectedNode, folder.Title);
            if (treeView.LabelEdit == false)
            {
                return;
            }
            treeView.SelectedNode.BeginEdit();
        }

        private void editLogicalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewConfigure(treeView.SelectedNode);
        }

        private void deleteLogicalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewDeleteView(treeView.SelectedNode);
        }

        private void closeAllVideoTilesLogicalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewCloseAllVideoTiles(treeView.SelectedNode);
        }

        private void deleteLogcialViewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewFolderRemove(treeView.SelectedNode);
        }

        private void logicalViewFoldersToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            FireLogicalViewFoldersRemove(SelectedNodes);
        }

        private void addLogicalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewAdd(treeView.SelectedNode);
        }

        private void addLogicalViewFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireLogicalViewFolderAddFolder(treeView.SelectedNode);
        }

        /// <summary>
        /// Any answer other than Yes cancels. ToArray takes a copy of SelectedNodes so the loop is
        /// not disturbed if deletions change that list. Each node is deleted through
        /// Builder.CoordinatorNavigator rather than removed here directly.
        /// </summary>
        private void deleteLogicalViewsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            String title = CoordinatorText.GetText(TextId.LabelLogicalView);
            if (MessageBox.Show(CoordinatorText.GetText(TextId.MessageBoxLogicalViewConfirmDeletion), title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            foreach (TreeNode node in SelectedNodes.ToArray())
            {
                if (node != null)
                {
                    Builder.CoordinatorNavigator.LogicalViewDelete(node);
                }
            }
        }

        /// <summary>
        /// Finds where a folder goes so that folders stay ahead of everything else, sorted by
        /// title. Returns the index of the first view node, the first node that is not a folder, or
        /// the first folder whose title is at or after the new one. For example, with children
        /// [folder "B", folder "D", view "A"], folder "C" gets 1 and folder "E" gets 2, just before
        /// the view. Returns -1 for a null parent or no children, which means append.
        /// </summary>
        private int GetIndexOf(TreeNode parentNode, LogicalViewFolder folder)
        {
            if (parentNode == null)
            {
                return -1;
            }

            if (parentNode.Nodes.Count == 0)
            {
                return -1;
            }

            foreach (TreeNode node in parentNode.Nodes)
            {
                if (IsLogicalViewNode(node) == true)
                {
                    return node.Index;
                }

                LogicalViewFolder nodefolder = node.Tag as LogicalViewFolder;
                if (nodefolder == null)
                {
                    return node.Index;
                }
                // This two-argument string.Compare is case-sensitive, unlike the case-insensitive
                // ordering used for views and panels.
                if (string.Compare(folder.Title, nodefolder.Title) <= 0)
                {
                    return node.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Depth-first, pre-order search that tests the start node itself and then every child,
        /// camera nodes included. It returns the first node whose Tag is a LogicalView with the
        /// given Id.
        /// </summary>
        public TreeNode LogicalViewNodeFind(int logicalViewId, TreeNode node)
        {
            if (node == null)
            {
                return null;
            }
            LogicalView lv = node.Tag as LogicalView;
            if (lv != null)
            {
                if (lv.Id == logicalViewId)
                {
                    return node;
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                TreeNode c = LogicalViewNodeFind(logicalViewId, child);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the view object currently held in the node's Tag, which is whatever
        /// LogicalViewAdd or LogicalViewUpdate stored last, or null when the view is not in the
        /// tree.
        /// </summary>
        public LogicalView LogicalViewFind(int viewId)
        {
            TreeNode node = LogicalViewNodeFind(viewId, treeNodeLogicalViews);
            if (node == null)
            {
                return null;
            }
            return node.Tag as LogicalView;
        }

        /// <summary>
        /// A negative id returns null at once. Otherwise it searches depth-first and returns only
        /// the first matching camera node in the subtree.
        /// </summary>
        public TreeNode LogicalViewCameraFind(int cameraId, TreeNode node)
        {
            if (cameraId < 0)
            {
                return null;
            }
            if (node == null)
            {
                return null;
            }
            Camera camera = node.Tag as Camera;
            if (camera != null)
            {
                if (camera.Id == cameraId)
                {
                    return node;
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                TreeNode c = LogicalViewCameraFind(cameraId, child);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects at most one match per node enumerated from AllNodesLogicalView, and returns an
        /// empty list when nothing matches.
        /// </summary>
        public List<TreeNode> TileToLogicalViewCameraFind(Camera camera)
        {
            List<TreeNode> list = new List<TreeNode>();
            foreach (TreeNode node in AllNodesLogicalView)
            {
                TreeNode c = LogicalViewCameraFind(camera.Id, node);
                if (c != null)
                {
                    list.Add(c);
                }
            }
            return list;
        }

        /// <summary>
        /// Refreshes the title and icon of the first matching camera node under each enumerated
        /// node. The camera tooltip is not refreshed here.
        /// </summary>
        public void LogicalViewCameraUpdateVisible(Camera camera)
        {
            foreach (TreeNode node in AllNodesLogicalView)
            {
                TreeNode lvCamNode = LogicalViewCameraFind(camera.Id, node);
                if (lvCamNode == null)
                {
                    continue;
                }
                if (lvCamNode.Text != camera.Title)
                {
                    lvCamNode.Text = camera.Title;
                }
                int imageIndex = CameraGetImageIndex(camera);
                lvCamNode.ImageIndex = imageIndex;
                lvCamNode.SelectedImageIndex = imageIndex;
            }
        }

        /// <summary>
        /// Counts only the direct children of the root, so a root holding only folders also reports
        /// true.
        /// </summary>
        public bool HasLogicalViews
        {
            get
            {
                return treeNodeLogicalViews.Nodes.Count > 0;
            }
        }

        /// <summary>
        /// Matches by Id, not by reference.
        /// </summary>
        public bool ContainsLogicalView(LogicalView view)
        {
            foreach (TreeNode node in AllNodesLogicalView)
            {
                LogicalView lv = node.Tag as LogicalView;
                if (view.Id == lv.Id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the node with all of its camera children from the tree only. Null nodes,
        /// non-view nodes and detached nodes are ignored.
        /// </summary>
        public void LogicalViewDelete(TreeNode viewnode)
        {
            if (viewnode == null)
            {
                return;
            }
            if (IsLogicalViewNode(viewnode) == false)
            {
                return;
            }
            if (viewnode.Parent == null)
            {
                return;
            }
            viewnode.Parent.Nodes.Remove(viewnode);
        }

        /// <summary>
        /// A view not found in the tree gives a null node, which the overload ignores.
        /// </summary>
        public void LogicalViewDelete(LogicalView view)
        {
            TreeNode node = LogicalViewNodeFind(view.Id, treeNodeLogicalViews);
            LogicalViewDelete(node);
        }

        /// <summary>
        /// A null parent means the root. Unlike LogicalViewAdd, there is no duplicate check, so
        /// calling this twice for one folder adds two nodes. The position comes from GetIndexOf,
        /// which keeps folders ahead of views.
        /// </summary>
        public TreeNode LogicalViewFolderAdd(TreeNode parrentNode, LogicalViewFolder folder)
        {
            if (parrentNode == null)
            {
                parrentNode = treeNodeLogicalViews;
            }
            int imageIndex = 18;
            TreeNode node = new TreeNode(folder.Title, imageIndex, imageIndex);
            node.Tag = folder;
            int index = GetIndexOf(parrentNode, folder);
            if (index < 0)
            {
                parrentNode.Nodes.Add(node);
            }
            else 
            {
                parrentNode.Nodes.Insert(index, node);
            }
            return node;
        }

        /// <summary>
        /// Matches by FolderId, not by reference.
        /// </summary>
        public bool ContainsLogicalViewFolder(LogicalViewFolder viewfolder)
        {
            foreach (TreeNode node in AllNodesLogicalViewFolder)
            {
                LogicalViewFolder folder = node.Tag as LogicalViewFolder;
                if (viewfolder.FolderId == folder.FolderId)
                {
                    return true;
                }
            }
            return false;
        }

        public TreeNode LogicalViewFolderNodeFind(int folderId)
        {
            return LogicalViewFolderNodeFind(folderId, treeNodeLogicalViews);
        }

        /// <summary>
        /// Depth-first, pre-order search that includes the start node and returns the first folder
        /// node with the given FolderId.
        /// </summary>
        private TreeNode LogicalViewFolderNodeFind(int folderId, TreeNode node)
        {
            if (node == null)
            {
                return null;
            }
            LogicalViewFolder folder = node.Tag as LogicalViewFolder;
            if (folder != null)
            {
                if (folder.FolderId == folderId)
                {
                    return node;
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                TreeNode c = LogicalViewFolderNodeFind(folderId, child);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public void LogicalViewFolderDelete(LogicalViewFolder folder)
        {
            if (folder == null)
            {
                return;
            }
            TreeNode node = LogicalViewFolderNodeFind(folder.FolderId);
            LogicalViewFolderDelete(node);
        }

        /// <summary>
        /// Removing a folder node also removes its whole subtree, including nested folders and
        /// views. Null, non-folder and detached nodes are ignored.
        /// </summary>
        public void LogicalViewFolderDelete(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            if (IsLogicalViewFolderNode(node) == false)
            {
                return;
            }
            if (node.Parent == null)
            {
                return;
            }
            node.Parent.Nodes.Remove(node);
        }

        /// <summary>
        /// Refreshes the folder node's title and icon, then moves it only if its parent folder
        /// changed. Folders unknown to the tree are ignored.
        /// </summary>
        public void LogicalViewFolderUpdate(LogicalViewFolder folder)
        {
            if (folder == null)
            {
                return;
            }
            TreeNode node = LogicalViewFolderNodeFind(folder.FolderId);
            if (node == null)
            {
                return;
            }

            int imageIndex = 18;
            node.Text = folder.Title;
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;
            if (folder.Parent == null && node.Parent == treeNodeLogicalViews)
            {
                return;
            }

            // Compares folder.Parent with the parent node's Tag using ==, unlike the FolderId
            // comparisons used elsewhere in this file.
            if (folder.Parent != null && folder.Parent == (node.Parent.Tag as LogicalViewFolder))
            {
                return;
            }
            TreeNode parentNode;
            if (folder.Parent == null)
            {
                parentNode = treeNodeLogicalViews;
            }
            else
            {
                parentNode = LogicalViewFolderNodeFind(folder.Parent.FolderId);
            }
            // When the target parent folder is not in the tree, the node keeps its place and
            // receives only the text and icon refresh above.
            if (parentNode == null)
            {
                return;
            }

            // The node is detached before GetIndexOf so it does not compare against itself when
            // choosing its new position.
            node.Parent.Nodes.Remove(node);

            int index = GetIndexOf(parentNode, folder);
            if (index < 0)
            {
                parentNode.Nodes.Add(node);
            }
            else
            {
                parentNode.Nodes.Insert(index, node);
            }
        }

        /// <summary>
        /// Only expands: passing false leaves the root as it is and does not collapse it.
        /// </summary>
        public void LogicalViewFolderExpandNode(bool doExpand)
        {
            if (treeNodeLogicalViews == null)
            {
                return;
            }
            if (doExpand == true)
            {
                treeNodeLogicalViews.Expand();
            }
        }

        public event NodeHandler LogicalViewFolderAddFolder;

        private void FireLogicalViewFolderAddFolder(TreeNode node)
        {
            if (LogicalViewFolderAddFolder == null)
            {
                return;
            }
            LogicalViewFolderAddFolder(node);
        }

        public event NodeHandler LogicalViewFolderRemove;

        private void FireLogicalViewFolderRemove(TreeNode node)
        {
            if (LogicalViewFolderRemove == null)
            {
                return;
            }
            LogicalViewFolderRemove(node);
        }

        public event NodesHandler LogicalViewFoldersRemove;

        private void FireLogicalViewFoldersRemove(List<TreeNode> nodes)
        {
            if (LogicalViewFoldersRemove == null)
            {
                return;
            }
            LogicalViewFoldersRemove(nodes);
        }

        public event RenameLogicalViewFolderHandler LogicalViewFolderTitleEdited;

        /// <summary>
        /// Returns the handler's result, or an empty string when no handler is attached.
        /// </summary>
        private string FireLogicalViewFolderTitleEdited(TreeNode node, string newTitle)
        {
            if (LogicalViewFolderTitleEdited == null)
            {
                return string.Empty;
            }
            return LogicalViewFolderTitleEdited(node, newTitle);
        }

        public event NodeHandler LogicalViewAddView;

        private void FireLogicalViewAdd(TreeNode node)
        {
            if (LogicalViewAddView == null)
            {
                return;
            }
            LogicalViewAddView(node);
        }

        public event NodeHandler LogicalViewDeleteView;

        private void FireLogicalViewDeleteView(TreeNode node)
        {
            if (LogicalViewDeleteView == null)
            {
                return;
            }
            LogicalViewDeleteView(node);
        }

        public event NodeHandler LogicalViewConfigure;

        private void FireLogicalViewConfigure(TreeNode node)
        {
            if (LogicalViewConfigure == null)
            {
                return;
            }
            LogicalViewConfigure(node);
        }

        public event NodeLogicalViewHandler LogicalViewMoved;

        private void FireLogicalViewMoved(TreeNode node, LogicalView view)
        {
            if (LogicalViewMoved == null)
            {
                return;
            }
            LogicalViewMoved(node, view);
        }

        public event BoolNodeLogicalViewHandler LogicalViewRearrangingAllowed;

        /// <summary>
        /// With no handler attached the answer is false, so rearranging is refused by default. The
        /// folder variant below behaves the same way.
        /// </summary>
        private bool FireLogicalViewRearrangingAllowed(TreeNode node, LogicalView view)
        {
            if (LogicalViewRearrangingAllowed == null)
            {
                return false;
            }
            return LogicalViewRearrangingAllowed(node, view);
        }

        public event NodeLogicalViewFolderHandler LogicalViewFolderMoved;

        private void FireLogicalViewFolderMoved(TreeNode node, LogicalViewFolder viewFolder)
        {
            if (LogicalViewFolderMoved == null)
            {
                return;
            }
            LogicalViewFolderMoved(node, viewFolder);
        }

        public event BoolNodeLogicalViewFolderHandler LogicalViewFolderRearrangingAllowed;

        private bool FireLogicalViewFolderRearrangingAllowed(TreeNode node, LogicalViewFolder viewFolder)
        {
            if (LogicalViewFolderRearrangingAllowed == null)
            {
                return false;
            }
            return LogicalViewFolderRearrangingAllowed(node, viewFolder);
        }

        public event NodeHandler LogicalViewCloseAllVideoTiles;

        private void FireLogicalViewCloseAllVideoTiles(TreeNode node)
        {
            if (LogicalViewCloseAllVideoTiles == null)
            {
                return;
            }
            LogicalViewCloseAllVideoTiles(node);
        }

        /// <summary>
        /// The folder supplies only the title of the websites root node; the icon and tooltip come
        /// from WebsiteImageIndex and WebsiteToolTip. Like LogicalViewsAdd, each call creates a new
        /// node and stores it in treeNodeWebsites, placing it under TreeNodeServer when present and
        /// at the top level otherwise.
        /// </summary>
        public TreeNode WebsitesNodeAdd()
        {
            WebsiteFolder folder = new WebsiteFolder();
            folder.Title = CoordinatorText.GetText(TextId.WebsitesConfigDialogTitle);
            folder.Id = -1;

            int imageIndex = WebsiteImageIndex();
            treeNodeWebsites = new TreeNode(folder.Title, imageIndex, imageIndex);
            treeNodeWebsites.ToolTipText = WebsiteToolTip();
            if (TreeNodeServer != null)
            {
                TreeNodeServer.Nodes.Add(treeNodeWebsites);
            }
            else 
            {
                treeView.Nodes.Add(treeNodeWebsites);
            }

            return treeNodeWebsites;
        }
    }

}
