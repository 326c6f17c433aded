using System;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Lists the devices found on the network; the selected ones are added when the user presses
    /// Add. The filter buttons show recorders only, cameras and encoders only, or switches only.
    /// </summary>
    public partial class FormDevicesDiscovered : Form
    {
        public delegate void ColumnHeaderHandler(ColumnHeader column);
        public delegate void FilterHandler();

        public event ColumnHeaderHandler ColumnClicked;
        public event FilterHandler DeviceFilterChanged;

        public FormDevicesDiscovered()
        {
            InitializeComponent();

            Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_Title);
            toolStripButtonRefreshList.ToolTipText = CoordinatorText.GetText(TextId.IDS_TOOLTIP_REFRESH_LIST);
            columnHeaderModel.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnModel);
            columnHeaderMacAddress.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnMACAddress);
            columnHeaderIpAddressPort.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnIPAddress);
            columnHeaderSubnetMask.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnSubnetMask);
            columnHeaderSerialNumber.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ColumnSerialNumber);
            buttonAdd.Text = CoordinatorText.GetText(TextId.BUTTON_ADD);
            buttonCancel.Text = CoordinatorText.GetText(TextId.FormCamerasDiscovered_ButtonCancel);
            UpdateItemsSelectedCount();
        }

        /// Only recorders are listed.
        public bool ShowDevices
        {
            get { return toolStripButtonShowDevices.Checked; }
        }

        /// Only cameras and encoders are listed.
        public bool ShowCameras
        {
            get { return toolStripButtonShowCameras.Checked; }
        }

        /// Only network switches are listed.
        public bool ShowNetworkSwitches
        {
            get { return toolStripButtonShowNetworkSwitches.Checked; }
        }

        /// <summary>
        /// Shows the list, or the message label in its place.
        /// </summary>
        public bool ShowListView
        {
            set
            {
                listViewDevicesDiscovered.Visible = value;
                labelMessages.Visible = !value;
                buttonAdd.Enabled = value && listViewDevicesDiscovered.SelectedItems.Count > 0;
                Refresh();
            }
        }

        /// <summary>
        /// Empties the list and shows the message in its place.
        /// </summary>
        public void ShowMessage(string message)
        {
            ShowListView = false;
            listViewDevicesDiscovered.Items.Clear();
            labelMessages.Text = message;
            UpdateItemsSelectedCount();
        }

        private void UpdateItemsSelectedCount()
        {
            int count = listViewDevicesDiscovered.SelectedItems.Count;
            labelItemsSelected.Text = string.Format("{0}: {1}", CoordinatorText.GetText(TextId.FormCamerasDiscovered_ItemsSelected_Label), count);
            buttonAdd.Enabled = count > 0;
        }

        /// <summary>
        /// The filter buttons act as one group: checking one unchecks the others.
        /// </summary>
        private void toolStripButtonFilter_Click(object sender, EventArgs e)
        {
            foreach (ToolStripButton button in new[] { toolStripButtonShowDevices, toolStripButtonShowCameras, toolStripButtonShowNetworkSwitches })
            {
                if (button != sender)
                {
                    button.Checked = false;
                }
            }
            if (DeviceFilterChanged != null)
            {
                DeviceFilterChanged();
            }
        }

        private void listViewDevicesDiscovered_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (ColumnClicked != null)
            {
                ColumnClicked(listViewDevicesDiscovered.Columns[e.Column]);
            }
        }

        private void listViewDevicesDiscovered_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            UpdateItemsSelectedCount();
        }

        private void listViewDevicesDiscovered_DoubleClick(object sender, EventArgs e)
        {
            buttonAdd.PerformClick();
        }
    }
}
