#region Using

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using DevLib = FenvoBex.Hal;
using Dev = FenvoBex.TruNav.Common;
using Client = FenvoBex.TruNav.Client;

#endregion

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Device navigator
    /// </summary>
    public partial class Navigator : UserControl
    {
        /// <summary>
        /// Handlers returning bool answer permission questions. The Fire methods treat a missing
        /// subscriber as false.
        /// </summary>
        public delegate bool BoolNodeAccessControlDoorHandler(TreeNode node, AccessControlDoor door);
        public delegate bool BoolNodeAccessControlPanelFolderHandler(TreeNode node, AccessControlPanelFolder folder);
        public delegate bool BoolNodeAccessControlPanelHandler(TreeNode node, AccessControlPanel panel);
        public delegate bool BoolNodeCameraHandler(TreeNode node, DevLib.Camera camera);
        public delegate bool BoolNodeDeviceFolderHandler(TreeNode node, DeviceFolder deviceFolder);
        public delegate bool BoolNodeDeviceHandler(TreeNode node, DevLib.Device device);
        public delegate bool BoolNodeGroupHandler(TreeNode node, Dev.Group group);
        public delegate bool BoolNodeHandler(TreeNode node);
        public delegate bool BoolNodeLogicalViewFolderHandler(TreeNode node, LogicalViewFolder viewFolder);
        public delegate bool BoolNodeLogicalViewHandler(TreeNode node, LogicalView view);
        public delegate bool BoolNodeMapHandler(TreeNode node, Map map);
        public delegate bool BoolNodeMapFolderHandler(TreeNode node, MapFolder mapFolder);
        public delegate bool BoolNodeUserHandler(TreeNode node, User user);
        public delegate bool BoolNodeWebsiteHandler(TreeNode node, Website website);
        public delegate bool BoolNodeWebsiteFolderHandler(TreeNode node, WebsiteFolder websiteFolder);
        public delegate List<ToolStripMenuItem> GetPtzSequencesHandler(Camera camera);
        /// <summary>
        /// Handlers returning string give back the name that is finally applied after a rename.
        /// </summary>
        public delegate string GroupStringHandler(Dev.Group group, string newName);
        public delegate void NodeAccessControlPanelFolderHandler(TreeNode node, AccessControlPanelFolder panelFolder);
        public delegate void NodeAccessControlPanelHandler(TreeNode node, AccessControlPanel panel);
        public delegate string NodeAccessControlPanelRenameHandler(TreeNode node, AccessControlPanel panel, string newName);
        public delegate void NodeBoolHandler(TreeNode node, bool doShow);
        public delegate void NodeCameraHandler(TreeNode node, DevLib.Camera camera);
        public delegate void NodeCameraPanoramicHandler(TreeNode node, CameraPanoramic panoramicCamera);
        public delegate string NodeCameraStringHandler(TreeNode node, DevLib.Camera camera, string newName);
        public delegate void NodeDeviceFolderHandler(TreeNode node, DeviceFolder deviceFolder);
        public delegate void NodeDeviceFolderStringHandler(TreeNode node, DeviceFolder deviceFolder);
        public delegate void NodeDeviceHandler(TreeNode node, DevLib.Device device);
        public delegate string NodeDeviceStringHandler(TreeNode node, DevLib.Device device, string newName);
        public delegate void NodeEncoderHandler(TreeNode node, DevLib.Encoder encoder);
        public delegate void NodeForceLogoutAllUsers();
        public delegate void NodeGroupHandler(TreeNode node, Dev.Group group);
        public delegate void NodeHandler(TreeNode node);
        public delegate void NodeLogicalViewFolderHandler(TreeNode node, LogicalViewFolder viewFolder);
        public delegate void NodeLogicalViewHandler(TreeNode node, LogicalView view);
        public delegate void NodeMapHandler(TreeNode node, Map map);
        public delegate void NodeMapFolderHandler(TreeNode node, MapFolder mapFolder);
        public delegate void NodesHandler(List<TreeNode> nodes);
        public delegate void NodesSelectionHandler(List<TreeNode> nodes);
        public delegate void NodeMapFolderStringHandler(TreeNode node, MapFolder mapFolder);
        public delegate void NodeStringHandler(TreeNode node, string folderPath);
        public delegate void NodeUserHandler(TreeNode node, User user);
        public delegate void NodeWebsiteHandler(TreeNode node, Website website);
        public delegate void NodeWebsiteFolderHandler(TreeNode node, WebsiteFolder websiteFolder);
        public delegate void NodeWebsiteFolderStringHandler(TreeNode node, WebsiteFolder folder);
        public delegate void OutputTriggerHandler(Device device, DigitalOutput output);
        public delegate string RenameAccessControlPanelFolderTitleEditedHandler(TreeNode node, AccessControlPanelFolder folder, string newName);
        public delegate string RenameDeviceFolderHandler(TreeNode node, DeviceFolder deviceFolder, string newName);
        public delegate string RenameLogicalViewFolderHandler(TreeNode node, string newTitle);
        public delegate string RenameMapFolderHandler(TreeNode node, MapFolder mapFolder, string newName);
        public delegate string RenameMapHandler(TreeNode node, Map map, string newName);
        public delegate string RenameWebsiteFolderHandler(TreeNode parentNode, string newTitle);
        public delegate string RenameWebsiteHandler(TreeNode node, string newTitle);
        public delegate string UserStringHandler(User user, string newName);

        #region Nested Definitions

        /// <summary>
        /// Icons to use in tree view
        /// </summary>
        public class ImageIndex
        {
            /// <summary>
            /// Each value is a position in the tree view's image list. The image list must keep the
            /// same order, or nodes will show the wrong icons.
            /// </summary>
            public const int CameraBrickOff = 0;
            public const int CameraBrickOn = 1;
            public const int CameraBrickOnBlueDot = 2;
            public const int CameraBrickWarning = 3;
            public const int CameraDomeOff = 4;
            public const int CameraDomeOn = 5;
            public const int CameraDomeOnBlueDot = 6;
            public const int CameraDomeWarning = 7;
            public const int CameraFishEyeOff = 8;
            public const int CameraFishEyeOn = 9;
            public const int CameraFishEyeOnBlueDot = 10;
            public const int CameraFishEyeOnGrayDot = 11;
            public const int CameraFishEyeWarning = 12;
            public const int DeviceOffline = 13;
            public const int DeviceOnline = 14;
            public const int DeviceOnlineBlueDot = 15;
            public const int DeviceOnlineGrayDot = 16;
            public const int DeviceWarning = 17;
            public const int Folder = 18;
            public const int FolderBlueDot = 19;
            public const int FolderGrayDot = 20;
            public const int Group = 21;
            public const int Groups = 22;
            public const int Info = 23;
            public const int Server = 24;
            public const int ServerBlueDot = 25;
            public const int ServerGrayDot = 26;
            public const int User = 27;
            public const int UserDisabled = 28;
            public const int Users = 29;
            public const int VStreamOff = 30;
            public const int VStreamOn = 31;
            public const int OutOfSyncWithServer = 32;
            public const int Maps = 33;
            public const int MapOff = 34;
            public const int MapOn = 35;
            public const int MapBlueDot = 36;
            public const int MapGrayDot = 37;
            public const int MapOnWarning = 38;

            public const int CameraDomeHotTileOff = 39;
            public const int CameraDomeHotTileOn = 40;
            public const int CameraBrickHotTileOff = 41;
            public const int CameraBrickHotTileOn = 42;
            public const int EncoderOn = 43;

            public const int CameraFishEyeViewOff = 44;
            public const int CameraFishEyeViewOn = 45;
            public const int CameraFishEyeViewOffHot = 46;
            public const int CameraFishEyeViewOnHot = 47;
            public const int CameraFishEyeViewBlueDot = 48;
            public const int MapsBlueDot = 49;
            public const int MapsGrayDot = 50;
            public const int Websites = 51;
            public const int WebsitesBlueDot = 52;
            public const int WebsitesGeyDot = 53;
            public const int WebsiteOff = 54;
            public const int WebsiteOffBlueDot = 55;
            public const int WebisteOffGreyDot = 56;
            public const int WebsiteOn = 57;

            public const int AccessControllers = 58;
            public const int AccessControllersGrayDot = 59;
            public const int AccessControllerPanelOnline = 60;
            public const int AccessControllerPanelGrayedOut = 61;
            public const int AccessControllerPanelOffline = 62;
            public const int AccessControllerPaneBlueDot = 63;
            public const int AccessControllerPanelGrayDotDot = 64;
            public const int AccessControllerDoorClosed = 65;
            public const int AccessControllerDoorClosedGrayedOut = 66;
            public const int AccessControllerDoorClosedBlueDot = 67;
            public const int AccessControllerDoorClosedGrayDot = 68;
            public const int WebsiteLorreria = 69;

            public const int LogicalViews = 70;
            public const int LogicalViewDevice = 71;
            public const int WebsitesLocked = 72;
            public const int WebsitesEvaluation = 73;
            public const int LogicalViewEvaluation = 74;
            public const int LogicalViewLocked = 75;

            public const int AccessPanelLocked = 76;
            public const int AccessPanelEvaluation = 77;
            public const int LogicalViewsGrayDot = 78;
            public const int LogicalViewDeviceGrayDot = 79;
            public const int LogicalViewDeviceBlueDot = 80;

            public const int Website = WebsiteOff;
            public const int Viewer = WebsiteOn;
            public const int LorreriaWebsite = WebsiteLorreria;
            public const int WindowInformation = WebsitesEvaluation;
            public const int WebsiteError = WebsitesLocked;
        }

        #endregion

        #region Methods

        #region Device Title
        /// <summary>
        /// If the title was edited by the user, don't change the equipment name.
        /// </summary>
        /// <param name="device">
        /// Device to edit</param>
        /// <param name="newName">New name</param>
        /// <returns>New name or old name is the edit is not allowed</returns>
        private string FireDeviceTitleEdited(TreeNode node, Device device, string newName)
        {
            // A missing handler accepts the new name unchanged. A handler can return a different
            // name, for example the old one to reject the edit.
            if (DeviceTitleEdited == null)
            {
                return newName;
            }
            else
            {
                return DeviceTitleEdited(node, device, newName);
            }
        }

        #endregion
        #region Device Properties

        /// <summary>
        /// Event fired on user action "Edit..." to edit device properties
        /// </summary>
        public event NodeDeviceHandler DeviceProperties;

        /// <summary>
        /// Fire event, when user selects "Edit..." to edit device properties
        /// </summary>
        /// <param name="device">
        /// Device to edit</param>
        private void FireDeviceProperties(TreeNode node, Device device)
        {
            // Notification events are raised only when a handler is attached. Otherwise the action
            // is silently ignored.
            if (DeviceProperties != null)
            {
                DeviceProperties(node, device);
            }
        }
        #endregion

        #region Device Disk Analysis

        /// <summary>
        /// Event used when navigates to device disk analysis
        /// </summary>
        public event NodeDeviceHandler DeviceDiskAnalysis;

        /// <summary>
        /// Fire event used when navigates to device disk analysis
        /// </summary>
        /// <param name="device">
        /// Device for disk analysis</param>
        private void FireDeviceDiskAnalysis(TreeNode node, Device device)
        {
            if (DeviceDiskAnalysis != null)
            {
                DeviceDiskAnalysis(node, device);
            }
        }
            #endregion
        #region Device Upload Firmware
        /// <summary>
        /// Event used when navigates to upload firmware to device
        /// </summary>
        public event NodeDeviceHandler DeviceUploadFirmware;

        /// <summary>
        /// Fire event used when navigates to upload firmware to device
        /// </summary>
        /// <param name="device">Device for upload firmware</param>
        private void FireDeviceUploadFirmware(TreeNode node, Device device)
        {
            if (DeviceUploadFirmware != null)
            {
                DeviceUploadFirmware(node, device);
            }
        }
        #endregion
        #region Device Configuration Upload

        /// <summary>
        /// Event used when navigates to Device Configuration Upload
        /// </summary>
        public event NodeDeviceHandler DeviceConfigurationUpload;

        /// <summary>
        /// Fire event used when navigates to Device Configuration Upload
        /// </summary>
        /// <param name="device">Device for Device Configuration Upload"</param>
        private void FireDeviceConfigurationUpload(TreeNode node, Device device)
        {
            if (DeviceConfigurationUpload != null)
            {
                DeviceConfigurationUpload(node, device);
            }
        }
        #endregion
        #region Device Configuration Download

        /// <summary>
        /// Event used when navigates to Device Configuration Download
        /// </summary>
        public event NodeDeviceHandler DeviceConfigurationDownload;

        /// <summary>
        /// Fire event used when navigates to Device Configuration Download
        /// </summary>
        /// <param name="device">Device for Device Configuration Download"</param>
        private void FireDeviceConfigurationDownload(TreeNode node, Device device)
        {
            if (DeviceConfigurationDownload != null)
            {
                DeviceConfigurationDownload(node, device);
            }
        }
        #endregion

        /// <summary>
        /// Event fires when a device is moved from one folder to another.
        /// </summary>
        public event NodeDeviceHandler DeviceMoved;

        /// <summary>
        /// On device moved fire an event.
        /// </summary>
        /// <param name="device">
        /// Moved device.</param>
        private void FireDeviceMoved(TreeNode node, Device device)
        {
            if (DeviceMoved != null)
            {
                DeviceMoved(node, device);
            }
        }

        /// <summary>
        /// Event fires when a device is being dragged to video player. The event will allow us to determine if we should start
        /// dragging the camera for incorrect camera type or not
        /// </summary>
        public event BoolNodeDeviceHandler DeviceDraggingToVideoPlayerAllowed;

        /// <summary>
        /// On device dragged to video player fire an event.
        /// </summary>
        /// <param name="node">tree node</param>
        /// <param name="device">
        /// Dragged device.</param>
        private bool FireDeviceDraggingToVideoPlayerAllowed(TreeNode node, Device device)
        {
            // Dragging to the video player is refused unless a handler explicitly allows it, so
            // with no subscriber no device can be dropped there.
            if (DeviceDraggingToVideoPlayerAllowed == null)
            {
                return false;
            }

            return DeviceDraggingToVideoPlayerAllowed(node, device);
        }
        /// <summary>
        /// Event used when navigates to camera test
        /// </summary>
        public event NodeDeviceHandler DeviceCameraCheck;

        /// <summary>
        /// Fire event used when navigates to camera test
        /// </summary>
        /// <param name="device">Device to test</param>
        private void FireDeviceCameraCheck(TreeNode node, Device device)
        {
            if (DeviceCameraCheck != null)
            {
                DeviceCameraCheck(node, device);
            }
        }

        #region Device Run Report
        /// <summary>
        /// Event used when navigates to Device Run Report
        /// </summary>
        public event NodeDeviceHandler DeviceRunReport;

        /// <summary>
        /// Fire event used when navigates to Device Run Report
        /// </summary>
        /// <param name="device">Device to report on</param>
        private void FireDeviceRunReport(TreeNode node, Device device)
        {
            if (DeviceRunReport != null)
            {
                DeviceRunReport(node, device);
            }
        }
        #endregion

        #region Encoder Add

        /// <summary>
        /// Event used when navigates to add encoder to device
        /// </summary>
        public event NodeDeviceHandler EncoderAdd;

        /// <summary>
        /// Fire event used when navigates to add encoder to device
        /// </summary>
        /// <param name="device">Device to add encoder to</param>
        private void FireEncoderAdd(TreeNode node, Device device)
        {
            if (EncoderAdd != null)
            {
                EncoderAdd(node, device);
            }
        }

        #endregion
        #region Encoder Delete

        /// <summary>
        /// Event used when navigates to delete encoder
        /// </summary>
        public event NodeEncoderHandler EncoderDelete;

        /// <summary>
        /// Fire event used when navigates to delete encoder
        /// </summary>
        /// <param name="encoder">Encoder to delete</param>
        private void FireEncoderDelete(TreeNode node, Encoder encoder)
        {
            if (EncoderDelete != null)
            {
                EncoderDelete(node, encoder);
            }
        }
        #endregion
        #region Encoder Configure

        /// <summary>
        /// Event used when navigates to add encoder configuration
        /// </summary>
        public event NodeEncoderHandler EncoderConfiguration;

        /// <summary>
        /// Fire event used when navigates to add encoder configuration
        /// </summary>
        /// <param name="encoder">Encoder to edit configuration</param>
        private void FireEncoderConfiguration(TreeNode node, Encoder encoder)
        {
            if (EncoderConfiguration != null)
            {
                EncoderConfiguration(node, encoder);
            }
        }
        #endregion
        #region Encoder Properties

        /// <summary>
        /// Event used when edits encoder properties
        /// </summary>
        public event NodeEncoderHandler EncoderProperties;

        /// <summary>
        /// Fire event used when navigates to encoder properties
        /// </summary>
        /// <param name="encoder">Encoder to edit</param>
        private void FireEncoderProperties(TreeNode node, Encoder encoder)
        {
            if (EncoderProperties != null)
            {
                EncoderProperties(node, encoder);
            }
        }
        #endregion

        #region Camera Configure

        /// <summary>
        /// Event used when navigates to configure panoramic camera
        /// </summary>
        public event NodeCameraPanoramicHandler CameraPanoramicConfigure;

        /// <summary>
        /// Fire event used when navigates to configure panoramic camera
        /// </summary>
        /// <param name="panoramicCamera">panoramic camera to edit configuration</param>
        private void FireCameraPanoramicConfigure(TreeNode node, CameraPanoramic panoramicCamera)
        {
            if (CameraPanoramicConfigure != null)
            {
                CameraPanoramicConfigure(node, panoramicCamera);
            }
        }
        #endregion

        #region Camera Delete

        /// <summary>
        /// Event used when navigates to delete panoramic camera
        /// </summary>
        public event NodeCameraPanoramicHandler CameraPanoramicDelete;

        /// <summary>
        /// Fire event used when navigates to delete panoramic camera
        /// </summary>
        /// <param name="panoramicCamera">panoramic Camera to delete</param>
        private void FireCameraPanoramicDelete(TreeNode node, CameraPanoramic panoramicCamera)
        {
            if (CameraPanoramicDelete != null)
            {
                CameraPanoramicDelete(node, panoramicCamera);
            }
        }
        #endregion

        #region Camera Properties

        /// <summary>
        /// Event used when edits camera properties
        /// </summary>
        public event NodeCameraPanoramicHandler CameraPanoramicProperties;

        /// <summary>
        /// Fire event used when navigates to camera properties
        /// </summary>
        /// <param name="panoramicCamera">Camera to edit</param>
        private void FireCameraPanoramicProperties(TreeNode node, CameraPanoramic panoramicCamera)
        {
            if (CameraPanoramicProperties != null)
            {
                CameraPanoramicProperties(node, panoramicCamera);
            }
        }
        #endregion

        #region Shows trigger output states

        /// <summary>
        /// Event used when navigates to show device trigger output states
        /// </summary>
        public event NodeDeviceHandler ShowTriggerOutputs;

        /// <summary>
        /// Fire event used when navigates to show device trigger output states
        /// </summary>
        /// <param name="device">Device to show trigger output states</param>
        private void FireShowTriggerOutputs(TreeNode node, DevLib.Device device)
        {
            if (ShowTriggerOutputs != null)
            {
                ShowTriggerOutputs(node, device);
            }
        }
        #endregion

        #region Show Network Statistics

        /// <summary>
        /// event used to show device network statistics
        /// </summary>
        public event NodeDeviceHandler ShowDeviceNetworkStatistics;

        /// <summary>
        /// On show network statistics fire an event.
        /// </summary>
        /// <param name="device">
        /// Device for which to display network statistics.
        /// </param>
        private void FireShowDeviceNetworkStatistics(TreeNode node, Device device)
        {
            if (ShowDeviceNetworkStatistics != null)
            {
                ShowDeviceNetworkStatistics(node, device);
            }
        }
        #endregion


        #endregion

        #region Device Folder

        /// <summary>
        /// Adds a folder node under parentNode at its sorted position and returns it. A null
        /// parentNode means the root devices node. If that root node does not exist yet, nothing is
        /// added and null is returned.
        /// </summary>
        public TreeNode DeviceFolderAdd(TreeNode parentNode, DeviceFolder deviceFolder)
        {
            if (parentNode == null)
            {
                if (treeNodeDevices == null)
                {
                    return null;
                }

                parentNode = treeNodeDevices;
            }

            // A folder whose Id is already in the devices branch is not added again. The existing
            // node is returned with its title, icon and position left as they are.
            TreeNode node = DeviceFolderNodeFind(deviceFolder.Id);

            if (node == null)
            {
                int imageIndex = DeviceFolderImageIndexGet(deviceFolder);

                node = new TreeNode(deviceFolder.Title, imageIndex, imageIndex);
                // The folder is stored in Tag. DeviceFolderGet and the other lookups in this
                // control find folders through Tag.
                node.Tag = deviceFolder;

                int index = this.GetIndexOf(parentNode, deviceFolder);


                if (index < 0)
                {
                    parentNode.Nodes.Add(node);
                }
                else
                {
                    parentNode.Nodes.Insert(index, node);
                }
            }

            return node;
        }

        /// <summary>
        /// Every folder gets the plain folder icon here. A derived control can override this to
        /// vary the icon per folder, and both add and update use it.
        /// </summary>
        protected virtual int DeviceFolderImageIndexGet(DeviceFolder deviceFolder)
        {
            return ImageIndex.Folder;
        }

        /// <summary>
        /// Finds the sorted insertion position for a folder among a parent's children. Folders come
        /// first, ordered by title, and everything else follows them. The result is the index of
        /// the first child that is a device node, is not a folder, or has a title that sorts at or
        /// after the new title. For example, with children "Alpha", "Delta" and a device, adding
        /// "Beta" returns 1 and adding "Zulu" returns 2, the device's index. -1 means the new
        /// folder goes at the end. That happens for an empty or null parent, or when every child is
        /// a folder titled before the new one.
        /// </summary>
        private int GetIndexOf(TreeNode parentNode, DeviceFolder deviceFolder)
        {

            if (parentNode == null)
            {
                return -1;
            }

            if (parentNode.Nodes.Count == 0)
            {
                return -1;
            }

            foreach (TreeNode nodeHere in parentNode.Nodes)
            {

                // Device nodes are checked before the folder cast, so the first device ends the
                // folder block even if a folder follows it.
                if (this.IsDeviceNode(nodeHere))
                {
                    return nodeHere.Index;
                }


                DeviceFolder deviceFolderHere = this.DeviceFolderGet(nodeHere);

                if (deviceFolderHere == null)
                {
                    return nodeHere.Index;
                }

                // String.Compare here is culture-sensitive and case-aware. A title equal to an
                // existing one is inserted before it.
                if (String.Compare(deviceFolder.Title, deviceFolderHere.Title) <= 0)
                {
                    return nodeHere.Index;
                }

            }



            return -1;

        }

        /// <summary>
        /// Adds the folder under the folder nearest to the selected node. If nothing is selected,
        /// or the selection is outside the devices branch, the nearest folder is null and the
        /// folder goes under the root devices node.
        /// </summary>
        public TreeNode DeviceFolderAdd(DeviceFolder deviceFolder)
        {
            TreeNode node = this.DeviceFolderGetClosestFolderForDevices(this.treeView.SelectedNode);

            return this.DeviceFolderAdd(node, deviceFolder);
        }

        /// <summary>
        /// Scans every node in AllNodes, not only the devices branch.
        /// </summary>
        private TreeNode DeviceFolderNodeFind(DeviceFolder deviceFolder)
        {
            foreach (TreeNode nodeHere in this.AllNodes)
            {
                if (nodeHere.Tag as DeviceFolder == deviceFolder)
                {
                    return nodeHere;
                }
            }
            return null;
        }


        /// <summary>
        /// Only the devices branch is searched. Folders tagged elsewhere in the tree are not found.
        /// </summary>
        public TreeNode DeviceFolderNodeFind(int deviceFolderId)
        {
            return DeviceFolderNodeFind(deviceFolderId, this.treeNodeDevices);
        }

        public DeviceFolder DeviceFolderFind(int deviceFolderId)
        {
            TreeNode node = this.DeviceFolderNodeFind(deviceFolderId, this.treeNodeDevices);

            return this.DeviceFolderGet(node);
        }


        /// <summary>
        /// Returns null both for a null node and for a node whose Tag is not a DeviceFolder.
        /// </summary>
        public DeviceFolder DeviceFolderGet(TreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            return node.Tag as DeviceFolder;

        }

        /// <summary>
        /// Depth-first search of node and its descendants for the folder with the given Id. The
        /// first match in tree order wins, and null is returned if there is none.
        /// </summary>
        private TreeNode DeviceFolderNodeFind(int deviceFolderId, TreeNode node)
        {
            if (node == null)
            {
                return null;
            }


            DeviceFolder folderHere = node.Tag as DeviceFolder;


            if (folderHere != null && folderHere.Id == deviceFolderId)
            {
                return node;
            }

            foreach (TreeNode nodeHere in node.Nodes)
            {

                TreeNode nodeWanted = this.DeviceFolderNodeFind(deviceFolderId, nodeHere);

                if (nodeWanted != null)
                {
                    return nodeWanted;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when no node in the devices branch has the folder's Id.
        /// </summary>
        public void DeviceFolderDelete(DeviceFolder deviceFolder)
        {
            TreeNode nodeToRemove = DeviceFolderNodeFind(deviceFolder.Id);

            if (nodeToRemove == null)
            {
                return;
            }


            nodeToRemove.Remove();
        }

        /// <summary>
        /// Walks up from node to the first device folder node or the root devices node. Returns
        /// null when node is null or lies outside the devices branch.
        /// </summary>
        public TreeNode DeviceFolderGetClosestFolderForDevices(TreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            if (this.IsDeviceFolderNode(node))
            {
                return node;
            }
            if (node == this.treeNodeDevices)
            {
                return node;
            }
            return this.DeviceFolderGetClosestFolderForDevices(node.Parent);
        }

        public void DeviceFolderUpdate(DeviceFolder deviceFolder)
        {
            // Lookup here uses the folder object itself, compared with ==, not its Id. An updated
            // copy with the same Id may therefore not be found.
            TreeNode node = DeviceFolderNodeFind(deviceFolder);

            if (node == null)
            {
                return;
            }

            int imageIndex = DeviceFolderImageIndexGet(deviceFolder);
            node.Text = deviceFolder.Title;
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;


            // Only the text and icon change when the parent is unchanged, so the node keeps its
            // current position among its siblings.
            if (deviceFolder.Parent == null && node.Parent == treeNodeDevices)
            {
                return;
            }

            // The parent is compared as the object stored in the parent node's Tag. The node
            // already sits under the right parent only when that object is the same one.
            if (deviceFolder.Parent != null && deviceFolder.Parent == (node.Parent.Tag as DeviceFolder))
            {
                return;
            }



            // A null Parent on the folder means it belongs directly under the root devices node.
            // Otherwise the target parent is looked up by Id.
            TreeNode parentNode = deviceFolder.Parent == null ? treeNodeDevices : DeviceFolderNodeFind(deviceFolder.Parent.Id);
            if (parentNode == null)
            {
                return;
            }

            // The node is detached before the new position is computed. Otherwise GetIndexOf could
            // return the node's own current slot.
            node.Parent.Nodes.Remove(node);

            int index = GetIndexOf(parentNode, deviceFolder);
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
        /// Matching is by Id, so a different object with the same Id counts as contained. Nodes
        /// without a DeviceFolder tag are skipped.
        /// </summary>
        public bool ContainsDeviceFolder(DeviceFolder deviceFolder)
        {
            foreach (TreeNode nodeHere in this.AllNodesDeviceFolder)
            {
                DeviceFolder deviceFolderHere = nodeHere.Tag as DeviceFolder;


                if (deviceFolderHere == null)
                {
                    continue;
                }


                if (deviceFolderHere.Id == deviceFolder.Id)
                {
                    return true;
                }
            }

            return false;
        }

        #region Create a Device Folder

        private void toolStripMenuItemAddFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // The selected node's FullPath is passed as the folder path, built from node texts
            // joined by the tree's path separator.
            FireDeviceFolderAddFolder(treeView.SelectedNode, treeView.SelectedNode.FullPath);
        }
        #endregion
        #region Edit a Device Folder


        private void toolStripMenuItemRenameFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }



            // Tag may not be a DeviceFolder, in which case null is passed to the permission
            // handler.
            DeviceFolder deviceFolder = treeView.SelectedNode.Tag as DeviceFolder;


            // LabelEdit is set from the handler's answer each time a rename is requested. With no
            // subscriber it becomes false and editing never starts. The value stays set after the
            // edit ends.
            this.treeView.LabelEdit = this.FireDeviceFolderNameEditingAllowed(treeView.SelectedNode, deviceFolder);



            if (!this.treeView.LabelEdit)
            {
                return;
            }

            treeView.SelectedNode.BeginEdit();


        }

        public event BoolNodeDeviceFolderHandler DeviceFolderRearrangingAllowed;

        private bool FireDeviceFolderRearrangingAllowed(TreeNode node, DeviceFolder deviceFolder)
        {
            // Rearranging is refused when no handler is attached.
            if (DeviceFolderRearrangingAllowed == null)
            {
                return false;
            }

            return this.DeviceFolderRearrangingAllowed(node, deviceFolder);

        }

        public event NodeDeviceFolderHandler DeviceFolderMoved;

        private void FireDeviceFolderMoved(TreeNode node, DeviceFolder deviceFolder)
        {
            if (DeviceFolderMoved == null)
            {
                return;
            }

            this.DeviceFolderMoved(node, deviceFolder);

        }

        #endregion

        #region Selection of a device folder

        public event NodeDeviceFolderStringHandler DeviceFolderNodeSelected;

        private void FireDeviceFolderNodeSelected(TreeNode node, DeviceFolder deviceFolder)
        {
            if (DeviceFolderNodeSelected == null)
            {
                return;
            }

            this.DeviceFolderNodeSelected(node, deviceFolder);

        }
        #endregion

        #region Deleting a device folder



        /// <summary>
        /// Event means add folder to locations
        /// </summary>
        public event NodeStringHandler DeviceFolderAddFolder;

        /// <summary>
        /// Event means delete target folder from locations
        /// </summary>
        public event NodeStringHandler DeviceFolderRemove;

        /// <summary>
        /// Event means delete target folders from locations
        /// </summary>
        public event NodesHandler DeviceFoldersRemove;

        /// <summary>
        /// Event means manually add device
        /// </summary>
        public event NodeDeviceFolderHandler DeviceFolderAddDeviceManually;

        /// <summary>
        /// Event means add device from device list
        /// </summary>
        public event NodeDeviceFolderHandler DeviceFolderAddDeviceFromList;

        /// <summary>
        /// Event fires when on device folder title editing
        /// </summary>
        public event BoolNodeDeviceFolderHandler DeviceFolderNameEditingAllowed;



        /// <summary>
        /// Event fires when on device folder title editing
        /// </summary>
        public event RenameDeviceFolderHandler DeviceFolderTitleEdited;

        /// <summary>
        /// Fire event on folder add
        /// </summary>
        private void FireDeviceFolderAddFolder(TreeNode node, string folderPath)
        {
            if (DeviceFolderAddFolder != null)
            {
                DeviceFolderAddFolder(node, folderPath);
            }
        }

        /// <summary>
        /// Fire event on folder delete
        /// </summary>
        private void FireDeviceFolderDeviceFolderRemove(TreeNode node, string folderPath)
        {
            if (DeviceFolderRemove != null)
            {
                DeviceFolderRemove(node, folderPath);
            }
        }

        /// <summary>
        /// Fire event on Multiple folder delete
        /// </summary>
        private void FireDeviceFoldersRemove(List<TreeNode> node)
        {
            if (DeviceFoldersRemove != null)
            {
                DeviceFoldersRemove(node);
            }
        }
        /// <summary>
        /// Fire event to manually add device
        /// </summary>
        private void FireDeviceFolderAddDeviceManually(TreeNode node, DeviceFolder deviceFolder)
        {
            if (DeviceFolderAddDeviceManually != null)
            {
                DeviceFolderAddDeviceManually(node, deviceFolder);
            }
        }

        /// <summary>
        /// Fire event to add device from device list
        /// </summary>
        private void FireDeviceFolderAddDeviceFromList(TreeNode node, DeviceFolder deviceFolder)
        {
            if (DeviceFolderAddDeviceFromList != null)
            {
                DeviceFolderAddDeviceFromList(node, deviceFolder);
            }
        }

        /// <summary>
        /// Fire event on title edit
        /// </summary>
        private bool FireDeviceFolderNameEditingAllowed(TreeNode node, DeviceFolder deviceFolder)
        {
            // Renaming is refused when no handler is attached.
            if (DeviceFolderNameEditingAllowed == null)
            {
                return false;
            }
            return DeviceFolderNameEditingAllowed(node, deviceFolder);
        }

        private string FireDeviceFolderTitleEdited(TreeNode node, DeviceFolder deviceFolder, string newName)
        {
            // Without a handler, the edited title is taken as typed.
            if (DeviceFolderTitleEdited == null)
            {
                return newName;
            }

            return DeviceFolderTitleEdited(node, deviceFolder, newName);

        }




        /// <summary>
        /// Use delete device folder command.
        /// </summary>
        private void toolStripMenuItemDeleteFolder_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // The folder to remove is identified to the handler by the selected node and its
            // FullPath.
            FireDeviceFolderDeviceFolderRemove(treeView.SelectedNode, treeView.SelectedNode.FullPath);

        }


        private void deviceFoldersToolStripMenuItemDelete_Click(object sender, EventArgs e)
        {
            // Nothing is raised when no nodes are selected, so handlers never receive an empty
            // list.
            if (this.SelectedNodes.Count == 0)
            {
                return;
            }

            FireDeviceFoldersRemove(this.SelectedNodes);
        }

        #endregion

        #region Add device in device folder

        /// <summary>
        /// The click is ignored when nothing is selected.
        /// </summary>
        private void addDeviceManuallyToolStripMenuItemAddDevice_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Tag may not be a DeviceFolder, for example on the root devices node, so handlers may
            // receive null for the folder.
            FireDeviceFolderAddDeviceManually(treeView.SelectedNode, treeView.SelectedNode.Tag as DeviceFolder);
        }


        private void addDeviceFromListToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (treeView.SelectedNode == null)
            {
                return;
            }

            // As with manual add, the folder argument is null when the selected node is not tagged
            // with a DeviceFolder.
            FireDeviceFolderAddDeviceFromList(treeView.SelectedNode, treeView.SelectedNode.Tag as DeviceFolder);
        }
        #endregion
        #endregion
    }
}
