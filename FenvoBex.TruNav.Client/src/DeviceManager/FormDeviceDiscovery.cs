/*
 * Keeps a list view in step with the coordinator's discovered devices and runs single-device
 * actions on the selected row. Coordinator events, which may be raised off the UI thread, rebuild
 * the list or write a progress line. UpdateListTruNav moves itself to the UI thread before
 * touching controls. Each menu action gathers input through modal dialogs, calls the coordinator,
 * then ShowResult writes the outcome to the status label and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// Lists the devices the device manager found on the network, and whether the navigator
    /// already holds each one. Search sends a new discovery probe; the list's menu activates a
    /// device, changes or resets its password, changes its network settings, reboots it or
    /// uploads firmware to it.
    /// </summary>
    public partial class FormDeviceDiscovery : Form
    {
        public FormDeviceDiscovery()
        {
            InitializeComponent();
            // Subscribed once for the form's life; a user close only hides the form, so these
            // handlers stay attached.
            Builder.CoordinatorDeviceManager.DeviceFound += CoordinatorDeviceManager_DeviceFound;
            Builder.CoordinatorDeviceManager.DeviceFirmwareUpdateProgress += CoordinatorDeviceManager_DeviceFirmwareUpdateProgress;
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
            // BeginUpdate and EndUpdate stop the view repainting while every row is rebuilt from
            // scratch.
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
                // A device's own status text wins; otherwise its DeviceStatus value is cast to a
                // number and turned into text by the coordinator.
                item.SubItems.Add(string.IsNullOrEmpty(device.StatusMessage) ? Builder.CoordinatorDeviceManager.GetMessage((int)device.Status) : device.StatusMessage);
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
            // A device the coordinator already flags counts as held without searching; when
            // ExistingDeviceList is null, only that flag decides.
            if (device.IsInTruNav)
            {
                return true;
            }
            if (ExistingDeviceList != null)
            {
                foreach (ExistingDevice existing in ExistingDeviceList)
                {
                    // Matches on either the formatted MAC address or the IP address, both ignoring
                    // case, so a device whose address changed is still found by its MAC.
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
            // While the form is hidden, discoveries are not drawn; the list is rebuilt when
            // FormMain shows the form again.
            if (Visible)
            {
                UpdateListTruNav();
            }
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // The list is rebuilt at once from what the coordinator already holds; later
            // DeviceFound events rebuild it again.
            Builder.CoordinatorDeviceManager.SendProbeMessage();
            UpdateListTruNav();
        }

        private Device SelectedDevice
        {
            // Only the first selected row is used; the result is null when nothing is selected or
            // the row's tag is not a Device.
            get { return listViewDevices.SelectedItems.Count == 0 ? null : listViewDevices.SelectedItems[0].Tag as Device; }
        }

        /// <summary>
        /// Asks for the device's user name and password; false when cancelled.
        /// </summary>
        private bool AskCredentials(Device device)
        {
            using (FormUserCredentials form = new FormUserCredentials())
            {
                form.Device = device;
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }
                // The credentials are written onto the device before any later dialog, so they
                // stay set even if a following step is cancelled.
                device.Username = form.Username;
                device.Password = form.Password;
                return true;
            }
        }

        /// <summary>
        /// Asks for one text under the title; null when cancelled.
        /// </summary>
        private string AskText(string title, string text)
        {
            using (FenvoBex.TruNav.Client.FormEditText form = new FenvoBex.TruNav.Client.FormEditText())
            {
                form.Text = title;
                form.TextToEdit = text;
                // Pressing OK with an empty box returns an empty string, which the callers treat
                // like a cancel.
                return form.ShowDialog(this) == DialogResult.OK ? form.TextToEdit : null;
            }
        }

        private void ShowResult(Device device, bool done)
        {
            labelStatusMessage.Text = string.Format("{0} {1}: {2}", device.Model, device.IPAddress, done ? "done" : "failed").Trim();
            UpdateListTruNav();
        }

        private void menuActivate_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null || !AskCredentials(device)) return;
            ShowResult(device, Builder.CoordinatorDeviceManager.ActivateDevice(device));
        }

        private void menuChangePassword_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null || !AskCredentials(device)) return;
            string password = AskText("New password", string.Empty);
            // Cancel gives null and an empty entry gives an empty string; both stop here without
            // calling the coordinator.
            if (string.IsNullOrEmpty(password)) return;
            ShowResult(device, Builder.CoordinatorDeviceManager.ChangePassword(device, password));
        }

        private void menuResetPassword_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            // No credentials are asked for here; only the reset key goes to the coordinator, and a
            // null device leaves the key null so the next line returns.
            string key = device == null ? null : AskText("Reset key", string.Empty);
            if (string.IsNullOrEmpty(key)) return;
            bool done = Builder.CoordinatorDeviceManager.PasswordReset(device, key);
            if (done)
            {
                device.Activated = false;
            }
            ShowResult(device, done);
        }

        /// The new address and port, as address:port.
        private void menuChangeNetwork_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null || !AskCredentials(device)) return;
            string[] network = (AskText("Address:port", string.Format("{0}:{1}", device.IPAddress, device.Port)) ?? string.Empty).Split(':');
            int port;
            if (network.Length != 2 || !int.TryParse(network[1], out port)) return;
            string address = device.IPAddress;
            int oldPort = device.Port;
            device.IPAddress = network[0];
            device.Port = port;
            // The device is changed before the call because the coordinator gets only the device
            // object; on failure the old address and port are put back.
            bool done = Builder.CoordinatorDeviceManager.ChangeIpForDevice(device);
            if (!done)
            {
                device.IPAddress = address;
                device.Port = oldPort;
            }
            ShowResult(device, done);
        }

        private void menuReboot_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null || !AskCredentials(device)) return;
            Builder.CoordinatorDeviceManager.RebootDevice(device);
            ShowResult(device, device.Status == DeviceStatus.SuccessIpChange);
        }

        private void menuFirmwareUpload_Click(object sender, EventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null || !AskCredentials(device)) return;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // No ShowResult here; progress reaches the status label through the
                // DeviceFirmwareUpdateProgress handler.
                Builder.CoordinatorDeviceManager.FirmwareUpload(new FirmwareTask { Device = device, FirmwarePath = dialog.FileName });
            }
        }

        private void CoordinatorDeviceManager_DeviceFirmwareUpdateProgress(FirmwareTask task)
        {
            if (InvokeRequired)
            {
                // Posts itself again with the same task to the UI thread, because the event may be
                // raised off it.
                BeginInvoke(new MethodInvoker(() => CoordinatorDeviceManager_DeviceFirmwareUpdateProgress(task)));
                return;
            }
            labelStatusMessage.Text = string.Format("{0} {1}: {2} {3}%", task.Device.Model, task.Device.IPAddress, task.Status, task.Progress);
        }

        /// Closing only hides the window, so the list is kept.
        private void FormDeviceDiscovery_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a user close is cancelled; other close reasons, such as application exit,
                // close the form normally.
                e.Cancel = true;
                Hide();
            }
        }
    }
}
