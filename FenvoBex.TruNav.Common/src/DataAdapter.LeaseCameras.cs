/*
 * Sends create, read, update and delete operations for lease cameras, plus one read for a lease
 * device, to one of three backends chosen by DatabaseType: a SQLite database queried with inline
 * SQL, SQL Server called through stored procedures, or a remote web service client. Every public
 * instance method switches on DatabaseType and calls a private variant with the matching suffix.
 * When the type matches no case, the method returns Fail or null, or does nothing. Each read
 * merges a non-null result into the shared _dataStore before returning it, so the caller gets the
 * DataSet and the in-memory store is updated as well. The SQLite and SQL Server variants open a
 * connection for each call and release it in a finally block, while the remote add and update copy
 * the row into a fresh single-table DataSet for the service. A static helper counts pending row
 * changes in a DataStore.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Web;
using System.Web.Security;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        /// <summary>
        /// Counts the added, modified and deleted rows in every table of a DataStore and returns
        /// that total. Any DataSet that is not a DataStore, including null, yields 0.
        /// </summary>
        public static int GetChanges(DataSet dataset)
        {
            // The 'as' cast turns any other DataSet type into null, so one null check handles both
            // a null argument and a plain DataSet.
            var dataStore = dataset as DataStore;

            if (dataStore == null)
                return 0;

            // Worked example: a store with one table holding one added and one deleted row, and
            // another table holding one modified row among five unchanged ones, returns 3.
            var changeCount = 0;

            // Each table adds its changed rows, so a freshly loaded store with no edits returns 0.
            foreach (DataTable t in dataStore.Tables)
            {
                // Are there any rows?
                if (t.Rows.Count != 0)
                {
                    var rowCount = 0;

                    // Rows marked Deleted stay in the Rows collection until AcceptChanges is
                    // called, so deletions are enumerated and counted here along with Added and
                    // Modified rows.
                    foreach (DataRow r in t.Rows)
                    {
                        // Only Unchanged rows are skipped, and rows inside a Rows collection are
                        // never Detached, so every remaining state counts as one change.
                        if (r.RowState == DataRowState.Unchanged)
                            continue;

                        changeCount++;
                        rowCount++;
                    }

                    if (t.TableName == UserTable.TableName)
                    {
                        foreach (DataRow rUser in t.Rows)
                        {
                            Convert.ToInt32(rUser[UserTable.USER_ID_FIELD]);
                            string pseudo = rUser[UserTable.USER_NAME_FIELD].ToString();
                            bool isActive = Convert.ToBoolean(rUser["_Active"]);
                        }
                    }

                }
            }

            return changeCount;
        }

        /// <summary>
        /// Data Store Access - Lease Camera
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public DatabaseConnectionResponseEnum LeaseCameraAdd(DataStore.LeaseCameraRow row)
        {
            // Picks the backend-specific insert. The SQLite and SQL Server variants write the new
            // key into row.LeaseCameraId and judge success by its sign, while the remote variant
            // returns whatever the service reports.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return LeaseCameraAddSqlite(row);
                case DatabaseType.SqlServer:
                    return LeaseCameraAddSqlServer(row);
                case DatabaseType.Remote:
                    return LeaseCameraAddRemote(row);
            }

            // Reached only when DatabaseType matches none of the three cases, in which case no
            // insert is attempted.
            return DatabaseConnectionResponseEnum.Fail;
        }

        DatabaseConnectionResponseEnum LeaseCameraAddSqlite(DataStore.LeaseCameraRow row)
        {
            // These are declared outside the try so the finally block can release whatever was
            // created, even when opening, building or executing the command throws.
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Inserts the row with _Active fixed at 1 and the timestamp taken from SQLite's
                // local clock rather than from the row, so any _Active or timestamp value on the
                // row is ignored. The same command then selects last_insert_rowid() under the
                // lease camera id column name, and that SELECT is what hands the new key back to
                // ExecuteScalar.
                cmd.CommandText = "INSERT INTO " +
                LeaseCameraTable.TableName +
                "(" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + ", " +
                LeaseCameraTable.CAMERA_ID_FIELD + ", " +
                LeaseCameraTable.CONNECTION_TYPE_FIELD + ", " +
                "_Active, " +
                LeaseCameraTable._RLM_USER_NAME + ", " +
                LeaseCameraTable._RLM_DATE_TIME + ")" +
                "Values( @" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + ", @" +
                LeaseCameraTable.CAMERA_ID_FIELD + ", @" +
                LeaseCameraTable.CONNECTION_TYPE_FIELD + ", 1, " +
                "@RlmUserName, " +
                "DATETIME('now', 'localtime'));" +
                "SELECT last_insert_rowid() AS [" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD + "]";

                // Each parameter name is '@' plus the same column constant used for the
                // placeholder above, so the two always match. The user name uses the fixed name
                // @RlmUserName in both places.
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD].Value = row.LeaseDeviceId;
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CAMERA_ID_FIELD].Value = row.CameraId;
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CONNECTION_TYPE_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CONNECTION_TYPE_FIELD].Value = row.ConnectionType;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // The INSERT returns no rows, so the scalar comes from the trailing SELECT. For
                // example, a new rowid of 42 arrives here as the long value 42.
                var identity = cmd.ExecuteScalar();

                // A null scalar becomes -1 so that the sign check below reports Fail.
                // row.LeaseCameraId is overwritten on both branches, so the caller's row changes
                // even when the insert fails.
                if (identity == null)
                {
                    row.LeaseCameraId = -1;
                }
                else
                {
                    // Convert.ToInt32 narrows the 64-bit integer that SQLite gives for
                    // last_insert_rowid, so 42L becomes 42.
                    row.LeaseCameraId = Convert.ToInt32(identity);
                }

                // Any negative key, including the -1 sentinel, counts as failure. Exceptions from
                // the query are not caught: they reach the caller after the finally block has
                // cleaned up.
                if (row.LeaseCameraId < 0)
                {
                    return DatabaseConnectionResponseEnum.Fail;
                }
                else
                {
                    return DatabaseConnectionResponseEnum.Success;
                }
            }
            finally
            {
                // Runs on success, on failure and on exception alike, and disposes the command
                // before its connection is closed.
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        DatabaseConnectionResponseEnum LeaseCameraAddSqlServer(DataStore.LeaseCameraRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraAdd");

                // SQL Server binds procedure parameters by name, so these names have to match the
                // parameters declared by the stored procedure.
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, row.LeaseDeviceId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CAMERA_ID_FIELD, SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CONNECTION_TYPE_FIELD, SqlDbType.Int, row.ConnectionType);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // The new key comes back through this InputOutput parameter, which is seeded with
                // -1. Under T-SQL OUTPUT semantics, a procedure that never assigns it sends -1
                // back, and the method then returns Fail.
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD, SqlDbType.Int, ParameterDirection.InputOutput, -1);

                cmd.ExecuteNonQuery();

                // Output values are copied back into the parameter collection once ExecuteNonQuery
                // finishes, so they can be read here. The unboxing cast expects the value to be an
                // int.
                row.LeaseCameraId = (int)cmd.Parameters["@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD].Value;

                if (row.LeaseCameraId < 0)
                {
                    return DatabaseConnectionResponseEnum.Fail;
                }
                else
                {
                    return DatabaseConnectionResponseEnum.Success;
                }
            }
            finally
            {
                // The connection is closed even when the procedure call throws.
                SqlServerConnectionClose(connection);
            }
        }

        DatabaseConnectionResponseEnum LeaseCameraAddRemote(DataStore.LeaseCameraRow row)
        {
            // Clone copies the LeaseCamera schema but none of its rows, which gives a table that
            // belongs to no DataSet. The store's own table could not be added to the new DataSet
            // because it already belongs to _dataStore.
            DataStore.LeaseCameraDataTable table = _dataStore.LeaseCamera.Clone() as DataStore.LeaseCameraDataTable;

            DataStore.LeaseCameraRow r = table.NewLeaseCameraRow();

            // ItemArray copies the column values by position, which works because the clone keeps
            // the same column order. The caller's row is left as it is, and its key is not updated
            // from anything the service returns.
            r.ItemArray = row.ItemArray;
            table.Rows.Add(r);

            DataSet ds = new DataSet();

            ds.Tables.Add(table);

            // The service receives a DataSet with one table holding one row, and its response
            // value is passed back unchanged.
            return _clientWebService.LeaseCameraAdd(ds);
        }

        /// <summary>
        /// Loads the lease cameras for one camera from the active backend and merges them into
        /// _dataStore. It returns null when DatabaseType matches no case or the backend returns
        /// null.
        /// </summary>
        public DataSet LeaseCameraGetByCameraId(int cameraId)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LeaseCameraGetByCameraIdSqlite(cameraId);
                    // SQLite and Remote results go through MergeUsingIgnoreSchema, while SQL
                    // Server results use the plain DataSet Merge. The null check skips merging
                    // when the backend returned nothing.
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = LeaseCameraGetByCameraIdSqlServer(cameraId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = LeaseCameraGetByCameraIdRemote(cameraId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }

            return ds;
        }

        DataSet LeaseCameraGetByCameraIdSqlite(int cameraId)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // The inner join keeps only lease cameras that have a matching camera row. It adds
                // that camera's Title under the lease camera's title column name, so the result
                // has the column the store's LeaseCamera table expects.
                cmd.CommandText = "SELECT ConnCamera.*, Cam.Title AS [" + LeaseCameraTable.CAMERA_TITLE_FIELD + "] " +
                "FROM [" + LeaseCameraTable.TableName + "] ConnCamera " +
                "INNER JOIN [" + CameraTable.TableName + "] Cam " +
                "ON ConnCamera." + LeaseCameraTable.CAMERA_ID_FIELD + " = Cam." + CameraTable.CAMERA_ID_FIELD + " " +
                "WHERE ConnCamera." + LeaseCameraTable.CAMERA_ID_FIELD + " = @" + LeaseCameraTable.CAMERA_ID_FIELD;

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CAMERA_ID_FIELD].Value = cameraId;

                // The array alternates source result-set names and DataStore table names. Here
                // 'Table', the adapter's default name for the first result set, maps to the
                // LeaseCamera table.
                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                ds = SqliteDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }

            return ds;
        }

        DataSet LeaseCameraGetByCameraIdSqlServer(int cameraId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraGetByCameraId");
                
                // Maps both 'Table' and 'Table1', the names a data adapter gives to the first and
                // second result sets, into LeaseCamera. A procedure that returns two result sets
                // therefore fills a single table.
                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName,
                                                       "Table1", _dataStore.LeaseCamera.TableName};

                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CAMERA_ID_FIELD, SqlDbType.Int, cameraId);

                // The finally block still runs after this return, so the connection closes once
                // the DataSet has been filled.
                return SqlServerDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        DataSet LeaseCameraGetByCameraIdRemote(int cameraId)
        {
            // The service's DataSet is merged by the public wrapper through
            // MergeUsingIgnoreSchema, the same as the SQLite result.
            return _clientWebService.LeaseCameraGetByCameraId(cameraId);
        }

        /// <summary>
        /// Same dispatch and merge as the lookup by camera id, but keyed by the lease camera id.
        /// </summary>
        public DataSet LeaseCameraGetByLeaseCameraId(int leaseCameraId)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LeaseCameraGetByLeaseCameraIdSqlite(leaseCameraId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = LeaseCameraGetByLeaseCameraIdSqlServer(leaseCameraId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = LeaseCameraGetByLeaseCameraIdRemote(leaseCameraId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseCameraIdSqlite(int leaseCameraId)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Uses the same camera join as the lookup by camera id. The WHERE column is not
                // qualified, so it resolves to the lease camera table only as long as the camera
                // table has no column with the same name.
                cmd.CommandText = "SELECT ConnCamera.*, Cam.Title AS [" + LeaseCameraTable.CAMERA_TITLE_FIELD + "]" +
                " FROM [" + LeaseCameraTable.TableName + "] ConnCamera" +
                " INNER JOIN [" + CameraTable.TableName + "] Cam" +
                " ON ConnCamera." + LeaseCameraTable.CAMERA_ID_FIELD + " = Cam." + CameraTable.CAMERA_ID_FIELD +
                " WHERE " + LeaseCameraTable.LEASE_CAMERA_ID_FIELD + " = @" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD;

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD].Value = leaseCameraId;

                // Only the first result set is mapped, which is enough for the single SELECT
                // above.
                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                ds = SqliteDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseCameraIdSqlServer(int leaseCameraId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraGetByLeaseCameraId");

                // Same two-entry mapping as the SQL Server lookup by camera id, so a first or
                // second result set from the procedure lands in LeaseCamera.
                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName,
                                                       "Table1", _dataStore.LeaseCamera.TableName};

                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD, SqlDbType.Int, leaseCameraId);

                return SqlServerDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        DataSet LeaseCameraGetByLeaseCameraIdRemote(int leaseCameraId)
        {
            return _clientWebService.LeaseCameraGetByLeaseCameraId(leaseCameraId);
        }

        /// <summary>
        /// Looks up lease cameras for a lease device and camera pair. The SQL Server variant also
        /// merges into _dataStore itself before returning, and then this wrapper merges the same
        /// DataSet.
        /// </summary>
        public DataSet LeaseCameraGetByLeaseDeviceIdAndCameraId(int leaseDeviceId, int cameraId)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LeaseCameraGetByLeaseDeviceIdAndCameraIdSqlite(leaseDeviceId, cameraId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = LeaseCameraGetByLeaseDeviceIdAndCameraIdSqlServer(leaseDeviceId, cameraId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = LeaseCameraGetByLeaseDeviceIdAndCameraIdRemote(leaseDeviceId, cameraId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseDeviceIdAndCameraIdSqlite(int leaseDeviceId, int cameraId)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Selects every lease camera column plus the device id of the joined lease device,
                // aliased to the lease camera device id column. The WHERE compares that device id
                // with a subquery over the lease device table keyed by the supplied lease device
                // id, and also requires the given camera id. The tab characters are only
                // whitespace inside the SQL.
                cmd.CommandText = "SELECT "
            + LeaseCameraTable.TableName + ".*, LeaseDevice." + LeaseDeviceTable.DEVICE_ID_FIELD + " AS [" + LeaseCameraTable.DEVICE_ID_FIELD + "]"
            + "\tFROM " + LeaseCameraTable.TableName + " " + LeaseCameraTable.TableName
+ " INNER JOIN [" + LeaseDeviceTable.TableName + "] LeaseDevice"
+ " ON LeaseDevice." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = " + LeaseCameraTable.TableName + "." + LeaseCameraTable.LEASE_DEVICE_ID_FIELD
+ " WHERE LeaseDevice." + LeaseDeviceTable.DEVICE_ID_FIELD + " = (SELECT LeaseDevice." +
LeaseDeviceTable.DEVICE_ID_FIELD
+ " FROM [" + LeaseDeviceTable.TableName + "]"
+ " WHERE [" + LeaseDeviceTable.TableName + "]." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = @" +
LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + ")"
+ " AND " + LeaseCameraTable.TableName + "." + LeaseCameraTable.CAMERA_ID_FIELD + " = @" +
LeaseCameraTable.CAMERA_ID_FIELD;

                // This parameter takes its name from LeaseDeviceTable, which matches the
                // placeholder used inside the subquery.
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD].Value = leaseDeviceId;
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CAMERA_ID_FIELD].Value = cameraId;

                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                ds = SqliteDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseDeviceIdAndCameraIdSqlServer(int leaseDeviceId, int cameraId)
        {
            DataSet ds = null;
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraGetByLeaseDeviceIdAndCameraId");

                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                SqlServerParameterAdd(cmd, "@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, leaseDeviceId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CAMERA_ID_FIELD, SqlDbType.Int, cameraId);

                // This variant merges into _dataStore here, in addition to the merge done later by
                // the public wrapper.
                ds = SqlServerDataSetGet(cmd, tableMapping);

                if (ds != null)
                    _dataStore.Merge(ds);

                return ds;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        DataSet LeaseCameraGetByLeaseDeviceIdAndCameraIdRemote(int leaseDeviceId, int cameraId)
        {
            return _clientWebService.LeaseCameraGetByLeaseDeviceIdAndCameraId(leaseDeviceId, cameraId);
        }

        /// <summary>
        /// Loads every lease camera the backend matches for a lease device id and merges the result
        /// into _dataStore.
        /// </summary>
        public DataSet LeaseCameraGetByLeaseDeviceId(int leaseDeviceId)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LeaseCameraGetByLeaseDeviceIdSqlite(leaseDeviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = LeaseCameraGetByLeaseDeviceIdSqlServer(leaseDeviceId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = LeaseCameraGetByLeaseDeviceIdRemote(leaseDeviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseDeviceIdSqlite(int leaseDeviceId)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Uses the same join and subquery as the lookup by lease device and camera, but
                // without the camera filter. Every lease camera row that the subquery condition
                // matches comes back.
                cmd.CommandText = "SELECT "
            + LeaseCameraTable.TableName + ".*, LeaseDevice." + LeaseDeviceTable.DEVICE_ID_FIELD + " AS [" + LeaseCameraTable.DEVICE_ID_FIELD + "]"
            + " FROM " + LeaseCameraTable.TableName + " " + LeaseCameraTable.TableName
+ " INNER JOIN [" + LeaseDeviceTable.TableName + "] LeaseDevice"
+ " ON LeaseDevice." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = " + LeaseCameraTable.TableName + "." + LeaseCameraTable.LEASE_DEVICE_ID_FIELD
+ " WHERE LeaseDevice." + LeaseDeviceTable.DEVICE_ID_FIELD + " = (SELECT LeaseDevice." +
LeaseDeviceTable.DEVICE_ID_FIELD
+ " FROM " + LeaseDeviceTable.TableName
+ " WHERE [" + LeaseDeviceTable.TableName + "]." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = @" +
LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + ")";

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD].Value = leaseDeviceId;

                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                ds = SqliteDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }

            return ds;
        }

        DataSet LeaseCameraGetByLeaseDeviceIdSqlServer(int leaseDeviceId)
        {
            DataSet ds = null;
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraGetByLeaseDeviceId");

                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseCamera.TableName };

                SqlServerParameterAdd(cmd, "@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, leaseDeviceId);

                // As in the device-and-camera lookup, this variant merges into _dataStore itself
                // before the wrapper merges again.
                ds = SqlServerDataSetGet(cmd, tableMapping);

                if (ds != null)
                    _dataStore.Merge(ds);

                return ds;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        DataSet LeaseCameraGetByLeaseDeviceIdRemote(int leaseDeviceId)
        {
            return _clientWebService.LeaseCameraGetByLeaseDeviceId(leaseDeviceId);
        }

        /// <summary>
        /// Deletes one lease camera record by its key on the active backend. Nothing is returned
        /// and _dataStore is not touched, so a row merged there earlier stays until it is removed
        /// separately.
        /// </summary>
        public void LeaseCameraDeleteByLeaseCameraId(int leaseCameraId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LeaseCameraDeleteByLeaseCameraIdSqlite(leaseCameraId);
                    break;
                case DatabaseType.SqlServer:
                    LeaseCameraDeleteByLeaseCameraIdSqlServer(leaseCameraId);
                    break;
                case DatabaseType.Remote:
                    LeaseCameraDeleteByLeaseCameraIdRemote(leaseCameraId);
                    break;
            }
        }

        void LeaseCameraDeleteByLeaseCameraIdSqlite(int leaseCameraId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // A hard delete of the matching row. An id that does not exist affects zero rows
                // and raises no error.
                cmd.CommandText = "DELETE from " + LeaseCameraTable.TableName + " WHERE " + LeaseCameraTable.LEASE_CAMERA_ID_FIELD + " = @" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD + ";";

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD].Value = leaseCameraId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        void LeaseCameraDeleteByLeaseCameraIdSqlServer(int leaseCameraId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                // SQL Server deletes through a purge procedure rather than inline SQL. Anything it
                // removes besides this row is decided by the procedure.
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraPurge");
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD, SqlDbType.Int, leaseCameraId);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        void LeaseCameraDeleteByLeaseCameraIdRemote(int leaseCameraId)
        {
            _clientWebService.LeaseCameraDeleteByLeaseCameraId(leaseCameraId);
        }

        /// <summary>
        /// Deletes every lease camera tied to one lease device on the active backend. Like the
        /// delete by key, it leaves _dataStore unchanged.
        /// </summary>
        public void LeaseCameraDeleteByLeaseDeviceId(int leaseDeviceId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LeaseCameraDeleteByLeaseDeviceIdSqlite(leaseDeviceId);
                    break;
                case DatabaseType.SqlServer:
                    LeaseCameraDeleteByLeaseDeviceIdSqlServer(leaseDeviceId);
                    break;
                case DatabaseType.Remote:
                    LeaseCameraDeleteByLeaseDeviceIdRemote(leaseDeviceId);
                    break;
            }
        }

        void LeaseCameraDeleteByLeaseDeviceIdSqlite(int leaseDeviceId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // One statement removes all lease camera rows for the lease device, so zero, one
                // or many rows may be deleted.
                cmd.CommandText = "DELETE from " + LeaseCameraTable.TableName + " WHERE " + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + " = @" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + ";";

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD].Value = leaseDeviceId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        void LeaseCameraDeleteByLeaseDeviceIdSqlServer(int leaseDeviceId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                // This purge procedure is keyed by the lease device id and receives the same
                // parameter name used in the inline SQLite delete.
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraPurgeByDeviceId");
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, leaseDeviceId);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        void LeaseCameraDeleteByLeaseDeviceIdRemote(int leaseDeviceId)
        {
            _clientWebService.LeaseCameraDeleteByLeaseDeviceId(leaseDeviceId);
        }

        /// <summary>
        /// Writes the row's current values back, matched by LeaseCameraId. Nothing is returned, so
        /// the caller cannot tell from this call whether any row matched.
        /// </summary>
        public void LeaseCameraUpdate(DataStore.LeaseCameraRow row)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LeaseCameraUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    LeaseCameraUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    LeaseCameraUpdateRemote(row);
                    break;
            }
        }

        void LeaseCameraUpdateSqlite(DataStore.LeaseCameraRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Updates the device, camera, connection type and user name columns only, so
                // _Active and the timestamp column keep their stored values. The tab characters
                // are plain whitespace inside the SQL.
                cmd.CommandText = "UPDATE " + LeaseCameraTable.TableName +
                "\tSET" +
                "\t" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + " = " + "@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD + "," +
                "\t" + LeaseCameraTable.CAMERA_ID_FIELD + " = " + "@" + LeaseCameraTable.CAMERA_ID_FIELD + ", " +
                LeaseCameraTable.CONNECTION_TYPE_FIELD + " = @" + LeaseCameraTable.CONNECTION_TYPE_FIELD + ", " +
                LeaseCameraTable._RLM_USER_NAME + " = " + "@RlmUserName" +
                " WHERE " + LeaseCameraTable.LEASE_CAMERA_ID_FIELD + " = @" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD;

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD].Value = row.LeaseDeviceId;

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CAMERA_ID_FIELD].Value = row.CameraId;

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.CONNECTION_TYPE_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.CONNECTION_TYPE_FIELD].Value = row.ConnectionType;

                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // The key parameter picks the row to change. A LeaseCameraId that matches no
                // stored row makes the statement update nothing, without an error.
                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD));
                cmd.Parameters["@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD].Value = row.LeaseCameraId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        void LeaseCameraUpdateSqlServer(DataStore.LeaseCameraRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseCameraUpdate");

                // The procedure receives the key along with the new values, and the names must
                // match its declared parameters.
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_CAMERA_ID_FIELD, SqlDbType.Int, row.LeaseCameraId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, row.LeaseDeviceId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CAMERA_ID_FIELD, SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(cmd, "@" + LeaseCameraTable.CONNECTION_TYPE_FIELD, SqlDbType.Int, row.ConnectionType);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        void LeaseCameraUpdateRemote(DataStore.LeaseCameraRow row)
        {
            // Uses the same clone-and-copy packing as the remote add, so the service receives a
            // single-row DataSet with the LeaseCamera schema.
            DataStore.LeaseCameraDataTable table = _dataStore.LeaseCamera.Clone() as DataStore.LeaseCameraDataTable;
            DataStore.LeaseCameraRow r = table.NewLeaseCameraRow();
            r.ItemArray = row.ItemArray;
            table.Rows.Add(r);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);

            _clientWebService.LeaseCameraUpdate(ds);
        }

        /// <summary>
        /// Data Store Access - Lease Device
        /// </summary>
        /// <param name="leaseDeviceId"></param>
        /// <returns></returns>
        public DataSet LeaseDeviceGetByLeaseDeviceId(int leaseDeviceId)
        {
            // Loads a lease device and merges it into _dataStore, with the same split between
            // backends as the lease camera reads: Merge for SQL Server and MergeUsingIgnoreSchema
            // otherwise.
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LeaseDeviceGetByLeaseDeviceIdSqlite(leaseDeviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = LeaseDeviceGetByLeaseDeviceIdSqlServer(leaseDeviceId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = LeaseDeviceGetByLeaseDeviceIdRemote(leaseDeviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }

            return ds;
        }

        DataSet LeaseDeviceGetByLeaseDeviceIdSqlite(int leaseDeviceId)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);

                // Runs two statements in one command. The first returns the lease device row with
                // its user's name and device title. The second returns the transfer requests for
                // that lease device, each with the requesting user's name and the device title.
                // Because of the inner joins, a lease device with no matching user or device row
                // yields nothing in the first result.
                cmd.CommandText = 
                "SELECT ConnLease.*, " +
                        "U." + UserTable.USER_NAME_FIELD + ", " +
                        "Div." + DeviceTable.TITLE_FIELD + " AS " + LeaseDeviceTable.DEVICE_TITLE_FIELD + " " +
                "FROM " + LeaseDeviceTable.TableName + " ConnLease " +
                        "INNER JOIN " + UserTable.TableName + " U " +
                            "ON ConnLease." + LeaseDeviceTable.USER_ID_FIELD + " = U." + UserTable.USER_ID_FIELD + " " +
                        "INNER JOIN " + DeviceTable.TableName + " Div " +
                            "ON ConnLease." + LeaseDeviceTable.DEVICE_ID_FIELD + " = Div." + DeviceTable.DEVICE_ID_FIELD + " " +
                "WHERE " + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = @" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + "; " +
                "" +
                "SELECT ConnRequest.*, " +
                        "U." + UserTable.USER_NAME_FIELD + " AS " + LeaseTransferRequestTable.REQUEST_USER_NAME_FIELD + ", " +
                        "Div." + DeviceTable.TITLE_FIELD + " AS " + LeaseTransferRequestTable.DEVICE_TITLE_FIELD + " " +
                "FROM " + LeaseTransferRequestTable.TableName + " ConnRequest " +
                        "INNER JOIN " + LeaseDeviceTable.TableName + " ConnLease " +
                            "ON ConnRequest." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = ConnLease." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " " +
                        "INNER JOIN " + UserTable.TableName + " U " +
                            "ON ConnRequest." + LeaseTransferRequestTable.REQUEST_USER_ID_FIELD + " = U." + UserTable.USER_ID_FIELD + " " +
                        "INNER JOIN " + DeviceTable.TableName + " Div " +
                            "ON ConnLease." + LeaseDeviceTable.DEVICE_ID_FIELD + " = Div." + DeviceTable.DEVICE_ID_FIELD + " " +
                "WHERE ConnRequest." + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + " = @" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD + ";";

                cmd.Parameters.Add(new SQLiteParameter("@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD));
                cmd.Parameters["@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD].Value = leaseDeviceId;

                // Only the adapter's default name for the first result set has an entry here, and
                // it maps to the LeaseDevice table.
                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseDevice.TableName };

                ds = SqliteDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }

            return ds;
        }

        DataSet LeaseDeviceGetByLeaseDeviceIdSqlServer(int LeaseDeviceId)
        {
            DataSet ds = null;
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_LeaseDeviceGetByLeaseDeviceId");

                String[] tableMapping = new String[] { System.Data.Common.DbDataAdapter.DefaultSourceTableName, _dataStore.LeaseDevice.TableName};

                // The parameter name comes from LeaseDeviceTable and has to match the stored
                // procedure's declared parameter.
                SqlServerParameterAdd(cmd, "@" + LeaseDeviceTable.LEASE_DEVICE_ID_FIELD, SqlDbType.Int, LeaseDeviceId);

                ds = SqlServerDataSetGet(cmd, tableMapping);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }

            return ds;
        }

        DataSet LeaseDeviceGetByLeaseDeviceIdRemote(int LeaseDeviceId)
        {
            // Whatever the service returns, including null, goes back to the wrapper, which merges
            // a non-null result with MergeUsingIgnoreSchema.
            return _clientWebService.LeaseDeviceGetByLeaseDeviceId(LeaseDeviceId);
        }
    }
}
