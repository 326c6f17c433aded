/*
 * Reads and writes access-control panel folders, audit history and camera checks against one of
 * three backends chosen by DatabaseType: SQLite, SQL Server, or a remote web service. Each public
 * method switches on DatabaseType and hands off to a private per-backend method. The database
 * methods open a fresh connection per call and close it in a finally block. The Remote methods
 * copy the row into a one-table DataSet built from a clone of the matching _dataStore table and
 * pass it to _clientWebService. Populate and query results are merged into the shared _dataStore,
 * and every folder add, update or delete ends by calling
 * LastActivityUpdateAccessControlPanelFolder.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Text;

namespace FenvoBex.TruNav.Common
{
	/// <summary>
	/// Data adapter to work with DataStore
	/// </summary>
	public partial class DataAdapter
	{
        #region Population

        #region AccessControlPanelFolder

        /// <summary>
        /// Loads every folder row from the active backend and merges it into _dataStore. It returns
        /// the same DataSet, or null when the backend gives nothing or DatabaseType matches no
        /// case. SQLite and Remote results merge through MergeUsingIgnoreSchema, while SQL Server
        /// results go straight to _dataStore.Merge.
        /// </summary>
        public DataSet AccessControlPanelFoldersPopulate()
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = AccessControlPanelFoldersPopulateSqlite();
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = AccessControlPanelFoldersPopulateSqlServer();
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = AccessControlPanelFoldersPopulateRemote();
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
            }
            return ds;

        }

        /// <summary>
        /// Reads all folders ordered by Title through SqliteDataSetGet. The finally block disposes
        /// the command and closes the connection even when the query throws.
        /// </summary>
        private DataSet AccessControlPanelFoldersPopulateSqlite()
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            try
            {
                conn = SqliteConnectionOpen();
                comm = SqliteCommandCreate(conn);
                comm.CommandText = String.Format("SELECT * FROM AccessControlPanelFolder ORDER BY Title ASC");
                // The pair is the default result-table name "Table" followed by the DataStore
                // table's own name, and it is passed to SqliteDataSetGet with the command.
                string[] tables = new string[] { "Table", this._dataStore.AccessControlPanelFolder.TableName };
                ds = SqliteDataSetGet(comm, tables);
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
            return ds;

        }

        /// <summary>
        /// SQL Server counterpart of the SQLite loader. This query has no ORDER BY, so rows come
        /// back in whatever order the server returns them.
        /// </summary>
        private DataSet AccessControlPanelFoldersPopulateSqlServer()
        {
            DataSet ds = null;
            SqlConnection conn = null;

            try
            {
                // The connection is closed in finally, and the SqlCommand is created inside the
                // try, so the connection is released even if the command setup or the read fails.
                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand comm = new SqlCommand();
                comm.Connection = conn;
                comm.CommandText = String.Format("Select * from AccessControlPanelFolder");
                string[] tables = new string[] { "Table", this._dataStore.AccessControlPanelFolder.TableName };
                ds = SqlServerDataSetGet(comm, tables);
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }

            return ds;
        }

        /// <summary>
        /// Passes the load straight to the web service. Its DataSet, which may be null, is merged
        /// by the public caller.
        /// </summary>
        private DataSet AccessControlPanelFoldersPopulateRemote()
        {

            // Call remote method  
            return _clientWebService.AccessControlPanelFoldersPopulate();

        }

        #endregion

        #endregion Population

        #region AddData,AddBulkData

        #region AccessControlPanelFolder

        /// <summary>
        /// Add a AccessControlPanelFolder entry
        /// </summary>
        public int AccessControlPanelFolderAdd(DataStore.AccessControlPanelFolderRow row)
        {
            // Stays 0 when DatabaseType matches no case, and
            // LastActivityUpdateAccessControlPanelFolder still runs in that case.
            int result = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    result = AccessControlPanelFolderAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    result = AccessControlPanelFolderAddSqlServer(row);
                    break;
                
                case DatabaseType.Remote:
                    result = AccessControlPanelFolderAddRemote(row);
                    break;
            }

            // Runs only when the backend call returned without throwing, so a
            // DuplicateTitleException skips the activity update.
            LastActivityUpdateAccessControlPanelFolder();
            return result;

        }

        /// <summary>
        /// Inserts a folder and writes the new key back into row.AccessControlFolderId. SQLite sets
        /// _RlmDateTime itself with DATETIME('now','localtime'), so row._RlmDateTime is ignored on
        /// this path. This insert runs no duplicate-title check.
        /// </summary>
        private int AccessControlPanelFolderAddSqlite(DataStore.AccessControlPanelFolderRow row)
        {
            int result = 0;
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            // Copies the typed column into a nullable int, because reading row.ParentFolderId
            // while the column is null would throw. Copying it means a null parent never touches
            // the typed property.
            int? ParentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                ParentFolderId = row.ParentFolderId;
            }
 
            try
            {
                
                conn = SqliteConnectionOpen();
                comm = SqliteCommandCreate(conn);

                // The two statements run as one command. ExecuteScalar yields the first column of
                // the last result, which is the new rowid from last_insert_rowid() on this same
                // connection.
                comm.CommandText = String.Format("INSERT INTO AccessControlPanelFolder(ParentFolderId, Title, "
                    + "_RlmUserName, _RlmDateTime) "
                    + "VALUES (@ParentFolderId, @Title, "
                    + "@RlmUserName, DATETIME('now', 'localtime'));  SELECT last_insert_rowid() AS [AccessControlFolderId]");
                // The parameters are named, so adding them in a different order from the SQL text
                // is harmless.
                comm.Parameters.Add(new SQLiteParameter("@Title"));
                comm.Parameters["@Title"].Value = row.Title;

                comm.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                comm.Parameters["@ParentFolderId"].Value = ParentFolderId;

                comm.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                comm.Parameters["@RlmUserName"].Value = row._RlmUserName;

                object id = comm.ExecuteScalar();

                // If no id comes back, result stays 0 and the row keeps its previous key.
                if (id != null)
                {
                    result = Convert.ToInt32(id);
                    row.AccessControlFolderId = result;
                }
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }

            return result;
        }

        /// <summary>
        /// Rejects a duplicate title under the same parent, then inserts the row and returns the
        /// identity value. Here _RlmDateTime comes from the row, unlike the SQLite path. A
        /// DuplicateTitleException is not a SqlException, so it passes the catch unchanged to the
        /// caller.
        /// </summary>
        private int AccessControlPanelFolderAddSqlServer(DataStore.AccessControlPanelFolderRow row)
        {
            int result = 0;

            SqlConnection conn = null;
 
            try
            {

                // A parent id below -1 is reported as a duplicate before any connection opens, so
                // a value of -2 throws at once while -1 or null carries on. The SQLite duplicate
                // helper applies the same threshold.
                if (!row.IsParentFolderIdNull() && row.ParentFolderId< -1)
                {
                    throw new DuplicateTitleException();
                }

                conn = SqlServerConnectionOpen(ConnectionString);
                // SQL equality never matches NULL, so the second branch is what lets a root folder
                // (null parent) match another root folder with the same title.
                string sql = "SELECT * FROM AccessControlPanelFolder WHERE Title = @Title AND "
                     + "(ParentFolderID = @ParentFolderId OR (ParentFolderID is null AND @ParentFolderId is null));";

                SqlCommand comm = new SqlCommand(sql,conn);
                SqlServerParameterAdd(comm, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(comm, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);

                //checking for Duplicate value
                object o = comm.ExecuteScalar();
                // ExecuteScalar returns the first column of the first matching row, or null when
                // no row matches. Any match therefore counts as a duplicate.
                if (o != null)
                {
                    throw new DuplicateTitleException();
                }
 
                // Only the first command is disposed explicitly. The second is created on the same
                // still-open connection, which the finally block closes.
                comm.Dispose();
                // SCOPE_IDENTITY is cast to int so that ExecuteScalar hands back a boxed int that
                // Convert.ToInt32 can take.
                sql = "INSERT INTO AccessControlPanelFolder(ParentFolderId, Title, "
                 + "_RlmUserName, _RlmDateTime) "
                 + "VALUES (@ParentFolderId, @Title, "
                 + "@RlmUserName, @RlmDateTime);  SELECT CAST(scope_identity() AS int);";

                comm = new SqlCommand(sql, conn);
                SqlServerParameterAdd(comm, "@Title", SqlDbType.NVarChar, row.Title);
                // Both the duplicate check and the insert map a null parent to DBNull so the
                // column stores NULL.
                SqlServerParameterAdd(comm, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                SqlServerParameterAdd(comm, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                SqlServerParameterAdd(comm, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

                o = comm.ExecuteScalar();

                if (o != null)
                {
                    result = Convert.ToInt32(o);
                    row.AccessControlFolderId = result;
                }

                return result;

            }
            catch (SqlException ex2)
            {
                // Server errors are rethrown as a plain Exception whose message is the full
                // SqlException text, so callers cannot catch SqlException from this method.
                throw new Exception(ex2.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends a copy of the row to the web service and stores the id it returns. Any exception
        /// from the clone, the copy or the call is replaced by DuplicateTitleException, so a
        /// network fault also reaches the caller as a duplicate title.
        /// </summary>
        private int AccessControlPanelFolderAddRemote(DataStore.AccessControlPanelFolderRow row)
        {

            try
            {
                //Call remote web service method

                DataStore.AccessControlPanelFolderDataTable dt = _dataStore.AccessControlPanelFolder.Clone() as DataStore.AccessControlPanelFolderDataTable; ;

                // The id is zeroed on the caller's row before ItemArray is copied, so the row that
                // is sent carries 0 as its key. The caller's row ends up with the service's value,
                // or with 0 if the call throws.
                row.AccessControlFolderId = 0;
                DataStore.AccessControlPanelFolderRow dr = dt.NewAccessControlPanelFolderRow();
                // Assigning ItemArray copies the values by column position, which holds because dt
                // is a clone of the same typed table.
                dr.ItemArray = row.ItemArray;
                dt.Rows.Add(dr);
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);

                row.AccessControlFolderId = _clientWebService.AccessControlPanelFolderAdd(ds);
               
            }
            catch (Exception)
            {
                throw (new DuplicateTitleException());
            }

            return row.AccessControlFolderId;

        }

        /// <summary>
        /// Check whether this row will cause a duplicated AccessControlPanelFolder name
        /// </summary>
        private bool IsDuplicateAccessControlFolderTitle(SQLiteConnection conn, DataStore.AccessControlPanelFolderRow row)
        {
            // The SQLite duplicate check used by the SQLite update. It runs on the connection the
            // caller opened and leaves that connection open. It returns true for a parent id below
            // -1 or when any row has the same Title and parent.
            int? ParentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                ParentFolderId = row.ParentFolderId;
            }

            // This reads the nullable copy above, so a null parent does not touch the typed
            // property.
            if (ParentFolderId < -1)
                {
                    return true;
                }

            // This command is never disposed here. Only the connection is released, by the
            // caller's finally block.
            SQLiteCommand commSelect = SqliteCommandCreate(conn);
            commSelect.CommandText = "SELECT * FROM AccessControlPanelFolder WHERE Title = @Title AND "
                 + "(ParentFolderID = @ParentFolderId OR (ParentFolderID is null AND @ParentFolderId is null) )";
            commSelect.Parameters.Add(new SQLiteParameter("@Title"));
            commSelect.Parameters["@Title"].Value = row.Title;

            commSelect.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
            commSelect.Parameters["@ParentFolderId"].Value = ParentFolderId;

            // Any non-null first column of a matching row counts as a duplicate. No match gives
            // null, and the method returns false.
            object id = commSelect.ExecuteScalar();

            if (id != null)
            {
                return true;
            }

            return false;


        }


        #endregion

        #endregion

        #region UpdateData

        #region AccessControlPanelFolder

        public void AccessControlPanelFolderUpdate(DataStore.AccessControlPanelFolderRow row)
        {
            // DatabaseType values with no case do nothing, and the activity update below still
            // runs.
            switch (DatabaseType)
            {

                case DatabaseType.SqLite:
                    AccessControlPanelFolderUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    AccessControlPanelFolderUpdateSqlServer(row);
                    break;
               
                case DatabaseType.Remote:
                    AccessControlPanelFolderUpdateRemote(row);
                    break;
            }

            // Reached only when the backend update did not throw, for example after a
            // duplicate-title rejection has been ruled out.
            LastActivityUpdateAccessControlPanelFolder();
        }

        /// <summary>
        /// Update the AccessControlPanelFolder table
        /// </summary>
        private void AccessControlPanelFolderUpdateSqlite(DataStore.AccessControlPanelFolderRow row)
        {
            // Checks for a duplicate title under the parent, then rewrites ParentFolderId, Title
            // and _RlmUserName for the matching AccessControlFolderId. _RlmDateTime is set by
            // SQLite to the local current time.
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            int? ParentFolderId = null;
            if (!row.IsParentFolderIdNull())
            {
                ParentFolderId = row.ParentFolderId;
            }


            try
            {
                conn = SqliteConnectionOpen();
               

                // The check runs before the command is created. If it throws, comm is still null
                // when the finally block passes it to SqliteCommandDispose.
                if (IsDuplicateAccessControlFolderTitle(conn, row))
                {
                    throw new DuplicateTitleException();
                }

                comm = SqliteCommandCreate(conn);
                // An id that matches no row updates nothing and raises no error.
                comm.CommandText = "UPDATE AccessControlPanelFolder "
                    + "SET ParentFolderId = @ParentFolderId, "
                    + "Title= @Title, "
                    + "_RlmUserName = @RlmUserName, _RlmDateTime = DATETIME('now', 'localtime') WHERE "
                    + "AccessControlFolderId	= @AccessControlFolderId";

                comm.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                comm.Parameters["@ParentFolderId"].Value = ParentFolderId;

                comm.Parameters.Add(new SQLiteParameter("@Title"));
                comm.Parameters["@Title"].Value = row.Title;

                comm.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                comm.Parameters["@RlmUserName"].Value = row._RlmUserName;

                comm.Parameters.Add(new SQLiteParameter("@AccessControlFolderId"));
                comm.Parameters["@AccessControlFolderId"].Value = row.AccessControlFolderId;

                comm.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Update the AccessControlPanelFolderTable 
        /// </summary>
        private void AccessControlPanelFolderUpdateSqlServer(DataStore.AccessControlPanelFolderRow row)
        {
            // Runs the same title-and-parent lookup as the SQL Server add, then updates the row by
            // key. Any matching row, including the row being updated, causes a
            // DuplicateTitleException. _RlmDateTime comes from the row.
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);


                string sql = "SELECT * FROM AccessControlPanelFolder WHERE Title = @Title AND "
                      + "(ParentFolderID = @ParentFolderId OR (ParentFolderID is null AND @ParentFolderId is null));";

                SqlCommand comm = new SqlCommand(sql, conn);
                SqlServerParameterAdd(comm, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(comm, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);

                //checking for Duplicate value
                object o = comm.ExecuteScalar();
                if (o != null)
                {
                    throw new DuplicateTitleException();
                }

                comm.Dispose();
                sql = "UPDATE AccessControlPanelFolder "
                    + "SET ParentFolderId = @ParentFolderId, "
                    + "Title= @Title, "
                    + "_RlmUserName = @RlmUserName, _RlmDateTime = @RlmDateTime WHERE "
                    + "AccessControlFolderId = @AccessControlFolderId";

                comm = new SqlCommand(sql, conn);
                SqlServerParameterAdd(comm, "@ParentFolderId", SqlDbType.Int, row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                SqlServerParameterAdd(comm, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(comm, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                SqlServerParameterAdd(comm, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                SqlServerParameterAdd(comm, "@AccessControlFolderId", SqlDbType.Int, row.AccessControlFolderId);

                comm.ExecuteNonQuery();
            }
            catch (SqlException ex2)
            {
                // Same wrapping as the add path: the SqlException text becomes the message of a
                // plain Exception.
                throw new Exception(ex2.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Update the AccessControlPanelFolderTable 
        /// </summary>
        private void AccessControlPanelFolderUpdateRemote(DataStore.AccessControlPanelFolderRow row)
        {
            // Call remote method
            DataStore.AccessControlPanelFolderDataTable dt = _dataStore.AccessControlPanelFolder.Clone() as DataStore.AccessControlPanelFolderDataTable;

            // The copy keeps the caller's own AccessControlFolderId, unlike the remote add, so the
            // service can find the row to update.
            DataStore.AccessControlPanelFolderRow dr = dt.NewAccessControlPanelFolderRow();
            dr.ItemArray = row.ItemArray;
            dt.Rows.Add(dr);
            try
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                _clientWebService.AccessControlPanelFolderUpdate(ds);
            }
            catch (Exception ex)
            {
                // The server's exception type only reaches the client as message text, so either
                // spelling in the text is turned back into DuplicateTitleException. Every other
                // failure is rethrown as it is.
                if ((ex.Message.Contains("ExceptionDuplicateTitle")) || (ex.Message.Contains("DuplicateTitleException")))
                {
                    throw new DuplicateTitleException();
                }
                throw ex;
            }
        }

        #endregion

        #endregion


        #region DeleteData

        #region AccessControlPanelFolder

        public void AccessControlPanelFolderDelete(int acpFolderId)
        {
            // Deletes by key on the chosen backend and then records folder activity. Removing an
            // id that does not exist is not treated as an error on either database path.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    AccessControlPanelFolderDeleteSqlite(acpFolderId);
                    break;
                case DatabaseType.SqlServer:
                    AccessControlPanelFolderDeleteSqlServer(acpFolderId);
                    break;
               
                case DatabaseType.Remote:
                    AccessControlPanelFolderDeleteRemote(acpFolderId);
                    break;
            }

            LastActivityUpdateAccessControlPanelFolder();
        }

        /// <summary>
        /// Delete data in AccessControlPanelFolder table
        /// </summary>
        private void AccessControlPanelFolderDeleteSqlite(int acpFolderId)
        {
            // Uses conn.CreateCommand directly rather than SqliteCommandCreate, but is disposed by
            // the same helper in finally.
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            try
            {
                conn = SqliteConnectionOpen();
                comm = conn.CreateCommand();

                comm.CommandText = "DELETE from AccessControlPanelFolder WHERE AccessControlFolderId = @acpFolderId;";
                comm.Parameters.Add(new SQLiteParameter("@acpFolderId"));
                comm.Parameters["@acpFolderId"].Value = acpFolderId;
                comm.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
        }

        private void AccessControlPanelFolderDeleteSqlServer(int acpFolderId)
        {
            SqlConnection conn = null;

            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);

                // ExecuteScalar runs the DELETE, and the value it returns is ignored.
                SqlCommand comm = new SqlCommand("DELETE from AccessControlPanelFolder WHERE AccessControlFolderId = @acpFolderId;", conn);
                SqlServerParameterAdd(comm, "@acpFolderId", SqlDbType.Int, acpFolderId);
               
                comm.ExecuteScalar();
            }
            catch (SqlException ex2)
            {
                throw new Exception(ex2.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Exceptions from the service pass through unchanged, so no duplicate mapping is needed
        /// here.
        /// </summary>
        private void AccessControlPanelFolderDeleteRemote(int acpFolderId)
        {
            // Call remote method
            _clientWebService.AccessControlPanelFolderDelete(acpFolderId);
        }

        #endregion

        #endregion


        #region AuditHistory

        /// <summary>
        /// Adds one audit entry and returns its new id. Unlike the folder methods, it does not call
        /// LastActivityUpdateAccessControlPanelFolder. A DatabaseType with no case returns 0.
        /// </summary>
        public int AuditHistoryAdd(DataStore.AuditHistoryRow row)
        {
            int result = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    result = AuditHistoryAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    result = AuditHistoryAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    result = AuditHistoryAddRemote(row);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Inserts all five audit fields and reads back last_insert_rowid() in the same command. It
        /// returns -1 when no id comes back, and otherwise writes the id into row.Id.
        /// </summary>
        private int AuditHistoryAddSqlite(DataStore.AuditHistoryRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;
            
            try
            {
                conn = SqliteConnectionOpen();
                comm = SqliteCommandCreate(conn);
               
                comm.CommandText = "INSERT INTO AuditHistory(UserName, EventName, Device, EventDateTime, Details) VALUES(" +
                            "@UserName, @EventName, @Device, @EventDateTime, @Details); SELECT last_insert_rowid() AS[Id];";
                
                comm.Parameters.Add(new SQLiteParameter("@UserName"));
                comm.Parameters["@UserName"].Value = row.UserName;
                
                comm.Parameters.Add(new SQLiteParameter("@EventName"));
                comm.Parameters["@EventName"].Value = row.EventName;
                
                comm.Parameters.Add(new SQLiteParameter("@Device"));
                comm.Parameters["@Device"].Value = row.Device;

                comm.Parameters.Add(new SQLiteParameter("@EventDateTime"));
                comm.Parameters["@EventDateTime"].Value = row.EventDateTime;

                comm.Parameters.Add(new SQLiteParameter("@Details"));
                comm.Parameters["@Details"].Value = row.Details;

                object id = comm.ExecuteScalar();
                if (id == null)
                {
                    return - 1;
                }

                row.Id = Convert.ToInt32(id);
                return row.Id;
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// The SQL Server path casts the scalar straight to int with no null check, because
        /// SCOPE_IDENTITY is already cast to int in the SQL.
        /// </summary>
        private int AuditHistoryAddSqlServer(DataStore.AuditHistoryRow row)
        {
            SqlConnection conn = null;
            try
            {
                int result= 0;

                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand comm = new SqlCommand("INSERT INTO AuditHistory(UserName, EventName, Device, EventDateTime, Details) VALUES(" +
                    "@UserName, @EventName, @Device, @EventDateTime, @Details); SELECT CAST(scope_identity() AS int);", conn);

                SqlServerParameterAdd(comm, "@UserName", SqlDbType.NVarChar, row.UserName);
                SqlServerParameterAdd(comm, "@EventName", SqlDbType.NVarChar, row.EventName);
                SqlServerParameterAdd(comm, "@Device", SqlDbType.NVarChar, row.Device);
                SqlServerParameterAdd(comm, "@EventDateTime", SqlDbType.DateTime, row.EventDateTime);
                SqlServerParameterAdd(comm, "@Details", SqlDbType.NVarChar, row.Details);
                result = (int)comm.ExecuteScalar();
                row.Id = result;
                return result;

            }
            catch (SqlException ex2)
            {
                throw new Exception(ex2.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends a one-row copy of the audit row to the web service. The returned id is stored in
        /// row.Id and returned. Exceptions are not mapped here.
        /// </summary>
        private int AuditHistoryAddRemote(DataStore.AuditHistoryRow row)
        {

            DataStore.AuditHistoryDataTable dt = _dataStore.AuditHistory.Clone() as DataStore.AuditHistoryDataTable;
           
            DataStore.AuditHistoryRow dr = dt.NewAuditHistoryRow();
            dr.ItemArray = row.ItemArray;
            dt.Rows.Add(dr);
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);
            row.Id = _clientWebService.AuditHistoryAdd(ds);

            return row.Id;
            
        }
        /// <summary>
        /// Returns audit rows in the inclusive time range for the selected event types, and merges
        /// them into _dataStore with MergeUsingIgnoreSchema on every backend. The filter array is
        /// indexed like Enum.GetNames(AuditEvents), and element 0 set means no event-name
        /// restriction at all.
        /// </summary>
        public DataSet GetAuditHistoryResults(bool[] filter,DateTime startDateTime,DateTime endDateTime)
        {
            DataSet ds = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = GetAuditHistoryResultsSqlite(filter, startDateTime, endDateTime);
                    break;
                case DatabaseType.SqlServer:
                    ds = GetAuditHistoryResultSqlServer(filter, startDateTime, endDateTime);
                    break;
                case DatabaseType.Remote:
                    ds = GetAuditHistoryResultAddRemote(filter, startDateTime, endDateTime);
                    break;
            }
            if (ds != null) MergeUsingIgnoreSchema(ds);
            return ds;
        }
        #region GetAuditHistoryResults
        /// <summary>
        /// Builds the event-name clause from the filter flags. The dates are bound as parameters,
        /// while the event names are written into the SQL text.
        /// </summary>
        private DataSet GetAuditHistoryResultsSqlite(bool[] filter, DateTime startDateTime, DateTime endDateTime)
        {
            DataSet ds = null;
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            try
            {
                conn = SqliteConnectionOpen();
                comm = SqliteCommandCreate(conn);
                if (filter[0])
                {
                    comm.CommandText = "Select EventName, EventDateTime, Device, UserName, Details from AuditHistory AH where (EventDateTime >= @startDateTime AND EventDateTime <= @endDateTime)";


                }
                else
                {
                    // Position idx in filter picks names[idx]. For example, with filter {false,
                    // true, false, true} the loop appends 'names[1]','names[3]',. TrimEnd then
                    // drops the final comma and ")" closes the list, giving AND EventName
                    // in('names[1]','names[3]').
                    string[] names = Enum.GetNames(typeof(AuditEvents));
                    StringBuilder buildfilter = new StringBuilder("AND EventName in(");
                    // The loop runs over the length of filter, so filter must not be longer than
                    // the number of AuditEvents names or names[idx] throws
                    // IndexOutOfRangeException.
                    for (int idx = 0; idx < filter.Length; idx++)
                    {
                        if (filter[idx])
                        {
                            buildfilter.AppendFormat("'{0}',", names[idx]);
                        }
                    }
                    string buildfilter1 = buildfilter.ToString().TrimEnd(new[] { ',' });
                    buildfilter1 += ")";


                    comm.CommandText = "Select EventName, EventDateTime, Device, UserName, Details from AuditHistory AH where (EventDateTime >= @startDateTime AND EventDateTime <= @endDateTime) " + buildfilter1;

                }

                comm.Parameters.Add(new SQLiteParameter("@startDateTime"));
                comm.Parameters["@startDateTime"].Value = startDateTime;

                comm.Parameters.Add(new SQLiteParameter("@endDateTime"));
                comm.Parameters["@endDateTime"].Value = endDateTime;

                string[] tables = new string[] { "Table", _dataStore.AuditHistory.TableName };
                ds = SqliteDataSetGet(comm, tables);

            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
            return ds;

        }

        /// <summary>
        /// Same filtering as the SQLite version, but the name list is closed differently.
        /// </summary>
        private DataSet GetAuditHistoryResultSqlServer(bool[] filter, DateTime startDateTime, DateTime endDateTime)
        {
            DataSet ds = null;
            string filters = string.Empty;
            SqlConnection conn = null;
            try
            {

                conn = SqlServerConnectionOpen(ConnectionString);

                SqlCommand comm = new SqlCommand();
                comm.Connection = conn;

                if (filter[0])
                {

                    comm.CommandText = "Select EventName, EventDateTime, Device, UserName , Details from AuditHistory AH where (EventDateTime >= @startDateTime AND EventDateTime <= @endDateTime);";
                }
                else
                {
                    string[] names = Enum.GetNames(typeof(AuditEvents));
                    StringBuilder buildfilter = new StringBuilder("AND EventName in(");
                    for (int idx = 0; idx < filter.Length; idx++)
                    {
                        if (filter[idx])
                        {
                            buildfilter.AppendFormat("'{0}',", names[idx]);
                        }
                    }
                    // The trailing comma is not trimmed here. Instead one more literal '' is
                    // appended and the list is closed. For example, flags {false, true} give AND
                    // EventName in('names[1]','');, which leaves the comma valid SQL.
                    filters = buildfilter.ToString();
                    filters += "'');";

                    comm.CommandText = "Select EventName, EventDateTime, Device, UserName , Details from AuditHistory AH where (EventDateTime >= @startDateTime AND EventDateTime <= @endDateTime) " + filters;
                }

                string[] tables = new string[] { "Table", _dataStore.AuditHistory.TableName };
                
                // The parameters are added after CommandText is set; they bind by name, so this
                // order is harmless.
                SqlServerParameterAdd(comm, "@startDateTime", SqlDbType.DateTime, startDateTime);
                SqlServerParameterAdd(comm, "@endDateTime", SqlDbType.DateTime, endDateTime);

                ds = SqlServerDataSetGet(comm, tables);

            }
            finally
            {
                SqlServerConnectionClose(conn);
            }
            return ds;
        }

        /// <summary>
        /// The filter flags and dates go to the service unchanged. The public caller merges the
        /// returned DataSet.
        /// </summary>
        private DataSet GetAuditHistoryResultAddRemote(bool[] filter, DateTime startDateTime, DateTime endDateTime)
        {

            // Call remote method  
            return _clientWebService.GetAuditHistoryResult(filter, startDateTime, endDateTime);

        }

        #endregion

        #region AuditHistoryAddOffline
        /// <summary>
        /// Bulk-inserts audit rows that were collected elsewhere. It returns the backend's result,
        /// or false when DatabaseType matches no case.
        /// </summary>
        public bool AuditHistoryAddOffline(DataSet dataSet)
        {
            bool result = false;
            switch (DatabaseType)
            {

                case DatabaseType.SqLite:
                    result = AuditHistoryAddOfflineSqlite(dataSet);
                    break;
                case DatabaseType.SqlServer:
                    result = AuditHistoryAddOfflineSqlServer(dataSet);
                    break;
                case DatabaseType.Remote:
                    result = AuditHistoryAddOfflineRemote(dataSet);
                    break;
            }


            return result;
        }


        /// <summary>
        /// For each table in the set, builds an INSERT whose column list is that table's columns in
        /// order, then runs it once per row. It returns true after every row is written, and any
        /// failure propagates.
        /// </summary>
        private bool AuditHistoryAddOfflineSqlite(DataSet dataSet)
        {
            SQLiteConnection conn = null;
            SQLiteCommand comm = null;

            try
            {
                conn = SqliteConnectionOpen();
                comm = SqliteCommandCreate(conn);

                foreach (DataTable dt in dataSet.Tables)
                {
                    String queryString = "INSERT into AuditHistory (";
                    string values = "";
                    string[] parameterNames = new string[dt.Columns.Count];
                    int index = 0;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        // For columns UserName and EventName this builds "INSERT into AuditHistory
                        // (UserName, EventName) VALUES (@UserName, @EventName)". The Substring
                        // calls strip the final ", ". A table with no columns would make those
                        // Substring calls throw ArgumentOutOfRangeException.
                        queryString = queryString + dc.ColumnName + ", ";
                        values = values + "@" + dc.ColumnName + ", ";
                        parameterNames[index] = "@" + dc.ColumnName;
                        index++;
                    }
                    values = values.Substring(0, values.Length - 2);
                    queryString = queryString.Substring(0, queryString.Length - 2) + ") VALUES (" + values + ")";
                    comm.CommandText = queryString;
                    foreach (DataRow dr in dt.Rows)
                    {
                        for (int i = 0; i < dr.ItemArray.Length; i++)
                        {
                            // A parameter value of null is replaced with DBNull.Value, since a
                            // null value does not send SQL NULL. ItemArray positions line up with
                            // parameterNames because both follow the column order.
                            comm.Parameters.AddWithValue(parameterNames[i], (dr.ItemArray[i] == null) ? DBNull.Value : dr.ItemArray[i]);
                        }
                        comm.ExecuteNonQuery();
                        // The command object is reused across rows, so the parameters are cleared
                        // after each execute. Otherwise the next row's AddWithValue calls would
                        // add a second set of the same names.
                        comm.Parameters.Clear();
                    }
                }
                return true;
            }
            finally
            {
                SqliteCommandDispose(comm);
                SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Same dynamic per-table insert as the SQLite version, but on a SQL Server connection. The
        /// command comes from conn.CreateCommand and is not disposed separately. SqlExceptions are
        /// wrapped into a plain Exception.
        /// </summary>
        private bool AuditHistoryAddOfflineSqlServer(DataSet dataSet)
        {

            SqlConnection conn = null;
            SqlCommand comm = null;
            try
            {
                conn = SqlServerConnectionOpen(ConnectionString);
                comm = conn.CreateCommand();

                foreach (DataTable dt in dataSet.Tables)
                {
                    String queryString = "INSERT into AuditHistory (";
                    string values = "";
                    string[] parameterNames = new string[dt.Columns.Count];
                    int index = 0;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        queryString = queryString + dc.ColumnName + ", ";
                        values = values + "@" + dc.ColumnName + ", ";
                        parameterNames[index] = "@" + dc.ColumnName;
                        index++;
                    }
                    values = values.Substring(0, values.Length - 2);
                    queryString = queryString.Substring(0, queryString.Length - 2) + ") VALUES (" + values + ")";
                    comm.CommandText = queryString;
                    foreach (DataRow dr in dt.Rows)
                    {
                        for (int i = 0; i < dr.ItemArray.Length; i++)
                        {
                            comm.Parameters.AddWithValue(parameterNames[i], (dr.ItemArray[i] == null) ? DBNull.Value : dr.ItemArray[i]);
                        }
                        comm.ExecuteNonQuery();
                        comm.Parameters.Clear();
                    }
                }
                return true;
            }
            catch (SqlException ex2)
            {
                throw new Exception(ex2.ToString());
            }
            finally
            {
                SqlServerConnectionClose(conn);
            }

        }

        /// <summary>
        /// The whole DataSet goes to the service, and its boolean result is returned as it is.
        /// </summary>
        private bool AuditHistoryAddOfflineRemote(DataSet dataSet)
        {
            return _clientWebService.AuditHistoryAddOffline(dataSet);
        }
        #endregion
        #endregion

        #region CameraCheck

        public DataSet CameraCheckPopluateList(int deviceId)
        {
            // The cached CameraCheck table is emptied before loading, so rows from an earlier
            // device do not stay mixed in with the newly merged ones. The table stays empty if the
            // load returns null or throws.
            _dataStore.CameraCheck.Clear();
            DataSet ds = null;
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = CameraCheckListSqlite(deviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                case DatabaseType.SqlServer:
                    ds = CameraCheckListSqlServer(deviceId);
                    if (ds != null) _dataStore.Merge(ds);
                    break;
                case DatabaseType.Remote:
                    ds = CameraCheckListRemote(deviceId);
                    if (ds != null) MergeUsingIgnoreSchema(ds);
                    break;
                // Unlike the other dispatchers in this class, an unrecognised DatabaseType throws
                // InvalidOperationException here instead of quietly returning null.
                default:
                    throw new InvalidOperationException();
            }
            return ds;
        }

        /// <summary>
        /// Add a CameraCheck entry
        /// </summary>
        public int CameraCheckAdd(DataStore.CameraCheckRow row)
        {
            // Each case returns the backend's id directly. An unrecognised DatabaseType throws
            // InvalidOperationException, so this method never quietly falls back to 0.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return CameraCheckAddSqlite(row);
                case DatabaseType.SqlServer:
                    return CameraCheckAddSqlServer(row);
                case DatabaseType.Remote:
                    return CameraCheckAddRemote(row);
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
