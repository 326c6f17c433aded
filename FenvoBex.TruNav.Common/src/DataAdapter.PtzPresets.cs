/*
 * Routes PTZ preset, PTZ sequence-preset and scheduled-task reads and writes to one of three
 * backends chosen by DatabaseType: inline SQL over SQLite, stored procedures on SQL Server, or
 * calls on _clientWebService. Each public method switches on DatabaseType and hands the work to a
 * private method for that backend. A value that matches no case does nothing and leaves the
 * method's default result. SQLite and SQL Server paths open a connection per call and release it
 * in a finally block. Remote paths copy the row into a one-row DataSet built from a clone of the
 * matching _dataStore table. The public PTZ methods then call LastActivityUpdatePtz, and the
 * scheduled-task reads merge their results into _dataStore before returning them.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This is the DataAdapter class, which is the heart of the data access layer (DAL) in 
    /// the TruSpector and TruAttend software. All methods to populate, insert, update and
    /// purge data should call Methods in this class.
    /// Currently this class supports 3 database types: SQLite, SQL Server and a Remote Web
    /// Service.
    /// </summary>
    public partial class DataAdapter
    {
        #region PTZ Sequence Presets
        #region PtzSequencePresetAdd
        /// <summary>
        /// Method to add a new PtzPreset record to a sequence.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private int PtzSequencsePresetAddSqlite(DataStore.PtzSequencePresetsRow row)
        {
            // Return value = 0:              Success
            // Return value = -2:              Fail (Duplicate Sequence Name)
            // Return value > 0:               Success (Sequence Id)
            int iReturnValue = 0;
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                // A new connection is opened for this call and released in the finally block
                // below, so nothing is kept open between calls.
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // A row counts as a duplicate only when sequence, preset and order all match. For
                // example, preset 7 at order 2 and preset 7 at order 3 of the same sequence are
                // both allowed, but a second preset 7 at order 2 is rejected.
                sqlCommand.CommandText = "SELECT PtzSequencePresetId FROM PtzSequencePresets " +
                    "WHERE SequenceId = @SequenceId " +
                    "AND PresetId = @PresetId " +
                    "AND PresetOrder = @PresetOrder";
                sqlCommand.Parameters.Add(new SQLiteParameter("@SequenceId"));
                sqlCommand.Parameters["@SequenceId"].Value = row.SequenceId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetId"));
                sqlCommand.Parameters["@PresetId"].Value = row.PresetId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetOrder"));
                sqlCommand.Parameters["@PresetOrder"].Value = row.PresetOrder;
                // ExecuteScalar returns null when no row matches, and that is the only case that
                // goes on to the insert.
                object resultObj = sqlCommand.ExecuteScalar();
                if (resultObj != null)
                {
                    iReturnValue = -2;  // duplicate name
                    // Throwing leaves the method through finally. The caller therefore receives
                    // this exception rather than the -2 set above, and no row is inserted.
                    throw new Exception("Sequence name is not unique");
                }
                // The INSERT and last_insert_rowid() run as one batch on the same connection, so
                // ExecuteScalar yields the rowid of this insert as the new PtzSequencePresetId.
                // _RlmDateTime comes from SQLite's local clock, not from the row.
                sqlCommand.CommandText = "INSERT INTO PtzSequencePresets(SequenceId, PresetId, PresetOrder, DwellSeconds, " +
                    "_RlmUserName, _RlmDateTime)\t" +
                    "VALUES (@SequenceId, @PresetId, @PresetOrder, @DwellSeconds, @RlmUserName, " +
                    "DATETIME('now', 'localtime')); SELECT last_insert_rowid() AS [PtzSequencePresetId]";
                // The duplicate check's parameters are still attached to the command, so they are
                // cleared and the full insert set, including DwellSeconds and RlmUserName, is
                // added again.
                sqlCommand.Parameters.Clear();
                sqlCommand.Parameters.Add(new SQLiteParameter("@SequenceId"));
                sqlCommand.Parameters["@SequenceId"].Value = row.SequenceId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetId"));
                sqlCommand.Parameters["@PresetId"].Value = row.PresetId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetOrder"));
                sqlCommand.Parameters["@PresetOrder"].Value = row.PresetOrder;
                sqlCommand.Parameters.Add(new SQLiteParameter("@DwellSeconds"));
                sqlCommand.Parameters["@DwellSeconds"].Value = row.DwellSeconds;
                sqlCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqlCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;
                resultObj = sqlCommand.ExecuteScalar();

                // If the batch yields no value, iReturnValue keeps its initial 0.
                if (resultObj != null)
                {
                    iReturnValue = Convert.ToInt32(resultObj);
                }
            }
            finally
            {
                // Cleanup runs both on success and when the duplicate check throws.
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
            return iReturnValue;
        }

        /// <summary>
        /// No duplicate check is done in code here. The stored procedure receives the row's values
        /// and reports the new id through an output parameter.
        /// </summary>
        private int PtzSequencsePresetAddSqlServer(DataStore.PtzSequencePresetsRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CreatePtzSequencePreset");
                SqlServerParameterAdd(sqlCommand, "@SequenceId", SqlDbType.Int, row.SequenceId);
                SqlServerParameterAdd(sqlCommand, "@PresetId", SqlDbType.Int, row.PresetId);
                SqlServerParameterAdd(sqlCommand, "@PresetOrder", SqlDbType.Int, row.PresetOrder);
                SqlServerParameterAdd(sqlCommand, "@DwellSeconds", SqlDbType.Int, row.DwellSeconds);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // @PtzSequencePresetId is sent as -1 and read back after execution. If the
                // procedure does not assign it, the caller gets -1. A DBNull value would make the
                // int cast on the return line throw.
                SqlServerParameterAdd(sqlCommand, "@PtzSequencePresetId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                sqlCommand.ExecuteNonQuery();
                return (int)sqlCommand.Parameters["@PtzSequencePresetId"].Value;
            }
            finally
            {
                // The connection is closed even when ExecuteNonQuery throws, so a failed procedure
                // call still releases it.
                SqlServerConnectionClose(sqlConnection);
            }
        }

        private int PtzSequencsePresetAddRemote(DataStore.PtzSequencePresetsRow row)
        {
            // The value starts at -1, but every path either overwrites it with the service result
            // or throws.
            int iReturnValue = -1;

            try
            {
                // Clone copies the table's columns and constraints but none of its rows. This
                // gives a detached table that can be added to a new DataSet, whereas _dataStore's
                // own table already belongs to a DataSet and could not be added to a second one.
                DataStore.PtzSequencePresetsDataTable tablePtzSequencPre = (_dataStore.PtzSequencePresets.Clone() as DataStore.PtzSequencePresetsDataTable);
                DataStore.PtzSequencePresetsRow rowPtzSequencPre = tablePtzSequencPre.NewPtzSequencePresetsRow();
                // ItemArray copies every column value by position, including the id. This lines up
                // because the clone has the same typed schema as the source row's table.
                rowPtzSequencPre.ItemArray = row.ItemArray;
                tablePtzSequencPre.Rows.Add(rowPtzSequencPre);
                DataSet dataSet = new DataSet();
                dataSet.Tables.Add(tablePtzSequencPre);

                // The service's int is passed through as the result, and -2 is the value treated
                // as a duplicate.
                iReturnValue = _clientWebService.PtzSequencsePresetAdd(dataSet);

                if (iReturnValue == -2)
                    throw new Exception("Sequence name is not unique");
            }
            catch (Exception)
            {
                // Any exception raised in the try block becomes DuplicateTitleException, including
                // the -2 case and any failure of the service call itself. A service reply of 17,
                // for example, is returned as 17, while -2 ends here.
                throw new DuplicateTitleException();
            }

            return iReturnValue;
        }
        #endregion

        #region PtzSequencePresetUpdate
        /// <summary>
        /// The activity stamp runs only after the backend call returns. If the backend throws,
        /// LastActivityUpdatePtz is skipped.
        /// </summary>
        public void PtzSequencsePresetUpdate(DataStore.PtzSequencePresetsRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    PtzSequencsePresetUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    PtzSequencsePresetUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    PtzSequencsePresetUpdateRemote(row);
                    break;
            }
            LastActivityUpdatePtz();
        }

        /// <summary>
        /// Overwrites every editable column of the row matched by PtzSequencePresetId. Unlike the
        /// add path, there is no duplicate check. An id with no matching row changes nothing and
        /// raises no error, because the ExecuteNonQuery count is not checked.
        /// </summary>
        private void PtzSequencsePresetUpdateSqlite(DataStore.PtzSequencePresetsRow row)
        {
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;

            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // SequenceId, PresetId and PresetOrder can all change here, so a row can be moved
                // to another sequence or position. _RlmDateTime is set from SQLite's local clock.
                sqlCommand.CommandText = "UPDATE PtzSequencePresets SET " +
                "SequenceId = @SequenceId, " +
                "PresetId = @PresetId, " +
                "PresetOrder = @PresetOrder, " +
                "DwellSeconds = @DwellSeconds, " +
                "_RlmUserName\t= @RlmUserName, " +
                "_RlmDateTime = DATETIME('now', 'localtime') " +
                "WHERE PtzSequencePresetId = @PtzSequencePresetId";
                sqlCommand.Parameters.Add(new SQLiteParameter("@SequenceId"));
                sqlCommand.Parameters["@SequenceId"].Value = row.SequenceId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetId"));
                sqlCommand.Parameters["@PresetId"].Value = row.PresetId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetOrder"));
                sqlCommand.Parameters["@PresetOrder"].Value = row.PresetOrder;
                sqlCommand.Parameters.Add(new SQLiteParameter("@DwellSeconds"));
                sqlCommand.Parameters["@DwellSeconds"].Value = row.DwellSeconds;
                sqlCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqlCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PtzSequencePresetId"));
                sqlCommand.Parameters["@PtzSequencePresetId"].Value = row.PtzSequencePresetId;
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Passes the full row, keyed by PtzSequencePresetId, to the update stored procedure.
        /// </summary>
        private void PtzSequencsePresetUpdateSqlServer(DataStore.PtzSequencePresetsRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_UpdatePtzSequencePreset");
                SqlServerParameterAdd(sqlCommand, "@PtzSequencePresetId", SqlDbType.Int, row.PtzSequencePresetId);
                SqlServerParameterAdd(sqlCommand, "@SequenceId", SqlDbType.Int, row.SequenceId);
                SqlServerParameterAdd(sqlCommand, "@PresetId", SqlDbType.Int, row.PresetId);
                SqlServerParameterAdd(sqlCommand, "@PresetOrder", SqlDbType.Int, row.PresetOrder);
                SqlServerParameterAdd(sqlCommand, "@DwellSeconds", SqlDbType.Int, row.DwellSeconds);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // @ReturnValue is sent as -1 for the procedure to fill, but its value is not read
                // afterwards, so this method reports no result back.
                SqlServerParameterAdd(sqlCommand, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Uses the same one-row DataSet packaging as the remote add: a schema clone of
        /// _dataStore.PtzSequencePresets holding a copy of the caller's row.
        /// </summary>
        private void PtzSequencsePresetUpdateRemote(DataStore.PtzSequencePresetsRow row)
        {
            DataStore.PtzSequencePresetsDataTable tablePtzSequencPre = (_dataStore.PtzSequencePresets.Clone() as DataStore.PtzSequencePresetsDataTable);
            DataStore.PtzSequencePresetsRow rowPtzSequencPre = tablePtzSequencPre.NewPtzSequencePresetsRow();
            rowPtzSequencPre.ItemArray = row.ItemArray;
            tablePtzSequencPre.Rows.Add(rowPtzSequencPre);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(tablePtzSequencPre);

            _clientWebService.PtzSequencsePresetUpdate(dataSet);
        }
        #endregion

        #region PtzSequencePresetDelete
        /// <summary>
        /// Removes one sequence-preset link by its id and then stamps PTZ activity. The stamp is
        /// skipped if the backend call throws.
        /// </summary>
        public void PtzSequencePresetDelete(int ptzSequencePresetId)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    PtzSequencePresetDeleteSqlite(ptzSequencePresetId);
                    break;
                case DatabaseType.SqlServer:
                    PtzSequencePresetDeleteSqlServer(ptzSequencePresetId);
                    break;
                case DatabaseType.Remote:
                    PtzSequencePresetDeleteRemote(ptzSequencePresetId);
                    break;
            }
            LastActivityUpdatePtz();
        }

        private void PtzSequencePresetDeleteSqlite(int ptzSequencePresetId)
        {
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;

            try
            {
                sqlConnection = SqliteConnectionOpen();
                // The command comes straight from the connection, but it is still released through
                // SqliteCommandDispose in the finally block.
                sqlCommand = sqlConnection.CreateCommand();
                // Deletes by primary id only. An unknown id deletes nothing and raises no error.
                sqlCommand.CommandText = "DELETE from PtzSequencePresets WHERE PtzSequencePresetId = @PtzSequencePresetId;";
                sqlCommand.Parameters.Add(new SQLiteParameter("@PtzSequencePresetId"));
                sqlCommand.Parameters["@PtzSequencePresetId"].Value = ptzSequencePresetId;
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
        }

        private void PtzSequencePresetDeleteSqlServer(int ptzSequencePresetId)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                // The purge stored procedure receives only the id.
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_PurgePtzSequencePreset");
                SqlServerParameterAdd(sqlCommand, "@PtzSequencePresetId", SqlDbType.Int, ptzSequencePresetId);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        private void PtzSequencePresetDeleteRemote(int ptzSequencePresetId)
        {
            // The remote delete sends only the id, so no DataSet copy of a row is built here.
            _clientWebService.PtzSequencePresetDelete(ptzSequencePresetId);
        }
        #endregion

        #endregion

        #region Ptz Preset and Alarm Methods
        #region PtzPresetAdd
        /// <summary>
        /// Method to add a new PtzPreset record.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public int PtzPresetAdd(DataStore.PtzPresetsRow row)
        {
            // Return value = 0:              Success
            // Return value = -2:              Fail (Duplicate Preset Name)
            // Return value > 0:               Success (Preset Id)
            int iReturnValue = 0;

            // The result differs by backend. SQLite and SQL Server throw on a duplicate instead of
            // returning -2, while the remote path returns whatever the service gives, unchecked.
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    iReturnValue = PtzPresetAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    iReturnValue = PtzPresetAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    iReturnValue = PtzPresetAddRemote(row);
                    break;
            }

            // Runs only when the backend call returned normally.
            LastActivityUpdatePtz();

            return iReturnValue;
        }

        private int PtzPresetAddSqlite(DataStore.PtzPresetsRow row)
        {
            // Return value = 0:              Success
            // Return value = -2:              Fail (Duplicate Sequence Name)
            // Return value > 0:              Success (Sequence Id)
            int iReturnValue = 0;
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // A preset is a duplicate only when camera, preset number and name all match.
                // Preset 5 named "Gate" on camera 3 twice is rejected, but preset 5 named "Door"
                // on camera 3 is accepted as a separate row.
                sqlCommand.CommandText = "SELECT PtzPresetId FROM PtzPresets " +
                    "WHERE CameraId = @CameraId " +
                    "AND PresetNumber = @PresetNumber " +
                    "AND PresetName = @PresetName";
                sqlCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqlCommand.Parameters["@CameraId"].Value = row.CameraId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetNumber"));
                sqlCommand.Parameters["@PresetNumber"].Value = row.PresetNumber;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetName"));
                sqlCommand.Parameters["@PresetName"].Value = row.PresetName;
                object resultObj = sqlCommand.ExecuteScalar();

                // A null scalar means no matching row exists, so the insert goes ahead.
                if (resultObj != null)
                {
                    iReturnValue = -2;  // duplicate name
                    // Throwing means the caller sees an exception rather than the -2 just
                    // assigned, and nothing is inserted.
                    throw new Exception("Sequence name is not unique");
                }
                // The batch returns last_insert_rowid() from the same connection as the new
                // PtzPresetId. Unlike the SQL Server path, the caller's row is not updated with
                // that id here.
                sqlCommand.CommandText = "INSERT INTO PtzPresets(CameraId, PresetNumber, PresetName, _RlmUserName, _RlmDateTime) " +
                    "VALUES (@CameraId, @PresetNumber, @PresetName, @RlmUserName, DATETIME('now', 'localtime')); " +
                    "SELECT last_insert_rowid() AS [PtzPresetId]";
                sqlCommand.Parameters.Clear();
                sqlCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                sqlCommand.Parameters["@CameraId"].Value = row.CameraId;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetNumber"));
                sqlCommand.Parameters["@PresetNumber"].Value = row.PresetNumber;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetName"));
                sqlCommand.Parameters["@PresetName"].Value = row.PresetName;
                sqlCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqlCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;
                resultObj = sqlCommand.ExecuteScalar();

                if (resultObj != null)
                {
                    iReturnValue = Convert.ToInt32(resultObj);
                }
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
            return iReturnValue;
        }

        /// <summary>
        /// Unlike the SQLite path, this writes the new id back into the caller's row as well as
        /// returning it.
        /// </summary>
        private int PtzPresetAddSqlServer(DataStore.PtzPresetsRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_CreatePtzPreset");
                SqlServerParameterAdd(sqlCommand, "@CameraId", SqlDbType.Int, row.CameraId);
                SqlServerParameterAdd(sqlCommand, "@PresetNumber", SqlDbType.Int, row.PresetNumber);
                SqlServerParameterAdd(sqlCommand, "@PresetName", SqlDbType.NVarChar, row.PresetName);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // @PtzPresetId goes in as -1, and whatever the procedure leaves in it is read back
                // as the new id.
                SqlServerParameterAdd(sqlCommand, "@PtzPresetId", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                sqlCommand.ExecuteNonQuery();
                // The cast assumes an int comes back. A DBNull value here would throw an
                // InvalidCastException.
                row.PtzPresetId = (int)sqlCommand.Parameters["@PtzPresetId"].Value;

                // Any negative id from the procedure is treated as a duplicate. row.PtzPresetId
                // already holds that negative value when the exception is thrown.
                if (row.PtzPresetId < 0)
                {
                    throw new Exception("Preset name is not unique");
                }

                return row.PtzPresetId;
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// The remote add returns the service's int unchanged. There is no duplicate check or
        /// exception mapping here, unlike PtzSequencsePresetAddRemote.
        /// </summary>
        private int PtzPresetAddRemote(DataStore.PtzPresetsRow row)
        {
            // Clone gives a detached, empty table with the same schema, so it can be placed in a
            // fresh DataSet for the service call.
            DataStore.PtzPresetsDataTable tablePtzPreset = (_dataStore.PtzPresets.Clone() as DataStore.PtzPresetsDataTable);
            DataStore.PtzPresetsRow rowPtzPreset = tablePtzPreset.NewPtzPresetsRow();
            rowPtzPreset.ItemArray = row.ItemArray;
            tablePtzPreset.Rows.Add(rowPtzPreset);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(tablePtzPreset);

            return _clientWebService.PtzPresetAdd(dataSet);
        }
        #endregion

        #region PtzPresetUpdate
        /// <summary>
        /// Sends the edited preset to the backend, then stamps PTZ activity, which is skipped if
        /// the backend throws.
        /// </summary>
        public void PtzPresetUpdate(DataStore.PtzPresetsRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    PtzPresetUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    PtzPresetUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    PtzPresetUpdateRemote(row);
                    break;
            }
            LastActivityUpdatePtz();
        }

        private void PtzPresetUpdateSqlite(DataStore.PtzPresetsRow row)
        {
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;

            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // Only PresetName and the audit columns change; CameraId and PresetNumber stay as
                // stored. No duplicate check runs, so a rename can match another preset's name on
                // the same camera and number.
                sqlCommand.CommandText = "UPDATE PtzPresets SET PresetName\t= @PresetName, _RlmUserName\t= @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') " +
                    "WHERE PtzPresetId = @PtzPresetId ";
                sqlCommand.Parameters.Add(new SQLiteParameter("@PresetName"));
                sqlCommand.Parameters["@PresetName"].Value = row.PresetName;
                sqlCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqlCommand.Parameters["@RlmUserName"].Value = row._RlmUserName;
                sqlCommand.Parameters.Add(new SQLiteParameter("@PtzPresetId"));
                sqlCommand.Parameters["@PtzPresetId"].Value = row.PtzPresetId;
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
        }

        private void PtzPresetUpdateSqlServer(DataStore.PtzPresetsRow row)
        {
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                // The procedure receives only the id, the new name and the user, matching the
                // name-only change done by the SQLite path.
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_UpdatePtzPresetName");
                SqlServerParameterAdd(sqlCommand, "@PtzPresetId", SqlDbType.Int, row.PtzPresetId);
                SqlServerParameterAdd(sqlCommand, "@PresetName", SqlDbType.NVarChar, row.PresetName);
                SqlServerParameterAdd(sqlCommand, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // @ReturnValue is sent as -1, and its returned value is not read, so a
                // procedure-side rejection is not reported from here.
                SqlServerParameterAdd(sqlCommand, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
                sqlCommand.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
        }

        /// <summary>
        /// Wraps a copy of the row in a one-row DataSet cloned from _dataStore.PtzPresets for the
        /// service call.
        /// </summary>
        private void PtzPresetUpdateRemote(DataStore.PtzPresetsRow row)
        {
            DataStore.PtzPresetsDataTable tablePtzPreset = (_dataStore.PtzPresets.Clone() as DataStore.PtzPresetsDataTable);
            DataStore.PtzPresetsRow rowPtzPreset = tablePtzPreset.NewPtzPresetsRow();
            rowPtzPreset.ItemArray = row.ItemArray;
            tablePtzPreset.Rows.Add(rowPtzPreset);
            DataSet dataSet = new DataSet();
            dataSet.Tables.Add(tablePtzPreset);

            _clientWebService.PtzPresetUpdate(dataSet);
        }
        #endregion
        #endregion

        #region ScheduledTask Methods
        /// <summary>
        /// Loads a user's scheduled tasks, merges them into _dataStore, and also returns the same
        /// DataSet to the caller. A null result from the backend skips the merge. A DatabaseType
        /// matching no case returns null.
        /// </summary>
        public DataSet ScheduledTasksPopulate(int userId)
        {
            DataSet dataSet = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    dataSet = ScheduledTasksPopulateSqlite(userId);
                    if (dataSet != null)
                    {
                        // SQLite and Remote results go through MergeUsingIgnoreSchema, while the
                        // SQL Server result uses _dataStore.Merge directly.
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
                case DatabaseType.SqlServer:
                    dataSet = ScheduledTasksPopulateSqlServer(userId);
                    if (dataSet != null)
                    {
                        _dataStore.Merge(dataSet);
                    }
                    break;
                case DatabaseType.Remote:
                    dataSet = ScheduledTasksPopulateRemote(userId);
                    if (dataSet != null)
                    {
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
            }

            return dataSet;
        }

        private DataSet ScheduledTasksPopulateSqlite(int userId)
        {
            DataSet dataSet = null;
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // Only rows for this UserId with _Active = 1 are returned, so inactive tasks never
                // reach _dataStore from this call.
                sqlCommand.CommandText = "SELECT *\tFROM ScheduledTask WHERE UserId = @UserId " +
                " AND _Active = 1";
                sqlCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                sqlCommand.Parameters["@UserId"].Value = userId;
                // Pairs the default result-table name "Table" with the ScheduledTask table name,
                // for SqliteDataSetGet to apply to the result.
                string[] tablenames = new string[] { "Table", _dataStore.ScheduledTask.TableName };
                dataSet = SqliteDataSetGet(sqlCommand, tablenames);
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }
            return dataSet;
        }

        private DataSet ScheduledTasksPopulateSqlServer(int userId)
        {
            DataSet dataSet = null;
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_Scheduler_GetScheduledTaskByUserId");
                // A fresh typed table is created only to read its TableName for the mapping below;
                // it is never filled.
                DataStore.ScheduledTaskDataTable outputTable = new DataStore.ScheduledTaskDataTable();
                string[] tablenames = new string[] { "Table", outputTable.TableName };
                // The parameter is named @UserID here, the name the stored procedure is called
                // with.
                SqlServerParameterAdd(sqlCommand, "@UserID", SqlDbType.Int, userId);
                dataSet = SqlServerDataSetGet(sqlCommand, tablenames);
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
            return dataSet;
        }

        private DataSet ScheduledTasksPopulateRemote(int userId)
        {
            // The service returns a DataSet directly; merging into _dataStore happens in
            // ScheduledTasksPopulate.
            DataSet dataSet = _clientWebService.ScheduledTasksPopulate(userId);
            return dataSet;
        }
        #endregion

        #region ScheduledTasksByStatus
        /// <summary>
        /// Returns active tasks with the given status code, either all of them or only the earliest
        /// by ScheduledTime. The result is merged into _dataStore when it is not null, and null is
        /// returned for an unmatched DatabaseType.
        /// </summary>
        public DataSet ScheduledTasksByStatus(string status, bool bSelectAll)
        {
            DataSet dataSet = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    dataSet = ScheduledTasksByStatusSqlite(status, bSelectAll);
                    if (dataSet != null)
                    {
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
                case DatabaseType.SqlServer:
                    dataSet = ScheduledTasksByStatusSqlServer(status, bSelectAll);
                    if (dataSet != null)
                    {
                        _dataStore.Merge(dataSet);
                    }
                    break;
                case DatabaseType.Remote:
                    dataSet = ScheduledTasksByStatusRemote(status, bSelectAll);
                    if (dataSet != null)
                    {
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
            }

            return dataSet;
        }

        private DataSet ScheduledTasksByStatusSqlite(string status, bool bSelectAll)
        {
            DataSet dataSet = null;
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                // With bSelectAll false, LIMIT 1 after ORDER BY ScheduledTime keeps only the
                // earliest task. Given matching tasks at 09:00 and 08:00, only the 08:00 one is
                // returned. Tasks sharing the earliest time have no defined winner.
                if (bSelectAll)
                {
                    sqlCommand.CommandText = "SELECT * FROM ScheduledTask WHERE _Active = 1 " +
                        "AND ScheduledTaskStatusCode = @ScheduledTaskStatusCode ORDER BY ScheduledTime";
                }
                else
                {
                    sqlCommand.CommandText = "SELECT * FROM ScheduledTask WHERE _Active = 1 " +
                        "AND ScheduledTaskStatusCode = @ScheduledTaskStatusCode ORDER BY ScheduledTime LIMIT 1";
                }
                sqlCommand.Parameters.Add(new SQLiteParameter("@ScheduledTaskStatusCode"));
                // The status is compared as text, so it must match the stored
                // ScheduledTaskStatusCode string exactly as SQLite compares it.
                sqlCommand.Parameters["@ScheduledTaskStatusCode"].Value = status;
                string[] tablenames = new string[] { "Table", _dataStore.ScheduledTask.TableName };
                dataSet = SqliteDataSetGet(sqlCommand, tablenames);
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }

            return dataSet;
        }

        private DataSet ScheduledTasksByStatusSqlServer(string status, bool bSelectAll)
        {
            DataSet dataSet = null;
            SqlConnection sqlConnection = null;
            try
            {
                sqlConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand sqlCommand = SqlServerCommandCreate(sqlConnection, "SN2_SP_Scheduler_GetScheduledTasksByStatus");
                DataStore.ScheduledTaskDataTable outputTable = new DataStore.ScheduledTaskDataTable();
                string[] tablenames = new string[] { "Table", outputTable.TableName };
                SqlServerParameterAdd(sqlCommand, "@ScheduledTaskStatusCode", SqlDbType.VarChar, status);
                // The same all-or-first choice is passed to the stored procedure as a bit flag.
                SqlServerParameterAdd(sqlCommand, "@IsSelectAll", SqlDbType.Bit, bSelectAll);
                dataSet = SqlServerDataSetGet(sqlCommand, tablenames);
            }
            finally
            {
                SqlServerConnectionClose(sqlConnection);
            }
            return dataSet;
        }

        private DataSet ScheduledTasksByStatusRemote(string status, bool bSelectAll)
        {
            // The remote call receives the status and flag unchanged; merging happens in
            // ScheduledTasksByStatus.
            return _clientWebService.ScheduledTasksByStatus(status, bSelectAll);
        }
        #endregion

        #region ScheduledTaskAdd
        /// <summary>
        /// Unlike the PTZ writes, this does not call LastActivityUpdatePtz. A DatabaseType matching
        /// no case returns 0.
        /// </summary>
        public int ScheduledTaskAdd(DataStore.ScheduledTaskRow row)
        {
            int iReturnValue = 0;
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    iReturnValue = ScheduledTaskAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    iReturnValue = ScheduledTaskAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    iReturnValue = ScheduledTaskAddRemote(row);
                    break;
            }
            return iReturnValue;
        }

        /// <summary>
        /// Inserts one task and copies the new id into the caller's row, which is also the return
        /// value.
        /// </summary>
        private int ScheduledTaskAddSqlite(DataStore.ScheduledTaskRow row)
        {
            SQLiteConnection sqlConnection = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                sqlConnection = SqliteConnectionOpen();
                sqlCommand = SqliteCommandCreate(sqlConnection);
                sqlCommand.CommandText = "INSERT INTO ScheduledTask(" +
                    "UserId, " +
                    "ScheduledTaskTypeCode, " +
                    "ScheduledTime, " +
                    "ScheduledTaskStatusCode, " +
                    "StatusMessage, " +
                    "ParametersXml, " +
                    "MachineId, " +
                    "MachineName, " +
                    "RemoveTaskOnCompleted, " +
                    "_Active, " +
                    "_RlmUserName, " +
                    "_RlmDateTime) " +
                    "VALUES(" +
                    "@UserId, " +
                    "@ScheduledTaskType, " +
                    "@ScheduledTime, " +
                    "@ScheduledTaskStatus, " +
                    "@StatusMessage, " +
                    "@ParametersXml, " +
                    "@MachineId, " +
                    "@MachineName, " +
                    "@RemoveTaskOnCompleted, " +
                    "@Active, " +
                    "@RlmUserName, " +
                    "DATETIME('now', 'localtime')); " +
                    "SELECT last_insert_rowid() AS [ScheduleId]";

                sqlCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                sqlCommand.Parameters["@UserId"].Value = row.UserId;

                sqlCommand.Parameters.Add(new SQLiteParameter("@ScheduledTaskType"));
                // The task type is stored as its ToString text, not as a number.
                sqlCommand.Parameters["@ScheduledTaskType"].Value = row.ScheduledTaskTypeCode.ToString();

                sqlCommand.Parameters.Add(new SQLiteParameter("@ScheduledTime"));
                sqlCommand.Parameters["@ScheduledTime"].Value = row.ScheduledTime;

                sqlCommand.Parameters.Add(new SQLiteParameter("@ScheduledTaskStatus"));
                // Every new task is stored as Pending, whatever status the caller's row carries.
                sqlCommand.Parameters["@ScheduledTaskStatus"].Value = ScheduledTaskStatusEnum.Pending.ToString();

                sqlCommand.Parameters.Add(new SQLiteParameter("@StatusMessage"));
                sqlCommand.Parameters["@StatusMessage"].Value = row.StatusMessage;

                // The parameter XML is stored as given; a null value is stored as NULL.
                sqlCommand.Parameters.Add(new SQLiteParameter("@ParametersXml"));
                // IsParametersXmlNull is checked first because reading a null column through the
                // typed property would throw.
                sqlCommand.Parameters["@ParametersXml"].Value = !row.IsParametersXmlNull() ? row.ParametersXml : (object)Convert.DBNull;

                sqlCommand.Parameters.Add(new SQLiteParameter("@MachineId"));
                // MachineId is always stored as Guid.Empty, while MachineName comes from the row.
                sqlCommand.Parameters["@MachineId"].Value = Guid.Empty;

                sqlCommand.Parameters.Add(new SQLiteParameter("@MachineName"));
                sqlCommand.Parameters["@MachineName"].Value = row.MachineName;

                sqlCommand.Parameters.Add(new SQLiteParameter("@RemoveTaskOnCompleted"));
                sqlCommand.Parameters["@RemoveTaskOnCompleted"].Value = row.RemoveTaskOnCompleted;

                sqlCommand.Parameters.Add(new SQLiteParameter("@Active"));
                // _Active is taken from the row, so a task added with it unset to 1 is skipped by
                // the _Active = 1 filters in the populate and by-status queries.
                sqlCommand.Parameters["@Active"].Value = row._Active;

                sqlCommand.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                sqlCommand.Parameters["@RlmUserName"].Value = row._rlmUserName;

                // The INSERT and last_insert_rowid() run as one batch on one connection, so the
                // scalar is the new task's rowid.
                object resultObj = sqlCommand.ExecuteScalar();

                if (resultObj != null)
                {
                    // Writing the id into the row keeps the caller's row and the return value in
                    // agreement.
                    row.ScheduledTaskId = Convert.ToInt32(resultObj);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown, so the caller sees the failure.
                ex.ToString();
                // A bare throw keeps the original exception and its stack trace; cleanup in
                // finally still runs.
                throw;
            }
            finally
            {
                SqliteCommandDispose(sqlCommand);
                SqliteConnectionClose(sqlConnection);
            }

            // If the batch yields no value, this returns whatever ScheduledTaskId the row held
            // before the call.
            return row.ScheduledTaskId;
        }
        #endregion
    }
}
