/*
 * Keeps scheduled tasks, custom notification settings, server settings, per-user settings and view
 * state, and user accounts in step across three places: the in-memory DataStore tables, cached
 * objects (ScheduledTasks, _users and the settings fields), and the database through DataAdapter.
 * A scheduled task is saved by choosing a writer from its runtime type; each writer fills the
 * shared row columns and builds a TaskParameter XML string that goes onto both the task and its
 * row. Settings objects round-trip through XmlSerializer as an XmlElement, and loaders cache the
 * result and fall back to a new default object on null or error. User methods map between UserRow
 * and User, encrypt user names with UsersKey, store password hashes as base64, and usually lock
 * DataStore, write through DataAdapter and then call AcceptChanges. A timer marks idle non-admin
 * users as logged out.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Collections.Generic;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        #region ScheduledTask Methods

        /// <summary>
        /// Picks the writer by testing the runtime type in this order, and the first match wins.
        /// Any other subtype throws before the row is touched, so ScheduledTaskAdd stops before its
        /// database insert, and ScheduledTaskUpdate logs the failure and writes nothing.
        /// </summary>
        private void ScheduledTaskSetProperties(ScheduledTask scheduledTask, DataStore.ScheduledTaskRow row)
        {
            if (scheduledTask is ScheduledTaskVideoExport)
            {
                ScheduledTaskSetVideoExport(scheduledTask as ScheduledTaskVideoExport, row);
            }
            else if (scheduledTask is ScheduledTaskFirmwareUpload)
            {
                ScheduledTaskSetFirmwareUpload(scheduledTask as ScheduledTaskFirmwareUpload, row);
            }
            else if (scheduledTask is ScheduledTaskBulkConfiguration)
            {
                ScheduledTaskSetBulkConfiguration(scheduledTask as ScheduledTaskBulkConfiguration, row);
            }
            else if (scheduledTask is ScheduledTaskDatabaseBackup)
            {
                ScheduledTaskSetDatabaseBackup(scheduledTask as ScheduledTaskDatabaseBackup, row);
            }
            else if (scheduledTask is ScheduledTaskDatabaseRestore)
            {
                ScheduledTaskSetDatabaseRestore(scheduledTask as ScheduledTaskDatabaseRestore, row);
            }
            else
            {
                throw new Exception(string.Format("Can't save scheduled task. The type [{0}] is not supported", scheduledTask.Type));
            }
        }

        /// <summary>
        /// If the video has no camera, the method returns at once, so neither the row nor
        /// ParametersXml changes. Video must not be null, because its Camera is read before any
        /// check.
        /// </summary>
        private void ScheduledTaskSetVideoExport(ScheduledTaskVideoExport scheduledTask, DataStore.ScheduledTaskRow row)
        {
            if (scheduledTask.Video.Camera == null)
            {
                return;
            }

            #region Common 

            ScheduledTaskSetCommonProperties(scheduledTask, row);

            #endregion

            #region Parameters

            // Writes one TaskParameter element with no XML declaration, because WriteStartDocument
            // is never called. The finished text becomes the whole ParametersXml value.
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
                {
                    writer.WriteStartElement("TaskParameter");
                    writer.WriteAttributeString("deviceId", scheduledTask.Video.Camera.Device.Id.ToString());
                    writer.WriteAttributeString("outputFile ", XmlEscape(scheduledTask.OutputFilepath));
                    // Both branches fill the same cameraNumber attribute. A CameraView supplies
                    // its Slot, and any other camera supplies its Number.
                    if (scheduledTask.Video.Camera is CameraView)
                    {
                        writer.WriteAttributeString("cameraNumber", scheduledTask.Video.Camera.Slot.ToString());
                    }
                    else
                    {
                        writer.WriteAttributeString("cameraNumber", scheduledTask.Video.Camera.Number.ToString());
                    }
                    // RoundtripKind keeps the DateTimeKind. A UTC value ends in Z, a local value
                    // carries its offset, and an unspecified value has neither, so a reader can
                    // rebuild the same kind.
                    writer.WriteAttributeString("endDateTime", XmlConvert.ToString(scheduledTask.EndDateTime, XmlDateTimeSerializationMode.RoundtripKind));
                    writer.WriteAttributeString("exportProgress", scheduledTask.ExportProgress.ToString());
                    writer.WriteAttributeString("startDateTime", XmlConvert.ToString(scheduledTask.StartDateTime, XmlDateTimeSerializationMode.RoundtripKind));
                    writer.WriteAttributeString("streamNumber", scheduledTask.StreamNumber.ToString());
                    writer.WriteAttributeString("sourceName", scheduledTask.SourceName);
                    // bool.ToString yields "True" or "False", the same spelling as the literal
                    // values written for isFishEye and isDewarpedStream below.
                    writer.WriteAttributeString("isAlternateStream", scheduledTask.IsAlternateStream.ToString());
                    writer.WriteAttributeString("isBandwidthHigh", scheduledTask.IsBandwidthHigh.ToString());
                    writer.WriteAttributeString("estimatedBytes", scheduledTask.EstimatedBytes.ToString());
                    writer.WriteAttributeString("sourceFps", scheduledTask.SourceFps.ToString());
                    writer.WriteAttributeString("cameraTitle", scheduledTask.Video.Camera.Title);
                    // The set of attributes depends on the case. mountType appears only for
                    // dewarp-enabled cameras, and displayType, positionX and positionY appear only
                    // when the stream is also dewarped. A reader must therefore treat these
                    // attributes as optional.
                    if (IsDewarpEnabled(scheduledTask.Video.Camera))
                    {
                        writer.WriteAttributeString("isFishEye", "True");
                        writer.WriteAttributeString("mountType", GetMountTypeText(scheduledTask.Video.Camera));
                        if (scheduledTask.IsDewarpedStream)
                        {
                            writer.WriteAttributeString("isDewarpedStream", "True");
                            writer.WriteAttributeString("displayType", DewarpDisplayTypeConverter.GetDisplayText(scheduledTask.DewarpDisplayType));
                            writer.WriteAttributeString("positionX", scheduledTask.DewarpPosition.X.ToString());
                            writer.WriteAttributeString("positionY", scheduledTask.DewarpPosition.Y.ToString());
                        }
                        else
                        {
                            writer.WriteAttributeString("isDewarpedStream", "False");
                        }
                    }
                    else
                    {
                        writer.WriteAttributeString("isFishEye", "False");
                    }

                    // A null list and an empty list give the same output: no Bookmarks child at
                    // all. Each bookmark becomes one BookmarkInfo child holding its title, notes
                    // and round-trip timestamp.
                    if (scheduledTask.Bookmarks != null && scheduledTask.Bookmarks.Count > 0)
                    {
                        writer.WriteStartElement("Bookmarks");
                        foreach (BookmarkInfo bookmarkInfo in scheduledTask.Bookmarks)
                        {
                            writer.WriteStartElement("BookmarkInfo");
                            writer.WriteAttributeString("title", bookmarkInfo.Title);
                            writer.WriteAttributeString("notes", bookmarkInfo.Notes);
                            writer.WriteAttributeString("timestamp", XmlConvert.ToString(bookmarkInfo.Timestamp, XmlDateTimeSerializationMode.RoundtripKind));
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                    }

                    // The string is read only after the root element is closed, so it holds the
                    // complete element. It is stored on both the task and the row so the in-memory
                    // task matches what gets persisted.
                    writer.WriteEndElement();

                    scheduledTask.ParametersXml = stringWriter.ToString();
                    row.ParametersXml = scheduledTask.ParametersXml;
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns false when the camera's Tag is not a CameraInfo or that CameraInfo has no
        /// Settings. Otherwise it returns the IsDewarp flag.
        /// </summary>
        private bool IsDewarpEnabled(Camera camera)
        {            
            CameraInfo cameraInfo = camera.Tag as CameraInfo;
            if (cameraInfo == null || cameraInfo.Settings == null)
            {
                return false;
            }

            return cameraInfo.Settings.IsDewarp;            
        }

        /// <summary>
        /// Under the same conditions as IsDewarpEnabled, falls back to the display text for a wall
        /// mount. Otherwise it converts the configured MountType.
        /// </summary>
        private string GetMountTypeText(Camera camera)
        {
            CameraInfo cameraInfo = camera.Tag as CameraInfo;
            if (cameraInfo == null || cameraInfo.Settings == null)
            {
                return DewarpMountTypeConverter.GetDisplayText(DewarpMountType.Wall);
            }

            return DewarpMountTypeConverter.GetDisplayText(cameraInfo.Settings.MountType);
        }

        /// <summary>
        /// Records the target device's id and its type code, the escaped firmware path and version,
        /// and the time at which upload progress is to be checked.
        /// </summary>
        private void ScheduledTaskSetFirmwareUpload(ScheduledTaskFirmwareUpload scheduledTask, DataStore.ScheduledTaskRow row)
        {
            #region Common

            ScheduledTaskSetCommonProperties(scheduledTask, row);

            #endregion

            #region Parameters

            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(stringWriter))
                {
                    writer.WriteStartElement("TaskParameter");
                    writer.WriteAttributeString("deviceId", scheduledTask.Device.Id.ToString());
                    writer.WriteAttributeString("deviceTypeCode", scheduledTask.Device.Type.ToString());
                    writer.WriteAttributeString("firmwareLocation ", XmlEscape(scheduledTask.FirmwareFilepath));
                    writer.WriteAttributeString("currentFirmwareVersion", XmlEscape(scheduledTask.FirmwareVersion));
                    writer.WriteAttributeString("checkUploadProgressTime", XmlConvert.ToString(scheduledTask.CheckUploadProgressTime, XmlDateTimeSerializationMode.RoundtripKind));
                    writer.WriteEndElement();

                    scheduledTask.ParametersXml = stringWriter.ToString();
                    row.ParametersXml = scheduledTask.ParametersXml;
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds the element from a text template, then sets bulkConfigurationData through the
        /// DOM. That value is therefore escaped when OuterXml is produced; for example, a value
        /// containing &lt;, &amp; or a double quote comes out as &amp;lt;, &amp;amp; or &amp;quot;.
        /// Type and Device.Id are formatted straight into the template text instead. The deviceType
        /// attribute takes the task's Type.
        /// </summary>
        private void ScheduledTaskSetBulkConfiguration(ScheduledTaskBulkConfiguration scheduledTask, DataStore.ScheduledTaskRow row)
        {
            #region Common

            ScheduledTaskSetCommonProperties(scheduledTask, row);

            #endregion

            #region Parameters

            XmlDocument paramDoc = new XmlDocument();
            paramDoc.LoadXml(String.Format("<TaskParameter deviceType=\"{0}\" deviceId=\"{1}\" bulkConfigurationData=\"\" />",
                scheduledTask.Type, scheduledTask.Device.Id));

            paramDoc.DocumentElement.Attributes["bulkConfigurationData"].Value = scheduledTask.BulkConfigurationData;

            scheduledTask.ParametersXml = paramDoc.OuterXml;
            row.ParametersXml = scheduledTask.ParametersXml;

            #endregion
        }

        /// <summary>
        /// Builds the XML by string formatting, so each string value goes through XmlEscape before
        /// it is placed inside the quotes. Type is inserted as is. The element has no children and
        /// is closed with an explicit end tag.
        /// </summary>
        private void ScheduledTaskSetDatabaseBackup(ScheduledTaskDatabaseBackup scheduledTask, DataStore.ScheduledTaskRow row)
        {
            #region Common

            ScheduledTaskSetCommonProperties(scheduledTask, row);

            #endregion

            #region Parameters

            StringBuilder taskParameterBuilder = new StringBuilder();
            taskParameterBuilder.Append(string.Format("<TaskParameter " +
                                    "taskType=\"{0}\" " +
                                    "databaseFile=\"{1}\" " +
                                    "databaseUsername=\"{2}\" " +
                                    "databasePassword=\"{3}\" >",
                                    scheduledTask.Type,
                                    XmlEscape(scheduledTask.DatabaseFile),
                                    XmlEscape(scheduledTask.DatabaseUsername),
                                    XmlEscape(scheduledTask.DatabasePassword)));

            taskParameterBuilder.Append("</TaskParameter>");

            scheduledTask.ParametersXml = taskParameterBuilder.ToString();
            row.ParametersXml = scheduledTask.ParametersXml;               

            #endregion
        }

        /// <summary>
        /// Produces the same attribute layout as the database backup writer. The two outputs differ
        /// only in the Type value.
        /// </summary>
        private void ScheduledTaskSetDatabaseRestore(ScheduledTaskDatabaseRestore scheduledTask, DataStore.ScheduledTaskRow row)
        {
            #region Common

            ScheduledTaskSetCommonProperties(scheduledTask, row);

            #endregion

            #region Parameters

            StringBuilder taskParameterBuilder = new StringBuilder();
            taskParameterBuilder.Append(string.Format("<TaskParameter " +
                                    "taskType=\"{0}\" " +
                                    "databaseFile=\"{1}\" " +
                                    "databaseUsername=\"{2}\" " +
                                    "databasePassword=\"{3}\" >",
                                    scheduledTask.Type,
                                    XmlEscape(scheduledTask.DatabaseFile),
                                    XmlEscape(scheduledTask.DatabaseUsername),
                                    XmlEscape(scheduledTask.DatabasePassword)));

            taskParameterBuilder.Append("</TaskParameter>");

            scheduledTask.ParametersXml = taskParameterBuilder.ToString();
            row.ParametersXml = scheduledTask.ParametersXml;

            #endregion
        }

        #region Public Methods

        /// <summary>
        /// The order matters. The row is filled first, and an unsupported type throws here. The
        /// database insert runs next, and its return value becomes the task's Id. Only after both
        /// succeed is the row added to the table and the task to ScheduledTasks. If either step
        /// throws, the table and the list stay unchanged, and the exception reaches the caller.
        /// </summary>
        public void ScheduledTaskAdd(ScheduledTask scheduledTask)
        {
            lock (DataStore)
            {
                DataStore.ScheduledTaskRow row = DataStore.ScheduledTask.NewScheduledTaskRow();
                ScheduledTaskSetProperties(scheduledTask, row);
                // AcceptChanges below marks the new row as unchanged, so the DataTable no longer
                // treats it as an insert that still needs to be saved.
                scheduledTask.Id = DataAdapter.ScheduledTaskAdd(row);

                DataStore.ScheduledTask.AddScheduledTaskRow(row);
                DataStore.ScheduledTask.AcceptChanges();

                ScheduledTasks.Add(scheduledTask);
            }
        }

        /// <summary>
        /// Every failure is logged at info level and swallowed, including a missing row, an
        /// unsupported type or an adapter error. Callers therefore cannot tell whether the update
        /// worked.
        /// </summary>
        public void ScheduledTaskUpdate(ScheduledTask scheduledTask)
        {
            try
            {
                lock (DataStore)
                {
                    DataStore.ScheduledTaskRow row = ScheduledTaskGetRow(scheduledTask.Id);
                    if (row == null)
                    {
                        throw new Exception("ScheduledTask not found");
                    }

                    ScheduledTaskSetProperties(scheduledTask, row);

                    // Only these four statuses are written to the database. For any other status,
                    // the row changes in memory only, and AcceptChanges below still marks it
                    // unchanged.
                    switch (scheduledTask.Status)
                    {
                        case ScheduledTaskStatusEnum.Failed:
                        case ScheduledTaskStatusEnum.Successful:
                        case ScheduledTaskStatusEnum.Cancelled:
                        case ScheduledTaskStatusEnum.Pending:
                            {
                                DataAdapter.ScheduledTaskUpdate(row);
                                break;
                            }
                    }

                    DataStore.ScheduledTask.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogInfo("ScheduledTaskUpdate failed. " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes only the status fields, straight through DataAdapter. It takes no lock, leaves
        /// the DataStore row alone and lets exceptions reach the caller.
        /// </summary>
        public void ScheduledTaskUpdateStatus(ScheduledTask scheduledTask)
        {
            DataAdapter.ScheduledTaskUpdateStatus(
                    scheduledTask.Id,
                    scheduledTask.Status,
                    scheduledTask.StatusMessage,
                    scheduledTask.FailureReason,
                    scheduledTask.StartTime,
                    scheduledTask.EndTime);
        }
        
        public void ScheduledTaskDelete(ScheduledTask scheduledTask)
        {
            ScheduledTaskDelete(scheduledTask.Id);
        }

        /// <summary>
        /// Deletes in a fixed order: database, then the table row, then the cached task found
        /// through ScheduledTaskGet. An unknown id throws inside the try, so the call only logs and
        /// changes nothing.
        /// </summary>
        public void ScheduledTaskDelete(int taskId)
        {
            try
            {
                lock (DataStore)
                {
                    DataStore.ScheduledTaskRow row = ScheduledTaskGetRow(taskId);
                    if (row == null)
                    {
                        throw new Exception("ScheduledTask not found");
                    }

                    DataAdapter.ScheduledTaskDelete(taskId);
                    
                    // Rows.Remove takes the row out of the table at once rather than marking it
                    // deleted, so AcceptChanges has no pending deletion to commit.
                    DataStore.ScheduledTask.Rows.Remove(row);
                    DataStore.ScheduledTask.AcceptChanges();

                    ScheduledTask task = ScheduledTaskGet(taskId);
                    if (task != null)
                    {
                        ScheduledTasks.Remove(task);
                    }
                }
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogInfo("ScheduledTaskDelete failed. " + ex.ToString());
            }
        }

        /// <summary>
        /// Clears only in-memory state, meaning the table rows and the ScheduledTasks list. No
        /// DataAdapter call is made, so the stored tasks remain.
        /// </summary>
        public void ScheduledTaskDeleteAll()
        {
            lock (this.DataStore)
            {
                this.DataStore.ScheduledTask.Rows.Clear();
                this.DataStore.ScheduledTask.AcceptChanges();

                this.ScheduledTasks.Clear();
            }
        }

        /// <summary>
        /// Removes every task whose status code equals the name of Successful, Cancelled or Failed,
        /// so tasks in other states stay. Each delete takes the lock on its own and logs its own
        /// failures.
        /// </summary>
        public void ScheduledTaskDeleteAllSuccessful()
        {
            List<Int32> deleteTaskIds = new List<Int32>();

            // Ids are collected first because ScheduledTaskDelete removes rows from this same Rows
            // collection, which would break the enumeration if deletes ran inside the loop.
            foreach (DataStore.ScheduledTaskRow row in this.DataStore.ScheduledTask.Rows)
            {
                if (row.ScheduledTaskStatusCode == ScheduledTaskStatusEnum.Successful.ToString() ||
                    row.ScheduledTaskStatusCode == ScheduledTaskStatusEnum.Cancelled.ToString() ||
                    row.ScheduledTaskStatusCode == ScheduledTaskStatusEnum.Failed.ToString())
                {
                    deleteTaskIds.Add(row.ScheduledTaskId);
                }
            }

            for (int i = 0; i < deleteTaskIds.Count; i++)
            {
                ScheduledTaskDelete(deleteTaskIds[i]);
            }
        }

        #endregion

        #endregion

        #region SettingsCustomNotification Methods

        /// <summary>
        /// Never returns null. A missing stored element, a deserialization that yields nothing, or
        /// any exception each produce a new default object, and exceptions are also logged. The
        /// result is not cached, so every call reads the database.
        /// </summary>
        public SettingsCustomNotification CustomNotificationGet()
        {
            try
            {
                XmlElement element = DataAdapter.SettingsCustomNotificationGet();
                if (element == null)
                {
                    return new SettingsCustomNotification();
                }

                // XmlNodeReader lets XmlSerializer read directly from the DOM element. If the root
                // element does not match what the serializer expects for
                // SettingsCustomNotification, it throws, and the catch returns defaults.
                XmlNodeReader reader = new XmlNodeReader(element);
                XmlSerializer serializer = new XmlSerializer(typeof(SettingsCustomNotification));
                SettingsCustomNotification settingsCustomNotification = serializer.Deserialize(reader) as SettingsCustomNotification;

                if (settingsCustomNotification == null)
                {
                    settingsCustomNotification = new SettingsCustomNotification();
                }

                return settingsCustomNotification;
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't read custom notification settings", exception);
                return new SettingsCustomNotification();
            }
        }

        /// <summary>
        /// Serializes to text, then parses the text again, because DataAdapter takes an XmlElement.
        /// Only DocumentElement is passed on, so the XML declaration is dropped. Failures are
        /// logged, not thrown, and the current user's name goes along with the update.
        /// </summary>
        public void SettingsCustomNotificationSave(SettingsCustomNotification settingsCustomNotifications)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SettingsCustomNotification));
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, settingsCustomNotifications);

                XmlDocument document = new XmlDocument();
                document.LoadXml(writer.ToString());

                DataAdapter.SettingsCustomNotificationUpdate(document.DocumentElement, CurrentUser.Name);
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't save custom notification settings", exception);
            }
        }

        #endregion

        #region SettingsServer Methods

        /// <summary>
        /// Lazy load: the first call populates _settingsServer, and later calls return that same
        /// cached object. Because every populate path assigns a value, the result is never null.
        /// </summary>
        public SettingsServer SettingsServerLoad()
        {
            if (_settingsServer == null)
            {
                SettingsServerPopulate();
            }

            return _settingsServer;
        }

        /// <summary>
        /// Always rereads from the database and replaces the cached object, even when one is
        /// already loaded.
        /// </summary>
        public SettingsServer RefreshSettingsServer()
        {
            SettingsServerPopulate();
            return _settingsServer;
        }

        /// <summary>
        /// Wraps the reader so that any exception replaces the cached settings with a new default
        /// object, discarding whatever was loaded before, and logs the error.
        /// </summary>
        public void SettingsServerPopulate()
        {
            try
            {
                DoSettingsServerPopulate();
            }
            catch (Exception exception)
            {
                _settingsServer = new SettingsServer();
                CoordinatorLogging.LogError("Couldn't read server settings", exception);
                
            }
        }

        /// <summary>
        /// Public and lets exceptions escape. Callers that want a default object on failure use
        /// SettingsServerPopulate instead.
        /// </summary>
        public void DoSettingsServerPopulate()
        {
            XmlElement element = DataAdapter.SettingsServerGet();
            if (element == null)
            {
                _settingsServer = new SettingsServer();
                return;
            }

            XmlNodeReader reader = new XmlNodeReader(element);
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsServer));
            _settingsServer = serializer.Deserialize(reader) as SettingsServer;

            if (_settingsServer == null)
            {
                _settingsServer = new SettingsServer();
            }
        }

        /// <summary>
        /// Does nothing until settings have been loaded or assigned, so a null cache is never
        /// serialized. Save errors are logged.
        /// </summary>
        public void SettingsServerSave()
        {
            try
            {
                if (_settingsServer == null)
                {
                    return;
                }

                DoSettingsServerSave();

            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't save server settings", exception);
            }
        }

        /// <summary>
        /// Replaces the cache before saving. The new object stays cached even if the save then
        /// fails and is only logged.
        /// </summary>
        public void SettingsServerSave(SettingsServer server)
        {
            try
            {
                _settingsServer = server;
                DoSettingsServerSave();

            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("Couldn't save server settings", exception);
            }
        }

        /// <summary>
        /// Shares the serialize, reparse and DocumentElement path with the other settings savers,
        /// keyed to the current user's name. Exceptions escape to the public wrappers.
        /// </summary>
        private void DoSettingsServerSave()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsServer));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, _settingsServer);

            XmlDocument document = new XmlDocument();
            document.LoadXml(writer.ToString());

            DataAdapter.SettingsServerUpdate(document.DocumentElement, CurrentUser.Name);
        }

        #endregion

        #region SettingsUser Methods

        /// <summary>
        /// Reads from the database only while _settingsUser is null. After that, the cached object
        /// is returned on every call.
        /// </summary>
        public SettingsUser SettingsUserLoad()
        {
            if (_settingsUser == null)
            {
                SettingsUserPopulate();
            }

            return _settingsUser;
        }

        /// <summary>
        /// Has no try/catch, so serializer and adapter exceptions reach the caller. The row is
        /// keyed by CurrentUser.Id.
        /// </summary>
        public void SettingsUserSave()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsUser));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, _settingsUser);

            XmlDocument document = new XmlDocument();
            document.LoadXml(writer.ToString());

            DataAdapter.SettingsUserUpdate(CurrentUser.Id, document.DocumentElement, CurrentUser.Name);
        }

        /// <summary>
        /// A missing element or a null deserialization result both fall back to defaults. On any
        /// success path, CreateUserFolders runs for CurrentUser.
        /// </summary>
        private void SettingsUserPopulate()
        {
            try
            {
                XmlElement element = DataAdapter.SettingsUserGet(CurrentUser.Id);
                if (element != null)
                {
                    XmlNodeReader reader = new XmlNodeReader(element);
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingsUser));
                    _settingsUser = serializer.Deserialize(reader) as SettingsUser;
                }

                if (_settingsUser == null)
                {
                    _settingsUser = new SettingsUser();
                }

                _settingsUser.CreateUserFolders(CurrentUser);

            }
            catch (Exception exception)
            {
                // After a read failure, defaults are built and saved at once, overwriting the
                // unreadable stored data. An exception thrown from this recovery escapes, because
                // the catch has no handler of its own.
                CoordinatorLogging.LogError("CoordinatorDataStore.SettingsUserLoad", exception);
                _settingsUser = new SettingsUser();
                _settingsUser.CreateUserFolders(CurrentUser);
                SettingsUserSave();
            }
        }

        #endregion

        #region ViewStateUser Methods

        /// <summary>
        /// Lazy: the database is read only while _viewStateUser is null.
        /// </summary>
        public ViewStateUser ViewStateUserLoad()
        {
            if (_viewStateUser == null)
            {
                ViewStateUserPopulate();
            }

            return _viewStateUser;
        }

        /// <summary>
        /// Has no error handling, so exceptions reach the caller. The row is keyed by
        /// CurrentUser.Id.
        /// </summary>
        public void ViewStateUserSave()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ViewStateUser));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, _viewStateUser);

            XmlDocument document = new XmlDocument();
            document.LoadXml(writer.ToString());

            DataAdapter.ViewStateUserUpdate(CurrentUser.Id, document.DocumentElement, CurrentUser.Name);
        }

        /// <summary>
        /// Works like SettingsUserPopulate without the folder step. A read failure stores a fresh
        /// default view state so later loads find valid XML.
        /// </summary>
        private void ViewStateUserPopulate()
        {
            try
            {
                XmlElement element = DataAdapter.ViewStateUserGet(CurrentUser.Id);
                if (element != null)
                {
                    XmlNodeReader reader = new XmlNodeReader(element);
                    XmlSerializer serializer = new XmlSerializer(typeof(ViewStateUser));
                    _viewStateUser = serializer.Deserialize(reader) as ViewStateUser;
                }

                if (_viewStateUser == null)
                {
                    _viewStateUser = new ViewStateUser();
                }
            }
            catch (Exception exception)
            {
                CoordinatorLogging.LogError("CoordinatorDataStore.ViewStateUserLoad", exception);
                _viewStateUser = new ViewStateUser();
                ViewStateUserSave();
            }
        }

        #endregion

        #region User Methods

        /// <summary>
        /// Passes the given hash through unchanged. The AuthenticationException that
        /// UserAuthenticate catches is what this call throws on failure.
        /// </summary>
        public void UserAuthenticateHash(string username, string passwordHash)
        {
            DataAdapter.UserAuthenticate(username, passwordHash);
        }

        /// <summary>
        /// First tries the base64 SHA-1 hash of the password. Only an AuthenticationException whose
        /// Result is LoginError triggers a second try with the base64 MD5 hash. Other results are
        /// rethrown, other exception types pass through untouched, and a failure on the second try
        /// reaches the caller.
        /// </summary>
        public void UserAuthenticate(string username, string password)
        {
            try
            {
                string sha1 = Convert.ToBase64String(GetSha1Hash(password));
                // The encrypted name is reassigned to username before the first attempt, so the
                // MD5 retry in the catch also sends the encrypted form.
                username = Encrypt(UsersKey, username);
                UserAuthenticateHash(username, sha1);
            }
            catch (AuthenticationException ex)
            {
                if (ex.Result != AuthenticationResult.LoginError)
                {
                    throw ex;
                }
                string md5 = Convert.ToBase64String(GetMd5Hash(password));
                UserAuthenticateHash(username, md5);
            }
        }

        /// <summary>
        /// Persists the flag first, then updates the cached User only if it is still in Users under
        /// its lowercase name. LastSeen is stamped only on login, which resets the idle clock that
        /// LogoutTerminatedUsers checks.
        /// </summary>
        public void UserLoggedIn(int userId, bool isLoggedIn)
        {
            DataAdapter.UserLoggedIn(userId, isLoggedIn);

            User user = UserGet(userId);
            if (user == null)
            {
                return;
            }

            if (!Users.ContainsKey(user.Name.ToLower()))
            {
                return;
            }

            user.IsLoggedIn = isLoggedIn;

            if (!isLoggedIn)
            {
                return;
            }

            user.LastSeen = DateTime.Now;
        }

        public void MonitorUserStatus(bool doCheck)
        {
            _timerLogoutTerminatedUsers.Enabled = doCheck;
        }

        /// <summary>
        /// The timer is stopped while the work runs so ticks cannot overlap. The finally block
        /// restarts it even if LogoutTerminatedUsers throws.
        /// </summary>
        private void TimerLogoutTerminatedUsers_Tick(object sender, EventArgs e)
        {
            try
            {
                _timerLogoutTerminatedUsers.Stop();
                LogoutTerminatedUsers();
            }
            finally
            {
                _timerLogoutTerminatedUsers.Start();
            }
        }

        /// <summary>
        /// Logs out each logged-in non-admin user whose LastSeen is at least 90 seconds old. For
        /// example, a user last seen 120 seconds ago is logged out, while one seen 60 seconds ago
        /// is kept. A LastSeen of DateTime.MinValue always counts as idle.
        /// </summary>
        private void LogoutTerminatedUsers()
        {
            try
            {
                int WaitingTimeInSeconds = 90;

                foreach (User user in Users.Values)
                {
                    if (!user.IsLoggedIn || user.IsAdmin)
                    {
                        continue;
                    }

                    if (DateTime.Now.Subtract(user.LastSeen) < TimeSpan.FromSeconds(WaitingTimeInSeconds))
                    {
                        continue;
                    }

                    user.IsLoggedIn = false;
                    // Enumeration over Users.Values continues safely here because UserLoggedIn
                    // changes only User objects, not the dictionary.
                    UserLoggedIn(user.Id, false);
                }
            }
            catch
            {
                // silently ignore errors here
            }
        }

        /// <summary>
        /// Lazy cache keyed by lowercase decrypted name. An empty dictionary counts as not loaded,
        /// so when there are no users at all, every access reloads from the database.
        /// </summary>
        public Dictionary<string, User> Users
        {
            get
            {
                if (_users.Count > 0)
                {
                    return _users;
                }

                RefreshUsers();
                return _users;
            }
        }

        /// <summary>
        /// Holds the DataStore lock for the whole reload. Unless the database type is
        /// RemoteOffline, all seven user and group tables are cleared first so populating does not
        /// duplicate rows; in RemoteOffline mode the existing rows are kept.
        /// </summary>
        public void RefreshUsers()
        {
            lock (DataStore)
            {
                if (DataAdapter.DatabaseType != DatabaseType.RemoteOffline)
                {
                    _dataStore.User.Clear();
                    _dataStore.UserRightDirectory.Clear();
                    _dataStore.UserRightPermission.Clear();
                    _dataStore.UserGroup.Clear();
                    _dataStore.UserGroupMember.Clear();
                    _dataStore.UserGroupRightDirectory.Clear();
                    _dataStore.UserGroupRightPermission.Clear();
                }

                _users.Clear();

                #region Populate Dictionary

                DataAdapter.GroupsAndUsersPopulate();

                // The User table read here is whatever GroupsAndUsersPopulate left in DataStore.
                // Two names that differ only by case would make Dictionary.Add throw, leaving
                // _users partly filled.
                foreach (DataStore.UserRow row in DataStore.User.Rows)
                {
                    User user = UserGet(row);
                    _users.Add(user.Name.ToLower(), user);
                }

                #endregion
            }
        }

        /// <summary>
        /// Matching is case-insensitive through ToLower, so "Admin" and "admin" refer to the same
        /// entry.
        /// </summary>
        public bool UserNameExists(string username)
        {
            return Users.ContainsKey(username.ToLower());
        }

        public User UserGet(string username)
        {
            if (!UserNameExists(username))
            {
                return null;
            }

            return _users[username.ToLower()];
        }

        /// <summary>
        /// Returns false for an id that is not cached. Otherwise the value comes straight from the
        /// database, not from the cached User.
        /// </summary>
        public bool UserGetStatus(int userId, string fieldName)
        {
            User user = UserGet(userId);
            if (user == null || !UserNameExists(user.Name))
            {
                return false;
            }

            return DataAdapter.UserGetStatus(userId, fieldName);
        }

        /// <summary>
        /// Uses a linear scan over the cached users. Reading Users may trigger a reload if the
        /// cache is empty.
        /// </summary>
        public User UserGet(int userId)
        {
            foreach (User user in Users.Values)
            {
                if (user.Id == userId)
                {
                    return user;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a new User from a row, decrypting the name and decoding the base64 hash. Password
        /// is left empty. Null columns get defaults: ConnectionPriority and ChallengeQuestion
        /// become 1, LastSeen becomes DateTime.MinValue, and IsLoggedIn is true only when the
        /// column equals 1.
        /// </summary>
        private User UserGet(DataStore.UserRow row)
        {
            if (row == null)
            {
                return null;
            }

            return new User(Decrypt(UsersKey, row.UserName))
            {
                Id = row.UserId,
                IsActive = (row._Active != 0),

                FirstName = row.FirstName,
                LastName = row.LastName,
                Phone = row.IsPhoneNull() ? string.Empty : row.Phone,

                Password = string.Empty,
                PasswordHash = Convert.FromBase64String(row.PasswordHash),
                PhoneExtension = row.IsPhoneExtNull() ? string.Empty : row.PhoneExt,

                Email = row.Email,
                ConnectionPriority = row.IsConnectionPriorityNull() ? 1 : row.ConnectionPriority,
                Comments = (row.IsCommentsNull() ? string.Empty : row.Comments),

                IsTemporaryUsername = System.Convert.ToBoolean(row.IsTempUserName),
                IsTemporaryPassword = System.Convert.ToBoolean(row.IsTempPassword),
                ChallengeQuestion = (PasswordChallengeQuestion)(row.IsChallengeQuestionIdNull() ? 1 : row.ChallengeQuestionId),
                ChallengeAnswer = (row.IsChallengeAnswerNull() ? string.Empty : row.ChallengeAnswer),
                IsLoggedIn = row.IsIsLoggedInNull() ? false : (row.IsLoggedIn == 1),
                LastSeen = row.IsLastSeenNull() ? DateTime.MinValue : row.LastSeen,
                IsForceLoggedOut = row.IsForceLoggedOut != 0
            };
        }

        /// <summary>
        /// Builds an unattached row for a new account: active, status "Active", not logged in and
        /// not force-logged-out. The hash is the base64 SHA-1 of the plain Password, the name is
        /// encrypted, and the challenge answer is base64 encoded. UserId is left for UserAdd to
        /// fill.
        /// </summary>
        private DataStore.UserRow UserRowCreate(User user)
        {
            DataStore.UserRow row = DataStore.User.NewUserRow();

            row._Active = 1;
            row._RlmDateTime = DateTime.Now;
            row._RlmUserName = UserName;

            row.AccountStatusCode = "Active";
            row.ConnectionPriority = user.ConnectionPriority;
            row.Email = user.Email;
            row.FirstName = user.FirstName;
            row.IsTempPassword = user.IsTemporaryPassword ? (byte)1 : (byte)0;
            row.IsTempUserName = user.IsTemporaryUsername ? (byte)1 : (byte)0;

            row.LastName = user.LastName;
            row.PasswordExpirationDays = 0;
            row.PasswordHash = Convert.ToBase64String(GetSha1Hash(user.Password));
            row.Phone = user.Phone;
            row.PhoneExt = user.PhoneExtension;
            row.UserName = Encrypt(UsersKey, user.Name);
            row.ChallengeQuestionId = (int)user.ChallengeQuestion;
            row.ChallengeAnswer = EncodeToBase64(user.ChallengeAnswer);
            row.IsLoggedIn = 0;
            row.IsForceLoggedOut = 0;

            return row;
        }

        /// <summary>
        /// Filters with an expression such as "UserId=5" for id 5 and returns the first match, or
        /// null when no row matches.
        /// </summary>
        private DataStore.UserRow UserRowGet(User user)
        {
            DataRow[] rows = DataStore.User.Select("UserId=" + user.Id);

            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0] as DataStore.UserRow;
        }

        /// <summary>
        /// Builds a full User from the row only to return its decrypted Name. Returns null for an
        /// unknown id.
        /// </summary>
        public string UserNameGet(int id)
        {
            DataRow[] rows = DataStore.User.Select("UserId=" + id);

            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return UserGet(rows[0] as DataStore.UserRow).Name;
        }

        /// <summary>
        /// Returns a new User built from the row on each call, not the instance cached in Users, so
        /// changes to it do not reach the cache.
        /// </summary>
        public User GetUserById(int id)
        {
            DataRow[] rows = DataStore.User.Select("UserId=" + id);

            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return UserGet(rows[0] as DataStore.UserRow);
        }

        /// <summary>
        /// Runs in order: database insert, then cache, then table. The returned id is written to
        /// both the User and the row. Users.Add throws if the lowercase name is already present,
        /// and by then the insert has already run.
        /// </summary>
        public void UserAdd(User user)
        {
            lock (DataStore)
            {
                DataStore.UserRow row = UserRowCreate(user);
                user.Id = DataAdapter.UserAdd(row);
                row.UserId = user.Id;
                Users.Add(user.Name.ToLower(), user);
                DataStore.User.AddUserRow(row);
                DataStore.User.AcceptChanges();
            }
        }

        /// <summary>
        /// Renames only in memory, re-keying the cache and updating Name without a database write.
        /// Nothing happens if the old name is not cached, and Add throws if the new lowercase name
        /// already exists.
        /// </summary>
        public void UserRename(User user, string newName)
        {
            if (UserNameExists(user.Name))
            {
                Users.Remove(user.Name.ToLower());
                user.Name = newName;
                Users.Add(newName.ToLower(), user);
            }
        }

        /// <summary>
        /// Copies the editable fields, while the challenge question and answer only get defaults
        /// for nulls and are not taken from the user. The row and the user's permissions go to the
        /// database in one UserUpdate call, then four tables accept their changes. A missing row
        /// throws to the caller.
        /// </summary>
        public void UserUpdate(User user)
        {
            lock (DataStore)
            {
                DataStore.UserRow row = UserRowGet(user);
                if (row == null)
                {
                    throw new Exception("User not found");
                }

                row._Active = user.IsActive ? (byte)1 : (byte)0;
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = UserName;
                row.Comments = user.Comments; 
                row.ConnectionPriority = user.ConnectionPriority;
                row.Email = user.Email;
                row.FirstName = user.FirstName;
				row.PasswordExpirationDays = 0;
                row.ChallengeQuestionId = row.IsChallengeQuestionIdNull() ? 1 : row.ChallengeQuestionId;
                row.ChallengeAnswer = row.IsChallengeAnswerNull() ? string.Empty : row.ChallengeAnswer;
                row.LastName = user.LastName;
                // The previous hash is saved even when the hash does not change. In that case both
                // columns end up holding the same value.
                row.PreviousPasswordHash = row.PasswordHash;
                // A hash is computed from the plain Password only when the User carries none, so
                // an existing hash takes precedence over Password.
                if (user.PasswordHash == null)
                {
                    user.PasswordHash = GetSha1Hash(user.Password);
                }
                row.PasswordHash = Convert.ToBase64String(user.PasswordHash);
                row.Phone = user.Phone;
                row.PhoneExt = user.PhoneExtension;
                row.UserName = Encrypt(UsersKey, user.Name);

                DataSet dataSet = GetUserPermissions(user);
                DataAdapter.UserUpdate(dataSet);

                DataStore.User.AcceptChanges();
                DataStore.UserRightDirectory.AcceptChanges();
                DataStore.UserRightPermission.AcceptChanges();
                DataStore.UserGroupMember.AcceptChanges();
            }
        }

        /// <summary>
        /// Writes only the active, forced-logout and logged-in flags. Only IsActive is then copied
        /// onto the cached User with the same name, which may be a different object from the
        /// argument.
        /// </summary>
        public void UserUpdateStatus(User user)
        {
            lock (DataStore)
            {
                DataStore.UserRow row = UserRowGet(user);
                if (row == null)
                {
                    throw new Exception("User not found");
                }

                row._Active = user.IsActive ? (byte)1 : (byte)0;
                row.IsForceLoggedOut = user.IsForceLoggedOut ? (byte)1 : (byte)0;
                row.IsLoggedIn = user.IsLoggedIn ? (byte)1 : (byte)0;

                DataAdapter.UserUpdateStatus(row);

                DataStore.User.AcceptChanges();

                if (!_users.ContainsKey(user.Name.ToLower())) 
                {
                    return;
                }
                _users[user.Name.ToLower()].IsActive = user.IsActive;
            }
        }

        /// <summary>
        /// Unlike UserUpdate, this method always rehashes from Password, so Password must hold the
        /// plain text. The challenge answer is stored exactly as given.
        /// </summary>
        public void UserUpdateAuthentication(User user)
        {
            lock (DataStore)
            {
                DataStore.UserRow row = UserRowGet(user);
                if (row == null)
                {
                    throw new Exception("User not found");
                }

                row.UserName = Encrypt(UsersKey, user.Name);
                row._Active = user.IsActive ? (byte)1 : (byte)0;
                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = UserName;
                row.ChallengeQuestionId = (int)user.ChallengeQuestion;
                row.ChallengeAnswer = user.ChallengeAnswer;
                row.PreviousPasswordHash = row.PasswordHash;
                user.PasswordHash = GetSha1Hash(user.Password);
                row.PasswordHash = Convert.ToBase64String(user.PasswordHash);
				row.PasswordExpirationDays = 0;

                DataAdapter.UserUpdateAuthentication(row);

                // For the signed-in user, the logged-in flag is persisted again and LastSeen is
                // refreshed, so the idle check does not log them out.
                if (CurrentUser == user)
                {
                    UserLoggedIn(user.Id, true);
                }

                DataStore.User.AcceptChanges();
            }
        }

        /// <summary>
        /// Locks the dictionary rather than DataStore and touches only the cache. Removing an
        /// absent old name does nothing, and Add throws if the new lowercase name already exists.
        /// </summary>
        public void UserReplaceName(string oldUsername, User user)
        {
            lock (_users)
            {
                _users.Remove(oldUsername.ToLower());
                _users.Add(user.Name.ToLower(), user);
            }
        }

        /// <summary>
        /// Replaces the hash with the SHA-1 of Password, keeps the old hash as PreviousPasswordHash
        /// and records the acting user name. Unlike the other updates, it leaves _RlmDateTime
        /// unchanged.
        /// </summary>
        public void UserReset(User user)
        {
            lock (DataStore)
            {
                DataStore.UserRow row = UserRowGet(user);
                if (row == null)
                {
                    throw new Exception("User not found");
                }

                row._RlmUserName = UserName;
                row.PreviousPasswordHash = row.PasswordHash;
                user.PasswordHash = GetSha1Hash(user.Password);
                row.PasswordHash = Convert.ToBase64String(user.PasswordHash);
                row.PasswordExpirationDays = 0;

                DataAdapter.UserReset(row);

                DataStore.User.AcceptChanges();
            }
        }

        #endregion
    }
}
