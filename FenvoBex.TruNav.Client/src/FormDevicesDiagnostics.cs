/*
 * Lists the devices from the coordinator data store, each row showing title, address and
 * connection state, and keeps each Device in the row's Tag. The State column is written only when
 * the form is built and when a request is sent. Run checks IsConnected afresh for each device.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists the stored devices; Run asks every connected one for its health diagnostics, which
    /// the navigator stores as they arrive.
    /// </summary>
    public partial class FormDevicesDiagnostics : Form
    {
        public FormDevicesDiagnostics()
        {
            InitializeComponent();
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                ListViewItem item = new ListViewItem(device.Title);
                item.SubItems.Add(device.Address);
                item.SubItems.Add(device.IsConnected ? "Connected" : "Not connected");
                item.Tag = device;
                listViewDevices.Items.Add(item);
            }
        }

        private void buttonRun_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in listViewDevices.Items)
            {
                Device device = (Device)item.Tag;
                if (device.IsConnected)
                {
                    Builder.CoordinatorHal.DiagnosticsRetrieve(device);
                    // Index 2 is the State column, matching the order in which the constructor
                    // adds the sub-items.
                    item.SubItems[2].Text = "Requested";
                }
            }
        }
    }
}
