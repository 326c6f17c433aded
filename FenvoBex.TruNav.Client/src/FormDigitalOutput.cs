/*
 * Setting Device titles the form with the device and rebuilds one row per digital output, each row
 * tagged with the device's own output object and showing On or Off. A double click passes the
 * device and the selected row's output to DigitalOutputTriggered, then rebuilds the rows. State
 * pushed in from elsewhere goes through UpdateFormDigitalOutputStatus, matched by slot. A user
 * close only hides the form.
 */
using System;
using System.Windows.Forms;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists a device's digital outputs with their state; double-clicking one triggers it.
    /// </summary>
    public partial class FormDigitalOutput : Form
    {
        public delegate void OutputTriggerHandler(Device device, DigitalOutput digitalOutput);

        public event OutputTriggerHandler DigitalOutputTriggered;

        private Device _device;

        public FormDigitalOutput()
        {
            InitializeComponent();
        }

        public Device Device
        {
            get { return _device; }
            set
            {
                _device = value;
                // Title is read from the value, so a null device throws here.
                Text = value.Title;
                RefreshList();
            }
        }

        private void RefreshList()
        {
            listViewOutputs.Items.Clear();
            foreach (DigitalOutput output in _device.DigitalOutputs)
            {
                ListViewItem item = new ListViewItem(output.Title);
                // The state is the second column, index 1, which UpdateFormDigitalOutputStatus
                // rewrites.
                item.SubItems.Add(output.IsTriggered ? "On" : "Off");
                item.Tag = output;
                listViewOutputs.Items.Add(item);
            }
        }

        /// <summary>
        /// Shows the output's new state when it is one of the listed device's outputs.
        /// </summary>
        public void UpdateFormDigitalOutputStatus(DigitalOutput output)
        {
            foreach (ListViewItem item in listViewOutputs.Items)
            {
                DigitalOutput listed = (DigitalOutput)item.Tag;
                // Rows are matched by Slot rather than by reference, so an output object built
                // elsewhere still finds its row; writing IsTriggered into the tagged object keeps
                // the device's own output in step, so a later RefreshList shows the same state.
                if (listed.Slot == output.Slot)
                {
                    listed.IsTriggered = output.IsTriggered;
                    item.SubItems[1].Text = output.IsTriggered ? "On" : "Off";
                }
            }
        }

        private void listViewOutputs_DoubleClick(object sender, EventArgs e)
        {
            if (listViewOutputs.SelectedItems.Count == 0 || DigitalOutputTriggered == null)
            {
                return;
            }
            DigitalOutputTriggered(_device, (DigitalOutput)listViewOutputs.SelectedItems[0].Tag);
            // The rows are rebuilt after the handler so any change it made to the device's outputs
            // is shown.
            RefreshList();
        }

        /// Closing only hides the form, so the owner can show it again.
        private void FormDigitalOutput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as the application exiting, let the form close.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
