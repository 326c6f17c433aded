/*
 * Runs the coordinator's diagnostics, notification and scheduled-task processors, and re-raises
 * their events on the dispatcher of the thread that constructed it. It also handles the data
 * store's last-activity events. A device change starts notifications only for devices not seen
 * before. A panel change stops and restarts notifications for all panels. A settings change pauses
 * and then resumes everything. Start runs startup on a background thread, and Pause, Resume and
 * Stop coordinate the processors with last-activity polling. Builder's data store, permissions and
 * settings must be assigned before construction and use.
 */
using System;
using System.Collections.Generic;
using FenvoBex.TruNav.Common;
using FenvoBex.Hal;
using System.Windows.Threading;
using System.Threading;
using DeviceDiagnostics = FenvoBex.Hal.DeviceDiagnostics;

namespace FenvoBex.TruNav.Server
{
    public class CoordinatorServer : IDisposable
    {
        /// <summary>
        /// Devices already handed to the notification processor. It is seeded at startup and
        /// replaced with the store's full list after each device change.
        /// </summary>
        List<Device> _knownDevices = new List<Device>();
        /// <summary>
        /// Write-only. Setting it also passes the dispatcher to the notification processor, so it
        /// can only be set after that processor exists.
        /// </summary>
        public Dispatcher Dispatcher
        {
            set
            {
                _dispatcher = value;
                _notificationProcessor.Dispatcher = value;
            }
        }
        DiagnosticsProcessor _diagnosticsProcessor;
        public DiagnosticsProcessor DiagnosticsProcessor { get { return _diagnosticsProcessor; } }
        NotificationProcessor _notificationProcessor;
        public NotificationProcessor NotificationProcessor { get { return _notificationProcessor; } }
        ScheduledTaskProcessor _scheduledTaskProcessor;
        public ScheduledTaskProcessor ScheduledTaskProcessor { get { return _scheduledTaskProcessor; } }

        /// <summary>
        /// Dispatcher onto which every Fire method below marshals its event.
        /// </summary>
        private Dispatcher _dispatcher;
        
        public CoordinatorServer()
        {
            _diagnosticsProcessor = new DiagnosticsProcessor();
            _diagnosticsProcessor.DiagnosticsRequestSent += new DiagnosticsProcessor.DeviceHandler(FireDiagnosticsRequestSent);
            _diagnosticsProcessor.DiagnosticsResponseReceived += new DiagnosticsProcessor.DiagnosticsHandler(FireDiagnosticsResponseReceived);
            _diagnosticsProcessor.NextPollingTimeChanged += new DiagnosticsProcessor.DateTimeHandler(FireDiagnosticsNextPollingTimeChanged);
            _diagnosticsProcessor.PollingStatusChanged += new DiagnosticsProcessor.BooleanHandler(FireDiagnosticsPollingStatusChanged);
            _diagnosticsProcessor.PollingCycleStarting += new DiagnosticsProcessor.UniversalHandler(FireDiagnosticPollingCycleStarting);
            _diagnosticsProcessor.PollingCycleCompleted += new DiagnosticsProcessor.UniversalHandler(FireDiagnosticPollingCycleCompleted);
            _diagnosticsProcessor.EmailSent += new DiagnosticsProcessor.EmailHandler(FireDiagnosticsEmailSent);
            _diagnosticsProcessor.Exception += new DiagnosticsProcessor.ExceptionHandler(FireDiagnosticsException);
            _diagnosticsProcessor.PingStatusMonitor += new DiagnosticsProcessor.DevicePingStatusHandler(FirePingStatusChanged);
            
            _notificationProcessor = new NotificationProcessor();
            _notificationProcessor.NotificationReceived += new NotificationProcessor.NotificationHandler(FireNotificationReceived);
            _notificationProcessor.NotificationReceivedBeforeFiltering += new NotificationProcessor.NotificationHandler(FireNotificationReceivedBeforeFiltering);
            _notificationProcessor.EmailSent += new NotificationProcessor.EmailHandler(FireNotificationEmailSent);
            _notificationProcessor.Exception += new NotificationProcessor.ExceptionHandler(FireNotificationException);

            _scheduledTaskProcessor = new ScheduledTaskProcessor(); 

            Builder.CoordinatorDataStore.LastActivityChangedDevice += new CoordinatorDataStore.UniversalHandler(CoordinatorDataStore_LastActivityChangedDevice);
            Builder.CoordinatorDataStore.LastActivityChangedAccessControlPanel += new CoordinatorDataStore.UniversalHandler(CoordinatorDataStore_LastActivityChangedAccessControlPanel);
            Builder.CoordinatorDataStore.LastActivityChangedSettings += new CoordinatorDataStore.UniversalHandler(CoordinatorDataStore_LastActivityChangedSettings);
            
            // Comes after the notification processor is created because the setter forwards to it.
            // It captures the constructing thread's dispatcher, which then receives every
            // re-raised event.
            Dispatcher = Dispatcher.CurrentDispatcher;
           
            // Create and start new dispatcher for our worker Diagnostic thread asynchronously
            _diagnosticsProcessor.diagnosticDispatcherThread = new Thread(() =>
            {                
                // On the new thread, CurrentDispatcher creates that thread's own dispatcher and
                // Run pumps it until shutdown, so work the diagnostics processor posts to it runs
                // on this thread.
                _diagnosticsProcessor.Dispatcher = Dispatcher.CurrentDispatcher;
                Dispatcher.Run();
            });   
           
            _diagnosticsProcessor.diagnosticDispatcherThread.Name = "Diagnostic dispatcher thread";
            _diagnosticsProcessor.diagnosticDispatcherThread.Start();
            _diagnosticsProcessor.diagnosticDispatcherThread.IsBackground = true;
        }

        /// <summary>
        /// Disposes each processor once and nulls its field, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_diagnosticsProcessor != null)
            {
                _diagnosticsProcessor.Dispose();
                _diagnosticsProcessor = null;
            }
            if (_notificationProcessor != null)
            {
                _notificationProcessor.Dispose();
                _notificationProcessor = null;
            }
        }

        /// <summary>
        /// Re-applies permissions and rebuilds the permitted panel list. It then stops
        /// notifications for the panels currently running and starts them for the fresh list, so
        /// every panel is restarted, not only new ones. Any exception is logged and swallowed.
        /// </summary>
        void CoordinatorDataStore_LastActivityChangedAccessControlPanel()
        {
            try
            {
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                Builder.CoordinatorDataStore.BuildListOfPermissionedAccesControlPanel();
                _notificationProcessor.NotificationStop(_notificationProcessor.CurrentPanels);
                _notificationProcessor.NotificationsStart(_notificationProcessor.GetListOfAccessControlPanels());
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error handling last activity control panel", ex);
            }
        }

        /// <summary>
        /// Public, unlike the other last-activity handlers. If starting notifications throws, the
        /// exception is logged before _knownDevices is replaced, so the same devices count as new
        /// again on the next change.
        /// </summary>
        public void CoordinatorDataStore_LastActivityChangedDevice()
        {
            try
            {
                Builder.CoordinatorPermissions.ApplyUserPermissionsToAllFoldersDevicesAndCameras();
                Builder.CoordinatorDataStore.BuildListOfPermissionedDevicesAndCameras();
                HandleLastActivityChanged();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error handling last activity", ex);
            }
        }

        /// <summary>
        /// The difference is taken against the old known list before that list is replaced.
        /// Example: known {A, B} and store {B, C} starts notifications for C only and leaves known
        /// as {B, C}; nothing here stops A.
        /// </summary>
        void HandleLastActivityChanged()
        {
            List<Device> deviceList = GetAddedDevices();
            _notificationProcessor.NotificationsStart(deviceList);
            _knownDevices.Clear();
            _knownDevices.AddRange(Builder.CoordinatorDataStore.Devices);
        }

        List<Device> GetAddedDevices()
        {
            List<Device> devices = new List<Device>();

            foreach (Device newDevice in Builder.CoordinatorDataStore.Devices)
            {
                if (!ContainsDevice(_knownDevices, newDevice)) 
                {
                    devices.Add(newDevice);
                }
            }

            return devices;
        }

        /// <summary>
        /// Linear search with ==, which for Device compares references unless Device overloads that
        /// operator.
        /// </summary>
        bool ContainsDevice(List<Device> list, Device device)
        {
            foreach (Device d in list)
            {
                if (d == device) return true;
            }

            return false;
        }

        void CoordinatorDataStore_LastActivityChangedSettings()
        {
            ReloadDataStore();
        }

        /// <summary>
        /// Pausing and then resuming makes Resume reload server settings while polling and the
        /// processors are paused.
        /// </summary>
        void ReloadDataStore()
        {
            Pause();
            Resume();
        }

        /// <summary>
        /// Polling is paused before the processors, and Resume restarts it only after both
        /// processors have resumed.
        /// </summary>
        public void Pause()
        {
            Builder.CoordinatorDataStore.LastActivityPollingPause();
            DiagnosticsProcessor.Pause();
            NotificationProcessor.Pause();
        }

        /// <summary>
        /// Server settings are refreshed before either processor resumes.
        /// </summary>
        public void Resume()
        {
            Builder.CoordinatorSettings.RefreshServerSetting();
            DiagnosticsProcessor.Resume();
            NotificationProcessor.Resume();
            Builder.CoordinatorDataStore.LastActivityPollingResume();
        }

        /// <summary>
        /// Stops in the same order as Pause, with last-activity polling first.
        /// </summary>
        public void Stop()
        {
            Builder.CoordinatorDataStore.LastActivityPollingStop();
            DiagnosticsProcessor.Stop();
            NotificationProcessor.Stop();
        }

        /// <summary>
        /// Startup runs on a background thread so the caller is not blocked; an exception from
        /// DoStart is logged on that thread, not thrown to the caller.
        /// </summary>
        public void Start()
        {
            new Thread(() =>
            {
                try
                {
                    DoStart();
                }
                catch (Exception ex)
                {
                    CoordinatorLogging.LogError("CoordinatorServer failed to start", ex);
                }
            })
            { Name = "CoordinatorServer.Start", IsBackground = true }.Start();
                
        }

        /// <summary>
        /// Throws when no current user is set; Start's thread logs that exception and nothing is
        /// started. Seeding _knownDevices here means the first device change starts notifications
        /// only for devices added after startup.
        /// </summary>
        void DoStart()
        {
            CoordinatorLogging.LogInfo("CoordinatorServer starting");

            if (Builder.CoordinatorDataStore.CurrentUser == null)
            {
                throw new Exception("CoordinatorServer couldn't login: no user specified");
            }
            List<Device> devices = Builder.CoordinatorDataStore.Devices; 
            List<DeviceFolder> deviceFolders = Builder.CoordinatorDataStore.DeviceFolders;             

           _knownDevices.AddRange(devices);
         
            StartProcessors();
            CoordinatorLogging.LogInfo("CoordinatorServer started");
        }

        /// <summary>
        /// If the diagnostics processor's Start throws, the notification processor's Start is
        /// skipped. The exception is logged and not rethrown, so DoStart still logs that the server
        /// started.
        /// </summary>
        void StartProcessors()
        {
            try
            {
                DiagnosticsProcessor.Start();
                NotificationProcessor.Start();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Failed to start Notifications or Diagnostic processors", ex);             
            }
        }

        #region Events
        public delegate void ExceptionHandler(Exception ex);
        public event ExceptionHandler DiagnosticsException;
        /// <summary>
        /// BeginInvoke queues the handlers on _dispatcher and returns at once, so the processor's
        /// thread does not wait for subscribers. The delegate read at the null check is the one
        /// that gets queued.
        /// </summary>
        private void FireDiagnosticsException(Exception ex)
        {
            if (DiagnosticsException != null)
                _dispatcher.BeginInvoke(DiagnosticsException, ex);
        }

        public event ExceptionHandler NotificationException;
        private void FireNotificationException(Exception ex)
        {
            if (NotificationException != null)
                _dispatcher.BeginInvoke(NotificationException, ex);
        }

        public delegate void DeviceHandler(Device device);
        public event DeviceHandler DiagnosticsRequestSent;
        private void FireDiagnosticsRequestSent(Device device)
        {
            if (DiagnosticsRequestSent != null)
                _dispatcher.BeginInvoke(DiagnosticsRequestSent, device);
        }

        public delegate void DiagnosticsHandler(DeviceDiagnostics diagnostics);
        public event DiagnosticsHandler DiagnosticsResponseReceived;
        private void FireDiagnosticsResponseReceived(DeviceDiagnostics diagnostics)
        {
            if (DiagnosticsResponseReceived != null)
                _dispatcher.BeginInvoke(DiagnosticsResponseReceived, diagnostics);
        }

        /// <summary>
        /// Shared by the diagnostics and notification email events.
        /// </summary>
        public delegate void EmailHandler(String emailText, String emailAddress);
        public event EmailHandler DiagnosticsEmailSent;
        private void FireDiagnosticsEmailSent(String emailText, String emailAddress)
        {
            if (DiagnosticsEmailSent != null)
                _dispatcher.BeginInvoke(DiagnosticsEmailSent, emailText, emailAddress);
        }
        
        public delegate void DateTimeHandler(DateTime nextStartTime);
        public event DateTimeHandler DiagnosticsNextPollingTimeChanged;
        private void FireDiagnosticsNextPollingTimeChanged(DateTime nextStartTime)
        {
            if (DiagnosticsNextPollingTimeChanged != null)
                _dispatcher.BeginInvoke(DiagnosticsNextPollingTimeChanged, nextStartTime);
        }

        public delegate void BooleanHandler(bool isRunning);
        public event BooleanHandler DiagnosticsPollingStatusChanged;
        private void FireDiagnosticsPollingStatusChanged(bool isRunning)
        {
            if (DiagnosticsPollingStatusChanged != null)
                _dispatcher.BeginInvoke(DiagnosticsPollingStatusChanged, isRunning);
        }

        /// <summary>
        /// Parameterless handler shared by both polling-cycle events.
        /// </summary>
        public delegate void UniversalHandler();
        public event UniversalHandler DiagnosticPollingCycleStarting;
        private void FireDiagnosticPollingCycleStarting()
        {
            if (DiagnosticPollingCycleStarting != null)
                _dispatcher.BeginInvoke(DiagnosticPollingCycleStarting);
        }

        public event UniversalHandler DiagnosticPollingCycleCompleted;
        private void FireDiagnosticPollingCycleCompleted()
        {
            if (DiagnosticPollingCycleCompleted != null)
                _dispatcher.BeginInvoke(DiagnosticPollingCycleCompleted);
        }

        public delegate void NotificationHandler(Notification notification);
        public event NotificationHandler NotificationReceived;
        private void FireNotificationReceived(Notification notification)
        {
            if (NotificationReceived != null)
                _dispatcher.BeginInvoke(NotificationReceived, notification);
        }

        public event NotificationHandler NotificationReceivedBeforeFiltering;
        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the raising thread blocks until subscribers have
        /// run on the dispatcher thread.
        /// </summary>
        private void FireNotificationReceivedBeforeFiltering(Notification notification)
        {
            if (NotificationReceivedBeforeFiltering != null)
                _dispatcher.Invoke(NotificationReceivedBeforeFiltering, notification);
        }

        public event EmailHandler NotificationEmailSent;
        private void FireNotificationEmailSent(String emailText, String emailAddress)
        {
            if (NotificationEmailSent != null)
                _dispatcher.BeginInvoke(NotificationEmailSent, emailText, emailAddress);
        }

        public delegate void DevicePingStatusHandler();
        public event DevicePingStatusHandler PingStatusMonitor;
        /// <summary>
        /// Also synchronous through Invoke, like NotificationReceivedBeforeFiltering.
        /// </summary>
        private void FirePingStatusChanged()
        {
            if (PingStatusMonitor != null)
                _dispatcher.Invoke(PingStatusMonitor);
        }

        #endregion //Events
    }
}
