/*
 * Keeps a tree of devices, each with one child node per encoder holding that encoder's cameras,
 * followed by the device's own cameras. Every node's Tag holds its model object, and lookups
 * compare Tags by reference. AddDevice removes any node for the same device before adding, so a
 * repeated add replaces the old node instead of duplicating it. A click selects the node and
 * raises the event that matches the Tag's type. The context-menu handlers then act on that
 * selection, so they depend on the click having set SelectedNode first.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// The tree of connected devices, their encoders and their cameras. Clicks and the context
    /// menus are passed on as events; the main form does the work.
    /// </summary>
    public partial class Navigator : UserControl
    {
        #region Events

        public delegate void CameraHandler(Camera camera);
        public delegate void DeviceHandler(Device device);
        public delegate void EncoderHandler(Encoder encoder);

        [Browsable(true)]
        public event CameraHandler CameraClicked;
        [Browsable(true)]
        public event CameraHandler CameraDoubleClicked;
        [Browsable(true)]
        public event CameraHandler CameraClosed;
        [Browsable(true)]
        public event DeviceHandler DeviceSelected;
        [Browsable(true)]
        public event DeviceHandler ConnectionClosed;
        [Browsable(true)]
        public event DeviceHandler CloseAllVideosForDevice;
        [Browsable(true)]
        public event DeviceHandler OpenAllLiveVideosForDevice;
        [Browsable(true)]
        public event DeviceHandler OpenAllRecordedVideosForDevice;
        [Browsable(true)]
        public event EncoderHandler EncoderSelected;

        #endregion

        public Navigator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The devices in the tree, in the order they were added.
        /// </summary>
        public List<Device> AllDevices
        {
            // Only top-level nodes are read, so a device added under a parent node is not listed.
            // A new list is built on each read, so changing it leaves the tree unchanged.
            get
            {
                var devices = new List<Device>();
                foreach (TreeNode node in treeView.Nodes)
                {
                    devices.Add((Device)node.Tag);
                }
                return devices;
            }
        }

        /// <summary>
        /// Adds the device with its encoders and cameras under the given node, or at the top when
        /// it is null. A device already in the tree is replaced.
        /// </summary>
        public void AddDevice(Device device, TreeNode parentNode)
        {
            // FindNode searches every level and matches by reference, so a second AddDevice with
            // the same object removes the old node wherever it sits; an equal but different Device
            // object is added again.
            RemoveDevice(device);
            var deviceNode = new TreeNode(string.Format("{0} ({1})", device.Title, device.Address));
            deviceNode.Tag = device;
            deviceNode.ContextMenuStrip = contextMenuStripDevice;
            foreach (var encoder in device.Encoders)
            {
                // Encoder nodes get no context menu, so right-clicking one shows nothing. A
                // device's own cameras are added after all of its encoders.
                var encoderNode = deviceNode.Nodes.Add(encoder.Title);
                encoderNode.Tag = encoder;
                AddCameras(encoderNode, encoder.Cameras);
            }
            AddCameras(deviceNode, device.Cameras);
            (parentNode == null ? treeView.Nodes : parentNode.Nodes).Add(deviceNode);
            deviceNode.Expand();
        }

        private void AddCameras(TreeNode parentNode, List<Camera> cameras)
        {
            foreach (var camera in cameras)
            {
                var cameraNode = parentNode.Nodes.Add(camera.Title);
                cameraNode.Tag = camera;
                cameraNode.ContextMenuStrip = contextMenuStripCamera;
            }
        }

        public void RemoveDevice(Device device)
        {
            var node = FindNode(treeView.Nodes, device);
            if (node != null)
            {
                node.Remove();
            }
        }

        /// <summary>
        /// Highlights the camera's node; null clears the selection.
        /// </summary>
        public void CameraSelect(Camera camera)
        {
            treeView.SelectedNode = camera == null ? null : FindNode(treeView.Nodes, camera);
        }

        /// <summary>
        /// Searches depth-first and checks each node before its children, so the first match in
        /// tree order wins. Returns null when no node's Tag is the given object.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, object tag)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tag)
                {
                    return node;
                }
                var child = FindNode(node.Nodes, tag);
                if (child != null)
                {
                    return child;
                }
            }
            return null;
        }

        #region Tree and menu events

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // NodeMouseClick fires for the right button too, so this makes the right-clicked node
            // the selection that the context-menu handlers read through SelectedDevice and
            // SelectedCamera.
            treeView.SelectedNode = e.Node;
            if (e.Node.Tag is Camera)
            {
                if (CameraClicked != null) CameraClicked((Camera)e.Node.Tag);
            }
            else if (e.Node.Tag is Encoder)
            {
                if (EncoderSelected != null) EncoderSelected((Encoder)e.Node.Tag);
            }
            else if (e.Node.Tag is Device)
            {
                if (DeviceSelected != null) DeviceSelected((Device)e.Node.Tag);
            }
        }

        /// <summary>
        /// Double-clicking a device or encoder node raises nothing.
        /// </summary>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag is Camera && CameraDoubleClicked != null)
            {
                CameraDoubleClicked((Camera)e.Node.Tag);
            }
        }

        private Device SelectedDevice
        {
            get { return treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag as Device; }
        }

        private Camera SelectedCamera
        {
            get { return treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag as Camera; }
        }

        /// <summary>
        /// Fires only when the selected node's Tag is a Device, and only if the event has a
        /// subscriber; it is null when nothing subscribes. With a camera or encoder node selected,
        /// the device menu items do nothing.
        /// </summary>
        private void FireDevice(DeviceHandler handler)
        {
            if (handler != null && SelectedDevice != null) handler(SelectedDevice);
        }

        private void openAllLiveVideosToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FireDevice(OpenAllLiveVideosForDevice);
        }

        private void openAllRecordedVideosToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FireDevice(OpenAllRecordedVideosForDevice);
        }

        private void closeAllVideosToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FireDevice(CloseAllVideosForDevice);
        }

        private void disconnectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FireDevice(ConnectionClosed);
        }

        private void openVideoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Raises the same event as a double-click, so the menu and the double-click open a
            // video the same way.
            if (CameraDoubleClicked != null && SelectedCamera != null) CameraDoubleClicked(SelectedCamera);
        }

        private void closeVideoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (CameraClosed != null && SelectedCamera != null) CameraClosed(SelectedCamera);
        }

        #endregion
    }
}
