/*
 * Writes one diagnostic record into the SQLite Diagnostic table and returns the row id that SQLite
 * assigns, and clears two web service client references on disposal. The insert opens its own
 * connection through SqliteConnectionOpen and builds a command through SqliteCommandCreate. It
 * binds each value of the typed row as a named parameter, sending DBNull for columns the row marks
 * as null. It then runs one command text that inserts the row and selects last_insert_rowid().
 * Command and connection are handed back to SqliteCommandDispose and SqliteConnectionClose in a
 * finally block, so no connection outlives the call. Dispose only clears the _clientWebService and
 * _clientWebServiceForLastActivityTracking fields.
 */
namespace FenvoBex.TruNav.Common
{
    using System;
    using System.Data.SQLite;
    using System.Security.Cryptography.X509Certificates;



    /// <summary>
    /// Class to act as a data adapter for the project.
    /// </summary>
    public partial class DataAdapter : IDisposable
    {
        /// <summary>
        /// Used by Diagnostic to add records to the database.
        /// </summary>
        /// <param name="row">Row to add.</param>
        /// <returns>New Database key.</returns>
        private int DiagnosticsAddSqlite(DataStore.DiagnosticRow row)
        {
            // Both are declared outside the try and start as null so the finally block can reach
            // them; if SqliteConnectionOpen throws, the finally helpers receive null for both, and
            // if SqliteCommandCreate throws, they receive only the open connection.
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                // A fresh connection is opened for every insert and closed again in the finally
                // block, so last_insert_rowid() below is read on the same connection that ran this
                // INSERT.
                connection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(connection);

                // The column list and the VALUES list are matched by position, so adding or moving
                // a column means editing both lists and adding a matching parameter below. Three
                // columns take literals instead of parameters: _Active is always 1, _RlmUserName
                // is always 'Service', and _RlmDateTime is SQLite's current local time. The INSERT
                // returns no rows, so the scalar read below comes from the trailing SELECT, which
                // yields the new rowid under the alias DiagnosticId.
                command.CommandText = "INSERT INTO Diagnostic(DeviceId, ResponseVersion, RecordStatus, RecordDuration, RecordTimeLeft, ArchiveStatus, ArchiveDuration, ArchiveTimeLeft, CurrentTime, PowerOnDuration, SWVersion, DiskCapacity, CurrentAlarmMap, CurrentVideoLossMap, HistoryAlarmMap, HistoryVideoLossMap, PlayStatus, NoOfConnections, ModelName, IPAddress, SerialNumber, MACAddress, SystemHealth, SystemTemperatureFahrenheit, SystemTemperatureCelsius, DiskTemperaturesFahrenheit, DiskTemperaturesCelsius, DiskHealth, FanStatus	, NoOfDaysStored, RecordStartTime, RecordEndTime, DHCPExpirationDate, DDNSUpdateStatus, DDNSUpdateDate, ConnectedStatus, AttemptNo, _Active, _RlmUserName, _RlmDateTime, HostName, SubnetMask, Gateway, NicName, NicType, LogicalDiskCount, LdVolumeNames, LdDeviceNames, LdDiskNumbers, LdSerialNumbers, LdTotalSpaces, LdFreeSpaces, PhysicalDiskCount, PdDiskSizes, PdModelNames, PdPartitionCounts, EquipmentName, EquipmentHardwareRevision, EquipmentBuildTime, EquipmentMemorySize, CpuCount, PowerSupplyCount, Voltages) Values( @DeviceId, @ResponseVersion, @RecordStatus, @RecordDuration, @RecordTimeLeft, @ArchiveStatus, @ArchiveDuration, @ArchiveTimeLeft, @CurrentTime, @PowerOnDuration, @SWVersion, @DiskCapacity, @CurrentAlarmMap, @CurrentVideoLossMap, @HistoryAlarmMap, @HistoryVideoLossMap, @PlayStatus, @NoOfConnections, @ModelName, @IPAddress, @SerialNumber, @MACAddress, @SystemHealth, @SystemTemperatureFahrenheit, @SystemTemperatureCelsius, @DiskTemperaturesFahrenheit, @DiskTemperaturesCelsius, @DiskHealth, @FanStatus, @NoOfDaysStored, @RecordStartTime, @RecordEndTime, @DHCPExpirationDate, @DDNSUpdateStatus, @DDNSUpdateDate, @ConnectedStatus, @AttemptNo, 1, 'Service', DATETIME('now', 'localtime'), @HostName, @SubnetMask, @Gateway, @NicName, @NicType, @LogicalDiskCount, @LdVolumeNames, @LdDeviceNames, @LdDiskNumbers, @LdSerialNumbers, @LdTotalSpaces, @LdFreeSpaces, @PhysicalDiskCount, @PdDiskSizes, @PdModelNames, @PdPartitionCounts, @EquipmentName, @EquipmentHardwareRevision, @EquipmentBuildTime, @EquipmentMemorySize, @CpuCount, @PowerSupplyCount, @Voltages);SELECT last_insert_rowid() AS [DiagnosticId]";
                // DeviceId is bound straight from the row with no Is...Null check, unlike most of
                // the columns that follow, so the row must hold a value here.
                command.Parameters.Add(new SQLiteParameter("@DeviceId"));
                command.Parameters["@DeviceId"].Value = row.DeviceId;

                command.Parameters.Add(new SQLiteParameter("@ResponseVersion"));
                // Each optional column follows this pattern: the Is...Null method is checked
                // before the property is read, because a typed DataSet row property throws when
                // its column is null. The (object) cast gives both branches of the conditional the
                // same type. For example, a row with no ResponseVersion sends DBNull.Value, which
                // SQLite stores as NULL.
                command.Parameters["@ResponseVersion"].Value = row.IsResponseVersionNull() ? DBNull.Value : (object)row.ResponseVersion;
                command.Parameters.Add(new SQLiteParameter("@RecordStatus"));
                command.Parameters["@RecordStatus"].Value = row.IsRecordStatusNull() ? DBNull.Value : (object)row.RecordStatus;
                command.Parameters.Add(new SQLiteParameter("@RecordDuration"));
                command.Parameters["@RecordDuration"].Value = row.IsRecordDurationNull() ? DBNull.Value : (object)row.RecordDuration;
                command.Parameters.Add(new SQLiteParameter("@RecordTimeLeft"));
                command.Parameters["@RecordTimeLeft"].Value = row.IsRecordTimeLeftNull() ? DBNull.Value : (object)row.RecordTimeLeft;
                command.Parameters.Add(new SQLiteParameter("@ArchiveStatus"));
                command.Parameters["@ArchiveStatus"].Value = row.IsArchiveStatusNull() ? DBNull.Value : (object)row.ArchiveStatus;
                command.Parameters.Add(new SQLiteParameter("@ArchiveDuration"));
                command.Parameters["@ArchiveDuration"].Value = row.IsArchiveDurationNull() ? DBNull.Value : (object)row.ArchiveDuration;
                command.Parameters.Add(new SQLiteParameter("@ArchiveTimeLeft"));
                command.Parameters["@ArchiveTimeLeft"].Value = row.IsArchiveTimeLeftNull() ? DBNull.Value : (object)row.ArchiveTimeLeft;
                command.Parameters.Add(new SQLiteParameter("@CurrentTime"));
                // CurrentTime is the value taken from the row, not the local clock; the only
                // server-side time in this insert is the DATETIME('now', 'localtime') literal for
                // _RlmDateTime.
                command.Parameters["@CurrentTime"].Value = row.IsCurrentTimeNull() ? DBNull.Value : (object)row.CurrentTime;
                command.Parameters.Add(new SQLiteParameter("@PowerOnDuration"));
                command.Parameters["@PowerOnDuration"].Value = row.IsPowerOnDurationNull() ? DBNull.Value : (object)row.PowerOnDuration;
                command.Parameters.Add(new SQLiteParameter("@SWVersion"));
                command.Parameters["@SWVersion"].Value = row.IsSWVersionNull() ? DBNull.Value : (object)row.SWVersion;
                command.Parameters.Add(new SQLiteParameter("@DiskCapacity"));
                command.Parameters["@DiskCapacity"].Value = row.IsDiskCapacityNull() ? DBNull.Value : (object)row.DiskCapacity;
                command.Parameters.Add(new SQLiteParameter("@CurrentAlarmMap"));
                command.Parameters["@CurrentAlarmMap"].Value = row.IsCurrentAlarmMapNull() ? DBNull.Value : (object)row.CurrentAlarmMap;
                command.Parameters.Add(new SQLiteParameter("@CurrentVideoLossMap"));
                command.Parameters["@CurrentVideoLossMap"].Value = row.IsCurrentVideoLossMapNull() ? DBNull.Value : (object)row.CurrentVideoLossMap;
                command.Parameters.Add(new SQLiteParameter("@HistoryAlarmMap"));
                command.Parameters["@HistoryAlarmMap"].Value = row.IsHistoryAlarmMapNull() ? DBNull.Value : (object)row.HistoryAlarmMap;
                command.Parameters.Add(new SQLiteParameter("@HistoryVideoLossMap"));
                command.Parameters["@HistoryVideoLossMap"].Value = row.IsHistoryVideoLossMapNull() ? DBNull.Value : (object)row.HistoryVideoLossMap;
                command.Parameters.Add(new SQLiteParameter("@PlayStatus"));
                command.Parameters["@PlayStatus"].Value = row.IsPlayStatusNull() ? DBNull.Value : (object)row.PlayStatus;
                command.Parameters.Add(new SQLiteParameter("@NoOfConnections"));
                command.Parameters["@NoOfConnections"].Value = row.IsNoOfConnectionsNull() ? DBNull.Value : (object)row.NoOfConnections;
                command.Parameters.Add(new SQLiteParameter("@ModelName"));
                command.Parameters["@ModelName"].Value = row.IsModelNameNull() ? DBNull.Value : (object)row.ModelName;
                command.Parameters.Add(new SQLiteParameter("@IPAddress"));
                command.Parameters["@IPAddress"].Value = row.IsIPAddressNull() ? DBNull.Value : (object)row.IPAddress;
                command.Parameters.Add(new SQLiteParameter("@SerialNumber"));
                command.Parameters["@SerialNumber"].Value = row.IsSerialNumberNull() ? DBNull.Value : (object)row.SerialNumber;
                command.Parameters.Add(new SQLiteParameter("@MACAddress"));
                command.Parameters["@MACAddress"].Value = row.IsMACAddressNull() ? DBNull.Value : (object)row.MACAddress;
                command.Parameters.Add(new SQLiteParameter("@SystemHealth"));
                command.Parameters["@SystemHealth"].Value = row.IsSystemHealthNull() ? DBNull.Value : (object)row.SystemHealth;
                command.Parameters.Add(new SQLiteParameter("@SystemTemperatureFahrenheit"));
                // The Fahrenheit and Celsius temperatures are bound separately from the row;
                // nothing here derives one from the other, so each is stored exactly as the row
                // holds it.
                command.Parameters["@SystemTemperatureFahrenheit"].Value = row.IsSystemTemperatureFahrenheitNull() ? DBNull.Value : (object)row.SystemTemperatureFahrenheit;
                command.Parameters.Add(new SQLiteParameter("@SystemTemperatureCelsius"));
                command.Parameters["@SystemTemperatureCelsius"].Value = row.IsSystemTemperatureCelsiusNull() ? DBNull.Value : (object)row.SystemTemperatureCelsius;
                command.Parameters.Add(new SQLiteParameter("@DiskTemperaturesFahrenheit"));
                command.Parameters["@DiskTemperaturesFahrenheit"].Value = row.IsDiskTemperaturesFahrenheitNull() ? DBNull.Value : (object)row.DiskTemperaturesFahrenheit;
                command.Parameters.Add(new SQLiteParameter("@DiskTemperaturesCelsius"));
                command.Parameters["@DiskTemperaturesCelsius"].Value = row.IsDiskTemperaturesCelsiusNull() ? DBNull.Value : (object)row.DiskTemperaturesCelsius;
                command.Parameters.Add(new SQLiteParameter("@DiskHealth"));
                command.Parameters["@DiskHealth"].Value = row.IsDiskHealthNull() ? DBNull.Value : (object)row.DiskHealth;
                command.Parameters.Add(new SQLiteParameter("@FanStatus"));
                command.Parameters["@FanStatus"].Value = row.IsFanStatusNull() ? DBNull.Value : (object)row.FanStatus;
                command.Parameters.Add(new SQLiteParameter("@NoOfDaysStored"));
                command.Parameters["@NoOfDaysStored"].Value = row.IsNoOfDaysStoredNull() ? DBNull.Value : (object)row.NoOfDaysStored;
                command.Parameters.Add(new SQLiteParameter("@RecordStartTime"));
                command.Parameters["@RecordStartTime"].Value = row.IsRecordStartTimeNull() ? DBNull.Value : (object)row.RecordStartTime;
                command.Parameters.Add(new SQLiteParameter("@RecordEndTime"));
                command.Parameters["@RecordEndTime"].Value = row.IsRecordEndTimeNull() ? DBNull.Value : (object)row.RecordEndTime;
                command.Parameters.Add(new SQLiteParameter("@DHCPExpirationDate"));
                command.Parameters["@DHCPExpirationDate"].Value = row.IsDHCPExpirationDateNull() ? DBNull.Value : (object)row.DHCPExpirationDate;
                command.Parameters.Add(new SQLiteParameter("@DDNSUpdateStatus"));
                command.Parameters["@DDNSUpdateStatus"].Value = row.IsDDNSUpdateStatusNull() ? DBNull.Value : (object)row.DDNSUpdateStatus;
                command.Parameters.Add(new SQLiteParameter("@DDNSUpdateDate"));
                command.Parameters["@DDNSUpdateDate"].Value = row.IsDDNSUpdateDateNull() ? DBNull.Value : (object)row.DDNSUpdateDate;
                command.Parameters.Add(new SQLiteParameter("@ConnectedStatus"));
                // ConnectedStatus, like DeviceId, is read with no null check and is always bound.
                command.Parameters["@ConnectedStatus"].Value = row.ConnectedStatus;
                command.Parameters.Add(new SQLiteParameter("@AttemptNo"));
                // AttemptNo is the one column that gets a default instead of NULL: a row with no
                // AttemptNo is stored with the byte value 1, and a row holding 3 is stored as 3.
                command.Parameters["@AttemptNo"].Value = row.IsAttemptNoNull() ? (byte)1 : (object)row.AttemptNo;
                command.Parameters.Add(new SQLiteParameter("@HostName"));
                // The network settings that follow (host name, subnet mask, gateway, NIC name and
                // type) use the same null-to-DBNull rule and are stored as the row holds them.
                command.Parameters["@HostName"].Value = row.IsHostNameNull() ? DBNull.Value : (object)row.HostName;
                command.Parameters.Add(new SQLiteParameter("@SubnetMask"));
                command.Parameters["@SubnetMask"].Value = row.IsSubnetMaskNull() ? DBNull.Value : (object)row.SubnetMask;
                command.Parameters.Add(new SQLiteParameter("@Gateway"));
                command.Parameters["@Gateway"].Value = row.IsGatewayNull() ? DBNull.Value : (object)row.Gateway;
                command.Parameters.Add(new SQLiteParameter("@NicName"));
                command.Parameters["@NicName"].Value = row.IsNicNameNull() ? DBNull.Value : (object)row.NicName;
                command.Parameters.Add(new SQLiteParameter("@NicType"));
                command.Parameters["@NicType"].Value = row.IsNicTypeNull() ? DBNull.Value : (object)row.NicType;
                command.Parameters.Add(new SQLiteParameter("@LogicalDiskCount"));
                // The logical disk fields that follow each go into a single column, whatever the
                // row holds, even where the names are plural; no splitting or joining happens
                // here.
                command.Parameters["@LogicalDiskCount"].Value = row.IsLogicalDiskCountNull() ? DBNull.Value : (object)row.LogicalDiskCount;
                command.Parameters.Add(new SQLiteParameter("@LdVolumeNames"));
                command.Parameters["@LdVolumeNames"].Value = row.IsLdVolumeNamesNull() ? DBNull.Value : (object)row.LdVolumeNames;
                command.Parameters.Add(new SQLiteParameter("@LdDeviceNames"));
                command.Parameters["@LdDeviceNames"].Value = row.IsLdDeviceNamesNull() ? DBNull.Value : (object)row.LdDeviceNames;
                command.Parameters.Add(new SQLiteParameter("@LdDiskNumbers"));
                command.Parameters["@LdDiskNumbers"].Value = row.IsLdDiskNumbersNull() ? DBNull.Value : (object)row.LdDiskNumbers;
                command.Parameters.Add(new SQLiteParameter("@LdSerialNumbers"));
                command.Parameters["@LdSerialNumbers"].Value = row.IsLdSerialNumbersNull() ? DBNull.Value : (object)row.LdSerialNumbers;
                command.Parameters.Add(new SQLiteParameter("@LdTotalSpaces"));
                command.Parameters["@LdTotalSpaces"].Value = row.IsLdTotalSpacesNull() ? DBNull.Value : (object)row.LdTotalSpaces;
                command.Parameters.Add(new SQLiteParameter("@LdFreeSpaces"));
                command.Parameters["@LdFreeSpaces"].Value = row.IsLdFreeSpacesNull() ? DBNull.Value : (object)row.LdFreeSpaces;
                command.Parameters.Add(new SQLiteParameter("@PhysicalDiskCount"));
                // The physical disk fields get the same treatment as the logical disk fields
                // above: one parameter per column, null sent as DBNull.
                command.Parameters["@PhysicalDiskCount"].Value = row.IsPhysicalDiskCountNull() ? DBNull.Value : (object)row.PhysicalDiskCount;
                command.Parameters.Add(new SQLiteParameter("@PdDiskSizes"));
                command.Parameters["@PdDiskSizes"].Value = row.IsPdDiskSizesNull() ? DBNull.Value : (object)row.PdDiskSizes;
                command.Parameters.Add(new SQLiteParameter("@PdModelNames"));
                command.Parameters["@PdModelNames"].Value = row.IsPdModelNamesNull() ? DBNull.Value : (object)row.PdModelNames;
                command.Parameters.Add(new SQLiteParameter("@PdPartitionCounts"));
                command.Parameters["@PdPartitionCounts"].Value = row.IsPdPartitionCountsNull() ? DBNull.Value : (object)row.PdPartitionCounts;
                command.Parameters.Add(new SQLiteParameter("@EquipmentName"));
                // The equipment, CPU, power supply and voltage values close the list; their order
                // here does not matter because they are bound by name, but each name must match a
                // placeholder in the VALUES list.
                command.Parameters["@EquipmentName"].Value = row.IsEquipmentNameNull() ? DBNull.Value : (object)row.EquipmentName;
                command.Parameters.Add(new SQLiteParameter("@EquipmentHardwareRevision"));
                command.Parameters["@EquipmentHardwareRevision"].Value = row.IsEquipmentHardwareRevisionNull() ? DBNull.Value : (object)row.EquipmentHardwareRevision;
                command.Parameters.Add(new SQLiteParameter("@EquipmentBuildTime"));
                command.Parameters["@EquipmentBuildTime"].Value = row.IsEquipmentBuildTimeNull() ? DBNull.Value : (object)row.EquipmentBuildTime;
                command.Parameters.Add(new SQLiteParameter("@EquipmentMemorySize"));
                command.Parameters["@EquipmentMemorySize"].Value = row.IsEquipmentMemorySizeNull() ? DBNull.Value : (object)row.EquipmentMemorySize;
                command.Parameters.Add(new SQLiteParameter("@CpuCount"));
                command.Parameters["@CpuCount"].Value = row.IsCpuCountNull() ? DBNull.Value : (object)row.CpuCount;
                command.Parameters.Add(new SQLiteParameter("@PowerSupplyCount"));
                command.Parameters["@PowerSupplyCount"].Value = row.IsPowerSupplyCountNull() ? DBNull.Value : (object)row.PowerSupplyCount;
                command.Parameters.Add(new SQLiteParameter("@Voltages"));
                command.Parameters["@Voltages"].Value = row.IsVoltagesNull() ? DBNull.Value : (object)row.Voltages;

                // ExecuteScalar runs the INSERT and the SELECT together and returns the first
                // column of the first row produced, which is the DiagnosticId value.
                Object ret = command.ExecuteScalar();
                // Only a null result maps to the -1 sentinel, so callers must treat -1 as "no id
                // returned"; an exception thrown by the insert propagates instead and gives no
                // sentinel.
                if (ret == null)
                {
                    return -1;
                }

                // last_insert_rowid() is a 64-bit value, so Convert.ToInt32 returns it unchanged
                // up to int.MaxValue (for example 42 becomes 42) and throws OverflowException for
                // any larger rowid.
                return Convert.ToInt32(ret);
            }
            finally
            {
                // The command is released before its connection is closed. The finally block runs
                // on the normal return, on the -1 return and when an exception is thrown, so the
                // connection is closed on every exit path.
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Each operation opens and closes its own connection, so only the web service clients
        /// are let go here.
        /// </summary>
        public void Dispose()
        {
            // Only the references are set to null; no method is called on either client, and no
            // database connection is touched here.
            _clientWebService = null;
            // The second client is cleared in the same way, so after Dispose both client fields
            // hold null.
            _clientWebServiceForLastActivityTracking = null;
        }
    }
}
