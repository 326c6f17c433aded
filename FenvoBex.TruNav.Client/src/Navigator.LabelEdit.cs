/*
 * Handles label editing, node classification, text search and drag-and-drop for the navigator
 * tree. Node kinds are recognised either by identity with fixed root nodes or by the type of the
 * object stored in a node's Tag, and every edit and drag handler dispatches on those checks in a
 * fixed order. Permission and rename decisions are handed to subscribers through Fire wrappers,
 * which supply a default when nobody listens. A committed rename is cancelled and the node text is
 * rewritten with the name a subscriber returns, while drags start from the multi-selection list
 * and set a shared flag for as long as DoDragDrop runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator : UserControl
    {
        #region menu item events

        /// <summary>
        /// Only expands the maps root; passing false leaves the node as it is rather than
        /// collapsing it, and nothing happens before the maps root exists.
        /// </summary>
        public void MapsExpandNode(bool doExpand)
        {
            if (treeNodeMaps == null) return; 
            if (doExpand) treeNodeMaps.Expand();
        }

        #endregion

        #region Events

        #region Maps

        public event NodeHandler MapsAddFolder;
        /// <summary>
        /// Each Fire wrapper below checks for subscribers first, because raising an event with no
        /// handlers would throw a NullReferenceException.
        /// </summary>
        private void FireMapsAddFolder(TreeNode node)
        {
            if (MapsAddFolder == null) return;
            MapsAddFolder(node);
        }

        public event NodeHandler MapFolderRemove;
        private void FireMapFolderRemove(TreeNode node)
        {
            if (MapFolderRemove == null) return;
            MapFolderRemove(node);
        }

        public event NodesHandler MapFoldersRemove;
        private void FireMapFoldersRemove(List<TreeNode> nodes)
        {
            if (MapFoldersRemove == null) return;
            MapFoldersRemove(nodes);
        }

        #endregion

        #region Map Folder

        public event NodeHandler MapFolderAddFolder;
        private void FireMapFolderAddFolder(TreeNode node)
        {
            if (MapFolderAddFolder == null) return;
            MapFolderAddFolder(node);
        }

        public event BoolNodeMapFolderHandler MapFolderTitleEditingAllowed;
        /// <summary>
        /// With no subscriber the answer is false, so map folder titles stay read-only unless some
        /// listener explicitly allows editing.
        /// </summary>
        private bool FireMapFolderTitleEditingAllowed(TreeNode node, MapFolder mapFolder)
        {
            if (MapFolderTitleEditingAllowed == null) return false;
            return MapFolderTitleEditingAllowed(node, mapFolder);
        }

        public event BoolNodeMapFolderHandler MapFolderRearrangingAllowed;
        /// <summary>
        /// Defaults to false, which makes TreeView_DragEnter show no drop effect for a dragged map
        /// folder when nobody decides on rearranging.
        /// </summary>
        private bool FireMapFolderRearrangingAllowed(TreeNode node, MapFolder mapFolder)
        {
            if (MapFolderRearrangingAllowed == null) return false;
            return MapFolderRearrangingAllowed(node, mapFolder);
        }

        public event NodeMapFolderHandler MapFolderMoved;
        private void FireMapFolderMoved(TreeNode node, MapFolder mapFolder)
        {
            if (MapFolderMoved == null) return;
            MapFolderMoved(node, mapFolder);
        }

        public event RenameMapFolderHandler MapFolderTitleEdited;
        /// <summary>
        /// The subscriber returns the name that will actually be shown, which may differ from what
        /// the user typed; with no subscriber the typed text is kept unchanged.
        /// </summary>
        private string FireMapFolderTitleEdited(TreeNode node, MapFolder mapFolder, string newName)
        {
            if (MapFolderTitleEdited == null) return newName;
            return MapFolderTitleEdited(node, mapFolder, newName);
        }

        public event NodeMapFolderStringHandler MapFolderNodeSelected;
        private void FireMapFolderNodeSelected(TreeNode node, MapFolder mapFolder)
        {
            if (MapFolderNodeSelected == null) return;
            MapFolderNodeSelected(node, mapFolder);
        }

        #endregion

        #region Maps

        public event NodeHandler MapsNodeSelected;        
        private void FireMapsNodeSelected(TreeNode node)
        {
            if (MapsNodeSelected == null) return;
            MapsNodeSelected(node);
        }

        #endregion

        #endregion

        #region methods

        #region Node Type Checking

        /// <summary>
        /// The root checks compare references with the fixed root nodes, so only those exact
        /// TreeNode instances match, never a copy with the same text.
        /// </summary>
        public bool IsServerNode(TreeNode node)
        {
            if (node == null) return false;
            return node == treeNodeServer;
        }

        public bool IsGroupsNode(TreeNode node)
        {
            if (node == null) return false;
            return node == treeNodeGroups;
        }

        /// <summary>
        /// A group is recognised by position rather than by Tag: any direct child of the groups
        /// root counts, whatever object it carries.
        /// </summary>
        public bool IsGroupNode(TreeNode node)
        {
            if (node == null) return false;
            return IsGroupsNode(node.Parent);
        }

        public bool IsUsersNode(TreeNode node)
        {
            if (node == null) return false;
            return node == treeNodeUsers;
        }

        /// <summary>
        /// Like IsGroupNode, this relies on the node sitting directly under the users root, so
        /// deeper descendants are not treated as users.
        /// </summary>
        public bool IsUserNode(TreeNode node)
        {
            if (node == null) return false;
            return IsUsersNode(node.Parent);
        }

        public bool IsDevicesNode(TreeNode node)
        {
            if (node == null) return false;
            return node == treeNodeDevices;
        }

        public bool IsDeviceFolderNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is DeviceFolder;
        }

        /// <summary>
        /// Encoder and panoramic camera tags are excluded before the Device test, so those kinds,
        /// even if they derive from Device, never count as plain devices here.
        /// </summary>
        public bool IsDeviceNode(TreeNode node)
        {
            if (node == null) return false;
            if (node.Tag is Encoder) return false;
            if (node.Tag is CameraPanoramic) return false;
            return node.Tag is Device;
        }

        /// <summary>
        /// Combines the device test with the encoder and panoramic exclusions; since IsDeviceNode
        /// already rejects both, the extra terms do not change the result.
        /// </summary>
        public bool IsRecorderNode(TreeNode node)
        {
            return IsDeviceNode(node) && !IsEncoderNode(node) && !IsPanoramicCameraNode(node);
        }

        /// <summary>
        /// Unlike most checks there is no null guard; the result is just the reference comparison
        /// with the maps root.
        /// </summary>
        public bool IsMapsNode(TreeNode node)
        {
            return node == treeNodeMaps;
        }

        public bool IsMapNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is Map;
        }

        public bool IsMapFolderNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is MapFolder;
        }

        public bool IsWebSitesNode(TreeNode node)
        {
            if (node == null) return false;
            return node == treeNodeWebsites;
        }

        public bool IsWebsiteNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is Website;
        }

        public bool IsWebsiteFolderNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is WebsiteFolder;
        }

        public bool IsAccessControlPanelsNode(TreeNode node)
        {
            return node == treeNodeAccessControlPanels;
        }

        public bool IsAccessControlPanelNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is AccessControlPanel;
        }

        public bool IsAccessControlPanelFolderNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is AccessControlPanelFolder;
        }

        public bool IsAccessControlDoorNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is AccessControlDoor;
        }

        public bool IsEncoderNode(TreeNode node)
        {
            return node != null && node.Tag is Encoder;
        }

        public bool IsCameraNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is Camera;
        }

        public bool IsPanoramicCameraNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is CameraPanoramic;
        }

        public bool IsCameraViewNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is CameraView;
        }

        public bool IsLogicalViewsNode(TreeNode node) {
            if (node == null) return false;
            return node == treeNodeLogicalViews;
        }

        public bool IsLogicalViewNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is LogicalView;
        }

        public bool IsLogicalViewFolderNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is LogicalViewFolder;
        }


        public bool IsLogicalViewCameraNode(TreeNode node)
        {
            if (node == null) return false;
            return node.Tag is LogicalViewCamera;
        }
        #endregion

        #region Edit Event

        /// <summary>
        /// Decides whether an edit may start, based on the currently selected node rather than
        /// e.Node. Groups and users are tested first because they are found by parent, then the
        /// Tag-based kinds; each branch returns so only the first match decides.
        /// </summary>
        private void TreeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TreeNode node = treeView.SelectedNode;

            // For permission-controlled kinds the subscriber's answer is inverted into CancelEdit,
            // so true from the handler lets the edit begin.
            if (IsGroupNode(node))
            {
                bool allowEdit = FireIsGroupNameEditingAllowed(node, treeView.SelectedNode.Tag as Group);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsUserNode(node))
            {
                bool allowEdit = FireIsUserNameEditingAllowed(node, treeView.SelectedNode.Tag as User);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsDeviceFolderNode(node))
            {
                bool allowEdit = FireDeviceFolderNameEditingAllowed(node, treeView.SelectedNode.Tag as DeviceFolder);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsDeviceNode(node))
            {
                bool allowEdit = FireDeviceNameEditingAllowed(node, treeView.SelectedNode.Tag as Device);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsCameraNode(node))
            {
                bool allowEdit = FireCameraNameEditingAllowed(node, treeView.SelectedNode.Tag as Camera);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsMapFolderNode(node))
            {
                bool allowEdit = FireMapFolderTitleEditingAllowed(node, treeView.SelectedNode.Tag as MapFolder);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsMapNode(node))
            {
                bool allowEdit = FireMapTitleEditingAllowed(node, treeView.SelectedNode.Tag as Map);
                e.CancelEdit = !allowEdit;
                return;
            }

            // Website folders, websites, logical views and logical view folders can always be
            // edited without asking a subscriber.
            if (IsWebsiteFolderNode(node))
            {
                e.CancelEdit = false;
                return;
            }

            if (IsWebsiteNode(node))
            {
                e.CancelEdit = false;
                return;
            }

            if (IsAccessControlPanelFolderNode(node))
            {

                bool allowEdit = FireAccessControlPanelFolderTitleEditingAllowed(node, treeView.SelectedNode.Tag as AccessControlPanelFolder);
                e.CancelEdit = !allowEdit;
                return;

            }

            if (IsAccessControlPanelNode(node))
            {
                bool allowEdit = FireAccessControlPanelTitleEditingAllowed(node, treeView.SelectedNode.Tag as AccessControlPanel);
                e.CancelEdit = !allowEdit;
                return;
            }

            if (IsLogicalViewNode(node))
            {
                e.CancelEdit = false;
                return;
            }

            if (IsLogicalViewFolderNode(node))
            {
                e.CancelEdit = false;
                return;
            }

            // Any node that matched none of the kinds, such as a root node or an encoder, cannot
            // be renamed.
            e.CancelEdit = true;
        }

        /// <summary>
        /// Handles the committed label. The typed text is never accepted directly: CancelEdit is
        /// set and the finally block writes back whatever name the matching subscriber returned, so
        /// listeners can reject or alter the title.
        /// </summary>
        private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // The relabel in the finally block calls BeginEdit and EndEdit, which can raise this
            // event again; the flag makes that nested call return at once.
            if (handlingAfterLabelEditEvent) return;
            // A null Label means the user cancelled or left the text unchanged, so there is
            // nothing to rename and the node keeps its text.
            if (e.Label == null)
            {
                return;
            }

            // Groups and users are renamed by their own update methods, which relabel the node.
            if (IsGroupNode(e.Node) || IsUserNode(e.Node))
            {
                // The typed label is cancelled here too, and both update methods get the node and
                // text so that whichever one handles this node kind can set the text itself.
                e.CancelEdit = true;
                GroupNameUpdate(e.Node, e.Label);
                UserNameUpdate(e.Node, e.Label);
                return;
            }

            // The flag is set before any subscriber runs so that a re-entrant edit event during
            // the rename is ignored; the finally block clears it again.
            handlingAfterLabelEditEvent = true;

            e.CancelEdit = true;

            // Each branch stores the subscriber's answer here before its return, and because a
            // return inside try still runs finally, that name is what gets written to the node.
            string newName = string.Empty;
            try
            {

                if (IsDeviceFolderNode(e.Node)) 
                {
                    newName = FireDeviceFolderTitleEdited(e.Node, e.Node.Tag as DeviceFolder, e.Label);
                }

                if (IsDeviceNode(e.Node)) 
                {
                    newName = FireDeviceTitleEdited(e.Node, e.Node.Tag as Device, e.Label);
                    return;
                }

                if (IsCameraNode(e.Node))
                {
                    newName = FireCameraTitleEdited(e.Node, e.Node.Tag as Camera, e.Label);
                    return;
                }

                if (IsMapFolderNode(e.Node))
                {
                    newName = FireMapFolderTitleEdited(e.Node, e.Node.Tag as MapFolder, e.Label);
                    return;
                }

                if (IsMapNode(e.Node))
                {
                    newName = FireMapTitleEdited(e.Node, e.Node.Tag as Map, e.Label);
                    return;
                }

                if (IsWebsiteFolderNode(e.Node))
                {
                    newName = FireWebsiteFolderTitleEdited(e.Node, e.Label);
                    return;
                }

                if (IsWebsiteNode(e.Node))
                {
                    newName = FireWebsiteTitleEdited(e.Node, e.Label);
                    return;
                }

                if (IsAccessControlPanelFolderNode(e.Node))
                {
                    newName = FireAccessControlPanelFolderTitleEdited(e.Node, e.Node.Tag as AccessControlPanelFolder, e.Label);
                    return;
                }

                if (IsAccessControlPanelNode(e.Node))
                {
                    newName = FireAccessControlPanelTitleEdited(e.Node, e.Node.Tag as AccessControlPanel, e.Label);
                    return;
                }

                if (IsLogicalViewFolderNode(e.Node))
                {
                    newName = FireLogicalViewFolderTitleEdited(e.Node, e.Label);
                    return;
                }

                if (IsLogicalViewNode(e.Node))
                {
                    // Logical views take the typed label as is, with no subscriber involved.
                    newName = e.Label;
                    return;
                }
            }
            finally //This is to relabel the text in the case they wrote an invalid title
            {
                // Wrapping the text change in BeginEdit and EndEdit(false) commits the chosen name
                // as if it had been typed, which also restores the old or corrected title when the
                // subscriber rejected the input.
                e.Node.BeginEdit();
                e.Node.Text = newName;
                e.Node.EndEdit(false);
                handlingAfterLabelEditEvent = false;
            }
        }

        #endregion

        /// <summary>
        /// This function searches all the nodes in the tree for a Node that contains
        /// the passed in string only searching the Text portion of the nodes
        /// </summary>
        /// <param name="text">The text to search for</param>
        /// <returns>The Node found or Null</returns>
        public TreeNode Find(string text, bool doStartSearchFromFromRootNode)
        {
            // Works on the flattened list from AllNodes, so the order of that list sets which
            // match is found first.
            List<TreeNode> allNodes = AllNodes;            
            // The search term and each node's text are both trimmed and lower-cased, making this a
            // case-insensitive substring match; "cam" matches "Front Camera ".
            string textToFind = text.Trim().ToLower();
            int indexSelectedNode = 0;
            if (!doStartSearchFromFromRootNode && (treeView.SelectedNode != null))
            {
                // The search normally resumes from the selected node so that repeated calls step
                // through successive matches.
                indexSelectedNode = allNodes.IndexOf(treeView.SelectedNode);
            }
            // A positive index moves the start one past the selected node so it is not found
            // again. Index 0 is bumped as well when a node is selected and is first among its
            // siblings, so the first node in the list is skipped in that case.
            if ((indexSelectedNode > 0) || ((indexSelectedNode == 0) && (treeView.SelectedNode != null) && (treeView.SelectedNode.Index == 0)))
            {
                indexSelectedNode++;
            }
            // First pass: from the start position to the end of the list. With 10 nodes and the
            // selection at 4, nodes 5 to 9 are checked here.
            for (int i = indexSelectedNode; i < allNodes.Count; i++)
            {
                if (allNodes[i].Text.Trim().ToLower().IndexOf(textToFind) >= 0)
                {
                    return (allNodes[i]);
                }
            }
            // If the first pass already began at 0 it has covered the whole list, so a second pass
            // would find nothing new.
            if (indexSelectedNode == 0)
            {
                return null;
            }
            // Second pass wraps round to the top; in the example above it checks nodes 0 to 9, so
            // a match before the selection, or the selection itself, can still be returned.
            for (int i = 0; i < allNodes.Count; i++)
            {
                if (allNodes[i].Text.Trim().ToLower().IndexOf(textToFind) >= 0)
                {
                    return (allNodes[i]);
                }
            }
            return null;
        }

        #region Tree Node Drag / Drop Events

        /// <summary>
        /// Starts a drag for the grabbed node, choosing the payload by node kind.
        /// Control.DoDragDrop blocks until the drop ends, so _selectionFromTreeView stays true for
        /// the whole drag in the branches that set it.
        /// </summary>
        public void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = e.Item as TreeNode;

            // Dragging a node outside the current multi-selection replaces the selection with that
            // node alone; dragging a selected node keeps the whole selection.
            if (!SelectedNodes.Contains(node))
            {
                ClearSelectedNodes();
                this.TreeView.SelectedNode = node;
                this.SelectedNodes.Add(node);
            }

            if (IsDeviceFolderNode(node))
            {
                DeviceFolder deviceFolder = DeviceFolderGet(node);
                // Folders are dragged as the folder object itself, and DragEnter and DragOver look
                // for it by its type name.
                DoDragDrop(deviceFolder, DragDropEffects.Move);
            }
            else if (IsEncoderNode(node))
            {
                Device device = DeviceGet(node);
                DoDragDrop(device, DragDropEffects.Move);
            }
            else if (IsPanoramicCameraNode(node))
            {
                Device device = DeviceGet(node);
                DoDragDrop(device, DragDropEffects.Move);
            }
            else if (IsDeviceNode(node)) //For drag drop of all other devices
            {
                // For plain devices the first selected node supplies the payload, which may differ
                // from the node actually grabbed.
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                Device device = DeviceGet(node);
                if (device != null) DoDragDrop(device, DragDropEffects.Move);
                _selectionFromTreeView = false;
            }
            else if (IsCameraNode(node)) //drag drop of camera
            {
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                Camera camera = CameraGet(node);
                // Each early exit resets the flag by hand, since no finally block does it.
                if (camera == null) { _selectionFromTreeView = false; return; }
                if (camera.Device == null) { _selectionFromTreeView = false; return; }
                // A camera can only be dragged when it has a device and that device reports being
                // connected, and then only if the subscriber allows dragging it to a video player.
                if (!camera.Device.IsConnected) { _selectionFromTreeView = false; return; }
                if (!FireCameraDraggingToVideoPlayerAllowed(node,node.Tag as Camera)) { _selectionFromTreeView = false; return; }
                DoDragDrop(camera, DragDropEffects.Move);
                _selectionFromTreeView = false;
            }
            else if (IsMapFolderNode(node))
            {
                MapFolder mapFolder = node.Tag as MapFolder;
                DoDragDrop(mapFolder, DragDropEffects.Move);
            }
            else if (IsMapNode(node))
            {
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                Map map = node.Tag as Map;
                if (map != null) DoDragDrop(map, DragDropEffects.Move);
                _selectionFromTreeView = false;
            }
            else if (IsWebsiteFolderNode(node))
            {
                WebsiteFolder websiteFolder = node.Tag as WebsiteFolder;
                DoDragDrop(websiteFolder, DragDropEffects.Move);
            }
            else if (IsWebsiteNode(node))
            {
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                Website Website = node.Tag as Website;
                if (Website != null) DoDragDrop(Website, DragDropEffects.Move);
                _selectionFromTreeView = false;
            }
            else if (IsAccessControlPanelFolderNode(node))
            {
                AccessControlPanelFolder accessControlPanelFolder = node.Tag as AccessControlPanelFolder;
                DoDragDrop(accessControlPanelFolder, DragDropEffects.Move);
            }
            else if (IsAccessControlPanelNode(node))
            {

                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                AccessControlPanel accessControlPanel = node.Tag as AccessControlPanel;
                // Every selected node holding a panel starts its own DoDragDrop, so several panels
                // are dropped one after another, each in its own blocking drag.
                for (int i = 0; i < SelectedNodes.Count; i++)
                {
                    node = SelectedNodes[i];
                    accessControlPanel = node.Tag as AccessControlPanel; 
                
                    if (accessControlPanel != null) DoDragDrop(accessControlPanel, DragDropEffects.Move);
                }
                _selectionFromTreeView = false;
            }
            else if (IsAccessControlDoorNode(node))
            {
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                _selectionFromTreeView = true;
                AccessControlDoor accessControlDoor = node.Tag as AccessControlDoor;
                for (int i = 0; i < SelectedNodes.Count; i++)
                {
                    node = SelectedNodes[i];
                    accessControlDoor = node.Tag as AccessControlDoor; 

                    if (accessControlDoor != null)
                    {
                        // Doors are checked one by one; the first door the subscriber refuses ends
                        // the loop, leaving the remaining selected doors undragged.
                        if (!FireAccessControlDoorDraggingAllowed(node, node.Tag as AccessControlDoor)) { _selectionFromTreeView = false; return; }
                        DoDragDrop(accessControlDoor, DragDropEffects.Move);
                    }
                }
                _selectionFromTreeView = false;
            }
            else if (IsLogicalViewFolderNode(node))
            {
                LogicalViewFolder logicalViewFolder = node.Tag as LogicalViewFolder;
                DoDragDrop(logicalViewFolder, DragDropEffects.Move);
            }
            else if (IsLogicalViewNode(node))
            {
                if (SelectedNodes.Count > 0) node = SelectedNodes[0];
                LogicalView logicalView = node.Tag as LogicalView;
                DoDragDrop(logicalView, DragDropEffects.Move);
                _selectionFromTreeView = false;
            }
            // After the drag, the tree's focused node is moved back to the first entry of the
            // multi-selection if the drag left it pointing elsewhere.
            if ((SelectedNodes.Count > 0) && (treeView.SelectedNode != null))
            {
                if (!SelectedNodes.Contains(treeView.SelectedNode)) treeView.SelectedNode = SelectedNodes[0];
            }
        }

        /// <summary>
        /// Sets the initial drop effect as the drag enters the tree. Payloads are read by data
        /// format named after each type's full name, and the first type found decides the effect.
        /// </summary>
        private void TreeView_DragEnter(object sender, DragEventArgs e)
        {
            // Verify that the hovered node is valid.
            Point loc = PointToClient(new Point(e.X, e.Y));
            TreeNode hoveringAt = treeView.GetNodeAt(loc);
            
            // With no node under the pointer the effect is left unchanged.
            if (hoveringAt == null) return;

            if ((e.Data.GetData(typeof(DeviceFolder).FullName) as DeviceFolder) != null) //For swapping device folders
            {

                e.Effect = DragDropEffects.Move;
                return;
            }

            Device device = e.Data.GetData(typeof(Device).FullName) as Device;
            if (device != null) //For all other devices
            {
                // Encoders are never accepted as a drop, while every other device may move.
                if (device is Encoder)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                e.Effect = DragDropEffects.Move;
                return;
            }

            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            if (camera != null)  //for cameras dragging to video player
            {
                // Camera drops are allowed only where the subscriber approves; the node under the
                // pointer is passed so the decision can depend on the target.
                if (FireCameraDraggingToVideoPlayerAllowed(hoveringAt, camera)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            MapFolder mapFolder = e.Data.GetData(typeof(MapFolder).FullName) as MapFolder;
            if (mapFolder != null) //For swapping map folders
            {
                // Rearranging permission is asked of a subscriber for each folder and item kind;
                // with no subscriber, FireMapFolderRearrangingAllowed gives false and the effect
                // becomes None.
                if (FireMapFolderRearrangingAllowed(hoveringAt, mapFolder)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            Map Map = e.Data.GetData(typeof(Map).FullName) as Map;
            if (Map != null) //For swapping maps
            {
                if (FireMapRearrangingAllowed(hoveringAt, Map)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            WebsiteFolder websiteFolder = e.Data.GetData(typeof(WebsiteFolder).FullName) as WebsiteFolder;
            if (websiteFolder != null) //For swapping website folders
            {
                if (FireWebsiteFolderRearrangingAllowed(hoveringAt, websiteFolder)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            Website Website = e.Data.GetData(typeof(Website).FullName) as Website;
            if (Website != null) //For swapping websites
            {
                if (FireWebsiteRearrangingAllowed(hoveringAt, Website)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            AccessControlPanelFolder accessControlPanelFolder = e.Data.GetData(typeof(AccessControlPanelFolder).FullName) as AccessControlPanelFolder;
            if (accessControlPanelFolder != null) //For swapping accessControlPanel folders
            {
                if (FireAccessControlPanelFolderRearrangingAllowed(hoveringAt, accessControlPanelFolder)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;

            }
            
            AccessControlPanel accessControlPanel = e.Data.GetData(typeof(AccessControlPanel).FullName) as AccessControlPanel;
            if (accessControlPanel != null) //For swapping accessControlPanels
            {
                if (FireAccessControlPanelRearrangingAllowed(hoveringAt, accessControlPanel)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;
            }

            LogicalViewFolder logicalViewFolder = e.Data.GetData(typeof(LogicalViewFolder).FullName) as LogicalViewFolder;
            if (logicalViewFolder != null) //For swapping logical view folders
            {
                if (FireLogicalViewFolderRearrangingAllowed(hoveringAt, logicalViewFolder)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;

            }

            LogicalView logicalView = e.Data.GetData(typeof(LogicalView).FullName) as LogicalView;
            if (logicalView != null) //For swapping logical views
            {
                // Logical views are accepted without asking any subscriber.
                e.Effect = DragDropEffects.Move;
                return;
            }

            // Data of any other type cannot be dropped on the tree.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Refreshes the drop effect on every mouse move, scrolling the tree first so a drag near
        /// its edge can reach hidden nodes. Folder payloads go to DragOverFolder, while items may
        /// only land on a folder of their own kind or on their own root.
        /// </summary>
        private void TreeView_DragOver(object sender, DragEventArgs e)
        {
            // Is the node under the mouse cursor?
            AutoScrollOnItemDrag(sender as TreeView);
            Point loc = PointToClient(new Point(e.X, e.Y));
            TreeNode hoveringAt = treeView.GetNodeAt(loc);

            // Over empty space the effect set by the last call is kept.
            if (hoveringAt == null) return;

            if ((e.Data.GetData(typeof(DeviceFolder).FullName) as DeviceFolder) != null) //For swapping device folders
            {
                // Every folder kind shares DragOverFolder, so target rules for folders live in one
                // place.
                DragOverFolder(e, hoveringAt);
                return;
            }
            
            Device device = e.Data.GetData(typeof(Device).FullName) as Device;
            if (device != null) //For other dragging of regular devices
            {
                if (device is Encoder)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                // A device may be dropped only on a device folder or on the devices root; hovering
                // over a camera or another device shows no drop.
                if (IsDeviceFolderNode(hoveringAt) || IsDevicesNode(hoveringAt))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }

            Camera camera = e.Data.GetData(typeof(Camera).FullName) as Camera;
            if (camera != null)
            {
                // Cameras are not limited to tree targets here; the subscriber decides for each
                // hovered node.
                if (FireCameraDraggingToVideoPlayerAllowed(hoveringAt, camera)) e.Effect = DragDropEffects.Move;
                else e.Effect = DragDropEffects.None;
                return;


            }
            
            if ((e.Data.GetData(typeof(MapFolder).FullName) as MapFolder) != null) //For swapping map folders
            {               
                DragOverFolder(e, hoveringAt);
                return;
            }

            Map Map = e.Data.GetData(typeof(Map).FullName) as Map;
            if (Map != null) //For other dragging of maps
            {
                // Maps follow the same rule as devices: only a map folder or the maps root accepts
                // them.
                if (IsMapFolderNode(hoveringAt) || IsMapsNode(hoveringAt))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }

            if ((e.Data.GetData(typeof(WebsiteFolder).FullName) as WebsiteFolder) != null) //For swapping website folders
            {
                DragOverFolder(e, hoveringAt);
                return;
            }

            Website Website = e.Data.GetData(typeof(Website).FullName) as Website;
            if (Website != null) //For other dragging of websites
            {
                // Websites may land only on a website folder or the websites root.
                if (IsWebsiteFolderNode(hoveringAt) || IsWebSitesNode(hoveringAt))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }

            if ((e.Data.GetData(typeof(AccessControlPanelFolder).FullName) as AccessControlPanelFolder) != null) //For swapping accessControlPanel folders
            {
                DragOverFolder(e, hoveringAt);
                return;
            }

            AccessControlPanel accessControlPanel = e.Data.GetData(typeof(AccessControlPanel).FullName) as AccessControlPanel;
            if (accessControlPanel!= null) //For other dragging of AccessControlPanels
            {
                // Access control panels may land only on a panel folder or the panels root.
                if (IsAccessControlPanelFolderNode(hoveringAt) || IsAccessControlPanelsNode(hoveringAt))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }
            
            if ((e.Data.GetData(typeof(LogicalViewFolder).FullName) as LogicalViewFolder) != null) //For swapping LogicalView folders
            {
                DragOverFolder(e, hoveringAt);
                return;
            }

            LogicalView logicalView = e.Data.GetData(typeof(LogicalView).FullName) as LogicalView;
            if (logicalView != null) //For other dragging of LogicalViews
            {
                // Logical views may land only on a logical view folder or the logical views root,
                // although DragEnter accepted them anywhere.
                if (IsLogicalViewFolderNode(hoveringAt) || IsLogicalViewsNode(hoveringAt))
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }

                e.Effect = DragDropEffects.None;
                return;
            }

            // Unrecognised data shows no drop effect while hovering.
            e.Effect = DragDropEffects.None;
        }
        #endregion

        #endregion
    }
}
