/*
 * Sets the visible captions of the navigator's context menu items, and the tooltips of a few
 * access-control items, by looking up each string through CoordinatorText.GetText with a TextId.
 * The one method only assigns strings to menu items that already exist as fields of the partial
 * Navigator class. It builds, shows, hides or wires no item. Assignments are grouped by the tree
 * node each menu serves: groups, users, devices, cameras, maps, websites, logical views, then
 * access-control doors, panels and folders. Each statement is an independent property set, so
 * their order does not change the result.
 */
using System.Windows.Forms;
using FenvoBex.TruNav.Common;


namespace FenvoBex.TruNav.Client
{
    public partial class Navigator
    {
        /// <summary>
        /// Initializes the text of context menus.
        /// </summary>
        public void ContextMenusInitialize()
        {
            // Every menu item field referenced here must already have been created before this
            // method runs. A field that is still null throws NullReferenceException at its
            // assignment, and every caption after it is left unset.
            this.toolStripMenuItemGroupsAddGroup.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_GROUP);
            this.toolStripMenuItemGroupDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_GROUP);
            // User-list menu: add user, include deactivated users and log out everyone. The next
            // two items act on a single user rather than on the list.
            this.ToolStripMenuItemUsersAddUser.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_USER);
            this.toolStripMenuItemUsersIncludeDeactivatedUsers.Text = CoordinatorText.GetText(TextId.UC_INCLUDE_DEACTIVATED_USERS);
            this.toolStripMenuItemUsersLogoutEverone.Text = CoordinatorText.GetText(TextId.UC_BUTTON_LOGOUT_EVERYONE);
            this.toolStripMenuItemUserDeactivate.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DEACTIVATE_USER);
            this.toolStripMenuItemUserDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_USER);
            // Devices root. The add-device entry and its manual and from-list children use the
            // same three TextIds as the device-folder menu below. Changing one of those texts
            // changes both menus.
            this.toolStripMenuItemDevicesAddDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV);
            this.toolStripMenuItemDevicesAddDeviceManually.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV_MANUALL);
            this.toolStripMenuItemDevicesAddDeviceFromList.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV_FROM_LIST);
            this.toolStripMenuItemDevicesAddFolder.Text = CoordinatorText.GetText(TextId.UC_ADD_FOLDER);
            // UC_DIAGNOSTICS is read five times in this method: for this entry, for the DVR, NVR
            // and hybrid health-diagnostics items, and for the encoder health-diagnostics item.
            // All five therefore show the same caption.
            this.toolStripMenuItemDevicesShowDiagnostics.Text = CoordinatorText.GetText(TextId.UC_DIAGNOSTICS);
            this.toolStripMenuItemDevicesOpenExportedVideoFile.Text = CoordinatorText.GetText(TextId.UC_OPEN_EXPORTED_VIDEO_FILE);
            // Tasks entry and its two bulk children. The configuration child reads
            // UC_COPY_CONFIGURATION, not the UC_UPLOAD_CONFIG id used by the per-device menus.
            this.toolStripMenuItemDevicesTasks.Text = CoordinatorText.GetText(TextId.UC_DEVICE_TASKS);
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload.Text = CoordinatorText.GetText(TextId.UC_BULK_UPLOAD);
            this.toolStripMenuItemDevicesTasksBulkConfiguration.Text = CoordinatorText.GetText(TextId.UC_COPY_CONFIGURATION);
            // Multi-device delete uses the plural UC_BUTTON_DELETE_DEVS, which is distinct from
            // UC_BUTTON_DELETE_DEV used in each single-device menu.
            this.toolStripMenuItemDeleteDevices.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_DEVS);
            // Device-folder menu: the same add-device and add-folder texts as the devices root,
            // plus delete and rename for the folder itself via the un-prefixed UC_DELETE_FOLDER
            // and UC_RENAME_FOLDER.
            this.toolStripMenuItemDeviceFolderAddDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV);
            this.toolStripMenuItemDeviceFolderAddFolder.Text = CoordinatorText.GetText(TextId.UC_ADD_FOLDER);
            this.toolStripMenuItemDeviceFolderDeleteFolder.Text = CoordinatorText.GetText(TextId.UC_DELETE_FOLDER);
            this.toolStripMenuItemRenameFolder.Text = CoordinatorText.GetText(TextId.UC_RENAME_FOLDER);
            this.toolStripMenuItemDeviceFolderAddDeviceManually.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV_MANUALL);
            this.toolStripMenuItemDeviceFolderAddDeviceFromList.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_DEV_FROM_LIST);
            // Online DVR menu. It carries a network-statistics entry but no IP-camera or encoder
            // entries, unlike the NVR and hybrid menus that follow. Otherwise the three online
            // menus share one TextId per action, so a caption change applies to all three.
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Text = CoordinatorText.GetText(TextId.UC_CAMERA_CHECK);
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Text = CoordinatorText.GetText(TextId.UC_RUN_DEVICE_REPORT);
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Text = CoordinatorText.GetText(TextId.UC_DIAGNOSTICS);
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Text = CoordinatorText.GetText(TextId.UC_NETWORK_STATISTICS);
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Text = CoordinatorText.GetText(TextId.UC_RUN_DISK_ANALYSIS);
            this.toolStripMenuItemDeviceOnlineDvrSearch.Text = CoordinatorText.GetText(TextId.UC_SEARCH);
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE_DEVICE);
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Text = CoordinatorText.GetText(TextId.UC_DOWNLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_FW);
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_REBOOT_DEV);
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Text = CoordinatorText.GetText(TextId.UC_RESTORE_FACTORY_DEFAULTS);
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_DEV);
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice.Text = CoordinatorText.GetText(TextId.UC_RENAME_DEVICE);
            this.toolStripMenuItemDeviceOnlineDvrProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            this.toolStripMenuItemDeviceOnlineDvrExportVideo.Text = CoordinatorText.GetText(TextId.UC_EXPORT_VIDEO);
            this.toolStripMenuItemOnlieDvrTriggerOutputs.Text = CoordinatorText.GetText(TextId.UC_TRIGGER_OUTPUTS);
            // Online NVR menu. It adds an IP-camera submenu with manual and from-list children, an
            // add-encoder item and camera deletion. It sets no network-statistics caption.
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Text = CoordinatorText.GetText(TextId.UC_CAMERA_CHECK);
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Text = CoordinatorText.GetText(TextId.UC_RUN_DEVICE_REPORT);
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Text = CoordinatorText.GetText(TextId.UC_DIAGNOSTICS);
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Text = CoordinatorText.GetText(TextId.UC_RUN_DISK_ANALYSIS);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS_MANUAL);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS_FROM_LIST);
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_ENC);
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Text = CoordinatorText.GetText(TextId.UC_DELETE_CAMERAS);
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_ENC);
            this.toolStripMenuItemDeviceOnlineNvrSearch.Text = CoordinatorText.GetText(TextId.UC_SEARCH);
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE_DEVICE);
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Text = CoordinatorText.GetText(TextId.UC_DOWNLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_FW);
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_REBOOT_DEV);
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Text = CoordinatorText.GetText(TextId.UC_RESTORE_FACTORY_DEFAULTS);
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_DEV);
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice.Text = CoordinatorText.GetText(TextId.UC_RENAME_DEVICE);
            this.toolStripMenuItemDeviceOnlineNvrProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            this.toolStripMenuItemDeviceOnlineNvrExportVideo.Text = CoordinatorText.GetText(TextId.UC_EXPORT_VIDEO);
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Text = CoordinatorText.GetText(TextId.UC_TRIGGER_OUTPUTS);
            // Hybrid menu. It carries both the DVR's network-statistics entry and the NVR's
            // IP-camera and encoder entries, each with the same TextId as in those menus.
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Text = CoordinatorText.GetText(TextId.UC_CAMERA_CHECK);
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Text = CoordinatorText.GetText(TextId.UC_RUN_DEVICE_REPORT);
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Text = CoordinatorText.GetText(TextId.UC_DIAGNOSTICS);
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Text = CoordinatorText.GetText(TextId.UC_NETWORK_STATISTICS);
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Text = CoordinatorText.GetText(TextId.UC_RUN_DISK_ANALYSIS);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS_MANUAL);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList.Text = CoordinatorText.GetText(TextId.UC_ADD_CAMERAS_FROM_LIST);
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_ENC);
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Text = CoordinatorText.GetText(TextId.UC_DELETE_CAMERAS);
            this.toolStripMenuItemDeviceOnlineHybridSearch.Text = CoordinatorText.GetText(TextId.UC_SEARCH);
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE_DEVICE);
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Text = CoordinatorText.GetText(TextId.UC_DOWNLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_CONFIG);
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_FW);
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_REBOOT_DEV);
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Text = CoordinatorText.GetText(TextId.UC_RESTORE_FACTORY_DEFAULTS);
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_DEV);
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice.Text = CoordinatorText.GetText(TextId.UC_RENAME_DEVICE);
            this.toolStripMenuItemDeviceOnlineHybridProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            // The UC_MANAGE_IP_CAMERA item is set among the hybrid entries. Its field name has no
            // device-type prefix, so this method does not fix which menu holds it.
            this.toolStripMenuItemManageIpCamera.Text = CoordinatorText.GetText(TextId.UC_MANAGE_IP_CAMERA);
            this.toolStripMenuItemDeviceOnlineHybridExportVideo.Text = CoordinatorText.GetText(TextId.UC_EXPORT_VIDEO);
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Text = CoordinatorText.GetText(TextId.UC_TRIGGER_OUTPUTS);
            // Offline device menu: only connect, delete, rename and properties. It has none of the
            // diagnostic, configuration, video or output actions of the online menus.
            this.toolStripMenuItemDeviceOfflineConnect.Text = CoordinatorText.GetText(TextId.UC_BUTTON_CONNECT_DEV);
            this.toolStripMenuItemDeviceOfflineDeleteDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_DEV);
            this.toolStripMenuItemDeviceOfflineRenameDevice.Text = CoordinatorText.GetText(TextId.UC_RENAME_DEVICE);
            this.toolStripMenuItemDeviceOfflineProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            // Encoder menu. Configure uses the generic UC_CONFIGURE rather than
            // UC_CONFIGURE_DEVICE, and reboot and delete use encoder-specific ids ending in _ENC.
            // The remaining captions are shared with the device menus.
            this.toolStripMenuItemEncoderRunHealthDiagnostics.Text = CoordinatorText.GetText(TextId.UC_DIAGNOSTICS);
            this.toolStripMenuItemEncoderConfigureDevice.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE);
            this.toolStripMenuItemEncoderDownloadConfiguration.Text = CoordinatorText.GetText(TextId.UC_DOWNLOAD_CONFIG);
            this.toolStripMenuItemEncoderUploadConfiguration.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_CONFIG);
            this.toolStripMenuItemEncoderUploadFirmware.Text = CoordinatorText.GetText(TextId.UC_UPLOAD_FW);
            this.toolStripMenuItemEncoderRebootDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_REBOOT_ENC);
            this.toolStripMenuItemEncoderDeleteDevice.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_ENC);
            this.toolStripMenuItemEncoderProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            // Camera menu; items of the panoramic camera view menu are interleaved from here on.
            // Search, export video and assign-to-monitor each use one TextId for both menus. The
            // sequence entries read UC_PRESET_SEQ and UC_MANAGE_SEK.
            this.toolStripMenuItemCameraSearch.Text = CoordinatorText.GetText(TextId.UC_SEARCH);
            this.toolStripMenuItemCameraConfigureCamera.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE_CAMERA);
            this.toolStripMenuItemCameraDeleteCamera.Text = CoordinatorText.GetText(TextId.UC_DELETE_CAMERA);
            this.toolStripMenuItemCameraPresetSequences.Text = CoordinatorText.GetText(TextId.UC_PRESET_SEQ);
            this.toolStripMenuItemCameraManageSequences.Text = CoordinatorText.GetText(TextId.UC_MANAGE_SEK);
            this.toolStripMenuItemCameraExportVideo.Text = CoordinatorText.GetText(TextId.UC_EXPORT_VIDEO);
            this.toolStripMenuItemPanoramicCameraViewExportVideo.Text = CoordinatorText.GetText(TextId.UC_EXPORT_VIDEO);
            this.toolStripMenuItemCameraAssignToEventMonitor.Text = CoordinatorText.GetText(TextId.UC_ASSIGN_TO_MONITOR);
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Text = CoordinatorText.GetText(TextId.UC_ASSIGN_TO_MONITOR);
            // The panoramic camera properties item uses UC_PROPERTIES, like the device and panel
            // property entries.
            this.toolStripMenuItemPanoramicCameraProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            this.toolStripMenuItemPanoramicCameraViewSearch.Text = CoordinatorText.GetText(TextId.UC_SEARCH);
            // Maps root, then map folder, then a single map. Root and folder share
            // UC_BUTTON_ADD_MAP and UC_BUTTON_ADD_FOLDER. Unlike the device folder, the map
            // folder's delete and rename use the UC_BUTTON_-prefixed folder ids.
            this.toolStripMenuItemMapsAddMap.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_MAP);
            this.toolStripMenuItemMapsAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.toolStripMenuItemDeleteMaps.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_MAPS);
            this.toolStripMenuItemMapFolderAddMap.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_MAP);
            this.toolStripMenuItemMapFolderAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.toolStripMenuItemMapFolderDeleteFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDER);
            this.toolStripMenuItemMapFolderRenameFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_FOLDER);
            // Single-map actions: configure, rename and delete one map, each with its own
            // map-specific TextId.
            this.toolStripMenuItemMap_ConfigureMap.Text = CoordinatorText.GetText(TextId.UC_BUTTON_CONFIG_MAP);
            this.toolStripMenuItemMap_RenameMap.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_MAP);
            this.toolStripMenuItemMap_DeleteMap.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_MAP);
            // Website root and website folder both offer add website and add folder from the same
            // two ids. The folder also gets delete and rename through UC_DELETE_FOLDER and
            // UC_RENAME_FOLDER, as the device folder does.
            this.toolStripMenuItemAddWebsite.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_WEBSITE);
            this.toolStripMenuItemWebsitesAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.toolStripMenuItemWebsiteFolderAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.toolStripMenuItemWebsiteFolderAddWebsite.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_WEBSITE);
            this.toolStripMenuItemWebsiteFolderDeleteFolder.Text = CoordinatorText.GetText(TextId.UC_DELETE_FOLDER);
            this.toolStripMenuItemWebsiteFolderRenameFolder.Text = CoordinatorText.GetText(TextId.UC_RENAME_FOLDER);
            // Actions on one website: configure and delete, each with a website-specific TextId.
            this.toolStripMenuItemConfigureWebsite.Text = CoordinatorText.GetText(TextId.UC_BUTTON_CONFIG_WEBSITE);
            this.toolStripMenuItemDeleteWebsite.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_WEBSITE);
            // Logical-view menus: folder add, rename and delete come first. Editing and deleting a
            // single view take CONTEXT_-prefixed ids instead of UC_ ones.
            this.toolStripMenuItemAddLogicalViewFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.toolStripMenuItemAddLogicalView.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_LOGICAL_VIEW);
            this.toolStripMenuItemLogicalViewRenameFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_FOLDER);
            this.toolStripMenuItemDeleteLogicalViewFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDER);
            this.toolStripMenuItemLogicalViewEdit.Text = CoordinatorText.GetText(TextId.CONTEXT_EDIT);
            this.toolStripMenuItemLogicalViewDelete.Text = CoordinatorText.GetText(TextId.CONTEXT_DELETE);
            // The create-new entries reuse the add-logical-view and add-folder texts of the items
            // above, so both pairs read alike.
            this.toolStripMenuItemCreateNewLogicalView.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_LOGICAL_VIEW);
            this.toolStripMenuItemCreateNewFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            // Close-all entry for logical views, followed by the multi-select delete for logical
            // views with its plural id.
            this.toolStripMenuItemLogicalViewCloseall.Text = CoordinatorText.GetText(TextId.UC_CLOSE_ALL_LOGICAL_VIEW);
            this.deleteLogicalViewsToolStripMenuItem.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_LOGICAL_VIEWS);
            // Bulk folder-delete items for five trees (devices, maps, websites, access-control
            // panels and logical views) all read UC_BUTTON_DELETE_FOLDERS. Changing that text
            // affects every one of them.
            this.deviceFoldersToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDERS);
            this.mapsFoldersToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDERS);
            this.websiteFoldersToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDERS);
            this.accessControlPanelFoldersToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDERS);
            this.logicalViewFoldersToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDERS);

            // Door menu. Each action item gets both a caption and a tooltip from a matched pair of
            // TextIds. The tooltip id is the caption id with _TOOLTIP appended, for example
            // ACP_DOORSTATUS_Open and ACP_DOORSTATUS_Open_TOOLTIP.
            this.accessControlDoorToolStripMenuItemOpen.Text = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Open);
            this.accessControlDoorToolStripMenuItemOpen.ToolTipText = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Open_TOOLTIP);
            this.accessControlDoorToolStripMenuItemUnlock.Text = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_UnlockedOrForceOpen);
            this.accessControlDoorToolStripMenuItemUnlock.ToolTipText = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_UnlockedOrForceOpen_TOOLTIP);
            // The reinstate item shows the ACP_DOORSTATUS_Normal text and the unlock item the
            // UnlockedOrForceOpen text. Their captions come from door-status ids rather than ids
            // matching the field names.
            this.accessControlDoorToolStripMenuItemReinstate.Text = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Normal);
            this.accessControlDoorToolStripMenuItemReinstate.ToolTipText = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Normal_TOOLTIP);
            this.accessControlDoorToolStripMenuItemLockOut.Text = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_LockOut);
            this.accessControlDoorToolStripMenuItemLockOut.ToolTipText = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_LockOut_TOOLTIP);
            this.accessControlDoorToolStripMenuItemSecure.Text = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Secure);
            this.accessControlDoorToolStripMenuItemSecure.ToolTipText = CoordinatorText.GetText(TextId.ACP_DOORSTATUS_Secure_TOOLTIP);
            // The recent-activity entry gets no tooltip here. It shares ACP_RECENT_ACTIVITIES with
            // the panel menu below.
            this.doorRecentActivityToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ACP_RECENT_ACTIVITIES);

            // Panel menu. Configure uses UC_CONFIGURE_HARDWARE, and three whole-panel door
            // commands follow the delete, rename, properties and recent-activity entries. In this
            // method only the door items and the two global commands receive tooltips.
            this.accessControlPanelToolStripMenuItemConfigure.Text = CoordinatorText.GetText(TextId.UC_CONFIGURE_HARDWARE);
            this.accessControlPanelToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_PANEL);
            this.accessControlPanelToolStripMenuItemRename.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_PANEL);
            this.accessControlPanelToolStripMenuItemProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);
            this.accessControlpanelToolStripMenuItemRecentActivities.Text = CoordinatorText.GetText(TextId.ACP_RECENT_ACTIVITIES);
            this.accessControlPanelToolStripMenuItemReinstateAllDoors.Text = CoordinatorText.GetText(TextId.ACP_REINSTATE_ALL_DOORS);
            this.accessControlPanelToolStripMenuItemUnlockAllDoors.Text = CoordinatorText.GetText(TextId.ACP_UNLOCK_ALL_DOORS);
            this.accessControlPanelToolStripMenuItemLockoutAllDoors.Text = CoordinatorText.GetText(TextId.ACP_LOCKOUT_ALL_DOORS);

            // A second panel menu with connect, delete, rename and properties. It has the same
            // four-entry shape as the offline device menu, with a panel-specific connect caption.
            this.toolStripMenuItemAcessPanelConnect.Text = CoordinatorText.GetText(TextId.UC_BUTTON_CONNECT_PANEL);
            this.toolStripMenuItemAcessPanelDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_PANEL);
            this.toolStripMenuItemAcessPanelRename.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_PANEL);
            this.toolStripMenuItemAcessPanelProperties.Text = CoordinatorText.GetText(TextId.UC_PROPERTIES);

            // Panel-folder menu: add panel with manual and discovery children, add folder, delete
            // and rename, and reinstate-all and lockout-all. Unlike the panel menu, it sets no
            // unlock-all caption.
            this.accessControlPanelFolderToolStripMenuItemAddPanel.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL);
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL_MANUALL);
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL_VIA_DISCOVERY);
            this.accessControlPanelFolderToolStripMenuItemAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.accessControlPanelFolderToolStripMenuItemDelete.Text = CoordinatorText.GetText(TextId.UC_BUTTON_DELETE_FOLDER);
            this.accessControlPanelFolderToolStripMenuItemRename.Text = CoordinatorText.GetText(TextId.UC_BUTTON_RENAME_PANEL);
            this.accessControlPanelFolderToolStripMenuItemReinstateAll.Text = CoordinatorText.GetText(TextId.ACP_REINSTATE_ALL_DOORS);
            this.accessControlPanelFolderToolStripMenuItemLockoutAll.Text = CoordinatorText.GetText(TextId.ACP_LOCKOUT_ALL_DOORS);

            // Panels root: the same folder and panel add entries as the panel-folder menu, plus
            // global lockout and reinstate.
            this.accessControlPanelsToolStripMenuItemAddFolder.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_FOLDER);
            this.accessControlPanelsToolStripMenuItemAddPanel.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL);
            this.accessControlPanelsToolStripMenuItemAddPanelManually.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL_MANUALL);
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool.Text = CoordinatorText.GetText(TextId.UC_BUTTON_ADD_PANEL_VIA_DISCOVERY);
            this.accessControlPanelsToolStripMenuItemGlobalLockout.Text = CoordinatorText.GetText(TextId.ACP_GLOBAL_LOCKOUT);
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.Text = CoordinatorText.GetText(TextId.ACP_GLOBAL_REINSTATE);
            // The tooltips for the two global commands are set after both captions. Each pairs
            // with its caption through the _TOOLTIP suffix, as the door items do.
            this.accessControlPanelsToolStripMenuItemGlobalLockout.ToolTipText = CoordinatorText.GetText(TextId.ACP_GLOBAL_LOCKOUT_TOOLTIP);
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.ToolTipText = CoordinatorText.GetText(TextId.ACP_GLOBAL_REINSTATE_TOOLTIP);
        }
    }
}
