/*
 * Maps rows of the in-memory DataStore tables to domain objects and writes changes back. The
 * tables covered are notification history, event center, PTZ sequences and presets, and scheduled
 * tasks. Each write goes through DataAdapter first. Only then is the local row changed and
 * AcceptChanges called, so a failing adapter call leaves the local tables as they were. PTZ
 * sequences and scheduled tasks are served from the lazily built lists _ptzSequences and
 * _scheduledTasks. Setting a list to null makes its next read rebuild it from the current table
 * rows. The scheduled-task methods lock DataStore so that loading rows and reconciling the cached
 * list happen as one step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using FenvoBex.Hal;
using System.Data;
using System.Drawing;
using System.Web;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region Notifications

        /// <summary>
        /// Decides whether a notification concerns a device as a whole rather than particular
        /// cameras. Device-level types such as online, offline, bandwidth, storage and license
        /// violations return true unconditionally. Camera-scoped types return true only when they
        /// carry no camera numbers. Any type not listed returns false. For example, MotionStart
        /// with CameraNumbers {3} gives false, and with an empty or null list gives true.
        /// </summary>
        public bool IsDeviceNotification(Notification notification)
        {
            switch (notification.Type)
            {
                case NotificationType.DeviceOnline:
                case NotificationType.DeviceOffline:
                case NotificationType.TrulogixNotification:
                case NotificationType.DeviceUnreachable:
                case NotificationType.DeviceError:
                case NotificationType.DeviceWarning:
                case NotificationType.General:
                case NotificationType.BandwidthBelowThreshold:
                case NotificationType.CriticalBandwidthThreshold:
                case NotificationType.CellAdded:
                case NotificationType.RecordingDiskSpaceFull:
                case NotificationType.CellSignalLow:
                case NotificationType.StorageCapacityBelowThreshold:
                case NotificationType.CriticalStorageCapacityThreshold:
                case NotificationType.NetworkDeviceConnectivityRestore:
                case NotificationType.NetworkDeviceConnectivityLoss:
                case NotificationType.MoviePlayerLicenseViolationCameraGroup:
                case NotificationType.OperatorConsoleLicenseViolationCameraGroup:
                case NotificationType.WebViewLicenseViolationCameraGroup:
                case NotificationType.CellularLicenseViolationCameraGroup:
                case NotificationType.StreamingConnectionLicenseViolationCameraGroup:
                {
                    return true;
                }
                case NotificationType.PortInputStateChange:
                {
                    // Short-circuit evaluation means PortInputs is read only when CameraNumbers is
                    // non-null and empty. An empty camera list together with an empty PortInputs
                    // list gives false.
                    return (notification.CameraNumbers == null || (notification.CameraNumbers.Count == 0
                                                                   && notification.PortInputs.Count > 0));
                }
                case NotificationType.CameraEnabled:
                case NotificationType.CameraDisabled:
                {
                    // This branch reads CameraNumbers.Count without a null test, so CameraNumbers
                    // must be non-null for these two types.
                    return notification.CameraNumbers.Count == 0;
                }
                case NotificationType.MotionStart:
                case NotificationType.MotionStop:
                case NotificationType.RecordingStart:
                case NotificationType.RecordingStop:
                case NotificationType.VideoLossStart:
                case NotificationType.VideoLossStop:
                case NotificationType.GSensorPeakStart:
                case NotificationType.GSensorPeakStop:
                case NotificationType.PreEventSegmentStart:
                case NotificationType.PreEventSegmentStop:
                case NotificationType.WarmupStart:
                case NotificationType.WarmupStop:
                case NotificationType.TamperingAlarmStart:
                case NotificationType.TamperingAlarmStop:
                case NotificationType.MarkerStart:
                case NotificationType.MarkerStop:
                case NotificationType.ZoomStart:
                case NotificationType.ZoomStop:
                case NotificationType.AlarmRecordingStart:
                case NotificationType.AlarmRecordingStop:
                case NotificationType.ContinuousRecordingStart:
                case NotificationType.ContinuousRecordingStop:
                case NotificationType.MonitorRecordingStart:
                case NotificationType.MonitorRecordingStop:
                {
                    return notification.CameraNumbers == null || notification.CameraNumbers.Count == 0;
                }
                default:
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Delegates the purge to the adapter. No local DataStore table is cleared or refreshed
        /// here.
        /// </summary>
        public void NotificationsPurge(int daysToRetain)
        {
            DataAdapter.NotificationsPurge(daysToRetain);
        }

        /// <summary>
        /// Get the notification history row that has the specified id.
        /// </summary>
        /// <param name="notificationHistoryId"></param>
        /// <returns></returns>
        private DataStore.NotificationHistoryRow
            NotificationHistoryRowGet(int notificationHistoryId)
        {
            // Builds a DataTable.Select filter expression; an id of 42 gives
            // "NotificationHistoryId=42".
            string
                filter = String.Format("NotificationHistoryId={0}",
                                       notificationHistoryId);
            DataRow[]
                rows
                    =
                    this.DataStore.NotificationHistory.Select(
                                                                filter);
            // No match returns null. With several matches, only the first row is used, and the
            // 'as' cast yields null if that row is not a NotificationHistoryRow.
            if (rows == null || rows.Length < 1)
            {
                return null;
            }
            else
            {
                return rows[0] as DataStore.NotificationHistoryRow;
            }
        }

        /// <summary>
        /// Same lookup as NotificationHistoryRowGet, but against the EventCenter table, still keyed
        /// by NotificationHistoryId. It returns null on no match, and the first row when several
        /// match.
        /// </summary>
        private DataStore.EventCenterRow
            EventCenterRowGet(int notificationHistoryId)
        {
            string
                filter = String.Format("NotificationHistoryId={0}",
                                       notificationHistoryId);

            DataRow[]
                rows =
                    this.DataStore.EventCenter.Select(
                                                         filter);
            if (rows == null || rows.Length < 1)
            {
                return null;
            }
            else
            {
                return rows[0] as DataStore.EventCenterRow;
            }
        }

        #endregion

        #region "PtzSequences, PtzSequencePresets and PtzPresets"

        // map PtzSequences table to  List<PtzSequence>
        //
        public List<PtzSequence> PtzSequences
        {
            // The cached list is built once from the PtzSequences rows present at first read.
            // After that, later table changes show up only through the Add and Delete methods
            // below or after PtzPresetsClearCache nulls the field. Each sequence also pulls its
            // preset items, so the preset tables should already be loaded on the first read.
            get
            {
                //HACK: Setting this to null causes a cache flush
                //      Setting this to null shouldn't be a valid operation
                //      a) it's confusing
                //      b) there are couple of places calling it when it may not be appropriate
                if (_ptzSequences != null)
                {
                    return _ptzSequences;
                }
                else
                {
                    _ptzSequences = new List<PtzSequence>();
                    foreach (DataStore.PtzSequencesRow row in DataStore.PtzSequences.Rows)
                    {
                        // The sequence items are read at this moment. A preset item added later
                        // does not appear in an already cached sequence.
                        PtzSequence ptzSequence = PtzSequenceGet(row);
                        _ptzSequences.Add(ptzSequence);
                    }
                    return _ptzSequences;
                }
            }
        }

        /// <summary>
        /// Only asks the adapter to load sequence data. It does not reset _ptzSequences, so a list
        /// that is already cached is kept.
        /// </summary>
        public void PtzSequencesPopulate()
        {
            DataAdapter.PtzSequencesPopulate();
        }

        /// <summary>
        /// Filters the cached list by camera id. The returned list is new, but it holds the same
        /// PtzSequence objects as the cache.
        /// </summary>
        public List<PtzSequence> PtzSequencesGet(Camera camera)
        {
            List<PtzSequence> list = new List<PtzSequence>();
            foreach (PtzSequence ptzSequence in PtzSequences)
            {
                if (ptzSequence.CameraId == camera.Id)
                {
                    list.Add(ptzSequence);
                }
            }
            return list;
        }

        private PtzSequence PtzSequenceGet(DataStore.PtzSequencesRow row)
        {
            PtzSequence sequence = new PtzSequence();
            sequence.Id = row.PtzSequenceId;
            sequence.Name = row.SequenceName;
            sequence.CameraId = row.CameraId;
            // The Id must be assigned before this call because the items are selected by
            // SequenceId.
            sequence.SequenceItems = GetPtzSequenceItems(sequence.Id);
            sequence.Enabled = row.Enabled;
            return sequence;
        }

        public List<PtzSequencePreset> GetPtzSequenceItems(int ptzSequenceId)
        {
            List<PtzSequencePreset> list = new List<PtzSequencePreset>();
            // The second Select argument sorts the matching rows by PresetOrder ascending, so the
            // items come back in play order.
            DataRow[] rows = DataStore.PtzSequencePresets.Select(string.Concat("SequenceId=", ptzSequenceId), "PresetOrder");
            int i = 0;
            while (i < rows.Length)
            {
                DataStore.PtzSequencePresetsRow rec = (DataStore.PtzSequencePresetsRow)rows[i];
                // Items whose PresetId has no row in PtzPresets are skipped, and the remaining
                // items keep their PresetOrder values. For example, orders 1, 2 and 3 with the
                // preset for order 2 missing produce two items, with orders 1 and 3.
                PtzPreset ptzPreset = PtzPresetGet(rec.PresetId);
                if (ptzPreset != null)
                {
                    PtzSequencePreset presetItem = new PtzSequencePreset();
                    presetItem.PtzSequencePresetId = rec.PtzSequencePresetId;
                    presetItem.PresetId = rec.PresetId;
                    presetItem.SequenceId = rec.SequenceId;
                    // Preset number and name come from the PtzPresets row, not from the link row.
                    presetItem.PresetNumber = ptzPreset.Number;
                    presetItem.PresetName = ptzPreset.Name;
                    presetItem.DwellTime = rec.DwellSeconds;
                    presetItem.PresetOrder = rec.PresetOrder;
                    list.Add(presetItem);
                }
                i++;
            }
            return list;
        }

        /// <summary>
        /// Returns null when no row matches; otherwise returns the first matching row cast to the
        /// typed row.
        /// </summary>
        private DataStore.PtzSequencesRow PtzSequenceRowGet(int ptzSequenceId)
        {
            string filter = string.Format("PtzSequenceId={0}", ptzSequenceId);
            DataRow[] rows = DataStore.PtzSequences.Select(filter);
            if (rows == null)
            {
                return null;
            }
            if (rows.Length == 0)
            {
                return null;
            }
            return rows[0] as DataStore.PtzSequencesRow;
        }

        /// <summary>
        /// The row gets its PtzSequenceId from the adapter's return value. It is added to the local
        /// table only after that, so the local key matches storage.
        /// </summary>
        public void PtzSequenceAdd(PtzSequence ptzSequence)
        {
            DataStore.PtzSequencesRow row = DataStore.PtzSequences.NewPtzSequencesRow();

            row.CameraId = ptzSequence.CameraId;
            row.SequenceName = ptzSequence.Name;
            row.Enabled = ptzSequence.Enabled;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            ptzSequence.Id = DataAdapter.PtzSequenceAdd(row);
            row.PtzSequenceId = ptzSequence.Id;

            DataStore.PtzSequences.AddPtzSequencesRow(row);
            // AcceptChanges marks the new row unchanged, so it does not count as a pending insert
            // in the DataSet.
            DataStore.PtzSequences.AcceptChanges();

            // Appends to the cached list so readers of PtzSequences see the new sequence without a
            // rebuild.
            PtzSequences.Add(ptzSequence);
        }

        /// <summary>
        /// Throws if the sequence id has no local row. The cached list entry is not replaced here;
        /// only the row and storage are written.
        /// </summary>
        public void PtzSequenceUpdate(PtzSequence ptzSequence)
        {
            DataStore.PtzSequencesRow row = PtzSequenceRowGet(ptzSequence.Id);
            if (row == null)
            {
                throw new Exception("PtzSequence not found");
            }
            row.CameraId = ptzSequence.CameraId;
            row.SequenceName = ptzSequence.Name;
            row.Enabled = ptzSequence.Enabled;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            DataAdapter.PtzSequenceUpdate(row);
            DataStore.PtzSequences.AcceptChanges();
        }

        /// <summary>
        /// Storage is deleted before the local row, so an adapter failure leaves the table and
        /// cache intact. The sequence's preset link rows are not removed here; PtzPresetsDelete
        /// does that.
        /// </summary>
        public void PtzSequenceDelete(PtzSequence ptzSequence)
        {
            DataStore.PtzSequencesRow row = PtzSequenceRowGet(ptzSequence.Id);
            if (row == null)
            {
                throw new Exception("PtzSequence not found");
            }

            DataAdapter.PtzSequenceDelete(ptzSequence.Id);
            DataStore.PtzSequences.Rows.Remove(row);
            DataStore.PtzSequences.AcceptChanges();

            // List.Remove locates the entry through PtzSequence's Equals.
            PtzSequences.Remove(ptzSequence);
        }

        /// <summary>
        /// Writes a link row that places a preset into a sequence with its order and dwell seconds.
        /// The cached PtzSequence.SequenceItems lists are not updated.
        /// </summary>
        public void PtzSequencePresetAdd(PtzSequencePreset ptzSequencePreset)
        {
            DataStore.PtzSequencePresetsRow row = DataStore.PtzSequencePresets.NewPtzSequencePresetsRow();

            row.PtzSequencePresetId = ptzSequencePreset.PtzSequencePresetId;
            row.SequenceId = ptzSequencePreset.SequenceId;
            row.PresetId = ptzSequencePreset.PresetId;
            row.PresetOrder = ptzSequencePreset.PresetOrder;
            row.DwellSeconds = ptzSequencePreset.DwellTime;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            // Any PtzSequencePresetId passed in is replaced by the id the adapter returns, and
            // that id is then copied onto both the object and the row.
            ptzSequencePreset.PtzSequencePresetId = DataAdapter.PtzSequencsePresetAdd(row);
            row.PtzSequencePresetId = ptzSequencePreset.PtzSequencePresetId;

            DataStore.PtzSequencePresets.AddPtzSequencePresetsRow(row);
            DataStore.PtzSequencePresets.AcceptChanges();
        }

        /// <summary>
        /// Looks the link row up by its own id and throws if it is absent. SequenceId, PresetId,
        /// order and dwell time are all rewritten from the object.
        /// </summary>
        public void PtzSequencePresetUpdate(PtzSequencePreset ptzSequencePreset)
        {
            DataStore.PtzSequencePresetsRow row = PtzSequencePresetRowGet(ptzSequencePreset.PtzSequencePresetId);
            if (row == null)
            {
                throw new Exception("PtzSequencePreset not found");
            }
            row.SequenceId = ptzSequencePreset.SequenceId;
            row.PresetId = ptzSequencePreset.PresetId;
            row.PresetOrder = ptzSequencePreset.PresetOrder;
            row.DwellSeconds = ptzSequencePreset.DwellTime;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            DataAdapter.PtzSequencsePresetUpdate(row);
            DataStore.PtzSequencePresets.AcceptChanges();
        }

        /// <summary>
        /// Deletes one sequence-to-preset link in storage, then removes the matching local row. The
        /// PtzPresets row it points to is left in place.
        /// </summary>
        public void PtzSequencePresetDelete(PtzSequencePreset ptzSequenceItem)
        {
            DataStore.PtzSequencePresetsRow row = PtzSequencePresetRowGet(ptzSequenceItem.PtzSequencePresetId);
            if (row == null)
            {
                throw new Exception("PtzSequencePreset not found");
            }

            DataAdapter.PtzSequencePresetDelete(ptzSequenceItem.PtzSequencePresetId);

            DataStore.PtzSequencePresets.Rows.Remove(row);
            DataStore.PtzSequencePresets.AcceptChanges();
        }

        /// <summary>
        /// Returns null when no row matches; otherwise returns the first matching row.
        /// </summary>
        private DataStore.PtzSequencePresetsRow PtzSequencePresetRowGet(int ptzSequencePresetId)
        {
            string filter = string.Format("PtzSequencePresetId={0}", ptzSequencePresetId);
            DataRow[] rows = DataStore.PtzSequencePresets.Select(filter);
            if (rows == null)
            {
                return null;
            }
            if (rows.Length == 0)
            {
                return null;
            }
            return rows[0] as DataStore.PtzSequencePresetsRow;
        }

        ///
        /// Does the specified PtzSequence name exist for the specified camera id?
        /// Search is not case sensitive
        ///

        public bool PtzSequenceNameExists(int cameraId, string sequenceName)
        {
            // Only sequences on the same camera are compared. string.Compare with ignoreCase true
            // makes "Patrol" and "PATROL" match.
            foreach (PtzSequence sequence in PtzSequences)
            {
                if (cameraId != sequence.CameraId)
                {
                    continue;
                }

                if (string.Compare(sequenceName, sequence.Name, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first matching row as a PtzPreset with Id and CameraId filled in, or null
        /// when the id is not in the table.
        /// </summary>
        public PtzPreset PtzPresetGet(int ptzPresetId)
        {
            DataRow[] rows = DataStore.PtzPresets.Select(String.Concat("PtzPresetId=", ptzPresetId));

            for (int i = 0; i < rows.Length; ++i)
            {
                DataStore.PtzPresetsRow row = (DataStore.PtzPresetsRow)rows[i];
                PtzPreset ptzPreset = new PtzPreset(row.PresetNumber, row.PresetName);
                ptzPreset.Id = row.PtzPresetId;
                ptzPreset.CameraId = row.CameraId;
                return ptzPreset;
            }
            return null;
        }

        /// <summary>
        /// Matches on camera and preset number. Unlike the id overload, the result carries only
        /// number and name; Id and CameraId are not copied from the row.
        /// </summary>
        public PtzPreset PtzPresetGet(int cameraId, int presetNumber)
        {
            string filter = string.Format("CameraId={0} And PresetNumber={1}", cameraId, presetNumber);
            DataRow[] rows = DataStore.PtzPresets.Select(filter);
            for (int i = 0; i < rows.Length; ++i)
            {
                DataStore.PtzPresetsRow row = (DataStore.PtzPresetsRow)rows[i];
                PtzPreset ptzPreset = new PtzPreset(row.PresetNumber, row.PresetName);
                return ptzPreset;
            }
            return null;
        }

        /// <summary>
        /// Each row is re-read through PtzPresetGet(int), so every returned preset has Id and
        /// CameraId set. A camera with no presets gives an empty list.
        /// </summary>
        public List<PtzPreset> PtzPresetsGet(int cameraId)
        {
            List<PtzPreset> presets = new List<PtzPreset>();
            DataRow[] rows = DataStore.PtzPresets.Select(String.Concat("CameraId=", cameraId));
            for (int i = 0; i < rows.Length; ++i)
            {
                DataStore.PtzPresetsRow row = (DataStore.PtzPresetsRow)rows[i];
                PtzPreset ptzPreset = PtzPresetGet(row.PtzPresetId);
                if (ptzPreset != null)
                {
                    presets.Add(ptzPreset);
                }
            }
            return presets;
        }

        /// <summary>
        /// Returns null when no row matches; otherwise returns the first matching row.
        /// </summary>
        private DataStore.PtzPresetsRow PtzPresetRowGet(int ptzPresetId)
        {
            string filter = string.Format("PtzPresetId={0}", ptzPresetId);
            DataRow[] rows = DataStore.PtzPresets.Select(filter);
            if (rows == null)
            {
                return null;
            }
            if (rows.Length == 0)
            {
                return null;
            }
            return rows[0] as DataStore.PtzPresetsRow;
        }

        public void PtzPresetAdd(PtzPreset ptzPreset)
        {
            DataStore.PtzPresetsRow row = DataStore.PtzPresets.NewPtzPresetsRow();

            row.CameraId = ptzPreset.CameraId;
            row.PresetName = ptzPreset.Name;
            row.PresetNumber = ptzPreset.Number;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            // The id comes from the adapter, is stored on the row first and is then copied to the
            // caller's object. The row is added locally only after storage succeeds.
            row.PtzPresetId = DataAdapter.PtzPresetAdd(row);
            ptzPreset.Id = row.PtzPresetId;

            DataStore.PtzPresets.AddPtzPresetsRow(row);
            DataStore.PtzPresets.AcceptChanges();
        }

        /// <summary>
        /// Only PresetName and the audit columns are written. Changes to CameraId or Number on the
        /// object are not stored.
        /// </summary>
        public void PtzPresetUpdate(PtzPreset ptzPreset)
        {
            DataStore.PtzPresetsRow row = PtzPresetRowGet(ptzPreset.Id);
            if (row == null)
            {
                throw new Exception("PtzPreset not found");
            }
            row.PresetName = ptzPreset.Name;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            DataAdapter.PtzPresetUpdate(row);
            DataStore.PtzPresets.AcceptChanges();
        }

        /// <summary>
        /// Removes every PtzSequencePresets row whose SequenceId is this sequence's id, with one
        /// adapter delete per row. The sequence row and the PtzPresets rows stay. Throws if the
        /// sequence has no local row.
        /// </summary>
        public void PtzPresetsDelete(PtzSequence ptzSequence)
        {
            DataStore.PtzSequencesRow row = PtzSequenceRowGet(ptzSequence.Id);
            if (row == null)
            {
                throw new Exception("PtzSequence not found");
            }

            // Select returns an array snapshot, so removing rows from the table inside the loop
            // does not disturb the iteration.
            foreach (DataStore.PtzSequencePresetsRow itemRow in DataStore.PtzSequencePresets.Select(string.Concat("SequenceId=", ptzSequence.Id)))
            {
                DataAdapter.PtzSequencePresetDelete(itemRow.PtzSequencePresetId);
                DataStore.PtzSequencePresets.Rows.Remove(itemRow);
            }

            // A single AcceptChanges after the loop commits all the local removals together.
            DataStore.PtzSequencePresets.AcceptChanges();
        }

        /// <summary>
        /// The clear must come first so the populate call fills empty tables, and so the next
        /// PtzSequences read rebuilds the list from fresh rows.
        /// </summary>
        public void PtzPresetsSyncWithServer()
        {
            PtzPresetsClearCache();
            PtzSequencesPopulate();
        }

        /// <summary>
        /// Empties the three PTZ tables and nulls _ptzSequences, which makes the PtzSequences
        /// getter rebuild on its next read.
        /// </summary>
        private void PtzPresetsClearCache()
        {
            DataStore.PtzPresets.Clear();
            DataStore.PtzSequencePresets.Clear();
            DataStore.PtzSequences.Clear();
            _ptzSequences = null;
        }

        #endregion

        #region "ScheduledTask tables to objects mapping"

        /// <summary>
        /// Built lazily from the ScheduledTask rows. Rows for which ScheduledTaskGet returns null,
        /// such as a video export whose camera is not found, are left out. A row with an
        /// unsupported type code makes the build throw.
        /// </summary>
        public List<ScheduledTask> ScheduledTasks
        {
            get
            {
                if (_scheduledTasks == null)
                {
                    lock (DataStore) // this prevents refresh from happening when the data store's changes are being accepted
                    {
                        _scheduledTasks = new List<ScheduledTask>();

                        foreach (DataStore.ScheduledTaskRow row in DataStore.ScheduledTask.Rows)
                        {
                            ScheduledTask scheduledTask = ScheduledTaskGet(row);
                            if (scheduledTask != null)
                            {
                                _scheduledTasks.Add(scheduledTask);
                            }
                        }
                    }
                }

                return _scheduledTasks;
            }
        }

        /// <summary>
        /// Has the same effect as ScheduledTasksRefresh.
        /// </summary>
        public void ScheduledTasksPopulate()
        {
            ScheduledTasksRefresh();
        }

        /// <summary>
        /// BeginLoadData suspends notifications, index maintenance and constraints while rows are
        /// loaded, and EndLoadData turns them back on. Any exception is logged at info level and
        /// swallowed, so callers cannot tell a failed refresh from a successful one.
        /// </summary>
        public void ScheduledTasksRefresh()
        {
            try
            {
                DataStore.ScheduledTask.BeginLoadData();
                DoScheduledTasksRefresh();
                DataStore.ScheduledTask.EndLoadData();
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogInfo(
                    "ScheduledTasksRefresh failed. " + e.ToString());
            }
        }

       /// <summary>
       /// In RemoteOffline mode the existing rows are kept and the load merges into them; in every
       /// other mode the table is emptied first. After the load, the cached list is made to match
       /// the table. Tasks with new rows are added, tasks whose rows are gone are dropped, and
       /// existing task objects are kept as they are.
       /// </summary>
       private void DoScheduledTasksRefresh()
        {
            lock (DataStore)
            {
                if (DataAdapter.DatabaseType != DatabaseType.RemoteOffline)
                {
                    DataStore.ScheduledTask.Rows.Clear();
                }

                // Loads the tasks for the current user's id.
                DataAdapter.ScheduledTasksPopulate(CurrentUser.Id);

                foreach (DataStore.ScheduledTaskRow row in DataStore.ScheduledTask.Rows)
                {
                    // we may already have some of the tasks in the list, we'll prefer the ones
                    // in the list. We use the reference to the reference to the scheduled task to update
                    // status

                    if (ContainsScheduledTask(row.ScheduledTaskId))
                    {
                        // ContainsScheduledTask reads ScheduledTasks, so a null cache is first
                        // built from the freshly loaded rows. Monitor locks are re-entrant, so the
                        // getter's lock on DataStore does not block inside this lock.
                        continue;
                    }

                    ScheduledTask scheduledTask = ScheduledTaskGet(row);
                    if (scheduledTask != null)
                    {
                        ScheduledTasks.Add(scheduledTask);
                    }
                }

                // Drops cached tasks whose id no longer has a row, after the new rows have been
                // added.
                RemoveDeletedScheduledTasks(ScheduledTasks);
                UpdateScheduledTasks(ScheduledTasks);
            }
        }

        /// <summary>
        /// Linear search of the cached list by id.
        /// </summary>
        private bool ContainsScheduledTask(int taskId)
        {
            foreach (ScheduledTask task in ScheduledTasks)
            {
                if (task.Id == taskId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Iterates over an array copy because removing from a List while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        private void RemoveDeletedScheduledTasks(List<ScheduledTask> knownTasks)
        {
            ScheduledTask[] tasksToCheck = knownTasks.ToArray();

            foreach (ScheduledTask task in tasksToCheck)
            {
                if (!ScheduledTaskTableContains(task.Id))
                {
                    knownTasks.Remove(task);
                }
            }
        }

        /// <summary>
        /// True when the ScheduledTask table has a row with this id.
        /// </summary>
        private bool ScheduledTaskTableContains(int taskId)
        {
            return ScheduledTaskGetRow(taskId) != null;
        }

        private void UpdateScheduledTasks(List<ScheduledTask> knownTasks)
        {
            foreach (ScheduledTask task in knownTasks)
            {
                UpdateScheduledTask(task);
            }
        }

        /// <summary>
        /// Finds the list entry with the task's id through ScheduledTaskGet, and copies
        /// StatusMessage and FailureReason onto it. It returns quietly when no entry has that id.
        /// </summary>
        private void UpdateScheduledTask(ScheduledTask task)
        {
            ScheduledTask knownTask = ScheduledTaskGet(task.Id);
            if (knownTask == null)
            {
                return;
            }

            knownTask.StatusMessage = task.StatusMessage;
            knownTask.FailureReason = task.FailureReason;
        }

        public List<ScheduledTask> ScheduledTasksListByStatus(ScheduledTaskStatusEnum status)
        {
            try
            {
                lock (DataStore)
                {
                    // The tasks in the requested status are merged into the table, which keeps
                    // its other rows; the result is read from the ScheduledTasks list.
                    DataAdapter.ScheduledTasksByStatus(status.ToString(), true);

                    // FindAll returns a new list holding the same task objects, tested against the
                    // Status each cached object holds. A failure is logged and an empty list is
                    // returned.
                    return ScheduledTasks.FindAll(task => task.Status == status);
                }
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogInfo("ScheduledTasksListByStatus failed. " + e.ToString());
                return new List<ScheduledTask>();
            }
        }

        public ScheduledTask ScheduledTaskByStatus(ScheduledTaskStatusEnum status)
        {
            try
            {
                lock (DataStore)
                {
                    // The table is emptied before loading the single-status query. The result is
                    // the only cached task when the list has exactly one entry; zero or several
                    // entries give null.
                    DataStore.ScheduledTask.Rows.Clear();

                    DataAdapter.ScheduledTasksByStatus(status.ToString(), false);

                    return ScheduledTasks.Count == 1 ? ScheduledTasks[0] : null;
                }
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogInfo("ScheduledTaskByStatus failed. " + e.ToString());
                return null;
            }
        }

        public ScheduledTask ScheduledTaskById(int taskId)
        {
            try
            {
                lock (DataStore)
                {
                    // Empties the table and loads only the requested id. A cached list of exactly
                    // one task is returned, and any other count gives null. Exceptions are logged
                    // and give null.
                    DataStore.ScheduledTask.Rows.Clear();

                    DataAdapter.ScheduledTaskById(taskId);

                    return ScheduledTasks.Count == 1 ? ScheduledTasks[0] : null;
                }
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogInfo("ScheduledTaskById failed. " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Linear search of the cached list that returns the first task with the id, or null. It
        /// builds the cache if needed.
        /// </summary>
        public ScheduledTask ScheduledTaskGet(int taskId)
        {
            foreach (ScheduledTask task in ScheduledTasks)
            {
                if (task.Id == taskId)
                {
                    return task;
                }
            }

            return null;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and throws ArgumentException for a code that is not an enum
        /// name. A valid name with no case here reaches the default branch and throws. For example,
        /// the code "VideoExport" is dispatched to ScheduledTaskGetVideoExport.
        /// </summary>
        public ScheduledTask ScheduledTaskGet(DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskTypeEnum scheduledTaskType
                = (ScheduledTaskTypeEnum)Enum.Parse(typeof(ScheduledTaskTypeEnum),
                                                    row.ScheduledTaskTypeCode);
            switch (scheduledTaskType)
            {
                case ScheduledTaskTypeEnum.VideoExport:
                    {
                        return ScheduledTaskGetVideoExport(row);
                    }
                case ScheduledTaskTypeEnum.FirmwareUpload:
                    {
                        return ScheduledTaskGetFirmwareUpload(row);
                    }
                case ScheduledTaskTypeEnum.BulkConfig:
                    {
                        return ScheduledTaskGetBulkConfiguration(row);
                    }
                case ScheduledTaskTypeEnum.DatabaseBackUp:
                    {
                        return ScheduledTaskGetDatabaseBackup(row);
                    }
                case ScheduledTaskTypeEnum.DatabaseRestore:
                    {
                        return ScheduledTaskGetDatabaseRestore(row);
                    }
                default:
                    {
                        throw new Exception(String.Format("Can't load scheduled task. The type [{0}] is not supported", scheduledTaskType));
                    }
            }
        }

        /// <summary>
        /// Copies the fields shared by all task kinds. The type and status codes are parsed back
        /// from their enum names, and a RemoveTaskOnCompleted value of 0 becomes false while any
        /// other byte becomes true.
        /// </summary>
        private void ScheduledTaskGetCommonProperties(
            ScheduledTask scheduledTask,
            DataStore.ScheduledTaskRow row)
        {
            scheduledTask.Id = row.ScheduledTaskId;
            scheduledTask.UserId = row.UserId;
            scheduledTask.Type = (ScheduledTaskTypeEnum)Enum.Parse(typeof(ScheduledTaskTypeEnum), row.ScheduledTaskTypeCode);
            scheduledTask.ScheduledTime = row.ScheduledTime;
            scheduledTask.Status = (ScheduledTaskStatusEnum)Enum.Parse(typeof(ScheduledTaskStatusEnum), row.ScheduledTaskStatusCode);
            scheduledTask.ScheduledTime = row.ScheduledTime;
            scheduledTask.ParametersXml = row.ParametersXml;
            scheduledTask.StatusMessage = row.StatusMessage;
            // A null column becomes DateTime.MinValue. Stored times are PRIDEVIO and are shown in
            // local time; the setter below converts them back.
            scheduledTask.StartTime = row.IsStartTimeNull() ? DateTime.MinValue : row.StartTime.ToLocalTime();
            scheduledTask.EndTime = row.IsEndTimeNull() ? DateTime.MinValue : row.EndTime.ToLocalTime();
            scheduledTask.FailureReason = row.FailureReason;
            scheduledTask.MachineId = row.MachineId;
            scheduledTask.MachineName = row.MachineName;
            scheduledTask.RemoveTaskWhenCompleted = (row.RemoveTaskOnCompleted == 0 ? false : true);
        }

        /// <summary>
        /// Reads the export parameters from attributes of the first child of ParametersXml. It
        /// returns null when the device and camera pair does not resolve to a camera, and callers
        /// building the task list skip that null.
        /// </summary>
        private ScheduledTask ScheduledTaskGetVideoExport(
            DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskVideoExport task = new ScheduledTaskVideoExport();
            ScheduledTaskGetCommonProperties(task, row);
            task.CanCancelWhileInProgress = true;

            // HACK: get locally stored information about the output file. We need this
            // so we don't have to talk to the coordinator to be able to observe export progress
            XmlDocument xmlDocument = new XmlDocument();
            // With XmlResolver set to null, external resources referenced by the parameter XML are
            // not fetched while it loads.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(task.ParametersXml);
            XmlNode videoExportNode = xmlDocument.FirstChild;
            int deviceId = Convert.ToInt32(videoExportNode.Attributes["deviceId"].Value);
            int cameraNumber = Convert.ToInt32(videoExportNode.Attributes["cameraNumber"].Value);
            
            Camera camera = GetCamera(deviceId, cameraNumber);

            if (camera == null)
                return null;

            task.OutputFilepath = XmlUnescape(videoExportNode.Attributes["outputFile"].Value);
            task.StreamNumber = Convert.ToInt32(videoExportNode.Attributes["streamNumber"].Value);
            task.ExportProgress = float.Parse(videoExportNode.Attributes["exportProgress"].Value);
            // RoundtripKind keeps the DateTime Kind written in the string, such as UTC or local.
            task.StartDateTime = XmlConvert.ToDateTime(videoExportNode.Attributes["startDateTime"].Value, XmlDateTimeSerializationMode.RoundtripKind);
            task.EndDateTime = XmlConvert.ToDateTime(videoExportNode.Attributes["endDateTime"].Value, XmlDateTimeSerializationMode.RoundtripKind);
            task.SourceName = XmlUnescape(videoExportNode.Attributes["sourceName"].Value);
            task.IsAlternateStream = Boolean.Parse(videoExportNode.Attributes["isAlternateStream"].Value);
            string isFishEye = videoExportNode.Attributes["isFishEye"].Value;
            // An empty isFishEye value or "false" gives a plain Video. "true" gives a VideoView
            // with its mount type set, and its display type and position are read only when
            // isDewarpedStream is "true". For example, isFishEye "true" with isDewarpedStream
            // "false" yields a VideoView with MountType set, IsDewarpStream false and no position.
            if (!string.IsNullOrEmpty(isFishEye))
            {
                if (Boolean.Parse(isFishEye))
                {
                    task.Video = new VideoView(camera);
                    string mountType = XmlUnescape(videoExportNode.Attributes["mountType"].Value);
                    (task.Video as VideoView).MountType = DewarpMountTypeConverter.GetDewarpDisplayType(mountType);
                    string isDewarpStream = videoExportNode.Attributes["isDewarpedStream"].Value;
                    if (!string.IsNullOrEmpty(isDewarpStream))
                    {
                        bool tempVal = Boolean.Parse(isDewarpStream);
                        (task.Video as VideoView).IsDewarpStream = tempVal;
                        if (tempVal)
                        {
                            string dewarpType = XmlUnescape(videoExportNode.Attributes["displayType"].Value);
                            (task.Video as VideoView).DisplayType = DewarpDisplayTypeConverter.GetDewarpDisplayType(dewarpType);

                            float x = Convert.ToSingle(XmlUnescape(videoExportNode.Attributes["positionX"].Value));
                            float y = Convert.ToSingle(XmlUnescape(videoExportNode.Attributes["positionY"].Value));
                            PointF point = new PointF(x, y);
                            (task.Video as VideoView).Position = point;
                        }
                    }
                }
                else
                {
                    task.Video = new Video(camera);
                }
            }
            else
            {
                task.Video = new Video(camera);
            }
            // An empty isBandwidthHigh value leaves task.IsBandwidthHigh at the value it already
            // had, and that value is then copied onto the Video.
            string bandwidthVal = videoExportNode.Attributes["isBandwidthHigh"].Value;
            if (!string.IsNullOrEmpty(bandwidthVal))
            {
                task.IsBandwidthHigh = Boolean.Parse(bandwidthVal);
            }
            task.Video.IsBandwidthHigh = task.IsBandwidthHigh;
            task.EstimatedBytes = long.Parse(videoExportNode.Attributes["estimatedBytes"].Value);
            task.SourceFps = float.Parse(videoExportNode.Attributes["sourceFps"].Value);
            task.Video.IsAlternateStream = task.IsAlternateStream;
            task.Video.IsBandwidthHigh = task.IsBandwidthHigh;
            task.Bookmarks = GetBookmarks(videoExportNode);
            return task;
        }

        /// <summary>
        /// Returns null when the export node has no children. Otherwise each child of its first
        /// child is read as a bookmark with title, notes and a round-trip timestamp. A first child
        /// with no children gives an empty list.
        /// </summary>
        private List<BookmarkInfo> GetBookmarks(XmlNode itemNode)
        {
            if (itemNode.ChildNodes.Count == 0)
            {
                return null;
            }

            XmlNode bookmarks = itemNode.FirstChild;

            if (bookmarks == null)
            {
                return null;
            }

            XmlNodeList itemList = bookmarks.ChildNodes;
            List<BookmarkInfo> tempBookmarks = new List<BookmarkInfo>();
            foreach (XmlNode bookmark in itemList)
            {
                BookmarkInfo tempBookmark = new BookmarkInfo();
                tempBookmark.Title = bookmark.Attributes["title"].Value;
                tempBookmark.Notes = bookmark.Attributes["notes"].Value;
                tempBookmark.Timestamp = XmlConvert.ToDateTime(bookmark.Attributes["timestamp"].Value, XmlDateTimeSerializationMode.RoundtripKind);
                tempBookmarks.Add(tempBookmark);
            }
            return tempBookmarks;
        }

        /// <summary>
        /// Builds a firmware upload task, which cannot be cancelled once in progress. Its device,
        /// firmware file, version and the next upload-progress check time are read from attributes
        /// of the root element.
        /// </summary>
        private ScheduledTask ScheduledTaskGetFirmwareUpload(
            DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskFirmwareUpload task = new ScheduledTaskFirmwareUpload();
            ScheduledTaskGetCommonProperties(task, row);
            task.CanCancelWhileInProgress = false;

            using (StringReader stringReader = new StringReader(task.ParametersXml))
            {
                using (XmlTextReader xmlTextReader = new XmlTextReader(stringReader))
                {
                    xmlTextReader.XmlResolver = null;

                    // jump to the first node, we're assuming we're getting the mada parameters here
                    xmlTextReader.MoveToContent();

                    // GetAttribute returns null for a missing attribute, and Convert.ToInt32 turns
                    // null into 0.
                    int deviceId = Convert.ToInt32(xmlTextReader.GetAttribute("deviceId"));
                    task.Device = this.GetDevice(deviceId);

                    task.FirmwareFilepath = XmlUnescape(xmlTextReader.GetAttribute("firmwareLocation"));
                    task.FirmwareVersion = XmlUnescape(xmlTextReader.GetAttribute("currentFirmwareVersion"));
                    task.CheckUploadProgressTime = XmlConvert.ToDateTime(xmlTextReader.GetAttribute("checkUploadProgressTime"), XmlDateTimeSerializationMode.RoundtripKind);

                    return task;
                }
            }
        }

        private ScheduledTask ScheduledTaskGetBulkConfiguration(
            DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskBulkConfiguration task = new ScheduledTaskBulkConfiguration();
            ScheduledTaskGetCommonProperties(task, row);
            task.CanCancelWhileInProgress = false;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(task.ParametersXml);

            task.BulkConfigurationData =
                xmlDocument.DocumentElement.SelectSingleNode("@bulkConfigurationData").Value;
            int deviceId =
                int.Parse(xmlDocument.DocumentElement.SelectSingleNode("@deviceId").Value);
            task.Device = GetDevice(deviceId);
            return task;
        }

        /// <summary>
        /// Builds a backup task that cannot be cancelled while in progress. The file name and
        /// database credentials are read from attributes of the root element.
        /// </summary>
        private ScheduledTask ScheduledTaskGetDatabaseBackup(DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskDatabaseBackup task = new ScheduledTaskDatabaseBackup();
            ScheduledTaskGetCommonProperties(task, row);
            task.CanCancelWhileInProgress = false;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(task.ParametersXml);

            task.DatabaseFile = xmlDocument.DocumentElement.SelectSingleNode("@databaseFile").Value;
            task.DatabaseUsername = xmlDocument.DocumentElement.SelectSingleNode("@databaseUsername").Value;
            task.DatabasePassword = xmlDocument.DocumentElement.SelectSingleNode("@databasePassword").Value;
            return task;
        }

        /// <summary>
        /// Same attribute layout as the backup task, but a restore is marked as cancellable while
        /// in progress.
        /// </summary>
        private ScheduledTask ScheduledTaskGetDatabaseRestore(DataStore.ScheduledTaskRow row)
        {
            ScheduledTaskDatabaseRestore task = new ScheduledTaskDatabaseRestore();
            ScheduledTaskGetCommonProperties(task, row);
            task.CanCancelWhileInProgress = true;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(task.ParametersXml);

            task.DatabaseFile = xmlDocument.DocumentElement.SelectSingleNode("@databaseFile").Value;
            task.DatabaseUsername = xmlDocument.DocumentElement.SelectSingleNode("@databaseUsername").Value;
            task.DatabasePassword = xmlDocument.DocumentElement.SelectSingleNode("@databasePassword").Value;
            return task;
        }

        /// <summary>
        /// Returns null when the id has no row in the ScheduledTask table; otherwise returns the
        /// first matching row.
        /// </summary>
        public DataStore.ScheduledTaskRow ScheduledTaskGetRow(int scheduledTaskId)
        {
            string filter = string.Format("ScheduledTaskId={0}", scheduledTaskId);
            DataRow[] rows = this.DataStore.ScheduledTask.Select(filter);
            if (rows == null)
            {
                return null;
            }
            if (rows.Length == 0)
            {
                return null;
            }
            return rows[0] as DataStore.ScheduledTaskRow;
        }

        /// <summary>
        /// Writes a task back onto a row, the reverse of ScheduledTaskGetCommonProperties. Type and
        /// status are stored as enum names, and RemoveTaskWhenCompleted is stored as 1 or 0.
        /// </summary>
        private void ScheduledTaskSetCommonProperties(
            ScheduledTask scheduledTask,
            DataStore.ScheduledTaskRow row)
        {
            row.ScheduledTaskId = scheduledTask.Id;
			row.UserId = scheduledTask.UserId;
            row.ScheduledTaskTypeCode = scheduledTask.Type.ToString();
            row.ScheduledTime = scheduledTask.ScheduledTime;
            row.ScheduledTaskStatusCode = scheduledTask.Status.ToString();
            row.ParametersXml = scheduledTask.ParametersXml;
            row.StatusMessage = scheduledTask.StatusMessage;

            // DateTime.MinValue stands for an unset time, so the column is left unchanged. Any
            // other time is converted to UTC, matching the ToLocalTime applied when reading.
            if (scheduledTask.StartTime != DateTime.MinValue)
            {
                row.StartTime = scheduledTask.StartTime.ToUniversalTime();
            }

            if (scheduledTask.EndTime != DateTime.MinValue)
            {
                row.EndTime = scheduledTask.EndTime.ToUniversalTime();
            }

            row.FailureReason = scheduledTask.FailureReason;
            row.MachineId = System.Guid.Empty;
            row.MachineName = scheduledTask.MachineName;
            row.RemoveTaskOnCompleted = (byte)(scheduledTask.RemoveTaskWhenCompleted ? 1 : 0);
            // Each row written here is marked active with 1.
            row._Active = (byte)(1);
            row._rlmUserName = UserName;
        }

        #endregion

    }

}
