/*
 * Keeps a client's local DataStore in step with the server by polling a "last activity" record on
 * a background thread. Each poll's change set is handed to a dispatcher, filtered, merged into the
 * shared DataStore under its lock, and then compared counter by counter with the LastActivity seen
 * before, held in _lastActivity. Counters that have risen trigger local refreshes and events
 * queued on the dispatcher. A connection failure produces one disconnected event and a later
 * successful poll one connected event. The same partial class also reads and writes camera lease
 * rows: each query clears and refills the shared LeaseCamera table, then counts its rows against
 * device capability limits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.Threading;
using System.Diagnostics;
using FenvoBex.Hal;
 
namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        // --------------------------------------------------------------------
        // LastActivity
        // --------------------------------------------------------------------
        private LastActivity LastActivityGetFromDataSet(DataSet dataSetChanges)
        {
            // The set must contain a table named "LastActivity". Whatever it lacks stays at the
            // value a new LastActivity is constructed with: an empty table returns this object
            // untouched.
            var lastActivity = new LastActivity();

            if (dataSetChanges.Tables["LastActivity"].Rows.Count == 0)
            {
                return lastActivity;
            }

            // The DataStore lock is held only while the first row is fetched. Its columns are read
            // after the lock is released.
            DataStore.LastActivityRow lastActivityChanges = null;
            lock (DataStore)
            {
                // Only the first row is read, and the cast expects the typed LastActivityRow class
                // of the DataStore schema.
                lastActivityChanges =
                    dataSetChanges.Tables["LastActivity"].Rows[0] as DataStore.LastActivityRow;
            }

            // Each property is copied only when its column is not null. A missing counter
            // therefore keeps the constructed default, not the value in _lastActivity. Note that
            // the Folder column feeds the DeviceFolder property.
            if (!lastActivityChanges.IsCameraNull())
            { lastActivity.Camera = lastActivityChanges.Camera; }
            if (!lastActivityChanges.IsCustomViewNull())
            { lastActivity.CustomView = lastActivityChanges.CustomView; }
            if (!lastActivityChanges.IsDeviceNull())
            { lastActivity.Device = lastActivityChanges.Device; }
            if (!lastActivityChanges.IsDiagnosticNull())
            { lastActivity.Diagnostic = lastActivityChanges.Diagnostic; }
            if (!lastActivityChanges.IsFolderNull())
            { lastActivity.DeviceFolder = lastActivityChanges.Folder; }
            if (!lastActivityChanges.IsGroupNull())
            { lastActivity.Group = lastActivityChanges.Group; }
            if (!lastActivityChanges.IsLicensingNull())
            { lastActivity.Licensing = lastActivityChanges.Licensing; }
            if (!lastActivityChanges.IsMapNull())
            { lastActivity.Map = lastActivityChanges.Map; }
            if (!lastActivityChanges.IsMapFolderNull())
            { lastActivity.MapFolder = lastActivityChanges.MapFolder; }
            if (!lastActivityChanges.IsNotificationNull())
            { lastActivity.Notification = lastActivityChanges.Notification; }
            if (!lastActivityChanges.IsPtzNull())
            { lastActivity.Ptz = lastActivityChanges.Ptz; }
            if (!lastActivityChanges.IsScheduledTaskNull())
            { lastActivity.ScheduledTask = lastActivityChanges.ScheduledTask; }
            if (!lastActivityChanges.IsSettingsNull())
            { lastActivity.Settings = lastActivityChanges.Settings; }
            if (!lastActivityChanges.IsUserNull())
            { lastActivity.User = lastActivityChanges.User; }
            if (!lastActivityChanges.IsWebSiteNull())
            { lastActivity.WebSite = lastActivityChanges.WebSite; }
            if (!lastActivityChanges.IsWebSiteFolderNull())
            { lastActivity.WebSiteFolder = lastActivityChanges.WebSiteFolder; }
            if (!lastActivityChanges.IsAccessControlPanelNull())
            { lastActivity.AccessControlPanel = lastActivityChanges.AccessControlPanel; }
            if (!lastActivityChanges.IsAccessControlPanelFolderNull())
            { lastActivity.AccessControlPanelFolder = lastActivityChanges.AccessControlPanelFolder; }
            if (!lastActivityChanges.IsLogicalViewNull())
            { lastActivity.LogicalView = lastActivityChanges.LogicalView; }
            if (!lastActivityChanges.IsLogicalViewFolderNull())
            { lastActivity.LogicalViewFolder = lastActivityChanges.LogicalViewFolder; }
            if (!lastActivityChanges.IsNotificationPurgeNull())
            { lastActivity.NotificationPurge = lastActivityChanges.NotificationPurge; }

            return lastActivity;
        }

        // --------------------------------------------------------------------
        public void LastActivityPollingStart()
        {
            // Start does nothing while the thread field is set, even if that thread has already
            // left its loop (for example after CurrentUser became null). Only Stop clears the
            // field so that a new thread can be made.
            if (_lastActivityPollingThread != null)
                return;
            // Both flags are reset so that a thread started after an earlier Stop or Pause begins
            // polling at once.
            _lastActivityPollingStop = false;
            _lastActivityPollingPause = false;
            _lastActivityPollingThread =
                new Thread(LastActivityPollContinuously);
            _lastActivityPollingThread.Name = "Last Activity Polling";
            // A background thread won't keep the process alive at exit.
            _lastActivityPollingThread.IsBackground = true;
            _lastActivityPollingThread.Start();
        }

        // --------------------------------------------------------------------
        public void LastActivityPollingStop()
        {
            if (_lastActivityPollingThread == null)
                return;
            // The loop reads this flag at the top of each pass, but the 10 ms join leaves it
            // little time. A thread that is inside a poll, sleeping or paused is therefore aborted
            // instead.
            _lastActivityPollingStop = true;
            _lastActivityPollingThread.Join(10);
            // Abort raises ThreadAbortException in the loop. The loop's empty catch cannot stop
            // that exception from being rethrown at the end of the block, so the thread ends.
            if (_lastActivityPollingThread.IsAlive)
                _lastActivityPollingThread.Abort();
            _lastActivityPollingThread = null;
        }

        // --------------------------------------------------------------------
        public void LastActivityPollingPause()
        {
            if (_lastActivityPollingThread == null)
                return;
            // Pause and Resume only flip a flag that the loop reads. They do nothing when no
            // polling thread exists.
            _lastActivityPollingPause = true;
        }

        // --------------------------------------------------------------------
        public void LastActivityPollingResume()
        {
            if (_lastActivityPollingThread == null)
                return;
            _lastActivityPollingPause = false;
        }

        // --------------------------------------------------------------------
        private void LastActivityPollContinuously()
        {
            // The baseline is loaded only once per object. A restart after Stop keeps whatever
            // _lastActivity was reached before.
            if (_lastActivity == null)
            {
                _lastActivity = LastActivityGetInitialState();
            }

            // Order in the loop matters: pause is checked before stop. A paused thread sleeps in
            // 250 ms steps without ever seeing the stop flag, so Stop has to abort it.
            while (true)
            {
                try
                {
                    if (_lastActivityPollingPause)
                    {
                        Thread.Sleep(250);
                        continue;
                    }

                    if (_lastActivityPollingStop)
                        break;

                    // With no signed-in user the loop ends. The thread field stays set, so Start
                    // won't replace the thread until Stop is called.
                    if (CurrentUser == null)
                        break;

                    // Each call asks for the changes on behalf of this user, session and short
                    // process name.
                    var dataSetChanges = DataAdapter.LastActivityGetChanges(CurrentUser.Id, DataAdapter.SessionId, ShortProcessName);
                    // Reaching this point means the call returned, so any earlier outage is over.
                    // The connected event is posted once and the flag cleared, so later successful
                    // polls don't repeat it.
                    if (ServerDown)
                    {
                        FireLastActivityChangedServerConnected();
                        ServerDown = false;
                    }

                    // There is no sleep before polling again, so the pace of the loop rests on how
                    // long LastActivityGetChanges takes to return.
                    if (dataSetChanges == null)
                    {
                        continue;
                    }
                    // HandleChanges blocks this thread until the dispatcher has merged and
                    // processed the set, so change sets are handled one at a time in arrival
                    // order.
                    HandleChanges(dataSetChanges);
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex) when (ex is CommunicationException || ex is System.Net.WebException || ex is System.IO.IOException)
                {
                    // The disconnected event fires only on the change from up to down, not on
                    // every failed poll. (Under Mono a lost connection arrives as the WebException
                    // or IOException beneath the CommunicationException.)
                    if (!ServerDown)
                    {
                        FireLastActivityChangedServerDisconnected();
                        ServerDown = true;
                    }

                    // The log line is written once a minute while the server stays down, and the
                    // next poll waits a second.
                    if (DateTime.Now >= _serverReportedDownTimestamp.Add(TimeSpan.FromMinutes(1)))
                    {
                        // Example: with the stored timestamp at t, failures before t + 60 s write
                        // nothing. The first failure at or after t + 60 s logs and moves the
                        // timestamp to now.
                        CoordinatorLogging.LogError(new Exception("Failed to get last activity. Server might be down."));
                        _serverReportedDownTimestamp = DateTime.Now;
                    }
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    // Any other exception is logged, and the loop goes straight to the next pass
                    // with no delay and no change to ServerDown. The format call has no arguments,
                    // so the message is the literal text.
                    CoordinatorLogging.LogError(string.Format("Error getting last activity", new object[] { }), ex);
                }
            }
        }

        private string ShortProcessName
        {
            get
            {
                // Gives the server a short name for this client process. Any name containing
                // "TestFixture" reports just "TestFixture". Otherwise the text from the last dot
                // on is removed, e.g. "Alpha.Beta" becomes "Alpha", and a name with no dot is
                // returned as is.
                var name = Process.GetCurrentProcess().ProcessName;
                if (name.Contains("TestFixture"))
                {
                    return "TestFixture";
                }
                name = System.IO.Path.GetFileNameWithoutExtension(name);

                return name;
            }
        }

        // --------------------------------------------------------------------
        public delegate void DataSetHandler(DataSet dataSetChanges);

        // --------------------------------------------------------------------
        private void HandleChanges(DataSet dataSetChanges)
        {
            // DoHandleChanges runs on the dispatcher's thread, the same one the Fire methods post
            // events to, so the merge and the comparisons don't run on the polling thread. Invoke
            // is used here where the events use BeginInvoke.
            _dispatcher.Invoke(new DataSetHandler(this.DoHandleChanges), new object[] { dataSetChanges });
        }

        // --------------------------------------------------------------------
        private void DoHandleChanges(DataSet dataSetChanges)
        {
            // Any failure below, in filtering, merging or event processing, is logged as a warning
            // and dropped. If it happens before LastActivityProcessEvents reaches its end,
            // _lastActivity isn't advanced, and the next change set is compared against the older
            // baseline.
            try
        {
            // Filter out notifications that are for cameras that are not
            // included in our current permissions.
            NotificationsRemoveUnpermissionedNotifications(dataSetChanges);

            // If we don't turn off constraints we get errors when deleting a
            // DeviceDefinition, because it will attempt to fix it's Device and
            // Folder tables, but not LeftTiles and TopTiles.
            _dataStore.EnforceConstraints = false;
            // Accepting first turns Added and Modified rows into Unchanged and drops rows marked
            // Deleted from the change set. The merge then brings in current values as unchanged
            // rows rather than as pending edits in _dataStore.
            dataSetChanges.AcceptChanges();

            lock (DataStore)
            {
                // With preserveChanges false, incoming values overwrite matching rows. Tables and
                // columns that the change set has but _dataStore lacks are ignored.
                // DeleteExtraRows takes the same lock again, which works because Monitor locks are
                // re-entrant on the same thread.
                _dataStore.Merge(dataSetChanges, false, MissingSchemaAction.Ignore);
                DeleteExtraRows();
            }

            // Event processing runs after the lock is released, so refreshes and handlers see the
            // merged data without the DataStore lock being held.
            LastActivityProcessEvents(dataSetChanges);
        }
            catch(Exception ex)
            {
                // suppress the error since changes could not be merged into the datastore
                CoordinatorLogging.LogWarning(string.Format("Error handling dataset changes in CoordinatorDataStoreLastActivity.DoHandleChanges. {0}", ex));
            }
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Keep the notification history from growing beyond 500 rows (deletes the oldest ones).
        /// </summary>
        // --------------------------------------------------------------------
        private void DeleteExtraRows()
        {
            // Deletion is batched. The count includes rows already marked Deleted, because they
            // stay in Rows until AcceptChanges. Example: with 650 rows, rows 0 to 149 are marked
            // Deleted; since 150 is under 200 the method returns and they stay. When 10 more
            // arrive the count is 660, rows 0 to 159 are walked and only the 10 new ones are
            // marked. This continues until at least 200 are pending, and then AcceptChanges
            // removes them.
            lock (DataStore)
            {
                if (this.DataStore.NotificationHistory.Rows.Count < 500)
                    return;

                // rowsToDelete is the excess over 500, taken from the start of the table, so the
                // first rows in table order go first.
                int rowsToDelete = this.DataStore.NotificationHistory.Rows.Count - 500;
                for (int i = 0; i < rowsToDelete; i++)
                {
                    // Rows already marked Deleted are skipped, since calling Delete on them again
                    // would throw.
                    if (this.DataStore.NotificationHistory.Rows[i].RowState != DataRowState.Deleted)
                        this.DataStore.NotificationHistory.Rows[i].Delete();
                }
                DataTable deletedNotificationHistory =
                    this.DataStore.NotificationHistory.GetChanges(DataRowState.Deleted);

                // GetChanges returns null when nothing is marked Deleted, e.g. at exactly 500 rows
                // where rowsToDelete is 0. That case falls through to AcceptChanges.
                if ((deletedNotificationHistory != null) && (deletedNotificationHistory.Rows.Count < 200))
                    return;

                // This commits every pending change in NotificationHistory, not only these
                // deletions.
                this.DataStore.NotificationHistory.AcceptChanges();
            }
        }

        // --------------------------------------------------------------------
        private LastActivity LastActivityGetInitialState()
        {
            try
            {
                // Returns null with no signed-in user, and also, after logging, on any exception.
                if (CurrentUser == null)
                {
                    return null;
                }

                // The adapter call's own result is not used. The baseline is read afterwards from
                // the LastActivity table held in DataStore itself, not from a change set.
                this.DataAdapter.LastActivityGetInitialState(this.CurrentUser.Name);
                // The field is set here, and the caller then assigns the same value again.
                _lastActivity = LastActivityGetFromDataSet(this.DataStore);

                return _lastActivity;
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("LastActivityGet() ", ex);
                return null;
            }
        }

        // --------------------------------------------------------------------
        private void HandleFoldersDeviceAndCameras()
        {
            // Each Handle method posts its combined event only when a user is signed in. An
            // exception raised while posting is logged rather than passed up into
            // LastActivityProcessEvents.
            if (CurrentUser == null)
            { return; }

            // --------------------------------
            // Device changed
            // --------------------------------
            try { FireLastActivityChangedFolderDeviceCamera(); }
            catch (Exception ex) { CoordinatorLogging.LogError("Error synching folder, device and camera changes with server", ex); }
        }

        // --------------------------------------------------------------------
        private void HandleMapFoldersAndMaps()
        {
            if (CurrentUser == null)
            { return; }

            // Same pattern as above, for the combined map folder and map event.
            try { FireLastActivityChangedMapFolderAndMap(); }
            catch (Exception ex) { CoordinatorLogging.LogError("Error synching map folder and maps with server", ex); }
        } // HandleMapFoldersAndMaps()

        // --------------------------------------------------------------------
        private void HandleWebSiteFoldersAndWebSites()
        {
            if (CurrentUser == null)
            { return; }

            // Same pattern, for the combined web site folder and web site event.
            try { FireLastActivityChangedWebSiteFolderAndWebSite(); }
            catch (Exception ex) { CoordinatorLogging.LogError("Error synching web site folder and website with server", ex); }
        } // HandleWebSiteFoldersAndWebSites()

        // --------------------------------------------------------------------
        private void HandleAccessControlPanelsAndFolders()
        {
            if (CurrentUser == null)
            { return; }

            // Same pattern, for the combined access control panel and folder event.
            try { FireLastActivityChangedAccessControlPanelAndFolder(); }
            catch (Exception ex) { CoordinatorLogging.LogError("Error synching access control folder and access control panel with server", ex); }
        } // HandleAccessControlPanelsAndFolders()

        // --------------------------------------------------------------------
        private void HandleLogicalViewsAndFolders()
        {
            if (CurrentUser == null)
            { return; }

            // Same pattern, for the combined logical view and folder event.
            try { FireLastActivityChangedLogicalViewAndFolder(); }
            catch (Exception ex) { CoordinatorLogging.LogError("Error synching logical view folder and logical view with server", ex); }
        } // HandleLogicalViewsAndFolders()

        // --------------------------------------------------------------------
        private bool LastActivityChangedFoldersDeviceOrCameras(LastActivity newActivity)
        {
            // A group counts as changed only when a new counter is strictly greater than the
            // baseline. An equal or lower value is treated as unchanged. Example: Camera 7 against
            // 7 with Device 12 against 11 returns true through the Device check.
            if (newActivity.Camera > _lastActivity.Camera)
            {
                return true;
            }
            if (newActivity.Device > _lastActivity.Device)
            {
                return true;
            }
            if (newActivity.DeviceFolder > _lastActivity.DeviceFolder)
            {
                return true;
            }

            return false;
        }

        // --------------------------------------------------------------------
        private bool LastActivityChangedMapFoldersOrMaps(LastActivity newActivity)
        {
            // Same rule for maps: a rise in either counter is enough.
            if (newActivity.Map > _lastActivity.Map)
            {
                return true;
            }
            if (newActivity.MapFolder > _lastActivity.MapFolder)
            {
                return true;
            }

            return false;
        } // LastActivityChangedMapFoldersOrMaps()

        // --------------------------------------------------------------------
        private bool LastActivityChangedWebSiteFoldersOrWebSite(LastActivity newActivity)
        {
            // Same rule for web sites and their folders.
            if (newActivity.WebSite > _lastActivity.WebSite)
            {
                return true;
            }
            if (newActivity.WebSiteFolder > _lastActivity.WebSiteFolder)
            {
                return true;
            }

            return false;
        } // LastActivityChangedWebSiteFoldersOrWebSite()

        // --------------------------------------------------------------------
        private bool LastActivityChangedAccessControlPanelFoldersOrAccessControlPanel(LastActivity newActivity)
        {
            // Same rule for access control panels and their folders.
            if (newActivity.AccessControlPanel > _lastActivity.AccessControlPanel)
            {
                return true;
            }
            if (newActivity.AccessControlPanelFolder > _lastActivity.AccessControlPanelFolder)
            {
                return true;
            }

            return false;
        } // LastActivityChangedAccessControlPanelFoldersOrAccessControlPanel()

        // --------------------------------------------------------------------
        private bool LastActivityChangedLogicalViewFoldersOrLogicalView(LastActivity newActivity)
        {
            // Same rule for logical views and their folders.
            if (newActivity.LogicalView > _lastActivity.LogicalView)
            {
                return true;
            }
            if (newActivity.LogicalViewFolder > _lastActivity.LogicalViewFolder)
            {
                return true;
            }

            return false;
        } // LastActivityChangedLogicalViewFoldersOrLogicalView()

        /// <summary>
        /// Processes the last activity events contained in the changes.
        /// </summary>
        /// <param name="dataSetChanges">The changes received from the server.</param>
        // --------------------------------------------------------------------
        private void LastActivityProcessEvents(DataSet dataSetChanges)
        {
            // Data is refreshed first, then the general event is posted, then the per-counter
            // events. The baseline is replaced only at the end, because every comparison here
            // reads _lastActivity.
            LastActivity lastActivity =
                LastActivityGetFromDataSet(dataSetChanges);

            // The refresh calls run synchronously here, before any event is queued. The cached
            // folders, maps, web sites, panels and views are therefore reloaded before any handler
            // can run.
            if (LastActivityChangedFoldersDeviceOrCameras(lastActivity))
            {
                FoldersDevicesAndCamerasRefresh();
            }

            if (LastActivityChangedMapFoldersOrMaps(lastActivity))
            {
                MapFoldersRefresh();
                MapsRefresh();// get access to new maps and also remove access to deleted maps
            }

            if (LastActivityChangedWebSiteFoldersOrWebSite(lastActivity))
            {
                WebSiteFoldersRefresh();
                WebSitesRefresh(); // get access to new imaged web sites and also remove access to deleted web sites
            }

            if (LastActivityChangedAccessControlPanelFoldersOrAccessControlPanel(lastActivity))
            {
                AccessControlPanelFoldersRefresh();
                AccessControlPanelRefresh();
            }

            if (LastActivityChangedLogicalViewFoldersOrLogicalView(lastActivity))
            {
                LogicalViewFoldersRefresh();
                LogicalViewRefresh();
            }

            // ----------------
            // Fire the event
            // ----------------
            FireLastActivityChanged(lastActivity);

            // ----------------------------
            // Call Fire() methods for each specific activity that changed
            // ----------------------------
            if (lastActivity.Camera > _lastActivity.Camera)
            { HandleFoldersDeviceAndCameras(); }

            // The general event above is posted for every change set, even when no counter rose.
            // Camera and device folder rises post only the combined folder/device/camera event,
            // while a device rise also posts its own event. One pass can thus post the combined
            // event up to three times.
            if (lastActivity.CustomView > _lastActivity.CustomView)
            { FireLastActivityChangedCustomView(); }

            if (lastActivity.Device > _lastActivity.Device)
            {
                FireLastActivityChangedDevice();
                HandleFoldersDeviceAndCameras();
            }

            if (lastActivity.Diagnostic > _lastActivity.Diagnostic)
            { FireLastActivityChangedDiagnostic(); }

            if (lastActivity.DeviceFolder > _lastActivity.DeviceFolder)
            { HandleFoldersDeviceAndCameras(); }

            if (lastActivity.Group > _lastActivity.Group)
            { FireLastActivityChangedGroup(); }

            // Licensing is compared with !=, so a drop fires the event as well as a rise, unlike
            // the other counters.
            if (lastActivity.Licensing != _lastActivity.Licensing)
            {
                FireLastActivityChangedLicensing();
            }

            // Map and MapFolder each post their own event and then the combined one, so a rise in
            // both posts the combined map event twice.
            if (lastActivity.Map > _lastActivity.Map)
            {
                FireLastActivityChangedMap();
                HandleMapFoldersAndMaps();
            }

            if (lastActivity.MapFolder > _lastActivity.MapFolder)
            {
                FireLastActivityChangedMapFolder();
                HandleMapFoldersAndMaps();
            }

            // Newly received notifications (since last lastActivity operation) come as part of
            // the last activity changes.  If there were any notifications, fire the appropriate
            // event.
            if (HasNotificationHistoryChanges(dataSetChanges))
            {
                // Notifications aren't gated by a counter. Any rows in the change set's
                // NotificationHistory table lead to one event per unacknowledged notification, in
                // table order.
                foreach (Notification notification in GetLastActivityNotificationsUnacknowledged(dataSetChanges))
                {
                    FireLastActivityChangedNotification(notification);
                }
            }

            if (lastActivity.Ptz > _lastActivity.Ptz)
            { FireLastActivityChangedPtz(); }

            if (lastActivity.Settings > _lastActivity.Settings)
            {
                // User and server settings are reloaded before the settings event is queued.
                SettingsUserPopulate();
                SettingsServerPopulate();
                FireLastActivityChangedSettings();
            }

            if (lastActivity.User > _lastActivity.User)
            { FireLastActivityChangedUser(); }

            // Web sites, folders and access control panels below follow the map pattern: their own
            // event, then the combined one.
            if (lastActivity.WebSite > _lastActivity.WebSite)
            {
                FireLastActivityChangedWebSite();
                HandleWebSiteFoldersAndWebSites();
            }

            if (lastActivity.WebSiteFolder > _lastActivity.WebSiteFolder)
            {
                FireLastActivityChangedWebSiteFolder();
                HandleWebSiteFoldersAndWebSites();
            }

            if (lastActivity.AccessControlPanel > _lastActivity.AccessControlPanel)
            {
                FireLastActivityChangedAccessControlPanel();
                HandleAccessControlPanelsAndFolders();
            }

            if (lastActivity.AccessControlPanelFolder > _lastActivity.AccessControlPanelFolder)
            {
                FireLastActivityChangedAccessControlPanelFolder();
                HandleAccessControlPanelsAndFolders();
            }

            // Logical views have no separate events. A rise in either counter posts the combined
            // event once.
            if (lastActivity.LogicalView > _lastActivity.LogicalView ||
                lastActivity.LogicalViewFolder > _lastActivity.LogicalViewFolder)
            {
                HandleLogicalViewsAndFolders();
            }

            if (lastActivity.NotificationPurge > _lastActivity.NotificationPurge)
            {
                FireLastActivityNotificationPurge();
            }

            // The new LastActivity becomes the baseline for the next change set.
            _lastActivity = lastActivity;
        }

        // --------------------------------------------------------------------
        private void ShowReceivedNotifications(List<Notification> list)
        {
            // Writes a one-line console summary of a notification list: the time, the count, the
            // messages joined with commas, the thread id and the process name. E.g. messages "a"
            // and "b" appear as "2 notifications (a,b)". An empty list prints nothing.
            if (list.Count == 0)
            {
                return;
            }

            var messages = new List<string>();
            foreach (var n in list)
            {
                messages.Add(n.Message);
            }

            string joined = string.Join(",", messages);

            Console.WriteLine(string.Format("{0:HH:mm:ss.fff}: ---------- {1} notifications ({2}) received via LastActivity on thread {3} (Process: {4})",
                DateTime.Now,
                list.Count,
                joined,
                Thread.CurrentThread.ManagedThreadId,
                Process.GetCurrentProcess().ProcessName)
                );
        }

        // --------------------------------------------------------------------
        private bool HasNotificationHistoryChanges(DataSet dataSetChanges)
        {
            // A missing table and an empty table both count as having no notifications.
            if (!dataSetChanges.Tables.Contains("NotificationHistory"))
            {
                return false;
            }

            return dataSetChanges.Tables["NotificationHistory"].Rows.Count > 0;
        }

        // --------------------------------------------------------------------
        private List<Notification> GetLastActivityNotificationsUnacknowledged(DataSet dataSetChanges)
        {
            // An absent NotificationHistory table gives an empty list.
            var notifications = new List<Notification>();

            if (!dataSetChanges.Tables.Contains("NotificationHistory"))
            {
                return notifications;
            }

            // The table is cast to the typed NotificationHistory table so that each row exposes
            // IsAcknowledged.
            var notificationDs = dataSetChanges.Tables["NotificationHistory"] as DataStore.NotificationHistoryDataTable;
            foreach (DataStore.NotificationHistoryRow row in notificationDs.Rows)
            {
                // don't queue up notifications that are already acknowledged
                if (row.IsAcknowledged)
                {
                    continue;
                }

                // NotificationCreate can return null, and such rows are skipped.
                Notification notification = NotificationCreate(row);
                if (notification != null)
                {
                    notifications.Add(notification);
                }
            }

            return notifications;
        }

        // --------------------------------------------------------------------
        public void LastActivityClientLogout()
        {
            // Tells the server that this user, session and process are leaving. CurrentUser must
            // be set when this is called.
            DataAdapter.LastActivityClientLogout(CurrentUser.Id, DataAdapter.SessionId, ShortProcessName);
        }

        // --------------------------------------------------------------------
        public delegate void LastActivityChangedHandler(LastActivity activity);
        public event LastActivityChangedHandler LastActivityChanged;

        private void FireLastActivityChanged(LastActivity activity)
        {
            // Every Fire method below follows this shape: return when nothing is subscribed,
            // otherwise queue the whole multicast delegate with its arguments on the dispatcher.
            if (LastActivityChanged == null)
            {
                return;
            }

            // BeginInvoke queues the handlers rather than running them inline, so they execute
            // later on the dispatcher's thread.
            _dispatcher.BeginInvoke(
                LastActivityChanged,
                new object[] { activity });
        }

        // --------------------------------------------------------------------
        public delegate void UniversalHandler();
        public event UniversalHandler LastActivityChangedCustomView;

        private void FireLastActivityChangedCustomView()
        {
            if (LastActivityChangedCustomView == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedCustomView, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedDevice;

        private void FireLastActivityChangedDevice()
        {
            if (LastActivityChangedDevice == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedDevice, new object[] { });
        }

        // --------------------------------------------------------------------
        public delegate void DeviceChangedHandler();
        public event DeviceChangedHandler LastActivityChangedFolderDeviceCamera;

        private void FireLastActivityChangedFolderDeviceCamera()
        {
            if (LastActivityChangedFolderDeviceCamera == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedFolderDeviceCamera, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedDiagnostic;

        private void FireLastActivityChangedDiagnostic()
        {
            if (LastActivityChangedDiagnostic == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedDiagnostic, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedGroup;

        private void FireLastActivityChangedGroup()
        {
            if (LastActivityChangedGroup == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedGroup, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedLicensing;

        private void FireLastActivityChangedLicensing()
        {
            if (LastActivityChangedLicensing == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedLicensing, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedMap;

        private void FireLastActivityChangedMap()
        {
            if (LastActivityChangedMap == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedMap, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedMapFolder;

        private void FireLastActivityChangedMapFolder()
        {
            if (LastActivityChangedMapFolder == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedMapFolder, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedMapFolderAndMap;

        private void FireLastActivityChangedMapFolderAndMap()
        {
            if (LastActivityChangedMapFolderAndMap == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedMapFolderAndMap, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityNotificationPurge;

        private void FireLastActivityNotificationPurge()
        {
            if (LastActivityNotificationPurge == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityNotificationPurge, new object[] { });
        }

        // --------------------------------------------------------------------
        public delegate void NotificationHandler(Notification notification);
        public event NotificationHandler LastActivityChangedNotification;

        private void FireLastActivityChangedNotification(Notification notification)
        {
            if (LastActivityChangedNotification == null)
            {
                return;
            }

            // The notification is passed as the handler's single argument.
            _dispatcher.BeginInvoke(
                LastActivityChangedNotification,
                new object[] { notification }
                );
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedPtz;

        private void FireLastActivityChangedPtz()
        {
            if (LastActivityChangedPtz == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedPtz, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedSettings;

        private void FireLastActivityChangedSettings()
        {
            if (LastActivityChangedSettings == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedSettings, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedUser;

        private void FireLastActivityChangedUser()
        {
            if (LastActivityChangedUser == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedUser, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedWebSite;

        private void FireLastActivityChangedWebSite()
        {
            if (LastActivityChangedWebSite == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedWebSite, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedWebSiteFolder;

        private void FireLastActivityChangedWebSiteFolder()
        {
            if (LastActivityChangedWebSiteFolder == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedWebSiteFolder, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedWebSiteFolderAndWebSite;

        private void FireLastActivityChangedWebSiteFolderAndWebSite()
        {
            if (LastActivityChangedWebSiteFolderAndWebSite == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedWebSiteFolderAndWebSite, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedAccessControlPanel;

        private void FireLastActivityChangedAccessControlPanel()
        {
            if (LastActivityChangedAccessControlPanel == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedAccessControlPanel, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedAccessControlPanelFolder;

        private void FireLastActivityChangedAccessControlPanelFolder()
        {
            if (LastActivityChangedAccessControlPanelFolder == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedAccessControlPanelFolder, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedAccessControlPanelAndFolder;

        private void FireLastActivityChangedAccessControlPanelAndFolder()
        {
            if (LastActivityChangedAccessControlPanelAndFolder == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedAccessControlPanelAndFolder, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedServerConnected;

        private void FireLastActivityChangedServerConnected()
        {
            if (LastActivityChangedServerConnected == null)
            {
                return;
            }

            // Posted from the poll loop when a call succeeds while ServerDown is true.
            _dispatcher.BeginInvoke(LastActivityChangedServerConnected, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedServerDisconnected;

        private void FireLastActivityChangedServerDisconnected()
        {
            if (LastActivityChangedServerDisconnected == null)
            {
                return;
            }

            // Posted from the connection-error catch, only on the change from connected to down.
            _dispatcher.BeginInvoke(LastActivityChangedServerDisconnected, new object[] { });
        }

        // --------------------------------------------------------------------
        public event UniversalHandler LastActivityChangedLogicalViewAndFolder;

        private void FireLastActivityChangedLogicalViewAndFolder()
        {
            if (LastActivityChangedLogicalViewAndFolder == null)
            {
                return;
            }

            _dispatcher.BeginInvoke(LastActivityChangedLogicalViewAndFolder, new object[] { });
        }

        // --------------------------------------------------------------------
        // LeaseCamera
        // --------------------------------------------------------------------
        public LeaseCamera LeaseCameraGet(int leaseCameraId)
        {
            return null;
        }

        // --------------------------------------------------------------------
        public List<LeaseCamera> LeaseCameraList(int sessionId)
        {
            return null;
        }

        // --------------------------------------------------------------------
        private LeaseCamera LeaseCameraGet(DataStore.LeaseCameraRow row)
        {
            // Copies the four lease fields from a typed row. The stored integer ConnectionType is
            // cast back to the enum.
            var leaseCamera = new LeaseCamera();
            leaseCamera.Id = row.LeaseCameraId;
            leaseCamera.LeaseDeviceId = row.LeaseDeviceId;
            leaseCamera.CameraId = row.CameraId;
            leaseCamera.ConnectionType = (ConnectionType)row.ConnectionType;

            return leaseCamera;
        }

        // --------------------------------------------------------------------
        private DataStore.LeaseCameraRow LeaseCameraGet(LeaseCamera leaseCamera)
        {
            // NewLeaseCameraRow makes a row with the table's schema but doesn't add it to the
            // table; the caller passes it to the adapter. The underscore-prefixed fields get the
            // current user name, local time and an active flag of 1.
            DataStore.LeaseCameraRow row = this.DataStore.LeaseCamera.NewLeaseCameraRow();
            row._RlmUserName = UserName;
            row._RlmDateTime = DateTime.Now;
            row.LeaseCameraId = leaseCamera.Id;
            row.LeaseDeviceId = leaseCamera.LeaseDeviceId;
            row.CameraId = leaseCamera.CameraId;
            row.ConnectionType = (int)leaseCamera.ConnectionType;
            row._Active = Convert.ToByte(true);

            return row;
        }

        // --------------------------------------------------------------------
        public int LeaseCameraIdGet(LeaseCamera leaseCamera)
        {
            // We do a hal call not a local call because we have multiple checks for if it exists,
            // where the device lease exists, where the camera exists,
            // so it could be the combination that doesn't exist.

            this.DataStore.LeaseCamera.Clear();
            // The shared LeaseCamera table was just emptied, so rows left by other lease queries
            // are gone and the count below reflects only what this call loads.
            this.DataAdapter.LeaseCameraGetByLeaseDeviceIdAndCameraId
                     (leaseCamera.LeaseDeviceId, leaseCamera.CameraId);

            if (this.DataStore.LeaseCamera.Rows.Count == 0)
            {
                // No matching lease row raises a plain Exception naming both ids.
                throw new Exception(
                    string.Format("Could not get LeaseCameraId for LeaseDeviceId='{0}' AND CameraId='{1}'",
                    leaseCamera.LeaseDeviceId, leaseCamera.CameraId));
            }

            // The filter quotes both values as strings. The LeaseCameraId of the first matching
            // row is returned.
            DataRow[] rows =
                this.DataStore.LeaseCamera.Select(
                string.Format("LeaseDeviceId='{0}' AND CameraId='{1}'",
                leaseCamera.LeaseDeviceId, leaseCamera.CameraId));
            return Convert.ToInt32(rows[0]["LeaseCameraId"]);
        }

        // --------------------------------------------------------------------
        public void LeaseCameraAdd(LeaseCamera leaseCamera)
        {
            // The row is built and sent while the DataStore lock is held.
            lock (this.DataStore)
            {
                DataStore.LeaseCameraRow row = LeaseCameraGet(leaseCamera);
                this.DataAdapter.LeaseCameraAdd(row);
                // This commits every pending change in the LeaseCamera table.
                this.DataStore.LeaseCamera.AcceptChanges();
            }
        }

        // --------------------------------------------------------------------
        public void LeaseCameraUpdate(LeaseCamera leaseCamera)
        {
            lock (this.DataStore)
            {
                DataStore.LeaseCameraRow row = LeaseCameraGet(leaseCamera);
                // Unlike Add, no AcceptChanges is called on the table here.
                this.DataAdapter.LeaseCameraUpdate(row);
                // Don't need to accept changes, since HAL raises event on change.
            }
        }

        // --------------------------------------------------------------------
        public void LeaseCameraDelete(LeaseCamera leaseCamera)
        {
            this.DataAdapter.LeaseCameraDeleteByLeaseCameraId(leaseCamera.Id);
        }

        // --------------------------------------------------------------------
        public void LeaseCameraDelete(LeaseDevice leaseDevice)
        {
            // A lease device with no row returns without calling the server.
            DataStore.LeaseDeviceRow row = LeaseDeviceRowGet(leaseDevice);
            if (row == null)
            {
                return;
            }
            int leaseDeviceId = row.LeaseDeviceId;

            this.DataAdapter.LeaseCameraDeleteByLeaseCameraId(leaseDeviceId);
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Determines if the maximum number of videos permitted on a device 
        /// channel has been reached.
        /// 
        /// Note that having a lease on device and camera is sufficient to
        /// get a lease for a video on this channel.  The CoordinatorVideo will
        /// attempt to get a device (which takes a while) followed by a camera, 
        /// but will try to use an extant device if it's available.  There are 
        /// 2 cases where that might happen: if you're already leasing the device 
        /// for one camera and tell a new camera video to start, or if you're 
        /// already leasing the camera for one video and tell a new video to start 
        /// up.  
        /// </summary>
        /// <param name="leaseCamera"></param>
        /// <param name="device"></param>
        // --------------------------------------------------------------------
        public bool LeaseCameraMaxVideosReached(LeaseCamera leaseCamera, Device device)
        {
            // ------------------------------------------------------------------------
            // Get the max videos the channel supports.  Check for lease
            // counts on the same channel (camera) and total over the device.
            // We don't do it the normal way here because we need to join a few tables.
            // We just make the HAL request.
            // ------------------------------------------------------------------------
            this.DataStore.LeaseCamera.Clear();
            // Limits are checked from narrowest to widest, each after clearing and reloading the
            // shared table. Example with per-camera 2, per-device 8 and live-per-device 4: two
            // existing rows for this camera return true at once. Otherwise, with 5 rows on the
            // device of which 3 are live, a live request returns false (3 < 4), and a fourth live
            // row would make it true.
            this.DataAdapter.LeaseCameraGetByLeaseDeviceIdAndCameraId
                (leaseCamera.LeaseDeviceId, leaseCamera.CameraId);

            if (this.DataStore.LeaseCamera.Rows.Count >= device.Capabilities.MaxVideoConnectionsPerCamera)
            {
                return true;
            }

            // The second query replaces the first one's rows with every lease row for the lease
            // device.
            this.DataStore.LeaseCamera.Clear();
            this.DataAdapter.LeaseCameraGetByLeaseDeviceId(leaseCamera.LeaseDeviceId);

            if (this.DataStore.LeaseCamera.Rows.Count >= device.Capabilities.MaxVideoConnectionsPerDevice)
            {
                return true;
            }

            DataRow[] rows =
                this.DataStore.LeaseCamera.Select(
                string.Format("ConnectionType='{0}'", (int)leaseCamera.ConnectionType));
            // With no leases of this connection type, the type-specific limits can't be reached.
            if ((rows == null) || (rows.Length == 0))
            {
                return false;
            }

            // Check to see if the count reaches max per connectiontype for the leasedeviceid
            if ((leaseCamera.ConnectionType == ConnectionType.Live) &&
                (rows.Length >= device.Capabilities.MaxLiveConnectionsPerDevice))
            {
                return true;
            }

            // A ConnectionType other than Live or Playback passes both checks and returns false.
            if ((leaseCamera.ConnectionType == ConnectionType.Playback) &&
                (rows.Length >= device.Capabilities.MaxPlaybackConnectionsPerDevice))
            {
                return true;
            }

            return false;
        }

        // --------------------------------------------------------------------
        /// <summary>
        /// Returns true if all leases of the desired leaseCamera.conectiontype are the of the
        /// current leasedeviceid (of leaseCamera).  This is useful to determine if we need to
        /// check for devicechannel free in maximumvideoperdevice.
        /// </summary>
        /// <param name="leaseCamera"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        // --------------------------------------------------------------------
        public bool LeaseCameraAllTakenByCurrentUser(LeaseCamera leaseCamera, Device device)
        {
            // Reloads the shared table with this lease device's rows, replacing whatever it held.
            this.DataStore.LeaseCamera.Clear();
            this.DataAdapter.LeaseCameraGetByLeaseDeviceId(leaseCamera.LeaseDeviceId);

            // Rows are filtered by connection type and lease device id, and their count is
            // compared with the per-device limit for that type. Zero matches return false.
            DataRow[] rows = this.DataStore.LeaseCamera.Select(
                string.Format("ConnectionType='{0}' AND LeaseDeviceId='{1}'",
                (int)leaseCamera.ConnectionType, leaseCamera.LeaseDeviceId));
            if ((rows == null) || (rows.Length == 0))
            {
                return false;
            }

            // Check to see if the count reaches max per connectiontype for the leasedeviceid
            if ((leaseCamera.ConnectionType == ConnectionType.Live) &&
                (rows.Length >= device.Capabilities.MaxLiveConnectionsPerDevice))
            {
                return true;
            }

            // E.g. with MaxPlaybackConnectionsPerDevice at 2, two playback rows return true and
            // one returns false.
            if ((leaseCamera.ConnectionType == ConnectionType.Playback) &&
                (rows.Length >= device.Capabilities.MaxPlaybackConnectionsPerDevice))
            {
                return true;
            }

            return false;
        }
    }
}
