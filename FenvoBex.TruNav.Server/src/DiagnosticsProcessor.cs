/*
 * Watches the data store's devices with two timer-driven checks: a repeating reachability and
 * credential probe that stores changed connection flags and raises online or offline
 * notifications, and a polling cycle at a configured start time and interval that fetches
 * diagnostics through the HAL and emails summaries. Both split a snapshot of the device array into
 * blocks of 20, queue one thread-pool worker per device and wait up to 15 seconds on per-device
 * ManualResetEvents. Workers, and for polling the HAL callback, set those events under a lock on
 * their dictionary. Start arms both timers, and listener events go through the dispatcher set on
 * the Dispatcher property.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Timers;
using FenvoBex.Hal;
using System.Windows.Threading;



using FenvoBex;
 

using System.Net.Sockets;
 
using FenvoBex.TruNav.Common;
using DeviceDiagnostics = FenvoBex.Hal.DeviceDiagnostics;

namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// Both timers are one-shot (AutoReset false), and each Elapsed handler starts its timer again
    /// only after its work ends. A ping run or polling cycle is therefore not restarted by its own
    /// timer while its handler is still busy.
    /// </summary>
    public class DiagnosticsProcessor : IDisposable
    {
        #region Member variables

        /// <summary>
        /// Created in the constructor and set to null in Dispose. A successful diagnostics request
        /// finishes through this object's DiagnosticsRetrieved event, not through the worker that
        /// made the request.
        /// </summary>
        private CoordinatorHal _coordinatorHal;
        /// <summary>
        /// Time of day taken from settings in Start, with any day component dropped. NextPollTime
        /// anchors the polling schedule to it.
        /// </summary>
        private TimeSpan _configuredStartTime;
        /// <summary>
        /// Step added to the schedule in NextPollTime. Its while loops only end if this is
        /// positive.
        /// </summary>
        private TimeSpan _configuredPollingInterval;
        /// <summary>
        /// DateTime.MinValue means no slot has been scheduled since Start. Otherwise it holds the
        /// last slot that NextPollTime returned, which is not when that cycle actually finished.
        /// </summary>
        private DateTime _lastPollingTime;
        /// <summary>
        /// Block size for both loops, so each block waits at most MaxResponseTime.
        /// WaitHandle.WaitAll accepts at most 64 handles, so this must stay at or below 64. With 45
        /// devices, blocks start at 0, 20 and 40 and hold 20, 20 and 5 devices.
        /// </summary>
        private const int DevicesToPollInParallel = 20;
        /// <summary>
        /// Diagnostics of devices that could not be reached during the current polling cycle, at
        /// most one entry per device. Filled by ThreadPool_Worker and emptied after each cycle.
        /// </summary>
        private Dictionary<Device, DeviceDiagnostics> _deviceOffline;

        //device ping
        public Thread diagnosticDispatcherThread;
        /// <summary>
        /// Events of the current ping block only, keyed by device. Each is set by that device's
        /// worker.
        /// </summary>
        private Dictionary<Device, ManualResetEvent> _threadsWaitingForPingResponse = new Dictionary<Device, ManualResetEvent>();
        /// <summary>
        /// One-shot timer whose Interval is recomputed from NextPollTime before every start, so it
        /// fires once per scheduled slot.
        /// </summary>
        private System.Timers.Timer _diagnosticsTimer = new System.Timers.Timer();
        /// <summary>
        /// Longest wait for one block of either loop. Devices still unanswered when it runs out are
        /// left behind, and the next block starts.
        /// </summary>
        private TimeSpan MaxResponseTime = TimeSpan.FromSeconds(15);
        
        /// <summary>
        /// One-shot ping timer. Its Interval stays fixed, so the next run begins 30 seconds after
        /// the previous run ends, not after it began.
        /// </summary>
        private System.Timers.Timer _devicePingTimer = new System.Timers.Timer();
        const int DevicePingInterval = 30000;  //  30 seconds
        /// <summary>
        /// The stored form of these states is the pair of data-store flags that
        /// GetPreviousDeviceState decodes.
        /// </summary>
        private enum DeviceState { Online, Offline, InvalidCredentails };
        /// <summary>
        /// Same role as the ping map, but for polling blocks. Besides the worker,
        /// Hal_DiagnosticsRetrieved sets these events, and on success it is the only place that
        /// does.
        /// </summary>
        private Dictionary<Device, ManualResetEvent> _threadsWaitingForResponse = new Dictionary<Device, ManualResetEvent>();
        /// <summary>
        /// Every Fire method raises its event with Dispatcher.Invoke, which is synchronous. The
        /// timer or pool thread raising it waits until the handlers have run on the dispatcher
        /// thread.
        /// </summary>
        private Dispatcher _dispatcher;
        
        #endregion Member variables
        /// <summary>
        /// The timer is stopped first so it stays quiet during a run. Restarting it in finally
        /// keeps the 30-second loop alive even if a PingStatusMonitor handler throws.
        /// </summary>
        void DevicePingTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            
                        _devicePingTimer.Stop();

                        try
                        {
                            PingDevices();
                            FirePingStatusChanged();  
                        }
                        finally
                        {
                            _devicePingTimer.Start();
                        }

        }
        /// <summary>
        /// Runs the blocks one after another on the timer thread. Any failure is logged here, so
        /// the caller still raises the status event and re-arms the timer.
        /// </summary>
        void PingDevices()
        {
            try
            {


                // An empty list means nothing has been loaded yet. If a load is already under way,
                // this whole run is skipped and the next tick tries again.
                if (Builder.CoordinatorDataStore.Devices.Count == 0)
                {
                    //populate the device list if its not populated at this time
                    if (PopulatingDevicesAndCameras)  return;

                    Builder.CoordinatorDataStore.DevicesAndCamerasPopulate();



                }

                // ToArray takes a snapshot, so devices added or removed during the run do not
                // change which devices are probed.
                Device[] deviceArray = Builder.CoordinatorDataStore.Devices.ToArray();
                for (int i = 0; i < deviceArray.Length; i += DevicesToPollInParallel)
                {
                    // Queueing a block and then waiting for it means at most 20 probes are in
                    // flight at a time.
                    PingNextBlockOfDevices(deviceArray, i);
                    WaitUntilPingDone();
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(string.Format("Error while pinging devices. {0}", ex.ToString()), ex);
            }
        }
        private void PingNextBlockOfDevices(Device[] devices, int startingIndex)
        {
            try
            {
                // The dictionary is reused for each block, so it only ever holds the events of the
                // current block. Workers from an earlier block that are still running find no
                // entry for their device, or a closed one. The map is locked wherever it changes
                // or its events are set or closed, as those workers run on pool threads.
                lock (_threadsWaitingForPingResponse)
                {
                    _threadsWaitingForPingResponse.Clear();
                }

                for (
                    int i = startingIndex;
                    i < startingIndex + DevicesToPollInParallel && i < devices.Length;
                    i++)
                {
                    // A throw here stops the loop, and later devices of this block are not queued
                    // for this run.
                    PingDevice(devices[i]);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error while ping devices", ex);
            }
        }
        /// <summary>
        /// The event is added to the map before the worker is queued. Otherwise a fast worker could
        /// reach its finally before an entry exists, and WaitUntilPingDone would wait the full 15
        /// seconds for it. Add throws for a device already present in the map, and the rest of the
        /// block is then skipped.
        /// </summary>
        private void PingDevice(Device device)
        {
            
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                lock (_threadsWaitingForPingResponse)
                {
                    _threadsWaitingForPingResponse.Add(device, resetEvent);
                }
                ThreadPool.QueueUserWorkItem(ThreadPoolPing_Worker, device);
                
            
           
        }
        /// <summary>
        /// Compares the stored state with a live probe and only writes flags, updates IsConnected
        /// and sends a notification when the two differ. A device already stored as
        /// InvalidCredentails is not probed at all, so it stays in that state until its stored
        /// flags change elsewhere.
        /// </summary>
        private void ThreadPoolPing_Worker(object state)
        {
            Device device = state as Device;
            CoordinatorLogging.LogInfo(string.Format("Pinging for deviceid = {0}", device!=null?device.Address:"null"));
            try
            {
                var previousState = GetPreviousDeviceState(device);
                //skip this device if its credentials are already marked as invalid.
                if (previousState == DeviceState.InvalidCredentails)
                    return;
                DeviceState currentState = GetCurrentDeviceState(device);


                CoordinatorLogging.LogInfo(string.Format("{0} Existing State = {1}  Current State = {2}", device.Address, previousState.ToString(),currentState.ToString()));
                // An unchanged state writes nothing and sends no notification, so a device that
                // stays offline is reported only once.
                if (previousState == currentState)
                {
                    return;
                    //there no state change
                }
                else
                {
                    //update connected and verified status acording to device state.
                    if (currentState == DeviceState.InvalidCredentails)
                    {
                        //the device is not local and therefor the Invalid indicates a problem with the credentials
                        Builder.CoordinatorDataStore.DeviceUpdateConnection(device.Id, false, true);
                    }
                    else if (currentState == DeviceState.Offline)
                    {
                        //the device is not local and therefor the Offline indicates a problem with the connection details
                        Builder.CoordinatorDataStore.DeviceUpdateConnection(device.Id, false, false);
                    }
                    else if (currentState == DeviceState.Online)
                    {
                        //we know it wasnt an invalid credentials, ie we could connect and we only return online in that circumstance.
                        Builder.CoordinatorDataStore.DeviceUpdateConnection(device.Id, true, true);

                    }
                    // The in-memory Device is updated as well, because
                    // SendDeviceOnOfflineNotification picks the message type from IsConnected.
                    device.IsConnected = currentState == DeviceState.Online;

                    CoordinatorLogging.LogInfo(string.Format("Device ({0}) responded to ping. New State {1}", device.Address, currentState.ToString()));

                    SendDeviceOnOfflineNotification(device);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error while updating device State", ex);
            }
            finally
            {
                // Signalling in finally releases WaitUntilPingDone even on an early return or an
                // exception. The IsClosed check skips events already closed after a wait that
                // timed out; the lock keeps the map from being cleared, and the event from being
                // closed, between that check and the Set.
                lock (_threadsWaitingForPingResponse)
                {
                    if (_threadsWaitingForPingResponse.ContainsKey(device) && !_threadsWaitingForPingResponse[device].SafeWaitHandle.IsClosed)
                    {
                        _threadsWaitingForPingResponse[device].Set();
                    }
                }
            }
        }
        /// <summary>
        /// Connected is checked first and wins. A device that is connected but not verified still
        /// counts as Online, and not-connected plus not-verified counts as Offline.
        /// </summary>
        private DeviceState GetPreviousDeviceState(Device device)
        {
            bool Connected = Builder.CoordinatorDataStore.GetConnectedStatus(device.Id);
            bool Verified = Builder.CoordinatorDataStore.GetVerifiedStatus(device.Id);

            DeviceState previousState;

            if (Connected)
                previousState = DeviceState.Online;
            else if (Verified)
                previousState = DeviceState.InvalidCredentails;
            else
                previousState = DeviceState.Offline;
            return previousState;

        }
        /// <summary>
        /// Reachability is tried by ICMP first and then by a TCP connect. Credentials are only
        /// tested on a reachable device. Reachable with good credentials gives Online, reachable
        /// with bad credentials gives InvalidCredentails, and unreachable gives Offline. Any
        /// exception also gives Offline.
        /// </summary>
        private DeviceState GetCurrentDeviceState(Device device)
        {
            try
            {
                DeviceState currentState;

                bool HasValidPingResposne = this.TestPingIcmp(device);
                //if the ICMP fails, test using http
                if (!HasValidPingResposne)
                {
                    // Both helpers call ResolveDdnsConnection, so a host name that does not
                    // resolve can cost two HTTP attempts of up to 15 seconds each.
                    HasValidPingResposne = this.TestPing(device);
                }

                bool HasValidCredentials = false;
                if (HasValidPingResposne)
                { HasValidCredentials = _coordinatorHal.TestCredentialsSync(device); }




                if (HasValidPingResposne == true && HasValidCredentials == true)
                {
                    currentState = DeviceState.Online;
                }
                else if (HasValidPingResposne == true && HasValidCredentials == false)
                    currentState = DeviceState.InvalidCredentails;
                else
                    currentState = DeviceState.Offline;




                return currentState;
            }
            catch (CouldntConnectRecorderException connectException)
            {
                CoordinatorLogging.LogWarning(connectException.Message);
                return DeviceState.Offline;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Ping error", ex);
                return DeviceState.Offline;
            }
        }

        /// <summary>
        /// Builds a device-level notification, with CameraNumbers null, whose type and text follow
        /// device.IsConnected. It hands the notification straight to the notification processor's
        /// receive handler.
        /// </summary>
        private void SendDeviceOnOfflineNotification(Device device)
        {
            Notification notification = null;
            if (!device.IsConnected)
            {
                notification = new Notification(NotificationType.DeviceOffline);
                notification.Message = String.Format("{0} {1}", device.Title, CoordinatorText.GetText(TextId.DeviceOffline_Message));
                
                
            }
            else
            {
                notification = new Notification(NotificationType.DeviceOnline);
                notification.Message = String.Format("{0} {1}", device.Title, CoordinatorText.GetText(TextId.DeviceOnline_Message));
            }
            notification.DeviceAddress = device.Address;
            notification.MacAddress = device.MacAddress;
            notification.Timestamp = DateTime.Now;
            notification.CameraNumbers = null;
            Builder.CoordinatorServer.NotificationProcessor.CoordinatorHal_NotificationReceived(notification);
        }
        /// <summary>
        /// Blocks the timer thread until every worker of the current block has signalled or 15
        /// seconds have passed. It then closes all of the block's events.
        /// </summary>
        private void WaitUntilPingDone()
        {
            // Nothing was queued, for example because every PingDevice call threw, so there is
            // nothing to wait for.
            if (_threadsWaitingForPingResponse.Values.Count== 0)
                return;
            var _resetEvents = new ManualResetEvent[_threadsWaitingForPingResponse.Values.Count];
            // WaitAll needs an array, so the dictionary's events are copied into one first.
            _threadsWaitingForPingResponse.Values.CopyTo(_resetEvents, 0);
            // Returns false when the 15 second limit runs out. The events are still closed after
            // that, even though workers may still be running; they check them under the lock.
            bool completed = ManualResetEvent.WaitAll(_resetEvents, MaxResponseTime);
            lock (_threadsWaitingForPingResponse)
            {
                // Closing every event of the block marks the block as over. Late workers see
                // IsClosed and skip their Set.
                foreach (ManualResetEvent resetEvent in _threadsWaitingForPingResponse.Values)
                {
                    resetEvent.Close();
                    resetEvent.Dispose();
                }
            }
            if (completed)
                return;
           CoordinatorLogging.LogWarning("Timeout while waiting for a device to respond to a ping.");
        }
        /// <summary>
        /// Treats a completed TCP connect within 3 seconds to device.Port on the resolved host as
        /// reachable. A refused connection throws from EndConnect, and that, a resolution failure
        /// or a timeout all return false.
        /// </summary>
        public bool TestPing(Device device)
        {
            try
            {
                  
                string ipaddress = string.Empty;
                
                int port = 80; 
                DiagnosticsProcessor.ResolveDdnsConnection(device.Address, device.Port, device.UserName, device.Password,out ipaddress, out port);
                 
                using (TcpClient client = new TcpClient())
                {
                    
                    IAsyncResult ar = client.BeginConnect(ipaddress, device.Port, null, null);
                    bool bConnectSuccess = false;
                    // On a timeout EndConnect is not called. The using block disposes the client
                    // and abandons the pending connect.
                    if (ar.AsyncWaitHandle.WaitOne(3000, false))
                    {
                        client.EndConnect(ar);
                        bConnectSuccess = true;
                    }
                    client.Close();
                    return bConnectSuccess;
                }
            }
            catch
            {
                return false;
            }
        }

        public static void ResolveDdnsConnection(string url, int devicePort, string username, string password, out string ipAddress, out int port)
        {
            ipAddress = url;
            port = 80;
             
            System.Net.IPAddress ipAddressOut;
            bool isValidIP = System.Net.IPAddress.TryParse(url, out ipAddressOut);
            if (isValidIP)
            {
                ipAddress = ipAddressOut.ToString();
                 
                return;
            }
        
            if (!url.StartsWith("http://"))
            {
                url = "http://" + url;
            }



            //get the url port number

            string s = url.ToString();
            int portStartPosition = s.LastIndexOf(":");
            if (portStartPosition != 4)
            {
                if (!int.TryParse(s.Substring(portStartPosition + 1, s.Length - portStartPosition - 1), out port))
                {
                    url = s.Substring(0, portStartPosition - 1);
                }
            }

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Proxy = WebRequest.GetSystemWebProxy();
            webRequest.KeepAlive = false;
            // The 15-second request timeout is per call. A worker can therefore still be resolving
            // after its block's wait has ended.
            webRequest.Timeout = 15000;
            webRequest.Headers["Accept-Encoding"] = "gzip";
            webRequest.UseDefaultCredentials = true;

            // Devices with no stored user name and password are tried with a built-in default
            // pair.
            if (username.Length == 0 && password.Length == 0)
            {
                username = "admin";
                password = "admin";
                
            }
          
            webRequest.Credentials = new NetworkCredential(username, password);

            // GetResponse throws a WebException for error status codes and timeouts. Both probe
            // helpers catch it and report the device as unreachable.
            using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
            {
                Stream dataStream = webResponse.GetResponseStream();

                using (StreamReader reader = new StreamReader(dataStream))
                {
                    // The body is read to the end but not used. Only ResponseUri matters for the
                    // result.
                    string responseFromServer = reader.ReadToEnd();
                    ipAddress = webResponse.ResponseUri.Host;
                    port = webResponse.ResponseUri.Port;
                    reader.Close();
                }
                dataStream.Close();
                webResponse.Close();
            }
        }
        /// <summary>
        /// Sends one ICMP echo with a 1000 ms timeout. It only tries when the resolved host parses
        /// as an IP address, so a name left in ResponseUri returns false and GetCurrentDeviceState
        /// falls back to the TCP check.
        /// </summary>
        private bool TestPingIcmp(Device device)
        {
            // Ping the device
            try
            {
                string ipAddress = string.Empty;
                int port = 80;
                ResolveDdnsConnection(device.Address, device.Port, device.UserName, device.Password, out ipAddress, out port);

                using (System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping())
                {
                    System.Net.IPAddress iPAddress;
                    if (System.Net.IPAddress.TryParse(ipAddress, out iPAddress))
                    {
                        return pingSender.Send(iPAddress, 1000).Status == System.Net.NetworkInformation.IPStatus.Success;
                    }
                    else
                        return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Must be set before any listener subscribes, because every Fire method calls Invoke on
        /// this field. The setter also passes the dispatcher to the HAL, so it needs the HAL that
        /// the constructor creates and Dispose removes.
        /// </summary>
        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get
            {
                return this._dispatcher;
            }
            set
            {
                this._dispatcher = value;
                this._coordinatorHal.Dispatcher = value;
            }
        }

        
        /// <summary>
        /// True while either the data store or its data adapter is loading devices and cameras.
        /// PingDevices skips its run then instead of starting a second load.
        /// </summary>
        private bool PopulatingDevicesAndCameras
        {
            get
            {
                return Builder.CoordinatorDataStore.PopulatingDevicesAndCameras
                    || Builder.CoordinatorDataStore.DataAdapter.PopulatingDevicesAndCameras;
            }
        }

        #region Constructor and Start/Stop methods

        /// <summary>
        /// Only creates and wires things. Both timers stay disabled, and the diagnostics timer gets
        /// no Interval until Start computes one, so nothing runs before Start.
        /// </summary>
        public DiagnosticsProcessor()
        {
            _diagnosticsTimer.Enabled = false;
            _diagnosticsTimer.AutoReset = false;
            _diagnosticsTimer.Elapsed += new ElapsedEventHandler(DiagnosticsTimer_Elapsed);

            
            

            _coordinatorHal = new CoordinatorHal();
            _coordinatorHal.DiagnosticsRetrieved += new CoordinatorHal.DiagnosticsHandler(Hal_DiagnosticsRetrieved);
            _coordinatorHal.Exception += new CoordinatorHal.ExceptionHandler(FireException);

            _deviceOffline = new Dictionary<Device, DeviceDiagnostics>();

            _devicePingTimer.Enabled = false;
            _devicePingTimer.AutoReset = false;
            _devicePingTimer.Interval = DevicePingInterval;
            _devicePingTimer.Elapsed += new ElapsedEventHandler(DevicePingTimer_Elapsed);
        }

        /// <summary>
        /// Stops both timers and resets _lastPollingTime, so NextPollTime plans the first slot
        /// afresh from the configured start time. The diagnostics timer is then armed for that
        /// slot, and the first ping run follows 30 seconds later.
        /// </summary>
        public void Start()
        {
            CoordinatorLogging.LogInfo("DiagnosticsProcessor starting");

            _diagnosticsTimer.Stop();
            _devicePingTimer.Stop();

            _lastPollingTime = DateTime.MinValue;
            // Only the hours, minutes and seconds components are copied, so a configured value of
            // a day or more loses its days.
            _configuredStartTime = new TimeSpan(
                Builder.CoordinatorDataStore.Settings.Server.Service.DiagnosticPolling_PollingStartTimeOfDay.Hours,
                Builder.CoordinatorDataStore.Settings.Server.Service.DiagnosticPolling_PollingStartTimeOfDay.Minutes,
                Builder.CoordinatorDataStore.Settings.Server.Service.DiagnosticPolling_PollingStartTimeOfDay.Seconds
                );
            _configuredPollingInterval = Builder.CoordinatorDataStore.Settings.Server.Service.DiagnosticPolling_PollingInterval;

            DateTime nextStartTime = NextPollTime();
            TimeSpan startDelay = nextStartTime.Subtract(DateTime.Now);
            // NextPollTime keeps the slot at least a second ahead, so this stays positive, which
            // Timer.Interval requires. It must also stay below Int32.MaxValue milliseconds, about
            // 24.8 days, for the timer to accept it.
            _diagnosticsTimer.Interval = startDelay.TotalMilliseconds;
            _diagnosticsTimer.Start();

            CoordinatorLogging.LogInfo(string.Format("  Configured polling start time: {0:hh\\:mm\\:ss}", _configuredStartTime));
            CoordinatorLogging.LogInfo(string.Format("  Configured polling interval: {0:%d} days {0:hh\\:mm\\:ss} hours", _configuredPollingInterval));
            CoordinatorLogging.LogInfo("DiagnosticsProcessor started");

            FirePollingStatusChanged(true);
            _devicePingTimer.Start();
        }
        /// <summary>
        /// Stopping a timer does not end a handler that is already running, and both handlers start
        /// their timer again when they finish.
        /// </summary>
        public void Pause()
        {
            _diagnosticsTimer.Stop();
            _devicePingTimer.Stop();
            FirePollingStatusChanged(false);
        }
        /// <summary>
        /// Calls Start, so the schedule is worked out again from the configured start time rather
        /// than continued from the paused slot.
        /// </summary>
        public void Resume()
        {
            Start();
            FirePollingStatusChanged(true);
        }

        /// <summary>
        /// The null checks let Stop be called after Dispose, which sets the diagnostics timer to
        /// null.
        /// </summary>
        public void Stop()
        {
            if (_diagnosticsTimer != null)
            {
                _diagnosticsTimer.Stop();
                FirePollingStatusChanged(false);
            }

            if (_devicePingTimer != null)
            {
                _devicePingTimer.Stop();
            }
           
        }
        #endregion Constructor and Start/Stop methods

        #region Clean up
        /// <summary>
        /// Removing a freshly created delegate works because delegates compare equal when target
        /// and method match. InvokeShutdown ends the dispatcher's processing, after which the Fire
        /// methods have no working thread to run on.
        /// </summary>
        public void Dispose()
        {
            if (_coordinatorHal != null)
            {
                _coordinatorHal.DiagnosticsRetrieved -= new CoordinatorHal.DiagnosticsHandler(Hal_DiagnosticsRetrieved);
                _coordinatorHal.Exception -= new CoordinatorHal.ExceptionHandler(FireException);
                _coordinatorHal.Dispose();
                _coordinatorHal = null;
            }

            if (_diagnosticsTimer != null)
            {
                _diagnosticsTimer.Stop();
                _diagnosticsTimer.Close();
                _diagnosticsTimer.Dispose();
                _diagnosticsTimer = null;
            }

            if (_deviceOffline != null)
            {
                _deviceOffline.Clear();
                _deviceOffline = null;
            }

            if (Dispatcher != null)
            {
                Dispatcher.InvokeShutdown();
                this.diagnosticDispatcherThread = null;
            }
        }
        #endregion Clean up

        #region Diagnostics Polling
        /// <summary>
        /// Runs the whole polling cycle on the timer thread, sends the combined offline email, and
        /// only then asks NextPollTime for the next slot. A cycle that runs past one or more slots
        /// therefore skips them instead of starting again at once.
        /// </summary>
        private void DiagnosticsTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _diagnosticsTimer.Stop();

            CoordinatorLogging.LogInfo("Starting next polling cycle");

            PollDevices();
            // _deviceOffline is filled by the workers during PollDevices and sent as one combined
            // email per cycle. It is then emptied so the next cycle starts fresh. Workers whose
            // block timed out may still add to it, so it is locked as the workers lock it.
            lock (_deviceOffline)
            {
                if (_deviceOffline.Count > 0)
                {
                    EmailDeviceOffline();
                }
                _deviceOffline.Clear();
            }

            DateTime nextStartTime = NextPollTime();
            TimeSpan startDelay = nextStartTime.Subtract(DateTime.Now);
            // Same calculation as in Start. The one-second lead from NextPollTime keeps the
            // Interval positive even when the cycle ran long.
            _diagnosticsTimer.Interval = startDelay.TotalMilliseconds;
            _diagnosticsTimer.Start();
        }
     
        /// <returns>The scheduled datetime of the next polling cycle</returns>
        private DateTime NextPollTime()
        {
            // Changes state as well as returning a value: it stores the returned slot in
            // _lastPollingTime and raises NextPollingTimeChanged. Each call moves the schedule on
            // by at least one slot.
            DateTime now = DateTime.Now;
            DateTime nextPollTime;


            if (_lastPollingTime == DateTime.MinValue)
            {
                // this is the first polling cycle
                nextPollTime = now.Date.Add(_configuredStartTime);
                // Example with start 02:00, interval 6 hours and now 09:30: 02:00 and 08:00 are
                // past, so the first slot is 14:00.
                while (nextPollTime < now)
                {
                    nextPollTime = nextPollTime.Add(_configuredPollingInterval);
                }
            }
            else
            {
                // Later slots step on from the previous slot, not from when the cycle ended, so
                // the times do not drift by the length of each cycle.
                nextPollTime = _lastPollingTime.Add(_configuredPollingInterval);
                if (NextPollCrossesOverConfiguredStartTime)
                {
                    // Snaps back to the configured start time when stepping would pass it. For
                    // example, with start 02:00, interval 5 hours and last slot 00:30, the next
                    // slot is 02:00 on the same date rather than 05:30.
                    nextPollTime = _lastPollingTime.Date.Add(_configuredStartTime);
                }
                else
                {
                    nextPollTime = _lastPollingTime.Add(_configuredPollingInterval);
                }
            }
            // Catches up over slots that have already gone by. With last slot 08:00, interval 6
            // hours and a cycle ending at 14:20, 14:00 is past, so 20:00 is returned.
            while (nextPollTime < now.AddSeconds(1))
            {
                nextPollTime = nextPollTime.Add(_configuredPollingInterval);
            }
            _lastPollingTime = nextPollTime;


            TimeSpan untilNextPollCycle = nextPollTime.Subtract(DateTime.Now);
            CoordinatorLogging.LogInfo(string.Format("Next polling cycle scheduled in {0:%d} days {0:hh\\:mm\\:ss} hours (on {1:yyyy-MM-dd  HH:mm:ss})", untilNextPollCycle, nextPollTime));
            FireNextPollingTimeChanged(nextPollTime);

            return nextPollTime;
        }
        /// <summary>
        /// Compares times of day only. It is true when the last slot's time of day is before the
        /// start time and adding the interval reaches or passes it. For example, with start 02:00
        /// and last slot 22:00, it is false because 22:00 is not before 02:00.
        /// </summary>
        private bool NextPollCrossesOverConfiguredStartTime
        {
            get
            {
                if (_lastPollingTime.TimeOfDay >= _configuredStartTime)
                    return false;
                if (_lastPollingTime.Add(_configuredPollingInterval).TimeOfDay < _configuredStartTime)
                    return false;
                return true;
            }
        }
        #endregion Diagnostics Polling

        #region Helper methods
        /// <summary>
        /// Purges old diagnostics and clears the cache before the device list is read. It then
        /// polls the snapshot block by block. PollingCycleStarting and PollingCycleCompleted are
        /// raised once per block, so listeners see one pair for every 20 devices, not one per
        /// cycle.
        /// </summary>
        private void PollDevices()
        {
            try
            {
                // purge prior diagnostics entries
                Builder.CoordinatorDataStore.DiagnosticsPurge(Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_LifeSpan.Days);
                Builder.CoordinatorDataStore.ClearCache();
                if (Builder.CoordinatorDataStore.Devices.Count == 0)
                {
                    Builder.CoordinatorDataStore.DevicesAndCamerasPopulate();
                }

                // polling of diagnostics
                Device[] deviceArray = Builder.CoordinatorDataStore.Devices.ToArray();
                for (int i = 0; i < deviceArray.Length; i += DevicesToPollInParallel)
                {
                    FirePollingCycleStarting();
                    PollNextBlockOfDevices(deviceArray, i);
                    WaitUntilDone();
                    FirePollingCycleCompleted();
                }
            }
            catch (Exception ex)
            {
                // Raised again on failure so an error still ends with a completion event. If the
                // error happens before any block starts, listeners get Completed without a
                // Starting.
                FirePollingCycleCompleted();
                string message = string.Format("Error while polling for diagnostics. {0}", ex.ToString());
                CoordinatorLogging.LogError(message, ex);
                FireException(new Exception(message, ex));
            }
        }
        private void PollNextBlockOfDevices(Device[] devices, int startingIndex)
        {
            try
            {
                // Same reuse as the ping map. Late workers and late HAL callbacks from an earlier
                // block find no entry, or a closed one.
                lock (_threadsWaitingForResponse)
                {
                    _threadsWaitingForResponse.Clear();
                }

                for (
                    int i = startingIndex;
                    i < startingIndex+DevicesToPollInParallel && i < devices.Length;
                    i++)
                {
                    PollDevice(devices[i]);
                }
            }
                
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(
                    "Error while polling block of devices for diagnostic info",
                    ex);
            }
        }
        /// <summary>
        /// Only devices whose driver is installed and whose capabilities report Diagnostics get an
        /// event and a worker. As with pings, the event is registered before the worker is queued,
        /// so an early signal is not lost. An exception from these checks skips just this device.
        /// </summary>
        private void PollDevice(Device device)
        {
            try
            {
                // A device skipped here gets no wait event. If a whole block is skipped,
                // WaitUntilDone has nothing to wait for and the next block follows.
                if (!_coordinatorHal.IsDriverInstalled(device.Type))
                {
                    return;
                }
                if (!_coordinatorHal.GetDeviceCapabilities(device.Type).Diagnostics)
                {
                    return;
                }

                var resetEvent = new ManualResetEvent(false);
                lock (_threadsWaitingForResponse)
                {
                    _threadsWaitingForResponse.Add(device, resetEvent);
                }
                ThreadPool.QueueUserWorkItem(ThreadPool_Worker, device);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(
                    string.Format("Error while polling device ({0}) for diagnostic info", device.Address),
                    ex);
            }
        }
        private void ThreadPool_Worker(object state)
        {
            Device device = state as Device;

            try
            {
                CoordinatorLogging.LogInfo(String.Format("Retrieving diagnostic for deviceid = {0}", device!=null?device.Address:"null"));
                
                // Raised synchronously through the dispatcher before the request, so listeners see
                // the request as sent before any result can arrive.
                FireDiagnosticsRequestSent(device);
                _coordinatorHal.DiagnosticsRetrieve(device);
            }
            catch (CouldntConnectRecorderException connectException)
            {
                // The event is set first, so the block wait can end while this handler is still
                // writing results. _deviceOffline can therefore get entries while
                // DiagnosticsTimer_Elapsed reads it, and from several workers at once, so it is
                // locked.
                lock (_threadsWaitingForResponse)
                {
                    if (_threadsWaitingForResponse.ContainsKey(device) && !_threadsWaitingForResponse[device].SafeWaitHandle.IsClosed)
                    {
                        _threadsWaitingForResponse[device].Set();
                    }
                }
                CoordinatorLogging.LogWarning(connectException.Message);
                // The HAL connection is dropped after a failure, the same way the success path
                // drops it in Hal_DiagnosticsRetrieved.
                _coordinatorHal.Disconnect(device);

                DeviceDiagnostics diagnostics = new DeviceDiagnostics(DateTime.Now);
                // Example: if the ping loop still holds the device as connected, the status is
                // Online, and EmailDeviceOffline later leaves the entry out even though it is in
                // the list.
                diagnostics.ConnectedStatus = device.IsConnected ? ConnectionStatus.Online : ConnectionStatus.Offline;
                diagnostics.Device = device;
                FireDiagnosticsResponseReceived(diagnostics);
                Builder.CoordinatorDataStore.DiagnosticsAdd(diagnostics);
                lock (_deviceOffline)
                {
                    // The guard keeps one entry per device per cycle and keeps the first record.
                    if (!_deviceOffline.ContainsKey(device))
                    {
                        _deviceOffline.Add(device, diagnostics);
                    }
                }
            }
            catch (Exception ex)
            {
                lock (_threadsWaitingForResponse)
                {
                    if (_threadsWaitingForResponse.ContainsKey(device) && !_threadsWaitingForResponse[device].SafeWaitHandle.IsClosed)
                    {
                        _threadsWaitingForResponse[device].Set();
                    }
                }
                // Fallback text is used for the log only. The code after it still reads
                // device.IsConnected.
                string deviceTitle = device == null ? "<unknown title>" : device.Title;
                string deviceAddress = device == null ? "<unknown address>" : device.Address;
                CoordinatorLogging.LogError(
                    string.Format("Error retrieving diagnostics from {0} at {1}",
                        deviceTitle,
                        deviceAddress),
                    ex);
                _coordinatorHal.Disconnect(device);

                DeviceDiagnostics diagnostics = new DeviceDiagnostics(DateTime.Now);
                diagnostics.ConnectedStatus = device.IsConnected ? ConnectionStatus.Online : ConnectionStatus.Offline;
                diagnostics.Device = device;
                FireDiagnosticsResponseReceived(diagnostics);
                Builder.CoordinatorDataStore.DiagnosticsAdd(diagnostics);
            }
        }
        /// <summary>
        /// Same wait-and-close as WaitUntilPingDone, but the timeout is neither logged nor acted
        /// on, and the next block starts either way.
        /// </summary>
        private void WaitUntilDone()
        {
            if (_threadsWaitingForResponse.Values.Count != 0)
             {
               
                var _resetEvents = new ManualResetEvent[_threadsWaitingForResponse.Values.Count];
                _threadsWaitingForResponse.Values.CopyTo(_resetEvents, 0);
                bool completed = ManualResetEvent.WaitAll(_resetEvents, MaxResponseTime);
                lock (_threadsWaitingForResponse)
                {
                    // After closing, any late Set from a worker or the HAL callback is skipped
                    // through the IsClosed check.
                    foreach (ManualResetEvent resetEvent in _threadsWaitingForResponse.Values)
                    {
                        resetEvent.Close();
                        resetEvent.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Completion path for a successful request. The event is set first, so the block wait may
        /// end while this method is still storing and emailing. The record is raised and passed to
        /// DiagnosticsAdd while it still holds channel numbers, and only EmailDiagnostic sees
        /// camera titles. Errors are logged and leave the HAL connection open.
        /// </summary>
        public void Hal_DiagnosticsRetrieved(Device device, DeviceDiagnostics diagnostics)
        {
            try
            {
                CoordinatorLogging.LogInfo(String.Format("Diagnostic retrieved  for deviceid = {0}", device!=null?device.Id.ToString():"null"));
            lock (_threadsWaitingForResponse)
            {
                if (_threadsWaitingForResponse.ContainsKey(device) && !_threadsWaitingForResponse[device].SafeWaitHandle.IsClosed)
                {
                    _threadsWaitingForResponse[device].Set();
                }
            }
            diagnostics.Device = device;
            FireDiagnosticsResponseReceived(diagnostics);
            Builder.CoordinatorDataStore.DiagnosticsAdd(diagnostics);

            // convert channel numbers to camera names
            if (!string.IsNullOrEmpty(diagnostics.CamerasInVideoLoss))
            {
                // CamerasGetTitles receives the device id and the channel list string, and its
                // result replaces the string on the same object.
                diagnostics.CamerasInVideoLoss = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInVideoLoss);
            }
            if (!string.IsNullOrEmpty(diagnostics.CamerasInAlarm))
            {
                diagnostics.CamerasInAlarm = Builder.CoordinatorDataStore.CamerasGetTitles(diagnostics.Device.Id, diagnostics.CamerasInAlarm);
            }

            EmailDiagnostic(device, diagnostics);

            // The check covers a callback arriving after Dispose has set the HAL to null.
            if (_coordinatorHal != null)     _coordinatorHal.Disconnect(device);
            }
            catch (Exception ex)
            {

               
                CoordinatorLogging.LogError(String.Format("Saving Diagnostics information failed for device = {0}", device!=null?device.Title:"unknown"),ex);
            }
        }
        /// <summary>
        /// Builds the body from the sections that are enabled in settings and have content. Record
        /// status is added whenever its setting is on, even if empty. Nothing is sent when no
        /// section was added.
        /// </summary>
        private void EmailDiagnostic(Device device, DeviceDiagnostics diagnostics)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string subject = CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_Subject);
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnTotalHealth
                && diagnostics.SystemHealthOverall != null
                && diagnostics.SystemHealthOverall.Length > 0)
            {
                builder.AppendFormat("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_SystemHealthOverall), diagnostics.SystemHealthOverall, Environment.NewLine);
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnCamerasInAlarm
                && diagnostics.CamerasInAlarm != null
                && diagnostics.CamerasInAlarm.Length > 0)
            {
                builder.AppendFormat("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_CamerasInAlarm), diagnostics.CamerasInAlarm, Environment.NewLine);
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnCamerasInVideoLoss
                && diagnostics.CamerasInVideoLoss != null
                && diagnostics.CamerasInVideoLoss.Length > 0)
            {
                builder.AppendFormat("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_CamerasInVideoLoss), diagnostics.CamerasInVideoLoss, Environment.NewLine);
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnRecordStatus)
            {
                builder.AppendFormat("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_RecordStatus), diagnostics.RecordingStatus, Environment.NewLine);
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnDeviceOffline
                && diagnostics.ConnectedStatus == ConnectionStatus.Offline)
            {
                builder.AppendFormat("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_RecordStatus), diagnostics.ConnectedStatus, Environment.NewLine);
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnHddStatus
                && diagnostics.Disks.Count > 0)
            {
                bool firstTime = true;
                int counter = 1;
                foreach (DeviceDiagnostics.Disk disk in diagnostics.Disks)
                {
                    if (disk != null)
                    {
                        string label = (disk.Name != null && disk.Name.Trim().Length > 0) ? disk.Name : counter.ToString();
                        // Only health values ordered after Ok are listed. The counter grows only
                        // for listed disks, so an unnamed disk is labelled by its position among
                        // listed disks, named ones included.
                        if (disk.Health > DeviceDiagnostics.Health.Ok)
                        {
                            if (firstTime == true)
                            {
                                builder.AppendFormat("{0} {1}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_HddHealth), Environment.NewLine);
                                firstTime = false;
                            }
                            builder.AppendFormat("   {0}: {1}{2}", label, disk.Health.ToString(), Environment.NewLine);
                            counter++;
                        }
                    }
                }
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnHddTempCelsius
                && diagnostics.Disks.Count > 0)
            {
                bool firstTime = true;
                int counter = 1;
                foreach (DeviceDiagnostics.Disk disk in diagnostics.Disks)
                {
                    if (disk != null
                        && disk.TemperatureC.HasValue
                        && disk.TemperatureC >= Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_HddTempMaxCelsius)
                    {
                        if (firstTime == true)
                        {
                            builder.AppendFormat("{0}: {1}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_HddTempC), Environment.NewLine);
                            firstTime = false;
                        }
                        string label = (disk.Name != null && disk.Name.Trim().Length > 0) ? disk.Name : counter.ToString();
                        builder.AppendFormat("   {0}: {1}{2}", label, disk.TemperatureC, Environment.NewLine);
                        counter++;
                    }
                }
            }
            if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnHddTempFahrenheit
                && diagnostics.Disks.Count > 0)
            {
                bool firstTime = true;
                int counter = 1;
                foreach (DeviceDiagnostics.Disk disk in diagnostics.Disks)
                {
                    if (disk != null
                        && disk.TemperatureC.HasValue)
                    {
                        // Integer arithmetic truncates: 45 °C gives 405 / 5 + 32 = 113, and 37 °C
                        // gives 333 / 5 = 66, which plus 32 is 98.
                        int fahrenheit = (disk.TemperatureC.Value * 9 / 5) + 32;
                        if (fahrenheit >= Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_HddTempMaxFahrenheit)
                        {
                            if (firstTime == true)
                            {
                                builder.AppendFormat("{0}: {1}", CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_HddTempF), Environment.NewLine);
                                firstTime = false;
                            }
                            string label = (disk.Name != null && disk.Name.Trim().Length > 0) ? disk.Name : counter.ToString();
                            builder.AppendFormat("   {0}: {1}{2}", label, fahrenheit, Environment.NewLine);
                            counter++;
                        }
                    }
                }
            }

            if (builder.Length > 0)
            {
                string diagnosticDate = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationScreen_DateTime), DateTime.Now.ToString(), Environment.NewLine);
                // The device's own clock is preferred for the date line when it was reported.
                // Otherwise the server's current time is kept.
                if (diagnostics.DeviceDateTime != DateTime.MinValue && diagnostics.DeviceDateTime.ToString().Length > 0)
                {
                    diagnosticDate = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationScreen_DateTime), diagnostics.DeviceDateTime, Environment.NewLine);
                }
                string deviceText = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.FormDevices_colHostName), device.Title, Environment.NewLine);
                string deviceAddress = string.Format("{0} {1}{2}", CoordinatorText.GetText(TextId.FormDevices_colAddress), device.Address, Environment.NewLine);
                string deviceModel = string.Format("{0} {1}{2}", CoordinatorText.GetText(TextId.FormDevices_Model), device.Model, Environment.NewLine);
                // Each header line is inserted at index 0 in reverse order, so the message reads
                // date, host name, address, model, then the sections.
                builder.Insert(0, deviceModel);
                builder.Insert(0, deviceAddress);
                builder.Insert(0, deviceText);
                builder.Insert(0, diagnosticDate);
                SendEmail(subject, builder.ToString());
            }
        }
        /// <summary>
        /// Sends to the primary address and then the alternate, each only when configured, and
        /// raises EmailSent once per address after it is sent. Because there is one try block, a
        /// failure on the primary also skips the alternate.
        /// </summary>
        private void SendEmail(string subject, string body)
        {
            try
            {
                if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_PrimaryEmail != null
                    && Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_PrimaryEmail != string.Empty)
                {
                    Builder.CoordinatorEmail.SendMessage(
                        CoordinatorText.GetText(TextId.NotificationEmail_Sender_EmailAddress),
                        CoordinatorText.GetText(TextId.NotificationEmail_Sender_DisplayName),
                        Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_PrimaryEmail,
                        string.Empty,
                        subject,
                        body);
                    FireEmailSent(body, Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_PrimaryEmail);
                }
                if (Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_AlternateEmail != null
                    && Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_AlternateEmail != string.Empty)
                {
                    Builder.CoordinatorEmail.SendMessage(
                        CoordinatorText.GetText(TextId.NotificationEmail_Sender_EmailAddress),
                        CoordinatorText.GetText(TextId.NotificationEmail_Sender_DisplayName),
                        Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_AlternateEmail,
                        string.Empty,
                        subject,
                        body);
                    FireEmailSent(body, Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_AlternateEmail);
                }
            }
            catch (Exception ex)
            {
                // A mail server that rejects or cannot be reached must not stop the polling cycle.
                CoordinatorLogging.LogError("Sending diagnostics email failed", ex);
            }
        }
        /// <summary>
        /// Called from DiagnosticsTimer_Elapsed while that method holds the lock on _deviceOffline.
        /// It sends one combined message for all entries of the cycle, and only when offline
        /// emailing is enabled in settings.
        /// </summary>
        private void EmailDeviceOffline()
        {
            if (!Builder.CoordinatorDataStore.Settings.Server.Service.Diagnostic_EmailOnDeviceOffline)
            {
                return;
            }

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            string subject = CoordinatorText.GetText(TextId.NotificationEmail_Diagnostic_Subject);
            int addCount = 0;
            //loop through offline device list
            foreach (KeyValuePair<Device, DeviceDiagnostics> Item in this._deviceOffline)
            {
                // The status comes from device.IsConnected at the moment the worker failed, as set
                // in ThreadPool_Worker.
                if (Item.Value.ConnectedStatus == ConnectionStatus.Offline)
                {
                    builder.Insert(addCount, string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationEmail_Heading), CoordinatorText.GetText(TextId.DeviceOffline_Message), Environment.NewLine), 1);
                }

                if (builder.Length > 0)
                {

                    string diagnosticDate = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationScreen_DateTime), DateTime.Now.ToString(), Environment.NewLine);
                    if (Item.Value.DeviceDateTime != DateTime.MinValue && Item.Value.DeviceDateTime.ToString().Length > 0)
                    {
                        diagnosticDate = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.NotificationScreen_DateTime), Item.Value.DeviceDateTime, Environment.NewLine);
                    }
                    string deviceText = string.Format("{0}: {1}{2}", CoordinatorText.GetText(TextId.FormDevices_colHostName), Item.Key.Title, Environment.NewLine);
                    string deviceAddress = string.Format("{0} {1}{2}", CoordinatorText.GetText(TextId.FormDevices_colAddress), Item.Key.Address, Environment.NewLine);
                    string deviceModel = string.Format("{0} {1}{2}", CoordinatorText.GetText(TextId.FormDevices_Model), Item.Key.Model, Environment.NewLine);
                    builder.Insert(addCount, deviceModel);
                    builder.Insert(addCount, deviceAddress);
                    builder.Insert(addCount, deviceText);
                    builder.Insert(addCount, diagnosticDate);
                    builder.Insert(addCount, ("**************************************") + Environment.NewLine, 1);
                }
                addCount++;
            }

            SendEmail(subject, builder.ToString());
        }
        #endregion Polling diagnostics helper methods


        #region Events: parent -> child
        public event ExceptionHandler Exception;
        /// <summary>
        /// Also wired to the HAL's Exception event in the constructor, so HAL errors reach the same
        /// listeners through the dispatcher.
        /// </summary>
        private void FireException(Exception ex)
        {
            if (Exception != null)
            {
                _dispatcher.Invoke(Exception, ex);
            }
        }

        public event DeviceHandler DiagnosticsRequestSent;
        /// <summary>
        /// Raised from pool threads, one call per polled device, before its request.
        /// </summary>
        private void FireDiagnosticsRequestSent(Device device)
        {
            if (DiagnosticsRequestSent != null)
            {
                _dispatcher.Invoke(DiagnosticsRequestSent, device);
            }
        }

        public event DiagnosticsHandler DiagnosticsResponseReceived;
        private void FireDiagnosticsResponseReceived(DeviceDiagnostics diagnostics)
        {
            if (DiagnosticsResponseReceived != null)
            {
                _dispatcher.Invoke(DiagnosticsResponseReceived, diagnostics);
            }
        }

        public event EmailHandler EmailSent;
        /// <summary>
        /// Raised once per recipient address, with the same body each time.
        /// </summary>
        private void FireEmailSent(string emailText, string emailAddress)
        {
            if (EmailSent != null)
            {
                _dispatcher.Invoke(EmailSent, emailText, emailAddress);
            }
        }

        public event DateTimeHandler NextPollingTimeChanged;
        /// <summary>
        /// Raised from NextPollTime on every scheduling, including the first one planned in Start.
        /// </summary>
        private void FireNextPollingTimeChanged(DateTime nextStartTime)
        {
            if (NextPollingTimeChanged != null)
            {
                _dispatcher.Invoke(NextPollingTimeChanged, nextStartTime);
            }
        }

        public event BooleanHandler PollingStatusChanged;
        /// <summary>
        /// Raised with true by Start and with false by Pause and Stop.
        /// </summary>
        private void FirePollingStatusChanged(bool isRunning)
        {
            if (PollingStatusChanged != null)
            {
                _dispatcher.Invoke(PollingStatusChanged, isRunning);
            }
        }

        public event UniversalHandler PollingCycleStarting;
        /// <summary>
        /// Raised once for each block of up to 20 devices, before that block is queued.
        /// </summary>
        private void FirePollingCycleStarting()
        {
            if (PollingCycleStarting != null)
            {
                _dispatcher.Invoke(PollingCycleStarting);
            }
        }

        public event UniversalHandler PollingCycleCompleted;
        /// <summary>
        /// Raised after each block's wait has ended, and once more if PollDevices fails.
        /// </summary>
        private void FirePollingCycleCompleted()
        {
            if (PollingCycleCompleted != null)
            {
                _dispatcher.Invoke(PollingCycleCompleted);
            }
        }

        public event DevicePingStatusHandler PingStatusMonitor;
        /// <summary>
        /// Raised after every ping run, whether or not any device changed state.
        /// </summary>
        private void FirePingStatusChanged()
        {
            if (PingStatusMonitor != null)
            {
                _dispatcher.Invoke(PingStatusMonitor);
            }
        }
        #endregion


        #region Delegates
        /// <summary>
        /// Handler signatures for the events above. The cycle, polling-status and ping-status
        /// handlers carry no device data.
        /// </summary>
        public delegate void ExceptionHandler(Exception ex);
        public delegate void DeviceHandler(Device device);
        public delegate void DiagnosticsHandler(DeviceDiagnostics diagnostics);
        public delegate void EmailHandler(string emailText, string emailAddress);
        public delegate void DateTimeHandler(DateTime nextStartTime);
        public delegate void BooleanHandler(bool isRunning);
        public delegate void UniversalHandler();
        public delegate void DevicePingStatusHandler();
        #endregion
    }
}
