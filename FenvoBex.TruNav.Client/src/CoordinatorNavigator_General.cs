/*
 * Sets up the coordinator navigator tree and provides helpers used by the other parts of this
 * partial class. Initialize wires the node-selected event and the digital output dialog. It
 * enables device and folder menu items only for users with SystemSetup permission, then fills
 * devices, maps, websites, access control panels, logical views, users and groups in that order.
 * The remaining helpers validate renamed node text, find address clashes between devices and
 * cameras, load cameras subject to permission and visibility, and tear down cameras across the
 * viewer, store, bookmarks and collector.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using System.Linq;

using Bmp = System.Drawing.Bitmap;
using DC = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Scratch map control that each map cleanup method replaces for every map it processes.
        /// </summary>
        private MapControl _tempMapControl = new MapControl();
        private FormWait _formWaitRetrievingDiskAnalysis = new FormWait();

        public Navigator Navigator
        {
            get
            {
                return _navigator;
            }
        }
        
        /// <summary>
        /// Stores the navigator only; tree population and event wiring happen in Initialize.
        /// </summary>
        public CoordinatorNavigator(Navigator navigator)
        {
            _navigator = navigator;
        }

        public void Initialize()
        {
            _navigator.LabelEdit = true;
            _navigator.ContextMenusInitialize();
            _navigator.ShowContextMenus = true;

            // Navigator events.
            _navigator.NodeSelected += new Navigator.NodeHandler(this.Navigator_NodeSelected);

            // Digital Output dialog initialization
            _formDigitalOutput = new FormDigitalOutput();
            _formDigitalOutput.DigitalOutputTriggered += new FormDigitalOutput.OutputTriggerHandler(this.FormDigitalOutput_DigitalOutputTriggered); // Event
            _formDigitalOutput.Owner = Builder.FormMain;

            // Device-related context menu items
            bool enabled = Builder.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(
                DirectoryNodeType.System, 0, PermissionCodeEnum.SystemSetup);
            Builder.NavigatorPanel.toolStripMenuItemAddDeviceManually.Enabled = enabled;
            Builder.NavigatorPanel.toolStripMenuItemAddDeviceViaDiscoveryTool.Enabled = enabled;

            // Folders are enabled if the user has SystemSetup permissions
            Builder.NavigatorPanel.toolStripButtonAddFolder.Enabled = enabled;

            PopulateDevices();                       

            // Maps
            treeNodeMaps = _navigator.MapsNodeAdd();
            this.MapFoldersAdd(null);
            this.MapsAdd(null);

            // Websites
            
            treeNodeWebsites = null;
            treeNodeAccessControlPanels = null;
            treeNodeWebsites = _navigator.WebsitesNodeAdd();
            this.WebsiteFoldersAdd(null);
            this.WebsitesAdd(null);
            // The websites branch is still populated when unlicensed, only collapsed.
            if (!Builder.CoordinatorNavigator.IsLicensed())
            {
                treeNodeWebsites.Collapse();
            }

            // Access Control Panels
            treeNodeAccessControlPanels = AccessControlPanelsNodeAdd();
            treeNodeAccessControlPanels.Expand();

            // Logical Views
            treeNodeLogicalViews = LogicalViewsNodeAdd();
            treeNodeLogicalViews.Expand();

            // Users and groups
            PopulateUsers();
            PopulateGroups();


            Program.CleanMemory();
        }

        /// <summary>
        /// Returns null when there is no conflict, otherwise a formatted message. Finding the
        /// device itself means its address and port are unchanged. VSOM NVR devices skip the camera
        /// check entirely. A clashing camera of type CameraView is ignored, while any other
        /// clashing camera is reported with its owning device's title.
        /// </summary>
        public string GetDuplicateAddressErrorMessage(Device device, string address, int port, DeviceType deviceType)
        {
            Device dupAddrPortDevice = Builder.CoordinatorDataStore.DeviceGetByAddressAndPort(device, address, port, deviceType);
            if (dupAddrPortDevice == device)
            {
                // The device's address info is not changed so the address used is not duplicate.
                return null;
            }
            else if (dupAddrPortDevice != null)
            {
                return string.Format(CoordinatorText.GetText(TextId.DeviceWithDuplicateAddressExists),
                    dupAddrPortDevice.Address, dupAddrPortDevice.Port, dupAddrPortDevice.Title);
            }
            else if (device.Type == DeviceType.EquipmentVsomNvr)
            {
                // No further checking is needed because no camera is being added directly to VSOM NVR device.
                return null;
            }

            Camera dupAddrPortCamera = Builder.CoordinatorDataStore.CameraGetByAddressAndPort(address, port);
            if (dupAddrPortCamera is CameraView)
            {
                return null;
            }
            else if (dupAddrPortCamera != null)
            {
                return string.Format(CoordinatorText.GetText(TextId.CameraWithDuplicateAddressExists),
                    dupAddrPortCamera.Address, dupAddrPortCamera.Port, dupAddrPortCamera.Title, dupAddrPortCamera.Device.Title);
            }

            return null;
        }

        /// <summary>
        /// Only these three root node fields are reset here; Initialize reassigns the maps,
        /// websites, panels and logical views root fields.
        /// </summary>
        public void Clear()
        {
            _navigator.TreeView.Nodes.Clear();

            treeNodeGroups = null;
            treeNodeDevices = null;
            treeNodeUsers = null;

            Program.CleanMemory();
        }

        #region General Functions

        /// <summary>
        /// Checks run in order: blank, then '/' replaced with '_', then comma, then trimmed length.
        /// Blank or comma input shows an error and returns oldName. An over-long name shows an
        /// error but still returns its first maxLength trimmed characters. With maxLength 50, a
        /// 60-character name becomes its first 50 characters.
        /// </summary>
        public string NodeTextEdited(TreeNode node, string oldName, string newName, int maxLength)
        {
            // check if name is blank...
            if (newName.Trim().Length == 0)
            {
                string caption = CoordinatorText.GetText(TextId.CoordinatorFailure);
                MessageBox.Show(CoordinatorText.GetText(TextId.NameCannotBeBlank), caption);
                return oldName;
            }

            newName = newName.Replace('/', '_');

            // check for comma...
            if (newName.Contains(","))
            {
                string caption = CoordinatorText.GetText(TextId.CoordinatorFailure);
                MessageBox.Show(CoordinatorText.GetText(TextId.NameCannotContainComma), caption);
                return oldName;
            }

            // check for length...
            if (newName.Trim().Length > maxLength)
            {
                string caption = CoordinatorText.GetText(TextId.CoordinatorFailure);
                MessageBox.Show(string.Format(CoordinatorText.GetText(TextId.NameMustBeNCharsOrLess), maxLength), caption);
                return newName.Trim().Substring(0, maxLength);
            }

            return newName.Trim();
        }

        public bool IsLorreriaCamera(Camera camera)
        {
            return camera.Manufacturer == EquipmentManufacturerConverter.GetDisplayText(EquipmentManufacturer.Lorreria);
        }

        /// <summary>
        /// Treats any device of type EquipmentVideoEncoder as a match, regardless of manufacturer.
        /// </summary>
        public bool IsLorreriaEncoder(Device encoder)
        {
            return encoder.Type == DeviceType.EquipmentVideoEncoder;
        }

        private void CamerasLoad(TreeNode parentNode, Device device)
        {
            // Iterates a copy of the camera list while each camera is loaded.
            foreach (Camera camera in device.Cameras.ToArray())
            {
                CameraLoad(parentNode, device, camera);
            }
        }

        /// <summary>
        /// Marks a camera as a virtual stream only when the device supports VStream and the title
        /// is exactly "V-Stream". Hot tile cameras are registered with the event monitor before the
        /// access and visibility checks, so they count even when no tree node is added.
        /// </summary>
        private void CameraLoad(TreeNode parentNode, Device device, Camera camera)
        {
            camera.IsVirtualStream = device.Capabilities.VStream && camera.Title == "V-Stream";

            CameraInfo ci = camera.Tag as CameraInfo;

            if (ci != null)
            {
                if (!camera.IsVirtualStream && ci.IsHotTile)
                {
                    Builder.CoordinatorViewer.EventMonitorCameraAdd();
                }
            }

            if (!UserHasAccessToCamera(camera))
            {
                return;
            }

            if (!camera.IsVisible)
            {
                return;
            }

            _navigator.CameraAppend(parentNode, camera);
        }

        /// <summary>
        /// Grants access when any display permission for the camera is Authorized. A null camera or
        /// null permission set denies access.
        /// </summary>
        public bool UserHasAccessToCamera(Camera camera)
        {
            if (camera == null)
            {
                return false;
            }

            Dictionary<PermissionCodeEnum, AuthorizationCodeEnum> permissions =
                Builder.CoordinatorPermissions.CurrentUserPermissions.GetDisplayPermissions(DirectoryNodeType.Camera, camera.Id);

            if (permissions == null)
            {
                return false;
            }

            return permissions.ContainsValue(AuthorizationCodeEnum.Authorized);
        }

        /// <summary>
        /// Asks once per camera that has local file recording while a local recording is in
        /// progress. Returns false as soon as the user answers No, and true otherwise, including
        /// for an empty list.
        /// </summary>
        private bool CamerasCheckRecordingStatus(List<Camera> cameras)
        {
            foreach (Camera camera in cameras)
            {
                Video video = Builder.CoordinatorViewer.VideoGet(camera);

                if (video == null)
                {
                    continue;
                }

                if (video.IsLocalFileRecording && Builder.CoordinatorViewer.IsLocalRecordingInProgress())
                {
                    string msg = CoordinatorText.GetText(TextId.CloseLiveCamerAndTerminateLocalRecording);
                    string caption = CoordinatorText.GetText(TextId.Warning);
                    if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void CamerasClose(List<Camera> cameras)
        {
            foreach (Camera camera in cameras)
            {
                CameraClose(camera);
            }
        }

        /// <summary>
        /// Closes the camera in the viewer and also deletes it from the store, its bookmarks and
        /// the collector.
        /// </summary>
        private void CameraClose(Camera camera)
        {
            Builder.CoordinatorViewer.CameraClose(camera);
            Builder.CoordinatorDataStore.CameraDelete(camera);
            Builder.CoordinatorBookmarks.BookmarksDelete(camera);
            Builder.CoordinatorCollector.RemoveItems(camera);
        }

        public void CameraUpdate(Camera camera)
        {
            _navigator.CameraUpdate(camera);
        }

        /// <summary>
        /// Refuses to start a new search while one is running. Otherwise it points the search form
        /// at the camera and shows it if hidden, setting the main form as owner after showing.
        /// </summary>
        public void Navigator_CameraSearch(TreeNode node, Camera camera)
        {
            if (Builder.FormCameraSearch.IsSearchInProgress)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.StopCurrentSearchBeforeStartingNewOne),
                    CoordinatorText.GetText(TextId.SearchMotionOnThisCamera));
                return;
            }

            Builder.FormCameraSearch.Camera = camera;

            if (!Builder.FormCameraSearch.Visible)
            {
                Builder.FormCameraSearch.Show();
                Builder.FormCameraSearch.Owner = Builder.FormMain;
            }
        }

        #endregion General Functions
    }
}
