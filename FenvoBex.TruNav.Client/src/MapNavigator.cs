using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A second navigator tree used by the map and logical-view editors to drag cameras, devices
    /// and other items from. It is filled with copies of the main navigator's nodes.
    /// </summary>
    public class MapNavigator : UserControl
    {
        public MapNavigator()
        {
            Navigator = new Navigator { Dock = DockStyle.Fill };
            Controls.Add(Navigator);
        }

        public Navigator Navigator { get; private set; }

        /// <summary>
        /// The map being edited, which is left out of the tree.
        /// </summary>
        public int HidingMapId { get; set; }

        public Device Device { get; set; }

        public bool PreventMultipleDevicesChecked { get; set; }

        public bool ShowCheckBoxes
        {
            get { return Navigator.ShowCheckBoxes; }
            set { Navigator.ShowCheckBoxes = value; }
        }

        public TreeNode SelectedNode
        {
            get { return Navigator.SelectedNode; }
            set { Navigator.SelectedNode = value; }
        }

        public void PopulateNavigator()
        {
            Navigator.TreeView.Nodes.Clear();
            foreach (TreeNode node in Builder.Navigator.TreeView.Nodes)
                Navigator.TreeView.Nodes.Add((TreeNode)node.Clone());
            foreach (TreeNode node in new List<TreeNode>(Navigator.AllNodes))
            {
                Map map = node.Tag as Map;
                if (map != null && map.Id == HidingMapId)
                    node.Remove();
            }
            Navigator.TreeView.ExpandAll();
        }

        /// <summary>
        /// Fills the tree with the device nodes of the main navigator only.
        /// </summary>
        public void PopulateDevices()
        {
            Navigator.TreeView.Nodes.Clear();
            foreach (TreeNode node in Builder.Navigator.TreeView.Nodes)
            {
                TreeNode copy = (TreeNode)node.Clone();
                Navigator.TreeView.Nodes.Add(copy);
            }
            foreach (TreeNode node in new List<TreeNode>(Navigator.AllNodes))
            {
                if (node.Tag is Map || node.Tag is MapFolder || node.Tag is Website || node.Tag is WebsiteFolder)
                    node.Remove();
            }
            Navigator.TreeView.ExpandAll();
        }

        public TreeNode FindCameraTreeNode(Camera camera)
        {
            foreach (TreeNode node in Navigator.AllNodes)
            {
                Camera nodeCamera = node.Tag as Camera;
                if (nodeCamera != null && nodeCamera.Id == camera.Id)
                    return node;
            }
            return null;
        }
    }
}
