/*
 * Builds and maintains the device-folder and group branches of the navigator tree, and answers the
 * navigator's permission questions. Folder nodes are filled recursively: DeviceFoldersAdd asks the
 * data store for the child folders of a node's folder, and DeviceFolderAdd adds each visible
 * folder, its devices, and then its own subfolders. Creating, renaming, moving and deleting
 * folders or groups writes to Builder.CoordinatorDataStore first and then updates the tree through
 * _navigator; folder adds and moves then reapply user permissions. The Permissions region combines
 * CurrentUserPermissions checks at management, folder, device, camera, map and panel level. Its
 * recursive "any accessible" searches decide whether a folder branch is worth showing.
 */
#region CoordinatorNavigator.cs

#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

#endregion

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Copies a camera's connection and identity fields into a DeviceManager.Device of type
        /// Camera, marked as activated and as in TruNav. HttpPort is fixed at 80, SerialNumber is
        /// empty, and AssignedTo takes the parent string. The record is only returned; nothing here
        /// registers it.
        /// </summary>
        private DeviceManager.Device CreateDeviceManagerDevice(FenvoBex.Hal.CameraPanoramic camera, string parent)
        {
            return new DeviceManager.Device
                       {
                           IPAddress = camera.Address,
                           Port = camera.Port,
                           Username = camera.UserName,
                           Password = camera.Password,
                           Model = camera.Model,
                           HttpPort = 80,
                           IsInTruNav = true,
                           SerialNumber = String.Empty,
                           Firmware = camera.FirmwareVersion,
                           Activated = true,
                           Title = camera.Title,
                           MacAddress = camera.MacAddress,
                           Type = DeviceManager.DeviceType.Camera,
                           AssignedTo = parent
                       };
        }

        /// <summary>
        /// Builds a TruPortal-type DeviceManager record from an access control panel and registers
        /// it in the TruNav list. It marks the record as activated and in TruNav, gives it the
        /// ChangeIp capability and starts it with status None.
        /// </summary>
        public void AddAccessPanelToDeviceManager(AccessControlPanel panel)
        {
            var info = new DeviceManager.Device();
            info.Type = DeviceManager.DeviceType.TruPortal;
            info.Activated = true;
            info.Capabilities = DeviceManager.DeviceCapabilities.ChangeIp;
            info.Firmware = panel.FirmwareVersion;
            info.IPAddress = panel.Address;
            info.Username = panel.UserName;
            info.Password = panel.Password;
            info.IsInTruNav = true;
            info.SerialNumber = panel.SerialNumber;
            info.Status = DeviceManager.DeviceStatus.None;
            info.Title = panel.Title;
            // Unlike the camera record, the panel's MAC address is passed through
            // FormattedMacAddress instead of being copied as it is.
            info.MacAddress = DeviceManager.Helper.FormattedMacAddress(panel.MacAddress);
            info.Model = panel.Model;
            info.UseSSL = panel.UseSSL;
            info.Port = panel.Port;
            // HttpPort mirrors the panel's own Port here, while the camera record uses a fixed 80.
            info.HttpPort = panel.Port;

            // This is the only step that publishes the record; without it the populated object is
            // simply discarded.
            DeviceManager.Builder.CoordinatorDeviceManager.AddToTruNavList(info);
        }
        #region Device Folders tree
        /// <summary>
        /// Adds the child folders of parentNode's folder under that node; each one recurses through
        /// DeviceFolderAdd, so the whole subtree is built. A null parentNode means the top level:
        /// null is passed to DeviceFolderGetChildren, and the new nodes go under the navigator's
        /// devices root.
        /// </summary>
        protected void DeviceFoldersAdd(TreeNode parentNode)
        {
            // The "as" cast yields null when the node's Tag is not a DeviceFolder, so such a node
            // is queried the same way as the top level.
            DeviceFolder parentFolder = (parentNode == null) ? null : parentNode.Tag as DeviceFolder;
            // ToArray takes a snapshot of the children before any tree nodes are added.
            DeviceFolder[] childDeviceFolders = Builder.CoordinatorDataStore.DeviceFolderGetChildren(parentFolder).ToArray();
            // The substitution comes after the folder lookup, so the devices root's own Tag is
            // never read.
            if (parentNode == null)
            {
                parentNode = _navigator.TreeNodeDevices;
            }
            foreach (DeviceFolder folder in childDeviceFolders)
            {
                DeviceFolderAdd(folder, parentNode);
            }
        }

        /// <summary>
        /// A folder and its whole subtree are skipped unless the user has ViewDevices on the folder
        /// or some device beneath it is accessible. The check searches nested folders as well, so a
        /// folder is hidden only when nothing below it qualifies.
        /// </summary>
        private void DeviceFolderAdd(DeviceFolder deviceFolder, TreeNode parentNode)
        {
            if (!IsAnyDeviceAccessibleToUser(deviceFolder) &&
                !Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Folder, deviceFolder.Id, PermissionCodeEnum.ViewDevices))
            {
                return;
            }
            // The new folder node is filled with its own devices first. Recursion then continues
            // into its child folders via DeviceFoldersAdd.
            TreeNode folderNode = _navigator.DeviceFolderAdd(parentNode, deviceFolder);
            DevicesAdd(folderNode);
            DeviceFoldersAdd(folderNode);
        }

        /// <summary>
        /// Adds one folder, with its devices and subfolders, under the treeNodeDevices field,
        /// applying the same visibility rule as any other folder.
        /// </summary>
        private void DeviceFolderAddWithDevices(DeviceFolder deviceFolder)
        {
            DeviceFolderAdd(deviceFolder, treeNodeDevices);
        }

        /// <summary>
        /// Creates and stores a new folder under parentDeviceFolder with a generated title of the
        /// form "&lt;NewFolder text&gt; N", trying N = 1, 2, 3 and so on. For example, if "… 1" and
        /// "… 2" already exist, the folder gets "… 3". The loop has no upper bound. It ends only
        /// when DeviceFolderAdd succeeds or throws something other than DuplicateTitleException. On
        /// success, permissions are reapplied before the folder is returned.
        /// </summary>
        private DeviceFolder DeviceFolderAdd(DeviceFolder parentDeviceFolder)
        {
            // The suffix is incremented before its first use, so the first candidate title ends in
            // 1.
            int suffix = 0;
            
            DeviceFolder deviceFolder = new DeviceFolder {Parent = parentDeviceFolder};
            string title;
            while (true)
            {
                suffix++;
                title = CoordinatorText.GetText(TextId.NewFolder) + " " + suffix;
                // The existence check skips titles already known to be taken. The catch below
                // handles a store that still rejects a title the check let through; the loop then
                // moves on to the next suffix.
                if (!Builder.CoordinatorDataStore.DeviceFolderTitleExists(title))
                {
                    deviceFolder.Title = title;
                    try
                    {
                        Builder.CoordinatorDataStore.DeviceFolderAdd(deviceFolder);
                        // Permissions are reapplied to every folder, device and camera right after
                        // the store accepts the folder, so the new folder has them before it is
                        // returned.
                        Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                        return deviceFolder;
                    }
                    catch (DuplicateTitleException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the single folder behind the node with user prompts enabled, so the task checks
        /// and the confirmation dialog apply.
        /// </summary>
        public void Navigator_DeviceFolderDeleteFolder(TreeNode node, string folderPath)
        {
            DeviceFolder folder = _navigator.DeviceFolderGet(node);
            DeviceFolderDelete(folder, true);
        }

        /// <summary>
        /// Asks once for the whole selection, then deletes each folder with doPromptUser false.
        /// That skips the in-progress and scheduled-task checks for every folder in the batch.
        /// </summary>
        public void Navigator_DeviceFolderDeleteFolders(List<TreeNode> nodes)
        {
            string msgTitle = CoordinatorText.GetText(TextId.DeleteFolders);
            var res = MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DoYouWantToDeleteSelectedFolders)),
                                      msgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res != DialogResult.Yes)
            {
                return;
            }
            
            // ToArray copies the list, so if the list changes during the deletions the foreach
            // does not throw.
            foreach (TreeNode node in nodes.ToArray())
            {
                DeviceFolder folder = _navigator.DeviceFolderGet(node);
                DeviceFolderDelete(folder, false);
            }
        }
        
        /// <summary>
        /// Does nothing for a null folder. With prompting on, it refuses outright when any device
        /// in the subtree has a task in progress. It asks for confirmation with a task warning when
        /// any device has scheduled tasks, and otherwise asks for confirmation naming the folder.
        /// Any exception from the deletion steps is caught: the catch resets the wait cursor, shows
        /// an error status and logs it, and does nothing else.
        /// </summary>
        private void DeviceFolderDelete(DeviceFolder deviceFolder, bool doPromptUser)
        {
            if (deviceFolder == null)
            {
                return;
            }
            string msgTitle = CoordinatorText.GetText(TextId.DeleteFolders);

            // The in-progress check comes first and always blocks the delete; scheduled tasks only
            // change the wording of the confirmation.
            if (doPromptUser && DeviceFolderHasDevicesWithTaskInProgress(deviceFolder))
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.DeleteFolderFailDueToTaskInProgress), msgTitle);
                return;
            }
            
            DialogResult res;
            if (doPromptUser && DeviceFolderHasDevicesWithTasksScheduled(deviceFolder))
            {
                res = MessageBox.Show(CoordinatorText.GetText(TextId.ThereAreDevicesWithTasksAttached),
                                      msgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }
            else if (doPromptUser)
            {
                res = MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.DoYouWantToDeleteFolderX), deviceFolder.Title),
                                      msgTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res != DialogResult.Yes)
                {
                    return;
                }
            }
            try
            {
                UseWaitCursor = true;
                Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeletingFolder));
                // Devices in the folder and all of its subfolders are deleted before the folder
                // row is removed from the store.
                DeviceFolderDeleteDevices(deviceFolder);
                Builder.CoordinatorDataStore.DeviceFolderDelete(deviceFolder);
                // The tree node is removed only after the store delete returns. If the store
                // throws, the node stays in the tree.
                _navigator.DeviceFolderDelete(deviceFolder);
                Builder.FormMain.ShowStatusMessage(string.Empty);
                UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.ErrorDeletingFolder));
                CoordinatorLogging.LogError("Error deleting folder", ex);
            }
        }

        /// <summary>
        /// A depth-first search that returns true at the first device with a task in progress,
        /// checking this folder's devices before recursing into child folders.
        /// </summary>
        private bool DeviceFolderHasDevicesWithTaskInProgress(DeviceFolder deviceFolder)
        {
            foreach (FenvoBex.Hal.Device device in Builder.CoordinatorDataStore.DevicesGetInFolder(deviceFolder))
            {
                if (Builder.CoordinatorTasks.IsTaskInProgress(device))
                {
                    return true;
                }
            }
            foreach (DeviceFolder childFolder in Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder))
            {
                if (DeviceFolderHasDevicesWithTaskInProgress(childFolder))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same depth-first shape as the in-progress search, but it looks for scheduled tasks and
        /// stops at the first device that has any.
        /// </summary>
        private bool DeviceFolderHasDevicesWithTasksScheduled(DeviceFolder deviceFolder)
        {
            foreach (FenvoBex.Hal.Device device in Builder.CoordinatorDataStore.DevicesGetInFolder(deviceFolder))
            {
                if (Builder.CoordinatorTasks.HasTasksScheduled(device))
                {
                    return true;
                }
            }
            foreach (DeviceFolder childFolder in Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder))
            {
                if (DeviceFolderHasDevicesWithTasksScheduled(childFolder))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Silently deletes every device in this folder, then recurses into the child folders. Only
        /// devices are removed here; the folders themselves are left to the store's
        /// DeviceFolderDelete call.
        /// </summary>
        private void DeviceFolderDeleteDevices(DeviceFolder deviceFolder)
        {
            foreach (FenvoBex.Hal.Device device in Builder.CoordinatorDataStore.DevicesGetInFolder(deviceFolder))
            {
                DeviceDeleteSilently(device);
            }
            foreach (DeviceFolder childFolder in Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder))
            {
                DeviceFolderDeleteDevices(childFolder);
            }
        }

        /// <summary>
        /// Creates a stored folder under the node's folder and adds its tree node. It then
        /// reapplies permissions, expands the parent, and selects the new node in label-edit mode
        /// so the user can rename the generated title straight away.
        /// </summary>
        public void Navigator_DeviceFolderAddFolder(TreeNode parentNode, string folderPath)
        {
            DeviceFolder parentDeviceFolder = _navigator.DeviceFolderGet(parentNode);
            DeviceFolder deviceFolder = DeviceFolderAdd(parentDeviceFolder);

            deviceFolder.Parent = parentDeviceFolder;
            TreeNode folderNode = _navigator.DeviceFolderAdd(parentNode, deviceFolder);

            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            parentNode.Expand();
            _navigator.SelectedNode = folderNode;
            _navigator.SelectedNode.BeginEdit();
        }
        /// <summary>
        /// Form.Update repaints any invalidated regions of the main form before the device-connect
        /// flow starts for the given folder.
        /// </summary>
        public void Navigator_DeviceFolderAddDeviceManually(TreeNode node, DeviceFolder deviceFolder)
        {
            Builder.FormMain.Update();
            DeviceConnectAddNew(deviceFolder);
        }
        /// <summary>
        /// Delegates to the shared device-list path with the node only; the deviceFolder argument
        /// is not passed on.
        /// </summary>
        public void Navigator_DeviceFolderAddDeviceFromList(TreeNode node, DeviceFolder deviceFolder)
        {
            Navigator_DevicesAddDeviceFromList(node);
        }
        #endregion


        #region Device Folders edit

        /// <summary>
        /// In case of success returns new folder name, if error occures returns original name.
        /// </summary>
        public string Navigator_DeviceFolderTitleEdited(TreeNode node, DeviceFolder deviceFolder, string newName)
        {
            // The title becomes whatever NodeTextEdited returns, given a 50-character limit. If
            // the result equals the old title ignoring case, no store update happens. For example,
            // renaming "lobby" to "Lobby" changes the in-memory title but makes no
            // DeviceFolderUpdate call.
            string oldName = deviceFolder.Title;
            deviceFolder.Title = NodeTextEdited(node, deviceFolder.Title, newName, 50);
            if (oldName.Equals(deviceFolder.Title, StringComparison.InvariantCultureIgnoreCase))
            {
                return deviceFolder.Title;
            }

            try
            {
                Builder.CoordinatorDataStore.DeviceFolderUpdate(deviceFolder);
                return newName;
            }
            catch (DuplicateTitleException)
            {
                // Restores the old title in memory so the object again matches what the store
                // holds.
                deviceFolder.Title = oldName;
                string err = CoordinatorText.GetText(TextId.Error);
                MessageBox.Show(CoordinatorText.GetText(TextId.DeviceTitleExistsMsg), err);
                return deviceFolder.Title;
            }
        }

        #endregion

        #region Device Folders drag and drop
        /// <summary>
        /// Persists the folder object as the navigator left it after the drop, then reapplies
        /// permissions across all folders, devices and cameras.
        /// </summary>
        public void Navigator_DeviceFolderMoved(TreeNode node, DeviceFolder deviceFolder)
        {
            Builder.CoordinatorDataStore.DeviceFolderUpdate(deviceFolder);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
        }

        #endregion

        #region Groups tree
        /// <summary>
        /// AddGroups may return before creating the groups root when the user lacks ViewGroups, so
        /// treeNodeGroups can still be null here.
        /// </summary>
        public void PopulateGroups()
        {
            AddGroups();
            if (treeNodeGroups == null)
            {
                return;
            }
            treeNodeGroups.ExpandAll();
        }

        /// <summary>
        /// Requires the management-level ViewGroups permission, checked with id 0. The groups root
        /// is created when either the field or the navigator's own root is missing. Then one node
        /// is added per stored group.
        /// </summary>
        protected void AddGroups()
        {
            if(!Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Management, 0, PermissionCodeEnum.ViewGroups))
            {
                return;
            }
            if (treeNodeGroups == null || _navigator.TreeNodeGroups == null)
            {
                treeNodeGroups = _navigator.AddGroupsNode();
            }

            foreach (Group group in Builder.CoordinatorDataStore.Groups)
            {
                TreeNode node = _navigator.AddGroupNode(group);
                // The Tag links each node back to its Group object.
                node.Tag = group;
            }
        }
        #endregion

        #region Groups edit

        /// <summary>
        ///  In case of success returns new folder name, if error occures returns original name.
        /// </summary>
        public string Navigator_GroupNameEdited(Group group, string newName)
        {
            // Validation runs in this order: blank-after-trim is rejected, over-length is cut,
            // then trim, same-name check, duplicate check, save. Length is measured before
            // trimming. For example, a 52-character name with two leading spaces triggers the
            // warning, is cut to its first 50 characters, and then trims to 48. A change that
            // differs only in letter case returns the current name without saving.
            if (newName.Trim().Length == 0)
            {
                string err = CoordinatorText.GetText(TextId.Error);
                MessageBox.Show(CoordinatorText.GetText(TextId.GroupNotEmpty), err);
                return group.Name;
            }

            if (newName.Length > 50)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.MaximumCharacters));
                newName = newName.Substring(0, 50);
            }
            newName = newName.Trim();
            if (newName.Equals(group.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                return group.Name;
            }
            // The trimmed name is checked against the stored group names; on a hit the old name is
            // returned and nothing is saved.
            if (Builder.CoordinatorDataStore.GroupNameExists(newName))
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.DuplicatedTitle));
                return group.Name;
            }
            group.Name = newName;
            Builder.CoordinatorDataStore.GroupUpdate(group);
            return newName;
        }
        #endregion

        #region Group delete
        /// <summary>
        /// A null group is ignored. A group that still has users is refused with a warning and no
        /// confirmation prompt. Otherwise, after a Yes, the group is removed from the store, then
        /// from the tree, and selection moves to the groups root.
        /// </summary>
        public void Navigator_GroupDelete(TreeNode node, Group group)
        {
            if (group == null)
            {
                return;
            }
            if(group.Users.Count > 0)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.GroupDeleteMembersError), CoordinatorText.GetText(TextId.Warning), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (MessageBox.Show(CoordinatorText.GetText(TextId.GroupDeleteConfirmation), CoordinatorText.GetText(TextId.Warning), MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            Builder.CoordinatorDataStore.GroupDelete(group);
            _navigator.DeleteGroup(node);
            SelectGroupsNode();
        }

        /// <summary>
        /// Clears the current selection and replaces it with a one-item list holding the groups
        /// root, then asks the navigator to select that root.
        /// </summary>
        private void SelectGroupsNode()
        {
            _navigator.ClearSelectedNodes();
            List<TreeNode> list = new List<TreeNode>();
            list.Add(treeNodeGroups);
            _navigator.SelectedNodes = list;
            _navigator.SelectGroupsNode(treeNodeGroups);
        }
        #endregion

        #region Group add
        /// <summary>
        /// Only an OK result from the dialog creates a group. It is stored first, then given a tree
        /// node tagged with it, and the clicked node is expanded to show it.
        /// </summary>
        public void Navigator_GroupAdd(TreeNode node)
        {
            FormGroupAdd dialog = new FormGroupAdd();
            if (dialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }
            Group group = new Group(dialog.GroupName);
            Builder.CoordinatorDataStore.GroupAdd(group);
            TreeNode groupNode = _navigator.AddGroupNode(group);
            groupNode.Tag = group;
            node.Expand();
        }
        #endregion


        #region Permissions
        /// <summary>
        /// Resolves the node to its folder. A node that yields no folder follows the null-folder
        /// path below.
        /// </summary>
        private bool UserHasPermissionToAddDevices(TreeNode node)
        {
            DeviceFolder deviceFolder = _navigator.DeviceFolderGet(node);
            return UserHasPermissionToAddDevices(deviceFolder);
        }

        /// <summary>
        /// Returns true when IsUserAuthorizedToAddDevice allows it. Otherwise it shows a status
        /// error and returns false. The message is the general one when there is no folder and the
        /// folder-specific one otherwise, so callers need not report the refusal themselves.
        /// </summary>
        private bool UserHasPermissionToAddDevices(DeviceFolder parentFolder)
        {
            if (IsUserAuthorizedToAddDevice(parentFolder))
            {
                return true;
            }
            if (parentFolder == null)
            {
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.YouAreNotAuthorizedToAddDevices));
            }
            else
            {
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.YouAreNotAthorizedToAddDevicesToFolder));
            }
            return false;
        }

        /// <summary>
        /// A device counts as accessible if the user has ConfigureDevice, ViewDeviceRemoval,
        /// DiskAnalysis or Playback on it, or can reach any of its cameras. Encoders and panoramic
        /// cameras are passed in here as devices too.
        /// </summary>
        public bool IsDeviceAccessibleToUser(FenvoBex.Hal.Device device)
        {
            bool isConfigurationAllowed = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ConfigureDevice);
            bool isViewingDeviceRemovalAllowed = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ViewDeviceRemoval);
            bool isDiskAnalysisAllowed = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.DiskAnalysis);
            bool isPlaybackAllowed = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.Playback);

            // The camera scan runs on every call before the final OR, even when a device-level
            // flag already grants access.
            bool doesUserHaveAccessToAnyCamera = IsAnyCameraAccessibleToUser(device) || isPlaybackAllowed || isConfigurationAllowed;

            return (isConfigurationAllowed
                                                                              || isViewingDeviceRemovalAllowed
                                                                              || isDiskAnalysisAllowed
                                                                              || doesUserHaveAccessToAnyCamera);
        }

        /// <summary>
        /// Returns true when any device in the folder, or any of its encoders or panoramic cameras,
        /// is accessible. It then searches child folders recursively, and a child folder with
        /// ViewDevices also counts. For example, an empty folder whose subfolder grants ViewDevices
        /// is still shown. The folder's own ViewDevices is not checked here; DeviceFolderAdd checks
        /// it separately.
        /// </summary>
        private bool IsAnyDeviceAccessibleToUser(DeviceFolder deviceFolder)
        {
            foreach (FenvoBex.Hal.Device device in Builder.CoordinatorDataStore.DeviceGetChildren(deviceFolder))
            {
                if (IsDeviceAccessibleToUser(device))
                {
                    return true;
                }

                foreach (Encoder encoder in device.Encoders)
                {
                    if (IsDeviceAccessibleToUser(encoder))
                    {
                        return true;
                    }
                }

                foreach (CameraPanoramic cam in device.PanoramicCameras)
                {
                    if (IsDeviceAccessibleToUser(cam))
                    {
                        return true;
                    }
                }
            }
            foreach (DeviceFolder childFolder in Builder.CoordinatorDataStore.DeviceFolderGetChildren(deviceFolder))
            {
                if (IsAnyDeviceAccessibleToUser(childFolder))
                {
                    return true;
                }
                if (IsAnyDeviceFolderAccessibleToUser(childFolder))
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsAnyDeviceFolderAccessibleToUser(DeviceFolder deviceFolder)
        {
            // A null folder counts as not accessible.
            if (deviceFolder == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Folder, deviceFolder.Id, PermissionCodeEnum.ViewDevices);
        }

        /// <summary>
        /// Returns false for a null device, or for one whose DeviceInfo tag is present but not
        /// verified. A null Tag skips the verification test. Direct cameras and encoder cameras go
        /// through UserHasAccessToCamera. Panoramic cameras use the full device check, which in
        /// turn scans their own cameras.
        /// </summary>
        public bool IsAnyCameraAccessibleToUser(FenvoBex.Hal.Device device)
        {
            if (device == null)
            {
                return false;
            }

            if (device.Tag != null && !((DeviceInfo)device.Tag).IsVerified)
            {
                return false;
            }

            foreach(Camera camera in device.Cameras)
            {
                if (UserHasAccessToCamera(camera))
                {
                    return true;
                }
            }
            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (UserHasAccessToCamera(camera))
                    {
                        return true;
                    }
                }
            }
            foreach (CameraPanoramic camera in device.PanoramicCameras)
            {
                if (IsDeviceAccessibleToUser(camera))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Grants disk analysis when the device itself has DiskAnalysis, or when any reachable
        /// camera does. Reachable cameras are the device's own, its encoders' cameras, and its
        /// panoramic cameras' cameras. The panoramic cameras' own device-level permission is not
        /// consulted.
        /// </summary>
        public bool IsDiskAnalysisPermitted(FenvoBex.Hal.Device device)
        {
            if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, device.Id, PermissionCodeEnum.DiskAnalysis))
            {
                return true;
            }

            foreach(Camera camera in device.Cameras)
            {
                if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.DiskAnalysis))
                {
                    return true;
                }
            }
            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.DiskAnalysis))
                    {
                        return true;
                    }
                }
            }
            foreach (CameraPanoramic camera in device.PanoramicCameras)
            {
                foreach (Camera c in camera.Cameras)
                {
                    if (Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, c.Id, PermissionCodeEnum.DiskAnalysis))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Group names are always editable here, while user names and camera names never are.
        /// </summary>
        public bool Navigator_IsGroupNameEditingAllowed(TreeNode node, Group group)
        {
            return true;
        }
        public bool Navigator_IsUserNameEditingAllowed(TreeNode node, User user)
        {
            return false;
        }
        /// <summary>
        /// Renaming a device folder requires ViewDevices on that folder, the same rule used below
        /// for rearranging it; a null folder is refused.
        /// </summary>
        public bool Navigator_IsDeviceFolderNameEditingAllowed(TreeNode node, DeviceFolder deviceFolder)
        {
            if (deviceFolder == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Folder, deviceFolder.Id, PermissionCodeEnum.ViewDevices);
        }
        /// <summary>
        /// Device renaming, like device rearranging below, requires ConfigureDevice on the device;
        /// a null device is refused.
        /// </summary>
        public bool Navigator_IsDeviceNameEditingAllowed(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (device == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ConfigureDevice);
        }
        public bool Navigator_IsCameraNameEditingAllowed(TreeNode node, Camera camera)
        {
            return false;
        }

        public bool Navigator_IsDeviceFolderRearrangingAllowed(TreeNode node, DeviceFolder deviceFolder)
        {
            if (deviceFolder == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Folder, deviceFolder.Id, PermissionCodeEnum.ViewDevices);
        }
        public bool Navigator_IsDeviceRearrangingAllowed(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (device == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ConfigureDevice);
        }

        /// <summary>
        /// Dragging a camera into the video player needs Playback on that camera.
        /// </summary>
        public bool Navigator_IsCameraDraggingToVideoPlayerAllowed(TreeNode node, Camera camera)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Playback);
        }
        
        /// <summary>
        /// A disconnected device is refused before any permission lookup, because the connection
        /// test comes first in the short-circuiting AND.
        /// </summary>
        public bool Navigator_IsDeviceDraggingToVideoPlayerAllowed(TreeNode node, FenvoBex.Hal.Device device)
        {
            return device.IsConnected &&
                Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Device, device.Id, PermissionCodeEnum.Playback);
        }



        /// <summary>
        /// Map rearranging needs ConfigureMaps on the map; a null map is refused.
        /// </summary>
        public bool Navigator_IsMapRearrangingAllowed(TreeNode node, Map map)
        {
            if (map == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Map, map.Id, PermissionCodeEnum.ConfigureMaps);
        }
        public bool Navigator_IsMapTitleEditingAllowed(TreeNode node, Map map)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Map, map.Id, PermissionCodeEnum.ConfigureMaps);
        }
        public bool Navigator_IsMapFolderTitleEditingAllowed(TreeNode node, MapFolder mapFolder)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.ConfigureMaps);
        }
        public bool Navigator_IsMapFolderRearrangingAllowed(TreeNode node, MapFolder mapFolder)
        {
            if (mapFolder == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.ConfigureMaps);
        }

        /// <summary>
        /// Mirrors the device-folder search. A folder qualifies if any map in it is accessible, or,
        /// recursively, if any child folder holds an accessible map or grants ConfigureMaps itself.
        /// </summary>
        public bool IsAnyMapAccessibleToUser(MapFolder mapFolder)
        {
            foreach(Map map in Builder.CoordinatorDataStore.MapsGetInFolder(mapFolder))
            {
                if (IsMapAccessibleToUser(map))
                {
                    return true;
                }
            }
            foreach (MapFolder childFolder in Builder.CoordinatorDataStore.MapFolderGetChildren(mapFolder))
            {
                if (IsAnyMapAccessibleToUser(childFolder))
                {
                    return true;
                }
                if (IsAnyMapFolderAccessibleToUser(childFolder))
                {
                    return true;
                }
            }
            return false;
        }
        
        private bool IsAnyMapFolderAccessibleToUser(MapFolder mapFolder)
        {
            if (mapFolder == null)
            {
                return false;
            }
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.ConfigureMaps);
        }

        /// <summary>
        /// Door dragging is checked against the permission of the door's panel, not the door.
        /// </summary>
        public bool Navigator_AccessControlDoorDraggingAllowed(TreeNode node, AccessControlDoor door)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.AccessControlPanel, door.Panel.Id, PermissionCodeEnum.DragDoorToVideoPlayer);
        }

        /// <summary>
        /// Panel and panel-folder title editing both require AcViewSettings on the respective item.
        /// </summary>
        public bool Navigator_IsAccessControlPanelTitleEditingAllowed(TreeNode node, AccessControlPanel panel)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.AccessControlPanel, panel.Id, PermissionCodeEnum.AcViewSettings);
        }

        public bool Navigator_IsAccessControlPanelFolderTitleEditingAllowed(TreeNode node, AccessControlPanelFolder folder)
        {
            return Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.AccessControlPanelFolder, folder.Id, PermissionCodeEnum.AcViewSettings);
        }

        /// <summary>
        /// Management-level ConfigureMaps or OperateMaps, checked with id 0, grants every map.
        /// Otherwise either permission must be held on the specific map. For example, a user with
        /// OperateMaps only on one map gets true for that map and false for all others.
        /// </summary>
        public bool IsMapAccessibleToUser(Map map)
        {
            bool viewMaps = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Management, 0, PermissionCodeEnum.ConfigureMaps);
            bool opearteMaps = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Management, 0, PermissionCodeEnum.OperateMaps);
            if (viewMaps || opearteMaps)
            {
                return true;
            }

            bool viewMap = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                       (DirectoryNodeType.Map, map.Id, PermissionCodeEnum.ConfigureMaps);
            bool operateMap = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized
                (DirectoryNodeType.Map, map.Id, PermissionCodeEnum.OperateMaps);
            return viewMap || operateMap;
        }
        #endregion
    }
}
#endregion
