/*
 * Stores and reads scheduled tasks and two XML settings documents in whichever backend
 * DatabaseType selects: a local SQLite database through inline SQL, SQL Server through stored
 * procedures, or a remote web service client. Each public method switches on DatabaseType and
 * hands off to a private method for that backend, and a value outside the three cases either does
 * nothing or returns null. Each SQLite and SQL Server method opens its own connection and closes
 * it in finally, so no connection is held between calls. Tasks travel as typed
 * DataStore.ScheduledTaskRow objects, and a task fetched by id is also merged into the shared
 * _dataStore. Both settings documents live in the ServerState table, one under
 * CustomNotificationSettingsKey and one under ServerSettingsKey, and each settings update ends by
 * calling LastActivityUpdateSettings.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Xml;

namespace FenvoBex.TruNav.Common
{
    //Schedule Task
    public partial class DataAdapter
    {
        #region Scheduled Task

        /// <summary>
        /// Inserts a task through SN2_SP_Scheduler_CreateSchedule and returns the new id, which is
        /// also written back into row.ScheduledTaskId. The status is sent as Pending whatever the
        /// row holds, MachineId is sent as Guid.Empty and Active as 1, and the row's own id is not
        /// sent as input.
        /// </summary>
        private int ScheduledTaskAddSqlServer(DataStore.ScheduledTaskRow row)
        {
            // Declared outside the try so the finally block can reach it; it is still null there
            // if opening threw.
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Scheduler_CreateSchedule");
                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, row.UserId);

                SqlServerParameterAdd(command, "@ScheduledTaskStatus", SqlDbType.NVarChar, ScheduledTaskStatusEnum.Pending.ToString());

                SqlServerParameterAdd(command, "@StatusMessage", SqlDbType.NVarChar, row.StatusMessage);

                SqlServerParameterAdd(command, "@ScheduledTaskType", SqlDbType.VarChar, row.ScheduledTaskTypeCode.ToString());
                SqlServerParameterAdd(command, "@ScheduledTime", SqlDbType.DateTime, row.ScheduledTime);
                SqlServerParameterAdd(command, "@ParametersXml", SqlDbType.Xml, row.ParametersXml);
                SqlServerParameterAdd(command, "@MachineId", SqlDbType.UniqueIdentifier, Guid.Empty);
                SqlServerParameterAdd(command, "@MachineName", SqlDbType.VarChar, row.MachineName);
                SqlServerParameterAdd(command, "@RemoveTaskOnCompleted", SqlDbType.TinyInt, row.RemoveTaskOnCompleted);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._rlmUserName);
                SqlServerParameterAdd(command, "@Active", SqlDbType.Bit, (1));

                // @ScheduleId is InputOutput and seeded with -1; it carries back the id the
                // procedure assigns, which the read after ExecuteNonQuery depends on.
                SqlServerParameterAdd(command, "@ScheduleId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                command.ExecuteNonQuery();
                // The cast to int needs the procedure to leave an integer in the parameter.
                // Storing the id on the row makes the caller's copy match the database.
                row.ScheduledTaskId = (int) command.Parameters["@ScheduleId"].Value;
                return row.ScheduledTaskId;
            }
            finally
            {
                // Runs on success and on failure, so the connection is released even when the
                // procedure throws.
                SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Sends the task to the web service and stores the returned id in the row. A DataRow can
        /// belong to only one table, and this one belongs to _dataStore, so its values are copied
        /// into a new row of a Clone of the ScheduledTask table, which copies the schema but no
        /// rows.
        /// </summary>
        private int ScheduledTaskAddRemote(DataStore.ScheduledTaskRow row)
        {
            var table = _dataStore.ScheduledTask.Clone() as DataStore.ScheduledTaskDataTable;
            var newRow = table.NewScheduledTaskRow();
            // ItemArray copies every column value in order, which lines up because the clone has
            // exactly the columns of the source table.
            newRow.ItemArray = row.ItemArray;
            table.Rows.Add(newRow);

            // The service takes a DataSet, so the single-row table is wrapped in a new one.
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);

            row.ScheduledTaskId = _clientWebService.ScheduledTaskAdd(dataSet);

            return row.ScheduledTaskId;
        }

        /// <summary>
        /// Writes the editable fields of an existing task back to the selected backend, using
        /// row.ScheduledTaskId to pick the task. A DatabaseType outside the three cases does
        /// nothing.
        /// </summary>
        public void ScheduledTaskUpdate(DataStore.ScheduledTaskRow row)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ScheduledTaskUpdateSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    ScheduledTaskUpdateSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    ScheduledTaskUpdateRemote(row);
                    break;
            }
        }


        /// <summary>
        /// Updates the task by ScheduledTaskId with inline SQL. If no row has that id, nothing
        /// changes and this code raises nothing. _RlmDateTime is set by SQLite from the local
        /// clock, not taken from the row.
        /// </summary>
        private void ScheduledTaskUpdateSqlite(DataStore.ScheduledTaskRow row)
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;
            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                cmd.CommandText =
                @"UPDATE ScheduledTask
                    SET
                    ScheduledTime = @ScheduledTime, ScheduledTaskStatusCode = @ScheduledTaskStatus, FailureReason = @FailureReason,
                    StatusMessage = @StatusMessage, StartTime = @StartTime, EndTime = @EndTime, RemoveTaskOnCompleted = @RemoveTaskOnCompleted,
                    ParametersXml = @ParametersXml, _RlmUserName= @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') 
                    WHERE ScheduledTaskId = @ScheduleId";

                cmd.Parameters.Add(new SQLiteParameter("@ScheduledTime"));
                cmd.Parameters["@ScheduledTime"].Value = row.ScheduledTime;

                cmd.Parameters.Add(new SQLiteParameter("@ScheduledTaskStatus"));
                cmd.Parameters["@ScheduledTaskStatus"].Value = row.ScheduledTaskStatusCode.ToString();

                cmd.Parameters.Add(new SQLiteParameter("@FailureReason"));
                // A typed row's getter throws when its column is null, so each nullable field is
                // checked with its Is...Null method first and sent as DBNull when empty.
                cmd.Parameters["@FailureReason"].Value = !row.IsFailureReasonNull() ? row.FailureReason : (object)Convert.DBNull;

                cmd.Parameters.Add(new SQLiteParameter("@StatusMessage"));
                // StatusMessage is read without a null check, so this path needs the column to
                // hold a value.
                cmd.Parameters["@StatusMessage"].Value = row.StatusMessage;

                cmd.Parameters.Add(new SQLiteParameter("@StartTime"));
                cmd.Parameters["@StartTime"].Value = !row.IsStartTimeNull() ? row.StartTime : (object)Convert.DBNull;

                cmd.Parameters.Add(new SQLiteParameter("@EndTime"));
                cmd.Parameters["@EndTime"].Value = !row.IsEndTimeNull() ? row.EndTime : (object)Convert.DBNull;

                cmd.Parameters.Add(new SQLiteParameter("@RemoveTaskOnCompleted"));
                cmd.Parameters["@RemoveTaskOnCompleted"].Value = row.RemoveTaskOnCompleted;

                // The parameter XML is stored as given; a null value is stored as NULL.
                cmd.Parameters.Add(new SQLiteParameter("@ParametersXml"));
                cmd.Parameters["@ParametersXml"].Value = !row.IsParametersXmlNull() ? row.ParametersXml : (object)Convert.DBNull;

                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._rlmUserName;

                cmd.Parameters.Add(new SQLiteParameter("@ScheduleId"));
                // The id only selects the row in the WHERE clause and is never changed by this
                // statement.
                cmd.Parameters["@ScheduleId"].Value = row.ScheduledTaskId;

                cmd.ExecuteNonQuery();

            }
            finally
            {
                // The command is disposed before its connection is closed, and both run whether
                // the update succeeded or threw.
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Sends the same fields through SN2_SP_Scheduler_UpdateSchedule. Start time, end time and
        /// ParametersXml are turned into DBNull here when the typed row reports them null, because
        /// their getters would throw otherwise.
        /// </summary>
        private void ScheduledTaskUpdateSqlServer(DataStore.ScheduledTaskRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Scheduler_UpdateSchedule");

                // Unlike in the insert, @ScheduleId is a plain input that picks the task to
                // change.
                SqlServerParameterAdd(command, "@ScheduleId", SqlDbType.Int, row.ScheduledTaskId);
                SqlServerParameterAdd(command, "@ScheduledTaskStatus", SqlDbType.NVarChar, row.ScheduledTaskStatusCode.ToString());
                SqlServerParameterAdd(command, "@ScheduledTime", SqlDbType.DateTime, row.ScheduledTime);
                SqlServerParameterAddNullable(command, "@FailureReason", SqlDbType.NVarChar, row.FailureReason);
                SqlServerParameterAddNullable(command, "@StatusMessage", SqlDbType.NVarChar, row.StatusMessage);
                SqlServerParameterAddNullable(command, "@StartTime", SqlDbType.DateTime, !row.IsStartTimeNull() ? row.StartTime : (object)Convert.DBNull);
                SqlServerParameterAddNullable(command, "@EndTime", SqlDbType.DateTime, !row.IsEndTimeNull() ? row.EndTime : (object)Convert.DBNull);
                SqlServerParameterAddNullable(command, "@ParametersXml", SqlDbType.Xml, !row.IsParametersXmlNull() ? row.ParametersXml : (object)Convert.DBNull);
                SqlServerParameterAdd(command, "@RemoveTaskOnCompleted", SqlDbType.TinyInt, row.RemoveTaskOnCompleted);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._rlmUserName);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }
        /// <summary>
        /// Uses the same copy into a cloned table as ScheduledTaskAddRemote, but nothing comes
        /// back, so the caller's row is left unchanged.
        /// </summary>
        private void ScheduledTaskUpdateRemote(DataStore.ScheduledTaskRow row)
        {
            var table = _dataStore.ScheduledTask.Clone() as DataStore.ScheduledTaskDataTable;
            var newRow = table.NewScheduledTaskRow();
            newRow.ItemArray = row.ItemArray;
            table.Rows.Add(newRow);

            var dataSet = new DataSet();
            dataSet.Tables.Add(table);

            _clientWebService.ScheduledTaskUpdate(dataSet);
        }

        /// <summary>
        /// Changes only the status, both messages and the start and end times of task id, so no
        /// loaded row is needed. The SQLite statement leaves ScheduledTime, ParametersXml and the
        /// user name column as they are stored.
        /// </summary>
        public void ScheduledTaskUpdateStatus(int id, ScheduledTaskStatusEnum status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ScheduledTaskUpdateStatusSqlite(id, status, statusMessage, failureReason, startTime, endTime);
                    break;

                case DatabaseType.SqlServer:
                    ScheduledTaskUpdateStatusSqlServer(id, status, statusMessage, failureReason, startTime, endTime);
                    break;

                case DatabaseType.Remote:
                    ScheduledTaskUpdateStatusRemote(id, status, statusMessage, failureReason, startTime, endTime);
                    break;
            }
        }

        /// <summary>
        /// The values are bound as given. startTime and endTime are written even when they equal
        /// DateTime.MinValue, which the SQL Server path sends as DBNull instead.
        /// </summary>
        private void ScheduledTaskUpdateStatusSqlite(int id, ScheduledTaskStatusEnum status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                cmd.CommandText =
                    @"UPDATE ScheduledTask
                    SET
                    ScheduledTaskStatusCode = @ScheduledTaskStatus, FailureReason = @FailureReason,
                    StatusMessage = @StatusMessage, StartTime = @StartTime, EndTime = @EndTime, _RlmDateTime = DATETIME('now', 'localtime') 
                    WHERE ScheduledTaskId = @ScheduleId";


                cmd.Parameters.Add(new SQLiteParameter("@ScheduledTaskStatus"));
                cmd.Parameters["@ScheduledTaskStatus"].Value = status.ToString();

                cmd.Parameters.Add(new SQLiteParameter("@FailureReason"));
                cmd.Parameters["@FailureReason"].Value = failureReason;

                cmd.Parameters.Add(new SQLiteParameter("@StatusMessage"));
                cmd.Parameters["@StatusMessage"].Value = statusMessage;

                cmd.Parameters.Add(new SQLiteParameter("@StartTime"));
                cmd.Parameters["@StartTime"].Value = startTime;

                cmd.Parameters.Add(new SQLiteParameter("@EndTime"));
                cmd.Parameters["@EndTime"].Value = endTime;

                cmd.Parameters.Add(new SQLiteParameter("@ScheduleId"));
                cmd.Parameters["@ScheduleId"].Value = id;

                cmd.ExecuteNonQuery();

            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        private void ScheduledTaskUpdateStatusSqlServer(int id, ScheduledTaskStatusEnum status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Scheduler_UpdateStatus");

                SqlServerParameterAdd(command, "@ScheduleId", SqlDbType.Int, id);
                SqlServerParameterAdd(command, "@ScheduledTaskStatus", SqlDbType.NVarChar, status.ToString());
                SqlServerParameterAddNullable(command, "@FailureReason", SqlDbType.NVarChar, failureReason);
                SqlServerParameterAddNullable(command, "@StatusMessage", SqlDbType.NVarChar, statusMessage);
                // DateTime.MinValue is sent as DBNull, so a caller that passes MinValue for
                // endTime, such as for an unfinished task, does not have year 0001 stored.
                SqlServerParameterAddNullable(command, "@StartTime", SqlDbType.DateTime, startTime != DateTime.MinValue ? startTime : (object)Convert.DBNull);
                SqlServerParameterAddNullable(command, "@EndTime", SqlDbType.DateTime, endTime != DateTime.MinValue ? endTime : (object)Convert.DBNull);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void ScheduledTaskUpdateStatusRemote(int id, ScheduledTaskStatusEnum status, string statusMessage, string failureReason, DateTime startTime, DateTime endTime)
        {
            // Forwards all six values unchanged to the web service client.
            _clientWebService.ScheduledTaskUpdateStatus(id, status, statusMessage, failureReason, startTime, endTime);
        }

        /// <summary>
        /// Removes a task by id from the selected backend. Any other DatabaseType does nothing.
        /// </summary>
        public void ScheduledTaskDelete(int taskId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ScheduledTaskDeleteSqlite(taskId);
                    break;

                case DatabaseType.SqlServer:
                    ScheduledTaskDeleteSqlServer(taskId);
                    break;

                case DatabaseType.Remote:
                    ScheduledTaskDeleteRemote(taskId);
                    break;
            }
        }

        private void ScheduledTaskDeleteSqlite(int taskId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                // This is a hard delete whatever the row's _Active value. An unknown id deletes
                // nothing and raises nothing here.
                cmd.CommandText = "DELETE from ScheduledTask WHERE ScheduledTaskId = @ScheduleId;";


                cmd.Parameters.Add(new SQLiteParameter("@ScheduleId"));
                cmd.Parameters["@ScheduleId"].Value = taskId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        private void ScheduledTaskDeleteSqlServer(int taskId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                // The SQL Server path passes only the id to the purge procedure.
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Scheduler_PurgeScheduledTask");
                SqlServerParameterAdd(command, "@ScheduleId", SqlDbType.Int, taskId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void ScheduledTaskDeleteRemote(int taskId)
        {
            _clientWebService.ScheduledTaskDelete(taskId);
        }

        /// <summary>
        /// Loads one task and returns its DataSet, and also merges it into the shared _dataStore so
        /// the cached ScheduledTask table holds the fetched row. SQL Server results are merged with
        /// _dataStore.Merge, while SQLite and remote results go through MergeUsingIgnoreSchema. A
        /// null result skips the merge, and an unknown DatabaseType returns null.
        /// </summary>
        public DataSet ScheduledTaskById(int taskId)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = ScheduledTaskByIdSqlite(taskId);
                    if (ds != null)
                    {
                        MergeUsingIgnoreSchema(ds);
                    }
                    break;

                case DatabaseType.SqlServer:
                    ds = ScheduledTaskByIdSqlServer(taskId);
                    if (ds != null)
                    {
                        _dataStore.Merge(ds);
                    }
                    break;

                case DatabaseType.Remote:
                    ds = ScheduledTaskByIdRemote(taskId);
                    if (ds != null)
                    {
                        MergeUsingIgnoreSchema(ds);
                    }
                    break;
            }

            return ds;
        }

        private DataSet ScheduledTaskByIdSqlite(int taskId)
        {
            DataSet ds = null;
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                // Only rows with _Active = 1 match, so an inactive task is not returned by this
                // path.
                cmd.CommandText = "SELECT *	FROM ScheduledTask WHERE ScheduledTaskId = @ScheduleId AND _Active =1";
                cmd.Parameters.Add(new SQLiteParameter("@ScheduleId"));
                cmd.Parameters["@ScheduleId"].Value = taskId;

                // This pair links the default result table name "Table" with the ScheduledTask
                // table's name and is handed to SqliteDataSetGet.
                string[] tableNames = new[] { "Table", _dataStore.ScheduledTask.TableName };
                ds = SqliteDataSetGet(cmd, tableNames);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }

            return ds;
        }

        private DataSet ScheduledTaskByIdSqlServer(int taskId)
        {
            DataSet ds = null;
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Scheduler_GetScheduledTaskByTaskID");

                // A new typed table is built only to read its TableName for the same pairing the
                // SQLite path uses.
                var dataTable = new DataStore.ScheduledTaskDataTable();
                string[] tableNames = new[] { "Table", dataTable.TableName };
                SqlServerParameterAdd(command, "@ScheduleId", SqlDbType.Int, taskId);
                ds = SqlServerDataSetGet(command, tableNames);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }

            return ds;
        }

        private DataSet ScheduledTaskByIdRemote(int taskId)
        {
            // The service returns the DataSet directly; ScheduledTaskById does the merging.
            return _clientWebService.ScheduledTaskById(taskId);
        }
        #endregion
        #region Settings-Custom Notification

        /// <summary>
        /// Get custom notification settings xml data
        /// </summary>
        /// <returns> XmlElement </returns>
        public XmlElement SettingsCustomNotificationGet()
        {
            // Each backend reads the ServerState entry stored under CustomNotificationSettingsKey.
            // An unknown DatabaseType returns null.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return SettingsCustomNotificationGetSqlite();

                case DatabaseType.SqlServer:
                    return SettingsCustomNotificationGetSqlServer();

                case DatabaseType.Remote:
                    return SettingsCustomNotificationGetRemote();

                default:
                    return null;
            }
        }

        /// <summary>
        /// ExecuteScalar returns null when no ServerState row has the key, and that becomes a null
        /// result. Otherwise the stored text is parsed and its root element returned. LoadXml
        /// throws an XmlException if the text is not well-formed XML.
        /// </summary>
        private XmlElement SettingsCustomNotificationGetSqlite()
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                cmd.CommandText = @"SELECT Data FROM ServerState
					WHERE Key = @Key";

                cmd.Parameters.Add(new SQLiteParameter("@Key"));
                cmd.Parameters["@Key"].Value = CustomNotificationSettingsKey;

                var scalar = cmd.ExecuteScalar();
                if (scalar == null)
                {
                    return null;
                }

                string data = Convert.ToString(scalar);
                var document = new XmlDocument();
                document.LoadXml(data);
                return document.DocumentElement;
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Reads the stored XML through the same key with SN2_SP_Settings_GetServerState and
        /// returns the root of a new XmlDocument.
        /// </summary>
        private XmlElement SettingsCustomNotificationGetSqlServer()
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Settings_GetServerState");

                SqlServerParameterAdd(command, "@Key", SqlDbType.VarChar, CustomNotificationSettingsKey);

                // ExecuteXmlReader needs the procedure's result to be XML. document.Load reads the
                // whole stream here, before finally closes the connection the reader depends on.
                XmlReader reader = command.ExecuteXmlReader();
                var document = new XmlDocument();
                document.Load(reader);

                return document.DocumentElement;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private XmlElement SettingsCustomNotificationGetRemote()
        {
            return _clientWebService.SettingsCustomNotificationGet();
        }

        /// <summary>
        /// Update custom notification settings
        /// </summary>
        /// <param name="xmlElement">modified Xml element</param>
        /// <param name="username">name of the user making the change</param>
        public void SettingsCustomNotificationUpdate(XmlElement xmlElement, string username)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    SettingsCustomNotificationUpdateSqlite(xmlElement, username);
                    break;

                case DatabaseType.SqlServer:
                    SettingsCustomNotificationUpdateSqlServer(xmlElement, username);
                    break;

                case DatabaseType.Remote:
                    SettingsCustomNotificationUpdateRemote(xmlElement, username);
                    break;
            }
            // Runs after whichever branch ran, even when DatabaseType matched no case. An
            // exception from a backend skips it.
            LastActivityUpdateSettings();
        }

        /// <summary>
        /// Performs the insert-or-update by hand. One query checks whether the key exists, then the
        /// same command is reused for either an INSERT with a computed id or an UPDATE.
        /// </summary>
        private void SettingsCustomNotificationUpdateSqlite(XmlElement xmlElement, string username)
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                cmd.CommandText = "SELECT * FROM ServerState WHERE Key = @Key";

                cmd.Parameters.Add(new SQLiteParameter("@Key"));
                cmd.Parameters["@Key"].Value = CustomNotificationSettingsKey;

                // The element's full markup, its own tags included, is the text stored in Data.
                string data = xmlElement.OuterXml;

                // With SELECT *, ExecuteScalar returns the first column of the first row, or null
                // when no row has the key; only null versus non-null matters here.
                var result = cmd.ExecuteScalar();
                // The command is reused for the next statement, so its parameters are cleared and
                // each branch adds only the ones its SQL uses.
                cmd.Parameters.Clear();

                if (result == null)
                {
                    int serverStateId = 0;
                    // The new id is one more than the largest existing ServerStateId.
                    cmd.CommandText = "Select Max(ServerStateId) from ServerState";

                    result = cmd.ExecuteScalar();

                    // MAX over an empty table yields NULL, which arrives as DBNull.Value, so
                    // serverStateId stays 0 and the first row gets id 1. If the largest id is 7,
                    // the new row gets 8.
                    if (result != DBNull.Value)
                    {
                        serverStateId = Convert.ToInt32(result);
                    }

                    serverStateId++;

                    // The new row is written as active, with the caller as _RlmUserName and
                    // SQLite's local time as _RlmDateTime.
                    cmd.CommandText = "INSERT INTO ServerState(ServerStateId, Key, Data, _RlmUserName, _Active, _RlmDateTime ) " +
                                      "VALUES (@ServerStateId, @Key, @Data, @RlmUserName, 1, DATETIME('now', 'localtime') )";

                    cmd.Parameters.Add(new SQLiteParameter("@ServerStateId"));
                    cmd.Parameters["@ServerStateId"].Value = serverStateId;

                    cmd.Parameters.Add(new SQLiteParameter("@Key"));
                    cmd.Parameters["@Key"].Value = CustomNotificationSettingsKey;

                    cmd.Parameters.Add(new SQLiteParameter("@Data"));
                    cmd.Parameters["@Data"].Value = data;

                    cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                    cmd.Parameters["@RlmUserName"].Value = username;
                    cmd.ExecuteNonQuery();

                    // Returning here means the UPDATE below runs only when the key already
                    // existed.
                    return;
                }

                // Matches by Key, so every row carrying that key gets the new data and user name.
                cmd.CommandText = "UPDATE ServerState SET Data = @Data, _RlmUserName = @RlmUserName , _RlmDateTime =DATETIME('now', 'localtime') WHERE Key = @Key";

                cmd.Parameters.Add(new SQLiteParameter("@Key"));
                cmd.Parameters["@Key"].Value = CustomNotificationSettingsKey;

                cmd.Parameters.Add(new SQLiteParameter("@Data"));
                cmd.Parameters["@Data"].Value = data;

                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = username;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Passes the element to the procedure as an Xml parameter wrapped in an XmlNodeReader, so
        /// it is read from the node tree and not built into a string here. The procedure receives
        /// the key, the data and the user name.
        /// </summary>
        private void SettingsCustomNotificationUpdateSqlServer(XmlElement xmlElement, string username)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(_connectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Settings_UpdateServerState");

                SqlServerParameterAdd(command, "@Key", SqlDbType.VarChar, CustomNotificationSettingsKey);
                SqlServerParameterAdd(command, "@Data", SqlDbType.Xml, new XmlNodeReader(xmlElement));
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, username);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void SettingsCustomNotificationUpdateRemote(XmlElement xmlDocument, string username)
        {
             // Passes the element and user name unchanged to the web service client.
             _clientWebService.SettingsCustomNotificationUpdate(xmlDocument, username);
        }

        #endregion
        #region Settings-Server

        /// <summary>
        /// Get server settings xml data
        /// </summary>
        /// <returns> XmlElement </returns>
        public XmlElement SettingsServerGet()
        {
            // Does the same lookup as SettingsCustomNotificationGet, but for the ServerSettingsKey
            // entry of ServerState. An unknown DatabaseType returns null.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return SettingsServerGetSqlite();

                case DatabaseType.SqlServer:
                    return SettingsServerGetSqlServer();

                case DatabaseType.Remote:
                    return SettingsServerGetRemote();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Matches the custom-notification SQLite read except for the key: it returns null when no
        /// row matches and otherwise the parsed root element.
        /// </summary>
        private XmlElement SettingsServerGetSqlite()
        {
            SQLiteConnection connection = null;
            SQLiteCommand cmd = null;

            try
            {
                connection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(connection);

                cmd.CommandText = @"SELECT Data FROM ServerState
					WHERE Key = @Key";

                cmd.Parameters.Add(new SQLiteParameter("@Key"));
                cmd.Parameters["@Key"].Value = ServerSettingsKey;

                var scalar = cmd.ExecuteScalar();
                if (scalar == null)
                {
                    return null;
                }

                string data = Convert.ToString(scalar);
                var document = new XmlDocument();
                document.LoadXml(data);
                return document.DocumentElement;
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Uses the same procedure as the custom-notification read, called with ServerSettingsKey.
        /// The document is loaded before finally closes the connection.
        /// </summary>
        private XmlElement SettingsServerGetSqlServer()
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Settings_GetServerState");

                SqlServerParameterAdd(command, "@Key", SqlDbType.VarChar, ServerSettingsKey);

                XmlReader reader = command.ExecuteXmlReader();
                var document = new XmlDocument();
                document.Load(reader);

                return document.DocumentElement;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private XmlElement SettingsServerGetRemote()
        {
            // Delegates to the web service client, which returns the element directly.
            return _clientWebService.SettingsServerGet();
        }

        /// <summary>
        /// Update server settings.
        /// </summary>
        /// <param name="xmlElement">modified xml element</param>
        /// <param name="username">name of the user making the change</param>
        public void SettingsServerUpdate(XmlElement xmlElement, string username)
        {
            // Dispatches to the writer for the selected backend, then calls
            // LastActivityUpdateSettings unless that writer threw. An unknown DatabaseType only
            // reaches that call.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    SettingsServerUpdateSqlite(xmlElement, username);
                    break;

                case DatabaseType.SqlServer:
                    SettingsServerUpdateSqlServer(xmlElement, username);
                    break;

                case DatabaseType.Remote:
                    SettingsServerUpdateRemote(xmlElement, username);
                    break;
            }
            LastActivityUpdateSettings();
        }

        #endregion
    }
}
