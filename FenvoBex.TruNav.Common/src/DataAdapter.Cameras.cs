/*
 * Routes camera-check, camera and custom-view data operations to one of three backends, chosen by
 * DatabaseType: SQLite with inline SQL, SQL Server through stored procedures, or a remote web
 * service client. Each public method switches on DatabaseType and calls the matching private
 * method, and camera add, update and delete then call LastActivityUpdateCamera. Every SQLite and
 * SQL Server method opens its own connection and closes it in a finally block, so no connection
 * state is shared between calls. Add methods write the new identifier back into the caller's row
 * as well as returning it. Remote methods copy the row into a one-row clone of the matching
 * _dataStore table before sending it.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {

        #region CameraCheck

        /// <summary>
        /// Updates one camera-check record through the current backend; a DatabaseType outside the
        /// three handled values throws InvalidOperationException. Unlike the camera methods, no
        /// last-activity update follows.
        /// </summary>
        public void CameraCheckUpdate(DataStore.CameraCheckRow row)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CameraCheckUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    CameraCheckUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    CameraCheckUpdateRemote(row);
                    break;
                default:
                    throw new InvalidOperationException();

            }
        }

        /// <summary>
        /// Deletes camera-check records by device, not by camera, so every check belonging to any
        /// camera of that device goes at once.
        /// </summary>
        public void CameraCheckDelete(int deviceId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CameraCheckDeleteSqlite(deviceId);
                    break;
                case DatabaseType.SqlServer:
                    CameraCheckDeleteSqlServer(deviceId);
                    break;
                case DatabaseType.Remote:
                    CameraCheckDeleteRemote(deviceId);
                    break;
                default:
                    throw new InvalidOperationException();

            }
        }

        /// <summary>
        /// Removes every CameraCheck row whose DeviceId matches; zero matching rows is not an error
        /// and simply affects nothing.
        /// </summary>
        private void CameraCheckDeleteSqlite(int deviceId)
        {
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = sqliteConnection.CreateCommand();
                sqliteCommand.CommandText = "DELETE FROM CameraCheck WHERE DeviceId=@DeviceId;";
                sqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                sqliteCommand.Parameters["@DeviceId"].Value = deviceId;

                sqliteCommand.ExecuteNonQuery();
            }
            finally
            {
                // Runs on success and on failure, disposing the command before the connection it
                // belongs to is closed.
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
        }

        /// <summary>
        /// SQL Server variant: the work is done by the stored procedure, which receives only the
        /// device id as an Int; just the connection is closed in finally, and no separate command
        /// disposal is done.
        /// </summary>
        private void CameraCheckDeleteSqlServer(int deviceId)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CameraCheckDelete");
                SqlServerParameterAdd(sqlCommand, "@DeviceId", SqlDbType.Int, deviceId);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }


        /// <summary>
        /// Remote variant: forwards the device id unchanged to the web service client.
        /// </summary>
        private void CameraCheckDeleteRemote(int deviceId)
        {
            _clientWebService.CameraCheckDelete(deviceId);
        }

        /// <summary>
        /// Matches by CameraId, not DeviceId or CameraCheckId, and rewrites UserId and
        /// ReferenceImage. If no row has that CameraId nothing changes and no error is raised.
        /// </summary>
        private void CameraCheckUpdateSqlite(DataStore.CameraCheckRow row)
        {
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = sqliteConnection.CreateCommand();
                // LastModifyDate is taken from the database clock in local time, so any
                // LastModifyDate already on the row is ignored here.
                sqliteCommand.CommandText = "" +
                    "UPDATE CameraCheck " +
                        "SET LastModifyDate=DATETIME('now', 'localtime')," +
                            "UserId=@UserId," +
                            "ReferenceImage=@ReferenceImage " +
                        "WHERE CameraId=@CameraId";
                sqliteCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                sqliteCommand.Parameters["@UserId"].Value = row.UserId;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@ReferenceImage"));
                sqliteCommand.Parameters["@ReferenceImage"].Value = row.ReferenceImage;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqliteCommand.Parameters["@CameraId"].Value = row.CameraId;

                sqliteCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
        }

        /// <summary>
        /// Sends CameraId, UserId and the reference image; the image goes as SqlDbType.Image, so a
        /// byte array is expected in row.ReferenceImage.
        /// </summary>
        private void CameraCheckUpdateSqlServer(DataStore.CameraCheckRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CameraCheckUpdate");
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@UserId", SqlDbType.Int, row.UserId);
                SqlServerParameterAdd(sqlCommand, "@ReferenceImage", SqlDbType.Image, row.ReferenceImage);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        private void CameraCheckUpdateRemote(DataStore.CameraCheckRow row)
        {
            // Clone copies the table's columns and constraints but no rows, so the table sent
            // holds exactly the one row added below.
            var table = (_dataStore.CameraCheck.Clone()) as DataStore.CameraCheckDataTable;
            var newRow = table.NewCameraCheckRow();
            // Copying ItemArray works only because the clone has the same columns in the same
            // order as the source table; the caller's row itself is not attached to the new table.
            newRow.ItemArray = row.ItemArray;
            table.Rows.Add(newRow);
            // A new DataSet wraps the single-row table so the web service receives a standalone
            // set, separate from _dataStore.
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            _clientWebService.CameraCheckUpdate(dataSet);
        }

        /// <summary>
        /// Inserts a camera-check row and returns its new id, or -1 if no id came back. Unlike the
        /// update, LastModifyDate comes from the row rather than from the database clock.
        /// </summary>
        private int CameraCheckAddSqlite(DataStore.CameraCheckRow row)
        {
            var cameraCheckId = -1;
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = sqliteConnection.CreateCommand();
                // The INSERT yields no result set, so ExecuteScalar returns the first column of
                // the trailing SELECT, which is the rowid just assigned on this connection.
                sqliteCommand.CommandText = "" +
                    "INSERT INTO CameraCheck(DeviceId, CameraId, LastModifyDate, UserId, ReferenceImage)" +
                        "VALUES(@DeviceId, @CameraId, @LastModifyDAte, @UserId, @ReferenceImage);" +
                            "SELECT last_insert_rowid() AS [CameraCheckId]";

                sqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                sqliteCommand.Parameters["@DeviceId"].Value = row.DeviceId;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqliteCommand.Parameters["@CameraId"].Value = row.CameraId;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@LastModifyDAte"));
                sqliteCommand.Parameters["@LastModifyDAte"].Value = row.LastModifyDate;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                sqliteCommand.Parameters["@UserId"].Value = row.UserId;

                // The image parameter is typed as Binary explicitly; the other parameters take
                // their type from the value assigned.
                sqliteCommand.Parameters.Add(new SQLiteParameter("@ReferenceImage", DbType.Binary));
                sqliteCommand.Parameters["@ReferenceImage"].Value = row.ReferenceImage;

                // Example: if SQLite assigns rowid 42, scalarResult is the integer 42,
                // Convert.ToInt32 gives 42, and both the row and the return value get 42.
                var scalarResult = sqliteCommand.ExecuteScalar();

                if (scalarResult != null)
                {
                    cameraCheckId = Convert.ToInt32(scalarResult);
                    row.CameraCheckId = cameraCheckId;
                }
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
            return cameraCheckId;
        }

        private int CameraCheckAddSqlServer(DataStore.CameraCheckRow row)
        {
            var cameraCheckId = -1;
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CameraCheckAdd");
                SqlServerParameterAdd(sqlCommand, "@DeviceId", SqlDbType.Int, row.DeviceId);
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@UserId", SqlDbType.Int, row.UserId);
                SqlServerParameterAdd(sqlCommand, "@ReferenceImage", SqlDbType.Image, row.ReferenceImage);

                // Size 4 matches an Int; InputOutput lets the procedure overwrite the -1 seed with
                // the generated key.
                SqlServerParameterAdd(sqlCommand, "@CameraCheckId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                sqlCommand.ExecuteNonQuery();

                // The direct cast expects the procedure to leave an int here; a DBNull value would
                // make the cast throw InvalidCastException before the row is changed.
                row.CameraCheckId = (int) sqlCommand.Parameters["@CameraCheckId"].Value;
                cameraCheckId = row.CameraCheckId;
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
            return cameraCheckId;
        }

        /// <summary>
        /// The remote service assigns the id; whatever it returns, including a negative value, is
        /// copied into the caller's row and returned.
        /// </summary>
        private int CameraCheckAddRemote(DataStore.CameraCheckRow row)
        {
            var cameraCheckId = -1;
            var table = (_dataStore.CameraCheck.Clone()) as DataStore.CameraCheckDataTable;
            var newRow = table.NewCameraCheckRow();
            newRow.ItemArray = row.ItemArray;
            table.Rows.Add(newRow);
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            cameraCheckId = _clientWebService.CameraCheckAdd(dataSet);
            row.CameraCheckId = cameraCheckId;
            return cameraCheckId;
        }

        /// <summary>
        /// Loads every CameraCheck column for one device into a new DataSet; the result is returned
        /// without being merged into _dataStore.
        /// </summary>
        private DataSet CameraCheckListSqlite(int deviceId)
        {
            DataSet ds = null;
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = SqliteCommandCreate(sqliteConnection);
                sqliteCommand = new SQLiteCommand("SELECT * FROM CameraCheck WHERE DeviceId=@DeviceId", sqliteConnection);
                sqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                sqliteCommand.Parameters["@DeviceId"].Value = deviceId;
                // Pairs ADO.NET's default result table name "Table" with the typed store's
                // CameraCheck table name, and SqliteDataSetGet receives both.
                var names = new[] { "Table", _dataStore.CameraCheck.TableName };
                ds = SqliteDataSetGet(sqliteCommand, names);
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
            return ds;
        }

        /// <summary>
        /// Loads the device's camera checks through a stored procedure, using the same table-name
        /// pair as the SQLite variant.
        /// </summary>
        private DataSet CameraCheckListSqlServer(int deviceId)
        {
            DataSet ds = null;
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(this.ConnectionString);
                var sqlCommand = this.SqlServerCommandCreate(sqlConnection, "SN2_SP_CameraCheckGetList");
                SqlServerParameterAdd(sqlCommand, "@DeviceId", SqlDbType.Int, deviceId);

                var names = new[] { "Table", _dataStore.CameraCheck.TableName };
                ds = SqlServerDataSetGet(sqlCommand, names);
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
            // Only after a DataSet came back is the store's LastActivity table emptied; a null
            // result leaves it as it was, and the SQLite and remote variants never clear it.
            if (ds != null)
            {
                _dataStore.LastActivity.Clear();
            }
            return ds;
        }


        /// <summary>
        /// Returns the service's DataSet as is, with no merge and no change to LastActivity.
        /// </summary>
        private DataSet CameraCheckListRemote(int deviceId)
        {
            return _clientWebService.CameraCheckGetList(deviceId);
        }

        #endregion CameraCheck

        #region Camera

        // Add has to populate cameraId or Guid key in table for Merge

        public int CameraAdd(DataStore.CameraRow row)
        {
            // Starts at 0, so a DatabaseType matching no case inserts nothing and returns 0;
            // LastActivityUpdateCamera still runs in that case.
            var id = 0;
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    id = CameraAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    id = CameraAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    id = CameraAddRemote(row);
                    break;
            }
            LastActivityUpdateCamera();
            return id;
        }

        /// <summary>
        /// Inserts a camera and returns its new rowid, or -1 if none came back. _Active is fixed to
        /// 1 and _RlmDateTime is set from the database's local clock, so neither is read from the
        /// row.
        /// </summary>
        private int CameraAddSqlite(DataStore.CameraRow row)
        {
            var cameraId = -1;
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = SqliteCommandCreate(sqliteConnection);
                // The trailing SELECT returns the rowid assigned by the INSERT, which
                // ExecuteScalar picks up as the new CameraId.
                sqliteCommand.CommandText = "" +
                        "INSERT INTO Camera(" +
                            "DeviceId, CameraNumber, Title, PTZEnabled, Visible, IsIp, Address, Port, " +
                            "UserName, Password, Manufacturer, Model, Type, Settings, _Active, " +
                            "_RlmUserName, _RlmDateTime, CameraInfo) " +
                        "VAlUES (@DeviceId, @CameraNumber, @Title, @PTZEnabled, " +
                            "@Visible, @IsIp, @Address, @Port, " +
                            "@UserName, @Password, @Manufacturer, " +
                            "@Model, @Type, @Settings, 1, " +
                            "@RlmUserName, DATETIME('now', 'localtime'), @CameraInfo);" +
                            "SELECT last_insert_rowid() AS [CameraId]";

                sqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                sqliteCommand.Parameters["@DeviceId"].Value = row.DeviceId;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraNumber"));
                sqliteCommand.Parameters["@CameraNumber"].Value = row.CameraNumber;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Title"));
                sqliteCommand.Parameters["@Title"].Value = row.Title;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@PTZEnabled"));
                sqliteCommand.Parameters["@PTZEnabled"].Value = row.PTZEnabled;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Visible"));
                sqliteCommand.Parameters["@Visible"].Value = row.Visible;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@IsIp"));
                sqliteCommand.Parameters["@IsIp"].Value = row.IsIp;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Address"));
                sqliteCommand.Parameters["@Address"].Value = row.Address;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Port"));
                sqliteCommand.Parameters["@Port"].Value = row.Port;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@UserName"));
                sqliteCommand.Parameters["@UserName"].Value = row.UserName;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Password"));
                sqliteCommand.Parameters["@Password"].Value = row.Password;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Manufacturer"));
                sqliteCommand.Parameters["@Manufacturer"].Value = row.Manufacturer;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Model"));
                sqliteCommand.Parameters["@Model"].Value = row.Model;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Type"));
                sqliteCommand.Parameters["@Type"].Value = row.Type;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Settings"));
                sqliteCommand.Parameters["@Settings"].Value = row.Settings;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqliteCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraInfo"));
                // Typed DataSet property getters throw StrongTypingException when the column holds
                // DBNull, so the null check must come before reading CameraInfo.
                if (row.IsCameraInfoNull())
                    sqliteCommand.Parameters["@CameraInfo"].Value = DBNull.Value;
                else
                    sqliteCommand.Parameters["@CameraInfo"].Value = row.CameraInfo;

                // When a value returns it is written into row.CameraId, as the Merge note above
                // the public method requires.
                var scalarResult = sqliteCommand.ExecuteScalar();

                if (scalarResult != null)
                {
                    cameraId = Convert.ToInt32(scalarResult);
                    row.CameraId = cameraId;
                }
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
            return cameraId;
        }

        private int CameraAddSqlServer(DataStore.CameraRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CreateCamera");
                SqlServerParameterAdd(sqlCommand, "@DeviceId", SqlDbType.Int, row.DeviceId);
                SqlServerParameterAdd(sqlCommand, "@CameraNumber", SqlDbType.Int, row.CameraNumber);
                SqlServerParameterAdd(sqlCommand, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(sqlCommand, "@PtzEnabled", SqlDbType.TinyInt, row.PTZEnabled);
                SqlServerParameterAdd(sqlCommand, "@Visible", SqlDbType.TinyInt, row.Visible);
                SqlServerParameterAdd(sqlCommand, "@IsIp", SqlDbType.TinyInt, row.IsIp);
                SqlServerParameterAdd(sqlCommand, "@Address", SqlDbType.NVarChar, row.Address);
                SqlServerParameterAdd(sqlCommand, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(sqlCommand, "@UserName", SqlDbType.NVarChar, row.UserName);
                SqlServerParameterAdd(sqlCommand, "@Password", SqlDbType.NVarChar, row.Password);
                SqlServerParameterAdd(sqlCommand, "@Manufacturer", SqlDbType.NVarChar, row.Manufacturer);
                SqlServerParameterAdd(sqlCommand, "@Model", SqlDbType.NVarChar, row.Model);
                SqlServerParameterAdd(sqlCommand, "@Type", SqlDbType.NVarChar, row.Type);
                SqlServerParameterAdd(sqlCommand, "@Settings", SqlDbType.NVarChar, row.Settings);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // Convert.DBNull is passed for a null CameraInfo so the typed getter is never
                // called on a null column.
                SqlServerParameterAdd(sqlCommand, "@CameraInfo", SqlDbType.NVarChar, row.IsCameraInfoNull() ? Convert.DBNull : row.CameraInfo);
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);


                sqlCommand.ExecuteNonQuery();

                // The output is stored in the row before the check. Example: if the procedure
                // keeps the -1 seed, row.CameraId becomes -1 and DuplicateTitleException is
                // thrown, and the finally still closes the connection.
                row.CameraId = (int) sqlCommand.Parameters["@CameraId"].Value;
                if (row.CameraId == -1)
                {
                    throw new DuplicateTitleException();
                }
                return row.CameraId;
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Sends a one-row copy of the camera to the service, which returns the new id written into
        /// the row.
        /// </summary>
        private int CameraAddRemote(DataStore.CameraRow row)
        {
            try
            {
                var table = (_dataStore.Camera.Clone()) as DataStore.CameraDataTable;
                var newRow = table.NewCameraRow();
                newRow.ItemArray = row.ItemArray;
                table.Rows.Add(newRow);
                var dataSet = new DataSet();
                dataSet.Tables.Add(table);
                row.CameraId = _clientWebService.CameraAdd(dataSet);
            }
            catch (Exception )
            {
                throw new DuplicateTitleException();
            }
            return row.CameraId;
        }
        
        /// <summary>
        /// Updates a camera through the current backend and then records camera activity. An
        /// unmatched DatabaseType updates nothing, but LastActivityUpdateCamera still runs.
        /// </summary>
        public void CameraUpdate(DataStore.CameraRow row)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CameraUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    CameraUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    CameraUpdateRemote(row);
                    break;
            }
            LastActivityUpdateCamera();
        }

        /// <summary>
        /// Rewrites every editable camera column for the row's CameraId and refreshes _RlmDateTime
        /// from the database clock. DeviceId and _Active are left unchanged.
        /// </summary>
        private void CameraUpdateSqlite(DataStore.CameraRow row)
        {
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = sqliteConnection.CreateCommand();
                // The SET clause names the user column Username, while the INSERT in
                // CameraAddSqlite uses UserName.
                sqliteCommand.CommandText = "UPDATE Camera SET " +
                    "CameraNumber=@CameraNumber, " +
                    "Title=@Title," +
                    "PTZEnabled=@PTZEnabled, " +
                    "Visible=@Visible, " +
                    "IsIp=@IsIp," +
                    "Address=@Address, " +
                    "Port=@Port," +
                    "Username=@Username, " +
                    "Password=@Password, " +
                    "Manufacturer=@Manufacturer," +
                    "Model=@Model, " +
                    "Type=@Type, " +
                    "Settings=@Settings, " +
                    "CameraInfo=@CameraInfo," +
                    "_RlmUserName=@RlmUserName, " +
                    "_RlmDateTime=DATETIME('now', 'localtime') " +
                    "WHERE CameraId=@CameraId";
                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraNumber"));
                sqliteCommand.Parameters["@CameraNumber"].Value = row.CameraNumber;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Title"));
                sqliteCommand.Parameters["@Title"].Value = row.Title;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@PTZEnabled"));
                sqliteCommand.Parameters["@PTZEnabled"].Value = row.PTZEnabled;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Visible"));
                sqliteCommand.Parameters["@Visible"].Value = row.Visible;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@IsIp"));
                sqliteCommand.Parameters["@IsIp"].Value = row.IsIp;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Address"));
                sqliteCommand.Parameters["@Address"].Value = row.Address;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Port"));
                sqliteCommand.Parameters["@Port"].Value = row.Port;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Username"));
                sqliteCommand.Parameters["@Username"].Value = row.UserName;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Password"));
                sqliteCommand.Parameters["@Password"].Value = row.Password;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Manufacturer"));
                sqliteCommand.Parameters["@Manufacturer"].Value = row.Manufacturer;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Model"));
                sqliteCommand.Parameters["@Model"].Value = row.Model;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Type"));
                sqliteCommand.Parameters["@Type"].Value = row.Type;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@Settings"));
                sqliteCommand.Parameters["@Settings"].Value = row.Settings;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqliteCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqliteCommand.Parameters["@CameraId"].Value = row.CameraId;

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraInfo"));
                // Same DBNull guard as in the insert, so a camera whose CameraInfo is null clears
                // the stored value.
                if (row.IsCameraInfoNull())
                    sqliteCommand.Parameters["@CameraInfo"].Value = DBNull.Value;
                else
                    sqliteCommand.Parameters["@CameraInfo"].Value = row.CameraInfo;

                sqliteCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
        }

        /// <summary>
        /// Sends the same fields as the create procedure plus CameraId. No output value is read
        /// back after execution, so this method returns nothing either way.
        /// </summary>
        private void CameraUpdateSqlServer(DataStore.CameraRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_UpdateCamera");
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@CameraNumber", SqlDbType.Int, row.CameraNumber);
                SqlServerParameterAdd(sqlCommand, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(sqlCommand, "@PtzEnabled", SqlDbType.TinyInt, row.PTZEnabled);
                SqlServerParameterAdd(sqlCommand, "@Visible", SqlDbType.TinyInt, row.Visible);
                SqlServerParameterAdd(sqlCommand, "@IsIp", SqlDbType.TinyInt, row.IsIp);
                SqlServerParameterAdd(sqlCommand, "@Address", SqlDbType.NVarChar, row.Address);
                SqlServerParameterAdd(sqlCommand, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(sqlCommand, "@UserName", SqlDbType.NVarChar, row.UserName);
                SqlServerParameterAdd(sqlCommand, "@Password", SqlDbType.NVarChar, row.Password);
                SqlServerParameterAdd(sqlCommand, "@Manufacturer", SqlDbType.NVarChar, row.Manufacturer);
                SqlServerParameterAdd(sqlCommand, "@Model", SqlDbType.NVarChar, row.Model);
                SqlServerParameterAdd(sqlCommand, "@Type", SqlDbType.NVarChar, row.Type);
                SqlServerParameterAdd(sqlCommand, "@Settings", SqlDbType.NVarChar, row.Settings);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(sqlCommand, "@CameraInfo", SqlDbType.NVarChar, row.IsCameraInfoNull() ? Convert.DBNull : row.CameraInfo);
                SqlServerParameterAdd(sqlCommand, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Same one-row clone-and-send pattern as CameraAddRemote, but without the exception
        /// mapping, so service errors reach the caller unchanged.
        /// </summary>
        private void CameraUpdateRemote(DataStore.CameraRow row)
        {
            var table = (_dataStore.Camera.Clone()) as DataStore.CameraDataTable;
            var newRow = table.NewCameraRow();
            newRow.ItemArray = row.ItemArray;
            table.Rows.Add(newRow);
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            _clientWebService.CameraUpdate(dataSet);
        }
        
        /// <summary>
        /// Deletes a camera and its dependent records through the current backend, then records
        /// camera activity; an unmatched DatabaseType deletes nothing.
        /// </summary>
        public void CameraDelete(int cameraId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CameraDeleteSqlite(cameraId);
                    break;
                case DatabaseType.SqlServer:
                    CameraDeleteSqlServer(cameraId);
                    break;
                case DatabaseType.Remote:
                    CameraDeleteRemote(cameraId);
                    break;
            }
            LastActivityUpdateCamera();
        }

        /// <summary>
        /// All six DELETE statements run in one ExecuteNonQuery call with a single bound parameter.
        /// </summary>
        private void CameraDeleteSqlite(int cameraId)
        {
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = sqliteConnection.CreateCommand();
                // Order matters: sequence presets are found through PtzSequences, so they must be
                // deleted before their sequences, and the Camera row itself is removed last, after
                // its dependent rows.
                sqliteCommand.CommandText = "" +
                    "DELETE from NotificationHistory WHERE cameraId=@cameraId; " +
                    "DELETE from PtzSequencePresets WHERE SequenceId in ( " +
                        "SELECT PtzSequenceId FROM PtzSequences WHERE CameraId = @CameraId); " +
                    "DELETE from PtzSequences WHERE " +
                        " CameraId  = @CameraId; " +
                    "DELETE from PtzPresets WHERE " +
                        " CameraId = @CameraId; " +
                    "DELETE from LeaseCamera WHERE CameraId = @CameraId; " +
                    "DELETE from Camera WHERE CameraId = @CameraId;";

                sqliteCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqliteCommand.Parameters["@CameraId"].Value = cameraId;
                sqliteCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
        }

        private void CameraDeleteSqlServer(int cameraId)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                var sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_PurgeCamera");
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, cameraId);
                SqlServerParameterAdd(sqlCommand, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Forwards the camera id to the web service, which performs the delete remotely.
        /// </summary>
        private void CameraDeleteRemote(int cameraId)
        {
            _clientWebService.CameraDelete(cameraId);
        }

        #endregion

        #region CustomViews

        /// <summary>
        /// Loads custom views for a user and merges them into _dataStore before returning the
        /// loaded DataSet. SQLite and remote results go through MergeUsingIgnoreSchema, while SQL
        /// Server results use DataSet.Merge directly. A null result, or a DatabaseType matching no
        /// case, returns null and merges nothing.
        /// </summary>
        public DataSet CustomViewsPopulate(int userId)
        {
            DataSet ds = null;
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = CustomViewsPopulateSqlite(userId);
                    if (ds != null)
                    {
                        MergeUsingIgnoreSchema(ds); 
                    }
                    break;
                case DatabaseType.SqlServer:
                    ds = CustomViewsPopulateSqlServer(userId);
                    if (ds != null)
                    {
                        _dataStore.Merge(ds);
                    }
                    break;
                case DatabaseType.Remote:
                    ds = CustomViewsPopulateRemote(userId);
                    if (ds != null)
                    {
                        MergeUsingIgnoreSchema(ds);
                    }
                    break;
            }
            return ds;
        }

        private DataSet CustomViewsPopulateSqlite(int userId)
        {
            DataSet ds = null;
            SQLiteConnection sqliteConnection = null;
            SQLiteCommand sqliteCommand = null;
            try
            {
                sqliteConnection = SqliteConnectionOpen();
                sqliteCommand = SqliteCommandCreate(sqliteConnection);
                // Returns the user's own views plus those stored under UserId 1, sorted by title.
                // Example: userId 5 yields rows with UserId 5 or 1, and userId 1 yields the UserId
                // 1 rows once, since OR does not duplicate rows.
                sqliteCommand.CommandText = "SELECT * FROM CustomView WHERE UserId = @UserId or UserId = 1 ORDER BY Title ASC";
                sqliteCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                sqliteCommand.Parameters["@UserId"].Value = userId;
                // Uses the same "Table" and typed-table-name pair as the camera-check list, so the
                // result can be named to match _dataStore.CustomView before the caller merges it.
                var names = new[] { "Table", _dataStore.CustomView.TableName };
                ds = SqliteDataSetGet(sqliteCommand, names);
            }
            finally
            {
                SqliteCommandDispose(sqliteCommand);
                SqliteConnectionClose(sqliteConnection);
            }
            return ds;
        }

        #endregion CustomViews
    }
}
