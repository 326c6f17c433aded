/*
 *  DataAdapter.cs - 18Apr17
 */
using System;
using System.Web.Script.Serialization;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Data;
using System.ServiceModel.Channels;
using System.Web;
using System.Windows.Forms;
using FenvoBex.TruNav;

namespace FenvoBex.TruNav.Common {
    public partial class DataAdapter {
        /// <summary>
        /// Adds a device row to the local SQLite store in three steps on one connection: a lookup
        /// for an existing device with the same address, port, type code and parent, then a lookup
        /// on title and id, then the insert. It reports the outcome through its return value: -1
        /// for the first match, -2 for the second, the new DeviceId after a successful insert, and
        /// 0 if the insert produced no id. Unlike the SQL Server and remote paths, a duplicate here
        /// is reported by return code and no exception is thrown.
        /// </summary>
        private int DeviceAddSqlite(DataStore.DeviceRow row) {
            // Stays 0 unless one of the branches below sets it, so 0 is what the caller sees when
            // the insert statement returns no value.
            var deviceId = 0;
            SQLiteConnection conn = null;
            SQLiteCommand command = null;
            try {
                conn = SqliteConnectionOpen();
                command = SqliteCommandCreate(conn);
                // The first duplicate test looks for another device at the same endpoint: all four
                // of address, port, type code and parent id must match for a row to be found.
                command.CommandText = "Select DeviceId from device where DeviceAddress = @deviceAddress and Port = @port AND DeviceTypeCode = @deviceTypeCode AND ParentDeviceId= @parentDeviceId";
                command.Parameters.Add(new SQLiteParameter("@deviceAddress"));
                command.Parameters["@deviceAddress"].Value = row.DeviceAddress;
                command.Parameters.Add(new SQLiteParameter("@port"));
                command.Parameters["@port"].Value = row.Port;
                command.Parameters.Add(new SQLiteParameter("@deviceTypeCode"));
                command.Parameters["@deviceTypeCode"].Value = row.DeviceTypeCode;
                command.Parameters.Add(new SQLiteParameter("@parentDeviceId"));
                // A row with no parent binds DBNull rather than reading ParentDeviceId, because
                // the typed getter is only read after IsParentDeviceIdNull has been checked.
                command.Parameters["@parentDeviceId"].Value = row.IsParentDeviceIdNull() ? Convert.DBNull : row.ParentDeviceId;
                // ExecuteScalar returns the first column of the first result row, or null when
                // nothing matched, so any non-null value means a matching device already exists.
                var scalar = command.ExecuteScalar();
                if (scalar != null) {
                    // -1 tells the caller the endpoint is already in use; the finally block still
                    // disposes the command and closes the connection on this early return.
                    deviceId = -1;
                    return deviceId;
                }
                // Check Title already exists
                command.CommandText = "Select DeviceId from device where Title = @title and DeviceId = @deviceId";
                // The title and id parameters are added next to the four lookup parameters, which
                // are still in the collection; the new query text only refers to @title and
                // @deviceId.
                command.Parameters.Add(new SQLiteParameter("@title"));
                command.Parameters["@title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@deviceId"));
                command.Parameters["@deviceId"].Value = row.DeviceId;
                scalar = command.ExecuteScalar();
                if (scalar != null) {
                    // -2 is the code for the title-and-id match, kept distinct from -1 so a caller
                    // can tell the two reasons apart.
                    deviceId = -2;
                    return deviceId;
                }
                // The INSERT and the SELECT of last_insert_rowid() run as one command text on the
                // same connection, so the rowid read back is the one just created; _RlmDateTime
                // comes from SQLite's local clock, not from the row.
                command.CommandText =
                    "INSERT INTO Device(DeviceFolderId,      Title,      DeviceTypeCode,      DeviceAddress, " +
                    " DeviceInfo,      Port,      DeviceFirmwareCode,      DeviceFirmwareDateTime,      SerialNumber,      ChannelCount," +
                    "      ConnectionStreamingTypeCode,  " +
                    "      EtherNetUsername,      EtherNetPassword,      ModelName,      ContactName,      ContactPhone,      ContactStreet," +
                    "      ContactCity,      ContactState_Province,      ContactPostalCode,      ContactRegion_Country," +
                    "      Notes,      Settings,      MacAddress,      _Active,      _RlmUserName,      IsVerified, ParentDeviceId,      _RlmDateTime)" +
                    " VALUES (      @DeviceFolderId,      @Title,      @DeviceType,      @DeviceAddress,      @DeviceInfo,      @Port,      @Firmware," +
                    "      @FirmwareDateTime,      @SerialNumber,      @ChannelCount,      @ConnectionStreaming, @Username," +
                    "      @Password,      @ModelName,      @ContactName,      @ContactPhone,      @ContactStreet,      @ContactCity," +
                    "      @ContactState_Province, @ContactPostalCode,      @ContactRegion_Country,      @Notes,      @Settings,      @MacAddress,      @Active, " +
                    "     @RlmUserName,      @IsVerified,      @ParentDeviceId, DATETIME('now', 'localtime')); " +
                    "SELECT last_insert_rowid() AS [DeviceId]";
                // Clears the parameters from both lookups so the insert starts from an empty set
                // and binds each of its own named parameters exactly once.
                command.Parameters.Clear();

                // Columns with an Is...Null check are optional and are written as DBNull when
                // unset; columns read directly, such as Title, Port, firmware fields, serial
                // number and model, are read without any check, so the row must hold values for
                // them.
                command.Parameters.Add(new SQLiteParameter("@DeviceFolderId"));
                if (row.IsDeviceFolderIdNull()) {
                    command.Parameters["@DeviceFolderId"].Value = DBNull.Value;
                } else {
                    command.Parameters["@DeviceFolderId"].Value = row.DeviceFolderId;
                }
                command.Parameters.Add(new SQLiteParameter("@Title"));
                command.Parameters["@Title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@DeviceType"));
                command.Parameters["@DeviceType"].Value = row.DeviceTypeCode;
                command.Parameters.Add(new SQLiteParameter("@DeviceAddress"));
                command.Parameters["@DeviceAddress"].Value = row.DeviceAddress;
                command.Parameters.Add(new SQLiteParameter("@Port"));
                command.Parameters["@Port"].Value = row.Port;
                command.Parameters.Add(new SQLiteParameter("@Firmware"));
                // The firmware code and firmware date are bound straight from the row with no null
                // test, which makes both required for an insert through this path.
                command.Parameters["@Firmware"].Value = row.DeviceFirmwareCode;
                command.Parameters.Add(new SQLiteParameter("@FirmwareDateTime"));
                command.Parameters["@FirmwareDateTime"].Value = row.DeviceFirmwareDateTime;
                command.Parameters.Add(new SQLiteParameter("@SerialNumber"));
                command.Parameters["@SerialNumber"].Value = row.SerialNumber;
                command.Parameters.Add(new SQLiteParameter("@ChannelCount"));
                command.Parameters["@ChannelCount"].Value = row.ChannelCount;
                command.Parameters.Add(new SQLiteParameter("@ConnectionStreaming"));
                command.Parameters["@ConnectionStreaming"].Value = row.ConnectionStreamingTypeCode;
                command.Parameters.Add(new SQLiteParameter("@Username"));
                // The username and password are bound as plain parameters, so whatever text the
                // row holds is stored as-is in the EtherNet columns.
                if (row.IsEthernetUsernameNull()) {
                    command.Parameters["@Username"].Value = DBNull.Value;
                } else {
                    command.Parameters["@Username"].Value = row.EthernetUsername;
                }
                command.Parameters.Add(new SQLiteParameter("@Password"));
                if (row.IsEtherNetPasswordNull()) {
                    command.Parameters["@Password"].Value = DBNull.Value;
                } else {
                    command.Parameters["@Password"].Value = row.EtherNetPassword;
                }
                command.Parameters.Add(new SQLiteParameter("@ModelName"));
                command.Parameters["@ModelName"].Value = row.ModelName;
                command.Parameters.Add(new SQLiteParameter("@ContactName"));
                if (row.IsContactNameNull()) {
                    command.Parameters["@ContactName"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactName"].Value = row.ContactName;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactPhone"));
                if (row.IsContactPhoneNull()) {
                    command.Parameters["@ContactPhone"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactPhone"].Value = row.ContactPhone;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactStreet"));
                if (row.IsContactStreetNull()) {
                    command.Parameters["@ContactStreet"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactStreet"].Value = row.ContactStreet;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactCity"));
                if (row.IsContactCityNull()) {
                    command.Parameters["@ContactCity"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactCity"].Value = row.ContactCity;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactState_Province"));
                if (row.IsContactState_ProvinceNull()) {
                    command.Parameters["@ContactState_Province"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactState_Province"].Value = row.ContactState_Province;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactPostalCode"));
                if (row.IsContactPostalCodeNull()) {
                    command.Parameters["@ContactPostalCode"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactPostalCode"].Value = row.ContactPostalCode;
                }
                command.Parameters.Add(new SQLiteParameter("@ContactRegion_Country"));
                if (row.IsContactRegion_CountryNull()) {
                    command.Parameters["@ContactRegion_Country"].Value = DBNull.Value;
                } else {
                    command.Parameters["@ContactRegion_Country"].Value = row.ContactRegion_Country;
                }
                command.Parameters.Add(new SQLiteParameter("@Notes"));
                if (row.IsNotesNull()) {
                    command.Parameters["@Notes"].Value = DBNull.Value;
                } else {
                    command.Parameters["@Notes"].Value = row.Notes;
                }
                command.Parameters.Add(new SQLiteParameter("@Settings"));
                if (row.IsSettingsNull()) {
                    command.Parameters["@Settings"].Value = DBNull.Value;
                } else {
                    command.Parameters["@Settings"].Value = row.Settings;
                }
                command.Parameters.Add(new SQLiteParameter("@MacAddress"));
                if (row.IsMacAddressNull()) {
                    command.Parameters["@MacAddress"].Value = DBNull.Value;
                } else {
                    command.Parameters["@MacAddress"].Value = row.MacAddress;
                }
                // _Active, _RlmUserName and IsVerified are also read without null checks and go to
                // the columns of the same names.
                command.Parameters.Add(new SQLiteParameter("@Active"));
                command.Parameters["@Active"].Value = row._Active;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;
                command.Parameters.Add(new SQLiteParameter("@IsVerified"));
                command.Parameters["@IsVerified"].Value = row.IsVerified;
                command.Parameters.Add(new SQLiteParameter("@ParentDeviceId"));
                // Uses the same DBNull rule as the duplicate lookup, so a parentless device is
                // inserted with a NULL ParentDeviceId.
                command.Parameters["@ParentDeviceId"].Value = row.IsParentDeviceIdNull() ? Convert.DBNull : row.ParentDeviceId;
                // DeviceInfo is bound last, but SQLite parameters are matched by name, so their
                // order in the collection does not have to follow the column list.
                command.Parameters.Add(new SQLiteParameter("@DeviceInfo"));
                if (row.IsDeviceInfoNull()) {
                    command.Parameters["@DeviceInfo"].Value = DBNull.Value;
                } else {
                    command.Parameters["@DeviceInfo"].Value = row.DeviceInfo;
                }
                // The value returned comes from the trailing SELECT last_insert_rowid(), which
                // names the column DeviceId.
                scalar = command.ExecuteScalar();
                if (scalar != null) {
                    // Convert.ToInt32 is used instead of a cast because the boxed SQLite integer
                    // is not an Int32; a rowid above int.MaxValue would make this conversion throw
                    // OverflowException.
                    deviceId = Convert.ToInt32(scalar);
                    // Writes the new key back into the caller's row, so after a successful call
                    // the in-memory row and the database agree on DeviceId.
                    row.DeviceId = deviceId;
                    return deviceId;
                }
            } finally {
                // Runs on every exit: both early duplicate returns, the normal return after the
                // insert, and any exception from opening, binding or executing.
                SqliteCommandDispose(command);
                SqliteConnectionClose(conn);
            }

            // Reached only when the insert command returned null; deviceId is still 0 at this
            // point.
            return deviceId;
        }

        /// <summary>
        /// Adds a device through the SN2_SP_CreateDeviceWithoutCameras stored procedure and returns
        /// the DeviceId the procedure writes back. Unlike the SQLite path, a duplicate is not
        /// returned as a code: the procedure signals it with -1 and this method turns that into a
        /// DuplicateTitleException.
        /// </summary>
        private int DeviceAddSqlServer(DataStore.DeviceRow row) {
            SqlConnection conn = null;

            try {
                conn = SqlServerConnectionOpen(ConnectionString);
                // The command targets the stored procedure by name, and every value below is
                // passed as a typed parameter.
                var command = SqlServerCommandCreate(conn, "SN2_SP_CreateDeviceWithoutCameras");

                // Optional columns pass Convert.DBNull when unset, matching the null rules of the
                // SQLite insert, while Title, address, port, firmware and model fields are read
                // directly and must be present.
                SqlServerParameterAdd(command, "@DeviceFolderId", SqlDbType.Int, row.IsDeviceFolderIdNull() ? Convert.DBNull : row.DeviceFolderId);
                SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(command, "@DeviceType", SqlDbType.VarChar, row.DeviceTypeCode);
                SqlServerParameterAdd(command, "@DeviceAddress", SqlDbType.VarChar, row.DeviceAddress);
                SqlServerParameterAdd(command, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(command, "@Username", SqlDbType.VarChar, row.IsEthernetUsernameNull() ? Convert.DBNull : row.EthernetUsername);
                SqlServerParameterAdd(command, "@Password", SqlDbType.VarChar, row.IsEtherNetPasswordNull() ? Convert.DBNull : row.EtherNetPassword);
                SqlServerParameterAdd(command, "@Firmware", SqlDbType.VarChar, row.DeviceFirmwareCode);
                SqlServerParameterAdd(command, "@FirmwareDateTime", SqlDbType.DateTime, row.DeviceFirmwareDateTime);
                SqlServerParameterAdd(command, "@SerialNumber", SqlDbType.VarChar, row.SerialNumber);
                SqlServerParameterAdd(command, "@ChannelCount", SqlDbType.Int, row.ChannelCount);
                SqlServerParameterAdd(command, "@ConnectionStreaming", SqlDbType.VarChar, row.ConnectionStreamingTypeCode);
                SqlServerParameterAdd(command, "@ModelName", SqlDbType.VarChar, row.ModelName);
                SqlServerParameterAdd(command, "@ContactName", SqlDbType.VarChar, row.IsContactNameNull() ? Convert.DBNull : row.ContactName);
                SqlServerParameterAdd(command, "@ContactPhone", SqlDbType.VarChar, row.IsContactPhoneNull() ? Convert.DBNull : row.ContactPhone);
                SqlServerParameterAdd(command, "@ContactStreet", SqlDbType.VarChar, row.IsContactStreetNull() ? Convert.DBNull : row.ContactStreet);
                SqlServerParameterAdd(command, "@ContactCity", SqlDbType.VarChar, row.IsContactCityNull() ? Convert.DBNull : row.ContactCity);
                SqlServerParameterAdd(command, "@ContactState_Province", SqlDbType.VarChar, row.IsContactState_ProvinceNull() ? Convert.DBNull : row.ContactState_Province);
                SqlServerParameterAdd(command, "@ContactPostalCode", SqlDbType.VarChar, row.IsContactPostalCodeNull() ? Convert.DBNull : row.ContactPostalCode);
                SqlServerParameterAdd(command, "@ContactRegion_Country", SqlDbType.VarChar, row.IsContactRegion_CountryNull() ? Convert.DBNull : row.ContactRegion_Country);
                SqlServerParameterAdd(command, "@Notes", SqlDbType.VarChar, row.IsNotesNull() ? Convert.DBNull : row.Notes);
                SqlServerParameterAdd(command, "@Settings", SqlDbType.VarChar, row.IsSettingsNull() ? Convert.DBNull : row.Settings);
                SqlServerParameterAdd(command, "@MacAddress", SqlDbType.VarChar, row.IsMacAddressNull() ? Convert.DBNull : row.MacAddress);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                SqlServerParameterAdd(command, "@IsVerified", SqlDbType.Bit, row.IsVerified);
                SqlServerParameterAdd(command, "@ParentDeviceId", SqlDbType.Int, row.IsParentDeviceIdNull() ? Convert.DBNull : row.ParentDeviceId);
                SqlServerParameterAdd(command, "@DeviceInfo", SqlDbType.NVarChar, row.IsDeviceInfoNull() ? Convert.DBNull : row.DeviceInfo);
                SqlServerParameterAdd(command, "@Active", SqlDbType.TinyInt, row._Active);
                // The only parameter that flows both ways: it is sent with the row's current
                // DeviceId, and the procedure replaces it with the new id or with -1; the size of
                // 4 bytes matches an int.
                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, 4, ParameterDirection.InputOutput, row.DeviceId);

                // The procedure's result sets are not read; its output comes back only through the
                // @DeviceId parameter.
                command.ExecuteNonQuery();
                // The direct (int) cast requires the procedure to leave an integer in @DeviceId; a
                // DBNull left there would make the cast throw InvalidCastException.
                row.DeviceId = (int)command.Parameters["@DeviceId"].Value;
                // The row has already been given -1 at this point, so callers that catch the
                // exception see -1 in the row's DeviceId.
                if (row.DeviceId == -1)
                    throw new DuplicateTitleException();

                return row.DeviceId;
            } finally {
                // Closes the connection on both the normal return and the duplicate exception.
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends the device to the web service inside a one-row DataSet and stores the id the
        /// service returns. A duplicate reported by the service reaches the caller as
        /// DuplicateTitleException; any other failure is rethrown as it is.
        /// </summary>
        private int DeviceAddRemote(DataStore.DeviceRow row) {
            try {
                // Clone copies only the Device table's schema, not its rows, so the DataSet sent
                // to the service holds just the one device being added.
                DataStore.DeviceDataTable table = _dataStore.Device.Clone() as DataStore.DeviceDataTable;
                DataStore.DeviceRow newRow = table.NewDeviceRow();
                // Copying ItemArray depends on the clone having the same columns in the same order
                // as the source row's table, which Clone ensures.
                newRow.ItemArray = row.ItemArray;
                // The row must be added to the table before sending, otherwise the table sent
                // would be empty.
                table.Rows.Add(newRow);
                DataSet ds = new DataSet();
                // The cloned table belongs to no DataSet yet, so it can be added to this new one
                // without an ArgumentException.
                ds.Tables.Add(table);
                // The id the service returns is written straight into the caller's row; if the
                // call throws, the row keeps its previous DeviceId.
                row.DeviceId = _clientWebService.DeviceAdd(ds);
            } catch (Exception ex) {
                // A duplicate is recognised only by text in the exception message, and both
                // spellings are checked; a change in the service's wording would let the original
                // exception through instead.
                if (ex.Message.Contains("ExceptionDuplicateTitle") || ex.Message.Contains("DuplicateTitleException"))
                    throw new DuplicateTitleException();
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
            // Returns the id now stored in the row, which is the service's return value.
            return row.DeviceId;
        }

        /// <summary>
        /// Sends an edited device row to whichever backend DatabaseType selects, then records the
        /// activity. The row's DeviceId chooses the record that is changed, so it must already hold
        /// a stored key.
        /// </summary>
        public void DeviceUpdate(DataStore.DeviceRow row) {
            // A DatabaseType with no matching case writes nothing, yet the activity update below
            // still runs.
            switch (DatabaseType) {
                case DatabaseType.SqLite:
                    DeviceUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    DeviceUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    DeviceUpdateRemote(row);
                    break;
            }

            // Runs only when the backend call returns without throwing, so an update that fails is
            // not recorded as activity.
            LastActivityUpdateDevice();
        }

        /// <summary>
        /// Overwrites the stored columns of the SQLite Device row whose DeviceId matches the row
        /// passed in, opening and closing its own connection. If no stored row has that id, no row
        /// is changed and no error is raised, because the affected-row count is not checked.
        /// </summary>
        private void DeviceUpdateSqlite(DataStore.DeviceRow row) {
            SQLiteConnection conn = null;
            SQLiteCommand command = null;
            try {
                conn = SqliteConnectionOpen();
                command = SqliteCommandCreate(conn);
                // The WHERE clause on DeviceId limits the update to at most one record, and
                // _RlmDateTime is refreshed from SQLite's local clock on every call.
                command.CommandText =
                    "UPDATE Device SET DeviceFolderId=@DeviceFolderId, " +
                    "Title=@Title, DeviceTypeCode=@DeviceType, DeviceAddress=@DeviceAddress, " +
                    " DeviceInfo=@DeviceInfo, Port= @Port, DeviceFirmwareCode= @Firmware, DeviceFirmwareDateTime=@FirmwareDateTime, SerialNumber=@SerialNumber, ChannelCount=@ChannelCount, " +
                    "ConnectionStreamingTypeCode=@ConnectionStreaming, EtherNetUsername=@Username, EtherNetPassword= @Password, ModelName=@ModelName, " +
                    "ContactName=@ContactName, ContactPhone=@ContactPhone, ContactStreet=@ContactStreet, " +
                    "ContactCity=@ContactCity, ContactState_Province=@ContactState_Province, ContactPostalCode=@ContactPostalCode, ContactRegion_Country=@ContactRegion_Country, " +
                    "Notes=@Notes, Settings=@Settings, MacAddress=@MacAddress," +
                    "_RlmUserName=@RlmUserName, IsVerified=@IsVerified, _Active=@Active, " +
                    "_RlmDateTime= DATETIME('now', 'localtime') " +
                    "where DeviceId=@DeviceId";

                // The update uses the same null rules as the insert: optional columns become
                // DBNull, and the rest are read from the row directly and must be set.
                command.Parameters.Add(new SQLiteParameter("@DeviceFolderId"));
                command.Parameters["@DeviceFolderId"].Value = row.IsDeviceFolderIdNull() ? Convert.DBNull : row.DeviceFolderId;
                command.Parameters.Add(new SQLiteParameter("@Title"));
                // Title is written without any duplicate check, so the rules enforced in
                // DeviceAddSqlite do not apply when a device is edited.
                command.Parameters["@Title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@DeviceType"));
                command.Parameters["@DeviceType"].Value = row.DeviceTypeCode;
                command.Parameters.Add(new SQLiteParameter("@DeviceAddress"));
                command.Parameters["@DeviceAddress"].Value = row.DeviceAddress;
                command.Parameters.Add(new SQLiteParameter("@Port"));
                command.Parameters["@Port"].Value = row.Port;
                command.Parameters.Add(new SQLiteParameter("@Firmware"));
                command.Parameters["@Firmware"].Value = row.DeviceFirmwareCode;
                command.Parameters.Add(new SQLiteParameter("@FirmwareDateTime"));
                // The firmware date is bound as the row's value; SQLite stores it in whatever form
                // the provider gives it, and no conversion happens here.
                command.Parameters["@FirmwareDateTime"].Value = row.DeviceFirmwareDateTime;
                command.Parameters.Add(new SQLiteParameter("@SerialNumber"));
                command.Parameters["@SerialNumber"].Value = row.SerialNumber;
                command.Parameters.Add(new SQLiteParameter("@ChannelCount"));
                command.Parameters["@ChannelCount"].Value = row.ChannelCount;
                command.Parameters.Add(new SQLiteParameter("@ConnectionStreaming"));
                command.Parameters["@ConnectionStreaming"].Value = row.ConnectionStreamingTypeCode;
                command.Parameters.Add(new SQLiteParameter("@Username"));
                command.Parameters["@Username"].Value = row.IsEthernetUsernameNull() ? Convert.DBNull : row.EthernetUsername;
                command.Parameters.Add(new SQLiteParameter("@Password"));
                command.Parameters["@Password"].Value = row.IsEtherNetPasswordNull() ? Convert.DBNull : row.EtherNetPassword;
                command.Parameters.Add(new SQLiteParameter("@ModelName"));
                command.Parameters["@ModelName"].Value = row.ModelName;
                command.Parameters.Add(new SQLiteParameter("@ContactName"));
                command.Parameters["@ContactName"].Value = row.IsContactNameNull() ? Convert.DBNull : row.ContactName;
                command.Parameters.Add(new SQLiteParameter("@ContactPhone"));
                command.Parameters["@ContactPhone"].Value = row.IsContactPhoneNull() ? Convert.DBNull : row.ContactPhone;
                command.Parameters.Add(new SQLiteParameter("@ContactStreet"));
                command.Parameters["@ContactStreet"].Value = row.IsContactStreetNull() ? Convert.DBNull : row.ContactStreet;
                command.Parameters.Add(new SQLiteParameter("@ContactCity"));
                command.Parameters["@ContactCity"].Value = row.IsContactCityNull() ? Convert.DBNull : row.ContactCity;
                command.Parameters.Add(new SQLiteParameter("@ContactState_Province"));
                command.Parameters["@ContactState_Province"].Value = row.IsContactState_ProvinceNull() ? Convert.DBNull : row.ContactState_Province;
                command.Parameters.Add(new SQLiteParameter("@ContactPostalCode"));
                command.Parameters["@ContactPostalCode"].Value = row.IsContactPostalCodeNull() ? Convert.DBNull : row.ContactPostalCode;
                command.Parameters.Add(new SQLiteParameter("@ContactRegion_Country"));
                command.Parameters["@ContactRegion_Country"].Value = row.IsContactRegion_CountryNull() ? Convert.DBNull : row.ContactRegion_Country;
                command.Parameters.Add(new SQLiteParameter("@Notes"));
                command.Parameters["@Notes"].Value = row.IsNotesNull() ? Convert.DBNull : row.Notes;
                command.Parameters.Add(new SQLiteParameter("@Settings"));
                command.Parameters["@Settings"].Value = row.IsSettingsNull() ? Convert.DBNull : row.Settings;
                command.Parameters.Add(new SQLiteParameter("@MacAddress"));
                command.Parameters["@MacAddress"].Value = row.IsMacAddressNull() ? Convert.DBNull : row.MacAddress;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                // _RlmUserName is taken from the row, so the caller has to set it before the
                // update for the change to be attributed.
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;
                command.Parameters.Add(new SQLiteParameter("@IsVerified"));
                command.Parameters["@IsVerified"].Value = row.IsVerified;
                command.Parameters.Add(new SQLiteParameter("@Active"));
                // _Active is written like any other column, so this same update can set a device
                // active or inactive.
                command.Parameters["@Active"].Value = row._Active;
                command.Parameters.Add(new SQLiteParameter("@DeviceId"));
                // This id only selects the row in the WHERE clause; DeviceId itself is not among
                // the columns being set.
                command.Parameters["@DeviceId"].Value = row.DeviceId;
                command.Parameters.Add(new SQLiteParameter("@DeviceInfo"));
                command.Parameters["@DeviceInfo"].Value = row.IsDeviceInfoNull() ? Convert.DBNull : row.DeviceInfo;
                // The number of affected rows returned by ExecuteNonQuery is discarded, so an id
                // that matches nothing produces no signal to the caller.
                command.ExecuteNonQuery();
            } finally {
                SqliteCommandDispose(command);
                // As in the insert, the finally block releases the command and the connection
                // whether the update succeeds or throws.
                SqliteConnectionClose(conn);
            }
        }

    }
}
