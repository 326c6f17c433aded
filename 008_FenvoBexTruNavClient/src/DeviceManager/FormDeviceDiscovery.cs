using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// Lists the devices the device manager found on the network, and whether the navigator
    /// already holds each one. Search sends a new discovery probe.
    /// </summary>
    public partial class FormDeviceDiscovery : Form
    {
        public FormDeviceDiscovery()
        {
            InitializeComponent();
            Builder.CoordinatorDeviceManager.DeviceFound += CoordinatorDeviceManager_DeviceFound;
        }

        /// The devices of the navigator tree.
        public List<ExistingDevice> ExistingDeviceList { get; set; }

        public void UpdateListTruNav()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateListTruNav));
                return;
            }
            listViewDevices.BeginUpdate();
            listViewDevices.Items.Clear();
            foreach (Device device in Builder.CoordinatorDeviceManager.Devices)
            {
                ListViewItem item = new ListViewItem(device.Type.ToString());
                item.SubItems.Add(device.Model);
                item.SubItems.Add(string.Format("{0}:{1}", device.IPAddress, device.Port));
                item.SubItems.Add(device.MacAddress);
                item.SubItems.Add(device.Firmware);
                item.SubItems.Add(IsInTruNav(device) ? "Yes" : "No");
                item.SubItems.Add(device.StatusMessage);
                item.Tag = device;
                listViewDevices.Items.Add(item);
            }
            listViewDevices.EndUpdate();
        }

        public void SetStatusMessageForUploadExcelFile(bool response, string IPAddress)
        {
            labelStatusMessage.Text = string.Format("{0} {1}", response ? "Camera settings uploaded" : "Camera settings upload failed", IPAddress).Trim();
        }

        private bool IsInTruNav(Device device)
        {
            if (device.IsInTruNav)
            {
                return true;
            }
            if (ExistingDeviceList != null)
            {
                foreach (ExistingDevice existing in ExistingDeviceList)
                {
                    if (string.Equals(Helper.FormatMacAddress(existing.MacAddress), device.MacAddress, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(existing.IPAddress, device.IPAddress, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void CoordinatorDeviceManager_DeviceFound(Device device, int count)
        {
            if (Visible)
            {
                UpdateListTruNav();
            }
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            Builder.CoordinatorDeviceManager.SendProbeMessage();
            UpdateListTruNav();
        }

        /// Closing only hides the window, so the list is kept.
        private void FormDeviceDiscovery_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
