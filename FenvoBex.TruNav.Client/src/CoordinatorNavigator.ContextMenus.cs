/*
 * Decides which context-menu items the navigator shows and enables for a selected tree node, and
 * returns whether the current user holds any of the permissions that matter for that node. Each
 * Configure method reads the object stored in the node's Tag, or in its parent's Tag, and asks
 * Builder.CoordinatorPermissions.CurrentUserPermissions about permission codes for that object's
 * id, or for the root with id 0. It then writes Visible or Enabled on menu items owned by
 * _navigator. Visibility follows permissions and device capabilities only, while items that change
 * data are also disabled whenever Builder.CoordinatorDataStore.IsServerOffline is true. Menus at
 * the root of the websites, access control panels and logical views also require IsLicensed().
 */
using System;
using System.Windows.Forms;

using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Needs a node that holds a CameraPanoramic and sits under a connected Device node. Each
        /// early return of false happens before any menu item is written, so the items keep
        /// whatever state an earlier call left them in.
        /// </summary>
        private bool ConfigureCameraPanoramicMenu(TreeNode node)
        {
            if (node.Parent == null)
            {
                return false;
            }

            if (node.Parent.Tag == null)
            {
                return false;
            }

            Device device = node.Parent.Tag as Device;
            if (device == null)
            {
                return false;
            }

            // A disconnected device gives false before any permission lookup is made.
            if (device.IsConnected == false)
            {
                return false;
            }

            CameraPanoramic panoramicCamera = node.Tag as CameraPanoramic;
            if (panoramicCamera == null)
            {
                return false;
            }

            // All three lookups use the panoramic camera's own id, so rights granted on one
            // panoramic camera do not carry over to another.
            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.PanoramicCamera, panoramicCamera.Id, PermissionCodeEnum.PanoramicCamera_Modify);
            bool userCanExport = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.PanoramicCamera, panoramicCamera.Id, PermissionCodeEnum.PanoramicCamera_Export);
            bool userCanUpdate = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.PanoramicCamera, panoramicCamera.Id, PermissionCodeEnum.PanoramicCamera_Update);

            // A device configured only through its web page hides configure and delete whatever
            // the user's rights, leaving only properties. Otherwise delete is visible with modify
            // permission but greyed out while offline. For example, modify true and offline true
            // gives a visible but disabled delete item.
            if (device.Capabilities.ConfigurationByWebPageOnly)
            {
                _navigator.toolStripConfigurePanoramicCamera.Visible = false;
                _navigator.toolStripMenuItemPanoramicCameraDeleteCamera.Visible = false;
                _navigator.toolStripMenuItemPanoramicCameraProperties.Visible = true;
            }
            else
            {
                _navigator.toolStripConfigurePanoramicCamera.Visible = true;
                _navigator.toolStripMenuItemPanoramicCameraDeleteCamera.Visible = userCanModify;
                _navigator.toolStripMenuItemPanoramicCameraDeleteCamera.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
                _navigator.toolStripMenuItemPanoramicCameraProperties.Visible = true;
            }

            // Any one of the three permissions is enough for true, and the web-page-only branch
            // above does not change the result.
            return (userCanModify || userCanExport || userCanUpdate);
        }

        /// <summary>
        /// Accepts a camera view whose parent is either a connected Device or a LogicalView. Any
        /// other parent type gives false, and a LogicalView parent skips the connection check
        /// entirely.
        /// </summary>
        private bool ConfigureCameraViewMenu(TreeNode node)
        {
            if (node.Parent == null)
            {
                return false;
            }

            if (node.Parent.Tag == null)
            {
                return false;
            }

            Device device = node.Parent.Tag as Device;
            if (device != null)
            {
                if (device.IsConnected == false)
                {
                    return false;
                }
            }
            else if (node.Parent.Tag is LogicalView)
            {
                //nothing
            }
            else
            {
                return false;
            }


            // From here on, capabilities come from camera.Device rather than from the parent node,
            // so a camera under a LogicalView is still judged by its own device.
            CameraView camera = node.Tag as CameraView;
            if (camera == null)
            {
                return false;
            }

            Boolean cameraConfigurationByUrlOnly = camera.Device.Capabilities.ConfigurationByWebPageOnly;

            // Five separate lookups on the camera's id; export and view feed menu items but are
            // not part of the returned result.
            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Camera_Modify);
            bool userCanExport = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Camera_Export);
            bool userCanSearch = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Camera_Search);
            bool userCanUpdate = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Camera_Update);
            bool userCanViewCamera = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.Camera_View);

            // Search is visible only when the device supports search and the user may search. The
            // separator in the else branch uses the same test, so it appears exactly when the
            // search item does.
            _navigator.toolStripMenuItemPanoramicCameraViewSearch.Visible = (camera.Device.Capabilities.Search && userCanSearch);

            // In web-page-only mode, both the configure item and its separator are hidden,
            // regardless of search or modify rights.
            if (cameraConfigurationByUrlOnly)
            {
                _navigator.toolStripPanoramicCameraViewSeparator1.Visible = false;
                _navigator.toolStripMenuItemPanoramicCameraViewConfigureCamera.Visible = false;
            }
            else
            {
                _navigator.toolStripPanoramicCameraViewSeparator1.Visible = (camera.Device.Capabilities.Search && userCanSearch);
                _navigator.toolStripMenuItemPanoramicCameraViewConfigureCamera.Visible = userCanModify;
                _navigator.toolStripMenuItemPanoramicCameraViewConfigureCamera.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            }

            // Export needs three things at once: export permission, the device's ExportVideo
            // capability and the recorder-type check on the camera's device.
            _navigator.toolStripMenuItemPanoramicCameraViewExportVideo.Visible = (userCanExport && camera.Device.Capabilities.ExportVideo && IsRecorderType(camera.Device));

            // Assigning to an event monitor needs both view and update rights. Offline only greys
            // the item out and never hides it.
            _navigator.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Visible = (userCanViewCamera && userCanUpdate);
            _navigator.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Enabled = (userCanViewCamera && userCanUpdate && (!Builder.CoordinatorDataStore.IsServerOffline));

            // A user holding only Camera_Export or Camera_View gets false here, even though the
            // export or assign items above may be visible.
            return (userCanModify || userCanSearch || userCanUpdate);
        }

        /// <summary>
        /// A single Enabled value, modify permission and online, is computed for delete and copied
        /// to rename and configure. No map item is ever hidden.
        /// </summary>
        private bool ConfigureMapMenu(TreeNode node)
        {
            FenvoBex.TruNav.Common.Map map = node.Tag as FenvoBex.TruNav.Common.Map;
            if (map == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Map, map.Id, PermissionCodeEnum.Map_Modify);
            // The two lines after this read DeleteMap.Enabled, so this assignment must come before
            // them.
            _navigator.toolStripMenuItemMap_DeleteMap.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemMap_RenameMap.Enabled = _navigator.toolStripMenuItemMap_DeleteMap.Enabled;
            _navigator.toolStripMenuItemMap_ConfigureMap.Enabled = _navigator.toolStripMenuItemMap_DeleteMap.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Folder actions add folder, add map, delete and rename all share one Enabled value, which
        /// is computed on the first item and copied to the rest in order.
        /// </summary>
        private bool ConfigureMapFolderMenu(TreeNode node)
        {
            MapFolder mapFolder = node.Tag as MapFolder;
            if (mapFolder == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.MapFolder, mapFolder.Id, PermissionCodeEnum.MapFolder_Modify);

            _navigator.toolStripMenuItemMapFolderAddFolder.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemMapFolderAddMap.Enabled = _navigator.toolStripMenuItemMapFolderAddFolder.Enabled;
            _navigator.toolStripMenuItemMapFolderDeleteFolder.Enabled = _navigator.toolStripMenuItemMapFolderAddFolder.Enabled;
            _navigator.toolStripMenuItemMapFolderRenameFolder.Enabled = _navigator.toolStripMenuItemMapFolderAddFolder.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Permission is checked against the root with id 0 and Root_Modify_Maps, not against the
        /// node's tag. The result is therefore the same for every node passed in.
        /// </summary>
        private bool ConfigureMapsMenu(TreeNode node)
        {
            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.Root_Modify_Maps);

            _navigator.toolStripMenuItemMapsAddFolder.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemMapsAddMap.Enabled = _navigator.toolStripMenuItemMapsAddFolder.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Adding websites or folders at this level needs Root_View_Websites, a valid license and
        /// an online server. The result drops the online condition but keeps the license.
        /// </summary>
        private bool ConfigureWebsitesMenu(TreeNode node)
        {
            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.Root_View_Websites);

            // The license test is evaluated once and used both for the Enabled value and for the
            // result.
            bool licensed = Builder.CoordinatorNavigator.IsLicensed();

            _navigator.toolStripMenuItemAddWebsite.Enabled = (userCanModify && licensed && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemWebsitesAddFolder.Enabled = _navigator.toolStripMenuItemAddWebsite.Enabled;
            return (userCanModify && licensed);
        }

        private bool ConfigureWebsiteFolderMenu(TreeNode node)
        {
            WebsiteFolder websiteFolder = node.Tag as WebsiteFolder;
            if (websiteFolder == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.WebsiteFolder, websiteFolder.Id, PermissionCodeEnum.WebsiteFolder_Modify);

            _navigator.toolStripMenuItemWebsiteFolderAddFolder.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemWebsiteFolderAddWebsite.Enabled = _navigator.toolStripMenuItemWebsiteFolderAddFolder.Enabled;
            _navigator.toolStripMenuItemWebsiteFolderDeleteFolder.Enabled = _navigator.toolStripMenuItemWebsiteFolderAddFolder.Enabled;
            _navigator.toolStripMenuItemWebsiteFolderRenameFolder.Enabled = _navigator.toolStripMenuItemWebsiteFolderAddFolder.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// A Website with Id -1 has no record of its own to check, so its rights come from the
        /// root-level Root_View_Websites permission. Every other website is checked against its own
        /// id with Website_Modify.
        /// </summary>
        private bool ConfigureWebsiteMenu(TreeNode node)
        {
            Website website = node.Tag as Website;
            if (website == null)
            {
                return false;
            }

            bool userCanModify;
            if (website.Id == -1)
            {
                //Setup page
                userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.Root_View_Websites);
            }
            else
            {
                //The website itself
                userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Website, website.Id, PermissionCodeEnum.Website_Modify);
            }

            // Delete and configure share one Enabled value, so configure must be assigned after
            // delete.
            _navigator.toolStripMenuItemDeleteWebsite.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemConfigureWebsite.Enabled = _navigator.toolStripMenuItemDeleteWebsite.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Sets two independent groups of items on the panel menus. Refresh-all permission drives
        /// connect, delete, rename, configure and properties. Lock-state permission drives
        /// reinstate, lockout and unlock of all doors plus recent activities. For example, refresh
        /// false, lock-state true and online leaves the first group disabled and the second
        /// enabled, and the method returns true.
        /// </summary>
        private bool ConfigureAccessControlPanelMenu(TreeNode node)
        {
            AccessControlPanel accessControlPanelRecord = node.Tag as AccessControlPanel;
            if (accessControlPanelRecord == null)
            {
                return false;
            }

            bool userCanModifyLockState = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanel, accessControlPanelRecord.Id, PermissionCodeEnum.AccessControlPanel_Modify_LockState);
            bool userCanRefreshAll = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanel, accessControlPanelRecord.Id, PermissionCodeEnum.AccessControlPanel_Refresh_All);

            // This first group value is copied into seven further items below, so it must be set
            // before them.
            _navigator.toolStripMenuItemAcessPanelConnect.Enabled = (userCanRefreshAll && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemAcessPanelDelete.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;
            _navigator.toolStripMenuItemAcessPanelRename.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;

            this._navigator.accessControlPanelToolStripMenuItemDelete.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;
            this._navigator.accessControlPanelToolStripMenuItemRename.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;
            this._navigator.accessControlPanelToolStripMenuItemConfigure.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;
            this._navigator.accessControlPanelToolStripMenuItemProperties.Enabled = _navigator.toolStripMenuItemAcessPanelConnect.Enabled;

            // The second group is computed separately, so a user may manage door locks without
            // being able to rename or delete the panel.
            this._navigator.accessControlPanelToolStripMenuItemReinstateAllDoors.Enabled = (userCanModifyLockState && (!Builder.CoordinatorDataStore.IsServerOffline));
            this._navigator.accessControlPanelToolStripMenuItemLockoutAllDoors.Enabled = this._navigator.accessControlPanelToolStripMenuItemReinstateAllDoors.Enabled;
            this._navigator.accessControlPanelToolStripMenuItemUnlockAllDoors.Enabled = this._navigator.accessControlPanelToolStripMenuItemReinstateAllDoors.Enabled;
            this._navigator.accessControlpanelToolStripMenuItemRecentActivities.Enabled = this._navigator.accessControlPanelToolStripMenuItemReinstateAllDoors.Enabled;

            return (userCanRefreshAll || userCanModifyLockState);
        }

        /// <summary>
        /// Add folder, add panel, delete and rename all share one value computed on the folder's
        /// own id with AccessControlPanelFolder_Modify.
        /// </summary>
        private bool ConfigureAccessControlPanelFolderMenu(TreeNode node)
        {
            AccessControlPanelFolder accessControlPanelFolder = node.Tag as AccessControlPanelFolder;
            if (accessControlPanelFolder == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanelFolder, accessControlPanelFolder.Id, PermissionCodeEnum.AccessControlPanelFolder_Modify);

            _navigator.accessControlPanelFolderToolStripMenuItemAddFolder.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.accessControlPanelFolderToolStripMenuItemAddPanel.Enabled = _navigator.accessControlPanelFolderToolStripMenuItemAddFolder.Enabled;
            _navigator.accessControlPanelFolderToolStripMenuItemDelete.Enabled = _navigator.accessControlPanelFolderToolStripMenuItemAddFolder.Enabled;
            _navigator.accessControlPanelFolderToolStripMenuItemRename.Enabled = _navigator.accessControlPanelFolderToolStripMenuItemAddFolder.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// At the panels root, add panel and add folder need Root_Configure_AccessControlPanel.
        /// Global reinstate and lockout need Root_Modify_AccessControlPanelLockState. Both groups
        /// also need a license and an online server.
        /// </summary>
        private bool ConfigureAccessControlPanelsMenu(TreeNode node)
        {
            bool userCanAdd = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.Root_Configure_AccessControlPanel);
            bool userCanModifyLockState = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.Root_Modify_AccessControlPanelLockState);
            bool licensed = Builder.CoordinatorNavigator.IsLicensed();

            this._navigator.accessControlPanelsToolStripMenuItemAddPanel.Enabled = (userCanAdd && licensed && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.accessControlPanelsToolStripMenuItemAddFolder.Enabled = _navigator.accessControlPanelsToolStripMenuItemAddPanel.Enabled;
            this._navigator.accessControlPanelsToolStripMenuItemGlobalReinstate.Enabled = (userCanModifyLockState && licensed && (!Builder.CoordinatorDataStore.IsServerOffline));
            this._navigator.accessControlPanelsToolStripMenuItemGlobalLockout.Enabled = this._navigator.accessControlPanelsToolStripMenuItemGlobalReinstate.Enabled;

            // Without a license the result is false even when the user holds both root
            // permissions.
            return ((userCanAdd || userCanModifyLockState) && licensed);
        }

        /// <summary>
        /// A door takes its rights from the AccessControlPanel in its parent node. Nothing on the
        /// menu is changed here; only the result is computed.
        /// </summary>
        private bool ConfigureAccessControlDoorMenu(TreeNode node)
        {
            if (node.Parent == null)
            {
                return false;
            }

            if (node.Parent.Tag == null)
            {
                return false;
            }

            AccessControlPanel accessControlPanelRecord = node.Parent.Tag as AccessControlPanel;
            if (accessControlPanelRecord == null)
            {
                return false;
            }

            bool userCanModifyLockState = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanel, accessControlPanelRecord.Id, PermissionCodeEnum.AccessControlPanel_Modify_LockState);
            bool userCanRefreshAll = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccessControlPanel, accessControlPanelRecord.Id, PermissionCodeEnum.AccessControlPanel_Refresh_All);
            return (userCanRefreshAll || userCanModifyLockState);
        }

        /// <summary>
        /// Check whether a visible camera, a panoramic camera or an encoder is available in an specific device
        /// </summary>
        /// <param name="device">To check whether it has available items</param>
        /// <returns>True means there is at lease one item available, false means no available items</returns>
        private bool IsCameraAvailableoOnDevice(Device device)
        {

            // Only cameras that are both visible and not virtual streams count. A device whose
            // cameras are all hidden or virtual can still return true through its panoramic
            // cameras or encoders, and a device with none of these returns false.
            foreach (Camera camera in device.Cameras)
            {
                if (camera.IsVisible == true && camera.IsVirtualStream == false)
                    return true;
            }

            // Panoramic cameras and encoders count by presence alone, with no visibility check.
            if (device.PanoramicCameras.Count > 0)
                return true;

            if (device.Encoders.Count > 0)
                return true;

            return false;
        }


        /// <summary>
        /// The logical views root checks LogicalView_Modify on the root with id 0, plus the
        /// license. Create folder and create view share one Enabled value.
        /// </summary>
        private bool ConfigureLogicalViewTreeNodeMenu(TreeNode node)
        {
            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.LogicalView_Modify);
            bool licensed = Builder.CoordinatorNavigator.IsLicensed();

            _navigator.toolStripMenuItemCreateNewFolder.Enabled = (userCanModify && licensed && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemCreateNewLogicalView.Enabled = _navigator.toolStripMenuItemCreateNewFolder.Enabled;

            // Every call logs all three inputs, so the log shows which of permission, license or
            // offline state disabled the items.
            CoordinatorLogging.LogInfo(String.Format
                                                    ("ConfigureLogicalViewTreeNodeMenu  userCanManageLogicalView={0} isLicenseValid={1} ServerOffline={2}",
                                                    userCanModify,
                                                    licensed,
                                                    Builder.CoordinatorDataStore.IsServerOffline));

            return (userCanModify && licensed);
        }

        /// <summary>
        /// The permission is root-level rather than tied to the view's id, so every logical view
        /// gets the same edit, delete and close-all state for a given user.
        /// </summary>
        private bool ConfigureLogicalViewMenu(TreeNode node)
        {
            LogicalView logicalView = node.Tag as LogicalView;
            if (logicalView == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.LogicalView_Modify);

            _navigator.toolStripMenuItemLogicalViewEdit.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemLogicalViewDelete.Enabled = _navigator.toolStripMenuItemLogicalViewEdit.Enabled;
            _navigator.toolStripMenuItemLogicalViewCloseall.Enabled = _navigator.toolStripMenuItemLogicalViewEdit.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Folder items depend on LogicalView_Create, while the view menus depend on
        /// LogicalView_Modify. A user may therefore manage folders without being able to edit
        /// views, or the other way round.
        /// </summary>
        private Boolean ConfigureLogicalViewFolderMenu(TreeNode node)
        {
            LogicalViewFolder logicalViewFolder = node.Tag as LogicalViewFolder;
            if (logicalViewFolder == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.LogicalView_Create);
            _navigator.toolStripMenuItemAddLogicalViewFolder.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemDeleteLogicalViewFolder.Enabled = _navigator.toolStripMenuItemAddLogicalViewFolder.Enabled;
            _navigator.toolStripMenuItemLogicalViewRenameFolder.Enabled = _navigator.toolStripMenuItemAddLogicalViewFolder.Enabled;

            // Add logical view copies the folder value, so it must follow the AddLogicalViewFolder
            // assignment.
            _navigator.toolStripMenuItemAddLogicalView.Enabled = _navigator.toolStripMenuItemAddLogicalViewFolder.Enabled;
            return userCanModify;
        }

        /// <summary>
        /// Requires a LogicalView tag and sets the same three items by the same rule as
        /// ConfigureLogicalViewMenu, so both give identical menu state and the same result for a
        /// given node.
        /// </summary>
        private Boolean ConfigureLogicalViewsMenu(TreeNode node)
        {
            LogicalView logicalView = node.Tag as LogicalView;
            if (logicalView == null)
            {
                return false;
            }

            bool userCanModify = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Root, 0, PermissionCodeEnum.LogicalView_Modify);
            _navigator.toolStripMenuItemLogicalViewEdit.Enabled = (userCanModify && (!Builder.CoordinatorDataStore.IsServerOffline));
            _navigator.toolStripMenuItemLogicalViewDelete.Enabled = _navigator.toolStripMenuItemLogicalViewEdit.Enabled;
            _navigator.toolStripMenuItemLogicalViewCloseall.Enabled = _navigator.toolStripMenuItemLogicalViewEdit.Enabled;

            return userCanModify;
        }
    }
}
