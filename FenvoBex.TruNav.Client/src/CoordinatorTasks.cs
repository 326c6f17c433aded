/*
 * Runs the client's scheduled-task queue for database backup and restore, video export, firmware
 * upload and bulk device configuration, and hosts the dialogs that create, reschedule, cancel,
 * clear and export those tasks. Dialog handlers build task records and pass them to AddTask, which
 * stores them and starts a background worker. The worker polls the data store about once a second
 * and starts the first due Scheduled task. It starts a task only while _currentTask is null, which
 * holds it from StartTask until a success, failure or cancel update clears it. Database tasks
 * finish inside StartTask; device tasks finish later, when a HalFacade event reports progress,
 * completion or an error. A restore started from its dialog bypasses the queue: it runs through a
 * progress dialog and then restarts the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoBex.Hal;
using Device = FenvoBex.Hal.Device;
using DeviceDriver = FenvoBex.Hal.DeviceDriver;
using Encoder = FenvoBex.Hal.Encoder;
using AuditEvents = FenvoBex.TruNav.Common.AuditEvents;
using CoordinatorLogging = FenvoBex.TruNav.Common.CoordinatorLogging;
using CoordinatorText = FenvoBex.TruNav.Common.CoordinatorText;
using DatabaseType = FenvoBex.TruNav.Common.DatabaseType;
using ScheduledTask = FenvoBex.TruNav.Common.ScheduledTask;
using ScheduledTaskBulkConfiguration = FenvoBex.TruNav.Common.ScheduledTaskBulkConfiguration;
using ScheduledTaskDatabaseBackup = FenvoBex.TruNav.Common.ScheduledTaskDatabaseBackup;
using ScheduledTaskDatabaseRestore = FenvoBex.TruNav.Common.ScheduledTaskDatabaseRestore;
using ScheduledTaskFirmwareUpload = FenvoBex.TruNav.Common.ScheduledTaskFirmwareUpload;
using ScheduledTaskStatusEnum = FenvoBex.TruNav.Common.ScheduledTaskStatusEnum;
using ScheduledTaskTypeEnum = FenvoBex.TruNav.Common.ScheduledTaskTypeEnum;
using ScheduledTaskVideoExport = FenvoBex.TruNav.Common.ScheduledTaskVideoExport;
using ServiceType = FenvoBex.TruNav.Common.ServiceType;
using TextId = FenvoBex.TruNav.Common.TextId;

namespace FenvoBex.TruNav.Client
{
    /// <summary>
    /// One instance owns the worker, the HAL facade and the current-task state. _currentTask is
    /// written by StartTask and the database task methods on the worker thread, and also by the HAL
    /// event handlers and cancel paths, so one task's life spans calls on more than one thread.
    /// </summary>
    public class CoordinatorTasks
    {
        #region Private Members
        /// <summary>
        /// Each dialog is built once on first use and kept. Its button handlers are therefore
        /// attached only once, and every reopening shows the same form instance.
        /// </summary>
        private FormTaskDatabaseBackup _formServerDatabaseBackup;
        private FormTaskDatabaseRestore _formServerDatabaseRestore;
        /// <summary>
        /// Runs TaskWorker_DoWork. IsBusy is checked before every RunWorkerAsync because starting a
        /// BackgroundWorker that is already busy throws InvalidOperationException.
        /// </summary>
        private BackgroundWorker _taskWorker;
        /// <summary>
        /// A single facade is used for every device operation. Its events, wired in the
        /// constructor, advance, complete or fail the video export, firmware and bulk configuration
        /// tasks.
        /// </summary>
        private HalFacade _hal;
        /// <summary>
        /// The one task in flight. StartTask sets it after marking the task Processing. It is reset
        /// to null by UpdateSuccessfulTask, UpdateFailedTask, a matching UpdateCanceledTask, or the
        /// remove-when-completed branches of the database tasks. While it is non-null the worker
        /// starts nothing else.
        /// </summary>
        private Common.ScheduledTask _currentTask;
        /// <summary>
        /// Kept between openings so the chosen export path survives. Its date range is reset on
        /// every opening in FormTasks_TasksExportToFile.
        /// </summary>
        private FormTaskExportSettings _formServerTasksExportLogSettings;
        #endregion

        #region Backup
        /// <summary>
        /// Opens the backup dialog. Its Now and Schedule buttons both end in DatabaseBackup, which
        /// queues a task rather than backing up directly.
        /// </summary>
        public void ServerSettings_ServerTasksDatabaseBackup()
        {
            // Repaints the main form so it is fully drawn before the modal dialog blocks it.
            Builder.FormMain.Update();
            if (_formServerDatabaseBackup == null)
            {
                _formServerDatabaseBackup = new FormTaskDatabaseBackup();
                // Handlers are subscribed only inside this null check, so each click fires its
                // handler once however often the dialog is reopened.
                _formServerDatabaseBackup.buttonNow.Click += DatabaseBackup_ButtonNow_Click;
                _formServerDatabaseBackup.buttonSchedule.Click += DatabaseBackup_ButtonSchedule_Click;
                string databaseDataSource;
                string databaseFolder;
                // The location is read only when the dialog is created. The notes text is not
                // refreshed on later openings of the same instance.
                Builder.CoordinatorDataStore.DatabaseGetLocationInformation(out databaseDataSource, out databaseFolder);
                string notes = string.Format(CoordinatorText.GetText(TextId.DatabaseLocationDescription), databaseFolder, databaseDataSource);
                _formServerDatabaseBackup.Notes = notes;
            }
            // The dialog is modal with the main form as owner. The button handlers close it, so
            // control returns here after one of them runs or the user dismisses it.
            _formServerDatabaseBackup.ShowDialog(Builder.FormMain);
        }

        private void DatabaseBackup_ButtonNow_Click(object sender, EventArgs e)
        {
            // Create a new task to do the database backup right NOW.
            DatabaseBackup(_formServerDatabaseBackup.DatabaseFilename, DateTime.Now, false);

            // Close hides a form shown with ShowDialog rather than disposing it, which is what
            // lets the same instance be shown again later.
            _formServerDatabaseBackup.Close();
        }

        private void DatabaseBackup_ButtonSchedule_Click(object sender, EventArgs e)
        {
            FormTaskStartDate formStartDate = new FormTaskStartDate(true);
            // Any result other than Cancel counts as confirmation, so the task is queued on OK and
            // similar results. The backup dialog is closed either way.
            if (formStartDate.ShowDialog(Builder.FormMain) != DialogResult.Cancel)
            {
                DatabaseBackup(_formServerDatabaseBackup.DatabaseFilename, formStartDate.ScheduledDateTime, formStartDate.RemoveTaskOnCompleted);
            }

            _formServerDatabaseBackup.Close();
        }

        /// <summary>
        /// Queues a backup task. When the worker is idle and when is DateTime.Now, its next pass
        /// finds ScheduledTime &lt;= now and starts the task.
        /// </summary>
        private void DatabaseBackup(string filename, DateTime when, bool removeTaskWhenCompleted)
        {
            // Create scheduled task for backup.
            Common.ScheduledTaskDatabaseBackup databaseBackup = new Common.ScheduledTaskDatabaseBackup();
            // The creating user and machine are stored with the task. UserId is turned back into a
            // name when the task list is exported to CSV.
            databaseBackup.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
            databaseBackup.MachineName = Environment.MachineName;
            databaseBackup.Type = Common.ScheduledTaskTypeEnum.DatabaseBackup;
            databaseBackup.ScheduledTime = when;
            databaseBackup.Status = Common.ScheduledTaskStatusEnum.Scheduled;
            databaseBackup.StatusMessage = Common.CoordinatorText.GetText(Common.TextId.ScheduledTaskScheduled);
            databaseBackup.RemoveTaskWhenCompleted = removeTaskWhenCompleted;
            databaseBackup.CanCancelWhileInProgress = true;
            databaseBackup.DatabaseFile = filename;
            databaseBackup.DatabasePassword = "";
            databaseBackup.DatabaseUsername = "";

            // The call goes through Builder.CoordinatorTasks rather than this. AddTask stores the
            // record and starts the worker only if it is not already running.
            Builder.CoordinatorTasks.AddTask(databaseBackup);
        }
        #endregion

        #region Restore
        /// <summary>
        /// Opens the restore dialog. Unlike backup, its Now button runs the restore at once through
        /// a progress dialog instead of queuing it.
        /// </summary>
        public void ServerSettings_ServerTasksDatabaseRestore()
        {
            Builder.FormMain.Update();
            if (_formServerDatabaseRestore == null)
            {
                _formServerDatabaseRestore = new FormTaskDatabaseRestore();
                _formServerDatabaseRestore.buttonNow.Click += DatabaseRestore_ButtonNow_Click;
                string databaseDataSource;
                string databaseFolder;
                Builder.CoordinatorDataStore.DatabaseGetLocationInformation(out databaseDataSource, out databaseFolder);
                string notes = string.Format(CoordinatorText.GetText(TextId.DatabaseRestoreNotes), databaseFolder, databaseDataSource);
                _formServerDatabaseRestore.Notes = notes;
                // Besides the notes text, the dialog also receives the database folder itself.
                _formServerDatabaseRestore.DatabaseFolder = databaseFolder;
            }

            // Checked on every opening, not only at creation, so the dialog follows the current
            // server database setting.
            if (Builder.CoordinatorSettings.Machine.DatabaseTypeServer == DatabaseType.SQLite)
            {
                _formServerDatabaseRestore.DisableControlForSqlite();
            }
            
            _formServerDatabaseRestore.ShowDialog(Builder.FormMain);
        }

        private void DatabaseRestore_ButtonNow_Click(object sender, EventArgs e)
        {
            // Invalid input returns without closing, leaving the dialog open for correction.
            if (!_formServerDatabaseRestore.IsValid)
            {
                return;
            }

            DatabaseRestore(_formServerDatabaseRestore.DatabaseFilename, DateTime.Now);

            // Reached after DatabaseRestore returns, including its early returns on a permission
            // or restore failure.
            _formServerDatabaseRestore.Close();
        }

        /// <summary>
        /// Checks the user's rights and builds a restore task that is not queued. The task runs
        /// through FormTaskDatabaseRestoreProgress. On success the method audits, restarts the
        /// server service when not standalone, shuts down and restarts the application.
        /// </summary>
        private void DatabaseRestore(string filename, DateTime when)
        {
            string msg;

            try
            {
                // Standalone mode skips the administrator check. Otherwise a non-administrator
                // gets a warning and nothing else happens.
                if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode && !Builder.CoordinatorLicensingUi.IsUserAdministrator())
                {
                    string errMsg = CoordinatorText.GetText(TextId.DatabaseRestoreMustBeAdministratorDescription);
                    msg = CoordinatorText.GetText(TextId.DatabaseRestoreMustBeAdministratorTitle);
                    MessageBox.Show(errMsg, msg, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Throws when the user lacks write permission on all directory nodes. The catch
                // turns any exception from this line or the two after it into an error message and
                // returns before a task is built.
                Builder.CoordinatorPermissions.AssertHasPermissions(FenvoBex.TruNav.Common.DirectoryNodeType.All, null, FenvoBex.TruNav.Common.PermissionCodeEnum.Write);
                // The wait cursor and the disabled main timers stay in effect while the progress
                // dialog runs. The failure paths below reset the cursor.
                UseWaitCursor = true;
                Builder.CoordinatorMain.DisableMainTimers();
            }
            catch (Exception)
            {
                UseWaitCursor = false;
                Builder.FormMain.ShowStatusMessageError(CoordinatorText.GetText(TextId.OperationFailed));
                MessageBox.Show(CoordinatorText.GetText(TextId.ErrorRestoreDoesNotHavePermission));
                return;
            }

            //Create new Scheduled Task
            Common.ScheduledTaskDatabaseRestore databaseRestore = new Common.ScheduledTaskDatabaseRestore();
            // The filename and credentials are read from the dialog fields, the same fields a
            // queued restore record carries.
            databaseRestore.UserId = Builder.CoordinatorDataStore.CurrentUser.Id;
            databaseRestore.MachineName = Environment.MachineName;
            databaseRestore.Type = Common.ScheduledTaskTypeEnum.DatabaseRestore;
            databaseRestore.ScheduledTime = when;
            databaseRestore.Status = Common.ScheduledTaskStatusEnum.Scheduled;
            databaseRestore.StatusMessage = Common.CoordinatorText.GetText(Common.TextId.ScheduledTaskScheduled);
            databaseRestore.RemoveTaskWhenCompleted = false;
            databaseRestore.CanCancelWhileInProgress = true;
            databaseRestore.DatabaseFile = _formServerDatabaseRestore.DatabaseFilename;
            databaseRestore.DatabasePassword = _formServerDatabaseRestore.Password;
            databaseRestore.DatabaseUsername = _formServerDatabaseRestore.Username;

            // The record goes to the progress form rather than to AddTask, so the background
            // worker does not pick this restore up.
            FormTaskDatabaseRestoreProgress formTaskDatabaseRestoreProgress = new FormTaskDatabaseRestoreProgress(databaseRestore);
            formTaskDatabaseRestoreProgress.ShowDialog(Builder.FormMain);

            // DbRestoreSuccess is read only after the modal progress dialog has closed.
            if (!formTaskDatabaseRestoreProgress.DbRestoreSuccess)
            {
                UseWaitCursor = false; 
                MessageBox.Show(CoordinatorText.GetText(TextId.TaskDatabaseRestoreFailed));
                return;
            }
            
            // Write audit entry
            msg = CoordinatorText.GetText(TextId.AuditApplicationSubSystem);
            string auditTitle = CoordinatorText.GetText(TextId.AuditDatabaseRestored);
            // The audit entry is written only after the progress form reports success.
            Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.RestoreDatabase, msg, auditTitle);
            
            MessageBox.Show(CoordinatorText.GetText(TextId.DatabaseRestoredSuccessfully)); 
                    
            // Standalone machines skip the service restart.
            if (!Builder.CoordinatorSettings.Machine.IsStandaloneMode)
            {
                // restarts the server service
                Builder.CoordinatorServices.RestartService(ServiceType.TruNavService);
            }
            // Shutdown runs first so the application's own shutdown work is done before Restart
            // starts a new instance.
            Builder.CoordinatorMain.ShutdownApplication();

            // restart the application
            Application.Restart();
        }

        /// <summary>
        /// Write-only property that wraps Application.UseWaitCursor for the restore flow.
        /// </summary>
        private bool UseWaitCursor
        {
            set
            {
                Application.UseWaitCursor = value;
                // force the set_UseWaitCursor to be called
                Cursor.Position = Cursor.Position;
                // DoEvents pumps pending messages so the cursor change is drawn before the
                // blocking work that follows.
                Application.DoEvents();
            }
        }
        #endregion

        /// <summary>
        /// Creates the worker and subscribes every HAL event once. These callbacks drive the task
        /// status updates further down.
        /// </summary>
        public CoordinatorTasks()
        {
            _taskWorker = new BackgroundWorker();
            // Only cancellation is enabled. Progress is reported through HAL events and
            // UpdateCurrentTaskStatus, not through ReportProgress.
            _taskWorker.WorkerSupportsCancellation = true;
            _taskWorker.DoWork += TaskWorker_DoWork;
            _hal = new HalFacade();
            _hal.Exception += Hal_Exception;
            _hal.LogWarning += Hal_LogWarning;
            _hal.LogInfo += Hal_LogInfo;
            _hal.ConfigurationDeviceChanging += _hal_ConfigurationDeviceChanging;
            _hal.ConfigurationDeviceChanged += _hal_ConfigurationDeviceChanged;
            _hal.FirmwareUploaded += _hal_FirmwareUploaded;
            _hal.FirmwareUploading += _hal_FirmwareUploading;
            _hal.ExportProgress += _hal_ExportProgress;
            _hal.CommandVideoFailed += _hal_CommandVideoFailed;
            _hal.CommandVideoCompleted += _hal_CommandVideoCompleted;
        }

        /// <summary>
        /// Completes a cancel. When a VideoStop command finishes for the camera of the running
        /// video export, that export is marked Canceled and _currentTask is cleared. Other
        /// commands, cameras and task types are ignored.
        /// </summary>
        private void _hal_CommandVideoCompleted(Video video, Command commandType)
        {
            if (_currentTask == null)
            {
                return;
            }

            // The Type test precedes the cast, so the cast to ScheduledTaskVideoExport runs only
            // for a video export. Cameras are matched by Id.
            if (commandType == Command.VideoStop && _currentTask.Type == ScheduledTaskTypeEnum.VideoExport && ((ScheduledTaskVideoExport)_currentTask).Video.Camera.Id == video.Camera.Id)
            {
                // Update task status to CANCELED
                UpdateCanceledTask(_currentTask);
            }
        }

        #region ScheduledTask Methods
        /// <summary>
        /// Starts the worker if it is idle; a repeated call while it runs does nothing. Errors are
        /// logged, not rethrown.
        /// </summary>
        public void InitTaskList()
        {
            try
            {
                if (_taskWorker.IsBusy)
                {
                    return;
                }

                _taskWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Stores the task first, then makes sure the worker runs. A worker that is already running
        /// is left alone, since it rereads ScheduledTasks on every pass.
        /// </summary>
        public void AddTask(Common.ScheduledTask task)
        {
            try
            {
                // Add the task to the DB
                Builder.CoordinatorDataStore.ScheduledTaskAdd(task);

                // Make sure the task thread is started.
                if (_taskWorker.IsBusy)
                {
                    return;
                }

                _taskWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Acts only on a Processing task. Scheduled, finished or Cancelling tasks are left
        /// untouched here; FormTasks_TaskCancel deletes the non-processing ones instead.
        /// </summary>
        public void CancelTask(Common.ScheduledTask task)
        {
            try
            {
                // If the task is running then tell the device to cancel it
                if (task.Status == ScheduledTaskStatusEnum.Processing)
                {
                    AbortTask(task);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Answers for the currently running task only. Database tasks never match, and a device
        /// with no running task returns false.
        /// </summary>
        public bool IsTaskInProgress(Device device)
        {
            if (_currentTask == null)
            {
                return false;
            }

            // An Encoder is mapped to its ParentDevice. For example, passing an encoder whose
            // parent is P compares P with the task's device, which is the same answer as passing P
            // itself. The comparison here uses == on Device references.
            Device d = (device is Encoder) ? ((Encoder) device).ParentDevice : device;

            switch (_currentTask.Type)
            {
                case ScheduledTaskTypeEnum.VideoExport:
                    if (((ScheduledTaskVideoExport) _currentTask).Video.Camera.Device == d)
                    {
                        return true;
                    }
                    break;

                case ScheduledTaskTypeEnum.FirmwareUpload:
                    if (((ScheduledTaskFirmwareUpload) _currentTask).Device == d)
                    {
                        return true;
                    }
                    break;

                case ScheduledTaskTypeEnum.BulkConfiguration:
                    if (((ScheduledTaskBulkConfiguration)_currentTask).Device == d)
                    {
                        return true;
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Looks only at tasks still in Scheduled status and returns at the first whose device Id
        /// matches. A running task is answered by IsTaskInProgress instead.
        /// </summary>
        public bool HasTasksScheduled(Device device)
        {
            // The same encoder-to-parent mapping as IsTaskInProgress, but here devices are matched
            // by Id.
            device = (device is Encoder) ? ((Encoder)device).ParentDevice : device;

            foreach (Common.ScheduledTask scheduledTask in Builder.CoordinatorDataStore.ScheduledTasks)
            {
                if (scheduledTask.Status == Common.ScheduledTaskStatusEnum.Scheduled)
                {
                    switch (scheduledTask.Type)
                    {
                        case Common.ScheduledTaskTypeEnum.VideoExport:
                            Common.ScheduledTaskVideoExport scheduledTaskVideoExport = (Common.ScheduledTaskVideoExport)scheduledTask;
                            if (scheduledTaskVideoExport.Video.Camera == null)
                            {
                                // The camera has been deleted from the database.
                                return false;
                            }

                            if (scheduledTaskVideoExport.Video.Camera.Device.Id == device.Id)
                            {
                                return true;
                            }
                            break;

                        case Common.ScheduledTaskTypeEnum.FirmwareUpload:
                            if (((Common.ScheduledTaskFirmwareUpload)scheduledTask).Device.Id == device.Id)
                            {
                                return true;
                            }
                            break;

                        case Common.ScheduledTaskTypeEnum.BulkConfiguration:
                            if (((Common.ScheduledTaskBulkConfiguration)scheduledTask).Device.Id == device.Id)
                            {
                                return true;
                            }
                            break;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes every Scheduled video export, firmware upload and bulk configuration task for
        /// the device, or for an encoder's parent. Processing and finished tasks stay.
        /// </summary>
        public void RemoveAllTasks(Device device)
        {
            // Ids are collected during the loop and deleted afterwards, so no deletion runs while
            // ScheduledTasks is being enumerated.
            List<int> ids = new List<int>();
            Device d = (device is Encoder) ? ((Encoder)device).ParentDevice : device;

            foreach (Common.ScheduledTask scheduledTask in Builder.CoordinatorDataStore.ScheduledTasks)
            {
                if (scheduledTask.Status == Common.ScheduledTaskStatusEnum.Scheduled)
                {
                    switch (scheduledTask.Type)
                    {
                        case Common.ScheduledTaskTypeEnum.VideoExport:
                            // A video export whose camera is gone is skipped, not matched.
                            if (((Common.ScheduledTaskVideoExport)scheduledTask).Video.Camera != null && ((Common.ScheduledTaskVideoExport)scheduledTask).Video.Camera.Device.Id == d.Id)
                            {
                                ids.Add(scheduledTask.Id);
                            }
                            break;

                        case Common.ScheduledTaskTypeEnum.FirmwareUpload:
                            if (((Common.ScheduledTaskFirmwareUpload)scheduledTask).Device.Id == d.Id)
                            {
                                ids.Add(scheduledTask.Id);
                            }
                            break;

                        case Common.ScheduledTaskTypeEnum.BulkConfiguration:
                            if (((Common.ScheduledTaskBulkConfiguration)scheduledTask).Device.Id == d.Id)
                            {
                                ids.Add(scheduledTask.Id);
                            }
                            break;
                    }
                }
            }
            foreach (int id in ids)
            {
                // Delete the scheduled task.
                Builder.CoordinatorDataStore.ScheduledTaskDelete(id);
            }
        }

        /// <summary>
        /// Removes every video export task for the camera, whatever its status. A Processing task
        /// is aborted through CancelTask before its row is deleted. A camera without a Device
        /// returns with nothing removed.
        /// </summary>
        public void RemoveAllTasks(Camera camera)
        {
            // Remove all video export tasks for this camera.
            List<int> ids = new List<int>();
            if (camera.Device == null)
            {
                return;
            }

            foreach (Common.ScheduledTask scheduledTask in Builder.CoordinatorDataStore.ScheduledTasks)
            {
                if (scheduledTask.Type == Common.ScheduledTaskTypeEnum.VideoExport)
                {
                    Common.ScheduledTaskVideoExport scheduledTaskVideoExport = (Common.ScheduledTaskVideoExport)scheduledTask;
                    // Both the device Id and the camera Id must match.
                    if (scheduledTaskVideoExport.Video.Camera != null && scheduledTaskVideoExport.Video.Camera.Device.Id == camera.Device.Id && scheduledTaskVideoExport.Video.Camera.Id == camera.Id)
                    {
                        // CancelTask does anything only when the task's status is Processing.
                        CancelTask(scheduledTaskVideoExport);
                        ids.Add(scheduledTask.Id);
                    }
                }
            }

            foreach (int id in ids)
            {
                Builder.CoordinatorDataStore.ScheduledTaskDelete(id);
            }
        }

        /// <summary>
        /// Requests cancellation only. The loop checks CancellationPending at the end of each pass,
        /// including after the one-second waits, so the worker stops once the pass in progress
        /// ends. A running device task is not aborted.
        /// </summary>
        public void Stop()
        {
            if (_taskWorker.IsBusy)
            {
                _taskWorker.CancelAsync();
            }
        }

        /// <summary>
        /// True only when the running task is a video export whose output path equals fileName,
        /// compared ordinally and ignoring case, so A.mp4 and a.MP4 match. Scheduled exports to the
        /// same path are not considered.
        /// </summary>
        public bool IsExportingFile(string fileName)
        {
            if (_currentTask == null)
            {
                return false;
            }

            if (_currentTask.Type != ScheduledTaskTypeEnum.VideoExport)
            {
                return false;
            }

            if (((ScheduledTaskVideoExport)_currentTask).OutputFilepath.Equals(fileName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Fails the running task only when the failed command is a VideoExport and the running
        /// task is a video export. The camera is not compared.
        /// </summary>
        private void _hal_CommandVideoFailed(Video video, Command commandType, string errorMessage)
        {
            if (_currentTask == null)
            {
                return;
            }

            if (commandType != Command.VideoExport)
            {
                return;
            }

            if (_currentTask.Type != ScheduledTaskTypeEnum.VideoExport)
            {
                return;
            }
            UpdateFailedTask(errorMessage);
        }

        private void Hal_LogWarning(string text)
        {
            CoordinatorLogging.LogWarning(text);
        }

        private void Hal_LogInfo(string text)
        {
            CoordinatorLogging.LogInfo(text);
        }

        /// <summary>
        /// Any HAL exception fails the current task of any type, with the exception message as the
        /// reason. With no current task it is only logged.
        /// </summary>
        private void Hal_Exception(Exception exception)
        {
            CoordinatorLogging.LogError(exception);
            UpdateFailedTask(exception.Message);
        }

        /// <summary>
        /// The changing event carries no percentage, so a fixed 50% is shown until
        /// ConfigurationDeviceChanged completes the task.
        /// </summary>
        private void _hal_ConfigurationDeviceChanging(Device device)
        {
            UpdateCurrentTaskStatus(50);
        }

        /// <summary>
        /// A value of 100 or more completes the task; below that only the percentage is written.
        /// For example, 42 sets StatusMessage to 42% and the status bar to the task title followed
        /// by (42%).
        /// </summary>
        private void _hal_ExportProgress(Video video, int percentComplete)
        {
            if (percentComplete >= 100)
            {
                // Success is recorded for whatever task is current.
                UpdateSuccessfulTask(video.Camera.Device);
                return;
            }

            UpdateCurrentTaskStatus(percentComplete);
        }

        private void _hal_FirmwareUploading(Device device, int progressPercent)
        {
            UpdateCurrentTaskStatus(progressPercent);
        }

        private void _hal_FirmwareUploaded(Device device, string message)
        {
            // Marks the upload successful first, then tells the navigator that the device will
            // reboot.
            UpdateSuccessfulTask(device);
            Builder.CoordinatorNavigator.DeviceUpdateForReboot(device);
        }

        private void _hal_ConfigurationDeviceChanged(Device device)
        {
            // Completes the bulk configuration task, then notifies the navigator about the device.
            UpdateSuccessfulTask(device);
            Builder.CoordinatorNavigator.BulkConfigurationUploadFinish(device);
        }
        #endregion

        #region Start/Abort Scheduled Task
        /// <summary>
        /// Polls about once a second. While a task is in flight it only waits; otherwise it stops
        /// if cancelled, or starts the first due task. StartTask runs on this thread, so database
        /// tasks run here to completion. Device tasks end only when a HAL event later clears
        /// _currentTask.
        /// </summary>
        private void TaskWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                do
                {
                    if (_currentTask != null)
                    {
                        // Can only run one task at a time
                        System.Threading.Thread.Sleep(1000);
                        // In a do-while loop, continue jumps to the while test, so
                        // CancellationPending is still checked after each wait.
                        continue;
                    }

                    if (_taskWorker.CancellationPending)
                    {
                        return;
                    }

                    // Get the next task to execute
                    Common.ScheduledTask task = GetNexScheduleTask();
                    if (task == null)
                    {
                        // Wait for some scheduled tasks.
                        System.Threading.Thread.Sleep(1000);
                        continue;
                    }

                    // Execute the scheduled task
                    StartTask(task);

                    // Loop
                } while (!_taskWorker.CancellationPending);
            }
            catch (Exception ex)
            {
                // Any exception ends this worker run and is logged as info. The next AddTask or
                // InitTaskList then starts a new run, because IsBusy is false again.
                CoordinatorLogging.DoLogInfo(ex.Message);
            }
        }

        /// <summary>
        /// Returns the first task in store order that is Scheduled and whose ScheduledTime is at or
        /// before now. When several are due, store order decides, not the earliest time.
        /// </summary>
        private Common.ScheduledTask GetNexScheduleTask()
        {
            if (Builder.CoordinatorDataStore.ScheduledTasks.Count == 0)
            {
                return null;
            }

            foreach (Common.ScheduledTask scheduledTask in Builder.CoordinatorDataStore.ScheduledTasks)
            {
                if (scheduledTask != null && scheduledTask.Status == Common.ScheduledTaskStatusEnum.Scheduled && scheduledTask.ScheduledTime <= DateTime.Now)
                {

                    return scheduledTask;
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores any status other than Scheduled, so an already started or cancelled task is not
        /// run again. The task is marked Processing with a start time and saved before _currentTask
        /// is set and the type-specific start runs.
        /// </summary>
        private void StartTask(Common.ScheduledTask task)
        {
            if (task == null)
            {
                return;
            }

            if (task.Status != Common.ScheduledTaskStatusEnum.Scheduled)
            {
                return;
            }

            // Update task status to "in progress"
            task.Status = Common.ScheduledTaskStatusEnum.Processing;
            task.StartTime = DateTime.Now;
            Builder.CoordinatorDataStore.ScheduledTaskUpdate(task);
            _currentTask = task;

            switch (task.Type)
            {
                case Common.ScheduledTaskTypeEnum.VideoExport:
                    StartTaskVideoExport(task as Common.ScheduledTaskVideoExport);
                    break;
                case Common.ScheduledTaskTypeEnum.FirmwareUpload:
                    StartTaskFirmwareUpload(task as Common.ScheduledTaskFirmwareUpload);
                    break;
                case Common.ScheduledTaskTypeEnum.BulkConfiguration:
                    StartTaskBulkConfig(task as Common.ScheduledTaskBulkConfiguration);
                    break;
                case Common.ScheduledTaskTypeEnum.DatabaseBackup:
                    StartTaskDatabaseBackup(task as Common.ScheduledTaskDatabaseBackup);
                    break;
                case Common.ScheduledTaskTypeEnum.DatabaseRestore:
                    StartTaskDatabaseRestore(task as Common.ScheduledTaskDatabaseRestore);
                    break;
            }
        }

        /// <summary>
        /// Marks the task Cancelling, resets StartTime to now, and saves it. Only a video export is
        /// actually stopped, through DoAbortVideoExport; nothing further is done here for other
        /// types, which stay current until their HAL event.
        /// </summary>
        private void AbortTask(Common.ScheduledTask task)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                task.Status = ScheduledTaskStatusEnum.Cancelling;
                task.StartTime = DateTime.Now;
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(task);

                if (task.Type != ScheduledTaskTypeEnum.VideoExport)
                {
                    return;
                }

                DoAbortVideoExport(task);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// The task is saved as Successful and the audit entry written before DatabaseBackup runs.
        /// If the backup throws, the catch overwrites the status with Failed through
        /// UpdateFailedTask.
        /// </summary>
        private void StartTaskDatabaseBackup(ScheduledTaskDatabaseBackup task)
        {
            try
            {
                task.Status = Common.ScheduledTaskStatusEnum.Successful;
                task.StatusMessage = Common.CoordinatorText.GetText(Common.TextId.ScheduledTaskSuccessful);
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(task);

                // Write audit entry
                string msg = CoordinatorText.GetText(TextId.AuditApplicationSubSystem);
                string auditTitle = CoordinatorText.GetText(TextId.AuditDatabaseBackedUp);
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.BackupDatabase, msg, auditTitle);

                Builder.CoordinatorDataStore.DatabaseBackup(task.DatabaseFile);
                // When the task is to be removed, the row is deleted and _currentTask is cleared
                // here. Otherwise UpdateSuccessfulTask stamps the end time, saves the task and
                // clears _currentTask. Either way the worker is free to start the next task.
                if (task.RemoveTaskWhenCompleted)
                {
                    Builder.CoordinatorDataStore.ScheduledTaskDelete(_currentTask);
                    _currentTask = null;
                }
                else
                {
                    UpdateSuccessfulTask();
                }
            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Runs the restore on the worker thread with the stored file and credentials. On success
        /// the row is either deleted, or marked successful by UpdateSuccessfulTask, which also
        /// writes the restore audit entry.
        /// </summary>
        private void StartTaskDatabaseRestore(ScheduledTaskDatabaseRestore task)
        {
            try
            {
                Builder.CoordinatorDataStore.DatabaseRestore(task.DatabaseFile, task.DatabaseUsername, task.DatabasePassword);
                if (task.RemoveTaskWhenCompleted)
                {
                    Builder.CoordinatorDataStore.ScheduledTaskDelete(_currentTask);
                    _currentTask = null;
                }
                else
                {
                    UpdateSuccessfulTask();
                }

            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Only starts the bulk configuration. It finishes later through
        /// _hal_ConfigurationDeviceChanging and _hal_ConfigurationDeviceChanged; an exception here
        /// fails the task at once.
        /// </summary>
        private void StartTaskBulkConfig(ScheduledTaskBulkConfiguration task)
        {
            try
            {
                _hal.ConfigurationDeviceBulkSet(task.Device, task.BulkConfigurationData);
            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Raises FirmwareUploadStarted on the UI thread before the upload begins. Progress,
        /// success and the reboot follow-up arrive through the firmware HAL events.
        /// </summary>
        private void StartTaskFirmwareUpload(ScheduledTaskFirmwareUpload task)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                FireFirmwareUploadStarted(task.Device);
                _hal.FirmwareUpload(task.Device, task.FirmwareFilepath);
                if (!(task.Device is Encoder))
                {
                    //Disconnect the camera after the firmware upload is complete since the camera will restart.
                    task.Device.IsConnected = false;
                }
            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// A task whose video or camera is missing fails at once with a text message and never
        /// reaches the HAL. Otherwise a one-element list is exported for the stored time range. The
        /// task then finishes through _hal_ExportProgress or _hal_CommandVideoFailed.
        /// </summary>
        private void StartTaskVideoExport(ScheduledTaskVideoExport task)
        {
            try
            {
                if (task.Video == null || task.Video.Camera == null)
                {
                    UpdateFailedTask(CoordinatorText.GetText(TextId.TaskCameraIsNullFailure));
                    return;
                }

                // Export recorded video for the given date/time range
                List<Video> videos = new List<Video>();
                videos.Add(task.Video);
                _hal.ExportVideo(videos, task.OutputFilepath, task.StartDateTime, task.EndDateTime);
            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }

        /// <summary>
        /// Asks the HAL to stop the export. The Canceled state is set later, in
        /// _hal_CommandVideoCompleted, once the VideoStop command finishes. A task with no camera
        /// is deleted instead.
        /// </summary>
        private void DoAbortVideoExport(Common.ScheduledTask task)
        {
            try
            {
                Common.ScheduledTaskVideoExport scheduledTaskVideoExport = (Common.ScheduledTaskVideoExport)task;
                if (scheduledTaskVideoExport.Video.Camera == null)
                {
                    // No camera/device for this scheduled task, so delete the task.
                    Builder.CoordinatorDataStore.ScheduledTaskDelete(task);
                    return;
                }

                _hal.ExportVideoAbort(scheduledTaskVideoExport.Video);
            }
            catch (Exception ex)
            {
                task.FailureReason = ex.Message;
                UpdateFailedTask(ex.Message);
                CoordinatorLogging.LogError(ex);
            }
        }
        #endregion

        #region Update Scheduled Task Status
        /// <summary>
        /// Writes a type-specific audit entry, then marks _currentTask Successful. It saves the
        /// task, shows it on the status bar, and deletes it if RemoveTaskWhenCompleted is set. The
        /// finally clears _currentTask even when saving fails.
        /// </summary>
        private void UpdateSuccessfulTask(Device device)
        {
            if (_currentTask == null)
            {
                return;
            }
            if (_currentTask.Type == ScheduledTaskTypeEnum.VideoExport)
            {
                ScheduledTaskVideoExport scheduledTaskVideoExport = (ScheduledTaskVideoExport)_currentTask;
                string videoExportText = CoordinatorText.GetText(TextId.Export);
                string performedText = CoordinatorText.GetText(TextId.AuditVideoExportPerformed);
                string performedTo = CoordinatorText.GetText(TextId.To);
                // The message joins, one space apart, the export text with a colon, the performed
                // text, the start time, the to text and the end time.
                string msg = string.Format("{0}: {1} {2} {3} {4}", videoExportText, performedText, scheduledTaskVideoExport.StartDateTime, performedTo, scheduledTaskVideoExport.EndDateTime);
                // Offline SQLite stores use the offline audit call for video export, backup and
                // restore. The firmware and bulk configuration entries below always use
                // AuditHistoryAdd.
                if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.OfflineSQLite)
                {
                    Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.VideoExport, scheduledTaskVideoExport.Video.Camera.Title, msg);
                }
                else
                {
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.VideoExport, scheduledTaskVideoExport.Video.Camera.Title, msg);
                }

                // Bookmarks are written into the exported file only after the export has
                // succeeded.
                UpdateVideoBookmars(scheduledTaskVideoExport);
            }

            if (_currentTask.Type == ScheduledTaskTypeEnum.DatabaseBackup)
            {
                ScheduledTaskDatabaseBackup scheduledTaskDatabaseBackup = (ScheduledTaskDatabaseBackup)_currentTask;
                string application = CoordinatorText.GetText(TextId.AuditApplicationSubSystem);
                string msg = CoordinatorText.GetText(TextId.AuditDatabaseBackedUp);
                if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.OfflineSQLite)
                {
                    Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.BackupDatabase, application, msg);
                }
                else
                {
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.BackupDatabase, application, msg);
                }
            }

            if (_currentTask.Type == ScheduledTaskTypeEnum.DatabaseRestore)
            {
                ScheduledTaskDatabaseRestore scheduledTaskDatabaseRestore = (ScheduledTaskDatabaseRestore)_currentTask;
                string application = CoordinatorText.GetText(TextId.AuditApplicationSubSystem);
                string msg = CoordinatorText.GetText(TextId.AuditDatabaseRestored);
                if (Builder.CoordinatorDataStore.DataAdapter.DatabaseType == DatabaseType.OfflineSQLite)
                {
                    Builder.CoordinatorDataStore.AuditHistoryAddOffline(AuditEvents.RestoreDatabase, application, msg);
                }
                else
                {
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.RestoreDatabase, application, msg);
                }
            }

            if (_currentTask.Type == ScheduledTaskTypeEnum.FirmwareUpload)
            {
                ScheduledTaskFirmwareUpload scheduledTaskFirmwareUpload = (ScheduledTaskFirmwareUpload)_currentTask;
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.FirmwareUploaded, scheduledTaskFirmwareUpload.Device.Title, string.Format("New firmware uploaded: {0}", scheduledTaskFirmwareUpload.FirmwareFilepath));
            }

            if (_currentTask.Type == ScheduledTaskTypeEnum.BulkConfiguration)
            {
                ScheduledTaskBulkConfiguration scheduledTaskBulkConfiguration = (ScheduledTaskBulkConfiguration)_currentTask;
                Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.DeviceConfig, scheduledTaskBulkConfiguration.Device.Title, "Bulk configuration changed");
            }

            try
            {
                _currentTask.StatusMessage = CoordinatorText.GetText(TextId.ScheduledTaskSuccessful);
                _currentTask.FailureReason = string.Empty;
                _currentTask.EndTime = DateTime.Now;
                _currentTask.Status = ScheduledTaskStatusEnum.Successful;
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(_currentTask);
                // The status bar shows the task title with its status message in parentheses.
                Builder.StatusBar.Message = string.Format("{0} ({1})", _currentTask.Title, _currentTask.StatusMessage);
                if (_currentTask.RemoveTaskWhenCompleted)
                {
                    // Delete the scheduled task.
                    Builder.CoordinatorDataStore.ScheduledTaskDelete(_currentTask);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                _currentTask = null;
            }
        }

        /// <summary>
        /// Loads the tag from the exported output file and saves the task's bookmarks into it. With
        /// no bookmarks, the file is not opened.
        /// </summary>
        private void UpdateVideoBookmars(ScheduledTaskVideoExport task)
        {
            if (task.Bookmarks == null || task.Bookmarks.Count == 0)
            {
                return;
            }

            VideoFileTag tag = new VideoFileTag();
            tag.LoadFromFile(task.OutputFilepath);
            tag.SaveBookmarks(task.Bookmarks);
        }

        /// <summary>
        /// Completion path for tasks that StartTask finishes itself. Unlike the Device overload, it
        /// writes no audit entry except for a restore, and it never deletes the row, because the
        /// callers handle RemoveTaskWhenCompleted first. The finally clears _currentTask.
        /// </summary>
        private void UpdateSuccessfulTask()
        {
            if (_currentTask == null)
            {
                return;
            }
            try
            {
                _currentTask.StatusMessage = CoordinatorText.GetText(TextId.ScheduledTaskSuccessful);
                _currentTask.FailureReason = string.Empty;
                _currentTask.EndTime = DateTime.Now;
                _currentTask.Status = ScheduledTaskStatusEnum.Successful;
                // For a firmware upload the navigator is told the task has finished before the row
                // is saved.
                if (_currentTask.Type == ScheduledTaskTypeEnum.FirmwareUpload)
                {
                    var task = (ScheduledTaskFirmwareUpload) _currentTask;
                    Builder.CoordinatorNavigator.FirmwareTaskFinish(task.Device);
                }
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(_currentTask);
                if (_currentTask.Type == ScheduledTaskTypeEnum.DatabaseRestore)
                {
                    string application = CoordinatorText.GetText(TextId.AuditApplicationSubSystem);
                    string msg = CoordinatorText.GetText(TextId.AuditDatabaseRestored);
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.RestoreDatabase, application, msg);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                _currentTask = null;
            }
        }

        /// <summary>
        /// Marks _currentTask Failed with the given reason, saves it, and shows the status text
        /// followed by the reason. A failed video export is also audited against its camera. The
        /// finally clears _currentTask, so the worker can move on even if saving throws.
        /// </summary>
        private void UpdateFailedTask(string failureReason)
        {
            if (_currentTask == null)
            {
                return;
            }

            try
            {
                _currentTask.Status = Common.ScheduledTaskStatusEnum.Failed;
                _currentTask.EndTime = DateTime.Now;
                _currentTask.StatusMessage = CoordinatorText.GetText(TextId.ScheduledTaskFailed);
                _currentTask.FailureReason = failureReason;
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(_currentTask);
                Builder.StatusBar.Message = string.Format("{0} {1}", _currentTask.StatusMessage, _currentTask.FailureReason);
                if (_currentTask.Type == ScheduledTaskTypeEnum.VideoExport)
                {
                    ScheduledTaskVideoExport scheduledTaskVideoExport = (ScheduledTaskVideoExport)_currentTask;
                    Builder.CoordinatorDataStore.AuditHistoryAdd(AuditEvents.VideoExport, scheduledTaskVideoExport.Video.Camera.Title, _currentTask.FailureReason);
                }
                // A device whose firmware upload failed (it may be restarting) is stored as after a
                // successful one, so the ping brings it back.
                if (_currentTask.Type == ScheduledTaskTypeEnum.FirmwareUpload)
                {
                    Builder.CoordinatorNavigator.DeviceUpdateForReboot(((ScheduledTaskFirmwareUpload)_currentTask).Device);
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                _currentTask = null;
            }
        }

        /// <summary>
        /// Both task and _currentTask must be non-null, or nothing happens. The task is saved as
        /// Canceled, but _currentTask is cleared only when its Id matches the task's Id. The status
        /// bar is emptied in every case.
        /// </summary>
        private void UpdateCanceledTask(Common.ScheduledTask task)
        {
            if (task == null)
            {
                return;
            }

            if (_currentTask == null)
            {
                return;
            }

            try
            {
                task.Status = ScheduledTaskStatusEnum.Canceled;
                task.EndTime = DateTime.Now;
                task.StatusMessage = CoordinatorText.GetText(TextId.ScheduledTaskCanceled);
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(task);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
            finally
            {
                // If the current task has been canceled make sure to clear it out
                if (_currentTask != null && task.Id == _currentTask.Id)
                {
                    _currentTask = null;
                }
                Builder.StatusBar.Message = String.Empty;
            }
        }

        /// <summary>
        /// Changes only the status message; Status stays Processing. For example, progress 75 saves
        /// 75% and shows the task title followed by (75%).
        /// </summary>
        private void UpdateCurrentTaskStatus(int progress)
        {
            if (_currentTask == null)
            {
                return;
            }

            try
            {
                _currentTask.StatusMessage = string.Format("{0}%", progress);
                Builder.CoordinatorDataStore.ScheduledTaskUpdate(_currentTask);

                Builder.StatusBar.Message = string.Format("{0} ({1})", _currentTask.Title, _currentTask.StatusMessage);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns early when the underlying ScheduledTask table has no rows. Confirmation is asked
        /// only if a Canceled, Failed or Successful task exists, and then
        /// ScheduledTaskDeleteAllSuccessful runs; otherwise the user is only told there is nothing
        /// finished.
        /// </summary>
        public void FormTasks_TasksRemoveAll()
        {
            if (Builder.CoordinatorDataStore.DataStore.ScheduledTask.Rows.Count == 0)
            {
                // There are no rows to delete
                return;
            }

            string messageText = CoordinatorText.GetText(TextId.RemoveAllTasksConfirmation);
            string messageCaption = CoordinatorText.GetText(TextId.RemoveAll);

            if (HasCompletedTasks)
            {
                if (MessageBox.Show(messageText, messageCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Builder.CoordinatorDataStore.ScheduledTaskDeleteAllSuccessful();
                }
            }
            else
            {
                string messageText2 = CoordinatorText.GetText(TextId.RemoveAllNoCompletedTasks);
                MessageBox.Show(messageText2, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        public void FormTasks_TasksExportToFile()
        {
            if (_formServerTasksExportLogSettings == null)
            {
                _formServerTasksExportLogSettings = new FormTaskExportSettings();
                // The default path is Tasks.csv in the log file's folder, set once when the dialog
                // is created.
                _formServerTasksExportLogSettings.LogFilepath = Path.Combine(Path.GetDirectoryName(CoordinatorLogging.LogFilePath), "Tasks.csv");
            }
            // The range is reset on every opening. It runs from midnight seven days before today
            // to one second before tomorrow's midnight, which is today at 23:59:59, covering eight
            // calendar days.
            _formServerTasksExportLogSettings.FromDate = DateTime.Now.Date.Subtract(TimeSpan.FromDays(7));
            _formServerTasksExportLogSettings.ToDate = DateTime.Now.Date.AddDays(1).Subtract(TimeSpan.FromSeconds(1));
            

            // Nothing is written unless the user chooses OK.
            if (_formServerTasksExportLogSettings.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            CreateTasksExportLog();
        }

        /// <summary>
        /// Refreshes the task list and writes a header row. It then adds one line per task whose
        /// ScheduledTime lies in the inclusive range and saves the text to the chosen path,
        /// replacing any existing file. Errors go to the log and the status bar.
        /// </summary>
        private void CreateTasksExportLog()
        {
            DateTime logStartDate = _formServerTasksExportLogSettings.FromDate;
            DateTime logEndDate = _formServerTasksExportLogSettings.ToDate;
            StringBuilder stringBuilderScheduledTasks = new StringBuilder();

            // Refresh the list of tasks
            Builder.CoordinatorDataStore.ScheduledTasksRefresh();
            AddExportColumnHeaders(stringBuilderScheduledTasks);

            try
            {
                // Both bounds are inclusive, and the filter uses ScheduledTime, not the start or
                // end time.
                List<Common.ScheduledTask> tasksForExport = Builder.CoordinatorDataStore.ScheduledTasks.Where(task => task.ScheduledTime >= logStartDate && task.ScheduledTime <= logEndDate).ToList();
                foreach (var scheduledTask in tasksForExport)
                {
                    ExportScheduledTask(stringBuilderScheduledTasks, scheduledTask);
                }

                using (StreamWriter writer = new StreamWriter(_formServerTasksExportLogSettings.LogFilepath))
                {
                    writer.Write(stringBuilderScheduledTasks.ToString());
                }

                Builder.StatusBar.Message = CoordinatorText.GetText(TextId.ExportComplete);
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError(ex);
                Builder.StatusBar.ErrorMessage = ex.Message;
            }
        }

        private void AddExportColumnHeaders(StringBuilder stringBuilderScheduledTasks)
        {
            // Writes eight localized column names separated by commas, followed by a newline.
            stringBuilderScheduledTasks.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7}{8}", 
                CoordinatorText.GetText(TextId.Date),
                CoordinatorText.GetText(TextId.User),
                CoordinatorText.GetText(TextId.Task),
                CoordinatorText.GetText(TextId.Equipment),
                CoordinatorText.GetText(TextId.Start),
                CoordinatorText.GetText(TextId.Status),
                CoordinatorText.GetText(TextId.End),
                CoordinatorText.GetText(TextId.Path),
                Environment.NewLine);
        }
        private void ExportScheduledTask(StringBuilder stringBuilderScheduledTask, Common.ScheduledTask scheduledTask)
        {
            // Sends each task to the row writer for its type; a type without a case writes no
            // line.
            switch (scheduledTask.Type)
            {
                case ScheduledTaskTypeEnum.VideoExport:
                    ExportScheduledTaskVideo(stringBuilderScheduledTask, scheduledTask as Common.ScheduledTaskVideoExport);
                    break;
                case ScheduledTaskTypeEnum.BulkConfiguration:
                    ExportScheduledTaskBulkConfig(stringBuilderScheduledTask, scheduledTask as Common.ScheduledTaskBulkConfiguration);
                    break;
                case ScheduledTaskTypeEnum.FirmwareUpload:
                    ExportScheduledTaskFirmwareUpload(stringBuilderScheduledTask, scheduledTask as Common.ScheduledTaskFirmwareUpload);
                    break;
                case ScheduledTaskTypeEnum.DatabaseBackup:
                    ExportScheduledTaskDatabaseBackup(stringBuilderScheduledTask, scheduledTask as Common.ScheduledTaskDatabaseBackup);
                    break;
                case ScheduledTaskTypeEnum.DatabaseRestore:
                    ExportScheduledTaskDatabaseRestore(stringBuilderScheduledTask, scheduledTask as Common.ScheduledTaskDatabaseRestore);
                    break;
            }
        }

        /// <summary>
        /// Each row holds the scheduled time, user name, type, equipment, start, status, end, path
        /// and title. Start and end times still at DateTime.MinValue become empty fields. The
        /// equipment is the camera's device title, or empty when the camera is gone.
        /// </summary>
        private StringBuilder ExportScheduledTaskVideo(StringBuilder stringBuilderScheduledTask, Common.ScheduledTaskVideoExport scheduledTaskVideoExport)
        {
            return stringBuilderScheduledTask.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8}{9}",
                scheduledTaskVideoExport.ScheduledTime.ToString(_dateTimeFormat),
                Builder.CoordinatorDataStore.UserNameGet(scheduledTaskVideoExport.UserId),
                scheduledTaskVideoExport.Type,
                scheduledTaskVideoExport.Video.Camera == null ? string.Empty : scheduledTaskVideoExport.Video.Camera.Device.Title,
                scheduledTaskVideoExport.StartTime == DateTime.MinValue ? string.Empty : scheduledTaskVideoExport.StartTime.ToString(_dateTimeFormat),
                scheduledTaskVideoExport.Status,
                scheduledTaskVideoExport.EndTime == DateTime.MinValue ? string.Empty : scheduledTaskVideoExport.EndTime.ToString(_dateTimeFormat),
                scheduledTaskVideoExport.OutputFilepath,
                scheduledTaskVideoExport.Title,
                Environment.NewLine);
        }

        /// <summary>
        /// Same layout as the video row; the path field is empty and the equipment is the device
        /// title.
        /// </summary>
        private StringBuilder ExportScheduledTaskBulkConfig(StringBuilder stringBuilderScheduledTask, Common.ScheduledTaskBulkConfiguration scheduledTaskBulkConfiguration)
        {
            return stringBuilderScheduledTask.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8}{9}",
                scheduledTaskBulkConfiguration.ScheduledTime.ToString(_dateTimeFormat),
                Builder.CoordinatorDataStore.UserNameGet(scheduledTaskBulkConfiguration.UserId),
                scheduledTaskBulkConfiguration.Type,
                scheduledTaskBulkConfiguration.Device == null ? string.Empty : scheduledTaskBulkConfiguration.Device.Title,
                scheduledTaskBulkConfiguration.StartTime == DateTime.MinValue ? string.Empty : scheduledTaskBulkConfiguration.StartTime.ToString(_dateTimeFormat),
                scheduledTaskBulkConfiguration.Status,
                scheduledTaskBulkConfiguration.EndTime == DateTime.MinValue ? string.Empty : scheduledTaskBulkConfiguration.EndTime.ToString(_dateTimeFormat),
                string.Empty,
                scheduledTaskBulkConfiguration.Title,
                Environment.NewLine);
        }

        /// <summary>
        /// Same layout; the path field carries the firmware file.
        /// </summary>
        private StringBuilder ExportScheduledTaskFirmwareUpload(StringBuilder stringBuilderScheduledTask, Common.ScheduledTaskFirmwareUpload scheduledTaskFirmwareUpload)
        {
            return stringBuilderScheduledTask.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8}{9}",
                scheduledTaskFirmwareUpload.ScheduledTime.ToString(_dateTimeFormat),
                Builder.CoordinatorDataStore.UserNameGet(scheduledTaskFirmwareUpload.UserId),
                scheduledTaskFirmwareUpload.Type,
                scheduledTaskFirmwareUpload.Device == null ? string.Empty : scheduledTaskFirmwareUpload.Device.Title,
                scheduledTaskFirmwareUpload.StartTime == DateTime.MinValue ? string.Empty : scheduledTaskFirmwareUpload.StartTime.ToString(_dateTimeFormat),
                scheduledTaskFirmwareUpload.Status,
                scheduledTaskFirmwareUpload.EndTime == DateTime.MinValue ? string.Empty : scheduledTaskFirmwareUpload.EndTime.ToString(_dateTimeFormat),
                scheduledTaskFirmwareUpload.FirmwareFilepath,
                scheduledTaskFirmwareUpload.Title,
                Environment.NewLine);
        }

        /// <summary>
        /// The equipment field is empty, and the path field holds the backup database file.
        /// </summary>
        private StringBuilder ExportScheduledTaskDatabaseBackup(StringBuilder stringBuilderScheduledTask, Common.ScheduledTaskDatabaseBackup scheduledTaskDatabaseBackup)
        {
            return stringBuilderScheduledTask.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8}{9}",
                scheduledTaskDatabaseBackup.ScheduledTime.ToString(_dateTimeFormat),
                Builder.CoordinatorDataStore.UserNameGet(scheduledTaskDatabaseBackup.UserId),
                scheduledTaskDatabaseBackup.Type,
                string.Empty,
                scheduledTaskDatabaseBackup.StartTime == DateTime.MinValue ? string.Empty : scheduledTaskDatabaseBackup.StartTime.ToString(_dateTimeFormat),
                scheduledTaskDatabaseBackup.Status,
                scheduledTaskDatabaseBackup.EndTime == DateTime.MinValue ? string.Empty : scheduledTaskDatabaseBackup.EndTime.ToString(_dateTimeFormat),
                scheduledTaskDatabaseBackup.DatabaseFile,
                scheduledTaskDatabaseBackup.Title,
                Environment.NewLine);
        }

        /// <summary>
        /// Same as the backup row, with the restore source file in the path field.
        /// </summary>
        private StringBuilder ExportScheduledTaskDatabaseRestore(StringBuilder stringBuilderScheduledTask, Common.ScheduledTaskDatabaseRestore scheduledTaskDatabaseRestore)
        {
            return stringBuilderScheduledTask.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8}{9}",
                scheduledTaskDatabaseRestore.ScheduledTime.ToString(_dateTimeFormat),
                Builder.CoordinatorDataStore.UserNameGet(scheduledTaskDatabaseRestore.UserId),
                scheduledTaskDatabaseRestore.Type,
                string.Empty,
                scheduledTaskDatabaseRestore.StartTime == DateTime.MinValue ? string.Empty : scheduledTaskDatabaseRestore.StartTime.ToString(_dateTimeFormat),
                scheduledTaskDatabaseRestore.Status,
                scheduledTaskDatabaseRestore.EndTime == DateTime.MinValue ? string.Empty : scheduledTaskDatabaseRestore.EndTime.ToString(_dateTimeFormat),
                scheduledTaskDatabaseRestore.DatabaseFile,
                scheduledTaskDatabaseRestore.Title,
                Environment.NewLine);
        }

        /// <summary>
        /// Colons separate the date parts as well as the time parts: a four-digit year, then a
        /// two-digit month and day, joined by colons.
        /// </summary>
        private readonly string _dateTimeFormat = "yyyy:MM:dd HH:mm:ss";

        /// <summary>
        /// Whatever the task's current status, confirming resets it to Scheduled with the new time.
        /// A failed or canceled task is thus queued again, and the worker starts it once the time
        /// is due.
        /// </summary>
        public void FormTasks_TaskEditSchedule(Common.ScheduledTask task)
        {
            FormTaskStartDate formStartDate = new FormTaskStartDate(true);
            formStartDate.ScheduledDateTime = task.ScheduledTime;
            formStartDate.RemoveTaskOnCompleted = task.RemoveTaskWhenCompleted;
            if (formStartDate.ShowDialog(Builder.FormMain) != DialogResult.OK)
            {
                return;
            }

            task.ScheduledTime = formStartDate.ScheduledDateTime;
            task.Status = Common.ScheduledTaskStatusEnum.Scheduled;
            task.StatusMessage = Common.CoordinatorText.GetText(Common.TextId.ScheduledTaskScheduled);
            task.RemoveTaskWhenCompleted = formStartDate.RemoveTaskOnCompleted;
            Builder.CoordinatorDataStore.ScheduledTaskUpdate(task);
        }

        /// <summary>
        /// A task that is not Processing is deleted outright. A Processing task is only marked
        /// Cancelling, and aborted if it is a video export, while its row stays.
        /// </summary>
        public void FormTasks_TaskCancel(Common.ScheduledTask task)
        {
            if (task.Status != Common.ScheduledTaskStatusEnum.Processing)
            {
                Builder.CoordinatorDataStore.ScheduledTaskDelete(task);
            }

            else
            {
                Builder.CoordinatorTasks.CancelTask(task);
            }
        }

        public void FormTasks_TaskCancelById(int taskId)
        {
            // Deletes by Id, whatever the task's status.
            Builder.CoordinatorDataStore.ScheduledTaskDelete(taskId);
        }

        private bool HasCompletedTasks
        {
            // Returns true at the first Canceled, Failed or Successful task.
            get
            {
                foreach (ScheduledTask task in Builder.CoordinatorDataStore.ScheduledTasks)
                {
                    switch (task.Status)
                    {
                        case ScheduledTaskStatusEnum.Canceled:
                        case ScheduledTaskStatusEnum.Failed:
                        case ScheduledTaskStatusEnum.Successful:
                            return true;
                    }
                }
                return false;
            }
        }

        #region Permissions

        //Asserts the user has permissions for a specific directory
        private void AssertHasPermissions(Common.DirectoryNodeType nodeType, int nodeId, Common.PermissionCodeEnum code)
        {
            Builder.CoordinatorPermissions.AssertHasPermissions(nodeType, nodeId, code);
        }

        //Asserts the user can write a folder
        private void AssertHasWritePermission(string filepath)
        {
            Builder.CoordinatorPermissions.AssertHasWritePermission(filepath);
        }

        #endregion //Permissions

        // Get currently downloading tasks for a camera and cancel the tasks
        public void VideoTasksCancel(Camera camera)
        {
            // GetVideoExportTasks returns a list, so the deletions made by FormTasks_TaskCancel do
            // not disturb this loop. Scheduled tasks are deleted, and Processing ones are
            // cancelled.
            foreach (var task in GetVideoExportTasks(camera))
            {
                FormTasks_TaskCancel(task);
            }
        }

        public void VideoTasksCancel()
        {
            // Cancels only running video exports, for every camera. ToList copies the matches
            // before any of them are changed.
            foreach(Common.ScheduledTask task in Builder.CoordinatorDataStore.ScheduledTasks.Where(cameraTasks => cameraTasks != null && cameraTasks.Status == Common.ScheduledTaskStatusEnum.Processing && cameraTasks.Type == Common.ScheduledTaskTypeEnum.VideoExport).ToList())
            {
                FormTasks_TaskCancel(task);
            }
        }
        private List<Common.ScheduledTask> GetVideoExportTasks(Camera camera)
        {
            // Selects Scheduled or Processing video exports whose camera still exists and has the
            // given camera's Id.
            return Builder.CoordinatorDataStore.ScheduledTasks.Where(cameraTasks => cameraTasks != null && (cameraTasks.Status == Common.ScheduledTaskStatusEnum.Processing || cameraTasks.Status == Common.ScheduledTaskStatusEnum.Scheduled) && cameraTasks.Type == Common.ScheduledTaskTypeEnum.VideoExport && ((Common.ScheduledTaskVideoExport)cameraTasks).Video.Camera != null && ((Common.ScheduledTaskVideoExport)cameraTasks).Video.Camera.Id == camera.Id).ToList();
        }

        #region Events

        public delegate void DeviceHandler(Device device);
        /// <summary>
        /// Raised when a firmware upload task starts, on the main form's UI thread.
        /// </summary>
        public event DeviceHandler FirmwareUploadStarted;

        /// <summary>
        /// Called from the worker thread. When the main form needs marshalling, the method
        /// re-invokes itself through Invoke, which waits for the call to finish. On the UI thread
        /// InvokeRequired is false, so the event is raised there. With no subscribers, nothing is
        /// marshalled.
        /// </summary>
        private void FireFirmwareUploadStarted(Device device)
        {
            if(FirmwareUploadStarted == null)
            {
                return;
            }

            if (Builder.FormMain.InvokeRequired)
            {
                Builder.FormMain.Invoke(new DeviceHandler(FireFirmwareUploadStarted), new object[]{device});
                return;
            }

            FirmwareUploadStarted(device);
        }

        #endregion Events
    }
}
