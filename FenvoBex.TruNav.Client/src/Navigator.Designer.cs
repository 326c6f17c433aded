using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenvoBex.TruNav.Client
{
    public partial class Navigator : UserControl
    {
        private bool handlingAfterLabelEditEvent;
        private bool _selectionFromTreeView;
        public bool SelectionFromViewer;
        protected TreeNode treeNodeGroups;
        protected TreeNode treeNodeUsers;
        protected TreeNode treeNodeDevices;
        protected TreeNode treeNodeServer;
        protected TreeNode treeNodeMaps;
        protected TreeNode treeNodeWebsites;
        protected TreeNode treeNodeAccessControlPanels;
        protected TreeNode treeNodeLogicalViews;
        private bool _showContextMenus;
        private FenvoBex.TruNav.Common.CameraOrder _cameraOrder;
        public NodeHandler NodeSelected;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        protected TreeViewMultiSelect treeView;
        private ImageList imageList;
        private ToolStripSeparator toolStripMenuItem2;
        public ToolStripMenuItem toolStripMenuItemDevicesAddFolder;
        public ToolStripMenuItem toolStripMenuItemDevicesAddDevice;
        public ToolStripMenuItem repairDeviceToolStripMenuItem;
        public ToolStripMenuItem deleteCamerasToolStripMenuItem;
        public ToolStripMenuItem toolStripMenuItemCameraDeleteCamera;
        public ToolStripMenuItem toolStripMenuItemCameraConfigureCamera;
        public ToolStripMenuItem toolStripMenuItemDeviceFolderAddFolder;
        public ToolStripMenuItem toolStripMenuItemRenameFolder;
        public ToolStripMenuItem toolStripMenuItemDeviceFolderDeleteFolder;
        public ToolStripMenuItem toolStripMenuItemDeviceFolderAddDevice;
        public ToolStripMenuItem toolStripMenuItemDevicesShowDiagnostics;
        public ToolStripMenuItem devicesDeviceManagementToolStripMenuItem;
        public ToolStripMenuItem toolStripMenuItemGroupsAddGroup;
        public ToolStripMenuItem toolStripMenuItemGroupDelete;
        public ToolStripMenuItem ToolStripMenuItemUsersAddUser;
        public ToolStripMenuItem toolStripMenuItemUserDeactivate;
        public ToolStripMenuItem toolStripMenuItemDeviceOfflineRenameDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOfflineDeleteDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOfflineConnect;
        public ToolStripMenuItem toolStripMenuItemCameraSearch;
        public ToolStripMenuItem toolStripMenuItemDeviceOfflineProperties;
        public ToolStripMenuItem toolStripMenuItemUsersIncludeDeactivatedUsers;
        public ContextMenuStrip contextMenuStripDevices;
        public ContextMenuStrip contextMenuStripCamera;
        public ContextMenuStrip contextMenuStripDeviceFolder;
        public ContextMenuStrip contextMenuStripGroups;
        public ContextMenuStrip contextMenuStripGroup;
        public ContextMenuStrip contextMenuStripUsers;
        public ContextMenuStrip contextMenuStripUser;
        public ContextMenuStrip contextMenuStripDeviceOffline;
        private ToolStripSeparator toolStripSeparatorAddFolder;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator17;
        private Panel panelFixTreeSpacing;
        public ToolStripSeparator toolStripSeparator7;
        public ToolStripSeparator toolStripSeparator1DeviceOffline1;
        public ToolStripSeparator toolStripSeparator2DeviceOffline1;
        private ToolStripMenuItem toolStripMenuItemDevicesOpenExportedVideoFile;
        private ToolStripSeparator toolStripMenuItem3;
        public ToolStripMenuItem toolStripMenuItemCameraPresetSequences;
        public ToolStripMenuItem toolStripMenuItemCameraManageSequences;
        public ToolStripSeparator toolStripSeparatorCameraSearch;
        public ToolStripMenuItem toolStripMenuItemDevicesTasks;
        public ToolStripMenuItem toolStripMenuItemDevicesTasksBulkConfiguration;
        public ToolStripMenuItem toolStripMenuItemDevicesTasksBulkFirmwareUpload;
        private ToolStripMenuItem toolStripMenuItemDevicesAddDeviceManually;
        private ToolStripMenuItem toolStripMenuItemDevicesAddDeviceFromList;
        public ToolStripMenuItem toolStripMenuItemEncoderRunHealthDiagnostics;
        public ToolStripSeparator toolStripSeparatorConfigureDeviceEncoder;
        public ToolStripMenuItem toolStripMenuItemEncoderConfigureDevice;
        public ToolStripMenuItem toolStripMenuItemEncoderDownloadConfiguration;
        public ToolStripMenuItem toolStripMenuItemEncoderUploadConfiguration;
        public ToolStripMenuItem toolStripMenuItemEncoderUploadFirmware;
        public ToolStripMenuItem toolStripMenuItemEncoderRebootDevice;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineEncoder2;
        public ToolStripMenuItem toolStripMenuItemEncoderDeleteDevice;
        public ContextMenuStrip contextMenuStripEncoder;
        public ToolStripMenuItem toolStripMenuItemDeviceFolderAddDeviceManually;
        public ToolStripMenuItem toolStripMenuItemDeviceFolderAddDeviceFromList;
        public ToolStripSeparator toolStripSeparatorEncoderProperties;
        public ToolStripMenuItem toolStripMenuItemEncoderProperties;
        public ToolStripMenuItem toolStripMenuItemUserDelete;
        public ContextMenuStrip contextMenuStripPanoramicCamera;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraDeleteCamera;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraProperties;
        public ContextMenuStrip contextMenuStripPanoramicCameraView;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewSearch;
        public ToolStripSeparator toolStripPanoramicCameraViewSeparator1;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewPresetSequences;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewManageSequences;
        private ToolStripSeparator toolStripSeparator5;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewConfigureCamera;
        public ContextMenuStrip contextMenuStripMap;
        public ToolStripMenuItem toolStripMenuItemMap_DeleteMap;
        public ToolStripMenuItem toolStripMenuItemMap_RenameMap;
        public ContextMenuStrip contextMenuStripMapFolder;
        public ToolStripMenuItem toolStripMenuItemMapFolderAddMap;
        public ToolStripMenuItem toolStripMenuItemMapFolderAddFolder;
        public ToolStripSeparator toolStripSeparator3;
        public ToolStripMenuItem toolStripMenuItemMapFolderDeleteFolder;
        public ToolStripMenuItem toolStripMenuItemMapFolderRenameFolder;
        public ContextMenuStrip contextMenuStripMaps;
        public ToolStripMenuItem toolStripMenuItemMapsAddMap;
        public ToolStripMenuItem toolStripMenuItemMapsAddFolder;
        public ToolStripMenuItem toolStripMenuItemMap_ConfigureMap;
        public ToolStripMenuItem toolStripMenuItemCameraExportVideo;
        private ContextMenuStrip contextMenuStripDevicesMultiSelect;
        private ToolStripMenuItem toolStripMenuItemDeleteDevices;
        private ContextMenuStrip contextMenuStripMapsMultiSelect;
        private ToolStripMenuItem toolStripMenuItemDeleteMaps;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewExportVideo;
        public ToolStripMenuItem toolStripConfigurePanoramicCamera;
        public ToolStripMenuItem toolStripMenuItemCameraAssignToEventMonitor;
        public ToolStripMenuItem toolStripMenuItemPanoramicCameraViewAssignToEventMonitor;
        public ContextMenuStrip contextMenuStripWebsites;
        public ToolStripMenuItem toolStripMenuItemAddWebsite;
        public ToolStripMenuItem toolStripMenuItemWebsitesAddFolder;
        public ContextMenuStrip contextMenuStripWebsite;
        public ToolStripMenuItem toolStripMenuItemConfigureWebsite;
        public ToolStripMenuItem toolStripMenuItemDeleteWebsite;
        public ContextMenuStrip contextMenuStripWebsiteFolder;
        public ToolStripMenuItem toolStripMenuItemWebsiteFolderAddWebsite;
        public ToolStripMenuItem toolStripMenuItemWebsiteFolderAddFolder;
        public ToolStripSeparator toolStripSeparator2;
        public ToolStripMenuItem toolStripMenuItemWebsiteFolderDeleteFolder;
        public ToolStripMenuItem toolStripMenuItemWebsiteFolderRenameFolder;
        public ContextMenuStrip contextMenuStripFoldersMultiSelect;
        public ToolStripMenuItem mapsFoldersToolStripMenuItemDelete;
        private ToolStripMenuItem deviceFoldersToolStripMenuItemDelete;
        private ToolStripMenuItem accessControlPanelFoldersToolStripMenuItemDelete;
        private ToolStripMenuItem websiteFoldersToolStripMenuItemDelete;
        public ContextMenuStrip contextMenuStripAcessControlOffline;
        public ToolStripMenuItem toolStripMenuItemAcessPanelDelete;
        public ToolStripMenuItem toolStripMenuItemAcessPanelProperties;
        public ToolStripSeparator toolStripSeparator14;
        public ToolStripMenuItem toolStripMenuItemAcessPanelRename;
        public ToolStripSeparator toolStripSeparator13;
        public ToolStripMenuItem toolStripMenuItemAcessPanelConnect;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemOpen;
        private ContextMenuStrip contextMenuStripAccessControlDoor;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemProperties;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemConfigure;
        private ToolStripSeparator toolStripMenuItem7;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemDelete;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemRename;
        private ContextMenuStrip contextMenuStripAccessControlPanel;
        public ToolStripMenuItem accessControlPanelFolderToolStripMenuItemAddPanel;
        private ToolStripMenuItem accessControlPanelFolderToolStripMenuItemAddPanelManually;
        private ToolStripMenuItem accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery;
        public ToolStripMenuItem accessControlPanelFolderToolStripMenuItemAddFolder;
        private ToolStripSeparator toolStripMenuItem8;
        public ToolStripMenuItem accessControlPanelFolderToolStripMenuItemDelete;
        public ToolStripMenuItem accessControlPanelFolderToolStripMenuItemRename;
        private ContextMenuStrip contextMenuStripAccessControlPanelFolder;
        public ToolStripMenuItem accessControlPanelsToolStripMenuItemAddFolder;
        public ToolStripMenuItem accessControlPanelsToolStripMenuItemAddPanel;
        private ToolStripMenuItem accessControlPanelsToolStripMenuItemAddPanelManually;
        private ToolStripMenuItem accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool;
        private ContextMenuStrip contextMenuStripAccessControlPanels;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRunCameraCheck;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRunDeviceReport;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics;
        public ToolStripMenuItem toolStripMenuItemOnlieDvrTriggerOutputs;
        public ToolStripSeparator toolStripSeparatorDeviceSearchDvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrSearch;
        public ToolStripSeparator toolStripSeparatorConfigureDeviceDvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrExportVideo;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrConfigureDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrDownloadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrUploadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrUploadFirmware;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRebootDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults;
        public ToolStripSeparator toolStripSeparatorDeviceOnline2;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrDeleteDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrRenameDevice;
        public ToolStripSeparator toolStripSeparatorDeviceOnline3;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineDvrProperties;
        public ContextMenuStrip contextMenuStripDeviceOnlineDvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRunCameraCheck;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRunDeviceReport;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrTriggerOutputs;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineNvr1;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrAddIpCameras;
        private ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually;
        private ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrAddEncoder;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrDeleteIpCameras;
        public ToolStripSeparator toolStripSeparatorDeviceSearchNvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrSearch;
        public ToolStripSeparator toolStripSeparatorConfigureDeviceNvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrExportVideo;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrConfigureDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrDownloadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrUploadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrUploadFirmware;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRebootDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineNvr3;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrDeleteDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrRenameDevice;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineNvr4;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineNvrProperties;
        public ContextMenuStrip contextMenuStripDeviceOnlineNvr;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRunCameraCheck;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRunDeviceReport;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridTriggerOutputs;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineHybrid1;
        public ToolStripMenuItem toolStripMenuItemManageIpCamera;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridAddIpCameras;
        private ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually;
        private ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHydridAddEncoder;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridDeleteIpCameras;
        public ToolStripSeparator toolStripSeparatorDeviceSearchHybrid;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridSearch;
        public ToolStripSeparator toolStripSeparatorConfigureDeviceHybrid;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridExportVideo;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridConfigureDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridDownloadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridUploadConfiguration;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridUploadFirmware;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRebootDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineHybrid3;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridDeleteDevice;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridRenameDevice;
        public ToolStripSeparator toolStripSeparatorDeviceOnlineHybrid4;
        public ToolStripMenuItem toolStripMenuItemDeviceOnlineHybridProperties;
        public ContextMenuStrip contextMenuStripDeviceOnlineHybrid;
        private ContextMenuStrip contextMenuStripWebsitesMultiSelect;
        private ToolStripMenuItem toolStripMenuItemDeleteWebsites;
        private ContextMenuStrip contextMenuStripAccessControlMutiSelect;
        private ToolStripMenuItem toolStripMenuItemDeletePanels;
        private ContextMenuStrip contextMenuStripLogicalViews;
        public ToolStripMenuItem toolStripMenuItemCreateNewLogicalView;
        public ToolStripMenuItem toolStripMenuItemCreateNewFolder;
        private ContextMenuStrip contextMenuStripLogicalView;
        public ToolStripMenuItem toolStripMenuItemLogicalViewEdit;
        public ToolStripMenuItem toolStripMenuItemLogicalViewDelete;
        public ContextMenuStrip contextMenuStripLogicalViewFolder;
        public ToolStripMenuItem toolStripMenuItemAddLogicalViewFolder;
        public ToolStripMenuItem toolStripMenuItemAddLogicalView;
        public ToolStripMenuItem toolStripMenuItemDeleteLogicalViewFolder;
        public ToolStripMenuItem toolStripMenuItemLogicalViewRenameFolder;
        private ToolStripMenuItem logicalViewFoldersToolStripMenuItemDelete;
        private ToolStripSeparator toolStripSeparator4;
        public ToolStripMenuItem accessControlpanelToolStripMenuItemRecentActivities;
        private ToolTip toolTip1;
        public ToolStripMenuItem doorRecentActivityToolStripMenuItem;
        public ToolStripMenuItem toolStripMenuItemUsersLogoutEverone;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemReinstate;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemLockOut;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemSecure;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemUnlock;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator10;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemReinstateAllDoors;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemLockoutAllDoors;
        public ToolStripMenuItem accessControlPanelToolStripMenuItemUnlockAllDoors;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator15;
        public ToolStripMenuItem accessControlPanelsToolStripMenuItemGlobalReinstate;
        public ToolStripMenuItem accessControlPanelsToolStripMenuItemGlobalLockout;
        public ToolStripMenuItem toolStripMenuItemLogicalViewCloseall;
        private ContextMenuStrip contextMenuStripLogicalViewMultiSelect;
        private ToolStripMenuItem deleteLogicalViewsToolStripMenuItem;
        private ToolStripMenuItem accessControlPanelFolderToolStripMenuItemLockoutAll;
        private ToolStripMenuItem accessControlPanelFolderToolStripMenuItemReinstateAll;
        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Handle the deletion of an AccessControlDoor TreeNode.
        /// </summary>
        /// <param name="nodeAccessControldoor">The selected AccessControlDoor TreeNode.</param>
        public void AccessControlDoorDelete(TreeNode nodeAccessControldoor)
        {
            if (nodeAccessControldoor == null) {
                return;
            }

            if (!IsAccessControlDoorNode(nodeAccessControldoor)) {
                return;
            }

            if (nodeAccessControldoor.Parent == null) {
                return;
            }

            nodeAccessControldoor.Parent.Nodes.Remove(nodeAccessControldoor);
        }

        private void accessControlDoorToolStripMenuItemOpen_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireAccessControlDoorOpen(this.treeView.SelectedNode);
        }

        private void accessControlDoorToolStripMenuItemUnlock_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireAccessControlDoorUnlock(this.treeView.SelectedNode);
        }

        private void accessControlDoorToolStripMenuItemReinstate_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireAccessControlDoorReinstate(this.treeView.SelectedNode);
        }

        private void accessControlDoorToolStripMenuItemLockOut_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireAccessControlDoorLockOut(this.treeView.SelectedNode);
        }

        private void accessControlDoorToolStripMenuItemSecure_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireAccessControlDoorSecure(this.treeView.SelectedNode);
        }

        private void doorRecentActivityToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.treeView.SelectedNode == null) {
                return;
            }

            FireDoorShowRecentActivities(this.treeView.SelectedNode);
        }

        public event NodeHandler AccessControlDoorOpen;

        private void FireAccessControlDoorOpen(TreeNode node)
        {
            if (AccessControlDoorOpen == null) {
                return;
            }

            AccessControlDoorOpen(node);
        }

        public event NodeHandler AccessControlDoorUnlock;

        private void FireAccessControlDoorUnlock(TreeNode node)
        {
            if (AccessControlDoorUnlock == null) {
                return;
            }

            AccessControlDoorUnlock(node);
        }

        public event NodeHandler AccessControlDoorLockOut;

        private void FireAccessControlDoorLockOut(TreeNode node)
        {
            if (AccessControlDoorLockOut == null) {
                return;
            }

            AccessControlDoorLockOut(node);
        }

        public event NodeHandler AccessControlDoorReinstate;

        private void FireAccessControlDoorReinstate(TreeNode node)
        {
            if (AccessControlDoorReinstate == null) {
                return;
            }

            AccessControlDoorReinstate(node);
        }

        public event NodeHandler AccessControlDoorSecure;

        private void FireAccessControlDoorSecure(TreeNode node)
        {
            if (AccessControlDoorSecure == null) {
                return;
            }

            AccessControlDoorSecure(node);
        }

        public event NodeHandler AccessControlDoorShowRecentActivities;

        private void FireDoorShowRecentActivities(TreeNode node)
        {
            if (AccessControlDoorShowRecentActivities == null) {
                return;
            }

            AccessControlDoorShowRecentActivities(node);
        }
    }
}
