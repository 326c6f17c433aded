/*
 * Handles the navigator tree's logical-view and access-control actions for the coordinator client.
 * It builds the logical view branch recursively from the data store and keeps the store and the
 * tree in step when folders and views are added, renamed, moved or deleted. It also sends door
 * commands to a single panel, to a panel folder with its subfolders, or to every stored panel.
 * Handlers read the domain object from a TreeNode's Tag, often after a Yes/No prompt, then update
 * the data store or access-control coordinator and the tree or map display. The
 * treeNodeLogicalViews and treeNodeAccessControlPanels roots serve as default parents when a
 * caller passes null.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        private FormDevicesImportAddressBookError _formDevicesImportAddressBookError;

        private TreeNode treeNodeGroups;

        private TreeNode treeNodeUsers;

        private TreeNode treeNodeDevices;

        private TreeNode treeNodeMaps;

        private TreeNode treeNodeWebsites;

        /// <summary>
        /// Root of the access-control branch; AccessControlPanelAddPanelSilently uses it as the
        /// parent when it is given a null node.
        /// </summary>
        private TreeNode treeNodeAccessControlPanels;

        /// <summary>
        /// Root of the logical view branch, set by LogicalViewsNodeAdd. Both populate methods map a
        /// null parent to this node, so it must be set before they run.
        /// </summary>
        private TreeNode treeNodeLogicalViews;

        /// <summary>
        /// Tree control used here for selection, label editing and some add/delete calls; other
        /// tree calls in this class go through Navigator instead.
        /// </summary>
        private Navigator _navigator;

        public FormDigitalOutput _formDigitalOutput;

        private FormDeviceProperties formDeviceProperties;

        private bool _showDiagnosticsDialog;

        private FormDeviceDiagnostics _formDiagnostics;

        private bool _retrievingDeviceConfiguration;

        private FormDevicesFirmwareUpload _formServerFirmwareUploadDevice;

        private FormDiskAnalysis _formDiskAnalysis;

        private FormEncoderConfiguration _encoderConfigurationForm;

        private FormDeviceAdd _formDeviceAdd;

        private System.Windows.Forms.OpenFileDialog _openFileDialogExportedVideoFile;

        private CoordinatorDeviceManagement _coordinatorDeviceManagement;

        private FormDevicesFirmwareUpload _formDevicesFirmwareUploadBulk;

        private FormDevicesConfigureBulk _formDeviceConfigureBulk;

        private bool _showDeactivatedUsers;

        /// <summary>
        /// Creates the root before populating it, because both populate calls below treat a null
        /// parent as that root. Top-level folders are inserted before top-level views.
        /// </summary>
        public TreeNode LogicalViewsNodeAdd()
        {
            treeNodeLogicalViews = Navigator.LogicalViewsAdd();
            LogicalViewFolderPopulate(null);
            LogicalViewPopulate(null);
            return treeNodeLogicalViews;
        }

        private void LogicalViewFolderPopulate(TreeNode parentNode)
        {
            // A null parent means the top level: the folder filter passed to the data store stays
            // null, while the tree parent becomes the logical view root.
            LogicalViewFolder viewFolder = parentNode == null ? null : parentNode.Tag as LogicalViewFolder;
            if (parentNode == null)
            {
                parentNode = treeNodeLogicalViews;
            }
            // Add child folders in to parent node.
            foreach (LogicalViewFolder viewFolderChild in Builder.CoordinatorDataStore.LogicalViewFolderGetChildrenFolders(viewFolder))
            {
                // Each child goes through LogicalViewFoldersAdd, which calls back into this
                // method, so the recursion walks the whole folder tree depth first.
                LogicalViewFoldersAdd(viewFolderChild, parentNode);
            }
        }

        /// <summary>
        /// Create folders if needed and their logical views
        /// </summary>
        public void LogicalViewFoldersAdd(LogicalViewFolder folder, TreeNode parentNode)
        {
            //filter out any logical views that the user isn't authorized to see
            if (IsAnyLogicalViewAccessibleToUser(folder) == false)
            {
                //the user is not authorized to see this logical view so let's abort.
                return;
            }

            // This point is reached only when the access check passes; a rejected folder is
            // skipped together with all its children, since the recursive call below never runs
            // for it.
            TreeNode node = Navigator.LogicalViewFolderAdd(parentNode, folder);

            // Views are inserted before child folders here, so inside a folder the views come
            // ahead of its subfolders, the reverse of the root's order.
            LogicalViewPopulate(node);

            //now add all child folders
            LogicalViewFolderPopulate(node);
        }

        /// <summary>
        /// Create folders if needed and their logical views
        /// </summary>
        private void LogicalViewFolderAddWithLogicalViews(LogicalViewFolder folder)
        {
            // Attaches the folder directly under the logical view root rather than under a
            // subfolder.
            LogicalViewFoldersAdd(folder, treeNodeLogicalViews);
        }

        private void LogicalViewPopulate(TreeNode parrentNode)
        {
            // Same null convention as LogicalViewFolderPopulate: a null node asks the store for
            // top-level views and adds them under the root.
            LogicalViewFolder viewFolder = parrentNode == null ? null : parrentNode.Tag as LogicalViewFolder;
            if (parrentNode == null)
            {
                parrentNode = treeNodeLogicalViews;
            }

            // The folder object, or null for the top level, selects which stored views belong
            // under this node.
            List<LogicalView> logicalViewsOfFolder = Builder.CoordinatorDataStore.LogicalViewsGetInFolder(viewFolder);
            foreach (LogicalView logicalView in logicalViewsOfFolder)
            {
                // Each view passes the per-user access check in LogicalViewAdd, so the tree can
                // show fewer views than the store returned.
                LogicalViewAdd(logicalView, parrentNode);
            }
        }

        private void LogicalViewAdd(LogicalView view, TreeNode parrentNode)
        {
            //filter out any logical views that the user isn't authorized to see
            if (IsLogicalViewAccessibleToUser(view) == false)
            {
                //the user is not authorized to see this logical view so let's abort.
                return;
            }

            Navigator.LogicalViewAdd(view, parrentNode);
        }

        public void Navigator_LogicalViewsAddFolder(TreeNode parentNode)
        {
            // Both the DeviceManage permission and the license must hold; if either is missing the
            // command does nothing and no folder is created.
            bool userHasDeviceManagePermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, 0, PermissionCodeEnum.DeviceManage);
            bool licenseDeviceManage = Builder.CoordinatorNavigator.IsLicensed();
            if (!(userHasDeviceManagePermission && licenseDeviceManage))
            {
                return;
            }
            // Add a place holder folder to the data store.
            LogicalViewFolder parent = parentNode == treeNodeLogicalViews ? null : parentNode.Tag as LogicalViewFolder;
            // When the clicked node is the root, Parent becomes null and the folder is top level;
            // any other node supplies its Tag as the parent folder.
            LogicalViewFolder viewFolder = new LogicalViewFolder();
            viewFolder.Parent = parent;
            // For a localized folder text T, with titles "T 1" and "T 2" taken, the new folder
            // starts as "T 3" until the user renames it.
            viewFolder.Title = GetNextAvailableLogicalViewFolderTitle();
            TreeNode node = Navigator.LogicalViewFolderAdd(parentNode, viewFolder); //now put it on the navigator
            //pop it open
            node.Expand();
            //put it into edit mode so we can rename it
            _navigator.LabelEdit = true;
            // LabelEdit is turned on and the node selected before BeginEdit, because a TreeView
            // only starts label editing when LabelEdit is true.
            _navigator.SelectedNode = node;
            _navigator.SelectedNode.BeginEdit();
            //now put it our DB
            Builder.CoordinatorDataStore.LogicalViewFolderAdd(viewFolder);

            // Permissions are reapplied only after the folder is stored.
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

            // BeginEdit does not block, so the audit entry records the default title, not the name
            // the user types afterwards.
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.LogicalViewFolderAdd, viewFolder.Title,
                                               String.Format("Folder {0} added", viewFolder.Title));
        }

        /// <summary>
        /// Tries suffixes 1 to 9999 in order and returns the first title the data store reports as
        /// unused; it throws once every suffix is taken.
        /// </summary>
        private string GetNextAvailableLogicalViewFolderTitle()
        {
            for(int i = 1; i < 10000; i ++)
            {
                string nextTitle = CoordinatorText.GetText(TextId.CommonTextFolderTitle) + " " + i.ToString();
                if (!Builder.CoordinatorDataStore.LogicalViewFolderExist(nextTitle))
                {
                    return nextTitle;
                }
            }

            throw new Exception("No more default folder titles available");
        }


        public void Navigator_LogicalViewAdd(TreeNode node)
        {
            // Show view setup dialog
            FormLogicalViewConfiguration formDeviceProperties = new FormLogicalViewConfiguration();
            // Cancelling the dialog, or getting no view back, leaves both the store and the tree
            // unchanged.
            if (formDeviceProperties.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            LogicalView view = formDeviceProperties.LogicalView;
            if (view == null)
            {
                return;
            }

            // Add logical view parent to our data store
            LogicalViewFolder parentFolder = node.Tag as LogicalViewFolder;
            // A node without a folder Tag, such as the root, leaves the view's Parent as the
            // dialog set it.
            if (parentFolder != null)
            {
                view.Parent = parentFolder;
            }
            // The view is stored before its tree node is created, so an exception from the store
            // leaves no node behind.
            Builder.CoordinatorDataStore.LogicalViewAdd(view);

            _navigator.LogicalViewAdd(view, node);
        }

        public void Navigator_LogicalViewFolderDelete(TreeNode node)
        {
            if (MessageBox.Show(CoordinatorText.GetText(TextId.NavigatorDeleteFolderMessage), CoordinatorText.GetText(TextId.NavigatorDeleteFolderTitle),
                   MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            // The prompt comes before the Tag check, so a node without a folder still shows the
            // prompt and then does nothing.
            LogicalViewFolder viewFolder = node.Tag as LogicalViewFolder;
            if (viewFolder == null)
            {
                return;
            }
            // The store is updated first and the tree second; an exception from the store leaves
            // the node in place.
            Builder.CoordinatorDataStore.LogicalViewFolderDelete(viewFolder);

            _navigator.LogicalViewFolderDelete(node);
        }

        public void Navigator_LogicalViewFoldersDelete(List<TreeNode> nodes)
        {
            if (MessageBox.Show(CoordinatorText.GetText(TextId.NavigatorDeleteFolderMessage), CoordinatorText.GetText(TextId.NavigatorDeleteFolderTitle),
                   MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            // Enumerates a ToArray snapshot, so removing nodes cannot invalidate the loop. One
            // prompt covers the whole selection, and nodes without a folder Tag are skipped
            // silently.
            foreach (TreeNode node in nodes.ToArray())
            {
                LogicalViewFolder viewFolder = node.Tag as LogicalViewFolder;
                if (viewFolder == null)
                {
                    continue;
                }
                Builder.CoordinatorDataStore.LogicalViewFolderDelete(viewFolder);

                _navigator.LogicalViewFolderDelete(node);
            }
        }

        public void Navigator_LogicalViewUpdate(TreeNode node)
        {
            // Only nodes tagged with a LogicalView are handled; the existing view is handed to the
            // dialog so its settings are shown for editing.
            LogicalView view = node.Tag as LogicalView;
            if (view == null)
            {
                return;
            }
            FormLogicalViewConfiguration formDeviceProperties = new FormLogicalViewConfiguration();
            formDeviceProperties.LogicalView = view;
            if (formDeviceProperties.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The result is read back from the dialog, and the tree is refreshed before the store
            // write.
            view = formDeviceProperties.LogicalView;

            Navigator.LogicalViewUpdate(view);
            Builder.CoordinatorDataStore.LogicalViewUpdate(view);
        }

        public void Navigator_LogicalViewDelete(TreeNode node)
        {
            if (MessageBox.Show(CoordinatorText.GetText(TextId.NavigatorDeleteViewMessage), CoordinatorText.GetText(
                TextId.NavigatorDeleteViewTitle), MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            // The prompt lives here; the public LogicalViewDelete below asks nothing and deletes
            // at once.
            LogicalViewDelete(node);
        }

        public void LogicalViewDelete(TreeNode node)
        {
            LogicalView view = node.Tag as LogicalView;

            // The node must carry a LogicalView Tag. Every camera of the view is closed in the
            // viewer before the view is removed from the store and then from the tree.
            foreach (Camera camera in view.CameraList)
            {
                Builder.CoordinatorViewer.CameraClose(camera);
            }
            Builder.CoordinatorDataStore.LogicalViewDelete(view);

            _navigator.LogicalViewDelete(node);
        }

        public string Navigator_LogicalViewFolderTitleEdited(TreeNode node, string newTitle)
        {
            LogicalViewFolder viewFolder = node.Tag as LogicalViewFolder;
            if (viewFolder == null)
            {
                return string.Empty;
            }
            string oldTitle = viewFolder.Title;
            viewFolder.Title = NodeTextEdited(treeNodeAccessControlPanels, oldTitle, newTitle, 50);
            // A title that matches the old one ignoring case skips the store write and returns the
            // old title, e.g. renaming "Lobby" to "LOBBY" gives back "Lobby".
            if (oldTitle.Equals(viewFolder.Title, StringComparison.InvariantCultureIgnoreCase))
            {
                return oldTitle;
            }
            try
            {
                // If the store rejects a duplicate title, the catch restores the old title on the
                // object and tells the user; the returned title is the one the node should display
                // either way.
                Builder.CoordinatorDataStore.LogicalViewFolderUpdate(viewFolder);
            }
            catch (DuplicateTitleException)
            {
                viewFolder.Title = oldTitle;
                string caption = CoordinatorText.GetText(TextId.CommonTextFailedToRename);
                MessageBox.Show(CoordinatorText.GetText(TextId.LogicalViewFolderNameDuplicate), caption);
            }
            return viewFolder.Title;
        }

        public void Navigator_LogicalViewFolderMoved(TreeNode node, LogicalViewFolder viewFolder)
        {
            // The folder object is written to the store as it stands; the tree node is not changed
            // here.
            Builder.CoordinatorDataStore.LogicalViewFolderUpdate(viewFolder);
        }

        public void Navigator_LogicalViewMoved(TreeNode node, LogicalView view)
        {
            Builder.CoordinatorDataStore.LogicalViewUpdate(view);
        }

        public void LogicalViewDeleteDevice(Device device)
        {
            // Matching cameras are gathered per view first and removed afterwards, so no camera
            // list changes while it is being scanned. An empty result means no view uses the
            // device.
            Dictionary<LogicalView, List<Camera>> views = LogicalViewCamerasInDevice(device);
            if (views.Count == 0)
            {
                return;
            }
            foreach (LogicalView view in views.Keys)
            {
                foreach (Camera camera in views[view])
                {
                    // Removal works on each view's list, after which the view is saved and its
                    // tree node refreshed.
                    view.CameraList.Remove(camera);
                }

                Builder.CoordinatorDataStore.LogicalViewUpdate(view);

                Navigator.LogicalViewUpdate(view);
            }
        }

        private Dictionary<LogicalView, List<Camera>> LogicalViewCamerasInDevice(Device device)
        {
            Dictionary<LogicalView, List<Camera>> logicalViewsCameras = new Dictionary<LogicalView, List<Camera>>();
            foreach (LogicalView view in Builder.CoordinatorDataStore.LogicalViews)
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Camera camera in view.CameraList)
                {
                    // Cameras are matched to the device by address rather than by object identity;
                    // views with no match get no dictionary entry.
                    if (camera.Device.Address == device.Address)
                    {
                        cameras.Add(camera);
                    }
                }
                if (cameras.Count > 0)
                {
                    logicalViewsCameras.Add(view, cameras);
                }
            }
            return logicalViewsCameras;
        }

        public void LogicalViewDeleteCamera(Camera camera)
        {
            foreach (LogicalView view in Builder.CoordinatorDataStore.LogicalViews)
            {
                foreach (Camera c in view.CameraList)
                {
                    // A camera matches only when both Id and Address equal those of the given
                    // camera.
                    if (c.Id != camera.Id)
                    {
                        continue;
                    }
                    if (c.Address != camera.Address)
                    {
                        continue;
                    }
                    view.CameraList.Remove(c);

                    Builder.CoordinatorDataStore.LogicalViewUpdate(view);
                    Navigator.LogicalViewUpdate(view);
                    // Breaking right after Remove stops the enumeration before the changed list is
                    // read again. It also limits removal to the first match in each view, while
                    // the outer loop still checks every view.
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes the logical view license status; that will force the UI to
        /// either display or delete the red triangle indicator
        /// </summary>
        public void LogicalViewRefreshLicenseStatus(bool expand)
        {
            _navigator.LogicalViewLicenseRefresh(expand);
        }


        public void Navigator_LogicalViewCloseAllVideoTiles(TreeNode node)
        {
            if (MessageBox.Show(CoordinatorText.GetText(TextId.NavigatorCloseAllViewsMessage), string.Empty,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Only closes the view's cameras in the viewer; the view itself stays in the store and
            // in the tree. The node must carry a LogicalView Tag.
            LogicalView logicalView = node.Tag as LogicalView;
            foreach (Camera camera in logicalView.CameraList)
            {
                Builder.CoordinatorViewer.CameraClose(camera);
            }
        }

        public void Navigator_AccessControlDoorOpen(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // The command goes to the access-control coordinator first and is then shown on the
            // map; a node without a door Tag is ignored.
            Builder.CoordinatorAccessControl.DoorOpen(door);
            Builder.CoordinatorMapControl.DoorOpen(door);
        }

        public void Navigator_AccessControlDoorUnlock(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // Same pattern as door open: the coordinator acts first, then the map control mirrors
            // the new state.
            Builder.CoordinatorAccessControl.DoorUnlock(door);
            Builder.CoordinatorMapControl.DoorUnlock(door);
        }

        public void Navigator_AccessControlDoorReinstate(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // Reinstate is sent to the coordinator and then reflected on the map.
            Builder.CoordinatorAccessControl.DoorReinstate(door);
            Builder.CoordinatorMapControl.DoorReinstate(door);
        }

        public void Navigator_AccessControlDoorLockOut(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // Lockout is sent to the coordinator and then reflected on the map.
            Builder.CoordinatorAccessControl.DoorLockOut(door);
            Builder.CoordinatorMapControl.DoorLockOut(door);
        }

        public void Navigator_AccessControlDoorSecure(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // Unlike the other door commands in this class, secure calls only the access-control
            // coordinator; the map control is not told.
            Builder.CoordinatorAccessControl.DoorSecure(door);
        }

        public void Navigator_AccessControlDoorShowRecentActivities(TreeNode node)
        {
            AccessControlDoor door = node.Tag as AccessControlDoor;
            if (door == null)
            {
                return;
            }
            // Shown modally, so the navigator waits until the activity window closes.
            FormRecentActivity form = new FormRecentActivity(door);
            form.ShowDialog();
        }
        public void DoorsUnlock(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorUnlockMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // The node must carry an AccessControlPanel. The unlock is one panel-wide call, and
            // each non-null door is then updated on the map. This path makes no online or
            // permission check.
            AccessControlPanel panel = parentNode.Tag as AccessControlPanel;
            Builder.CoordinatorAccessControl.DoorsUnlock(panel);
            foreach (AccessControlDoor door in panel.Doors)
            {
                if (door == null)
                {
                    continue;
                }
                Builder.CoordinatorMapControl.DoorUnlock(door);
            }
        }

        public void AllFolderDoorsReinstate(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorReinstateAllMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Reinstates doors in this folder's panels and, recursively, in every subfolder.
            AccessControlPanelFolder panelFolder = parentNode.Tag as AccessControlPanelFolder;
            DoorsReinstateForFolder(panelFolder);
        }

        private void DoorsReinstateForFolder(AccessControlPanelFolder parentFolder)
        {
            // Each panel that is offline is skipped with a status message. If the user lacks the
            // lockout/reinstate permission, every panel is skipped. The builder is recreated per
            // panel, so each message names one panel, e.g. "A,". The other panels get a panel-wide
            // reinstate, mirrored door by door on the map.
            foreach (AccessControlPanel panel in parentFolder.Panels)
            {
                StringBuilder panelNamesToDisplay = new StringBuilder();
                if (!panel.IsOnline || !UserHasPermission(PermissionCodeEnum.AccessControlDoorLockoutOrReinstate))
                {
                    panelNamesToDisplay.Append(panel.Title).Append(',');
                    Builder.FormMain.ShowStatusMessage(string.Format("Couldn't reinstate doors on panel/s {0}", panelNamesToDisplay));
                    continue;
                }
                Builder.CoordinatorAccessControl.DoorsReinstate(panel);
                foreach (AccessControlDoor door in panel.Doors)
                {
                    if (door == null)
                    {
                        continue;
                    }
                    Builder.CoordinatorMapControl.DoorReinstate(door);
                }
            }

            // Subfolders come from the data store and are handled after this folder's own panels,
            // depth first.
            List<AccessControlPanelFolder> childrendFolders = Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren(parentFolder);
            foreach (AccessControlPanelFolder childrenFolder in childrendFolders)
            {
                DoorsReinstateForFolder(childrenFolder);
            }
        }

        public void AllFolderDoorsLockout(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorLockAllMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Locks out doors in this folder's panels and, recursively, in every subfolder.
            AccessControlPanelFolder panelFolder = parentNode.Tag as AccessControlPanelFolder;
            DoorsLockoutForFolder(panelFolder);
        }

        private void DoorsLockoutForFolder(AccessControlPanelFolder parentFolder)
        {
            // Same skip rules as DoorsReinstateForFolder: an offline panel, or a missing
            // permission, yields a status message naming that panel instead of a lockout.
            foreach (AccessControlPanel panel in parentFolder.Panels)
            {
                StringBuilder panelNamesToDisplay = new StringBuilder();
                if (!panel.IsOnline || !UserHasPermission(PermissionCodeEnum.AccessControlDoorLockoutOrReinstate))
                {
                    panelNamesToDisplay.Append(panel.Title).Append(',');
                    Builder.FormMain.ShowStatusMessage(string.Format("Couldn't lockout doors on panel/s {0}", panelNamesToDisplay));
                    continue;
                }
                Builder.CoordinatorAccessControl.DoorsLockOut(panel);
                foreach (AccessControlDoor door in panel.Doors)
                {
                    if (door == null)
                    {
                        continue;
                    }
                    Builder.CoordinatorMapControl.DoorLockOut(door);
                }
            }
            // Subfolders are processed after the current folder's panels, so deeper panels are
            // locked out last.
            List<AccessControlPanelFolder> childrendFolders = Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren(parentFolder);
            foreach (AccessControlPanelFolder childrenFolder in childrendFolders)
            {
                DoorsLockoutForFolder(childrenFolder);
            }
        }

        public void DoorsLockOut(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorLockoutMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The node must carry an AccessControlPanel; the lockout is one panel-wide call, then
            // each non-null door is shown locked out on the map.
            AccessControlPanel panel = parentNode.Tag as AccessControlPanel;
            Builder.CoordinatorAccessControl.DoorsLockOut(panel);
            foreach (AccessControlDoor door in panel.Doors)
            {
                if (door == null)
                {
                    continue;
                }
                Builder.CoordinatorMapControl.DoorLockOut(door);
            }
        }

        public void DoorsReinstate(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorReinstateMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The node must carry an AccessControlPanel; the reinstate is one panel-wide call,
            // then each non-null door is updated on the map.
            AccessControlPanel panel = parentNode.Tag as AccessControlPanel;
            Builder.CoordinatorAccessControl.DoorsReinstate(panel);
            foreach (AccessControlDoor door in panel.Doors)
            {
                if (door == null)
                {
                    continue;
                }
                Builder.CoordinatorMapControl.DoorReinstate(door);
            }
        }

        public void AllDoorsReinstate(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorReinstateAllMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Works on every panel in the data store. The name builder is shared across the loop,
            // so each status message lists every panel skipped so far: with A and C offline and B
            // online, the messages show "A," and then "A,C,".
            List<AccessControlPanel> panels = Builder.CoordinatorDataStore.AccessControlPanels;
            StringBuilder panelNamesToDisplay = new StringBuilder();
            foreach (AccessControlPanel panel in panels)
            {
                if (!panel.IsOnline || !UserHasPermission(PermissionCodeEnum.AccessControlDoorLockoutOrReinstate))
                {
                    panelNamesToDisplay.Append(panel.Title).Append(',');
                    Builder.FormMain.ShowStatusMessage(string.Format("Couldn't reinstate doors on panel/s {0}", panelNamesToDisplay));
                    continue;
                }
                Builder.CoordinatorAccessControl.DoorsReinstate(panel);
                foreach (AccessControlDoor door in panel.Doors)
                {
                    if (door == null)
                    {
                        continue;
                    }
                    Builder.CoordinatorMapControl.DoorReinstate(door);
                }
            }
        }

        public void AllDoorsLockout(TreeNode parentNode)
        {
            string message = CoordinatorText.GetText(TextId.CoordinatorControlDoorLockAllMessage);
            string caption = CoordinatorText.GetText(TextId.NavigatorConfirm);
            if (MessageBox.Show(message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // Covers all stored panels with the same skip rules as AllDoorsReinstate, including
            // the shared, growing list of skipped panel names.
            List<AccessControlPanel> panels = Builder.CoordinatorDataStore.AccessControlPanels;
            StringBuilder panelNamesToDisplay = new StringBuilder();
            foreach (AccessControlPanel panel in panels)
            {
                if (!panel.IsOnline || !UserHasPermission(PermissionCodeEnum.AccessControlDoorLockoutOrReinstate))
                {
                    panelNamesToDisplay.Append(panel.Title).Append(',');
                    Builder.FormMain.ShowStatusMessage(string.Format("Couldn't lockout doors on panel/s {0}", panelNamesToDisplay));
                    continue;
                }
                Builder.CoordinatorAccessControl.DoorsLockOut(panel);
                foreach (AccessControlDoor door in panel.Doors)
                {
                    if (door == null)
                    {
                        continue;
                    }
                    Builder.CoordinatorMapControl.DoorLockOut(door);
                }
            }
        }

        /// <summary>
        /// Add a 'StandaloneMode' panel to navigation and data store.
        /// </summary>
        public TreeNode AccessControlPanelAddPanelManually(TreeNode parentNode)
        {
            // Returns null when there is no parent node or the dialog is cancelled, so a null
            // result means no panel was added.
            if (parentNode == null)
            {
                return null;
            }
            FormAccessControlPanelProperties formAccessControlPanelProperties = new FormAccessControlPanelProperties();
            if (formAccessControlPanelProperties.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            // The panel is built from the dialog values and typed StandAlone. Model and
            // manufacturer are fixed strings, serial number and firmware version are a single
            // space, and the MAC address is PhysicalAddress.None.
            AccessControlPanel panel = new AccessControlPanel();
            panel.Type = AccessControlPanelType.StandAlone;
            panel.Title = formAccessControlPanelProperties.PanelTitle;
            panel.Address = formAccessControlPanelProperties.PanelAddress;
            panel.Port = formAccessControlPanelProperties.PanelPort;
            panel.UserName = formAccessControlPanelProperties.UserName;
            panel.Password = formAccessControlPanelProperties.Password;
            panel.UseSSL = formAccessControlPanelProperties.UseSSL;
            panel.Model = "TruPortal";
            panel.SerialNumber = " ";
            panel.FirmwareVersion = " ";
            panel.Manufacturer = "Lorreria";
            panel.MacAddress = PhysicalAddress.None;
            return AccessControlPanelAddPanelSilently(parentNode, panel);
        }

        /// <summary>
        /// Add a panel in navigator and data store
        /// </summary>
        /// <param name="parentNode">Parent node to add the panel to</param>
        /// <param name="panel">The panel to add</param>
        /// <returns>The new node in navigator for the added panel</returns>
        private TreeNode AccessControlPanelAddPanelSilently(TreeNode parentNode, AccessControlPanel panel)
        {
            // A null parent puts the panel under the access-control root.
            if (parentNode == null)
            {
                parentNode = treeNodeAccessControlPanels;
            }
            // The panel connects before anything else, so IsOnline reflects this attempt. Only an
            // online panel has its configuration fetched; an offline panel is still added after
            // the user sees a warning.
            Builder.CoordinatorAccessControl.ConnectSync(panel);
            if (panel.IsOnline)
            {
                Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(panel);
            }
            else
            {
                Builder.FormMain.ShowStatusMessage(string.Empty);
                string message = string.Format(CoordinatorText.GetText(TextId.NavigatorNoConnectionFormatNotAddingToDataStore), panel.Title);
                string caption = CoordinatorText.GetText(TextId.CommonAlert);
                MessageBox.Show(message, caption);
            }
            // The node is added, its parent expanded and the node selected. A folder parent also
            // gets the panel in its Panels list, which the folder-wide door commands iterate.
            TreeNode node = Navigator.AccessControlPanelAdd(parentNode, panel);
            parentNode.Expand();
            _navigator.SelectedNode = node;
            if (parentNode.Tag is AccessControlPanelFolder)
            {
                (parentNode.Tag as AccessControlPanelFolder).Panels.Add(panel);
            }

            // The panel is stored, permissions are reapplied and an audit entry keyed by the panel
            // address is written, in that order.
            Builder.CoordinatorDataStore.AccessControlPanelAdd(panel);
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();

            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AccessControlPanelAdd, panel.Address,
                                   string.Format("Access control panel {0} added.", panel.Title));

            //set the parent's of each door
            foreach (AccessControlDoor door in panel.Doors)
            {
                // Each door gets a reference to its panel and the panel's Id. This runs after
                // AccessControlPanelAdd, so any Id assigned during that call is the one copied.
                door.Panel = panel;
                door.ParrentId = panel.Id;
            }

            // Notifications start only in standalone mode and only for an online panel, which is
            // passed as a one-element list.
            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode && panel.IsOnline)
            {
                List<AccessControlPanel> panels = new List<AccessControlPanel> { panel };
                Builder.CoordinatorServer.NotificationProcessor.NotificationsStart(panels);
            }

			// The panel goes to the device manager whether or not the connection succeeded.
			AddAccessPanelToDeviceManager(panel);

            return node;
        }

        /// <summary>
        /// Add a panel received from discovery in navigator and data store
        /// </summary>
        public TreeNode AccessControlPanelAddPanelViaDiscovery(TreeNode parentNode, AccessControlPanel panel)
        {
            // A discovered panel takes the same path as a manually entered one, without the
            // properties dialog.
            return AccessControlPanelAddPanelSilently(parentNode, panel);
        }
    }
}
