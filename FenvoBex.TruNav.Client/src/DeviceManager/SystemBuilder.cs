/*
 * Fills a recorder drop-down and a checkable camera list from the coordinator's device list, and
 * reports through EnableNext whether a recorder is picked. LoadDevices must run before Recorder or
 * CamerasSelected can return anything. Each camera item carries its Device in Tag, which is how
 * the checked rows are read back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The wizard's first page: pick the recorder and check the cameras found on the network that
    /// it is to record. Next is enabled once a recorder is picked.
    /// </summary>
    public partial class SystemBuilder : UserControl
    {
        /// <summary>
        /// The page tells its host which wizard step it belongs to and whether Next may be enabled.
        /// </summary>
        public delegate void EnableNextHandler(WizardState state, bool enableNext);

        public event EnableNextHandler EnableNext;

        public SystemBuilder()
        {
            InitializeComponent();
        }

        public Device Recorder
        {
            // Gives null while nothing is selected, which is what SaveState and the Next check
            // test.
            get { return comboBoxRecorder.SelectedItem as Device; }
            set { comboBoxRecorder.SelectedItem = value; }
        }

        public List<Device> CamerasSelected
        {
            get
            {
                // A new list is built on every call, in the list view's order of checked items.
                List<Device> cameras = new List<Device>();
                foreach (ListViewItem item in listViewCameras.CheckedItems)
                {
                    cameras.Add((Device)item.Tag);
                }
                return cameras;
            }
        }

        /// <summary>
        /// Returns the same as CamerasSelected, a new list on each read.
        /// </summary>
        public List<Device> SelectedCameras
        {
            get { return CamerasSelected; }
        }

        public void LoadDevices()
        {
            // Clearing both first keeps a second load from listing devices twice.
            comboBoxRecorder.Items.Clear();
            listViewCameras.Items.Clear();
            foreach (Device device in Builder.CoordinatorDeviceManager.Devices)
            {
                // Devices of any other type go into neither list.
                if (device.Type == DeviceType.Recorder)
                {
                    comboBoxRecorder.Items.Add(device);
                }
                else if (device.Type == DeviceType.Camera)
                {
                    ListViewItem item = new ListViewItem(device.Model);
                    item.SubItems.Add(device.IPAddress);
                    item.SubItems.Add(device.MacAddress);
                    // CamerasSelected casts Tag back to Device.
                    item.Tag = device;
                    listViewCameras.Items.Add(item);
                }
            }
        }

        /// A recorder must be picked before the wizard goes on.
        public bool SaveState()
        {
            // Stores nothing; it only checks that a recorder is picked.
            return Recorder != null;
        }

        private void comboBoxRecorder_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (EnableNext != null)
            {
                // Sends false as well when the selection is cleared, so Next is disabled again.
                EnableNext(WizardState.DeviceSelection, Recorder != null);
            }
        }

        private void comboBoxRecorder_Format(object sender, ListControlConvertEventArgs e)
        {
            Device device = e.ListItem as Device;
            e.Value = string.Format("{0} {1}", device.Model, device.IPAddress);
        }
    }
}
