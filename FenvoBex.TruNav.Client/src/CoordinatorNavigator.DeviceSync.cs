/*
 * Keeps the coordinator's navigation tree in step with the data store, and imports logical views
 * and their folders from an address book. The import creates a timestamped top-level folder,
 * stores the imported folders while remapping address-book folder ids to store ids, moves views
 * with no stored parent into the import folder, maps each view's address-book camera ids to real
 * Camera objects, stores the views, and then shows the folder. Each LastActivityChanged handler
 * refreshes one kind of tree content, folders before items, and then reapplies user permissions.
 * Each Refresh method first computes added, removed and updated lists by comparing tree nodes with
 * the store, and then applies them to the tree and to open viewers.
 */
using System;
using System.Collections.Generic;
using System.Linq; // used to convert List<T> to array
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using Device = FenvoBex.Hal.Device;

namespace FenvoBex.TruNav.Client
{
    public partial class CoordinatorNavigator
    {
        /// <summary>
        /// Imports Logical Views and Logical View folders from the address book
        /// into an initial top level folder on the Logical Views Tree.
        /// </summary>
        /// <param name="addressBook"></param>
        private void ImportLogicalViewsandLogicalViewFolders(
            AddressBookImportedTreeNodes addressBook)
        {
            // The import folder is created and stored first, so that its FolderId can serve as the
            // new parent for everything the address book placed at the top level.
            LogicalViewFolder viewTopLevelImportFolder =
                CreateTopLevelImportLogicalViewFolder();

            // Passes -1 as the old folder id and the import folder's id as the new one. The same
            // call pattern appears in AddImportedLogicalViewFoldersToDatabase, so imported entries
            // with a parent id of -1 end up under the import folder.
            addressBook.AdjustLogicalViewFolderIds(
                -1, viewTopLevelImportFolder.FolderId);

            // Folders are stored before any view. The views' parent ids must already hold store
            // ids when the parent check and the view insert run.
            AddImportedLogicalViewFoldersToDatabase(
                addressBook);

            // Runs after the folders are stored, so a folder whose insert failed is absent from
            // the store and its views are moved into the import folder here.
            EnsureAllLogicalViewsHaveParentFolder(
                addressBook, viewTopLevelImportFolder);

            AddImportedLogicalViewsToDatabase(addressBook);

            // Runs only after all views are stored, so the tree node built for the import folder
            // can include them.
            LogicalViewFolderAddWithLogicalViews(viewTopLevelImportFolder);

            _navigator.LogicalViewFolderExpandNode(true);
        }
        /// <summary>
        /// Create a Logical View folder on the tree for Logical Views imported 
        /// from the address book.
        /// </summary>
        private LogicalViewFolder CreateTopLevelImportLogicalViewFolder()
        {
            var topLevelImportFolder = new LogicalViewFolder();
            // The title is the localized format text filled with the current local time. In a .NET
            // custom format string, "/" and ":" are replaced by the current culture's date and
            // time separators, and HH gives a 24-hour clock.
            topLevelImportFolder.Title = string.Format(
                CoordinatorText.GetText(TextId.ImportLogicalViewsFolder),
                DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));

            // The folder is added to the store before it is returned. Callers read FolderId from
            // the returned object after this add.
            Builder.CoordinatorDataStore.LogicalViewFolderAdd(
                topLevelImportFolder);
            return topLevelImportFolder;
        }

        private void AddImportedLogicalViewFoldersToDatabase(
            AddressBookImportedTreeNodes addressBook)
        {
            // The order of LogicalViewFoldersImported matters. A child folder's parent id is
            // rewritten only when its parent is processed, so a parent listed earlier has already
            // been remapped by the time the child is stored.
            foreach (AddressBookLogicalViewFolderInfo viewFolderInfo in
                        addressBook.LogicalViewFoldersImported)
            {
                try
                {
                    // Entries that already carry an error message from an earlier stage are left
                    // out of the store. Any view that points at them is later moved into the
                    // import folder.
                    if (!string.IsNullOrEmpty(viewFolderInfo.ErrorMessage))
                    {
                        continue;
                    }

                    // The address-book id is read before the add because the add can change
                    // FolderId. The old value is needed to find every reference that must follow
                    // the folder to its new id.
                    int oldFolderID = viewFolderInfo.ViewFolder.FolderId;
                    Builder.CoordinatorDataStore.LogicalViewFolderAdd(
                        viewFolderInfo.ViewFolder);

                    // Rewrites references from the address-book id to the id the folder now has in
                    // the store, so child folders and views point at the stored folder.
                    addressBook.AdjustLogicalViewFolderIds(
                        oldFolderID, viewFolderInfo.ViewFolder.FolderId);
                }
                catch (Exception ex)
                {
                    // A failed insert does not stop the loop. The folder is logged and its message
                    // is recorded on the entry, and the remaining folders are still imported.
                    CoordinatorLogging.LogWarning(
                        string.Format(
                            "Failed to import LogicalViewFolder ({0}).",
                            viewFolderInfo.ViewFolder.Title));

                    viewFolderInfo.ErrorMessage = ex.Message;
                }
            }
        }

        private void EnsureAllLogicalViewsHaveParentFolder(
            AddressBookImportedTreeNodes addressBook,
            LogicalViewFolder viewTopLevelImportFolder)
        {
            //
            // For each imported LogicalView, ensure that the viewFolderInfo 
            // exists; if not, delete the association.
            // It could have been deleted if it contains no valid views because
            // the corresponding device is missing in the address book. 
            // This might occur in testing and during failed address book 
            // import operations.
            //
            foreach (AddressBookLogicalViewInfo viewInfo in
                        addressBook.LogicalViewsImported)
            {
                // Looks up the view's parent by the id it holds after remapping. A null result
                // means the folder was never stored, for example because its insert failed or it
                // had an error message.
                LogicalViewFolder viewFolderInfo =
                    Builder.CoordinatorDataStore.LogicalViewFolderGet(
                        viewInfo.View.Parent.FolderId);

                // Only views whose parent is missing are changed. A view whose parent exists keeps
                // its place in the imported hierarchy.
                if (viewFolderInfo != null)
                {
                    //
                    // All is well. The LogicalView's viewFolderInfo exists.
                    //
                    continue;
                }

                //
                // The viewFolderInfo doesn't exist. Move the LogicalView 
                // into the "Import" folder.
                //
                viewInfo.View.Parent.FolderId = viewTopLevelImportFolder.FolderId;
            }
        }

        private void AddImportedLogicalViewsToDatabase(
            AddressBookImportedTreeNodes addressBook)
        {
            foreach (AddressBookLogicalViewInfo viewInfo in
                        addressBook.LogicalViewsImported)
            {
                try
                {
                    // A view that failed at an earlier stage is skipped rather than retried.
                    if (!string.IsNullOrEmpty(viewInfo.ErrorMessage))
                    {
                        continue;
                    }

                    // The camera mapping runs inside the try block, so an exception while
                    // resolving cameras marks the view as failed and keeps it out of the store.
                    AdjustCameraIdsInLogicalView(addressBook, viewInfo);

                    // The view is stored after its CameraList has been filled from the imported
                    // devices.
                    Builder.CoordinatorDataStore.LogicalViewAdd(
                        viewInfo.View);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogWarning(string.Format(
                        "Import LogicalView {0}: the likely cause is a unique constraint violation on the ID or the Title",
                        viewInfo.View.Title));

                    // The exception message is kept on the entry, and the loop goes on with the
                    // next view.
                    viewInfo.ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Resolves a view's cameras by pairing each address-book camera id with a slot and finding
        /// the camera in that slot on the imported device. Example: the view lists camera id 12,
        /// and a device's CameraIdList maps 12 to slot 5. FindCameraBySlot then returns that
        /// device's camera with Slot 5, and the camera is appended to the view's CameraList. Every
        /// device is scanned, so an id found on more than one device adds one camera per match. The
        /// CameraIdList itself is not changed.
        /// </summary>
        public void AdjustCameraIdsInLogicalView(
            AddressBookImportedTreeNodes addressBook,
                AddressBookLogicalViewInfo viewInfo)
        {
            //
            // CameraIdList contains the address book camera ID.
            // Adjust it to the database camera ID.
            // 
            // First, find the <mapping> element corresponding
            // to the DeviceInfo stored in the LogicalView instance.
            //
            foreach (AddressBookDeviceInfo deviceInfo in
                        addressBook.DevicesImported)
            {
                //
                // Get old camera ID (from address book) 
                // and slot. 
                //
                Dictionary<int,
                  int> dictCameraIdsXmlToSlotValue =
                  addressBook.CameraIdsFromXml(
                  deviceInfo.CameraIdList);

                //
                // Using the old camera ID and a corresponding
                // camera from the DeviceInfo instance,
                // add it to the LogicalView instance
                // (which wasn't set up by importing).
                //
                foreach (int cameraIdXml in viewInfo.CameraIdList)
                {
                    //
                    // Do we have the old camera ID in this
                    // device's cameras?
                    //
                    if (!dictCameraIdsXmlToSlotValue.ContainsKey(
                        cameraIdXml))
                    {
                        // This camera id does not belong to this device, so it is left for the
                        // other devices in the outer loop.
                        continue;
                    }

                    //
                    // Find the slot value from the XML.
                    // The value stored in XML looks like
                    // this: slot_5, with the slot value
                    // following the underscore.
                    //
                    int slotValue = dictCameraIdsXmlToSlotValue[
                        cameraIdXml];

                    //
                    // In the camera list, find the
                    // logical slot value matching the value
                    // found in the XML.
                    //
                    Camera camera = FindCameraBySlot(
                        deviceInfo.Device, slotValue);

                    // An id whose slot has no matching camera on the device is dropped, and the
                    // view is stored without it.
                    if (camera != null)
                    {
                        viewInfo.View.CameraList.Add(camera);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first camera whose Slot equals the given slot, or null when none does. The
        /// search order is the device's own cameras, then each encoder's cameras, then each
        /// panoramic camera's cameras, so a slot number found in more than one place resolves to
        /// the earliest group.
        /// </summary>
        protected Camera FindCameraBySlot(
            Device device, int slot)
        {
            foreach (Camera camera in device.Cameras)
            {
                if (camera.Slot == slot)
                {
                    return camera;
                }
            }
            foreach (Encoder encoder in device.Encoders)
            {
                foreach (Camera camera in encoder.Cameras)
                {
                    if (camera.Slot == slot)
                    {
                        return camera;
                    }
                }
            }
            foreach (CameraPanoramic panoramic in
                device.PanoramicCameras)
            {
                foreach (Camera camera in panoramic.Cameras)
                {
                    if (camera.Slot == slot)
                    {
                        return camera;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Folders are refreshed before devices so that new devices can find their parent folder
        /// nodes. Permissions are applied to the refreshed tree before the list of permissioned
        /// devices and cameras is rebuilt. Any exception is logged and not passed to the caller.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedFolderDeviceCamera()
        {
            try
            {
                RefreshDeviceFolders();
                RefreshDevices();
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                Builder.CoordinatorDataStore.BuildListOfPermissionedDevicesAndCameras();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't sync to folder and device changes from server", ex);
            }
        }

        /// <summary>
        /// Map folders come before maps so that new maps find their parent nodes. Failures are
        /// logged and not thrown.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedMapFolderAndMap()
        {
            try
            {
                RefreshMapFolders();
                RefreshMaps();
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't sync to map  and map folder changes from server", ex);
            }
        }

        /// <summary>
        /// Website folders are refreshed before websites, then permissions are reapplied. An
        /// exception is logged and goes no further.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedWebSiteFolderAndWebSite()
        {
            try
            {
                RefreshWebSiteFolders();
                RefreshWebSites();
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Couldn't sync to website  and website folder changes from server", ex);
            }
        }

        /// <summary>
        /// This handler has no try/catch, so an exception from a refresh or permission step reaches
        /// whoever raised the event.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedAccessControlPanelAndFolder()
        {
            RefreshAccessControlPanelFolders();
            RefreshAccessControlPanels();
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
            Builder.CoordinatorDataStore.BuildListOfPermissionedAccesControlPanel();
        }

        /// <summary>
        /// Like the access-control handler, this one lets exceptions reach the caller. It only
        /// refreshes and reapplies permissions.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedLogicalViewAndFolder()
        {
            RefreshLogicalViewFolders();
            RefreshLogicalViews();
            Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
        }

        #region Synchronize Folders ---------------------------------------------

        /// <summary>
        /// All three lists are computed from the tree before any node changes, so adding or
        /// deleting nodes here does not affect which folders count as removed or updated.
        /// </summary>
        private void RefreshDeviceFolders()
        {
            List<DeviceFolder> folders_Added = GetAddedDeviceFolders();
            List<DeviceFolder> folders_Removed = GetRemovedDeviceFolders();
            List<DeviceFolder> folders_Updated = GetUpdatedDeviceFolders();

            foreach (DeviceFolder folder in folders_Added)
            {
                // Checks by id once more before adding. A folder can still gain a node after the
                // added list was built, and this check keeps it from being added twice.
                if(_navigator.DeviceFolderNodeFind(folder.Id) == null)
                {
                    // A folder with no parent is placed under the node found for id -1, which is
                    // the lookup used for the top level.
                    int parentId = (folder.Parent == null) ?
                   -1 : folder.Parent.Id;
                    TreeNode node_Parent = _navigator.DeviceFolderNodeFind(parentId);
                    DeviceFolderAdd(folder, node_Parent);

                }
            }
            foreach (DeviceFolder folder in folders_Removed)
            {
                DeviceFolderDelete(folder, false);
            }
            foreach (DeviceFolder folder in folders_Updated)
            {
                _navigator.DeviceFolderUpdate(folder);
            }
        }
        private List<DeviceFolder> GetAddedDeviceFolders()
        {
            List<DeviceFolder> folders_Added = new List<DeviceFolder>();
            foreach (DeviceFolder folder in
                Builder.CoordinatorDataStore.DeviceFolders)
            {
                if (!_navigator.ContainsDeviceFolder(folder))
                {
                    folders_Added.Add(folder);
                }
            }
            return folders_Added;
        }
        private List<DeviceFolder> GetRemovedDeviceFolders()
        {
            List<DeviceFolder> folders_Removed = new List<DeviceFolder>();
            foreach (TreeNode node in _navigator.AllNodesDeviceFolder)
            {
                // Each node from AllNodesDeviceFolder is expected to carry a DeviceFolder tag. The
                // folder's Id is read straight after the as-cast.
                DeviceFolder folder = node.Tag as DeviceFolder;
                if (!Builder.CoordinatorDataStore.ContainsDeviceFolder(folder.Id))
                {
                    folders_Removed.Add(folder);
                }
            }
            return folders_Removed;
        }
        private List<DeviceFolder> GetUpdatedDeviceFolders()
        {
            List<DeviceFolder> folders_Updated = new List<DeviceFolder>();
            foreach (TreeNode node in _navigator.AllNodesDeviceFolder)
            {
                DeviceFolder folder = node.Tag as DeviceFolder;
                // Only folders still in the store are checked for changes. Folders missing from
                // the store are handled by GetRemovedDeviceFolders.
                if (Builder.CoordinatorDataStore.ContainsDeviceFolder(folder.Id))
                {
                    if (HasDeviceFolderAppearanceChanged(node, folder))
                    {
                        folders_Updated.Add(folder);
                    }
                }
            }
            return folders_Updated;
        }
        /// <summary>
        /// A folder counts as changed when its title differs from the node text or when its parent
        /// differs from the node's parent. A null node counts as unchanged.
        /// </summary>
        private bool HasDeviceFolderAppearanceChanged(
            TreeNode deviceFolderNode, DeviceFolder folder)
        {
            if (deviceFolderNode == null)
            {
                return false;
            }
            if (folder.Title != deviceFolderNode.Text)
            {
                return true;
            }
            return HasDeviceFolderParentChanged(folder, deviceFolderNode);
        }
        /// <summary>
        /// Four cases, in order. A top-level folder whose node sits directly under treeNodeDevices
        /// is unchanged. A top-level folder nested anywhere else has changed. A folder with a
        /// parent whose node is not under a DeviceFolder node has changed. Otherwise the ids
        /// decide: a parent Id of 7 against a node parent of 7 is unchanged, and against 9 it has
        /// changed.
        /// </summary>
        private bool HasDeviceFolderParentChanged(DeviceFolder folder,
            TreeNode deviceFolderNode)
        {
            if ((folder.Parent == null) &&
                (deviceFolderNode.Parent == treeNodeDevices))
            {
                return false;
            }
            if (folder.Parent == null)
            {
                return true;
            }
            if (!(deviceFolderNode.Parent.Tag is DeviceFolder))
            {
                return true;
            }

            if (folder.Parent.Id ==
                (deviceFolderNode.Parent.Tag as DeviceFolder).Id)
            {
                return false;
            }
            return true;
        }

        private void RefreshDevices()
        {
            // As with folders, all three device lists are computed before the tree changes.
            // Computing the updated list also writes fresh connection status onto the devices
            // through HasConnectionChanged.
            List<Device> devices_Added = GetAddedDevices();
            List<Device> devices_Removed = GetRemovedDevices();
            List<Device> devices_Updated = GetUpdatedDevices();

            foreach (Device device in devices_Added)
            {
                TreeNode nodeParentFolder = _navigator.DeviceFolderNodeFind(device.ParentFolderId);
                // Each new device is placed under the node for its ParentFolderId, and the
                // permissioned list is rebuilt after every add rather than once at the end.
                DeviceAddWithChildren(device, nodeParentFolder);
                Builder.CoordinatorDataStore.BuildListOfPermissionedDevicesAndCameras();
            }

            //
            // Special handling for panoramics!
            //
            // DeviceAddWithChildren() retrieves the camera list from the daeon
            // and all associated channels, as of Navigator 6.1.   Thus, 
            // no special handling is required for panoramics.
            //

            foreach (Device device in devices_Removed)
            {
                // A removed device goes through four steps: the silent delete, removal of its tree
                // node, deletion of its notifications in the store, and removal from the
                // collector.
                DeviceDeleteDoSilently(device);

                _navigator.DeviceDelete(device);

                Builder.CoordinatorDataStore.NotificationsDeleteForDevice(
                    device.Id);
                Builder.CoordinatorCollector.RemoveItems(device);
            }
            foreach (Device device in devices_Updated)
            {
                // IsConnected was just refreshed during GetUpdatedDevices. Camera changes are
                // reconciled only for connected devices, but every updated device gets its node
                // refreshed.
                if (device.IsConnected == true)
                {
                    UpdateDeviceCameras(device);
                }
                _navigator.DeviceUpdate(device);
            }
        }
        private List<Device> GetAddedDevices()
        {
            List<Device> devices_Added = new List<Device>();
            foreach (Device device in
                Builder.CoordinatorDataStore.Devices)
            {
                if (!_navigator.ContainsDevice(device))
                {
                    devices_Added.Add(device);
                }
            }
            return devices_Added;
        }
        private List<Device> GetRemovedDevices()
        {
            List<Device> devices_Removed = new List<Device>();
            foreach (TreeNode node in _navigator.AllNodesDevice)
            {
                Device device = node.Tag as Device;
                //
                // CameraPanoramic and Encoders are actually child cameras
                // associated with a Device.  They are not stored as top
                // level Devices and should not be removed if they are not 
                // found in the data store.
                //
                if (device is CameraPanoramic || device is Encoder)
                {
                    continue;
                }
                // Only top-level devices that the store no longer holds by Id are treated as
                // removed.
                if (!Builder.CoordinatorDataStore.ContainsDevice(device.Id))
                {
                    devices_Removed.Add(device);
                }
            }
            return devices_Removed;
        }
        private List<Device> GetUpdatedDevices()
        {
            List<Device> devices_Updated = new List<Device>();
            foreach (TreeNode node in _navigator.AllNodesDevice)
            {
                Device device = node.Tag as Device;
                // Devices no longer in the store are skipped here because GetRemovedDevices
                // handles them.
                if (Builder.CoordinatorDataStore.ContainsDevice(device.Id))
                {
                    if (HasDeviceAppearanceChanged(device))
                    {
                        devices_Updated.Add(device);
                    }
                }
            }
            return devices_Updated;
        }
        private bool HasDeviceAppearanceChanged(Device device)
        {
            // The node is used without a null check, so the device is expected to have a node in
            // the tree. Every caller takes it from AllNodesDevice.
            TreeNode deviceNode = _navigator.DeviceNodeFind(device);
            //
            // Check parent folder, Title, Connection status, 
            // cameras and Encoders
            //
            if (HasDeviceParentChanged(device, deviceNode))
            {
                return true;
            }
            if (device.Title != deviceNode.Text)
            {
                return true;
            }
            // The checks short-circuit in this order. HasConnectionChanged updates the device's
            // connection and verified flags and can close viewers, so it does not run when the
            // parent or title has already changed.
            if (HasConnectionChanged(deviceNode, device))
            {
                return true;
            }
            if (HaveCamerasChanged(deviceNode, device))
            {
                return true;
            }
            if (HaveEncodersChanged(deviceNode, device))
            {
                return true;
            }
            if (HavePanoramicCamerasChanged(deviceNode, device))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates the device's connected and verified status and reports
        /// whether the device's tree image has changed.
        /// </summary>
        private bool HasConnectionChanged(TreeNode deviceNode, Device device)
        {
            // Both statuses come from the store by device id and are written onto the device and
            // onto its DeviceInfo tag. This write happens even when the method returns false.
            bool status = Builder.CoordinatorDataStore.
                GetConnectedStatus(device.Id);

            bool verifiedStatus = Builder.CoordinatorDataStore.
               GetVerifiedStatus(device.Id);

            device.IsConnected = status;
            DeviceInfo deviceInfo = (DeviceInfo)device.Tag;
            deviceInfo.IsVerified = verifiedStatus;

            // A change is detected through the tree image. A status change counts only if it
            // changes the image index the navigator picks for the device.
            int imageIndex = _navigator.DeviceImageIndexGet(device);

            if (deviceNode.ImageIndex != imageIndex)
            {
                // The extra steps run only when the device is now disconnected. A newly connected
                // device just reports the change.
                if (device.IsConnected == false)
                {
                    //
                    // Close any viewers showing a revoked or deleted device.
                    // The device can still be displayed even after deletion
                    // from the tree.  On a server, the device and cameras
                    // remain in memory until the device's pull thread
                    // times out or the device connects to HAL.  
                    //
                    Builder.CoordinatorViewer.CamerasClose(device);
                    // Runs after the device's viewers have been closed.
                    Builder.CoordinatorHal.SyncDeviceLogin(device);
                }
                return true;
            }
            return false;
        }
        private bool HaveCamerasChanged(TreeNode deviceNode, Device device)
        {
            List<TreeNode> cameraNodes = _navigator.DeviceGetCameraNodes(deviceNode);
            return HaveDeviceCamerasChanged(cameraNodes, device);
        }
        private bool HaveEncodersChanged(TreeNode deviceNode, Hal.Device device)
        {
            List<TreeNode> encoderNodes = _navigator.DeviceGetEncoderNodes(deviceNode);
            // A different number of encoder nodes is enough to report a change, without looking at
            // any encoder's cameras.
            if (device.Encoders.Count != encoderNodes.Count)
            {
                return true;
            }
            foreach (TreeNode encoderNode in encoderNodes)
            {
                List<TreeNode> encoderCameraNodes =
                    _navigator.DeviceGetCameraNodes(encoderNode);
                // Each encoder node's tag is used as the Device whose visible cameras are compared
                // with that node's camera children.
                Encoder encoder = encoderNode.Tag as Encoder;
                if (HaveDeviceCamerasChanged(encoderCameraNodes, encoder))
                {
                    return true;
                }
            }
            return false;
        }

        private bool HavePanoramicCamerasChanged(TreeNode deviceNode, Device device)
        {
            List<TreeNode> panoramicCameraNodes =
                _navigator.DeviceGetPanoramicCameraNodes(deviceNode);

            // As with encoders, the counts are compared first, and then each panoramic camera's
            // child camera nodes are compared with its own camera list.
            if (device.PanoramicCameras.Count != panoramicCameraNodes.Count)
            {
                return true;
            }
            foreach (TreeNode node in panoramicCameraNodes)
            {
                List<TreeNode> deviceCameraNodes =
                    _navigator.DeviceGetCameraNodes(node);
                CameraPanoramic panoramic = node.Tag as CameraPanoramic;
                if (HaveDeviceCamerasChanged(deviceCameraNodes, panoramic))
                {
                    return true;
                }
            }
            return false;
        }

        private bool HaveDeviceCamerasChanged(
            List<TreeNode> cameraNodes,
            Device device)
        {
            // Compares the number of visible cameras with the number of camera nodes, since hidden
            // cameras get no node. Example: 4 cameras with 3 visible and 3 nodes passes on to the
            // per-node type check, while 2 nodes reports a change.
            if (DeviceCamerasVisible(device) !=
                cameraNodes.Count)
            {
                return true;
            }
            for (int camera = 0; camera < cameraNodes.Count; camera++)
            {
                try
                {
                    Camera deviceCamera = device.Cameras[camera];
                    TreeNode cameraNode = cameraNodes[camera];

                    // With equal counts, the only per-camera test is whether the navigator reports
                    // a changed camera type for a node. The first such node ends the scan.
                    if (_navigator.HasCameraTypeChanged(cameraNode))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return false;
        }
        /// <summary>
        /// ParentFolderId -1 marks a device at the top level. A device at the top level with its
        /// node directly under treeNodeDevices is unchanged. A mismatch on either side counts as a
        /// change. Otherwise the device's folder id is compared with the Id of the DeviceFolder tag
        /// on the node's parent.
        /// </summary>
        private bool HasDeviceParentChanged(Device device,
            TreeNode deviceNode)
        {
            if ((device.ParentFolderId == -1) &&
                (deviceNode.Parent == treeNodeDevices))
            {
                return false;
            }
            if (device.ParentFolderId == -1)
            {
                return true;
            }
            if (deviceNode.Parent == treeNodeDevices)
            {
                return true;
            }

            // Reaching this line means the node's parent is not treeNodeDevices, and that parent's
            // tag is read as a DeviceFolder.
            if (device.ParentFolderId ==
                (deviceNode.Parent.Tag as DeviceFolder).Id)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Counts only cameras with IsVisible set. This is the number of camera nodes a device is
        /// expected to have.
        /// </summary>
        private int DeviceCamerasVisible(Device device)
        {
            int camerasVisible = 0;
            foreach (Camera camera in device.Cameras)
            {
                if (camera.IsVisible)
                {
                    camerasVisible++;
                }
            }
            return camerasVisible;
        }
        private void UpdateDeviceCameras(Device device)
        {
            // Added cameras are handled before removed ones. Added cameras lead to a configuration
            // retrieval, and removed cameras only have their viewers closed. The tree node itself
            // is refreshed afterwards by RefreshDevices.
            HandleAddedCameras(device);
            HandleRemovedCameras(device);
        }

        private void HandleAddedCameras(Device device)
        {
            // The list is used only for its count. Any new visible camera triggers one
            // configuration retrieval for the whole device rather than an add for each camera.
            if (GetAddedCameras(device).Count != 0)
            {
                Builder.CoordinatorHal.ConfigurationDeviceRetrieve(device);
            }
        }

        private List<Camera> GetAddedCameras(Device device)
        {
            List<Camera> addedCameras = new List<Camera>();
            TreeNode deviceNode = _navigator.DeviceNodeFind(device);

            // A device with no node has nothing to compare against, so it reports no added
            // cameras.
            if (deviceNode == null)
            {
                return addedCameras;
            }

            // The loop runs over an array copy of the camera list, not over the live list.
            foreach (Camera camera in device.Cameras.ToArray<Camera>())
            {
                // Only the device node's direct children are checked, by camera Id. A visible
                // camera with no matching child node counts as added, and hidden cameras never do.
                if (!DeviceNodeContains(deviceNode, camera) && camera.IsVisible)
                {
                    // This query also has a side effect: it copies the device's Capabilities onto
                    // each added camera's own Device.
                    camera.Device.Capabilities = device.Capabilities;
                    addedCameras.Add(camera);
                }
            }
            return addedCameras;
        }



        /// <summary>
        /// Removed cameras are only closed in the viewer, silently. The method does not touch the
        /// tree.
        /// </summary>
        private void HandleRemovedCameras(Device device)
        {
            List<Camera> removedCameras = GetRemovedCameras(device);

            foreach (Camera camera in removedCameras)
            {
                Builder.CoordinatorViewer.CameraCloseSilent(camera);
            }
        }

        /// <summary>
        /// Collects tree cameras that the store no longer lists for this device. It looks in three
        /// places: direct child nodes, the cameras under each panoramic node, and the cameras under
        /// each encoder node. Every check is made against the top-level device.
        /// </summary>
        private List<Camera> GetRemovedCameras(Device device)
        {
            List<Camera> removedCameras =
                new List<Camera>();
            TreeNode deviceNode = _navigator.DeviceNodeFind(device);
            if (deviceNode == null)
            {
                return removedCameras;
            }

            foreach (TreeNode childNode in deviceNode.Nodes)
            {
                // Child nodes whose tag is not a Camera, such as encoder or panoramic nodes, give
                // null here and are skipped.
                Camera camera = childNode.Tag as Camera;

                if (camera != null)
                {
                    if (!Builder.CoordinatorDataStore.DeviceContainsCamera(device, camera))
                    {
                        removedCameras.Add(camera);
                    }
                }
            }
            foreach (TreeNode panoramicNode in
                _navigator.DeviceGetPanoramicCameraNodes(deviceNode))
            {
                foreach (TreeNode cameraNode in
                  _navigator.DeviceGetCameraNodes(panoramicNode))
                {
                    Camera camera = cameraNode.Tag as Camera;
                    if (camera != null)
                    {
                        if (!Builder.CoordinatorDataStore.DeviceContainsCamera(device, camera))
                        {
                            removedCameras.Add(camera);
                        }
                    }
                }
            }
            foreach (TreeNode encoderNode in
                _navigator.DeviceGetEncoderNodes(deviceNode))
            {
                foreach (TreeNode cameraNode in
                  _navigator.DeviceGetCameraNodes(encoderNode))
                {
                    Camera camera = cameraNode.Tag as Camera;
                    if (camera != null)
                    {
                        if (!Builder.CoordinatorDataStore.DeviceContainsCamera(device, camera))
                        {
                            removedCameras.Add(camera);
                        }
                    }
                }
            }

            return removedCameras;
        }
        /// <summary>
        /// Looks only at direct child nodes and matches on camera Id rather than on the object, so
        /// a new Camera instance with the same Id counts as present.
        /// </summary>
        public bool DeviceNodeContains(
            TreeNode deviceNode, Camera camera)
        {
            foreach (TreeNode childNode in deviceNode.Nodes)
            {
                Camera existingCamera = childNode.Tag as Camera;
                if (existingCamera != null)
                {
                    if (existingCamera.Id == camera.Id)
                    {
                        return true;
                    }
                }

            }
            return false;
        }
        #endregion Synchronize Folders

        #region Synchronize Maps ------------------------------------------------
        private void RefreshMapFolders()
        {
            List<MapFolder> folders_Added = GetAddedMapFolders();
            List<MapFolder> folders_Removed = GetRemovedMapFolders();
            List<MapFolder> folders_Updated = GetUpdatedMapFolders();

            // Unlike device folders, added map folders are not checked for an existing node again
            // before they are added.
            foreach (MapFolder folder in folders_Added)
            {
                int parentId =
                    (folder.Parent == null) ? -1 : folder.Parent.Id;

                TreeNode node_Parent =
                    _navigator.MapFolderNodeFind(parentId);
                MapFolderAdd(folder, node_Parent);
            }
            foreach (MapFolder folder in folders_Removed)
            {
                TreeNode node_Folder =
                    _navigator.MapFolderNodeFind(folder.Id);
                // Viewers are closed before the node is deleted, because the close walks that
                // node's children to find the maps. A folder with no node is skipped.
                if (node_Folder != null)
                {
                    MapFolderCloseMapView(node_Folder);
                    _navigator.MapFolderDelete(folder);
                }
            }
            foreach (MapFolder folder in folders_Updated)
            {
                _navigator.MapFolderUpdate(folder);
            }
        }

        /// <summary>
        /// Closes every map under the node, recursing into subfolder nodes so maps at any depth are
        /// closed.
        /// </summary>
        private void MapFolderCloseMapView(TreeNode node)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                Map map = childNode.Tag as Map;
                if (map != null)
                {
                    Builder.CoordinatorViewer.MapClose(map);
                }
                else if (childNode.Tag is MapFolder)
                {
                    MapFolderCloseMapView(childNode);
                }
            }
        }
        private List<MapFolder> GetAddedMapFolders()
        {
            List<MapFolder> folders_Added = new List<MapFolder>();
            foreach (MapFolder folder in
                Builder.CoordinatorDataStore.MapFolders)
            {
                if (!_navigator.ContainsMapFolder(folder))
                {
                    folders_Added.Add(folder);
                }
            }
            return folders_Added;
        }
        private List<MapFolder> GetRemovedMapFolders()
        {
            List<MapFolder> folders_Removed = new List<MapFolder>();
            foreach (TreeNode node in _navigator.AllNodesMapFolder)
            {
                MapFolder folder = node.Tag as MapFolder;

                // Each node in AllNodesMapFolder is expected to carry a MapFolder tag. Folders
                // whose Id is no longer in the store are removed.
                if (!Builder.CoordinatorDataStore.ContainsMapFolder(folder.Id))
                {
                    folders_Removed.Add(folder);
                }
            }
            return folders_Removed;
        }
        private List<MapFolder> GetUpdatedMapFolders()
        {
            List<MapFolder> folders_Updated = new List<MapFolder>();
            foreach (TreeNode node in _navigator.AllNodesMapFolder)
            {
                MapFolder mapFolder = node.Tag as MapFolder;
                if (Builder.CoordinatorDataStore.ContainsMapFolder(mapFolder.Id))
                {
                    if (HasMapFolderAppearanceChange(mapFolder, node))
                    {
                        folders_Updated.Add(mapFolder);
                    }
                }
            }
            return folders_Updated;
        }
        /// <summary>
        /// Same rules as the device-folder check, with treeNodeMaps as the top level. The title is
        /// compared first. A folder at the top level must sit directly under treeNodeMaps.
        /// Otherwise the parent node must be a MapFolder with the same Id.
        /// </summary>
        private bool HasMapFolderAppearanceChange(
            MapFolder mapFolder,
            TreeNode mapFolderNode)
        {
            if (mapFolder.Title != mapFolderNode.Text)
            {
                return true;
            }
            if ((mapFolder.Parent == null) &&
                (mapFolderNode.Parent == treeNodeMaps))
            {
                return false;
            }
            if (mapFolder.Parent == null)
            {
                return true;
            }
            if (!(mapFolderNode.Parent.Tag is MapFolder))
            {
                return true;
            }

            if (mapFolder.Parent.Id ==
                (mapFolderNode.Parent.Tag as MapFolder).Id)
            {
                return false;
            }
            return true;
        }

        private void RefreshMaps()
        {
            List<Map> maps_Added = GetAddedMaps();
            List<Map> maps_Removed = GetRemovedMaps();
            List<Map> maps_Updated = GetUpdatedMaps();

            // A map with no parent goes to the node found for id -1.
            foreach (Map map in maps_Added)
            {
                int parentId = (map.Parent == null) ? -1 : map.Parent.Id;

                TreeNode mapFolderNode_Parent =
                    _navigator.MapFolderNodeFind(parentId);
                MapAdd(map, mapFolderNode_Parent);
            }
            foreach (Map map in maps_Removed)
            {
                MapDelete(map);
            }
            foreach (Map map in maps_Updated)
            {
                // The tree node is updated first, and then any open viewer showing the map is
                // rebuilt from the store's current object.
                _navigator.MapUpdate(map);
                MapUpdateViewer(map);
            }
        }

        /// <summary>
        /// Each open map control with the same Id is reloaded by clearing its Tile and adding the
        /// map to that tile again. A control whose parent is not a Tile is left alone.
        /// </summary>
        private void MapUpdateViewer(Map map)
        {
            foreach (MapControl mapControl in Builder.CoordinatorViewer.Maps)
            {
                if (map != null && mapControl != null)
                {
                    if (map.Id == mapControl.Id)
                    {
                        Tile tile = mapControl.Parent as Tile;
                        if (tile != null)
                        {
                            tile.Clear();
                            Builder.CoordinatorViewer.MapAdd(map, tile);
                        }
                    }
                }

            }
        }
        private List<Map> GetAddedMaps()
        {
            List<Map> maps_Added = new List<Map>();
            foreach (Map map in Builder.CoordinatorDataStore.Maps)
            {
                if (!_navigator.ContainsMap(map))
                {
                    maps_Added.Add(map);
                }
            }
            return maps_Added;
        }
        private List<Map> GetRemovedMaps()
        {
            List<Map> maps_Removed = new List<Map>();
            foreach (TreeNode node in _navigator.AllNodesMap)
            {
                Map map = node.Tag as Map;
                if (!Builder.CoordinatorDataStore.ContainsMap(map.Id))
                {
                    maps_Removed.Add(map);
                }
            }
            return maps_Removed;
        }
        private List<Map> GetUpdatedMaps()
        {
            List<Map> maps_Updated = new List<Map>();
            foreach (TreeNode node in _navigator.AllNodesMap)
            {
                Map map = node.Tag as Map;
                if (Builder.CoordinatorDataStore.ContainsMap(map.Id))
                {
                    // The store's current Map is compared, since the node's own Map may be an
                    // older copy.
                    map = Builder.CoordinatorDataStore.MapGet(map.Id);
                    if (HasMapAppearanceChange(map, node))
                    {
                        // The node tag is replaced only when a change was found, so later
                        // comparisons and viewer reloads use the store's object.
                        node.Tag = map;
                        maps_Updated.Add(map);
                    }
                }
            }
            return maps_Updated;
        }
        /// <summary>
        /// Same decision order as HasMapFolderAppearanceChange: title, then top-level placement
        /// under treeNodeMaps, then the parent MapFolder Id.
        /// </summary>
        private bool HasMapAppearanceChange(
            Map map,
            TreeNode mapNode)
        {
            if (map.Title != mapNode.Text)
            {
                return true;
            }
            if ((map.Parent == null) &&
                (mapNode.Parent == treeNodeMaps))
            {
                return false;
            }
            if (map.Parent == null)
            {
                return true;
            }
            if (!(mapNode.Parent.Tag is MapFolder))
            {
                return true;
            }

            if (map.Parent.Id ==
                (mapNode.Parent.Tag as MapFolder).Id)
            {
                return false;
            }
            return true;
        }

        #endregion Synchronize Maps

        #region Synchronize Websites --------------------------------------------
        private void RefreshWebSiteFolders()
        {
            List<WebsiteFolder> folders_Added = GetAddedWebSiteFolders();
            List<WebsiteFolder> folders_Removed = GetRemovedWebSiteFolders();
            List<WebsiteFolder> folders_Updated = GetUpdatedWebSiteFolders();

            foreach (WebsiteFolder folder in folders_Added)
            {
                // Top-level website folders use -1 as the parent id for the node lookup.
                int parentId = (folder.Parent == null) ? -1 : folder.Parent.Id;
                TreeNode parentNode =
                    _navigator.WebsiteFolderNodeFind(parentId);
                _navigator.WebsiteFolderAdd(parentNode, folder);
            }
            foreach (WebsiteFolder folder in folders_Removed)
            {
                TreeNode node_Folder = _navigator.WebsiteFolderNodeFind(folder.Id);
                // Only the folder's direct child nodes are visited. Their tags are passed to
                // WebsiteClose before the folder node is deleted.
                foreach (TreeNode node_Website in node_Folder.Nodes)
                {
                    Website website = node_Website.Tag as Website;
                    Builder.CoordinatorViewer.WebsiteClose(website);
                }
                _navigator.WebsiteFolderDelete(folder);
            }
            foreach (WebsiteFolder folder in folders_Updated)
            {
                _navigator.WebsiteFolderUpdate(folder);
            }
        }
        #endregion Synchronize Websites
    }
}
