/*
 * Sorts navigator tree nodes and builds the navigator control's menus, image list and tree view.
 * TreeNodeSorter puts DeviceFolder and LogicalViewFolder nodes ahead of their non-folder siblings,
 * then orders by node text, moving user names that begin with "sys" ahead of other users.
 * InitializeComponent creates the context menus and their items inside SuspendLayout/ResumeLayout
 * pairs and wires their Click and Opening handlers. It also registers the image keys by index and
 * sets up the multi-select tree view with drag-drop, label editing and selection handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    // Helper class for sorting device names into alphabetical order.
    internal class TreeNodeSorter : IComparer
    {
        /// <summary>
        /// Returns a negative number when x should come first, positive when y should, and zero for
        /// no preference. Pairs that are not both TreeNodes fall back to the invariant-culture
        /// default comparer, which needs comparable objects.
        /// </summary>
        public int Compare(object x, object y)
        {
            if ((x is TreeNode) && (y is TreeNode))
            {
                // We need to ensure that folders are always sorted before other nodes
                TreeNode tx = (TreeNode)x;
                TreeNode ty = (TreeNode)y;

                // A node counts as a folder only when its Tag is a DeviceFolder or
                // LogicalViewFolder; any other Tag, or none, is treated as a leaf.
                bool isXFolder = (tx.Tag != null) && ((tx.Tag is DeviceFolder) || (tx.Tag is LogicalViewFolder));
                bool isYFolder = (ty.Tag != null) && ((ty.Tag is DeviceFolder) || (ty.Tag is LogicalViewFolder));

                // The folder-first rule applies only between siblings, and only when exactly one
                // of the two is a folder; two folders or two leaves fall through to the text
                // comparison.
                if (tx.Parent == ty.Parent)
                {
                    if (isXFolder && !isYFolder)
                    {
                        return -1;
                    }
                    else if (!isXFolder && isYFolder)
                    {
                        return 1;
                    }
                }
                else
                {
                    // For nodes under different parents, an empty folder on either side returns 0,
                    // so this comparison imposes no order between them and the text rule is
                    // skipped.
                    if (isXFolder && (tx.FirstNode == null))
                    {
                        return 0; // make empty folders appear before other nodes
                    }
                    else if (isYFolder && (ty.FirstNode == null))
                    {
                        return 0; // make empty folders appear before other nodes
                    }
                }

                string textx = tx.Text;
                string texty = ty.Text;

                // Users and Groups are not sorted alphabetically, instead,
                // system users and groups always appear first, then all
                // other users and groups. The reason for this is so that
                // the secial, hidden sys user is always displayed as the
                // first user, instead of all users being sorted together.
                //
                // An example of this is:
                // sys, admin, <other users>, sysops, operators
                //
                // The sys user and sysops group will then be hidden ok.
                if ((tx.Tag is User) && (ty.Tag is User) && textx.StartsWith("sys"))
                {
                    // The prefix is added only when both Tags are User. For example, comparing
                    // "sysops" with "admin" turns textx into "0000sysops", and the leading digits
                    // sort it before "admin". Two names that both begin with "sys" both get the
                    // prefix, so they still sort by their remaining text.
                    textx = "0000" + textx;
                }

                if ((tx.Tag is User) && (ty.Tag is User) && texty.StartsWith("sys"))
                {
                    texty = "0000" + texty;
                }

                // string.Compare without options is case-sensitive and follows the current
                // culture, so the order of names can differ between locales.
                return string.Compare(textx, texty);
            }
            else
            {
                // If the objects are any other type, allow them to be compared
                return Comparer.DefaultInvariant.Compare(x, y);
            }
        }
    }

    public partial class Navigator : UserControl
    {
        #region Private Types

        /// <summary>
        /// Store the expanded state and selected node ID for each type of node grouping.
        /// </summary>
        [Serializable]
        public class NodeState
        {
            /// Flag stating if the group is expanded or collapsed.
            public bool IsExpanded;

            /// The database ID of the device that was selected. Can either be
            /// a search result, or the main device list.
            public string SelectedId;
        }

        #endregion // Private Types

        #region Private Members

        /// The configure device context menu item.
        private ToolStripMenuItem configureDeviceToolStripMenuItem;

        /// The configure device context menu item.
        private ToolStripMenuItem manageSequencesToolStripMenuItem;

        private delegate void VerifyTimerFinishedDelegate();

        #endregion Private Members

        #region Events

        /// <summary>
        /// Event handler for selecting a device.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameterValue"></param>
        public delegate void SelectDeviceHandler<T>(T parameterValue);

        /// <summary>
        /// Event handler for loading the search controls
        /// </summary>
        public delegate void LoadSearchHandler();

        /// <summary>
        /// Event handler for selecting a device Map.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameterValue"></param>
        public delegate void ShowMapsTypeHandler<T>(T parameterValue);

        /// <summary>
        /// Event handler for adding a Map to the Map form
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parameterValue"></param>
        public delegate void OpenMapCameraHandler<T>(T parameterValue);

        private ToolStripMenuItem accessControlAddPanelToolStripMenuItemAddManually;
        private ToolStripMenuItem accessControlAddPanelToolStripMenuItemAddViaDiscovery;
        private ToolStripMenuItem mapsFoldersToolStripMenuItem;
        private ToolStripMenuItem websiteFoldersToolStripMenuItem;
        private ToolStripMenuItem accessControlDoorToolStripMenuItemEditDoor;

        #endregion Private Members

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Navigator));
            this.imageList = new ImageList(this.components);
            this.contextMenuStripDevices = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDevicesAddDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesAddDeviceManually = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesAddDeviceFromList = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesAddFolder = new ToolStripMenuItem();
            this.toolStripSeparatorAddFolder = new ToolStripSeparator();
            this.toolStripMenuItemDevicesShowDiagnostics = new ToolStripMenuItem();
            this.devicesDeviceManagementToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesOpenExportedVideoFile = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesTasks = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesTasksBulkConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload = new ToolStripMenuItem();
            this.repairDeviceToolStripMenuItem = new ToolStripMenuItem();
            this.deleteCamerasToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.contextMenuStripCamera = new ContextMenuStrip(this.components);
            this.toolStripMenuItemCameraSearch = new ToolStripMenuItem();
            this.toolStripSeparatorCameraSearch = new ToolStripSeparator();
            this.toolStripMenuItemCameraExportVideo = new ToolStripMenuItem();
            this.toolStripMenuItemCameraConfigureCamera = new ToolStripMenuItem();
            this.toolStripMenuItemCameraDeleteCamera = new ToolStripMenuItem();
            this.toolStripMenuItemCameraPresetSequences = new ToolStripMenuItem();
            this.toolStripMenuItemCameraManageSequences = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.toolStripMenuItemCameraAssignToEventMonitor = new ToolStripMenuItem();
            this.contextMenuStripDeviceFolder = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeviceFolderAddDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceFolderAddDeviceManually = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceFolderAddDeviceFromList = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceFolderAddFolder = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceFolderDeleteFolder = new ToolStripMenuItem();
            this.toolStripMenuItemRenameFolder = new ToolStripMenuItem();
            this.contextMenuStripGroups = new ContextMenuStrip(this.components);
            this.toolStripMenuItemGroupsAddGroup = new ToolStripMenuItem();
            this.contextMenuStripGroup = new ContextMenuStrip(this.components);
            this.toolStripMenuItemGroupDelete = new ToolStripMenuItem();
            this.toolStripSeparator17 = new ToolStripSeparator();
            this.contextMenuStripUsers = new ContextMenuStrip(this.components);
            this.ToolStripMenuItemUsersAddUser = new ToolStripMenuItem();
            this.toolStripSeparator11 = new ToolStripSeparator();
            this.toolStripMenuItemUsersIncludeDeactivatedUsers = new ToolStripMenuItem();
            this.toolStripMenuItemUsersLogoutEverone = new ToolStripMenuItem();
            this.contextMenuStripUser = new ContextMenuStrip(this.components);
            this.toolStripMenuItemUserDeactivate = new ToolStripMenuItem();
            this.toolStripMenuItemUserDelete = new ToolStripMenuItem();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.contextMenuStripDeviceOffline = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeviceOfflineConnect = new ToolStripMenuItem();
            this.toolStripSeparator1DeviceOffline1 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOfflineDeleteDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOfflineRenameDevice = new ToolStripMenuItem();
            this.toolStripSeparator2DeviceOffline1 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOfflineProperties = new ToolStripMenuItem();
            this.panelFixTreeSpacing = new Panel();
            this.toolStripMenuItemEncoderRunHealthDiagnostics = new ToolStripMenuItem();
            this.toolStripSeparatorConfigureDeviceEncoder = new ToolStripSeparator();
            this.toolStripMenuItemEncoderConfigureDevice = new ToolStripMenuItem();
            this.toolStripMenuItemEncoderDownloadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemEncoderUploadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemEncoderUploadFirmware = new ToolStripMenuItem();
            this.toolStripMenuItemEncoderRebootDevice = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineEncoder2 = new ToolStripSeparator();
            this.toolStripMenuItemEncoderDeleteDevice = new ToolStripMenuItem();
            this.contextMenuStripEncoder = new ContextMenuStrip(this.components);
            this.toolStripSeparatorEncoderProperties = new ToolStripSeparator();
            this.toolStripMenuItemEncoderProperties = new ToolStripMenuItem();
            this.contextMenuStripPanoramicCamera = new ContextMenuStrip(this.components);
            this.toolStripConfigurePanoramicCamera = new ToolStripMenuItem();
            this.toolStripMenuItemPanoramicCameraDeleteCamera = new ToolStripMenuItem();
            this.toolStripMenuItemPanoramicCameraProperties = new ToolStripMenuItem();
            this.contextMenuStripPanoramicCameraView = new ContextMenuStrip(this.components);
            this.toolStripMenuItemPanoramicCameraViewSearch = new ToolStripMenuItem();
            this.toolStripPanoramicCameraViewSeparator1 = new ToolStripSeparator();
            this.toolStripMenuItemPanoramicCameraViewExportVideo = new ToolStripMenuItem();
            this.toolStripMenuItemPanoramicCameraViewConfigureCamera = new ToolStripMenuItem();
            this.toolStripMenuItemPanoramicCameraViewPresetSequences = new ToolStripMenuItem();
            this.toolStripMenuItemPanoramicCameraViewManageSequences = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor = new ToolStripMenuItem();
            this.contextMenuStripMap = new ContextMenuStrip(this.components);
            this.toolStripMenuItemMap_ConfigureMap = new ToolStripMenuItem();
            this.toolStripMenuItemMap_RenameMap = new ToolStripMenuItem();
            this.toolStripMenuItemMap_DeleteMap = new ToolStripMenuItem();
            this.contextMenuStripMapFolder = new ContextMenuStrip(this.components);
            this.toolStripMenuItemMapFolderAddMap = new ToolStripMenuItem();
            this.toolStripMenuItemMapFolderAddFolder = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripMenuItemMapFolderDeleteFolder = new ToolStripMenuItem();
            this.toolStripMenuItemMapFolderRenameFolder = new ToolStripMenuItem();
            this.contextMenuStripMaps = new ContextMenuStrip(this.components);
            this.toolStripMenuItemMapsAddMap = new ToolStripMenuItem();
            this.toolStripMenuItemMapsAddFolder = new ToolStripMenuItem();
            this.contextMenuStripDevicesMultiSelect = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteDevices = new ToolStripMenuItem();
            this.contextMenuStripMapsMultiSelect = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteMaps = new ToolStripMenuItem();
            this.contextMenuStripWebsites = new ContextMenuStrip(this.components);
            this.toolStripMenuItemAddWebsite = new ToolStripMenuItem();
            this.toolStripMenuItemWebsitesAddFolder = new ToolStripMenuItem();
            this.contextMenuStripWebsite = new ContextMenuStrip(this.components);
            this.toolStripMenuItemConfigureWebsite = new ToolStripMenuItem();
            this.toolStripMenuItemDeleteWebsite = new ToolStripMenuItem();
            this.contextMenuStripWebsiteFolder = new ContextMenuStrip(this.components);
            this.toolStripMenuItemWebsiteFolderAddWebsite = new ToolStripMenuItem();
            this.toolStripMenuItemWebsiteFolderAddFolder = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItemWebsiteFolderDeleteFolder = new ToolStripMenuItem();
            this.toolStripMenuItemWebsiteFolderRenameFolder = new ToolStripMenuItem();
            this.contextMenuStripFoldersMultiSelect = new ContextMenuStrip(this.components);
            this.deviceFoldersToolStripMenuItemDelete = new ToolStripMenuItem();
            this.mapsFoldersToolStripMenuItemDelete = new ToolStripMenuItem();
            this.websiteFoldersToolStripMenuItemDelete = new ToolStripMenuItem();
            this.accessControlPanelFoldersToolStripMenuItemDelete = new ToolStripMenuItem();
            this.logicalViewFoldersToolStripMenuItemDelete = new ToolStripMenuItem();
            this.contextMenuStripAcessControlOffline = new ContextMenuStrip(this.components);
            this.toolStripMenuItemAcessPanelConnect = new ToolStripMenuItem();
            this.toolStripSeparator13 = new ToolStripSeparator();
            this.toolStripMenuItemAcessPanelDelete = new ToolStripMenuItem();
            this.toolStripMenuItemAcessPanelRename = new ToolStripMenuItem();
            this.toolStripSeparator14 = new ToolStripSeparator();
            this.toolStripMenuItemAcessPanelProperties = new ToolStripMenuItem();
            this.accessControlDoorToolStripMenuItemOpen = new ToolStripMenuItem();
            this.contextMenuStripAccessControlDoor = new ContextMenuStrip(this.components);
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.accessControlDoorToolStripMenuItemUnlock = new ToolStripMenuItem();
            this.accessControlDoorToolStripMenuItemReinstate = new ToolStripMenuItem();
            this.accessControlDoorToolStripMenuItemLockOut = new ToolStripMenuItem();
            this.accessControlDoorToolStripMenuItemSecure = new ToolStripMenuItem();
            this.toolStripSeparator10 = new ToolStripSeparator();
            this.doorRecentActivityToolStripMenuItem = new ToolStripMenuItem();
            this.accessControlPanelToolStripMenuItemProperties = new ToolStripMenuItem();
            this.accessControlPanelToolStripMenuItemConfigure = new ToolStripMenuItem();
            this.toolStripMenuItem7 = new ToolStripSeparator();
            this.accessControlPanelToolStripMenuItemDelete = new ToolStripMenuItem();
            this.accessControlPanelToolStripMenuItemRename = new ToolStripMenuItem();
            this.contextMenuStripAccessControlPanel = new ContextMenuStrip(this.components);
            this.accessControlpanelToolStripMenuItemRecentActivities = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.accessControlPanelToolStripMenuItemReinstateAllDoors = new ToolStripMenuItem();
            this.accessControlPanelToolStripMenuItemLockoutAllDoors = new ToolStripMenuItem();
            this.accessControlPanelToolStripMenuItemUnlockAllDoors = new ToolStripMenuItem();
            this.toolStripSeparator12 = new ToolStripSeparator();
            this.accessControlPanelFolderToolStripMenuItemAddPanel = new ToolStripMenuItem();
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually = new ToolStripMenuItem();
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery = new ToolStripMenuItem();
            this.accessControlPanelFolderToolStripMenuItemAddFolder = new ToolStripMenuItem();
            this.toolStripMenuItem8 = new ToolStripSeparator();
            this.accessControlPanelFolderToolStripMenuItemDelete = new ToolStripMenuItem();
            this.accessControlPanelFolderToolStripMenuItemRename = new ToolStripMenuItem();
            this.contextMenuStripAccessControlPanelFolder = new ContextMenuStrip(this.components);
            this.accessControlPanelFolderToolStripMenuItemLockoutAll = new ToolStripMenuItem();
            this.accessControlPanelFolderToolStripMenuItemReinstateAll = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.accessControlPanelsToolStripMenuItemAddFolder = new ToolStripMenuItem();
            this.accessControlPanelsToolStripMenuItemAddPanel = new ToolStripMenuItem();
            this.accessControlPanelsToolStripMenuItemAddPanelManually = new ToolStripMenuItem();
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool = new ToolStripMenuItem();
            this.contextMenuStripAccessControlPanels = new ContextMenuStrip(this.components);
            this.toolStripSeparator15 = new ToolStripSeparator();
            this.accessControlPanelsToolStripMenuItemGlobalLockout = new ToolStripMenuItem();
            this.accessControlPanelsToolStripMenuItemGlobalReinstate = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics = new ToolStripMenuItem();
            this.toolStripMenuItemOnlieDvrTriggerOutputs = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceSearchDvr = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineDvrSearch = new ToolStripMenuItem();
            this.toolStripSeparatorConfigureDeviceDvr = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineDvrExportVideo = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnline2 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnline3 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineDvrProperties = new ToolStripMenuItem();
            this.contextMenuStripDeviceOnlineDvr = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineNvr1 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceSearchNvr = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineNvrSearch = new ToolStripMenuItem();
            this.toolStripSeparatorConfigureDeviceNvr = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineNvrExportVideo = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineNvr3 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineNvr4 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineNvrProperties = new ToolStripMenuItem();
            this.contextMenuStripDeviceOnlineNvr = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineHybrid1 = new ToolStripSeparator();
            this.toolStripMenuItemManageIpCamera = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceSearchHybrid = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineHybridSearch = new ToolStripMenuItem();
            this.toolStripSeparatorConfigureDeviceHybrid = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineHybridExportVideo = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineHybrid3 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice = new ToolStripMenuItem();
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice = new ToolStripMenuItem();
            this.toolStripSeparatorDeviceOnlineHybrid4 = new ToolStripSeparator();
            this.toolStripMenuItemDeviceOnlineHybridProperties = new ToolStripMenuItem();
            this.contextMenuStripDeviceOnlineHybrid = new ContextMenuStrip(this.components);
            this.contextMenuStripWebsitesMultiSelect = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeleteWebsites = new ToolStripMenuItem();
            this.contextMenuStripAccessControlMutiSelect = new ContextMenuStrip(this.components);
            this.toolStripMenuItemDeletePanels = new ToolStripMenuItem();
            this.contextMenuStripLogicalViews = new ContextMenuStrip(this.components);
            this.toolStripMenuItemCreateNewLogicalView = new ToolStripMenuItem();
            this.toolStripMenuItemCreateNewFolder = new ToolStripMenuItem();
            this.contextMenuStripLogicalView = new ContextMenuStrip(this.components);
            this.toolStripMenuItemLogicalViewEdit = new ToolStripMenuItem();
            this.toolStripMenuItemLogicalViewDelete = new ToolStripMenuItem();
            this.toolStripMenuItemLogicalViewCloseall = new ToolStripMenuItem();
            this.contextMenuStripLogicalViewFolder = new ContextMenuStrip(this.components);
            this.toolStripMenuItemAddLogicalViewFolder = new ToolStripMenuItem();
            this.toolStripMenuItemAddLogicalView = new ToolStripMenuItem();
            this.toolStripMenuItemLogicalViewRenameFolder = new ToolStripMenuItem();
            this.toolStripMenuItemDeleteLogicalViewFolder = new ToolStripMenuItem();
            this.treeView = new TreeViewMultiSelect();
            this.toolTip1 = new ToolTip(this.components);
            this.contextMenuStripLogicalViewMultiSelect = new ContextMenuStrip(this.components);
            this.deleteLogicalViewsToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripDevices.SuspendLayout();
            this.contextMenuStripCamera.SuspendLayout();
            this.contextMenuStripDeviceFolder.SuspendLayout();
            this.contextMenuStripGroups.SuspendLayout();
            this.contextMenuStripGroup.SuspendLayout();
            this.contextMenuStripUsers.SuspendLayout();
            this.contextMenuStripUser.SuspendLayout();
            this.contextMenuStripDeviceOffline.SuspendLayout();
            this.contextMenuStripEncoder.SuspendLayout();
            this.contextMenuStripPanoramicCamera.SuspendLayout();
            this.contextMenuStripPanoramicCameraView.SuspendLayout();
            this.contextMenuStripMap.SuspendLayout();
            this.contextMenuStripMapFolder.SuspendLayout();
            this.contextMenuStripMaps.SuspendLayout();
            this.contextMenuStripDevicesMultiSelect.SuspendLayout();
            this.contextMenuStripMapsMultiSelect.SuspendLayout();
            this.contextMenuStripWebsites.SuspendLayout();
            this.contextMenuStripWebsite.SuspendLayout();
            this.contextMenuStripWebsiteFolder.SuspendLayout();
            this.contextMenuStripFoldersMultiSelect.SuspendLayout();
            this.contextMenuStripAcessControlOffline.SuspendLayout();
            this.contextMenuStripAccessControlDoor.SuspendLayout();
            this.contextMenuStripAccessControlPanel.SuspendLayout();
            this.contextMenuStripAccessControlPanelFolder.SuspendLayout();
            this.contextMenuStripAccessControlPanels.SuspendLayout();
            this.contextMenuStripDeviceOnlineDvr.SuspendLayout();
            this.contextMenuStripDeviceOnlineNvr.SuspendLayout();
            this.contextMenuStripDeviceOnlineHybrid.SuspendLayout();
            this.contextMenuStripWebsitesMultiSelect.SuspendLayout();
            this.contextMenuStripAccessControlMutiSelect.SuspendLayout();
            this.contextMenuStripLogicalViews.SuspendLayout();
            this.contextMenuStripLogicalView.SuspendLayout();
            this.contextMenuStripLogicalViewFolder.SuspendLayout();
            this.contextMenuStripLogicalViewMultiSelect.SuspendLayout();
            this.SuspendLayout();
            //
            // imageList
            //
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.FromArgb(40, 40, 40);
            this.imageList.Images.SetKeyName(0, "Navigator_CameraBrickOff.png");
            this.imageList.Images.SetKeyName(1, "Navigator_CameraBrickOn.png");
            this.imageList.Images.SetKeyName(2, "Navigator_CameraBrickOnBlueDot.png");
            this.imageList.Images.SetKeyName(3, "Navigator_CameraBrickOnNoLicense.png");
            this.imageList.Images.SetKeyName(4, "Navigator_CameraDomeOff.png");
            this.imageList.Images.SetKeyName(5, "Navigator_CameraDomeOn.png");
            this.imageList.Images.SetKeyName(6, "Navigator_CameraDomeOnBlueDot.png");
            this.imageList.Images.SetKeyName(7, "Navigator_CameraDomeOnNoLicense.png");
            this.imageList.Images.SetKeyName(8, "Navigator_CameraFisheye.png");
            this.imageList.Images.SetKeyName(9, "Navigator_CameraFishEyeOn.png");
            this.imageList.Images.SetKeyName(10, "Navigator_CameraFishEyeOnBlueDot.png");
            this.imageList.Images.SetKeyName(11, "Navigator_CameraFishEyeOnGrayDot.png");
            this.imageList.Images.SetKeyName(12, "Navigator_CameraFishEyeWarning.png");
            this.imageList.Images.SetKeyName(13, "Navigator_DeviceOffline.png");
            this.imageList.Images.SetKeyName(14, "Navigator_DeviceOnline.png");
            this.imageList.Images.SetKeyName(15, "Navigator_DeviceOnlineBlueDot.png");
            this.imageList.Images.SetKeyName(16, "Navigator_DeviceOnlineGrayDot.png");
            this.imageList.Images.SetKeyName(17, "Navigator_DeviceWarning.png");
            this.imageList.Images.SetKeyName(18, "Navigator_Folder.png");
            this.imageList.Images.SetKeyName(19, "Navigator_FolderBlueDot.png");
            this.imageList.Images.SetKeyName(20, "Navigator_FolderGrayDot.png");
            this.imageList.Images.SetKeyName(21, "Navigator_Group.png");
            this.imageList.Images.SetKeyName(22, "Navigator_Groups.png");
            this.imageList.Images.SetKeyName(23, "Navigator_Info.png");
            this.imageList.Images.SetKeyName(24, "Navigator_Server.png");
            this.imageList.Images.SetKeyName(25, "Navigator_ServerBlueDot.png");
            this.imageList.Images.SetKeyName(26, "Navigator_ServerGrayDot.png");
            this.imageList.Images.SetKeyName(27, "Navigator_User.png");
            this.imageList.Images.SetKeyName(28, "Navigator_UserDisabled.png");
            this.imageList.Images.SetKeyName(29, "Navigator_Users.png");
            this.imageList.Images.SetKeyName(30, "Navigator_VStreamOff.png");
            this.imageList.Images.SetKeyName(31, "Navigator_VStreamOn.png");
            this.imageList.Images.SetKeyName(32, "Navigator_ServerOutOfSync.png");
            this.imageList.Images.SetKeyName(33, "Navigator_Map.png");
            this.imageList.Images.SetKeyName(34, "Navigator_Map_Location_Gray.png");
            this.imageList.Images.SetKeyName(35, "Navigator_Map_Location.png");
            this.imageList.Images.SetKeyName(36, "Navigator_MapBlueDot.png");
            this.imageList.Images.SetKeyName(37, "Navigator_MapGrayDot.png");
            this.imageList.Images.SetKeyName(38, "Navigator_MapWarning.png");
            this.imageList.Images.SetKeyName(39, "Navigator_CameraDomeOff_Hot.png");
            this.imageList.Images.SetKeyName(40, "Navigator_CameraDomeOn_Hot.png");
            this.imageList.Images.SetKeyName(41, "Navigator_CameraBrickOff_Hot.png");
            this.imageList.Images.SetKeyName(42, "Navigator_CameraBrickOn_Hot.png");
            this.imageList.Images.SetKeyName(43, "Navigator_EncoderOnline.png");
            this.imageList.Images.SetKeyName(44, "Navigator_CameraFishEyeViewOff.png");
            this.imageList.Images.SetKeyName(45, "Navigator_CameraFishEyeViewOn.png");
            this.imageList.Images.SetKeyName(46, "Navigator_CameraFishEyeViewOffHot.png");
            this.imageList.Images.SetKeyName(47, "Navigator_CameraFishEyeViewOnHot.png");
            this.imageList.Images.SetKeyName(48, "Navigator_CameraFishEyeViewBlueDot.png");
            this.imageList.Images.SetKeyName(49, "Navigator_MapsBlueDot.png");
            this.imageList.Images.SetKeyName(50, "Navigator_MapsGrayDot.png");
            this.imageList.Images.SetKeyName(51, "Navigator_Websites.png");
            this.imageList.Images.SetKeyName(52, "Navigator_Websites_BlueDot.png");
            this.imageList.Images.SetKeyName(53, "Navigator_Websites_GreyDot.png");
            this.imageList.Images.SetKeyName(54, "Navigator_Website_Off.png");
            this.imageList.Images.SetKeyName(55, "Navigator_Website_Off_BlueDot.png");
            this.imageList.Images.SetKeyName(56, "Navigator_Website_Off_GreyDot.png");
            this.imageList.Images.SetKeyName(57, "Navigator_Website_On.png");
            this.imageList.Images.SetKeyName(58, "Navigator_AccessControllers.png");
            this.imageList.Images.SetKeyName(59, "Navigator_AccessControllersGrayDot.png");
            this.imageList.Images.SetKeyName(60, "Navigator_AccessControllerTruPortal.png");
            this.imageList.Images.SetKeyName(61, "Navigator_AccessControllerTruPortalGray.png");
            this.imageList.Images.SetKeyName(62, "Navigator_TruPortal_Offline.png");
            this.imageList.Images.SetKeyName(63, "Navigator_TruPortal_BlueDot.png");
            this.imageList.Images.SetKeyName(64, "Navigator_TruPortal_GreyDot.png");
            this.imageList.Images.SetKeyName(65, "Navigator_TruPortal_Door.png");
            this.imageList.Images.SetKeyName(66, "Navigator_TruPortal_Door_Gray.png");
            this.imageList.Images.SetKeyName(67, "Navigator_TruPortal_Door_BlueDot.png");
            this.imageList.Images.SetKeyName(68, "Navigator_TruPortal_Door_GrayDot.png");
            this.imageList.Images.SetKeyName(69, "Navigator_Website_Lorreria.png");
            this.imageList.Images.SetKeyName(70, "LogicalView.png");
            this.imageList.Images.SetKeyName(71, "LogicalViewDevice.png");
            this.imageList.Images.SetKeyName(72, "Navigator_Websites_Locked.png");
            this.imageList.Images.SetKeyName(73, "Navigator_Websites_Evaluation.png");
            this.imageList.Images.SetKeyName(74, "LogicalView_Evaluation.png");
            this.imageList.Images.SetKeyName(75, "LogicalView_Locked.png");
            this.imageList.Images.SetKeyName(76, "Navigator_AccessControllers_Locked.png");
            this.imageList.Images.SetKeyName(77, "Navigator_AccessControllers_Evaluation.png");
            this.imageList.Images.SetKeyName(78, "LogicalView_GrayDot.png");
            this.imageList.Images.SetKeyName(79, "LogicalView_Device_GrayDot.png");
            this.imageList.Images.SetKeyName(80, "LogicalView_Device_BlueDot.png");
            //
            // contextMenuStripDevices
            //
            this.contextMenuStripDevices.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDevices.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDevicesAddDevice,
                this.toolStripMenuItemDevicesAddFolder,
                this.toolStripSeparatorAddFolder,
                this.toolStripMenuItemDevicesShowDiagnostics,
                this.devicesDeviceManagementToolStripMenuItem,
                this.toolStripMenuItemDevicesOpenExportedVideoFile,
                this.toolStripMenuItemDevicesTasks});
            this.contextMenuStripDevices.Name = "contextMenuStripDevices";
            this.contextMenuStripDevices.Size = new Size(207, 160);
            //
            // toolStripMenuItemDevicesAddDevice
            //
            this.toolStripMenuItemDevicesAddDevice.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDevicesAddDeviceManually,
                this.toolStripMenuItemDevicesAddDeviceFromList});
            this.toolStripMenuItemDevicesAddDevice.Name = "toolStripMenuItemDevicesAddDevice";
            this.toolStripMenuItemDevicesAddDevice.Size = new Size(206, 22);
            this.toolStripMenuItemDevicesAddDevice.Text = "Add Device";
            //
            // toolStripMenuItemDevicesAddDeviceManually
            //
            this.toolStripMenuItemDevicesAddDeviceManually.Name = "toolStripMenuItemDevicesAddDeviceManually";
            this.toolStripMenuItemDevicesAddDeviceManually.Size = new Size(194, 22);
            this.toolStripMenuItemDevicesAddDeviceManually.Text = "Add Manually";
            this.toolStripMenuItemDevicesAddDeviceManually.Click += new EventHandler(this.addDeviceManuallyToolStripMenuItemAddDevice_Click);
            //
            // toolStripMenuItemDevicesAddDeviceFromList
            //
            this.toolStripMenuItemDevicesAddDeviceFromList.Name = "toolStripMenuItemDevicesAddDeviceFromList";
            this.toolStripMenuItemDevicesAddDeviceFromList.Size = new Size(194, 22);
            this.toolStripMenuItemDevicesAddDeviceFromList.Text = "Add via Discovery Tool";
            this.toolStripMenuItemDevicesAddDeviceFromList.Click += new EventHandler(this.addDeviceFromListToolStripMenuItem_Click);
            //
            // toolStripMenuItemDevicesAddFolder
            //
            this.toolStripMenuItemDevicesAddFolder.Name = "toolStripMenuItemDevicesAddFolder";
            this.toolStripMenuItemDevicesAddFolder.Size = new Size(206, 22);
            this.toolStripMenuItemDevicesAddFolder.Text = "Add Folder";
            this.toolStripMenuItemDevicesAddFolder.Click += new EventHandler(this.addFolderToolStripMenuItem_Click);
            //
            // toolStripSeparatorAddFolder
            //
            this.toolStripSeparatorAddFolder.Name = "toolStripSeparatorAddFolder";
            this.toolStripSeparatorAddFolder.Size = new Size(203, 6);
            //
            // toolStripMenuItemDevicesShowDiagnostics
            //
            this.toolStripMenuItemDevicesShowDiagnostics.Name = "toolStripMenuItemDevicesShowDiagnostics";
            this.toolStripMenuItemDevicesShowDiagnostics.Size = new Size(206, 22);
            this.toolStripMenuItemDevicesShowDiagnostics.Text = "Show Diagnostics";
            this.toolStripMenuItemDevicesShowDiagnostics.Click += new EventHandler(this.showDiagnosticsDevicesToolStripMenuItem_Click);
            //
            // devicesDeviceManagementToolStripMenuItem
            //
            this.devicesDeviceManagementToolStripMenuItem.Name = "devicesDeviceManagementToolStripMenuItem";
            this.devicesDeviceManagementToolStripMenuItem.Size = new Size(206, 22);
            this.devicesDeviceManagementToolStripMenuItem.Text = "Device Management";
            this.devicesDeviceManagementToolStripMenuItem.Click += new EventHandler(this.devicesDeviceManagementToolStripMenuItem_Click);
            //
            // toolStripMenuItemDevicesOpenExportedVideoFile
            //
            this.toolStripMenuItemDevicesOpenExportedVideoFile.Name = "toolStripMenuItemDevicesOpenExportedVideoFile";
            this.toolStripMenuItemDevicesOpenExportedVideoFile.Size = new Size(206, 22);
            this.toolStripMenuItemDevicesOpenExportedVideoFile.Text = "Open Exported Video File";
            this.toolStripMenuItemDevicesOpenExportedVideoFile.Click += new EventHandler(this.openExportedVideoFileToolStripMenuItem_Click);
            //
            // toolStripMenuItemDevicesTasks
            //
            this.toolStripMenuItemDevicesTasks.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDevicesTasksBulkConfiguration,
                this.toolStripMenuItemDevicesTasksBulkFirmwareUpload});
            this.toolStripMenuItemDevicesTasks.Name = "toolStripMenuItemDevicesTasks";
            this.toolStripMenuItemDevicesTasks.Size = new Size(206, 22);
            this.toolStripMenuItemDevicesTasks.Text = "Tasks";
            //
            // toolStripMenuItemDevicesTasksBulkConfiguration
            //
            this.toolStripMenuItemDevicesTasksBulkConfiguration.Name = "toolStripMenuItemDevicesTasksBulkConfiguration";
            this.toolStripMenuItemDevicesTasksBulkConfiguration.Size = new Size(190, 22);
            this.toolStripMenuItemDevicesTasksBulkConfiguration.Text = "Bulk Configuration";
            this.toolStripMenuItemDevicesTasksBulkConfiguration.Click += new EventHandler(this.devicesTasksBulkConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDevicesTasksBulkFirmwareUpload
            //
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload.Name = "toolStripMenuItemDevicesTasksBulkFirmwareUpload";
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload.Size = new Size(190, 22);
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload.Text = "Bulk Firmware Upload";
            this.toolStripMenuItemDevicesTasksBulkFirmwareUpload.Click += new EventHandler(this.devicesTasksBulkFirmwareUploadToolStripMenuItem_Click);
            //
            // repairDeviceToolStripMenuItem
            //
            this.repairDeviceToolStripMenuItem.Name = "repairDeviceToolStripMenuItem";
            this.repairDeviceToolStripMenuItem.Size = new Size(156, 22);
            this.repairDeviceToolStripMenuItem.Text = "Repair Device";
            //
            // deleteCamerasToolStripMenuItem
            //
            this.deleteCamerasToolStripMenuItem.Name = "deleteCamerasToolStripMenuItem";
            this.deleteCamerasToolStripMenuItem.Size = new Size(156, 22);
            this.deleteCamerasToolStripMenuItem.Text = "Delete Cameras";
            this.deleteCamerasToolStripMenuItem.Click += new EventHandler(this.deleteCamerasToolStripMenuItem_Click);
            //
            // toolStripMenuItem2
            //
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(153, 6);
            //
            // contextMenuStripCamera
            //
            this.contextMenuStripCamera.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripCamera.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemCameraSearch,
                this.toolStripSeparatorCameraSearch,
                this.toolStripMenuItemCameraExportVideo,
                this.toolStripMenuItemCameraConfigureCamera,
                this.toolStripMenuItemCameraDeleteCamera,
                this.toolStripMenuItemCameraPresetSequences,
                this.toolStripMenuItemCameraAssignToEventMonitor});
            this.contextMenuStripCamera.Name = "contextMenuStripCamera";
            this.contextMenuStripCamera.Size = new Size(202, 142);
            this.contextMenuStripCamera.Opening += new CancelEventHandler(this.ContextMenuStripCamera_Opening);
            //
            // toolStripMenuItemCameraSearch
            //
            this.toolStripMenuItemCameraSearch.Name = "toolStripMenuItemCameraSearch";
            this.toolStripMenuItemCameraSearch.Size = new Size(201, 22);
            this.toolStripMenuItemCameraSearch.Text = "Search";
            this.toolStripMenuItemCameraSearch.Click += new EventHandler(this.searchCameraToolStripMenuItem_Click);
            //
            // toolStripSeparatorCameraSearch
            //
            this.toolStripSeparatorCameraSearch.Name = "toolStripSeparatorCameraSearch";
            this.toolStripSeparatorCameraSearch.Size = new Size(198, 6);
            //
            // toolStripMenuItemCameraExportVideo
            //
            this.toolStripMenuItemCameraExportVideo.Name = "toolStripMenuItemCameraExportVideo";
            this.toolStripMenuItemCameraExportVideo.Size = new Size(201, 22);
            this.toolStripMenuItemCameraExportVideo.Text = "Export Video";
            this.toolStripMenuItemCameraExportVideo.Click += new EventHandler(this.VideoExportCameraToolStripMenuItem_Click);
            //
            // toolStripMenuItemCameraConfigureCamera
            //
            this.toolStripMenuItemCameraConfigureCamera.Name = "toolStripMenuItemCameraConfigureCamera";
            this.toolStripMenuItemCameraConfigureCamera.Size = new Size(201, 22);
            this.toolStripMenuItemCameraConfigureCamera.Text = "Configure Camera";
            this.toolStripMenuItemCameraConfigureCamera.Click += new EventHandler(this.configureCameraToolStripMenuItem_Click);
            //
            // toolStripMenuItemCameraDeleteCamera
            //
            this.toolStripMenuItemCameraDeleteCamera.Name = "toolStripMenuItemCameraDeleteCamera";
            this.toolStripMenuItemCameraDeleteCamera.Size = new Size(201, 22);
            this.toolStripMenuItemCameraDeleteCamera.Text = "Delete Camera";
            this.toolStripMenuItemCameraDeleteCamera.Click += new EventHandler(this.deleteCameraToolStripMenuItem_Click);
            //
            // toolStripMenuItemCameraPresetSequences
            //
            this.toolStripMenuItemCameraPresetSequences.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemCameraManageSequences,
                this.toolStripMenuItem3});
            this.toolStripMenuItemCameraPresetSequences.Name = "toolStripMenuItemCameraPresetSequences";
            this.toolStripMenuItemCameraPresetSequences.Size = new Size(201, 22);
            this.toolStripMenuItemCameraPresetSequences.Text = "Preset Sequences";
            //
            // toolStripMenuItemCameraManageSequences
            //
            this.toolStripMenuItemCameraManageSequences.Name = "toolStripMenuItemCameraManageSequences";
            this.toolStripMenuItemCameraManageSequences.Size = new Size(176, 22);
            this.toolStripMenuItemCameraManageSequences.Text = "Manage Sequences";
            this.toolStripMenuItemCameraManageSequences.Click += new EventHandler(this.manageSequencesToolStripMenuItem_Click);
            //
            // toolStripMenuItem3
            //
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(173, 6);
            //
            // toolStripMenuItemCameraAssignToEventMonitor
            //
            this.toolStripMenuItemCameraAssignToEventMonitor.CheckOnClick = true;
            this.toolStripMenuItemCameraAssignToEventMonitor.Name = "toolStripMenuItemCameraAssignToEventMonitor";
            this.toolStripMenuItemCameraAssignToEventMonitor.Size = new Size(201, 22);
            this.toolStripMenuItemCameraAssignToEventMonitor.Text = "Assign to Event Monitor";
            this.toolStripMenuItemCameraAssignToEventMonitor.Click += new EventHandler(this.assignToEventMonitorToolStripMenuItem_Click);
            //
            // contextMenuStripDeviceFolder
            //
            this.contextMenuStripDeviceFolder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDeviceFolder.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceFolderAddDevice,
                this.toolStripMenuItemDeviceFolderAddFolder,
                this.toolStripSeparator7,
                this.toolStripMenuItemDeviceFolderDeleteFolder,
                this.toolStripMenuItemRenameFolder});
            this.contextMenuStripDeviceFolder.Name = "contextMenuStripCamera";
            this.contextMenuStripDeviceFolder.Size = new Size(154, 98);
            //
            // toolStripMenuItemDeviceFolderAddDevice
            //
            this.toolStripMenuItemDeviceFolderAddDevice.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceFolderAddDeviceManually,
                this.toolStripMenuItemDeviceFolderAddDeviceFromList});
            this.toolStripMenuItemDeviceFolderAddDevice.Name = "toolStripMenuItemDeviceFolderAddDevice";
            this.toolStripMenuItemDeviceFolderAddDevice.Size = new Size(153, 22);
            this.toolStripMenuItemDeviceFolderAddDevice.Text = "Add Device";
            //
            // toolStripMenuItemDeviceFolderAddDeviceManually
            //
            this.toolStripMenuItemDeviceFolderAddDeviceManually.Name = "toolStripMenuItemDeviceFolderAddDeviceManually";
            this.toolStripMenuItemDeviceFolderAddDeviceManually.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceFolderAddDeviceManually.Text = "Add Manually";
            this.toolStripMenuItemDeviceFolderAddDeviceManually.Click += new EventHandler(this.addDeviceManuallyToolStripMenuItemAddDevice_Click);
            //
            // toolStripMenuItemDeviceFolderAddDeviceFromList
            //
            this.toolStripMenuItemDeviceFolderAddDeviceFromList.Name = "toolStripMenuItemDeviceFolderAddDeviceFromList";
            this.toolStripMenuItemDeviceFolderAddDeviceFromList.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceFolderAddDeviceFromList.Text = "Add via Discovery Tool";
            this.toolStripMenuItemDeviceFolderAddDeviceFromList.Click += new EventHandler(this.addDeviceFromListToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceFolderAddFolder
            //
            this.toolStripMenuItemDeviceFolderAddFolder.Name = "toolStripMenuItemDeviceFolderAddFolder";
            this.toolStripMenuItemDeviceFolderAddFolder.Size = new Size(153, 22);
            this.toolStripMenuItemDeviceFolderAddFolder.Text = "Add Folder";
            this.toolStripMenuItemDeviceFolderAddFolder.Click += new EventHandler(this.toolStripMenuItemAddFolder_Click);
            //
            // toolStripSeparator7
            //
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new Size(150, 6);
            //
            // toolStripMenuItemDeviceFolderDeleteFolder
            //
            this.toolStripMenuItemDeviceFolderDeleteFolder.Name = "toolStripMenuItemDeviceFolderDeleteFolder";
            this.toolStripMenuItemDeviceFolderDeleteFolder.Size = new Size(153, 22);
            this.toolStripMenuItemDeviceFolderDeleteFolder.Text = "Delete Folder";
            this.toolStripMenuItemDeviceFolderDeleteFolder.Click += new EventHandler(this.toolStripMenuItemDeleteFolder_Click);
            //
            // toolStripMenuItemRenameFolder
            //
            this.toolStripMenuItemRenameFolder.Name = "toolStripMenuItemRenameFolder";
            this.toolStripMenuItemRenameFolder.Size = new Size(153, 22);
            this.toolStripMenuItemRenameFolder.Text = "Rename Folder";
            this.toolStripMenuItemRenameFolder.Click += new EventHandler(this.toolStripMenuItemRenameFolder_Click);
            //
            // contextMenuStripGroups
            //
            this.contextMenuStripGroups.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripGroups.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemGroupsAddGroup});
            this.contextMenuStripGroups.Name = "contextMenuStripGroups";
            this.contextMenuStripGroups.Size = new Size(133, 26);
            //
            // toolStripMenuItemGroupsAddGroup
            //
            this.toolStripMenuItemGroupsAddGroup.Name = "toolStripMenuItemGroupsAddGroup";
            this.toolStripMenuItemGroupsAddGroup.Size = new Size(132, 22);
            this.toolStripMenuItemGroupsAddGroup.Text = "Add Group";
            this.toolStripMenuItemGroupsAddGroup.Click += new EventHandler(this.addGroupToolStripMenuItem_Click);
            //
            // contextMenuStripGroup
            //
            this.contextMenuStripGroup.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripGroup.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemGroupDelete});
            this.contextMenuStripGroup.Name = "contextMenuStripGroup";
            this.contextMenuStripGroup.Size = new Size(144, 26);
            //
            // toolStripMenuItemGroupDelete
            //
            this.toolStripMenuItemGroupDelete.Name = "toolStripMenuItemGroupDelete";
            this.toolStripMenuItemGroupDelete.Size = new Size(143, 22);
            this.toolStripMenuItemGroupDelete.Text = "Delete Group";
            this.toolStripMenuItemGroupDelete.Click += new EventHandler(this.deleteGroupToolStripMenuItem_Click);
            //
            // toolStripSeparator17
            //
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new Size(160, 6);
            //
            // contextMenuStripUsers
            //
            this.contextMenuStripUsers.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripUsers.Items.AddRange(new ToolStripItem[] {
                this.ToolStripMenuItemUsersAddUser,
                this.toolStripSeparator11,
                this.toolStripMenuItemUsersIncludeDeactivatedUsers,
                this.toolStripMenuItemUsersLogoutEverone});
            this.contextMenuStripUsers.Name = "contextMenuStripUsers";
            this.contextMenuStripUsers.Size = new Size(189, 76);
            //
            // ToolStripMenuItemUsersAddUser
            //
            this.ToolStripMenuItemUsersAddUser.Name = "ToolStripMenuItemUsersAddUser";
            this.ToolStripMenuItemUsersAddUser.Size = new Size(188, 22);
            this.ToolStripMenuItemUsersAddUser.Text = "Add User";
            this.ToolStripMenuItemUsersAddUser.Click += new EventHandler(this.addUserToolStripMenuItem_Click);
            //
            // toolStripSeparator11
            //
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new Size(185, 6);
            //
            // toolStripMenuItemUsersIncludeDeactivatedUsers
            //
            this.toolStripMenuItemUsersIncludeDeactivatedUsers.Name = "toolStripMenuItemUsersIncludeDeactivatedUsers";
            this.toolStripMenuItemUsersIncludeDeactivatedUsers.Size = new Size(188, 22);
            this.toolStripMenuItemUsersIncludeDeactivatedUsers.Text = "Include Inactive Users";
            this.toolStripMenuItemUsersIncludeDeactivatedUsers.Click += new EventHandler(this.includeDeactivatedUsersToolStripMenuItem_Click);
            //
            // toolStripMenuItemUsersLogoutEverone
            //
            this.toolStripMenuItemUsersLogoutEverone.Name = "toolStripMenuItemUsersLogoutEverone";
            this.toolStripMenuItemUsersLogoutEverone.Size = new Size(188, 22);
            this.toolStripMenuItemUsersLogoutEverone.Text = "Logout Everyone";
            this.toolStripMenuItemUsersLogoutEverone.Click += new EventHandler(this.toolStripMenuItemUsersLogoutEverone_Click);
            //
            // contextMenuStripUser
            //
            this.contextMenuStripUser.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripUser.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemUserDeactivate,
                this.toolStripMenuItemUserDelete});
            this.contextMenuStripUser.Name = "contextMenuStripUser";
            this.contextMenuStripUser.Size = new Size(156, 48);
            //
            // toolStripMenuItemUserDeactivate
            //
            this.toolStripMenuItemUserDeactivate.Name = "toolStripMenuItemUserDeactivate";
            this.toolStripMenuItemUserDeactivate.Size = new Size(155, 22);
            this.toolStripMenuItemUserDeactivate.Text = "Deactivate User";
            this.toolStripMenuItemUserDeactivate.Click += new EventHandler(this.deactivateUserToolStripMenuItem_Click);
            //
            // toolStripMenuItemUserDelete
            //
            this.toolStripMenuItemUserDelete.Name = "toolStripMenuItemUserDelete";
            this.toolStripMenuItemUserDelete.Size = new Size(155, 22);
            this.toolStripMenuItemUserDelete.Text = "Delete User";
            this.toolStripMenuItemUserDelete.Click += new EventHandler(this.deleteUserToolStripMenuItem_Click);
            //
            // toolStripSeparator8
            //
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size(152, 6);
            //
            // contextMenuStripDeviceOffline
            //
            this.contextMenuStripDeviceOffline.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDeviceOffline.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOfflineConnect,
                this.toolStripSeparator1DeviceOffline1,
                this.toolStripMenuItemDeviceOfflineDeleteDevice,
                this.toolStripMenuItemDeviceOfflineRenameDevice,
                this.toolStripSeparator2DeviceOffline1,
                this.toolStripMenuItemDeviceOfflineProperties});
            this.contextMenuStripDeviceOffline.Name = "contextMenuStripDevice";
            this.contextMenuStripDeviceOffline.Size = new Size(156, 104);
            //
            // toolStripMenuItemDeviceOfflineConnect
            //
            this.toolStripMenuItemDeviceOfflineConnect.Name = "toolStripMenuItemDeviceOfflineConnect";
            this.toolStripMenuItemDeviceOfflineConnect.Size = new Size(155, 22);
            this.toolStripMenuItemDeviceOfflineConnect.Text = "Connect";
            this.toolStripMenuItemDeviceOfflineConnect.Click += new EventHandler(this.toolStripMenuItemDeviceUnverifiedConnect_Click);
            //
            // toolStripSeparator1DeviceOffline1
            //
            this.toolStripSeparator1DeviceOffline1.Name = "toolStripSeparator1DeviceOffline1";
            this.toolStripSeparator1DeviceOffline1.Size = new Size(152, 6);
            //
            // toolStripMenuItemDeviceOfflineDeleteDevice
            //
            this.toolStripMenuItemDeviceOfflineDeleteDevice.Name = "toolStripMenuItemDeviceOfflineDeleteDevice";
            this.toolStripMenuItemDeviceOfflineDeleteDevice.Size = new Size(155, 22);
            this.toolStripMenuItemDeviceOfflineDeleteDevice.Text = "Delete Device";
            this.toolStripMenuItemDeviceOfflineDeleteDevice.Click += new EventHandler(this.deleteDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOfflineRenameDevice
            //
            this.toolStripMenuItemDeviceOfflineRenameDevice.Name = "toolStripMenuItemDeviceOfflineRenameDevice";
            this.toolStripMenuItemDeviceOfflineRenameDevice.Size = new Size(155, 22);
            this.toolStripMenuItemDeviceOfflineRenameDevice.Text = "Rename Device";
            this.toolStripMenuItemDeviceOfflineRenameDevice.Click += new EventHandler(this.renameDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparator2DeviceOffline1
            //
            this.toolStripSeparator2DeviceOffline1.Name = "toolStripSeparator2DeviceOffline1";
            this.toolStripSeparator2DeviceOffline1.Size = new Size(152, 6);
            //
            // toolStripMenuItemDeviceOfflineProperties
            //
            this.toolStripMenuItemDeviceOfflineProperties.Name = "toolStripMenuItemDeviceOfflineProperties";
            this.toolStripMenuItemDeviceOfflineProperties.Size = new Size(155, 22);
            this.toolStripMenuItemDeviceOfflineProperties.Text = "Properties";
            this.toolStripMenuItemDeviceOfflineProperties.Click += new EventHandler(this.propertiesDeviceToolStripMenuItem_Click);
            //
            // panelFixTreeSpacing
            //
            this.panelFixTreeSpacing.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelFixTreeSpacing.BackColor = Color.FromArgb(30, 30, 30);
            this.panelFixTreeSpacing.Location = new Point(0, -3);
            this.panelFixTreeSpacing.Name = "panelFixTreeSpacing";
            this.panelFixTreeSpacing.Size = new Size(243, 10);
            this.panelFixTreeSpacing.TabIndex = 12;
            //
            // toolStripMenuItemEncoderRunHealthDiagnostics
            //
            this.toolStripMenuItemEncoderRunHealthDiagnostics.Name = "toolStripMenuItemEncoderRunHealthDiagnostics";
            this.toolStripMenuItemEncoderRunHealthDiagnostics.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderRunHealthDiagnostics.Text = "Run Health Diagnostics";
            this.toolStripMenuItemEncoderRunHealthDiagnostics.Click += new EventHandler(this.showDiagnosticsToolStripMenuItem_Click);
            //
            // toolStripSeparatorConfigureDeviceEncoder
            //
            this.toolStripSeparatorConfigureDeviceEncoder.Name = "toolStripSeparatorConfigureDeviceEncoder";
            this.toolStripSeparatorConfigureDeviceEncoder.Size = new Size(202, 6);
            //
            // toolStripMenuItemEncoderConfigureDevice
            //
            this.toolStripMenuItemEncoderConfigureDevice.Name = "toolStripMenuItemEncoderConfigureDevice";
            this.toolStripMenuItemEncoderConfigureDevice.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderConfigureDevice.Text = "Configure Device";
            this.toolStripMenuItemEncoderConfigureDevice.Click += new EventHandler(this.configureDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemEncoderDownloadConfiguration
            //
            this.toolStripMenuItemEncoderDownloadConfiguration.Name = "toolStripMenuItemEncoderDownloadConfiguration";
            this.toolStripMenuItemEncoderDownloadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderDownloadConfiguration.Text = "Download Configuration";
            this.toolStripMenuItemEncoderDownloadConfiguration.Click += new EventHandler(this.downloadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemEncoderUploadConfiguration
            //
            this.toolStripMenuItemEncoderUploadConfiguration.Name = "toolStripMenuItemEncoderUploadConfiguration";
            this.toolStripMenuItemEncoderUploadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderUploadConfiguration.Text = "Upload Configuration";
            this.toolStripMenuItemEncoderUploadConfiguration.Click += new EventHandler(this.uploadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemEncoderUploadFirmware
            //
            this.toolStripMenuItemEncoderUploadFirmware.Name = "toolStripMenuItemEncoderUploadFirmware";
            this.toolStripMenuItemEncoderUploadFirmware.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderUploadFirmware.Text = "Upload Firmware";
            this.toolStripMenuItemEncoderUploadFirmware.Click += new EventHandler(this.uploadFirmwareToolStripMenuItem_Click);
            //
            // toolStripMenuItemEncoderRebootDevice
            //
            this.toolStripMenuItemEncoderRebootDevice.Name = "toolStripMenuItemEncoderRebootDevice";
            this.toolStripMenuItemEncoderRebootDevice.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderRebootDevice.Text = "Reboot Device";
            this.toolStripMenuItemEncoderRebootDevice.Click += new EventHandler(this.rebootDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineEncoder2
            //
            this.toolStripSeparatorDeviceOnlineEncoder2.Name = "toolStripSeparatorDeviceOnlineEncoder2";
            this.toolStripSeparatorDeviceOnlineEncoder2.Size = new Size(202, 6);
            //
            // toolStripMenuItemEncoderDeleteDevice
            //
            this.toolStripMenuItemEncoderDeleteDevice.Name = "toolStripMenuItemEncoderDeleteDevice";
            this.toolStripMenuItemEncoderDeleteDevice.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderDeleteDevice.Text = "Delete Device";
            this.toolStripMenuItemEncoderDeleteDevice.Click += new EventHandler(this.toolStripMenuItemDeleteDevice_Click);
            //
            // contextMenuStripEncoder
            //
            this.contextMenuStripEncoder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripEncoder.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemEncoderRunHealthDiagnostics,
                this.toolStripSeparatorConfigureDeviceEncoder,
                this.toolStripMenuItemEncoderConfigureDevice,
                this.toolStripMenuItemEncoderDownloadConfiguration,
                this.toolStripMenuItemEncoderUploadConfiguration,
                this.toolStripMenuItemEncoderUploadFirmware,
                this.toolStripMenuItemEncoderRebootDevice,
                this.toolStripSeparatorDeviceOnlineEncoder2,
                this.toolStripMenuItemEncoderDeleteDevice,
                this.toolStripSeparatorEncoderProperties,
                this.toolStripMenuItemEncoderProperties});
            this.contextMenuStripEncoder.Name = "contextMenuStripDevice";
            this.contextMenuStripEncoder.Size = new Size(206, 198);
            //
            // toolStripSeparatorEncoderProperties
            //
            this.toolStripSeparatorEncoderProperties.Name = "toolStripSeparatorEncoderProperties";
            this.toolStripSeparatorEncoderProperties.Size = new Size(202, 6);
            //
            // toolStripMenuItemEncoderProperties
            //
            this.toolStripMenuItemEncoderProperties.Name = "toolStripMenuItemEncoderProperties";
            this.toolStripMenuItemEncoderProperties.Size = new Size(205, 22);
            this.toolStripMenuItemEncoderProperties.Text = "Properties";
            this.toolStripMenuItemEncoderProperties.Click += new EventHandler(this.toolStripMenuItemEncoderProperties_Click);
            //
            // contextMenuStripPanoramicCamera
            //
            this.contextMenuStripPanoramicCamera.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripPanoramicCamera.Items.AddRange(new ToolStripItem[] {
                this.toolStripConfigurePanoramicCamera,
                this.toolStripMenuItemPanoramicCameraDeleteCamera,
                this.toolStripMenuItemPanoramicCameraProperties});
            this.contextMenuStripPanoramicCamera.Name = "contextMenuStripCamera";
            this.contextMenuStripPanoramicCamera.Size = new Size(232, 70);
            //
            // toolStripConfigurePanoramicCamera
            //
            this.toolStripConfigurePanoramicCamera.Name = "toolStripConfigurePanoramicCamera";
            this.toolStripConfigurePanoramicCamera.Size = new Size(231, 22);
            this.toolStripConfigurePanoramicCamera.Text = "Configure Panoramic Camera";
            this.toolStripConfigurePanoramicCamera.Click += new EventHandler(this.toolStripConfigurePanoramicCamera_Click);
            //
            // toolStripMenuItemPanoramicCameraDeleteCamera
            //
            this.toolStripMenuItemPanoramicCameraDeleteCamera.Name = "toolStripMenuItemPanoramicCameraDeleteCamera";
            this.toolStripMenuItemPanoramicCameraDeleteCamera.Size = new Size(231, 22);
            this.toolStripMenuItemPanoramicCameraDeleteCamera.Text = "Delete Panoramic Camera";
            this.toolStripMenuItemPanoramicCameraDeleteCamera.Click += new EventHandler(this.toolStripMenuItemPanoramicCameraDeleteCamera_Click);
            //
            // toolStripMenuItemPanoramicCameraProperties
            //
            this.toolStripMenuItemPanoramicCameraProperties.Name = "toolStripMenuItemPanoramicCameraProperties";
            this.toolStripMenuItemPanoramicCameraProperties.Size = new Size(231, 22);
            this.toolStripMenuItemPanoramicCameraProperties.Text = "Properties";
            this.toolStripMenuItemPanoramicCameraProperties.Click += new EventHandler(this.toolStripMenuItemPanoramicCameraProperties_Click);
            //
            // contextMenuStripPanoramicCameraView
            //
            this.contextMenuStripPanoramicCameraView.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripPanoramicCameraView.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemPanoramicCameraViewSearch,
                this.toolStripPanoramicCameraViewSeparator1,
                this.toolStripMenuItemPanoramicCameraViewExportVideo,
                this.toolStripMenuItemPanoramicCameraViewConfigureCamera,
                this.toolStripMenuItemPanoramicCameraViewPresetSequences,
                this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor});
            this.contextMenuStripPanoramicCameraView.Name = "contextMenuStripCamera";
            this.contextMenuStripPanoramicCameraView.Size = new Size(204, 120);
            this.contextMenuStripPanoramicCameraView.Opening += new CancelEventHandler(this.ContextMenuStripPanoramicCameraView_Opening);
            //
            // toolStripMenuItemPanoramicCameraViewSearch
            //
            this.toolStripMenuItemPanoramicCameraViewSearch.Name = "toolStripMenuItemPanoramicCameraViewSearch";
            this.toolStripMenuItemPanoramicCameraViewSearch.Size = new Size(203, 22);
            this.toolStripMenuItemPanoramicCameraViewSearch.Text = "Search";
            this.toolStripMenuItemPanoramicCameraViewSearch.Click += new EventHandler(this.searchCameraToolStripMenuItem_Click);
            //
            // toolStripPanoramicCameraViewSeparator1
            //
            this.toolStripPanoramicCameraViewSeparator1.Name = "toolStripPanoramicCameraViewSeparator1";
            this.toolStripPanoramicCameraViewSeparator1.Size = new Size(200, 6);
            //
            // toolStripMenuItemPanoramicCameraViewExportVideo
            //
            this.toolStripMenuItemPanoramicCameraViewExportVideo.Name = "toolStripMenuItemPanoramicCameraViewExportVideo";
            this.toolStripMenuItemPanoramicCameraViewExportVideo.Size = new Size(203, 22);
            this.toolStripMenuItemPanoramicCameraViewExportVideo.Text = "Export Video";
            this.toolStripMenuItemPanoramicCameraViewExportVideo.Click += new EventHandler(this.VideoExportCameraToolStripMenuItem_Click);
            //
            // toolStripMenuItemPanoramicCameraViewConfigureCamera
            //
            this.toolStripMenuItemPanoramicCameraViewConfigureCamera.Name = "toolStripMenuItemPanoramicCameraViewConfigureCamera";
            this.toolStripMenuItemPanoramicCameraViewConfigureCamera.Size = new Size(203, 22);
            this.toolStripMenuItemPanoramicCameraViewConfigureCamera.Text = "Configure Camera";
            this.toolStripMenuItemPanoramicCameraViewConfigureCamera.Click += new EventHandler(this.configureCameraToolStripMenuItem_Click);
            //
            // toolStripMenuItemPanoramicCameraViewPresetSequences
            //
            this.toolStripMenuItemPanoramicCameraViewPresetSequences.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemPanoramicCameraViewManageSequences,
                this.toolStripSeparator5});
            this.toolStripMenuItemPanoramicCameraViewPresetSequences.Name = "toolStripMenuItemPanoramicCameraViewPresetSequences";
            this.toolStripMenuItemPanoramicCameraViewPresetSequences.Size = new Size(203, 22);
            this.toolStripMenuItemPanoramicCameraViewPresetSequences.Text = "Preset Sequences";
            //
            // toolStripMenuItemPanoramicCameraViewManageSequences
            //
            this.toolStripMenuItemPanoramicCameraViewManageSequences.Name = "toolStripMenuItemPanoramicCameraViewManageSequences";
            this.toolStripMenuItemPanoramicCameraViewManageSequences.Size = new Size(176, 22);
            this.toolStripMenuItemPanoramicCameraViewManageSequences.Text = "Manage Sequences";
            this.toolStripMenuItemPanoramicCameraViewManageSequences.Click += new EventHandler(this.manageSequencesToolStripMenuItem_Click);
            //
            // toolStripSeparator5
            //
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(173, 6);
            //
            // toolStripMenuItemPanoramicCameraViewAssignToEventMonitor
            //
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Name = "toolStripMenuItemPanoramicCameraViewAssignToEventMonitor";
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Size = new Size(203, 22);
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Text = "Assign To Event Monitor";
            this.toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Click += new EventHandler(this.assignToEventMonitorToolStripMenuItem_Click);
            //
            // contextMenuStripMap
            //
            this.contextMenuStripMap.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripMap.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemMap_ConfigureMap,
                this.toolStripMenuItemMap_RenameMap,
                this.toolStripMenuItemMap_DeleteMap});
            this.contextMenuStripMap.Name = "contextMenuStripCamera";
            this.contextMenuStripMap.Size = new Size(155, 70);
            //
            // toolStripMenuItemMap_ConfigureMap
            //
            this.toolStripMenuItemMap_ConfigureMap.Name = "toolStripMenuItemMap_ConfigureMap";
            this.toolStripMenuItemMap_ConfigureMap.Size = new Size(154, 22);
            this.toolStripMenuItemMap_ConfigureMap.Text = "Configure Map";
            this.toolStripMenuItemMap_ConfigureMap.Click += new EventHandler(this.toolStripMenuItemMap_ConfigureMap_Click);
            //
            // toolStripMenuItemMap_RenameMap
            //
            this.toolStripMenuItemMap_RenameMap.Name = "toolStripMenuItemMap_RenameMap";
            this.toolStripMenuItemMap_RenameMap.Size = new Size(154, 22);
            this.toolStripMenuItemMap_RenameMap.Text = "Rename Map";
            this.toolStripMenuItemMap_RenameMap.Click += new EventHandler(this.toolStripMenuItemMap_RenameMap_Click);
            //
            // toolStripMenuItemMap_DeleteMap
            //
            this.toolStripMenuItemMap_DeleteMap.Name = "toolStripMenuItemMap_DeleteMap";
            this.toolStripMenuItemMap_DeleteMap.Size = new Size(154, 22);
            this.toolStripMenuItemMap_DeleteMap.Text = "Delete Map";
            this.toolStripMenuItemMap_DeleteMap.Click += new EventHandler(this.toolStripMenuItemMap_DeleteMap_Click);
            //
            // contextMenuStripMapFolder
            //
            this.contextMenuStripMapFolder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripMapFolder.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemMapFolderAddMap,
                this.toolStripMenuItemMapFolderAddFolder,
                this.toolStripSeparator3,
                this.toolStripMenuItemMapFolderDeleteFolder,
                this.toolStripMenuItemMapFolderRenameFolder});
            this.contextMenuStripMapFolder.Name = "contextMenuStripCamera";
            this.contextMenuStripMapFolder.Size = new Size(154, 98);
            //
            // toolStripMenuItemMapFolderAddMap
            //
            this.toolStripMenuItemMapFolderAddMap.Name = "toolStripMenuItemMapFolderAddMap";
            this.toolStripMenuItemMapFolderAddMap.Size = new Size(153, 22);
            this.toolStripMenuItemMapFolderAddMap.Text = "Add Map";
            this.toolStripMenuItemMapFolderAddMap.Click += new EventHandler(this.toolStripMenuItemMapFolder_AddMap_Click);
            //
            // toolStripMenuItemMapFolderAddFolder
            //
            this.toolStripMenuItemMapFolderAddFolder.Name = "toolStripMenuItemMapFolderAddFolder";
            this.toolStripMenuItemMapFolderAddFolder.Size = new Size(153, 22);
            this.toolStripMenuItemMapFolderAddFolder.Text = "Add Folder";
            this.toolStripMenuItemMapFolderAddFolder.Click += new EventHandler(this.toolStripMenuItemMapFolder_AddFolder_Click);
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(150, 6);
            //
            // toolStripMenuItemMapFolderDeleteFolder
            //
            this.toolStripMenuItemMapFolderDeleteFolder.Name = "toolStripMenuItemMapFolderDeleteFolder";
            this.toolStripMenuItemMapFolderDeleteFolder.Size = new Size(153, 22);
            this.toolStripMenuItemMapFolderDeleteFolder.Text = "Delete Folder";
            this.toolStripMenuItemMapFolderDeleteFolder.Click += new EventHandler(this.toolStripMenuItemMapFolder_DeleteFolder_Click);
            //
            // toolStripMenuItemMapFolderRenameFolder
            //
            this.toolStripMenuItemMapFolderRenameFolder.Name = "toolStripMenuItemMapFolderRenameFolder";
            this.toolStripMenuItemMapFolderRenameFolder.Size = new Size(153, 22);
            this.toolStripMenuItemMapFolderRenameFolder.Text = "Rename Folder";
            this.toolStripMenuItemMapFolderRenameFolder.Click += new EventHandler(this.toolStripMenuItemMapFolder_RenameFolder_Click);
            //
            // contextMenuStripMaps
            //
            this.contextMenuStripMaps.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripMaps.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemMapsAddMap,
                this.toolStripMenuItemMapsAddFolder});
            this.contextMenuStripMaps.Name = "contextMenuStripCamera";
            this.contextMenuStripMaps.Size = new Size(133, 48);
            //
            // toolStripMenuItemMapsAddMap
            //
            this.toolStripMenuItemMapsAddMap.Name = "toolStripMenuItemMapsAddMap";
            this.toolStripMenuItemMapsAddMap.Size = new Size(132, 22);
            this.toolStripMenuItemMapsAddMap.Text = "Add Map";
            this.toolStripMenuItemMapsAddMap.Click += new EventHandler(this.toolStripMenuItemMaps_AddMap_Click);
            //
            // toolStripMenuItemMapsAddFolder
            //
            this.toolStripMenuItemMapsAddFolder.Name = "toolStripMenuItemMapsAddFolder";
            this.toolStripMenuItemMapsAddFolder.Size = new Size(132, 22);
            this.toolStripMenuItemMapsAddFolder.Text = "Add Folder";
            this.toolStripMenuItemMapsAddFolder.Click += new EventHandler(this.toolStripMenuItemMaps_AddFolder_Click);
            //
            // contextMenuStripDevicesMultiSelect
            //
            this.contextMenuStripDevicesMultiSelect.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDevicesMultiSelect.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeleteDevices});
            this.contextMenuStripDevicesMultiSelect.Name = "contextMenuStripDevicesMultiSelect";
            this.contextMenuStripDevicesMultiSelect.Size = new Size(151, 26);
            //
            // toolStripMenuItemDeleteDevices
            //
            this.toolStripMenuItemDeleteDevices.Name = "toolStripMenuItemDeleteDevices";
            this.toolStripMenuItemDeleteDevices.Size = new Size(150, 22);
            this.toolStripMenuItemDeleteDevices.Text = "Delete Devices";
            this.toolStripMenuItemDeleteDevices.Click += new EventHandler(this.ToolStripMenuItemDeleteDevices_Click);
            //
            // contextMenuStripMapsMultiSelect
            //
            this.contextMenuStripMapsMultiSelect.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripMapsMultiSelect.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeleteMaps});
            this.contextMenuStripMapsMultiSelect.Name = "contextMenuStripDeviceMultiSelect";
            this.contextMenuStripMapsMultiSelect.Size = new Size(140, 26);
            //
            // toolStripMenuItemDeleteMaps
            //
            this.toolStripMenuItemDeleteMaps.Name = "toolStripMenuItemDeleteMaps";
            this.toolStripMenuItemDeleteMaps.Size = new Size(139, 22);
            this.toolStripMenuItemDeleteMaps.Text = "Delete Maps";
            this.toolStripMenuItemDeleteMaps.Click += new EventHandler(this.ToolStripMenuItemDeleteMaps_Click);
            //
            // contextMenuStripWebsites
            //
            this.contextMenuStripWebsites.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripWebsites.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemAddWebsite,
                this.toolStripMenuItemWebsitesAddFolder});
            this.contextMenuStripWebsites.Name = "contextMenuStripCamera";
            this.contextMenuStripWebsites.Size = new Size(228, 48);
            //
            // toolStripMenuItemAddWebsite
            //
            this.toolStripMenuItemAddWebsite.Name = "toolStripMenuItemAddWebsite";
            this.toolStripMenuItemAddWebsite.Size = new Size(227, 22);
            this.toolStripMenuItemAddWebsite.Text = "Add Website (Not translated)";
            this.toolStripMenuItemAddWebsite.Click += new EventHandler(this.toolStripMenuItemAddWebsite_Click);
            //
            // toolStripMenuItemWebsitesAddFolder
            //
            this.toolStripMenuItemWebsitesAddFolder.Name = "toolStripMenuItemWebsitesAddFolder";
            this.toolStripMenuItemWebsitesAddFolder.Size = new Size(227, 22);
            this.toolStripMenuItemWebsitesAddFolder.Text = "Add Folder (Not Translated)";
            this.toolStripMenuItemWebsitesAddFolder.Click += new EventHandler(this.toolStripMenuItemWebsitesAddFolder_Click);
            //
            // contextMenuStripWebsite
            //
            this.contextMenuStripWebsite.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripWebsite.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemConfigureWebsite,
                this.toolStripMenuItemDeleteWebsite});
            this.contextMenuStripWebsite.Name = "contextMenuStripCamera";
            this.contextMenuStripWebsite.Size = new Size(259, 48);
            //
            // toolStripMenuItemConfigureWebsite
            //
            this.toolStripMenuItemConfigureWebsite.Name = "toolStripMenuItemConfigureWebsite";
            this.toolStripMenuItemConfigureWebsite.Size = new Size(258, 22);
            this.toolStripMenuItemConfigureWebsite.Text = "Configure Website (Not translated)";
            this.toolStripMenuItemConfigureWebsite.Click += new EventHandler(this.toolStripMenuItemConfigureWebsite_Click);
            //
            // toolStripMenuItemDeleteWebsite
            //
            this.toolStripMenuItemDeleteWebsite.Name = "toolStripMenuItemDeleteWebsite";
            this.toolStripMenuItemDeleteWebsite.Size = new Size(258, 22);
            this.toolStripMenuItemDeleteWebsite.Text = "Delete Website (Not translated)";
            this.toolStripMenuItemDeleteWebsite.Click += new EventHandler(this.toolStripMenuItemDeleteWebsite_Click);
            //
            // contextMenuStripWebsiteFolder
            //
            this.contextMenuStripWebsiteFolder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripWebsiteFolder.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemWebsiteFolderAddWebsite,
                this.toolStripMenuItemWebsiteFolderAddFolder,
                this.toolStripSeparator2,
                this.toolStripMenuItemWebsiteFolderDeleteFolder,
                this.toolStripMenuItemWebsiteFolderRenameFolder});
            this.contextMenuStripWebsiteFolder.Name = "contextMenuStripCamera";
            this.contextMenuStripWebsiteFolder.Size = new Size(240, 98);
            //
            // toolStripMenuItemWebsiteFolderAddWebsite
            //
            this.toolStripMenuItemWebsiteFolderAddWebsite.Name = "toolStripMenuItemWebsiteFolderAddWebsite";
            this.toolStripMenuItemWebsiteFolderAddWebsite.Size = new Size(239, 22);
            this.toolStripMenuItemWebsiteFolderAddWebsite.Text = "Add Website (Not translated)";
            this.toolStripMenuItemWebsiteFolderAddWebsite.Click += new EventHandler(this.toolStripMenuItemAddWebsite_Click);
            //
            // toolStripMenuItemWebsiteFolderAddFolder
            //
            this.toolStripMenuItemWebsiteFolderAddFolder.Name = "toolStripMenuItemWebsiteFolderAddFolder";
            this.toolStripMenuItemWebsiteFolderAddFolder.Size = new Size(239, 22);
            this.toolStripMenuItemWebsiteFolderAddFolder.Text = "Add Folder (Not translated)";
            this.toolStripMenuItemWebsiteFolderAddFolder.Click += new EventHandler(this.toolStripMenuItemWebsitesAddFolder_Click);
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(236, 6);
            //
            // toolStripMenuItemWebsiteFolderDeleteFolder
            //
            this.toolStripMenuItemWebsiteFolderDeleteFolder.Name = "toolStripMenuItemWebsiteFolderDeleteFolder";
            this.toolStripMenuItemWebsiteFolderDeleteFolder.Size = new Size(239, 22);
            this.toolStripMenuItemWebsiteFolderDeleteFolder.Text = "Delete Folder (Not translated)";
            this.toolStripMenuItemWebsiteFolderDeleteFolder.Click += new EventHandler(this.toolStripMenuItemWebsiteFolderDeleteFolder_Click);
            //
            // toolStripMenuItemWebsiteFolderRenameFolder
            //
            this.toolStripMenuItemWebsiteFolderRenameFolder.Name = "toolStripMenuItemWebsiteFolderRenameFolder";
            this.toolStripMenuItemWebsiteFolderRenameFolder.Size = new Size(239, 22);
            this.toolStripMenuItemWebsiteFolderRenameFolder.Text = "Rename Folder (Not translated)";
            this.toolStripMenuItemWebsiteFolderRenameFolder.Click += new EventHandler(this.toolStripMenuItemWebsiteFolderRenameFolder_Click);
            //
            // contextMenuStripFoldersMultiSelect
            //
            this.contextMenuStripFoldersMultiSelect.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripFoldersMultiSelect.Items.AddRange(new ToolStripItem[] {
                this.deviceFoldersToolStripMenuItemDelete,
                this.mapsFoldersToolStripMenuItemDelete,
                this.websiteFoldersToolStripMenuItemDelete,
                this.accessControlPanelFoldersToolStripMenuItemDelete,
                this.logicalViewFoldersToolStripMenuItemDelete});
            this.contextMenuStripFoldersMultiSelect.Name = "contextMenuStripFoldersMultiSelect";
            this.contextMenuStripFoldersMultiSelect.Size = new Size(149, 114);
            //
            // deviceFoldersToolStripMenuItemDelete
            //
            this.deviceFoldersToolStripMenuItemDelete.Name = "deviceFoldersToolStripMenuItemDelete";
            this.deviceFoldersToolStripMenuItemDelete.Size = new Size(148, 22);
            this.deviceFoldersToolStripMenuItemDelete.Text = "Delete Folders";
            this.deviceFoldersToolStripMenuItemDelete.Click += new EventHandler(this.deviceFoldersToolStripMenuItemDelete_Click);
            //
            // mapsFoldersToolStripMenuItemDelete
            //
            this.mapsFoldersToolStripMenuItemDelete.Name = "mapsFoldersToolStripMenuItemDelete";
            this.mapsFoldersToolStripMenuItemDelete.Size = new Size(148, 22);
            this.mapsFoldersToolStripMenuItemDelete.Text = "Delete Folders";
            this.mapsFoldersToolStripMenuItemDelete.Click += new EventHandler(this.mapsFoldersToolStripMenuItemDelete_Click);
            //
            // websiteFoldersToolStripMenuItemDelete
            //
            this.websiteFoldersToolStripMenuItemDelete.Name = "websiteFoldersToolStripMenuItemDelete";
            this.websiteFoldersToolStripMenuItemDelete.Size = new Size(148, 22);
            this.websiteFoldersToolStripMenuItemDelete.Text = "Delete Folders";
            this.websiteFoldersToolStripMenuItemDelete.Click += new EventHandler(this.websiteFoldersToolStripMenuItemDelete_Click);
            //
            // accessControlPanelFoldersToolStripMenuItemDelete
            //
            this.accessControlPanelFoldersToolStripMenuItemDelete.Name = "accessControlPanelFoldersToolStripMenuItemDelete";
            this.accessControlPanelFoldersToolStripMenuItemDelete.Size = new Size(148, 22);
            this.accessControlPanelFoldersToolStripMenuItemDelete.Text = "Delete Folders";
            this.accessControlPanelFoldersToolStripMenuItemDelete.Click += new EventHandler(this.accessControlPanelFoldersToolStripMenuItemDelete_Click);
            //
            // logicalViewFoldersToolStripMenuItemDelete
            //
            this.logicalViewFoldersToolStripMenuItemDelete.Name = "logicalViewFoldersToolStripMenuItemDelete";
            this.logicalViewFoldersToolStripMenuItemDelete.Size = new Size(148, 22);
            this.logicalViewFoldersToolStripMenuItemDelete.Text = "Delete Folders";
            this.logicalViewFoldersToolStripMenuItemDelete.Click += new EventHandler(this.logicalViewFoldersToolStripMenuItemDelete_Click);
            //
            // contextMenuStripAcessControlOffline
            //
            this.contextMenuStripAcessControlOffline.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAcessControlOffline.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemAcessPanelConnect,
                this.toolStripSeparator13,
                this.toolStripMenuItemAcessPanelDelete,
                this.toolStripMenuItemAcessPanelRename,
                this.toolStripSeparator14,
                this.toolStripMenuItemAcessPanelProperties});
            this.contextMenuStripAcessControlOffline.Name = "contextMenuStripDevice";
            this.contextMenuStripAcessControlOffline.Size = new Size(128, 104);
            //
            // toolStripMenuItemAcessPanelConnect
            //
            this.toolStripMenuItemAcessPanelConnect.Name = "toolStripMenuItemAcessPanelConnect";
            this.toolStripMenuItemAcessPanelConnect.Size = new Size(127, 22);
            this.toolStripMenuItemAcessPanelConnect.Text = "Connect";
            this.toolStripMenuItemAcessPanelConnect.Click += new EventHandler(this.toolStripMenuItemAcessPanelConnect_Click);
            //
            // toolStripSeparator13
            //
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new Size(124, 6);
            //
            // toolStripMenuItemAcessPanelDelete
            //
            this.toolStripMenuItemAcessPanelDelete.Name = "toolStripMenuItemAcessPanelDelete";
            this.toolStripMenuItemAcessPanelDelete.Size = new Size(127, 22);
            this.toolStripMenuItemAcessPanelDelete.Text = "Delete";
            this.toolStripMenuItemAcessPanelDelete.Click += new EventHandler(this.accessControlPanelToolStripMenuItemDelete_Click);
            //
            // toolStripMenuItemAcessPanelRename
            //
            this.toolStripMenuItemAcessPanelRename.Name = "toolStripMenuItemAcessPanelRename";
            this.toolStripMenuItemAcessPanelRename.Size = new Size(127, 22);
            this.toolStripMenuItemAcessPanelRename.Text = "Rename";
            this.toolStripMenuItemAcessPanelRename.Click += new EventHandler(this.accessControlPanelToolStripMenuItemRename_Click);
            //
            // toolStripSeparator14
            //
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new Size(124, 6);
            //
            // toolStripMenuItemAcessPanelProperties
            //
            this.toolStripMenuItemAcessPanelProperties.Name = "toolStripMenuItemAcessPanelProperties";
            this.toolStripMenuItemAcessPanelProperties.Size = new Size(127, 22);
            this.toolStripMenuItemAcessPanelProperties.Text = "Properties";
            this.toolStripMenuItemAcessPanelProperties.Click += new EventHandler(this.accessControlPanelToolStripMenuItemProperties_Click);
            //
            // accessControlDoorToolStripMenuItemOpen
            //
            this.accessControlDoorToolStripMenuItemOpen.Name = "accessControlDoorToolStripMenuItemOpen";
            this.accessControlDoorToolStripMenuItemOpen.Size = new Size(161, 22);
            this.accessControlDoorToolStripMenuItemOpen.Text = "Open";
            this.accessControlDoorToolStripMenuItemOpen.ToolTipText = "Open by unlocking momentarily";
            this.accessControlDoorToolStripMenuItemOpen.Click += new EventHandler(this.accessControlDoorToolStripMenuItemOpen_Click);
            //
            // contextMenuStripAccessControlDoor
            //
            this.contextMenuStripAccessControlDoor.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAccessControlDoor.Items.AddRange(new ToolStripItem[] {
                this.accessControlDoorToolStripMenuItemOpen,
                this.toolStripSeparator6,
                this.accessControlDoorToolStripMenuItemUnlock,
                this.accessControlDoorToolStripMenuItemReinstate,
                this.accessControlDoorToolStripMenuItemLockOut,
                this.accessControlDoorToolStripMenuItemSecure,
                this.toolStripSeparator10,
                this.doorRecentActivityToolStripMenuItem});
            this.contextMenuStripAccessControlDoor.Name = "contextMenuStripAccessControlDoor";
            this.contextMenuStripAccessControlDoor.Size = new Size(162, 148);
            //
            // toolStripSeparator6
            //
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(158, 6);
            //
            // accessControlDoorToolStripMenuItemUnlock
            //
            this.accessControlDoorToolStripMenuItemUnlock.Name = "accessControlDoorToolStripMenuItemUnlock";
            this.accessControlDoorToolStripMenuItemUnlock.Size = new Size(161, 22);
            this.accessControlDoorToolStripMenuItemUnlock.Text = "Unlock";
            this.accessControlDoorToolStripMenuItemUnlock.Click += new EventHandler(this.accessControlDoorToolStripMenuItemUnlock_Click);
            //
            // accessControlDoorToolStripMenuItemReinstate
            //
            this.accessControlDoorToolStripMenuItemReinstate.Name = "accessControlDoorToolStripMenuItemReinstate";
            this.accessControlDoorToolStripMenuItemReinstate.Size = new Size(161, 22);
            this.accessControlDoorToolStripMenuItemReinstate.Text = "Reinstate";
            this.accessControlDoorToolStripMenuItemReinstate.Click += new EventHandler(this.accessControlDoorToolStripMenuItemReinstate_Click);
            //
            // accessControlDoorToolStripMenuItemLockOut
            //
            this.accessControlDoorToolStripMenuItemLockOut.Name = "accessControlDoorToolStripMenuItemLockOut";
            this.accessControlDoorToolStripMenuItemLockOut.Size = new Size(161, 22);
            this.accessControlDoorToolStripMenuItemLockOut.Text = "Lockout";
            this.accessControlDoorToolStripMenuItemLockOut.Click += new EventHandler(this.accessControlDoorToolStripMenuItemLockOut_Click);
            //
            // accessControlDoorToolStripMenuItemSecure
            //
            this.accessControlDoorToolStripMenuItemSecure.Name = "accessControlDoorToolStripMenuItemSecure";
            this.accessControlDoorToolStripMenuItemSecure.Size = new Size(161, 22);
            this.accessControlDoorToolStripMenuItemSecure.Text = "Secure";
            this.accessControlDoorToolStripMenuItemSecure.Click += new EventHandler(this.accessControlDoorToolStripMenuItemSecure_Click);
            //
            // toolStripSeparator10
            //
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new Size(158, 6);
            //
            // doorRecentActivityToolStripMenuItem
            //
            this.doorRecentActivityToolStripMenuItem.Name = "doorRecentActivityToolStripMenuItem";
            this.doorRecentActivityToolStripMenuItem.Size = new Size(161, 22);
            this.doorRecentActivityToolStripMenuItem.Text = "Recent Activities";
            this.doorRecentActivityToolStripMenuItem.Click += new EventHandler(this.doorRecentActivityToolStripMenuItem_Click);
            //
            // accessControlPanelToolStripMenuItemProperties
            //
            this.accessControlPanelToolStripMenuItemProperties.Name = "accessControlPanelToolStripMenuItemProperties";
            this.accessControlPanelToolStripMenuItemProperties.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemProperties.Text = "Properties...";
            this.accessControlPanelToolStripMenuItemProperties.Click += new EventHandler(this.accessControlPanelToolStripMenuItemProperties_Click);
            //
            // accessControlPanelToolStripMenuItemConfigure
            //
            this.accessControlPanelToolStripMenuItemConfigure.Name = "accessControlPanelToolStripMenuItemConfigure";
            this.accessControlPanelToolStripMenuItemConfigure.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemConfigure.Text = "Configure...";
            this.accessControlPanelToolStripMenuItemConfigure.Click += new EventHandler(this.accessControlPanelToolStripMenuItemConfigure_Click);
            //
            // toolStripMenuItem7
            //
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new Size(170, 6);
            //
            // accessControlPanelToolStripMenuItemDelete
            //
            this.accessControlPanelToolStripMenuItemDelete.Name = "accessControlPanelToolStripMenuItemDelete";
            this.accessControlPanelToolStripMenuItemDelete.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemDelete.Text = "Delete";
            this.accessControlPanelToolStripMenuItemDelete.Click += new EventHandler(this.accessControlPanelToolStripMenuItemDelete_Click);
            //
            // accessControlPanelToolStripMenuItemRename
            //
            this.accessControlPanelToolStripMenuItemRename.Name = "accessControlPanelToolStripMenuItemRename";
            this.accessControlPanelToolStripMenuItemRename.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemRename.Text = "Rename";
            this.accessControlPanelToolStripMenuItemRename.Click += new EventHandler(this.accessControlPanelToolStripMenuItemRename_Click);
            //
            // contextMenuStripAccessControlPanel
            //
            this.contextMenuStripAccessControlPanel.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAccessControlPanel.Items.AddRange(new ToolStripItem[] {
                this.accessControlPanelToolStripMenuItemConfigure,
                this.accessControlpanelToolStripMenuItemRecentActivities,
                this.toolStripMenuItem7,
                this.accessControlPanelToolStripMenuItemDelete,
                this.accessControlPanelToolStripMenuItemRename,
                this.toolStripSeparator4,
                this.accessControlPanelToolStripMenuItemReinstateAllDoors,
                this.accessControlPanelToolStripMenuItemLockoutAllDoors,
                this.accessControlPanelToolStripMenuItemUnlockAllDoors,
                this.toolStripSeparator12,
                this.accessControlPanelToolStripMenuItemProperties});
            this.contextMenuStripAccessControlPanel.Name = "contextMenuStripAccessControlPanel";
            this.contextMenuStripAccessControlPanel.Size = new Size(174, 198);
            //
            // accessControlpanelToolStripMenuItemRecentActivities
            //
            this.accessControlpanelToolStripMenuItemRecentActivities.Name = "accessControlpanelToolStripMenuItemRecentActivities";
            this.accessControlpanelToolStripMenuItemRecentActivities.Size = new Size(173, 22);
            this.accessControlpanelToolStripMenuItemRecentActivities.Text = "Recent Activities";
            this.accessControlpanelToolStripMenuItemRecentActivities.Click += new EventHandler(this.accessControlpanelToolStripMenuItemRecentActivities_Click);
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(170, 6);
            //
            // accessControlPanelToolStripMenuItemReinstateAllDoors
            //
            this.accessControlPanelToolStripMenuItemReinstateAllDoors.Name = "accessControlPanelToolStripMenuItemReinstateAllDoors";
            this.accessControlPanelToolStripMenuItemReinstateAllDoors.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemReinstateAllDoors.Text = "Reinstate All Doors";
            this.accessControlPanelToolStripMenuItemReinstateAllDoors.Click += new EventHandler(this.accessControlPanelToolStripMenuItemReinstateAllDoors_Click);
            //
            // accessControlPanelToolStripMenuItemLockoutAllDoors
            //
            this.accessControlPanelToolStripMenuItemLockoutAllDoors.Name = "accessControlPanelToolStripMenuItemLockoutAllDoors";
            this.accessControlPanelToolStripMenuItemLockoutAllDoors.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemLockoutAllDoors.Text = "Lockout All Doors";
            this.accessControlPanelToolStripMenuItemLockoutAllDoors.Click += new EventHandler(this.accessControlPanelToolStripMenuItemLockOutAllDoors_Click);
            //
            // accessControlPanelToolStripMenuItemUnlockAllDoors
            //
            this.accessControlPanelToolStripMenuItemUnlockAllDoors.Name = "accessControlPanelToolStripMenuItemUnlockAllDoors";
            this.accessControlPanelToolStripMenuItemUnlockAllDoors.Size = new Size(173, 22);
            this.accessControlPanelToolStripMenuItemUnlockAllDoors.Text = "Unlock All Doors";
            this.accessControlPanelToolStripMenuItemUnlockAllDoors.Click += new EventHandler(this.accessControlPanelToolStripMenuItemUnlockAllDoors_Click);
            //
            // toolStripSeparator12
            //
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new Size(170, 6);
            //
            // accessControlPanelFolderToolStripMenuItemAddPanel
            //
            this.accessControlPanelFolderToolStripMenuItemAddPanel.DropDownItems.AddRange(new ToolStripItem[] {
                this.accessControlPanelFolderToolStripMenuItemAddPanelManually,
                this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery});
            this.accessControlPanelFolderToolStripMenuItemAddPanel.Name = "accessControlPanelFolderToolStripMenuItemAddPanel";
            this.accessControlPanelFolderToolStripMenuItemAddPanel.Size = new Size(132, 22);
            this.accessControlPanelFolderToolStripMenuItemAddPanel.Text = "Add Panel";
            //
            // accessControlPanelFolderToolStripMenuItemAddPanelManually
            //
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually.Name = "accessControlPanelFolderToolStripMenuItemAddPanelManually";
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually.Size = new Size(203, 22);
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually.Text = "Add Manually...";
            this.accessControlPanelFolderToolStripMenuItemAddPanelManually.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemAddPanelManually_Click);
            //
            // accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery
            //
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery.Name = "accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery";
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery.Size = new Size(203, 22);
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery.Text = "Add via Discovery Tool...";
            this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemAddPanelViaDiscovery_Click);
            //
            // accessControlPanelFolderToolStripMenuItemAddFolder
            //
            this.accessControlPanelFolderToolStripMenuItemAddFolder.Name = "accessControlPanelFolderToolStripMenuItemAddFolder";
            this.accessControlPanelFolderToolStripMenuItemAddFolder.Size = new Size(132, 22);
            this.accessControlPanelFolderToolStripMenuItemAddFolder.Text = "Add Folder";
            this.accessControlPanelFolderToolStripMenuItemAddFolder.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemAddFolder_Click);
            //
            // toolStripMenuItem8
            //
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new Size(129, 6);
            //
            // accessControlPanelFolderToolStripMenuItemDelete
            //
            this.accessControlPanelFolderToolStripMenuItemDelete.Name = "accessControlPanelFolderToolStripMenuItemDelete";
            this.accessControlPanelFolderToolStripMenuItemDelete.Size = new Size(132, 22);
            this.accessControlPanelFolderToolStripMenuItemDelete.Text = "Delete";
            this.accessControlPanelFolderToolStripMenuItemDelete.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemDelete_Click);
            //
            // accessControlPanelFolderToolStripMenuItemRename
            //
            this.accessControlPanelFolderToolStripMenuItemRename.Name = "accessControlPanelFolderToolStripMenuItemRename";
            this.accessControlPanelFolderToolStripMenuItemRename.Size = new Size(132, 22);
            this.accessControlPanelFolderToolStripMenuItemRename.Text = "Rename";
            this.accessControlPanelFolderToolStripMenuItemRename.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemRename_Click);
            //
            // contextMenuStripAccessControlPanelFolder
            //
            this.contextMenuStripAccessControlPanelFolder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAccessControlPanelFolder.Items.AddRange(new ToolStripItem[] {
                this.accessControlPanelFolderToolStripMenuItemAddPanel,
                this.accessControlPanelFolderToolStripMenuItemAddFolder,
                this.toolStripMenuItem8,
                this.accessControlPanelFolderToolStripMenuItemDelete,
                this.accessControlPanelFolderToolStripMenuItemRename,
                this.toolStripSeparator1,
                this.accessControlPanelFolderToolStripMenuItemReinstateAll,
                this.accessControlPanelFolderToolStripMenuItemLockoutAll});
            this.contextMenuStripAccessControlPanelFolder.Name = "contextMenuStripAccessControlPanelFolder";
            this.contextMenuStripAccessControlPanelFolder.Size = new Size(133, 98);
            //
            // accessControlPanelFolderToolStripMenuItemLockoutAll
            //
            this.accessControlPanelFolderToolStripMenuItemLockoutAll.Name = "accessControlPanelFolderToolStripMenuItemLockoutAll";
            this.accessControlPanelFolderToolStripMenuItemLockoutAll.Size = new Size(173, 22);
            this.accessControlPanelFolderToolStripMenuItemLockoutAll.Text = "Lockout All Doors";
            this.accessControlPanelFolderToolStripMenuItemLockoutAll.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemLockoutAll_Click);
            //
            // accessControlPanelFolderToolStripMenuItemReinstateAll
            //
            this.accessControlPanelFolderToolStripMenuItemReinstateAll.Name = "accessControlPanelFolderToolStripMenuItemReinstateAll";
            this.accessControlPanelFolderToolStripMenuItemReinstateAll.Size = new Size(173, 22);
            this.accessControlPanelFolderToolStripMenuItemReinstateAll.Text = "Reinstate All Doors";
            this.accessControlPanelFolderToolStripMenuItemReinstateAll.Click += new EventHandler(this.accessControlPanelFolderToolStripMenuItemReinstateAll_Click);
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(170, 6);
            //
            // accessControlPanelsToolStripMenuItemAddFolder
            //
            this.accessControlPanelsToolStripMenuItemAddFolder.Name = "accessControlPanelsToolStripMenuItemAddFolder";
            this.accessControlPanelsToolStripMenuItemAddFolder.Size = new Size(159, 22);
            this.accessControlPanelsToolStripMenuItemAddFolder.Text = "Add Folder";
            this.accessControlPanelsToolStripMenuItemAddFolder.Click += new EventHandler(this.accessControlPanelsToolStripMenuItemAddFolder_Click);
            //
            // accessControlPanelsToolStripMenuItemAddPanel
            //
            this.accessControlPanelsToolStripMenuItemAddPanel.DropDownItems.AddRange(new ToolStripItem[] {
                this.accessControlPanelsToolStripMenuItemAddPanelManually,
                this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool});
            this.accessControlPanelsToolStripMenuItemAddPanel.Name = "accessControlPanelsToolStripMenuItemAddPanel";
            this.accessControlPanelsToolStripMenuItemAddPanel.Size = new Size(159, 22);
            this.accessControlPanelsToolStripMenuItemAddPanel.Text = "Add Panel";
            //
            // accessControlPanelsToolStripMenuItemAddPanelManually
            //
            this.accessControlPanelsToolStripMenuItemAddPanelManually.Name = "accessControlPanelsToolStripMenuItemAddPanelManually";
            this.accessControlPanelsToolStripMenuItemAddPanelManually.Size = new Size(203, 22);
            this.accessControlPanelsToolStripMenuItemAddPanelManually.Text = "Add Manually...";
            this.accessControlPanelsToolStripMenuItemAddPanelManually.Click += new EventHandler(this.accessControlPanelsToolStripMenuItemAddPanelManually_Click);
            //
            // accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool
            //
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool.Name = "accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool";
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool.Size = new Size(203, 22);
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool.Text = "Add via Discovery Tool...";
            this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool.Click += new EventHandler(this.accessControlPanelsToolStripMenuItemAddPanelViaDiscoveryTool_Click);
            //
            // contextMenuStripAccessControlPanels
            //
            this.contextMenuStripAccessControlPanels.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAccessControlPanels.Items.AddRange(new ToolStripItem[] {
                this.accessControlPanelsToolStripMenuItemAddPanel,
                this.accessControlPanelsToolStripMenuItemAddFolder,
                this.toolStripSeparator15,
                this.accessControlPanelsToolStripMenuItemGlobalLockout,
                this.accessControlPanelsToolStripMenuItemGlobalReinstate});
            this.contextMenuStripAccessControlPanels.Name = "contextMenuStripAccessControlPanel";
            this.contextMenuStripAccessControlPanels.Size = new Size(160, 98);
            //
            // toolStripSeparator15
            //
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new Size(156, 6);
            //
            // accessControlPanelsToolStripMenuItemGlobalLockout
            //
            this.accessControlPanelsToolStripMenuItemGlobalLockout.Name = "accessControlPanelsToolStripMenuItemGlobalLockout";
            this.accessControlPanelsToolStripMenuItemGlobalLockout.Size = new Size(159, 22);
            this.accessControlPanelsToolStripMenuItemGlobalLockout.Text = "Global Lockout";
            this.accessControlPanelsToolStripMenuItemGlobalLockout.Click += new EventHandler(this.accessControlPanelsToolStripMenuItemGlocalLockout_Click);
            //
            // accessControlPanelsToolStripMenuItemGlobalReinstate
            //
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.Name = "accessControlPanelsToolStripMenuItemGlobalReinstate";
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.Size = new Size(159, 22);
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.Text = "Global Reinstate";
            this.accessControlPanelsToolStripMenuItemGlobalReinstate.Click += new EventHandler(this.accessControlPanelsToolStripMenuItemGlobalReinstate_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRunCameraCheck
            //
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Name = "toolStripMenuItemDeviceOnlineDvrRunCameraCheck";
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Text = "Run Camera Check";
            this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck.Click += new EventHandler(this.runCameraCheckToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRunDeviceReport
            //
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Name = "toolStripMenuItemDeviceOnlineDvrRunDeviceReport";
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Text = "Run Device Report";
            this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport.Click += new EventHandler(this.runDeviceReportToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis
            //
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Name = "toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis";
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Text = "Run Disk Analysis";
            this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis.Click += new EventHandler(this.diskAnalysisToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics
            //
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Name = "toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics";
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Text = "Run Health Diagnostics";
            this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics.Click += new EventHandler(this.showDiagnosticsToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics
            //
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Name = "toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics";
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Text = "Run Network Statistics";
            this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics.Click += new EventHandler(this.toolStripMenuItemDeviceNetworkStatistics_Click);
            //
            // toolStripMenuItemOnlieDvrTriggerOutputs
            //
            this.toolStripMenuItemOnlieDvrTriggerOutputs.Name = "toolStripMenuItemOnlieDvrTriggerOutputs";
            this.toolStripMenuItemOnlieDvrTriggerOutputs.Size = new Size(205, 22);
            this.toolStripMenuItemOnlieDvrTriggerOutputs.Text = "Trigger Outputs";
            this.toolStripMenuItemOnlieDvrTriggerOutputs.Click += new EventHandler(this.triggerAlarmOutputsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceSearchDvr
            //
            this.toolStripSeparatorDeviceSearchDvr.Name = "toolStripSeparatorDeviceSearchDvr";
            this.toolStripSeparatorDeviceSearchDvr.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineDvrSearch
            //
            this.toolStripMenuItemDeviceOnlineDvrSearch.Name = "toolStripMenuItemDeviceOnlineDvrSearch";
            this.toolStripMenuItemDeviceOnlineDvrSearch.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrSearch.Text = "Search";
            this.toolStripMenuItemDeviceOnlineDvrSearch.Click += new EventHandler(this.searchDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorConfigureDeviceDvr
            //
            this.toolStripSeparatorConfigureDeviceDvr.Name = "toolStripSeparatorConfigureDeviceDvr";
            this.toolStripSeparatorConfigureDeviceDvr.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineDvrExportVideo
            //
            this.toolStripMenuItemDeviceOnlineDvrExportVideo.Name = "toolStripMenuItemDeviceOnlineDvrExportVideo";
            this.toolStripMenuItemDeviceOnlineDvrExportVideo.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrExportVideo.Text = "Export Video";
            this.toolStripMenuItemDeviceOnlineDvrExportVideo.Click += new EventHandler(this.ExportVideoDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrConfigureDevice
            //
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Name = "toolStripMenuItemDeviceOnlineDvrConfigureDevice";
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Text = "Configure Device";
            this.toolStripMenuItemDeviceOnlineDvrConfigureDevice.Click += new EventHandler(this.configureDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrDownloadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Name = "toolStripMenuItemDeviceOnlineDvrDownloadConfiguration";
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Text = "Download Configuration";
            this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration.Click += new EventHandler(this.downloadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrUploadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Name = "toolStripMenuItemDeviceOnlineDvrUploadConfiguration";
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Text = "Upload Configuration";
            this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration.Click += new EventHandler(this.uploadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrUploadFirmware
            //
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Name = "toolStripMenuItemDeviceOnlineDvrUploadFirmware";
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Text = "Upload Firmware";
            this.toolStripMenuItemDeviceOnlineDvrUploadFirmware.Click += new EventHandler(this.uploadFirmwareToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRebootDevice
            //
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice.Name = "toolStripMenuItemDeviceOnlineDvrRebootDevice";
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice.Text = "Reboot Device";
            this.toolStripMenuItemDeviceOnlineDvrRebootDevice.Click += new EventHandler(this.rebootDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults
            //
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Name = "toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults";
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Text = "Restore Factory Defaults";
            this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults.Click += new EventHandler(this.restoreFactoryDefaultsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnline2
            //
            this.toolStripSeparatorDeviceOnline2.Name = "toolStripSeparatorDeviceOnline2";
            this.toolStripSeparatorDeviceOnline2.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineDvrDeleteDevice
            //
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Name = "toolStripMenuItemDeviceOnlineDvrDeleteDevice";
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Text = "Delete Device";
            this.toolStripMenuItemDeviceOnlineDvrDeleteDevice.Click += new EventHandler(this.deleteDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineDvrRenameDevice
            //
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice.Name = "toolStripMenuItemDeviceOnlineDvrRenameDevice";
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice.Text = "Rename Device";
            this.toolStripMenuItemDeviceOnlineDvrRenameDevice.Click += new EventHandler(this.renameDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnline3
            //
            this.toolStripSeparatorDeviceOnline3.Name = "toolStripSeparatorDeviceOnline3";
            this.toolStripSeparatorDeviceOnline3.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineDvrProperties
            //
            this.toolStripMenuItemDeviceOnlineDvrProperties.Name = "toolStripMenuItemDeviceOnlineDvrProperties";
            this.toolStripMenuItemDeviceOnlineDvrProperties.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineDvrProperties.Text = "Properties";
            this.toolStripMenuItemDeviceOnlineDvrProperties.Click += new EventHandler(this.propertiesDeviceToolStripMenuItem_Click);
            //
            // contextMenuStripDeviceOnlineDvr
            //
            this.contextMenuStripDeviceOnlineDvr.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDeviceOnlineDvr.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOnlineDvrRunCameraCheck,
                this.toolStripMenuItemDeviceOnlineDvrRunDeviceReport,
                this.toolStripMenuItemDeviceOnlineDvrRunDiskAnalysis,
                this.toolStripMenuItemDeviceOnlineDvrRunHealthDiagnostics,
                this.toolStripMenuItemDeviceOnlineDvrRunNetworkStatistics,
                this.toolStripMenuItemOnlieDvrTriggerOutputs,
                this.toolStripSeparatorDeviceSearchDvr,
                this.toolStripMenuItemDeviceOnlineDvrSearch,
                this.toolStripSeparatorConfigureDeviceDvr,
                this.toolStripMenuItemDeviceOnlineDvrExportVideo,
                this.toolStripMenuItemDeviceOnlineDvrConfigureDevice,
                this.toolStripMenuItemDeviceOnlineDvrDownloadConfiguration,
                this.toolStripMenuItemDeviceOnlineDvrUploadConfiguration,
                this.toolStripMenuItemDeviceOnlineDvrUploadFirmware,
                this.toolStripMenuItemDeviceOnlineDvrRebootDevice,
                this.toolStripMenuItemDeviceOnlineDvrRestoreFactoryDefaults,
                this.toolStripSeparatorDeviceOnline2,
                this.toolStripMenuItemDeviceOnlineDvrDeleteDevice,
                this.toolStripMenuItemDeviceOnlineDvrRenameDevice,
                this.toolStripSeparatorDeviceOnline3,
                this.toolStripMenuItemDeviceOnlineDvrProperties});
            this.contextMenuStripDeviceOnlineDvr.Name = "contextMenuStripDevice";
            this.contextMenuStripDeviceOnlineDvr.Size = new Size(206, 402);
            //
            // toolStripMenuItemDeviceOnlineNvrRunCameraCheck
            //
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Name = "toolStripMenuItemDeviceOnlineNvrRunCameraCheck";
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Text = "Run Camera Check";
            this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck.Click += new EventHandler(this.runCameraCheckToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRunDeviceReport
            //
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Name = "toolStripMenuItemDeviceOnlineNvrRunDeviceReport";
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Text = "Run Device Report";
            this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport.Click += new EventHandler(this.runDeviceReportToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis
            //
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Name = "toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis";
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Text = "Run Disk Analysis";
            this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis.Click += new EventHandler(this.diskAnalysisToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics
            //
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Name = "toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics";
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Text = "Run Health Diagnostics";
            this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics.Click += new EventHandler(this.showDiagnosticsToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrTriggerOutputs
            //
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Name = "toolStripMenuItemDeviceOnlineNvrTriggerOutputs";
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Text = "Trigger Outputs";
            this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs.Click += new EventHandler(this.triggerAlarmOutputsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineNvr1
            //
            this.toolStripSeparatorDeviceOnlineNvr1.Name = "toolStripSeparatorDeviceOnlineNvr1";
            this.toolStripSeparatorDeviceOnlineNvr1.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineNvrAddIpCameras
            //
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually,
                this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList});
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Name = "toolStripMenuItemDeviceOnlineNvrAddIpCameras";
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCameras.Text = "Add IP Cameras";
            //
            // toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually
            //
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually.Name = "toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually";
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually.Text = "Add Manually";
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasManually.Click += new EventHandler(this.addIpCamerasManuallyToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList
            //
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList.Name = "toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList";
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList.Text = "Add via Discovery Tool";
            this.toolStripMenuItemDeviceOnlineNvrAddIpCamerasFromList.Click += new EventHandler(this.addIpCamerasFromListToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrAddEncoder
            //
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Name = "toolStripMenuItemDeviceOnlineNvrAddEncoder";
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Text = "Add Encoder";
            this.toolStripMenuItemDeviceOnlineNvrAddEncoder.Click += new EventHandler(this.addEncoderToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrDeleteIpCameras
            //
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Name = "toolStripMenuItemDeviceOnlineNvrDeleteIpCameras";
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Text = "Delete IP Cameras";
            this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras.Click += new EventHandler(this.deleteCamerasToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceSearchNvr
            //
            this.toolStripSeparatorDeviceSearchNvr.Name = "toolStripSeparatorDeviceSearchNvr";
            this.toolStripSeparatorDeviceSearchNvr.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineNvrSearch
            //
            this.toolStripMenuItemDeviceOnlineNvrSearch.Name = "toolStripMenuItemDeviceOnlineNvrSearch";
            this.toolStripMenuItemDeviceOnlineNvrSearch.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrSearch.Text = "Search";
            this.toolStripMenuItemDeviceOnlineNvrSearch.Click += new EventHandler(this.searchDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorConfigureDeviceNvr
            //
            this.toolStripSeparatorConfigureDeviceNvr.Name = "toolStripSeparatorConfigureDeviceNvr";
            this.toolStripSeparatorConfigureDeviceNvr.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineNvrExportVideo
            //
            this.toolStripMenuItemDeviceOnlineNvrExportVideo.Name = "toolStripMenuItemDeviceOnlineNvrExportVideo";
            this.toolStripMenuItemDeviceOnlineNvrExportVideo.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrExportVideo.Text = "Export Video";
            this.toolStripMenuItemDeviceOnlineNvrExportVideo.Click += new EventHandler(this.ExportVideoDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrConfigureDevice
            //
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Name = "toolStripMenuItemDeviceOnlineNvrConfigureDevice";
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Text = "Configure Device";
            this.toolStripMenuItemDeviceOnlineNvrConfigureDevice.Click += new EventHandler(this.configureDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrDownloadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Name = "toolStripMenuItemDeviceOnlineNvrDownloadConfiguration";
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Text = "Download Configuration";
            this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration.Click += new EventHandler(this.downloadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrUploadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Name = "toolStripMenuItemDeviceOnlineNvrUploadConfiguration";
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Text = "Upload Configuration";
            this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration.Click += new EventHandler(this.uploadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrUploadFirmware
            //
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Name = "toolStripMenuItemDeviceOnlineNvrUploadFirmware";
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Text = "Upload Firmware";
            this.toolStripMenuItemDeviceOnlineNvrUploadFirmware.Click += new EventHandler(this.uploadFirmwareNvrToolStripMenuItem1_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRebootDevice
            //
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice.Name = "toolStripMenuItemDeviceOnlineNvrRebootDevice";
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice.Text = "Reboot Device";
            this.toolStripMenuItemDeviceOnlineNvrRebootDevice.Click += new EventHandler(this.rebootDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults
            //
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Name = "toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults";
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Text = "Restore Factory Defaults";
            this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults.Click += new EventHandler(this.restoreFactoryDefaultsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineNvr3
            //
            this.toolStripSeparatorDeviceOnlineNvr3.Name = "toolStripSeparatorDeviceOnlineNvr3";
            this.toolStripSeparatorDeviceOnlineNvr3.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineNvrDeleteDevice
            //
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Name = "toolStripMenuItemDeviceOnlineNvrDeleteDevice";
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Text = "Delete Device";
            this.toolStripMenuItemDeviceOnlineNvrDeleteDevice.Click += new EventHandler(this.deleteDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineNvrRenameDevice
            //
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice.Name = "toolStripMenuItemDeviceOnlineNvrRenameDevice";
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice.Text = "Rename Device";
            this.toolStripMenuItemDeviceOnlineNvrRenameDevice.Click += new EventHandler(this.renameDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineNvr4
            //
            this.toolStripSeparatorDeviceOnlineNvr4.Name = "toolStripSeparatorDeviceOnlineNvr4";
            this.toolStripSeparatorDeviceOnlineNvr4.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineNvrProperties
            //
            this.toolStripMenuItemDeviceOnlineNvrProperties.Name = "toolStripMenuItemDeviceOnlineNvrProperties";
            this.toolStripMenuItemDeviceOnlineNvrProperties.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineNvrProperties.Text = "Properties";
            this.toolStripMenuItemDeviceOnlineNvrProperties.Click += new EventHandler(this.propertiesDeviceToolStripMenuItem_Click);
            //
            // contextMenuStripDeviceOnlineNvr
            //
            this.contextMenuStripDeviceOnlineNvr.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDeviceOnlineNvr.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOnlineNvrRunCameraCheck,
                this.toolStripMenuItemDeviceOnlineNvrRunDeviceReport,
                this.toolStripMenuItemDeviceOnlineNvrRunDiskAnalysis,
                this.toolStripMenuItemDeviceOnlineNvrRunHealthDiagnostics,
                this.toolStripMenuItemDeviceOnlineNvrTriggerOutputs,
                this.toolStripSeparatorDeviceOnlineNvr1,
                this.toolStripMenuItemDeviceOnlineNvrAddIpCameras,
                this.toolStripMenuItemDeviceOnlineNvrAddEncoder,
                this.toolStripMenuItemDeviceOnlineNvrDeleteIpCameras,
                this.toolStripSeparatorDeviceSearchNvr,
                this.toolStripMenuItemDeviceOnlineNvrSearch,
                this.toolStripSeparatorConfigureDeviceNvr,
                this.toolStripMenuItemDeviceOnlineNvrExportVideo,
                this.toolStripMenuItemDeviceOnlineNvrConfigureDevice,
                this.toolStripMenuItemDeviceOnlineNvrDownloadConfiguration,
                this.toolStripMenuItemDeviceOnlineNvrUploadConfiguration,
                this.toolStripMenuItemDeviceOnlineNvrUploadFirmware,
                this.toolStripMenuItemDeviceOnlineNvrRebootDevice,
                this.toolStripMenuItemDeviceOnlineNvrRestoreFactoryDefaults,
                this.toolStripSeparatorDeviceOnlineNvr3,
                this.toolStripMenuItemDeviceOnlineNvrDeleteDevice,
                this.toolStripMenuItemDeviceOnlineNvrRenameDevice,
                this.toolStripSeparatorDeviceOnlineNvr4,
                this.toolStripMenuItemDeviceOnlineNvrProperties});
            this.contextMenuStripDeviceOnlineNvr.Name = "contextMenuStripDeviceOnlineNvr";
            this.contextMenuStripDeviceOnlineNvr.Size = new Size(206, 452);
            //
            // toolStripMenuItemDeviceOnlineHybridRunCameraCheck
            //
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Name = "toolStripMenuItemDeviceOnlineHybridRunCameraCheck";
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Text = "Run Camera Check";
            this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck.Click += new EventHandler(this.runCameraCheckToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRunDeviceReport
            //
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Name = "toolStripMenuItemDeviceOnlineHybridRunDeviceReport";
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Text = "Run Device Report";
            this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport.Click += new EventHandler(this.runDeviceReportToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics
            //
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Name = "toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics";
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Text = "Run Health Diagnostics";
            this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics.Click += new EventHandler(this.showDiagnosticsToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics
            //
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Name = "toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics";
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Text = "Run Network Statistics";
            this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics.Click += new EventHandler(this.toolStripMenuItemDeviceNetworkStatistics_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis
            //
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Name = "toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis";
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Text = "Run Disk Analysis";
            this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis.Click += new EventHandler(this.diskAnalysisToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridTriggerOutputs
            //
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Name = "toolStripMenuItemDeviceOnlineHybridTriggerOutputs";
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Text = "Trigger Outputs";
            this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs.Click += new EventHandler(this.triggerAlarmOutputsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineHybrid1
            //
            this.toolStripSeparatorDeviceOnlineHybrid1.Name = "toolStripSeparatorDeviceOnlineHybrid1";
            this.toolStripSeparatorDeviceOnlineHybrid1.Size = new Size(202, 6);
            //
            // toolStripMenuItemManageIpCamera
            //
            this.toolStripMenuItemManageIpCamera.Name = "toolStripMenuItemManageIpCamera";
            this.toolStripMenuItemManageIpCamera.Size = new Size(205, 22);
            this.toolStripMenuItemManageIpCamera.Text = "Manage IP Cameras";
            this.toolStripMenuItemManageIpCamera.Visible = false;
            this.toolStripMenuItemManageIpCamera.Click += new EventHandler(this.toolStripMenuItemManageIpCamera_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridAddIpCameras
            //
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras.DropDownItems.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually,
                this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList});
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Name = "toolStripMenuItemDeviceOnlineHybridAddIpCameras";
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCameras.Text = "Add IP Cameras";
            //
            // toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually
            //
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually.Name = "toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually";
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually.Text = "Add Manually";
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasManually.Click += new EventHandler(this.addIpCamerasManuallyToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList
            //
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList.Name = "toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList";
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList.Size = new Size(194, 22);
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList.Text = "Add via Discovery Tool";
            this.toolStripMenuItemDeviceOnlineHybridAddIpCamerasFromList.Click += new EventHandler(this.addIpCamerasFromListToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHydridAddEncoder
            //
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder.Name = "toolStripMenuItemDeviceOnlineHydridAddEncoder";
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder.Text = "Add Encoder";
            this.toolStripMenuItemDeviceOnlineHydridAddEncoder.Click += new EventHandler(this.addEncoderToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridDeleteIpCameras
            //
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Name = "toolStripMenuItemDeviceOnlineHybridDeleteIpCameras";
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Text = "Delete IP Cameras";
            this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras.Click += new EventHandler(this.deleteCamerasToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceSearchHybrid
            //
            this.toolStripSeparatorDeviceSearchHybrid.Name = "toolStripSeparatorDeviceSearchHybrid";
            this.toolStripSeparatorDeviceSearchHybrid.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineHybridSearch
            //
            this.toolStripMenuItemDeviceOnlineHybridSearch.Name = "toolStripMenuItemDeviceOnlineHybridSearch";
            this.toolStripMenuItemDeviceOnlineHybridSearch.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridSearch.Text = "Search";
            this.toolStripMenuItemDeviceOnlineHybridSearch.Click += new EventHandler(this.searchDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorConfigureDeviceHybrid
            //
            this.toolStripSeparatorConfigureDeviceHybrid.Name = "toolStripSeparatorConfigureDeviceHybrid";
            this.toolStripSeparatorConfigureDeviceHybrid.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineHybridExportVideo
            //
            this.toolStripMenuItemDeviceOnlineHybridExportVideo.Name = "toolStripMenuItemDeviceOnlineHybridExportVideo";
            this.toolStripMenuItemDeviceOnlineHybridExportVideo.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridExportVideo.Text = "Export Video";
            this.toolStripMenuItemDeviceOnlineHybridExportVideo.Click += new EventHandler(this.ExportVideoDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridConfigureDevice
            //
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Name = "toolStripMenuItemDeviceOnlineHybridConfigureDevice";
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Text = "Configure Device";
            this.toolStripMenuItemDeviceOnlineHybridConfigureDevice.Click += new EventHandler(this.configureDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridDownloadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Name = "toolStripMenuItemDeviceOnlineHybridDownloadConfiguration";
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Text = "Download Configuration";
            this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration.Click += new EventHandler(this.downloadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridUploadConfiguration
            //
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Name = "toolStripMenuItemDeviceOnlineHybridUploadConfiguration";
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Text = "Upload Configuration";
            this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration.Click += new EventHandler(this.uploadConfigurationToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridUploadFirmware
            //
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Name = "toolStripMenuItemDeviceOnlineHybridUploadFirmware";
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Text = "Upload Firmware";
            this.toolStripMenuItemDeviceOnlineHybridUploadFirmware.Click += new EventHandler(this.uploadFirmwareToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRebootDevice
            //
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice.Name = "toolStripMenuItemDeviceOnlineHybridRebootDevice";
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice.Text = "Reboot Device";
            this.toolStripMenuItemDeviceOnlineHybridRebootDevice.Click += new EventHandler(this.rebootDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults
            //
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Name = "toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults";
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Text = "Restore FactoryDefaults";
            this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults.Click += new EventHandler(this.restoreFactoryDefaultsToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineHybrid3
            //
            this.toolStripSeparatorDeviceOnlineHybrid3.Name = "toolStripSeparatorDeviceOnlineHybrid3";
            this.toolStripSeparatorDeviceOnlineHybrid3.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineHybridDeleteDevice
            //
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Name = "toolStripMenuItemDeviceOnlineHybridDeleteDevice";
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Text = "Delete Device";
            this.toolStripMenuItemDeviceOnlineHybridDeleteDevice.Click += new EventHandler(this.deleteDeviceToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeviceOnlineHybridRenameDevice
            //
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice.Name = "toolStripMenuItemDeviceOnlineHybridRenameDevice";
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice.Text = "Rename Device";
            this.toolStripMenuItemDeviceOnlineHybridRenameDevice.Click += new EventHandler(this.renameDeviceToolStripMenuItem_Click);
            //
            // toolStripSeparatorDeviceOnlineHybrid4
            //
            this.toolStripSeparatorDeviceOnlineHybrid4.Name = "toolStripSeparatorDeviceOnlineHybrid4";
            this.toolStripSeparatorDeviceOnlineHybrid4.Size = new Size(202, 6);
            //
            // toolStripMenuItemDeviceOnlineHybridProperties
            //
            this.toolStripMenuItemDeviceOnlineHybridProperties.Name = "toolStripMenuItemDeviceOnlineHybridProperties";
            this.toolStripMenuItemDeviceOnlineHybridProperties.Size = new Size(205, 22);
            this.toolStripMenuItemDeviceOnlineHybridProperties.Text = "Properties";
            this.toolStripMenuItemDeviceOnlineHybridProperties.Click += new EventHandler(this.propertiesDeviceToolStripMenuItem_Click);
            //
            // contextMenuStripDeviceOnlineHybrid
            //
            this.contextMenuStripDeviceOnlineHybrid.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripDeviceOnlineHybrid.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeviceOnlineHybridRunCameraCheck,
                this.toolStripMenuItemDeviceOnlineHybridRunDeviceReport,
                this.toolStripMenuItemDeviceOnlineHybridRunHealthDiagnostics,
                this.toolStripMenuItemDeviceOnlineHydridRunNetworkStatistics,
                this.toolStripMenuItemDeviceOnlineHybridRunDiskAnalysis,
                this.toolStripMenuItemDeviceOnlineHybridTriggerOutputs,
                this.toolStripSeparatorDeviceOnlineHybrid1,
                this.toolStripMenuItemManageIpCamera,
                this.toolStripMenuItemDeviceOnlineHybridAddIpCameras,
                this.toolStripMenuItemDeviceOnlineHydridAddEncoder,
                this.toolStripMenuItemDeviceOnlineHybridDeleteIpCameras,
                this.toolStripSeparatorDeviceSearchHybrid,
                this.toolStripMenuItemDeviceOnlineHybridSearch,
                this.toolStripSeparatorConfigureDeviceHybrid,
                this.toolStripMenuItemDeviceOnlineHybridExportVideo,
                this.toolStripMenuItemDeviceOnlineHybridConfigureDevice,
                this.toolStripMenuItemDeviceOnlineHybridDownloadConfiguration,
                this.toolStripMenuItemDeviceOnlineHybridUploadConfiguration,
                this.toolStripMenuItemDeviceOnlineHybridUploadFirmware,
                this.toolStripMenuItemDeviceOnlineHybridRebootDevice,
                this.toolStripMenuItemDeviceOnlineHybridRestoreFactoryDefaults,
                this.toolStripSeparatorDeviceOnlineHybrid3,
                this.toolStripMenuItemDeviceOnlineHybridDeleteDevice,
                this.toolStripMenuItemDeviceOnlineHybridRenameDevice,
                this.toolStripSeparatorDeviceOnlineHybrid4,
                this.toolStripMenuItemDeviceOnlineHybridProperties});
            this.contextMenuStripDeviceOnlineHybrid.Name = "contextMenuStripDevice";
            this.contextMenuStripDeviceOnlineHybrid.Size = new Size(206, 496);
            //
            // contextMenuStripWebsitesMultiSelect
            //
            this.contextMenuStripWebsitesMultiSelect.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripWebsitesMultiSelect.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeleteWebsites});
            this.contextMenuStripWebsitesMultiSelect.Name = "contextMenuStripDeviceMultiSelect";
            this.contextMenuStripWebsitesMultiSelect.Size = new Size(158, 26);
            //
            // toolStripMenuItemDeleteWebsites
            //
            this.toolStripMenuItemDeleteWebsites.Name = "toolStripMenuItemDeleteWebsites";
            this.toolStripMenuItemDeleteWebsites.Size = new Size(157, 22);
            this.toolStripMenuItemDeleteWebsites.Text = "Delete Websites";
            this.toolStripMenuItemDeleteWebsites.Click += new EventHandler(this.ToolStripMenuItemDeleteWebsites_Click);
            //
            // contextMenuStripAccessControlMutiSelect
            //
            this.contextMenuStripAccessControlMutiSelect.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripAccessControlMutiSelect.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemDeletePanels});
            this.contextMenuStripAccessControlMutiSelect.Name = "contextMenuStripDeviceMultiSelect";
            this.contextMenuStripAccessControlMutiSelect.Size = new Size(145, 26);
            //
            // toolStripMenuItemDeletePanels
            //
            this.toolStripMenuItemDeletePanels.Name = "toolStripMenuItemDeletePanels";
            this.toolStripMenuItemDeletePanels.Size = new Size(144, 22);
            this.toolStripMenuItemDeletePanels.Text = "Delete Panels";
            this.toolStripMenuItemDeletePanels.Click += new EventHandler(this.ToolStripMenuItemDeleteAccessPanel_Click);
            //
            // contextMenuStripLogicalViews
            //
            this.contextMenuStripLogicalViews.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripLogicalViews.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemCreateNewLogicalView,
                this.toolStripMenuItemCreateNewFolder});
            this.contextMenuStripLogicalViews.Name = "contextMenuStripLogicalViews";
            this.contextMenuStripLogicalViews.Size = new Size(166, 48);
            //
            // toolStripMenuItemCreateNewLogicalView
            //
            this.toolStripMenuItemCreateNewLogicalView.Name = "toolStripMenuItemCreateNewLogicalView";
            this.toolStripMenuItemCreateNewLogicalView.Size = new Size(165, 22);
            this.toolStripMenuItemCreateNewLogicalView.Text = "Add Logical View";
            this.toolStripMenuItemCreateNewLogicalView.Click += new EventHandler(this.createNewLogicalViewToolStripMenuItem_Click);
            //
            // toolStripMenuItemCreateNewFolder
            //
            this.toolStripMenuItemCreateNewFolder.Name = "toolStripMenuItemCreateNewFolder";
            this.toolStripMenuItemCreateNewFolder.Size = new Size(165, 22);
            this.toolStripMenuItemCreateNewFolder.Text = "Add Folder";
            this.toolStripMenuItemCreateNewFolder.Click += new EventHandler(this.createNewFolderToolStripMenuItem_Click);
            //
            // contextMenuStripLogicalView
            //
            this.contextMenuStripLogicalView.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripLogicalView.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemLogicalViewEdit,
                this.toolStripMenuItemLogicalViewDelete,
                this.toolStripMenuItemLogicalViewCloseall});
            this.contextMenuStripLogicalView.Name = "contextMenuStripLogicalView";
            this.contextMenuStripLogicalView.Size = new Size(175, 70);
            //
            // toolStripMenuItemLogicalViewEdit
            //
            this.toolStripMenuItemLogicalViewEdit.Name = "toolStripMenuItemLogicalViewEdit";
            this.toolStripMenuItemLogicalViewEdit.Size = new Size(174, 22);
            this.toolStripMenuItemLogicalViewEdit.Text = "Edit";
            this.toolStripMenuItemLogicalViewEdit.Click += new EventHandler(this.editLogicalViewToolStripMenuItem_Click);
            //
            // toolStripMenuItemLogicalViewDelete
            //
            this.toolStripMenuItemLogicalViewDelete.Name = "toolStripMenuItemLogicalViewDelete";
            this.toolStripMenuItemLogicalViewDelete.Size = new Size(174, 22);
            this.toolStripMenuItemLogicalViewDelete.Text = "Delete";
            this.toolStripMenuItemLogicalViewDelete.Click += new EventHandler(this.deleteLogicalViewToolStripMenuItem_Click);
            //
            // toolStripMenuItemLogicalViewCloseall
            //
            this.toolStripMenuItemLogicalViewCloseall.Name = "toolStripMenuItemLogicalViewCloseall";
            this.toolStripMenuItemLogicalViewCloseall.Size = new Size(174, 22);
            this.toolStripMenuItemLogicalViewCloseall.Text = "Close all video tiles";
            this.toolStripMenuItemLogicalViewCloseall.Click += new EventHandler(this.closeAllVideoTilesLogicalViewToolStripMenuItem_Click);
            //
            // contextMenuStripLogicalViewFolder
            //
            this.contextMenuStripLogicalViewFolder.ImageScalingSize = new Size(20, 20);
            this.contextMenuStripLogicalViewFolder.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemAddLogicalViewFolder,
                this.toolStripMenuItemAddLogicalView,
                this.toolStripMenuItemLogicalViewRenameFolder,
                this.toolStripMenuItemDeleteLogicalViewFolder});
            this.contextMenuStripLogicalViewFolder.Name = "contextMenuStripLogicalViewFolder";
            this.contextMenuStripLogicalViewFolder.Size = new Size(166, 92);
            //
            // toolStripMenuItemAddLogicalViewFolder
            //
            this.toolStripMenuItemAddLogicalViewFolder.Name = "toolStripMenuItemAddLogicalViewFolder";
            this.toolStripMenuItemAddLogicalViewFolder.Size = new Size(165, 22);
            this.toolStripMenuItemAddLogicalViewFolder.Text = "Add Folder";
            this.toolStripMenuItemAddLogicalViewFolder.Click += new EventHandler(this.addLogicalViewFolderToolStripMenuItem_Click);
            //
            // toolStripMenuItemAddLogicalView
            //
            this.toolStripMenuItemAddLogicalView.Name = "toolStripMenuItemAddLogicalView";
            this.toolStripMenuItemAddLogicalView.Size = new Size(165, 22);
            this.toolStripMenuItemAddLogicalView.Text = "Add Logical View";
            this.toolStripMenuItemAddLogicalView.Click += new EventHandler(this.addLogicalViewToolStripMenuItem_Click);
            //
            // toolStripMenuItemLogicalViewRenameFolder
            //
            this.toolStripMenuItemLogicalViewRenameFolder.Name = "toolStripMenuItemLogicalViewRenameFolder";
            this.toolStripMenuItemLogicalViewRenameFolder.Size = new Size(165, 22);
            this.toolStripMenuItemLogicalViewRenameFolder.Text = "Rename Folder";
            this.toolStripMenuItemLogicalViewRenameFolder.Click += new EventHandler(this.renameLogicalViewFolderToolStripMenuItem_Click);
            //
            // toolStripMenuItemDeleteLogicalViewFolder
            //
            this.toolStripMenuItemDeleteLogicalViewFolder.Name = "toolStripMenuItemDeleteLogicalViewFolder";
            this.toolStripMenuItemDeleteLogicalViewFolder.Size = new Size(165, 22);
            this.toolStripMenuItemDeleteLogicalViewFolder.Text = "Delete";
            this.toolStripMenuItemDeleteLogicalViewFolder.Click += new EventHandler(this.deleteLogcialViewFolderToolStripMenuItem_Click);
            //
            // treeView
            //
            this.treeView.AllowDrop = true;
            this.treeView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.treeView.BackColor = Color.Black;
            this.treeView.BorderStyle = BorderStyle.None;
            this.treeView.ForeColor = Color.White;
            this.treeView.ImageIndex = 0;
            this.treeView.ImageList = this.imageList;
            this.treeView.LabelEdit = true;
            this.treeView.Location = new Point(0, 2);
            this.treeView.Name = "treeView";
            this.treeView.SelectedImageIndex = 0;
            this.treeView.SelectedNodes = new List<TreeNode>();
            this.treeView.ShowNodeToolTips = true;
            this.treeView.SingleNodeSelect = false;
            this.treeView.Size = new Size(243, 267);
            this.treeView.TabIndex = 0;
            this.toolTip1.SetToolTip(this.treeView, "Navigator");
            this.treeView.NodeSelectionChanged += new TreeViewMultiSelect.NodeSelectionHandler(this.TreeView_NodeSelectionChanged);
            this.treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(this.TreeView_BeforeLabelEdit);
            this.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(this.TreeView_AfterLabelEdit);
            this.treeView.AfterCheck += new TreeViewEventHandler(this.treeView_AfterCheck);
            this.treeView.BeforeExpand += new TreeViewCancelEventHandler(this.treeView_BeforeExpand);
            this.treeView.AfterExpand += new TreeViewEventHandler(this.TreeView_AfterExpand);
            this.treeView.ItemDrag += new ItemDragEventHandler(this.TreeView_ItemDrag);
            this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseClick);
            this.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseDoubleClick);
            this.treeView.DragDrop += new DragEventHandler(this.TreeView_DragDrop);
            this.treeView.DragEnter += new DragEventHandler(this.TreeView_DragEnter);
            this.treeView.DragOver += new DragEventHandler(this.TreeView_DragOver);
            this.treeView.MouseUp += new MouseEventHandler(this.TreeView_MouseUp);
            //
            // contextMenuStripLogicalViewMultiSelect
            //
            this.contextMenuStripLogicalViewMultiSelect.Items.AddRange(new ToolStripItem[] {
                this.deleteLogicalViewsToolStripMenuItem});
            this.contextMenuStripLogicalViewMultiSelect.Name = "contextMenuStripLogicalViewMultiSelect";
            this.contextMenuStripLogicalViewMultiSelect.Size = new Size(182, 48);
            //
            // deleteLogicalViewsToolStripMenuItem
            //
            this.deleteLogicalViewsToolStripMenuItem.Name = "deleteLogicalViewsToolStripMenuItem";
            this.deleteLogicalViewsToolStripMenuItem.Size = new Size(181, 22);
            this.deleteLogicalViewsToolStripMenuItem.Text = "Delete Logical Views";
            this.deleteLogicalViewsToolStripMenuItem.Click += new EventHandler(this.deleteLogicalViewsToolStripMenuItem_Click);
            //
            // Navigator
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.treeView);
            this.Controls.Add(this.panelFixTreeSpacing);
            this.Name = "Navigator";
            this.Size = new Size(246, 272);
            this.contextMenuStripDevices.ResumeLayout(false);
            this.contextMenuStripCamera.ResumeLayout(false);
            this.contextMenuStripDeviceFolder.ResumeLayout(false);
            this.contextMenuStripGroups.ResumeLayout(false);
            this.contextMenuStripGroup.ResumeLayout(false);
            this.contextMenuStripUsers.ResumeLayout(false);
            this.contextMenuStripUser.ResumeLayout(false);
            this.contextMenuStripDeviceOffline.ResumeLayout(false);
            this.contextMenuStripEncoder.ResumeLayout(false);
            this.contextMenuStripPanoramicCamera.ResumeLayout(false);
            this.contextMenuStripPanoramicCameraView.ResumeLayout(false);
            this.contextMenuStripMap.ResumeLayout(false);
            this.contextMenuStripMapFolder.ResumeLayout(false);
            this.contextMenuStripMaps.ResumeLayout(false);
            this.contextMenuStripDevicesMultiSelect.ResumeLayout(false);
            this.contextMenuStripMapsMultiSelect.ResumeLayout(false);
            this.contextMenuStripWebsites.ResumeLayout(false);
            this.contextMenuStripWebsite.ResumeLayout(false);
            this.contextMenuStripWebsiteFolder.ResumeLayout(false);
            this.contextMenuStripFoldersMultiSelect.ResumeLayout(false);
            this.contextMenuStripAcessControlOffline.ResumeLayout(false);
            this.contextMenuStripAccessControlDoor.ResumeLayout(false);
            this.contextMenuStripAccessControlPanel.ResumeLayout(false);
            this.contextMenuStripAccessControlPanelFolder.ResumeLayout(false);
            this.contextMenuStripAccessControlPanels.ResumeLayout(false);
            this.contextMenuStripDeviceOnlineDvr.ResumeLayout(false);
            this.contextMenuStripDeviceOnlineNvr.ResumeLayout(false);
            this.contextMenuStripDeviceOnlineHybrid.ResumeLayout(false);
            this.contextMenuStripWebsitesMultiSelect.ResumeLayout(false);
            this.contextMenuStripAccessControlMutiSelect.ResumeLayout(false);
            this.contextMenuStripLogicalViews.ResumeLayout(false);
            this.contextMenuStripLogicalView.ResumeLayout(false);
            this.contextMenuStripLogicalViewFolder.ResumeLayout(false);
            this.contextMenuStripLogicalViewMultiSelect.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
