/*
 * The constructor fills the device-type drop-down with each distinct type found among the data
 * store's devices and sets the destination tree to show check boxes for firmware upload. Choosing
 * a type hands the tree the first device of that type. A caller can preset a type, or one device
 * to be checked, and after IsValid returns true reads the file path and the devices checked in the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Picks a firmware file and the devices of one type to upload it to, now or at a scheduled time.
    /// </summary>
    public partial class FormDevicesFirmwareUpload : Form
    {
        public FormDevicesFirmwareUpload()
        {
            InitializeComponent();
            destinationTree.Action = DeviceBrowser.ActionType.FirmwareUpload;
            destinationTree.ShowCheckBoxes = true;
            // The Contains check keeps one entry per type, so five devices of two types give two
            // entries, in the order first seen.
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (!comboBoxDeviceType.Items.Contains(device.Type))
                {
                    comboBoxDeviceType.Items.Add(device.Type);
                }
            }
        }

        /// The device type whose devices are listed.
        public Hal.DeviceType DeviceType
        {
            // Setting SelectedItem raises SelectedIndexChanged when the selection changes, and
            // that handler repoints the tree.
            set { comboBoxDeviceType.SelectedItem = value; }
        }

        /// <summary>
        /// Lists the device's type with the device checked.
        /// </summary>
        public Device CheckedDestinationDevice
        {
            set
            {
                // The type is set first so that, when it changes, the selection handler runs
                // before the tree is given this exact device; in the other order the handler would
                // replace it with the first device of that type.
                DeviceType = value.Type;
                destinationTree.Device = value;
                foreach (TreeNode node in destinationTree.Navigator.TreeNodeDevices.Nodes)
                {
                    // Only the direct child nodes of TreeNodeDevices are visited; a node is
                    // checked only when its tag is a Device with the same Id, and every other node
                    // is unchecked.
                    node.Checked = node.Tag is Device && ((Device)node.Tag).Id == value.Id;
                }
            }
        }

        public List<Device> CheckedDestinationDevices
        {
            // Read from the tree on each call, so it reflects the boxes checked at that moment.
            get { return destinationTree.DevicesChecked; }
        }

        public string FirmwareFileLocation
        {
            get { return textBoxFirmwareFile.Text; }
        }

        /// <summary>
        /// A firmware file that exists and at least one checked device.
        /// </summary>
        public bool IsValid()
        {
            // Errors from an earlier call are cleared so that a corrected field loses its mark.
            errorProvider.Clear();
            bool valid = true;
            // Both checks always run, so a missing file and an empty selection can be marked at
            // the same time; an empty path fails File.Exists.
            if (!File.Exists(textBoxFirmwareFile.Text))
            {
                errorProvider.SetError(textBoxFirmwareFile, CoordinatorText.GetText(TextId.CoordinatorMain_MessageBoxCaptionFileNotFound));
                valid = false;
            }
            if (CheckedDestinationDevices.Count == 0)
            {
                errorProvider.SetError(destinationTree, CoordinatorText.GetText(TextId.FormChangeIp_SelectDevice));
                valid = false;
            }
            return valid;
        }

        private void comboBoxDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                // When nothing is selected or no device has the selected type, the loop ends and
                // the tree keeps its current device.
                if (device.Type.Equals(comboBoxDeviceType.SelectedItem))
                {
                    destinationTree.Device = device;
                    return;
                }
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The path is copied only on OK; cancelling the dialog leaves the text box
                // unchanged.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textBoxFirmwareFile.Text = dialog.FileName;
                }
            }
        }
    }
}
