/*
 * Reads and writes device data for DataAdapter, choosing between a SQLite, SQL Server or
 * web-service backend from DatabaseType. Diagnostic rows are added to SQL Server through a stored
 * procedure that hands back the new id, or sent to the remote service as a one-row DataSet. They
 * are purged by deleting rows older than a retention cutoff. Loading devices and cameras clears
 * the shared _dataStore tables under a lock, pulls a DataSet from the backend, merges it in, and
 * returns the same data serialized and encrypted. DeviceAdd dispatches to a backend and then
 * records activity.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SQLite;


namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        #region Diagnostics

        // Database commands are in this order:
        //   Add the row to the SqLite/SqlServer database
        //   Add the row to the remote database
        //   Purge the SqLite/SqlServer database


        // Add to SqlServer

        public int DiagnosticsAddSqlServer(DataStore.DiagnosticRow row)
        {
            // Starts as null so the finally block still has a value to pass to the close helper
            // when opening the connection throws.
            SqlConnection connection = null;
            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                // The stored procedure takes one parameter per diagnostic column, plus an id
                // parameter that it writes back.
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Service_CreateDeviceDiagnostic");
                SqlServerParameterAdd(command, "@DeviceId", SqlDbType.Int, row.DeviceId);
                // A typed-DataSet property throws when its column holds DBNull, so each nullable
                // column is checked with its IsXNull method first. The cast to object lets both
                // branches of the conditional share a type.
                SqlServerParameterAdd(command, "@ResponseVersion", SqlDbType.VarChar, row.IsResponseVersionNull() ? DBNull.Value : (object)row.ResponseVersion);
                SqlServerParameterAdd(command, "@RecordStatus", SqlDbType.VarChar, row.IsRecordStatusNull() ? DBNull.Value : (object)row.RecordStatus);
                SqlServerParameterAdd(command, "@RecordDuration", SqlDbType.VarChar, row.IsRecordDurationNull() ? DBNull.Value : (object)row.RecordDuration);
                SqlServerParameterAdd(command, "@RecordTimeLeft", SqlDbType.VarChar, row.IsRecordTimeLeftNull() ? DBNull.Value : (object)row.RecordTimeLeft);
                // ArchiveStatus goes as TinyInt, while most other columns are sent as VarChar,
                // whatever their type in the row.
                SqlServerParameterAdd(command, "@ArchiveStatus", SqlDbType.TinyInt, row.IsArchiveStatusNull() ? DBNull.Value : (object)row.ArchiveStatus);
                SqlServerParameterAdd(command, "@ArchiveDuration", SqlDbType.VarChar, row.IsArchiveDurationNull() ? DBNull.Value : (object)row.ArchiveDuration);
                SqlServerParameterAdd(command, "@ArchiveTimeLeft", SqlDbType.VarChar, row.IsArchiveTimeLeftNull() ? DBNull.Value : (object)row.ArchiveTimeLeft);
                SqlServerParameterAdd(command, "@CurrentTime", SqlDbType.VarChar, row.IsCurrentTimeNull() ? DBNull.Value : (object)row.CurrentTime);
                SqlServerParameterAdd(command, "@PowerOnDuration", SqlDbType.VarChar, row.IsPowerOnDurationNull() ? DBNull.Value : (object)row.PowerOnDuration);
                SqlServerParameterAdd(command, "@SWVersion", SqlDbType.VarChar, row.IsSWVersionNull() ? DBNull.Value : (object)row.SWVersion);
                SqlServerParameterAdd(command, "@DiskCapacity", SqlDbType.VarChar, row.IsDiskCapacityNull() ? DBNull.Value : (object)row.DiskCapacity);
                SqlServerParameterAdd(command, "@CurrentAlarmMap", SqlDbType.VarChar, row.IsCurrentAlarmMapNull() ? DBNull.Value : (object)row.CurrentAlarmMap);
                SqlServerParameterAdd(command, "@CurrentVideoLossMap", SqlDbType.VarChar, row.IsCurrentVideoLossMapNull() ? DBNull.Value : (object)row.CurrentVideoLossMap);
                SqlServerParameterAdd(command, "@HistoryAlarmMap", SqlDbType.VarChar, row.IsHistoryAlarmMapNull() ? DBNull.Value : (object)row.HistoryAlarmMap);
                SqlServerParameterAdd(command, "@HistoryVideoLossMap", SqlDbType.VarChar, row.IsHistoryVideoLossMapNull() ? DBNull.Value : (object)row.HistoryVideoLossMap);
                SqlServerParameterAdd(command, "@PlayStatus", SqlDbType.VarChar, row.IsPlayStatusNull() ? DBNull.Value : (object)row.PlayStatus);
                SqlServerParameterAdd(command, "@NoOfConnections", SqlDbType.VarChar, row.IsNoOfConnectionsNull() ? DBNull.Value : (object)row.NoOfConnections);
                SqlServerParameterAdd(command, "@ModelName", SqlDbType.VarChar, row.IsModelNameNull() ? DBNull.Value : (object)row.ModelName);
                SqlServerParameterAdd(command, "@IPAddress", SqlDbType.VarChar, row.IsIPAddressNull() ? DBNull.Value : (object)row.IPAddress);
                SqlServerParameterAdd(command, "@SerialNumber", SqlDbType.VarChar, row.IsSerialNumberNull() ? DBNull.Value : (object)row.SerialNumber);
                SqlServerParameterAdd(command, "@MACAddress", SqlDbType.VarChar, row.IsMACAddressNull() ? DBNull.Value : (object)row.MACAddress);
                SqlServerParameterAdd(command, "@SystemHealth", SqlDbType.VarChar, row.IsSystemHealthNull() ? DBNull.Value : (object)row.SystemHealth);
                SqlServerParameterAdd(command, "@SystemTemperatureCelsius", SqlDbType.VarChar, row.IsSystemTemperatureCelsiusNull() ? DBNull.Value : (object)row.SystemTemperatureCelsius);
                SqlServerParameterAdd(command, "@SystemTemperatureFahrenheit", SqlDbType.VarChar, row.IsSystemTemperatureFahrenheitNull() ? DBNull.Value : (object)row.SystemTemperatureFahrenheit);
                SqlServerParameterAdd(command, "@DiskTemperaturesCelsius", SqlDbType.VarChar, row.IsDiskTemperaturesCelsiusNull() ? DBNull.Value : (object)row.DiskTemperaturesCelsius);
                SqlServerParameterAdd(command, "@DiskTemperaturesFahrenheit", SqlDbType.VarChar, row.IsDiskTemperaturesFahrenheitNull() ? DBNull.Value : (object)row.DiskTemperaturesFahrenheit);
                SqlServerParameterAdd(command, "@DiskHealth", SqlDbType.VarChar, row.IsDiskHealthNull() ? DBNull.Value : (object)row.DiskHealth);
                SqlServerParameterAdd(command, "@FanStatus", SqlDbType.VarChar, row.IsFanStatusNull() ? DBNull.Value : (object)row.FanStatus);
                // NoOfDaysStored is one of the few values sent as Int rather than VarChar.
                SqlServerParameterAdd(command, "@NoOfDaysStored", SqlDbType.Int, row.IsNoOfDaysStoredNull() ? DBNull.Value : (object)row.NoOfDaysStored);
                SqlServerParameterAdd(command, "@RecordStartTime", SqlDbType.VarChar, row.IsRecordStartTimeNull() ? DBNull.Value : (object)row.RecordStartTime);
                SqlServerParameterAdd(command, "@RecordEndTime", SqlDbType.VarChar, row.IsRecordEndTimeNull() ? DBNull.Value : (object)row.RecordEndTime);
                SqlServerParameterAdd(command, "@DHCPExpirationDate", SqlDbType.VarChar, row.IsDHCPExpirationDateNull() ? DBNull.Value : (object)row.DHCPExpirationDate);
                SqlServerParameterAdd(command, "@DDNSUpdateStatus", SqlDbType.VarChar, row.IsDDNSUpdateStatusNull() ? DBNull.Value : (object)row.DDNSUpdateStatus);
                SqlServerParameterAdd(command, "@DDNSUpdateDate", SqlDbType.VarChar, row.IsDDNSUpdateDateNull() ? DBNull.Value : (object)row.DDNSUpdateDate);
                // ConnectedStatus has no null check, so the row must have it set or the property
                // access throws before the procedure runs.
                SqlServerParameterAdd(command, "@ConnectedStatus", SqlDbType.TinyInt, row.ConnectedStatus);
                // A null AttemptNo is sent as 1, so the procedure never receives a null attempt
                // number.
                SqlServerParameterAdd(command, "@AttemptNo", SqlDbType.TinyInt, row.IsAttemptNoNull() ? (byte)1 : row.AttemptNo);
                // Input-output Int of size 4, seeded with -1; the procedure replaces this with the
                // id of the row it created.
                SqlServerParameterAdd(command, "@DiagnosticId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                SqlServerParameterAdd(command, "@HostName", SqlDbType.VarChar, row.IsHostNameNull() ? DBNull.Value : (object)row.HostName);
                SqlServerParameterAdd(command, "@SubnetMask", SqlDbType.VarChar, row.IsSubnetMaskNull() ? DBNull.Value : (object)row.SubnetMask);
                SqlServerParameterAdd(command, "@Gateway", SqlDbType.VarChar, row.IsGatewayNull() ? DBNull.Value : (object)row.Gateway);
                SqlServerParameterAdd(command, "@NicName", SqlDbType.VarChar, row.IsNicNameNull() ? DBNull.Value : (object)row.NicName);
                SqlServerParameterAdd(command, "@NicType", SqlDbType.VarChar, row.IsNicTypeNull() ? DBNull.Value : (object)row.NicType);
                SqlServerParameterAdd(command, "@LogicalDiskCount", SqlDbType.VarChar, row.IsLogicalDiskCountNull() ? DBNull.Value : (object)row.LogicalDiskCount);
                SqlServerParameterAdd(command, "@LdVolumeNames", SqlDbType.VarChar, row.IsLdVolumeNamesNull() ? DBNull.Value : (object)row.LdVolumeNames);
                SqlServerParameterAdd(command, "@LdDeviceNames", SqlDbType.VarChar, row.IsLdDeviceNamesNull() ? DBNull.Value : (object)row.LdDeviceNames);
                SqlServerParameterAdd(command, "@LdDiskNumbers", SqlDbType.VarChar, row.IsLdDiskNumbersNull() ? DBNull.Value : (object)row.LdDiskNumbers);
                SqlServerParameterAdd(command, "@LdSerialNumbers", SqlDbType.VarChar, row.IsLdSerialNumbersNull() ? DBNull.Value : (object)row.LdSerialNumbers);
                SqlServerParameterAdd(command, "@LdTotalSpaces", SqlDbType.VarChar, row.IsLdTotalSpacesNull() ? DBNull.Value : (object)row.LdTotalSpaces);
                SqlServerParameterAdd(command, "@LdFreeSpaces", SqlDbType.VarChar, row.IsLdFreeSpacesNull() ? DBNull.Value : (object)row.LdFreeSpaces);
                SqlServerParameterAdd(command, "@PhysicalDiskCount", SqlDbType.VarChar, row.IsPhysicalDiskCountNull() ? DBNull.Value : (object)row.PhysicalDiskCount);
                SqlServerParameterAdd(command, "@PdDiskSizes", SqlDbType.VarChar, row.IsPdDiskSizesNull() ? DBNull.Value : (object)row.PdDiskSizes);
                SqlServerParameterAdd(command, "@PdModelNames", SqlDbType.VarChar, row.IsPdModelNamesNull() ? DBNull.Value : (object)row.PdModelNames);
                SqlServerParameterAdd(command, "@PdPartitionCounts", SqlDbType.VarChar, row.IsPdPartitionCountsNull() ? DBNull.Value : (object)row.PdPartitionCounts);
                SqlServerParameterAdd(command, "@EquipmentName", SqlDbType.VarChar, row.IsEquipmentNameNull() ? DBNull.Value : (object)row.EquipmentName);
                SqlServerParameterAdd(command, "@EquipmentHardwareRevision", SqlDbType.VarChar, row.IsEquipmentHardwareRevisionNull() ? DBNull.Value : (object)row.EquipmentHardwareRevision);
                SqlServerParameterAdd(command, "@EquipmentBuildTime", SqlDbType.VarChar, row.IsEquipmentBuildTimeNull() ? DBNull.Value : (object)row.EquipmentBuildTime);
                SqlServerParameterAdd(command, "@EquipmentMemorySize", SqlDbType.VarChar, row.IsEquipmentMemorySizeNull() ? DBNull.Value : (object)row.EquipmentMemorySize);
                SqlServerParameterAdd(command, "@CpuCount", SqlDbType.VarChar, row.IsCpuCountNull() ? DBNull.Value : (object)row.CpuCount);
                SqlServerParameterAdd(command, "@PowerSupplyCount", SqlDbType.VarChar, row.IsPowerSupplyCountNull() ? DBNull.Value : (object)row.PowerSupplyCount);
                SqlServerParameterAdd(command, "@Voltages", SqlDbType.VarChar, row.IsVoltagesNull() ? DBNull.Value : (object)row.Voltages);

                // The output value of @DiagnosticId is only filled in after execution, so the read
                // below must follow this call.
                command.ExecuteNonQuery();

                // The returned id comes from the output parameter, not from ExecuteNonQuery's
                // affected-row count.
                return (int)command.Parameters["@DiagnosticId"].Value;
            }
            catch (Exception ex)
            {
                // The message is logged as a warning and the exception is still passed to the
                // caller.
                CoordinatorLogging.DoLogWarning(ex.Message);
                throw ex;
            }
            finally
            {
                // Runs on both success and failure, so the connection is released even when the
                // procedure throws.
                SqlServerConnectionClose(connection);
            }

        }


        // Remote
        private int DiagnosticsAddRemote(DataStore.DiagnosticRow row)
        {
            // Clone copies the Diagnostic schema but no rows, so the table sent holds only the row
            // being added.
            DataStore.DiagnosticDataTable diagnostic = _dataStore.Diagnostic.Clone() as DataStore.DiagnosticDataTable;
            DataStore.DiagnosticRow newRow = diagnostic.NewDiagnosticRow();
            // ItemArray copies every column value by position; this works because the clone has
            // exactly the same columns as the source row.
            newRow.ItemArray = row.ItemArray;
            diagnostic.Rows.Add(newRow);

            // The web service call takes a DataSet, so the single table is wrapped in a new one.
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(diagnostic);

            // Whatever integer the service returns is passed straight back to the caller.
            return _clientWebService.DiagnosticsAdd(dataSet);
        }


        // Purge
        public void DiagnosticsPurge(int daysToRetain)
        {
            // Remote also purges through the SQL Server path using ConnectionString. RemoteOffline
            // and any other type match no case, so nothing is purged.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    DiagnosticsPurgeSqlite(daysToRetain);
                    break;
                case DatabaseType.SqlServer:
                case DatabaseType.Remote:
                    DiagnosticsPurgeSql(daysToRetain);
                    break;
            }
        }


        // Purge - Sqlite
        private void DiagnosticsPurgeSqlite(int daysToRetain)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                // The cutoff is local time minus the retention period. With daysToRetain = 30 at
                // noon on a given day, rows stamped before noon thirty days earlier are removed. A
                // value of 0 removes everything older than now.
                DateTime purgeDate = DateTime.Now.AddDays(-daysToRetain);

                connection = SqliteConnectionOpen();
                command = connection.CreateCommand();
                // The comparison is strict, so a row stamped exactly at the cutoff is kept.
                command.CommandText = "DELETE FROM Diagnostic WHERE  _rlmDateTime < @PurgeDate";
                command.Parameters.Add(new SQLiteParameter("@PurgeDate"));
                command.Parameters["@PurgeDate"].Value = purgeDate;
                command.ExecuteNonQuery();
            }
            finally
            {
                // The command is disposed before its connection is closed, on both success and
                // failure.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }


        // Purge - Sql
        private void DiagnosticsPurgeSql(int daysToRetain)
        {

            SqlConnection connection = null;

            try
            {
                // Same cutoff rule as the SQLite purge; the stored procedure receives it as a
                // DateTime.
                DateTime purgeDate = DateTime.Now.AddDays(-daysToRetain);

                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_Service_PurgeDiagnostics");
                // Deleting many old rows can outlast the default command timeout, so the purge
                // gets its own longer limit.
                command.CommandTimeout = PurgeTimeoutInSeconds; // 5 minutes
                SqlServerParameterAdd(command, "@PurgeDate", SqlDbType.DateTime, purgeDate);
                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        #endregion

        #region Devices And Cameras

        /// <summary>
        /// True only while DevicesAndCamerasPopulate is running. The accessor takes no lock, so
        /// other threads read it without synchronization.
        /// </summary>
        public bool PopulatingDevicesAndCameras
        {
            get
            {
                return _populatingDevicesAndCameras;
            }
            set
            {
                _populatingDevicesAndCameras = value;
            }
        }

        // Populate the Devices And Cameras
        public byte[] DevicesAndCamerasPopulate(int userId)
        {
            try
            {
                // Set before loading and cleared in finally, so the flag drops back to false even
                // when loading throws. Calling DoDevicesAndCamerasPopulate directly does not touch
                // the flag.
                PopulatingDevicesAndCameras = true;
                return DoDevicesAndCamerasPopulate(userId);
            }
            finally
            {
                PopulatingDevicesAndCameras = false;
            }
        }

        // Populate the Devices And Cameras
        public byte[] DoDevicesAndCamerasPopulate(int userId)
        {
            // Clear the Devices And Cameras, unless it's a new RemoteOffline session
            if (DatabaseType != DatabaseType.RemoteOffline)
            {
                // Locks _dataStore so other users of the store never see a half-cleared state.
                // Constraints are turned off first, so clearing these tables and merging new rows
                // cannot fail on relations. They are not turned back on in this method.
                lock (_dataStore)
                {
                    _dataStore.EnforceConstraints = false;
                    // Cameras are cleared before devices, and devices before folders, so child
                    // rows go before their parents.
                    _dataStore.Camera.Clear();
                    _dataStore.Device.Clear();
                    _dataStore.DeviceFolder.Clear();
                }
            }

            // Stays null for RemoteOffline, which matches no case below, and for any backend that
            // returns null.
            DataSet dataSet = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    dataSet = DevicesAndCamerasPopulateSqLite();

                    if (dataSet != null)
                    {
                        // SQLite results are merged through MergeUsingIgnoreSchema, while SQL
                        // Server results below use a plain Merge.
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;

                case DatabaseType.SqlServer:
                    dataSet = DevicesAndCamerasPopulateSqlServer(userId);

                    if (dataSet != null)
                    {
                        // SQL Server results go through DataSet.Merge directly, unlike the SQLite
                        // and Remote branches.
                        _dataStore.Merge(dataSet);
                    }
                    break;

                case DatabaseType.Remote:
                    dataSet = DevicesAndCamerasPopulateRemote(userId);

                    if (dataSet != null)
                    {
                        // Remote data from the web service is merged the same way as SQLite data.
                        MergeUsingIgnoreSchema(dataSet);

                    }
                    break;
            }

            // The same DataSet that was merged into the store is serialized to XML and encrypted
            // for the caller. By this point the in-memory store has already been updated.
            string Root = GetDataContractXml(dataSet);
            byte[] encrypted = Encrypter.Encrypt(Root);

            return encrypted;
            
        }

        // Populate the Devices And Cameras using SqLite
        private DataSet DevicesAndCamerasPopulateSqLite()
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;
            DataSet dataSet = null;

            try
            {
                connection = SqliteConnectionOpen();

                // Create the command and return a dataset
                command = SqliteCommandCreate(connection);
                // Six statements in one command give six result sets, which the adapter names
                // Table, Table1 … Table5 in the order the SELECTs appear.
                command.CommandText = "Select * from DeviceFolder;" +
                                      "Select * From Device;" +
                                      "Select * From Camera;" +
                                    "Select * from PtzPresets;" +
                                    "Select * from PtzSequencePresets;" +
                                    "Select * from PtzSequences;";

                // Each default result name is paired with a store table name, so this order must
                // match the SELECT order above. SQLite also loads the three PTZ tables, which the
                // SQL Server path does not.
                string[] tableNames = new string[]
                {
                    "Table", _dataStore.DeviceFolder.TableName,
                    "Table1", _dataStore.Device.TableName,
                    "Table2", _dataStore.Camera.TableName,
                    "Table3", _dataStore.PtzPresets.TableName,
                    "Table4", _dataStore.PtzSequencePresets.TableName,
                    "Table5", _dataStore.PtzSequences.TableName
                };

                dataSet = SqliteDataSetGet(command, tableNames);
            }
            catch (Exception exc)
            {
                // Wraps the failure with the statement text for diagnosis. The text is empty when
                // the failure happened before the command was created.
                throw new Exception(string.Format("Database error. The statement [{0}] failed",
                    command == null ? string.Empty : command.CommandText), exc);
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }

            return dataSet;
        }

        // Populate the Devices And Cameras using SqlServer
        private DataSet DevicesAndCamerasPopulateSqlServer(int userId)
        {
            DataSet dataSet = null;
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);

                // Create the command and return a dataset
                SqlCommand command = SqlServerCommandCreate(connection,
                    "SN2_SP_SelectFoldersDevicesAndCameras");
                // The procedure gets the user id, so the folders, devices and cameras returned can
                // differ per user.
                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, userId);
                string[] tableNames = new string[]
                {
                    "Table", _dataStore.DeviceFolder.TableName,
                    "Table1", _dataStore.Device.TableName,
                    "Table2", _dataStore.Camera.TableName
                };

                // Only three result sets are renamed here: folders, devices and cameras.
                dataSet = SqlServerDataSetGet(command, tableNames);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }

            return dataSet;
        }


        // Populate the Devices And Cameras using Remote
        private DataSet DevicesAndCamerasPopulateRemote(int userId)
        {
            // The web service returns a ready-made DataSet, which the caller merges like the
            // SQLite result.
            return _clientWebService.DevicesAndCamerasPopulate(userId);
        }

        #endregion

        #region Device - Update

        // Add the device
        public int DeviceAdd(DataStore.DeviceRow row)
        {
            // Stays 0 when DatabaseType is RemoteOffline or any other type with no case, so
            // callers get 0 and nothing is written.
            int deviceId = 0;
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    deviceId = DeviceAddSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    deviceId = DeviceAddSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    deviceId = DeviceAddRemote(row);
                    break;
            }

            // Called after the add for every database type, including the types that do nothing.
            // It is skipped only when the add throws.
            LastActivityUpdateDevice();

            return deviceId;
        }

        #endregion
    }
}
