/*
 * Runs one password over a wizard's list of devices. The owner sets Devices, calls Init to choose
 * activation or credential checking, then calls UpdateDeviceList to fill the list view. The Apply
 * button then tries each listed device in turn. The Busy, EnableNext and ActivateComplete events
 * report progress and outcome to the wizard, each tagged with the wizard state that matches the
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DeviceManager
{
    /// <summary>
    /// The wizard's page that sets the password of the picked devices: in activation mode it
    /// activates them with it, otherwise it checks it as their credentials. Next is enabled when
    /// every device succeeded.
    /// </summary>
    public partial class DeviceActivate : UserControl
    {
        public delegate void BusytHandler(WizardState state, bool isBusy);
        public delegate void EnableNextHandler(WizardState state, bool enableNext);

        public event EventHandler ActivateComplete;
        public event BusytHandler Busy;
        public event EnableNextHandler EnableNext;

        private List<Device> _devices = new List<Device>();
        /// <summary>
        /// Set by Init; it picks both the coordinator call made for each device and the wizard
        /// state reported in every event.
        /// </summary>
        private bool _activate;

        public DeviceActivate()
        {
            InitializeComponent();
        }

        public List<Device> Devices
        {
            get { return _devices; }
            set { _devices = value; }
        }

        public void Init(bool activate)
        {
            _activate = activate;
            buttonApply.Text = activate ? "Activate" : "Apply";
            textBoxPassword.Text = string.Empty;
        }

        public void UpdateDeviceList()
        {
            listViewDevices.Items.Clear();
            foreach (Device device in _devices)
            {
                ListViewItem item = new ListViewItem(device.Model);
                item.SubItems.Add(device.IPAddress);
                item.SubItems.Add(string.Empty);
                item.Tag = device;
                listViewDevices.Items.Add(item);
            }
            if (EnableNext != null)
            {
                // Next is enabled only when the list is empty, so a filled list keeps Next off
                // until Apply has been run.
                EnableNext(_activate ? WizardState.ActivateDevice : WizardState.DeviceCredentials, _devices.Count == 0);
            }
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            WizardState state = _activate ? WizardState.ActivateDevice : WizardState.DeviceCredentials;
            if (Busy != null)
            {
                Busy(state, true);
            }
            // Starts true, so an empty list counts as all done and enables Next.
            bool allDone = true;
            foreach (ListViewItem item in listViewDevices.Items)
            {
                Device device = (Device)item.Tag;
                // The typed password is written onto each Device object before the coordinator
                // call, which reads it from there.
                device.Password = textBoxPassword.Text;
                bool done = _activate ? Builder.CoordinatorDeviceManager.ActivateDevice(device) : Builder.CoordinatorDeviceManager.TestCredentials(device);
                // The third cell, left empty by UpdateDeviceList, shows OK or the coordinator's
                // last error message, read right after the failed call.
                item.SubItems[2].Text = done ? "OK" : Builder.CoordinatorDeviceManager.GetErrorMessage();
                // The loop never stops early: every device is tried and labelled even after one
                // fails.
                allDone &= done;
            }
            if (Busy != null)
            {
                Busy(state, false);
            }
            if (EnableNext != null)
            {
                EnableNext(state, allDone);
            }
            if (ActivateComplete != null)
            {
                ActivateComplete(this, EventArgs.Empty);
            }
        }
    }
}
