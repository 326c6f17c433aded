/*
 * Reads and writes notification, user and group data through one of three backends chosen by
 * DatabaseType: a local SQLite database, SQL Server stored procedures, or a web service client.
 * Each public method switches on DatabaseType and calls a private Sqlite, SqlServer or Remote
 * variant. The write dispatchers then record activity through LastActivityUpdateNotification or
 * LastActivityUpdateGroup. Reads return DataSets whose result tables are renamed by table mappings
 * to the matching _dataStore tables, and the dispatchers merge them into that shared store. The
 * SQLite Event Center search builds temp tables, on one connection, of the devices, panels and
 * cameras the user may view, then joins notification history against them.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;


namespace FenvoBex.TruNav.Common
{
    #region brief notes...
    /**********************************************************************************
     * 
     *  NOTE: Errors are handled in two ways:
     *  
     *  1. If an error occurs during an operation (SQL or otherwise) which is has a
     *  --direct effect on the database (either reading or writing) then an 
     *  exception is thrown.
     *  
     *  2. Check the validity of user inputs and other 'invalid data' scenarios:
     *  We return a user-directed error, and any additional debug stuff using
     *  an ErrorReport object, which is in turn returned by reference (e.g. via
     *  out parameters.
    *   
    *  Additionally, as a general practice, generic exception handling is being
    *  reduced to specific commands because it fails to handle some critical
    *  transactions since the exceptions are being caught before the correct results
    *  are determined.
     *  
     **********************************************************************************/
    #endregion

    /// <summary>
    /// The Adapter Layer.
    /// </summary>
    public partial class DataAdapter
    {
        #region EventCenter methods...
        //
        // EventCenter methods...
        //

        #region Acknowledge all notifications

        private void EventCenterAcknowledgeAllSqlite(int acknowledgedByUserId, string rlmUserName)
        {
            // Declared outside the try so the finally block can reach them; they stay null if
            // opening the connection or creating the command throws first.
            SQLiteConnection cn = null;
            SQLiteCommand command = null;

            try
            {
                cn = SqliteConnectionOpen();
                command = SqliteCommandCreate(cn);

                // Acknowledge notifications...
                command.CommandText = "UPDATE NotificationHistory "
                                    + "SET AcknowledgedBy = @AcknowledgedBy, "
                                    + "_RlmUserName = @RlmUserName, "
                                    + "IsAcknowledged = 1\t" // True
                                    + "WHERE IsAcknowledged = 0"; // False

                // Marks every unacknowledged NotificationHistory row as acknowledged by the given
                // user id and stamps _RlmUserName on it. Rows that were already acknowledged keep
                // their earlier AcknowledgedBy. The tab after IsAcknowledged = 1 is the whitespace
                // that separates it from WHERE.
                command.Parameters.Add(new SQLiteParameter("@AcknowledgedBy"));
                command.Parameters["@AcknowledgedBy"].Value = acknowledgedByUserId;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = rlmUserName;

                // The affected-row count is discarded, so a call that finds nothing to acknowledge
                // completes without error.
                command.ExecuteNonQuery();
            }
            finally
            {
                // Runs whether or not the update threw, so the command and connection are released
                // on failure while the exception still reaches the caller.
                SqliteCommandDispose(command);
                SqliteConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllSqlite()


        private void EventCenterAcknowledgeAllSqlServer(int acknowledgedByUserId, string rlmUserName)
        {
            SqlConnection cn = null;

            try
            {
                // All acknowledgement logic lives in the stored procedure; this method only opens
                // a connection from ConnectionString, binds the two inputs and executes.
                cn = SqlServerConnectionOpen(ConnectionString);

                // 2. AcknowledgeNotifications through a database stored procedure call...
                SqlCommand command = SqlServerCommandCreate(cn, "[SN2_SP_NotificationsAcknowledgeAll]");
                SqlServerParameterAdd(command, "@AcknowledgedBy", SqlDbType.Int, acknowledgedByUserId);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, rlmUserName);
                // An error raised inside the procedure surfaces here as an exception and jumps
                // straight to the finally block.
                command.ExecuteNonQuery();
            }
            finally
            {
                // Closing in finally releases the connection even when the procedure call fails.
                SqlServerConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllSqlServer()


        private void EventCenterAcknowledgeAllRemote(int acknowledgedByUserId, string rlmUserName)
        {
            // Forwards to the web service client with no local handling, so anything the service
            // throws propagates unchanged.
            _clientWebService.NotificationsAcknowledgeAll(acknowledgedByUserId, rlmUserName);
        } // EventCenterAcknowledgeAllRemote()


        /// <summary>
        /// Picks the backend from DatabaseType. If the value matches no case, nothing is written
        /// but the activity update still runs. An exception from the chosen branch skips the
        /// activity update.
        /// </summary>
        public void EventCenterAcknowledgeAllForDevice(int acknowledgedByUserId, string rlmUserName, int deviceId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    EventCenterAcknowledgeAllForDeviceSqlite(acknowledgedByUserId, rlmUserName, deviceId);
                    break;

                case DatabaseType.SqlServer:
                    EventCenterAcknowledgeAllForDeviceSqlServer(acknowledgedByUserId, rlmUserName, deviceId);
                    break;

                case DatabaseType.Remote:
                    EventCenterAcknowledgeAllForDeviceRemote(acknowledgedByUserId, rlmUserName, deviceId);
                    break;
            }
            // Runs only after the write has returned, so activity is recorded for completed
            // acknowledgements.
            LastActivityUpdateNotification();
        } // EventCenterAcknowledgeAllForDevice()


        private void EventCenterAcknowledgeAllForDeviceSqlite(int acknowledgedByUserId, string rlmUserName, int deviceId)
        {
            SQLiteConnection cn = null;
            SQLiteCommand command = null;

            try
            {
                cn = SqliteConnectionOpen();
                command = SqliteCommandCreate(cn);

                // Acknowledge notifications...
                command.CommandText = "UPDATE NotificationHistory "
                                    + "SET AcknowledgedBy = @AcknowledgedBy, "
                                    + "_RlmUserName = @RlmUserName, "
                                    + "IsAcknowledged = 1 " // True
                                    + "WHERE IsAcknowledged = 0" // False
                                    + " and DeviceId = @DeviceId";

                // Same update as acknowledge-all but narrowed by DeviceId. For example, deviceId 7
                // acknowledges only the unacknowledged rows whose DeviceId is 7 and leaves other
                // devices' rows untouched.
                command.Parameters.Add(new SQLiteParameter("@AcknowledgedBy"));
                command.Parameters["@AcknowledgedBy"].Value = acknowledgedByUserId;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = rlmUserName;
                command.Parameters.Add(new SQLiteParameter("@DeviceId"));
                command.Parameters["@DeviceId"].Value = deviceId;

                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllForDeviceSqlite()

        private void EventCenterAcknowledgeAllForDeviceSqlServer(int acknowledgedByUserId, string rlmUserName, int deviceId)
        {
            SqlConnection cn = null;

            try
            {
                cn = SqlServerConnectionOpen(ConnectionString);

                // 2. Acknowledge NotificationsForDevice through a database stored procedure call...
                SqlCommand command = SqlServerCommandCreate(cn, "[SN2_SP_NotificationsAcknowledgeAllForDevice]");
                SqlServerParameterAdd(command, "@AcknowledgedBy", SqlDbType.Int, acknowledgedByUserId);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, rlmUserName);
                // The device id is passed as Int alongside the same two values the acknowledge-all
                // procedure receives.
                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, deviceId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllForDeviceSqlServer()


        private void EventCenterAcknowledgeAllForDeviceRemote(int acknowledgedByUserId, string rlmUserName, int deviceId)
        {
            _clientWebService.NotificationsAcknowledgeAllForDevice(acknowledgedByUserId, rlmUserName, deviceId);
        } // EventCenterAcknowledgeAllForDeviceRemote()


        /// <summary>
        /// Same dispatch pattern as the device variant, keyed by camera id instead.
        /// </summary>
        public void EventCenterAcknowledgeAllForCamera(int acknowledgedByUserId, string rlmUserName, int cameraId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    EventCenterAcknowledgeAllForCameraSqlite(acknowledgedByUserId, rlmUserName, cameraId);
                    break;

                case DatabaseType.SqlServer:
                    EventCenterAcknowledgeAllForCameraSqlServer(acknowledgedByUserId, rlmUserName, cameraId);
                    break;

                case DatabaseType.Remote:
                    EventCenterAcknowledgeAllForCameraRemote(acknowledgedByUserId, rlmUserName, cameraId);
                    break;
            }
            LastActivityUpdateNotification();
        } // EventCenterAcknowledgeAllForCamera()


        private void EventCenterAcknowledgeAllForCameraSqlite(int acknowledgedByUserId, string rlmUserName, int cameraId)
        {
            SQLiteConnection cn = null;
            SQLiteCommand command = null;

            try
            {
                cn = SqliteConnectionOpen();
                command = SqliteCommandCreate(cn);

                // Acknowledge notifications...
                command.CommandText = "UPDATE NotificationHistory "
                                    + "SET AcknowledgedBy = @AcknowledgedBy, "
                                    + "_RlmUserName = @RlmUserName, "
                                    + "IsAcknowledged = 1\t" // True
                                    + "WHERE IsAcknowledged = 0" // False
                                    + " and CameraId = @CameraId";

                // Filters on CameraId, so only notifications linked to that camera are
                // acknowledged. Rows whose CameraId is null never match, because comparing null
                // with a value is not true in SQL.
                command.Parameters.Add(new SQLiteParameter("@AcknowledgedBy"));
                command.Parameters["@AcknowledgedBy"].Value = acknowledgedByUserId;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = rlmUserName;
                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = cameraId;

                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllForCameraSqlite()


        private void EventCenterAcknowledgeAllForCameraSqlServer(int acknowledgedByUserId, string rlmUserName, int cameraId)
        {
            SqlConnection cn = null;

            try
            {
                cn = SqlServerConnectionOpen(ConnectionString);

                // 2. Acknowledge NotificationsForCamera through a database stored procedure call...
                SqlCommand command = SqlServerCommandCreate(cn, "SN2_SP_NotificationsAcknowledgeAllForCamera");
                SqlServerParameterAdd(command, "@AcknowledgedBy", SqlDbType.Int, acknowledgedByUserId);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, rlmUserName);
                // The camera id is passed as Int together with the acknowledging user and user
                // name.
                SqlServerParameterAdd(command, "@CameraId", SqlDbType.Int, cameraId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(cn);
            }
        } // EventCenterAcknowledgeAllForCameraSqlServer()


        private void EventCenterAcknowledgeAllForCameraRemote(int acknowledgedByUserId, string rlmUserName, int cameraId)
        {
            _clientWebService.NotificationsAcknowledgeAllForCamera(acknowledgedByUserId, rlmUserName, cameraId);
        } // EventCenterAcknowledgeAllForCameraRemote()

        #endregion

        #region Populate Event Center grid

        /// <summary>
        /// Runs the search on the chosen backend and replaces the EventCenter contents in
        /// _dataStore with the result.
        /// </summary>
        public DataSet EventCenterPopulate(
            int userId,
            bool showAcknowledged,
            string notificationTypeFilter,
            DateTime startTime,
            DateTime endTime)
        {
            DataSet results = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    results = EventCenterPopulateSqlite(userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
                    break;

                case DatabaseType.SqlServer:
                    results = EventCenterPopulateSqlServer(userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
                    break;

                case DatabaseType.Remote:
                    results = EventCenterPopulateRemote(userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
                    break;
            }

            // A null result, including when DatabaseType matched no case, returns early and leaves
            // the current EventCenter rows in place.
            if (results == null)
                return null;

            // Clear the event center, then merge these results in...
            _dataStore.EventCenter.Clear();
            // The table is emptied just before this merge, so the grid shows only this search's
            // rows instead of accumulating earlier results.
            MergeUsingIgnoreSchema(results);

            // The same DataSet is returned after merging, so callers can read it directly or read
            // the refreshed store.
            return results;
        } // EventCenterPopulate()

        /// <summary>
        /// Every step runs on one temp connection through one shared command, because SQLite temp
        /// tables are visible only to the connection that created them and vanish when it closes.
        /// The order is fixed: create temp tables, fill accessible devices and cameras, fill
        /// notification types, collect matching history ids, then select the joined rows.
        /// </summary>
        public DataSet EventCenterPopulateSqlite(
            int userId,
            bool showAcknowledged,
            string filter,
            DateTime startTime,
            DateTime endTime)
        {
            SQLiteConnection tempCn = null;
            SQLiteCommand command = null;

            try
            {
                // Setting up temporary tables to store results...
                tempCn = SqliteConnectionTempOpen();
                command = SqliteCommandCreate(tempCn);

                // Must run first, since every later statement inserts into or joins these tables.
                EventCenterCreateTempTablesSqlite(command);

                // Populate the temp AccessibleDevices and AccessibleCameras tables...
                EventCenterPopulateAccessibleDevicesSqlite(userId, command);
                // Each fill step overwrites the shared command's text before executing, so the
                // steps must run one after another.
                EventCenterPopulateAccessibleCamerasSqlite(userId, command);

                //
                // Query for inserting found rows...
                //
                if (string.IsNullOrEmpty(filter))
                {
                    // With no filter, every type code from NotificationType is copied, so the
                    // later type join excludes nothing.
                    command.CommandText = "Insert into NotificationTypes "
                                 + "Select NT.NotificationTypeCode from NotificationType NT";
                }
                else
                {
                    // The filter text is placed verbatim after WHERE, so it must be a valid SQL
                    // condition over NotificationType aliased NT. The SQL Server path passes the
                    // same string as a parameter instead.
                    command.CommandText = string.Format("Insert into NotificationTypes " +
                                 "Select NT.NotificationTypeCode from NotificationType NT " +
                                 "where {0}", filter);
                }
                command.ExecuteNonQuery();

                // A history row qualifies when its type is in NotificationTypes, its DeviceId is
                // an accessible device or panel, its _RlmDateTime lies within the inclusive range,
                // and its acknowledged flag equals @ShowAcknowledged. Rows are ordered by
                // NotificationHistoryId and capped at 1000; if 1500 rows match, only the 1000
                // lowest ids are kept.
                command.CommandText = "Insert into FoundNotifications(NotificationHistoryId, deviceId) Select " +
                "nh.NotificationHistoryId, d.deviceId from NotificationHistory nh inner join NotificationTypes nt on nt.NotificationTypeCode = nh.NotificationTypeCode " +
                "inner join AccessibleDevices d on d.DeviceId = nh.DeviceId where (nh._RlmDateTime >= @WhenStartTime OR @WhenStartTime is null) and (nh._RlmDateTime <= @WhenEndTime OR @WhenEndTime is null)\t" +
                "and (nh.isAcknowledged = @ShowAcknowledged) and (nh.DeviceId In (Select DeviceId from AccessibleDevices) or nh.CameraId is not null and nh.CameraId In (Select CameraId from AccessibleCameras)) order by nh.NotificationHistoryId LIMIT 1000";

                command.Parameters.Add(new SQLiteParameter("@WhenStartTime"));
                command.Parameters["@WhenStartTime"].Value = startTime;
                command.Parameters.Add(new SQLiteParameter("@WhenEndTime"));
                command.Parameters["@WhenEndTime"].Value = endTime;
                 command.Parameters.Add(new SQLiteParameter("@ShowAcknowledged"));
                // The flag is compared for equality, so true returns only acknowledged
                // notifications and false only unacknowledged ones, never both together.
                command.Parameters["@ShowAcknowledged"].Value = showAcknowledged ? 1 : 0;

                // The ids go into FoundNotifications rather than being returned, so the final
                // select joins descriptive columns onto exactly this bounded set.
                command.ExecuteNonQuery();

                // Final query for the selecting the actual results...
                command.CommandText = "SELECT nh.NotificationHistoryId, " +
                "d.DeviceId, nh.CameraId, d.Title AS DeviceTitle, c.Title as CameraTitle, d.Address AS DeviceAddress,   d.DeviceType, nh.NotificationTypeCode," +
                " nh.StartDateTime, nh.IsAcknowledged, nh.IsDeviceNotification, nh.AcknowledgedBy AcknowledgedById,   u.UserName AcknowledgedByName, nh.PortInputs, nh.PortOutputs," +
                " nh.Message, nh._RlmDateTime from NotificationHistory nh inner join FoundNotifications t on t.NotificationhistoryId = nh.NotificationhistoryId inner join " +
                "AccessibleDevices d on d.deviceId = T.deviceId left join Camera c on c.cameraId = nh.cameraId and nh.isDeviceNotification = 0 left join User u on u.UserId = nh.AcknowledgedBy";

                // The final select reads device title, address and type from AccessibleDevices. It
                // reads the camera title only when the notification is not a device notification.
                // The acknowledging user's name comes from User and is null for unacknowledged
                // rows because of the left join. The default first result table is renamed to the
                // EventCenter table name so the later merge lands there.
                string[] tableMappings = new string[]{
                   "Table", _dataStore.EventCenter.TableName
                };

                DataSet dataSet = SqliteDataSetGet(command, tableMappings);

                // The DataSet is returned before finally runs; closing the temp connection then
                // drops the four temp tables, so the next search starts from empty tables.
                return dataSet;
            }
            catch (Exception ex)
            {
                // Rethrown so that the finally block still disposes the command and closes the
                // temp connection before the exception leaves.
                throw ex;
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionTempClose(tempCn);
            }
        } // EventCenterPopulateSqlite()


        /// <summary>
        /// Creates four temp tables in one batch, with indexes on the id or code columns used by
        /// the later joins and IN lookups. NotificationTypes.NotificationTypeCode is COLLATE NOCASE
        /// and is the left operand of the type join, so codes match regardless of letter case, such
        /// as "alarm" against "ALARM".
        /// </summary>
        private void EventCenterCreateTempTablesSqlite(
            SQLiteCommand command)
        {
            command.CommandText = "Create temp table AccessibleCameras(CameraId integer); "
                                + " Create Index Acces_Cameras on AccessibleCameras(CameraId);"
                                + "Create temp table NotificationTypes(NotificationTypeCode nvarchar(50) COLLATE NOCASE); "
                                + "Create Index Noti_types on NotificationTypes(NotificationTypeCode); "
                                + "Create temp table FoundNotifications(NotificationHistoryId integer, DeviceId integer); "
                                + "Create temp table AccessibleDevices(DeviceId integer, Title nvarchar(100) COLLATE NOCASE, Address nvarchar(255) COLLATE NOCASE, DeviceType varchar(25) COLLATE NOCASE); "
                                + "Create Index Access_Devices on AccessibleDevices(DeviceId);";
            // The statements have no IF NOT EXISTS, so they rely on a fresh temp connection where
            // none of these tables exist yet.
            command.ExecuteNonQuery();
        } // EventCenterCreateTempTablesSqlite()


        /// <summary>
        /// Fills AccessibleDevices from two sources. Device rows are checked against the
        /// ViewNotifications right. AccessControlPanel rows are checked against
        /// ManageAccessNotifications, and each panel Id is stored in the DeviceId column. The check
        /// runs per row in C#, so its cost grows with the number of devices and panels.
        /// </summary>
        private void EventCenterPopulateAccessibleDevicesSqlite(
            int userId,
            SQLiteCommand command)
        {
            // Get all devices...
            command.CommandText = "Select DeviceId, Title, DeviceAddress, DeviceTypeCode from Device";

            string[] tableMappings = new string[]{
                   "Table", _dataStore.Device.TableName
                };

            // All devices are read into memory first, which frees the shared command for the
            // permission checks and inserts inside the loop.
            DataSet dataSet = SqliteDataSetGet(command, tableMappings);

            // Check each one against UserCanViewNotifications() and, if true, insert device's id into AccessibleDevices temp table...
            int deviceId;

            // The literal table name resolves only while the mapped _dataStore.Device.TableName is
            // "Device".
            foreach (DataRow row in dataSet.Tables["Device"].Rows)
            {
                deviceId = Convert.ToInt32(row["DeviceId"]);

                // A null camera argument asks about the device itself. The shared command is
                // handed to the check, so the insert below sets its own text and parameters rather
                // than relying on what the command held before the call.
                if (UserCanViewNotifications(userId, null, deviceId, "ViewNotifications", command))
                {
                    // ACCESS GRANTED, ADD PRODUCT TO THE AccessibleDevices TEMP TABLE...
                    command.CommandText = "Insert Into AccessibleDevices(DeviceId, Title, Address, DeviceType) " +
                                          "Values( @deviceId, @title, @deviceAddress, @deviceTypeCode)";
                    // Clearing first means that neither the previous iteration's values nor any
                    // earlier parameters on the command are sent with this insert.
                    command.Parameters.Clear();

                    command.Parameters.Add(new SQLiteParameter("@deviceId"));
                    command.Parameters["@deviceId"].Value = deviceId;
                    command.Parameters.Add(new SQLiteParameter("@title"));
                    // Title, address and type are copied here so the final select can read them
                    // from AccessibleDevices without joining Device again.
                    command.Parameters["@title"].Value = row["Title"];
                    command.Parameters.Add(new SQLiteParameter("@deviceAddress"));
                    command.Parameters["@deviceAddress"].Value = row["DeviceAddress"];
                    command.Parameters.Add(new SQLiteParameter("@deviceTypeCode"));
                    command.Parameters["@deviceTypeCode"].Value = row["DeviceTypeCode"];

                    command.ExecuteNonQuery();
                }
            }

            // Empties the device rows before the variable is reassigned to the panel query's
            // result.
            dataSet.Clear();

            // Get all ACPs...
            command.CommandText = "Select Id, Title, Type, Address from AccessControlPanel";

            string[] tableMappings2 = new string[]{
                   "Table", _dataStore.AccessControlPanel.TableName
                };

            // Panel columns Id, Title, Address and Type are mapped onto the same four
            // AccessibleDevices columns that device rows use.
            dataSet = SqliteDataSetGet(command, tableMappings2);

            // Check each one against UserCanViewNotifications() and, if true, insert device's id into AccessibleDevices temp table...
            foreach (DataRow row in dataSet.Tables["AccessControlPanel"].Rows)
            {
                deviceId = Convert.ToInt32(row["Id"]);

                // Panels need ManageAccessNotifications rather than ViewNotifications to appear in
                // the Event Center.
                if (UserCanViewNotifications(userId, null, deviceId, "ManageAccessNotifications", command))
                {
                    // ACCESS GRANTED, ADD PRODUCT TO THE AccessibleDevices TEMP TABLE...
                    command.CommandText = "Insert Into AccessibleDevices(DeviceId, Title, Address, DeviceType) " +
                                          "Values( @deviceId, @title, @deviceAddress, @deviceTypeCode)";
                    command.Parameters.Clear();

                    command.Parameters.Add(new SQLiteParameter("@deviceId"));
                    command.Parameters["@deviceId"].Value = deviceId;
                    command.Parameters.Add(new SQLiteParameter("@title"));
                    command.Parameters["@title"].Value = row["Title"];
                    command.Parameters.Add(new SQLiteParameter("@deviceAddress"));
                    command.Parameters["@deviceAddress"].Value = row["Address"];
                    command.Parameters.Add(new SQLiteParameter("@deviceTypeCode"));
                    command.Parameters["@deviceTypeCode"].Value = row["Type"];

                    command.ExecuteNonQuery();
                }
            }
        } // EventCenterPopulateAccessibleDevicesSqlite()


        /// <summary>
        /// A camera id is added to AccessibleCameras only when the user passes the
        /// ViewNotifications check for that camera and its parent device together.
        /// </summary>
        private void EventCenterPopulateAccessibleCamerasSqlite(
            int userId,
            SQLiteCommand command)
        {
            // Get all device cameras...
            command.CommandText = "Select CameraId, DeviceId from Camera";

            string[] tableMappings = new string[]{
                   "Table", _dataStore.Camera.TableName
                };

            DataSet dataSet = SqliteDataSetGet(command, tableMappings);

            // Check each one against UserCanViewNotifications() and, if true, insert camera's id into AccessibleCameras temp table...
            int deviceId;
            int cameraId;

            foreach (DataRow row in dataSet.Tables["Camera"].Rows)
            {
                cameraId = Convert.ToInt32(row["CameraId"]);
                // Convert.ToInt32 throws on a DBNull value, so every Camera row is expected to
                // carry a DeviceId.
                deviceId = Convert.ToInt32(row["DeviceId"]);

                if (UserCanViewNotifications(userId, cameraId, deviceId, "ViewNotifications", command))
                {
                    // ACCESS GRANTED, ADD CAMERA TO THE AccessibleCameras TEMP TABLE...
                    command.CommandText = "Insert Into AccessibleCameras(CameraId) " +
                                          "Values(@cameraId)";

                    command.Parameters.Add(new SQLiteParameter("@cameraId"));
                    command.Parameters["@cameraId"].Value = Convert.ToInt32(row["CameraId"]);

                    command.ExecuteNonQuery();
                }
            }
        } // EventCenterPopulateAccessibleCamerasSqlite()


        /// <summary>
        /// Passes the user id, acknowledged flag, type filter and time range to
        /// SN2_SP_NotificationsSearch and maps its first result table to EventCenter. No temp
        /// tables or per-row checks run in C# on this path.
        /// </summary>
        public DataSet EventCenterPopulateSqlServer(
            int userId,
            bool showAcknowledged,
            string notificationTypeFilter,
            DateTime startTime,
            DateTime endTime)
        {
            DataSet dataSet = null;

            SqlConnection cn = null;

            try
            {
                cn = SqlServerConnectionOpen(ConnectionString);

                // Setup paramters and call stored procedure SN2_SP_NotificationsSearch...
                SqlCommand command = SqlServerCommandCreate(cn, "SN2_SP_NotificationsSearch");

                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, userId);
                // Converted to 1 or 0 to match the Int parameter type.
                SqlServerParameterAdd(command, "@ShowAcknowledged", SqlDbType.Int, showAcknowledged ? 1 : 0);
                // Sent as a parameter value, unlike the SQLite path, which splices the same text
                // into its SQL.
                SqlServerParameterAdd(command, "@NotificationTypeFilter", SqlDbType.NVarChar, notificationTypeFilter);
                SqlServerParameterAdd(command, "@WhenStartTime", SqlDbType.DateTime, startTime);
                SqlServerParameterAdd(command, "@WhenEndTime", SqlDbType.DateTime, endTime);

                // Call stored procedure to perform the data query...
                string[] tableMappings = new string[]{
                   "Table", _dataStore.EventCenter.TableName
                };
                dataSet = SqlServerDataSetGet(command, tableMappings);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SqlServerConnectionClose(cn);
            }

            // The DataSet holds its rows in memory, so it remains usable after finally has closed
            // the connection.
            return dataSet;
        } // EventCenterPopulateSqlServer()


        public DataSet EventCenterPopulateRemote(int userId, bool showAcknowledged, string notificationTypeFilter, DateTime startTime, DateTime endTime)
        {
            // The service receives the same five inputs and returns the DataSet as is; the merge
            // happens in the dispatcher.
            return _clientWebService.NotifierPopulate(userId, showAcknowledged, notificationTypeFilter, startTime, endTime);
        } // EventCenterPopulateRemote()

        #endregion

        #endregion

        #region Groups and Users methods...
        //
        // GroupsAndUsers methods...
        //

        public byte[] GroupsAndUsersPopulate()
        {
            // Loads users, groups, rights and memberships from the chosen backend and merges them
            // into _dataStore when anything came back. The same data is then returned as encrypted
            // data contract XML. The SQL Server branch uses a plain Merge while the other two use
            // MergeUsingIgnoreSchema.
            DataSet userData = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    userData = GroupsAndUsersPopulateSqlite();
                    if (userData != null)
                        MergeUsingIgnoreSchema(userData);
                    break;

                case DatabaseType.SqlServer:
                    userData = GroupsAndUsersPopulateSqlServer();
                    if (userData != null)
                        _dataStore.Merge(userData);
                    break;

                case DatabaseType.Remote:
                    userData = GroupsAndUsersPopulateRemote();
                    if (userData != null)
                        MergeUsingIgnoreSchema(userData);
                    break;
            }
            // The encrypted output reflects only this call's DataSet, not the whole store.
            return Encrypter.Encrypt(GetDataContractXml(userData));
        } // GroupsAndUsersPopulate()


        private DataSet GroupsAndUsersPopulateSqlite()
        {
            DataSet dataSet = null;

            SQLiteCommand command = null;
            SQLiteConnection cn = null;
            try
            {
                cn = SqliteConnectionOpen();
                command = SqliteCommandCreate(cn);

                // Seven statements run in one batch, and their result sets are named Table, Table1
                // through Table6 in order. The mapping below depends on that order; for example,
                // the fourth select, UserGroup, becomes Table3. Only users whose SystemAccount is
                // 0 are kept, and users and groups are each sorted by name.
                command.CommandText = "Select * from User WHERE SystemAccount = 0 order By UserName ASC; "
                                    + "Select* from UserRightDirectory; "
                                    + "SELECT * FROM UserRightPermission; "
                                    + "SELECT * FROM UserGroup ORDER BY Name ASC; "
                                    + "SELECT * FROM UserGroupMember; "
                                    + "SELECT * FROM UserGroupRightDirectory; "
                                    + "SELECT * FROM UserGroupRightPermission";

                string[] tableMappings = new string[] {
                        "Table", _dataStore.User.TableName,
                        "Table1", _dataStore.UserRightDirectory.TableName,
                        "Table2", _dataStore.UserRightPermission.TableName,
                        "Table3", _dataStore.UserGroup.TableName,
                        "Table4", _dataStore.UserGroupMember.TableName,
                        "Table5", _dataStore.UserGroupRightDirectory.TableName,
                        "Table6", _dataStore.UserGroupRightPermission.TableName
                   };

                dataSet = SqliteDataSetGet(command, tableMappings);
            }
            finally
            {
                SqliteConnectionClose(cn);
                SqliteCommandDispose(command);
            }
            return dataSet;

        } // GroupsAndUsersPopulateSqlite()


        private DataSet GroupsAndUsersPopulateSqlServer()
        {
            DataSet dataSet = null;

            SqlConnection cn = null;

            try
            {
                cn = SqlServerConnectionOpen(ConnectionString);

                // The single procedure is read through the same seven-entry mapping as the SQLite
                // batch, so its result sets must come back in that same order.
                SqlCommand command = SqlServerCommandCreate(cn, "SN2_SP_User_SelectUsersAndGroups");

                string[] tableMappings = new string[] {
                        "Table", _dataStore.User.TableName,
                        "Table1", _dataStore.UserRightDirectory.TableName,
                        "Table2", _dataStore.UserRightPermission.TableName,
                        "Table3", _dataStore.UserGroup.TableName,
                        "Table4", _dataStore.UserGroupMember.TableName,
                        "Table5", _dataStore.UserGroupRightDirectory.TableName,
                        "Table6", _dataStore.UserGroupRightPermission.TableName
                   };

                dataSet = SqlServerDataSetGet(command, tableMappings);

            }
            finally
            {
                SqlServerConnectionClose(cn);
            }
            return dataSet;
        } // GroupsAndUsersPopulateSqlServer()


        private DataSet GroupsAndUsersPopulateRemote()
        {
            // Returns the service's DataSet directly; merging and encryption happen in the
            // dispatcher.
            return _clientWebService.GroupsAndUsersPopulate();
        } // GroupsAndUsersPopulateRemote()


        public int GroupAdd(DataStore.UserGroupRow groupRow)
        {
            // Returns the new group's id, or 0 if DatabaseType matched no case. A duplicate name
            // surfaces as an exception from the chosen backend, and then LastActivityUpdateGroup
            // does not run.
            int groupId = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    groupId = GroupAddSqlite(groupRow);
                    break;

                case DatabaseType.SqlServer:
                    groupId = GroupAddSqlServer(groupRow);
                    break;

                case DatabaseType.Remote:
                    groupId = GroupAddRemote(groupRow);
                    break;
            }
            LastActivityUpdateGroup();
            return groupId;
        } // GroupAdd()


        private int GroupAddSqlite(DataStore.UserGroupRow groupRow)
        {
            int groupId = 0;

            SQLiteConnection cn = null;
            SQLiteCommand command = null;
            try
            {
                cn = SqliteConnectionOpen();
                command = SqliteCommandCreate(cn);

                // Check if group name already exists...
                command.CommandText = "SELECT * FROM UserGroup WHERE Name = @GroupName";

                command.Parameters.Add(new SQLiteParameter("@GroupName"));
                command.Parameters["@GroupName"].Value = groupRow.Name;

                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches, so any non-null result means a group with this name already exists.
                object result = command.ExecuteScalar();

                if (result != null)
                {
                    groupId = -2;
                    // Throwing here stops the add before any insert, so a duplicate name leaves
                    // UserGroup unchanged.
                    throw new Exception("Group name already exists.");
                }

                // Add the new group...
                command.CommandText = "INSERT INTO  UserGroup"
                                    + "(Name, ConnectionPriority, _RlmUserName, _Active, _RlmDateTime"
                                    + ") VALUES (@GroupName, @ConnectionPriority, @RlmUserName, "
                                    + "@Active, DATETIME('now', 'localtime')); "
                                    + "SELECT last_insert_rowid() AS [GroupId]";

                // The insert and SELECT last_insert_rowid() run as one batch on the same
                // connection, so the scalar is the rowid of the group just inserted; SQLite stamps
                // _RlmDateTime with local time. The list is cleared first so the insert starts
                // from empty parameters.
                command.Parameters.Clear();
                command.Parameters.Add(new SQLiteParameter("@GroupName"));
                command.Parameters["@GroupName"].Value = groupRow.Name;
                command.Parameters.Add(new SQLiteParameter("@ConnectionPriority"));
                // New groups are stored with a NULL ConnectionPriority.
                command.Parameters["@ConnectionPriority"].Value = DBNull.Value;
                command.Parameters.Add(new SQLiteParameter("@Active"));
                command.Parameters["@Active"].Value = 1; // Active.Yes
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = groupRow._RlmUserName;

                result = command.ExecuteScalar();

                if (result != null)
                {
                    // Convert.ToInt32 narrows SQLite's 64-bit rowid to an int and throws
                    // OverflowException for a value above int.MaxValue.
                    groupId = Convert.ToInt32(result);
                }
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(cn);
            }
            return groupId;
        } // GroupAddSqlite()


        private int GroupAddSqlServer(DataStore.UserGroupRow groupRow)
        {
            SqlConnection cn = null;

            try
            {
                cn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(cn, "SN2_SP_User_AddUserGroup");
                SqlServerParameterAdd(command, "@GroupName", SqlDbType.NVarChar, 50, groupRow.Name);
                SqlServerParameterAdd(command, "@ConnectionPriority", SqlDbType.Int, DBNull.Value);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, groupRow._RlmUserName);
                SqlServerParameterAdd(command, "@Active", SqlDbType.TinyInt, 1); // Active.Yes
                // @GroupId goes in as -1 and is read back after execution. A value of -2 is
                // treated as a duplicate name, and any other value is returned as the new id.
                SqlServerParameterAdd(command, "@GroupId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                command.ExecuteNonQuery();

                // The unboxing cast requires the procedure to leave an int in the parameter; a
                // DBNull output would throw InvalidCastException.
                int groupId = (int)command.Parameters["@GroupId"].Value;

                if (groupId == -2)
                    throw new Exception("Group name not unique");

                return groupId;
            }
            finally
            {
                SqlServerConnectionClose(cn);
            }
        } // GroupAddSqlServer()


        private int GroupAddRemote(DataStore.UserGroupRow groupRow)
        {
            // Clone copies the UserGroup schema but none of its rows, giving a table that belongs
            // to no DataSet and can be added to the new one below.
            DataStore.UserGroupDataTable groupTable = _dataStore.UserGroup.Clone() as DataStore.UserGroupDataTable;
            DataStore.UserGroupRow aGroupRow = groupTable.NewUserGroupRow();
            // Values are copied through ItemArray rather than moving the row, because a row that
            // already belongs to a table cannot be added to another.
            aGroupRow.ItemArray = groupRow.ItemArray;
            groupTable.Rows.Add(aGroupRow);

            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(groupTable);

            // The service receives a one-table DataSet holding only the new group. It returns the
            // new id, or -2 for a duplicate name, which raises the same exception message as the
            // SQL Server path.
            int result = _clientWebService.GroupAdd(dataSet);

            if (result == -2)
                throw new Exception("Group name not unique");

            return result;
        } // GroupAddRemote()


        public void GroupUpdate(DataSet dataSet)
        {
            // Applies the group changes in dataSet through the chosen backend, then records group
            // activity; an exception from the backend skips the activity update.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    GroupUpdateSqlite(dataSet);
                    break;

                case DatabaseType.SqlServer:
                    GroupUpdateSqlServer(dataSet);
                    break;

                case DatabaseType.Remote:
                    GroupUpdateRemote(dataSet);
                    break;
            }
            LastActivityUpdateGroup();
        } // GroupUpdate()


        #endregion
    }
} 
