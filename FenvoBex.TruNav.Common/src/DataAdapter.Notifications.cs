/*
 * Records notifications, purges old notification history, checks whether a user may view a
 * device's or camera's notifications, and stores PTZ sequences, for whichever backend the adapter
 * is set to. Each public method switches on DatabaseType and passes the row or id to a matching
 * helper. SQLite helpers run inline SQL, SQL Server helpers call stored procedures, and PTZ
 * sequence helpers can also call a remote web-service client. New ids come back to the caller
 * through the row or the return value, and the public write methods then refresh a last-activity
 * stamp. The permission helpers all share one SQLiteCommand from their caller and rewrite its
 * CommandText before each query, so they must run one after another on that command.
 */
namespace FenvoBex.TruNav.Common
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.Data.SQLite;
    using System.Data.SqlClient;
    using System.Management;
    using Microsoft.Win32;
    using System.ServiceProcess;
    using System.Data.Common;
using System.Resources;

    #endregion

    public partial class DataAdapter
    {
        #region Notifications

        #region Notification Add Methods

        /// <summary>
        /// Populates the notification table
        /// </summary>
        /// <param name="row">Row of notification data</param>
        private void NotificationAddSqlite(DataStore.NotificationHistoryRow row)
        {
            // Declared outside the try so the finally block can reach them; they stay null if
            // opening the connection or creating the command throws first.
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                // Runs two statements in one batch. The INSERT sets the audit columns itself:
                // _Active is 1, the user name is 'Service', and the time is local now. The
                // trailing SELECT returns the rowid SQLite just assigned, and ExecuteScalar picks
                // that up as the result.
                command.CommandText = "INSERT INTO NotificationHistory(DeviceId, CameraId, IsDeviceNotification, NotificationTypeCode, StartDateTime, " +
                    "IsAcknowledged, AcknowledgedBy, PortInputs, PortOutputs, Message, _Active, _RlmUserName, _RlmDateTime) " +
                    "VALUES(@DeviceId, @CameraId, @IsDeviceNotification, @NotificationTypeCode, @StartDateTime, @IsAcknowledged," +
                    "@AcknowledgedBy, @PortInputs, @PortOutputs, @Message, 1,'Service', DATETIME('now', 'localtime')); " +
                    "SELECT last_insert_rowid() AS [NotificationHistoryId]";

                command.Parameters.Add(new SQLiteParameter("@DeviceId"));
                command.Parameters["@DeviceId"].Value = row.DeviceId;

                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                // Nullable columns go through the typed row's null checks first, because reading
                // the property of a null column on a typed DataSet row throws. An unset value is
                // therefore sent as DBNull instead.
                command.Parameters["@CameraId"].Value = row.IsCameraIdNull() ? DBNull.Value : (object)row.CameraId;

                command.Parameters.Add(new SQLiteParameter("@IsDeviceNotification"));
                command.Parameters["@IsDeviceNotification"].Value = row.IsDeviceNotification;

                command.Parameters.Add(new SQLiteParameter("@NotificationTypeCode"));
                command.Parameters["@NotificationTypeCode"].Value = row.NotificationTypeCode;

                command.Parameters.Add(new SQLiteParameter("@StartDateTime"));
                command.Parameters["@StartDateTime"].Value = row.StartDateTime;

                command.Parameters.Add(new SQLiteParameter("@IsAcknowledged"));
                command.Parameters["@IsAcknowledged"].Value = row.IsAcknowledged;

                command.Parameters.Add(new SQLiteParameter("@AcknowledgedBy"));
                command.Parameters["@AcknowledgedBy"].Value = row.IsAcknowledgedByNull() ? DBNull.Value : (object)row.AcknowledgedBy;

                command.Parameters.Add(new SQLiteParameter("@PortInputs"));
                command.Parameters["@PortInputs"].Value = row.IsPortInputsNull() ? DBNull.Value : (object)row.PortInputs;

                command.Parameters.Add(new SQLiteParameter("@PortOutputs"));
                command.Parameters["@PortOutputs"].Value = row.IsPortOutputsNull() ? DBNull.Value : (object)row.PortOutputs;

                command.Parameters.Add(new SQLiteParameter("@Message"));
                command.Parameters["@Message"].Value = row.IsMessageNull() ? DBNull.Value : (object)row.Message;

                // ExecuteScalar returns the rowid from the trailing SELECT, not a count of
                // affected rows.
                object result = command.ExecuteScalar();
                if (result != null)
                {
                    // The new id is written back into the caller's row so the in-memory row
                    // matches the stored record. If no value comes back, the row keeps whatever id
                    // it had before.
                    row.NotificationHistoryId = Convert.ToInt32(result);
                }
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Populates the notification table
        /// </summary>
        /// <param name="row">Row of notification data</param>
        private void NotificationAddSql(DataStore.NotificationHistoryRow row)
        {
            SqlConnection sqlConnection = null;

            try
            {
                // The SQL Server path opens its own connection with the adapter's connection
                // string and runs a stored procedure rather than inline SQL.
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);

                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_Service_CreateNotification");

                SqlServerParameterAdd(sqlCommand, "@DeviceId", SqlDbType.Int, row.DeviceId);
                // Unlike the SQLite path, a CameraId of -1 is sent as NULL here as well. Both an
                // unset camera and -1 therefore reach the procedure as no camera.
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int,(row.IsCameraIdNull()||row.CameraId ==-1) ?  DBNull.Value : (object)row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@IsDeviceNotification", SqlDbType.TinyInt, row.IsDeviceNotification);
                SqlServerParameterAdd(sqlCommand, "@NotificationTypeCode", SqlDbType.VarChar, row.NotificationTypeCode);
                SqlServerParameterAdd(sqlCommand, "@StartDateTime", SqlDbType.DateTime, row.StartDateTime);
                SqlServerParameterAdd(sqlCommand, "@IsAcknowledged", SqlDbType.TinyInt, row.IsAcknowledged);
                SqlServerParameterAdd(sqlCommand, "@AcknowledgedBy", SqlDbType.VarChar, row.IsAcknowledgedByNull() ? DBNull.Value : (object)row.AcknowledgedBy);
                SqlServerParameterAdd(sqlCommand, "@PortInputs", SqlDbType.VarChar, row.IsPortInputsNull() ? DBNull.Value : (object)row.PortInputs);
                SqlServerParameterAdd(sqlCommand, "@PortOutputs", SqlDbType.VarChar, row.IsPortOutputsNull() ? DBNull.Value : (object)row.PortOutputs);
                SqlServerParameterAdd(sqlCommand, "@Message", SqlDbType.VarChar, row.IsMessageNull() ? DBNull.Value : (object)row.Message);
                // The id parameter is InputOutput and starts at -1. Whatever value it holds after
                // the procedure runs is taken as the new NotificationHistoryId.
                SqlServerParameterAdd(sqlCommand, "@NotificationHistoryId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                
                sqlCommand.ExecuteNonQuery();
                
                // The cast to int takes the output value as the row's key, so the caller's row
                // reflects the inserted record just as in the SQLite path.
                row.NotificationHistoryId = (int)sqlCommand.Parameters["@NotificationHistoryId"].Value;
       }
            catch (SqlException x)
            {

                x.Message.ToString();
                // A bare throw passes the SqlException on with its original stack trace; the
                // finally block still closes the connection.
                throw;
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        #endregion

      

        #region Notification Purge Methods

        /// <summary>
        /// Purge notification history
        /// </summary>
        /// <param name="daysToRetain">The number of days to retain</param>
        public void NotificationsPurge(int daysToRetain)
        {
            // Picks the purge helper for the configured backend. The Remote case purges nothing in
            // this method.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    NotificationsPurgeSqlite(daysToRetain);
                    break;
                case DatabaseType.SqlServer:
                    NotificationsPurgeSql(daysToRetain);
                    break;
                case DatabaseType.Remote:
                    break;
            }

            // Both activity stamps are refreshed after the switch for every backend, including
            // Remote where no purge ran. An exception from a purge helper skips them.
            LastActivityUpdateNotification();
            LastActivityUpdateNotificationPurge();

        }

        /// <summary>
        /// Purge Notifications for SQLite
        /// </summary>
        /// <param name="daysToRetain">The number of days to retain</param>
        private void NotificationsPurgeSqlite(int daysToRetain)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = connection.CreateCommand();
                // Deletes by the audit timestamp _rlmDateTime, which the insert sets to local
                // time, compared against a cutoff that is also computed from local time.
                command.CommandText = "DELETE from NotificationHistory WHERE _rlmDateTime < @PurgeDate";
                
                // The cutoff is now minus daysToRetain days. For example, 30 keeps the last 30×24
                // hours and deletes anything older, 0 deletes everything stamped before this
                // moment, and a negative value pushes the cutoff into the future.
                var purgeDate = DateTime.Now.AddDays(-daysToRetain);
                command.Parameters.Add(new SQLiteParameter("@PurgeDate"));
                command.Parameters["@PurgeDate"].Value = purgeDate;
                
                // The delete removes every row older than the cutoff in a single statement, with
                // no batching.
                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }
     
        /// <summary>
        /// Purge Notifications for SQL Server
        /// </summary>
        /// <param name="daysToRetain">The number of days to retain</param>
        private void NotificationsPurgeSql(int daysToRetain)
        {
            SqlConnection sqlConnection = null;

            try
            {
                // Uses the same cutoff rule as the SQLite purge and computes it before the
                // connection is opened, so the time spent connecting does not shift it.
                var purgeDate = DateTime.Now.AddDays(-daysToRetain);

                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);
                // The stored procedure does the delete; only the cutoff date is passed to it.
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_Service_PurgeNotificationHistory");
                sqlCommand.CommandTimeout = PurgeTimeoutInSeconds; //allow a longer timeout for this task, as this table gets big
                SqlServerParameterAdd(sqlCommand, "@PurgeDate", SqlDbType.DateTime, purgeDate);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        #endregion




        #endregion

        #region Notifications

        /// <summary>
        /// Returns true at the first grant found, checking in this order: user id 2, camera rights,
        /// device rights, ManageAccessNotifications on the device's AccsessControlPanel node, each
        /// folder up the device's folder chain, server-level rights, and finally each group the
        /// user belongs to. Only the server-level check uses the caller's permission argument; the
        /// others use fixed permission codes. The command must be on an open SQLite connection,
        /// since every query here reuses it.
        /// </summary>
        private bool UserCanViewNotifications(int userId, int? cameraId, int deviceId, string permission, SQLiteCommand command)
        {
            if (userId == 2) // Admin
            {
                return true;
            }

            // Check if User has rights to the camera
            if (UserHasRightsTo(userId, cameraId, "Camera", "ViewNotifications", command))
            {
                return true;
            }

            // Check if User has rights to the device
            if (UserHasRightsTo(userId, deviceId, "Device", "ViewNotifications", command))
            {
                return true;
            }

            // Check if User has rights to the device AccsessControlPanel
            if (UserHasRightsTo(userId, deviceId, "AccsessControlPanel", "ManageAccessNotifications", command))
            {
                return true;
            }

            // The folder walk starts at the device's own folder. A NULL DeviceFolderId leaves this
            // null, so the loop below does not run at all.
            int? deviceFolderId = null;

            // Reuses the shared command and replaces the CommandText left over from the last
            // rights query.
            command.CommandText = "Select DeviceFolderId from Device where DeviceId = @deviceId";
            command.Parameters.Add(new SQLiteParameter("@deviceId"));
            command.Parameters["@deviceId"].Value = deviceId;
            object result = command.ExecuteScalar();
            if (result != DBNull.Value)
            {
                deviceFolderId = Convert.ToInt32(result);
            }
            else
            {
                deviceFolderId = null;
            }

            // Climbs one folder per pass until a grant is found, a folder has no parent, or the
            // cap is reached. For example, with a device in folder 7, whose parent is 4, whose
            // parent is NULL: folder 7 is checked, then 4, then the loop stops.
            for (int i = 0; deviceFolderId.HasValue && i < 10; i++) // maxuim number of nested folders is 10
            {
                // Check if User has rights to the device folder
                if (UserHasRightsTo(userId, deviceFolderId, "DeviceFolder", "ViewNotifications", command))
                {
                    return true;
                }

                // Get Device's parent folder
                command.CommandText = "Select ParentFolderId from DeviceFolder where DeviceFolderId = @folderId";
                command.Parameters.Add(new SQLiteParameter("@folderId"));
                // Binds the folder just checked, so the lookup returns that folder's parent.
                command.Parameters["@folderId"].Value = deviceFolderId;
                result = command.ExecuteScalar();
                if (result != DBNull.Value)
                {
                    // The parent becomes the next folder to check; a NULL parent ends the walk at
                    // the top of the tree.
                    deviceFolderId = Convert.ToInt32(result);
                }
                else
                {
                    deviceFolderId = null;
                }
            }

            // Check if the User has right to the whole server
            // This check must be done after the device, device folder, camera and group(s) checks, in order for the group check to override this global option
            if (UserHasRightsTo(userId, 0, "Server", permission, command)) //0 = ServerID is always 0.
            {
                return true;
            }

            // Check groups permissions
            var groupsUserIsMemberOf = 0;
            // Group membership is read with a cleared parameter list, so only @userId is bound for
            // this query.
            command.CommandText = "Select UserGroupId from UserGroupMember where UserId = @userId ";
            command.Parameters.Clear();
            command.Parameters.Add(new SQLiteParameter("@userId"));
            command.Parameters["@userId"].Value = userId;

            // The result set is paired with the name "Groups", and the loop below reads its rows
            // from the table of that name.
            string[] dataTableName = new string[] { "Table", "Groups" };
            var groups = SqliteDataSetGet(command, dataTableName);

            // Every group is tested even after one has already granted access. The method returns
            // true if at least one group grants, and false if none do or the user is in no group.
            foreach (DataRow group in groups.Tables["Groups"].Rows)
            {
                if (GroupCanViewNotifications(Convert.ToInt32(group["UserGroupId"]), cameraId, deviceId, command))
                {
                    groupsUserIsMemberOf ++;
                }
            }

            if (groupsUserIsMemberOf > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does the same walk as the user check but against group rights: camera, device, up to ten
        /// folder levels, then the server. It has no AccsessControlPanel step, and its server check
        /// always uses ViewNotifications rather than a permission chosen by the caller.
        /// </summary>
        private bool GroupCanViewNotifications(int groupId, int? cameraId, int deviceId, SQLiteCommand command)
        {
            // Check if Group has rights to the camera
            if (GroupHasRightsTo(groupId, cameraId, "Camera", "ViewNotifications", command))
            {
                return true;
            }

            // Check if Group has rights to the device
            if (GroupHasRightsTo(groupId, deviceId, "Device", "ViewNotifications", command))
            {
                return true;
            }

            int? deviceFolderId = null;

            // Looks up the device's folder on the shared command, replacing the previous
            // group-rights query text.
            command.CommandText = "Select DeviceFolderId from Device where DeviceId = @deviceId";
            command.Parameters.Add(new SQLiteParameter("@deviceId"));
            command.Parameters["@deviceId"].Value = deviceId;
            object result = command.ExecuteScalar();
            if (result != DBNull.Value)
            {
                deviceFolderId = Convert.ToInt32(result);
            }
            else
            {
                deviceFolderId = null;
            }

            // Climbs the folder chain exactly as the user check does, stopping at a grant, at a
            // folder with no parent, or after ten levels.
            for (int i = 0; deviceFolderId.HasValue && i < 10; i++)//maxuim number of nested folders is 10
            {
                // Check if Group has rights to the device folder
                if (GroupHasRightsTo(groupId, deviceFolderId, "DeviceFolder", "ViewNotifications", command))
                {
                    return true;
                }

                // Get Device's parent folder
                command.CommandText = "Select ParentFolderId from DeviceFolder where DeviceFolderId = @folderId";
                command.Parameters.Add(new SQLiteParameter("@folderId"));
                // Binds the current folder so the next pass checks its parent.
                command.Parameters["@folderId"].Value = deviceFolderId;
                result = command.ExecuteScalar();
                if (result != DBNull.Value)
                {
                    deviceFolderId = Convert.ToInt32(result);
                }
                else
                {
                    deviceFolderId = null;
                }
            }

            // Check if the Group has right to the whole server
            // This check must be done after the device, device folder, camera checks, in order for the group check to override this global option
            if (GroupHasRightsTo(groupId, 0, "Server", "ViewNotifications", command))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts active directory entries for this group, node type and node id that carry the
        /// given permission with Allowed = 1; a count above zero means granted. A null item id
        /// returns false without running a query, which is how a notification with no camera skips
        /// the camera check.
        /// </summary>
        private bool GroupHasRightsTo(int groupId, int? directoryItemId, string directoryItemType, string permission, SQLiteCommand command)
        {
            // Check if Group has rights to the directory item

            if (!directoryItemId.HasValue)
            {
                return false;
            }

            // Joins each directory entry to its permission rows, so one entry with several
            // matching permission rows still counts as a grant.
            command.CommandText = "Select COUNT(*) from UserGroupRightDirectory urd" +
                "\tinner join UserGroupRightPermission urp on urp.UserGroupRightDirectoryId = urd.UserGroupRightDirectoryId " +
                "where urd.UserGroupId = @groupId and urd.DirectoryNodeTypeCode = @directoryItemType and" +
                "\turd.DirectoryNodeId = @directoryItemId and urd._Active = 1 and urp.PermissionCode = @permission and urp.Allowed = 1";

            // Clears whatever the previous query on the shared command bound before adding these
            // four parameters.
            command.Parameters.Clear();
            command.Parameters.Add(new SQLiteParameter("@groupId"));
            command.Parameters["@groupId"].Value = groupId;

            command.Parameters.Add(new SQLiteParameter("@directoryItemType"));
            command.Parameters["@directoryItemType"].Value = directoryItemType;

            command.Parameters.Add(new SQLiteParameter("@directoryItemId"));
            command.Parameters["@directoryItemId"].Value = directoryItemId;

            command.Parameters.Add(new SQLiteParameter("@permission"));
            command.Parameters["@permission"].Value = permission;

            object count = command.ExecuteScalar();

            // A null scalar is treated as no rights rather than being passed to Convert.
            if (count == null)
            {
                return false;
            }

            return (Convert.ToInt32(count) > 0);
        }

        /// <summary>
        /// Runs the same count query as the group version, but against the per-user right tables.
        /// User id 2 returns true before the null-id test, so it is granted even when no camera or
        /// folder id exists.
        /// </summary>
        private bool UserHasRightsTo(int userId, int? directoryItemId, string directoryItemType, string permission, SQLiteCommand command)
        {
            // Users with admin rights have rights to everything
            if (userId == 2)
            {
                return true;
            }


            // Check if User has rights to the directory item
            if (!directoryItemId.HasValue)
            {
                return false;
            }

            command.CommandText = "Select COUNT(*) from UserRightDirectory urd inner join UserRightPermission urp on urp.UserRightDirectoryId = urd.UserRightDirectoryId " +
                "where urd.UserId = @userId and urd.DirectoryNodeTypeCode = @directoryItemType and urd.DirectoryNodeId = @directoryItemId and " +
                "urd._Active = 1 and urp.PermissionCode = @permission and urp.Allowed = 1";

            // Resets the shared command's parameters so the four below are the only ones bound.
            command.Parameters.Clear();
            command.Parameters.Add(new SQLiteParameter("@userId"));
            command.Parameters["@userId"].Value = userId;

            command.Parameters.Add(new SQLiteParameter("@directoryItemType"));
            command.Parameters["@directoryItemType"].Value = directoryItemType;

            command.Parameters.Add(new SQLiteParameter("@directoryItemId"));
            command.Parameters["@directoryItemId"].Value = directoryItemId;

            command.Parameters.Add(new SQLiteParameter("@permission"));
            command.Parameters["@permission"].Value = permission;

            // The scalar is the number of matching allowed permission rows; any value above zero
            // grants.
            object count = command.ExecuteScalar();

            if (count == null)
            {
                return false;
            }

            return Convert.ToInt32(count) > 0;
        }

        #endregion

        #region PTZ Sequences

        /// <summary>
        /// Populates the Sequences table
        /// </summary>
        public DataSet PtzSequencesPopulate()
        {
            // Stays null when DatabaseType matches no case, and the method then returns null
            // without merging.
            DataSet results = null;

            // SQLite and remote results are merged with MergeUsingIgnoreSchema, while SQL Server
            // results are merged straight into _dataStore with DataSet.Merge.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    results = this.PtzSequencesPopulateSqlite();
                    if (results != null)
                    {
                        this.MergeUsingIgnoreSchema(results);
                    }

                    break;
                case DatabaseType.SqlServer:
                    results = this.PtzSequencesPopulateSqlServer();
                    if (results != null)
                    {
                        this._dataStore.Merge(results);
                    }

                    break;
                case DatabaseType.Remote:
                    results = this.PtzSequencesPopulateRemote();
                    if (results != null)
                    {
                        this.MergeUsingIgnoreSchema(results);
                    }

                    break;
            }

            // Returns the fetched DataSet as well as merging it, so the caller gets the same three
            // tables that were merged into the store.
            return results;
        }

        /// <summary>
        /// Populates the Sequences, Sequence Presets and Presets tables using SQLite.
        /// </summary>
        private DataSet PtzSequencesPopulateSqlite()
        {
            DataSet results = null;

            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                // Runs three SELECTs in one batch. The result sets come back under the default
                // names Table, Table1 and Table2.
                command.CommandText = "Select * from PtzSequences; Select * from PtzSequencePresets; SELECT * FROM PtzPresets;";


                // Pairs each default result-set name with the typed store's table name, so the
                // returned tables line up with _dataStore when they are merged.
                string[] dataTableName = new string[] { "Table", this._dataStore.PtzSequences.TableName, "Table1", this._dataStore.PtzSequencePresets.TableName, "Table2", this._dataStore.PtzPresets.TableName };
                results = SqliteDataSetGet(command, dataTableName);
            }
            finally
            {
                SqliteConnectionClose(connection);
                SqliteCommandDispose(command);
            }

            return results;
        }

        /// <summary>
        /// Uses Sql Server to get Ptz Sequences
        /// </summary>
        private DataSet PtzSequencesPopulateSqlServer()
        {
            DataSet results = null;
            SqlConnection sqlConnection = null;

            try
            {
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_GetPtzSequencesAndPresets");

                // Uses the same name pairing as the SQLite path, here applied to the three result
                // sets the stored procedure returns.
                string[] tableNames = new string[] { "Table", this._dataStore.PtzSequences.TableName, "Table1", this._dataStore.PtzSequencePresets.TableName, "Table2", this._dataStore.PtzPresets.TableName };
                results = SqlServerDataSetGet(sqlCommand, tableNames);
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }

            return results;
        }

        /// <summary>
        /// Populates the Sequences table using data from the remote database
        /// </summary>
        private DataSet PtzSequencesPopulateRemote()
        {
            // The web service returns a ready DataSet, which the caller merges while ignoring
            // schema.
            var results = this._clientWebService.PtzSequencesPopulate();

            return results;
        }

        /// <summary>
        /// Adds a sequence row to the PtzSequences table
        /// Returns the new sequence id
        /// </summary>
        public int PtzSequenceAdd(DataStore.PtzSequencesRow row)
        {
            // Stays 0 if DatabaseType matches no case. Otherwise it holds the id returned by the
            // backend helper.
            int newRowPtzSequenceId = 0;
            switch (this.DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    newRowPtzSequenceId = PtzSequenceAddSqlite(row);
                    break;
                case Common.DatabaseType.SqlServer:
                    newRowPtzSequenceId = PtzSequenceAddSqlServer(row);
                    break;
                case Common.DatabaseType.Remote:
                    newRowPtzSequenceId = PtzSequenceAddRemote(row);
                    break;
            }

            // Runs only after a successful add; a duplicate name or other exception skips the
            // activity update.
            this.LastActivityUpdatePtz();

            return (newRowPtzSequenceId);
        }

        /// <summary>
        /// Adds a sequence using Sqlite data
        /// </summary>
        private int PtzSequenceAddSqlite(DataStore.PtzSequencesRow row)
        {
            int newRowPtzSequenceId = 0;
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);

                //check the sequence name
                command.CommandText = "SELECT PtzSequenceId FROM PtzSequences WHERE CameraId = @CameraId AND SequenceName = @SequenceName";
                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = row.CameraId;
                command.Parameters.Add(new SQLiteParameter("@SequenceName"));
                command.Parameters["@SequenceName"].Value = row.SequenceName;
                object result = command.ExecuteScalar();
                // A match makes ExecuteScalar return a non-null value, so a duplicate name throws
                // SequenceItemTitleNotUnique before anything is inserted.
                if (result != null)
                {
                    newRowPtzSequenceId = -2;
                    throw new Exception("SequenceItemTitleNotUnique");
                    
                }
                
                // Inserts the sequence and reads the new rowid back in the same batch; the
                // _RlmDateTime audit column is set to local now.
                command.CommandText = "INSERT INTO PtzSequences(CameraId, SequenceName, Enabled, _RlmUserName, _RlmDateTime) " +
                    "VALUES (@CameraId, @SequenceName, @Enabled, @RlmUserName, DATETIME('now', 'localtime')); SELECT last_insert_rowid() AS [ptzSequenceId]";
                // Clears the two lookup parameters so the insert binds a fresh set of four without
                // repeating names.
                command.Parameters.Clear();

                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = row.CameraId;
                command.Parameters.Add(new SQLiteParameter("@SequenceName"));
                command.Parameters["@SequenceName"].Value = row.SequenceName;
                command.Parameters.Add(new SQLiteParameter("@Enabled"));
                command.Parameters["@Enabled"].Value = row.Enabled;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;

                result = command.ExecuteScalar();
                if (result != null)
                {
                    // The id is only returned here; unlike the SQL Server path, this does not set
                    // row.PtzSequenceId.
                    newRowPtzSequenceId = Convert.ToInt32(result);
                }
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }

            return (newRowPtzSequenceId);
        }

        /// <summary>
        /// Adds a sequence using SqlServer data
        /// </summary>
        private int PtzSequenceAddSqlServer(DataStore.PtzSequencesRow row)
        {
            SqlConnection sqlConnection = null;

            try
            {
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);

                SqlCommand sqlCommand = this.SqlServerCommandCreate(sqlConnection, "SN2_SP_CreatePtzSequence");

                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.NVarChar, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@SequenceName", SqlDbType.NVarChar, row.SequenceName);
                SqlServerParameterAdd(sqlCommand, "@Enabled", SqlDbType.Bit, row.Enabled);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // The id parameter is InputOutput and starts at -1. After the procedure runs, its
                // value is either the new id or -2.
                SqlServerParameterAdd(sqlCommand, "@PtzSequenceId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                sqlCommand.ExecuteNonQuery();
                int result = (int)sqlCommand.Parameters["@PtzSequenceId"].Value;
                // A -2 from the procedure signals a duplicate name, and it raises the same
                // exception text as the SQLite path.
                if (result == -2)
                {
                    throw new Exception("SequenceItemTitleNotUnique");
                }

                // The new id is written into the caller's row before being returned.
                row.PtzSequenceId = result;
                return result;
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Adds a sequence using Remote Data
        /// </summary>
        private int PtzSequenceAddRemote(DataStore.PtzSequencesRow row)
        {
            int result = -1;
            try
            {
                // The web service takes a DataSet, so this builds a one-row copy. Clone copies the
                // PtzSequences schema without its rows, and ItemArray copies the caller's values
                // across.
                var clientRow = this._dataStore.PtzSequences.Clone() as DataStore.PtzSequencesDataTable;
                var clientDataRow = clientRow.NewPtzSequencesRow();
                clientDataRow.ItemArray = row.ItemArray;
                clientRow.Rows.Add(clientDataRow);
                var newDataSet = new DataSet();
                newDataSet.Tables.Add(clientRow);
                result = this._clientWebService.PtzSequenceAdd(newDataSet);

                // A -2 from the web service marks a duplicate name, the same signal the SQL Server
                // procedure uses.
                if (result == -2)
                {
                    throw new Exception("SequenceItemTitleNotUnique");
                }
            }

            catch (Exception)
            {
                // Any exception raised in the try reaches the caller as DuplicateTitleException,
                // including the -2 check above and failures of the web call itself.
                throw new DuplicateTitleException();
            }

            return result;
        }

        /// <summary>
        /// Updates a sequence row in the PtzSequences table.
        /// </summary>
        public void PtzSequenceUpdate(DataStore.PtzSequencesRow row)
        {
            switch (this.DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    this.PtzSequenceUpdateSqlite(row);
                    break;
                case Common.DatabaseType.SqlServer:
                    this.PtzSequenceUpdateSqlServer(row);
                    break;
                case Common.DatabaseType.Remote:
                    this.PtzSequenceUpdateRemote(row);
                    break;
            }

            this.LastActivityUpdatePtz();

        }

        /// <summary>
        /// Updates an existing sequence row in the PtzSequences table using a Sqlite DB
        /// </summary>
        private void PtzSequenceUpdateSqlite(DataStore.PtzSequencesRow row)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);

                // Overwrites every editable column of the sequence with that id and restamps
                // _RlmDateTime with local now.
                command.CommandText = "UPDATE PtzSequences" +
                        "\tSET CameraId = @CameraId, SequenceName = @SequenceName," +
                        "\tEnabled = @Enabled, _RlmUserName = @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') WHERE PtzSequenceId = @PtzSequenceId";

                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = row.CameraId;
                command.Parameters.Add(new SQLiteParameter("@SequenceName"));
                command.Parameters["@SequenceName"].Value = row.SequenceName;
                command.Parameters.Add(new SQLiteParameter("@Enabled"));
                command.Parameters["@Enabled"].Value = row.Enabled;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;
                command.Parameters.Add(new SQLiteParameter("@PtzSequenceId"));
                // PtzSequenceId only selects the row to change; it is not itself updated.
                command.Parameters["@PtzSequenceId"].Value = row.PtzSequenceId;

                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Updates an existing sequence row in the PtzSequences table using a SqlServer DB
        /// </summary>
        private void PtzSequenceUpdateSqlServer(DataStore.PtzSequencesRow row)
        {
            SqlConnection sqlConnection = null;

            try
            {
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);

                SqlCommand sqlCommand = this.SqlServerCommandCreate(sqlConnection, "SN2_SP_UpdatePtzSequence");

                // Every field is passed to the procedure, including the id that identifies the
                // sequence to update.
                SqlServerParameterAdd(sqlCommand, "@PtzSequenceId", SqlDbType.Int, row.PtzSequenceId);
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@SequenceName", SqlDbType.NVarChar, row.SequenceName);
                SqlServerParameterAdd(sqlCommand, "@Enabled", SqlDbType.Bit, row.Enabled);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(sqlCommand, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Updates an existing sequence row in the PtzSequences table using a Remote DB
        /// </summary>
        private void PtzSequenceUpdateRemote(DataStore.PtzSequencesRow row)
        {
            // Wraps the row in a one-row DataSet with the store's schema, as in the remote add,
            // because the web service expects a DataSet.
            var clientUpdateRow = this._dataStore.PtzSequences.Clone() as DataStore.PtzSequencesDataTable;
            var clientDataUpdateRow = clientUpdateRow.NewPtzSequencesRow();
            clientDataUpdateRow.ItemArray = row.ItemArray;
            clientUpdateRow.Rows.Add(clientDataUpdateRow);
            var newUpdateDataSet = new DataSet();
            newUpdateDataSet.Tables.Add(clientUpdateRow);
            this._clientWebService.PtzSequenceUpdate(newUpdateDataSet);
        }

        /// <summary>
        /// Removes exisitng sequence recors in PtzSequences and PtzSequenceItem tables with matching Ptz Sequence Id.
        /// </summary>
        public void PtzSequenceDelete(int ptzSequenceId)
        {
            switch (this.DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    this.PtzSequenceDeleteSqlite(ptzSequenceId);
                    break;
                case Common.DatabaseType.SqlServer:
                    this.PtzSequenceDeleteSqlServer(ptzSequenceId);
                    break;
                case Common.DatabaseType.Remote:
                    this.PtzSequenceDeleteRemote(ptzSequenceId);
                    break;
            }

            this.LastActivityUpdatePtz();


        }

        /// <summary>
        /// Delete a sequence in the PtzSequences table Using Sqlite data
        /// </summary>
        private void PtzSequenceDeleteSqlite(int ptzSequenceId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = connection.CreateCommand();

                // Removes the sequence and then its preset links, which are keyed by SequenceId,
                // in one batch that shares the single @PtzSequenceId parameter.
                command.CommandText = "DELETE from PtzSequences WHERE PtzSequenceId = @PtzSequenceId; DELETE from PtzSequencePresets WHERE SequenceId = @PtzSequenceId;";
                command.Parameters.Add(new SQLiteParameter("@PtzSequenceId"));
                command.Parameters["@PtzSequenceId"].Value = ptzSequenceId;
                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Delete a sequence in the PtzSequences table Using SqlServer data
        /// </summary>
        private void PtzSequenceDeleteSqlServer(int ptzSequenceId)
        {
            SqlConnection sqlConnection = null;

            try
            {
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);

                // One stored procedure call with only the id; the SQL Server path passes nothing
                // else.
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_PurgePtzSequence");

                SqlServerParameterAdd(sqlCommand, "@PtzSequenceId", SqlDbType.Int, ptzSequenceId);

                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Delete a sequence in the PtzSequences table Using Remote Data
        /// </summary>
        private void PtzSequenceDeleteRemote(int ptzSequenceId)
        {
            // The remote path sends only the id to the web service; no local tables are touched
            // here.
            this._clientWebService.PtzSequenceDelete(ptzSequenceId);
        }

        /// <summary>
        /// Adds a sequence preset row to the PtzSequencePresets table
        /// </summary>
        public int PtzSequencsePresetAdd(DataStore.PtzSequencePresetsRow row)
        {
            // Stays 0 when DatabaseType matches no case. Otherwise it holds the value returned by
            // the backend helper.
            int result = 0;

            switch (this.DatabaseType)
            {
                case Common.DatabaseType.SqLite:
                    result = PtzSequencsePresetAddSqlite(row);
                    break;
                case Common.DatabaseType.SqlServer:
                    result = PtzSequencsePresetAddSqlServer(row);
                    break;
                case Common.DatabaseType.Remote:
                    result = PtzSequencsePresetAddRemote(row);
                    break;
            }

            // As with the other PTZ writes, the activity stamp is refreshed only after the add
            // returns without throwing.
            this.LastActivityUpdatePtz();
            return (result);
        }
        #endregion
    }
}
