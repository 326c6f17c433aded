/*
 * Keeps a tree of nodes in sync with devices, where each device node carries its device object in
 * Tag and sits under the treeNodeDevices root, a folder or a parent device. Lookups walk the
 * subtree depth-first and match devices by Id, so the tree is searched rather than indexed.
 * DeviceAdd creates a node once per Id and inserts it among its device siblings in title order.
 * DeviceUpdate reconciles one device's node with the device's current state: it picks the parent,
 * adds or moves the node, refreshes its icon, text and tooltip, removes stale children, and
 * refreshes cameras, panoramic cameras and encoders if the device is connected. The context menu
 * handlers pass the selected node and its Tag to Fire methods, which raise the matching public
 * event only when it has subscribers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Provides user control interface for navigation of DVRs
    /// and their components (cameras, sites and alarm i/o).
    /// </summary>
    public partial class Navigator : System.Windows.Forms.UserControl
    {
        #region Devices

        //  The following structures and methods create a hierarchy of nodes,
        //  where a node is a reference to a Device.  At the top of the hierarchy
        //  is the TreeNodeDevices.
        //

        /// <summary>
        /// Creates a list of devices under the devices root node.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FenvoBex.Hal.Device> Devices               
        {
            // Builds a new list on every read by walking the whole subtree under treeNodeDevices,
            // so the result is a snapshot and changing it does not change the tree.
            get 
            {
                List<FenvoBex.Hal.Device> devices = new List<FenvoBex.Hal.Device>();
                // The walk is pre-order, so a device appears in the list before any device nested
                // below its node.
                DevicesGet(treeNodeDevices, devices);
                return devices;
            }
        }


        /// <summary>
        /// Recursive.  Called by Devices (the property).
        /// </summary>
        private void DevicesGet(TreeNode node, List<FenvoBex.Hal.Device> devices)
        {
            // Lets the walk start from an unset root; in that case the property returns an empty
            // list.
            if (node == null)
            {
                return;
            }

            // A node that fails IsDeviceNode is not collected, but the loop below still visits its
            // children, so devices placed inside folders are found too.
            if (IsDeviceNode(node))
            {
                // The Tag is read with an as cast, so whatever IsDeviceNode accepts is added as
                // the Tag's Device value.
                devices.Add(node.Tag as FenvoBex.Hal.Device);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                // Recursion depth equals the depth of the tree below the root.
                DevicesGet(childNode, devices);
            }
        }


        /// <summary>
        /// Retrieves all cameras grouped in array list.
        /// </summary>
        /// <param name="deviceNode">Device node.</param>
        public List<TreeNode> DeviceGetCameraNodes(TreeNode deviceNode)
        {
            // Looks only at the direct children of deviceNode and filters by exclusion: any child
            // that is not an encoder or panoramic camera node is kept. For example, children
            // [Cam1, Encoder A, Panoramic B, Cam2] give [Cam1, Cam2].
            List<TreeNode> cameras = new List<TreeNode>();
            // A null node gives an empty list rather than null, so callers can loop over the
            // result without a check.
            if (deviceNode == null)
            {
                return cameras;
            }

            foreach (TreeNode node in deviceNode.Nodes)
            {
                // Filtering by exclusion means any other kind of child node that might be present
                // also ends up in the list.
                if (IsEncoderNode(node) || IsPanoramicCameraNode(node))
                {
                    continue;
                }
                cameras.Add(node);
            }
            return cameras;
        }
        /// <summary>
        /// Retrievs all child nodes of encoders.
        /// </summary>
        /// <param name="deviceNode">Device or encoder node.</param>
        public List<TreeNode> DeviceGetEncoderNodes(TreeNode deviceNode)
        {
            // Same direct-children pattern as DeviceGetCameraNodes, here dropping camera and
            // panoramic nodes. For children [Cam1, Encoder A, Panoramic B] the result is [Encoder
            // A].
            List<TreeNode> encoders = new List<TreeNode>();
            if (deviceNode == null)
            {
                return encoders;
            }
            foreach (TreeNode node in deviceNode.Nodes)
            {
                // Anything that is neither a camera nor a panoramic camera node passes, so the
                // list is not limited to encoder nodes by a positive test.
                if (IsCameraNode(node) || IsPanoramicCameraNode(node))
                {
                    continue;
                }
                encoders.Add(node);
            }
            return encoders;
        }
        /// <summary>
        /// Retrievs all child nodes of panoramic camera.
        /// </summary>
        /// <param name="deviceNode">Device, encoder or panoramic camera node.</param>
        public List<TreeNode> DeviceGetPanoramicCameraNodes(TreeNode deviceNode)
        {
            // Same direct-children pattern, dropping camera and encoder nodes. Children [Cam1,
            // Encoder A, Panoramic B] give [Panoramic B].
            List<TreeNode> encoders = new List<TreeNode>();
            if (deviceNode == null)
            {
                return encoders;
            }
            foreach (TreeNode node in deviceNode.Nodes)
            {
                if (IsCameraNode(node) || IsEncoderNode(node))
                {
                    continue;
                }
                encoders.Add(node);
            }
            return encoders;
        }

        /// <summary>
        /// All checked devices, with checked children in devices also.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FenvoBex.Hal.Device> DevicesChecked     
        {
            // Returns a new list of the device nodes whose Checked flag is set, found by a
            // pre-order walk from treeNodeDevices.
            get 
            {
                List<FenvoBex.Hal.Device> devices = new List<FenvoBex.Hal.Device>();
                DevicesCheckedGet(treeNodeDevices, devices);
                return devices;
            }
            // The setter only checks the listed devices and never unchecks anything, so assigning
            // a list adds to whatever is already checked.
            set 
            {
                foreach (FenvoBex.Hal.Device device in value)
                {
                    // Matching is by device Id, so a different object with the same Id checks the
                    // node already in the tree.
                    TreeNode node = DeviceNodeFind(device);
                    // Devices that have no node in the tree are skipped.
                    if (node != null)
                    {
                        // Setting TreeNode.Checked in code raises the TreeView's BeforeCheck and
                        // AfterCheck events, so handlers of those events run once for each device
                        // found here.
                        node.Checked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Recursive -- private support for DevicesChecked.
        /// </summary>
        private void DevicesCheckedGet(TreeNode node, List<FenvoBex.Hal.Device> devices)
        {
            // A null root gives an empty result, as in DevicesGet.
            if (node == null)
            {
                return;
            }

            // An unchecked device is not collected, but its children are still visited, so a
            // checked child below an unchecked parent is still returned.
            if (IsDeviceNode(node) && node.Checked)
            {
                devices.Add(node.Tag as FenvoBex.Hal.Device);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                DevicesCheckedGet(childNode, devices);
            }
        }

        /// <summary>
        /// Add a device to the tree as a child of parentNode.
        /// </summary>
        public TreeNode DeviceAdd(TreeNode parentNode, FenvoBex.Hal.Device device)
        {
            //  Already in tree, done here.
            //
            TreeNode node = DeviceNodeFind(device.Id);
            // Looks up the Id across the whole devices subtree; if a node exists anywhere, it is
            // returned as is, without moving it under parentNode or refreshing its title, icon or
            // tooltip.
            if (node != null)
            {
                return node;
            }

            //  Set the parent node.
            //
            if (parentNode == null && treeNodeDevices != null)
            {
                // With no parent given, the node goes under the devices root; if the root is also
                // null, parentNode stays null and the node is added at the top level of the
                // TreeView below.
                parentNode = treeNodeDevices;
            }

            //  Create the child node.
            //
            int imageIndex = DeviceImageIndexGet(device);
            // The same index is used for the normal and the selected image, so the icon does not
            // change when the node is selected.
            TreeNode childNode = new TreeNode(device.Title, imageIndex, imageIndex);
            // Name is the key used by TreeNodeCollection key lookups such as Find and ContainsKey,
            // so those lookups match on the device title.
            childNode.Name = device.Title;
            // The device object in Tag is what every lookup, DevicesGet and DeviceGet read back
            // later.
            childNode.Tag = device;
            childNode.ToolTipText = DeviceToolTip(device);

            //  If we can find where to insert the child, do so.
            //

            int indexOf = DeviceIndexOfGet(parentNode, device.Title);

            // A null parent here means there is no devices root either, so the node becomes a root
            // node of the TreeView.
            if (parentNode == null)
            {
                treeView.Nodes.Add(childNode);
            }
            else if (indexOf < 0)
            {
                // A negative index means no device sibling sorts at or after the new title, so the
                // node goes at the end.
                parentNode.Nodes.Add(childNode);
            }
            else
            {
                // Inserts before the first device sibling whose title sorts at or after the new
                // one, keeping device siblings in title order. With device siblings "Alpha" and
                // "Delta", adding "Charlie" compares above Alpha and at or below Delta, so it
                // lands just before Delta.
                parentNode.Nodes.Insert(indexOf, childNode);
            }
            

            //  Return all.
            //
            return childNode;
        }

        /// <summary>
        /// Chooses the tooltip by device type first and then by connection state, so a panoramic
        /// camera or an encoder never gets the live or offline texts.
        /// </summary>
        private string DeviceToolTip(FenvoBex.Hal.Device device)
        {
            // Both texts are fetched before the type checks, so the text lookup runs on every
            // call, even when a type-specific text is returned.
            string tooltipLive = FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.NODE_DEVICES_DEVICE);
            string tooltipOffline = FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.NODE_FUNCTION_OFFLINENOTCONFIGURED);
            // The panoramic check comes before the encoder check, so its text wins for any device
            // that is a CameraPanoramic.
            if (device is FenvoBex.Hal.CameraPanoramic)
            {
                return FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.NODE_CAMERA_PANORAMIC);
            }

            if (device is FenvoBex.Hal.Encoder)
            {
                return EncoderToolTip(device as FenvoBex.Hal.Encoder);
            }
            // Connected gets the live text. Offline but verified gets the not-live text. Offline
            // and unverified falls through to the offline/not-configured text.
            if (device.IsConnected)
            {
                return tooltipLive;
            }
            // The Tag is cast directly, so reaching this line requires the device's Tag to be a
            // DeviceInfo; a Tag of another type throws InvalidCastException and a null Tag throws
            // NullReferenceException.
            if (!device.IsConnected && ((FenvoBex.TruNav.Common.DeviceInfo)device.Tag).IsVerified)
            {
                return FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.MESSAGEBOX_ADD_NOT_LIVE);
            }
            // Reached only for a disconnected device whose info is not verified.
            return tooltipOffline;
        }

        /// <summary>
        /// Returns one fixed text for every encoder; the encoder's connection state is not read.
        /// </summary>
        private string EncoderToolTip(FenvoBex.Hal.Encoder encoder)
        {
            return FenvoBex.TruNav.Common.CoordinatorText.GetText(FenvoBex.TruNav.Common.TextId.NODE_DEVICES_ENCODER);
        }
        /// <summary>
        /// Returns the insertion index for a new device node among parentNode's children, or -1
        /// meaning append.
        /// </summary>
        private int DeviceIndexOfGet(TreeNode parentNode, string nodeText)
        {
            // With no parent there is nothing to order against, so -1 makes DeviceAdd fall back to
            // its own placement.
            if (parentNode == null)
            {
                return -1;
            }

            if (parentNode.Nodes.Count == 0)
            {
                return -1;
            }
            //  The children are sorted by Name, so this works for children of parentNode but not for
            //  all nodes as a generalization.
            //
            
            foreach (TreeNode childNode in parentNode.Nodes)
            {
                // Non-device children such as folders are skipped, so only device titles decide
                // the position.
                if (!IsDeviceNode(childNode))
                    continue;

                // string.Compare with two strings uses the current culture and is case-sensitive.
                // An equal title returns that sibling's index, so a new node with a duplicate
                // title goes before the existing one.
                if (string.Compare(nodeText, childNode.Text) <= 0)
                {
                    // Index is the child's position in the full collection, including skipped
                    // non-device nodes, so the insert lands immediately before that device node.
                    return childNode.Index;
                }
            }
            // Reached when the new title sorts after every device child, or when no child is a
            // device node.
            return -1;
        }

        /// <summary>
        /// Add a device to the appropriate place in the user's navigation tree.
        /// </summary>
        public TreeNode DeviceAdd(FenvoBex.Hal.Device device)
        {
               // The parent is derived from the current selection by
               // DeviceFolderGetClosestFolderForDevices; if that returns null, the two-argument
               // overload falls back to the devices root.
               TreeNode node = DeviceFolderGetClosestFolderForDevices(treeView.SelectedNode);
                return DeviceAdd(node, device);            
        }

        /// <summary>
        /// The particular use of color on the back shows connected vs. disconnected
        /// and video signal or no video signal.
        /// </summary>
        public virtual int DeviceImageIndexGet(FenvoBex.Hal.Device device)
        {
            // Read with as, so this is null if the Tag is not a DeviceInfo. The panoramic and
            // encoder branches return before it is used, but the plain-device branches read
            // IsVerified and so need a DeviceInfo Tag.
            FenvoBex.TruNav.Common.DeviceInfo deviceInfo = device.Tag as FenvoBex.TruNav.Common.DeviceInfo;

            // Type is tested before connection state, so panoramic cameras and encoders get their
            // own icons whatever their connection or verification state.
            if (device is FenvoBex.Hal.CameraPanoramic)
            {
                return DeviceCameraPanoramicImageIndexGet(device);
            }
            else if (device is FenvoBex.Hal.Encoder)
            {
                return ImageIndex.EncoderOn;
            }
            else if (!device.IsConnected && !deviceInfo.IsVerified)
            {
                // Disconnected and not verified gives the offline icon, matching the
                // offline/not-configured tooltip.
                return ImageIndex.DeviceOffline;
            }
            else if(  !device.IsConnected && deviceInfo.IsVerified)
            {
                // Disconnected but verified gives the warning icon, matching the not-live tooltip.
                return ImageIndex.DeviceWarning;
            }
            // Any connected device gets the online icon, whether or not it is verified.
            return ImageIndex.DeviceOnline;
        }

        /// <summary>
        /// Returns the image index of a panoramic camera, depending on whether any of its cameras is open.
        /// </summary>
        protected virtual int DeviceCameraPanoramicImageIndexGet(FenvoBex.Hal.Device panoramicCamera)
        {
            // Casts to CameraPanoramic; the only caller here reaches this through the panoramic
            // branch of DeviceImageIndexGet.
            if (!IsPanoramicCameraOpen(panoramicCamera as FenvoBex.Hal.CameraPanoramic ))
            {
                return ImageIndex.CameraFishEyeOff;
            }
            return ImageIndex.CameraFishEyeOn;
        }

        private bool IsPanoramicCameraOpen(FenvoBex.Hal.CameraPanoramic cameraPanoramic)
        {
            // The camera counts as open as soon as one of its cameras has at least one video. For
            // example, video counts 0, 0 and 2 return true and give the on icon; a panoramic
            // camera with no cameras returns false and gives the off icon.
            foreach (FenvoBex.Hal.Camera camera in cameraPanoramic.Cameras)
            {
                if (camera.Videos.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Delete the TreeNode cooresponding to nodeDevice, if the node is a Device node.
        /// </summary>
        public void DeviceDelete(TreeNode nodeDevice)
        {
            // Nodes that IsDeviceNode rejects, such as folders, are left in place.
            if (!IsDeviceNode(nodeDevice))
            {
                return;
            }
            // Removes the node through its parent's collection; the node's own children go with
            // it.
            nodeDevice.Parent.Nodes.Remove(nodeDevice);            
        }

        /// <summary>
        /// Delete the TreeNode that represents a particular device.
        /// </summary>
        public void DeviceDelete(FenvoBex.Hal.Device device)
        {
            // Finds the node by the device's Id and hands it to the node overload, which applies
            // the IsDeviceNode filter.
            TreeNode node = DeviceNodeFind(device);
            DeviceDelete(node);
        }

        /// <summary>
        /// Get the device tied to the node.
        /// </summary>
        public FenvoBex.Hal.Device DeviceGet(TreeNode deviceNode)
        {
            // A null node gives a null device instead of throwing.
            if (deviceNode == null)
            {
                return null;
            }
            // Returns null for nodes whose Tag is not a Device, such as folder nodes.
            return deviceNode.Tag as FenvoBex.Hal.Device;
        }

        /// <summary>
        /// Given a device, find the TreeView node that has the device as its Tag.
        /// </summary>
        public TreeNode DeviceNodeFind(FenvoBex.Hal.Device device)
        {
            // Only the subtree under treeNodeDevices is searched, so device nodes placed at the
            // TreeView's top level are not found.
            return DeviceNodeFind(device.Id, treeNodeDevices);
        }


        /// <summary>
        /// Given a device id, find the TreeView node that has the device as its Tag.
        /// </summary>
        public TreeNode DeviceNodeFind(int deviceId)
        {
            return DeviceNodeFind(deviceId, treeNodeDevices);
        }

         /// <summary>
        /// Given a device id, find the device in the tree.
        /// </summary>
        public FenvoBex.Hal.Device DeviceFind(int deviceId)
        {
            // Gives null when no node has this Id, because DeviceGet returns null for a null node.
            TreeNode node = DeviceNodeFind(deviceId, treeNodeDevices);
            return DeviceGet(node);
        }


        /// <summary>
        /// Recursive implementation of DeviceNodeFind.
        /// </summary>
        public TreeNode DeviceNodeFind(int deviceId, TreeNode node)
        {
            // A depth-first, pre-order search that returns the first match; if two nodes carried
            // the same Id, the one reached first in pre-order would be returned.
            if (node == null)
            {
                return null;
            }

            // Nodes whose Tag is not a Device never match, but their children are still searched.
            FenvoBex.Hal.Device nodeDevice = node.Tag as FenvoBex.Hal.Device;
            if (nodeDevice != null)
            {
                if (nodeDevice.Id == deviceId)
                {
                    return node;
                }
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                // A match found in any child ends the search at once, so later siblings are not
                // visited.
                TreeNode childNodeFound = DeviceNodeFind(deviceId, childNode);
                if (childNodeFound != null)
                {
                    return childNodeFound;
                }
            }

            return null;
        }

        /// <summary>
        /// Expands the device's node when doExpand is true; false does nothing and never collapses
        /// the node.
        /// </summary>
        public void DeviceExpandNode(FenvoBex.Hal.Device device, Boolean doExpand)
        {
            TreeNode node = DeviceNodeFind(device);
            
            // A device with no node in the tree is ignored.
            if (node == null)
            {
                return;
            }
            
            if (doExpand)
            {
                node.Expand();
            }
        }

        /// <summary>
        /// Update a Device in the tree, based on state of the device in the HAL.
        /// </summary>
        public void DeviceUpdate(FenvoBex.Hal.Device device)
        {
            // The current node is looked up by Id before the parent is worked out, so a device
            // that has moved folders is found where it currently sits.
            TreeNode deviceNode = DeviceNodeFind(device.Id);
            TreeNode deviceParentNode = null;
            //  Update device parent node now so that different device types (encoder vs device) get different
            //  update parent methods.
            //
            if (device is FenvoBex.Hal.Encoder)
            {
                // An encoder belongs under the node of its owning device, found by that device's
                // Id.
                deviceParentNode = DeviceNodeFind((device as FenvoBex.Hal.Encoder).ParentDevice);
            }
            else if (device is FenvoBex.Hal.CameraPanoramic)
            {
                // A panoramic camera also belongs under its owning device's node, not under a
                // folder.
                deviceParentNode = DeviceNodeFind((device as FenvoBex.Hal.CameraPanoramic).ParentDevice);
            }
            else
            {
                // Any other device is placed under the folder node whose id is ParentFolderId.
                deviceParentNode = DeviceFolderNodeFind(device.ParentFolderId);
            }

            if (deviceParentNode == null)
            {
                // If the intended parent has no node in the tree, the devices root is used, so the
                // device still appears.
                deviceParentNode = treeNodeDevices;
            }

            //  The device is in the HAL but not the tree.  Add the tree node.
            //
            if (deviceNode == null)
            {
                // A missing node is created only when the user may access the device; otherwise
                // deviceNode stays null and the method returns below without touching icons or
                // children.
                if (Builder.CoordinatorNavigator.IsDeviceAccessibleToUser(device))
                {
                    deviceNode = DeviceAdd(deviceParentNode, device);
                }
            }
            // move the device if not on the right folder
            else if (deviceNode.Parent != deviceParentNode)
            {
                // Moves an existing node under its new parent by removing and re-adding it, so the
                // node keeps its children but is appended at the end rather than placed in title
                // order as DeviceAdd does.
                deviceNode.Parent.Nodes.Remove(deviceNode);
                deviceParentNode.Nodes.Add(deviceNode);
            }

            // Reached when the device had no node and the user could not access it.
            if (deviceNode == null)
            {
                return;
            }

            //  Update the image and label in the device node, if the device field is not
            //  null.
            //
 
            int imageIndex = DeviceImageIndexGet(device);
            // The Text is written only when it differs from the title.
            if (deviceNode.Text != device.Title)
                deviceNode.Text = device.Title;
            // Image indexes and tooltip are refreshed on every update, so connection or
            // verification changes show up on each call.
            deviceNode.ImageIndex = imageIndex;
            deviceNode.SelectedImageIndex = imageIndex;
            deviceNode.ToolTipText = DeviceToolTip(device);
            // Stale camera, encoder and panoramic nodes are removed before the children are
            // refreshed below, so nodes for removed HAL objects are gone before new ones are
            // added.
            CamerasRemoveOrphans(deviceNode);

            //  If the device is connected, update all children cameras.
            //
            if (device.IsConnected)
            {
                // Children are refreshed only while the device is connected. When it is not
                // connected, only an object whose exact type is FenvoBex.Hal.Device has its child
                // nodes cleared; subclass instances keep their children unchanged.
                foreach (FenvoBex.Hal.Camera camera in device.Cameras)
                {
                    CameraUpdate(camera);
                }

                foreach (FenvoBex.Hal.CameraPanoramic cameraPanoramic in device.PanoramicCameras)
                {
                    // Panoramic cameras are refreshed against this device's node, which becomes
                    // their parent if they are added.
                    UpdatePanoramicCamera(deviceNode, cameraPanoramic);
                }

                foreach (FenvoBex.Hal.Encoder encoder in device.Encoders)
                {
                    // Encoders are refreshed the same way, each under this device's node.
                    UpdateEncoder(deviceNode, encoder);
                }
            }
            else
            {
                // if base class
                if (device.GetType() == typeof(FenvoBex.Hal.Device))
                {
                    // device is off line, remove all children 
                    deviceNode.Nodes.Clear();
                }
            }
            // Control.Update makes the TreeView repaint invalidated areas right away; this
            // requires the node to be attached to a TreeView.
            deviceNode.TreeView.Update();
       }

        /// <summary>
        /// Brings a panoramic camera's node in line with the HAL: adds it if missing and
        /// accessible, otherwise refreshes its icon, text and tooltip and removes stale children,
        /// then adds or updates each of its cameras.
        /// </summary>
        private void UpdatePanoramicCamera(TreeNode deviceNode, FenvoBex.Hal.CameraPanoramic cameraPanoramic)
        {
            TreeNode cameraPanoramicNode = DeviceNodeFind(cameraPanoramic);
            //  The device is in the HAL but not the tree.  Add the tree node.
            //
            if (cameraPanoramicNode == null)
            {
                // As with devices, a missing node is created only for a panoramic camera the user
                // may access.
                if (Builder.CoordinatorNavigator.IsDeviceAccessibleToUser(cameraPanoramic))
                {
                    // DeviceAdd places it among deviceNode's device children in title order.
                    cameraPanoramicNode = DeviceAdd(deviceNode, cameraPanoramic);
                }
            }
            else
            {
                //  Update the image and label in the device node, if the device field is not
                //  null.
                //

                int imageIndex = DeviceImageIndexGet(cameraPanoramic);
                if (cameraPanoramicNode.Text != cameraPanoramic.Title)
                    cameraPanoramicNode.Text = cameraPanoramic.Title;
                cameraPanoramicNode.ImageIndex = imageIndex;
                cameraPanoramicNode.SelectedImageIndex = imageIndex;
                cameraPanoramicNode.ToolTipText = DeviceToolTip(cameraPanoramic);
                // Stale children are removed only on the refresh path; a newly added node has no
                // children yet.
                CamerasRemoveOrphans(cameraPanoramicNode);
            }

            // Each camera is added when it has no node under this panoramic node, is visible and
            // the user has rights at it. Every other case, including invisible cameras and cameras
            // already shown, goes to CameraUpdate.
            foreach (FenvoBex.Hal.Camera camera in cameraPanoramic.Cameras)
            {
                if ((CameraNodeFind(camera.Id, cameraPanoramicNode) == null) && (camera.IsVisible))
                {
                    // Rights are checked per camera using both the camera Id and its device's Id.
                    if (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, camera.Device.Id))
                    {
                        // A CameraInfo is attached before the camera is added when the camera has
                        // none yet; the context menu Opening handler later reads IsHotTile from
                        // this Tag.
                        if (camera.Tag == null)
                            camera.Tag = new FenvoBex.TruNav.Common.CameraInfo();
                        CameraAdd(cameraPanoramicNode, camera);
                    }
                }
                else
                {
                    CameraUpdate(camera);
                }
            }
            // With no panoramic node, there is no TreeView to repaint through it.
            if (cameraPanoramicNode == null)
                return;
            cameraPanoramicNode.TreeView.Update();
        }

        /// <summary>
        /// Same reconcile pattern as UpdatePanoramicCamera, except that the camera loop runs only
        /// when an encoder node exists.
        /// </summary>
        private  void UpdateEncoder(TreeNode deviceNode, FenvoBex.Hal.Encoder encoder)
        {
            TreeNode encoderNode = DeviceNodeFind(encoder);
            //  The device is in the HAL but not the tree.  Add the tree node.
            //
            if (encoderNode == null)
            {
                // A missing encoder node is created only when the user may access the encoder.
                if (Builder.CoordinatorNavigator.IsDeviceAccessibleToUser(encoder))
                {
                    encoderNode = DeviceAdd(deviceNode, encoder);
                }
            }
            else
            {
                //  Update the image and label in the device node, if the device field is not
                //  null.
                //

                int imageIndex = DeviceImageIndexGet(encoder);
                if (encoderNode.Text != encoder.Title)
                    encoderNode.Text = encoder.Title;
                encoderNode.ImageIndex = imageIndex;
                encoderNode.SelectedImageIndex = imageIndex;
                encoderNode.ToolTipText = DeviceToolTip(encoder);
                // Removes nodes for cameras that are no longer in the encoder's lists.
                CamerasRemoveOrphans(encoderNode);
            }

            if (encoderNode != null)
            {
                foreach (FenvoBex.Hal.Camera camera in encoder.Cameras)
                {
                    // Unlike the panoramic version, the camera is looked up without a root node,
                    // so the search for an existing camera node is not limited to this encoder's
                    // node.
                    if ((CameraNodeFind(camera) == null) && (camera.IsVisible))
                    {
                        if (Builder.CoordinatorPermissions.HasRightsAtCamera(camera.Id, camera.Device.Id))
                        {
                            // A CameraInfo is attached when the camera has none yet, as in
                            // UpdatePanoramicCamera.
                            if (camera.Tag == null)
                                camera.Tag = new FenvoBex.TruNav.Common.CameraInfo(); 
                            CameraAdd(encoderNode, camera);
                        }
                    }
                    else
                    {
                        // Cameras that are already shown or not visible are refreshed rather than
                        // added.
                        CameraUpdate(camera);
                    }
                }
                // Repaints once after all of the encoder's cameras are processed.
                encoderNode.TreeView.Update();
            }
        }

        /// <summary>
        /// Remove camera child nodes whose represented camera has been removed from
        /// the content of the device represented pby the parent node.
        /// </summary>
        private void CamerasRemoveOrphans(TreeNode deviceOrEncoderOrPanoramicCameraNode)
        {
            // The node's Tag supplies the camera, encoder and panoramic lists that child nodes are
            // checked against; the Tag must be a Device for the checks below.
            FenvoBex.Hal.Device device = deviceOrEncoderOrPanoramicCameraNode.Tag as FenvoBex.Hal.Device;
            TreeNode[] childNodes = new TreeNode[deviceOrEncoderOrPanoramicCameraNode.Nodes.Count];
            // The children are copied into an array first, because removing nodes while
            // enumerating the live Nodes collection would break the enumeration.
            deviceOrEncoderOrPanoramicCameraNode.Nodes.CopyTo(childNodes, 0);
            foreach (TreeNode childNode in childNodes)
            {
                if (IsCameraNode(childNode))
                {
                    FenvoBex.Hal.Camera model = childNode.Tag as FenvoBex.Hal.Camera;
                    // A camera node stays only while its camera is still in the device's Cameras
                    // list, as judged by that collection's Contains.
                    if (!device.Cameras.Contains(model))
                        childNode.Remove();
                }
                else if (IsEncoderNode(childNode))
                {
                    FenvoBex.Hal.Encoder encoder = childNode.Tag as FenvoBex.Hal.Encoder;
                    // A stale encoder's node is cleaned recursively, against the encoder in its
                    // own Tag, before being removed from the tree.
                    if (!device.Encoders.Contains(encoder))
                    {
                        CamerasRemoveOrphans(childNode);
                        childNode.Remove();
                    }
                }
                else if (IsPanoramicCameraNode(childNode))
                {
                    FenvoBex.Hal.CameraPanoramic cameraPancoramic = childNode.Tag as FenvoBex.Hal.CameraPanoramic;
                    // Stale panoramic camera nodes are handled the same way: recursive cleanup
                    // first, then removal.
                    if (!device.PanoramicCameras.Contains(cameraPancoramic))
                    {
                        CamerasRemoveOrphans(childNode);
                        childNode.Remove();
                    }
                }
            }
        }

        /// <summary>
        /// Works out where a device belongs: an encoder goes under its owning device's node, a
        /// ParentFolderId of -1 means the devices root, and any other id means that folder's node.
        /// Panoramic cameras have no separate case here and go through the folder lookup.
        /// </summary>
        private TreeNode FindDeviceOrEncoderParentNode(FenvoBex.Hal.Device device)
        {
            if (device is FenvoBex.Hal.Encoder)
            {
                return DeviceNodeFind((device as FenvoBex.Hal.Encoder).ParentDevice);
            }
            
            if (device.ParentFolderId == -1)
            {
                return TreeNodeDevices;
            }
            return DeviceFolderNodeFind(device.ParentFolderId);
        }

        /// <summary>
        /// Always reports that a sync is required.
        /// </summary>
        private bool CheckIfSyncRequired()
        {
            return true;
        }

        /// <summary>
        /// Search the TreeView for a device node that matches device.
        /// </summary>
        public bool ContainsDevice(FenvoBex.Hal.Device device)
        {
            // Enumerates AllNodesDevice and matches by Id, so a different object with the same Id
            // still counts as contained.
            foreach (TreeNode deviceNode in AllNodesDevice)
            {
                FenvoBex.Hal.Device nodeDevice = deviceNode.Tag as FenvoBex.Hal.Device;

                if (nodeDevice != null && nodeDevice.Id == device.Id)
                {
                    return true;
                }
            }
            return false;
        }

        // ----------------------------------------------------------------
        //  Navigator Events
        // ----------------------------------------------------------------


        private void addIpCamerasManuallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each handler ignores a click when nothing is selected, and reads the selection's Tag
            // with an as cast, so a non-device selection passes a null device to the event.
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // CheckIfSyncRequired returns true, so this guard never stops the handler.
            if (!CheckIfSyncRequired())
            {
                return;
            }

            // Only raises DeviceAddCamerasManually; the actual adding is left to the event's
            // subscriber.
            FireDeviceAddCamerasManually(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void addIpCamerasFromListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (!CheckIfSyncRequired())
            {
                return;
            }

            // Raises DeviceAddCamerasFromList with the selected node and its device.
            FireDeviceAddCamerasFromList(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void deleteCamerasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // This handler has no sync check, unlike the add handlers.
            FireDeviceDeleteCameras(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void renameDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // In-place label editing is turned on only when a subscriber approves; with no
            // subscriber FireDeviceNameEditingAllowed returns false and editing stays off.
            // LabelEdit keeps this value after the method ends.
            treeView.LabelEdit = FireDeviceNameEditingAllowed(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
            if (!treeView.LabelEdit)
                return;
            // Starts the label edit on the selected node once the TreeView allows it.
            treeView.SelectedNode.BeginEdit();
        }

        private void restoreFactoryDefaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceRestoreFactoryDefaults for the selected device.
            FireDeviceRestoreFactoryDefaults(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void searchDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceSearch for the selected device.
            FireDeviceSearch(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void ExportVideoDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceExportVideo for the selected device.
            FireDeviceExportVideo(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void configureDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (!CheckIfSyncRequired())
            {
                return;
            }

            FenvoBex.Hal.Device device = treeView.SelectedNode.Tag as FenvoBex.Hal.Device;
            // Encoders raise a separate configuration event; every other selection, including a
            // null Tag, goes to DeviceConfigure.
            if (device is FenvoBex.Hal.Encoder)
            {
                FireEncoderConfiguration(treeView.SelectedNode, device as FenvoBex.Hal.Encoder);
            }
            else
            {
                FireDeviceConfigure(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
            }
        }

        private void rebootDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceReboot; the reboot itself is done by the subscriber.
            FireDeviceReboot(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void deleteDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceRemove; the tree node is removed only if a subscriber does so.
            FireDeviceRemove(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void showDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceHealthDiagnostics for the selected device.
            FireDeviceHealthDiagnostics(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void toolStripMenuItemDeviceUnverifiedConnect_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (!CheckIfSyncRequired())
            {
                return;
            }

            // Raises DeviceConnect for the selected device.
            FireDeviceConnect(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void propertiesDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceProperties for the selected device.
            FireDeviceProperties(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void diskAnalysisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceDiskAnalysis for the selected device.
            FireDeviceDiskAnalysis(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void uploadFirmwareToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceUploadFirmware for the selected device.
            FireDeviceUploadFirmware(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void downloadConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceConfigurationDownload for the selected device.
            FireDeviceConfigurationDownload(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void uploadConfigurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceConfigurationUpload for the selected device.
            FireDeviceConfigurationUpload(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void uploadFirmwareNvrToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises the same firmware upload event as uploadFirmwareToolStripMenuItem_Click, so
            // subscribers cannot tell the two menu items apart.
            FireDeviceUploadFirmware(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void runCameraCheckToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceCameraCheck for the selected device.
            FireDeviceCameraCheck(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void runDeviceReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceRunReport for the selected device.
            FireDeviceRunReport(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void addEncoderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            if (!CheckIfSyncRequired())
            {
                return;
            }

            // The selected node's device is passed as the device the encoder will be added to.
            FireEncoderAdd(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void toolStripMenuItemDeleteDevice_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises the same DeviceRemove event as deleteDeviceToolStripMenuItem_Click.
            FireDeviceRemove(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void toolStripMenuItemEncoderProperties_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises the same DeviceProperties event as the device properties item, so encoder and
            // device properties share one event.
            FireDeviceProperties(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void toolStripMenuItemManageIpCamera_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises DeviceManageIpCameras for the selected device.
            FireDeviceManageIpCameras(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        public void triggerAlarmOutputsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises ShowTriggerOutputs for the selected device.
            FireShowTriggerOutputs(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

        private void ContextMenuStripPanoramicCameraView_Opening(object sender, CancelEventArgs e)
        {
            // Runs before the menu opens. A selected node whose Tag is not a Camera leaves the
            // menu item as it was.
            FenvoBex.Hal.Camera camera = treeView.SelectedNode.Tag as FenvoBex.Hal.Camera;
            if (camera == null)
                return;
            FenvoBex.TruNav.Common.CameraInfo cameraInfo = camera.Tag as FenvoBex.TruNav.Common.CameraInfo;
            // The check mark mirrors the camera's IsHotTile flag, which requires the camera's Tag
            // to be a CameraInfo.
            toolStripMenuItemPanoramicCameraViewAssignToEventMonitor.Checked = cameraInfo.IsHotTile;
        }

        private void toolStripMenuItemDeviceNetworkStatistics_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode == null)
            {
                return;
            }

            // Raises ShowDeviceNetworkStatistics for the selected device.
            FireShowDeviceNetworkStatistics(treeView.SelectedNode, treeView.SelectedNode.Tag as FenvoBex.Hal.Device);
        }

   
    #endregion

        #region Old Navigator Events Interface

        /// <summary>
        /// Event to notify the user a device node in the tree was double clicked.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on device double click in tree.")]
        public event NodeDeviceHandler DeviceDoubleClicked;

        /// <summary>
        /// Every Fire method follows this pattern: return if there are no subscribers, otherwise
        /// invoke the event synchronously on the calling thread.
        /// </summary>
        private void FireDeviceDoubleClicked(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceDoubleClicked == null)
            {
                return;
            }

            // Handlers get the tree node and the device read from its Tag.
            DeviceDoubleClicked(node, device);
        }

        /// <summary>
        /// Event to notify the user a device node in the tree was selected.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on node selection.")]
        public event NodeDeviceHandler DeviceNodeSelected;

        /// <summary>
        /// Raises DeviceNodeSelected with the node and its device when there are subscribers.
        /// </summary>
        private void FireNodeSelectedDevice(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceNodeSelected == null)
            {
                return;
            }

            DeviceNodeSelected(node, device);
        }

        /// <summary>
        /// Raised by restoreFactoryDefaultsToolStripMenuItem_Click through
        /// FireDeviceRestoreFactoryDefaults.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on selection of restore factory defaults on a device.")]
        public event NodeDeviceHandler DeviceRestoreFactoryDefaults;

        private void FireDeviceRestoreFactoryDefaults(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (DeviceRestoreFactoryDefaults == null)
            {
                return;
            }

            DeviceRestoreFactoryDefaults(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of manage ip cameras on a device.")]
        public event NodeDeviceHandler DeviceManageIpCameras;

      
        /// <summary>
        /// Called from toolStripMenuItemManageIpCamera_Click.
        /// </summary>
        private void FireDeviceManageIpCameras(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceManageIpCameras == null)
            {
                return;
            }

            DeviceManageIpCameras(node, device);
        }


        [Category("Navigator")]
        [Description("Notify on selection of add manual ip cameras on a device.")]
        public event NodeDeviceHandler DeviceAddCamerasManually;

        /// <summary>
        /// Called from addIpCamerasManuallyToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceAddCamerasManually(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceAddCamerasManually == null)
            {
                return;
            }

            DeviceAddCamerasManually(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of add list add ip camera devices.")]
        public event NodeDeviceHandler DeviceAddCamerasFromList;

        /// <summary>
        /// Called from addIpCamerasFromListToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceAddCamerasFromList(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (DeviceAddCamerasFromList == null)
            {
                return;
            }

            DeviceAddCamerasFromList(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of delete ip camera devices.")]
        public event NodeDeviceHandler DeviceDeleteCameras;

        /// <summary>
        /// Called from deleteCamerasToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceDeleteCameras(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceDeleteCameras == null)
            {
                return;
            }

            DeviceDeleteCameras(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of search device properties on a device.")]
        public event NodeDeviceHandler DeviceSearch;
      
        /// <summary>
        /// Called from searchDeviceToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceSearch(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (DeviceSearch == null)
            {
                return;
            }

            DeviceSearch(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of export video device.")]
        public event NodeDeviceHandler DeviceExportVideo;

       
        /// <summary>
        /// Called from ExportVideoDeviceToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceExportVideo(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceExportVideo == null)
            {
                return;
            }

            DeviceExportVideo(node, device);
        }
        
        [Category("Navigator")]
        [Description("Notify on selection of configure device.")]
        public event NodeDeviceHandler DeviceConfigure;

      
        /// <summary>
        /// Called for non-encoder selections by configureDeviceToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceConfigure(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceConfigure == null)
            {
                return;
            }

            DeviceConfigure(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of reboot device.")]
        public event NodeDeviceHandler DeviceReboot;


        /// <summary>
        /// Called from rebootDeviceToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceReboot(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceReboot == null)
            {
                return;
            }

            DeviceReboot(node, device);
        }


        [Category("Navigator")]
        [Description("Notify on selection of delete device.")]
        public event NodeDeviceHandler DeviceRemove;
      
      
        /// <summary>
        /// Shared by both delete menu handlers in this file.
        /// </summary>
        private void FireDeviceRemove(TreeNode node, FenvoBex.Hal.Device device)
        {
            if (DeviceRemove == null)
            {
                return;
            }

            DeviceRemove(node, device);
        }


        [Category("Navigator")]
        [Description("Notify on selection of health diagnostics.")]
        public event NodeDeviceHandler DeviceHealthDiagnostics;

        /// <summary>
        /// Called from showDiagnosticsToolStripMenuItem_Click.
        /// </summary>
        private void FireDeviceHealthDiagnostics(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceHealthDiagnostics == null)
            {
                return;
            }

            DeviceHealthDiagnostics(node, device);
        }

        [Category("Navigator")]
        [Description("Notify on selection of device connect.")]
        public event NodeDeviceHandler DeviceConnect;
        
        /// <summary>
        /// Called from toolStripMenuItemDeviceUnverifiedConnect_Click after the sync check.
        /// </summary>
        private void FireDeviceConnect(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceConnect == null)
            {
                return;
            }

            DeviceConnect(node, device);
        }

     
        /// <summary>
        /// Notification that a user would like to rename the label of a device node
        /// by editing the tree view node in place.  Testing new variable added to 
        /// hooks on Tv Nav Devices event DeviceNameEdited.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on the editing the device name in the tree.")]
        public event BoolNodeDeviceHandler DeviceNameEditingAllowed;

        /// <summary>
        /// Notification that a user would like to rename the label of a device node
        /// by editing the tree view node in place.
        /// </summary>
      
        private Boolean FireDeviceNameEditingAllowed(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceNameEditingAllowed == null)
            {
                // With no subscriber the answer is false, so renaming is denied by default.
                return false;
            }

            // With several subscribers, invoking a multicast delegate returns the last handler's
            // result, so only that handler decides.
            return DeviceNameEditingAllowed(node, device);
        }

        /// <summary>
        /// Notification that a user would like to drag a device node to a new place
        /// in the tree without using Cut/Paste or Drag/Drop from a tree copy buffer.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on the rearrangment of device locations in the tree.")]
        public event BoolNodeDeviceHandler DeviceRearrangingAllowed;

        private Boolean FireDeviceRearrangingAllowed(TreeNode node, FenvoBex.Hal.Device device)
        {

            if (DeviceRearrangingAllowed == null)
            {
                // Rearranging is denied when nobody subscribes.
                return false;
            }

            // As with name editing, the last subscriber's result decides.
            return DeviceRearrangingAllowed(node, device);
        }

        /// <summary>
        /// Notification that a the user wishes to go to a device configuration form from the device list node.  The Cargo field of the TreeNode will contain
        /// a pointer to the device in the HAL.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify on the device management button being selected on the device list view.")]
        public event NodeHandler DevicesDeviceManagement;

        /// <summary>
        /// Passes only the node; subscribers read the device from its Tag.
        /// </summary>
        private void FireDevicesDeviceManagement(TreeNode node)
        {

            if (DevicesDeviceManagement == null)
            {
                return;
            }

            DevicesDeviceManagement(node);
        }

        /// <summary>
        /// DeviceTitleEdited is an event the user of the instance of this class uses to get an event when
        /// a user edits the title of a device with an in place edit in the tree, and edit allowance by
        /// the owner of the control.
        /// </summary>
        [Category("Navigator")]
        [Description("Notify that the user has edited title of a device in the tree.")]
        public event NodeDeviceStringHandler DeviceTitleEdited;

        #endregion

    }
}
