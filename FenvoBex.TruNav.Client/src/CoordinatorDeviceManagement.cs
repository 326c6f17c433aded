/*
 * Runs the hardware discovery window. It keeps one driver per manufacturer key, asks every driver
 * to probe the network, and turns each reported HardwareInfo into a row of the form's list. Driver
 * found-events only enqueue a pair of hardware and target group under a lock; a two-second UI
 * timer then drains the queue into the list, skipping rows whose MAC address is already listed or
 * that the current filter rejects. Toolbar events act on the selected rows through the driver for
 * each row's manufacturer: reboot, ping, open a web page, check default credentials, or assign
 * consecutive IP addresses within one subnet. Most members read the form without a null check, so
 * ShowForm must create it first. A nested comparer and raw header-control messages sort the
 * columns and draw the sort arrow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// Disposable so that both timers and every registered driver are released together when the
    /// owner is done with the window.
    /// </summary>
    public class CoordinatorDeviceManagement : IDisposable
    {
        /// <summary>
        /// Created in ShowForm and installed as the list's ListViewItemSorter. SortColumn and
        /// ShowSortGlyph both read and update its ColumnToSort and LastColumnSorted.
        /// </summary>
        private ListViewColumnSorter _listViewColumnSorter;
        /// <summary>
        /// The three groups are created in the constructor and added to the list in ShowForm. Each
        /// found-event handler queues its item with one of them, and DisplayItem places the row in
        /// that group.
        /// </summary>
        private ListViewGroup _listViewGroupLorreria;
        private ListViewGroup _listViewGroupIfs;
        private ListViewGroup _listViewGroupAccessControl;
        /// <summary>
        /// Drains _itemsToDisplay every two seconds once DoRefreshList starts it. Timer_Tick stops
        /// it while draining and starts it again afterwards.
        /// </summary>
        private Timer _timerRefresh;
        /// <summary>
        /// Five-second timeout for a probe. If no row reaches an empty list before it fires, the
        /// wait cursor is cleared and a no-response message is shown; DisplayItem stops it as soon
        /// as the first row arrives.
        /// </summary>
        private Timer _timerRestoreDefaultCursor;
        /// <summary>
        /// Filled by the found-event handlers and emptied by DoTick. Both sides take lock(this), so
        /// the queue is never read and written at the same time.
        /// </summary>
        private Queue<KeyValuePair<HardwareInfo, ListViewGroup>> _itemsToDisplay;
        /// <summary>
        /// Header-item mask bit: it tells the get and set messages that only the fmt field of
        /// HdItem is being read or written.
        /// </summary>
        private const int HdiFormat = 0x0004;
        /// <summary>
        /// The two header format flags draw an up or a down sort arrow. ShowSortGlyph clears both
        /// before setting one, so a column never shows both.
        /// </summary>
        private const int HdfSortUp = 0x0400;
        private const int HdfSortDown = 0x0200;
        /// <summary>
        /// Header messages are built from a base plus an offset: get is 0x1200 + 11 = 0x120B and
        /// set is 0x1200 + 12 = 0x120C.
        /// </summary>
        private const int HdmFirst = 0x1200;
        private const int HdmGetItem = (HdmFirst + 11);
        private const int HdmSetItem = (HdmFirst + 12);
        private const int LvmFirst = 0x1000;
        /// <summary>
        /// List-view message 0x1000 + 31 = 0x101F. It returns the handle of the list's header
        /// control, which the header messages are then sent to.
        /// </summary>
        private const int LvmGetHeader = (LvmFirst + 31);
        /// <summary>
        /// A new dialog is created on each change request. The validator and
        /// DoChangeNetworkSettings read its address, mask and port after ShowDialog returns.
        /// </summary>
        private FormChangeNetworkSettings _formChangeNetworkSettings;
        /// <summary>
        /// Single form instance, created on the first ShowForm and hidden rather than closed when
        /// the user closes it, so its rows persist between showings.
        /// </summary>
        private FormDeviceManagement _formDeviceManagement;
        /// <summary>
        /// Keyed by manufacturer, with four entries added in the constructor. Adding the same key
        /// twice would throw ArgumentException, so each key appears at most once.
        /// </summary>
        private Dictionary<EquipmentManufacturer, Driver> _driversByManufacturer = new Dictionary<EquipmentManufacturer, Driver>();

        public CoordinatorDeviceManagement()
        {
            _timerRefresh = new Timer();
            // Two seconds converted to 2000 milliseconds for the timer interval.
            _timerRefresh.Interval = (int)TimeSpan.FromSeconds(2).TotalMilliseconds;
            _timerRefresh.Tick += Timer_Tick;
            _timerRestoreDefaultCursor = new Timer();
            // 5 * 1000 = 5000 milliseconds before a probe is treated as unanswered.
            _timerRestoreDefaultCursor.Interval = 5 * 1000;
            _timerRestoreDefaultCursor.Tick += TimerRestoreDefaultCursor_Tick;
            _itemsToDisplay = new Queue<KeyValuePair<HardwareInfo, ListViewGroup>>();

            _listViewGroupLorreria = new ListViewGroup("Lorreria");
            // Each driver's events are wired before the driver is stored. Its found-event goes to
            // a handler that picks the list group, and command results go to shared handlers that
            // write to the row.
            var dynaColor = new Dynacolor();
            dynaColor.HardwareFound += DynaColor_HardwareFound;
            dynaColor.Exception += HandleDiscoveryException;
            dynaColor.CommandSucceeded += HandleCommandSucceeded;
            dynaColor.CommandFailed += HandleCommandFailed;
            _driversByManufacturer.Add(EquipmentManufacturer.Dynacolor, dynaColor);
            // This driver's found-event goes through Hikvision_DeviceFound, which drops entries
            // that have an empty model before queueing.
            var hikVision = new Hikvision();
            hikVision.HardwareFound += Hikvision_DeviceFound;
            hikVision.CommandSucceeded += HandleCommandSucceeded;
            hikVision.CommandFailed += HandleCommandFailed;
            _driversByManufacturer.Add(EquipmentManufacturer.Hikvision, hikVision);
            // Hardware from the next driver is placed in this group by Planet_HardwareFound.
            _listViewGroupIfs = new ListViewGroup("IFS");
            var planet = new Planet();
            planet.HardwareFound += Planet_HardwareFound;
            planet.Exception += HandleDiscoveryException;
            planet.CommandSucceeded += HandleCommandSucceeded;
            planet.CommandFailed += HandleCommandFailed;
            _driversByManufacturer.Add(EquipmentManufacturer.Planet, planet);
            // Group for the access control driver's hardware, filled by TruPortal_HardwareFound.
            _listViewGroupAccessControl = new ListViewGroup("Access Control");
            var truPortal = new TruPortal();
            truPortal.HardwareFound += TruPortal_HardwareFound;
            // The access control driver is stored under the Lorreria key. GetDriver maps Lorreria
            // to Hikvision, so this entry can only be reached by enumerating the dictionary
            // values, as SendProbeMessages and Dispose do.
            _driversByManufacturer.Add(EquipmentManufacturer.Lorreria, truPortal);
        }

        /// <summary>
        /// Write-only switch for the application-wide wait cursor. Used around probing, export and
        /// on timeout.
        /// </summary>
        private bool UseWaitCursor
        {
            set
            {
                Application.UseWaitCursor = value;
                // Assigning the cursor position to itself makes the displayed cursor refresh at
                // once, instead of waiting for the mouse to move.
                Cursor.Position = Cursor.Position;
            }
        }

        /// <summary>
        /// Fires only when a probe started by DoRefreshList got no row into the list within five
        /// seconds. Stopping first makes it fire once per probe.
        /// </summary>
        private void TimerRestoreDefaultCursor_Tick(object sender, EventArgs e)
        {
            _timerRestoreDefaultCursor.Stop();
            UseWaitCursor = false;
            _formDeviceManagement.ShowMessage(CoordinatorText.GetText(TextId.DeviceResponseNoneReceived));
        }

        /// <summary>
        /// The timer is stopped while the queue drains, so a slow drain cannot overlap the next
        /// tick. The finally block restarts it even when DoTick throws, and the thrown exception
        /// wraps the original as its inner exception.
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
                throw new Exception(CoordinatorText.GetText(TextId.DeviceUnableToRunProbeCommand) + " " + ex.Message, ex);
            }
            finally
            {
                _timerRefresh.Start();
            }
        }

        /// <summary>
        /// Moves every queued discovery into the list in one batch on the UI thread.
        /// </summary>
        private void DoTick()
        {
            // The count is read outside the lock as a cheap early exit. An item queued just after
            // this check is picked up on the next tick.
            if (_itemsToDisplay.Count == 0)
                return;

            // The same lock that AddDeviceToListViewGroup takes, so drivers cannot enqueue while
            // the loop dequeues.
            lock (this)
            {
                // BeginUpdate and EndUpdate bracket the loop, so the list redraws once for the
                // whole batch rather than once per row.
                _formDeviceManagement.listViewHardwareDiscovered.BeginUpdate();
                while (_itemsToDisplay.Count > 0)
                {
                    var fromQueue = _itemsToDisplay.Dequeue();
                    DisplayItem(fromQueue.Key, fromQueue.Value);
                }
                _formDeviceManagement.listViewHardwareDiscovered.EndUpdate();
            }
        }

        /// <summary>
        /// Adds one row for a discovery. Duplicates and rows the filter rejects are dropped at this
        /// point.
        /// </summary>
        private void DisplayItem(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            // An empty list means this is the first discovery to arrive, so the probe has been
            // answered. The timeout is stopped, the cursor is restored and the list is shown. This
            // happens even if the item is then rejected below.
            if (_formDeviceManagement.listViewHardwareDiscovered.Items.Count == 0)
            {
                _timerRestoreDefaultCursor.Stop();
                UseWaitCursor = false;
                _formDeviceManagement.ShowListView = true;
            }

            // A MAC address match against any listed row drops the item. For example, the same
            // hardware answering two probes is listed once.
            if (AlreadyDiscovered(hardwareInfo))
                return;

            // The filter is checked again here because the user may have changed it after
            // QueueItemToDisplay accepted the item.
            if (!FilterAllowsItem(hardwareInfo))
                return;

            var vendor = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
            // Hikvision and Dynacolor hardware is shown under the Lorreria vendor name, and Planet
            // under IFS, to match the groups the hardware is added to.
            if ((hardwareInfo.Manufacturer == EquipmentManufacturer.Hikvision) || (hardwareInfo.Manufacturer == EquipmentManufacturer.Dynacolor))
            {
                vendor = EquipmentManufacturerConverter.GetDisplayText(EquipmentManufacturer.Lorreria);
            }
            if (hardwareInfo.Manufacturer == EquipmentManufacturer.Planet)
            {
                vendor = EquipmentManufacturerConverter.GetDisplayText(EquipmentManufacturer.Ifs);
            }
            // The vendor text is the first column. The subitems below fill the remaining columns
            // in order: model, assigned to, MAC, address:port, subnet mask, firmware, serial and
            // exception. ExportItem reads indexes 0 to 8 in this same order.
            var lvi = new ListViewItem(vendor, listViewGroup);
            // Rows that carry a LastException use red on light gray, the same pair
            // ShowMessageError uses. Other rows use black on white, as ShowMessage does.
            lvi.ForeColor = (hardwareInfo.LastException == null) ? Color.Black : Color.Red;
            lvi.BackColor = (hardwareInfo.LastException == null) ? Color.White : Color.LightGray;
            var exceptionMessage = (hardwareInfo.LastException == null) ? string.Empty : hardwareInfo.LastException.Message;
            lvi.SubItems.Add(hardwareInfo.Model);
            lvi.SubItems.Add(GetTitleOfAssignedDevice(hardwareInfo));
            lvi.SubItems.Add(FormattedMacAddress(hardwareInfo.MacAddress));
            lvi.SubItems.Add(string.Format("{0}:{1}", hardwareInfo.IpAddress, hardwareInfo.Port));
            lvi.SubItems.Add(FormattedSubnetMask(hardwareInfo.SubnetMask));
            lvi.SubItems.Add(hardwareInfo.FirmwareVersion);
            lvi.SubItems.Add(hardwareInfo.SerialNumber);
            // The exception column is built with explicit colors taken from the row, so it matches
            // the row's error or normal style.
            lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, exceptionMessage, lvi.ForeColor, lvi.BackColor, lvi.Font));
            // Every later lookup, including duplicate checks, sorting, commands and messages,
            // recovers the HardwareInfo from Tag.
            lvi.Tag = hardwareInfo;
            _formDeviceManagement.listViewHardwareDiscovered.Items.Add(lvi);
        }

        #region IDisposable Members

        /// <summary>
        /// Both timers are stopped first, so no tick can drain the queue or show the timeout
        /// message while teardown runs. Then every stored driver is disposed and the cursor is
        /// reset.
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
            UseWaitCursor = false;
        }

        #endregion

        /// <summary>
        /// Lorreria hardware is handled by the Hikvision driver. A manufacturer without a
        /// registered driver throws here rather than returning null, so the null checks in callers
        /// are never reached through this method.
        /// </summary>
        public Driver GetDriver(EquipmentManufacturer manufacturer)
        {
            if (manufacturer == EquipmentManufacturer.Lorreria)
            {
                manufacturer = EquipmentManufacturer.Hikvision;
            }
            if (!_driversByManufacturer.ContainsKey(manufacturer))
            {
                throw new Exception(string.Format("No driver available for manufacturer '{0}'", manufacturer));
            }
            return _driversByManufacturer[manufacturer];
        }

        /// <summary>
        /// Finds the row whose tagged hardware has the same MAC text as the given one, taking the
        /// first match. It returns null when none matches, and the ShowMessage overloads then do
        /// nothing.
        /// </summary>
        public ListViewItem GetListViewItem(HardwareInfo hardwareInfo)
        {
            foreach (ListViewItem lvi in _formDeviceManagement.listViewHardwareDiscovered.Items)
            {
                var hi = lvi.Tag as HardwareInfo;
                if (hi == null)
                    continue;
                if (hi.MacAddress.ToString() == hardwareInfo.MacAddress.ToString())
                    return lvi;
            }
            return null;
        }

        public ListViewItem GetListViewItem(string address, int port)
        {
            foreach (ListViewItem lvi in _formDeviceManagement.listViewHardwareDiscovered.Items)
            {
                var hi = lvi.Tag as HardwareInfo;
                if (hi == null)
                    continue;
                if (hi.IpAddress.ToString() != address)
                    continue;
                if (hi.Port != port)
                    continue;
                return lvi;
            }
            return null;
        }

        /// <summary>
        /// When grouping by vendor, the groups are shown and the vendor column is collapsed, since
        /// each group header already carries that information.
        /// </summary>
        private void ShowHideGroups()
        {
            if (_formDeviceManagement == null)
                return;
            ShowHideColumnVendor();
            _formDeviceManagement.listViewHardwareDiscovered.ShowGroups = GroupByVendor;
        }

        /// <summary>
        /// The first call builds the form, adds the three groups, subscribes to every toolbar event
        /// and installs the sorter. Later calls only bring the existing form back.
        /// </summary>
        public void ShowForm()
        {
            if (_formDeviceManagement == null)
            {
                _formDeviceManagement = new FormDeviceManagement();
                // Groups are added in this order: access control, IFS, then the group shared by
                // two drivers. That is the order the list shows them in.
                _formDeviceManagement.listViewHardwareDiscovered.Groups.Add(_listViewGroupAccessControl);
                _formDeviceManagement.listViewHardwareDiscovered.Groups.Add(_listViewGroupIfs);
                _formDeviceManagement.listViewHardwareDiscovered.Groups.Add(_listViewGroupLorreria);
                _formDeviceManagement.Load += FormDeviceManagement_Load;
                _formDeviceManagement.DeviceFilterChanged += FormDeviceManagement_DeviceFilterChanged;
                _formDeviceManagement.SelectedItemsChanged += FormDeviceManagement_SelectedItemsChanged;
                _formDeviceManagement.ItemDoubleClicked += FormDeviceManagement_ItemDoubleClicked;
                _formDeviceManagement.ColumnClicked += FormDeviceManagement_ColumnClicked;
                _formDeviceManagement.Reboot += FormDeviceManagement_Reboot;
                _formDeviceManagement.ShowWebPage += FormDeviceManagement_ShowWebPage;
                _formDeviceManagement.ChangeNetworkSettings += FormDeviceManagement_ChangeNetworkSettings;
                _formDeviceManagement.ExportList += FormDeviceManagement_ExportList;
                _formDeviceManagement.Ping += FormDeviceManagement_Ping;
                _formDeviceManagement.CheckForDefaultCredentials += FormDeviceManagement_CheckForDefaultCredentials;
                _formDeviceManagement.GroupingChanged += FormDeviceManagement_GroupingChanged;
                _formDeviceManagement.RefreshList += FormDeviceManagement_RefreshList;
                _formDeviceManagement.FormClosing += FormDeviceManagement_FormClosing;
                // The sorter needs the form to read the list's Sorting and to find the IP column,
                // so the form is assigned before the sorter is installed.
                _listViewColumnSorter = new ListViewColumnSorter();
                _listViewColumnSorter.FormDeviceManagement = _formDeviceManagement;
                _formDeviceManagement.listViewHardwareDiscovered.ListViewItemSorter = _listViewColumnSorter;
                ShowHideGroups();
                ShowHideColumnConnectedTo();
            }
            
            // A form hidden by FormDeviceManagement_FormClosing is shown again here, with its
            // earlier rows.
            if (_formDeviceManagement.Visible)
                return;
            _formDeviceManagement.Show(Builder.FormMain);
        }

        private void FormDeviceManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close by the user is cancelled and the form hidden instead, so the single form
            // instance and its list survive for the next ShowForm.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            _formDeviceManagement.Visible = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Shows the full exception text, including the stack trace, for a selected row that
        /// carries a LastException. HandleCommandFailed, HardwareReboot and
        /// CheckForDefaultCredentials set that exception.
        /// </summary>
        private void FormDeviceManagement_ItemDoubleClicked()
        {
            if (NoItemsSelected)
                return;

            // Display the exception if there is one
            var lvi = _formDeviceManagement.listViewHardwareDiscovered.SelectedItems[0];
            if (lvi == null)
                return;
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return;
            if (hi.LastException == null)
                return;
            MessageBox.Show(hi.LastException.ToString(), CoordinatorText.GetText(TextId.CoordinatorErrorToolTipMessage));
        }

        private void FormDeviceManagement_ColumnClicked(ColumnHeader column)
        {
            SortColumn(column);
        }

        /// <summary>
        /// Runs when the form first loads. It clears the main status text, resets the filter, sorts
        /// by model and starts a probe.
        /// </summary>
        private void FormDeviceManagement_Load(object sender, EventArgs e)
        {
            Builder.FormMain.ShowStatusMessage(string.Empty);
            // The setter ignores the value it is given and always selects the recorders entry, so
            // every first load starts with that filter.
            ShowDevices = true;
            // ColumnToSort is still null at this point, so this call takes the new-column branch
            // of SortColumn and sorts by model in ascending order.
            SortColumn(_formDeviceManagement.columnHeaderModel);
            EnableDisableToolButtons();
            RefreshList();
        }

        /// <summary>
        /// A new filter changes whether the assigned-to column is visible and starts a fresh probe,
        /// so newly reported hardware is checked against the new filter.
        /// </summary>
        private void FormDeviceManagement_DeviceFilterChanged()
        {
            ShowHideColumnConnectedTo();
            RefreshList();
        }

        private void FormDeviceManagement_SelectedItemsChanged()
        {
            EnableDisableToolButtons();
        }

        /// <summary>
        /// Reboot, ping and credential buttons need at least one selected row, and the web page
        /// button needs exactly one.
        /// </summary>
        private void EnableDisableToolButtons()
        {
            var itemsSelected = ItemsSelected;
            _formDeviceManagement.toolStripButtonReboot.Enabled = (itemsSelected > 0);
            _formDeviceManagement.toolStripButtonShowWebPage.Enabled = (itemsSelected == 1);
            _formDeviceManagement.toolStripButtonChangeNetworkSettings.Enabled = ((ItemsSelected > 0));
            _formDeviceManagement.toolStripButtonPing.Enabled = ((ItemsSelected > 0));
            _formDeviceManagement.toolStripButtonCheckForDefaultCredentials.Enabled = (itemsSelected > 0);
            // This assignment replaces the one above. The change-settings button is enabled unless
            // a selected row is an IP encoder or fisheye, and it is also enabled with no
            // selection; its handler then returns at NoItemsSelected.
            _formDeviceManagement.toolStripButtonChangeNetworkSettings.Enabled = DisableChangeNetworkSettings();
        }

        /// <summary>
        /// Returns false as soon as one selected, tagged row converts to IpEncoder or IpFisheye. It
        /// returns true for an empty selection and for rows whose type string GetDeviceType maps to
        /// Unknown.
        /// </summary>
        private bool DisableChangeNetworkSettings()
        {
            foreach (ListViewItem lvi in _formDeviceManagement.listViewHardwareDiscovered.SelectedItems)
            {
                var hi = lvi.Tag as HardwareInfo;
                if (hi == null)
                    continue;
                DeviceType deviceType = GetDeviceType(hi.Type);
                if ((deviceType == DeviceType.IpEncoder) || (deviceType == DeviceType.IpFisheye))
                {
                    return false;
                }
            }
            return true;
        }

        private void FormDeviceManagement_RefreshList()
        {
            RefreshList();
        }

        private void FormDeviceManagement_GroupingChanged()
        {
            ShowHideGroups();
            RefreshList();
        }

        private void ShowHideColumnConnectedTo()
        {
            // The assigned-to column gets width 0 (hidden) under the recorders filter and 100
            // pixels under any other filter.
            _formDeviceManagement.columnHeaderAssignedTo.Width = ((ShowDevices ? 0 : 100));
        }

        private void ShowHideColumnVendor()
        {
            // The vendor column gets width 0 while grouping by vendor, because the group headers
            // show the vendor, and 100 pixels otherwise.
            _formDeviceManagement.columnHeaderManufacturer.Width = ((GroupByVendor ? 0 : 100));
        }

        private void Acti_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Arecont_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Axis_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Bosch_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void DynaColor_HardwareFound(HardwareInfo deviceDescriptor)
        {
            // Queued for the group that is shared with the next driver's handler.
            AddDeviceToListViewGroup(deviceDescriptor, _listViewGroupLorreria);
        }

        private void Hikvision_DeviceFound(HardwareInfo deviceDescriptor)
        {
            // Don't add recorder without model
            if (deviceDescriptor.Model == string.Empty)
            {
                return;
            }
            AddDeviceToListViewGroup(deviceDescriptor, _listViewGroupLorreria);
        }

        private void IqInvision_DeviceFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Mobotix_DeviceFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Panasonic_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Planet_HardwareFound(HardwareInfo deviceDescriptor)
        {
            AddDeviceToListViewGroup(deviceDescriptor, _listViewGroupIfs);
        }

        private void Sony_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void TruPortal_HardwareFound(HardwareInfo hardwareInfo)
        {
            AddDeviceToListViewGroup(hardwareInfo, _listViewGroupAccessControl);
        }

        /// <summary>
        /// Enqueuing under lock(this) keeps Queue&lt;T&gt;, which has no thread safety of its own,
        /// consistent with DoTick's drain under the same lock.
        /// </summary>
        private void AddDeviceToListViewGroup(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            lock (this)
            {
                QueueItemToDisplay(hardwareInfo, listViewGroup);
            }
        }

        private void QueueItemToDisplay(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            try
            {
                // Before ShowForm has created the form, discoveries are discarded rather than
                // queued.
                if (_formDeviceManagement == null)
                {
                    return;
                }
                // Filtering at queue time keeps rejected hardware out of the queue. DisplayItem
                // filters again when it dequeues.
                if (!FilterAllowsItem(hardwareInfo))
                    return;
                var item = new KeyValuePair<HardwareInfo, ListViewGroup>(hardwareInfo, listViewGroup);
                _itemsToDisplay.Enqueue(item);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format("Error handling discovery of a camera manufactured by {0}", hardwareInfo.Manufacturer), ex);
            }
        }

        /// <summary>
        /// Cameras are checked first, then encoders. Hardware that is neither, or that matches
        /// nothing in the data store, shows an empty assigned-to cell.
        /// </summary>
        private string GetTitleOfAssignedDevice(HardwareInfo hardwareInfo)
        {
            if (hardwareInfo.IsVideoCamera)
            {
                return GetTitleOfAssignedDeviceForCamera(hardwareInfo);
            }
            else
            {
                if (hardwareInfo.IsVideoEncoder)
                {
                    return GetTitleOfAssignedDeviceForEncoder(hardwareInfo);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Walks the stored devices in order. For each device, its IP cameras are checked by
        /// address before its panoramic cameras, and the first device with a match supplies the
        /// title.
        /// </summary>
        private string GetTitleOfAssignedDeviceForCamera(HardwareInfo cameraInfo)
        {
            var address = cameraInfo.IpAddress.ToString();

            foreach (var device in Builder.CoordinatorDataStore.Devices)
            {
                foreach (var camera in device.Cameras)
                {
                    if (!camera.IsIpCamera)
                        continue;
                    if (camera.Address != address)
                        continue;
                    // device has a camera that is an IP camera and whose address matches the camera we are looking for
                    return device.Title;
                }
                var title = GetTitleOfAssignedDeviceForFisheye(device, address);
                if (title != string.Empty)
                {
                    return title;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Panoramic cameras are matched on address alone, without the IsIpCamera test that regular
        /// cameras must pass.
        /// </summary>
        private string GetTitleOfAssignedDeviceForFisheye(Device device, string cameraAddress)
        {
            foreach (var fisheye in device.PanoramicCameras)
            {
                foreach (var camera in fisheye.Cameras)
                {
                    if (camera.Address != cameraAddress)
                        continue;
                    // fisheye has a camera whose address matches the camera we are looking for
                    return device.Title;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the title of the first stored device that holds an encoder with the same address
        /// text.
        /// </summary>
        private string GetTitleOfAssignedDeviceForEncoder(HardwareInfo encoderInfo)
        {
            foreach (var device in Builder.CoordinatorDataStore.Devices)
            {
                foreach (var encoder in device.Encoders)
                {
                    if (encoder.Address != encoderInfo.IpAddress.ToString())
                        continue;
                    return device.Title;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The first filter whose menu text matches the drop-down wins. The show-all entry, or any
        /// other text, falls through and allows everything. For example, under the cameras filter
        /// an encoder passes and a recorder is rejected.
        /// </summary>
        private bool FilterAllowsItem(HardwareInfo hardwareInfo)
        {
            if (ShowDevices)
            {
                return hardwareInfo.IsVideoRecorder;
            }
            if (ShowCameras)
            {
                return (hardwareInfo.IsVideoCamera || hardwareInfo.IsVideoEncoder);
            }
            if (ShowSwitches)
            {
                return hardwareInfo.IsNetworkSwitch;
            }
            if (ShowAccessControl)
            {
                return hardwareInfo.IsAccessControl;
            }
            return true;
        }

        /// <summary>
        /// Rows without a MAC never count as duplicates. PhysicalAddress.Equals compares the
        /// address bytes, so two reports with the same MAC and different IPs count as one. Hardware
        /// with a null MAC is never found equal and is always listed.
        /// </summary>
        private bool AlreadyDiscovered(HardwareInfo hardwareInfo)
        {
            foreach (ListViewItem lvi in _formDeviceManagement.listViewHardwareDiscovered.Items)
            {
                var hi = lvi.Tag as HardwareInfo;
                if (hi == null)
                    continue;
                if (hi.MacAddress == null)
                    continue;
                if (hi.MacAddress.Equals(hardwareInfo.MacAddress))
                    return true;
            }
            return false;
        }

        private string FormattedMacAddress(PhysicalAddress macAddress)
        {
            // Every byte of the address is shown; an empty one shows as none.
            if ((macAddress == null) || (macAddress.Equals(PhysicalAddress.None)))
                return "<none>";
            // BitConverter joins the bytes with hyphens in upper-case hex, then the text is
            // lower-cased; for example, bytes 00 1A 2B give "00-1a-2b".
            var bytes = macAddress.GetAddressBytes();
            return BitConverter.ToString(bytes).ToLowerInvariant();
        }

        private string FormattedPort(int port)
        {
            if (port == 0)
                return string.Empty;
            return port.ToString();
        }

        private string FormattedSubnetMask(IPAddress subnetMask)
        {
            if (subnetMask == null)
            {
                return string.Empty;
            }
            // IPAddress does not overload ==, so this compares references. It matches only when
            // the hardware holds the IPAddress.Any instance itself.
            if (subnetMask == IPAddress.Any)
            {
                return "Unknown";
            }
            return subnetMask.ToString();
        }

        /// <summary>
        /// Used for discovery errors. The format arguments are the vendor, a line break and the
        /// full exception text, and the message passes through RemoveVendorInformation before it is
        /// shown.
        /// </summary>
        private void HandleDiscoveryException(EquipmentManufacturer vendor, Exception ex)
        {
            var errorMessage = string.Format(CoordinatorText.GetText(TextId.DeviceUnableToCheckForManufacturer), vendor, Environment.NewLine, ex.ToString());

            MessageBox.Show(Builder.CoordinatorMain.RemoveVendorInformation(errorMessage), CoordinatorText.GetText(TextId.CoordinatorErrorMessageBoxTitle));
        }

        private void HandleCommandSucceeded(string commandName, HardwareInfo hardwareInfo, byte[] response)
        {
            // The row is found by MAC. If the hardware is not listed, the success text is not
            // shown anywhere.
            ShowMessage(hardwareInfo, string.Format("{0} {1}", commandName, CoordinatorText.GetText(TextId.DeviceCommandSucceeded)));
        }

        private void HandleCommandFailed(string commandName, HardwareInfo hardwareInfo, Exception ex)
        {
            // Storing the exception turns the row red the next time DisplayItem draws it, and lets
            // a double-click show the details.
            hardwareInfo.LastException = ex;
            ShowMessageError(hardwareInfo, string.Format("{0} {1}", commandName, CoordinatorText.GetText(TextId.DeviceCommandFailed)));
        }

        #region RefreshList

        /// <summary>
        /// Probe errors are logged and shown in a message box, so they do not escape the event
        /// handler that called this.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                DoRefreshList();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(CoordinatorText.GetText(TextId.DeviceUnableToRunProbeCommand) + " " + ex.Message, ex);
                MessageBox.Show(
                    ex.Message,
                    CoordinatorText.GetText(TextId.DeviceUnableToRunProbeCommand));
            }
        }

        /// <summary>
        /// Order matters here. The wait cursor and both timers start before probing, so replies
        /// that arrive at once are drained, and silence clears the cursor after five seconds.
        /// </summary>
        private void DoRefreshList()
        {
            UseWaitCursor = true;
            _timerRefresh.Start();
            _timerRestoreDefaultCursor.Start();
            _formDeviceManagement.ShowMessage(CoordinatorText.GetText(TextId.DeviceProbingList));
            SendProbeMessages();
        }

        /// <summary>
        /// Probes every stored driver, including the access control driver, which GetDriver never
        /// returns.
        /// </summary>
        private void SendProbeMessages()
        {
            foreach (var driver in _driversByManufacturer.Values)
            {
                driver.SendProbeMessage();
            }
        }

        #endregion RefreshList

        #region Show messages

        /// <summary>
        /// Looks up the row by MAC and writes the message in black on white. It does nothing when
        /// the hardware has no row.
        /// </summary>
        public void ShowMessage(HardwareInfo hi, string message)
        {
            var lvi = GetListViewItem(hi);
            if (lvi == null)
                return;
            ShowMessage(lvi, message);
        }

        /// <summary>
        /// Same lookup as ShowMessage, but the message is written in red on light gray, the colors
        /// DisplayItem gives rows that carry an exception.
        /// </summary>
        public void ShowMessageError(HardwareInfo hi, string message)
        {
            var lvi = GetListViewItem(hi);
            if (lvi == null)
                return;
            ShowMessageError(lvi, message);
        }

        public void ShowMessage(ListViewItem lvi, string message)
        {
            _formDeviceManagement.ShowMessage(lvi, message, Color.Black, Color.White);
        }

        public void ShowMessageError(ListViewItem lvi, string message)
        {
            _formDeviceManagement.ShowMessage(lvi, message, Color.Red, Color.LightGray);
        }

        #endregion Show messages

        /// <summary>
        /// A type string that the converter rejects is logged and mapped to Unknown instead of
        /// throwing, so filtering, device lookup and button state keep working.
        /// </summary>
        private DeviceType GetDeviceType(string deviceType)
        {
            try
            {
                return DeviceTypeConverter.GetDeviceType(deviceType);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format("The DeviceType '{0}' is invalid.", deviceType), ex);
            }
            return DeviceType.Unknown;
        }

        /// <summary>
        /// Each filter property reads and writes the drop-down button's text. The getter compares
        /// that text with the menu item's text, and any assignment, true or false, selects that
        /// entry.
        /// </summary>
        public bool ShowDevices
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text == _formDeviceManagement.showRecordersToolStripMenuItem.Text);
            }
            set
            {
                _formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text = _formDeviceManagement.showRecordersToolStripMenuItem.Text;
            }
        }

        /// <summary>
        /// Same text-based scheme as ShowDevices: the filter is on when the drop-down text equals
        /// the cameras menu item's text.
        /// </summary>
        public bool ShowCameras
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text == _formDeviceManagement.showCamerasToolStripMenuItem.Text);
            }
            set
            {
                _formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text = _formDeviceManagement.showCamerasToolStripMenuItem.Text;
            }
        }

        public bool ShowSwitches
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text == _formDeviceManagement.showSwitchesToolStripMenuItem.Text);
            }
            set
            {
                _formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text = _formDeviceManagement.showSwitchesToolStripMenuItem.Text;
            }

        }

        public bool ShowAccessControl
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text == _formDeviceManagement.showAccessControlToolStripMenuItem.Text);
            }
            set
            {
                _formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text = _formDeviceManagement.showAccessControlToolStripMenuItem.Text;
            }
        }

        public bool ShowAll
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text == _formDeviceManagement.showAllToolStripMenuItem.Text);
            }
            set
            {
                _formDeviceManagement.toolStripDropDownButtonItemsToDisplay.Text = _formDeviceManagement.showAllToolStripMenuItem.Text;
            }
        }

        /// <summary>
        /// Read-only. True when the group-by drop-down shows the manufacturer item's text.
        /// ShowHideGroups and ShowHideColumnVendor both act on it.
        /// </summary>
        public bool GroupByVendor
        {
            get
            {
                return (_formDeviceManagement.toolStripDropDownButtonGroupBy.Text == _formDeviceManagement.toolStripMenuItemGroupByManufacturer.Text);
            }
        }

        #region windows functions to sort a list by column

        /// <summary>
        /// Comparer used by the list's built-in sort. It compares the IP and port column
        /// numerically through each row's Tag and every other column as case-insensitive text.
        /// </summary>
        public class ListViewColumnSorter : IComparer
        {
            /// <summary>
            /// Cached on the first Compare, because the sorter is created before it can be handed
            /// the form.
            /// </summary>
            private ColumnHeader _columnIpAddressAndPort;
            public ColumnHeader ColumnToSort;
            /// <summary>
            /// The column sorted before the current one. ShowSortGlyph clears that column's arrow
            /// before drawing the new one.
            /// </summary>
            public ColumnHeader LastColumnSorted;
            public CaseInsensitiveComparer ObjectCompare;
            public FormDeviceManagement FormDeviceManagement;

            public ListViewColumnSorter()
            {
                ObjectCompare = new CaseInsensitiveComparer();
            }

            #region IComparer Members

            /// <summary>
            /// Returns 0, which means equal, for non-item arguments, a missing form or no sort
            /// column. The direction is applied last from the list's Sorting.
            /// </summary>
            public int Compare(object x, object y)
            {
                if (_columnIpAddressAndPort == null)
                {
                    _columnIpAddressAndPort = FormDeviceManagement.columnHeaderIpAddressPort;
                }

                int compareResult = 0;
                var lviX = x as ListViewItem;
                var lviY = y as ListViewItem;
                if ((lviX == null) || (lviY == null))
                    return 0;
                if (FormDeviceManagement == null)
                    return 0;
                if (ColumnToSort == null)
                    return 0;

                // Use comparison appropriate for the type of data in the column being sorted
                if (_columnIpAddressAndPort == ColumnToSort)
                {
                    compareResult = CompareIpAddresses(lviX, lviY);
                }
                else
                {
                    compareResult = ObjectCompare.Compare(lviX.SubItems[ColumnToSort.Index].Text, lviY.SubItems[ColumnToSort.Index].Text);
                }

                // Descending negates the ascending result. With SortOrder.None every pair compares
                // equal.
                switch (FormDeviceManagement.listViewHardwareDiscovered.Sorting)
                {
                    case SortOrder.Ascending:
                        return compareResult;
                    case SortOrder.Descending:
                        return (-compareResult);
                    default:
                        return 0;
                }
            }

            private int CompareIpAddresses(ListViewItem lviX, ListViewItem lviY)
            {
                if (lviX.Tag == null || lviY == null)
                    return 0;

                var hiX = lviX.Tag as HardwareInfo;
                var hiY = lviY.Tag as HardwareInfo;
                if ((hiX == null) || (hiY == null))
                    return 0;
                var ipAddressX = hiX.IpAddress;
                var ipAddressY = hiY.IpAddress;
                if ((ipAddressX == null) || (ipAddressY == null))
                    return 0;

                if (ipAddressX.Equals(ipAddressY))
                    return hiX.Port.CompareTo(hiY.Port);
                return CompareIpAddresses(hiX.IpAddress, hiY.IpAddress);
            }

            private int CompareIpAddresses(IPAddress addressX, IPAddress addressY)
            {
                var bytesX = addressX.GetAddressBytes();
                var bytesY = addressY.GetAddressBytes();

                // an IP address with fewer bytes sorts before one with more bytes
                if (bytesX.Length > bytesY.Length)
                    return +1;
                if (bytesX.Length < bytesY.Length)
                    return -1;

                // ip addresses have the same number of bytes, find the most significant
                // byte that is different and return the result of comparing those bytes
                for (var index = 0; index < bytesX.Length; index++)
                {
                    var byteX = bytesX[index];
                    var byteY = bytesY[index];
                    if (byteX != byteY)
                        return byteX.CompareTo(byteY);
                }
                return 0;
            }

            #endregion IComparer Members
        }

        #endregion windows functions to sort a list by column

        #region types used to change width of sort indicator

        /// <summary>
        /// Mirrors the Win32 HDITEM layout field for field, because SendMessageItem passes it to
        /// the header by reference and the field order must match. Only mask and fmt are used here.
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

        #endregion types used to change width of sort indicator

        #region SendMessage functions

        /// <summary>
        /// Plain SendMessage import, used only to fetch the list's header handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// SendMessage variant that passes an HdItem by reference, so the header can fill it on a
        /// get message and read it on a set message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageItem(IntPtr Handle, int msg, IntPtr wParam, ref HdItem lParam);

        #endregion SendMessage functions

        #region Export list functions

        /// <summary>
        /// Asks for a CSV path, starting on the desktop. The wait cursor is cleared on both the
        /// success and the failure path, and export errors are logged and shown rather than thrown.
        /// </summary>
        private void FormDeviceManagement_ExportList()
        {
            var saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = CoordinatorText.GetText(TextId.ExportDeviceManagementListFileDialogTitle);
            saveFileDialog.Filter = "CSV Files|*.csv";
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog(Builder.FormMain) != DialogResult.OK)
                return;
            UseWaitCursor = true;
            try
            {
                ExportList(saveFileDialog.FileName);
                UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                UseWaitCursor = false;
                CoordinatorLogging.LogError("Couldn't export Recorder Management list", ex);
                string caption = CoordinatorText.GetText(TextId.ExportDeviceManagementListErrorMessageBox);
                MessageBox.Show(ex.Message, caption);
            }
        }

        /// <summary>
        /// The whole text is built in memory first, then written in one go. StreamWriter with a
        /// path replaces any existing file.
        /// </summary>
        private void ExportList(string filePath)
        {
            var sb = new StringBuilder();
            AddExportColumnHeaders(sb);
            foreach (ListViewItem lvi in _formDeviceManagement.listViewHardwareDiscovered.Items)
            {
                ExportItem(sb, lvi);
            }
            using (var sw = new StreamWriter(filePath))
            {
                sw.Write(sb.ToString());
            }
        }

        /// <summary>
        /// Writes one line per row: subitems 0 to 8, each in double quotes, matching the column
        /// order set up in DisplayItem.
        /// </summary>
        private void ExportItem(StringBuilder sb, ListViewItem lvi)
        {
            sb.AppendFormat(
                "\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\",{9}",
                lvi.SubItems[0].Text,
                lvi.SubItems[1].Text,
                lvi.SubItems[2].Text,
                lvi.SubItems[3].Text,
                lvi.SubItems[4].Text,
                lvi.SubItems[5].Text,
                lvi.SubItems[6].Text,
                lvi.SubItems[7].Text,
                lvi.SubItems[8].Text,
                Environment.NewLine);
        }

        /// <summary>
        /// The header line has the same nine columns as the rows, not quoted, and ends with a line
        /// break.
        /// </summary>
        private void AddExportColumnHeaders(StringBuilder sb)
        {
            sb.AppendFormat(
                "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}",
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnType),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnModel),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnAssignedTo),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnMacAddress),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnIpAddressAndPort),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnSubnetMask),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnVersion),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnSerialNumber),
                CoordinatorText.GetText(TextId.ExportDeviceManagementListColumnException),
                Environment.NewLine);
        }

        #endregion Export list functions

        /// <summary>
        /// Draws the arrow through raw header messages: it reads the column's format flags, changes
        /// only the sort bits and writes them back.
        /// </summary>
        private void ShowSortGlyph()
        {
            IntPtr hHeader;
            HdItem hdi;
            IntPtr columnIndex;

            hHeader = SendMessage(_formDeviceManagement.listViewHardwareDiscovered.Handle, LvmGetHeader, IntPtr.Zero, IntPtr.Zero);

            hdi = new HdItem();

            // With only the format bit in the mask, the get and set messages read and write just
            // fmt and leave the column's text and width untouched.
            hdi.mask = HdiFormat;

            // clear flags in previous ColumnSorted
            if (_listViewColumnSorter.LastColumnSorted != null && _listViewColumnSorter.LastColumnSorted != _listViewColumnSorter.ColumnToSort)
            {
                columnIndex = new IntPtr(_listViewColumnSorter.LastColumnSorted.Index);
                SendMessageItem(hHeader, HdmGetItem, columnIndex, ref hdi);
                // Masking out both sort bits keeps the other format bits, such as text alignment.
                hdi.fmt &= ~(HdfSortDown | HdfSortUp);
                SendMessageItem(hHeader, HdmSetItem, columnIndex, ref hdi);
            }

            // set flags in ColumnSorted to reflect its sort order and type
            columnIndex = new IntPtr(_listViewColumnSorter.ColumnToSort.Index);

            SendMessageItem(hHeader, HdmGetItem, columnIndex, ref hdi);

            hdi.fmt &= ~(HdfSortDown | HdfSortUp);
            // Ascending sets the up flag and any other order sets the down flag, after both were
            // cleared.
            hdi.fmt |= (_formDeviceManagement.listViewHardwareDiscovered.Sorting == SortOrder.Ascending) ? HdfSortUp : HdfSortDown;

            SendMessageItem(hHeader, HdmSetItem, columnIndex, ref hdi);
        }

        /// <summary>
        /// Clicking the current column reverses the direction. Clicking another column sorts it
        /// ascending.
        /// </summary>
        private void SortColumn(ColumnHeader column)
        {
            if (column == _listViewColumnSorter.ColumnToSort)
            {
                // Reverse the current sort direction for this column.
                if (_formDeviceManagement.listViewHardwareDiscovered.Sorting == SortOrder.Ascending)
                {
                    _formDeviceManagement.listViewHardwareDiscovered.Sorting = SortOrder.Descending;
                }
                else
                {
                    _formDeviceManagement.listViewHardwareDiscovered.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                _listViewColumnSorter.ColumnToSort = column;
                _formDeviceManagement.listViewHardwareDiscovered.Sorting = SortOrder.Ascending;
            }
            _formDeviceManagement.listViewHardwareDiscovered.Sort();
            // The arrow is drawn before LastColumnSorted is updated, because ShowSortGlyph needs
            // the previous column to clear its arrow.
            ShowSortGlyph();
            _listViewColumnSorter.LastColumnSorted = column;
        }

        #region change network settings

        /// <summary>
        /// A single selected row without IP change support is refused at once. With several rows,
        /// each one is checked later in ChangeNetworkSettingsSafe.
        /// </summary>
        private void FormDeviceManagement_ChangeNetworkSettings()
        {
            if (NoItemsSelected)
                return;

            if ((ItemsSelected == 1) && !FirstItemSelected.Capabilities.SupportsChangingIpAddress)
            {
                var message = CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported);
                var caption = CoordinatorText.GetText(TextId.CoordinatorErrorMessageBoxTitle);
                MessageBox.Show(message, caption, MessageBoxButtons.OK);
                return;
            }

            // The first selected row supplies the starting address, mask and port that the dialog
            // proposes.
            var hi = FirstItemSelected;
            if (hi == null)
                return;

            var warningMessage = CoordinatorText.GetText(TextId.NetworkSettingsChangeWarningMessage);
            var warningMessageBoxTitle = CoordinatorText.GetText(TextId.WarningMessageBoxTopText);
            var dialogResult = MessageBox.Show(warningMessage, warningMessageBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dialogResult != DialogResult.Yes)
                return;

            _formChangeNetworkSettings = new FormChangeNetworkSettings();
            _formChangeNetworkSettings.IsValid += FormChangeIpAddress_IsValid;
            _formChangeNetworkSettings.ItemsSelected = _formDeviceManagement.listViewHardwareDiscovered.SelectedIndices.Count;
            _formChangeNetworkSettings.StartingIpAddress = hi.IpAddress;
            _formChangeNetworkSettings.SubnetMask = hi.SubnetMask;
            _formChangeNetworkSettings.Port = hi.Port;

            // Only Cancel aborts, and any other result goes on to apply the change. Update
            // repaints the form before the slow per-row work starts.
            if (_formChangeNetworkSettings.ShowDialog(Builder.FormMain) == DialogResult.Cancel)
                return;

            _formDeviceManagement.Update();
            ChangeNetworkSettings();
        }

        /// <summary>
        /// Validator the dialog calls. It clears old errors, marks each failing field, and passes
        /// only when the error count stays at zero.
        /// </summary>
        private bool FormChangeIpAddress_IsValid()
        {
            int errorCount = 0;

            _formChangeNetworkSettings.errorProvider.Clear();
            string errorMessage;

            int itemsToChange = _formDeviceManagement.listViewHardwareDiscovered.SelectedIndices.Count;
            if (itemsToChange < 1)
            {
                errorMessage = CoordinatorText.GetText(TextId.NetworkSettingsItemToChangeMissing);
                _formChangeNetworkSettings.errorProvider.SetError(_formChangeNetworkSettings.labelItemsSelectedValue, errorMessage);
                errorCount++;
            }

            var startingIpAddress = _formChangeNetworkSettings.StartingIpAddress;
            if (!IsAllowedIpAddress(startingIpAddress))
            {
                errorMessage = CoordinatorText.GetText(TextId.NetworkSettingsIpAddressNotAllowed);
                _formChangeNetworkSettings.errorProvider.SetError(_formChangeNetworkSettings.textBoxStartingIpAddress, errorMessage);
                errorCount++;
            }

            var subnetMask = _formChangeNetworkSettings.SubnetMask;
            if (!IsAllowedIpAddress(subnetMask))
            {
                errorMessage = CoordinatorText.GetText(TextId.NetworkSettingsIpAddressNotAllowed);
                _formChangeNetworkSettings.errorProvider.SetError(_formChangeNetworkSettings.textBoxSubnetMask, errorMessage);
                errorCount++;
            }

            var lastIpAddress = IncrementIpAddress(startingIpAddress, subnetMask, itemsToChange - 1);
            var networkAddress = GetNetworkAddress(startingIpAddress, subnetMask);
            var lastNetworkAddress = GetNetworkAddress(lastIpAddress, subnetMask);
            if (!networkAddress.Equals(lastNetworkAddress))
            {
                var outOfRange = CoordinatorText.GetText(TextId.NetworkSettingsIpAddressOutOfRange);
                var tryAgain = CoordinatorText.GetText(TextId.NetworkSettingsPleaseTryAgain);
                errorMessage = outOfRange + Environment.NewLine + tryAgain;
                _formChangeNetworkSettings.errorProvider.SetError(_formChangeNetworkSettings.textBoxStartingIpAddress, errorMessage);
                _formChangeNetworkSettings.errorProvider.SetError(_formChangeNetworkSettings.textBoxSubnetMask, errorMessage);
                errorCount++;
            }
            return (errorCount == 0);
        }

        public IPAddress GetNextIpAddress(IPAddress ipAddress, IPAddress subnetMask)
        {
            var bytes = ipAddress.GetAddressBytes();

            if (++bytes[3] == 0)
            {
                if (++bytes[2] == 0)
                {
                    if (++bytes[1] == 0)
                    {
                        if (++bytes[1] == 0)
                        {
                            if (++bytes[0] == 0)
                            {
                                bytes[0] = 1; // not valid
                            }
                        }
                    }
                }
            }
            return new IPAddress(bytes);
        }

        /// <summary>
        /// Steps forward incrementValue times. Zero or a negative count returns the same instance.
        /// </summary>
        public IPAddress IncrementIpAddress(IPAddress ipAddress, IPAddress subnetMask, int incrementValue)
        {
            var result = ipAddress;
            for (var i = 0; i < incrementValue; i++)
            {
                result = GetNextIpAddress(result, subnetMask);
            }
            return result;
        }

        private IPAddress GetNetworkAddress(IPAddress ipAddress, IPAddress subnetMask)
        {
            var bytes = new byte[4];
            var ipAddressBytes = ipAddress.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();
            for (var i = 0; i < 4; ++i)
            {
                bytes[i] = (byte)(ipAddressBytes[i] & subnetMaskBytes[i]);
            }
            return new IPAddress(bytes);
        }

        private bool IsAllowedIpAddress(IPAddress ipAddress)
        {
            if (ipAddress.Equals(IPAddress.Any))
                return false;
            if (ipAddress.Equals(IPAddress.Broadcast))
                return false;
            if (ipAddress.Equals(IPAddress.Loopback))
                return false;
            if (ipAddress.Equals(IPAddress.None))
                return false;
            if (ipAddress.Equals(IPAddress.IPv6Any))
                return false;
            if (ipAddress.Equals(IPAddress.IPv6Loopback))
                return false;
            if (ipAddress.Equals(IPAddress.IPv6None))
                return false;
            return true;
        }

        private void ChangeNetworkSettings()
        {
            // DoEvents lets the wait cursor appear before the blocking loop starts. An error from
            // the whole run is logged and shown once.
            Application.UseWaitCursor = true;
            Application.DoEvents();
            try
            {
                DoChangeNetworkSettings();
                Application.UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                Application.UseWaitCursor = false;
                var logMessage = "Error changing network settings. Details: " + ex.Message;
                CoordinatorLogging.LogError(logMessage, ex);
                string exceptionMessageBoxTitle = CoordinatorText.GetText(TextId.NetworkSettingsErrorChanging);
                MessageBox.Show(ex.Message, exceptionMessageBoxTitle);
            }
        }

        /// <summary>
        /// Addresses are handed out in selection order. Each row starts one past the address the
        /// previous row returned. Example: starting at .10, a row that finds .10 in use takes .11,
        /// and the next row starts at .12.
        /// </summary>
        private void DoChangeNetworkSettings()
        {
            var ipAddress = _formChangeNetworkSettings.StartingIpAddress;
            var subnetMask = _formChangeNetworkSettings.SubnetMask;
            int port = _formChangeNetworkSettings.Port;
            foreach (ListViewItem item in _formDeviceManagement.listViewHardwareDiscovered.SelectedItems)
            {
                ipAddress = ChangeNetworkSettings(item, ipAddress, subnetMask, port);
                ipAddress = GetNextIpAddress(ipAddress, subnetMask);
            }
        }

        /// <summary>
        /// Wrapping each row keeps one failure from stopping the rest. A failed row returns the
        /// address it was offered, and the caller still steps one past that address.
        /// </summary>
        private IPAddress ChangeNetworkSettings(ListViewItem lvi, IPAddress ipAddress, IPAddress subnetMask, int port)
        {
            try
            {
                return ChangeNetworkSettingsSafe(lvi, ipAddress, subnetMask, port);
            }
            catch (Exception ex)
            {
                ShowMessageError(lvi, ex.Message);
                return ipAddress;
            }
        }

        private IPAddress ChangeNetworkSettingsSafe(ListViewItem lvi, IPAddress ipAddress, IPAddress subnetMask, int port)
        {
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return ipAddress;
            if (!hi.Capabilities.SupportsChangingIpAddress)
            {
                ShowMessageError(lvi, CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported));
                return ipAddress;
            }

            // If the device exists, then set a flag indicating it is in the reboot steps
            // Prevents the device connection from being automatically performed, since the device has to reboot
            var device = Builder.CoordinatorDataStore.Devices.Find(d => (d.Address.Equals(hi.IpAddress.ToString(), StringComparison.InvariantCultureIgnoreCase) && (d.Port == hi.Port) && (d.Type == GetDeviceType(hi.Type))));
            if (device != null)
            {
                Builder.CoordinatorViewer.CamerasClose(device);
                device.IsConnected = false;
                Builder.CoordinatorHal.DisconnectSync(device);
                Builder.CoordinatorNavigator.DeviceUpdateForReboot(device);
            }

            // if the IP address is already in use, use the next one and keep trying
            var newIpAddress = ipAddress;
            // The in-use probe is skipped only when a single row keeps its own address, because
            // that row would answer its own ping and be pushed to another address.
            if (!hi.IpAddress.Equals(ipAddress) || (_formDeviceManagement.listViewHardwareDiscovered.SelectedItems.Count != 1))
            {
                // Each ping waits up to one second, and every address that answers is skipped.
                while (IsIpAddressAlreadyAssigned(newIpAddress))
                {
                    newIpAddress = IncrementIpAddress(newIpAddress, subnetMask, 1);
                }
            }
            // if the network address the number was incremented too far, it will be outside the
            // network and we should stop
            if (!GetNetworkAddress(ipAddress, subnetMask).Equals(GetNetworkAddress(newIpAddress, subnetMask)))
            {
                ShowMessageError(lvi, "No IP address available");
                return ipAddress;
            }

            // GetDriver throws when no driver is registered. ChangeNetworkSettings catches that
            // and reports it on the row.
            var driver = GetDriver(hi.Manufacturer);
            if (driver == null)
                return ipAddress;
            driver.ChangeIpAddress(hi, newIpAddress, subnetMask, port);
            // After the driver call, the stored device, the HardwareInfo and the row's address and
            // mask cells are all updated to the new settings, and the address actually used is
            // returned.
            if (device != null)
            {
                device.Address = newIpAddress.ToString();
                device.Port = port;
            }
            hi.IpAddress = newIpAddress;
            hi.SubnetMask = subnetMask;
            hi.Port = port;
            var address = string.Format("{0}:{1}", hi.IpAddress, hi.Port);
            lvi.SubItems[_formDeviceManagement.columnHeaderIpAddressPort.Index].Text = address;
            lvi.SubItems[_formDeviceManagement.columnHeaderSubnetMask.Index].Text = subnetMask.ToString();
            ShowMessage(lvi, CoordinatorText.GetText(TextId.DeviceNetworkSettingsChanged));
            return newIpAddress;
        }

        /// <summary>
        /// A successful echo reply means the address is taken. A timeout or any other status counts
        /// as free.
        /// </summary>
        private bool IsIpAddressAlreadyAssigned(IPAddress ipAddress)
        {
            var ping = new Ping();
            var reply = ping.Send(ipAddress, 1000);
            return (reply.Status == IPStatus.Success);
        }

        #endregion change network settings

        private void FormDeviceManagement_Ping()
        {
            if (NoItemsSelected)
                return;

            foreach (ListViewItem item in _formDeviceManagement.listViewHardwareDiscovered.SelectedItems)
            {
                HardwarePing(item);
            }
        }

        /// <summary>
        /// Pings through the driver for supported hardware and writes "Ping sent" to the row.
        /// Unsupported hardware gets a not-supported message, found by MAC.
        /// </summary>
        private void HardwarePing(ListViewItem lvi)
        {
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return;

            if (hi.Capabilities.SupportsPing)
            {
                var driver = GetDriver(hi.Manufacturer);
                if(driver == null)
                    return;
                driver.Ping(hi);
                ShowMessageError(lvi, "Ping sent");
                return;
            }
            ShowMessageError(hi, CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported));
        }

        /// <summary>
        /// A single unsupported row is refused at once. With several rows, each is checked in
        /// DoHardwareReboot. The box offers only Yes and No, so anything but No goes ahead.
        /// </summary>
        private void FormDeviceManagement_Reboot()
        {
            if (NoItemsSelected)
                return;

            if ((ItemsSelected == 1) && !FirstItemSelected.Capabilities.SupportsRebooting)
            {
                var message = CoordinatorText.GetText(TextId.HardwareManagementRebootingNotSupported);
                var caption = CoordinatorText.GetText(TextId.CoordinatorErrorMessageBoxTitle);
                MessageBox.Show(message, caption, MessageBoxButtons.OK);
                return;
            }

            var dialogResult = MessageBox.Show(CoordinatorText.GetText(TextId.HardwareManagementAllSelectedItemsGetRebooted), CoordinatorText.GetText(TextId.HardwareManagementRebootWarningTitle), MessageBoxButtons.YesNo);
            if (dialogResult == DialogResult.No)
                return;

            foreach (ListViewItem item in _formDeviceManagement.listViewHardwareDiscovered.SelectedItems)
            {
                HardwareReboot(item);
            }
        }

        /// <summary>
        /// A driver that throws NotImplementedException is reported as not supported. Any other
        /// error is stored on the hardware and the row is marked failed.
        /// </summary>
        private void HardwareReboot(ListViewItem lvi)
        {
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return;

            try
            {
                DoHardwareReboot(lvi, hi);
            }
            catch (NotImplementedException)
            {
                ShowMessageError(hi, CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported));
            }
            catch (Exception ex)
            {
                hi.LastException = ex;
                ShowMessageError(lvi, CoordinatorText.GetText(TextId.DeviceCommandFailed));
            }
        }

        private void DoHardwareReboot(ListViewItem lvi, HardwareInfo hardware)
        {
            if (!IsCommandSupported(lvi, hardware.Capabilities.SupportsRebooting, "Rebooting"))
                return;

            Driver driver;
            // GetDriver applies the same mapping, so both branches end at the same driver.
            if (hardware.Manufacturer == EquipmentManufacturer.Lorreria)
            {
                driver = GetDriver(EquipmentManufacturer.Hikvision);
            }
            else
            {
                driver = GetDriver(hardware.Manufacturer);
            }
            if (driver == null)
                throw new Exception("No driver available");

            // A matching stored device is closed and disconnected before the reboot, as in
            // ChangeNetworkSettingsSafe.
            var device = FindDevice(hardware);
            if (device != null)
            {
                Builder.CoordinatorViewer.CamerasClose(device);
                device.IsConnected = false;
                Builder.CoordinatorHal.DisconnectSync(device);
                Builder.CoordinatorNavigator.DeviceUpdateForReboot(device);
            }

            // The sent message is written before the reboot call. If Reboot throws, HardwareReboot
            // replaces it with the failure text.
            ShowMessage(lvi, CoordinatorText.GetText(TextId.DeviceRebootSent));
            driver.Reboot(hardware);
        }

        /// <summary>
        /// Finds the stored device with the same address text, port and converted type. The address
        /// match here is case-sensitive.
        /// </summary>
        private Device FindDevice(HardwareInfo hi)
        {
            foreach (var device in Builder.CoordinatorDataStore.Devices)
            {
                if (device.Address != hi.IpAddress.ToString())
                    continue;
                if (device.Port != hi.Port)
                    continue;
                if (device.Type != GetDeviceType(hi.Type))
                    continue;
                return device;
            }
            return null;
        }

        /// <summary>
        /// Opens the hardware's address in the browser for exactly one supported row.
        /// MultipleItemsSelected shows its own message box when more rows are selected.
        /// </summary>
        private void FormDeviceManagement_ShowWebPage()
        {
            if (NoItemsSelected)
                return;
            if (MultipleItemsSelected)
                return;

            var hi = FirstItemSelected;
            if (hi == null)
                return;

            if (!hi.Capabilities.SupportsWebPage)
            {
                ShowMessageError(hi, CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported));
                return;
            }

            string ieProgram;
            // A 64-bit Windows uses the x86 program folder path for the browser, and 32-bit
            // Windows uses the plain one.
            if (Environment.Is64BitOperatingSystem)
            {
                ieProgram = @"C:\Program Files (x86)\Internet Explorer\iexplore.exe";
            }
            else
            {
                ieProgram = @"C:\Program Files\Internet Explorer\iexplore.exe";
            }
            if (!File.Exists(ieProgram))
            {
                var exStr = string.Format("Couldn't find Internet Explorer (IE) in its default folder, which is {1}{1}'{0}'.{1}{1}IE is required to open web pages. If you removed IE from your system, please reinstall it. If you moved IE to a different folder, please move it back to its default folder.", ieProgram, Environment.NewLine);
                CoordinatorLogging.LogError("Could open webpage fro the Device Management screen", new Exception(exStr));
                MessageBox.Show(exStr, "Couldn't find Internet Explorer");
                return;
            }
            var info = new ProcessStartInfo(ieProgram);
            // Only the IP address goes into the URL, so the page opens on the default HTTP port
            // whatever the row's port is.
            info.Arguments = string.Format("http://{0}", hi.IpAddress);
            // From Windows Vista onward, major version 6, the browser is started through the open
            // verb, with the user's normal rights.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                info.Verb = "open";
            }
            var process = new Process();
            process.StartInfo = info;
            process.Start();
        }

        /// <summary>
        /// Shows a status text and the wait cursor, with DoEvents so both paint before the blocking
        /// per-row checks, then clears both.
        /// </summary>
        private void FormDeviceManagement_CheckForDefaultCredentials()
        {
            if (NoItemsSelected)
                return;

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.DeviceAccessCheckDefaultPasswords));

            Application.UseWaitCursor = true;
            Application.DoEvents();

            foreach (ListViewItem item in _formDeviceManagement.listViewHardwareDiscovered.SelectedItems)
            {
                CheckForDefaultCredentials(item);
            }
            Builder.FormMain.ShowStatusMessage("");
            Application.UseWaitCursor = false;
        }

        /// <summary>
        /// The row first shows the checking text, then the result replaces it. A driver that throws
        /// NotImplementedException is reported as not supported, and other errors are stored on the
        /// hardware and shown.
        /// </summary>
        private void CheckForDefaultCredentials(ListViewItem lvi)
        {
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return;

            if (!IsCommandSupported(lvi, hi.Capabilities.SupportsCheckingDefaultCredentials, CoordinatorText.GetText(TextId.DeviceAccessChecked)))
                return;

            var driver = GetDriver(hi.Manufacturer);
            if (driver == null)
                throw new Exception("No driver available");

            try
            {
                ShowMessage(lvi, CoordinatorText.GetText(TextId.DeviceAccessChecked));
                if (driver.UsingDefaultCredentials(hi))
                {
                    ShowMessage(lvi, CoordinatorText.GetText(TextId.DeviceAccessDefaultPassword));
                }
                else
                {
                    ShowMessage(lvi, CoordinatorText.GetText(TextId.DeviceAccessNotDefaultPassword));
                }
            }
            catch (NotImplementedException)
            {
                ShowMessageError(lvi, CoordinatorText.GetText(TextId.DeviceAccessCheckNotSupported));
            }
            catch (Exception ex)
            {
                hi.LastException = ex;
                ShowMessageError(lvi, ex.Message);
            }
        }

        private bool NoItemsSelected
        {
            get
            {
                return (_formDeviceManagement.listViewHardwareDiscovered.SelectedItems.Count == 0);
            }
        }

        private int ItemsSelected
        {
            get
            {
                return (_formDeviceManagement.listViewHardwareDiscovered.SelectedItems.Count);
            }
        }

        /// <summary>
        /// Any count other than one shows a message box and returns true. Callers test
        /// NoItemsSelected first, so here it only fires for two or more rows.
        /// </summary>
        private bool MultipleItemsSelected
        {
            get
            {
                if (_formDeviceManagement.listViewHardwareDiscovered.SelectedItems.Count == 1)
                    return false;
                MessageBox.Show("There are multiple items selected. Please select one item." , "Error");
                return true;
            }
        }

        /// <summary>
        /// Returns the HardwareInfo of the first selected row, or null when nothing is selected or
        /// that row's Tag holds something else.
        /// </summary>
        private HardwareInfo FirstItemSelected
        {
            get
            {
                if (NoItemsSelected)
                    return null;
                var lvi = _formDeviceManagement.listViewHardwareDiscovered.SelectedItems[0];
                if (lvi == null)
                    return null;
                return lvi.Tag as HardwareInfo;
            }
        }

        /// <summary>
        /// Writes the not-supported message to the row (found by MAC) when the feature flag is
        /// false, then returns the flag unchanged.
        /// </summary>
        private bool IsCommandSupported(ListViewItem lvi, bool isFeatureSupported, string featureName)
        {
            var hi = lvi.Tag as HardwareInfo;
            if (hi == null)
                return false;

            if (!isFeatureSupported)
            {
                ShowMessageError(hi, CoordinatorText.GetText(TextId.NetworkSettingsChangeNotSupported));
            }
            return isFeatureSupported;
        }

        private Device GetDevice(HardwareInfo hardwareInfo)
        {
            var device = new Device
            {
                Type = GetDeviceType(hardwareInfo.Type),
                Title = string.Format("{0}-{1}", hardwareInfo.Model, hardwareInfo.IpAddress),
                Manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer),
                Model = hardwareInfo.Model,
                Address = hardwareInfo.IpAddress.ToString(),
                Port = hardwareInfo.Port,
                UserName = hardwareInfo.Capabilities.DefaultUsername,
                Password = hardwareInfo.Capabilities.DefaultPassword
            };
            var deviceInfo = new Common.DeviceInfo();
            device.Tag = deviceInfo;
            return device;
        }
    }
}
