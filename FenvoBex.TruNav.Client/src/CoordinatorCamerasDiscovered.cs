/*
 * Runs a modal dialog that discovers network cameras and encoders and lets the user pick some of
 * them to add. A refresh has every registered driver send a probe. Each driver's found-hardware
 * callback filters the result and queues it under lock(this). A two-second UI timer then drains
 * that queue into the list view, skipping hardware already listed by MAC address or already
 * configured in the data store. A five-second timer drops the wait cursor if nothing has been
 * listed by then. The Cameras and Encoders properties build new model objects from the current
 * selection, while a nested comparer and Win32 header messages handle column sorting and its arrow
 * glyph.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;

#endregion

namespace FenvoBex.TruNav.Client
{
    public class CoordinatorCamerasDiscovered : IDisposable
    {
        /// <summary>
        /// Created together with the form in ShowForm. It holds the current and previous sort
        /// column, which both Compare and ShowSortGlyph read.
        /// </summary>
        private ListViewColumnSorter _listViewColumnSorter;
        /// <summary>
        /// The one group every discovered item is placed in; AddGroups puts it into the list view.
        /// </summary>
        private ListViewGroup _listViewGroupLorreria;
        /// <summary>
        /// Drains the display queue every two seconds. Each refresh starts it, and each tick stops
        /// it while the tick runs.
        /// </summary>
        private Timer _timerRefresh;
        /// <summary>
        /// Fallback that clears the wait cursor and shows a help hint when five seconds pass after
        /// a refresh; DisplayItem stops it earlier once the first item is handled.
        /// </summary>
        private Timer _timerRestoreDefaultCursor;

        /// <summary>
        /// One driver per manufacturer. SendProbeMessages probes every entry and Dispose disposes
        /// every entry; the constructor adds a single entry.
        /// </summary>
        private readonly Dictionary<EquipmentManufacturer, Driver> _driversByManufacturer =
            new Dictionary<EquipmentManufacturer, Driver>();

        /// <summary>
        /// Reused by GetSelectedCameras, which clears and refills it on every read of Cameras, so
        /// callers keep getting the same list instance with new contents.
        /// </summary>
        private readonly List<Camera> _cameras = new List<Camera>();
        private readonly List<Encoder> _encoders = new List<Encoder>();
        public Device Device { get { return _device; } set { _device = value; } }
        /// <summary>
        /// Filled by driver callbacks and emptied by DoTick; both change it inside lock(this).
        /// </summary>
        private Queue<KeyValuePair<HardwareInfo, ListViewGroup>> _itemsToDisplay;
        /// <summary>
        /// Each read rebuilds the camera objects from whatever is selected at that moment.
        /// </summary>
        public List<Camera> Cameras { get { return GetSelectedCameras(); } }
        public List<Encoder> Encoders { get { return GetSelectedEncoders(); } }
        private Device _device;
        /// <summary>
        /// Created lazily in ShowForm and then reused, so items listed in one showing of the dialog
        /// are still there the next time.
        /// </summary>
        private FormCamerasDiscovered _formCamerasDiscovered;

        /// <summary>
        /// Only creates and wires the timers and the driver; nothing starts until a refresh calls
        /// DoRefreshList.
        /// </summary>
        public CoordinatorCamerasDiscovered()
        {
            _timerRefresh = new Timer();
            // Two seconds gives 2000 ms.
            _timerRefresh.Interval = (int) TimeSpan.FromSeconds(2).TotalMilliseconds;
            _timerRefresh.Tick += Timer_Tick;
            _timerRestoreDefaultCursor = new Timer();
            _timerRestoreDefaultCursor.Interval = 5000;
            _timerRestoreDefaultCursor.Tick += TimerRestoreDefaultCursor_Tick;
            _itemsToDisplay = new Queue<KeyValuePair<HardwareInfo, ListViewGroup>>();

            // The only driver registered here; its found events all feed the single list group.
            var driver = new Hikvision();
            driver.HardwareFound += Hikvision_DeviceFound;
            _driversByManufacturer.Add(EquipmentManufacturer.Hikvision, driver);

            _listViewGroupLorreria = new ListViewGroup("Lorreria");
        }

        /// <summary>
        /// Fires when a refresh has run five seconds and no item has been handled; DisplayItem
        /// stops this timer as soon as the list gets its first item.
        /// </summary>
        private void TimerRestoreDefaultCursor_Tick(object sender, EventArgs e)
        {
            //Important! Do this before setting cursor. The app hangs forever if this cursor type is still the active cursor type.
            _timerRestoreDefaultCursor.Stop();
            UseWaitCursor = false;
            // Replaces the discovery-started message set by DoRefreshList with the help hint.
            _formCamerasDiscovered.ShowMessage(CoordinatorText.GetText(TextId.RightClickForHelp));
        }

        /// <summary>
        /// Write-only switch that sets the application wait cursor and the message label cursor
        /// together, so the two never disagree.
        /// </summary>
        private bool UseWaitCursor
        {
            set
            {
                Application.UseWaitCursor = value;
                _formCamerasDiscovered.labelMessages.Cursor = value ? Cursors.WaitCursor : Cursors.Default;

                //KLUDGE: Must force the cursor to see any changes
                Cursor.Position = Cursor.Position;
                // DoEvents processes pending window messages so the cursor change shows at once;
                // other queued events, such as timer ticks, can also run inside this setter.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Stopping the timer first keeps a slow drain from overlapping the next tick. The finally
        /// block restarts it whether DoTick succeeds or throws; a failure is logged and rethrown,
        /// wrapped with a localized prefix.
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
                string messagePrefix = CoordinatorText.GetText(TextId.ExceptionClassification);
                CoordinatorLogging.LogError(messagePrefix + " " + ex.Message, ex);
                throw new Exception(messagePrefix + " " + ex.Message, ex);
            }
            finally
            {
                _timerRefresh.Start();
            }
        }

        /// <summary>
        /// The count check outside the lock lets idle ticks return without locking or touching the
        /// list view.
        /// </summary>
        private void DoTick()
        {
            if (_itemsToDisplay.Count == 0)
                return;

            lock (this)
            {
                // BeginUpdate and EndUpdate bracket the whole drain, so a burst of results
                // repaints the list once instead of once per item.
                _formCamerasDiscovered.listViewCamerasDiscovered.BeginUpdate();
                while (_itemsToDisplay.Count > 0)
                {
                    KeyValuePair<HardwareInfo, ListViewGroup> keyValue = _itemsToDisplay.Dequeue();
                    DisplayItem(keyValue.Key, keyValue.Value);
                }
                _formCamerasDiscovered.listViewCamerasDiscovered.EndUpdate();
            }
        }

        /// <summary>
        /// Called once per queued item on the UI thread. The empty-list check runs before the
        /// duplicate filters, so the first queued item ends the wait state and shows the list even
        /// if that item is then skipped as in use.
        /// </summary>
        private void DisplayItem(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            if (_formCamerasDiscovered.listViewCamerasDiscovered.Items.Count == 0)
            {
                _timerRestoreDefaultCursor.Stop();
                UseWaitCursor = false;
                _formCamerasDiscovered.ShowListView = true;
            }

            if (AlreadyDiscovered(hardwareInfo))
                return;

            if (AlreadyInUse(hardwareInfo))
                return;

            // The model fills the first column. The sub-items must follow in the column order MAC,
            // address:port, subnet mask, firmware, serial, because the sorter reads
            // SubItems[ColumnToSort.Index].
            var lvi = new ListViewItem(hardwareInfo.Model, listViewGroup);
            // Hardware whose probe recorded an exception shows red on light gray, and its serial
            // column holds the exception message instead.
            lvi.ForeColor = hardwareInfo.LastException == null ? Color.Black : Color.Red;
            lvi.BackColor = hardwareInfo.LastException == null ? Color.White : Color.LightGray;
            lvi.SubItems.Add(FormattedMacAddress(hardwareInfo.MacAddress));
            lvi.SubItems.Add(string.Format("{0}:{1}", hardwareInfo.IpAddress, hardwareInfo.Port));
            lvi.SubItems.Add(FormattedSubnetMask(hardwareInfo.SubnetMask));
            lvi.SubItems.Add(hardwareInfo.FirmwareVersion);
            // The HardwareInfo kept here is what AlreadyDiscovered, the selection getters and the
            // IP comparer read back.
            lvi.Tag = hardwareInfo;
            string serialNumber = hardwareInfo.LastException == null
                ? hardwareInfo.SerialNumber
                : hardwareInfo.LastException.Message;
            // A null serial, or a null exception message, shows the localized not-available text.
            if (serialNumber == null) serialNumber = CoordinatorText.GetText(TextId.NotAvailable);
            lvi.SubItems.Add(serialNumber);
            _formCamerasDiscovered.listViewCamerasDiscovered.Items.Add(lvi);
        }

        /// <summary>
        /// Stops both timers before disposing them so no further tick runs, then disposes every
        /// registered driver.
        /// </summary>
        public void Dispose()
        {
            _timerRefresh.Stop();
            _timerRefresh.Dispose();
            _timerRestoreDefaultCursor.Stop();
            _timerRestoreDefaultCursor.Dispose();
            foreach (Driver item in _driversByManufacturer.Values)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// Asks Builder.CoordinatorHal whether the current Device accepts this manufacturer and
        /// model; hardware it rejects never reaches the display queue.
        /// </summary>
        private bool DeviceSupports(HardwareInfo hardwareInfo)
        {
            return Builder.CoordinatorHal.DeviceSupportsIpCameraModel(Device, hardwareInfo.Manufacturer,
                                                                       hardwareInfo.Model);
        }

        /// <summary>
        /// Clearing first means repeated calls leave exactly one copy of the group in the list
        /// view.
        /// </summary>
        private void AddGroups()
        {
            if (_formCamerasDiscovered == null)
                return;
            _formCamerasDiscovered.listViewCamerasDiscovered.Groups.Clear();
            _formCamerasDiscovered.listViewCamerasDiscovered.Groups.Add(_listViewGroupLorreria);
        }

        /// <summary>
        /// The form, its handlers, the sorter and the group are created only on the first call and
        /// reused afterwards. The status message shown here is cleared again by the form's Load
        /// handler, and the call blocks in ShowDialog owned by the main form until the dialog
        /// closes.
        /// </summary>
        public DialogResult ShowForm()
        {
            if (_formCamerasDiscovered == null)
            {
                _formCamerasDiscovered = new FormCamerasDiscovered();
                _formCamerasDiscovered.Load += FormDiscoveredCameras_Load;
                _formCamerasDiscovered.toolStripButtonRefreshList.Click += ToolStripButtonRefreshList_Click;
                _formCamerasDiscovered.toolStripButtonShowWebPage.Click += ToolStripButtonShowWebPage_Click;
                _formCamerasDiscovered.ColumnClicked += FormDiscoveredCameras_ColumnClicked;

                _listViewColumnSorter = new ListViewColumnSorter();
                _listViewColumnSorter.FormDiscoveredCameras = _formCamerasDiscovered;
                // The sorter must get the form before it is installed, because its Compare reads
                // the form's IP column header and current sort order.
                _formCamerasDiscovered.listViewCamerasDiscovered.ListViewItemSorter = _listViewColumnSorter;
                AddGroups();
            }

            Builder.FormMain.ShowStatusMessage(CoordinatorText.GetText(TextId.CamerasDiscovering));

            return _formCamerasDiscovered.ShowDialog(Builder.FormMain);
        }

        /// <summary>
        /// Null when nothing is selected or when the selected item's Tag is not a HardwareInfo.
        /// </summary>
        private HardwareInfo FirstItemSelected
        {
            get
            {
                if (_formCamerasDiscovered.listViewCamerasDiscovered.SelectedItems.Count == 0)
                    return null;

                ListViewItem lvi = _formCamerasDiscovered.listViewCamerasDiscovered.SelectedItems[0];
                if (lvi == null)
                    return null;

                return lvi.Tag as HardwareInfo;
            }
        }

        /// <summary>
        /// Clears the status text, starts discovery and sorts by the model column; because
        /// ColumnToSort starts out null, that first sort is ascending.
        /// </summary>
        private void FormDiscoveredCameras_Load(object sender, EventArgs e)
        {
            Builder.FormMain.ShowStatusMessage(string.Empty);
            RefreshList();
            SortColumn(_formCamerasDiscovered.columnHeaderModel);
        }

        private void ToolStripButtonShowWebPage_Click(object sender, EventArgs e)
        {            
            if (_formCamerasDiscovered.listViewCamerasDiscovered.SelectedItems.Count != 1) return;          

            HardwareInfo hardwareInfo = FirstItemSelected;
            if (hardwareInfo == null)
                return;

            if (!hardwareInfo.Capabilities.SupportsWebPage)
            {
                MessageBox.Show(CoordinatorText.GetText(TextId.DeviceDoesNotSupportWebPage));
                return;
            }

            string url = string.Format("http://{0}", hardwareInfo.IpAddress);
            System.Diagnostics.Process.Start(@"C:\Program Files\Internet Explorer\iexplore.exe", url);
        }

        private void ToolStripButtonRefreshList_Click(object sender, EventArgs e)
        {
            RefreshList();
        }

        private void FormDiscoveredCameras_ColumnClicked(ColumnHeader column)
        {
            SortColumn(column);
        }

        /// <summary>
        /// Clicking the sorted column again toggles the direction; clicking another column switches
        /// to it in ascending order. For example, a first click on Model sorts ascending, a second
        /// click sorts descending, and then a click on Serial sorts that column ascending.
        /// </summary>
        private void SortColumn(ColumnHeader column)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (column == _listViewColumnSorter.ColumnToSort)
            {
                // Reverse the current sort direction for this column.
                if (_formCamerasDiscovered.listViewCamerasDiscovered.Sorting == SortOrder.Ascending)
                {
                    _formCamerasDiscovered.listViewCamerasDiscovered.Sorting = SortOrder.Descending;
                }
                else
                {
                    _formCamerasDiscovered.listViewCamerasDiscovered.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column that is to be sorted; default to ascending.
                _listViewColumnSorter.ColumnToSort = column;
                _formCamerasDiscovered.listViewCamerasDiscovered.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            _formCamerasDiscovered.listViewCamerasDiscovered.Sort();
            // ShowSortGlyph runs before LastColumnSorted is updated, so it can still find the
            // previous column and clear its arrow.
            ShowSortGlyph();
            _listViewColumnSorter.LastColumnSorted = column;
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

        /// <summary>
        /// Every result from the registered driver goes into the single list group.
        /// </summary>
        private void Hikvision_DeviceFound(HardwareInfo deviceDescriptor)
        {
            AddDeviceToListViewGroup(deviceDescriptor, _listViewGroupLorreria);           
        }

        private void IqInvision_DeviceFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Panasonic_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }

        private void Sony_HardwareFound(HardwareInfo deviceDescriptor)
        {
        }
        
        private void Mobitix_HardwareFound(HardwareInfo deviceDescriptor)
        {            
        }           

        /// <summary>
        /// Uses the same lock as DoTick, so enqueuing never interleaves with a drain of the queue.
        /// </summary>
        private void AddDeviceToListViewGroup(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            lock (this)
            {
                QueueItemToDisplay(hardwareInfo, listViewGroup);
            }
        }

        /// <summary>
        /// Runs in the driver callback and filters before queuing. Results are dropped when no form
        /// exists yet, when the hardware is neither camera nor encoder, and when Device does not
        /// support the model. The two catch blocks keep a bad result from escaping into the driver.
        /// </summary>
        private void QueueItemToDisplay(HardwareInfo hardwareInfo, ListViewGroup listViewGroup)
        {
            try
            {
                if (_formCamerasDiscovered == null)
                    return;

                // A null result is thrown here and caught by the first catch block below.
                if (hardwareInfo == null)
                    throw new ArgumentNullException("hardwareInfo is null");

                //Encoders are marked as device type video camera
                if (!hardwareInfo.IsVideoCamera && !hardwareInfo.IsVideoEncoder)
                    return;

                if (!DeviceSupports(hardwareInfo))
                    return;

                var keyValue = new KeyValuePair<HardwareInfo, ListViewGroup>(hardwareInfo, listViewGroup);
                _itemsToDisplay.Enqueue(keyValue);
            }
            catch (ArgumentNullException ex)
            {
                string.Format(CoordinatorText.GetText(TextId.ExceptionDiscoveryVendor) + "{1}{1}{2}",
                              listViewGroup.Name, Environment.NewLine, ex);
            }
            catch (Exception ex)
            {
                // Any other failure, such as one from DeviceSupports, is logged with the group
                // name and the result is skipped.
                CoordinatorLogging.LogError(
                    string.Format(CoordinatorText.GetText(TextId.ExceptionDiscoveryVendor), listViewGroup.Name), ex);
            }
        }

        /// <summary>
        /// Linear scan over the listed items that matches on MAC address equality. A listed item
        /// with a null MAC never matches, and neither does an incoming result with a null MAC.
        /// </summary>
        private bool AlreadyDiscovered(HardwareInfo hardwareInfo)
        {
            foreach (var control in _formCamerasDiscovered.listViewCamerasDiscovered.Items)
            {
                var item = control as ListViewItem;
                if (item != null)
                {
                    var hi = item.Tag as HardwareInfo;
                    if (hi != null)
                    {
                        if (hi.MacAddress != null && hi.MacAddress.Equals(hardwareInfo.MacAddress))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The classification picks which configured list to search. Any other classification
        /// counts as in use, so such hardware is never listed.
        /// </summary>
        private bool AlreadyInUse(HardwareInfo hardwareInfo)
        {
            switch (hardwareInfo.Classification)
            {
                case(EquipmentType.VideoEncoder):
                    return AlreadyInUseEncoder(hardwareInfo);

                case (EquipmentType.VideoCameraPanoramic):
                    return AlreadyInUsePanoramicCamera(hardwareInfo);

                case (EquipmentType.VideoCamera):
                    return AlreadyInUseIpCamera(hardwareInfo);

                default:
                    return true;
            }
        }

        /// <summary>
        /// Matches when a configured encoder's address is exactly the IP text. The port is ignored
        /// and the compare is case-sensitive, unlike the camera checks.
        /// </summary>
        private bool AlreadyInUseEncoder(HardwareInfo hardwareInfo)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                foreach (Encoder encoder in device.Encoders)
                {
                    if (encoder.Address == hardwareInfo.IpAddress.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private bool AlreadyInUsePanoramicCamera(HardwareInfo hardwareInfo)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                foreach (CameraPanoramic camera in device.PanoramicCameras)
                {
                    // Stored cameras with no address are skipped and never match.
                    if (!string.IsNullOrEmpty(camera.Address))
                    {
                        string ipAddress = hardwareInfo.IpAddress.ToString();
                        if (string.Compare(camera.Address, ipAddress, true) == 0)
                        {
                            if (hardwareInfo.Manufacturer == EquipmentManufacturer.Hikvision
                                || hardwareInfo.Manufacturer == EquipmentManufacturer.Lorreria)
                            {
                                if (hardwareInfo.Port == 8000 && camera.Port == 80)
                                {
                                    return true;
                                }
                            }

                            if (camera.Port == hardwareInfo.Port)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same address and port rules as the panoramic check, against each device's
        /// regular camera list.
        /// </summary>
        private bool AlreadyInUseIpCamera(HardwareInfo hardwareInfo)
        {
            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                foreach (Camera camera in device.Cameras)
                {
                    if (!string.IsNullOrEmpty(camera.Address))
                    {
                        string ipAddress = hardwareInfo.IpAddress.ToString();
                        if (string.Compare(camera.Address, ipAddress, true) == 0)
                        {
                            if (hardwareInfo.Manufacturer == EquipmentManufacturer.Hikvision
                                || hardwareInfo.Manufacturer == EquipmentManufacturer.Lorreria)
                            {
                                if (hardwareInfo.Port == 8000 && camera.Port == 80)
                                {
                                    return true;
                                }
                            }

                            if (camera.Port == hardwareInfo.Port)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private string FormattedMacAddress(PhysicalAddress macAddress)
        {
            // An empty address and null both show the localized placeholder. Every byte is
            // shown, for example 00-1a-2b-3c-4d-5e.
            if (macAddress == null || macAddress.Equals(PhysicalAddress.None))
            {
                return CoordinatorText.GetText(TextId.MacAddressNull);
            }
            byte[] address = macAddress.GetAddressBytes();
            // BitConverter joins the bytes as uppercase hex with hyphens; lowercasing gives the
            // form shown above.
            return BitConverter.ToString(address).ToLowerInvariant();
        }

        private string FormattedPort(int port)
        {
            if (port == 0)
                return string.Empty;
            return port.ToString();
        }

        /// <summary>
        /// A null mask shows as empty and IPAddress.Any shows the localized label; every other mask
        /// is printed in its usual dotted or colon form.
        /// </summary>
        private string FormattedSubnetMask(IPAddress subnetMask)
        {
            if (subnetMask == null)
                return string.Empty;
            if (subnetMask == IPAddress.Any)
                return CoordinatorText.GetText(TextId.IpAddressAnyLabel);
            return subnetMask.ToString();
        }

        /// <summary>
        /// Only sends the probes; results come back later through each driver's HardwareFound event
        /// and the display queue.
        /// </summary>
        private void SendProbeMessages()
        {
            foreach (Driver item in _driversByManufacturer.Values)
            {
                item.SendProbeMessage();
            }
        }

        /// <summary>
        /// The localized text gets the vendor as argument 0, then two line breaks and the exception
        /// message. The message is both logged and shown in a caution box.
        /// </summary>
        private void HandleDiscoveryException(EquipmentManufacturer vendor, Exception ex)
        {
            string messageException = string.Format(CoordinatorText.GetText(TextId.ExceptionDiscoveryVendor) + "{1}{1}{2}", vendor, Environment.NewLine, ex.Message);
            CoordinatorLogging.LogError(messageException, ex);

            string messageCaution = CoordinatorText.GetText(TextId.CautionFormTitle);
            MessageBox.Show(messageException, messageCaution);
        }

        /// <summary>
        /// Unlike the timer path, a failure here is logged and shown to the user rather than
        /// rethrown.
        /// </summary>
        private void RefreshList()
        {
            try
            {
                DoRefreshList();
            }
            catch (Exception ex)
            {
                string messagePrefix = CoordinatorText.GetText(TextId.ExceptionClassification);
                CoordinatorLogging.LogError(messagePrefix + " " + ex.Message, ex);
                MessageBox.Show(ex.Message, CoordinatorText.GetText(TextId.CautionFormTitle));
            }
        }

        /// <summary>
        /// Both timers start before the probes go out, so even results that arrive at once are
        /// drained and the cursor fallback is armed. The list is not cleared, so earlier results
        /// stay and repeats are dropped by AlreadyDiscovered.
        /// </summary>
        private void DoRefreshList()
        {
            UseWaitCursor = true;
            _timerRefresh.Start();
            _timerRestoreDefaultCursor.Start();
            _formCamerasDiscovered.ShowMessage(CoordinatorText.GetText(TextId.CamerasDiscoveryStarted));
            SendProbeMessages();
        }

        /// <summary>
        /// Takes only selected items whose probe had no exception and that are flagged as video
        /// cameras; encoders are collected separately by GetSelectedEncoders.
        /// </summary>
        private List<Camera> GetSelectedCameras()
        {
            _cameras.Clear();

            foreach (ListViewItem item in _formCamerasDiscovered.listViewCamerasDiscovered.SelectedItems)
            {
                HardwareInfo hardwareInfo = item.Tag as HardwareInfo;
                if (hardwareInfo != null)
                {
                    if (hardwareInfo.LastException == null)
                    {
                        if (hardwareInfo.IsVideoCamera)
                        {
                            Camera camera = GetCamera(hardwareInfo);
                            _cameras.Add(camera);
                        }
                    }
                }
            }
            return _cameras;
        }

        private Camera GetCamera(HardwareInfo hardwareInfo)
        {
            Camera camera;

            if (hardwareInfo.Classification == EquipmentType.VideoCameraPanoramic)
            {
                camera = new CameraView();
                camera.Type = DeviceTypeConverter.GetDisplayText(DeviceType.ViewCamera);
            }
            else
            {
                camera = new Camera();
                camera.Type = hardwareInfo.Type;
            }

            camera.Tag = new CameraInfo();
            camera.Title = string.Format("{0}-{1}", hardwareInfo.Model, hardwareInfo.IpAddress);
            camera.Manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
            camera.Model = hardwareInfo.Model;
            camera.Address = hardwareInfo.IpAddress.ToString();
            camera.Port = hardwareInfo.Port;
            camera.Capabilities.SupportsConfiguration = true;
            camera.IsIpCamera = true;
            camera.IsVisible = true;
            camera.UserName = hardwareInfo.Capabilities.DefaultUsername;
            camera.Password = hardwareInfo.Capabilities.DefaultPassword;
            camera.StreamNumber = 0;
            return camera;
        }

        /// <summary>
        /// Applies the same selection and exception filters as GetSelectedCameras, but keeps video
        /// encoders, and gives each one a new DeviceInfo tag.
        /// </summary>
        private List<Encoder> GetSelectedEncoders()
        {
            _encoders.Clear();

            foreach (ListViewItem item in _formCamerasDiscovered.listViewCamerasDiscovered.SelectedItems)
            {
                HardwareInfo hardwareInfo = item.Tag as HardwareInfo;
                if (hardwareInfo != null)
                {
                    if (hardwareInfo.LastException == null)
                    {
                        if (hardwareInfo.IsVideoEncoder)
                        {
                            Encoder encoder = GetEncoder(hardwareInfo);
                            encoder.Tag = new DeviceInfo();
                            _encoders.Add(encoder);
                        }
                    }
                }
            }
            return _encoders;
        }

        /// <summary>
        /// Configuration get and set are enabled for every encoder; the Sett type also gets
        /// configuration file transfer and firmware upgrade.
        /// </summary>
        private Encoder GetEncoder(HardwareInfo hardwareInfo)
        {
            var encoder = new Encoder();
            encoder.Capabilities.IsEncoder = true;
            encoder.Title = string.Format("{0}-{1}", hardwareInfo.Model, hardwareInfo.IpAddress);
            encoder.Manufacturer = EquipmentManufacturerConverter.GetDisplayText(hardwareInfo.Manufacturer);
            encoder.Model = hardwareInfo.Model;
            encoder.Address = hardwareInfo.IpAddress.ToString();
            encoder.Port = hardwareInfo.Port;
            // The type comes from turning the manufacturer display text back into its enum value.
            encoder.Type = GetEncoderType(encoder.Manufacturer);

            if (encoder.Type == DeviceType.Sett)
            {
                encoder.Capabilities.ConfigurationFileDownload = true;
                encoder.Capabilities.ConfigurationFileUpload = true;
                encoder.Capabilities.FirmwareUpgrade = true;
            }
            encoder.Capabilities.ConfigurationGet = true;
            encoder.Capabilities.ConfigurationSet = true;

            encoder.UserName = hardwareInfo.Capabilities.DefaultUsername;
            encoder.Password = hardwareInfo.Capabilities.DefaultPassword;
            return encoder;
        }

        /// <summary>
        /// Manufacturers that are not mapped below get DeviceType.Unknown.
        /// </summary>
        private DeviceType GetEncoderType(string manufacturer)
        {
            EquipmentManufacturer equipmentManufacturer = EquipmentManufacturerConverter.GetEquipmentManufacturer(manufacturer);
            switch (equipmentManufacturer)
            {
                case EquipmentManufacturer.Lorreria:
                    return DeviceType.Sett;
                case EquipmentManufacturer.Axis:
                    return DeviceType.EncoderAxis;
                case EquipmentManufacturer.ArecontVision:
                    return DeviceType.EncoderArecont;
                case EquipmentManufacturer.Sony:
                    return DeviceType.EncoderSony;
                default:
                    return DeviceType.Unknown;
            }
        }

        #region url

        // Define these constants for use in Win32 API calls:
        // http://msdn.microsoft.com/en-us/library/windows/desktop/bb775226%28v=vs.85%29.aspx
        const int HdiFormat = 0x0004;
        /// <summary>
        /// Header format flags for the up and down sort arrows; the code clears both before setting
        /// one, so a column never shows two arrows.
        /// </summary>
        const int HdfSortUp = 0x0400;
        const int HdfSortDown = 0x0200;

        const int HdmFirst = 0x1200;
        /// <summary>
        /// Get and set item messages, taken as offsets from the header message base.
        /// </summary>
        const int HdmGetItem = (HdmFirst + 11);
        const int HdmSetItem = (HdmFirst + 12);

        // http://msdn.microsoft.com/en-us/library/bb761184%28v=vs.85%29.aspx
        const int LvmFirst = 0x1000;
        /// <summary>
        /// Asks the list view for the handle of its header control.
        /// </summary>
        const int LvmGetHeader = (LvmFirst + 31);

        /// <summary>
        /// Returns the header handle for LvmGetHeader; the other messages go through
        /// SendMessageItem.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        // http://msdn.microsoft.com/en-us/library/bb761046%28v=vs.85%29.aspx
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct HdItem
        {
            /// <summary>
            /// The fields must stay in this order and these types so the native control reads and
            /// writes the struct correctly.
            /// </summary>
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
        };

        // http://msdn.microsoft.com/en-us/library/windows/desktop/bb775247%28v=vs.85%29.aspx
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageItem(IntPtr Handle,
                                                    int msg,
                                                    IntPtr wParam,
                                                    ref HdItem lParam);
        /// <summary>
        /// The mask limits the get and set calls to the fmt field. If the sort column has changed,
        /// the arrow is cleared from the previous column first; then the current column's fmt is
        /// read, both arrow bits are removed and one is set. For example, ascending gives fmt
        /// &amp;= ~0x0600 and then fmt |= 0x0400.
        /// </summary>
        private void ShowSortGlyph()
        {
            // Get the header from the ListView Control
            IntPtr columnHeader = SendMessage(_formCamerasDiscovered.listViewCamerasDiscovered.Handle, LvmGetHeader, IntPtr.Zero, IntPtr.Zero);

            // Populate the HdItem Win32 structure
            HdItem columnHeaderItem = new HdItem();
            columnHeaderItem.mask = HdiFormat;

            // Skipped on the first sort, when there is no previous column, and when the same
            // column is clicked again.
            if (null != _listViewColumnSorter.LastColumnSorted && _listViewColumnSorter.LastColumnSorted != _listViewColumnSorter.ColumnToSort)
            {
                // Remove the sorting glpyh from the last column sorted
                IntPtr lastColumnSortedIndex = new IntPtr(_listViewColumnSorter.LastColumnSorted.Index);

                // Update the HdItem structure with the current values
                SendMessageItem(columnHeader, HdmGetItem, lastColumnSortedIndex, ref columnHeaderItem);

                // Remove the sorting glpyhs
                columnHeaderItem.fmt &= ~(HdfSortUp | HdfSortDown);

                // Set the HdItem
                SendMessageItem(columnHeader, HdmSetItem, lastColumnSortedIndex, ref columnHeaderItem);
            }

            // Add the sorting glyph to the column
            IntPtr columnIndex = new IntPtr(_listViewColumnSorter.ColumnToSort.Index);

            // Update the HdItem structure with the current values
            SendMessageItem(columnHeader, HdmGetItem, columnIndex, ref columnHeaderItem);

            // Remove the sorting glpyhs
            columnHeaderItem.fmt &= ~(HdfSortUp | HdfSortDown);

            // Determine the sort order
            columnHeaderItem.fmt |= (_formCamerasDiscovered.listViewCamerasDiscovered.Sorting == SortOrder.Ascending) ? HdfSortUp : HdfSortDown;

            // Set the HdItem
            SendMessageItem(columnHeader, HdmSetItem, columnIndex, ref columnHeaderItem);
        }

        #endregion

        /// <summary>
        /// This class is an implementation of the 'IComparer' interface.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            /// <summary>
            /// Class constructor.  Initializes various elements
            /// </summary>
            public ListViewColumnSorter()
            {
                // Initialize the CaseInsensitiveComparer object
                ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            }

            /// <summary>
            /// Cached from the form on the first Compare call, so FormDiscoveredCameras must be set
            /// before any sort.
            /// </summary>
            ColumnHeader _columnIpAddressAndPort;

            /// <summary>
            /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
            /// </summary>
            /// <param name="x">First object to be compared</param>
            /// <param name="y">Second object to be compared</param>
            /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
            public int Compare(object x, object y)
            {
                // The IP column is compared by address bytes and port, and every other column by
                // case-insensitive text. The result is negated for descending order, and
                // SortOrder.None makes all items compare equal.
                if (_columnIpAddressAndPort == null)
                {
                    _columnIpAddressAndPort = FormDiscoveredCameras.columnHeaderIpAddressPort;
                }

                int compareResult = 0;

                var listViewItemX = x as ListViewItem;
                var listViewItemY = y as ListViewItem;

                if (listViewItemX == null || listViewItemY == null)
                {
                    return 0;
                }

                if (FormDiscoveredCameras == null)
                    return 0;

                if (ColumnToSort == null)
                    return 0;

                if (_columnIpAddressAndPort == ColumnToSort)
                {
                    compareResult = CompareIpAddresses(listViewItemX, listViewItemY);
                }
                else
                {
                    // Compare the two items
                    compareResult = ObjectCompare.Compare(
                                                  listViewItemX.SubItems[ColumnToSort.Index].Text,
                                                  listViewItemY.SubItems[ColumnToSort.Index].Text
                                           );
                }

                // Calculate correct return value based on object comparison
                switch (FormDiscoveredCameras.listViewCamerasDiscovered.Sorting)
                {
                    case SortOrder.Ascending:
                        return compareResult;
                    case SortOrder.Descending:
                        return (-compareResult);
                    default:
                        return 0;
                }
            }

            /// <summary>
            /// This method compares two items by the IP address and port of their hardware, and returns:
            /// :> a negative value - when lviX is smaller than lviY
            /// :> zero             - when lviX is equal to lviY
            /// :> positive value   - when lviX is greater then lviY
            /// </summary>
            /// <param name="lviX"></param>
            /// <param name="lviY"></param>
            /// <returns></returns>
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

                IPAddress ipAddressX = hardwareInfoX.IpAddress;
                IPAddress ipAddressY = hardwareInfoY.IpAddress;

                if (ipAddressX == null || ipAddressY == null)
                {
                    return 0;
                }

                // Equal addresses fall back to the port, so :80 sorts before :8000.
                if (ipAddressX.Equals(ipAddressY))
                {
                    return hardwareInfoX.Port.CompareTo(hardwareInfoY.Port);
                }
                return CompareIpAddresses(hardwareInfoX.IpAddress, hardwareInfoY.IpAddress);
            }

            private int CompareIpAddresses(IPAddress addressX, IPAddress addressY)
            {
                var segmentX = addressX.GetAddressBytes();
                var segmentY = addressY.GetAddressBytes();
                if (segmentX.Length > segmentY.Length)
                {
                    return 1;
                }
                if (segmentX.Length < segmentY.Length)
                {
                    return -1;
                }

                for (int iSegment = 0; iSegment < segmentX.Length; iSegment++)
                {
                    if (segmentX[iSegment] != segmentY[iSegment])
                    {
                        return segmentX[iSegment].CompareTo(segmentY[iSegment]);
                    }
                }

                return 0;
            }

            /// <summary>
            /// Gets or sets the column to which to apply the sorting operation.
            /// </summary>
            public ColumnHeader ColumnToSort;

            /// <summary>
            /// The previously sorted column, set by SortColumn after the glyph update;
            /// ShowSortGlyph clears its arrow when the column changes.
            /// </summary>
            public ColumnHeader LastColumnSorted;


            /// <summary>
            /// Gets or sets the CaseInsensitiveComparer object to be used for the comparison.
            /// </summary>
            public System.Collections.CaseInsensitiveComparer ObjectCompare;

            /// <summary>
            /// Set in ShowForm; Compare reads the list's current Sorting and its IP column header
            /// from this form.
            /// </summary>
            public FormCamerasDiscovered FormDiscoveredCameras;
        }
    }
}
