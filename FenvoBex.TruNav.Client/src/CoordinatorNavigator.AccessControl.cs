using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using FenvoBex.TruNav.Common;
using System.Web.UI;
using DeviceManager;


namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        #region AccessControlPanel

        public void Navigator_AccessControlPanelProperties(System.Windows.Forms.TreeNode node)
        {
            AccessControlPanel panel = node.Tag as AccessControlPanel;
            if (panel == null) return;

            // Get the access panel settings from the user.
            FormAccessControlPanelProperties dialog = new FormAccessControlPanelProperties();
            // The dialog is filled from the panel so that unchanged fields compare equal after OK.
            dialog.PanelType = AccessControlPanelType.AccessControlPanel;
            dialog.PanelTitle = panel.Title;
            dialog.PanelAddress = panel.Address;
            dialog.PanelPort = panel.Port;
            dialog.UserName = panel.UserName;
            dialog.Password = panel.Password;
			dialog.UseSSL = panel.UseSSL;
            dialog.Panel = panel;

            // With the server offline, the dialog is switched to its offline mode before showing.
            if (Builder.CoordinatorDataStore.IsServerOffline)
                dialog.SetRemoteOffline();

            DialogResult result = dialog.ShowDialog();
            if (result != DialogResult.OK) return;

            // If address or port changed, must reset "IsOnline" flag
            bool change = (panel.Address != dialog.PanelAddress) || (panel.Port != dialog.PanelPort);
            // Only a change to address, port, user name or password marks the panel offline and
            // drops its child nodes. A change to title or SSL alone keeps the current online state
            // and children.
            if (((panel.UserName != dialog.UserName) || (panel.Password != dialog.Password)) || change)
            {
                panel.IsOnline = false;
                node.ImageIndex = (int)ClientIcons.GlobePanelOffline;
                node.SelectedImageIndex = node.ImageIndex;

                // Cheap way to force a tree rebuild.
                node.Nodes.Clear();
            }

            // Update access panel settings.
            panel.Type = AccessControlPanelType.AccessControlPanel;
            // Settings are copied only after the change check above, which compares old panel
            // values against the dialog values.
            panel.Title = dialog.PanelTitle;
            panel.Address = dialog.PanelAddress;
            panel.Port = dialog.PanelPort;
            panel.UserName = dialog.UserName;
            panel.Password = dialog.Password;
			panel.UseSSL = dialog.UseSSL;

            // The data store is written before the tree is refreshed, so the node shows what was
            // saved.
            Builder.CoordinatorDataStore.AccessControlPanelUpdate(panel);

            // Update the panel information in the tree, with new data.
            Navigator.AccessControlPanelUpdate(node, panel);

            // In standalone mode, notifications for a panel left offline by the edit are stopped
            // here. An edit that keeps the panel online leaves its notifications running.
            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode && !panel.IsOnline)
            {
                var panels = new List<AccessControlPanel> { panel };
                Builder.CoordinatorServer.NotificationProcessor.NotificationStop(panels);
            }

        }

        public void Navigator_AccessControlPanelConnect(System.Windows.Forms.TreeNode node)
        {
            AccessControlPanel panel = node.Tag as AccessControlPanel;
            if (panel == null) return;

            // Connect to the access panel via HTTP.
            Builder.CoordinatorAccessControl.ConnectSync(panel);
            // A failed connect clears the wait cursor and status text before the error box, so the
            // UI is not left looking busy.
            if (!panel.IsOnline)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessage(string.Empty);
                // The panel title fills the placeholder in the localized connection error text.
                string message = string.Format(CoordinatorText.GetText(TextId.MsgAccessPanelConn), new object[] { panel.Title });
                string title = CoordinatorText.GetText(TextId.International_Error);
                MessageBox.Show(message, title);
                return;
            }

            // Load up all the static information about the panel.
            Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(panel);

            // Notifications only start in standalone mode, and only for a panel that connected.
            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode)
            {
                if (panel.IsOnline)
                {
                    List<AccessControlPanel> panels = new List<AccessControlPanel> { panel };
                    Builder.CoordinatorServer.NotificationProcessor.NotificationsStart(panels);
                }
            }

            // Update the panel information in the tree, with new data.
            Navigator.AccessControlPanelUpdate(node, panel);

            // Expand the node to show the children we have found.
            node.Expand();
            // Selecting the node after expanding keeps the newly shown children in view.
            _navigator.SelectedNode = node;

            // Persist the changes to the database.
            Builder.CoordinatorDataStore.AccessControlPanelUpdate(panel);
        }

        public void Navigator_AccessControlPanelConfigure(System.Windows.Forms.TreeNode node)
        {
            AccessControlPanel panel = node.Tag as AccessControlPanel;
            if (panel == null) return;

            // When memory is in the limited range, no new web tab is opened.
            if (Builder.CoordinatorViewer.IsMemoryInLimittedRange())
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.MsgMemoryInLimittedRange));
                return;
            }

            // Use HTTP to configure the device.
            Website website = new Website();
            // With title "Lobby", address "panel1" and port 8080 the tab title is "Lobby at
            // panel1:8080".
            website.Title = string.Format("{0} at {1}:{2}", panel.Title, panel.Address, panel.Port);
            website.Url = string.Format("{0}://{1}:{2}", (panel.UseSSL) ? "https" : "http", panel.Address, panel.Port);

            // A free tab is chosen before the site is added, so the page opens in it.
            Builder.CoordinatorViewer.SwitchToNextAvailableTab();
            Builder.CoordinatorViewer.WebsiteAdd(website,panel);

            // Log this detail to the Audit Log.
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AccessPanelConfigure, panel.Address, string.Format("Access control panel {0} configured.", panel.Title));
        }

        public void Navigator_AccessControlPanelRecentActivity(TreeNode node, AccessControlPanel panel)
        {
            // Pop the Recent Activity dialog.
            FormRecentActivity dialog = new FormRecentActivity(panel);
            dialog.Show(Builder.FormMain);
        }

        public string Navigator_AccessControlPanelTitleEdited(TreeNode node, AccessControlPanel panel, string newName)
        {
            // The node's Tag, not the panel argument, is the object that gets renamed and saved.
            AccessControlPanel panel1 = node.Tag as AccessControlPanel;
            if (panel1 == null) return string.Empty;
            // The duplicate check runs before the tree text is touched, so a clash leaves both the
            // node and the panel title unchanged.
            if(Builder.CoordinatorDataStore.PanelTitleExists(panel, newName)) 
            {
                string captionDuplicate = CoordinatorText.GetText(TextId.International_Duplicate);            
                MessageBox.Show(CoordinatorText.GetText(TextId.MsgDuplicateEntry), captionDuplicate);
                return panel1.Title;
            }
            string oldTitle = panel1.Title;
            // Titles are limited to 50 characters; longer text or Escape leaves the old title.
            panel1.Title = NodeTextEdited(node, oldTitle, newName, 50);
            // The comparison ignores case, so a rename that only changes letter case ("lobby" to
            // "Lobby") counts as rejected and is never saved.
            if (oldTitle.Equals(panel1.Title, StringComparison.InvariantCultureIgnoreCase))
            {
                // node text was rejected (maximum exceeded, or exit via pressing escape)
                // return original name.
                return oldTitle;
            }
            // update the name data store.
            try
            {
                Builder.CoordinatorDataStore.AccessControlPanelUpdate(panel1);
            }
            catch (DuplicateTitleException ex)
            {
                // The in-memory title is restored so it matches the stored row again after the
                // data store rejects the duplicate.
                panel1.Title = oldTitle;
                string captionDuplicate = CoordinatorText.GetText(TextId.International_Duplicate);
                MessageBox.Show(CoordinatorText.GetText(TextId.MsgDuplicateEntry), captionDuplicate);
            }

            return panel1.Title;
        }

        public void Navigator_AccessControlPanelDeletePanel(System.Windows.Forms.TreeNode node)
        {         
            string text = CoordinatorText.GetText(TextId.MsgDeleteControlPanel);
            string title = CoordinatorText.GetText(TextId.Workspace_RequestDeletion);
            // Anything but Yes cancels; only a confirmed delete reaches the cascading removal.
            if (MessageBox.Show(text, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            AccessControlPanelDelete(node);
        }

        public void AccessControlPanelDelete(System.Windows.Forms.TreeNode node)
        {
            // A null node or a node with no panel tag is ignored.
            if (node == null) return;
            AccessControlPanel panel = node.Tag as AccessControlPanel;
            if (panel == null) return;

            // cascading remove
            Navigator.AccessControlPanelDelete(node);

            MapDeleteAccessControl(panel);

            // Remove the database info as well.
            Builder.CoordinatorDataStore.AccessControlPanelDelete(panel);
            // The delete is audited under the configure event, with the panel address as subject.
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.AccessPanelConfigure, panel.Address, string.Format("Access control panel {0} deleted.", panel.Title));

            // Configure TruLogix notifications
            TruLogixNotificationsAccessPanelDelete(panel);

            // disconnect from panel as it has (probably) been disabled in HAL, so prevent continued polling attempts
            Builder.CoordinatorAccessControl.DisconnectSync(panel);

            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode)
            {
                var panels = new List<AccessControlPanel> { panel };
                Builder.CoordinatorServer.NotificationProcessor.NotificationStop(panels);
            }

            // The MAC address is formatted before the lookup, so the device list entry matches the
            // form the device manager stores.
            string macAddress = DeviceManager.Helper.FormattedMacAddress(panel.MacAddress);
            DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddress);
        }

        private void accessControlPanelMovedUnlockAllDoors(TreeNode node)
        {
            DoorsUnlock(node);
        }

        private void accessControlPanelMovedLockoutAllDoors(TreeNode node)
        {
            DoorsLockOut(node);
        }

        private void accessControlPanelMovedReinstateAllDoors(TreeNode node)
        {
            DoorsReinstate(node);
        }

        #endregion

        private void TruLogixNotificationsAccessPanelDelete(AccessControlPanel panel)
        {
            bool blnExist = false;
            List<CustomNotification> customNotifications = Builder.CoordinatorDataStore.CustomNotificationGet().CustomNotifications;
            // With no custom notifications there is nothing to change, so the settings are not
            // saved again.
            if (customNotifications.Count == 0)
            {
                return;
            }

            List<CustomNotification> toRemoveNotification = new List<CustomNotification>();
            foreach (CustomNotification customNotification in customNotifications)
            {
                List<CustomNotificationCondition> toRemoveNotiCond = new List<CustomNotificationCondition>();

                foreach (CustomNotificationCondition customNotificationCondition in customNotification.NotificationConditions)
                {
                    blnExist = false;
                    if (panel.Id == customNotificationCondition.DeviceIdOrPanelId)
                    {
                        blnExist = true;
                    }

                    if (blnExist)
                    {
                        toRemoveNotiCond.Add(customNotificationCondition);
                    }
                }// notification conditions loop

                // Every condition that points at the deleted panel's Id is removed from this
                // notification, whatever device type the condition was written for.
                customNotification.NotificationConditions.RemoveAll(x => toRemoveNotiCond.Contains(x));

                // A notification with no conditions left is dropped entirely. This includes one
                // that already had no conditions before this panel was deleted.
                if (customNotification.NotificationConditions.Count == 0)
                {
                    toRemoveNotification.Add(customNotification);
                }
            }// main loop

            customNotifications.RemoveAll(x => toRemoveNotification.Contains(x));

            // persist the updated notification List
            SettingsCustomNotification configNoti = new SettingsCustomNotification();
            // The whole filtered list replaces the stored custom notification settings in one
            // save.
            configNoti.CustomNotifications = customNotifications;
            Builder.CoordinatorDataStore.SettingsCustomNotificationSave(configNoti);
        }

        public bool UserHasAccessToAccessPanel(AccessControlPanel panel)
        {
            // A null panel is never accessible.
            if (panel == null)
            {
                return false;
            }

            Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> auth = Builder.CoordinatorPermissions.CurrentUserPermissions.GetDisplayPermissions(DirectoryNodeType.AccessControlPanel, panel.Id);

            if (auth == null)
            {
                return false;
            }

            // Any single Allow value among the display permissions is enough to grant access. A
            // null or all-deny map denies it.
            return auth.ContainsValue(AuthorizationCodeEnum.Allow);
        }

        #region AccessControlPanelFolder

        public void AccessControlFoldersPopulate()
        {
            foreach (AccessControlPanelFolder folder in Builder.CoordinatorDataStore.AccessControlPanelFolders)
            {
                Navigator.AccessControlPanelFolderAdd(null, folder);
            }
        }

        public void Navigator_AccessControlPanelFolderAddPanelManually(TreeNode parentNode)
        {
            AccessControlPanelAddPanelManually(parentNode);
        }

        public void Navigator_AccessControlPanelFolderAddPanelViaDiscovery(TreeNode parentNode)
        {
            AccessControlPanelAddPanelViaDiscovery(parentNode);
        }

        public void Navigator_AccessControllersAddFolder(TreeNode parentNode)
        {
            // Bail out if user cannot add a folder..
            bool adminAddFolderPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.System, 0, PermissionCodeEnum.AccessControlPanelRootAdd);
            bool licensedUser = Builder.CoordinatorNavigator.IsLicensed();

            // Both the root-add permission and a valid licence are required; either one missing
            // ends the call with no message.
            if (!(adminAddFolderPermission && licensedUser))
            {
                return;
            }
            // Create a new folder, it will be called 'New Folder', could be changed later.
            AccessControlPanelFolder newFolder = AccessControlPanelFolderAdd(parentNode);
            TreeNode newFolderNode = Navigator.AccessControlPanelFolderAdd(parentNode, newFolder);

            // Expand the tree to show the new folder and edit it in place.
            parentNode.Expand();

            Navigator.SelectedNode = newFolderNode;
            // The new node is selected before BeginEdit, because editing starts on the selected
            // node so the user can rename the default title at once.
            Navigator.SelectedNode.BeginEdit();
        }

        private AccessControlPanelFolder AccessControlPanelFolderAdd(TreeNode parentNode)
        {
            // Get the parent panel folder for the specified tree node.
            AccessControlPanelFolder acpFolder = (parentNode == treeNodeAccessControlPanels) ? null : parentNode.Tag as AccessControlPanelFolder;

            // Make a new folder with the next available default title.
            AccessControlPanelFolder newFolder = new AccessControlPanelFolder();
            newFolder.Parent = acpFolder;
            newFolder.Title = GetNextAvailableAccessControlPanelFolderTitle();

            // Update the database with the new panel folder.
            Builder.CoordinatorDataStore.AccessControlPanelFolderAdd(newFolder);

            // update permission to reflect new folder owned by current user
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
 
            return newFolder;
        }

        private void AccessControlPanelFolderAdd(AccessControlPanelFolder panelFolder, TreeNode parentNode)
        {
            // A folder is shown if any panel in it is accessible, or if the user may add panels to
            // it, so that empty folders can still be used by users who may add.
            if (!(IsAnyControlPanelAccessibleToUser(panelFolder) ||
                Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanelFolder, panelFolder.Id, PermissionCodeEnum.AccessControlPanelRootAdd)))
            {
                return;
            }

            Navigator.AccessControlPanelFolderAdd(parentNode, panelFolder);
        }

        private string GetNextAvailableAccessControlPanelFolderTitle()
        {
            // Tries "<default name> 1" to "<default name> 9999" and takes the first free title.
            // For example, with 1 and 2 taken, 3 is used. It throws once all 9999 are used.
            for (int i = 1; i < 10000; i++)
            {
                // The proposed name will be the name from the text dictionary with a number after it.
                string trialName = CoordinatorText.GetText(TextId.Folder_DefaultName) + " " + i.ToString();
                if (!Builder.CoordinatorDataStore.AccessControlPanelFolderTitleExists(trialName))
                {
                    return trialName; // safe to use this name.
                }
            }
            throw new Exception("No more default folder titles available");
        }

        protected void AccessControlPanelFoldersAdd(TreeNode parentNode)
        {
            AccessControlPanelFolder parentFolder = (parentNode == null) ? null : parentNode.Tag as AccessControlPanelFolder;
            if (parentNode == null)
            {
                // A null parent node means top-level folders under the access control root.
                parentNode = Navigator.TreeNodeAccessControl;
            }

            // Get list of all child AccessControlPanelFolder folders of specified folder.
            foreach (AccessControlPanelFolder acpFolder in Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren(parentFolder))
            {
                AccessControlPanelFoldersAdd(acpFolder, parentNode);
            }
        }

        private void AccessControlPanelFoldersAdd(AccessControlPanelFolder acpFolder, TreeNode parentNode)
        {
            // A folder that is hidden also hides its whole subtree, because its panels and
            // sub-folders are only added below this point.
            if (!(IsAnyControlPanelAccessibleToUser(acpFolder) || Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanelFolder, acpFolder.Id, PermissionCodeEnum.AccessControlPanelRootAdd)))
            {
                return;
            }

            TreeNode newNode = Navigator.AccessControlPanelFolderAdd(parentNode, acpFolder);

            // Populate the specified folder tree node with the panels from the specified folder.
            AccessControlPanelsAdd(newNode);

            // Scan for possible sub-folders.
            AccessControlPanelFoldersAdd(newNode);
        }

        private void AccessControlPanelFolderAddWithPanels(AccessControlPanelFolder panelFolder)
        {
            AccessControlPanelFoldersAdd(panelFolder, treeNodeAccessControlPanels);
        }

        public void Navigator_AccessControlPanelFolderAddFolder(System.Windows.Forms.TreeNode parentNode)
        {
            // Create a new folder, it will be called 'New Folder', could be changed later.
            AccessControlPanelFolder newFolder = AccessControlPanelFolderAdd(parentNode);
            TreeNode newFolderNode = Navigator.AccessControlPanelFolderAdd(parentNode, newFolder);

            // Expand the tree to show the new folder.
            parentNode.Expand();
            Navigator.SelectedNode = newFolderNode;
        }

        public void Navigator_AccessControlPanelFolderDeleteFolder(TreeNode node)
        {
            string title = CoordinatorText.GetText(TextId.MsgAccessControlTextBox);
            // Anything but Yes leaves the folder and its panels untouched.
            if (MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.MsgAccessFolderDelete)), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            AccessControlPanelFolderDelete(node);
        }

        public void Navigator_AccessControlPanelFolderDeleteFolders(List<TreeNode> nodes)
        {
            string title = CoordinatorText.GetText(TextId.MsgAccessControlTextBox);
            if (MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.MsgAccessFoldersDelete)), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // The list is copied first, so deleting folders can change the original list while
            // this loop runs.
            foreach (var node in nodes.ToArray())
            {
                AccessControlPanelFolderDelete(node);
            }
        }

        private void AccessControlPanelFolderDelete(TreeNode node)
        {
            AccessControlPanelFolder folder = node.Tag as AccessControlPanelFolder;

            // Panels are disconnected and their map entries removed before the folder rows and
            // tree nodes go.
            foreach (AccessControlPanel panel in folder.Panels)
            {
                AccessControlPanelRemove(panel);
            }

            // Need to find sub folders as well and remove the
            // control panels from the navigation tree first.
            // If we left this to the navigation tree, the control
            // panels would remain in memory but not the tree (data store).
            foreach (AccessControlPanelFolder otherFolder in Builder.CoordinatorDataStore.AccessControlPanelFolderGetChildren(folder))
            {
                foreach (AccessControlPanel panel in otherFolder.Panels)
                {
                    AccessControlPanelRemove(panel);
                }
            }

            // The data store row goes before the tree node, so the node is still valid while the
            // store is updated.
            Builder.CoordinatorDataStore.AccessControlPanelFolderDelete(folder);
            Navigator.AccessControlPanelFolderDelete(node);
        }

        private void AccessControlPanelRemove(AccessControlPanel panel)
        {
            // delete the map configuration for devices connected to this panel.
            Builder.CoordinatorNavigator.MapDeleteAccessControl(panel);

            // disconnect from panel as it has (probably) been disabled in HAL, so prevent continued polling attempts
            Builder.CoordinatorAccessControl.DisconnectSync(panel);

            if (Builder.CoordinatorDataStore.Settings.Machine.IsStandaloneMode)
            {
                var panels = new List<AccessControlPanel> { panel };
                Builder.CoordinatorServer.NotificationProcessor.NotificationStop(panels);
            }
        }

        public string Navigator_AccessControlPanelFolderTitleEdited(TreeNode node, AccessControlPanelFolder folder, string newName)
        {
            // Update the in memory name in the panel folder object.
            string oldTitle = folder.Title;

            // Folder titles are limited to 50 characters; longer text or Escape keeps the old
            // title.
            folder.Title = NodeTextEdited(node, folder.Title, newName, 50);
            // The comparison ignores case, so a rename that only changes letter case counts as
            // rejected and is not written to the data store.
            if (oldTitle.Equals(folder.Title, StringComparison.InvariantCultureIgnoreCase))
            {
                // node text was rejected (maximum exceeded, or exit via pressing escape)
                // return original name.
                return folder.Title;
            }
            // update the name data store.
            try
            {
                Builder.CoordinatorDataStore.AccessControlPanelFolderUpdate(folder);
                return folder.Title;
            }
            catch(DuplicateTitleException ex)
            {
                // The in-memory title is restored so it matches the stored row after the data
                // store rejects the duplicate.
                folder.Title = oldTitle;
                string captionDuplicate = CoordinatorText.GetText(TextId.MsgDuplicateFolder);;
                MessageBox.Show(CoordinatorText.GetText(TextId.MsgDuplicateFolder2), captionDuplicate);                
                return folder.Title;                
            }
        }

        public void Navigator_AccessControlPanelFolderMoved(System.Windows.Forms.TreeNode node, AccessControlPanelFolder acpFolder)
        {
            // Update the database now that the panel folder has moved.
            Builder.CoordinatorDataStore.AccessControlPanelFolderUpdate(acpFolder);
        }

        private void accessControlPanelFolderMovedUnlockAllDoors(TreeNode node)
        {
            DoorsUnlock(node);
        }

        private void accessControlPanelFolderMovedLockoutAllDoors(TreeNode node)
        {
            DoorsLockOut(node);
        }

        private void accessControlPanelFolderMovedReinstateAllDoors(TreeNode node)
        {
            DoorsReinstate(node);
        }

        #endregion

        public System.Windows.Forms.TreeNode AccessControlPanelsNodeAdd()
        {
            treeNodeAccessControlPanels = Navigator.AccessControlPanelsNodeAdd();
            
            AccessControlPanelFoldersAdd(null);

            // Add the panels that are not stored in folders.
            AccessControlPanelsAdd(null);

            return treeNodeAccessControlPanels;
        }

        public void AccessControlPanelsPopulate()
        {
            foreach (AccessControlPanel panel in Builder.CoordinatorDataStore.AccessControlPanels)
            {
                // Connect to each access control panel so we know it's current status
                Builder.CoordinatorAccessControl.ConnectSync(panel);
                // Configuration is only retrieved from panels that answered the connect.
                if (panel.IsOnline)
                {
                    // Get all this panel's configuration, as it will initial load faster this way.
                    // Load up all the static information about the panel.
                    Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(panel);
                }

                // Add the panel to the tree UI.
                Navigator.AccessControlPanelAdd(null, panel);
            }
        }

        public void AccessControlsPopulate()
        {
            // Populate the navigation tree with authorized items at root folder (level).

            // Add access panels folders
            treeNodeAccessControlPanels = _navigator.AccessControlPanelsNodeAdd();
            AccessControlPanelFoldersAdd(null);

            // Add child panels that are not stored in folders
            AccessControlPanelsAdd(null);

            // Expand the access control panels node.
            treeNodeAccessControlPanels.Expand();
        }

        private void AccessControlPanelsAdd(TreeNode parentNode)
        {
            // BeginUpdate must be paired with the EndUpdate below, or the tree stops repainting.
            // An exception from a panel add would skip it.
            _navigator.TreeView.BeginUpdate();

            // Setup the folder id.
            AccessControlPanelFolder parentFolder = null;
            if (parentNode != null)
            {
                // The root access control node maps to no folder (null), which selects panels not
                // stored in any folder.
                if (parentNode != _navigator.TreeNodeAccessControl)
                {
                    parentFolder = _navigator.AccessControlPanelFolderGet(parentNode);
                }
            }

            // Setup the parent node.
            if (parentNode == null)
            {
                parentNode = _navigator.TreeNodeAccessControl;
            }

            // Get the list of access control panels from the datatore
            foreach (AccessControlPanel panel in Builder.CoordinatorDataStore.AcpGetChildren(parentFolder))
            {
                AccessControlPanelAdd(panel, parentNode);
            }

            _navigator.TreeView.EndUpdate();
        }

        private TreeNode AccessControlPanelAdd(AccessControlPanel panel, TreeNode parentNode)
        {
            // Search for access control panels saved via add panel manually dialog, there ID value is always negative.
            if (panel.Id < 0)
            {
                // Only display the panels if the user may add panels at the root.
                if (!UserHasPermission(PermissionCodeEnum.AccessControlPanelRootAdd)) return null;
            }
            else
            {
                // Only show the panel if it is accessible to the user.
                if (!IsControlPanelAccessibleToUser(panel)) return null;
            }

            // Each shown panel is connected synchronously, so filling a large tree waits on every
            // panel in turn. Configuration is only pulled for panels that answer.
            Builder.CoordinatorAccessControl.ConnectSync(panel);
            if (panel.IsOnline)
            {
                Builder.CoordinatorAccessControl.ConfigurationPanelRetrieve(panel);
            }
            return AccessControlPanelAddDo(panel, parentNode);
        }

        private TreeNode AccessControlPanelAddDo(AccessControlPanel panel, TreeNode parentNode)
        {
            TreeNode acpNode = _navigator.AccessControlPanelAdd(parentNode, panel);
            // The panel is set as the node's Tag, because the handlers above find the panel
            // through node.Tag.
            acpNode.Tag = panel;

            // A null parent means the root access control node. Root panels are not recorded in
            // any folder's Panels list.
            if (parentNode == null)
            {
                parentNode = treeNodeAccessControlPanels;
            }

            // Remember the folders that the panels that live inside, there is a faster
            // and easier way to find the folders later.
            if (parentNode.Tag is AccessControlPanelFolder)
            {
                (parentNode.Tag as AccessControlPanelFolder).Panels.Add(panel);
            }
            return acpNode;
        }

        /// <summary>
        /// This overload removes only the data store row, tree node and device list entry. It
        /// writes no audit, makes no disconnect and changes no notifications.
        /// </summary>
        public void AccessControlPanelDelete(AccessControlPanel acp)
        {
            Builder.CoordinatorDataStore.AccessControlPanelDelete(acp);

            // Remove from the tree view too.
            _navigator.AccessControlPanelDelete(acp);

            string macAddress = DeviceManager.Helper.FormattedMacAddress(acp.MacAddress);
            DeviceManager.Builder.CoordinatorDeviceManager.RemoveFromTruNavList(macAddress);
        }

        public void Navigator_AccessControlPanelsAddPanelManually(TreeNode parentNode)
        {
            AccessControlPanelAddPanelManually(parentNode);
        }

       
        public void Navigator_AccessControlPanelsAddPanelViaDiscovery(TreeNode parentNode)
        {
            AccessControlPanelAddPanelViaDiscovery(parentNode);
        }

        public void AccessControlPanelAddPanelViaDiscovery(TreeNode parentNode)
        {
            AccessControlPanelFolder parentFolder = _navigator.AccessControlPanelFolderGet(parentNode);

            // Make sure the user can add an access control panel to the specified panel folder.
            if (!IsUserAuthorizedToAddControlPanel(parentFolder))
	        {
	             return;
	        }

            using (CoordinatorAccessControlPanelsDiscovered dialog = new CoordinatorAccessControlPanelsDiscovered())
            {
                if (dialog.ShowForm() != DialogResult.OK)
                {
                    return;
                }


                #region Get and set access control panel credentials
                bool reusePassword = false;
                string password = string.Empty;
                string username = string.Empty;
                int totalConfigCount = dialog.AccessControlPanels.Count;

                // Once the user ticks the save-password option, every later device in this batch
                // gets the same credentials without a prompt. A cancelled prompt skips only that
                // device.
                foreach (AccessControlPanel device in dialog.AccessControlPanels)
                {
                    // Discovered devices start with blank credentials, so the prompt never shows
                    // values left over from discovery.
                    device.UserName = string.Empty;
                    device.Password = string.Empty;

                    if (reusePassword)
                    {
                        device.UserName = username;
                        device.Password = password;
                        AccessControlPanelAddPanelViaDiscovery(parentNode, device);
                        continue;
                    }

                    // The out values overwrite username, password and reusePassword for the rest
                    // of the loop, including after a cancel.
                    if (DiscoveredAccessPanelPasswordPrompt(device, totalConfigCount, out username, out password, out reusePassword))
                    {
                        device.UserName = username;
                        device.Password = password;
                        AccessControlPanelAddPanelViaDiscovery(parentNode, device);
                    }
                }

                #endregion Get and set access control panel credentials
            }
        }

        private bool DiscoveredAccessPanelPasswordPrompt(AccessControlPanel device, int count, out string username, out string password, out bool reusePassword)
        {
            password = device.Password;
            reusePassword = false;
            username = device.UserName;

            FormUserCredentials form = new FormUserCredentials();
            // The save-password option is only offered when more than one panel is being added,
            // because there is nothing to reuse it for otherwise.
            form.EnableSavePassword = (count > 1);
				
			DeviceManager.Device deviceCred = new DeviceManager.Device();
			deviceCred.IPAddress = device.Address;
			deviceCred.SerialNumber = device.SerialNumber;
			deviceCred.Username = device.UserName;
			deviceCred.Password = device.Password;
			deviceCred.Model = device.Model;

            form.Device = deviceCred;

            // Credentials are copied back only on OK, so a cancel leaves the device's blank user
            // name and password.
            if (form.ShowDialog(Builder.FormMain) == DialogResult.OK)
            {
                password = form.Password;
                reusePassword = form.SavePassword;
                device.UserName = form.Username;
                device.Password = form.Password;
                username = form.Username;
                return true;
            }
            return false;
        }

        public void Navigator_AccessControlPanelsAddFolder(TreeNode parentNode)
        {
            // Create a new folder, it will be called 'New Folder', could be changed later.
            AccessControlPanelFolder newFolder = AccessControlPanelFolderAdd(parentNode);
            // The tree node is created with a null parent even though parentNode is expanded
            // afterwards.
            TreeNode newFolderNode = Navigator.AccessControlPanelFolderAdd(null, newFolder);

            // Expand the tree to show the new folder.
            parentNode.Expand();
            Navigator.SelectedNode = newFolderNode;
        }

        public void Navigator_AccessControlPanelMoved(System.Windows.Forms.TreeNode node, AccessControlPanel acp)
        {
            // Update the AccessControlPanelFolder id for the specified panel.
            Builder.CoordinatorDataStore.AccessControlPanelUpdate(acp);
        }

        private void accessControlPanelsToolStripMenuItemUnlockAllDoors(TreeNode node)
        {
            DoorsUnlock(node);
        }

        private void accessControlPanelsToolStripMenuItemLockoutAllDoors(TreeNode node)
        {
            DoorsLockOut(node);
        }

        private void accessControlPanelsToolStripMenuItemReinstateAllDoors(TreeNode node)
        {
            DoorsReinstate(node);
        }

        public void AccessPanelRefreshLicenseStatus(bool expand)
        {
            _navigator.AccessPanelRefreshLicenseStatus(expand);
        }

        public void Navigator_WebsiteFolderAddFolder(System.Windows.Forms.TreeNode parentNode)
        {
            // Bail out if user cannot add a folder..
            bool adminAddFolderPermission = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.System, 0, PermissionCodeEnum.WebPageRootAdd);
            bool licensedUser = Builder.CoordinatorNavigator.IsLicensed();

            // Both the web page root-add permission and a valid licence are required; either one
            // missing ends the call with no message.
            if (!(adminAddFolderPermission && licensedUser))
            {
                return;
            }
            // Create a new folder, it will be called 'New Folder', could be changed later.
            WebsiteFolder newFolder = WebsiteFolderAdd(parentNode);

            TreeNode newFolderNode = _navigator.WebsiteFolderAdd(parentNode, newFolder);

            // Expand the tree to show the new folder and edit it in place.
            parentNode.Expand();

            _navigator.SelectedNode = newFolderNode;
            _navigator.SelectedNode.BeginEdit();            
        }
    }
}
