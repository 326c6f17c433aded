/*
 * Shows the wizard's chosen devices and checks that each one answers a ping. Progress and outcome
 * go to the wizard through Busy, EnableNext and ChangeIpComplete, always tagged with the
 * ChangeIpDevice state. UpdateDeviceList must run before PingAllDevices, because the pinging walks
 * the list view's items, not Devices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The wizard's page that lists the picked devices with their addresses and pings them; Next
    /// is enabled when every device answers.
    /// </summary>
    public partial class DeviceChangeIp : UserControl
    {
        public delegate void BusytHandler(WizardState state, bool isBusy);
        public delegate void EnableNextHandler(WizardState state, bool enableNext);

        public event EventHandler ChangeIpComplete;
        public event BusytHandler Busy;
        public event EnableNextHandler EnableNext;

        private List<Device> _devices = new List<Device>();

        public DeviceChangeIp()
        {
            InitializeComponent();
        }

        /// Whether the page is shown during activation.
        public bool Activate { get; set; }

        public List<Device> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        public void UpdateDeviceList()
        {
            listViewDevices.Items.Clear();
            foreach (Device device in _devices)
            {
                ListViewItem item = new ListViewItem(device.Model);
                item.SubItems.Add(device.IPAddress);
                // This empty third cell is where PingAllDevices later writes Online or Offline.
                item.SubItems.Add(string.Empty);
                item.Tag = device;
                listViewDevices.Items.Add(item);
            }
        }

        public void PingAllDevices()
        {
            if (Busy != null)
            {
                Busy(WizardState.ChangeIpDevice, true);
            }
            // Stays true for an empty list, so Next is then enabled.
            bool allOnline = true;
            foreach (ListViewItem item in listViewDevices.Items)
            {
                // Devices are pinged one after another on the calling thread, each call returning
                // before the next device is tried.
                bool online = Builder.CoordinatorDeviceManager.TestPing((Device)item.Tag, 2000);
                item.SubItems[2].Text = online ? "Online" : "Offline";
                // Every device is pinged and labelled even after one is found offline.
                allOnline &= online;
            }
            if (Busy != null)
            {
                Busy(WizardState.ChangeIpDevice, false);
            }
            if (EnableNext != null)
            {
                EnableNext(WizardState.ChangeIpDevice, allOnline);
            }
            if (ChangeIpComplete != null)
            {
                ChangeIpComplete(this, EventArgs.Empty);
            }
        }
    }
}
