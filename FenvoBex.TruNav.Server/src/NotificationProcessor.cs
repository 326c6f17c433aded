/*
 * Collects notifications from recorders and cameras (through CoordinatorHal) and from
 * access-control panels, filters and queues them, then drains the queue on a dispatcher thread. On
 * that thread each notification is permission-checked, saved to the data store, raised as events,
 * matched against custom notification rules and, when settings allow, emailed. The constructor
 * starts a background polling thread at once. Start then opens the device and panel listeners and
 * an hourly purge timer, and Pause and Resume gate enqueueing and that timer. The queue is shared
 * by the receiving callbacks and the drain, so every enqueue and dequeue locks on the queue
 * object. Custom rule conditions keep last-occurrence timestamps that this class changes while it
 * processes notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Threading;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using Timer = System.Timers.Timer;
using Encoder = FenvoBex.Hal.Encoder;

namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// Owns the processing thread, the purge timer and the CoordinatorHal instance, and releases
    /// them in Dispose. Stop is the only member that ends the polling loop.
    /// </summary>
    public class NotificationProcessor : IDisposable
    {
        /// <summary>
        /// Consulted only in CoordinatorHal_NotificationReceived, after the heartbeat check.
        /// SpamFilterEnabled reads and writes its enabled flag directly.
        /// </summary>
        private SpamFilter _spamFilter = new SpamFilter();
        /// <summary>
        /// Created and subscribed in the constructor, given the same dispatcher as this class, and
        /// disposed in Dispose. Only device notifications arrive through it. Panel notifications
        /// come through _coordinatorAcessControl.
        /// </summary>
        private CoordinatorHal _coordinatorHal;
        /// <summary>
        /// Starts true, so Heartbeat notifications are dropped before the spam filter unless a
        /// caller sets IgnoreHeartbeats to false.
        /// </summary>
        private bool _ignoreHeartbeats = true;
        /// <summary>
        /// Created on the first NotificationsInitialize call and reused afterwards. The panel
        /// overload of NotificationsStart and NotificationStop dereference it, so
        /// NotificationsInitialize must have run before either is called.
        /// </summary>
        private CoordinatorAccessControl _coordinatorAcessControl;
        /// <summary>
        /// Runs ProcessNotifications from construction onwards. Dispose joins it for up to one
        /// second, and NotificationsStop aborts it. Both then set it to null, so each only acts
        /// once.
        /// </summary>
        private Thread _processingThread;
        private AutoResetEvent _notificationsReceived;
        /// <summary>
        /// Filled by both notification handlers and drained by ProcessNotificationsOnUiThread. The
        /// queue object doubles as the lock for those accesses.
        /// </summary>
        private Queue<Notification> _notificationQueue;
        /// <summary>
        /// One-shot timer with a one-hour interval. PurgeTimer_Elapsed re-arms it after every tick,
        /// so ticks never overlap. It is null before Start and after Dispose.
        /// </summary>
        private Timer _purgeTimer;
        /// <summary>
        /// Failure counter used only by LogEmailException to thin out repeated email-failure log
        /// entries. It is never reset by a successful send.
        /// </summary>
        private int _emailFailedCount;
        /// <summary>
        /// Read at the top of each pass of the polling loop. Only Stop sets it, so the loop ends at
        /// most one pass after Stop is called.
        /// </summary>
        private bool _stopRequested;
        /// <summary>
        /// While set, device notifications are dropped at arrival. Access-panel notifications and
        /// anything already queued are still processed.
        /// </summary>
        private bool _pauseRequested;
        /// <summary>
        /// Every event in this class and every queue drain runs on this dispatcher through a
        /// synchronous Invoke.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Panels that are currently connected and listening. Panels are added before connecting,
        /// removed again if the connection fails, and removed when stopped.
        /// </summary>
        private List<AccessControlPanel> _currentPanels;
        /// <summary>
        /// Custom rules loaded from the data store. Their conditions hold per-type occurrence
        /// timestamps that the processing methods overwrite, so reloading the rules discards that
        /// accumulated state.
        /// </summary>
        public List<CustomNotification> CustomNotifications;
        /// <summary>
        /// Write-only. Passing the same dispatcher to the HAL keeps both objects marshalling to one
        /// thread.
        /// </summary>
        public Dispatcher Dispatcher
        {
            set
            {
                _dispatcher = value;
                _coordinatorHal.Dispatcher = value;
            }
        }

        public bool SpamFilterEnabled
        {
            get
            {
                return _spamFilter.SpamFilterEnabled;
            }
            set
            {
                _spamFilter.SpamFilterEnabled = value;
            }
        }

        public bool IgnoreHeartbeats
        {
            get
            {
                return _ignoreHeartbeats;
            }
            set
            {
                _ignoreHeartbeats = value;
            }
        }

        /// <summary>
        /// The order matters. The HAL is hooked up first, then the lifespan is clamped, then the
        /// queue and dispatcher are set up. The thread starts last, because its loop reads the
        /// queue and the dispatcher from its first pass.
        /// </summary>
        public NotificationProcessor()
        {
            _coordinatorHal = new CoordinatorHal();
            _coordinatorHal.NotificationReceived += new CoordinatorHal.NotificationsHandler(CoordinatorHal_NotificationReceived);

            // Enforces a minimum retention of one day in the shared settings. For example, a
            // stored lifespan of 12 hours is raised to 24 hours. This keeps the whole-day count
            // later passed to the purge calls at one or more.
            if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan < TimeSpan.FromDays(1))
            {
                Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan = TimeSpan.FromDays(1);
            }

            // Must exist before the thread starts, because ProcessNotifications checks its Count
            // immediately.
            _notificationQueue = new Queue<Notification>();
            _notificationsReceived = new AutoResetEvent(false);

            // Goes through the property so the HAL receives the dispatcher too.
            // Dispatcher.CurrentDispatcher belongs to the constructing thread, and one is created
            // if that thread has none. The processing work and every event therefore run on the
            // thread that built this object.
            Dispatcher = Dispatcher.CurrentDispatcher;

            // A background thread does not keep the process alive. It starts before Start is
            // called and simply finds an empty queue until notifications arrive.
            _processingThread = new Thread(ProcessNotifications);
            _processingThread.Name = "Notification Processor";
            _processingThread.IsBackground = true;
            _processingThread.Start();
        }

        /// <summary>
        /// Receives panel notifications. Unlike the device handler, it applies no pause, address,
        /// heartbeat or spam checks before enqueueing.
        /// </summary>
        private void CoordinatorAcessControl_NotifcationReceived(AccessControlPanel panel, Notification notification)
        {
            CoordinatorLogging.LogInfo("CoordinatorAcessControl_NotifcationReceived");

            lock (_notificationQueue)
            {
                _notificationQueue.Enqueue(notification);
            }
        }

        /// <summary>
        /// Opens the listeners before creating the timer, so the first purge check happens one hour
        /// after startup, not at startup.
        /// </summary>
        public void Start()
        {
            CoordinatorLogging.LogInfo("NotificationProcessor starting");

            NotificationsInitialize();
            _purgeTimer = new Timer();
            _purgeTimer.Stop();
            // With AutoReset off the timer fires once per Start. PurgeTimer_Elapsed restarts it in
            // its finally block, which keeps ticks from overlapping even if a purge takes longer
            // than the interval.
            _purgeTimer.AutoReset = false;
            _purgeTimer.Interval = TimeSpan.FromHours(1).TotalMilliseconds; // 1 hour
            _purgeTimer.Elapsed += new ElapsedEventHandler(PurgeTimer_Elapsed);
            _purgeTimer.Start();

            CoordinatorLogging.LogInfo("NotificationProcessor started");
        }

        /// <summary>
        /// Requires Start to have run, because it stops the timer. Notifications already queued are
        /// still drained and processed. Only new device notifications are dropped.
        /// </summary>
        public void Pause()
        {
            _pauseRequested = true;
            _purgeTimer.Stop();
        }
        
        /// <summary>
        /// Reloads the custom rules before accepting notifications again, which discards any
        /// occurrence timestamps held by the previous rule objects.
        /// </summary>
        public void Resume()
        {
            LoadCustomNotifications();
            _pauseRequested = false;
            _purgeTimer.Start();
        }

        /// <summary>
        /// Setting the flag first lets the polling loop exit, so the one-second join in Dispose can
        /// see the thread finish.
        /// </summary>
        public void Stop()
        {
            _stopRequested = true;
            Dispose();
        }

        /// <summary>
        /// Clears pending notifications without processing them, disposes the HAL, and closes and
        /// releases the timer. The join waits at most one second. Only Stop sets _stopRequested, so
        /// the loop ends only if Stop was the caller.
        /// </summary>
        public void Dispose()
        {
            _notificationQueue.Clear();
            _coordinatorHal.Dispose();

            if (_purgeTimer != null)
            {
                _purgeTimer.Close();
                _purgeTimer.Dispose();
                _purgeTimer = null;
            }

            if (_processingThread == null)
            {
                return;
            }

            _processingThread.Join(1000);
            _processingThread = null;
        }

        /// <summary>
        /// Fills the data store caches that are still empty, loads custom rules, keeps only devices
        /// whose driver is installed, then starts panels before devices. Any exception is wrapped
        /// and raised through the Exception event, not thrown. A failure part way through leaves
        /// the later steps undone.
        /// </summary>
        public void NotificationsInitialize()
        {
            try
            {
                CoordinatorLogging.LogInfo("NotificationsInitialize: entering");
                
                // Each collection is populated only when it is empty, so repeated initialization
                // does not reload data that is already present.
                if (Builder.CoordinatorDataStore.DataStore.Device.Count == 0)
                {
                    Builder.CoordinatorDataStore.DevicesAndCamerasPopulate();
                }

                if (Builder.CoordinatorDataStore.DataStore.AccessControlPanel.Count == 0)
                {
                    Builder.CoordinatorDataStore.AccessControlPanelsPopulate();
                }

                if (Builder.CoordinatorDataStore.DataStore.NotificationHistory.Count == 0)
                {
                    Builder.CoordinatorDataStore.NotificationsPopulate();
                }

                LoadCustomNotifications();

                CoordinatorLogging.LogInfo("NotificationsInitialize: getting list of supported devices");

                var devices = GetListOfDevicesSupported();

                CoordinatorLogging.LogInfo("NotificationsInitialize: found " + devices.Count.ToString() + " devices");

                // Reusing the existing instance keeps its connections and its handler subscription
                // across repeated initialization.
                if (_coordinatorAcessControl == null)
                {
                    _coordinatorAcessControl = new CoordinatorAccessControl();
                }

                NotificationsStart(GetListOfAccessControlPanels());
                NotificationsStart(devices);

                CoordinatorLogging.LogInfo("NotificationsInitialize: exiting");
            }
            catch (Exception ex)
            {
                FireException(new Exception("Failed to start notification listener", ex));
            }
        }

        /// <summary>
        /// Clears the old list before replacing it. CustomNotifications stays null until this first
        /// runs, and the processing methods iterate it.
        /// </summary>
        private void LoadCustomNotifications()
        {
            if(CustomNotifications != null)
            {
                CustomNotifications.Clear();
            }

            CustomNotifications = Builder.CoordinatorDataStore.CustomNotificationGet().CustomNotifications;
        }

        /// <summary>
        /// Sets each device's listener port from its type before handing the list to the HAL, so
        /// the HAL sees the final ports. An empty list returns without logging or calling the HAL.
        /// </summary>
        public void NotificationsStart(List<Device> devices)
        {
            if (devices.Count == 0)
            {
                return;
            }

            CoordinatorLogging.LogInfo("NotificationsStart: setting notification ports");
            foreach (Device device in devices)
            {
                SetNotificationPort(device);
            }

            CoordinatorLogging.LogInfo("NotificationsStart: calling Hal.NotificationsStart");
            _coordinatorHal.NotificationsStart(devices);
        }

        /// <summary>
        /// The getter never returns null; a missing list is replaced by a new empty one. The setter
        /// accepts any list, including null, and the next read turns null back into an empty list.
        /// </summary>
        public List<AccessControlPanel> CurrentPanels
        {
            get
            {
                if (_currentPanels == null)
                {
                    _currentPanels = new List<AccessControlPanel>();
                }

                return _currentPanels;
            }
            set
            {
                _currentPanels = value;
            }
        }

        /// <summary>
        /// Records each panel not already tracked (Contains uses the panel's equality), then
        /// connects each one synchronously. Only panels that connect get notifications started, and
        /// a panel that fails to connect is removed even if it was tracked before this call.
        /// </summary>
        public void NotificationsStart(List<AccessControlPanel> panels)
        {
            if (panels.Count == 0)
            {
                return;
            }

            if (_currentPanels == null)
            {
                _currentPanels = new List<AccessControlPanel>();
            }

            foreach (AccessControlPanel panel in panels)
            {
                if (!_currentPanels.Contains(panel))
                {
                    _currentPanels.Add(panel);
                }
            }

            CoordinatorLogging.LogInfo("NotificationsStart: calling AccessControl.NotificationsStart starting");
            CoordinatorLogging.LogInfo(string.Format("NotificationsStart: Panels found = {0}", panels.Count));

            // Iterates the argument, not _currentPanels, so removing a failed panel from the
            // tracked list does not disturb this loop.
            foreach (AccessControlPanel panel in panels)
            {
                if (_coordinatorAcessControl.ConnectSync(panel))
                {
                    _coordinatorAcessControl.NotificationStart(panel);
                }
                else
                {
                    _currentPanels.Remove(panel);
                }
            }

            // Removing before adding leaves exactly one subscription, even though this method runs
            // on every initialization. Delegates with the same target and method compare equal, so
            // the removal matches the earlier one.
            _coordinatorAcessControl.NotificationReceived -= new CoordinatorAccessControl.AccessControlPanelNotificationHandler(CoordinatorAcessControl_NotifcationReceived);
            _coordinatorAcessControl.NotificationReceived += new CoordinatorAccessControl.AccessControlPanelNotificationHandler(CoordinatorAcessControl_NotifcationReceived);
            
            CoordinatorLogging.LogInfo("NotificationsStart: calling AccessControl.NotificationsStart  exiting");
        }

        /// <summary>
        /// An empty list returns at once. Otherwise the HAL stops listening for every device in the
        /// list.
        /// </summary>
        public void NotificationsStop(List<Device> devices)
        {
            if (devices.Count == 0)
            {
                return;
            }

            CoordinatorLogging.LogInfo("NotificationsStop: stopping recorder notifications");
            _coordinatorHal.NotificationsStop(devices);
        }

        /// <summary>
        /// Stops notifications and disconnects each panel, then drops it from the tracked list.
        /// </summary>
        public void NotificationStop(List<AccessControlPanel> panels)
        {
            if (panels.Count == 0)
            {
                return;
            }

            CoordinatorLogging.LogInfo("NotificationsStop: stopping access panel notifications");

            // Enumerates a snapshot, so passing CurrentPanels itself still works while its items
            // are being removed.
            foreach (AccessControlPanel panel in panels.ToArray())
            {
                _coordinatorAcessControl.NotificationStop(panel);
                _coordinatorAcessControl.DisconnectSync(panel);

                if (_currentPanels != null)
                {
                    _currentPanels.Remove(panel);
                }
            }
        }

        /// <summary>
        /// Keeps only devices whose type has a driver installed in the HAL. Other devices are never
        /// started or given a port.
        /// </summary>
        private List<Device> GetListOfDevicesSupported()
        {
            var devices = new List<Device>();

            foreach (Device device in Builder.CoordinatorDataStore.Devices)
            {
                if (!_coordinatorHal.IsDriverInstalled(device.Type))
                {
                    continue;
                }

                devices.Add(device);
            }

            return devices;
        }

        /// <summary>
        /// Returns the data store's own list, so callers see and change the same instance.
        /// </summary>
        public List<AccessControlPanel> GetListOfAccessControlPanels()
        {
            return Builder.CoordinatorDataStore.AccessControlPanels;
        }

        /// <summary>
        /// Maps a device type to the configured TCP listener port for its family. All types in a
        /// family share one port, and types not listed keep whatever NotificationPort they already
        /// had.
        /// </summary>
        public void SetNotificationPort(Device device)
        {
            switch (device.Type)
            {
                    // spectrum
                case DeviceType.GtWin4000:
                case DeviceType.GtWin2000:
                case DeviceType.EmHunter:
                case DeviceType.SpWin4000Server:
                case DeviceType.SpWin4000Client:
                case DeviceType.SpWin2000:
                case DeviceType.CctvRelay:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_SymTcpListenerPort;
                    break;

                    // for Hikvision notifications are broadcast. So listen on a single port
                case DeviceType.HikDvr:
                case DeviceType.HikNvr:
                case DeviceType.HikCamera:
                case DeviceType.HikEncoder:
                case DeviceType.HikDecoder:
                case DeviceType.HikHybridDvr:
                case DeviceType.HikMobileDvr:
                case DeviceType.HikPtzCamera:
                case DeviceType.HikDomeCamera:
                case DeviceType.HikBulletCamera:
                case DeviceType.HikBoxCamera:
                case DeviceType.HikFisheyeCamera:
                case DeviceType.HikThermalCamera:
                case DeviceType.HikCompactNvr:
                case DeviceType.HikEnterpriseNvr:
                case DeviceType.HikTurboDvr:
                case DeviceType.HikPoeNvr:
                case DeviceType.HikStandaloneDvr:
                case DeviceType.HikMiniDvr:
                case DeviceType.HikAnalyticsCamera:
                case DeviceType.HikPanoramicCamera:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_HikTcpListenerPort;
                    break;

                // Each of the remaining families reads its own listener-port setting, so changing
                // one setting moves every device type in that family together.
                case DeviceType.GoVisionDvr:
                case DeviceType.GoVisionDvs:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_GoVisionTcpListenerPort;
                    break;

                case DeviceType.EverfocusNvr:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_EverFocusTcpListenerPort;
                    break;

                case DeviceType.DynNvr:
                case DeviceType.DynDvr:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_DynTcpListenerPort;
                    break;

                case DeviceType.VisNvrDvr:
                    device.NotificationPort = Builder.CoordinatorDataStore.Settings.Server.Service.NotificationWriter_VisTcpListenerPort;
                    break;
            }
        }

        /// <summary>
        /// Aborts the polling thread and clears the reference. A later Dispose then skips its join,
        /// and nothing in this class restarts the thread.
        /// </summary>
        public void NotificationsStop()
        {
            if (_processingThread == null)
            {
                return;
            }

            _processingThread.Abort();
            _processingThread = null;
        }

        /// <summary>
        /// Compares hours since the last purge with the lifespan in hours. For example, with a
        /// one-day lifespan (24 h) and the last purge 25 hours ago, 25 &gt;= 24, so a purge runs.
        /// Because the check runs hourly, a purge happens within about an hour of the lifespan
        /// expiring.
        /// </summary>
        private void PurgeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Keeps the timer disabled while the purge runs, so a slow purge cannot overlap
                // the next tick.
                _purgeTimer.Enabled = false;

                // Is it time to purge?
                if (DateTime.Now.Subtract(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_LastNotificationPurgeTime).TotalHours >= Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan.TotalHours)
                {
                    // The stored purge time is only updated after both purge calls return. If
                    // either throws, the next hourly tick retries.
                    CoordinatorLogging.LogInfo("Purging notification history. Days to retain: " + Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan.Days.ToString());
                    // Both calls receive the whole-day part of the lifespan, so a lifespan of 36
                    // hours passes 1.
                    Builder.CoordinatorDataStore.NotificationsPurge(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan.Days);
                    Builder.CoordinatorDataStore.NotificationsDeleteForPurge(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_NotificationLifeSpan.Days);
                    // Saving the time to the server settings keeps the interval measured across
                    // restarts rather than from process start.
                    Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_LastNotificationPurgeTime = DateTime.Now;
                    Builder.CoordinatorDataStore.Settings.SettingsServerSave();
                }
            }
            finally
            {
                // Runs even when the purge throws, so the hourly checks continue.
                _purgeTimer.Start();
            }
        }

        #region Notification splitting into queue

        /// <summary>
        /// Filters in a fixed order before enqueueing: null, paused, no device address, heartbeat
        /// (when ignored), then spam. An earlier check means a notification never reaches a later
        /// one, so dropped heartbeats are never shown to the spam filter. Failures are logged and
        /// raised through Exception rather than thrown to the HAL.
        /// </summary>
        public void CoordinatorHal_NotificationReceived(Notification notification)
        {
            try
            {
                if (notification == null)
                {
                    return;
                }

                if (_pauseRequested)
                {
                    return;
                }

                if (string.IsNullOrEmpty(notification.DeviceAddress))
                {
                    CoordinatorLogging.LogWarning(string.Format("{0} notification arrived with no device address. Notification ignored.", notification.Type));
                    return;
                }

                if (IgnoreHeartbeats && notification.Type == NotificationType.Heartbeat)
                {
                    CoordinatorLogging.LogWarning(string.Format("Heartbeat notification from device at {0} ignored.", notification.DeviceAddress));
                    return;
                }

                if (_spamFilter.IsSpam(notification))
                {
                    CoordinatorLogging.LogWarning(string.Format("{0} notification from device at {1} filtered out by antispam filter. Further spam will be ignored.", notification.Type, notification.DeviceAddress));
                    return;
                }
                
                // The lock is held only for the log call and the enqueue, so the drain on the
                // dispatcher thread is blocked only briefly.
                lock (_notificationQueue)
                {
                    CoordinatorLogging.LogInfo(string.Format("Enqueing notification {0}", notification.Message));
                    _notificationQueue.Enqueue(notification);
                }
            }
            catch (Exception ex)
            {
                var ex2 = new Exception(string.Format("Problem with received notification ({0}) from device at {1}: {2}", notification.Type, notification.DeviceAddress, ex.Message), ex);
                CoordinatorLogging.LogError(ex2);
                FireException(ex2);
            }
        }

        #endregion

        #region Notification processing

        /// <summary>
        /// Polls every 50 ms until Stop sets the flag, so a new notification waits up to about 50
        /// ms plus any drain already in progress.
        /// </summary>
        private void ProcessNotifications()
        {
            while (!_stopRequested)
            {
                DoProcessNotifications();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// True while either the data store or its data adapter is populating devices and cameras.
        /// </summary>
        private bool PopulatingDevicesAndCameras
        {
            get
            {
                return Builder.CoordinatorDataStore.PopulatingDevicesAndCameras || Builder.CoordinatorDataStore.DataAdapter.PopulatingDevicesAndCameras;
            }
        }

        /// <summary>
        /// Leaves everything queued while the queue is empty or a populate is running. Otherwise
        /// Invoke blocks this thread until the dispatcher has drained the queue, so two drains
        /// never run at once.
        /// </summary>
        private void DoProcessNotifications()
        {
            if(_notificationQueue.Count == 0)
            {
                return;
            }

            if(PopulatingDevicesAndCameras)
            {
                return;
            }

            _dispatcher.Invoke(new UniversalHandler(ProcessNotificationsOnUiThread));
        }

        /// <summary>
        /// Keeps going until the queue is empty, so notifications that arrive during the drain are
        /// handled in the same pass. The lock covers only the dequeue, so handlers can keep
        /// enqueueing while a notification is processed.
        /// </summary>
        private void ProcessNotificationsOnUiThread()
        {
            Notification notification = null;

            // An exception ends this drain. The notification being processed is already dequeued
            // and is lost, and the ones behind it wait for the next pass.
            try
            {
                while (_notificationQueue.Count > 0)
                {
                    lock (_notificationQueue)
                    {
                        notification = _notificationQueue.Dequeue();
                        CoordinatorLogging.LogInfo(string.Format("  Dequeing notification {0}", notification.Message));
                    }

                    ProcessNotification(notification);
                }
            }
            catch (Exception ex)
            {
                Exception ex2;
                // The variable still holds null only if the failure came before the first dequeue
                // finished.
                if (notification == null)
                {
                    ex2 = new Exception("Notification is null", ex);
                }
                else
                {
                    ex2 = new Exception(string.Format("Notification ({0}) from device at {1}", notification.Type, notification.DeviceAddress), ex);
                }

                var ex3 = new Exception("Error processing notifications on UI thread", ex2);
                CoordinatorLogging.LogError(ex3);
                FireException(ex3);
            }
        }

        /// <summary>
        /// Access-panel and device notifications follow separate paths. Each path checks
        /// permission, saves the notification, raises NotificationReceived, evaluates custom rules
        /// and considers email, but in slightly different orders.
        /// </summary>
        public void ProcessNotification(Notification notification)
        {
            if (notification == null)
            {
                return;
            }

            CoordinatorLogging.LogInfo("Processing notification");
            // Fires before any lookup or permission check, so subscribers also see notifications
            // from unknown devices and ones the user may not view.
            FireNotificationReceivedBeforeFiltering(notification);

            if (notification is NotificationAccessControl)
            {
                // The panel may be null. The permission check then allows the notification only
                // for a remote server or a user with server-wide rights.
                var panel = Builder.CoordinatorDataStore.GetAccessPanelByAddressOrMacAddress(notification.DeviceAddress);

                if (!UserHasPermissionToViewAccessPanelNotification(notification, panel))
                {
                    return;
                }

                CoordinatorLogging.LogInfo(string.Format("Saving {0} notification from device: {1}", notification.Type, notification.DeviceAddress));
                Builder.CoordinatorDataStore.NotificationAdd(notification);
                ProcessCustomNotificationAccess(notification);
                FireNotificationReceived(notification);
                // Unlike the device path, this email call is not gated on IsServerConfigured. The
                // panel overload decides solely from the type and the settings.
                EmailNotification(notification, panel);
                return;
            }

            // Matches by address or MAC address. A notification that matches no device is logged
            // and dropped after the before-filtering event has already fired.
            var device = Builder.CoordinatorDataStore.GetDeviceByAddressOrMacAddress(notification.DeviceAddress, notification.MacAddress);

            if (device == null)
            {
                CoordinatorLogging.LogInfo(string.Format("Ignoring {0} notification from device {1}: unknown device", notification.Type, notification.DeviceAddress));
                return;
            }

            if (!UserHasPermissionToViewNotification(notification, device))
            {
                return;
            }

            CoordinatorLogging.LogInfo(string.Format("Saving {0} notification from device: {1}", notification.Type, notification.DeviceAddress));
            // Saved before NotificationReceived fires and before custom rules run, so any
            // rule-generated notification is stored after the one that triggered it.
            Builder.CoordinatorDataStore.NotificationAdd(notification);
            CoordinatorLogging.LogInfo(string.Format("Saved {0} notification from device: {1}", notification.Type, notification.DeviceAddress));
            FireNotificationReceived(notification);

            // Custom rules are evaluated whether or not the email server is configured, so their
            // combined notifications can still be emailed by EmailNotification's custom overload.
            ProcessCustomNotificationVideo(notification, device);

            if (!Builder.CoordinatorEmail.IsServerConfigured)
            {
                return;
            }

            EmailNotification(notification, device);
        }

        /// <summary>
        /// A remote server, or a user allowed to view notifications server-wide, sees everything. With no
        /// camera numbers, the device-level permission decides.
        /// </summary>
        private bool UserHasPermissionToViewNotification(Notification notification, Device device)
        {
            // The remote-server bypass is checked before any user permission lookup.
            if (Builder.CoordinatorDataStore.Settings.Machine.IsServerRemote)
            {
                return true;
            }

            // If you can view notifications server-wide, then you can see all notifications
            if (Builder.CoordinatorDataStore.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.ViewNotifications))
            {
                return true;
            }

            if (notification.CameraNumbers == null)
            {
                return Builder.CoordinatorDataStore.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Device, device.Id, PermissionCodeEnum.ViewNotifications);
            }

            // One authorized camera is enough, but a camera number the data store cannot find ends
            // the check at once with false. With numbers [3, 5], an unknown 3 gives false even if
            // 5 is authorized. With 3 known but unauthorized and 5 authorized, the result is true.
            // An empty list gives false.
            foreach (int cameraNumber in notification.CameraNumbers)
            {
                var camera = Builder.CoordinatorDataStore.FindCamera(device, cameraNumber);

                if (camera == null)
                {
                    return false;
                }

                if (Builder.CoordinatorDataStore.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Camera, camera.Id, PermissionCodeEnum.ViewNotifications))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same shape as the device check, but it uses ManageAccessNotifications at server level
        /// and then at the level of this panel. A null panel is refused once the two bypasses fail.
        /// </summary>
        private bool UserHasPermissionToViewAccessPanelNotification(Notification notification, AccessControlPanel panel)
        {
            if (Builder.CoordinatorDataStore.Settings.Machine.IsServerRemote)
            {
                return true;
            }

            if (Builder.CoordinatorDataStore.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.Server, 0, PermissionCodeEnum.ManageAccessNotifications))
            {
                return true;
            }

            if (panel == null)
            {
                return false;
            }

            return Builder.CoordinatorDataStore.CoordinatorPermissions.CurrentUserPermissions.IsUserAuthorized(DirectoryNodeType.AccsessControlPanel, panel.Id, PermissionCodeEnum.ManageAccessNotifications);
        }

        #endregion

        #region Email

        /// <summary>
        /// Each group of types is gated by its own setting. Types not listed are never emailed from
        /// here. SendEmail then picks the recipients.
        /// </summary>
        public void EmailNotification(Notification notification, Device device)
        {
            switch (notification.Type)
            {
                case NotificationType.GeneralNotification:
                case NotificationType.GtSensorAlarm:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnAlarm)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtVideoLoss:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnVideoLoss)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtImageChanged:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnMotion)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtDiskFull:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnDiskFull)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtDiskFailed:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnDiskFailure)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtAlert:
                case NotificationType.Dm365DetectedPerson:
                case NotificationType.Dm365DetectedFace:
                case NotificationType.Dm365DetectedVehicle:
                case NotificationType.Dm365TripwireTriggered:
                case NotificationType.Dm365LoiteringStarted:
                case NotificationType.Dm365LoiteringEnded:
                case NotificationType.Dm365ObjectLeft:
                case NotificationType.Dm365ObjectRemoved:
                case NotificationType.Dm365PerimeterBreached:
                case NotificationType.Dm365PerimeterExited:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnVcaAlarm)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.GtCova:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnCameraTampering)
                    {
                        SendEmail(notification, device);
                    }
                    break;

                case NotificationType.DeviceOnline:
                case NotificationType.DeviceOffline:
                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnDeviceOnOffLine)
                    {
                        SendEmail(notification, device);
                    }
                    break;

            }
        }
        /// <summary>
        /// Acts only on TrulogixNotification with its setting on, and sends to up to three
        /// addresses. It has no catch of its own, so a failed send propagates to the custom-rule
        /// method that called it. The occurrence reset in CheckForCustomNofication is then skipped.
        /// </summary>
        public void EmailNotification(Notification notification, CustomNotification custom)
        {
            if (notification.Type != NotificationType.TrulogixNotification)
            {
                return;
            }

            if (!Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnTrulogix)
            {
                return;
            }

            // The subject and body are built once and reused for every recipient.
            var subject = string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_TrulogixEmailSubject), notification.Type.ToString());
            var body = GetEmailBody(notification, custom);

            if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail))
            {
                SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail);
            }

            if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail))
            {
                SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail);
            }

            if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnTrulogix))
            {
                SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnTrulogix);
            }
        }

        /// <summary>
        /// Every door and lock type shares the single EmailOnAccessPortal setting, and all other
        /// types are ignored.
        /// </summary>
        public void EmailNotification(Notification notification, AccessControlPanel panel)
        {
            switch (notification.Type)
            {
                case NotificationType.DoorOpened:
                case NotificationType.DoorClosed:
                case NotificationType.DoorForcedOpen:
                case NotificationType.DoorHeld:
                case NotificationType.DoorPassageZoneOpened:
                case NotificationType.DoorPassageZoneOffline:
                case NotificationType.DoorLocked:
                case NotificationType.DoorUnlocked:
                case NotificationType.DoorForcedClosed:
                case NotificationType.DoorLockSwitchOn:
                case NotificationType.DoorLockSwitchOff:

                    if (Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailOnAccessPortal)
                    {
                        SendEmail(notification, panel);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends to the primary address, then the alternate, then the one address set for this
        /// type's group, skipping empty settings. An address repeated in two settings gets two
        /// copies. One try covers all sends, so a failure stops the remaining recipients. It is
        /// raised and logged but not rethrown.
        /// </summary>
        private void SendEmail(Notification notification, Device device)
        {
            try
            {
                var subject = string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_NotificationEmailSubject), notification.Type.ToString());
                var body = GetEmailBody(notification, device);

                if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail))
                {
                    SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail);
                }

                if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail))
                {
                    SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail);
                }

                switch (notification.Type)
                {
                    case NotificationType.GeneralNotification:
                    case NotificationType.GtSensorAlarm:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnAlarm))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnAlarm);
                        }
                        break;

                    case NotificationType.GtVideoLoss:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnVideoLoss))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnVideoLoss);
                        }
                        break;

                    case NotificationType.GtImageChanged:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnMotion))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnMotion);
                        }
                        break;

                    case NotificationType.GtDiskFull:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDiskFull))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDiskFull);
                        }
                        break;

                    case NotificationType.GtDiskFailed:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDiskFailure))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDiskFailure);
                        }
                        break;

                    case NotificationType.GtAlert:
                    case NotificationType.Dm365DetectedPerson:
                    case NotificationType.Dm365DetectedFace:
                    case NotificationType.Dm365DetectedVehicle:
                    case NotificationType.Dm365TripwireTriggered:
                    case NotificationType.Dm365LoiteringStarted:
                    case NotificationType.Dm365LoiteringEnded:
                    case NotificationType.Dm365ObjectLeft:
                    case NotificationType.Dm365ObjectRemoved:
                    case NotificationType.Dm365PerimeterBreached:
                    case NotificationType.Dm365PerimeterExited:
                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnVcaAlarm))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnVcaAlarm);
                        }
                        break;

                    case NotificationType.GtCova:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnCameraTampering))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnCameraTampering);
                        }
                        break;

                    case NotificationType.DeviceOnline:
                    case NotificationType.DeviceOffline:

                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDeviceOnOffLine))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnDeviceOnOffLine);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                FireException(new Exception("Failed sending notification email", ex));
                LogEmailException(ex);
            }
        }

        /// <summary>
        /// Sender address and server name come from the text resources, and an empty string goes in
        /// the fifth argument. EmailSent fires and the log line is written only after SendMessage
        /// returns, so a throwing send leaves neither.
        /// </summary>
        private void SendEmail(Notification notification, string subject, string body, string emailAddress)
        {
            var senderAddress = CoordinatorText.GetText(TextId.Common_TruNavEmailAddress);
            var serverName = CoordinatorText.GetText(TextId.TruNavServer);
            Builder.CoordinatorEmail.SendMessage(senderAddress, serverName, emailAddress, string.Empty, subject, body);
            FireEmailSent(body, emailAddress);
            CoordinatorLogging.LogInfo(string.Format("{0} notification from device at {1} emailed to ({2})", notification.Type, notification.DeviceAddress, emailAddress));
        }

        /// <summary>
        /// Same recipient order and error handling as the device version, with the access-portal
        /// subject and body and one individual-address setting shared by every door type.
        /// </summary>
        private void SendEmail(Notification notification, AccessControlPanel panel)
        {
            try
            {
                string body = string.Empty;
                var subject = string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_AccessPortalEmailSubject), notification.Type.ToString());
                body = GetEmailBody(notification, panel);

                if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail))
                {
                    SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_PrimaryEmail);
                }

                if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail))
                {
                    SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_AlternateEmail);
                }

                switch (notification.Type)
                {
                    case NotificationType.DoorOpened:
                    case NotificationType.DoorClosed:
                    case NotificationType.DoorForcedOpen:
                    case NotificationType.DoorHeld:
                    case NotificationType.DoorPassageZoneOpened:
                    case NotificationType.DoorPassageZoneOffline:
                    case NotificationType.DoorLocked:
                    case NotificationType.DoorUnlocked:
                    case NotificationType.DoorForcedClosed:
                    case NotificationType.DoorLockSwitchOn:
                    case NotificationType.DoorLockSwitchOff:
                        if (!string.IsNullOrEmpty(Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnAccessPortal))
                        {
                            SendEmail(notification, subject, body, Builder.CoordinatorDataStore.Settings.Server.Service.NotificationProcessor_EmailIndividualOnAccessPortal);
                        }
                        break;
                }
            }
            catch (Exception ex)                 
            {
                FireException(new Exception("Failed sending notification email", ex));
                LogEmailException(ex);
            }
        }

        /// <summary>
        /// Fills the six slots of the body template, each ending in a newline. For example, type
        /// GtVideoLoss with message "Cam 2" becomes "GtVideoLoss  [Cam 2]" (two spaces), and an
        /// empty message leaves only the type name.
        /// </summary>
        private string GetEmailBody(Notification notification, Device device)
        {
            string cameraList = string.Empty;

            // Camera titles are resolved only when the notification carries camera numbers.
            // Otherwise the list stays empty and the extra camera section below is left out.
            if (notification.CameraNumbers != null)
            {
                cameraList = GetCameraList(notification, device);
            }

            string messageWithType;

            if (string.IsNullOrEmpty(notification.Message))
            {
                messageWithType = notification.Type.ToString();
            }
            else
            {
                messageWithType = string.Format("{0}  [{1}]", notification.Type.ToString(), notification.Message);
            }

            string body = string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_EmailBodyNotification),
                                device.Title + Environment.NewLine,
                                device.Model + Environment.NewLine,
                                notification.DeviceAddress + Environment.NewLine,
                                messageWithType + Environment.NewLine,
                                notification.Timestamp.ToString() + Environment.NewLine,
                                cameraList + Environment.NewLine + Environment.NewLine);

            // A non-empty camera list is added again through its own template, so it appears both
            // in the main body and in this section.
            if (!string.IsNullOrEmpty(cameraList))
            {
                body += string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_EmailBodyCameraNumbers), cameraList + Environment.NewLine + Environment.NewLine);
            }

            body += CoordinatorText.GetText(TextId.NotificationProcessor_EmailBodyFooter);

            return body;
        }

        /// <summary>
        /// Lists each condition whose door or camera is found, as "source, target, types" separated
        /// by tabs, with the types joined by commas. Conditions whose target is missing are left
        /// out silently. Lines end with a plain "\n", not Environment.NewLine.
        /// </summary>
        private string GetEmailBody(Notification notification, CustomNotification custom)
        {
            var condtionsList = "Events Occured:" + Environment.NewLine;

                foreach (var condition in custom.NotificationConditions)
                {
                    // The condition's first notification type decides whether its IDs are read as
                    // a panel and door or as a camera.
                    if (IsAccessControl(condition))
                    {
                        var door = Builder.CoordinatorDataStore.AccessControlDoorGet(condition.DeviceIdOrPanelId, condition.CameraIdOrDoorId);

                        if (door != null)
                        {
                            condtionsList += string.Format("{0}\t\t{1}\t\t{2}\n", door.Panel.Title, door.Title, string.Join(",", condition.NotificationTypes.ToArray()));
                        }
                    }
                    else
                    {
                        var camera = Builder.CoordinatorDataStore.CameraGet(condition.CameraIdOrDoorId);

                        if (camera != null)
                        {
                            condtionsList += string.Format("{0}\t\t{1}\t\t{2}\n", camera.Device.Title, camera.Title, string.Join(",", condition.NotificationTypes.ToArray()));
                        }
                    }
                }

            var messageWithType = string.Format("Type: {0} \t Title: {1} \t Timestamp: {2}", notification.Type.ToString(), custom.Title, notification.Timestamp);

            var body = string.Format("{0}\n\n{1}\n{2}",
                                 messageWithType,
                                 condtionsList,
                                 CoordinatorText.GetText(TextId.NotificationProcessor_EmailBodyFooter));

            return body;
        }

        /// <summary>
        /// Finds the door title by matching the notification's DoorId against the panel's doors,
        /// and leaves it empty when none match. The cast means the notification must be a
        /// NotificationAccessControl. Within this class, this method is only reached from the
        /// access-panel branch of ProcessNotification.
        /// </summary>
        private string GetEmailBody(Notification notification, AccessControlPanel panel)
        {
            string doorName = string.Empty;
            string messageWithType;

            if (string.IsNullOrEmpty(notification.Message))
            {
                messageWithType = notification.Type.ToString();
            }
            else
            {
                messageWithType = string.Format("{0}  [{1}]", notification.Type.ToString(), notification.Message);
            }

            foreach (AccessControlDoor door in panel.Doors)
            {
                if (door.Id != ((NotificationAccessControl)notification).DoorId)
                {
                    continue;
                }

                doorName = door.Title;
                break;
            }

            string body = string.Format(CoordinatorText.GetText(TextId.NotificationProcessor_AccessPortalEmailBodyNotification),
                                panel.Title + Environment.NewLine,
                                notification.DeviceAddress + Environment.NewLine,
                                messageWithType + Environment.NewLine,
                                doorName + Environment.NewLine,
                                notification.Timestamp.ToString() + Environment.NewLine) + 
                          CoordinatorText.GetText(TextId.NotificationProcessor_EmailBodyFooter); 

            return body;
        }

        /// <summary>
        /// Decides from the first type's name only, uppercased, containing "ACCESS". Later types
        /// are ignored, and an empty type list counts as not access control.
        /// </summary>
        private bool IsAccessControl(CustomNotificationCondition condition)
        {
            if (condition.NotificationTypes.Count > 0)
            {
                return condition.NotificationTypes[0].ToString().ToUpperInvariant().Contains("ACCESS");
            }

            return false;
        }

        /// <summary>
        /// Resolves each camera number to a title and skips numbers that match nothing. Titles are
        /// joined with commas and the trailing comma is trimmed. For example, numbers [1, 2] with
        /// titles Gate and Lobby give "Gate,Lobby".
        /// </summary>
        private string GetCameraList(Notification notification, Device device)
        {
            StringBuilder cameraTitles = new StringBuilder();

            foreach (int cameraNumber in notification.CameraNumbers)
            {
                Camera camera = FindCamera(device, cameraNumber);

                if (camera == null)
                {
                    foreach (Encoder encoder in device.Encoders)
                    {
                        camera = encoder.Cameras.Find(c => c.Number == cameraNumber);

                        if (camera != null)
                        {
                            break;
                        }
                    }
                }

                if (camera != null)
                {
                    cameraTitles.AppendFormat("{0},", camera.Title);
                }
            }

            return cameraTitles.ToString().Trim(",".ToCharArray());
        }

        /// <summary>
        /// Searches three places in order: the device's own cameras by Number, then each encoder's
        /// cameras by Number, then each panoramic camera's sub-cameras by Slot. The first match
        /// wins, so the device's own camera takes precedence over an encoder camera with the same
        /// number.
        /// </summary>
        private Camera FindCamera(Device device, int cameraNumber)
        {
            Camera camera = device.Cameras.Find(c => c.Number == cameraNumber);

            if (camera != null)
            {
                return camera;
            }

            foreach (Encoder encoder in device.Encoders)
            {
                camera = encoder.Cameras.Find(c => c.Number == cameraNumber);

                if (camera != null)
                {
                    return camera;
                }
            }

            foreach (CameraPanoramic camPano in device.PanoramicCameras)
            {
                camera = camPano.Cameras.Find(c => c.Slot == cameraNumber);

                if (camera != null)
                {
                    return camera;
                }
            }

            return null;
        }

        /// <summary>
        /// Logs the first failure, then stays silent until the counter reaches 100, which logs a
        /// summary and starts again. Tracing it: failure 1 logs, failures 2 to 100 are silent, and
        /// failure 101 logs the summary. After that, failures 201, 301 and so on each log a
        /// summary.
        /// </summary>
        private void LogEmailException(Exception ex)
        {
            if (_emailFailedCount == 0)
            {
                CoordinatorLogging.LogError("Sending notification email failed. ", ex);
            }
            else if (_emailFailedCount == 100)
            {
                CoordinatorLogging.LogError("Sending notification email failed for 100 notifications. ", ex);
                _emailFailedCount = 0;
            }

            _emailFailedCount++;
        }

        #endregion

        #region Custom Notification

        #region Object Counting
        /// <summary>
        /// A threshold of -1 means unset. The occurrence time is stamped only when every set
        /// threshold is met, where available equals enter minus leave. For example, enter 10 and
        /// leave 4 give available 6. With an enter threshold of 8, an available threshold of 5 and
        /// no exit threshold, 10 &gt;= 8 and 6 &gt;= 5, so it stamps. With no threshold set,
        /// nothing is stamped.
        /// </summary>
        private void ProcessCustomNotificationObjectCount(CustomNotificationCondition notificationCondition, Notification notification)
        {
            // Counts travel in the notification's Tag. Without a NotificationInfo there, nothing
            // is stamped.
            NotificationInfo notificationInfo = notification.Tag as NotificationInfo;

            if(notificationInfo == null)
            {
                return;
            }

            var enterCount = notificationInfo.EnterCount;
            var leaveCount = notificationInfo.LeaveCount;

            var availableObjectCount = enterCount - leaveCount;

            if (notificationCondition.ObjectCountingEnterThreshold != -1
                && notificationCondition.ObjectCountingAvailableThreshold != -1
                && notificationCondition.ObjectCountingExitThreshold != -1)
            {
                if (enterCount >= notificationCondition.ObjectCountingEnterThreshold
                    && availableObjectCount >= notificationCondition.ObjectCountingAvailableThreshold
                    && leaveCount >= notificationCondition.ObjectCountingExitThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if (notificationCondition.ObjectCountingEnterThreshold != -1
                 && notificationCondition.ObjectCountingAvailableThreshold != -1)
            {
                if (enterCount >= notificationCondition.ObjectCountingEnterThreshold
                    && availableObjectCount >= notificationCondition.ObjectCountingAvailableThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if(notificationCondition.ObjectCountingEnterThreshold != -1
                && notificationCondition.ObjectCountingExitThreshold != -1)
            {
                 if (enterCount >= notificationCondition.ObjectCountingEnterThreshold
                     && leaveCount >= notificationCondition.ObjectCountingExitThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if(notificationCondition.ObjectCountingExitThreshold != -1
                && notificationCondition.ObjectCountingAvailableThreshold != -1)
            {
                if (leaveCount >= notificationCondition.ObjectCountingExitThreshold
                    && availableObjectCount >= notificationCondition.ObjectCountingAvailableThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if (notificationCondition.ObjectCountingEnterThreshold != -1)
            {
                 if (enterCount >= notificationCondition.ObjectCountingEnterThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if (notificationCondition.ObjectCountingAvailableThreshold != -1)
            {
                if (availableObjectCount >= notificationCondition.ObjectCountingAvailableThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
            else if (notificationCondition.ObjectCountingExitThreshold != -1)
            {
                if (leaveCount >= notificationCondition.ObjectCountingExitThreshold)
                {
                    notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                }
            }
        }
        #endregion

        /// <summary>
        /// For each rule condition whose device ID and type match, it resolves every camera number
        /// through the data store. When the resolved camera's ID equals the condition's camera, it
        /// stamps the occurrence (object counts go through their thresholds) and then evaluates the
        /// whole rule. One exception stops all remaining rules and is raised through Exception.
        /// </summary>
        private void ProcessCustomNotificationVideo(Notification notification, Device device)
        {
            try
            {
                foreach (var custom in CustomNotifications)
                {
                    foreach (var notificationCondition in custom.NotificationConditions)
                    {
                        //  make sure the device matches and there is notification to process
                        if (notificationCondition.DeviceIdOrPanelId == device.Id && notificationCondition.NotificationTypes.Contains(notification.Type))
                        {
                            foreach (var cameraId in notification.CameraNumbers)
                            {
                                var camera = Builder.CoordinatorDataStore.FindCamera(device, cameraId);

                                if (camera != null && camera.Id == notificationCondition.CameraIdOrDoorId)
                                {
                                    if (notification.Type == NotificationType.ObjectCounting)
                                    {
                                        ProcessCustomNotificationObjectCount(notificationCondition, notification);
                                    }
                                    else
                                    {
                                        notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                                    }

                                    // Runs even when object-count thresholds were not met, in
                                    // which case the rule is judged on its existing timestamps.
                                    CheckForCustomNofication(notification, custom);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireException(new Exception("Failed to process custom notification", ex));
            }
        }

        /// <summary>
        /// Looks up the panel by the notification's DeviceId, then stamps and evaluates every
        /// condition whose panel ID, type and door ID all match. A panel that cannot be found skips
        /// every rule.
        /// </summary>
        private void ProcessCustomNotificationAccess(Notification notification)
        {
            var notificationAccess = notification as NotificationAccessControl;
            var panel = Builder.CoordinatorDataStore.AccessControlPanelGet(notificationAccess.DeviceId);

            if (panel == null)
            {
                return;
            }

            try
            {
                foreach (var custom in CustomNotifications)
                {
                    foreach (var notificationCondition in custom.NotificationConditions)
                    {
                        //  make sure the device matches and there is notification to process
                        if (notificationCondition.DeviceIdOrPanelId == panel.Id && notificationCondition.NotificationTypes.Contains(notification.Type))
                        {
                            if (notificationCondition.CameraIdOrDoorId == notificationAccess.DoorId)
                            {
                                notificationCondition.NotificationsOccurence[notification.Type] = DateTime.Now;
                                CheckForCustomNofication(notification, custom);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FireException(new Exception("Failed to process custom notification", ex));
            }
        }

        /// <summary>
        /// Finds the earliest occurrence across every type of every condition in the rule. If that
        /// earliest time is within TimeSpanInSeconds of now, every listed type happened inside the
        /// window, and a combined notification is saved and emailed. For example, with a 60 s
        /// window, A at 10:00:00 and B arriving at 10:00:45 gives 45 &lt;= 60, so it fires. If A
        /// had been at 9:58:00, the gap would be 165 s and nothing fires until A happens again.
        /// </summary>
        private void CheckForCustomNofication(Notification notification, CustomNotification custom)
        {
            Notification notificationTrulogix = null;
            // The combined notification copies the source's device address, and for access panels
            // its DeviceId too, so it is stored against the same device or panel.
            if (notification is NotificationAccessControl)
            {
                notificationTrulogix = new NotificationAccessControl(NotificationType.TrulogixNotification);
                (notificationTrulogix as NotificationAccessControl).DeviceId = (notification as NotificationAccessControl).DeviceId;
            }
            else
            {
                notificationTrulogix = new Notification(NotificationType.TrulogixNotification);
            }
            notificationTrulogix.Message = custom.Title;
            notificationTrulogix.Timestamp = DateTime.Now;
            notificationTrulogix.DeviceAddress = notification.DeviceAddress;

            // Starts at the largest possible time so that any recorded occurrence replaces it. A
            // type that has never occurred, or has been reset to DateTime.MinValue, makes the gap
            // huge and blocks firing.
            var second = DateTime.MaxValue;

            foreach (var condition in custom.NotificationConditions)
            {
                foreach (var nType in condition.NotificationTypes)
                {
                    if (condition.NotificationsOccurence[nType] < second)
                    {
                        second = condition.NotificationsOccurence[nType];
                    }
                }
            }

            if (DateTime.Now.Subtract(second).TotalSeconds <= custom.TimeSpanInSeconds)
            {
                Builder.CoordinatorDataStore.NotificationAdd(notificationTrulogix);
                EmailNotification(notificationTrulogix, custom);

                //  Reset everything, we reached our threshold and notification has been sent.
                foreach (var condition in custom.NotificationConditions)
                {
                    foreach (var nType in condition.NotificationTypes)
                    {
                        condition.NotificationsOccurence[nType] = DateTime.MinValue;
                    }
                }
            }
        }
        #endregion  

        #region Events
        /// <summary>
        /// Raised synchronously on the dispatcher. With no subscribers the exception is dropped,
        /// and nothing in this class rethrows it. When called from the dispatcher thread itself,
        /// Invoke runs the handlers inline.
        /// </summary>
        public delegate void ExceptionHandler(Exception ex);
        public event ExceptionHandler Exception;
        private void FireException(Exception ex)
        {
            if (Exception == null)
            {
                return;
            }

            _dispatcher.Invoke(Exception, ex);
        }

        public delegate void NotificationHandler(Notification notification);
        /// <summary>
        /// Fires only for notifications that passed the permission check and were saved.
        /// </summary>
        public event NotificationHandler NotificationReceived;
        private void FireNotificationReceived(Notification notification)
        {
            if (NotificationReceived == null)
            {
                return;
            }

            _dispatcher.Invoke(NotificationReceived, notification);
        }

        /// <summary>
        /// Fires for every non-null notification that reaches ProcessNotification, before any
        /// lookup or permission check.
        /// </summary>
        public event NotificationHandler NotificationReceivedBeforeFiltering;
        private void FireNotificationReceivedBeforeFiltering(Notification notification)
        {
            if (NotificationReceivedBeforeFiltering == null)
            {
                return;
            }

            _dispatcher.Invoke(NotificationReceivedBeforeFiltering, notification);
        }
        
        public delegate void EmailHandler(string emailText, string emailAddress);
        /// <summary>
        /// Fires once per recipient, with the body and address, after each send returns.
        /// </summary>
        public event EmailHandler EmailSent;
        private void FireEmailSent(string emailText, string emailAddress)
        {
            if (EmailSent == null)
            {
                return;
            }

            _dispatcher.Invoke(EmailSent, emailText, emailAddress);
        }

        /// <summary>
        /// Parameterless delegate used to marshal the queue drain onto the dispatcher.
        /// </summary>
        private delegate void UniversalHandler();

        #endregion
    }
}
