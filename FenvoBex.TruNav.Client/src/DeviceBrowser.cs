using System.Collections.Generic;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// A navigator tree of the stored devices of one type (the type of Device), to pick devices
    /// for an action. With check boxes, the checked devices are the ones picked and Device itself,
    /// the source, is left out of a bulk configuration.
    /// </summary>
    public partial class DeviceBrowser : UserControl
    {
        public enum ActionType
        {
            BulkConfiguration,
            FirmwareUpload
        }

        public delegate void NodeHandler(TreeNode node);

        public event NodeHandler CheckBoxChanged;

        private Device _device;
        private bool _checking;

        public DeviceBrowser()
        {
            InitializeComponent();
            navigator.ShowContextMenus = false;
            navigator.TreeView.AfterCheck += TreeView_AfterCheck;
        }

        public Navigator Navigator
        {
            get { return navigator; }
        }

        public ActionType Action { get; set; }

        /// Only one device may be checked at a time.
        public bool PreventMultipleDevicesChecked { get; set; }

        public bool ShowCheckBoxes
        {
            get { return navigator.ShowCheckBoxes; }
            set { navigator.ShowCheckBoxes = value; }
        }

        /// <summary>
        /// The device whose type the tree lists; setting it fills the tree again.
        /// </summary>
        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                Populate();
            }
        }

        public List<Device> DevicesChecked
        {
            get
            {
                List<Device> devices = new List<Device>();
                if (navigator.TreeNodeDevices != null)
                {
                    foreach (TreeNode node in navigator.TreeNodeDevices.Nodes)
                    {
                        if (node.Checked && node.Tag is Device)
                        {
                            devices.Add((Device)node.Tag);
                        }
                    }
                }
                return devices;
            }
        }

        public void Populate()
        {
            if (navigator.TreeNodeDevices == null)
            {
                navigator.DevicesNodeAdd();
            }
            navigator.TreeNodeDevices.Nodes.Clear();
            if (_device == null)
            {
                return;
            }
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (device.Type != _device.Type || (Action == ActionType.BulkConfiguration && ShowCheckBoxes && device.Id == _device.Id))
                {
                    continue;
                }
                navigator.DeviceAdd(navigator.TreeNodeDevices, device);
            }
            navigator.TreeNodeDevices.Expand();
        }

        private void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_checking)
            {
                return;
            }
            _checking = true;
            if (PreventMultipleDevicesChecked && e.Node.Checked && navigator.TreeNodeDevices != null)
            {
                foreach (TreeNode node in navigator.TreeNodeDevices.Nodes)
                {
                    if (node != e.Node)
                    {
                        node.Checked = false;
                    }
                }
            }
            _checking = false;
            if (CheckBoxChanged != null)
            {
                CheckBoxChanged(e.Node);
            }
        }
    }
}
