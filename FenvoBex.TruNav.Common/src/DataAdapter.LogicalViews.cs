/*
 * Reads and writes the LogicalViewCamera and LogicalViewFolder tables against the backend that
 * DatabaseType selects: a SQLite database, SQL Server, or the _clientWebService client. Each
 * public method switches on DatabaseType and calls one private method per backend. The SQLite and
 * SQL Server variants open a connection, run parameterised SQL and release the connection in a
 * finally block. The Remote variants wrap a copy of the row in a new DataSet and send it to the
 * service. Populate methods hand the loaded DataSet to the shared _dataStore and also return it,
 * Add methods write the new key back onto the caller's row, and each add, update or delete ends
 * with the matching LastActivityUpdate call once the backend call has returned without throwing.
 */
namespace FenvoBex.TruNav.Common
{
    using System;
    using System.Data;
    using System.Data.SQLite;
    using System.Linq;
    using System.ServiceModel;
    using System.Windows;


    using CommunicationException = System.ServiceModel.CommunicationException;

    /// <summary>
    /// Dealing with DataAdapter-related issues.
    /// </summary>
    public partial class DataAdapter
    {
        /// <summary>
        /// Logical view camera populate.
        /// </summary>
        public DataSet LogicalViewCameraPopulate()
        {
            // ds stays null when DatabaseType matches none of the three cases, so nothing is
            // merged and null is returned.
            DataSet ds = null;
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LogicalViewCameraPopulateSqlite();
                    {
                        // A null DataSet from the backend skips the merge, and the caller still
                        // receives the null.
                        if (ds != null)
                        {
                            MergeUsingIgnoreSchema(ds);
                        }
                    }
                    break;
                case DatabaseType.SqlServer:
                    ds = LogicalViewCameraPopulateSqlServer();
                    {
                        if (ds != null)
                        {
                            // Only the SQL Server branch merges straight into _dataStore with
                            // DataSet.Merge; the SQLite and Remote branches go through
                            // MergeUsingIgnoreSchema instead.
                            _dataStore.Merge(ds);
                        }
                    }
                    break;
                case DatabaseType.Remote:
                    ds = LogicalViewCameraPopulateRemote();
                    {
                        if (ds != null)
                        {
                            MergeUsingIgnoreSchema(ds);
                        }
                    }
                    break;
            }

            // The same DataSet that was merged is returned, so the caller and _dataStore see the
            // same loaded rows.
            return ds;
        }

        /// <summary>
        /// Populates the logical view camera from the sqlite database.
        /// </summary>
        private DataSet LogicalViewCameraPopulateSqlite()
        {
            // Loads every LogicalViewCamera row in a single query, with no filter or ordering.
            DataSet dataSet = null;
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;
            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(dataConnection);
                command.CommandText = "Select * From LogicalViewCamera";
                // The pair maps the default result-table name "Table" to the DataStore table name,
                // so the filled table carries the name that a later merge matches on.
                string[] tableMappings = new string[] { "Table", this._dataStore.LogicalViewCamera.TableName };

                dataSet = this.SqliteDataSetGet(command, tableMappings);
            }
            finally
            {
                // The command is disposed before its connection is closed, and both steps run even
                // when the query throws.
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }

            return dataSet;
        }

        /// <summary>
        /// Populates the logical view camera from the SQL server database.
        /// </summary>
        private DataSet LogicalViewCameraPopulateSqlServer()
        {
            DataSet dataSet = null;
            System.Data.SqlClient.SqlConnection dataConnection = null;
            try
            {
                // The connection comes from the ConnectionString property on each call and is
                // closed again in the finally block below.
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                command.Connection = dataConnection;

                string sql = @"Select * from LogicalViewCamera";
                command.CommandText = sql;
                // Same "Table"-to-DataStore-name mapping as the SQLite path, so both backends
                // produce a table with the same name.
                string[] tableMappings = new string[] { "Table", this._dataStore.LogicalViewCamera.TableName };

                dataSet = this.SqlServerDataSetGet(command, tableMappings);
            }
            finally
            {
                // The connection is closed whether SqlServerDataSetGet returned or threw.
                this.SqlServerConnectionClose(dataConnection);
            }

            return dataSet;
        }

        /// <summary>
        /// Populates the logical view camera from the WCF service.
        /// </summary>
        private DataSet LogicalViewCameraPopulateRemote()
        {
            // The service's DataSet is returned as it is, not copied. A null result skips the
            // merge in the caller.
            return _clientWebService.LogicalViewCameraPopulate();
        }

        /// <summary>
        /// Adds the specified row to the LogicalViewCamera table.
        /// </summary>
        /// <param name="row">The row to be added.</param>
        public int LogicalViewCameraAdd(DataStore.LogicalViewCameraRow row)
        {
            // Stays 0 when DatabaseType matches no case, so the caller then gets 0 and the
            // activity update still runs.
            var newLogicalViewCameraId = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    newLogicalViewCameraId = LogicalViewCameraAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    newLogicalViewCameraId = LogicalViewCameraAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    newLogicalViewCameraId = LogicalViewCameraAddRemote(row);
                    break;
            }

            // Reached only if the backend add did not throw, so a failed add leaves the
            // last-activity state unchanged.
            LastActivityUpdateLogicalView();

            return newLogicalViewCameraId;
        }

        /// <summary>
        /// Adds the logical view camera row to the logical view camera table.
        /// </summary>
        /// <param name="row">The row.</param>
        private int LogicalViewCameraAddSqlite(DataStore.LogicalViewCameraRow row)
        {
            // -1 is returned only when ExecuteScalar yields null, meaning no id was read back.
            var result = -1;

            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;
            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(dataConnection);

                // The INSERT and the SELECT run as one batch on the same connection, so
                // last_insert_rowid returns the rowid this INSERT created. _RlmDateTime is taken
                // from the database's local clock, and the row's own _RlmDateTime is not sent.
                command.CommandText = "Insert into LogicalViewCamera(CameraId , LogicalViewId, _RlmUserName, _RlmDateTime) Values (@CameraId, @LogicalViewId, @RlmUserName, DATETIME('now', 'localtime'));" +
                   "Select last_insert_rowid() AS [ViewId]";

                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = row.CameraId;



                command.Parameters.Add(new SQLiteParameter("@LogicalViewId"));
                command.Parameters["@LogicalViewId"].Value = row.LogicalViewId;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // ExecuteScalar reads the first column of the first row, which here is the value
                // the trailing SELECT returned.
                object val = command.ExecuteScalar();
                if (val != null)
                {
                    // SQLite hands back the rowid as a 64-bit integer, so Convert.ToInt32 is used
                    // rather than a cast; for example, a returned 42L gives result 42.
                    result = Convert.ToInt32(val);
                    // Writing the key onto the caller's row keeps its Id equal to the ViewId that
                    // the update path later matches on.
                    row.Id = result;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }

            return result;
        }

        /// <summary>
        /// Adds the logical view camera to the logical view camera table in SQL Server database.
        /// </summary>
        /// <param name="row">The row.</param>
        private int LogicalViewCameraAddSqlServer(DataStore.LogicalViewCameraRow row)
        {
            System.Data.SqlClient.SqlConnection dataConnection = null;

            try
            {
                int newId = 0;
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);
                // Unlike SQLite, the timestamp is taken from row._RlmDateTime. scope_identity is
                // cast to int in SQL so that the (int) unboxing below matches the returned type.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Insert into LogicalViewCamera(CameraId, LogicalViewId, _RlmUserName, _RlmDateTime) Values (@CameraId, @LogicalViewId, @RlmUserName, @RlmDateTime); Select cast(scope_identity() AS int);", dataConnection);
                this.SqlServerParameterAdd(command, "@CameraId", SqlDbType.Int, row.CameraId);
                this.SqlServerParameterAdd(command, "@LogicalViewId", SqlDbType.Int, row.LogicalViewId);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

                newId = (int)command.ExecuteScalar();
                // The new identity is copied onto the caller's row before it is returned.
                row.Id = newId;


                return newId;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only SqlException is wrapped; callers see a plain Exception whose message
                // carries the full SqlException text, while other exception types pass through
                // unchanged.
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Adds the logical view camera to the database via the WCF service.
        /// </summary>
        /// <param name="row">The row.</param>
        private int LogicalViewCameraAddRemote(DataStore.LogicalViewCameraRow row)
        {


            try
            {
                // Clone copies the table's schema but no rows, giving an empty typed table that
                // has no DataSet of its own.
                DataStore.LogicalViewCameraDataTable changedTable = _dataStore.LogicalViewCamera.Clone() as DataStore.LogicalViewCameraDataTable;

                DataStore.LogicalViewCameraRow newRow = changedTable.NewLogicalViewCameraRow();
                // ItemArray copies every column value of the caller's row, including its current
                // Id, into the detached copy.
                newRow.ItemArray = row.ItemArray;
                // The copy enters the table in the Added state, and it is the only row sent to the
                // service.
                changedTable.Rows.Add(newRow);

                DataSet sendEventLogContainer = new DataSet();
                // The cloned table belongs to no DataSet yet, so it can be added to this new
                // container.
                sendEventLogContainer.Tables.Add(changedTable);


                // The service's return value is stored in row.Id, and the method returns it.
                row.Id = _clientWebService.LogicalViewCameraAdd(sendEventLogContainer);
            }
            catch (Exception)
            {
                // Any failure in the block, whatever its cause, reaches the caller as
                // DuplicateTitleException. If the service call itself threw, row.Id keeps its
                // earlier value.
                throw new DuplicateTitleException();
            }

            return row.Id;
        }

        /// <summary>
        /// Updates the LogicalViewCamera table with the specified row.
        /// </summary>
        /// <param name="row">The row.</param>
        public void LogicalViewCameraUpdate(DataStore.LogicalViewCameraRow row)
        {
            // Dispatch works the same way as for add; an unmatched DatabaseType updates nothing
            // but still records activity.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewCameraUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewCameraUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    LogicalViewCameraUpdateRemote(row);
                    break;
            }

            // Runs only after the backend update returned without throwing.
            LastActivityUpdateLogicalView();
        }

        /// <summary>
        /// Updates the specified LogicalViewCamera row with the specified row in the SQLite database.
        /// </summary>
        /// <param name="row">The row.</param>
        private void LogicalViewCameraUpdateSqlite(DataStore.LogicalViewCameraRow row)
        {
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;

            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(dataConnection);


                // The row is found by ViewId, which is the value held in row.Id, and the timestamp
                // comes from the database's local clock rather than from the row.
                command.CommandText = "Update LogicalViewCamera Set CameraId=@CameraId, LogicalViewId=@LogicalViewId, _RlmUserName=@RlmUserName, _RlmDateTime= DATETIME('now', 'localtime') Where ViewId=@ViewId";

                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@CameraId"].Value = row.CameraId;

                command.Parameters.Add(new SQLiteParameter("@LogicalViewId"));
                command.Parameters["@LogicalViewId"].Value = row.LogicalViewId;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;

                command.Parameters.Add(new SQLiteParameter("@ViewId"));
                command.Parameters["@ViewId"].Value = row.Id;

                // If no row has that ViewId, nothing changes and no error is raised, because the
                // affected-row count is not checked.
                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Updates the specified LogicalViewCamera row with the specified row in the SQL Server database.
        /// </summary>
        /// <param name="row">The row.</param>
        private void LogicalViewCameraUpdateSqlServer(DataStore.LogicalViewCameraRow row)
        {
            System.Data.SqlClient.SqlConnection dataConnection = null;

            try
            {
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);
                // The SQL Server update writes row._RlmDateTime, whereas the SQLite path writes
                // the database's current local time.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Update LogicalViewCamera Set CameraId=@CameraId, LogicalViewId=@LogicalViewId, _RlmUserName=@RlmUserName, _RlmDateTime= @RlmDateTime Where ViewId=@ViewId", dataConnection);

                this.SqlServerParameterAdd(command, "@CameraId", SqlDbType.Int, row.CameraId);
                this.SqlServerParameterAdd(command, "@LogicalViewId", SqlDbType.Int, row.LogicalViewId);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                this.SqlServerParameterAdd(command, "@ViewId", SqlDbType.Int, row.Id);


                // The statement returns no result set, so ExecuteScalar's return value is ignored
                // here.
                command.ExecuteScalar();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // As in the add path, only SqlException is rewrapped into a general Exception that
                // keeps the original text.
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Updates the the LogicalViewCamera row in the database via the WCF service.
        /// </summary>
        /// <param name="row">The row.</param>
        private void LogicalViewCameraUpdateRemote(DataStore.LogicalViewCameraRow row)
        {
            // Builds the same single-row, schema-only container as the remote add. There is no try
            // block, so any exception from the service reaches the caller unchanged.
            DataStore.LogicalViewCameraDataTable changedTable = _dataStore.LogicalViewCamera.Clone() as DataStore.LogicalViewCameraDataTable;

            DataStore.LogicalViewCameraRow newRow = changedTable.NewLogicalViewCameraRow();
            newRow.ItemArray = row.ItemArray;
            changedTable.Rows.Add(newRow);

            DataSet sendEventLogContainer = new DataSet();
            sendEventLogContainer.Tables.Add(changedTable);

            // Only the copied row is sent; the caller's row and _dataStore are not modified here.
            _clientWebService.LogicalViewCameraUpdate(sendEventLogContainer);
        }

        /// <summary>
        /// Deletes a row from the logical view camera table.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        /// <param name="cameraId">The camera ID.</param>
        public void LogicalViewCameraDelete(int logicalViewId, int cameraId)
        {
            // The pair of ids identifies the link to remove, and each backend receives both ids.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewCameraDeleteSqlite(logicalViewId, cameraId);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewCameraDeleteSqlServer(logicalViewId, cameraId);
                    break;
                case DatabaseType.Remote:
                    LogicalViewCameraDeleteRemote(logicalViewId, cameraId);
                    break;
            }


            // Runs only after the backend delete returned without throwing.
            LastActivityUpdateLogicalView();
        }

        /// <summary>
        /// Deletes a row from the sqlite database.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        /// <param name="cameraId">The camera ID.</param>
        private void LogicalViewCameraDeleteSqlite(int logicalViewId, int cameraId)
        {
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;
            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = dataConnection.CreateCommand();


                // Removes every row that links this view to this camera, so duplicate links are
                // all removed; if no row matches, the statement succeeds and changes nothing.
                command.CommandText = "DELETE from LogicalViewCamera WHERE LogicalViewId = @LogicalViewId AND CameraId = @CameraId;";
                command.Parameters.Add(new SQLiteParameter("@LogicalViewId"));
                command.Parameters.Add(new SQLiteParameter("@CameraId"));
                command.Parameters["@LogicalViewId"].Value = logicalViewId;
                command.Parameters["@CameraId"].Value = cameraId;
                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Deletes a logical view from the SQL Server database.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        /// <param name="cameraId">The camera ID.</param>
        private void LogicalViewCameraDeleteSqlServer(int logicalViewId, int cameraId)
        {
            System.Data.SqlClient.SqlConnection dataConnection = null;

            try
            {
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);

                // Same two-key filter as SQLite, so both backends remove the same set of rows.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Delete from LogicalViewCamera Where LogicalViewId = @LogicalViewId And CameraId = @CameraId;", dataConnection);
                this.SqlServerParameterAdd(command, "@LogicalViewId", SqlDbType.Int, logicalViewId);
                this.SqlServerParameterAdd(command, "@CameraId", SqlDbType.Int, cameraId);

                // The delete returns no result set, so the ExecuteScalar value is discarded.
                command.ExecuteScalar();
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Deletes a logical view from the database via the WCF service.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        /// <param name="cameraId">The camera ID.</param>
        private void LogicalViewCameraDeleteRemote(int logicalViewId, int cameraId)
        {
            // The ids are passed through unchanged, and any service exception propagates to the
            // caller.
            _clientWebService.LogicalViewCameraDelete(logicalViewId, cameraId);
        }

        /// <summary>
        /// Deletes all rows within the logical view camera table.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        public void LogicalViewCameraDeleteAll(int logicalViewId)
        {
            // Removes the camera links of one logical view, not the whole table.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewCameraDeleteAllSqlite(logicalViewId);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewCameraDeleteAllSqlServer(logicalViewId);
                    break;
                case DatabaseType.Remote:
                    LogicalViewCameraDeleteAllRemote(logicalViewId);
                    break;
            }

            // Runs only after the backend delete returned without throwing.
            LastActivityUpdateLogicalView();
        }

        /// <summary>
        /// Deletes all rows in the logical view camera table in the sqlite database.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        private void LogicalViewCameraDeleteAllSqlite(int logicalViewId)
        {
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;

            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = dataConnection.CreateCommand();

                // Only rows whose LogicalViewId matches are deleted; rows belonging to other views
                // remain. For example, logicalViewId 5 removes every camera link of view 5 and no
                // others.
                command.CommandText = "DELETE from LogicalViewCamera WHERE LogicalViewId = @LogicalViewId;";
                command.Parameters.Add(new SQLiteParameter("@LogicalViewId"));
                command.Parameters["@LogicalViewId"].Value = logicalViewId;
                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Deletes all rows in the logical view camera table in the SQL Server database.
        /// </summary>
        /// <param name="logicalViewId">The logical view ID.</param>
        private void LogicalViewCameraDeleteAllSqlServer(int logicalViewId)
        {
            System.Data.SqlClient.SqlConnection dataConnection = null;

            try
            {
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);

                // The same single-key filter as SQLite, so both backends clear the same rows.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("Delete from LogicalViewCamera Where LogicalViewId = @LogicalViewId;", dataConnection);
                this.SqlServerParameterAdd(command, "@LogicalViewId", SqlDbType.Int, logicalViewId);
                command.ExecuteScalar();
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Passes the view id to the service, which performs the removal; any service exception
        /// reaches the caller.
        /// </summary>
        private void LogicalViewCameraDeleteAllRemote(int logicalViewId)
        {
            _clientWebService.LogicalViewCameraDeleteAll(logicalViewId);
        }


        #region LogicalViewFolder

        public DataSet LogicalViewFoldersPopulate()
        {
            // ds stays null when DatabaseType matches no case, and then nothing is merged.
            DataSet ds = null;
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = LogicalViewFoldersPopulateSqlite();
                    {
                        if (ds != null)
                        {
                            MergeUsingIgnoreSchema(ds);
                        }
                    }
                    break;
                case DatabaseType.SqlServer:
                    ds = LogicalViewFoldersPopulateSqlServer();
                    {
                        if (ds != null)
                        {
                            // As with cameras, only SQL Server merges directly; SQLite and Remote
                            // use MergeUsingIgnoreSchema.
                            this._dataStore.Merge(ds);
                        }
                    }
                    break;
                case DatabaseType.Remote:
                    ds = LogicalViewFoldersPopulateRemote();
                    {
                        if (ds != null)
                        {
                            MergeUsingIgnoreSchema(ds);
                        }
                    }
                    break;
            }

            return ds;
        }

        private DataSet LogicalViewFoldersPopulateSqlite()
        {
            DataSet dataSet = null;
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;
            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(dataConnection);
                // SQLite returns the folders sorted by Title in ascending order.
                command.CommandText = "SELECT * FROM LogicalViewFolder ORDER BY Title ASC";
                string[] tableMappings = new string[] { "Table", _dataStore.LogicalViewFolder.TableName };

                dataSet = this.SqliteDataSetGet(command, tableMappings);
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }

            return dataSet;
        }

        private DataSet LogicalViewFoldersPopulateSqlServer()
        {
            DataSet dataSet = null;
            System.Data.SqlClient.SqlConnection dataConnection = null;
            try
            {
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                command.Connection = dataConnection;

                // Unlike the SQLite query, this one has no ORDER BY, so the row order is whatever
                // SQL Server returns.
                string sql = @"Select * from LogicalViewFolder";
                command.CommandText = sql;
                // Maps the default "Table" result to the LogicalViewFolder table name so the
                // loaded rows match the typed table.
                string[] tableMappings = new string[] { "Table", _dataStore.LogicalViewFolder.TableName };

                dataSet = this.SqlServerDataSetGet(command, tableMappings);
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }

            return dataSet;
        }

        private DataSet LogicalViewFoldersPopulateRemote()
        {
            // Returns the service's DataSet as it is, and a null result skips the merge in the
            // caller.
            return _clientWebService.LogicalViewFoldersPopulate();
        }

        public int LogicalViewFolderAdd(DataStore.LogicalViewFolderRow row)
        {
            // Stays 0 when DatabaseType matches no case.
            var newLogicalViewFolderId = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    newLogicalViewFolderId = LogicalViewFolderAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    newLogicalViewFolderId = LogicalViewFolderAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    newLogicalViewFolderId = LogicalViewFolderAddRemote(row);
                    break;
            }


            // Folder writes update a separate activity marker from the camera writes above.
            LastActivityUpdateLogicalViewFolder();

            return newLogicalViewFolderId;
        }

        /// <summary>
        /// Returns true when the row's parent id is below -1, or when some folder already has the
        /// same Title under the same parent, where a null parent matches only other null parents.
        /// </summary>
        private bool IsDuplicateLogicalViewFolderTitle(SQLiteConnection conn, DataStore.LogicalViewFolderRow row)
        {
            // A DBNull ParentFolderId becomes a C# null, so that the comparison and the parameter
            // below can represent the root.
            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                parentFolderId = row.ParentFolderId;
            }

            // This is a lifted comparison: -2 gives true and returns early, -1 or 0 gives false,
            // and null gives false, so a root folder goes on to the query.
            if (parentFolderId < -1) return true;

            SQLiteCommand command = this.SqliteCommandCreate(conn);
            // SQL equality never matches NULL, so the OR branch is needed to match root folders.
            // For example, Title "A" with a null parent finds only root-level folders named "A".
            command.CommandText = "SELECT * FROM LogicalViewFolder WHERE Title = @Title AND (ParentFolderID = @ParentFolderId OR (ParentFolderID is null AND @ParentFolderId is null) )";
            command.Parameters.Add(new SQLiteParameter("@Title"));
            command.Parameters["@Title"].Value = row.Title;
            command.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
            command.Parameters["@ParentFolderId"].Value = parentFolderId;
            // ExecuteScalar yields null when no row matches; any matching row gives a non-null
            // first column and counts as a duplicate.
            var result = command.ExecuteScalar();

            if (result != null) return true;

            return false;
        }

        /// <summary>
        /// Inserts directly, without a sibling-title check; IsDuplicateLogicalViewFolderTitle is
        /// called only from the SQLite update path.
        /// </summary>
        private int LogicalViewFolderAddSqlite(DataStore.LogicalViewFolderRow row)
        {
            // Remains 0 if the trailing SELECT returns nothing, and 0 is then returned as the id.
            var result = 0;
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;

            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                parentFolderId = row.ParentFolderId;
            }

            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = this.SqliteCommandCreate(dataConnection);

                // A null parentFolderId stores a root folder. The timestamp comes from the
                // database's local clock, and last_insert_rowid returns the id this INSERT created
                // on the same connection.
                command.CommandText = "INSERT INTO LogicalViewFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime) VALUES (@ParentFolderId, @Title, @RlmUserName, DATETIME('now', 'localtime'));  SELECT last_insert_rowid() AS [LogicalViewFolderId]";
                command.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                command.Parameters["@ParentFolderId"].Value = parentFolderId;
                command.Parameters.Add(new SQLiteParameter("@Title"));
                command.Parameters["@Title"].Value = row.Title;
                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;
                

                object val = command.ExecuteScalar();
                if (val != null)
                {
                    // The 64-bit rowid is narrowed with Convert.ToInt32, for example 7L to 7, and
                    // the new id is written back onto the caller's row.
                    result = Convert.ToInt32(val);
                    row.LogicalViewFolderId = result;
                }

            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }

            return result;
        }

        /// <summary>
        /// Adds the logical view folder to the database.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>IF logical view folder added, returns logical view folder ID.  If not, returns 0</returns>
        private int LogicalViewFolderAddSqlServer(DataStore.LogicalViewFolderRow row)
        {
            // Stays 0 only when the insert returns no value; a duplicate title throws instead of
            // returning 0.
            var result = 0;
            System.Data.SqlClient.SqlConnection dataConnection = null;

            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                parentFolderId = row.ParentFolderId;
            }

            try
            {
                // Checked before any connection is opened: a parent id of -2 throws here, while a
                // null parent compares false and continues.
                if (parentFolderId < -1) throw new DuplicateTitleException();

                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);

                // Looks for a folder with the same Title under the same parent, and treats null
                // parents as equal through the OR clause.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM LogicalViewFolder WHERE Title = @Title AND(ParentFolderID = @ParentFolderId OR(ParentFolderID is null AND @ParentFolderId is null));", dataConnection);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                // DBNull.Value is what sends SQL NULL for a root folder, since a plain null
                // parameter value is not sent as NULL.
                this.SqlServerParameterAdd(command, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? System.DBNull.Value : (object)row.ParentFolderId);
                var comResult = command.ExecuteScalar();

                // Any matching row aborts the add before the insert runs, so nothing is written.
                if (comResult != null)
                {
                    throw new DuplicateTitleException();
                }

                // The check command is released, but the connection stays open so the insert runs
                // on it.
                command.Dispose();
                // The parameters are added in a different order from the placeholders, which is
                // harmless because SQL Server binds them by name.
                command = new System.Data.SqlClient.SqlCommand("INSERT INTO LogicalViewFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime) VALUES (@ParentFolderId, @Title, @RlmUserName, @RlmDateTime);  SELECT CAST(scope_identity() AS int);", dataConnection);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(command, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? System.DBNull.Value : (object)row.ParentFolderId);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

                // scope_identity is cast to int in SQL, which makes this unboxing cast valid.
                comResult = (int)command.ExecuteScalar();

                if (comResult != null)
                {
                    result = Convert.ToInt32(comResult);
                    // The new identity is written onto the caller's row so its LogicalViewFolderId
                    // matches the database.
                    row.LogicalViewFolderId = result;
                }


                return result;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // A duplicate title is raised as DuplicateTitleException and passes through,
                // because only SqlException is caught and rewrapped here.
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        private int LogicalViewFolderAddRemote(DataStore.LogicalViewFolderRow row)
        {
            try
            {
                // Clone gives an empty table with the same schema, ready to hold a single copied
                // row.
                DataStore.LogicalViewFolderDataTable changedTable = _dataStore.LogicalViewFolder.Clone() as DataStore.LogicalViewFolderDataTable;

                //Empty the LogicalViewFolderId as the table will auto-generate one on the server
                row.LogicalViewFolderId = 0;


                DataStore.LogicalViewFolderRow newRow = changedTable.NewLogicalViewFolderRow();
                // The copy is taken after the id was zeroed, so the service receives 0 as the
                // folder id; the caller's row keeps 0 if the call then fails.
                newRow.ItemArray = row.ItemArray;
                changedTable.Rows.Add(newRow);

                DataSet sendEventLogContainer = new DataSet();
                sendEventLogContainer.Tables.Add(changedTable);

                // The id the service returns replaces the 0 on the caller's row and is also the
                // return value.
                row.LogicalViewFolderId = _clientWebService.LogicalViewFolderAdd(sendEventLogContainer);
            }
            catch (Exception)
            {
                // Any failure, including one during cloning or copying, reaches the caller as
                // DuplicateTitleException.
                throw new DuplicateTitleException();
            }

            return row.LogicalViewFolderId;
        }

        public void LogicalViewFolderUpdate(DataStore.LogicalViewFolderRow row)
        {
            // The same three-way dispatch as add; an unmatched DatabaseType changes nothing.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewFolderUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewFolderUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    LogicalViewFolderUpdateRemote(row);
                    break;
            }

            // Runs only after the backend update returned without throwing.
            LastActivityUpdateLogicalViewFolder();
        }

        private void LogicalViewFolderUpdateSqlite(DataStore.LogicalViewFolderRow row)
        {
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;

            // A null parentFolderId is written below as a NULL ParentFolderId, which moves the
            // folder to the root.
            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                parentFolderId = row.ParentFolderId;
            }

            try
            {
                dataConnection = this.SqliteConnectionOpen();

                // The title check uses the connection that was just opened, before the UPDATE
                // command is created, and the finally block still closes the connection when the
                // check throws.
                if (IsDuplicateLogicalViewFolderTitle(dataConnection, row))
                {
                    throw new DuplicateTitleException();
                }

                command = this.SqliteCommandCreate(dataConnection);

                // The row is matched by LogicalViewFolderId, and the timestamp comes from the
                // database's local clock rather than from the row.
                command.CommandText = "UPDATE LogicalViewFolder SET ParentFolderId = @ParentFolderId, Title= @Title,_RlmUserName = @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') WHERE LogicalViewFolderId = @ViewFolderId";

                command.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                command.Parameters["@ParentFolderId"].Value = parentFolderId;

                command.Parameters.Add(new SQLiteParameter("@Title"));
                command.Parameters["@Title"].Value = row.Title;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = row._RlmUserName;

                command.Parameters.Add(new SQLiteParameter("@ViewFolderId"));
                // The update targets the id already on the row, so the row must hold the key that
                // was read or assigned at insert.
                command.Parameters["@ViewFolderId"].Value = row.LogicalViewFolderId;

                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }
        }

        private void LogicalViewFolderUpdateSqlServer(DataStore.LogicalViewFolderRow row)
        {
            System.Data.SqlClient.SqlConnection dataConnection = null;

            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                parentFolderId = row.ParentFolderId;
            }

            try
            {
                dataConnection = this.SqlServerConnectionOpen(this.ConnectionString);

                // The same sibling-title query as the SQL Server add path, run before anything is
                // changed.
                System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("SELECT * FROM LogicalViewFolder WHERE Title = @Title AND(ParentFolderID = @ParentFolderId OR(ParentFolderID is null AND @ParentFolderId is null));", dataConnection);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(command, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? System.DBNull.Value : (object)row.ParentFolderId);

                var result = command.ExecuteScalar();

                if (result != null)
                {
                    // Throwing here leaves the stored folder untouched, and the finally block
                    // still closes the connection.
                    throw new DuplicateTitleException();
                }

                // The check command is released while the connection stays open for the UPDATE.
                command.Dispose();

                // Unlike SQLite, the timestamp is taken from row._RlmDateTime.
                command = new System.Data.SqlClient.SqlCommand("UPDATE LogicalViewFolder SET ParentFolderId = @ParentFolderId, Title= @Title, _RlmUserName = @RlmUserName, _RlmDateTime = @RlmDateTime WHERE LogicalViewFolderId = @ViewFolderId", dataConnection);


                this.SqlServerParameterAdd(command, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? System.DBNull.Value : (object)row.ParentFolderId);
                this.SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(command, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                this.SqlServerParameterAdd(command, "@ViewFolderId", SqlDbType.Int, row.LogicalViewFolderId);


                // If no folder has that id, nothing changes and no error is raised.
                command.ExecuteScalar();

                return;
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // Only SqlException is rewrapped; DuplicateTitleException from the check above
                // passes through unchanged.
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(dataConnection);
            }
        }

        /// <summary>
        /// Sends a single-row copy of the folder to the service and converts a duplicate-title
        /// failure reported by the service into DuplicateTitleException.
        /// </summary>
        private void LogicalViewFolderUpdateRemote(DataStore.LogicalViewFolderRow row)
        {

            // Cloning and copying happen outside the try block, so errors at this stage reach the
            // caller unconverted.
            DataStore.LogicalViewFolderDataTable changedTable = _dataStore.LogicalViewFolder.Clone() as DataStore.LogicalViewFolderDataTable;

            DataStore.LogicalViewFolderRow newRow = changedTable.NewLogicalViewFolderRow();
            newRow.ItemArray = row.ItemArray;
            changedTable.Rows.Add(newRow);

            try
            {
                DataSet sendEventLogContainer = new DataSet();

                sendEventLogContainer.Tables.Add(changedTable);

                _clientWebService.LogicalViewFolderUpdate(sendEventLogContainer);

            }
            catch (Exception ex)
            {
                // The service's failure is recognised only by its message text: a message
                // containing either marker becomes DuplicateTitleException, and any other
                // exception is rethrown.
                if (ex.Message.Contains("ExceptionDuplicateTitle") || ex.Message.Contains("DuplicateTitleException"))
                {
                    throw new DuplicateTitleException();
                }
                else
                { throw ex; }

            }
        }

        /// <summary>
        /// Deletes a Folder based on the DatabaseType
        /// </summary>
        /// <param name="viewFolderId">The Folder</param>
        public void LogicalViewFolderDelete(int viewFolderId)
        {
            // A single folder id selects the folder to remove on every backend.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    LogicalViewFolderDeleteSqlite(viewFolderId);
                    break;
                case DatabaseType.SqlServer:
                    LogicalViewFolderDeleteSqlServer(viewFolderId);
                    break;
                case DatabaseType.Remote:
                    LogicalViewFolderDeleteRemote(viewFolderId);
                    break;
            }

            // Runs only after the backend delete returned without throwing.
            LastActivityUpdateLogicalViewFolder();
        }

        private void LogicalViewFolderDeleteSqlite(int viewFolderId)
        {
            SQLiteConnection dataConnection = null;
            SQLiteCommand command = null;
            try
            {
                dataConnection = this.SqliteConnectionOpen();
                command = dataConnection.CreateCommand();


                // Deletes only the folder row whose id matches; this statement does not touch
                // child folders or any camera links.
                command.CommandText = "DELETE from LogicalViewFolder WHERE LogicalViewFolderId = @FolderId;";
                command.Parameters.Add(new SQLiteParameter("@FolderId"));
                command.Parameters["@FolderId"].Value = viewFolderId;
                // If no folder has that id, the statement succeeds and changes nothing.
                command.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(command);
                this.SqliteConnectionClose(dataConnection);
            }
        }

        #endregion
    }
}
