/*
 * Carries out device, device-folder and event-center notification writes against one of three back
 * ends: a local SQLite database, SQL Server, or a remote web service. Each public method switches
 * on DatabaseType to a private method for that back end, then records the change through a
 * LastActivity call. The SQLite paths build their own SQL and open and close a connection on every
 * call. The SQL Server paths mostly call stored procedures through shared helpers. The remote
 * paths either pass ids to _clientWebService or copy the row into a one-row DataSet. A duplicate
 * folder title on add or update becomes DuplicateTitleException on all three back ends.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This class contains methods for doing basic database operations.
    /// Can be used either locally or remotely if there is a connection with a
    /// remote database.
    /// </summary>
    public partial class DataAdapter
    {
        /// <summary>
        /// Updates the sql server device.
        /// </summary>
        /// <param name="row">DataStore.DeviceRow object containing updated information.</param>
        private void DeviceUpdateSqlServer(DataStore.DeviceRow row)
        {
            // The connection is declared outside the try so that the finally block can reach it.
            // It stays null if SqlServerConnectionOpen throws, and the finally still passes it to
            // SqlServerConnectionClose.
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // Rewrites every editable column of one Device row, matched by DeviceId.
                // _RlmDateTime is set by the server's CURRENT_TIMESTAMP, so the stamp follows the
                // SQL Server clock rather than this machine's clock.
                SqlCommand cmd =
                    new SqlCommand(
                        "UPDATE Device SET DeviceFolderId=@DeviceFolderId, Title=@Title, DeviceTypeCode=@DeviceType, DeviceAddress=@DeviceAddress,  DeviceInfo=@DeviceInfo, Port= @Port, DeviceFirmwareCode= @Firmware, DeviceFirmwareDateTime=@FirmwareDateTime, SerialNumber=@SerialNumber, ChannelCount=@ChannelCount, ConnectionStreamingTypeCode=@StreamingType, EtherNetUsername=@Username, EtherNetPassword= @Password, ModelName=@ModelName, ContactName=@ContactName, ContactPhone=@ContactPhone, ContactStreet=@ContactStreet, ContactCity=@ContactCity, ContactState_Province=@ContactState_Province, ContactPostalCode=@ContactPostalCode, ContactRegion_Country=@ContactRegion_Country, Notes=@Notes, Settings=@Settings, MacAddress=@MacAddress,_RlmUserName=@RlmUserName, IsVerified=@IsVerified, _Active=@Active,_RlmDateTime=CURRENT_TIMESTAMP where DeviceId=@DeviceId");
                // SqlClient binds parameters by name, so the Add calls below do not need to follow
                // the order of the placeholders in the SQL text.
                cmd.Connection = conn;
                SqlServerParameterAdd(cmd, "@DeviceId", SqlDbType.Int, row.DeviceId);
                // Each optional column is checked with its Is...Null method first and is sent as
                // DBNull when empty. An empty value therefore clears the stored column.
                SqlServerParameterAddNullable(cmd, "@DeviceFolderId", SqlDbType.Int,
                                          (row.IsDeviceFolderIdNull()
                                           ? Convert.DBNull
                                           : (object)row.DeviceFolderId));
                SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(cmd, "@DeviceType", SqlDbType.VarChar, row.DeviceTypeCode);
                SqlServerParameterAdd(cmd, "@DeviceAddress", SqlDbType.VarChar, row.DeviceAddress);
                SqlServerParameterAdd(cmd, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(cmd, "@Password", SqlDbType.VarChar,
                                       (row.IsEtherNetPasswordNull() ? Convert.DBNull : (object)row.EtherNetPassword));
                SqlServerParameterAdd(cmd, "@Username", SqlDbType.VarChar,
                                       (row.IsEthernetUsernameNull() ? Convert.DBNull : (object)row.EthernetUsername));
                SqlServerParameterAdd(cmd, "@Firmware", SqlDbType.VarChar, row.DeviceFirmwareCode);
                SqlServerParameterAdd(cmd, "@FirmwareDateTime", SqlDbType.DateTime, row.DeviceFirmwareDateTime);
                SqlServerParameterAdd(cmd, "@SerialNumber", SqlDbType.VarChar, row.SerialNumber);
                SqlServerParameterAdd(cmd, "@ChannelCount", SqlDbType.Int, row.ChannelCount);
                SqlServerParameterAdd(cmd, "@StreamingType", SqlDbType.VarChar, row.ConnectionStreamingTypeCode);
                SqlServerParameterAddNullable(cmd, "@ModelName", SqlDbType.VarChar, row.ModelName);
                SqlServerParameterAddNullable(cmd, "@ContactName", SqlDbType.NVarChar,
                                          (row.IsContactNameNull() ? Convert.DBNull : (object)row.ContactName));
                SqlServerParameterAdd(cmd, "@ContactPhone", SqlDbType.VarChar,
                                       (row.IsContactPhoneNull() ? Convert.DBNull : (object)row.ContactPhone));
                SqlServerParameterAddNullable(cmd, "@ContactStreet", SqlDbType.NVarChar,
                                          (row.IsContactStreetNull() ? Convert.DBNull : (object)row.ContactStreet));
                SqlServerParameterAddNullable(cmd, "@ContactCity", SqlDbType.NVarChar,
                                          (row.IsContactCityNull() ? Convert.DBNull : (object)row.ContactCity));
                SqlServerParameterAddNullable(cmd, "@ContactState_Province", SqlDbType.NVarChar,
                                          (row.IsContactState_ProvinceNull() ? Convert.DBNull : (object)row.ContactState_Province));
                SqlServerParameterAddNullable(cmd, "@ContactPostalCode", SqlDbType.VarChar,
                                          (row.IsContactPostalCodeNull() ? Convert.DBNull : (object)row.ContactPostalCode));
                SqlServerParameterAddNullable(cmd, "@ContactRegion_Country", SqlDbType.NVarChar,
                                          (row.IsContactRegion_CountryNull() ? Convert.DBNull : (object)row.ContactRegion_Country));
                SqlServerParameterAddNullable(cmd, "@Notes", SqlDbType.NVarChar,
                                                               (row.IsNotesNull() ? Convert.DBNull : (object)row.Notes));
                SqlServerParameterAddNullable(cmd, "@Settings", SqlDbType.NVarChar,
                                                               (row.IsSettingsNull() ? Convert.DBNull : (object)row.Settings));
                SqlServerParameterAdd(cmd, "@IsVerified", SqlDbType.Bit, row.IsVerified);
                SqlServerParameterAdd(cmd, "@Active", SqlDbType.Bit, row._Active);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAddNullable(cmd, "@DeviceInfo", SqlDbType.NVarChar,
                                                               (row.IsDeviceInfoNull() ? Convert.DBNull : (object)row.DeviceInfo));
                SqlServerParameterAddNullable(cmd, "@MacAddress", SqlDbType.VarChar,
                                                               (row.IsMacAddressNull() ? Convert.DBNull : (object)row.MacAddress));
                // The affected-row count is ignored, so an unknown DeviceId changes nothing and
                // raises no error.
                cmd.ExecuteNonQuery();
                return;
            }
            catch (SqlException sqlEx)
            {
                // Only a SqlException whose message equals this text exactly becomes
                // DuplicateTitleException, which matches how the folder methods report duplicates.
                // Every other SqlException is thrown again.
                if (sqlEx.Message == "DirectoryItemTitleNotUnique")
                {
                    throw new DuplicateTitleException();
                }
                throw sqlEx;
            }
            finally
            {
                // Runs after the normal return and on every exception path, so the connection
                // opened above is released once per call.
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Updates the device.
        /// </summary>
        /// <param name="row">DataStore.DeviceRow object containing device to update.</param>
        private void DeviceUpdateRemote(DataStore.DeviceRow row)
        {
            // Clone copies only the Device table's schema, not its rows, which gives an empty
            // table of the same shape to carry a single row.
            DataStore.DeviceDataTable dataTable = (DataStore.DeviceDataTable)_dataStore.Device.Clone();
            DataStore.DeviceRow deviceRow = dataTable.NewDeviceRow();
            // ItemArray copies all column values at once. This relies on row having the same
            // column layout as _dataStore.Device.
            deviceRow.ItemArray = row.ItemArray;
            dataTable.Rows.Add(deviceRow);
            // The service takes a DataSet, so the one-row table is wrapped in a new set. The
            // caller's row is not added to it and is left unchanged.
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(dataTable);
            _clientWebService.DeviceUpdate(dataSet);
        }

        /// <summary>
        /// Deletes the device with the passed in id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        public void DeviceDelete(int deviceId)
        {
            // Picks the back end from DatabaseType. A value matching no case deletes nothing, but
            // the activity updates below still run.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    DeviceDeleteSqlite(deviceId);
                    break;
                case DatabaseType.SqlServer:
                    DeviceDeleteSqlServer(deviceId);
                    break;
                case DatabaseType.Remote:
                    DeviceDeleteRemote(deviceId);
                    break;
            }

            // Both device and notification activity are recorded because deleting a device also
            // removes its NotificationHistory rows, as the SQLite batch below shows.
            LastActivityUpdateDevice();
            LastActivityUpdateNotification();
        }

        /// <summary>
        /// Deletes the device with the passed in ID and its dependent records for Sqlite.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        private void DeviceDeleteSqlite(int deviceId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;
            SQLiteTransaction sqlTransaction = null;

            try
            {
                conn = SqliteConnectionOpen();
                // Every statement in the batch runs inside this one transaction. Either the device
                // and all its dependent rows are removed, or none are.
                sqlTransaction = conn.BeginTransaction();
                cmd = conn.CreateCommand();
                cmd.Transaction = sqlTransaction;
                // Child rows are deleted before their parents. Rows that are found through the
                // LeaseDevice and Camera subqueries must go before those parent tables are
                // emptied; otherwise the subqueries would match nothing and the dependents would
                // remain. The order is: notification history and diagnostics, then lease transfer
                // requests and lease cameras, then lease devices, then sequence presets (reached
                // through sequences and cameras), then sequences and presets, then cameras, and
                // the device last.
                cmd.CommandText =
                                "DELETE from NotificationHistory WHERE DeviceId=@DeviceId; "
                                + "DELETE from Diagnostic WHERE DeviceId= @DeviceId; "
                                + "DELETE from LeaseTransferRequest WHERE LeaseDeviceId IN "
                                + "(SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId=@DeviceId); "
                                + "DELETE from LeaseCamera WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice "
                                + "WHERE DeviceId = @DeviceId); "
                                + "DELETE from LeaseCamera WHERE LeaseDeviceId IN (SELECT LeaseDeviceId"
                                + " FROM LeaseDevice WHERE DeviceId = @DeviceId); "
                                + "DELETE from LeaseDevice WHERE DeviceId=@DeviceId; "
                                + "DELETE from PtzSequencePresets WHERE SequenceId in ( "
                                + "SELECT PtzSequenceId FROM PtzSequences "
                                + "WHERE CameraId in (SELECT CameraId FROM Camera WHERE DeviceId= @DeviceId)); "
                                + "DELETE from PtzSequences WHERE  CameraId in (SELECT CameraId FROM Camera "
                                + "WHERE DeviceId = @DeviceId); "
                                + "DELETE from PtzPresets WHERE  CameraId in (SELECT CameraId FROM Camera "
                                + "WHERE DeviceId = @DeviceId); "
                                + "DELETE from Camera WHERE DeviceId = @DeviceId; "
                                + "DELETE from Device WHERE DeviceId = @DeviceId;";
                // One named parameter serves every statement in the batch, so a single value binds
                // DeviceId in all of them.
                cmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                cmd.Parameters["@DeviceId"].Value = deviceId;
                cmd.ExecuteNonQuery();
                // Reached only when the whole batch succeeded. Any failing statement jumps to the
                // catch before this point.
                sqlTransaction.Commit();
            }
            catch (Exception sqlEx)
            {
                // Rollback the transaction, then pass the error on: the device was not deleted.
                sqlTransaction.Rollback();
                throw;
            }
            finally
            {
                // Cleanup runs after either commit or rollback. The command is disposed before the
                // connection it uses.
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Purges the device with the passed in ID for SqlServer.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        private void DeviceDeleteSqlServer(int deviceId)
        {

            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // The whole purge is done by the stored procedure named here. Unlike the SQLite
                // path, this method issues no statements for individual tables.
                SqlCommand cmd = SqlServerCommandCreate(conn, "SN2_SP_PurgeDevice");
                SqlServerParameterAdd(cmd, "@DeviceId", SqlDbType.Int, deviceId);
                // This is an InputOutput integer of size 4, seeded with -1. This method does not
                // read its value after execution.
                SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4,
                                                ParameterDirection.InputOutput, -1);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Deletes the device with the passed in ID for remote.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        private void DeviceDeleteRemote(int deviceId)
        {
            // Only the id is passed on; the local _dataStore is not touched by this call.
            _clientWebService.DeviceDelete(deviceId);
        }

        /// <summary>
        /// Device the update connection.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="row">The row.</param>
        public void DeviceUpdateConnection(int deviceId, DataStore.DeviceRow row)
        {
            // Changes only the active and verified flags plus the change time. With
            // DatabaseType.Remote nothing is written, yet LastActivityUpdateDevice still runs
            // after the switch.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    DeviceUpdateConnectionSqlite(deviceId, row);
                    break;
                case DatabaseType.SqlServer:
                    DeviceUpdateConnectionSqlServer(deviceId, row);
                    break;
                case DatabaseType.Remote:
                    // Do nothing.
                    break;
            }

            LastActivityUpdateDevice();
        }

        /// <summary>
        /// Device the update.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="row">The row.</param>
        private void DeviceUpdateConnectionSqlite(int deviceId, DataStore.DeviceRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                // The time comes from SQLite's DATETIME('now', 'localtime'), so it uses the local
                // clock of the machine running SQLite.
                cmd.CommandText =
                    "UPDATE Device SET _Active = @Active, IsVerified = @IsVerified, _RlmDateTime = DATETIME('now', 'localtime') where DeviceId = @DeviceId";
                cmd.Parameters.Add(new SQLiteParameter("@Active"));
                cmd.Parameters["@Active"].Value = row._Active;
                cmd.Parameters.Add(new SQLiteParameter("@IsVerified"));
                cmd.Parameters["@IsVerified"].Value = row.IsVerified;
                cmd.Parameters.Add(new SQLiteParameter("@DeviceId"));
                // The id comes from the deviceId argument, not from row.DeviceId; the row supplies
                // only the two flags. If the two ids differ, the device named by deviceId is the
                // one changed.
                cmd.Parameters["@DeviceId"].Value = deviceId;
                // There is no row-count check, so an unknown id updates nothing and raises no
                // error.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Device the update.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="row">The row.</param>
        private void DeviceUpdateConnectionSqlServer(int deviceId, DataStore.DeviceRow row)
        {
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // Unlike the SQLite version, the time is sent from this machine's DateTime.Now
                // instead of being taken from the database clock.
                SqlCommand cmd = new SqlCommand("Update Device set _Active=@Active, IsVerified = @IsVerified, _RlmDateTime=@RlmDateTime where DeviceId = @DeviceId", conn);
                SqlServerParameterAdd(cmd, "@DeviceId", SqlDbType.Int, deviceId);
                SqlServerParameterAdd(cmd, "@Active", SqlDbType.Bit, row._Active);
                SqlServerParameterAdd(cmd, "@IsVerified", SqlDbType.Bit, row.IsVerified);
                SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, DateTime.Now);
                // ExecuteScalar runs the UPDATE. An UPDATE returns no result set, so the scalar it
                // yields is discarded.
                cmd.ExecuteScalar();
                return;
            }
            catch (SqlException sqlEx)
            {
                // The SqlException is wrapped in a plain Exception that carries only its ToString
                // text. Callers that catch SqlException will not catch this, and the original is
                // not set as InnerException.
                throw new Exception(sqlEx.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Adds a new device folder to the database.  Throws DuplicateTitleException if there is already a
        /// folder with the same title.
        /// </summary>
        /// <param name="row">Row of device folder data to add.</param>
        /// <returns>Identity of new record.</returns>
        public int DeviceFolderAdd(DataStore.DeviceFolderRow row)
        {
            // Starts at 0, which is what the caller gets if DatabaseType matches no case.
            int result = 0;
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    result = DeviceFolderAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    result = DeviceFolderAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    result = DeviceFolderAddRemote(row);
                    break;
            }

            // Activity is recorded only after the add returns normally. A DuplicateTitleException
            // or any other exception from the back-end method skips this call.
            LastActivityUpdateDeviceFolder();
            return result;
        }

        /// <summary>
        /// Returns true when an active folder with the same title already exists under the same
        /// parent. It queries through the connection the caller opened, and the caller turns true
        /// into DuplicateTitleException.
        /// </summary>
        private bool IsDuplicateFolderTitle(SQLiteConnection conn, DataStore.DeviceFolderRow row)
        {
            // The parent id is copied into a nullable, so a root folder, whose ParentFolderId is
            // null in the row, is matched against SQL NULL.
            int? parentId = null;
            if (!row.IsParentFolderIdNull())
                parentId = row.ParentFolderId;

            // A parent id below -1 counts as a duplicate without any query. A null parent compares
            // as false here and goes on to the query. For example, -2 returns true at once, while
            // -1 and null do not.
            if(parentId < -1)
                return true;

            SQLiteCommand cmd = SqliteCommandCreate(conn);
            // SQL '=' is never true against NULL, so the second branch lets two root folders, both
            // with null parents, match each other. Only rows with _Active = 1 are counted, so an
            // inactive folder's title can be reused.
            cmd.CommandText = @"SELECT * FROM DeviceFolder WHERE Title = @Title AND _Active =1 " +
                              "AND (ParentFolderID = @ParentDeviceFolderId OR (ParentFolderID is null" +
                              " AND @ParentDeviceFolderId is null) )";
            cmd.Parameters.Add(new SQLiteParameter("@Title"));
            cmd.Parameters["@Title"].Value = row.Title;
            cmd.Parameters.Add(new SQLiteParameter("@ParentDeviceFolderId"));
            cmd.Parameters["@ParentDeviceFolderId"].Value = parentId;

            // ExecuteScalar returns the first column of the first row, or null when no row
            // matched. Any non-null result means a clash.
            if (cmd.ExecuteScalar() != null)
                return true;

            return false;
        }

        /// <summary>
        /// Device folder add sqlite.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>Device folder of new record.</returns>
        private int DeviceFolderAddSqlite(DataStore.DeviceFolderRow row)
        {
            // Stays 0 if the insert yields no id, and 0 is then returned to the caller.
            int lastInsertRowId = 0;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            int? parentId = null;
            if (!row.IsParentFolderIdNull())
                parentId = row.ParentFolderId;
            try
            {
                conn = SqliteConnectionOpen();
                // The duplicate check must come before the insert; run afterwards, it would find
                // the new row itself. On a duplicate, nothing is written.
                if (IsDuplicateFolderTitle(conn, row))
                {
                    throw new DuplicateTitleException();
                }
                cmd = SqliteCommandCreate(conn);
                // Inserts the folder as active ('1') with the local timestamp, then selects
                // last_insert_rowid() in the same command. That SQLite function works per
                // connection, so it returns the id created by this insert.
                cmd.CommandText =
                        "\tINSERT INTO DeviceFolder(ParentFolderId,Title, _Active, _RlmUserName, _RlmDateTime)"
                        + "\tVALUES (@ParentDeviceFolderId, @Title, '1', @RlmUserName, DATETIME('now', 'localtime'));"
                        + "  SELECT last_insert_rowid() AS [DeviceFolderId]";
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@ParentDeviceFolderId"));
                cmd.Parameters["@ParentDeviceFolderId"].Value = parentId;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    lastInsertRowId = Convert.ToInt32(result);
                    // The new id is also written back into the caller's row, so the row matches
                    // the stored record after the call.
                    row.DeviceFolderId = lastInsertRowId;
                }
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);    
            }
            return lastInsertRowId;
        }

        /// <summary>
        /// Sql server device folder add.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>Device folder of new record.</returns>
        private int DeviceFolderAddSqlServer(DataStore.DeviceFolderRow row)
        {
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = SqlServerCommandCreate(conn, "SN2_SP_CreateDeviceFolder");
                int? parentId = null;
                if (!row.IsParentFolderIdNull())
                    parentId = row.ParentFolderId;
                SqlServerParameterAddNullable(cmd, "@ParentDeviceFolderId", SqlDbType.Int, parentId);
                SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // The new identity comes back through this InputOutput parameter, seeded with -1.
                // If the procedure never assigns it, it still holds -1 afterwards and is read as
                // the duplicate case below.
                SqlServerParameterAdd(cmd, "@DeviceFolderId", SqlDbType.Int, 4,
                                                ParameterDirection.InputOutput, -1);
                cmd.ExecuteNonQuery();
                int identity = (int)cmd.Parameters["@DeviceFolderId"].Value;
                if (identity == -1)
                {
                    //The result is -1 for duplicate title.
                    throw new DuplicateTitleException();
                }
                // On success, the identity is written into the caller's row as well as returned.
                row.DeviceFolderId = identity;
                return identity;


            }
            catch (SqlException sqlEx)
            {
                // A duplicate can also arrive as a SqlException with this exact message, and both
                // routes end in DuplicateTitleException. The DuplicateTitleException thrown above
                // is not a SqlException, so it passes through this catch unchanged.
                if (sqlEx.Message == "DirectoryItemTitleNotUnique")
                {
                    throw new DuplicateTitleException();
                }
                throw sqlEx;
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Remote device folder add.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>Device folder of new record.</returns>
        private int DeviceFolderAddRemote(DataStore.DeviceFolderRow row)
        {
            try
            {
                DataStore.DeviceFolderDataTable dataTable =
                    (DataStore.DeviceFolderDataTable) _dataStore.DeviceFolder.Clone();
                // The caller's id is reset to 0 before copying, so the service receives 0 rather
                // than any earlier id. If the service call fails, the row keeps 0.
                row.DeviceFolderId = 0;
                DataStore.DeviceFolderRow deviceFolderRow = dataTable.NewDeviceFolderRow();
                deviceFolderRow.ItemArray = row.ItemArray;
                dataTable.Rows.Add(deviceFolderRow);
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dataTable);
                dataSet.EnforceConstraints = false;
                // The id returned by the service becomes the row's DeviceFolderId and, through the
                // return below, the method's result.
                row.DeviceFolderId = _clientWebService.DeviceFolderAdd(dataSet);
            }
            catch (Exception ex)
            {
                // A duplicate reported by the service surfaces to the caller as
                // DuplicateTitleException; any other failure is rethrown as it is.
                if (ex.Message.Contains("ExceptionDuplicateTitle") || ex.Message.Contains("DuplicateTitleException"))
                    throw new DuplicateTitleException();
                throw;
            }
            
            return row.DeviceFolderId;
        }

        /// <summary>
        /// Update a device folder.
        /// </summary>
        /// <param name="row">Row of device folder to update.</param>
        public void DeviceFolderUpdate(DataStore.DeviceFolderRow row)
        {
            // Uses the same dispatch as the add but returns nothing. Activity is recorded only
            // when the update returns normally.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    DeviceFolderUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    DeviceFolderUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    DeviceFolderUpdateRemote(row);
                    break;
            }
            LastActivityUpdateDeviceFolder();
        }

        /// <summary>
        /// Update a device folder for SQLite.
        /// </summary>
        /// <param name="row">Row of device folder to update.</param>
        private void DeviceFolderUpdateSqlite(DataStore.DeviceFolderRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;



            // The parent comes from the row, so an update can also move the folder under a
            // different parent, or to the root when the parent is null.
            int? parentId = null;
            if (!row.IsParentFolderIdNull())
                parentId = row.ParentFolderId;
            try
            {
                conn = SqliteConnectionOpen();
                // The check runs on the same connection before anything is written. A title
                // already used by an active folder under the target parent stops the update, and
                // no change is stored.
                if (IsDuplicateFolderTitle(conn, row))
                {
                    throw new DuplicateTitleException();
                }
                cmd = SqliteCommandCreate(conn);
                // Finds the folder by row.DeviceFolderId and rewrites its parent, title, user name
                // and local SQLite timestamp. _Active keeps its current value.
                cmd.CommandText =
                    "UPDATE DeviceFolder SET ParentFolderId = @ParentFolderId, Title= @Title,"
                    + "\t_RlmUserName = @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') WHERE DeviceFolderId"
                    + "\t= @DeviceFolderId";
                cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                cmd.Parameters["@ParentFolderId"].Value = parentId;
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;
                cmd.Parameters.Add(new SQLiteParameter("@DeviceFolderId"));
                cmd.Parameters["@DeviceFolderId"].Value = row.DeviceFolderId;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Update a device folder for MS SQL Server.
        /// </summary>
        /// <param name="row">Row of device folder to update.</param>
        private void DeviceFolderUpdateSqlServer(DataStore.DeviceFolderRow row)
        {
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // Parent, title and user name go to the stored procedure. The only duplicate
                // handling in this method is the message match in the catch.
                SqlCommand cmd = SqlServerCommandCreate(conn, "SN2_SP_UpdateDeviceFolder");
                SqlServerParameterAdd(cmd, "@DeviceFolderId", SqlDbType.Int, row.DeviceFolderId);
                int? parentId = null;
                if (!row.IsParentFolderIdNull())
                    parentId = row.ParentFolderId;
                SqlServerParameterAddNullable(cmd, "@ParentFolderId", SqlDbType.Int, parentId);
                SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                cmd.ExecuteNonQuery();
                return;
            }
            catch (SqlException sqlEx)
            {
                if (sqlEx.Message == "DirectoryItemTitleNotUnique")
                {
                    throw new DuplicateTitleException();
                }
                throw sqlEx;
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Update a device folder to remote web service.
        /// </summary>
        /// <param name="row">Row of device folder to update.</param>
        private void DeviceFolderUpdateRemote(DataStore.DeviceFolderRow row)
        {
            // The one-row copy is built as in DeviceUpdateRemote but outside the try, so a failure
            // while copying is not checked for duplicate markers.
            DataStore.DeviceFolderDataTable dataTable = (DataStore.DeviceFolderDataTable)_dataStore.DeviceFolder.Clone();
            DataStore.DeviceFolderRow deviceFolderRow = dataTable.NewDeviceFolderRow();
            deviceFolderRow.ItemArray = row.ItemArray;
            dataTable.Rows.Add(deviceFolderRow);
            try
            {
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(dataTable);
                dataSet.EnforceConstraints = false;
                _clientWebService.DeviceFolderUpdate(dataSet);
            }
            catch (Exception ex)
            {
                // Any exception whose message contains either marker text becomes
                // DuplicateTitleException. The match is on text only, so other errors pass through
                // with their own type.
                if (ex.Message.Contains("ExceptionDuplicateTitle") || ex.Message.Contains("DuplicateTitleException"))
                    throw new DuplicateTitleException();
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the device folder with the passed in ID.
        /// </summary>
        /// <param name="deviceFolderId">The device folder id.</param>
        public void DeviceFolderDelete(int deviceFolderId)
        {
            // Same three-way dispatch. Folder activity is recorded after the delete, and also when
            // DatabaseType matches no case.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    DeviceFolderDeleteSqlite(deviceFolderId);
                    break;
                case DatabaseType.SqlServer:
                    DeviceFolderDeleteSqlServer(deviceFolderId);
                    break;
                case DatabaseType.Remote:
                    DeviceFolderDeleteRemote(deviceFolderId);
                    break;
            }

            LastActivityUpdateDeviceFolder();
        }

        /// <summary>
        /// Deletes the device folder with the passed in ID for Sqlite.
        /// </summary>
        /// <param name="deviceFolderId">The device folder id.</param>
        private void DeviceFolderDeleteSqlite(int deviceFolderId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;
            try
            {
                conn = SqliteConnectionOpen();
                // Uses no transaction because only a single statement runs.
                cmd = conn.CreateCommand();
                // Deletes only the folder row with this id. No other table is touched by this
                // statement.
                cmd.CommandText =
                    "DELETE from DeviceFolder WHERE DeviceFolderId = @DeviceFolderId;";
                cmd.Parameters.Add(new SQLiteParameter("@DeviceFolderId"));
                cmd.Parameters["@DeviceFolderId"].Value = deviceFolderId;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Purges a device folder for MS SQL Server.
        /// </summary>
        /// <param name="deviceFolderId">The device folder id.</param>
        private void DeviceFolderDeleteSqlServer(int deviceFolderId)
        {
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // The purge is done entirely by the stored procedure named here.
                SqlCommand cmd = SqlServerCommandCreate(conn, "SN2_SP_PurgeDeviceFolder");
                SqlServerParameterAdd(cmd, "@DeviceFolderId", SqlDbType.Int, deviceFolderId);
                // Unlike the device purge, this parameter is declared as ReturnValue, so it
                // receives the procedure's RETURN code. It is not read afterwards.
                SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4,
                                                ParameterDirection.ReturnValue, 0);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }
        /// <summary>
        /// Deletes a device folder through the remote web service.
        /// </summary>
        /// <param name="deviceFolderId">The device folder id.</param>
        private void DeviceFolderDeleteRemote(int deviceFolderId)
        {
            _clientWebService.DeviceFolderDelete(deviceFolderId);
        }

        /// <summary>
        /// Acknowledge a single event center notification.
        /// </summary>
        /// <param name="notificationHistoryId">Notification to acknowledge.</param>
        /// <param name="isAcknowledged">Acknowledged flag value to set.</param>
        /// <param name="acknowledgedByUserId">User id to record as who acknowledged the notification.</param>
        public void EventCenterUpdate(int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId, string rlmUserName)
        {
            // Acknowledgement changes are announced with LastActivityNotifyClientsImmediately
            // rather than the table-specific LastActivityUpdate calls used by the device and
            // folder methods.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    EventCenterUpdateSqlite(notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
                    break;
                case DatabaseType.SqlServer:
                    EventCenterUpdateSqlServer(notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
                    break;
                case DatabaseType.Remote:
                    EventCenterUpdateRemote(notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
                    break;
            }

            LastActivityNotifyClientsImmediately();
        }

        /// <summary>
        /// Acknowledge a single event center notification.
        /// </summary>
        /// <param name="notificationHistoryId">Notification to acknowledge.</param>
        /// <param name="isAcknowledged">Acknowledged flag value to set.</param>
        /// <param name="acknowledgedByUserId">User id to record as who acknowledged the notification.</param>
        private void EventCenterUpdateSqlite(int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId,
                                             string rlmUserName)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;
            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                cmd.CommandText =
                    "UPDATE NotificationHistory SET IsAcknowledged = @IsAcknowledged, AcknowledgedBy = @AcknowledgedBy, _RlmUserName = @RlmUserName WHERE NotificationHistoryId = @NotificationHistoryId";
                cmd.Parameters.Add(new SQLiteParameter("@IsAcknowledged"));
                // The flag is stored as the integer 1 or 0.
                cmd.Parameters["@IsAcknowledged"].Value = isAcknowledged ? 1 : 0;
                cmd.Parameters.Add(new SQLiteParameter("@AcknowledgedBy"));
                // A null user id is stored as NULL through DBNull. For example,
                // acknowledgedByUserId = null leaves AcknowledgedBy NULL, while 7 stores 7.
                cmd.Parameters["@AcknowledgedBy"].Value = acknowledgedByUserId.HasValue
                                                              ? (object)acknowledgedByUserId.Value
                                                              : Convert.DBNull;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = rlmUserName;
                cmd.Parameters.Add(new SQLiteParameter("@NotificationHistoryId"));
                cmd.Parameters["@NotificationHistoryId"].Value = notificationHistoryId;
                // Affects only the one NotificationHistory row with this id. An unknown id changes
                // nothing and raises no error.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Acknowledge a single event center notification.
        /// </summary>
        /// <param name="notificationHistoryId">Notification to acknowledge.</param>
        /// <param name="isAcknowledged">Acknowledged flag value to set.</param>
        /// <param name="acknowledgedByUserId">User id to record as who acknowledged the notification.</param>
        private void EventCenterUpdateSqlServer(int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId,
                                                string rlmUserName)
        {
            SqlConnection conn = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                // The SQL Server path passes the same four values to a stored procedure instead of
                // using inline SQL.
                SqlCommand cmd = SqlServerCommandCreate(conn, "SN2_SP_Service_UpdateNotification");
                // Uses the helper overload that also takes the size 4 for this int parameter.
                SqlServerParameterAdd(cmd, "@NotificationHistoryId", SqlDbType.Int, 4, notificationHistoryId);
                SqlServerParameterAdd(cmd, "@IsAcknowledged", SqlDbType.Bit, isAcknowledged);
                // A null user id becomes DBNull, as in the SQLite version.
                SqlServerParameterAdd(cmd, "@AcknowledgedBy", SqlDbType.Int, acknowledgedByUserId.HasValue ? (object)acknowledgedByUserId.Value : Convert.DBNull);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, rlmUserName);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Acknowledge a single event center notification.
        /// </summary>
        /// <param name="notificationHistoryId">Notification to acknowledge.</param>
        /// <param name="isAcknowledged">Acknowledged flag value to set.</param>
        /// <param name="acknowledgedByUserId">User id to record as who acknowledged the notification.</param>
        private void EventCenterUpdateRemote(int notificationHistoryId, bool isAcknowledged, int? acknowledgedByUserId,
                                             string rlmUserName)
        {
            // All four arguments are passed to the service unchanged.
            _clientWebService.NotificationUpdate(notificationHistoryId, isAcknowledged, acknowledgedByUserId, rlmUserName);
        }

        /// <summary>
        /// Acknowledge all event center notifications.
        /// </summary>
        /// <param name="acknowledgedByUserId">User id to record as who acknowledged the notification.</param>
        public void EventCenterAcknowledgeAll(int acknowledgedByUserId, string rlmUserName)
        {
            // Dispatches acknowledge-all for the current back end. The user id is a plain int
            // here, so unlike EventCenterUpdate there is no null case.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    EventCenterAcknowledgeAllSqlite(acknowledgedByUserId, rlmUserName);
                    break;
                case DatabaseType.SqlServer:
                    EventCenterAcknowledgeAllSqlServer(acknowledgedByUserId, rlmUserName);
                    break;
                case DatabaseType.Remote:
                    EventCenterAcknowledgeAllRemote(acknowledgedByUserId, rlmUserName);
                    break;
            }

            // Clients are told only after the back-end method returns. If that method throws, this
            // call is skipped.
            LastActivityNotifyClientsImmediately();
        }
    }
}
