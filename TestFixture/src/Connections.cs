/*
 * A user control that shows every device of the assigned Navigator in a details list with address
 * and port, type, connection state and camera count, and runs connect, disconnect and test
 * commands on the selected one through the HalFacade. The list is rebuilt when the control's
 * visibility changes, when Refresh is clicked, after each command, and when the hal raises a
 * device connected or disconnected event. Each command goes through DeviceCommand, which reports
 * either its result text or the exception message through the StatusMessage event. Navigator must
 * be set for the list to fill, and Hal for the commands to succeed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace TestFixture
{
    /// <summary>
    /// Lists the navigator's devices with their connection state, and tests, drops or makes the
    /// connection of the selected one.
    /// </summary>
    public partial class Connections : UserControl
    {
        /// <summary>
        /// Set only through the Hal property; the command lambdas use it directly, so a command run
        /// before Hal is set throws inside DeviceCommand and ends as a status message.
        /// </summary>
        private HalFacade _hal;

        public delegate void StringHandler(string text);

        [Browsable(true)]
        public event StringHandler StatusMessage;

        public Connections()
        {
            InitializeComponent();
            // Rebuilds on every show or hide, so the list is current each time the control becomes
            // visible.
            VisibleChanged += (sender, e) => RefreshList();
        }

        public HalFacade Hal
        {
            get { return _hal; }
            set
            {
                // A null value is ignored, so the earlier hal and its handlers stay in place.
                if (value == null) return;
                _hal = value;
                // Device events lead to a full rebuild; the device and connection type passed in
                // are not used.
                _hal.DeviceConnected += (device, connectionType) => RefreshList();
                _hal.DeviceDisconnected += (device, connectionType) => RefreshList();
            }
        }

        public Video Video { get; set; }

        public Navigator Navigator { get; set; }

        private void FireStatusMessage(string message)
        {
            // With no subscriber the message is dropped.
            if (StatusMessage != null) StatusMessage(message);
        }

        /// <summary>
        /// Lists the devices again; the selected one stays selected.
        /// </summary>
        private void RefreshList()
        {
            // Without a Navigator the list keeps its current items rather than being cleared.
            if (Navigator == null) return;
            // Read before Clear, because clearing empties SelectedItems and the selection would be
            // lost; the new item for the same Device is selected again by comparing with ==.
            var selected = SelectedDevice;
            listViewDevices.Items.Clear();
            foreach (var device in Navigator.AllDevices)
            {
                var item = new ListViewItem(device.Title);
                item.SubItems.Add(string.Format("{0}:{1}", device.Address, device.Port));
                item.SubItems.Add(device.Type.ToString());
                item.SubItems.Add(device.IsConnected ? "Connected" : "Disconnected");
                item.SubItems.Add(device.Cameras.Count.ToString());
                // The Tag carries the Device back out through SelectedDevice.
                item.Tag = device;
                item.Selected = device == selected;
                listViewDevices.Items.Add(item);
            }
        }

        private Device SelectedDevice
        {
            // MultiSelect is false, so at most one item is selected; with none the result is null.
            get { return listViewDevices.SelectedItems.Count == 0 ? null : (Device)listViewDevices.SelectedItems[0].Tag; }
        }

        private void DeviceCommand(Func<Device, string> command)
        {
            var device = SelectedDevice;
            if (device == null)
            {
                FireStatusMessage("Select a device in the list first.");
                return;
            }
            try
            {
                // The command runs on the calling thread, so the control is blocked until it
                // returns; the wait cursor shows that meanwhile.
                Cursor = Cursors.WaitCursor;
                FireStatusMessage(command(device));
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null hal, becomes a status message instead
                // of leaving the click handler.
                FireStatusMessage(ex.Message);
            }
            finally
            {
                // Restoring the cursor and rebuilding in finally means the State column reflects
                // the device even after a failed command.
                Cursor = Cursors.Default;
                RefreshList();
            }
        }

        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void buttonTestConnection_Click(object sender, EventArgs e)
        {
            // For a device titled Cam1, true gives "Cam1 is reachable" and false gives "Cam1 is
            // not reachable".
            DeviceCommand(device => string.Format("{0} is {1}reachable", device.Title, _hal.TestConnectionSync(device) ? "" : "not "));
        }

        private void buttonTestCredentials_Click(object sender, EventArgs e)
        {
            DeviceCommand(device => string.Format("Credentials of {0} are {1}", device.Title, _hal.TestCredentialsSync(device) ? "valid" : "invalid"));
        }

        private void buttonDisconnect_Click(object sender, EventArgs e)
        {
            DeviceCommand(device =>
            {
                // The success text is only returned if DisconnectSync comes back without throwing;
                // otherwise the exception message is reported.
                _hal.DisconnectSync(device);
                return string.Format("{0} disconnected", device.Title);
            });
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            DeviceCommand(device =>
            {
                _hal.ConnectSync(device);
                return string.Format("{0} connected", device.Title);
            });
        }
    }
}
