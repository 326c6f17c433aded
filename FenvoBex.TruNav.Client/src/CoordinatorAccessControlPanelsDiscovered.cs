/*
 * Shows a modal dialog that lists access control panels found by network discovery, and turns the
 * rows the user selects into AccessControlPanel records. Drivers, keyed by manufacturer, are
 * probed when the dialog opens and on refresh. Their HardwareFound events queue HardwareInfo
 * items, and a 1.5-second Windows Forms timer drains that queue into the list view, skipping rows
 * whose MAC address is already listed or whose address and port are already stored. A second,
 * 15-second timer clears the wait cursor and shows a message if nothing has been listed by then.
 * Column clicks drive a nested IComparer and Win32 header messages that draw the sort arrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client.Properties;
using FenvoBex.TruNav.Common;
using Resources = FenvoBex.TruNav.Client.Properties.Resources;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Holds two running timers and the discovery drivers, so it must be disposed. Dispose stops
    /// both timers and disposes each driver, but leaves the form alone.
    /// </summary>
    public class CoordinatorAccessControlPanelsDiscovered : IDisposable
    {

        // Mutable members:

        private ListViewColumnSorter? _listViewColumnSorter;
        /// <summary>
        /// Ticks every 1500 ms. Timer_Tick stops it while draining the queue and restarts it in a
        /// finally block, so a slow drain is not re-entered by the next tick.
        /// </summary>
        private Timer? _timerRefresh;
        /// <summary>
        /// Acts as a one-shot timeout. Its tick handler stops it, so it fires once per Start, and
        /// DisplayItem stops it as soon as the list gets its first row.
        /// </summary>
        private Timer? _timerRestoreDefaultCursor;
        /// <summary>
        /// Passes items from the discovery events to the UI timer. Only QueueItemToDisplay adds to
        /// it and only DoTick removes from it.
        /// </summary>
        private Queue<HardwareInfo>? _itemsToDisplay;
        /// <summary>
        /// ShowForm creates it on the first call and reuses it on later calls. Until then the event
        /// handlers and DoTick return early, so discovery results that arrive before the form
        /// exists are dropped.
        /// </summary>
        private FormAccessControlPanelsDiscovered? _formAccessControlPanelsDiscovered;
        /// <summary>
        /// SendProbeMessages probes each driver here and Dispose disposes it. The constructor
        /// registers one entry, and Dictionary.Add would throw on a second driver with the same
        /// key.
        /// </summary>
        private Dictionary<EquipmentManufacturer, Driver> _driversByManufacturer = new();

        // Win32 interop members:

        [System.Runtime.InteropServices.DllImport("user32.dll",
            EntryPoint = "SendMessage",
            CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern nint SendMessage(
            nint hWnd,
            UInt32 Msg,
            nint wParam,
            nint lParam);

        /// <summary>
        /// Uses the same user32 export as SendMessage, but passes lParam by reference to an HdItem,
        /// so the header control can fill the struct for get-item messages and read it for set-item
        /// messages.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern nint SendMessageItem(IntPtr Handle, Int32 msg, IntPtr wParam, ref HdItem lParam);

        /// <summary>
        /// These values mirror Win32 header and list view constants. HDI_FORMAT selects the fmt
        /// field, HDF_SORTUP and HDF_SORTDOWN are the arrow flags, and the message ids are offsets
        /// from HDM_FIRST and LVM_FIRST; for example, 0x1200 + 11 = 0x120B is the get-item message.
        /// </summary>
        private const int HdiFormat = 0x4;
        private const int HdfSortUp = 0x400;
        private const int HdfSortDown = 0x200;
        private const int HdmFirst = 0x1200;
        private const int HdmGetItem = HdmFirst + 11;
        private const int HdmSetItem = HdmFirst + 12;
        private const int LvmFirst = 0x1000;
        private const int LvmGetHeader = LvmFirst + 31;


        /// <summary>
        /// Rebuilds the list from the current selection on every read and hands back the same
        /// shared list object. A list a caller obtained earlier is therefore cleared and refilled
        /// by the next read.
        /// </summary>
        public List<AccessControlPanel> AccessControlPanels { get { return GetSelectedAccessControlPanels(); } }

        // Implementation:

        public CoordinatorAccessControlPanelsDiscovered()
        {
            // Both timers start here, before any form exists. Until ShowForm runs, DoTick returns
            // at once and the cursor tick only clears the application wait cursor.
            _timerRefresh = new Timer();
            _timerRefresh.Interval = 1500;
            _timerRefresh.Tick += Timer_Tick;
            _timerRefresh.Start();

            _timerRestoreDefaultCursor = new Timer();
            _timerRestoreDefaultCursor.Interval = 15000;
            _timerRestoreDefaultCursor.Tick += TimerRestoreDefaultCursor_Tick;
            _timerRestoreDefaultCursor.Start();

            _itemsToDisplay = new();

            // The driver's handlers are attached before it is stored, so they are already in place
            // when ShowForm sends the first probe.
            TruPortal truPortal = new();
            truPortal.HardwareFound += TruPortal_HardwareFound;
            truPortal.Exception += HandleDiscoveryException;
            _driversByManufacturer.Add(EquipmentManufacturer.Lorreria, truPortal);
        }

        /// <summary>
        /// Fires 15 s after the timer last started unless DisplayItem has stopped it first. It
        /// stops itself so the message appears only once, turns off the application-wide wait
        /// cursor, and, if the form exists, shows the TextIdMessageNoCamerasDiscovered text on it.
        /// </summary>
        private void TimerRestoreDefaultCursor_Tick(object? sender, EventArgs e)
        {
            if (_timerRestoreDefaultCursor != null)
                _timerRestoreDefaultCursor.Stop();

            Application.UseWaitCursor = false;

            if (_formAccessControlPanelsDiscovered == null)
                return;

            _formAccessControlPanelsDiscovered.Cursor = Cursors.Default;
            _formAccessControlPanelsDiscovered.ShowMessage(CoordinatorText.GetText(TextId.TextIdMessageNoCamerasDiscovered));
        }

        /// <summary>
        /// Stops the refresh timer before draining and restarts it in finally, even when displaying
        /// an item throws. Any exception is rethrown wrapped in a new Exception, with the original
        /// kept as the inner exception.
        /// </summary>
        private void Timer_Tick(object? sender, EventArgs e)
        {
            _timerRefresh?.Stop();
            try
            {
                DoTick();
            }
            catch (Exception ex)
            {
                throw new Exception("Error displaying a discovered device. " + ex.Message, ex);
            }
            finally
            {
                _timerRefresh?.Start();
            }
        }

        /// <summary>
        /// Drains every queued item between BeginUpdate and EndUpdate, so the list view repaints
        /// once per tick rather than once per row.
        /// </summary>
        private void DoTick()
        {
            if (_formAccessControlPanelsDiscovered == null)
                return;

            _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.BeginUpdate();
            while (_itemsToDisplay?.Count > 0)
            {
                var hardwareInfo = _itemsToDisplay.Dequeue();
                DisplayItem(hardwareInfo);
            }

            _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.EndUpdate();
        }

        /// <summary>
        /// Resets the application-wide wait cursor in case discovery was still pending, then stops
        /// and disposes both timers and disposes each registered driver.
        /// </summary>
        public void Dispose()
        {
            Application.UseWaitCursor = false;

            if (_timerRefresh != null)
            {
                _timerRefresh.Stop();
                _timerRefresh.Dispose();
            }

            _timerRestoreDefaultCursor?.Stop();
            _timerRestoreDefaultCursor?.Dispose();

            foreach (var driver in _driversByManufacturer.Values)
                driver.Dispose();
        }

        /// <summary>
        /// Sets the wait cursor and calls DoEvents so the cursor and status text are painted before
        /// probing starts. The form, its handlers and the sorter are created only on the first
        /// call, so reusing this object never attaches a handler twice. ShowDialog blocks until the
        /// dialog closes and returns its DialogResult.
        /// </summary>
        public DialogResult ShowForm()
        {
            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.TextIdMessageDiscoveringCameras));

            Application.UseWaitCursor = true;
            Application.DoEvents();

            if (_formAccessControlPanelsDiscovered == null)
            {
                _formAccessControlPanelsDiscovered = new FormAccessControlPanelsDiscovered();
                _formAccessControlPanelsDiscovered.Load += FormDevicesDiscovered_Load;
                _formAccessControlPanelsDiscovered.toolStripButtonRefreshList.Click += ToolStripButtonRefreshList_Click;
                _formAccessControlPanelsDiscovered.ColumnClicked += FormDiscoveredDevices_ColumnClicked;
                _formAccessControlPanelsDiscovered.DeviceFilterChanged += FormDevicesDiscovered_DeviceFilterChanged;
                // The sorter reads the form's Sorting value and its IP/port column, so it gets the
                // form reference before it is installed as the ListViewItemSorter.
                _listViewColumnSorter = new ListViewColumnSorter();
                _listViewColumnSorter.FormAccessControlPanelsDiscovered = _formAccessControlPanelsDiscovered;
                _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.ListViewItemSorter = _listViewColumnSorter;
            }

            SendProbeMessages();

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.TextIdMessageReady));

            return _formAccessControlPanelsDiscovered.ShowDialog(Builder.FormMain);
        }

        private void FormDevicesDiscovered_DeviceFilterChanged() => RefreshList();

        private void FormDiscoveredDevices_ColumnClicked(ColumnHeader column) => this.SortColumn(column);

        /// <summary>
        /// Clicking the column already being sorted toggles between ascending and descending; any
        /// other column becomes the sort column in ascending order. For example, clicking Model
        /// twice sorts it ascending and then descending.
        /// </summary>
        private void SortColumn(ColumnHeader column)
        {
            if (_listViewColumnSorter == null)
                return;

            if (_formAccessControlPanelsDiscovered == null)
                return;

            // Determine if clicked column is already the column that is being sorted.
            if (column == _listViewColumnSorter.ColumnToSort)
            {
                // Reverse the current sort direction for this column.
                if (_formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting == SortOrder.Ascending)
                {
                    _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Descending;
                }
                else
                {
                    _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                _listViewColumnSorter.ColumnToSort = column;
                _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sort();

            // The glyph is drawn before LastColumnSorted is updated, because ShowSortGlyph uses
            // the old value to clear the arrow from the previously sorted column.
            ShowSortGlyph();

            _listViewColumnSorter.LastColumnSorted = column;
        }

        private void ToolStripButtonRefreshList_Click(object? sender, EventArgs e) => RefreshList();

        /// <summary>
        /// Runs each time the dialog loads. It starts both timers, probes again through
        /// RefreshList, and sorts by the model column. On a later showing, Model is already
        /// ColumnToSort, so SortColumn toggles its direction instead of setting it to ascending.
        /// </summary>
        private void FormDevicesDiscovered_Load(object? sender, EventArgs e)
        {
            Builder.FormMain.ShowStatusMessage(string.Empty);
            _timerRefresh?.Start();
            _timerRestoreDefaultCursor?.Start();
            RefreshList();

            if (_formAccessControlPanelsDiscovered != null)
                SortColumn(_formAccessControlPanelsDiscovered.columnHeaderModel);
        }

        /// <summary>
        /// The first call while the list is empty stops the cursor timeout and switches the form
        /// from its message to the list view, even if that item is then skipped as a duplicate or
        /// already in use. Sub-items are added as model, MAC, address:port, subnet mask and serial,
        /// and the sorter assumes each sub-item's index matches its column's index.
        /// </summary>
        private void DisplayItem(HardwareInfo hardwareInfo)
        {
            if (_formAccessControlPanelsDiscovered == null)
                return;

            // If this is the first camera to display, then stop the timer and the wait cursor.

            if (_formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Items.Count == 0)
            {
                _timerRestoreDefaultCursor?.Stop();

                Application.UseWaitCursor = false;
                _formAccessControlPanelsDiscovered.Cursor = Cursors.Default;
                _formAccessControlPanelsDiscovered.ShowListView = true;
            }

            // If already discovered then don't add it to the list:

            if (AlreadyDiscovered(hardwareInfo))
                return;

            // Is this device already in use? Don't add it to the list:

            if (AlreadyInUse(hardwareInfo))
                return;

            // Add to the list:

            ListViewItem listViewItem = new ListViewItem(hardwareInfo.Model);

            listViewItem.SubItems.Add(FormattedMacAddress(hardwareInfo.MacAddress));

            listViewItem.SubItems.Add(string.Format("{0}:{1}", hardwareInfo.IpAddress, hardwareInfo.Port));
            listViewItem.SubItems.Add(FormattedSubnetMask(hardwareInfo.SubnetMask));
            listViewItem.SubItems.Add(hardwareInfo.SerialNumber);

            // Stash the original hardware properties away in the Tag property, so that we can create
            // a Device when leaving the form:

            listViewItem.Tag = hardwareInfo;

            _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Items.Add(listViewItem);
        }

        /// <summary>
        /// Drops the item if the form does not exist yet; otherwise it only enqueues the item, and
        /// the refresh timer displays it on a later tick.
        /// </summary>
        private void TruPortal_HardwareFound(HardwareInfo deviceDescriptor)
        {
            if (_formAccessControlPanelsDiscovered == null)
                return;

            QueueItemToDisplay(deviceDescriptor);
        }

        /// <summary>
        /// Enqueues only HardwareInfo from the one supported manufacturer. Any failure other than
        /// ArgumentNullException is logged together with the manufacturer and is not rethrown to
        /// the driver.
        /// </summary>
        private void QueueItemToDisplay(HardwareInfo hardwareInfo)
        {
            try 
            {
                if (_formAccessControlPanelsDiscovered == null)
                    return;

                // Only panels of the supported manufacturer are listed:

                if (hardwareInfo.Manufacturer != EquipmentManufacturer.Lorreria)
                    return;

                _itemsToDisplay!.Enqueue(hardwareInfo);
            }
            catch (ArgumentNullException ex)
            {
                string text = $"Error handling discovery of a camera manufactured by {hardwareInfo.Manufacturer}.{Environment.NewLine}{Environment.NewLine}Details: {ex}";
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError($"Error handling discovery of a camera manufactured by {hardwareInfo.Manufacturer}", ex);
            }
        }

        /// <summary>
        /// Scans the listed rows one by one, comparing the MAC address kept in each row's Tag;
        /// PhysicalAddress.Equals compares the address bytes. A row whose MAC is null never
        /// matches, so any number of devices without a MAC can be listed.
        /// </summary>
        private bool AlreadyDiscovered(HardwareInfo hardwareInfo)
        {
            foreach (ListViewItem item in _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Items)
            {
                var tag = item.Tag as HardwareInfo;
                if (tag != null)
                {
                    if (tag.MacAddress != null && tag.MacAddress.Equals(hardwareInfo.MacAddress))
                        return true;
                }
            }

            return false;
        }

        private bool AlreadyInUse(HardwareInfo hardwareInfo)
        {
            List<AccessControlPanel> accessControlPanels = Builder.CoordinatorDataStore.AccessControlPanels;

            foreach (var existingAccessControlPanel in accessControlPanels)
            {
                if (existingAccessControlPanel.Address != hardwareInfo.IpAddress.ToString())
                    continue;

                if (existingAccessControlPanel.Port == hardwareInfo.Port)
                    return true;
            }

            return false;
        }

        private string FormattedMacAddress(PhysicalAddress macAddress)
        {
            if (macAddress == null || macAddress.Equals(PhysicalAddress.None))
                return "<none>";

            var bytes = macAddress.GetAddressBytes();
            // Every address byte is shown. Example: bytes 0,26,43,60,77,94 give "00-1a-2b-3c-4d-5e".
            return BitConverter.ToString(bytes).ToLowerInvariant();

        }

        /// <summary>
        /// Returns an empty string for port 0 and the decimal text otherwise; for example, 8080
        /// gives "8080".
        /// </summary>
        private string FormattedPort(int port)
        {
            if (port == 0)
                return string.Empty;

            return port.ToString();
        }

        private string FormattedSubnetMask(IPAddress subnetMask) => subnetMask.ToString();

        /// <summary>
        /// Replies do not come back from this call; they arrive later as HardwareFound events on
        /// each driver.
        /// </summary>
        private void SendProbeMessages()
        {
            foreach (var driver in _driversByManufacturer.Values)
                driver.SendProbeMessage();
        }

        /// <summary>
        /// Shows the full exception text, including the stack trace, after RemoveVendorInformation
        /// has filtered it, in a message box titled "An exception occurred".
        /// </summary>
        private void HandleDiscoveryException(EquipmentManufacturer vendor, Exception ex)
        {
            var text = $"Error discovering panels manufactured by {vendor}.{Environment.NewLine}{Environment.NewLine}" +
                        $" Details: {ex.ToString()}";

            MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(text), "An exception occurred");
        }

        /// <summary>
        /// Catches any failure from probing or from updating the form, then logs it and shows the
        /// message text, so it does not escape the button click or Load handler.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                DoRefreshList();
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogError("Error discovering panels. Details: " + e.Message, e);

                MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(e.Message), "Error dscovering cameras");
            }
        }

        /// <summary>
        /// Probes go out even when the form does not exist yet. The existing rows are kept;
        /// rediscovered devices are filtered out by MAC in DisplayItem. Both timers are started
        /// again, because the cursor timeout stops itself when it fires and DisplayItem stops it
        /// when the first row appears.
        /// </summary>
        private void DoRefreshList()
        {
            SendProbeMessages();

            if (_formAccessControlPanelsDiscovered == null)
                return;

            // Show the wait cursor:

            _formAccessControlPanelsDiscovered.Cursor = Cursors.WaitCursor;
            Application.UseWaitCursor = true;
            Application.DoEvents();

            _timerRefresh?.Start();
            _timerRestoreDefaultCursor?.Start();
            _formAccessControlPanelsDiscovered.ShowMessage(CoordinatorText.GetText(TextId.TextIdMessageDiscovering));
        }

        /// <summary>
        /// Shared buffer for GetSelectedAccessControlPanels, which clears and refills it on every
        /// read.
        /// </summary>
        public List<AccessControlPanel> _accessControlPanels = new();

        /// <summary>
        /// Builds one panel for each selected row whose Tag holds a HardwareInfo, in the order of
        /// SelectedItems. Rows with any other Tag are skipped.
        /// </summary>
        private List<AccessControlPanel> GetSelectedAccessControlPanels()
        {
            _accessControlPanels.Clear();

            foreach (ListViewItem item in _formAccessControlPanelsDiscovered.listViewDevicesDiscovered.SelectedItems)
            {
                var hardwareInfo = item.Tag as HardwareInfo;
                if (hardwareInfo != null)
                {
                    var accessControlPanel = GetAccessControlPanel(hardwareInfo);
                    _accessControlPanels.Add(accessControlPanel);
                }
            }

            return _accessControlPanels;
        }

        private AccessControlPanel GetAccessControlPanel(HardwareInfo hardwareInfo)
        {
            AccessControlPanel accessControlPanel = new();
            accessControlPanel.Type = AccessControlPanelType.TruPortal;
            accessControlPanel.Title = string.Format("{0}-{1}", hardwareInfo.Model, hardwareInfo.IpAddress);
            accessControlPanel.Manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
            accessControlPanel.Model = hardwareInfo.Model;
            accessControlPanel.Address = hardwareInfo.IpAddress.ToString();
            accessControlPanel.Port = hardwareInfo.Port;
            accessControlPanel.SerialNumber = hardwareInfo.SerialNumber;
            accessControlPanel.MacAddress = hardwareInfo.MacAddress;
            accessControlPanel.UserName = hardwareInfo.Capabilities!.DefaultUsername;
            accessControlPanel.Password = hardwareInfo.Capabilities!.DefaultPassword;

            // Port 443 requires SSL:

            if (accessControlPanel.Port == 443)
                accessControlPanel.UseSSL = true;

            return accessControlPanel;
        }

        /// <summary>
        /// Converts the raw type with DeviceTypeConverter. Any conversion failure is logged and
        /// gives DeviceType.Unspecified.
        /// </summary>
        private DeviceType GetDeviceType(HardwareInfo hardwareInfo)
        {
            try
            {
                return DeviceTypeConverter.GetDeviceType(hardwareInfo.Type);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError($"Error during autodiscovery. The panel type '{hardwareInfo.Type}' is invalid.", ex);
            }

            return DeviceType.Unspecified;
        }

        /// <summary>
        /// Gets the header control handle with LVM_GETHEADER. For each column it changes, it reads
        /// the header item with HDM_GETITEM, edits only the format flags (the mask is HDI_FORMAT),
        /// and writes the item back with HDM_SETITEM. The arrow on the previously sorted column is
        /// cleared only when that column differs from the current one.
        /// </summary>
        private void ShowSortGlyph()
        {
            if (_formAccessControlPanelsDiscovered == null)
                return;

            if (_listViewColumnSorter == null)
                return;

            IntPtr hListViewHeader = SendMessage(_formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Handle, LvmGetHeader,
                IntPtr.Zero, IntPtr.Zero);

            var hdItem = new HdItem();
            hdItem.mask = HdiFormat;

            if (_listViewColumnSorter.LastColumnSorted != null && (_listViewColumnSorter.LastColumnSorted != _listViewColumnSorter.ColumnToSort))
            {
                IntPtr colPtrTmp = new IntPtr(_listViewColumnSorter.LastColumnSorted.Index);

                // retrieve the header column item
                SendMessageItem(hListViewHeader, HdmGetItem, colPtrTmp, ref hdItem);

                // remove the current sort order glyph
                hdItem.fmt &= ~(HdfSortDown | HdfSortUp);

                SendMessageItem(hListViewHeader, HdmSetItem, colPtrTmp, ref hdItem);
            }

            IntPtr colPtr = new IntPtr(_listViewColumnSorter.ColumnToSort.Index);

            // retrieve the header column item
            SendMessageItem(hListViewHeader, HdmGetItem, colPtr, ref hdItem);

            // Both arrow flags are cleared before one is set, so a toggle never leaves both set:
            // up for ascending, down for descending.
            hdItem.fmt &= ~(HdfSortDown | HdfSortUp);

            // set the glyph property
            hdItem.fmt |= (_formAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting == SortOrder.Ascending) ? HdfSortUp : HdfSortDown;

            SendMessageItem(hListViewHeader, HdmSetItem, colPtr, ref hdItem);
        }

        /// <summary>
        /// Compares two ListViewItems on the current sort column and applies the list view's
        /// Sorting direction. FormAccessControlPanelsDiscovered must be set before the first
        /// Compare, which looks up the IP/port column on first use.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            private ColumnHeader? _columnIpAddressAndPort;
            public ColumnHeader? ColumnToSort;
            public ColumnHeader? LastColumnSorted;
            public System.Collections.CaseInsensitiveComparer ObjectCompare;
            public FormAccessControlPanelsDiscovered? FormAccessControlPanelsDiscovered;

            public ListViewColumnSorter() => ObjectCompare = new System.Collections.CaseInsensitiveComparer();

            /// <summary>
            /// If either argument is not a ListViewItem, or the form or the sort column is missing,
            /// the result is 0, so those rows are treated as equal.
            /// </summary>
            public int Compare(object? x, object? y)
            {
                if (_columnIpAddressAndPort == null)
                    _columnIpAddressAndPort = FormAccessControlPanelsDiscovered!.columnHeaderIpAddressPort;

                int compareResult = 0;

                ListViewItem? listViewItemX = x as ListViewItem;
                ListViewItem? listViewItemY = y as ListViewItem;

                if (listViewItemX == null || listViewItemY == null)
                    return 0;  // not valid?

                if (FormAccessControlPanelsDiscovered == null)
                    return 0;

                if (ColumnToSort == null)
                    return 0;

                // IP Addresses have a special sort:

                if (_columnIpAddressAndPort == ColumnToSort)
                {
                    compareResult = CompareIpAddresses(listViewItemX, listViewItemY);
                }
                else
                {
                    // Otherwise, do a case-insensitive string compare:

                    compareResult = ObjectCompare.Compare(listViewItemX.SubItems[this.ColumnToSort.Index].Text,
                                                          listViewItemY.SubItems[this.ColumnToSort.Index].Text);
                }

                // Calculate correct return value based on object comparison.

                switch( FormAccessControlPanelsDiscovered.listViewDevicesDiscovered.Sorting )
                {
                    // With SortOrder.None the default case returns 0, so every pair of rows
                    // compares equal.
                    case SortOrder.Ascending:
                        return compareResult;
                    case SortOrder.Descending:
                        return -compareResult;
                    default:
                        return 0;
                }
            }

            private int CompareIpAddresses(ListViewItem? lviX, ListViewItem? lviY)
            {
                if (lviX == null || lviX.Tag == null || lviY == null)
                    return 0;

                var hardwareInfoX = lviX.Tag as HardwareInfo;
                var hardwareInfoY = lviY.Tag as HardwareInfo;

                if (hardwareInfoX == null || hardwareInfoY == null)
                    return 0;

                IPAddress? ipX = hardwareInfoX.IpAddress;
                IPAddress? ipY = hardwareInfoY.IpAddress;

                if (ipX == null || ipY == null)
                    return 0;

                if( ipX.Equals(ipY))
                    return hardwareInfoX.Port.CompareTo(hardwareInfoY.Port);

                return CompareIpAddresses(hardwareInfoX.IpAddress, hardwareInfoY.IpAddress);
            }

            private int CompareIpAddresses(IPAddress addressX, IPAddress addressY)
            {
                byte[] bytesX = addressX.GetAddressBytes();
                byte[] bytesY = addressY.GetAddressBytes();

                if (bytesX.Length > bytesY.Length)
                    return 1;

                if( bytesX.Length < bytesY.Length)
                    return -1;

                for (int i = 0; i < bytesX.Length; i++)
                {
                    if (bytesX[i] != bytesY[i])
                        return bytesX[i].CompareTo(bytesY[i]);
                }

                return 0;
            }
        }
        /// <summary>
        /// Managed copy of the Win32 HDITEM struct that SendMessageItem passes by reference. C#
        /// lays out struct fields in declaration order, so the order and types of these fields must
        /// match the native layout. This code sets only mask and fmt.
        /// </summary>
        private struct HdItem
        {
            public uint mask;
            public int cxy;
            public IntPtr pszText;
            public IntPtr hbm;
            public int cchTextMax;
            /// <summary>
            /// Holds the HDF format flags; ShowSortGlyph changes only the two sort-arrow bits.
            /// </summary>
            public int fmt;
            public IntPtr lParam;
            public int iImage;
            public int iOrder;
            public uint type;
            public IntPtr pvFilter;
        }
    }
}
