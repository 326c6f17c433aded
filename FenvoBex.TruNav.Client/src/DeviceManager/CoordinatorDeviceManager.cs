/*
 * Keeps a registry of network video devices keyed by MAC address and performs management actions
 * on them through a native SDK, the SADP discovery calls and three driver objects. Discovery
 * results arrive on callbacks: OnDeviceDiscovered for SADP and the HardwareFound handlers for the
 * drivers. Each callback builds a Device, merges it into deviceList under lockObject and announces
 * new entries through DeviceFound. Actions such as IP change, reboot, password change,
 * configuration backup or restore and firmware upload log in through LoginTruVision, call the SDK
 * and record the outcome in Device.Status and StatusMessage. A firmware listing is fetched over
 * HTTP, cached for a day in firmware.json and compared with device firmware versions; firmware
 * downloads run one at a time behind an AutoResetEvent. The constructor initialises the SDK and
 * wires the driver events, so it must run before StartListening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.ComponentModel;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Data;
using System.Data.OleDb;
using System.Web.Script;
using System.Net.NetworkInformation;
using System.Web.Script.Serialization;
using System.Threading.Tasks;

namespace DeviceManager
{
    /// <summary>
    /// Holds the shared device list, the discovery drivers and the background workers; a single
    /// instance is both the target of native and driver callbacks and the entry point the forms
    /// call into.
    /// </summary>
    public class CoordinatorDeviceManager
    {       
        #region Attributes

        /// <summary>
        /// Kept in a field so the delegate handed to SADP_Start_V30 stays referenced for the
        /// manager's lifetime; a delegate passed to native code and then garbage collected would
        /// leave the native side calling into freed memory.
        /// </summary>
        private Sdk.PDEVICE_FIND_CALLBACK _truVisionDeviceCallback;
        private TruPortal _truPortal;
        private Dynacolor _dynaColor;
        private Planet _planet;

        /// <summary>
        /// Keyed by MAC address. SADP entries use the string the SDK reports, the IFS and TruPortal
        /// drivers use Helper.FormattedMacAddress, and manual adds use Helper.FormatMacAddress;
        /// lookups only hit when the caller passes the same form. The add and discovery paths take
        /// lockObject before writing.
        /// </summary>
        private Dictionary<string, Device> deviceList = new Dictionary<string, Device>();
        /// <summary>
        /// At most one worker per device MAC; FirmwareUpload replaces the map entry when the same
        /// device is uploaded again.
        /// </summary>
        private Dictionary<string, BackgroundWorker> firmwareUpgradeWorkers = new Dictionary<string, BackgroundWorker>();
        
        /// <summary>
        /// Set to true when the list or the set of devices awaiting activation changes; this class
        /// only ever sets it to true, so whoever reads it is expected to clear it.
        /// </summary>
        public bool NeedsRefresh = false;
        private object lockObject = new object();
        private string _lastError = string.Empty;
        /// <summary>
        /// Backing value for DeviceHasUpdate; nothing in this class changes it except through that
        /// property.
        /// </summary>
        private int deviceHasUpdate = 0;
        public EventHandler DeviceRefresh;
        /// <summary>
        /// Resource-name prefix resolved lazily by GetResourceFileNameSpace on the first image or
        /// icon request. GetXml reads it without resolving it, so it relies on an image or icon
        /// having been loaded first.
        /// </summary>
        internal string assemblyNameSpace = string.Empty;
        private const string FirmwareServerAddress = "firmware.example";
        /// <summary>
        /// Keyed by the device-type folder name taken from each path in the listing, so only one
        /// firmware entry per type can be held; CreateListing fills it and IsFirmwareUpToDate and
        /// QueueDownload read it.
        /// </summary>
        private Dictionary<string, Firmware> FirmwareListing = new Dictionary<string, Firmware>();
        /// <summary>
        /// Set of MAC addresses that SADP reported as not activated, each mapped to 1; its size is
        /// exposed through DeviceNeedingActivation. Callers lock on the dictionary itself, not on
        /// lockObject.
        /// </summary>
        private Dictionary<string, int> DeviceNotActivated = new Dictionary<string, int>();
        /// <summary>
        /// Pending downloads keyed by Firmware.DeviceType, so devices that share a firmware family
        /// produce a single download.
        /// </summary>
        public Dictionary<string, DownloadInfo> Downloads = new Dictionary<string, DownloadInfo>();
        /// <summary>
        /// Starts unsignalled. It is set when a WebClient download finishes or at once when the
        /// file already exists, and StartDownload waits on it after each file so downloads run
        /// strictly one after another.
        /// </summary>
        private AutoResetEvent downloadWaitOne = new AutoResetEvent(false);
        /// <summary>
        /// Last outcome of GetListingFromCloud: true after a successful fetch, false after any
        /// exception.
        /// </summary>
        private bool _isCloudOnline = false;
        /// <summary>
        /// Remembered from the last DeviceUploadIpCameraInfo call and read later by both worker
        /// completion handlers, so a second call before the first worker finishes changes what the
        /// first completion does.
        /// </summary>
        private bool _addDeviceToNavigatorTree = false;

        /// <summary>
        /// Created on first use by DeviceUploadIpCameraInfo and reused; a call made while it is
        /// busy starts no new work.
        /// </summary>
        private BackgroundWorker workerConfig;
        /// <summary>
        /// Created on first use by UploadCameraDetails and reused; a call made while it is busy
        /// throws instead of queueing.
        /// </summary>
        private BackgroundWorker cameraWorker;

        #endregion

        #region Constructor

        public CoordinatorDeviceManager()
        {
            // The callback delegate is built before NET_DVR_Init so it exists by the time
            // StartListening registers it with SADP.
            _truVisionDeviceCallback = new Sdk.PDEVICE_FIND_CALLBACK(OnDeviceDiscovered);
            // SDK initialisation must come before any NET_DVR_Login_V30 call made by
            // LoginTruVision.
            Sdk.NET_DVR_Init();

            _truPortal = new TruPortal();
            // Each driver reports what it finds through HardwareFound; the handler turns the
            // HardwareInfo into a Device and merges it into deviceList.
            _truPortal.HardwareFound += new Driver.HardwareInfoHandler(TruPortal_HardwareFound);

            _dynaColor = new Dynacolor();
            // Devices found by this driver are typed as Recorder and get no capabilities, so no
            // actions are offered for them.
            _dynaColor.HardwareFound += new Driver.HardwareInfoHandler(DynaColor_HardwareFound);

            _planet = new Planet();
            _planet.HardwareFound += new Driver.HardwareInfoHandler(Ifs_HardwareFound);
            // IP change outcomes from this driver arrive as events rather than return values;
            // DoChangeIpIfs reads the resulting device Status.
            _planet.IpChangeSuccess += new FenvoBex.TruNav.Client.Driver.HardwareInfoMessageHandler(Ifs_IpChangeSuccess);
            _planet.IpChangeFailed += new FenvoBex.TruNav.Client.Driver.HardwareInfoMessageHandler(Ifs_IpChangeFailed);
        }
        #endregion

        #region List Management
        /// <summary>
        /// Merges a device into the list. A device without a MAC only updates an existing entry
        /// with the same IP and port. A new MAC is stored as given. For a known MAC, the incoming
        /// object replaces the stored one but first inherits blank fields and all network, type and
        /// capability fields from it.
        /// </summary>
        public void AddDeviceToList(Device device)
        {
            // Normalising the MAC first makes manually entered addresses match the keys that
            // discovery stored.
            if (!String.IsNullOrEmpty(device.MacAddress))
                device.MacAddress = Helper.FormatMacAddress(device.MacAddress);

            // Others marks a manually added device with no discovered type. Type and model are
            // derived from the serial: for example, a serial starting "TVN22" gives Recorder with
            // model "TVN22" (ParseRecorder keeps five characters), so the serial must be at least
            // five characters long when it starts with TVR or TVN.
            if (device.Type == DeviceType.Others)
            {
                device.Type = this.GetDeivceTypeBySerial(device.SerialNumber);
                device.Model = GetModelFromSerialNumber(device.SerialNumber);

                device.Status = DeviceStatus.None;
                device.ManualAdd = true;
                // Tag holds the address the device is currently reached at; DoChangeIpTruPortal
                // and TestChangeIpTruVision read it, while IPAddress can carry a requested new
                // address.
                device.Tag = device.IPAddress;
                // SetCapabilities reads Type and Model, so it has to run after both have been
                // derived above.
                SetCapabilities(device);
            }

            // The whole lookup, merge and replace runs under lockObject so discovery callbacks
            // cannot interleave with it.
            lock (lockObject)
            {
                // Without a MAC there is no key, so the device is never inserted. Only the
                // user-facing fields are copied onto the matching IP and port entry, and the
                // passed object is then discarded.
                if (string.IsNullOrEmpty(device.MacAddress))
                {
                    var match = this.GetDeviceByIp(device.IPAddress, device.Port);
                    if (match != null)
                    {
                        match.IsInTruNav = device.IsInTruNav;
                        match.Username = device.Username;
                        match.Password = device.Password;
                        match.AssignedTo = device.AssignedTo;
                        match.Title = device.Title;
                    }
                    return;
                }

                if (!this.deviceList.ContainsKey(device.MacAddress))
                {
                    this.deviceList.Add(device.MacAddress, device);
                    return;
                }

                var existing = deviceList[device.MacAddress];

                // Blank values in the incoming record are filled from the stored one, so a partial
                // update such as a firmware task result does not wipe known details.
                if (string.IsNullOrEmpty(device.Firmware))
                    device.Firmware = existing.Firmware;

                if (string.IsNullOrEmpty(device.SerialNumber))
                    device.SerialNumber = existing.SerialNumber;

                if (string.IsNullOrEmpty(device.Gateway))
                    device.Gateway = existing.Gateway;

                if (string.IsNullOrEmpty(device.Subnet))
                    device.Subnet = existing.Subnet;

                // An incoming false never clears the flag. RemoveFromTruNavList can still clear it
                // because it passes the stored object itself, so existing and device are the same
                // instance and both already read false.
                if (existing.IsInTruNav && !device.IsInTruNav)
                    device.IsInTruNav = existing.IsInTruNav;

                if (string.IsNullOrEmpty(device.Title))
                    device.Title = existing.Title;

                if (string.IsNullOrEmpty(device.AssignedTo))
                    device.AssignedTo = existing.AssignedTo;

                // A model already stored wins over the incoming one, even when the incoming one is
                // non-empty.
                if (!string.IsNullOrEmpty(existing.Model))
                    device.Model = existing.Model;

                // These fields are always taken from the stored entry, whatever the incoming
                // record carries, because callers such as the TruPortal worker or a firmware task
                // do not fill them reliably.
                device.Type = existing.Type;
                device.HttpPort = existing.HttpPort;
                device.IPV6Address = existing.IPV6Address;
                device.IPV6Gateway = existing.IPV6Gateway;
                device.IPV6MaskLen = existing.IPV6MaskLen;
                device.Capabilities = existing.Capabilities;
                device.XmlReset = existing.XmlReset;
                device.HttpPort = existing.HttpPort;
                device.Activated = existing.Activated;
                device.HasDhcp = existing.HasDhcp;
                device.Tag = existing.Tag;
                device.XmlReset = existing.XmlReset;
                device.UseSSL = existing.UseSSL;

                // The incoming object becomes the stored instance, so references held elsewhere to
                // the old instance no longer reflect the list.
                deviceList[device.MacAddress] = device;                
            }
        }

        /// <summary>
        /// Linear scan comparing the IP case-insensitively plus an exact port match; returns the
        /// first match or null. AddDeviceToList calls it while holding lockObject.
        /// </summary>
        private Device GetDeviceByIp(string ip, int port)
        {
            foreach (Device device in this.deviceList.Values)
            {
                if (device.IPAddress.Equals(ip, StringComparison.InvariantCultureIgnoreCase) && device.Port == port)
                    return device;
            }
            return null;
        }

        /// <summary>
        /// The key must already be in stored form; nothing is normalised here. The discovery form
        /// refreshes only when it is visible and something was actually removed.
        /// </summary>
        public void RemoveDeviceFromList(string macOrSerial)
        {            
            if (this.deviceList.ContainsKey(macOrSerial))
            {
                deviceList.Remove(macOrSerial);
                if (Builder.FormDeviceDiscovery.Visible)
                    Builder.FormDeviceDiscovery.UpdateListTruNav();
            }
        }

        /// <summary>
        /// Normalises the MAC, then clears the flag and title on the stored object and feeds that
        /// object back through AddDeviceToList. Because incoming and stored are the same instance,
        /// the merge keeps the cleared values.
        /// </summary>
        public void RemoveFromTruNavList(string mac)
        {
            mac = Helper.FormatMacAddress(mac);
            if (this.deviceList.ContainsKey(mac))
            {
                Device device = deviceList[mac];
                device.IsInTruNav = false;
                device.Title = string.Empty;
                this.AddDeviceToList(device);
                if (Builder.FormDeviceDiscovery.Visible)
                    Builder.FormDeviceDiscovery.UpdateListTruNav();
            }
        }

        /// <summary>
        /// Edits the first entry matching IP and port in place without going through
        /// AddDeviceToList. The visible form is refreshed whether or not a match was found.
        /// </summary>
        public void RemoveFromTruNavList(string ip, int port)
        {
            foreach (Device device in this.deviceList.Values)
            {
                if (device.IPAddress.Equals(ip, StringComparison.InvariantCultureIgnoreCase) && device.Port == port)
                {
                    device.IsInTruNav = false;
                    device.Title = string.Empty;
                    break;
                }
            }
            if (Builder.FormDeviceDiscovery.Visible)
                Builder.FormDeviceDiscovery.UpdateListTruNav();
        }

        /// <summary>
        /// Same merge rules as AddDeviceToList; the visible discovery form is refreshed afterwards.
        /// </summary>
        public void AddToTruNavList(Device device)
        {
            this.AddDeviceToList(device);
            if (Builder.FormDeviceDiscovery.Visible)
                Builder.FormDeviceDiscovery.UpdateListTruNav();
        }

        public void ClearDeviceList()
        {
            lock (lockObject)
            {
                deviceList.Clear();
            }
        }

        /// <summary>
        /// Counts MACs recorded in DeviceNotActivated; the set is maintained only by
        /// OnDeviceDiscovered.
        /// </summary>
        public int DeviceNeedingActivation
        {
            get { return this.DeviceNotActivated.Count; }
        }  

        public int DeviceHasUpdate
        {
            get { return deviceHasUpdate; }
            set { deviceHasUpdate = value; }
        }

        /// <summary>
        /// The MAC is looked up using HardwareInfo.MacAddress.ToString(), so the handler only acts
        /// when that text equals the stored key. A message starting with "Password Error" becomes
        /// InvalidCredentials; any other message becomes ErrorIpChange.
        /// </summary>
        private void Ifs_IpChangeFailed(HardwareInfo info, string message)
        {          
            Device device = GetDeviceByMac(info.MacAddress.ToString());
            if (device != null)
            {
                if (message.StartsWith("Password Error"))            
                    device.Status = DeviceStatus.InvalidCredentials;
                else
                    device.Status = DeviceStatus.ErrorIpChange;

                this.FireSetIpFailed(device, message);
            }
        }

        /// <summary>
        /// Sets SuccessIpChange on the stored device; DoChangeIpIfs relies on this status to report
        /// success.
        /// </summary>
        private void Ifs_IpChangeSuccess(HardwareInfo info, string message)
        {
            Device device = GetDeviceByMac(info.MacAddress.ToString());
            if (device != null)
            {
                device.Status = DeviceStatus.SuccessIpChange;
                this.FireSetIpSuccess(device, message);
            }
        }

       
        /// <summary>
        /// Builds a Device from an IFS driver report with fixed defaults (the default user name,
        /// DHCP off, ChangeIp only) and merges it under lockObject. Only a MAC not seen before
        /// raises DeviceFound.
        /// </summary>
        private void Ifs_HardwareFound(HardwareInfo hardwareInfo)
        {
            Device device = new Device();
            device.Model = hardwareInfo.Model;
            device.IPAddress = hardwareInfo.IpAddress.ToString();
            device.MacAddress = Helper.FormattedMacAddress(hardwareInfo.MacAddress);
            device.Gateway = hardwareInfo.Gateway.ToString();
            device.Type = DeviceType.IFS;
            device.Firmware = hardwareInfo.FirmwareVersion;
            // Activated must be true here so the IFS device is never added to DeviceNotActivated.
            device.Activated = true; // set true to avoid activation message
            device.Dhcp = false;
            device.Port = hardwareInfo.Port;
            device.HttpPort = hardwareInfo.Port;
            device.Subnet = hardwareInfo.SubnetMask.ToString();
            device.Tag = device.IPAddress;
            device.Username = "admin";
            device.Capabilities = DeviceCapabilities.ChangeIp;

            lock (lockObject)
            {
                // New entries get an Id of the current count plus one; a known MAC keeps its Id.
                // For example, with three entries a new device gets Id 4. After ClearDeviceList
                // numbering starts again at 1.
                int id = deviceList.Count + 1;
                if (deviceList.ContainsKey(device.MacAddress))
                {
                    id = deviceList[device.MacAddress].Id;
                }

                device.Id = id;

                // A known MAC is replaced outright, dropping any title, credentials or flags held
                // on the old entry, and no event is raised.
                if (deviceList.ContainsKey(device.MacAddress))
                {
                    deviceList[device.MacAddress] = device;
                    return;
                }

                deviceList.Add(device.MacAddress, device);
                this.FireDeviceFound(device, deviceList.Count);
            }
        }

        /// <summary>
        /// Same flow as the IFS handler, but the MAC is stored unformatted and capabilities are
        /// None. IPv6 data is copied from the report.
        /// </summary>
        private void DynaColor_HardwareFound(HardwareInfo hardwareInfo)
        {
            Device device = new Device();
            device.Model = hardwareInfo.Model;
            device.IPAddress = hardwareInfo.IpAddress.ToString();
            device.MacAddress = hardwareInfo.MacAddress.ToString();
            device.Type = DeviceType.Recorder;
            device.Firmware = hardwareInfo.FirmwareVersion;
            device.Activated = true;
            device.Dhcp = false;
            device.Port = hardwareInfo.Port;
            device.HttpPort = hardwareInfo.Port;
            device.Subnet = hardwareInfo.SubnetMask.ToString();
            device.IPV6Address = hardwareInfo.IpAddressV6.ToString();
            device.IPV6Gateway = hardwareInfo.Ipv6Gateway.ToString();
            device.IPV6MaskLen = hardwareInfo.Ipv6SubnetMasklength;
            device.Capabilities = DeviceCapabilities.None;
            device.Tag = device.IPAddress;

            lock (lockObject)
            {
                int id = deviceList.Count + 1;
                if (deviceList.ContainsKey(device.MacAddress))
                {
                    id = deviceList[device.MacAddress].Id;
                }

                device.Id = id;

                if (deviceList.ContainsKey(device.MacAddress))
                {
                    deviceList[device.MacAddress] = device;
                    return;
                }

                deviceList.Add(device.MacAddress, device);
                this.FireDeviceFound(device, deviceList.Count);
            }
        }

        /// <summary>
        /// Builds a Device from a TruPortal report and assigns an Id under the lock, but does not
        /// insert it. Insertion happens in TruportalWorker_RunWorkerCompleted after the gateway has
        /// been read, and that path raises DeviceFound even for a MAC already listed.
        /// </summary>
        private void TruPortal_HardwareFound(HardwareInfo hardwareInfo)
        {
            Device device = new Device();
            device.Model = hardwareInfo.Model;
            device.IPAddress = hardwareInfo.IpAddress.ToString();
            device.MacAddress = Helper.FormattedMacAddress(hardwareInfo.MacAddress);
            device.Type = DeviceType.TruPortal;
            device.Firmware = hardwareInfo.FirmwareVersion;
            device.Activated = true;
            device.Dhcp = false;
            device.Port = hardwareInfo.Port;
            device.HttpPort = hardwareInfo.Port;
            // Port 443 is the standard HTTPS port, so a device answering there is flagged for SSL.
            if (hardwareInfo.Port == 443)
                device.UseSSL = true;
            device.Subnet = hardwareInfo.SubnetMask.ToString();
            device.IPV6Address = hardwareInfo.IpAddressV6.ToString();
            device.IPV6Gateway = hardwareInfo.Ipv6Gateway.ToString();
            device.IPV6MaskLen = hardwareInfo.Ipv6SubnetMasklength;
            device.Capabilities = DeviceCapabilities.ChangeIp;
            device.Tag = device.IPAddress;
            device.Username = "admin";
            device.SerialNumber = hardwareInfo.SerialNumber;

            lock (lockObject)
            {
                int id = deviceList.Count + 1;
                if (deviceList.ContainsKey(device.MacAddress))
                {
                    id = deviceList[device.MacAddress].Id;
                }

                device.Id = id;

            }

            // The gateway comes from a web service call, so it is fetched on a background worker
            // rather than on the discovery callback thread.
            this.TruportalUpdateGateway(device);
           
        }

        /// <summary>
        /// A fresh worker is created for each report, so several TruPortal devices can be queried
        /// in parallel.
        /// </summary>
        private void TruportalUpdateGateway(Device device)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(TruportalWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TruportalWorker_RunWorkerCompleted);
            worker.RunWorkerAsync(device);
        }

        /// <summary>
        /// Any failure of the gateway request is logged and swallowed; finally still returns the
        /// device, so it is listed even when the gateway is unknown.
        /// </summary>
        private void TruportalWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Device device = e.Argument as Device;
            try
            {
                device.Gateway = TruportalWebService.NetworkSettingsGatewayGet(device);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                e.Result = device;
            }
        }

        /// <summary>
        /// Runs once the gateway lookup finishes and merges the device with AddDeviceToList. The
        /// count passed to DeviceFound is read after the merge, without the lock.
        /// </summary>
        private void TruportalWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Device device = e.Result as Device;
            if (device == null) return;
                        
            this.AddDeviceToList(device);
            
            this.FireDeviceFound(device, deviceList.Count);
        }

        /// <summary>
        /// Returns a new list copied from the dictionary, so callers can iterate it while discovery
        /// keeps changing deviceList; the copy is not taken under lockObject.
        /// </summary>
        public List<Device> Devices
        {
            get
            {
                return this.deviceList.Values.ToList();
            }
        }

        /// <summary>
        /// Exact key lookup; the caller must pass the MAC in stored form. Returns null when the MAC
        /// is unknown.
        /// </summary>
        public Device GetDeviceByMac(string mac)
        {
            if (this.deviceList.ContainsKey(mac))
                return this.deviceList[mac];

            return null;
        }

        /// <summary>
        /// Replaces an entry only when its MAC is already listed and flags NeedsRefresh; unknown
        /// devices are ignored, not added.
        /// </summary>
        public void UpdateDeviceList(Device device)
        {
            if (this.deviceList.ContainsKey(device.MacAddress))
            {
                deviceList[device.MacAddress] = device;
                NeedsRefresh = true;
            }
        }

        #endregion

        #region Manage DS Device Listening

        /// <summary>
        /// Starts SADP with the kept callback, then asks each driver to probe. Any exception is
        /// logged and not rethrown, so a failing driver also skips the probes after it.
        /// </summary>
        public void StartListening()
        {
            try
            {
                CoordinatorLogging.LogInfo("Begin Discovery");
                //Starts SADP service.
                Sdk.SADP_Start_V30(this._truVisionDeviceCallback, 0, IntPtr.Zero);
                this._truPortal.SendProbeMessage();
                this._dynaColor.SendProbeMessage();
                this._planet.SendProbeMessage();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Stops only SADP; the drivers have no stop call here, and replies they deliver later are
        /// still merged.
        /// </summary>
        public void StopListeneing()
        {
            try
            {
                CoordinatorLogging.LogInfo("Stop Discovery");
                Sdk.SADP_Stop();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Clears SADP's current results and sends a new inquiry, then re-probes the drivers. SADP
        /// failures are logged at info level and do not stop the driver probes.
        /// </summary>
        public void SendProbeMessage()
        {
            try
            {
                //Refresh the existing onliner information 
                CoordinatorLogging.LogInfo("Reresh Discovery");
                if (!Sdk.SADP_Clearup())
                {
                    Sdk.SadpError error = this.GetLastErrorSadp();
                    CoordinatorLogging.LogInfo("Sadp Cleanup Error: " + error.ToString());
                }

                if (!Sdk.SADP_SendInquiry())
                {
                    Sdk.SadpError error = this.GetLastErrorSadp();
                    CoordinatorLogging.LogInfo("Sadp Probe Message Error: " + error.ToString());
                }

                this._truPortal.SendProbeMessage();
                this._dynaColor.SendProbeMessage();
                this._planet.SendProbeMessage();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Does nothing unless the device has the Reboot capability. Login and reboot failures map
        /// to InvalidCredentials for credential errors and to ErrorIpChange otherwise, and success
        /// sets SuccessIpChange, so the IP-change statuses also report reboot outcomes.
        /// </summary>
        public void RebootDevice(Device device)
        {
            CoordinatorLogging.LogInfo("Device Reboot: " + device.IPAddress);
            if (device.Capabilities.HasFlag(DeviceCapabilities.Reboot))
            {
                int loginId = this.LoginTruVision(device);
                // LoginTruVision returns a negative id on failure, and the SDK's last error then
                // tells credential errors apart from others.
                if (loginId < 0)
                {
                    Sdk.SdkError error = (Sdk.SdkError)Sdk.NET_DVR_GetLastError();
                    if (error == Sdk.SdkError.Credentials)
                    {
                        device.Status = DeviceStatus.InvalidCredentials;
                        return;
                    }

                    device.Status = DeviceStatus.ErrorIpChange;
                    return;
                }

                if (!Sdk.NET_DVR_RebootDVR(loginId))
                {
                    Sdk.SdkError error = (Sdk.SdkError)Sdk.NET_DVR_GetLastError();
                    if (error == Sdk.SdkError.Credentials)
                    {
                        device.Status = DeviceStatus.InvalidCredentials;
                        return;
                    }

                    device.Status = DeviceStatus.ErrorIpChange;
                    return;
                }
                
                device.Status = DeviceStatus.SuccessIpChange;
            }
        }

        /// <summary>
        /// Dispatches on device type. Camera and Recorder go through SADP, IFS through the driver
        /// and TruPortal through its web service; any other type returns false without acting.
        /// </summary>
        public bool ChangeIpForDevice(Device device)
        {
            CoordinatorLogging.LogInfo("Device Change IP: " + device.IPAddress);
            if (device.Type == DeviceType.Camera || device.Type == DeviceType.Recorder)
            {
                // Activation is attempted first. If it fails the status is set, but the IP write
                // below still runs and its outcome overwrites Status and StatusMessage.
                if (!this.ActivateDevice(device))
                {
                    _lastError = CoordinatorText.GetText((TextId)2008);
                    device.Status = DeviceStatus.ErrorIpChange;
                    device.StatusMessage = _lastError;
                }

                // The requested address is taken from IPAddress, together with Dhcp, while Tag
                // still holds the address the device was found at.
                return this.DoChangeIpTruVision(device, device.IPAddress, device.Dhcp);
            }

            if (device.Type == DeviceType.IFS)
            {
                return this.DoChangeIpIfs(device);
            }

            if (device.Type == DeviceType.TruPortal)
            {
                return this.DoChangeIpTruPortal(device);
            }

            return false;
        }

        /// <summary>
        /// Devices without ChangeIp pass, and TruPortal and IFS pass without contacting the device.
        /// Other devices get their current settings (the Tag address and the discovered HasDhcp)
        /// written back through SADP, so the result reflects whether the device accepts a write
        /// with the stored password.
        /// </summary>
        public bool TestChangeIpForDevice(Device device)
        {
            if (device.Capabilities.HasFlag(DeviceCapabilities.ChangeIp))
            {
                if (device.Type == DeviceType.TruPortal)
                    return true;

                if (device.Type == DeviceType.IFS)
                    return true;

                return this.TestChangeIpTruVision(device);
            }

            return true;
        }

        /// <summary>
        /// IFS devices pass without a check and TruPortal always returns false. Other types pass
        /// only if an SDK login succeeds, and that session is logged out at once.
        /// </summary>
        public bool TestCredentials(Device device)
        {
            if (device.Type == DeviceType.IFS) return true;

            if (device.Type != DeviceType.TruPortal)
            {
                int loginId = this.LoginTruVision(device);
                if (loginId != -1)
                {
                    this.LogoutTruVision(loginId);
                    device.Status = DeviceStatus.LoginSuccess;
                    return true;
                }

                device.Status = DeviceStatus.InvalidCredentials;
            }          
            return false;
        }


        private bool DoChangeIpTruVision(Device device, string ip, bool isDhcp)
        {          
            Sdk.Sadp_DeviceNetworkParam networkInfo = new Sdk.Sadp_DeviceNetworkParam();
            Sdk.Sadp_DeviceNetworkRetryPram param = new Sdk.Sadp_DeviceNetworkRetryPram();
           
            IntPtr paramInfoPtr = IntPtr.Zero;
            IntPtr networkInfoPtr = IntPtr.Zero;

            networkInfo.DhcpEnable = isDhcp ? (byte)1 : (byte)0;
            networkInfo.Ipv4Address = Encoding.ASCII.GetBytes(ip.PadRight(16, '\0'));

            if (!string.IsNullOrEmpty(device.Subnet))
                networkInfo.Ipv4SubnetMask = Encoding.ASCII.GetBytes(device.Subnet.PadRight(16, '\0'));

            if (!string.IsNullOrEmpty(device.Gateway))
                networkInfo.Ipv4Gateway = Encoding.ASCII.GetBytes(device.Gateway.PadRight(16, '\0'));

            if (!string.IsNullOrEmpty(device.IPV6Address))
                networkInfo.Ipv6Address = Encoding.ASCII.GetBytes(device.IPV6Address.PadRight(128, '\0'));

            if (!string.IsNullOrEmpty(device.IPV6Gateway))
            {
                networkInfo.Ipv6Gateway = Encoding.ASCII.GetBytes(device.IPV6Gateway.PadRight(128, '\0'));
                networkInfo.IpV6MaskLen = (byte)device.IPV6MaskLen;
            }

            // The mask length is written whether or not an IPv6 gateway is present.
            networkInfo.IpV6MaskLen = (byte)device.IPV6MaskLen;
            networkInfo.Port = (ushort)device.Port;
            networkInfo.HttpPort = (ushort)device.HttpPort;

            // Both retry fields start at zero before being marshalled.
            param.RetryModifyTime = 0;
            param.SurplusLockTime = 0;

            try
            {
                // The first buffer carries the network settings and the second the retry
                // structure; the length passed to the SDK is the size of the retry structure.
                paramInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(networkInfo));
                networkInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(param));
                int paramLen = Marshal.SizeOf(param);
                Marshal.StructureToPtr(networkInfo, paramInfoPtr, false);
                Marshal.StructureToPtr(param, networkInfoPtr, false);

                // Write network information to device
                 
                if (!Sdk.SADP_ModifyDeviceNetParam_V40(device.MacAddress, device.Password, paramInfoPtr, networkInfoPtr, (uint)paramLen))
                {
                    Sdk.SadpError error = this.GetLastErrorSadp();
                    // A wrong password and a refused request are both reported as
                    // InvalidCredentials; every other SADP error is reported as ErrorIpChange.
                    if (error == Sdk.SadpError.SADP_PASSWORD_ERROR || error == Sdk.SadpError.SADP_DEVICE_DENY)
                    {
                        device.Status = DeviceStatus.InvalidCredentials;
                    }
                    else
                        device.Status = DeviceStatus.ErrorIpChange;
                    
                    // The event carries _lastError as it stood before this call; the status
                    // message built on the next line is not what listeners receive.
                    this.FireSetIpFailed(device, GetErrorMessage());
                    device.StatusMessage = CoordinatorText.GetText((TextId)2003) + " Error Code=" + error.ToString();
                    CoordinatorLogging.LogInfo(device.StatusMessage);
                    return false;
                }
                
                device.Status = DeviceStatus.SuccessIpChange;
                device.StatusMessage = CoordinatorText.GetText((TextId)2002);
                CoordinatorLogging.LogInfo(device.StatusMessage + device.IPAddress);

                // On success the device object replaces the stored entry, so the list now holds
                // the new address and NeedsRefresh is set.
                this.UpdateDeviceList(device);
                return true;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);               
            }
            finally
            {              
                // FreeHGlobal with IntPtr.Zero does nothing, so freeing is harmless when
                // allocation never happened.
                Marshal.FreeHGlobal(paramInfoPtr);
                Marshal.FreeHGlobal(networkInfoPtr);
            }
            return false;
        }

        

        /// <summary>
        /// Reuses the real write path with the device's current address and discovered DHCP state;
        /// a failure here updates Status and raises SetIpFailed like a real change would.
        /// </summary>
        private bool TestChangeIpTruVision(Device device)
        {
            return this.DoChangeIpTruVision(device, device.Tag.ToString(), device.HasDhcp);           
        }

        /// <summary>
        /// The driver reports through IpChangeSuccess and IpChangeFailed, and this method returns
        /// true only if Ifs_IpChangeSuccess has set SuccessIpChange by the time ChangeIpAddress
        /// returns. Exceptions are turned into ErrorIpChange and SetIpFailed.
        /// </summary>
        private bool DoChangeIpIfs(Device device)
        {
            CoordinatorLogging.LogInfo("Ifs Change IP: " + device.IPAddress);
            try
            {               
                this._planet.ChangeIpAddress(device, string.Empty);
                return device.Status == DeviceStatus.SuccessIpChange;                    
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                device.Status = DeviceStatus.ErrorIpChange;
                device.StatusMessage = ex.Message;
                this.FireSetIpFailed(device, ex.Message);
            }

            return false;
        }
        /// <summary>
        /// Sends the device's new settings to the address held in Tag; success is assumed when no
        /// exception is thrown, and any exception becomes ErrorIpChange and SetIpFailed.
        /// </summary>
        private bool DoChangeIpTruPortal(Device device)
        {
            CoordinatorLogging.LogInfo("TruPortal Change IP: " + device.IPAddress);
            try
            {
                TruportalWebService.NetworkSettingsUpdate(device.Tag as string, device);
                device.Status = DeviceStatus.SuccessIpChange;                
                device.StatusMessage = CoordinatorText.GetText((TextId)2002);              
                return true;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                device.StatusMessage = ex.Message;                
                device.Status = DeviceStatus.ErrorIpChange;
                this.FireSetIpFailed(device, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Tests reachability with a TCP connect to device.Port, not ICMP. A host name is first
        /// resolved through ResolveDdnsConnection, which can also replace the port. A timeout, a
        /// refused connection or any other exception returns false.
        /// </summary>
        public bool TestPing(Device device, int timeoutInMs = 5000)
        {
            try
            {
                var client = new TcpClient();
                IPAddress ipaddress = null;

                int port = device.Port;
                string ip = device.IPAddress;

                if (!IPAddress.TryParse(device.IPAddress,out ipaddress))
                {
                    ResolveDdnsConnection(device.IPAddress, device.Port, device.Username, device.Password, out ip, out port);
                }


                // The wait handle bounds the connect by timeoutInMs; with the default, an
                // unreachable host costs up to five seconds.
                var result = client.BeginConnect(ip, port, null, null);
                bool connected = false;
                if (result.AsyncWaitHandle.WaitOne(timeoutInMs, false))
                {
                    client.EndConnect(result);
                    connected = true;
                }
                client.Close();
                return connected;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ICMP echo with a one-second default; a null address returns false, but exceptions thrown
        /// by Ping.Send reach the caller.
        /// </summary>
        public static bool TestPingIcmp(IPAddress address, int timeout = 1000)
        {
            if (address == null) return false;
            Ping pingSender = new Ping();
            PingReply reply = pingSender.Send(address, timeout);
            return reply.Status == IPStatus.Success;
        }

        /// <summary>
        /// Returns whatever was last stored in _lastError by SADP logging, cloud fetch, password
        /// reset or SetErrorMessage.
        /// </summary>
        public string GetErrorMessage()
        {          
            return _lastError;
        }

        public void SetErrorMessage(string value)
        {
            _lastError = value;
        }


        /// <summary>
        /// Casts SADP's raw last-error code to the SadpError enum; the value is only meaningful
        /// right after a failing SADP call.
        /// </summary>
        private Sdk.SadpError GetLastErrorSadp()
        {
            return (Sdk.SadpError)Sdk.SADP_GetLastError();
        }

        private Sdk.SdkError GetLastErrorSdk()
        {
            return (Sdk.SdkError)Sdk.NET_DVR_GetLastError();
        }
        #endregion

        #region Events For Upper Layer 
        /// <summary>
        /// The count argument is the list size at the time of the event.
        /// </summary>
        public delegate void DeviceHandler(Device device, int count);
        public event DeviceHandler DeviceFound;
        /// <summary>
        /// Returns quietly when no handler is attached; handlers run on whichever thread raised the
        /// discovery or worker event.
        /// </summary>
        private void FireDeviceFound(Device device, int count)
        {
            if (this.DeviceFound == null) return;
            this.DeviceFound(device, count);
        }

        public delegate void DeviceMessageHandler(Device device, string message);
        public event DeviceMessageHandler SetIpSuccess;
        private void FireSetIpSuccess(Device device, string message)
        {
            if (this.SetIpSuccess == null) return;
            this.SetIpSuccess(device, message);
        }

        public event DeviceMessageHandler SetIpFailed;
        private void FireSetIpFailed(Device device, string message)
        {
            if (this.SetIpFailed == null) return;

            this.SetIpFailed(device, message);
        }
        #endregion

        #region Firmware Upgrade
        /// <summary>
        /// Raised from both the worker's ProgressChanged path and, on early failures, directly from
        /// the DoWork thread.
        /// </summary>
        public delegate void DeviceFirmwareUpdateProessHandler(FirmwareTask task);
        public event DeviceFirmwareUpdateProessHandler DeviceFirmwareUpdateProgress;
        private void FireDeviceFirmwareUpdateProgress(FirmwareTask task)
        {
            if (this.DeviceFirmwareUpdateProgress == null) return;

            this.DeviceFirmwareUpdateProgress(task);
        }

        public delegate void DeviceFirmwareDownloadProgressHandler(string filePath, int percent);
        public event DeviceFirmwareDownloadProgressHandler FirmwareDownloadProgress;
        private void FireFirmewareDownloadProgress(string filePath, int percent)
        {
            if (this.FirmwareDownloadProgress == null) return;

            this.FirmwareDownloadProgress(filePath, percent);
        }

        public event DeviceFirmwareDownloadProgressHandler FirmwareDownloadComplete;
        /// <summary>
        /// Forwards only the firmware path, so subscribers see the same signature as progress
        /// events.
        /// </summary>
        private void FireFirmewareDownloadComplete(Firmware firmware, int percent)
        {
            if (this.FirmwareDownloadComplete == null) return;

            this.FirmwareDownloadComplete(firmware.Path, percent);
        }

        /// <summary>
        /// DeviceRefresh is a public delegate field rather than an event, so code outside the class
        /// can also invoke or replace it; it is called with null event arguments.
        /// </summary>
        public void FireRefresh()
        {
            if (this.DeviceRefresh == null) return;

            this.DeviceRefresh(this, null);
        }
        #endregion

        

        #region Callback from SDK

        //##################################################################################################################################        
        private void OnDeviceDiscovered(IntPtr SADP_DEVICE_FINO, IntPtr pUserData)
        {
            //Declares struct type variable and initialises it
            Sdk.Sadp_DeviceInfo device = new Sdk.Sadp_DeviceInfo();
            // Callback body for each SADP report. It copies the native record, drops reports with
            // no MAC or IPv4 address or a serial starting "DS", builds a Device, updates
            // activation tracking and merges the device into deviceList. Only previously unseen
            // MACs raise DeviceFound.
            IntPtr ptrDInfo = IntPtr.Zero;
            try
            {
                //Assigns dynamic space for structure pointer
                ptrDInfo = Marshal.AllocHGlobal(Marshal.SizeOf(device));
                // The record is read directly from the pointer SADP supplied; its lifetime belongs
                // to the SDK, so everything needed is copied out before returning.
                device = (Sdk.Sadp_DeviceInfo)Marshal.PtrToStructure(SADP_DEVICE_FINO, typeof(Sdk.Sadp_DeviceInfo));
                // Fixed-size byte fields are decoded as UTF-8 and trailing NULs trimmed; an
                // all-NUL field becomes empty and ends the callback.
                string mac = Encoding.UTF8.GetString(device.MacAddress).Trim('\0');
                if (string.IsNullOrEmpty(mac)) return;
                string ip = Encoding.UTF8.GetString(device.IpV4Address).Trim('\0');
                if (string.IsNullOrEmpty(ip)) return;
                string serial = Encoding.UTF8.GetString(device.SerialNumber).Trim('\0');
                // Serials beginning with "DS" are ignored entirely and never enter the list.
                if (serial.StartsWith("DS")) return;

                Device instance = new Device();
                instance.IPAddress = ip;
                instance.Subnet = Encoding.UTF8.GetString(device.Ipv4Subnet).Trim('\0');
                instance.Gateway = Encoding.UTF8.GetString(device.Ipv4Gateway).Trim('\0');
                instance.MacAddress = Encoding.UTF8.GetString(device.MacAddress).Trim('\0');
                instance.SerialNumber = serial;
                instance.Activated = device.Activated == 0 ? true : false; // For some reason if activated flag is zero then device has been activated.
                instance.Firmware = Encoding.UTF8.GetString(device.SoftwareVersion).Trim('\0');
                // Only 1 counts as enabled; any other value means DHCP is off.
                instance.Dhcp = device.DhcpEnabled == 1 ? true : false;
                // Dhcp is the value ChangeIpForDevice writes, while HasDhcp keeps the discovered
                // state that TestChangeIpTruVision writes back.
                instance.HasDhcp = instance.Dhcp;
                instance.Port = device.Port;
                instance.HttpPort = device.HttpPort;
                // Every "::" is removed, so the unspecified address "::" becomes empty and
                // DoChangeIpTruVision then leaves that IPv6 field unset.
                instance.IPV6Address = Encoding.UTF8.GetString(device.Ipv6Address).Trim('\0').Replace("::", string.Empty);
                instance.IPV6Gateway = Encoding.UTF8.GetString(device.Ipv6Gateway).Trim('\0').Replace("::", string.Empty);
                instance.IPV6MaskLen = device.IpV6MaskLen;
                instance.Type = GetDeivceTypeBySerial(instance.SerialNumber);

                // The model comes from the serial first. Cameras always use ParseModel, and other
                // types fall back to it only when the serial gives no model.
                string model = GetModelFromSerialNumber(instance.SerialNumber);

                if (instance.Type == DeviceType.Camera)
                    model = ParseModel(device.Description, device.SerialNumber);

                if (string.IsNullOrEmpty(model))
                {
                    model = this.ParseModel(device.Description, device.SerialNumber);
                }

                instance.Model = model;
                instance.Tag = instance.IPAddress; // IP Address Tag is required as it sets the current list ip address and also the discovered ipaddress
                                                   // when first finding the device.

                if (instance.Activated)
                {
                    // A device that has become activated leaves the pending set and flags a
                    // refresh; devices not previously pending change nothing.
                    lock (DeviceNotActivated)
                    {
                        if (DeviceNotActivated.ContainsKey(instance.MacAddress))
                        {
                            DeviceNotActivated.Remove(instance.MacAddress);
                            NeedsRefresh = true;
                        }
                    }
                }
                else
                {
                    // keep track of devices needing activation.
                    lock (DeviceNotActivated)
                    {
                        // A device reported unactivated is recorded once and given the default
                        // user name; later reports for the same MAC change nothing here.
                        if (!DeviceNotActivated.ContainsKey(instance.MacAddress))
                        {
                            DeviceNotActivated.Add(instance.MacAddress, 1);
                            instance.Username = "admin";
                            NeedsRefresh = true;
                        }
                    }
                }

                // Capabilities depend on Type and Model, both set above, so this call must stay
                // after them.
                this.SetCapabilities(instance);

                //Mask is 64
                instance.XmlReset = (device.SupportXmlResetPw & 64) != 0 ? true : false;

                // look up to see if the mac address is in the list.
                lock (this.lockObject)
                {
                    // Same Id rule as the driver handlers: the existing Id for a known MAC,
                    // otherwise count plus one.
                    int id = deviceList.Count + 1;
                    if (deviceList.ContainsKey(mac))
                    {
                        id = deviceList[mac].Id;
                    }

                    instance.Id = id;
                    // For a known MAC the user-owned fields (TruNav flag, manual-add flag, title
                    // and assignment) are carried over from the stored entry; credentials are not
                    // carried, and no event is raised.
                    if (deviceList.ContainsKey(mac))
                    {
                        var d = deviceList[mac];
                        instance.IsInTruNav = d.IsInTruNav;
                        instance.ManualAdd = d.ManualAdd;
                        instance.Title = d.Title;
                        instance.AssignedTo = d.AssignedTo;
                        if (!string.IsNullOrEmpty(instance.IPAddress)) // IP address can be cleared when IP address is changing and list is being refreshed.
                            deviceList[mac] = instance;
                        return;
                    }

                    // Only a first sighting is announced, with the list size after the add.
                    this.deviceList.Add(mac, instance);
                    this.FireDeviceFound(instance, deviceList.Count);
                }
            }
            finally
            {
                // Freed in finally so the buffer is released on every early return above.
                Marshal.FreeHGlobal(ptrDInfo);

            }
        }
        #endregion

        #region General
        /// <summary>
        /// Reads SADP's last error; when it is not None, stores it as _lastError and logs a
        /// warning, otherwise leaves _lastError untouched.
        /// </summary>
        private void LogError()
        {
            Sdk.SadpError error = this.GetLastErrorSadp();
            if (error == Sdk.SadpError.None) return;
            _lastError = error.ToString();
            CoordinatorLogging.LogWarning(error.ToString());
        }

        /// <summary>
        /// Logs the SDK's last error only; _lastError is not changed.
        /// </summary>
        private void LogErrorSdk()
        {
            CoordinatorLogging.LogWarning(this.GetLastErrorSdk().ToString());
        }

        /// <summary>
        /// Resolves the resource prefix once, then loads "&lt;prefix&gt;.&lt;imageName&gt;" from
        /// the executing assembly; returns null when no such resource exists.
        /// </summary>
        public Bitmap GetBitMapImage(string imageName)
        {
            // If the prefix lookup finds nothing it stays empty, so resolution is retried on the
            // next image or icon call.
            if (string.IsNullOrEmpty(assemblyNameSpace))
                assemblyNameSpace = this.GetResourceFileNameSpace(imageName);

            string resource = string.Format("{0}.{1}", assemblyNameSpace, imageName);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            {
                if (stream == null)
                    return null;
                return new System.Drawing.Bitmap(stream);
            }
        }     
        
        /// <summary>
        /// Same lookup as GetBitMapImage, producing an Icon; null when the resource is missing.
        /// </summary>
        public Icon GetIcon(string iconName)
        {
            if (string.IsNullOrEmpty(assemblyNameSpace))
                assemblyNameSpace = this.GetResourceFileNameSpace(iconName);
            
            string resource = string.Format("{0}.{1}", assemblyNameSpace, iconName);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            {
                if (stream == null)
                    return null;
                return new System.Drawing.Icon(stream);
            }
        }

        /// <summary>
        /// Maps a DeviceStatus value, passed as an int, to localised text; None and any status
        /// without a case return an empty string.
        /// </summary>
        public string GetMessage(int messageId)
        {
            switch (messageId)
            {
                case (int)DeviceStatus.None:
                    return string.Empty;
                case (int)DeviceStatus.NoActivate:
                    return CoordinatorText.GetText((TextId)2005);

                case (int)DeviceStatus.Activated:
                    return CoordinatorText.GetText((TextId)2004);

                case (int)DeviceStatus.ErrorActivate:
                    return CoordinatorText.GetText((TextId)2006);

                case (int)DeviceStatus.ErrorIpChange:
                    return CoordinatorText.GetText((TextId)2007);

                case (int)DeviceStatus.ErrorReadSystemConfig:
                    return CoordinatorText.GetText((TextId)2003);

                case (int)DeviceStatus.ErrorGetParam:
                    return CoordinatorText.GetText((TextId)2091);

                case (int)DeviceStatus.LoginSuccess:
                    return CoordinatorText.GetText((TextId)2015);

                case (int)DeviceStatus.SuccessIpChange:
                    return CoordinatorText.GetText((TextId)2002);

                case (int)DeviceStatus.UpatedToTruNav:
                    return CoordinatorText.GetText((TextId)1762);

                case (int)DeviceStatus.InvalidCredentials:
                    return CoordinatorText.GetText((TextId)2104);

                case (int)DeviceStatus.UpToDate:
                    return CoordinatorText.GetText((TextId)2012);

                case (int)DeviceStatus.PasswordChanged:
                    return CoordinatorText.GetText((TextId)2162);

                case (int)DeviceStatus.ErrorPasswordChange:
                    return CoordinatorText.GetText((TextId)2163);

                case (int)DeviceStatus.InDatabase:
                    return CoordinatorText.GetText((TextId)2164);
                case (int)DeviceStatus.InvalidFile:
                    return CoordinatorText.GetText((TextId)2168);
                case (int)DeviceStatus.Incomplete:
                    return CoordinatorText.GetText((TextId)2175);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps a status to one of three embedded images. Statuses without a case, such as
        /// ErrorPasswordComplexity and SuccessPasswordChange, fall to the blank image.
        /// </summary>
        public Image GetIcon(int deviceStatus)
        {
            switch (deviceStatus)
            {
                case (int)DeviceStatus.None:
                    return this.GetBitMapImage("blank.png");
                case (int)DeviceStatus.NoActivate:
                    return this.GetBitMapImage("blank.png");
                case (int)DeviceStatus.Activated:
                case (int)DeviceStatus.UpatedToTruNav:
                case (int)DeviceStatus.PasswordChanged:
                case (int)DeviceStatus.SuccessIpChange:
                case (int)DeviceStatus.InDatabase:
                case (int)DeviceStatus.UpToDate:
                    return this.GetBitMapImage("check.png");

                case (int)DeviceStatus.ErrorActivate:
                case (int)DeviceStatus.ErrorReadSystemConfig:
                case (int)DeviceStatus.ErrorIpChange:
                case (int)DeviceStatus.ErrorPasswordChange:
                case (int)DeviceStatus.LoginSuccess:
                case (int)DeviceStatus.ErrorGetParam:
                case (int)DeviceStatus.InvalidCredentials:
                case (int)DeviceStatus.InvalidFile:
                case (int)DeviceStatus.Incomplete:
                    return this.GetBitMapImage("activate-required.png");

                default:
                    return this.GetBitMapImage("blank.png");

            }
        }

        /// <summary>
        /// Loads "&lt;prefix&gt;.Xml.&lt;fileName&gt;" using the prefix as already stored. If the
        /// resource is missing the stream is null and the StreamReader constructor throws.
        /// </summary>
        public string GetXml(string fileName)
        {
            string resource = string.Format("{0}.Xml.{1}", assemblyNameSpace, fileName);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }               
        }

        /// <summary>
        /// Finds the first manifest resource whose second-to-last dot segment equals the file's
        /// base name and returns everything before ".fileName". For example, resource
        /// "App.Images.check.png" (20 characters) with "check.png" (9) gives a 10-character prefix,
        /// "App.Images". Returns empty when nothing matches.
        /// </summary>
        private string GetResourceFileNameSpace(string fileName)
        {
            string ns = string.Empty;
            foreach (string resource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                var tokens = resource.Split('.');
                if (tokens[tokens.Length - 2] == fileName.Split('.')[0])
                {
                    ns = resource.Substring(0, resource.Length - fileName.Length - 1);
                    break;
                }
            }

            return ns;
        }

        /// <summary>
        /// Sets the capability flags from Type and Model. Camera, Recorder, MobileView, Encoder and
        /// Decoder get the full set, IFS gets ChangeIp only, and an Others device whose model
        /// starts with TVK-800 gets the full set without camera-settings upload. TruPortal and
        /// every other Others device keep their existing flags. Model must be non-null for the
        /// types that test it.
        /// </summary>
        private void SetCapabilities(Device device)
        {
            if (
                    device.Type == DeviceType.Camera ||
                    device.Type == DeviceType.Recorder ||
                    device.Type == DeviceType.MobileView ||
                    device.Type == DeviceType.Encoder ||
                    device.Type == DeviceType.Decoder
                )
            {
                device.Capabilities = DeviceCapabilities.ChangeIp | DeviceCapabilities.ChangePassword | DeviceCapabilities.FirmwareUpgrade |
                    DeviceCapabilities.PasswordReset | DeviceCapabilities.ConfigUpload | DeviceCapabilities.Reboot;           
                // Only these model prefixes also accept the IP-camera settings file used by
                // DeviceUploadIpCameraInfo.
                if (device.Model.StartsWith("TVN70") || device.Model.StartsWith("TVN21") || device.Model.StartsWith("TVR45") || device.Model.StartsWith("TVR15") ||
                    device.Model.StartsWith("TVN22") || device.Model.StartsWith("TVN71"))
                {
                    device.Capabilities |= DeviceCapabilities.IpCameraSettingsUpload;
                }
            }
            else if (device.Type == DeviceType.IFS)
            {
                device.Capabilities = DeviceCapabilities.ChangeIp;
            }
            else if (device.Type == DeviceType.Others && device.Model.StartsWith("TVK-800"))
            {
                device.Capabilities = DeviceCapabilities.ChangeIp | DeviceCapabilities.ChangePassword | DeviceCapabilities.FirmwareUpgrade |
                    DeviceCapabilities.PasswordReset | DeviceCapabilities.ConfigUpload | DeviceCapabilities.Reboot;
            }
        }

        /// <summary>
        /// Serials starting TVR or TVN go to ParseRecorder. Any other serial starting TV, or
        /// starting RS and containing a dash, goes to ParseCamera. Everything else gives an empty
        /// model.
        /// </summary>
        public string GetModelFromSerialNumber(string serial)
        {
            if (string.IsNullOrEmpty(serial))
                return string.Empty;

            if (serial.StartsWith("TVR") || serial.StartsWith("TVN"))
                return this.ParseRecorder(serial);
            if (serial.StartsWith("TV") || (serial.StartsWith("RS") && serial.Contains("-")))
                return this.ParseCamera(serial);
            return string.Empty;
        }

        /// <summary>
        /// Keeps the first five characters and appends "HD" if the serial contains HD anywhere; for
        /// example, "TVR45HD..." gives "TVR45HD". The serial must have at least five characters.
        /// </summary>
        private string ParseRecorder(string serial)
        {
            string model = string.Empty;
            if (serial.StartsWith("DVSR"))
                return "DVSRxU";
                         
            model = serial.Substring(0, 5);
            if (serial.Contains("HD"))
                model += "HD";

            return model;
        }

        /// <summary>
        /// RS serials keep seven characters, TVE-16 serials eight, other TVE serials seven, and
        /// everything else eight. For example, "TVE-1610..." gives "TVE-1610" and "TVE-410..."
        /// gives "TVE-410", matching the cases in GetCameraFamily.
        /// </summary>
        private string ParseCamera(string serial)
        {
            string model = string.Empty;
            if (serial.StartsWith("RS"))
                model = serial.Substring(0, 7);
            else if (serial.StartsWith("TVE"))
            {
                if (serial.StartsWith("TVE-16"))
                    model = serial.Substring(0, 8);
                else
                    model = serial.Substring(0, 7);
            }
            else
                model = serial.Substring(0, 8);

            return model;
        }

        public event CoordinatorDeviceManager.DeviceHandler DeviceUpdated;
        /// <summary>
        /// The count argument is ignored and subscribers always receive 0.
        /// </summary>
        public void FireDeviceUpdated(Device d, int count)
        {
            if (this.DeviceUpdated == null) return;
            this.DeviceUpdated(d, 0);
        }
        #endregion

        #region Cloud Firmware Management

        /// <summary>
        /// Reading the property performs a blocking HTTP fetch with a timeout of up to ten seconds
        /// and rewrites firmware.json on success; the value returned is the result of that fetch.
        /// </summary>
        public bool IsClouldOnline
        {
            get
            {
                GetListingFromCloud();
                return _isCloudOnline;
            }
            set { _isCloudOnline = value; }
        }

        /// <summary>
        /// Starts a progress-reporting worker for the task and records it under the device MAC.
        /// Removing an earlier entry for the same MAC only drops it from the map; a worker still
        /// running is not stopped and is no longer seen by IsBusyUploadingFirmware.
        /// </summary>
        public void FirmwareUpload(FirmwareTask task)
        {
            if (firmwareUpgradeWorkers.ContainsKey(task.Device.MacAddress))
                firmwareUpgradeWorkers.Remove(task.Device.MacAddress);

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
            worker.WorkerReportsProgress = true;
            task.StartTime = DateTime.Now;
            firmwareUpgradeWorkers.Add(task.Device.MacAddress, worker);
            worker.RunWorkerAsync(task);
        }

        /// <summary>
        /// True while any recorded worker is still running; an empty map returns false at once.
        /// </summary>
        public bool IsBusyUploadingFirmware
        {
            get
            {
                if (firmwareUpgradeWorkers.Count == 0) return false;
                foreach (BackgroundWorker worker in this.firmwareUpgradeWorkers.Values)
                {
                    if (worker.IsBusy) return true;
                }
                return false;
            }
        }

        public void ClearFirmwareTasks()
        {
            lock (lockObject)
            {
                firmwareUpgradeWorkers.Clear();
            }
        }

        /// <summary>
        /// Only runs cleanup when DoWork set a result. Early exits for login failure or a failed
        /// upgrade start leave Result null and return here. Duration is whole seconds from the
        /// task's last StartTime. The finishing worker already reports not busy, so the main form
        /// is refreshed when this was the last active upload.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FirmwareTask task = e.Result as FirmwareTask;
            if (task == null) return;
            task.EndTime = DateTime.Now;
            task.Duration = (int)task.EndTime.Subtract(task.StartTime).TotalSeconds;
            try
            {
                Sdk.NET_DVR_CloseUpgradeHandle(task.Device.FirmwareUpdateHandle);
                this.LogoutTruVision(task.Device.LoginHandle);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            if (!IsBusyUploadingFirmware)
                Builder.FormMain.RefreshAllStatus();
        }

        /// <summary>
        /// Copies the reported percentage onto the task before forwarding it, so subscribers read
        /// progress from the task itself.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            FirmwareTask task = e.UserState as FirmwareTask;
            task.Progress = e.ProgressPercentage;
            this.FireDeviceFirmwareUpdateProgress(task);
        }

        /// <summary>
        /// Runs one firmware upgrade end to end: log in, start the upload, poll until it leaves
        /// IsUpgrading, reboot, wait for the device to answer again, then read the new version.
        /// Each stage updates task.Status and TaskStatus and reports progress.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            FirmwareTask task = e.Argument as FirmwareTask;
            BackgroundWorker worker = (BackgroundWorker)sender;

            int loginHandle = this.LoginTruVision(task.Device);
            // A device that answers TCP but refuses login is reported with a credential message
            // and has its stored password cleared; an unreachable one gets a different message.
            // This progress event is raised directly on the worker thread.
            if (loginHandle == -1)
            {
                if (TestPing(task.Device))
                {
                    task.Status = CoordinatorText.GetText((TextId)2007);
                    task.Device.Password = string.Empty;
                }
                else
                {
                    task.Status = CoordinatorText.GetText((TextId)582);
                }

                task.TaskStatus = Sdk.FirmwareUpgradeStatus.Failed;
                this.FireDeviceFirmwareUpdateProgress(task);
                return;
            }

            // The login handle is kept on the device so Worker_RunWorkerCompleted can log it out.
            task.Device.LoginHandle = loginHandle;
            Sdk.FirmwareUpgradeStatus status = Sdk.FirmwareUpgradeStatus.IsUpgrading;
            task.Status = GetStatusMessage(status);
            worker.ReportProgress(0, task);

            // This uploads the firmware to the device.
            task.Device.FirmwareUpdateHandle = Sdk.NET_DVR_Upgrade(task.Device.LoginHandle, task.FirmwarePath);
            // A negative handle means the upload never started. The SDK error code is appended to
            // the status text and the method returns without a Result, so no cleanup runs on
            // completion.
            if (task.Device.FirmwareUpdateHandle < 0)
            {
                Sdk.SdkError error = (Sdk.SdkError)Sdk.NET_DVR_GetLastError();
                task.Status = GetStatusMessage(Sdk.FirmwareUpgradeStatus.FailedUpgrading);
                task.Message = error.ToString();
                task.Status += string.Format(" [Error Code = {0}]", error.ToString());
                task.TaskStatus = Sdk.FirmwareUpgradeStatus.FailedUpgrading;
                this.FireDeviceFirmwareUpdateProgress(task);
                return;
            }

            status = (Sdk.FirmwareUpgradeStatus)Sdk.NET_DVR_GetUpgradeState(task.Device.FirmwareUpdateHandle);
            task.Status = GetStatusMessage(status);
            // StartTime is reset so Duration measures the transfer rather than the login.
            task.StartTime = DateTime.Now;
            worker.ReportProgress(0, task);
            int progress = 0;
            // Polls every five seconds and reports each step. A ten-minute upload therefore
            // produces about 120 progress reports, and the loop ends on the first state other than
            // IsUpgrading.
            do
            {
                Thread.Sleep(5000);
                status = (Sdk.FirmwareUpgradeStatus)Sdk.NET_DVR_GetUpgradeState(task.Device.FirmwareUpdateHandle);
                progress = Sdk.NET_DVR_GetUpgradeProgress(task.Device.FirmwareUpdateHandle);
                task.Status = GetStatusMessage(status);
                task.Duration = (int)DateTime.Now.Subtract(task.StartTime).TotalSeconds;
                task.TaskStatus = status;
                worker.ReportProgress(progress, task);
            } while (status == Sdk.FirmwareUpgradeStatus.IsUpgrading);


            // On failure the SDK's last error is appended to the status when there is one;
            // otherwise the task message is emptied. The task is returned so completion closes the
            // handle.
            if (status == Sdk.FirmwareUpgradeStatus.Failed || status == Sdk.FirmwareUpgradeStatus.FailedUpgrading)
            {
                task.Status = GetStatusMessage(status);
                task.TaskStatus = status;
                task.Duration = (int)DateTime.Now.Subtract(task.StartTime).TotalSeconds;

                Sdk.SdkError error = (Sdk.SdkError)Sdk.NET_DVR_GetLastError();

                if (error == Sdk.SdkError.None)
                    task.Message = string.Empty; // Clear the message.
                else
                    task.Status += string.Format(" [Error Code = {0}]", error.ToString());

                worker.ReportProgress(0, task);
                e.Result = task;
                return;
            }

            //Uploaded, Now we reboot the device

            status = Sdk.FirmwareUpgradeStatus.Uploaded;

            task.Status = GetStatusMessage(status);
            task.Duration = (int)DateTime.Now.Subtract(task.StartTime).TotalSeconds;
            task.TaskStatus = Sdk.FirmwareUpgradeStatus.Uploaded;

            // reboot the device here.
            try
            {
                // The reboot result is not checked and any exception is swallowed; the code below
                // proceeds as though the device restarted.
                Sdk.NET_DVR_RebootDVR(task.Device.LoginHandle);
            }
            catch
            {
            }

            status = Sdk.FirmwareUpgradeStatus.Rebooting;
            task.Status = GetStatusMessage(status);
            task.TaskStatus = Sdk.FirmwareUpgradeStatus.Rebooting;
            // Progress jumps to 100 once the upload is complete, even though the device is still
            // restarting.
            worker.ReportProgress(100, task);

            // A fixed grace period before the first reachability check: 90 seconds for TVN70
            // models, 30 seconds otherwise.
            if (task.Device.Model.StartsWith("TVN70"))
                Thread.Sleep(90000);
            else
                Thread.Sleep(30000);
            bool up = false;
            // Pings repeatedly, each attempt taking up to five seconds. If the device is still
            // unreachable after three minutes the task is marked Success anyway and the firmware
            // version is not read.
            task.StartTime = DateTime.Now;
            do
            {
                up = TestPing(task.Device);
                task.EndTime = DateTime.Now;
                if (task.EndTime.Subtract(task.StartTime).TotalMinutes > 3)
                {
                    task.Status = GetStatusMessage(Sdk.FirmwareUpgradeStatus.Success);
                    task.TaskStatus = Sdk.FirmwareUpgradeStatus.Success;
                    e.Result = task;
                    return;
                }
            } while (!up);

            // Logs in again to read the installed version; an empty string comes back if login
            // fails.
            string firmwareVersion = GetFirmwareVersion(task.Device);
            task.Firmware = firmwareVersion;
            task.Device.Firmware = firmwareVersion;

            // Both branches report Success. Only when the new version is at least the listed one
            // is the device merged back into the list with its updated firmware.
            if (IsFirmwareUpToDate(task.Device))
            {
                task.Status = GetStatusMessage(Sdk.FirmwareUpgradeStatus.Success);
                task.TaskStatus = Sdk.FirmwareUpgradeStatus.Success;
                this.AddDeviceToList(task.Device);
            }
            else
            {
                task.Status = GetStatusMessage(Sdk.FirmwareUpgradeStatus.Success);
                task.TaskStatus = Sdk.FirmwareUpgradeStatus.Success;
            }         
            
            task.Update = string.Empty;            
            e.Result = task;
        }

        /// <summary>
        /// Maps each upgrade state to localised text; a state without a case gives an empty string.
        /// </summary>
        private string GetStatusMessage(Sdk.FirmwareUpgradeStatus status)
        {
            switch (status)
            {
                case Sdk.FirmwareUpgradeStatus.Uploaded:
                    return CoordinatorText.GetText((TextId)2088);
                case Sdk.FirmwareUpgradeStatus.Failed:
                    return CoordinatorText.GetText((TextId)2089);
                case Sdk.FirmwareUpgradeStatus.FailedUpgrading:
                    return CoordinatorText.GetText((TextId)2090);
                case Sdk.FirmwareUpgradeStatus.IsUpgrading:
                    return CoordinatorText.GetText((TextId)2094);
                case Sdk.FirmwareUpgradeStatus.NetworkDisconnected:
                    return CoordinatorText.GetText((TextId)2091);
                case Sdk.FirmwareUpgradeStatus.Rebooting:
                    return CoordinatorText.GetText((TextId)2092);
                case Sdk.FirmwareUpgradeStatus.Success:
                    return CoordinatorText.GetText((TextId)2093);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Loads the listing on first use, then checks the device against the first matching entry.
        /// Recorders match when the model starts with the key, and camera-like types when their
        /// camera family equals the key. Versions are compared by major, then minor, then revision;
        /// equal counts as up to date. For example, device V3.4 against listed V3.5 returns false.
        /// No match, no firmware string or no FirmwareUpgrade capability returns true.
        /// </summary>
        public bool IsFirmwareUpToDate(Device device)
        {
            if (this.FirmwareListing.Count == 0)
            {
                string jsonData = this.GetListing();

                this.CreateListing(jsonData);

            }

            foreach (KeyValuePair<string, Firmware> pair in this.FirmwareListing)
            {
                FirmwareInfo deviceFirmware = new FirmwareInfo();
                if (device.Type == DeviceType.Recorder)
                {
                    if (!device.Model.StartsWith(pair.Key)) continue;
                    if (!string.IsNullOrEmpty(device.Firmware) && device.Capabilities.HasFlag(DeviceCapabilities.FirmwareUpgrade))
                    {
                        try
                        {
                            // A device version that cannot be parsed is logged and that listing
                            // entry skipped; the cloud version parsed below is not guarded the
                            // same way.
                            deviceFirmware = this.ParseDeviceFirmware(device.Firmware);
                        }
                        catch (Exception ex)
                        {
                            CoordinatorLogging.LogWarning(ex.Message + device.Firmware);
                            CoordinatorLogging.LogError(ex);
                            continue;
                        }

                        Firmware firmware = pair.Value;
                        FirmwareInfo firmwareCloud = this.ParseDeviceFirmware(firmware.Version);
                        if (firmwareCloud.Major > deviceFirmware.Major) return false;
                        if (deviceFirmware.Major > firmwareCloud.Major) return true;
                        if (firmwareCloud.Minor > deviceFirmware.Minor) return false;
                        if (deviceFirmware.Minor > firmwareCloud.Minor) return true;
                        if (firmwareCloud.Rev > deviceFirmware.Rev) return false;
                        if (deviceFirmware.Rev > firmwareCloud.Rev) return true;
                        return true;
                    }
                }
                else if (device.Type == DeviceType.Camera || device.Type == DeviceType.Encoder || device.Type == DeviceType.Decoder || device.Type == DeviceType.Others)
                {
                    {
                        if (!string.IsNullOrEmpty(device.Firmware) && device.Capabilities.HasFlag(DeviceCapabilities.FirmwareUpgrade))
                        {
                            try
                            {
                                deviceFirmware = this.ParseCameraFirmware(device.Firmware);
                            }
                            catch (Exception ex)
                            {
                                CoordinatorLogging.LogWarning(ex.Message + device.Firmware);
                                CoordinatorLogging.LogError(ex);
                                continue;
                            }

                            // Every listing entry is tried in dictionary order; the first family
                            // match decides the result.
                            if (GetCameraFamily(device.Model).Equals(pair.Key.ToString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                Firmware firmware = pair.Value;
                                FirmwareInfo firmwareCloud = this.ParseCameraFirmware(firmware.Version);
                                if (firmwareCloud.Major > deviceFirmware.Major) return false;
                                if (deviceFirmware.Major > firmwareCloud.Major) return true;
                                if (firmwareCloud.Minor > deviceFirmware.Minor) return false;
                                if (deviceFirmware.Minor > firmwareCloud.Minor) return true;
                                if (firmwareCloud.Rev > deviceFirmware.Rev) return false;
                                if (deviceFirmware.Rev > firmwareCloud.Rev) return true;
                                return true;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Normalises "build" to a dot and "Ver" to "V", then reads major and minor from the first
        /// two dot parts and uses the first character of the third part as the revision. For
        /// example, "V3.4.92 build 170101" becomes "V3.4.92 . 170101", giving major 3, minor 4 and
        /// revision from '9'. A part that does not parse becomes 0 because TryParse zeroes its
        /// output on failure. A version with no dot throws at tokens[1].
        /// </summary>
        private FirmwareInfo ParseDeviceFirmware(string firmware)
        {
            firmware = firmware.Replace("build", ".");
            firmware = firmware.Replace("Ver", "V");

            FirmwareInfo target = new FirmwareInfo();
            string[] tokens = firmware.Split('.');
            string majorString = tokens[0].Replace("V", string.Empty);
            int major = -1;
            int.TryParse(majorString, out major);
            target.Major = major;

            int minor = -1;
            int.TryParse(tokens[1], out minor);
            target.Minor = minor;

            if (tokens.Length >= 3 && !string.IsNullOrEmpty(tokens[2]))
            {
                char firstChar = tokens[2].Substring(0, 1)[0];
                target.Rev = firstChar;
            }
            return target;
        }

        /// <summary>
        /// Versions containing "FP" take the number after FP as the revision, cut at any "build".
        /// For example, "V5.2 FP3 build 170101" splits into "V5" and "2 FP3 build 170101", giving
        /// major 5, minor 2 and, from "FP3", revision 3. With three dot parts the revision is read
        /// from the third part instead. Versions without FP go to ParseDeviceFirmware.
        /// </summary>
        private FirmwareInfo ParseCameraFirmware(string firmware)
        {
            FirmwareInfo target = new FirmwareInfo();
            if (firmware.Contains("FP"))
            {
                string[] tokens = firmware.Split('.');

                int major = -1;
                int.TryParse(tokens[0].Replace("V", string.Empty).Trim(), out major);
                target.Major = major;

                string[] t2 = tokens[1].Split(' ');
                int minor = -1;
                int.TryParse(t2[0].Trim(), out minor);
                target.Minor = minor;

                if (tokens.Length >= 3)
                {
                    string second = tokens[2].Replace("FP", string.Empty).Trim();
                    int index = second.IndexOf("build");
                    string stripped = second;
                    if (index != -1)
                    {
                        stripped = second.Substring(0, index);
                    }

                    int rev = -1;
                    int.TryParse(stripped.Trim(), out rev);
                    target.Rev = rev;
                }
                else
                {
                    string second = t2[1].Replace("FP", string.Empty).Trim();
                    int index = second.IndexOf("build");
                    string stripped = second;
                    if (index != -1)
                    {
                        stripped = second.Substring(0, index);
                    }

                    int rev = -1;
                    int.TryParse(stripped.Trim(), out rev);
                    target.Rev = rev;

                }
            }
            else
            {
                return this.ParseDeviceFirmware(firmware);
            }
            return target;
        }

        /// <summary>
        /// GETs the listing with a ten-second timeout, no redirects and the system proxy. On
        /// success it writes the text to firmware.json and marks the cloud online. Any exception
        /// marks it offline, stores the message in _lastError and returns an empty string.
        /// </summary>
        private string GetListingFromCloud()
        {
            string url = string.Format("http://{0}/FirmwareList", FirmwareServerAddress);
            CoordinatorLogging.LogInfo("Begin GetFirmwareListing: " + url);

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                request.KeepAlive = false;
                request.Timeout = 10000;
                request.PreAuthenticate = false;
                request.AllowAutoRedirect = false;
                request.Accept = "*/*";
                request.Method = "GET";
                request.UserAgent = "TruVisionNavigator";
                request.Proxy = WebRequest.GetSystemWebProxy();
                string data = string.Empty;
                using (var response = request.GetResponse())
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    data = stream.ReadToEnd();
                }

                this.SaveListingToFile(data);

                _isCloudOnline = true;
                return data;
            }
            catch (Exception ex)
            {
                _isCloudOnline = false;
                CoordinatorLogging.LogError(ex);
                _lastError = ex.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Rebuilds the listing from scratch. Returns false only when neither the cache nor the
        /// server supplied any text; text that fails to parse still returns true, with the listing
        /// left empty or partial.
        /// </summary>
        public bool PopulateFirmwareListing()
        {
            this.FirmwareListing.Clear();
            string json = this.GetListing();
            if (string.IsNullOrEmpty(json)) return false;
            this.CreateListing(json);
            return true;
        }

        /// <summary>
        /// Empty text is never written, so a failed fetch cannot blank an existing cache.
        /// </summary>
        private void SaveListingToFile(string jsonText)
        {
            try
            {
                if (string.IsNullOrEmpty(jsonText)) return;
                File.WriteAllText(Path.Combine(CoordinatorLogging.BaseFolder, "firmware.json"), jsonText);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// A cache file older than one day by last-write time triggers a fetch, which rewrites the
        /// file on success. The file is then read either way, so a failed fetch falls back to the
        /// stale copy. With no file, the fetch result is returned directly.
        /// </summary>
        private string GetListing()
        {
            string filePath = Path.Combine(CoordinatorLogging.BaseFolder, "firmware.json");
            string jsonData = string.Empty;
            try
            {
                if (File.Exists(filePath))
                {
                    DateTime modified = File.GetLastWriteTime(filePath);
                    if (DateTime.Now.Subtract(modified).TotalDays >= 1)
                    {
                        jsonData = this.GetListingFromCloud();
                    }
                    jsonData = File.ReadAllText(filePath);
                }
                else
                {
                    jsonData = this.GetListingFromCloud();
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }

            return jsonData;
        }

        /// <summary>
        /// Expects a JSON array of file paths. Each path's parent folder name is taken as the
        /// version and the folder above that as the device-type key. For example,
        /// "Recorders/TVN22/V4.0/fw.dav" gives version "V4.0" under key "TVN22". A repeated key
        /// makes Add throw, which ends the loop with the entries added so far kept.
        /// </summary>
        private void CreateListing(string jsonText)
        {
            if (string.IsNullOrEmpty(jsonText)) return;

            try
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();
                List<string> files = ser.Deserialize<List<string>>(jsonText);
                foreach (string file in files)
                {
                    DirectoryInfo currentDir = Directory.GetParent(new FileInfo(file).FullName);
                    string version = currentDir.Name;
                    string deviceType = Directory.GetParent(currentDir.FullName).Name;
                    Firmware firmware = new Firmware();
                    firmware.DeviceType = deviceType;
                    firmware.Version = version;
                    firmware.Path = file;
                    this.FirmwareListing.Add(deviceType, firmware);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }


            // The raw listing text is logged whether or not it parsed.
            CoordinatorLogging.LogInfo(jsonText);
        }

        /// <summary>
        /// Queues a download for each listing entry that fits the device. Recorders need an exact,
        /// case-insensitive model match here, unlike the prefix match in IsFirmwareUpToDate;
        /// camera-like types match by family. The id is stamped onto the shared Firmware object.
        /// Only the first download per firmware type is kept in Downloads, but every match is added
        /// to the form's task list.
        /// </summary>
        public void QueueDownload(int id, Device device)
        {
            foreach (KeyValuePair<string, Firmware> pair in this.FirmwareListing)
            {
                if (device.Type == DeviceType.Recorder && device.Model.Equals(pair.Key, StringComparison.CurrentCultureIgnoreCase))
                {
                    DownloadInfo dl = new DownloadInfo();
                    dl.Device = device;
                    pair.Value.Id = id;
                    dl.Id = id;
                    dl.Path = pair.Value.Path;
                    dl.Firmware = pair.Value;
                    if (!Downloads.ContainsKey(dl.Firmware.DeviceType))
                        Downloads.Add(dl.Firmware.DeviceType, dl);
                    Builder.FormFirmwareDownload.AddToTaskList(dl);
                }
                else if (device.Type == DeviceType.Camera || device.Type == DeviceType.Encoder || device.Type == DeviceType.Decoder || device.Type == DeviceType.Others)
                {
                    if (this.GetCameraFamily(device.Model).Equals(pair.Key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        DownloadInfo dl = new DownloadInfo();
                        dl.Device = device;
                        pair.Value.Id = id;
                        dl.Id = id;
                        dl.Path = pair.Value.Path;
                        pair.Value.Id = id;
                        dl.Firmware = pair.Value;
                        if (!Downloads.ContainsKey(dl.Firmware.DeviceType))
                            Downloads.Add(dl.Firmware.DeviceType, dl);
                        Builder.FormFirmwareDownload.AddToTaskList(dl);
                    }
                }
            }
        }

        /// <summary>
        /// Downloads each queued file in turn, blocking the calling thread on downloadWaitOne until
        /// that file completes or is found already present. An exception is logged and the loop
        /// moves to the next file.
        /// </summary>
        public void StartDownload()
        {
            foreach (DownloadInfo dl in this.Downloads.Values)
            {
                try
                {
                    dl.Path = DownloadFileAsync(dl);
                    this.downloadWaitOne.WaitOne();
                    Builder.FormFirmwareDownload.AddCompletedItem(dl.Path);
                    CoordinatorLogging.LogInfo("Download Complete: " + dl.Path);
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError(ex);
                    continue;
                }
            }
        }
        
        /// <summary>
        /// Requests the firmware path as the query string of the server's download endpoint and
        /// saves it under GetTargetPath, creating the folder if needed. The target path is passed
        /// as UserState so progress events can name the file. An existing file is not downloaded
        /// again and the wait event is set at once.
        /// </summary>
        private string DownloadFileAsync(DownloadInfo download)
        {           
            CoordinatorLogging.LogInfo("Begin Firmware Download " + download.Path);
            using (WebClient client = new WebClient())
            {
                client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
                client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
                client.Headers[HttpRequestHeader.UserAgent] = "TruVisionNavigator";
                client.Proxy = WebRequest.GetSystemWebProxy();
                FileInfo info = new FileInfo(download.Firmware.Path);
                Uri target = new Uri(string.Format("http://{0}/FirmwareGet?{1}", FirmwareServerAddress, download.Firmware.Path));
                string targetPath = GetTargetPath(download, info);
                DirectoryInfo parent = Directory.GetParent(targetPath);
                if (!Directory.Exists(parent.FullName))
                    Directory.CreateDirectory(parent.FullName);

                if (!File.Exists(targetPath))
                {
                    CoordinatorLogging.LogInfo("Start downloading " + targetPath);
                    client.DownloadFileAsync(target, targetPath, targetPath);
                }
                else
                {
                    this.downloadWaitOne.Set();
                }

                return targetPath;
            }
        }

        /// <summary>
        /// Forwards progress keyed by the target path carried in UserState.
        /// </summary>
        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            string info = (string)e.UserState;
            this.FireFirmewareDownloadProgress(info, e.ProgressPercentage);
        }

        /// <summary>
        /// Sets the wait event whatever the outcome, so an error or cancellation still releases
        /// StartDownload.
        /// </summary>
        void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            this.downloadWaitOne.Set();
        }

        private string GetTargetPath(DownloadInfo download, FileInfo info)
        {
            return string.Format(string.Format("{0}\\Firmware\\{1}\\{2}\\{3}\\{4}",
                CoordinatorLogging.BaseFolder, GetFamily(download.Device), download.Firmware.DeviceType, download.Firmware.Version, info.Name));
            
        }

        /// <summary>
        /// Folder name for each device type; any type not listed gives an empty segment.
        /// </summary>
        private string GetFamily(Device device)
        {
            switch (device.Type)
            {
                case DeviceType.Camera:
                    return "Cameras";
                case DeviceType.IFS:
                    return "Ifs";
                case DeviceType.MobileView:
                    return "MobileView";
                case DeviceType.Recorder:
                    return "Recorders";
                case DeviceType.TruPortal:
                    return "TruPortal";
                case DeviceType.Encoder:
                    return "Encoders";
                case DeviceType.Decoder:
                    return "Decoders";
                case DeviceType.Others:
                    return "Others";
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps a model to the firmware family key used in the listing. Checks run in order and
        /// "TV" is the final catch-all, so specific prefixes must stay above it. For example,
        /// "TVB-5301" falls through to "S" plus generation 3, giving "S3". TVE models need an exact
        /// match, and TVC-M, TVD-M, TVC-N and TVD-N get no family.
        /// </summary>
        public string GetCameraFamily(string model)
        {
            if (model.StartsWith("TVF")) return "360";
            if (model.StartsWith("RS"))
                return string.Format("RS{0}", this.GetGeneration(model));

            if (model.StartsWith("TVW-1120") || model.StartsWith("TVW-3120")) return "RS1";

            if (model.StartsWith("TVE"))
            {
                switch (model)
                {
                    case "TVE-400":
                    case "TVE-800":
                    case "TVE-1600":
                        return "TVE1";
                    case "TVE-110":
                    case "TVE-410":
                    case "TVE-810":
                    case "TVE-1610":
                        return "TVE2";
                    case "TVE-DEC10":
                    case "TVE-DEC11":
                        return model;
                    default:
                        return string.Empty;
                }
            }

            if (model.StartsWith("TVP"))
                return string.Format("TVP-S{0}", this.GetGeneration(model));

            if (model.StartsWith("UVP"))
                return string.Format("UVP-S{0}", this.GetGeneration(model));

            if (model.StartsWith("NetDomeSeries")) return "UVP1";
            if (model.StartsWith("TVA-1101") || model.StartsWith("TVA-3101")) return "S2";
            if (model.StartsWith("TVK-800")) return "TVK800";

            if (model.StartsWith("TVQ-8101") || model.StartsWith("TVB-8101"))
                return "RS2";

            if (model.StartsWith("TVW-1130") || model.StartsWith("TVW-3130"))
                return "180";

            if (model.StartsWith("TVC-M") || model.StartsWith("TVD-M") || model.StartsWith("TVC-N") || model.StartsWith("TVD-N"))
                return string.Empty;
                
            if (model.StartsWith("TV"))
                return "S" + this.GetGeneration(model).ToString();

            return string.Empty;
        }
        /// <summary>
        /// Takes the second character after the first dash as the generation: "TVP-1101" gives '1'.
        /// A model without a dash throws; a non-digit gives 0 because TryParse zeroes its output.
        /// </summary>
        private int GetGeneration(string model)
        {
            string gen = model.Split('-')[1].Substring(1, 1);
            int generation = -1;
            int.TryParse(gen, out generation);
            return generation;
        }

        /// <summary>
        /// Already-activated devices succeed without a call. Otherwise SADP activates by serial
        /// using device.Password as the new password. Success updates the device and the stored
        /// entry; failure stores the SADP error in _lastError.
        /// </summary>
        public bool ActivateDevice(Device device)
        {
            if (device.Activated) return true;
            if (!Sdk.SADP_ActivateDevice(device.SerialNumber, device.Password))
            {
                device.Status = DeviceStatus.ErrorActivate;
                this.LogError();
                return false;
            }

            device.Status = DeviceStatus.Activated;
            device.Activated = true;
            this.UpdateDeviceList(device);

            return true;
        }

        /// <summary>
        /// Asks SADP to reset the password by serial using the supplied key; on failure the SADP
        /// error is stored for GetErrorMessage.
        /// </summary>
        public bool PasswordReset(Device device, string key)
        {
            if (!Sdk.SADP_ResetDefaultPasswdEx(device.SerialNumber, key))
            {
                this.LogError();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pushes a configuration file to the device. When login fails, the message distinguishes a
        /// reachable device (credential problem) from an unreachable one. When the upload fails,
        /// the SDK error is logged, the session is logged out and false is returned.
        /// </summary>
        public bool DeviceRestore(Device device, string configurationFilePath, out string statusMessage)
        {
            int loginId = this.LoginTruVision(device);
            statusMessage = string.Empty;

            if (loginId < 0)
            {
                if (TestPing(device, 5000))
                {
                    statusMessage = CoordinatorText.GetText((TextId)2052);
                }
                else
                    statusMessage = CoordinatorText.GetText((TextId)287);
                return false;
            }

            if (!Sdk.NET_DVR_SetConfigFile(loginId, configurationFilePath))
            {
                Sdk.SdkError error = this.GetLastErrorSdk();
                statusMessage = string.Format(CoordinatorText.GetText((TextId)2127), device.IPAddress);
                CoordinatorLogging.LogInfo(statusMessage + error.ToString());
                this.LogoutTruVision(loginId);
                return false;
            }

            statusMessage = CoordinatorText.GetText((TextId)2053);
            return true;
        }   

        /// <summary>
        /// Downloads the device configuration to a file. The SDK call receives whatever login
        /// returned; a failure is logged from the SDK's last error, and only a valid login id is
        /// logged out.
        /// </summary>
        public void DeviceBackup(Device device, string file)
        {
            int loginId = this.LoginTruVision(device);
            if (!Sdk.NET_DVR_GetConfigFile(loginId, file))
            {
                this.LogErrorSdk();
            }

            if (loginId >= 0)
                this.LogoutTruVision(loginId);
        }

        /// <summary>
        /// Models containing these substrings are reported as not using password encryption for the
        /// IsApi calls; every other model is reported as using it.
        /// </summary>
        public bool UsesPasswordEncryption(Device device)
        {
            if (device.Model.Contains("TVN22") || device.Model.Contains("TVR15") || device.Model.Contains("TVR45") || device.Model.Contains("TVN71"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the device's user table, writes the new password into the matching accounts and
        /// sends the table back. A login failure maps to InvalidCredentials or ErrorPasswordChange.
        /// On success the stored password and list entry are updated and Status becomes
        /// SuccessPasswordChange.
        /// </summary>
        public bool ChangePassword(Device device, string newPassword)
        {
            if (string.IsNullOrEmpty(device.Username))
                device.Username = "admin";

            int loginId = this.LoginTruVision(device);
            if (loginId < 0)
            {
                Sdk.SdkError error = GetLastErrorSdk();
                if (error == Sdk.SdkError.Credentials)
                    device.Status = DeviceStatus.InvalidCredentials;
                else
                    device.Status = DeviceStatus.ErrorPasswordChange;

                return false;
            }

            Sdk.NET_DVR_USER_V40 user = new Sdk.NET_DVR_USER_V40();
            int size = Marshal.SizeOf(typeof(Sdk.NET_DVR_USER_V40));
            // Two unmanaged buffers of the same structure size: one receives the current table and
            // the other carries the edited copy back.
            IntPtr ptr = Marshal.AllocHGlobal(size);
            IntPtr ptr2 = Marshal.AllocHGlobal(size);
            uint bytesReturned = 0;
            try
            {
                if (!Sdk.NET_DVR_GetDVRConfig(loginId, 6187u, 0, ptr, (uint)size, out bytesReturned))
                {
                    Sdk.SdkError serr = GetLastErrorSdk();
                    CoordinatorLogging.LogInfo("Cannot get password for device: " + device.SerialNumber + "[" + serr.ToString() + "]");
                    device.Status = DeviceStatus.ErrorGetParam;
                    return false;
                }
                user = (Sdk.NET_DVR_USER_V40)Marshal.PtrToStructure(ptr, typeof(Sdk.NET_DVR_USER_V40));

                // Replaces the password for the account named in device.Username and also for
                // every named account whose password is empty. The first 16 bytes are cleared
                // before the UTF-8 bytes are copied; a new password longer than the Password array
                // throws and is caught below as ErrorPasswordChange.
                for (int i = 0; i < user.User.Length; i++)
                {
                    string accountName = Encoding.UTF8.GetString(user.User[i].UserName).Trim('\0');
                    string password = Encoding.UTF8.GetString(user.User[i].Password).Trim('\0');
                    if (accountName.Equals(device.Username) || (String.IsNullOrEmpty(password) && !string.IsNullOrEmpty(accountName)))
                    {
                        byte[] newPw = Encoding.UTF8.GetBytes(newPassword);
                        Array.Clear(user.User[i].Password, 0, 16);
                        Array.Copy(newPw, user.User[i].Password, newPw.Length);
                    }
                }

                Marshal.StructureToPtr(user, ptr2, false);
                if (!Sdk.NET_DVR_SetDVRConfig(loginId, 6188u, 0, ptr2, (uint)size))
                {
                    Sdk.SdkError serr = GetLastErrorSdk();
                    // A complexity rejection gets its own status so the user can be told to choose
                    // a stronger password.
                    if (serr == Sdk.SdkError.PasswordComplexityError)
                        device.Status = DeviceStatus.ErrorPasswordComplexity;
                    else
                        device.Status = DeviceStatus.ErrorPasswordChange;

                    CoordinatorLogging.LogInfo("Cannot set password for device: " + device.SerialNumber + "[" + serr.ToString() + "]");
                    return false;
                }
                device.Password = newPassword;
                device.Status = DeviceStatus.SuccessPasswordChange;
                this.UpdateDeviceList(device);

            }
            catch (Exception ex)
            {

                CoordinatorLogging.LogError(ex);
                device.Status = DeviceStatus.ErrorPasswordChange;
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
                Marshal.FreeHGlobal(ptr2);
            }

            return true;
        }
                
        /// <summary>
        /// Returns false for a null device and null when work has been handed to a background
        /// worker; in that case the result reaches the forms through the worker's completion
        /// handler. Non-HD models upload directly. HD models first have analog cameras disabled
        /// over IsApi; if that call returns false the upload runs directly, otherwise the device is
        /// rebooted on workerConfig before the upload.
        /// </summary>
        public bool? DeviceUploadIpCameraInfo(Device device, string file, bool addDeviceToNavigatorTree = false)
        {
            bool encryption = true;
            _addDeviceToNavigatorTree = addDeviceToNavigatorTree;
           
            if (device == null)
                return false;
            encryption = this.UsesPasswordEncryption(device);
            if (device.Model.Contains("HD") == false)
            {
                return this.UploadCameraDetails(device, file, encryption);
            }
            string model = string.Concat(device.Model.Substring(0, 5), "HD");
           
            // The starting channel comes from the two serial characters at positions 5 and 6; for
            // example "08" gives 8.
            int startIp = Convert.ToInt16(device.SerialNumber.Substring(5, 2));
            int cameraCount = GetCameraCount(file);

            bool analogCameraDisabled = IsApi.DisbaleAnalogCameras(device.IPAddress, device.HttpPort, device.Username, device.Password, startIp, cameraCount, encryption);
            if (!analogCameraDisabled)
            {
                return UploadCameraDetails(device, file, encryption);
               
            }
            if (workerConfig == null)
            {
                workerConfig = new BackgroundWorker();
                workerConfig.DoWork += WorkerConfig_DoWork;
                workerConfig.RunWorkerCompleted += WorkerConfig_RunWorkerCompleted;
            }
            // A call made while the reboot worker is busy queues nothing and still returns null.
            if (!workerConfig.IsBusy)
            {
                object[] obj = new object[] { device, encryption, file };
                workerConfig.RunWorkerAsync( obj);
            }
            return null;           
        }
        /// <summary>
        /// Reboots the device, waits 30 seconds, then pings with a ten-second timeout until the
        /// device both answers and returns device info, giving up after ten minutes. isOnline keeps
        /// the last ping result, so a device that answers pings but never returns info is still
        /// uploaded to after the timeout. The reboot and error message go through
        /// Builder.CoordinatorDeviceManager rather than this instance.
        /// </summary>
        void WorkerConfig_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] arguments = e.Argument as object[];
            Device cam = arguments[0] as Device;
            bool encyption = (bool)arguments[1];
            string file = (string)arguments[2];

            Builder.CoordinatorDeviceManager.RebootDevice( cam);
            Builder.CoordinatorDeviceManager.SetErrorMessage("Reboot");
            DateTime now = DateTime.Now;
            bool isOnline = false;
            Thread.Sleep(30 * 1000);
            while (true)
            {
                isOnline = TestPing(cam, 10 * 1000);
                if (isOnline)
                {
                    var deviceInfo = IsApi.GetDeviceInfo(cam.IPAddress, cam.HttpPort, cam.Username, cam.Password, encyption);
                    if (deviceInfo != null)
                        break;
                }
                if ((DateTime.Now.Subtract(now).TotalMinutes > 10))
                    break;
            }
            // If the device never came back, Result stays null and the completion handler returns
            // without updating the forms.
            if (isOnline)
            {
                bool result = UploadIPCamera(cam, file, encyption);
                e.Result = new object[] { cam, result };
            }
        }

        /// <summary>
        /// Announces the device to the recording wizard only on success and when the last
        /// DeviceUploadIpCameraInfo call asked for it; both forms then receive the upload result.
        /// </summary>
        void WorkerConfig_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result == null) return;
            object[] result = e.Result as object[];
            Device thisCam  = result[0] as Device; 
            bool uploadResult = (bool)result[1];
            if (uploadResult && _addDeviceToNavigatorTree)
            {
                Builder.FormRecordingWizard.FireRecorderAdded(thisCam);
            }
            Builder.FormDeviceDiscovery.SetStatusMessageForUploadExcelFile(uploadResult, "");
            Builder.FormRecordingWizard.SetStatusMessageForUploadExcelFile(uploadResult, "");
        }
             
        /// <summary>
        /// Starts the upload on the shared camera worker and returns null, since the result arrives
        /// through CameraWorker_RunWorkerCompleted. A call made while the worker is busy throws.
        /// </summary>
        bool? UploadCameraDetails(Device device, string file,bool IsEncrypt)
        {
            if (cameraWorker == null)
            {
                cameraWorker = new BackgroundWorker();
                cameraWorker.DoWork += CameraWorker_DoWork;
                cameraWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CameraWorker_RunWorkerCompleted);
            }
            else if (cameraWorker.IsBusy)
            {
                throw new Exception("Task is in Progress");
            }
            object[] obj = new object[] { device, file,IsEncrypt };
            
            cameraWorker.RunWorkerAsync(obj);
            return null;
        }
        #region IP CAMERA

        /// <summary>
        /// Synchronous upload used after a reboot. A true return from IsApi.UploadIpcFile ends with
        /// false and no titles written. Otherwise, when the sheet has a title column, titles are
        /// pushed after a ten-second pause; a sheet without one counts as success.
        /// </summary>
        private bool UploadIPCamera(Device device, string file, bool IsEncrypt)
        {
            if (IsApi.UploadIpcFile(device.IPAddress, device.HttpPort, device.Username, device.Password, file, IsEncrypt))
                return false;

            var titleList = LoadData(file);
            if (titleList == null)
                return true;

            Thread.Sleep(10 * 1000);
            foreach (var pair in titleList)
            {
                IsApi.CameraTitleUpdate(device.IPAddress, device.HttpPort, device.Username, device.Password, pair.Value, pair.Key, IsEncrypt);
            }
            return true;
        }

        /// <summary>
        /// DoWork always sets a result array of the device and a flag, so no null check is made
        /// here; handling otherwise matches WorkerConfig_RunWorkerCompleted.
        /// </summary>
        void CameraWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            object[] result = e.Result as object[];
            Device thisCam = result[0] as Device;
            bool uploadResult = (bool)result[1];
            if (uploadResult && _addDeviceToNavigatorTree)
            {
                Builder.FormRecordingWizard.FireRecorderAdded(thisCam);
            }
            Builder.FormDeviceDiscovery.SetStatusMessageForUploadExcelFile(uploadResult, "");
            Builder.FormRecordingWizard.SetStatusMessageForUploadExcelFile(uploadResult, "");
        }

        /// <summary>
        /// Same sequence as UploadIPCamera but run on cameraWorker with a two-second pause before
        /// the titles are sent, and the outcome is returned as the worker result.
        /// </summary>
        void CameraWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool boolResult = false;
            object[] arguments = e.Argument as object[];
            Device device = arguments[0] as Device;
            string file = (string)arguments[1];
            bool IsEncrypt = (bool)arguments[2];

            if (IsApi.UploadIpcFile(device.IPAddress, device.HttpPort, device.Username, device.Password, file, IsEncrypt))
            {
                boolResult = false;
                e.Result = new object[] { device, boolResult };
                return;
            }

            var titleList = LoadData(file);
            if (titleList != null)
            {
                Thread.Sleep(2000);
                foreach (var pair in titleList)
                {
                    IsApi.CameraTitleUpdate(device.IPAddress, device.HttpPort, device.Username, device.Password, pair.Value, pair.Key, IsEncrypt);
                }
                boolResult = true;
            }
            else
            {
                boolResult = true;
            }
            e.Result = new object[]{device,boolResult};
        }
                
        /// <summary>
        /// Builds a channel-to-title map from the sheet. It returns null when there is no F34
        /// column, and the first two rows are skipped. When row 0's F2 contains HD, channels are
        /// numbered from the two digits at positions 5 and 6 plus one: "07" gives 8, then 9 and so
        /// on, and blank rows still advance the counter. Otherwise F1 is parsed as the channel
        /// number. A repeated channel makes Add throw.
        /// </summary>
        private Dictionary<int, string> LoadData(string file)
        {
            DataSet ds = GetDataFromExcel(file);
            if (!ds.Tables[0].Columns.Contains("F34"))
                return null;

            Dictionary<int, string> titleList = new Dictionary<int, string>();
            if (ds.Tables[0].Rows[0]["F2"].ToString().Contains("HD"))
            {
                int startIp = Convert.ToInt32(ds.Tables[0].Rows[0]["F2"].ToString().Substring(5, 2)) + 1;
                for (int row = 2; row < ds.Tables[0].Rows.Count; row++)
                {
                    if (!string.IsNullOrEmpty(ds.Tables[0].Rows[row]["F1"].ToString()))
                    {
                        titleList.Add(startIp, ds.Tables[0].Rows[row]["F34"].ToString());
                    }
                    startIp++;
                }
            }
            else
            {
                for (int row = 2; row < ds.Tables[0].Rows.Count; row++)
                {
                    if (!string.IsNullOrEmpty(ds.Tables[0].Rows[row]["F1"].ToString()))
                    {
                        titleList.Add(Convert.ToInt32(ds.Tables[0].Rows[row]["F1"].ToString()), ds.Tables[0].Rows[row]["F34"].ToString());
                    }
                }
            }
            return titleList;
        }
        /// <summary>
        /// Counts rows with a non-blank F1 and subtracts 2 for the two header rows that LoadData
        /// also skips.
        /// </summary>
        private int GetCameraCount(string file)
        {
            DataSet ds = GetDataFromExcel(file);
            if (ds.Tables[0].Rows.Count < 0)
                return 0;

            return ds.Tables[0].AsEnumerable().Where(result => !string.IsNullOrWhiteSpace(result.Field<string>("F1"))).Count() - 2;
        }
        private DataSet GetDataFromExcel(string file)
        {
            // The first sheet as the Excel provider reads it with no header row and every cell as
            // text: columns F1, F2, ...; read with NPOI, the provider is not there under Mono.
            NPOI.SS.UserModel.ISheet sheet;
            using (FileStream stream = File.OpenRead(file))
            {
                sheet = NPOI.SS.UserModel.WorkbookFactory.Create(stream).GetSheetAt(0);
            }
            DataSet dsWorksheet = new DataSet();
            DataTable table = dsWorksheet.Tables.Add(sheet.SheetName);
            // Column count is the widest row's LastCellNum, which NPOI gives as one past the last
            // cell index. For example, a widest row ending at index 33 gives 34 columns, F1 to
            // F34. A sheet with no rows makes Max throw.
            int columns = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).Max(r => (int)r.LastCellNum);
            for (int column = 1; column <= columns; column++)
            {
                table.Columns.Add("F" + column, typeof(string));
            }
            for (int row = 0; row <= sheet.LastRowNum; row++)
            {
                NPOI.SS.UserModel.IRow cells = sheet.GetRow(row);
                // Missing rows and cells become null values, and present cells use NPOI's text
                // form of the cell.
                table.Rows.Add(Enumerable.Range(0, columns).Select(c => (object)cells?.GetCell(c)?.ToString()).ToArray());
            }
            return dsWorksheet;
        }
        #endregion

        /// <summary>
        /// Logs in with the SDK and returns its user id, which is negative on failure. A host name
        /// is resolved through ResolveDdnsConnection, but device.Port is still used for the login.
        /// Success sets LoginSuccess and credential errors set InvalidCredentials; other failures
        /// leave Status as it was. Exceptions from the DDNS request reach the caller.
        /// </summary>
        private int LoginTruVision(Device device)
        {
            IntPtr lpDeviceInfo = IntPtr.Zero;           
            Sdk.DeviceInfo_V30 deviceInfo = new Sdk.DeviceInfo_V30();
            int result = -1;
            try
            {
                IPAddress ip;
                string ipaddress;
                if (!IPAddress.TryParse(device.IPAddress, out ip))
                {
                    int port;
                    ResolveDdnsConnection(device.IPAddress, device.Port, device.Username, device.Password, out ipaddress, out port);
                }
                else
                    ipaddress = device.IPAddress;

                // The device-info structure is marshalled into a temporary buffer for the SDK to
                // fill, and it is freed afterwards without being read.
                lpDeviceInfo = Marshal.AllocHGlobal(Marshal.SizeOf(deviceInfo));
                Marshal.StructureToPtr(deviceInfo, lpDeviceInfo, false);
                result = Sdk.NET_DVR_Login_V30(ipaddress, device.Port, device.Username, device.Password, lpDeviceInfo);
                if (result < 0)
                {
                    Sdk.SdkError error = GetLastErrorSdk();
                    if (error == Sdk.SdkError.Credentials)
                    {
                        device.Status = DeviceStatus.InvalidCredentials;
                    }
                }
                else
                    device.Status = DeviceStatus.LoginSuccess;
            }
            finally
            {
                Marshal.FreeHGlobal(lpDeviceInfo);
            }
            return result;
        }

        private void LogoutTruVision(int userId)
        {
            Sdk.NET_DVR_Logout_V30(userId);
        }

        /// <summary>
        /// Logs in, reads the device configuration structure and formats its packed version. A
        /// login failure logs the SADP error and returns empty; a failed configuration read throws
        /// after freeing the buffer.
        /// </summary>
        private string GetFirmwareVersion(Device device)
        {
            string result = string.Empty;
            int loginId = LoginTruVision(device);
            if (loginId < 0)
            {
                LogError();
                return string.Empty;
            }

            int size = Marshal.SizeOf(typeof(Sdk.NET_DVR_DEVICECFG_V40));
            IntPtr ptrConfig = IntPtr.Zero;
            Sdk.NET_DVR_DEVICECFG_V40 dvrCfg = new Sdk.NET_DVR_DEVICECFG_V40();
            try
            {
                ptrConfig = Marshal.AllocHGlobal(size);
                uint outBytesReturned;
                if (!Sdk.NET_DVR_GetDVRConfig(loginId, 1100u, 0, ptrConfig, (uint)size, out outBytesReturned))
                {
                    throw new Exception("SDK call failed - Can't get Device Configuration - " + GetErrorMessage());
                }
                dvrCfg = (Sdk.NET_DVR_DEVICECFG_V40)Marshal.PtrToStructure(ptrConfig, typeof(Sdk.NET_DVR_DEVICECFG_V40));
            }
            finally
            {
                Marshal.FreeHGlobal(ptrConfig);
            }
            // The version word packs major in the top byte, minor in the next byte and build in
            // the low 16 bits; the date packs YY, MM and DD as bytes. For example,
            // (3<<24)|(4<<16)|92 with date (17<<16)|(1<<8)|1 gives "V3.4.92 build 170101", the
            // form ParseDeviceFirmware reads.
            result = string.Format("V{0}.{1}.{2} build {3:D2}{4:D2}{5:D2}", dvrCfg.FirmwareVersion >> 24, (dvrCfg.FirmwareVersion >> 16) & 0xFF, dvrCfg.FirmwareVersion & 0xFFFF,
                dvrCfg.FirmwareDateYyMmDd >> 16, (dvrCfg.FirmwareDateYyMmDd >> 8) & 0xFF, dvrCfg.FirmwareDateYyMmDd & 0xFF);
            LogoutTruVision(loginId);

            return result;
        }

        /// <summary>
        /// Classifies a serial by prefix, and order matters: "TVE-DEC" is tested before "TVE", so
        /// "TVE-DEC10..." is a Decoder while "TVE-410..." is an Encoder. A null, empty or unmatched
        /// serial gives Others.
        /// </summary>
        public DeviceType GetDeivceTypeBySerial(string SerialNumber)
        {
            DeviceType result = DeviceType.Others;
            if (string.IsNullOrEmpty(SerialNumber))
                return result;

            if (SerialNumber.StartsWith("TVR") || SerialNumber.StartsWith("TVN") || SerialNumber.StartsWith("DVSR") || SerialNumber.StartsWith("NVEF"))
                return DeviceType.Recorder;

            if (SerialNumber.StartsWith("TVE-DEC"))
                return DeviceType.Decoder;

            if (SerialNumber.StartsWith("TVE"))
                return DeviceType.Encoder;

            if (SerialNumber.StartsWith("TVC") || SerialNumber.StartsWith("TVD") || SerialNumber.StartsWith("TVP") || SerialNumber.StartsWith("TVB") ||
            SerialNumber.StartsWith("TVW") || SerialNumber.StartsWith("TVF") || SerialNumber.StartsWith("TVE") || SerialNumber.StartsWith("UVP") ||
            SerialNumber.StartsWith("TVA") || SerialNumber.StartsWith("TVT") || SerialNumber.StartsWith("TVQ") || SerialNumber.StartsWith("RS"))
                return DeviceType.Camera;

            if (SerialNumber.StartsWith("MVN") || SerialNumber.StartsWith("MVC"))
                return DeviceType.MobileView;

            return result;
        }
        /// <summary>
        /// Uses the device description as the model, falling back to the serial. An empty
        /// description gives the first seven serial characters. A NetDomeSeries description uses
        /// the serial up to its last dash. An unknown or "DS-" description uses the serial up to
        /// its last dash when that dash is past index 3, otherwise the first five characters, with
        /// any DVSR model collapsed to "DVSRxU". For example, "ABCD-123-XYZ" gives "ABCD-123".
        /// </summary>
        private string ParseModel(byte[] modelInfo, byte[] serialInfo)
        {
            string model = Encoding.UTF8.GetString(modelInfo).Trim('\0');
            if (string.IsNullOrEmpty(model))
            {
                model = Encoding.UTF8.GetString(serialInfo).Trim('\0').Substring(0, 7);
            }
            else if (model.StartsWith("NetDomeSeries"))
            {
                string serial = Encoding.UTF8.GetString(serialInfo).Trim('\0');
                int lastDash = serial.LastIndexOf('-');
                model = serial.Substring(0, lastDash);
            }
            else if (model.StartsWith("UNKNOWN-DEVICE-TYPE", StringComparison.InvariantCultureIgnoreCase) ||
                model.StartsWith("UNKOWN-DEVICE-TYPE", StringComparison.InvariantCultureIgnoreCase) || model.StartsWith("DS-", StringComparison.InvariantCultureIgnoreCase))
            {
                string serial = Encoding.UTF8.GetString(serialInfo).Trim('\0');
                var index = serial.LastIndexOf('-');                
                if (index > 3)
                {
                    model = serial.Substring(0, index);                    
                }
                else
                {
                    model = serial.Substring(0, 5);
                }
                if (model.StartsWith("DVSR"))
                {
                    model = "DVSRxU";
                }
            }

            return model;
        }
        #endregion

        #region XML RESET PW
        /// <summary>
        /// Queries SADP for the device's reset code by serial and writes it as text to the file,
        /// overwriting any existing file. A failed query throws a localised message naming the
        /// device IP; a zero-length code writes no file.
        /// </summary>
        public void ExportDeviceXmlResetPwFile(Device device, string filename)
        {
            IntPtr ptrInfo = IntPtr.Zero;
            Sdk.Sadp_Safe_Code code = new Sdk.Sadp_Safe_Code();
            int size = Marshal.SizeOf(typeof(Sdk.Sadp_Safe_Code));
            try
            {
                ptrInfo = Marshal.AllocHGlobal(size);
                if (Sdk.SADP_GetDeviceConfig(device.SerialNumber, 1, IntPtr.Zero, 0, ptrInfo, (uint)size))
                {
                    code = (Sdk.Sadp_Safe_Code)Marshal.PtrToStructure(ptrInfo, typeof(Sdk.Sadp_Safe_Code));
                }
                else
                {
                    throw new Exception(String.Format(CoordinatorText.GetText((TextId)2133), device.IPAddress));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrInfo);
            }
            if (code.CodeSize > 0)
            {
                StringBuilder info = new StringBuilder();                
                info.AppendFormat("{0}", code.DeviceCode);
                using (StreamWriter fileWrite = new StreamWriter(filename))
                {
                    fileWrite.Write(info.ToString());
                    fileWrite.Close();
                }
            }
        }
        /// <summary>
        /// Marshals the new password and the authorised reset file path into the SADP structure and
        /// resets by serial. On failure a fixed message naming the device IP is stored in
        /// _lastError.
        /// </summary>
        public bool XmlResetPassword(Device device, string authorizedXmlFile, string newPw)
        {            
            IntPtr ptrInfo = IntPtr.Zero;
            Sdk.Sadp_ResetParam resetPram = new Sdk.Sadp_ResetParam();
            resetPram.Password = newPw;
            resetPram.AuthorizedResetFile = authorizedXmlFile;
            int size = Marshal.SizeOf(typeof(Sdk.Sadp_ResetParam));
            try
            {
                ptrInfo = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(resetPram, ptrInfo, false);
                if (!Sdk.SADP_ResetPasswd(device.SerialNumber, ptrInfo))
                {
                    this.GetLastErrorSadp();
                    this._lastError = string.Format("Device {0}: ResetPasswd failed!", device.IPAddress);                    
                    return false;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrInfo);
            }
            return true;
        }
        #endregion

        #region DDNS
        public static void ResolveDdnsConnection(string url, int devicePort, string username, string password, out string ipAddress, out int port)
        {
            ipAddress = url;

            port = 80;
            IPAddress ipAdd;
            if (IPAddress.TryParse(url, out ipAdd))
            {
                ipAddress = ipAdd.ToString();
                return;
            }

            if (!url.StartsWith("http://"))
            {
                url = string.Format("{0}{1}", "http://", url);
            }

            int portLocation = url.LastIndexOf(":");
            //force http port not ddns port
            if (portLocation != 4)
            {
                if (!Int32.TryParse(url.Substring(portLocation + 1, url.Length - portLocation - 1), out port))
                {
                    url = url.Substring(0, portLocation - 1);
                }
            }

            WebResponse response;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = System.Net.WebRequest.GetSystemWebProxy();
            request.KeepAlive = false;
            request.Timeout = 15000;
            request.Headers["Accept-Encoding"] = "gzip";
            request.UseDefaultCredentials = true;
            // When both credentials are empty, the request falls back to the same built-in default
            // value for the name and the password.
            if (username.Length == 0 && password.Length == 0)
            {
                username = "admin";
                password = "admin";
            }
            request.Credentials = new NetworkCredential(username, password);

            using (response = (HttpWebResponse)request.GetResponse())
            {
                Stream dataStream = response.GetResponseStream();
                using (StreamReader reader = new StreamReader(dataStream))
                {
                    // Read the content.
                    string responseFromServer = reader.ReadToEnd();

                    ipAddress = ((HttpWebResponse)response).ResponseUri.Host;
                    port = ((HttpWebResponse)response).ResponseUri.Port;

                    reader.Close();
                }
                dataStream.Close();
                response.Close();
            }
        }
        #endregion

        /// <summary>
        /// Queries the device for information
        /// </summary>
        public DeviceInfo GetDeviceInfo(Device device)
        {
            // Tries an unencrypted IsApi request first and repeats it with encryption only when
            // the first returns null.
            bool encryption = false;
            DeviceInfo info = IsApi.GetDeviceInfo(device.IPAddress, device.HttpPort, device.Username, device.Password, encryption);
            if (info == null)
                info = IsApi.GetDeviceInfo(device.IPAddress, device.HttpPort, device.Username, device.Password, true);

            return info;
        }

        /// <summary>
        /// Logs in with a throwaway Device and captures a JPEG from channel 1 into a 460,800-byte
        /// buffer (1920 × 240). Returns null when login or capture fails, or when 32 bytes or fewer
        /// were returned.
        /// </summary>
        public Image ExportSnapshotLive(string ipAddress, int port, string username, string password)
        {
            Device device = new Device();
            device.IPAddress = ipAddress;
            device.Port = port;
            device.Username = username;
            device.Password = password;
            int loginId = this.LoginTruVision(device);
            if (loginId < 0)
                return null;

            IntPtr ptrParam = IntPtr.Zero;
            byte[] sJpegPicBuffer = new byte[1920 * 240];
            int nPicSize = 0;
            Sdk.NET_DVR_JPEGPARA searchImageParam = new Sdk.NET_DVR_JPEGPARA();
            searchImageParam.PicQuality = 1;
            searchImageParam.PicSize = 0;
            try
            {
                ptrParam = Marshal.AllocHGlobal(Marshal.SizeOf(searchImageParam));
                Marshal.StructureToPtr(searchImageParam, ptrParam, false);
                int picBufferSize = sJpegPicBuffer.Length;
                if (!Sdk.NET_DVR_CaptureJPEGPicture_NEW(loginId, 1, ptrParam, sJpegPicBuffer, picBufferSize, out nPicSize))
                {
                    return null;
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrParam);
            }

            if (nPicSize > 32)
            {
                // The decoded image is copied into a new Bitmap so the result does not depend on
                // the MemoryStream it was read from.
                return new Bitmap(Image.FromStream(new MemoryStream(sJpegPicBuffer)));
            }
            else
                return null;
        }
    }
}
