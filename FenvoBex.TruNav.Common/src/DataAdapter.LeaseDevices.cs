/*
 * Provides lease-device operations on DataAdapter for three backends chosen by DatabaseType:
 * SQLite runs inline SQL, SQL Server passes procedure names to SqlServerCommandCreate, and Remote
 * forwards calls to _clientWebService. Each operation's entry point switches on DatabaseType and
 * calls a private method for that backend. The read methods then merge the returned DataSet into
 * the shared _dataStore, using MergeUsingIgnoreSchema for SQLite and Remote and _dataStore.Merge
 * for SQL Server. Every SQLite and SQL Server method opens its own connection and releases it in a
 * finally block. Leases stay alive through HeartBeat: the heartbeat update refreshes it for a
 * client, and the SQLite expiry delete removes leases whose HeartBeat is more than 60 seconds old,
 * together with their LeaseTransferRequest and LeaseCamera rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Linq;
using Convert = System.Convert;
using DbType = System.Data.DbType;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        /// <summary>
        /// Fetches the active leases one user holds on one client, including the user's UserName
        /// and the device's Title as DeviceTitle, and merges them into _dataStore. A null result
        /// from the backend skips the merge and is returned unchanged. A DatabaseType that matches
        /// no case also returns null.
        /// </summary>
        public DataSet LeaseDeviceGetByUserIdAndClientId(int userId, Guid clientId)
        {
            DataSet result = null;

            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    result = LeaseDeviceGetByUserIdAndClientIdSqlite(userId, clientId);
                    if (result != null)
                    {
                        MergeUsingIgnoreSchema(result);
                    }
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    {
                        result = LeaseDeviceGetByUserIdAndClientIdSqlServer(userId, clientId);
                        // SQL Server results are merged directly into _dataStore, whereas the
                        // SQLite and Remote branches go through MergeUsingIgnoreSchema.
                        if (result != null) _dataStore.Merge(result);
                        break;
                    }

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    {
                        result = LeaseDeviceGetByUserIdAndClientIdRemote(userId, clientId);
                        if (result != null)
                        {
                            MergeUsingIgnoreSchema(result);
                        }

                        break;
                    }

                #endregion Remote
            }
            return result;
        }

        /// <summary>
        /// Runs one parameterised SELECT on a freshly opened SQLite connection and returns the rows
        /// in the DataSet built by SqliteDataSetGet. The command and connection are released in
        /// finally, even when the query throws.
        /// </summary>
        private DataSet LeaseDeviceGetByUserIdAndClientIdSqlite(int userId, Guid clientId)
        {
            DataSet result = null;
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // The inner joins drop any lease whose UserId or DeviceId has no matching User or
                // Device row, and the _Active = 1 filter excludes deactivated leases.
                SqliteCmd.CommandText = @"SELECT ConnLease.*,U.UserName, Div.Title AS DeviceTitle FROM LeaseDevice ConnLease INNER JOIN User U ON ConnLease.UserId = U.UserId INNER JOIN Device Div ON ConnLease.DeviceId = Div.DeviceId WHERE ConnLease.UserId = @UserId AND ConnLease.ClientId = @ClientId AND ConnLease._Active = 1 ";

                // The SQL refers to parameters by name, so adding @ClientId before @UserId does
                // not change the binding.
                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = clientId;
                SqliteCmd.Parameters.Add(new SQLiteParameter("@UserId"));
                SqliteCmd.Parameters["@UserId"].Value = userId;

                // "Table" is the name ADO.NET gives an unnamed first result set. It is passed
                // together with the store's LeaseDevice table name to SqliteDataSetGet, which uses
                // both when building the DataSet.
                string[] tables = new[] { "Table", _dataStore.LeaseDevice.TableName };
                result = SqliteDataSetGet(SqliteCmd, tables);
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
            return result;
        }

        /// <summary>
        /// Performs the same lookup through the SN2_SP_LeaseDeviceGetByUserIdAndClientId procedure,
        /// with the user id typed as Int and the client id as UniqueIdentifier.
        /// </summary>
        private DataSet LeaseDeviceGetByUserIdAndClientIdSqlServer(int userId, Guid clientId)
        {
            DataSet result = null;
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceGetByUserIdAndClientId");

                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, userId);
                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, clientId);

                string[] tables = new[] { "Table", _dataStore.LeaseDevice.TableName };
                result = SqlServerDataSetGet(command, tables);
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }

            if (result != null) _dataStore.Merge(result);

            return result;
        }

        /// <summary>
        /// Hands the lookup to the web service unchanged; the public caller merges the result into
        /// _dataStore.
        /// </summary>
        private DataSet LeaseDeviceGetByUserIdAndClientIdRemote(int userId, Guid clientId)
        {
            var result = _clientWebService.LeaseDeviceGetByUserIdAndClientId(userId, clientId);
            return result;
        }

        /// <summary>
        /// Fetches the active leases of one device, for any user or client, and merges them into
        /// _dataStore the same way LeaseDeviceGetByUserIdAndClientId does. Null results skip the
        /// merge, and an unmatched DatabaseType returns null.
        /// </summary>
        public DataSet LeaseDeviceGetByDeviceId(int deviceId)
        {
            DataSet result = null;

            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    result = LeaseDeviceGetByDeviceIdSqlite(deviceId);
                    if (result != null)
                    {
                        MergeUsingIgnoreSchema(result);
                    }
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    {
                        result = LeaseDeviceGetByDeviceIdSqlServer(deviceId);
                        if (result != null) _dataStore.Merge(result);
                        break;
                    }

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    {
                        result = LeaseDeviceGetByDeviceIdRemote(deviceId);
                        if (result != null)
                        {
                            MergeUsingIgnoreSchema(result);
                        }
                        break;
                    }

                    #endregion Remote
            }
            return result;
        }

        private DataSet LeaseDeviceGetByDeviceIdSqlite(int deviceId)
        {
            DataSet result = null;
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // Uses the same joins and _Active filter as the user-and-client query but filters
                // on the device instead. SQLite compares identifiers case-insensitively, so
                // DeviceID matches the DeviceId column.
                SqliteCmd.CommandText = @"SELECT ConnLease.*,U.UserName, Div.Title AS DeviceTitle FROM LeaseDevice ConnLease INNER JOIN User U ON ConnLease.UserId = U.UserId INNER JOIN Device Div ON ConnLease.DeviceId = Div.DeviceId WHERE ConnLease.DeviceID = @DeviceId AND ConnLease._Active = 1";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                SqliteCmd.Parameters["@DeviceId"].Value = deviceId;

                string[] tables = new[] { "Table", _dataStore.LeaseDevice.TableName };
                result = SqliteDataSetGet(SqliteCmd, tables);
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
            return result;
        }

        private DataSet LeaseDeviceGetByDeviceIdSqlServer(int deviceId)
        {
            DataSet result = null;
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceGetByDeviceId");

                SqlServerParameterAdd(command, "@DeviceID", SqlDbType.Int, deviceId);

                string[] tables = new[] { "Table", _dataStore.LeaseDevice.TableName };
                result = SqlServerDataSetGet(command, tables);
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }

            return result;
        }

        private DataSet LeaseDeviceGetByDeviceIdRemote(int deviceId)
        {
            // Returns whatever the web service returns; the merge and null check happen in
            // LeaseDeviceGetByDeviceId.
            var result = _clientWebService.LeaseDeviceGetByDeviceId(deviceId);
            return result;
        }

        #region LeaseDeviceDeleteExpired()

        /// <summary>
        /// Removes stale leases and their dependent rows. Nothing is returned, so the caller cannot
        /// tell how many leases went, and an unmatched DatabaseType does nothing.
        /// </summary>
        public void LeaseDeviceDeleteExpired()
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceDeleteExpiredSqlite();
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceDeleteExpiredSqlServer();
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceDeleteExpiredRemote();
                    break;

                    #endregion Remote
            }
        }

        /// <summary>
        /// Sends three DELETE statements as one command: transfer requests, then cameras, then the
        /// leases themselves.
        /// </summary>
        private void LeaseDeviceDeleteExpiredSqlite()
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // Child rows go first because their subqueries read LeaseDevice; deleting
                // LeaseDevice first would leave them with no ids to match. strftime('%s', ...)
                // turns both the local 'now' and the stored HeartBeat, which the add and heartbeat
                // methods write as local DATETIME text, into second counts, so the difference is
                // elapsed seconds. Example: HeartBeat 12:00:00 and now 12:01:05 give 65 > 60, so
                // that lease is deleted; at 12:00:59 the difference is 59 and it stays. A NULL
                // HeartBeat yields NULL, which never compares greater, so such rows are kept.
                SqliteCmd.CommandText = @"DELETE  FROM LeaseTransferRequest WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE (SELECT strftime('%s','now','localtime') - strftime('%s',HeartBeat) as time) > 60); DELETE  from LeaseCamera	WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE (SELECT strftime('%s','now','localtime') - strftime('%s',HeartBeat) as time) >  60); DELETE  from LeaseDevice WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE (SELECT strftime('%s','now','localtime') - strftime('%s',HeartBeat) as time) >  60);";

                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        /// <summary>
        /// The staleness rule for SQL Server lives entirely in SN2_SP_LeaseDeviceDeleteExpired; no
        /// threshold is passed from here.
        /// </summary>
        private void LeaseDeviceDeleteExpiredSqlServer()
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceDeleteExpired");
                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        private void LeaseDeviceDeleteExpiredRemote()
        {
            // The Remote branch gives no result back either, so any failure shows up only as an
            // exception from the web service call.
            _clientWebService.LeaseDeviceDeleteExpired();
        }

        #endregion LeaseDeviceDeleteExpired()

        #region LeaseDeviceAdd(DataStore.LeaseDeviceRow row)

        /// <summary>
        /// Inserts a lease for row. The SQLite and SQL Server branches write the new key back into
        /// row.LeaseDeviceId and report Success only when that key is zero or more. Remote returns
        /// the web service's response code. An unmatched DatabaseType returns Fail without touching
        /// the row.
        /// </summary>
        public DatabaseConnectionResponseEnum LeaseDeviceAdd(DataStore.LeaseDeviceRow row, int allowedInactiveMinutes)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    return LeaseDeviceAddSqlite(row, allowedInactiveMinutes);

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    return LeaseDeviceAddSqlServer(row, allowedInactiveMinutes);

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    return LeaseDeviceAddRemote(row, allowedInactiveMinutes);

                    #endregion Remote

                default:
                    return DatabaseConnectionResponseEnum.Fail;
            }
        }

        private DatabaseConnectionResponseEnum LeaseDeviceAddSqlite(DataStore.LeaseDeviceRow row, int allowedInactiveMinutes)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // HeartBeat and _RlmDateTime are stamped with local now and _Active is set to 1,
                // so a new lease starts fresh for the expiry check. last_insert_rowid() reads the
                // rowid produced by this INSERT on the same connection, and ExecuteScalar picks it
                // up from the trailing SELECT.
                SqliteCmd.CommandText = @"INSERT INTO LeaseDevice(UserId, ClientId, DeviceId, ConnectionType, ConnectionPriority, HeartBeat, _Active, _RlmUserName, _RlmDateTime) Values( @UserId, @ClientId, @DeviceId, @ConnectionType, @ConnectionPriority, DATETIME('now', 'localtime'), 1, @RlmUserName, DATETIME('now', 'localtime'));SELECT last_insert_rowid() AS [LeaseDeviceId]";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@UserId"));
                SqliteCmd.Parameters["@UserId"].Value = row.UserId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = row.ClientId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                SqliteCmd.Parameters["@DeviceId"].Value = row.DeviceId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ConnectionType"));
                SqliteCmd.Parameters["@ConnectionType"].Value = row.ConnectionType;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ConnectionPriority"));
                SqliteCmd.Parameters["@ConnectionPriority"].Value = row.ConnectionPriority;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                SqliteCmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // A null scalar becomes -1, so the check below reports Fail. Convert.ToInt32
                // narrows the 64-bit rowid and throws OverflowException for values above
                // int.MaxValue.
                var result = SqliteCmd.ExecuteScalar();
                if (result == null)
                {
                    row.LeaseDeviceId = -1;
                }
                else
                {
                    row.LeaseDeviceId = Convert.ToInt32(result);
                }
                if (row.LeaseDeviceId < 0) return DatabaseConnectionResponseEnum.Fail;
                else return DatabaseConnectionResponseEnum.Success;
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        private DatabaseConnectionResponseEnum LeaseDeviceAddSqlServer(DataStore.LeaseDeviceRow row, int allowedInactiveMinutes)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceAdd");

                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, row.UserId);
                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, row.ClientId);
                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, row.DeviceId);
                SqlServerParameterAdd(command, "@ConnectionType", SqlDbType.Int, row.ConnectionType);
                SqlServerParameterAdd(command, "@ConnectionPriority", SqlDbType.Int, row.ConnectionPriority);
                SqlServerParameterAdd(command, "@AllowedInactiveMinutes", SqlDbType.Int, allowedInactiveMinutes);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(command, "@LeaseDeviceId", SqlDbType.Int, ParameterDirection.Output, 0);

                command.ExecuteNonQuery();
                // The output value is unboxed straight to int, so the procedure has to return an
                // int there. A negative key is reported as Fail on the next line.
                row.LeaseDeviceId = (int)command.Parameters["@LeaseDeviceId"].Value;
                if (row.LeaseDeviceId < 0) return DatabaseConnectionResponseEnum.Fail;
                else return DatabaseConnectionResponseEnum.Success;
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// A DataRow can belong to only one table, so the row's values are copied into a fresh
        /// LeaseDeviceRow of a schema-only clone of _dataStore.LeaseDevice and sent in its own
        /// DataSet. row.LeaseDeviceId is not updated on this path; only the web service's response
        /// code comes back.
        /// </summary>
        private DatabaseConnectionResponseEnum LeaseDeviceAddRemote(DataStore.LeaseDeviceRow row, int allowedInactiveMinutes)
        {
            var dataTable = _dataStore.LeaseDevice.Clone() as DataStore.LeaseDeviceDataTable;
            var dr = dataTable.NewLeaseDeviceRow();
            dr.ItemArray = row.ItemArray;
            dataTable.Rows.Add(dr);
            var ds = new DataSet();
            ds.Tables.Add(dataTable);
            return _clientWebService.LeaseDeviceAdd(ds, allowedInactiveMinutes);
        }

        #endregion LeaseDeviceAdd(DataStore.LeaseDeviceRow row)

        #region LeaseDeviceDeleteRow

        /// <summary>
        /// Removes leases identified by device, client and connection type together, so leases that
        /// differ in any one of the three are kept. The SQLite branch also removes their transfer
        /// requests and cameras.
        /// </summary>
        public void LeaseDeviceDelete(int deviceId, Guid clientId, int connectionType)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceDeleteSqlite(deviceId, clientId, connectionType);
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceDeleteSqlServer(deviceId, clientId, connectionType);
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceDeleteRemote(deviceId, clientId, connectionType);
                    break;

                    #endregion Remote
            }
        }

        private void LeaseDeviceDeleteSqlite(int deviceId, Guid clientId, int connectionType)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // All three filters appear in each statement. The child deletes again run before
                // the LeaseDevice delete so their subqueries can still find the lease ids.
                SqliteCmd.CommandText = @"DELETE from LeaseTransferRequest WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId = @DeviceId AND ClientId = @ClientId AND ConnectionType = @ConnectionType); DELETE from LeaseCamera WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId = @DeviceId AND ClientId = @ClientId AND ConnectionType = @ConnectionType); DELETE from LeaseDevice WHERE DeviceId = @DeviceId  AND ClientId = @ClientId AND ConnectionType = @ConnectionType;";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                SqliteCmd.Parameters["@DeviceId"].Value = deviceId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = clientId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ConnectionType"));
                SqliteCmd.Parameters["@ConnectionType"].Value = connectionType;

                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        private void LeaseDeviceDeleteSqlServer(int deviceId, Guid clientId, int connectionType)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDevicePurge");

                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, deviceId);
                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, clientId);
                SqlServerParameterAdd(command, "@ConnectionType", SqlDbType.Int, connectionType);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        private void LeaseDeviceDeleteRemote(int deviceId, Guid clientId, int connectionType)
        {
            _clientWebService.LeaseDeviceDelete(deviceId, clientId, connectionType);
        }

        #endregion LeaseDeviceDeleteRow

        #region LeaseDeviceDeleteByLeaseDeviceId

        /// <summary>
        /// Removes a single lease by its key; on SQLite its transfer requests and cameras go with
        /// it. A key that matches nothing deletes nothing and raises no error.
        /// </summary>
        public void LeaseDeviceDeleteByLeaseDeviceId(int leaseDeviceId)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceDeleteByLeaseDeviceIdSqlite(leaseDeviceId);
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceDeleteByLeaseDeviceIdSqlServer(leaseDeviceId);
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceDeleteByLeaseDeviceIdRemote(leaseDeviceId);
                    break;

                    #endregion Remote
            }
        }

        private void LeaseDeviceDeleteByLeaseDeviceIdSqlite(int leaseDeviceId)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // Because the key is already known, each statement filters on it directly instead
                // of going through a subquery on LeaseDevice.
                SqliteCmd.CommandText = @"DELETE from LeaseTransferRequest WHERE LeaseDeviceId = @LeaseDeviceId; DELETE from LeaseCamera	WHERE LeaseDeviceId = @LeaseDeviceId; DELETE from LeaseDevice WHERE LeaseDeviceId = @LeaseDeviceId;";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@LeaseDeviceId"));
                SqliteCmd.Parameters["@LeaseDeviceId"].Value = leaseDeviceId;

                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        private void LeaseDeviceDeleteByLeaseDeviceIdSqlServer(int leaseDeviceId)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDevicePurgeByLeaseDeviceId");

                SqlServerParameterAdd(command, "@LeaseDeviceId", SqlDbType.Int, leaseDeviceId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        private void LeaseDeviceDeleteByLeaseDeviceIdRemote(int leaseDeviceId)
        {
            _clientWebService.LeaseDeviceDeleteByLeaseDeviceId(leaseDeviceId);
        }

        #endregion LeaseDeviceDeleteByLeaseDeviceId

        #region LeaseDeviceDeleteAllByClientId

        /// <summary>
        /// Removes every lease of one client, whatever its device, user or connection type; the SQL
        /// Server branch is LeaseDeviceDeleteAllByClientIdSql.
        /// </summary>
        public void LeaseDeviceDeleteAllByClientId(Guid ClientId)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceDeleteAllByClientIdSqlite(ClientId);
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceDeleteAllByClientIdSql(ClientId);
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceDeleteAllByClientIdRemote(ClientId);
                    break;

                    #endregion Remote
            }
        }

        private void LeaseDeviceDeleteAllByClientIdSqlite(Guid ClientId)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // Children are deleted before LeaseDevice because the first two statements find
                // their lease ids by querying LeaseDevice for the client.
                SqliteCmd.CommandText = @"DELETE from LeaseTransferRequest WHERE LeaseDeviceId in (SELECT LeaseDeviceId FROM LeaseDevice WHERE ClientId = @ClientId); DELETE from LeaseCamera	WHERE LeaseDeviceId in (SELECT LeaseDeviceId FROM LeaseDevice WHERE ClientId = @ClientId); DELETE from LeaseDevice WHERE ClientId = @ClientId;";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = ClientId;

                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        private void LeaseDeviceDeleteAllByClientIdSql(Guid ClientId)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDevicePurgeByClientId");

                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, ClientId);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        private void LeaseDeviceDeleteAllByClientIdRemote(Guid ClientId)
        {
            _clientWebService.LeaseDeviceDeleteAllByClientId(ClientId);
        }

        #endregion LeaseDeviceDeleteAllByClientId

        #region LeaseDeviceUpdate(DataStore.LeaseDeviceRow row)

        /// <summary>
        /// Writes row's fields over the lease stored under row.LeaseDeviceId. Nothing is returned
        /// to the caller, so an id that matches no lease goes unnoticed.
        /// </summary>
        public void LeaseDeviceUpdate(DataStore.LeaseDeviceRow row)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceUpdateSqlite(row);
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceUpdateSqlServer(row);
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceUpdateRemote(row);
                    break;

                    #endregion Remote
            }
        }

        public void LeaseDeviceUpdateSqlite(DataStore.LeaseDeviceRow row)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // Every editable column is overwritten and _Active is forced back to 1, so
                // updating a deactivated lease reactivates it. HeartBeat and _RlmDateTime keep
                // their stored values.
                SqliteCmd.CommandText = @"UPDATE LeaseDevice SET DeviceId = @DeviceId, UserId = @UserId,	ClientId = @ClientId, ConnectionType = @ConnectionType,	ConnectionPriority = @ConnectionPriority,_Active = 1,	_RlmUserName = @RlmUserName	WHERE LeaseDeviceId = @LeaseDeviceId";

                SqliteCmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                SqliteCmd.Parameters["@DeviceId"].Value = row.DeviceId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@UserId"));
                SqliteCmd.Parameters["@UserId"].Value = row.UserId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = row.ClientId;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ConnectionType"));
                SqliteCmd.Parameters["@ConnectionType"].Value = row.ConnectionType;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@ConnectionPriority"));
                SqliteCmd.Parameters["@ConnectionPriority"].Value = row.ConnectionPriority;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                SqliteCmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                SqliteCmd.Parameters.Add(new SQLiteParameter("@LeaseDeviceId"));
                SqliteCmd.Parameters["@LeaseDeviceId"].Value = row.LeaseDeviceId;

                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        /// <summary>
        /// Sends the key and every editable field to SN2_SP_LeaseDeviceUpdate, with an explicit
        /// SqlDbType for each and the user name as VarChar.
        /// </summary>
        private void LeaseDeviceUpdateSqlServer(DataStore.LeaseDeviceRow row)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceUpdate");

                SqlServerParameterAdd(command, "@LeaseDeviceId", SqlDbType.Int, row.LeaseDeviceId);
                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, row.DeviceId);
                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, row.UserId);
                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, row.ClientId);
                SqlServerParameterAdd(command, "@ConnectionType", SqlDbType.Int, row.ConnectionType);
                SqlServerParameterAdd(command, "@ConnectionPriority", SqlDbType.Int, row.ConnectionPriority);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(command, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Uses the same packaging into a cloned table as LeaseDeviceAddRemote, because row still
        /// belongs to _dataStore.LeaseDevice and cannot be added to another table.
        /// </summary>
        private void LeaseDeviceUpdateRemote(DataStore.LeaseDeviceRow row)
        {
            var dataTable = _dataStore.LeaseDevice.Clone() as DataStore.LeaseDeviceDataTable;
            var dr = dataTable.NewLeaseDeviceRow();
            dr.ItemArray = row.ItemArray;
            dataTable.Rows.Add(dr);
            var ds = new DataSet();
            ds.Tables.Add(dataTable);
            _clientWebService.LeaseDeviceUpdate(ds);
        }

        #endregion LeaseDeviceUpdate(DataStore.LeaseDeviceRow row)

        #region LeaseDeviceUpdateHeartBeat(Guid clientId)

        /// <summary>
        /// Refreshes HeartBeat on all of a client's leases at once; this refresh is what keeps them
        /// out of LeaseDeviceDeleteExpired.
        /// </summary>
        public void LeaseDeviceUpdateHeartBeat(Guid clientId)
        {
            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    LeaseDeviceUpdateHeartBeatSqlite(clientId);
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    LeaseDeviceUpdateHeartBeatSqlServer(clientId);
                    break;

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    LeaseDeviceUpdateHeartBeatRemote(clientId);
                    break;

                    #endregion Remote
            }
        }

        private void LeaseDeviceUpdateHeartBeatSqlite(Guid clientId)
        {
            SQLiteConnection SqliteConn = null;
            SQLiteCommand SqliteCmd = null;

            try
            {
                SqliteConn = SqliteConnectionOpen();
                SqliteCmd = SqliteCommandCreate(SqliteConn);
                // HeartBeat is written in the same local DATETIME text form that the SQLite expiry
                // delete parses, so a client that calls this more often than every 60 seconds
                // keeps all its leases. A client with no lease rows changes nothing and raises no
                // error.
                SqliteCmd.CommandText = @"UPDATE LeaseDevice SET HeartBeat = DATETIME('now', 'localtime') WHERE ClientId = @ClientId";
                SqliteCmd.Parameters.Add(new SQLiteParameter("@ClientId"));
                SqliteCmd.Parameters["@ClientId"].Value = clientId;
                SqliteCmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(SqliteCmd);
                SqliteConnectionClose(SqliteConn);
            }
        }

        private void LeaseDeviceUpdateHeartBeatSqlServer(Guid clientId)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand command = SqlServerCommandCreate(conn, "SN2_SP_LeaseDeviceUpdateHeartBeat");

                SqlServerParameterAdd(command, "@ClientId", SqlDbType.UniqueIdentifier, clientId);
                SqlServerParameterAdd(command, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        private void LeaseDeviceUpdateHeartBeatRemote(Guid clientId)
        {
            _clientWebService.LeaseDeviceUpdateHeartBeat(clientId);
        }

        #endregion LeaseDeviceUpdateHeartBeat(Guid clientId)

        #region LeaseTransferRequestGet(int userId, Guid clientId)

        /// <summary>
        /// Fetches lease transfer requests for a user on a client and merges them into _dataStore,
        /// with the same null check and the same merge choice per backend as the lease queries. An
        /// unmatched DatabaseType returns null.
        /// </summary>
        public DataSet LeaseTransferRequestGet(int userId, Guid clientId)
        {
            DataSet result = null;

            switch (DatabaseType)
            {
                    #region SqLite

                case DatabaseType.SqLite:
                    result = LeaseTransferRequestGetSqlite(userId, clientId);
                    if (result != null)
                    {
                        MergeUsingIgnoreSchema(result);
                    }
                    break;

                    #endregion SqLite

                    #region SqlServer

                case DatabaseType.SqlServer:
                    {
                        result = LeaseTransferRequestGetSqlServer(userId, clientId);
                        if (result != null) _dataStore.Merge(result);
                        break;
                    }

                    #endregion SqlServer

                    #region Remote

                case DatabaseType.Remote:
                    {
                        result = LeaseTransferRequestGetRemote(userId, clientId);
                        if (result != null)
                        {
                            MergeUsingIgnoreSchema(result);
                        }
                        break;
                    }

                    #endregion Remote
            }
            return result;
        }

        #endregion LeaseTransferRequestGet(int userId, Guid clientId)
    }
}
