/*
 * Saves a user group with its members, right directories and permissions to SQLite or SQL Server,
 * or sends it to the web service, deletes groups, and keeps per-kind "last activity" timestamps
 * that feed a long-poll change feed. Clients enter through LastActivityGetChanges and
 * GetChangedData: each session gets a ClientRequest in _clientsWaiting and blocks on its semaphore
 * until a LastActivityUpdate* call wakes it, either through the one-second debounce timer or at
 * once. A woken client gets a copy of a shared cache, dataSetChanges, which is built on the
 * _dispatcher thread from the DataStore's pending changes. dataSetChangesVersion and the
 * PotentiallyOfflineClients lag counts decide when that cache is dropped and when a lagging
 * session is treated as dead. All client bookkeeping is guarded by locks on _clientsWaiting or on
 * typeof(DataAdapter).
 */
using System;
using System.Data;
using System.Collections.Generic;
using FenvoBex.TruNav.Common;
using System.Threading;
using System.Windows.Threading;
using System.Timers;
using System.Linq;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        #region Update methods - called by UI to record the date/time an object was last saved.

        /// <summary>
        /// Rewrites one group in SQLite. It updates the UserGroup row, deletes every permission,
        /// right directory and member row the group owns, then re-inserts them from the dataSet's
        /// UserGroupMember, UserGroupRightDirectory and UserGroupRightPermission tables. Only the
        /// first UserGroup row is used. One command object is reused for every statement on a
        /// single connection.
        /// </summary>
        private void GroupUpdateSqlite(System.Data.DataSet dataSet)
        {
            // Rows[0] would throw on an empty table, so an empty UserGroup table returns before
            // any connection is opened.
            if (dataSet.Tables["UserGroup"].Rows.Count == 0)
                return;

            System.Data.DataRow groupRow = dataSet.Tables["UserGroup"].Rows[0];
            if (groupRow == null)
                return;

            System.Data.SQLite.SQLiteConnection sqliteConn = null;
            System.Data.SQLite.SQLiteCommand sqliteCmd = null;

            try
            {
                sqliteConn = SqliteConnectionOpen();
                sqliteCmd = SqliteCommandCreate(sqliteConn);
                // _RlmDateTime is stamped by SQLite's local clock rather than taken from the row,
                // so every write in this method uses the database host's time.
                sqliteCmd.CommandText =
                    "UPDATE UserGroup " +
                    "SET Name = @GroupName, " +
                    "ConnectionPriority = @ConnectionPriority, " +
                    "_RlmUserName = @RlmUserName, " +
                    "_Active = @Active, " +
                    "_RlmDateTime = DATETIME('now', 'localtime') " + 
                    "WHERE UserGroupId = @GroupId";
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GroupName"));
                sqliteCmd.Parameters["@GroupName"].Value = groupRow["Name"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@ConnectionPriority"));
                // A null ConnectionPriority in the row is written as DBNull, which clears the
                // column instead of failing the conversion.
                sqliteCmd.Parameters["@ConnectionPriority"].Value = groupRow.IsNull("ConnectionPriority") ? DBNull.Value : groupRow["ConnectionPriority"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Active"));
                sqliteCmd.Parameters["@Active"].Value = groupRow["_Active"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                sqliteCmd.Parameters["@RlmUserName"].Value = groupRow["_RlmUserName"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GroupId"));
                sqliteCmd.Parameters["@GroupId"].Value = groupRow["UserGroupId"];
                sqliteCmd.ExecuteNonQuery();


                // The deletes run in dependency order. Permissions go first, found through the
                // subquery on UserGroupRightDirectory; once the directories are gone, that
                // subquery would match nothing and the permissions would be orphaned. Members are
                // removed next, and the group row only has _RlmUserName touched.
                sqliteCmd.CommandText =
                    "DELETE " +
                    " from UserGroupRightPermission" +
                    " WHERE UserGroupRightDirectoryID IN" +
                    "   (SELECT UserGroupRightDirectoryID FROM UserGroupRightDirectory " +
                    "                        WHERE UserGroupID = @UserGroupId);" +

                    "DELETE " +
                    " from UserGroupRightDirectory " +
                    " WHERE UserGroupID = @UserGroupId;" +

                    "DELETE " +
                    " from UserGroupMember " +
                    " WHERE UserGroupId = @UserGroupId;" +

                    "UPDATE UserGroup" +
                    " SET " +
                    "  _RlmUserName = @RlmUserName" +
                    " WHERE UserGroupID = @UserGroupId; ";
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UserGroupId"));
                sqliteCmd.Parameters["@UserGroupId"].Value = groupRow["UserGroupId"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                sqliteCmd.Parameters["@RlmUserName"].Value = groupRow["_RlmUserName"];
                sqliteCmd.ExecuteNonQuery();

                // Each member is inserted under the group's id from groupRow, not under any
                // UserGroupId stored in the member row itself.
                foreach (DataRow r in dataSet.Tables["UserGroupMember"].Rows)
                {
                    // The command is shared, so parameters left from the previous statement are
                    // cleared before this insert's set is bound.
                    sqliteCmd.Parameters.Clear();
                    sqliteCmd.CommandText =
                        "INSERT INTO " +
                        " UserGroupMember(UserGroupId, UserId , _RlmUserName, _Active, _RlmDateTime) " +
                        "VALUES (@GroupId, @UserId, @RlmUserName, @Active, DATETIME('now', 'localtime'))";
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@GroupId"));
                    sqliteCmd.Parameters["@GroupId"].Value = groupRow["UserGroupId"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UserId"));
                    sqliteCmd.Parameters["@UserId"].Value = r["UserId"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                    sqliteCmd.Parameters["@RlmUserName"].Value = r["_RlmUserName"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Active"));
                    sqliteCmd.Parameters["@Active"].Value = r["_Active"];

                    sqliteCmd.ExecuteNonQuery();
                }

                // Holds the database id of the most recently inserted directory. Its permission
                // rows are inserted under this id; it starts at -1 before any insert.
                int groupRightDirectoryId = -1;

                foreach (DataRow r in dataSet.Tables["UserGroupRightDirectory"].Rows)
                {
                    sqliteCmd.Parameters.Clear();
                    // The INSERT and a SELECT of last_insert_rowid() run as one batch, so
                    // ExecuteScalar returns the new directory's rowid from the SELECT.
                    sqliteCmd.CommandText =
                        "INSERT INTO " +
                        " UserGroupRightDirectory(UserGroupId, DirectoryNodeTypeCode, DirectoryNodeId , _RlmUserName, _Active, _RlmDateTime) " +
                        "VALUES (@UserGroupId, @DirectoryNodeType, @DirectoryNodeId, @RlmUserName, @Active,DATETIME('now', 'localtime')); " +
                        "SELECT last_insert_rowid() AS [UserGroupRightDirectoryId]";
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UserGroupId"));
                    sqliteCmd.Parameters["@UserGroupId"].Value = groupRow["UserGroupId"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@DirectoryNodeType"));
                    sqliteCmd.Parameters["@DirectoryNodeType"].Value = r["DirectoryNodeTypeCode"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@DirectoryNodeId"));
                    sqliteCmd.Parameters["@DirectoryNodeId"].Value = r["DirectoryNodeId"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                    sqliteCmd.Parameters["@RlmUserName"].Value = r["_RlmUserName"];
                    sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Active"));
                    sqliteCmd.Parameters["@Active"].Value = r["_Active"];

                    object newIdAsObject = sqliteCmd.ExecuteScalar();
                    // If no id comes back, the previous directory's id, or -1, stays in place and
                    // is used for these permissions.
                    if (newIdAsObject != null)
                        groupRightDirectoryId = Convert.ToInt32(newIdAsObject);
                    // Permission rows are found by the directory's id as held in the dataSet, then
                    // written under the freshly generated database id. For example, a directory
                    // row with id 5 that is inserted as rowid 42 has all permissions whose
                    // UserGroupRightDirectoryId=5 written with 42.
                    foreach (DataRow p in dataSet.Tables["UserGroupRightPermission"]
                        .Select("UserGroupRightDirectoryId=" + r["UserGroupRightDirectoryId"].ToString()))
                    {
                        sqliteCmd.Parameters.Clear();
                        sqliteCmd.CommandText =
                            "INSERT INTO " +
                            " UserGroupRightPermission" +
                            "(UserGroupRightDirectoryId, PermissionCode, Allowed, " +
                            " _RlmUserName, _Active, _RlmDateTime) " +
                            "VALUES (@UserGroupRightDirectoryId, @PermissionCode, @Allowed, " +
                            " @RlmUserName, @Active, DATETIME('now', 'localtime'))";
                        sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UserGroupRightDirectoryId"));
                        sqliteCmd.Parameters["@UserGroupRightDirectoryId"].Value = groupRightDirectoryId;
                        sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@PermissionCode"));
                        sqliteCmd.Parameters["@PermissionCode"].Value = p["PermissionCode"];
                        sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Allowed"));
                        sqliteCmd.Parameters["@Allowed"].Value = p["Allowed"];
                        sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                        sqliteCmd.Parameters["@RlmUserName"].Value = p["_RlmUserName"];
                        sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@Active"));
                        sqliteCmd.Parameters["@Active"].Value = p["_Active"];

                        sqliteCmd.ExecuteNonQuery();
                    }
                }
            }
            finally
            {
                // Runs even when a statement throws, so the command and connection are released.
                // Either may still be null if opening the connection failed.
                SqliteCommandDispose(sqliteCmd);
                SqliteConnectionClose(sqliteConn);
            }
        }
        /// <summary>
        /// SQL Server version of the same rewrite, done through stored procedures: update the
        /// group, delete its properties, add each member, then add each right directory followed by
        /// that directory's permissions. A new command is created for each call on one shared
        /// connection.
        /// </summary>
        private void GroupUpdateSqlServer(System.Data.DataSet dataSet)
        {
            System.Data.SqlClient.SqlConnection sqlServerConn = null;

            try
            {
                // This check is inside the try, so the early return still passes through finally,
                // with a null connection.
                if (dataSet.Tables["UserGroup"].Rows.Count == 0)
                    return;

                System.Data.DataRow groupRow = dataSet.Tables["UserGroup"].Rows[0];
                if (groupRow == null)
                    return;

                // The connection is opened only after the group row has been confirmed.
                sqlServerConn = SqlServerConnectionOpen(ConnectionString);
                System.Data.SqlClient.SqlCommand sqlServerCmd =
                    SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_UpdateUserGroup");
                SqlServerParameterAdd(sqlServerCmd, "@GroupName",
                    System.Data.SqlDbType.VarChar, 50, groupRow["Name"]);
                SqlServerParameterAdd(sqlServerCmd, "@ConnectionPriority",
                    System.Data.SqlDbType.Int, groupRow.IsNull("ConnectionPriority") ? DBNull.Value : groupRow["ConnectionPriority"]);
                SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                    System.Data.SqlDbType.VarChar, groupRow["_RlmUserName"]);
                SqlServerParameterAdd(sqlServerCmd, "@Active",
                    System.Data.SqlDbType.TinyInt, groupRow["_Active"]);
                SqlServerParameterAdd(sqlServerCmd, "@GroupId",
                    System.Data.SqlDbType.Int, System.Data.ParameterDirection.Input,
                    groupRow["UserGroupId"]);
                sqlServerCmd.ExecuteNonQuery();

                sqlServerCmd =
                    SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_DeleteUserGroupProperties");
                SqlServerParameterAdd(sqlServerCmd, "@UserGroupId",
                    System.Data.SqlDbType.Int, System.Data.ParameterDirection.Input,
                    groupRow["UserGroupId"]);
                SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                    System.Data.SqlDbType.VarChar, System.Data.ParameterDirection.Input,
                    groupRow["_RlmUserName"]);
                sqlServerCmd.ExecuteNonQuery();

                foreach (DataRow r in dataSet.Tables["UserGroupMember"].Rows)
                {
                    sqlServerCmd = SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_AddUserGroupMember");
                    SqlServerParameterAdd(sqlServerCmd, "@UserId",
                        System.Data.SqlDbType.Int, 50, r["UserId"]);
                    SqlServerParameterAdd(sqlServerCmd, "@GroupId",
                        System.Data.SqlDbType.Int, groupRow["UserGroupId"]);
                    SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                        System.Data.SqlDbType.VarChar, r["_RlmUserName"]);
                    SqlServerParameterAdd(sqlServerCmd, "@Active",
                        System.Data.SqlDbType.TinyInt, r["_Active"]);
                    // @GroupMemberId is sent as InputOutput starting at -1; the value returned
                    // after execution is not read.
                    SqlServerParameterAdd(sqlServerCmd, "@GroupMemberId",
                        System.Data.SqlDbType.Int, System.Data.ParameterDirection.InputOutput, -1);

                    sqlServerCmd.ExecuteNonQuery();
                }

                foreach (DataRow r in dataSet.Tables["UserGroupRightDirectory"].Rows)
                {
                    sqlServerCmd = SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_AddUserGroupRightDirectory");
                    SqlServerParameterAdd(sqlServerCmd, "@UserGroupId",
                        System.Data.SqlDbType.Int, 50, groupRow["UserGroupId"]);
                    SqlServerParameterAdd(sqlServerCmd, "@DirectoryNodeType",
                        System.Data.SqlDbType.VarChar, r["DirectoryNodeTypeCode"]);
                    SqlServerParameterAdd(sqlServerCmd, "@DirectoryNodeId",
                        System.Data.SqlDbType.Int, r["DirectoryNodeId"]);
                    SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                        System.Data.SqlDbType.VarChar, r["_RlmUserName"]);
                    SqlServerParameterAdd(sqlServerCmd, "@Active",
                        System.Data.SqlDbType.TinyInt, r["_Active"]);
                    // Starts at -1 and is read back after ExecuteNonQuery as the id the procedure
                    // assigned to the new directory.
                    SqlServerParameterAdd(sqlServerCmd, "@UserGroupRightDirectoryId", System.Data.SqlDbType.Int,
                        System.Data.ParameterDirection.InputOutput, -1);

                    sqlServerCmd.ExecuteNonQuery();

                    // The cast requires the procedure to leave an integer in the output parameter.
                    int groupRightDirectoryId = (int)sqlServerCmd.Parameters["@UserGroupRightDirectoryId"].Value;

                    // A value still below zero means no directory id came back, so that
                    // directory's permissions are skipped rather than inserted under an invalid
                    // id.
                    if (groupRightDirectoryId >= 0)
                    {
                        // As in the SQLite path, permissions are matched by the dataSet's
                        // directory id and written under the id returned by the procedure.
                        foreach (DataRow p in dataSet.Tables["UserGroupRightPermission"]
                            .Select("UserGroupRightDirectoryId=" + r["UserGroupRightDirectoryId"].ToString()))
                        {
                            sqlServerCmd = SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_AddUserGroupRightPermission");
                            SqlServerParameterAdd(sqlServerCmd, "@UserGroupRightDirectoryId",
                                System.Data.SqlDbType.Int, 50, groupRightDirectoryId);
                            SqlServerParameterAdd(sqlServerCmd, "@PermissionCode",
                                System.Data.SqlDbType.VarChar, p["PermissionCode"]);
                            SqlServerParameterAdd(sqlServerCmd, "@Allowed",
                                System.Data.SqlDbType.Int, p["Allowed"]);
                            SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                                System.Data.SqlDbType.VarChar, p["_RlmUserName"]);
                            SqlServerParameterAdd(sqlServerCmd, "@Active",
                                System.Data.SqlDbType.TinyInt, p["_Active"]);
                            SqlServerParameterAdd(sqlServerCmd, "@UserGroupRightPermissionId",
                                System.Data.SqlDbType.Int, System.Data.ParameterDirection.Input, groupRightDirectoryId);

                            sqlServerCmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            finally
            {
                // Closes the single connection shared by every command created above, including on
                // an exception or an early return.
                SqlServerConnectionClose(sqlServerConn);
            }
        }

        //These are only called by SaveDataSet which restricts changes(via method parameter) to certain tables and is only used
        //when the user is accessing FS via remote or by RLM utility.
        private void GroupUpdateRemote(System.Data.DataSet dataSet)
        {
            // The whole dataSet, with group, members, directories and permissions, is handed to
            // the web service in one call.
            _clientWebService.GroupUpdate(dataSet);
        }

        /// <summary>
        /// Deletes a group using the storage selected by DatabaseType. A DatabaseType outside the
        /// listed cases deletes nothing, but the Group timestamp is still stamped afterwards.
        /// </summary>
        public void GroupDelete(DataStore.UserGroupRow groupRow)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    GroupDeleteSqlite(groupRow);
                    break;

                case DatabaseType.SqlServer:
                    GroupDeleteSqlServer(groupRow);
                    break;

                case DatabaseType.Remote:
                case DatabaseType.RemoteSecure:
                    GroupDeleteRemote(groupRow);
                    break;
            }
            // Stamping the Group time schedules a debounced wake-up, so long-polling clients fetch
            // the change after the deletion.
            LastActivityUpdateGroup();
        }

        private void GroupDeleteSqlite(DataStore.UserGroupRow groupRow)
        {
            System.Data.SQLite.SQLiteConnection sqliteConn = null;
            System.Data.SQLite.SQLiteCommand sqliteCmd = null;
            try
            {
                sqliteConn = SqliteConnectionOpen();
                sqliteCmd = SqliteCommandCreate(sqliteConn);
                // Same dependency order as the update path: permissions, then directories, then
                // members, and finally the group row itself, all in one batch.
                sqliteCmd.CommandText =
                    "DELETE " +
                    " from UserGroupRightPermission" +
                    " WHERE UserGroupRightDirectoryID IN" +
                    "   (SELECT UserGroupRightDirectoryID FROM UserGroupRightDirectory " +
                    "                        WHERE UserGroupID = @UserGroupId);" +

                    "DELETE " +
                    " from UserGroupRightDirectory " +
                    " WHERE UserGroupID = @UserGroupId;" +

                    "DELETE " +
                    " from UserGroupMember " +
                    " WHERE UserGroupId = @UserGroupId;" +

                    "DELETE " +
                    " from UserGroup " +
                    "WHERE UserGroupID = @UserGroupId; ";
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@UserGroupId"));
                sqliteCmd.Parameters["@UserGroupId"].Value = groupRow["UserGroupId"];
                sqliteCmd.Parameters.Add(new System.Data.SQLite.SQLiteParameter("@RlmUserName"));
                sqliteCmd.Parameters["@RlmUserName"].Value = groupRow["_RlmUserName"];
                sqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqliteCmd);
                SqliteConnectionClose(sqliteConn);
            }
        }
        private void GroupDeleteSqlServer(DataStore.UserGroupRow groupRow)
        {
            System.Data.SqlClient.SqlConnection sqlServerConn = null;

            try
            {
                // Unlike the update path, the purge procedure receives the typed UserGroupId and
                // _RlmUserName properties of the row.
                sqlServerConn = SqlServerConnectionOpen(ConnectionString);
                System.Data.SqlClient.SqlCommand sqlServerCmd =
                    SqlServerCommandCreate(sqlServerConn, "SN2_SP_User_PurgeUserGroup");
                SqlServerParameterAdd(sqlServerCmd, "@UserGroupId",
                    System.Data.SqlDbType.Int, groupRow.UserGroupId);
                SqlServerParameterAdd(sqlServerCmd, "@RlmUserName",
                    System.Data.SqlDbType.VarChar, groupRow._RlmUserName);
                sqlServerCmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlServerConn);
            }
        }

        //These are only called by SaveDataSet which restricts changes(via method parameter) to certain tables.
        private void GroupDeleteRemote(DataStore.UserGroupRow groupRow)
        {
            // DataTable.Clone copies only the schema. The row's values are copied into a new row
            // of that empty clone because a DataRow can belong to only one table; the result is a
            // one-row, one-table DataSet for the web service.
            DataStore.UserGroupDataTable cloned = _dataStore.UserGroup.Clone() as DataStore.UserGroupDataTable;
            DataStore.UserGroupRow cloneRow = cloned.NewUserGroupRow();
            cloneRow.ItemArray = groupRow.ItemArray;
            cloned.Rows.Add(cloneRow);
            System.Data.DataSet dataSet = new DataSet();
            dataSet.Tables.Add(cloned);
            _clientWebService.GroupDelete(dataSet);
        }

        #endregion


        /// <summary>
        /// Drops a session from the waiting set and its lag tracking, then sets its semaphore, so a
        /// thread still blocked in GetChangedData for that session wakes instead of waiting out the
        /// long-poll timeout. Unknown session ids are ignored.
        /// </summary>
        public void ClientDied(Guid sessionId)
        {
            lock (_clientsWaiting)
            {
                if (!_clientsWaiting.ContainsKey(sessionId))
                    return;

                ClientRequest request = _clientsWaiting[sessionId];
                _clientsWaiting.Remove(sessionId);
                PotentiallyOfflineClients.Remove(sessionId);
                request.Semaphore.Set();
            }
        }

        /// <summary>
        /// Returns the session's existing ClientRequest, or creates and registers a new one;
        /// processName is used only on creation. LastSeen is refreshed each time, under the same
        /// lock as every other access to _clientsWaiting.
        /// </summary>
        private ClientRequest LastActivityMarkClientActive(Guid sessionId, string processName)
        {
            lock (_clientsWaiting)
            {
                ClientRequest request = _clientsWaiting.ContainsKey(sessionId)
                                     ? _clientsWaiting[sessionId]
                                     : new ClientRequest(sessionId, processName);

                if (!_clientsWaiting.ContainsKey(sessionId))
                    _clientsWaiting.Add(sessionId, request);

                request.LastSeen = DateTime.Now;

                return request;
            }
        }

        /// <summary>
        /// Debounces wake-ups on the Timers timer. For example, updates at 0 s, 0.5 s and 0.9 s
        /// each restart the countdown, so waiting clients are woken once, about 1.9 s after the
        /// first update.
        /// </summary>
        private void LastActivityNotifyClients()
        {
            //This causes the timer to wait roughly 1 second before notifying client 
            //requests that there is new data to be retrieved. It actually resets 
            //the timer to 0. This gives the coordinator time to do other operations
            //without interruption.
            _timerLastActivityNotifyClients.Stop();
            _timerLastActivityNotifyClients.Interval = 1000;
            _timerLastActivityNotifyClients.Start();
        }

        /// <summary>
        /// Static because it only touches the static _clientsWaiting through
        /// LastActivityNotifyClientsImmediately.
        /// </summary>
        private static void _timerLastActivityNotifyClients_Elapsed(object sender, ElapsedEventArgs e)
        {
            LastActivityNotifyClientsImmediately();
        }

        /// <summary>
        /// Sets the semaphore of every registered request under the _clientsWaiting lock, so each
        /// client blocked in GetChangedData wakes and collects changes.
        /// </summary>
        public static void LastActivityNotifyClientsImmediately()
        {
            lock (_clientsWaiting)
            {
                foreach (ClientRequest request in _clientsWaiting.Values)
                {
                    request.Semaphore.Set();
                }
            }
        }

        #region LastActivity update methods

        /// <summary>
        /// Each method in this region stamps one timestamp in _lastActivity with the current local
        /// time and schedules the debounced wake-up. The new value reaches clients in the
        /// LastActivity row built by GetDataStoreWithChanges.
        /// </summary>
        public void LastActivityUpdateCamera()
        {
            _lastActivity.Camera = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateCustomView()
        {
            _lastActivity.CustomView = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateDevice()
        {
            _lastActivity.Device = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateDeviceFolder()
        {
            _lastActivity.DeviceFolder = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateDiagnostic()
        {
            _lastActivity.Diagnostic = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateGroup()
        {
            _lastActivity.Group = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateMap()
        {
            _lastActivity.Map = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateMapFolder()
        {
            _lastActivity.MapFolder = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateLicensing()
        {
            _lastActivity.Licensing = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateNotificationPurge()
        {
            _lastActivity.NotificationPurge = DateTime.Now;
            LastActivityNotifyClients();
        }

        /// <summary>
        /// Notifications skip the one-second debounce and wake every waiting client at once.
        /// </summary>
        public void LastActivityUpdateNotification()
        {
            _lastActivity.Notification = DateTime.Now;
            LastActivityNotifyClientsImmediately();
        }

        public void LastActivityUpdatePtz()
        {
            _lastActivity.Ptz = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateSettings()
        {
            _lastActivity.Settings = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateUser()
        {
            _lastActivity.User = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateWebSite()
        {
            _lastActivity.WebSite = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateWebSiteFolder()
        {
            _lastActivity.WebSiteFolder = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateAccessControlPanelFolder()
        {
            _lastActivity.AccessControlPanelFolder = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateAccessControlPanel()
        {
            _lastActivity.AccessControlPanel = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateLogicalView()
        {
            _lastActivity.LogicalView = DateTime.Now;
            LastActivityNotifyClients();
        }

        public void LastActivityUpdateLogicalViewFolder()
        {
            _lastActivity.LogicalViewFolder = DateTime.Now;
            LastActivityNotifyClients();
        }
        #endregion

        /// <summary>
        /// Stamps every listed timestamp with the current time for SqLite, SqlServer and Remote.
        /// RemoteSecure and any other type leave _lastActivity untouched; username is not used.
        /// </summary>
        public void LastActivityGetInitialState(string username)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                case DatabaseType.SqlServer:
                case DatabaseType.Remote:
                    _lastActivity.Camera = DateTime.Now;
                    _lastActivity.CustomView = DateTime.Now;
                    _lastActivity.Device = DateTime.Now;
                    _lastActivity.DeviceFolder = DateTime.Now;
                    _lastActivity.Diagnostic = DateTime.Now;
                    _lastActivity.Group = DateTime.Now;
                    _lastActivity.Licensing = DateTime.Now;
                    _lastActivity.Map = DateTime.Now;
                    _lastActivity.MapFolder = DateTime.Now;
                    _lastActivity.Notification = DateTime.Now;
                    _lastActivity.Ptz = DateTime.Now;
                    _lastActivity.ScheduledTask = DateTime.Now;
                    _lastActivity.Settings = DateTime.Now;
                    _lastActivity.User = DateTime.Now;
                    _lastActivity.WebSite = DateTime.Now;
                    _lastActivity.WebSiteFolder = DateTime.Now;
                    _lastActivity.AccessControlPanel = DateTime.Now;
                    _lastActivity.AccessControlPanelFolder = DateTime.Now;
                    _lastActivity.LogicalView = DateTime.Now;
                    _lastActivity.LogicalViewFolder = DateTime.Now;
                    break;
            }
        }

        /// <summary>
        /// Created once on first use and then reused. It is kept separate from _clientWebService,
        /// which is used only to copy the user name.
        /// </summary>
        private ClientWebService ClientWebServiceForLastActivityTracking
        {
            get
            {
                if (_clientWebServiceForLastActivityTracking == null)
                {
                    //LastActivity can hang around for quite a while,
                    //but since people generally just ctrl-alt-del, we 
                    //want to simulate a timeout on the client side so 
                    //that log files will record that the process died.
                    TimeSpan timeoutPeriod = TimeSpan.FromSeconds(90.0);

                    _clientWebServiceForLastActivityTracking =
                        new ClientWebService(WebServiceUri, timeoutPeriod);
                    _clientWebServiceForLastActivityTracking.UserName = _clientWebService.UserName;

                    //important to remember the new session id so that listeners
                    //can associate client requests with clients.
                    _clientWebServiceForLastActivityTracking.SessionId = SessionId;

                }
                return _clientWebServiceForLastActivityTracking;
            }
        }

        /// <summary>
        /// With a local database the long poll runs in this process. With Remote or RemoteSecure it
        /// is forwarded to the service, passing only userId; sessionId and processName are not
        /// sent.
        /// </summary>
        public System.Data.DataSet LastActivityGetChanges(int userId, Guid sessionId, string processName)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                case DatabaseType.SqlServer:
                    return GetChangedData(userId, sessionId, processName);

                case DatabaseType.Remote:
                case DatabaseType.RemoteSecure:
                    return ClientWebServiceForLastActivityTracking.LastActivityGetChanges(userId);
            }
            // A DatabaseType outside the listed cases falls back to the local path.
            return GetChangedData(userId, sessionId, processName);
        }

        /// <summary>
        /// Notify the server that the client is logging out. This is more efficient and less error-prone
        /// than waiting for the server to determine that the client is no longer running.
        /// </summary>
        /// <param name="sessionId">The ID of the client's session.</param>
        public void LastActivityClientLogout(int userId, Guid sessionId, string processName)
        {
            // Unlike ClientDied, this removes the session without setting its semaphore, so a
            // request already blocked for it waits out its timeout. Remote types pass the logout
            // to the service instead.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                case DatabaseType.SqlServer:
                    if (_clientsWaiting.ContainsKey(sessionId))
                    {
                        lock (_clientsWaiting)
                        {
                            _clientsWaiting.Remove(sessionId);
                            PotentiallyOfflineClients.Remove(sessionId);
                        }
                    }
                    break;

                case DatabaseType.Remote:
                case DatabaseType.RemoteSecure:
                    ClientWebServiceForLastActivityTracking.LastActivityClientLogout(userId);
                    break;
            }
        }

        /// <summary>
        /// Client calls this from background thread and the server responds with updates soon after it determines
        /// that there are differences between the requesting client's last known update time and the latest
        /// update time.
        /// </summary>
        /// <param name="userId">Client identifies itself as this user. Used for notifications.</param>
        /// <param name="sessionId">Unique identifier for this user session.</param>
        /// <param name="processName">Used to allow multiple sessions from the same client.</param>
        /// <returns>DataStore of updated tables since beginning of time (actually since service start-up)</returns>
        private System.Data.DataSet GetChangedData(int userId, Guid sessionId, string processName)
        {
            // Long-poll handler. Under the class-wide lock it registers the session. It then waits
            // outside that lock for up to LastActivityLongPollSeconds for a wake-up, so other
            // clients and updates can proceed. After waking it hands back a private copy of the
            // shared change cache. Null means there was no change before the timeout, or an error.
            ClientRequest r = null;
            try
            {
                lock (typeof(DataAdapter))
                {
                    r = LastActivityMarkClientActive(sessionId, processName);

                    UserLoggedIn(userId, true);
                }

                //Block the client until there is some differences in database tables that the client cares about.
                bool gotLock =
                    r.Semaphore.WaitOne(TimeSpan.FromSeconds(LastActivityLongPollSeconds));
                lock (typeof(DataAdapter))
                {
                    if (!gotLock)
                        return null; //Won't complete until it lock and returns nothing (no changes to report)
                    // The cache is null when this is the first client woken since the last reset.
                    // Any woken client rebuilds it on demand. LastActivityAsDataSet catches its
                    // own exceptions, so the flag is cleared again even if the build fails, in
                    // which case the Copy below throws and the outer catch logs and returns null.
                    if (dataSetChanges == null)
                    {
                        //If another client collected the changes between the time this 
                        //client woke up and this code
                        //then this might be null. In that case, fetch the changes again.
                        PopulatingDevicesAndCameras = true;
                        dataSetChanges = LastActivityAsDataSet();
                        PopulatingDevicesAndCameras = false;
                    }

                    // Each client gets its own copy, so the cached DataSet stays intact for the
                    // clients that have not yet collected it.
                    DataSet dataSetReturned = dataSetChanges.Copy();

                    // Records that this session has received the current cache version;
                    // CheckAllClientsHandled compares this against dataSetChangesVersion.
                    r.LastResponseVersion = dataSetChangesVersion;
                    //We can set up the cache to null again, if all clients handled
                    //the changes.
                    if (CheckAllClientsHandled(r))
                    {
                        // Dropping the cache and bumping the version makes the next woken client
                        // build a fresh change set. For example, at version 3 client A collects
                        // first while B is still at 2, so the cache is kept. When B collects and
                        // moves to 3, every client matches, the cache is cleared and the version
                        // becomes 4.
                        dataSetChanges = null;
                        dataSetChangesVersion++;
                    }
        
                    return dataSetReturned;
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                //suppress
                return null;
            }
            catch (Exception e)
            {
                CoordinatorLogging.LogError("Error returning changes to session " + r.SessionId, e);
                return null;
            }
        }

        /// <summary>
        /// Writes a console line for the NotificationHistory rows in a change set. For example, two
        /// rows with messages "A" and "B" give "... 2 notifications (A,B) available", and an empty
        /// table writes nothing.
        /// </summary>
        private void ShowNotificationsBeingReturned(DataSet dataSetChanges)
        {
            if (dataSetChanges.Tables["NotificationHistory"].Rows.Count == 0)
                return;
            List<string> msgs = new List<string>();
            foreach(DataRow r in dataSetChanges.Tables["NotificationHistory"].Rows)
            {
                msgs.Add(r["Message"].ToString());
            }
            string msg = String.Join(",", msgs);
            System.Console.WriteLine(string.Format("{0:HH:mm:ss.fff}: ---------- {1} notifications ({2}) available",
                DateTime.Now, dataSetChanges.Tables["NotificationHistory"].Rows.Count, msg));
        }

        /// <summary>
        /// Keeps a count of how much another client is lagging behind the d.b. changes.
        /// We wait until the lag exceeds the number of waiting clients, to allow for the possibility that the client just
        /// got a datachanged notification but hasn't completed requesting the change available.
        /// If the client is still lagging behind after that, we call ClientDied(...).
        /// </summary>
        /// <param name="r">Client request (identifies session)</param>
        /// <returns>true -> changes can be deleted(they have all been sent, returned</returns>
        private bool CheckAllClientsHandled(ClientRequest r)
        {
            // The caller has just received the current version, so it is dropped from lag tracking
            // first. For every other session, a version mismatch either starts tracking at 0 and
            // returns false at once, leaving the remaining sessions unexamined, or increments the
            // count if the session is already tracked. A match removes the session from tracking.
            lock (_clientsWaiting)
            {
                if (PotentiallyOfflineClients.Count > 0 && PotentiallyOfflineClients.ContainsKey(r.SessionId))
                    PotentiallyOfflineClients.Remove(r.SessionId);
                foreach (ClientRequest other in _clientsWaiting.Values)
                {
                    if (other.SessionId == r.SessionId)
                        continue;

                    if (other.LastResponseVersion != dataSetChangesVersion)
                    {
                        if (!PotentiallyOfflineClients.ContainsKey(other.SessionId))
                        {
                            PotentiallyOfflineClients.Add(other.SessionId, 0);
                            return false;
                        }
                        PotentiallyOfflineClients[other.SessionId]++;
                    }
                    else
                    {
                        if (PotentiallyOfflineClients.Count > 0 && PotentiallyOfflineClients.ContainsKey(other.SessionId))
                            PotentiallyOfflineClients.Remove(other.SessionId);
                    }
                }
                // Any tracked session whose lag count exceeds the number of waiting sessions is
                // treated as gone. For example, with three sessions waiting, a lagging session is
                // dropped on the call that raises its count to 4.
                if (PotentiallyOfflineClients.Count > 0)
                {
                    //kill clients who no longer exist
                    List<Guid> clientsToKill = new List<Guid>();

                    foreach (KeyValuePair<Guid, int> item in PotentiallyOfflineClients)
                    {
                        if (item.Value > _clientsWaiting.Count)
                            clientsToKill.Add(item.Key);
                    }
                    if (clientsToKill.Count > 0)
                    {
                        // ClientDied takes the _clientsWaiting lock again, which is allowed
                        // because Monitor locks are re-entrant for the same thread. It iterates
                        // clientsToKill, not the dictionary it modifies.
                        foreach (Guid sessionId in clientsToKill)
                            ClientDied(sessionId);
                        // After dead sessions are removed, the cache is reported as handled even
                        // if other tracked sessions are still behind.
                        return true;
                    }
                    // Some sessions are still behind but none has exceeded the limit, so the cache
                    // must be kept for them.
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True only when the session is registered and has already received the current cache
        /// version; unknown sessions give false.
        /// </summary>
        private bool ClientRequestAlreadyProcessed(Guid sessionId)
        {
            lock (_clientsWaiting)
            {
                if (!_clientsWaiting.ContainsKey(sessionId))
                    return false;

                return _clientsWaiting[sessionId].LastResponseVersion == dataSetChangesVersion;
            }
        }

        //Accepted changes, call it to get rid of changes in unnecessary tables. 
        public void AcceptChanges()
        {
            // Dispatcher.Invoke runs the work synchronously on _dispatcher's thread and blocks
            // until it finishes. Only dispatch failures reach this catch, because DoAcceptChanges
            // handles its own exceptions.
            try
            {
                _dispatcher.Invoke(new UniversalHandler(DoAcceptChanges));
            }
            catch (Exception x)
            {
                CoordinatorLogging.LogError("DataAdapterLastActivity.AcceptChanges error", x);
            }
        }
        private void DoAcceptChanges()
        {
            try
            {
                AcceptChangesOnAllTables();
            }
            catch (Exception x)
            {
                System.Console.WriteLine("DataAdapterLastActivity.DoAcceptChanges error: {0}", x.ToString());
            }
        }

        private void AcceptChangesOnAllTables()
        {
            // EventCenter is skipped, so its pending changes survive this call.
            foreach (System.Data.DataTable t in _dataStore.Tables)
            {
                if (t.TableName != "EventCenter")
                {
                    t.AcceptChanges();
                }
            }
        }

        #region Generate a DataStore with changes, reset

        /// <summary>
        /// Returns a datastore that includes all changes since the last time information has been returned
        /// to the user for LastActivities only (not notification).
        /// </summary>
        public DataStore LastActivityAsDataSet()
        {
            // The change set is built on _dispatcher's thread, where _dataStore is accessed; the
            // caller blocks until that build completes. Thread aborts and other failures both give
            // null.
            try 
            {
                return _dispatcher.Invoke(new DataStoreFetcher(GetDataStoreWithChanges)) as DataStore;
            }
            catch (System.Threading.ThreadAbortException)
            {
                return null;
            }
            catch (Exception x)
            {
                CoordinatorLogging.LogError("DataAdapter.LastActivityAsDataSet exception", x);
                return null;
            }
        }

        /// <summary>
        /// Builds the change set sent to clients. It replaces the LastActivity row with a new row
        /// holding the current timestamps, takes every pending change in _dataStore, then accepts
        /// them all, so the next build sees only later edits.
        /// </summary>
        private DataStore GetDataStoreWithChanges()
        {
            try
            {
                //Clear old values from last activity table
                _dataStore.LastActivity.Rows.Clear();

                //Get new last activity DataRow
                DataStore.LastActivityRow lastActivityRow = _dataStore.LastActivity.NewLastActivityRow();

                //Add last activity DataRow to dataset
                _dataStore.LastActivity.AddLastActivityRow(lastActivityRow);

                // After the Clear and single Add only one row should exist; more is logged but the
                // build continues.
                if (_dataStore.LastActivity.Rows.Count > 1)
                {
                    CoordinatorLogging.LogError(
                        "Error getting DataStore changes",
                        new Exception("LastActivity table has more than 1 row"));
                }

                lastActivityRow.Camera = _lastActivity.Camera;
                lastActivityRow.CustomView = _lastActivity.CustomView;
                lastActivityRow.Device = _lastActivity.Device;
                // The device-folder timestamp goes into the column named Folder.
                lastActivityRow.Folder = _lastActivity.DeviceFolder;
                lastActivityRow.Diagnostic = _lastActivity.Diagnostic;
                lastActivityRow.Group = _lastActivity.Group;
                lastActivityRow.Licensing = _lastActivity.Licensing;
                lastActivityRow.Map = _lastActivity.Map;
                lastActivityRow.MapFolder = _lastActivity.MapFolder;
                lastActivityRow.Notification = _lastActivity.Notification;
                lastActivityRow.Ptz = _lastActivity.Ptz;
                lastActivityRow.ScheduledTask = _lastActivity.ScheduledTask;
                lastActivityRow.Settings = _lastActivity.Settings;
                lastActivityRow.User = _lastActivity.User;
                lastActivityRow.WebSite = _lastActivity.WebSite;
                lastActivityRow.WebSiteFolder = _lastActivity.WebSiteFolder;
                lastActivityRow.AccessControlPanel = _lastActivity.AccessControlPanel;
                lastActivityRow.AccessControlPanelFolder = _lastActivity.AccessControlPanelFolder;
                lastActivityRow.LogicalView = _lastActivity.LogicalView;
                lastActivityRow.LogicalViewFolder = _lastActivity.LogicalViewFolder;
                lastActivityRow.NotificationPurge = _lastActivity.NotificationPurge;

                // The newly added LastActivity row is itself a pending change, so GetChanges
                // always has at least that row to return and every client receives the timestamps.
                DataStore dataStore = _dataStore.GetChanges() as DataStore;
                // Accepting immediately after taking the changes marks them as delivered. Unlike
                // AcceptChangesOnAllTables, this covers EventCenter too, so EventCenter changes
                // are discarded rather than kept.
                _dataStore.AcceptChanges();

                // EventCenter and the rows of User are stripped only from the returned copy;
                // _dataStore itself keeps them.
                if (dataStore.Tables.Contains("EventCenter"))
                    dataStore.Tables.Remove("EventCenter");

                //Purge DataRow from datastore copy
                if (dataStore.Tables.Contains("User"))
                    dataStore.Tables["User"].Rows.Clear();

                //Making sure no schema is serialized....
                dataStore.SchemaSerializationMode = SchemaSerializationMode.ExcludeSchema;
                // The typed DataStore on the receiving side supplies the schema, so only data is
                // serialized.
                return dataStore;
            }
            catch (Exception e)
            {
                // Null here makes LastActivityAsDataSet return null as well, leaving the caller
                // without a change set.
                CoordinatorLogging.LogError("Error getting DataStore changes", e);
                return null;
            }
        }

        #endregion
    }
}
