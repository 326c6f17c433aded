using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Client.Properties;

namespace FenvoBex.TruNav.Client
{
    /// <summary>Form with support for controlling Hardware Discovery.</summary>
    public partial class FormDeviceManagement : Form
    {
        #region - Fields -

        /// <summary>Resource to localize the "Items Selected".</summary>
        private string _stringItemsSelected;

        #endregion

        /// <summary>Initializes a new instance of the FormDeviceManagement class.</summary>
        public FormDeviceManagement()
        {
            InitializeComponent();
            
            // This runs after InitializeComponent because it writes to the controls that method
            // creates.
            LocalizeControls();
        }

        /// <summary>
        /// Localizes all the controls.
        /// </summary>
        private void LocalizeControls()
        {
            Text                = CoordinatorText.GetText(TextId.DeviceManagementTitle);
            columnHeaderManufacturer.Text = CoordinatorText.GetText(TextId.Manufacturer);
            columnHeaderModel.Text      = CoordinatorText.GetText(TextId.Model);
            columnHeaderAssignedTo.Text = CoordinatorText.GetText(TextId.AssignedTo);
            columnHeaderMacAddress.Text = CoordinatorText.GetText(TextId.MacAddress);
            columnHeaderIpAddressPort.Text = CoordinatorText.GetText(TextId.IpAddressPort);
            columnHeaderSubnetMask.Text = CoordinatorText.GetText(TextId.SubnetMask);
            columnHeaderVersion.Text = CoordinatorText.GetText(TextId.Version);
            columnHeaderSerialNumber.Text = CoordinatorText.GetText(TextId.SerialNumber);
            columnHeaderCommandStatus.Text = CoordinatorText.GetText(TextId.CommandStatus);
            toolStripButtonRefreshList.ToolTipText = CoordinatorText.GetText(TextId.RefreshDiscoveredListToolTip);
            toolStripButtonReboot.ToolTipText = CoordinatorText.GetText(TextId.RebootToolTip);
            toolStripButtonShowWebPage.ToolTipText  = CoordinatorText.GetText(TextId.ShowWebPageToolTip);
            toolStripButtonChangeNetworkSettings.ToolTipText = CoordinatorText.GetText(TextId.ChangeNetworkSettingsToolTip);
            toolStripButtonPing.ToolTipText         = CoordinatorText.GetText(TextId.PingToolTip);
            toolStripButtonCheckForDefaultCredentials.ToolTipText  = CoordinatorText.GetText(TextId.CheckForDefaultCredentialsToolTip);
            toolStripButtonExportList.ToolTipText = CoordinatorText.GetText(TextId.ListExportToolTip);
            showCamerasToolStripMenuItem.Text    = CoordinatorText.GetText(TextId.ShowCameras);
            showRecordersToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ShowRecorders);
            showAllToolStripMenuItem.Text = CoordinatorText.GetText(TextId.ShowAll);
            // The button and the group-by-manufacturer item get the same text, so the starting
            // caption matches the one a click on that item would copy.
            toolStripDropDownButtonGroupBy.Text = CoordinatorText.GetText(TextId.GroupByCommand);
            toolStripMenuItemGroupByManufacturer.Text = CoordinatorText.GetText(TextId.GroupByCommand);
            toolStripMenuItemDontGroup.Text = CoordinatorText.GetText(TextId.DontGroupStatement);
            // This must be set before UpdateItemsSelectedCount first runs. Until then the prefix
            // is null and the label would read only " 0".
            _stringItemsSelected = CoordinatorText.GetText(TextId.ItemsSelectedLabel);
            buttonClose.Text = CoordinatorText.GetText(TextId.Close);
            toolStripDropDownButtonGroupBy.ToolTipText = CoordinatorText.GetText(TextId.GroupDevicesListTooltip);
            // The filter button starts on the Show Recorders caption, the same text given to
            // showRecordersToolStripMenuItem above.
            toolStripDropDownButtonItemsToDisplay.Text = CoordinatorText.GetText(TextId.ShowRecorders);
            toolStripDropDownButtonItemsToDisplay.ToolTipText = CoordinatorText.GetText(TextId.DisplayDevicesListTooltip);
        }
        
        /// <summary>
        /// Called after the form window has been created, but before the form is visible.
        /// </summary>
        /// <param name="sender">The form from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void FormDeviceManagement_Load(object sender, System.EventArgs e)
        {
            // 
            // Because we want the Command Status column to fill the space left by the
            // other columns, we size it here.
            // 
            columnHeaderCommandStatus.Width = -2;
        }

        /// <summary>
        /// Called when the selected data in the ListView are changed.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void listViewHardwareDiscovered_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateItemsSelectedCount();
            // The count label is updated before listeners run, so they see the same count as the
            // label. This runs on every selection change the ListView reports, not only when the
            // selection turns empty or non-empty.
            FireSelectedItemsChanged();
        }

        /// <summary>
        /// Called when an Item in the ListView is double-clicked.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void listViewHardwareDiscovered_DoubleClick(object sender, EventArgs e)
        {
            // When no selected item carries a LastException, the double-click is passed on at
            // once. A single item with errors is refused with a message and never passed on. With
            // several items selected, listeners are told only if the user answers Yes.
            if (AnySelectedItemsHaveErrors)
            {
                if (listViewHardwareDiscovered.SelectedItems.Count == 1)
                {
                    HardwareInfo hardwareInfo = listViewHardwareDiscovered.SelectedItems[0].Tag as HardwareInfo;
                    if (hardwareInfo == null)
                    {
                        return; // Do nothing here, the Selected Item has no hardware info
                    }

                    string manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
                    string message = String.Format("The {0} {1} can't be added automatically, due to discovery errors. ", manufacturer, hardwareInfo.Model);
                    string caption = "Item can't be added";

                    // Inform the user
                    MessageBox.Show(message, caption);
                    return;
                }
                else if (listViewHardwareDiscovered.SelectedItems.Count > 1)
                {
                    string message = "Items shown in red won't be added automatically, due to discovery errors. Do you want to continue?";
                    string caption = "Not all items will be added";

                    // Make sure the user wants to add the other items
                    if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }

            FireItemDoubleClicked();
        }
        
        /// <summary>
        /// Called when a column header on the ListView is clicked.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Attributes of the event.</param>
        private void listViewHardwareDiscovered_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // e.Column is an index into Columns. Listeners get the ColumnHeader itself, so they
            // can compare it with the public columnHeader fields.
            FireColumnClicked(listViewHardwareDiscovered.Columns[e.Column]);
        }

        /// <summary>Displays a message and hides the ListView.</summary>
        public void ShowMessage(string message)
        {
            // ClearList hides the list and makes labelMessages fill the middle panel, so the text
            // set next is shown in place of the list.
            ClearList();
            
            labelMessages.Text = message;
        }

        /// <summary>Clears the ListView and hides it.</summary>
        public void ClearList()
        {
            // This also hides the bottom panel, which takes the Close button and the selection
            // count out of view until the list is shown again.
            ShowListView = false;

            listViewHardwareDiscovered.Items.Clear();
            listViewHardwareDiscovered.SelectedItems.Clear();
            
            // The count is reset here so the label reads 0 once the items are gone.
            UpdateItemsSelectedCount();
            
            // Refresh repaints at once rather than waiting for the message loop, so the cleared
            // state shows even if the caller keeps the UI thread busy next.
            Refresh();
        }
        
        /// <summary>Updates the labelItemsSelected label.</summary>
        public void UpdateItemsSelectedCount()
        {
            // For example, with a label text of "Items selected:" and three rows selected, this
            // shows "Items selected: 3".
            labelItemsSelected.Text = string.Format("{0} {1}", _stringItemsSelected, listViewHardwareDiscovered.SelectedItems.Count);
        }

        /// <summary>
        /// Called when the "Refresh List" button is clicked.  Triggers an event to
        /// notify listeners that they should refresh the list.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonRefreshList_Click(object sender, System.EventArgs e)
        {
            FireRefreshList();
        }

        /// <summary>
        /// Called when the "Reboot Device" button is clicked.  Triggers an event to
        /// notify listeners that they should reboot the item.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonReboot_Click(object sender, EventArgs e)
        {
            FireReboot();
        }

        /// <summary>
        /// Called when the "Show Web Page" button is clicked.  Triggers an event to
        /// notify listeners that they should show the associated web page.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonShowWebPage_Click(object sender, EventArgs e)
        {
            FireShowWebPage();
        }

        /// <summary>
        /// Called when the "Change Network Settings" button is clicked.  Triggers an event to
        /// notify listeners that they should launch the Network Settings dialog.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonChangeNetworkSettings_Click(object sender, EventArgs e)
        {
            FireChangeNetworkSettings();
        }

        /// <summary>
        /// Called when the "Ping" button is clicked.  Triggers an event to
        /// notify listeners that they should launch an ICMP Ping session.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonPing_Click(object sender, EventArgs e)
        {
            FirePing();
        }

        /// <summary>
        /// Called when the "Check For Default Credentials" button is clicked.  Triggers an event to
        /// notify listeners that they should check the devices for default credentials.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonCheckForDefaultCredentials_Click(object sender, System.EventArgs e)
        {
            FireCheckForDefaultCredentials();
        }

        /// <summary>
        /// Called when an item in the GroupBy menu has been clicked.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Attributes of the event.</param>
        private void toolStripDropDownButtonGroupBy_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The caption is copied from the clicked item before listeners are notified, so a
            // listener reading this button's Text already sees the new choice.
            toolStripDropDownButtonGroupBy.Text = e.ClickedItem.Text;
            FireGroupingChanged();
        }

        /// <summary>
        /// Called when an item in the Items-To-Display menu has been clicked.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Attributes of the event.</param>
        private void toolStripDropDownButtonItemsToDisplay_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The caption is set before the event fires, so listeners that read this button's Text
            // see the filter just picked.
            toolStripDropDownButtonItemsToDisplay.Text = e.ClickedItem.Text;
            FireDeviceFilterChanged();
        }

        /// <summary>
        /// Called when the "Export List" button is clicked.  Triggers an event to
        /// notify listeners that they should export the list of devices.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void toolStripButtonExportList_Click(object sender, System.EventArgs e)
        {
            FireExportList();
        }

        /// <summary>
        /// Called when the ListView is resized; resizes the Command Status column to fill the remaining space.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void listViewHardwareDiscovered_Resize(object sender, System.EventArgs e)
        {
            // The -2 width is applied once, when it is assigned, and is not kept up afterwards. It
            // is reapplied on every resize so the Command Status column keeps filling the space
            // left by the other columns, which holds only while it is the last column.
            columnHeaderCommandStatus.Width = -2;
        }

        /// <summary>
        /// Called when a key is pressed in the ListView; Ctrl+A selects all items.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Attributes of the event.</param>
        private void listViewHardwareDiscovered_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only Ctrl+A is handled here, and other keys keep the ListView's own behaviour.
            if ((e.KeyCode == Keys.A) && e.Control)
            {
                // 
                // ControlA pressed, so select all Items in list
                // 
                listViewHardwareDiscovered.BeginUpdate();

                foreach (ListViewItem lvi in listViewHardwareDiscovered.Items)
                {
                    // Each assignment raises SelectedIndexChanged, so selecting 50 rows runs the
                    // count update and SelectedItemsChanged 50 times. BeginUpdate only holds back
                    // repainting, not these events.
                    lvi.Selected = true;
                }

                listViewHardwareDiscovered.EndUpdate();
            }
        }

        /// <summary>
        /// Updates the status of a ListViewItem with the provided message.
        /// </summary>
        /// <param name="lvi">The ListViewItem to update.</param>
        /// <param name="message">The new message.</param>
        /// <param name="foreColor">The new forecolor.</param>
        /// <param name="backColor">The new background color.</param>
        public void ShowMessage(ListViewItem lvi, string message, Color foreColor, Color backColor)
        {
            // Varify the Item has not been removed from the ListView
            if (lvi == null)
            {
                return;
            }

            // The status text goes into the subitem at the Command Status column's position in
            // Columns, which is index 8 with the designer's column order. The item must already
            // have a subitem for every column up to that one, or SubItems throws
            // ArgumentOutOfRangeException.
            lvi.SubItems[columnHeaderCommandStatus.Index].Text = message;
            lvi.ForeColor = foreColor;
            lvi.BackColor = backColor;

            // Update paints the changed row straight away, so the status appears while the caller
            // is still running on the UI thread, for example between commands sent to several
            // devices.
            listViewHardwareDiscovered.Update();
        }

        /// <summary>
        /// Called when the Close button is clicked.
        /// </summary>
        /// <param name="sender">The control from which this event originated.</param>
        /// <param name="e">Any event arguments (usually just EventArgs.Empty).</param>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #region - Events Implementation -

        /// <summary>Represents the method that will handle a parameterless notification.</summary>
        public delegate void UniversalHandler();

        /// <summary>Notifies when the device filter (ie. which devices to display) setting has changed</summary>
        public event UniversalHandler DeviceFilterChanged;
        
        /// <summary>Notifies a listener that the device filter has changed</summary>
        private void FireDeviceFilterChanged()
        {
            // The event is raised only when something has subscribed, so with no subscriber the
            // button does nothing. Handlers run synchronously on the UI thread, so a long handler
            // freezes the form until it returns.
            if (DeviceFilterChanged != null)
            {
                DeviceFilterChanged();
            }
        }

        /// <summary>Notifies when the selected items have change from one or more to none or vice versa</summary>
        public event UniversalHandler SelectedItemsChanged;

        /// <summary>Notifies a listener that the selected items have changed</summary>
        private void FireSelectedItemsChanged()
        {
            if (SelectedItemsChanged != null)
            {
                SelectedItemsChanged();
            }
        }

        /// <summary>Notifies when the user wants to reboot a device</summary>
        public event UniversalHandler Reboot;
        
        /// <summary>Notifies a listener that the user wants to reboot a device</summary>
        private void FireReboot()
        {
            if (Reboot != null)
            {
                Reboot();
            }
        }

        /// <summary>Notifies when the user wants to show a device's web page</summary>
        public event UniversalHandler ShowWebPage;

        /// <summary>Notifies a listener that the user wants to show a device's web page</summary>
        private void FireShowWebPage()
        {
            if (ShowWebPage != null)
            {
                ShowWebPage();
            }
        }

        /// <summary>Notifies when the user wants to change a device's network settings</summary>
        public event UniversalHandler ChangeNetworkSettings;

        /// <summary>Notifies a listener that the user wants to change a device's network settings</summary>
        private void FireChangeNetworkSettings()
        {
            if (ChangeNetworkSettings != null)
            {
                ChangeNetworkSettings();
            }
        }

        /// <summary>Notifies when the user wants to ping a device</summary>
        public event UniversalHandler Ping;

        /// <summary>Notifies a listener that the user wants to ping a device</summary>
        private void FirePing()
        {
            if (Ping != null)
            {
                Ping();
            }
        }

        /// <summary>Notifies when the user wants to check devices for default credentials</summary>
        public event UniversalHandler CheckForDefaultCredentials;

        /// <summary>Notifies a listener that the user wants to check devices for default credentials</summary>
        private void FireCheckForDefaultCredentials()
        {
            if (CheckForDefaultCredentials != null)
            {
                CheckForDefaultCredentials();
            }
        }

        /// <summary>Notifies when the user wants to refresh the list of devices</summary>
        public event UniversalHandler RefreshList;

        /// <summary>Notifies a listener that the list needs to be refreshed</summary>
        private void FireRefreshList()
        {
            if (RefreshList != null)
            {
                RefreshList();
            }
        }

        /// <summary>Notifies when the user has double clicked a list item</summary>
        public event UniversalHandler ItemDoubleClicked;

        /// <summary>Notifies a listener that a list item has been double clicked</summary>
        private void FireItemDoubleClicked()
        {
            if (ItemDoubleClicked != null)
            {
                ItemDoubleClicked();
            }
        }


        /// <summary>Represents the method that will handle a ColumnHeader click event.</summary>
        public delegate void ColumnHeaderHandler(ColumnHeader column);

        /// <summary>Notifies when the user has clicked a list column header</summary>
        public event ColumnHeaderHandler ColumnClicked;

        /// <summary>Notifies a listener that a list column header has been clicked</summary>
        private void FireColumnClicked(ColumnHeader column)
        {
            if (ColumnClicked != null)
            {
                ColumnClicked(column);
            }
        }

        /// <summary>Notifies the grouping option has changed</summary>
        public event UniversalHandler GroupingChanged;

        /// <summary>Notifies a listener that the grouping option has changed</summary>
        private void FireGroupingChanged()
        {
            if (GroupingChanged != null)
            {
                GroupingChanged();
            }
        }

        /// <summary>Notifies a listener that the user wants to export the list of devices</summary>
        public event UniversalHandler ExportList;

        /// <summary>Notifies a listener that the user wants to export the list of devices</summary>
        private void FireExportList()
        {
            if (ExportList != null)
            {
                ExportList();
            }
        }

        #endregion

        #region - Properties -

        ///<summary>Sets if the ListView is displayed or not.</summary>
        public bool ShowListView
        {
            set
            {
                // The list and the message label always have opposite visibility, and only the
                // visible one docks Fill, so it takes the whole middle panel.
                listViewHardwareDiscovered.Visible = value;
                listViewHardwareDiscovered.Dock = (value ? DockStyle.Fill : DockStyle.None);

                labelMessages.Visible = !value;
                labelMessages.Dock = (!value ? DockStyle.Fill : DockStyle.None);

                // The bottom panel, with Close and the selection count, is shown only together
                // with the list.
                panelBottom.Visible = value;

                Refresh();
            }
        }

        /// <summary>Gets if any of the currently selected Items in the list have errors.</summary>
        private bool AnySelectedItemsHaveErrors
        {
            get
            {
                // Look for the Items that have errors
                foreach (ListViewItem item in listViewHardwareDiscovered.SelectedItems)
                {
                    // Rows whose Tag is not a HardwareInfo are skipped, and an empty selection
                    // gives false.
                    HardwareInfo hardwareInfo = item.Tag as HardwareInfo;

                    if (hardwareInfo != null)
                    {
                        if (hardwareInfo.LastException != null)
                        {
                            // The check stops at the first selected device that has any recorded
                            // LastException.
                            return true;
                        }
                    }
                }

                return false;
            }
        }
        
        #endregion
    }
}
