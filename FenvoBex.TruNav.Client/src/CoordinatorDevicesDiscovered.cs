/*
 * Runs the discovery dialog. Manufacturer drivers send probe messages, and their HardwareFound
 * events queue reports from accepted manufacturers. A one-second UI timer drains that queue into
 * the form's list view, dropping repeated MAC addresses, items the form's filter rejects, and
 * address/port pairs that are already stored. A second, five-second timer ends the wait cursor and
 * shows a no-devices message unless an item reaches the empty list first. ShowForm must run before
 * anything shows: it creates the form once and wires its events and the column sorter, and the
 * form's Load handler starts probing and sorts by model. After the dialog closes, Devices and
 * NetworkSwitches rebuild their lists from the selected rows' tagged HardwareInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Owns two timers and the drivers, so Dispose has to be called to stop the ticks and release
    /// the drivers.
    /// </summary>
    public class CoordinatorDevicesDiscovered : IDisposable
   {
        #region API declarations
      /// <summary>
      /// Header and list-view control message values used only by ShowSortGlyph; HdmGetItem and
      /// HdmSetItem are offsets from HdmFirst, and LvmGetHeader is an offset from LvmFirst.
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
        /// Two SendMessage signatures: the IntPtr one fetches the list view's header handle, and
        /// the ref HdItem one lets the header control read and write the struct in place.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageItem(IntPtr Handle, int msg, IntPtr wParam, ref HdItem lParam);

      /// <summary>
      /// Mirrors the header control's item record and is marshaled in declared field order, so the
      /// order and types of its fields must not change. Only mask and fmt are set or read here.
      /// </summary>
      private struct HdItem
      {
         public uint mask;
         public int cxy;
         public IntPtr pszText;
         public IntPtr hbm;
         public int cchTextMax;
         public int fmt;
         public IntPtr lParam;
         public int iImage;
         public int iOrder;
         public uint type;
         public IntPtr pvFilter;
      }
        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt from the current selection on every read, and the same list instance is returned
        /// each time.
        /// </summary>
        public List<Device> Devices
        {
            get
            {
                return GetSelectedDevices();
            }
        }

        /// <summary>
        /// Also rebuilt on every read from the selected rows, returning the same reused list.
        /// </summary>
        public List<HardwareInfo> NetworkSwitches
        {
            get
            {
                return GetSelectedNetworkSwitches();
            }
        }
      #endregion

        #region Fields

      /// <summary>
      /// Filled once in the constructor with one driver per manufacturer; Dictionary.Add throws if
      /// a manufacturer is registered twice.
      /// </summary>
      private Dictionary<EquipmentManufacturer, Driver> _driversByManufacturer = new Dictionary<EquipmentManufacturer, Driver>();

      private ListViewColumnSorter _listViewColumnSorter;
      private Timer _timerRefresh;
      private Timer _timerRestoreDefaultCursor;
      /// <summary>
      /// Hand-off between the drivers' found events, which enqueue, and DoTick on the refresh
      /// timer, which dequeues and displays.
      /// </summary>
      private Queue<HardwareInfo> _itemsToDisplay;
      private FormDevicesDiscovered _formDevicesDiscovered;

      /// <summary>
      /// Backing lists reused by the Devices and NetworkSwitches properties; each read clears and
      /// refills them.
      /// </summary>
      public List<Device> _devices = new List<Device>();
      public List<HardwareInfo> _networkSwitches = new List<HardwareInfo>();
        #endregion

        #region Constructors

        /// <summary>
        /// Both timers start here, before any form exists. Until ShowForm creates one, DoTick and
        /// the cursor tick return early and the found handlers ignore reports.
        /// </summary>
        public CoordinatorDevicesDiscovered()
      {
         _timerRefresh = new Timer();
         _timerRefresh.Interval = 1000;
         _timerRefresh.Tick += new EventHandler(Timer_Tick);
         _timerRefresh.Start();

         _timerRestoreDefaultCursor = new Timer();
         _timerRestoreDefaultCursor.Interval = 5000;
         _timerRestoreDefaultCursor.Tick += new EventHandler(TimerRestoreDefaultCursor_Tick);
         _timerRestoreDefaultCursor.Start();

         _itemsToDisplay = new Queue<HardwareInfo>();

            // Only this first driver is also wired to report discovery errors, through
            // HandleDiscoveryException.
            var dynacolor = new Dynacolor();
            dynacolor.HardwareFound += DynaColor_HardwareFound;
            dynacolor.Exception += HandleDiscoveryException;
            _driversByManufacturer.Add(EquipmentManufacturer.Dynacolor, dynacolor);

            var hikvision = new Hikvision();
            hikvision.HardwareFound += Hikvision_DeviceFound;
            _driversByManufacturer.Add(EquipmentManufacturer.Hikvision, hikvision);

            var planet = new Planet();
            planet.HardwareFound += Planet_DeviceFound;
            _driversByManufacturer.Add(EquipmentManufacturer.Planet, planet);
        }

        /// <summary>
        /// One-shot: it stops itself, so five seconds after a start with no item reaching the empty
        /// list it ends the wait cursor and shows the no-devices message. DisplayItem stops it
        /// earlier; DoRefreshList and the Load handler restart it.
        /// </summary>
        private void TimerRestoreDefaultCursor_Tick(object sender, EventArgs e)
        {
            if (_timerRestoreDefaultCursor != null)
            {
                _timerRestoreDefaultCursor.Stop();
            }

            Application.UseWaitCursor = false;

            if (_formDevicesDiscovered == null)
            {
                return;
            }

            _formDevicesDiscovered.Cursor = Cursors.Default;
            _formDevicesDiscovered.ShowMessage(CoordinatorText.GetText(TextId.NoDevicesFound));
        }

        /// <summary>
        /// The timer is stopped while DoTick runs and restarted in finally, so ticks never overlap
        /// and the timer keeps running even when DoTick throws. The exception is rethrown with a
        /// prefixed message and kept as the inner exception.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            _timerRefresh.Stop();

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
                _timerRefresh.Start();
            }
        }

        /// <summary>
        /// Drains every queued report in one batch; BeginUpdate and EndUpdate suspend repainting,
        /// so a burst of items costs one redraw.
        /// </summary>
        private void DoTick()
        {
            if (_itemsToDisplay.Count == 0)
            {
                return;
            }

            lock (this)
            {
                if (_formDevicesDiscovered == null)
                {
                    return;
                }

                _formDevicesDiscovered.listViewDevicesDiscovered.BeginUpdate();
                while (_itemsToDisplay.Count > 0)
                {
                    var hardwareInfo = _itemsToDisplay.Dequeue();
                    DisplayItem(hardwareInfo);
                }

                _formDevicesDiscovered.listViewDevicesDiscovered.EndUpdate();
            }
        }
      #endregion

        #region Methods

        /// <summary>
        /// Stops and disposes both timers, then disposes each registered driver.
        /// </summary>
        public void Dispose()
      {
         _timerRefresh.Stop();
         _timerRefresh.Dispose();

            _timerRestoreDefaultCursor.Stop();
            _timerRestoreDefaultCursor.Dispose();

            foreach (var driver in _driversByManufacturer.Values)
            {
                driver.Dispose();
            }
        }

        /// <summary>
        /// Displays DevicesDiscovered, starts the discovery process and returns
        /// the result entered from the form.
        /// </summary>
        public DialogResult ShowForm()
      {
         Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.OpeningNetworkDeviceSearch));

         // Setting the wait cursor and pumping messages lets the status text and cursor repaint
         // before the form is created.
         Application.UseWaitCursor = true;
         Application.DoEvents();

         // The form is created and wired only once and then reused, so its handlers are never
         // attached twice.
         if (_formDevicesDiscovered == null)
         {
            _formDevicesDiscovered = new FormDevicesDiscovered();
            _formDevicesDiscovered.Load                   += FormDevicesDiscovered_Load;
            _formDevicesDiscovered.toolStripButtonRefreshList.Click += ToolStripButtonRefreshList_Click;
                _formDevicesDiscovered.ColumnClicked += FormDiscoveredDevices_ColumnClicked;
                _formDevicesDiscovered.DeviceFilterChanged += FormDevicesDiscovered_DeviceFilterChanged;

                _listViewColumnSorter = new ListViewColumnSorter();
            _listViewColumnSorter.FormDevicesDiscovered = _formDevicesDiscovered;
            _formDevicesDiscovered.listViewDevicesDiscovered.ListViewItemSorter = _listViewColumnSorter;
         }

         Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.WaitingForDeviceDiscovery));

         // Blocks until the dialog closes. The selection stays on the reused form, so Devices and
         // NetworkSwitches can read it afterwards.
         return _formDevicesDiscovered.ShowDialog(Builder.FormMain);
        }

        /// <summary>
        /// A filter change sends a new probe; FilterAllowsItem judges only items displayed after
        /// that, and rows already shown are kept.
        /// </summary>
        private void FormDevicesDiscovered_DeviceFilterChanged()
        {
            RefreshList();
        }

        private void FormDiscoveredDevices_ColumnClicked(ColumnHeader column)
        {
            SortColumn(column);
        }

        /// <summary>
        /// Sorts the specified column header.
        /// </summary>
        private void SortColumn(ColumnHeader column)
        {
            // Both guards make a column click before ShowForm do nothing.
            if (_listViewColumnSorter == null)
            {
                return;
            }

            if (_formDevicesDiscovered == null)
            {
                return;
            }

            // Clicking the current sort column toggles its order, and any other column becomes the
            // sort column in ascending order. E.g. with Model ascending, a click on Model gives
            // descending, and a click on the serial column then gives serial ascending.
            if (column == _listViewColumnSorter.ColumnToSort)
            {
                // Reverse the current column sort order.

                if (_formDevicesDiscovered.listViewDevicesDiscovered.Sorting == SortOrder.Ascending)
                {
                    _formDevicesDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Descending;
                }
                else
                {
                    _formDevicesDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Ascending;
                }                    
            }
            else
            {
                // Sort by the new column.

                _listViewColumnSorter.ColumnToSort = column;
                _formDevicesDiscovered.listViewDevicesDiscovered.Sorting = SortOrder.Ascending;
            }

            // ShowSortGlyph must run before LastColumnSorted is updated, because it compares the
            // two to clear the arrow from the previous column.
            _formDevicesDiscovered.listViewDevicesDiscovered.Sort();
            ShowSortGlyph();

            _listViewColumnSorter.LastColumnSorted = column;
        }

        private void ToolStripButtonRefreshList_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        /// <summary>
        /// Runs when the dialog shows: it clears the status text, restarts both timers, starts a
        /// probe and sorts by the model column.
        /// </summary>
        private void FormDevicesDiscovered_Load(object sender, EventArgs e)
        {
            Builder.FormMain.ShowStatusMessage(string.Empty);

            _timerRefresh.Start();
            _timerRestoreDefaultCursor.Start();

            RefreshList();
            SortColumn(_formDevicesDiscovered.columnHeaderModel);
        }

        /// <summary>
        /// Runs only from DoTick. The empty-list check comes before the other checks, so while the
        /// list is empty any dequeued item, even one skipped below, ends the wait state and shows
        /// the list.
        /// </summary>
        private void DisplayItem(HardwareInfo hardwareInfo)
        {
            if (_formDevicesDiscovered.listViewDevicesDiscovered.Items.Count == 0)
            {
                _timerRestoreDefaultCursor.Stop();
                Application.UseWaitCursor = false;
                _formDevicesDiscovered.Cursor = Cursors.Default;
                _formDevicesDiscovered.ShowListView = true;
            }

            // An item is added only if its MAC address is new to the list, the form's filter
            // accepts it, and no stored device has the same address and port.
            if (AlreadyDiscovered(hardwareInfo))
            {
               return;
            }

            if (! FilterAllowsItem(hardwareInfo))
            {
                return;
            }

            if (AlreadyInUse(hardwareInfo))
            {
                return;
            }

            // Subitems go in column order: model, MAC, address:port, subnet mask, serial. The
            // sorter reads text by column index, so this order must match the form's columns.
            var listViewItem = new ListViewItem(hardwareInfo.Model);
            listViewItem.SubItems.Add(FormattedMacAddress(hardwareInfo.MacAddress));
            listViewItem.SubItems.Add(string.Format("{0}:{1}", hardwareInfo.IpAddress, hardwareInfo.Port));
            listViewItem.SubItems.Add(FormattedSubnetMask(hardwareInfo.SubnetMask));
            listViewItem.SubItems.Add(hardwareInfo.SerialNumber);

            // IMPORTANT: Add a Tag with the hardware interface object in order for the sorter to work.
            listViewItem.Tag = hardwareInfo;

            _formDevicesDiscovered.listViewDevicesDiscovered.Items.Add(listViewItem);
        }

        /// <summary>
        /// The three found handlers differ only in the driver they are attached to; each ignores
        /// reports until the form exists and then passes them to QueueItemToDisplay.
        /// </summary>
        private void DynaColor_HardwareFound(HardwareInfo hardwareInfo)
        {
            if (_formDevicesDiscovered == null)
            {
                return;
            }

            QueueItemToDisplay(hardwareInfo);
        }

        private void Hikvision_DeviceFound(HardwareInfo hardwareInfo)
        {
            if (_formDevicesDiscovered == null)
            {
                return;
            }

            QueueItemToDisplay(hardwareInfo);
        }

        private void Planet_DeviceFound(HardwareInfo hardwareInfo)
        {
            if (_formDevicesDiscovered == null)
            {
                return;
            }

            QueueItemToDisplay(hardwareInfo);
        }

        /// <summary>
        /// Only enqueues; the list view is touched solely by DoTick on the refresh timer.
        /// </summary>
        private void QueueItemToDisplay(HardwareInfo hardwareInfo)
        {
            try
            {
                if (_formDevicesDiscovered == null)
                {
                    return;
                }

                // Only hardware reported as Lorreria or Planet is queued for display. Everything
                // else is ignored.
                if (hardwareInfo.Manufacturer != EquipmentManufacturer.Lorreria && hardwareInfo.Manufacturer != EquipmentManufacturer.Planet)
                {
                    return;
                }

                // The display of items is done by a timer task. Here, items are queued up.
                _itemsToDisplay.Enqueue(hardwareInfo);
            }
            catch (ArgumentNullException ex)
            {
                string message = string.Format(
                   "Error handling discovery of a camera manufactured by {0}.{1}{1}Details: {2}",
                   hardwareInfo.Manufacturer, Environment.NewLine, ex);
            }
            catch (Exception ex)
            {
                 // Other failures are logged with the manufacturer and not passed back to the
                 // raising driver.
                 CoordinatorLogging.LogError(
                    string.Format("Error handling discovery of a camera manufactured by {0}", hardwareInfo.Manufacturer),
                    ex);
            }
        }

        /// <summary>
        /// Answers true if we already discovered the device, as implied by the mac address.
        /// </summary>
        private bool AlreadyDiscovered(HardwareInfo hardwareInfo)
        {
            // Linear scan of the displayed rows; a row without a tagged HardwareInfo or without a
            // MAC address never counts as a match.
            foreach (ListViewItem listViewItem in _formDevicesDiscovered.listViewDevicesDiscovered.Items)
            {
                var existingHardwareInfo = listViewItem.Tag as HardwareInfo;
                if (existingHardwareInfo == null)
                {
                    continue;
                }

                if (existingHardwareInfo.MacAddress == null)
                {
                    continue;
                }

                if (existingHardwareInfo.MacAddress.Equals(hardwareInfo.MacAddress))
                {
                    return true;
                }
            }
            return false;
        }

        private bool AlreadyInUse(HardwareInfo hardwareInfo)
        {
            // A stored device matches only when both the address text and the port equal the
            // report's; the same address with a different port is still shown.
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                bool hasSameIpAddress = device.Address == hardwareInfo.IpAddress.ToString();
                bool hasSamePort      = device.Port         == hardwareInfo.Port;
                bool exists = hasSameIpAddress && hasSamePort;
                if (exists)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats the specified mac address, e.g., use lower case and dashes.
        /// </summary>
        public static string FormattedMacAddress(PhysicalAddress macAddress)
        {
            if (macAddress == null || macAddress.Equals(PhysicalAddress.None))
            {
                return "<none>";
            }

            // Every byte is formatted. For example, bytes 00 1A 2B 3C 4D 5E become
            // "00-1a-2b-3c-4d-5e".
            byte[] addressBytes = macAddress.GetAddressBytes();
            return BitConverter.ToString(addressBytes).ToLowerInvariant();
        }

        /// <summary>
        /// A port of zero formats as an empty string, and any other value as its decimal number.
        /// </summary>
        private string FormattedPort(int port)
        {
            if (port == 0)
            {
                return string.Empty;
            }

            return port.ToString();
        }

        private string FormattedSubnetMask(IPAddress subnetMask)
        {
           // Dotted text from IPAddress.ToString; subnetMask must not be null.
           return subnetMask.ToString();
        }

        /// <summary>
        /// Sends messages to the network for purposes of discovery.
        /// </summary>
        private void SendProbeMessages()
        {
            // Only sends the probes. Answers arrive later through each driver's HardwareFound
            // event and reach the list on the refresh timer.
            foreach (Driver driver in _driversByManufacturer.Values)
            {
                driver.SendProbeMessage();
            }
        }

        /// <summary>
        /// Builds text with the vendor and the full exception, then passes it through
        /// RemoveVendorInformation before showing it in a modal box.
        /// </summary>
        private void HandleDiscoveryException(EquipmentManufacturer vendor, Exception ex)
        {
            var message = string.Format(
                "Error discovering devices manufactured by {0}.{1}{1} Details: {2}",
                vendor, Environment.NewLine, ex.ToString());

            MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(message), "An exception occurred");
        }

        /// <summary>
        /// Probe errors are logged with the full exception, but the user sees only the filtered
        /// message text.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                DoRefreshList();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error discovering devices. Details: " + ex.Message, ex);
                MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(ex.Message), "Error dscovering cameras");
            }
        }

        /// <summary>
        /// Does not clear the list: rows already shown stay, and devices that answer again are
        /// dropped by AlreadyDiscovered. The timers restart so that the cursor timeout counts from
        /// this probe.
        /// </summary>
        private void DoRefreshList()
        {
            if (_formDevicesDiscovered == null)
            {
                return;
            }

            _formDevicesDiscovered.Cursor = Cursors.WaitCursor;
            Application.UseWaitCursor = true;
            Application.DoEvents();

            _timerRefresh.Start();
            _timerRestoreDefaultCursor.Start();

            _formDevicesDiscovered.ShowMessage(CoordinatorText.GetText(TextId.DiscoveringDevices));
            SendProbeMessages();            
        }

        /// <summary>
        /// The first flag that is set decides: ShowDevices keeps only recorders, ShowCameras keeps
        /// cameras and encoders, and otherwise ShowNetworkSwitches keeps only switches; with no
        /// flag set, everything passes. E.g. a switch with only ShowCameras set is rejected.
        /// </summary>
        private bool FilterAllowsItem(HardwareInfo hardwareInfo)
        {
            if (_formDevicesDiscovered.ShowDevices)
            {
                return hardwareInfo.IsVideoRecorder;
            }

            else if (_formDevicesDiscovered.ShowCameras)
            {
                return hardwareInfo.IsVideoCamera || hardwareInfo.IsVideoEncoder;
            }

            else
            {
                return !_formDevicesDiscovered.ShowNetworkSwitches || hardwareInfo.IsNetworkSwitch;
            }
        }

        /// <summary>
        /// Needs the form that ShowForm creates. Clears and refills the shared _devices list,
        /// skipping rows without HardwareInfo and hardware that is not video equipment, so a list a
        /// caller got earlier changes too.
        /// </summary>
        private List<Device> GetSelectedDevices()
        {
            _devices.Clear();

            // Note: SelectedItems returns an unordered collection of items, which is considered to be the same
            // order of the items as they were added to the ListView.  
            foreach (ListViewItem listViewItem in _formDevicesDiscovered.listViewDevicesDiscovered.SelectedItems)
            {
                var hardwareInfo = listViewItem.Tag as HardwareInfo;
                if (hardwareInfo == null)
                {
                    continue;
                }

                if (! hardwareInfo.IsVideoEquipment)
                {
                    continue;
                }

                var device = GetDevice(hardwareInfo);
                _devices.Add(device);
            }

            return _devices;
        }

        /// <summary>
        /// Same pattern as GetSelectedDevices, but it keeps only network switches and returns their
        /// HardwareInfo unchanged.
        /// </summary>
        private List<HardwareInfo> GetSelectedNetworkSwitches()
        {
            _networkSwitches.Clear();

            // Note: SelectedItems returns an unordered collection of items, which is considered to be the same
            // order of the items as they were added to the ListView.  
            foreach (ListViewItem listViewItem in _formDevicesDiscovered.listViewDevicesDiscovered.SelectedItems)
            {
                var hardwareInfo = listViewItem.Tag as HardwareInfo;
                if (hardwareInfo == null)
                {
                    continue;
                }

                if (!hardwareInfo.IsNetworkSwitch)
                {
                    continue;
                }

                _networkSwitches.Add(hardwareInfo);
            }

            return _networkSwitches;
        }


        /// <summary>
        /// Title joins model and address with a dash, so model A100 gives "A100-" followed by the
        /// address text. MacAddress uses the same lower-case dashed form as the list column.
        /// </summary>
        private Device GetDevice(HardwareInfo hardwareInfo)
      {
         return new Device
         {
                Type              = GetDeviceType(hardwareInfo),
                Title             = string.Format("{0}-{1}", hardwareInfo.Model, hardwareInfo.IpAddress),
                Manufacturer      = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer),
                Model             = hardwareInfo.Model,
                Address           = hardwareInfo.IpAddress.ToString(),
                Port              = hardwareInfo.Port,
                SerialNumber      = hardwareInfo.SerialNumber,
                FirmwareVersion   = hardwareInfo.FirmwareVersion,
                MacAddress        = FormattedMacAddress(hardwareInfo.MacAddress),
         };
        }

        /// <summary>
        /// A type that cannot be converted is logged and becomes DeviceType.Unknown, so one bad
        /// report does not stop the selection from being built.
        /// </summary>
        private DeviceType GetDeviceType(HardwareInfo hardwareInfo)
        {
            try
            {
                return DeviceTypeConverter.GetDeviceType(hardwareInfo.Type);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format(
                    "Error during autodiscovery. The DeviceType '{0}' is invalid.", 
                    hardwareInfo.Type), ex);
            }

            return Hal.DeviceType.Unknown;
        }

        /// <summary>
        /// Puts a sort ascending/descending triangle in the column.
        /// </summary>
        private void ShowSortGlyph()
        {
            // Both guards make the call a no-op before ShowForm has created the form and sorter.
            if (_formDevicesDiscovered == null)
            {
                return;
            }

            if (_listViewColumnSorter == null)
            {
                return;
            }

            // Get the header control.
            var hHeader   = SendMessage(_formDevicesDiscovered.listViewDevicesDiscovered.Handle, 
                                        (uint) LvmGetHeader, 
                                        IntPtr.Zero, 
                                        IntPtr.Zero);

            // Call HDM_GETITEM to get the current format.

            var hdItem = new HdItem();
            // Only the format member is requested, so GETITEM fills fmt and SETITEM changes
            // nothing else on the header item.
            hdItem.mask = HdiFormat;

            if (_listViewColumnSorter.LastColumnSorted != null)
            {
                // When the sort column changed, the old header's arrow bits are cleared with a
                // read-modify-write that keeps its other format bits.
                if (_listViewColumnSorter.LastColumnSorted != _listViewColumnSorter.ColumnToSort)
                {
                    // Replace the formatted for the previous sorted column.
                    IntPtr wParam1 = new IntPtr(_listViewColumnSorter.LastColumnSorted.Index);
                    SendMessageItem(hHeader, HdmGetItem, wParam1, ref hdItem);
                    hdItem.fmt = hdItem.fmt & ~(HdfSortUp | HdfSortDown);
                    SendMessageItem(hHeader, HdmSetItem, wParam1, ref hdItem);
                }
            }

            // Call HDM_GETITEM to get the current format.

            var wParam = new IntPtr(_listViewColumnSorter.ColumnToSort.Index);   // column index
            // hdItem is reused, and this read overwrites fmt with the current column's format
            // before the sort bits change.
            SendMessageItem(hHeader, HdmGetItem, wParam, ref hdItem);

            // Set the new format and call HDM_SETITEM.
            hdItem.fmt &= ~(HdfSortUp | HdfSortDown);

            bool isSortAscending = _formDevicesDiscovered.listViewDevicesDiscovered.Sorting == SortOrder.Ascending;

            // Exactly one sort bit ends up set: up for ascending and down otherwise. E.g. a fmt
            // holding the up bit under a descending sort ends with only the down bit.
            hdItem.fmt |= isSortAscending ? HdfSortUp : HdfSortDown;
            SendMessageItem(hHeader, HdmSetItem, wParam, ref hdItem);
        }
      #endregion

        #region Inner classes

        /// <summary>
        /// Compares ListViewItems for the form's list. The address/port column sorts numerically by
        /// the tagged HardwareInfo, and other columns by case-insensitive subitem text.
        /// ColumnToSort and FormDevicesDiscovered must be set before sorting.
        /// </summary>
        public class ListViewColumnSorter : IComparer
      {
         /// <summary>
         /// Cached from the form on the first Compare, so FormDevicesDiscovered must be assigned
         /// before the first sort.
         /// </summary>
         private ColumnHeader _columnIpAddressAndPort;

         /// <summary>
         /// Specifies the column to be sorted
         /// </summary>
         public ColumnHeader ColumnToSort;

         /// <summary>
         /// Denotes the last column sorted.
         /// </summary>
         public ColumnHeader LastColumnSorted;

         /// <summary>
         /// Case insensitive comparer used for the text columns.
         /// </summary>
         public CaseInsensitiveComparer ObjectCompare;

            /// <summary>
            /// Supplies both the sort order and the address column; ShowForm assigns it right after
            /// construction.
            /// </summary>
            public FormDevicesDiscovered FormDevicesDiscovered;

            /// <summary>
         /// Class constructor.  Initializes various elements
         /// </summary>
         public ListViewColumnSorter()
         {
            ObjectCompare = new CaseInsensitiveComparer();
         }

         /// <summary>
         /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
         /// </summary>
         /// <param name="x">First object to be compared</param>
         /// <param name="y">Second object to be compared</param>
         /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
         public int Compare(object x, object y)
         {
            if (_columnIpAddressAndPort == null)
            {
               _columnIpAddressAndPort = this.FormDevicesDiscovered.columnHeaderIpAddressPort;
            }

            var compareResult = 0;
            var lviX = x as ListViewItem;
            var lviY = y as ListViewItem;

            if (lviX == null || lviY == null)
            {
               return 0;
            }

            if (this.FormDevicesDiscovered == null)
            {
               return 0;
            }

            if (ColumnToSort == null)
            {
               return 0;
            }

            if (_columnIpAddressAndPort == ColumnToSort)
            {
               compareResult = CompareIpAddresses(lviX, lviY);
            }
            else
            {
               compareResult = ObjectCompare.Compare(lviX.SubItems[ColumnToSort.Index].Text, lviY.SubItems[ColumnToSort.Index].Text);
            }

            // Calculate correct return value based on object comparison
            switch (this.FormDevicesDiscovered.listViewDevicesDiscovered.Sorting)
            {
               // Ascending returns the raw result, descending negates it, and SortOrder.None makes
               // all items compare equal.
               case SortOrder.Ascending:
                  return compareResult;

               case SortOrder.Descending:
                  return (-compareResult);

               default:
                  return 0;
            }
         }

         /// <summary>
         /// The same address sorts by port, e.g. ports 80 and 8080 give a negative result;
         /// otherwise the addresses alone decide and the port is ignored.
         /// </summary>
         private int CompareIpAddresses(ListViewItem lviX, ListViewItem lviY)
         {
            if (lviX.Tag == null || lviY == null)
            {
               return 0;
            }

            var hardwareInfoX = lviX.Tag as HardwareInfo;
            var hardwareInfoY = lviY.Tag as HardwareInfo;

            if (hardwareInfoX == null || hardwareInfoY == null)
            {
               return 0;
            }

            IPAddress addressX = hardwareInfoX.IpAddress;
            IPAddress addressY = hardwareInfoY.IpAddress;

            if (addressX == null || addressY == null)
            {
               return 0;
            }

            // have to sort by port if address is the same
            if (addressX.Equals(addressY))
            {
               return hardwareInfoX.Port.CompareTo(hardwareInfoY.Port);
            }

            return CompareIpAddresses(hardwareInfoX.IpAddress, hardwareInfoY.IpAddress);
         }

            /// <summary>
            /// Orders first by byte length, so every 4-byte IPv4 address sorts before any 16-byte
            /// IPv6 address, then byte by byte from the first byte. E.g. last bytes 2 and 10 put 2
            /// first, where a text comparison would put "10" first.
            /// </summary>
            private int CompareIpAddresses(IPAddress addressX, IPAddress addressY)
            {
                byte[] x = addressX.GetAddressBytes();
                byte[] y = addressY.GetAddressBytes();

                if (x.Length > y.Length)
                {
                    return 1;
                }

                if (x.Length < y.Length)
                {
                    return -1;
                }

                for (int i = 0; i < x.Length; i++)
                {
                    if (x[i] != y[i])
                    {
                        return x[i].CompareTo(y[i]);
                    }
                }

                return 0;
            }
        }
      #endregion
   }
}
