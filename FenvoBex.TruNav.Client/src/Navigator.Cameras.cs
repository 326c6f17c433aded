using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Navigator user control is a control that looks like windows explore and is used to 
    /// display coordinator resources inside the treeView control contained in it.
    /// </summary>
    public partial class Navigator : UserControl
    {
        #region Event Handlers

        #region Device Event Handlers
        /// <summary>
		/// Firing of the DevicesAddDeviceManually event object.
		/// Should be executed if the right-click context-menu on a device node is activated.
		/// </summary>
		/// <remarks>
		/// The event will be handled in the MainForm's eventhandler method.
		/// </remarks>
        public event NodeHandler DevicesAddDeviceManually;
        private void FireDevicesAddDevice(TreeNode node)
        {
            if (DevicesAddDeviceManually != null)
            {
                DevicesAddDeviceManually(node);
            }
        }

        public event NodeHandler DevicesAddDeviceFromList;
        private void FireDevicesAddDeviceFromList(TreeNode node)
        {
            if (DevicesAddDeviceFromList != null)
            {
                DevicesAddDeviceFromList(node);
            }
        }

        /// <summary>
		/// Firing of the device node DevicesShowDiagnostics event object.
		/// Should be executed when in the right-click device node context-menu the DevicesShowDiagnostics is activated.
		/// </summary>
		/// <remarks>
		/// The event will be handled in the MainForm's eventhandler method.
		/// </remarks>
        public event NodeHandler DevicesShowDiagnostics;
        private void FireDevicesShowDiagnostics(TreeNode node)
        {
            if (DevicesShowDiagnostics != null)
            {
                DevicesShowDiagnostics(node);
            }
        }

        /// <summary>
        /// Firing of the device node DevicesOpenExportedVideoFile event object.
        /// Should be executed when in the right-click device node context-menu the DevicesOpenExportedVideoFile is activated.
        /// </summary>
        /// <remarks>
        /// The event will be handled in the MainForm's eventhandler method.
        /// </remarks>
        public event NodeHandler DevicesOpenExportedVideoFile;
        private void FireDevicesOpenExportedVideoFile(TreeNode node)
        {
            if (DevicesOpenExportedVideoFile != null)
            {
                DevicesOpenExportedVideoFile(node);
            }
        }

        #endregion Device Event Handlers

        #region User Event Handlers

        public TreeNode AddUsersNode()
        {
            treeNodeUsers = new TreeNode(CoordinatorText.GetText(TextId.Node_Users), (int)UserImages.Users, (int)UserImages.Users);
            treeView.Nodes.Add(treeNodeUsers);

            // Only a TreeViewMultiSelect has SingleNodeSelect; a plain TreeView is left as it is.
            if (treeNodeUsers.TreeView is TreeViewMultiSelect treeViewMultiSelect) treeViewMultiSelect.SingleNodeSelect = true;
                
            return treeNodeUsers;
        }

        public TreeNode AddUserNode(User user)
        {
            if (treeNodeUsers == null)
            {
                AddUsersNode();
            }

            int userImageIndex = (int)GetUserImageIndex(user);
            var newNode = new TreeNode(user.Name, userImageIndex, userImageIndex) { Tag = user };

            // A negative index means no existing name sorts after this one, so the node is
            // appended at the end.
            int insertIndex = GetIndexOf(treeNodeUsers, user.Name);

            if (insertIndex < 0)
            {
                treeNodeUsers.Nodes.Add(newNode);
            }
            else
            {
                treeNodeUsers.Nodes.Insert(insertIndex, newNode);
            }

            return newNode;
        }

        public void UpdateUser(User user)
        {
            if (user == null) return;

            var node = FindUserNode(user);
            if (node == null)
            {
                return;
            }

            int userImageIndex = (int)GetUserImageIndex(user);
            node.Text = user.Name;
            node.ImageIndex = userImageIndex;
            node.SelectedImageIndex = userImageIndex;
        }

        public TreeNode FindUserNode(User user)
        {
            if (TreeNodeUsers == null)
            {
                return null;
            }

            if (user == null)
            {
                return null;
            }

            foreach (TreeNode treeNode in treeNodeUsers.Nodes)
            {
                if (treeNode.Tag is User node && user.Id == node.Id)
                {
                    return treeNode;
                }
            }

            return null;
        }

        private UserImages GetUserImageIndex(User user)
        {
            return user.IsActive ? UserImages.ActiveUser : UserImages.InactiveUser;
        }

        public void DeleteUser(TreeNode node)
        {
            if (IsUserNode(node) == false) return;
            // A user node is expected to have a parent, the Users node.
            node.Parent.Nodes.Remove(node);
        }

        public void DeleteSelectedUser()
        {
            var treeNode = treeView.SelectedNode;

            if (IsUserNode(treeNode) == false) return;

            var parentNode = treeNode.Parent;
            parentNode.Nodes.Remove(treeNode);
        }

        public void UpdateUserActiveSetting(User user)
        {
            if (user == null) return;

            var node = FindUserNode(user);

            // An active user with no node is added. An existing node is refreshed only while
            // deactivated users are shown.
            if (user.IsActive)
            {
                if (node == null)
                {
                    // add user node, if not yet in navigator.
                    AddUserNode(user);
                }
                else if (toolStripMenuItemUsersIncludeDeactivatedUsers.Checked)
                {
                    int userImageIndex = (int)GetUserImageIndex(user);
                    node.ImageIndex = userImageIndex;
                    node.SelectedImageIndex = userImageIndex;
                    node.Tag = user;
                }
            }
            else
            {
                // A deactivated user's node is removed whatever the include-deactivated setting
                // is.
                if (node != null)
                {
                    var parent = node.Parent;
                    // The null-conditional covers a node that has already been detached from the
                    // tree.
                    parent?.Nodes.Remove(node);
                }
            }
        }

        public void UserNameUpdate(TreeNode node, string nameLabel)
        {
            if (handlingAfterLabelEditEvent) return;

            if (nameLabel == null) return;

            if (IsUserNode(node) == false) return;

            // The flag blocks re-entry, because writing node.Text inside BeginEdit/EndEdit can
            // raise the label-edit events again.
            handlingAfterLabelEditEvent = true;
            var resetString = string.Empty;
            try
            {
                // The handler returns the text the node should show. With no handler the typed
                // name is kept.
                resetString = FireUserNameEdited(node.Tag as User, nameLabel);
            }
            finally
            {
                node.BeginEdit();
                node.Text = resetString;
                node.EndEdit(false);
                handlingAfterLabelEditEvent = false;
            }
        }

        public void SelectUsersNode(TreeNode node)
        {
			FireNodeSelectedUsers(node);
		}

        private void addUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireUserAdd(treeView.SelectedNode);
        }

        private void includeDeactivatedUsersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripMenuItemUsersIncludeDeactivatedUsers.Checked = !toolStripMenuItemUsersIncludeDeactivatedUsers.Checked;
            // The menu check state is toggled first, so subscribers receive the new value.
            FireUsersIncludeDeactivatedUsers(treeView.SelectedNode, toolStripMenuItemUsersIncludeDeactivatedUsers.Checked);
        }

        private void toolStripMenuItemUsersLogoutEverone_Click(object sender, EventArgs e)
        {
            var mainMenuLabel = CoordinatorText.GetText(TextId.MainMenu_ForceLogOutClients);
            var mainMenuMessage = CoordinatorText.GetText(TextId.MainMenu_Message_ForceLogOutClients);

            // Logging everyone out needs an explicit Yes; any other answer cancels it.
            if (MessageBox.Show(mainMenuMessage, mainMenuLabel, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            FireForceLogoutAllUsers();
        }

        private void renameUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editing flag is recomputed on every rename request. With no subscriber, editing
            // stays off.
            treeView.LabelEdit = FireIsUserNameEditingAllowed(treeView.SelectedNode, treeView.SelectedNode.Tag as User);
            if (treeView.LabelEdit == false) return;

            treeView.SelectedNode.BeginEdit();
        }

        private void deactivateUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;
            FireUserDeactivate(treeView.SelectedNode, treeView.SelectedNode.Tag as User);
        }

        private void deleteUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;
            FireUserDelete(treeView.SelectedNode, treeView.SelectedNode.Tag as User);
        }
        #endregion User Event Handlers



        #region User Event Trigger
        /// <summary>
        /// Firing of the UsersIncludeDeactivatedUsers event object.
        /// Should be executed if UsersIncludeDeactivatedUsers event object if the right-click context-menu on a user node is activated.
        /// </summary>
        /// <remarks>
        /// The event will be handled in the MainForm's eventhandler method.
        /// </remarks>
        public event NodeBoolHandler UsersIncludeDeactivatedUsers;
        private void FireUsersIncludeDeactivatedUsers(TreeNode node, bool doShow)
        {
            if (UsersIncludeDeactivatedUsers != null)
            {
                UsersIncludeDeactivatedUsers(node, doShow);
            }
        }

        /// <summary>
		/// Firing of the node UserNameEdited event object. Should be executed
		/// if the user's name editing is allowed and the node object named has been edited.
        /// </summary>
		/// <remarks>
		/// The event will be handled in the MainForm's eventhandler method.
		/// </remarks>
        public event UserStringHandler UserNameEdited;
        private string FireUserNameEdited(User user, string newName)
        {
            if (UserNameEdited != null)
            {
                return UserNameEdited(user, newName);
            }
            // With no subscriber the new name is accepted unchanged.
            return newName;
        }

        /// <summary>
		/// Firing of the node UserDoubleClicked event object.
		/// Should be executed every time when user node object on the tree is double-clicked.
		/// </summary>
		/// <remarks>
		/// The event will be handled in the MainForm 's eventhandler method.
		/// </remarks>
        public event NodeUserHandler UserDoubleClicked;
        private void FireUserDoubleClicked(TreeNode node, User user)
        {
            if (UserDoubleClicked != null)
            {
                UserDoubleClicked(node, user);
            }
        }

        /// <summary>
		/// Firing of the NodeSelectedUsers event object.
		/// Should be executed every time when user node on the tree is selected.
		/// </summary>
		/// <remarks>
		/// The event will be handled in the MainForm's eventhandler method.
		/// </remarks>
        public event NodeHandler NodeSelectedUsers;
        private void FireNodeSelectedUsers(TreeNode node)
        {
            if (NodeSelectedUsers != null)
            {
                NodeSelectedUsers(node);
            }
        }

        /// <summary>
        /// Firing of the node NodeSelectedUser event object.
        /// Should be executed every time when user object on the tree is selected.
        /// </summary>
        /// <remarks>
        /// The event will be handled in the MainForm's eventhandler method.
        /// </remarks>
        public event NodeUserHandler NodeSelectedUser;
        private void FireNodeSelectedUser(TreeNode node, User user)
        {
            if (NodeSelectedUser != null)
            {
                NodeSelectedUser(node, user);
            }
        }

        /// <summary>
		/// Firing of the node UserAdd event object.
		/// Should be executed every time when user node object on the tree addUserToolStripMenu context menu item is clicked.
		/// </summary>
		/// <remarks>
		/// The eventmethod in form MainForm handles the event.
		/// </remarks>
        public event NodeHandler UserAdd;
        private void FireUserAdd(TreeNode usersNode)
        {
            if (UserAdd != null)
            {
                UserAdd(usersNode);
            }
        }

        /// <summary>
		/// Firing of the node UserDelete event object.
		/// Should be executed every time when the user device node object on the tree
		/// deleteUserToolStripMenu context menu item is clicked.
		/// </summary>
		/// <remarks>
		/// The eventmethod in form MainForm handles the event.
		/// </remarks>
        public event NodeUserHandler UserDelete;
        private void FireUserDelete(TreeNode node, User user)
        {
            if (UserDelete != null)
            {
                UserDelete(node, user);
            }
        }

        /// <summary>
		/// Firing of the node UserDeactivate event object.
		/// Should be executed every time when the user node object on the tree
		/// devicesDeactivateUser context menu item is clicked.
		/// </summary>
		/// <remarks>
		/// The eventmethod in form MainForm handles the event.
		/// </remarks>
        public event NodeUserHandler UserDeactivate;
        private void FireUserDeactivate(TreeNode node, User user)
        {
            if (UserDeactivate != null)
            {
                UserDeactivate(node, user);
            }
        }

        /// <summary>
		/// Firing of the node IsUserNameEditingAllowed event object.
		/// </summary>
		/// <remarks>
		/// If the event returns true, the user's name editing is allowed else not.  
		/// </remarks>
        public event BoolNodeUserHandler IsUserNameEditingAllowed;
        private bool FireIsUserNameEditingAllowed(TreeNode node, User user)
        {
            if (IsUserNameEditingAllowed != null)
            {
                return IsUserNameEditingAllowed(node, user);
            }
            // With no subscriber, renaming a user is refused.
            return false;
        }

        /// <summary>
		/// Firing of the force logout event.
		/// </summary>
        public event NodeForceLogoutAllUsers ForceLogoutAllUsers;
        private void FireForceLogoutAllUsers()
        {
            if (ForceLogoutAllUsers != null)
            {
                ForceLogoutAllUsers();
            }
        }
        #endregion User Event Trigger



        #region Group UI event handling and routing

        public TreeNode AddGroupsNode()
        {
            treeNodeGroups = new TreeNode(CoordinatorText.GetText(TextId.Node_Groups), (int)GroupImages.Groups, (int)GroupImages.Groups);
            treeView.Nodes.Add(treeNodeGroups);
            return treeNodeGroups;
        }

        public TreeNode AddGroupNode(Group group)
        {
            if (treeNodeGroups == null)
            {
                AddGroupsNode();
            }

            var newNode = new TreeNode(group.Name, (int)GroupImages.ClosedGroup, (int)GroupImages.ClosedGroup) { Tag = group };
            int insertIndex = GetIndexOf(treeNodeGroups, group.Name);

            if (insertIndex < 0)
            {
                treeNodeGroups.Nodes.Add(newNode);
            }
            else
            {
                treeNodeGroups.Nodes.Insert(insertIndex, newNode);
            }

            return newNode;
        }

        public void UpdateGroup(Group nodeGroup)
        {
            // check if the node is already in the tree.
            if (nodeGroup == null) return;

            // The node is looked up with the caller's object, but its name is taken from the data
            // store copy.
            var groupNode = FindGroupNode(nodeGroup);

            var group = Builder.CoordinatorDataStore.GetGroup(nodeGroup.Id);
            if (groupNode == null || group == null)
            {
                return;
            }

            groupNode.Text = group.Name;
            // Also writes the stored name back into the caller's object, so that object and the
            // node agree.
            nodeGroup.Name = group.Name;
        }

        public TreeNode FindGroupNode(Group group)
        {
            if (treeNodeGroups == null)
            {
                return null;
            }

            if (group == null)
            {
                return null;
            }

            foreach (TreeNode treeNode in treeNodeGroups.Nodes)
            {
                // get the tag from TreeView Node
                Group node = treeNode.Tag as Group;
                // Every child of the groups node is expected to carry a Group in its Tag.
                if (group.Id == node.Id)
                {
                    return treeNode;
                }
            }
            return null;
        }

        public void DeleteGroup(TreeNode groupNode)
        {
            if (IsGroupNode(groupNode) == false) return;

            groupNode.Parent.Nodes.Remove(groupNode);
        }

        private void addGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //check for selected group node else return
            if (treeView.SelectedNode == null) return;

            FireGroupAdd(treeView.SelectedNode);
        }

        private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected node must exist; this handler does not check for it.
            FireGroupDelete(treeView.SelectedNode, treeView.SelectedNode.Tag as Group);
        }

        public void GroupNameUpdate(TreeNode node, string nameLabel)
        {
            if (handlingAfterLabelEditEvent) return;

            if (nameLabel == null) return;

            if (IsGroupNode(node) == false) return;

            // Same re-entry guard as the user rename path; the label is rewritten inside finally
            // so the flag is always cleared.
            handlingAfterLabelEditEvent = true;
            var resetString = string.Empty;
            try
            {
                // With no subscriber the edited name is echoed back, so the label keeps what the
                // user typed.
                resetString = FireGroupNameEdited(node.Tag as Group, nameLabel);
            }
            finally
            {
                // reset the node's label to the original name as this will be set by event callback after rename command returns
                node.BeginEdit();
                node.Text = resetString;
                node.EndEdit(false);
                handlingAfterLabelEditEvent = false;
            }
        }
        public void SelectGroupsNode(TreeNode node)
        {
            FireNodeSelectedGroups(node);
        }

        #endregion Group Event Handling and routing

        #region group Event Trigger
        public event NodeGroupHandler GroupDoubleClicked;
        private void FireGroupDoubleClicked(TreeNode node, Group group)
        {
            if (GroupDoubleClicked != null)
            {
                GroupDoubleClicked(node, group);
            }
        }

        public event NodeHandler NodeSelectedGroups;
        private void FireNodeSelectedGroups(TreeNode node)
        {
            if (NodeSelectedGroups != null)
            {
                NodeSelectedGroups(node);
            }
        }

        public event NodeGroupHandler NodeSelectedGroup;
        private void FireNodeSelectedGroup(TreeNode node, Group group)
        {
            if (NodeSelectedGroup != null)
            {
                NodeSelectedGroup(node, group);
            }
        }

        public event NodeHandler GroupAdd;
        private void FireGroupAdd(TreeNode groupsNode)
        {
            if (GroupAdd != null)
            {
                GroupAdd(groupsNode);
            }
        }

        public event NodeGroupHandler GroupDelete;
        private void FireGroupDelete(TreeNode node, Group group)
        {
            if (GroupDelete != null)
            {
                GroupDelete(node, group);
            }
        }

        public event GroupStringHandler GroupNameEdited;
        private string FireGroupNameEdited(Group group, string newName)
        {
            if (GroupNameEdited != null)
            {
                return GroupNameEdited(group, newName);
            }
            return newName;
        }
        public event BoolNodeGroupHandler IsGroupNameEditingAllowed;
        private bool FireIsGroupNameEditingAllowed(TreeNode node, Group group)
        {
            if (IsGroupNameEditingAllowed != null)
            {
                return IsGroupNameEditingAllowed(node, group);
            }
            // With no subscriber, renaming a group is refused.
            return false;
        }
        #endregion group Event Trigger


        #region Camera UI event handling and routing

        /// <summary>
        /// Returns an insert position among the camera's siblings under its device node, or -1 to
        /// append. Returns 0 for a camera with no parent, which puts it first.
        /// </summary>
        private int CameraGetIndexOf(Camera camera)
        {
            if (camera == null)
            {
                return -1;
            }
            var device = camera.Parent;
            if (device == null)
            {
                return 0;
            }

            TreeNode deviceNode = DeviceNodeFind(device);
            foreach (TreeNode cameraNode in deviceNode.Nodes)
            {
                // This reads the CameraOrder member of the control, while
                // CameraGetInsertionIndexOf reads the machine setting.
                if (CameraOrder == CameraOrder.Title)
                {
                    // order the cameras by label
                    if (string.Compare(camera.Title, cameraNode.Text, true) <= 0) //label
                    {
                        return cameraNode.Index; //insert before
                    }
                }
                else
                {
                    // order the cameras by number
                    var nodeCamera = cameraNode.Tag as Camera;
                    // Nodes whose Tag is not a Camera are skipped in number order.
                    if (nodeCamera != null && camera.Number.CompareTo(nodeCamera.Number) <= 0)
                    {
                        return cameraNode.Index; //insert before
                    }
                }
            }
            return -1;
        }

        private int CameraGetInsertionIndexOf(TreeNode parentNode, Camera camera)
        {
            if (parentNode == null)
            {
                return -1;
            }
            // An empty parent returns -1 straight away, so the new node is simply appended.
            if (parentNode.Nodes.Count == 0)
            {
                return -1; // add at end - node is first node added, so no indexes yet
            }

            if (Builder.CoordinatorDataStore.Settings.Machine.CameraOrder == CameraOrder.Number)
            {
                return CameraGetInsertionIndexOfByNumber(parentNode, camera);
            }

            return CameraGetInsertionIndexOfByTitle(parentNode, camera);
        }

        private int CameraGetInsertionIndexOfByNumber(TreeNode parentNode, Camera camera)
        {
            foreach (TreeNode testNode in parentNode.Nodes)
            {
                var testCamera = testNode.Tag as Camera;
                // Number order compares Slot, not Number. Every child must carry a Camera Tag.
                if (camera.Slot <= testCamera.Slot)
                {
                    // order the cameras by number
                    return testNode.Index; //insert before
                }
            }
            return -1; // add at end
        }

        private int CameraGetInsertionIndexOfByTitle(TreeNode parentNode, Camera camera)
        {
            foreach (TreeNode testNode in parentNode.Nodes)
            {
                // The comparison is case-sensitive, unlike CameraGetIndexOf. For example, "b" and
                // "B" may end up in a different order here.
                if (string.Compare(camera.Title, testNode.Text) <= 0) //label
                {
                    return testNode.Index; //insert before
                }
            }
            return -1; // add at end
        }

        /// <summary>
        /// Updates the camera's node in the treeview; depending on the camera's visibility the node is updated or added, or removed.
        /// </summary>
        /// <param name="camera">camera to update</param>
        public void CameraUpdate(Camera camera)
        {
            if (treeView.IsDisposed)
            {
                return;
            }
            if (camera == null)
            {
                return;
            }
            // Disconnected devices are skipped entirely, so their camera nodes keep their previous
            // state.
            if (camera.Device.IsConnected == false)
            {
                return;
            }

            // The camera is shown if either the camera-level rights or the tree access permission
            // on its device allows it.
            bool hasRights = Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, camera.Device.Id);
            bool isAuthorized = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Device.Id, PermissionCodeEnum.AccessToTreeview);

            if (hasRights == false && isAuthorized == false)
            {
                return;
            }

            if (camera.IsVisible)
            {
                CameraUpdateVisible(camera);
            }
            else
            {
                CameraUpdateHidden(camera);
            }

            // A view camera that is no longer streaming resets the icon of its panoramic parent
            // node.
            if (camera.Videos.Count == 0 && camera is CameraView)
            {
                CameraPanoramic panoCamera = (camera as CameraView).PanoramicCamera;

                TreeNode deviceNode = DeviceNodeFind(panoCamera);
                if (deviceNode != null)
                {
                    deviceNode.ImageIndex = DeviceCameraPanoramicImageIndexGet(panoCamera);
                    deviceNode.SelectedImageIndex = DeviceCameraPanoramicImageIndexGet(panoCamera);
                }
            }
        }

        private void CameraUpdateVisible(Camera camera)
        {
            TreeNode cameraNode = CameraNodeFind(camera);
            if (cameraNode == null)
            {
                // The rights are checked again before adding, because the tree-permission path
                // alone allows updating but not adding.
                if (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, camera.Device.Id) == false)
                {
                    // camera not found in tree to update, and no rights to add
                    return;
                }

                CameraAdd(camera);
                return;
            }

            var imageIndex = CameraGetImageIndex(camera);
            if (cameraNode.Text != camera.Title)
            {
                cameraNode.Text = camera.Title;
            }
            cameraNode.ImageIndex = imageIndex;
            cameraNode.SelectedImageIndex = imageIndex;
            cameraNode.ToolTipText = CameraToolTip(camera);

            // The logical view is refreshed only for an existing node; the add path returns before
            // this call.
            LogicalViewCameraUpdateVisible(camera);
        }

        protected virtual int CameraGetImageIndex(Camera camera)
        {
            // A CameraInfo in the Tag marks hot tiling; when IsHotTile is false, the plain icon is
            // used.
            CameraInfo cameraInfo = camera.Tag as CameraInfo; //check for hot tiling info
            // Precedence: fisheye device first, then PTZ (dome), then brick. A virtual stream icon
            // is chosen only in the brick branch.
            if (IsFisheyeDevice(camera.Parent))
            {
                if (camera.Videos.Count > 0) //camera is streaming
                {
                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.FisheyeCameraStreaming;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.FisheyeCameraHotTileStreaming;
                    }
                    else
                    {
                        return (int)CameraImages.FisheyeCameraStreaming;
                    }
                }
                else //camera is not streaming
                {
                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.FisheyeCamera;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.FisheyeCameraHotTile;
                    }
                    else
                    {
                        return (int)CameraImages.FisheyeCamera;
                    }
                }
            }
            else if (camera.PtzEnabled)
            {
                if (camera.Videos.Count > 0) //camera is streaming
                {
                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.DomeCameraStreaming;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.DomeCameraHotTileStreaming;
                    }
                    else
                    {
                        return (int)CameraImages.DomeCameraStreaming;
                    }
                }
                else //camera is not streaming
                {
                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.DomeCamera;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.DomeCameraHotTile;
                    }
                    else
                    {
                        return (int)CameraImages.DomeCamera;
                    }
                }
            }
            else
            {
                if (camera.Videos.Count > 0) //camera is streaming
                {
                    if (camera.IsVirtualStream)
                    {
                        return (int)CameraImages.VirtualCameraStreaming;
                    }

                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.BrickCameraStreaming;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.BrickCameraHotTileStreaming;
                    }
                    else
                    {
                        return (int)CameraImages.BrickCameraStreaming;
                    }
                }
                else //camera is not streaming
                {
                    if (camera.IsVirtualStream)
                    {
                        return (int)CameraImages.VirtualCamera;
                    }

                    if (cameraInfo == null) //not hot tiling
                    {
                        return (int)CameraImages.BrickCamera;
                    }
                    else if (cameraInfo.IsHotTile) //hot tiling
                    {
                        return (int)CameraImages.BrickCameraHotTile;
                    }
                    else
                    {
                        return (int)CameraImages.BrickCamera;
                    }
                }
            }
        }

        public bool IsFisheyeDevice(Device device)
        {
            // Serial numbers starting with "TVF" should only map to Fisheye cameras.
            if (device == null)
            {
                return false;
            }
            if (device.SerialNumber == null)
            {
                return false;
            }
            return (device is CameraPanoramic || device.SerialNumber.StartsWith("TVF", StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Removes the node first, then closes the camera's videos and tiles and drops it from the
        /// map, so a hidden camera keeps no open stream.
        /// </summary>
        private void CameraUpdateHidden(Camera camera)
        {
            TreeNode camNode = CameraNodeFind(camera);
            if (camNode != null)
            {
                camNode.Remove();
            }

            // shut down video and remove from node - callback handlers will take care of the rest of the code
            foreach (var video in camera.Videos)
            {
                if (video != null)
                {
                    // A local recording is reported to the collector before it is stopped.
                    if (video.IsLocalFileRecording)
                    {
                        Builder.CoordinatorCollector.LocalRecordingStopped(video);
                        Builder.CoordinatorController.LocalRecordingStop(video);
                    }

                    Builder.CoordinatorHal.VideoClose(video);
                }
            }
            // The list is cleared after the loop; clearing it during enumeration would throw.
            camera.Videos.Clear();

            Builder.CoordinatorViewer.TilesClose(camera);
            Builder.CoordinatorNavigator.MapDeleteCamera(camera);
        }
        /// <summary>
        /// Adds the camera node to the specified parent node
        /// </summary>
        /// <param name="deviceOrEncoderOrPanoramicCameraNode">Can be a device node or an encoder node or a panoramic camera node</param>
        /// <param name="camera"></param>
        /// <returns></returns>
        public TreeNode CameraAdd(TreeNode deviceOrEncoderOrPanoramicCameraNode, Camera camera)
        {
            if (deviceOrEncoderOrPanoramicCameraNode == null)
            {
                return null;
            }
            // Hidden cameras are never added.
            if (!camera.IsVisible)
            {
                return null;
            }

            // A node without a Tag is replaced by the camera's device node, so a placeholder
            // parent redirects the camera there.
            if (deviceOrEncoderOrPanoramicCameraNode.Tag == null)
            {
                deviceOrEncoderOrPanoramicCameraNode = DeviceNodeFind(camera.Parent.Id);
            }

            if (ContainsCameraNode(deviceOrEncoderOrPanoramicCameraNode, camera))
            {
                return null;
            }

            var imageIndex = CameraGetImageIndex(camera);
            var newTreeNode = new TreeNode(camera.Title, imageIndex, imageIndex);
            // Name is the bare title here, while CameraAppend uses "device_title".
            newTreeNode.Name = camera.Title;
            newTreeNode.Tag = camera;
            newTreeNode.ToolTipText = CameraToolTip(camera);

            // The index comes from the camera's device node, which may not be the target parent
            // (an encoder or panoramic node). An index past the end falls back to appending.
            var insertIndex = CameraGetIndexOf(camera);
            if (insertIndex < 0)
            {
                deviceOrEncoderOrPanoramicCameraNode.Nodes.Add(newTreeNode);
            }
            else if (insertIndex < deviceOrEncoderOrPanoramicCameraNode.Nodes.Count)
            {
                deviceOrEncoderOrPanoramicCameraNode.Nodes.Insert(insertIndex, newTreeNode);
            }
            else
            {
                deviceOrEncoderOrPanoramicCameraNode.Nodes.Add(newTreeNode);
            }
            return newTreeNode;
        }

        public string CameraToolTip(Camera camera)
        {
            string toolTip = CoordinatorText.GetText(TextId.Common_Channel);
            string cameraIndex = Builder.CoordinatorHal.CameraDynamicChannelIndexString(camera);
            return string.Format("{0} - {1}", toolTip, cameraIndex);
        }

        public TreeNode CameraAppend(TreeNode deviceNode, Camera camera)
        {
            if (ContainsCameraNode(deviceNode, camera))
            {
                return null;
            }

            var imageIndex = CameraGetImageIndex(camera);
            var newTreeNode = new TreeNode(camera.Title, imageIndex, imageIndex);

            var parentDevice = deviceNode.Tag as Device;
            // The node name combines device and camera titles. For example, device "Lobby" and
            // camera "Door" give "Lobby_Door". deviceNode must carry a Device Tag.
            newTreeNode.Name = parentDevice.Title + "_" + camera.Title;
            newTreeNode.Tag = camera;
            newTreeNode.ToolTipText = CameraToolTip(camera);

            var index = CameraGetInsertionIndexOf(deviceNode, camera);
            if (index < 0)
            {
                deviceNode.Nodes.Add(newTreeNode);
            }
            else
            {
                deviceNode.Nodes.Insert(index, newTreeNode);
            }

            return newTreeNode;
        }

        private bool ContainsCameraNode(TreeNode deviceNode, Camera camera)
        {
            // virtual stream HotTile might not have valid id yet
            if (camera.Id < 0) 
            {
                return false;
            }

            foreach (TreeNode nodeCamera in deviceNode.Nodes)
            {
                var tag = nodeCamera.Tag as Camera;

                if (tag != null && tag.Id == camera.Id)
                {
                    return true;
                }
            }

            return false;
        }

        public TreeNode CameraAdd(Camera camera)
        {
            int deviceId = camera.Parent.Id;
            TreeNode deviceNode = DeviceNodeFind(deviceId);
            // Only a real device node is accepted; otherwise nothing is added and null is
            // returned.
            if (IsDeviceNode(deviceNode) == false) return null;

            return CameraAdd(deviceNode, camera);
        }

        public void CameraDelete(TreeNode nodeCamera)
        {
            if (nodeCamera == null) return;

            if (IsCameraNode(nodeCamera) == false) return;

            nodeCamera.Parent.Nodes.Remove(nodeCamera);
        }

        public void CameraDelete(Camera camera)
        {
            var nodeCamera = CameraNodeFind(camera);
            CameraDelete(nodeCamera);
        }

        public Camera CameraGet(TreeNode cameraNode)
        {
            if (cameraNode == null) return null;

            return cameraNode.Tag as Camera;
        }

        /// <summary>
        /// Finds the given camera's tree node.
        /// </summary>
        /// <param name="deviceNode">The device node where the camera belongs to</param>
        /// <param name="camera">Given camera camera to look for</param>
        /// <returns>Reference of the node searched for or null in case the node wasn't found.</returns>
        public TreeNode CameraNodeFind(TreeNode deviceNode, Camera camera)
        {
            if (deviceNode == null) return null;

            if ((deviceNode.Tag as Device) == null) return null;

            // Encoder and panoramic children are searched in turn; the search goes on to later
            // children when one of them holds no match.
            foreach (TreeNode treeNode in deviceNode.Nodes)
            {
                if (treeNode.Tag is Camera)
                {
                    Camera node = treeNode.Tag as Camera;
                    if (camera.Id != node.Id) continue;
                    return treeNode;
                }
                else if (treeNode.Tag is Encoder)
                {
                    TreeNode found = CameraNodeFind(treeNode, camera);
                    if (found != null) return found;
                }
                else if (treeNode.Tag is CameraPanoramic)
                {
                    TreeNode found = CameraNodeFind(treeNode, camera);
                    if (found != null) return found;
                }
            }
            return null;
        }

        private TreeNode CameraNodeFind(Camera camera)
        {
            return CameraNodeFind(camera.Id, treeNodeDevices);
        }

        public TreeNode CameraNodeFind(int cameraId)
        {
            if (cameraId < 0)
            {
                return null;
            }
            return CameraNodeFind(cameraId, treeNodeDevices);
        }

        public Camera CameraFind(int cameraId)
        {
            if (cameraId < 0)
            {
                return null;
            }

            TreeNode node = CameraNodeFind(cameraId, treeNodeDevices);
            return CameraGet(node);
        }

        /// <summary>
        /// Depth-first search over the whole subtree; a negative id or a null node gives null.
        /// </summary>
        private TreeNode CameraNodeFind(int cameraId, TreeNode node)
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
            if (camera != null && camera.Id == cameraId)
            {
                return node;
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                TreeNode cameraNode = CameraNodeFind(cameraId, childNode);
                if (cameraNode != null)
                {
                    return cameraNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Detects a camera whose kind (PTZ, view or plain) no longer matches the icon family on
        /// its node, so the caller can rebuild it. Returns false for a node that does not hold a
        /// camera.
        /// </summary>
        public bool HasCameraTypeChanged(TreeNode cameraNode)
        {
            Camera camera = cameraNode.Tag as Camera;
            if (camera == null)
            {
                return false;
            }

            // PTZ is tested first, so a PTZ-enabled CameraView is judged against the dome icons,
            // not the fisheye ones.
            if (camera.PtzEnabled)
            {
                return !IsDomeCameraImage(cameraNode.ImageIndex);
            }
            else if (camera is CameraView)
            {
                return !IsFisheyeCameraImage(cameraNode.ImageIndex);
            }
            else
            {
                return !IsBrickCameraImage(cameraNode.ImageIndex);
            }
        }

        private bool IsDomeCameraImage(int imageIndex)
        {
            // Index ranges are positions in the tree's image list; the dome, brick and fisheye
            // ranges must not overlap, or a type change would go unnoticed.
            return (imageIndex >= 4 && imageIndex <= 7) 
                || (imageIndex >= 39 && imageIndex <= 40);
        }

        private bool IsBrickCameraImage(int imageIndex)
        {
            return (imageIndex >= 0 && imageIndex <= 3)
                || (imageIndex >= 41 && imageIndex <= 42) 
                || (imageIndex == 30 || imageIndex == 31);
        }

        private bool IsFisheyeCameraImage(int imageIndex)
        {
            return (imageIndex >= 8 && imageIndex <= 12)
                || (imageIndex >= 44 && imageIndex <= 48);
        }

        private void renameCameraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The editing flag is recomputed for every rename; it stays off when no subscriber
            // allows it.
            treeView.LabelEdit = FireCameraNameEditingAllowed(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
            if (treeView.LabelEdit == false) return;

            treeView.SelectedNode.BeginEdit();
        }

        private void configureCameraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;

            FireCameraConfigure(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
        }

        private void searchCameraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //check for selected camera node else return
            if (treeView.SelectedNode == null) return;

            FireCameraSearch(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
        }

        private void VideoExportCameraToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;

            FireCameraVideoExport(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
        }

        private void manageSequencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null) return;

            FireCameraPtzSequencesManage(treeView.SelectedNode, treeView.SelectedNode.Tag as Camera);
        }

        #endregion camera Event Handling and routing

        #endregion Event Handlers
    }
}
