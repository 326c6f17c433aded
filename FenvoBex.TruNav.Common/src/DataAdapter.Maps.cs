/*
 * Reads, adds, updates and deletes map folders and maps, and adds notification history, against
 * one of three backends picked by DatabaseType: a local SQLite file, SQL Server, or a remote web
 * service reached through _clientWebService. Each public method switches on DatabaseType and hands
 * off to a backend-specific private method. Populate calls merge their fetched DataSet into the
 * shared _dataStore. Add, update and delete calls then stamp the matching last-activity marker.
 * The SQL paths open a fresh connection per call and close it in a finally block. Folder writes
 * raise DuplicateTitleException when the same title already exists under the same parent.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        /// <summary>
        /// Deletes one logical view folder by id. Deleting an id that does not exist affects no
        /// rows and raises nothing.
        /// </summary>
        private void LogicalViewFolderDeleteSqlServer(int viewFolderId)
        {
            SqlConnection conn = null;

            try
            {
                // The connection is opened inside the try so the finally block can close it. If
                // opening throws, conn is still null when it reaches the close helper.
                conn = SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand(
                    "DELETE from LogicalViewFolder WHERE LogicalViewFolderId = @FolderId;", conn);
                this.SqlServerParameterAdd(cmd, "@FolderId", SqlDbType.Int, viewFolderId);
                // ExecuteScalar is used for a DELETE, which returns no rows. The result is
                // discarded, so the affected-row count is never seen by the caller.
                cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                // Wrapping into a plain Exception keeps only the text of the SqlException. Callers
                // that catch SqlException will not see this error.
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        private void LogicalViewFolderDeleteRemote(int viewFolderId)
        {

            _clientWebService.LogicalViewFolderDelete(viewFolderId);
        }

        /// <summary>
        /// Loads every map folder and merges it into _dataStore. It also returns the fetched
        /// DataSet. A DatabaseType outside the three cases leaves result null and merges nothing.
        /// </summary>
        public DataSet MapFoldersPopulate()
        {
            DataSet result = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:

                    result = MapFoldersPopulateSqlite();
                    if (result != null)
                        this.MergeUsingIgnoreSchema(result);

                    break;

                case DatabaseType.SqlServer:

                    result = MapFoldersPopulateSqlServer();
                    if (result != null)
                        _dataStore.Merge(result);

                    break;

                case DatabaseType.Remote:

                    result = MapFoldersPopulateRemote();
                    if (result != null)
                        this.MergeUsingIgnoreSchema(result);

                    break;
            }

            return result;
        }

        /// <summary>
        /// Fetches all MapFolder rows from SQLite, sorted by Title ascending. The SQL Server query
        /// below has no ORDER BY, so row order differs between the two backends.
        /// </summary>
        private DataSet MapFoldersPopulateSqlite()
        {
            DataSet result = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                cmd.CommandText = "SELECT * FROM MapFolder ORDER BY Title ASC";
                // The first entry is the name a DataAdapter gives an unnamed result table by
                // default. The second is the typed store's MapFolder table name. Both are handed
                // to the fill helper.
                string[] tableName = { "Table", _dataStore.MapFolder.TableName };
                result = SqliteDataSetGet(cmd, tableName);
            }
            finally
            {
                // The command is disposed before the connection is closed. Both calls run even
                // when the query throws. If opening failed, both still receive null.
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
            return result;
        }


        /// <summary>
        /// Unlike the other SQL Server methods here, this one has no SqlException catch. Errors
        /// from open or fill propagate with their original type.
        /// </summary>
        private DataSet MapFoldersPopulateSqlServer()
        {
            DataSet result = null;
            SqlConnection conn = null;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Select * from MapFolder";
                string[] tableName = { "Table", _dataStore.MapFolder.TableName };
                result = this.SqlServerDataSetGet(cmd, tableName);
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
            return result;
        }

        /// <summary>
        /// The remote service builds the whole DataSet. The caller merges it with the schema
        /// ignored.
        /// </summary>
        private DataSet MapFoldersPopulateRemote()
        {
            var ds = _clientWebService.MapFoldersPopulate();
            return ds;
        }

        /// <summary>
        /// Adds new MapFolderRow to database.
        /// </summary>
        /// <param name="row">MapFolderRow to be added.</param>
        /// <returns>Result of action.</returns>
        public int MapFolderAdd(DataStore.MapFolderRow row)
        {
            int mapFolderId = 0;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    mapFolderId = MapFolderAddSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    mapFolderId = MapFolderAddSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    mapFolderId = MapFolderAddRemote(row);
                    break;
            }

            // This also runs for an unmatched DatabaseType, where nothing was written.
            this.LastActivityUpdateMapFolder();
            return mapFolderId;
        }

        /// <summary>
        /// Returns true when another folder with the same Title exists under the same parent. A
        /// null parent matches only root folders with a null parent. It uses the caller's open
        /// connection and does not close it.
        /// </summary>
        private bool IsDuplicateMapFolderTitle(SQLiteConnection conn, DataStore.MapFolderRow row)
        { 
            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
                parentFolderId = row.ParentFolderId;

            // A null parent compares false here, so only a set ParentFolderId below -1
            // short-circuits. For example, -2 returns true without querying, while -1 and null
            // both go on to the database check.
            if (parentFolderId < -1)
                return true;

            var selectMapFolderByTitleCmd = SqliteCommandCreate(conn);
            selectMapFolderByTitleCmd.CommandText = @"SELECT * FROM MapFolder 
                WHERE Title = @Title AND (ParentFolderID = @ParentFolderId 
                OR (ParentFolderID is null AND @ParentFolderId is null) )";
            selectMapFolderByTitleCmd.Parameters.Add(new SQLiteParameter("@Title"));
            selectMapFolderByTitleCmd.Parameters["@Title"].Value = row.Title;
            selectMapFolderByTitleCmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
            selectMapFolderByTitleCmd.Parameters["@ParentFolderId"].Value = parentFolderId;
            // ExecuteScalar returns null when no row matches, so any non-null value means a
            // matching row exists.
            object scalarResult = selectMapFolderByTitleCmd.ExecuteScalar();
            if (scalarResult != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Inserts a folder into SQLite and writes the generated id back into row.MapFolderId. It
        /// returns that id, or 0 when the insert yields no value.
        /// </summary>
        private int MapFolderAddSqlite(DataStore.MapFolderRow row)
        {
            int mapFolderId = 0;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;
            int? parentFolderId = null;

            // A nullable int is used so a missing parent is bound as a database null rather than
            // as 0.
            if (!row.IsParentFolderIdNull())
                parentFolderId = row.ParentFolderId;

            try
            {
                conn = this.SqliteConnectionOpen();
                cmd = this.SqliteCommandCreate(conn);

                // The timestamp comes from the SQLite engine's local clock, not from
                // row._RlmDateTime. The SQL Server path uses the row's value instead.
                cmd.CommandText = @"INSERT INTO MapFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime)
                                    VALUES (@ParentFolderId, @Title, @RlmUserName, DATETIME('now', 'localtime')); 
                                    SELECT last_insert_rowid() AS [MapFolderId]";

                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                cmd.Parameters["@ParentFolderId"].Value = parentFolderId;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // Perform the write.
                object scalarResult = cmd.ExecuteScalar();
                if (scalarResult != null)
                {
                    mapFolderId = Convert.ToInt32(scalarResult);
                    row.MapFolderId = mapFolderId;
                }
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
            return mapFolderId;
        }

        /// <summary>
        /// SQL Server insert guarded by a duplicate check in two steps. A ParentFolderId below -1
        /// is rejected before any connection is opened. A same-title, same-parent match is then
        /// rejected by query.
        /// </summary>
        private int MapFolderAddSqlServer(DataStore.MapFolderRow row)
        {
            int mapFolderId = 0;
            SqlConnection conn = null;

            try
            {
                if (!row.IsParentFolderIdNull() && row.ParentFolderId < -1)
                    throw new DuplicateTitleException();

                conn = this.SqlServerConnectionOpen(this.ConnectionString);

                var cmd = new SqlCommand(@"SELECT * FROM MapFolder 
                    WHERE Title = @Title AND(ParentFolderID = @ParentFolderId 
                    OR(ParentFolderID is null AND @ParentFolderId is null));", conn);

                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
                    row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                // ExecuteScalar returns the first column of the first matching row, or null when
                // nothing matches.
                object scalarResult = cmd.ExecuteScalar();
                if (scalarResult != null)
                    throw new DuplicateTitleException();
                // The check command is disposed here only when no duplicate was found. The
                // variable is then reused for the insert on the same open connection.
                cmd.Dispose();

                cmd = new SqlCommand(@"
                    INSERT INTO MapFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime)
                    VALUES (@ParentFolderId, @Title, @RlmUserName, @RlmDateTime); 
                    SELECT CAST(scope_identity() AS int);", conn);

                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
                    row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                // The audit time is taken from the row, not from the server clock.
                this.SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

                // The cast unboxes the value returned by the trailing SELECT. It would throw if
                // ExecuteScalar returned null.
                scalarResult = (int)cmd.ExecuteScalar();
                if (scalarResult != null)
                {
                    mapFolderId = Convert.ToInt32(scalarResult);
                    row.MapFolderId = mapFolderId;
                }

                return mapFolderId;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends the new folder to the service as a one-row typed table inside a new DataSet. The
        /// id the service returns is stored in row.MapFolderId. Because that id is zeroed first,
        /// the caller's row keeps 0 when the service call fails.
        /// </summary>
        private int MapFolderAddRemote(DataStore.MapFolderRow row)
        {
            try
            {
                // Clone copies the MapFolder schema and constraints without any rows. The outgoing
                // table therefore holds only the new row.
                var tbl = (DataStore.MapFolderDataTable)_dataStore.MapFolder.Clone();

                // Zero out the row id, since the server will use the original table from the client for the fill 
                // and the fill will check the primary key when trying to update the DataRow and throw an error 
                // if there is a value - even 0.		
                row.MapFolderId = 0;
                var newRow = tbl.NewMapFolderRow();
                // The whole ItemArray is copied after the id was zeroed, so the outgoing row
                // carries MapFolderId 0.
                newRow.ItemArray = row.ItemArray;
                tbl.Rows.Add(newRow);

                DataSet ds = new DataSet();
                ds.Tables.Add(tbl);
                row.MapFolderId = _clientWebService.MapFolderAdd(ds);
            }
            catch (Exception)
            {
                // NOTE: catch general exception here to cover remote errors not caused by duplicates. 
                throw new DuplicateTitleException();
            }

            return row.MapFolderId;
        }

        /// <summary>
        /// Applies folder changes through the selected backend, then stamps folder last-activity.
        /// An unmatched DatabaseType writes nothing but still stamps.
        /// </summary>
        public void MapFolderUpdate(DataStore.MapFolderRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    MapFolderUpdateSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    MapFolderUpdateSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    MapFolderUpdateRemote(row);
                    break;
            }

            this.LastActivityUpdateMapFolder();
        }

        /// <summary>
        /// Updates one folder in SQLite by MapFolderId. The duplicate-title check runs first, on
        /// the same connection. When that check throws, the finally block still disposes the
        /// command, which is null then, and closes the connection.
        /// </summary>
        private void MapFolderUpdateSqlite(DataStore.MapFolderRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            int? parentFolderId = null;
            if (!row.IsParentFolderIdNull())
                parentFolderId = row.ParentFolderId;

            try
            {
                conn = this.SqliteConnectionOpen();

                // The check matches on Title and parent only. Any existing row with that pair,
                // including this folder's own row, makes the update fail.
                if (this.IsDuplicateMapFolderTitle(conn, row))
                    throw new DuplicateTitleException();

                cmd = SqliteCommandCreate(conn);

                cmd.CommandText = @"UPDATE MapFolder SET ParentFolderId = @ParentFolderId, 
                        Title= @Title,_RlmUserName = @RlmUserName, 
                        _RlmDateTime = DATETIME('now', 'localtime') WHERE MapFolderId	= @MapFolderId";

                cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
                cmd.Parameters["@ParentFolderId"].Value = parentFolderId;

                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;

                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                cmd.Parameters.Add(new SQLiteParameter("@MapFolderId"));
                cmd.Parameters["@MapFolderId"].Value = row.MapFolderId;

                // An id that matches no row updates nothing and raises nothing.
                cmd.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// SQL Server folder update. It runs the same Title and parent duplicate query as the add
        /// path, but has no below -1 parent check. A match throws before any UPDATE is sent.
        /// </summary>
        private void MapFolderUpdateSqlServer(DataStore.MapFolderRow row)
        {
            SqlConnection conn = null;
            SqlCommand cmd;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);

                cmd = new SqlCommand(@"SELECT * FROM MapFolder
                    WHERE Title = @Title AND(ParentFolderID = @ParentFolderId 
                    OR(ParentFolderID is null AND @ParentFolderId is null));", conn);
                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
                    row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                object scalarResult = cmd.ExecuteScalar();
                if (scalarResult != null)
                    throw new DuplicateTitleException();
                // The check command is disposed only on the no-duplicate path. The variable is
                // then reused for the UPDATE.
                cmd.Dispose();

                cmd = new SqlCommand(@"UPDATE MapFolder SET ParentFolderId = @ParentFolderId, 
                        Title= @Title, _RlmUserName = @RlmUserName, 
                        _RlmDateTime = @RlmDateTime WHERE MapFolderId = @MapFolderId", conn);
                this.SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
                    row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                this.SqlServerParameterAdd(cmd, "@MapFolderId", SqlDbType.Int, row.MapFolderId);
                // The UPDATE returns no rows, so the ExecuteScalar result is discarded. An unknown
                // MapFolderId changes nothing silently.
                cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends the changed folder to the service as a one-row copy of the MapFolder schema.
        /// Unlike the remote add, the id is kept, so the server can locate the row.
        /// </summary>
        private void MapFolderUpdateRemote(DataStore.MapFolderRow row)
        {
            var tbl = (DataStore.MapFolderDataTable)_dataStore.MapFolder.Clone();
            // These steps run outside the try block. A failure while copying the row propagates as
            // is, not through the duplicate-title mapping.
            var newRow = tbl.NewMapFolderRow();
            newRow.ItemArray = row.ItemArray;
            tbl.Rows.Add(newRow);

            try
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(tbl);
                _clientWebService.MapFolderUpdate(ds);
            }
            catch (Exception ex)
            {
                // NOTE: catch general exception here to cover remote errors not caused by duplicates. 
                if (ex.Message.Contains("ExceptionDuplicateTitle")
                    || ex.Message.Contains("DuplicateTitleException"))
                    throw new DuplicateTitleException();

                // Errors that are not duplicates are rethrown as the same exception object.
                throw ex;
            }
        }

        /// <summary>
        /// Deletes a folder through the selected backend, then stamps folder last-activity.
        /// </summary>
        public void MapFolderDelete(int mapFolderId)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    MapFolderDeleteSqlite(mapFolderId);
                    break;

                case DatabaseType.SqlServer:
                    MapFolderDeleteSqlServer(mapFolderId);
                    break;

                case DatabaseType.Remote:
                    MapFolderDeleteRemote(mapFolderId);
                    break;
            }

            this.LastActivityUpdateMapFolder();
        }

        /// <summary>
        /// Deletes one folder row in SQLite. The command comes straight from the connection rather
        /// than from SqliteCommandCreate. A missing id deletes nothing and raises nothing.
        /// </summary>
        private void MapFolderDeleteSqlite(int mapFolderId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = this.SqliteConnectionOpen();
                cmd = conn.CreateCommand();

                cmd.CommandText = @"DELETE from MapFolder WHERE MapFolderId = @MapFolderId;";
                cmd.Parameters.Add(new SQLiteParameter("@MapFolderId"));
                cmd.Parameters["@MapFolderId"].Value = mapFolderId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Deletes one folder row in SQL Server. SqlException is wrapped into a plain Exception, as
        /// in the other SQL Server writes here.
        /// </summary>
        private void MapFolderDeleteSqlServer(int mapFolderId)
        {
            SqlConnection conn = null;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand(
                    "DELETE from MapFolder WHERE MapFolderId = @MapFolderId;", conn);

                this.SqlServerParameterAdd(cmd, "@MapFolderId", SqlDbType.Int, mapFolderId);
                // The DELETE returns no rows, so the scalar result is ignored.
                cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        private void MapFolderDeleteRemote(int mapFolderId)
        {
            _clientWebService.MapFolderDelete(mapFolderId);
        }

        /// <summary>
        /// Loads every map and merges it into _dataStore, using the same per-backend merge choice
        /// as MapFoldersPopulate. It returns the fetched DataSet, or null for an unmatched
        /// DatabaseType.
        /// </summary>
        public DataSet MapsPopulate()
        {
            DataSet result = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:

                    result = MapsPopulateSqlite();
                    if (result != null)
                        this.MergeUsingIgnoreSchema(result);

                    break;

                case DatabaseType.SqlServer:

                    result = MapsPopulateSqlServer();
                    if (result != null)
                        _dataStore.Merge(result);

                    break;

                case DatabaseType.Remote:

                    result = MapsPopulateRemote();
                    if (result != null)
                        this.MergeUsingIgnoreSchema(result);

                    break;
            }

            return result;
        }

        /// <summary>
        /// Fetches all Map rows from SQLite sorted by Title. The two-entry table-name array mirrors
        /// the folder query, using the Map table's name.
        /// </summary>
        private DataSet MapsPopulateSqlite()
        {
            DataSet result = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                cmd.CommandText = "Select * From Map Order By Title ASC";
                string[] tableName = { "Table", _dataStore.Map.TableName };
                result = SqliteDataSetGet(cmd, tableName);
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
            return result;
        }


        /// <summary>
        /// Fetches all Map rows from SQL Server with no ORDER BY. SQL errors propagate with their
        /// original type.
        /// </summary>
        private DataSet MapsPopulateSqlServer()
        {
            DataSet result = null;
            SqlConnection conn = null;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Select * from Map";
                string[] tableName = { "Table", _dataStore.Map.TableName };
                result = this.SqlServerDataSetGet(cmd, tableName);
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
            return result;
        }

        private DataSet MapsPopulateRemote()
        {
            var ds = _clientWebService.MapsPopulate();
            return ds;
        }

        /// <summary>
        /// Adds new MapRow to database.
        /// </summary>
        /// <param name="row">MapRow to be added.</param>
        /// <returns>Result of action.</returns>
        public int MapAdd(DataStore.MapRow row)
        {
            int mapId = 0;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    mapId = MapAddSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    mapId = MapAddSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    mapId = MapAddRemote(row);
                    break;
            }

            this.LastActivityUpdateMap();
            return mapId;
        }

        /// <summary>
        /// Inserts a map into SQLite, including the Image and MarkersXml columns. No
        /// duplicate-title check is made for maps. The id starts at -1, so a null scalar result
        /// returns -1 rather than 0.
        /// </summary>
        private int MapAddSqlite(DataStore.MapRow row)
        {
            int mapId = -1;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                // The local-time audit stamp and last_insert_rowid work the same way as in the
                // folder insert.
                cmd.CommandText = @"Insert into Map(MapFolderId, Title, Image, MarkersXml, _RlmUserName, _RlmDateTime) 
Values (@MapFolderId, @Title, @Image, @MarkersXml, @RlmUserName, DATETIME('now', 'localtime'));
Select last_insert_rowid() AS [MapId]";
                cmd.Parameters.Add(new SQLiteParameter("@MapFolderId"));
                // MapFolderId is read without a null check here. The update path below, by
                // contrast, binds a null folder as DBNull.
                cmd.Parameters["@MapFolderId"].Value = row.MapFolderId;
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@Image"));
                cmd.Parameters["@Image"].Value = row.Image;
                cmd.Parameters.Add(new SQLiteParameter("@MarkersXml"));
                cmd.Parameters["@MarkersXml"].Value = row.MarkersXml;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // Perform the write.
                object scalarResult = cmd.ExecuteScalar();
                if (scalarResult != null)
                {
                    mapId = Convert.ToInt32(scalarResult);
                    row.MapId = mapId;
                }
            }
            catch (Exception ex)
            {
                // The exception is rethrown as is. The finally block still disposes the command
                // and closes the connection.
                throw ex;
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
            return mapId;
        }

        /// <summary>
        /// SQL Server map insert. The new identity comes from the cast scope_identity in the same
        /// batch and is written back to row.MapId.
        /// </summary>
        private int MapAddSqlServer(DataStore.MapRow row)
        {
            SqlConnection conn = null;

            try
            {
                int mapId = 0;
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand(@"Insert into Map(MapFolderId, Title, Image, MarkersXml, _RlmUserName, _RlmDateTime) 
Values (@MapFolderId, @Title, @Image, @MarkersXml, @RlmUserName, @RlmDateTime); Select cast(scope_identity() AS int);", conn);

                this.SqlServerParameterAdd(cmd, "@MapFolderId", SqlDbType.Int, row.MapFolderId);
                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                // SqlDbType.Image sends the row's bytes as a binary large value.
                this.SqlServerParameterAdd(cmd, "@Image", SqlDbType.Image, row.Image);
                this.SqlServerParameterAdd(cmd, "@MarkersXml", SqlDbType.NVarChar, row.MarkersXml);
                this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                // Unboxing the scalar requires a non-null int. The CAST in the batch supplies it
                // after a successful insert.
                mapId = (int)cmd.ExecuteScalar();
                row.MapId = mapId;
                return mapId;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends the map to the service as a one-row copy of the Map schema and stores the returned
        /// id in row.MapId. Unlike the folder add, MapId is not zeroed before the copy. Any failure
        /// is reported as DuplicateTitleException.
        /// </summary>
        private int MapAddRemote(DataStore.MapRow row)
        {
            try
            {
                var tbl = (DataStore.MapDataTable)_dataStore.Map.Clone();
                var newRow = tbl.NewMapRow();
                newRow.ItemArray = row.ItemArray;
                tbl.Rows.Add(newRow);

                DataSet ds = new DataSet();
                ds.Tables.Add(tbl);
                row.MapId = _clientWebService.MapAdd(ds);
            }
            catch (Exception)
            {
                // NOTE: catch general exception here to cover remote errors not caused by duplicates. 
                throw new DuplicateTitleException();
            }

            return row.MapId;
        }

        /// <summary>
        /// Applies map changes through the selected backend, then stamps map last-activity.
        /// </summary>
        public void MapUpdate(DataStore.MapRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    MapUpdateSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    MapUpdateSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    MapUpdateRemote(row);
                    break;
            }

            this.LastActivityUpdateMap();
        }

        /// <summary>
        /// Updates one map in SQLite by MapId. No duplicate-title check runs for maps.
        /// </summary>
        private void MapUpdateSqlite(DataStore.MapRow row)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(conn);
                cmd.CommandText = @"Update Map Set MapFolderId=@MapFolderId, Title=@Title, 
                    Image=@Image, MarkersXml=@MarkersXml, _RlmUserName=@RlmUserName, _RlmDateTime= DATETIME('now', 'localtime') 
                    Where MapId=@MapId";
                cmd.Parameters.Add(new SQLiteParameter("@MapFolderId"));
                // A null folder reference is bound as DBNull. Reading MapFolderId on a null column
                // of a typed row would throw instead.
                cmd.Parameters["@MapFolderId"].Value = row.IsMapFolderIdNull() ? DBNull.Value : (object)row.MapFolderId;
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@Image"));
                cmd.Parameters["@Image"].Value = row.Image;
                cmd.Parameters.Add(new SQLiteParameter("@MarkersXml"));
                cmd.Parameters["@MarkersXml"].Value = row.MarkersXml;
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;
                cmd.Parameters.Add(new SQLiteParameter("@MapId"));
                cmd.Parameters["@MapId"].Value = row.MapId;
                cmd.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// SQL Server map update. The audit time comes from row._RlmDateTime, and an unknown MapId
        /// changes nothing.
        /// </summary>
        private void MapUpdateSqlServer(DataStore.MapRow row)
        {
            SqlConnection conn = null;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand(@"Update Map Set MapFolderId=@MapFolderId, Title=@Title, Image=@Image, 
                MarkersXml=@MarkersXml, _RlmUserName=@RlmUserName, _RlmDateTime= @RlmDateTime Where MapId=@MapId", conn);
                // MapFolderId is read without the null check the SQLite update uses.
                this.SqlServerParameterAdd(cmd, "@MapFolderId", SqlDbType.Int, row.MapFolderId);
                this.SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                this.SqlServerParameterAdd(cmd, "@Image", SqlDbType.Image, row.Image);
                this.SqlServerParameterAdd(cmd, "@MarkersXml", SqlDbType.NVarChar, row.MarkersXml);
                this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                this.SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                this.SqlServerParameterAdd(cmd, "@MapId", SqlDbType.Int, row.MapId);
                cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// Sends the map as a one-row typed table. Service errors propagate unchanged, with no
        /// duplicate mapping.
        /// </summary>
        private void MapUpdateRemote(DataStore.MapRow row)
        {
            var tbl = (DataStore.MapDataTable)_dataStore.Map.Clone();
            var newRow = tbl.NewMapRow();
            newRow.ItemArray = row.ItemArray;
            tbl.Rows.Add(newRow);

            DataSet ds = new DataSet();
            ds.Tables.Add(tbl);
            _clientWebService.MapUpdate(ds);
        }

        /// <summary>
        /// Deletes a map through the selected backend, then stamps map last-activity.
        /// </summary>
        public void MapDelete(int mapId)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    MapDeleteSqlite(mapId);
                    break;

                case DatabaseType.SqlServer:
                    MapDeleteSqlServer(mapId);
                    break;

                case DatabaseType.Remote:
                    MapDeleteRemote(mapId);
                    break;
            }

            this.LastActivityUpdateMap();
        }

        /// <summary>
        /// Deletes one map row in SQLite. A missing id deletes nothing and raises nothing.
        /// </summary>
        private void MapDeleteSqlite(int mapId)
        {
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;

            try
            {
                conn = this.SqliteConnectionOpen();
                cmd = conn.CreateCommand();

                cmd.CommandText = @"Delete from Map Where MapId = @MapId;";
                cmd.Parameters.Add(new SQLiteParameter("@MapId"));
                cmd.Parameters["@MapId"].Value = mapId;

                cmd.ExecuteNonQuery();
            }
            finally
            {
                this.SqliteCommandDispose(cmd);
                this.SqliteConnectionClose(conn);
            }
        }

        /// <summary>
        /// Deletes one map row in SQL Server. SqlException is wrapped into a plain Exception, as in
        /// the other SQL Server writes here.
        /// </summary>
        private void MapDeleteSqlServer(int mapId)
        {
            SqlConnection conn = null;

            try
            {
                conn = this.SqlServerConnectionOpen(this.ConnectionString);
                var cmd = new SqlCommand(
                    "Delete from Map Where MapId = @MapId;", conn);

                this.SqlServerParameterAdd(cmd, "@MapId", SqlDbType.Int, mapId);
                cmd.ExecuteScalar();
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.ToString());
            }
            finally
            {
                this.SqlServerConnectionClose(conn);
            }
        }

        /// <summary>
        /// The remote delete passes only the id to the service.
        /// </summary>
        private void MapDeleteRemote(int mapId)
        {
            _clientWebService.MapDelete(mapId);
        }

        /// <summary>
        /// Adds a notification history row for the local backends. The Remote case writes nothing,
        /// yet the notification last-activity stamp below still runs for it.
        /// </summary>
        public void NotificationAdd(DataStore.NotificationHistoryRow row)
        {
            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    NotificationAddSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    this.NotificationAddSql(row);
                    break;

                case DatabaseType.Remote:
                    // Not implemented for remote.
                    break;
            }

            // This runs for every DatabaseType, including Remote and unmatched values, where no
            // row was written.
            this.LastActivityUpdateNotification();
        }

        
    }
}
