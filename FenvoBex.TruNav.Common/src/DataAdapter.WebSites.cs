/*
 * Runs the user, web-site folder and web-site data operations of the partial DataAdapter against
 * one of three backends: a SQLite file, SQL Server, or a remote web service reached through
 * _clientWebService. Each public method switches on DatabaseType and hands the work to a private
 * method for that backend. The local methods open their own connection and close it in a finally
 * block, so no connection is held between calls. Populate calls merge the fetched rows into the
 * shared _dataStore. Folder and site add, update and delete calls then run the matching
 * LastActivityUpdate method, and add calls write the new id back into the caller's row.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;

namespace FenvoBex.TruNav.Common
{
  public partial class DataAdapter
  {
    /// <summary>
    /// Removes the user through the stored procedure SN2_SP_User_PurgeUser on SQL Server. The
    /// finally block closes the connection even when the procedure call throws. If opening fails,
    /// the close helper is called with null.
    /// </summary>
    private void UserDeleteSqlServer(int userId)
    {
      SqlConnection sqlConnection = null;
      try
      {
        sqlConnection = SqlServerConnectionOpen(ConnectionString);
        var cmd = SqlServerCommandCreate(sqlConnection, "SN2_SP_User_PurgeUser");
        SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userId);
        cmd.ExecuteNonQuery();
      }
      finally
      {
        SqlServerConnectionClose(sqlConnection);
      }
    }

    private void UserDeleteSqlite(int userId)
    {
      // User ids below 2 (1, 0 or any negative id) return without deleting anything.
      if (userId < 2)
        return;

      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();

        cmd = conn.CreateCommand();

        // The statements run in dependency order. Permission rows are found through a subquery on
        // UserRightDirectory, so they must be deleted before the directory rows, or the subquery
        // would find nothing and those permissions would stay. The User row itself goes last,
        // after every table that refers to it has been cleared.
        cmd.CommandText =
            "DELETE FROM UserRightPermission WHERE UserRightDirectoryID IN (SELECT UserRightDirectoryID FROM UserRightDirectory WHERE UserID = @UserId);" +
            "DELETE FROM UserRightDirectory WHERE UserID = @UserId; " +
            "DELETE FROM UserGroupMember WHERE UserId = @UserId; " +
            "DELETE FROM ScheduledTask WHERE UserId = @UserId; " +
            "DELETE FROM CustomView WHERE UserId = @UserId; " +
            "DELETE FROM CameraCheck WHERE UserId = @UserId; " +
            "DELETE FROM LeaseDevice WHERE UserId = @UserId; " +
            "DELETE FROM UserState WHERE UserId=@UserId; " +
            "DELETE FROM User WHERE UserId = @UserId;";

        // One named parameter is bound for every @UserId that appears across the nine statements.
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userId;

        cmd.ExecuteNonQuery();

      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }
    }

    /// <summary>
    /// Id 2 returns true without querying. If DatabaseType matches none of the cases, the default
    /// true is returned.
    /// </summary>
    public bool UserGetStatus(int userId, string fieldName)
    {
        if (userId == 2)
            return true;

      bool status = true;

      switch (DatabaseType)
      {
        case DatabaseType.SqLite:
          status = UserGetStatusSqlite(userId, fieldName);
          break;
        case DatabaseType.SqlServer:
          status = UserGetStatusSqlServer(userId, fieldName);
          break;
        case DatabaseType.Remote:
          status = UserGetStatusRemote(userId, fieldName);
          break;
      }


      return status;
    }

    /// <summary>
    /// Reads one column of the user's row and converts it to bool. If no row matches, ExecuteScalar
    /// returns null and the method falls through to return true.
    /// </summary>
    private bool UserGetStatusSqlite(int userId, string fieldName)
    {
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();
        cmd = conn.CreateCommand();

        // The column name cannot be a parameter, so it is put into the text as a bracketed
        // identifier with every "]" doubled. For example, "Is]Set" becomes [Is]]Set] and a null
        // name becomes []. The int id is formatted as digits in quotes, for example '5'.
        cmd.CommandText = String.Format("Select [{0}] from User where  UserId='{1}'",
                                        (fieldName ?? String.Empty).Replace("]", "]]"), userId);


        object val = cmd.ExecuteScalar();
        if (val != null)
          return Convert.ToBoolean(val);
      }
      finally
      {
          SqliteCommandDispose(cmd);
          SqliteConnectionClose(conn);
      }

      return true;
    }

    /// <summary>
    /// User is bracketed because it is a reserved word in T-SQL. Here a missing row gives
    /// ExecuteScalar null, and Convert.ToBoolean(null) is false. The SQLite version returns true in
    /// that case.
    /// </summary>
    private bool UserGetStatusSqlServer(int userId, string fieldName)
    {

      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd = new SqlCommand(String.Format("Select [{0}] from [User] where  UserId='{1}'",
                                   (fieldName ?? String.Empty).Replace("]", "]]"), userId), conn);

        return Convert.ToBoolean(cmd.ExecuteScalar());

      }
      catch (SqlException ex)
      {
        // The SqlException is replaced by a plain Exception that carries its full text, so callers
        // cannot catch it by its SQL type.
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    private bool UserGetStatusRemote(int userId, string fieldName)
    {
      // The remote call hands both arguments straight to the web service and returns its answer
      // unchanged.
      return _clientWebService.UserGetStatus(userId, fieldName);
    }

    #region WebSiteFolder
    /***********************************WebSiteFolder******************************************/
    public DataSet WebSiteFoldersPopulate()
    {
      // Fetches all folders from the active backend, merges them into _dataStore and returns the
      // fetched set. The result is null when the fetch gives null or DatabaseType matches no case.
      DataSet ds = null;

      // SQL Server results are merged with the plain DataSet.Merge, while SQLite and remote
      // results go through MergeUsingIgnoreSchema.
      switch (DatabaseType)
      {
        case DatabaseType.SqLite:
          ds = WebSiteFoldersPopulateSqlite();
          if (ds != null)
            MergeUsingIgnoreSchema(ds);
          break;
        case DatabaseType.SqlServer:
          ds = WebSiteFoldersPopulateSqlServer();
          if (ds != null)
            _dataStore.Merge(ds);
          break;
        case DatabaseType.Remote:
          ds = WebSiteFoldersPopulateRemote();
          if (ds != null)
            MergeUsingIgnoreSchema(ds);
          break;
      }

      return ds;
    }
    private DataSet WebSiteFoldersPopulateSqlite()
    {
      DataSet ds = null;
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();
        cmd = SqliteCommandCreate(conn);

        // Only the SQLite query sorts by Title. The SQL Server query has no ORDER BY, so its row
        // order is not fixed.
        cmd.CommandText = "SELECT * FROM WebSiteFolder ORDER BY Title ASC";
        // The list holds the default result name "Table" followed by the name of the store's
        // WebSiteFolder table.
        string[] tableList = { "Table", _dataStore.WebSiteFolder.TableName };
        ds = SqliteDataSetGet(cmd, tableList);
      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }

      return ds;
    }

    private DataSet WebSiteFoldersPopulateSqlServer()
    {
      DataSet ds = null;
      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd = new SqlCommand();
        cmd.Connection = conn;
        cmd.CommandText = "Select * from WebSiteFolder";
        string[] tableList = { "Table", _dataStore.WebSiteFolder.TableName };
        ds = SqlServerDataSetGet(cmd, tableList);
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }

      return ds;
    }


    private DataSet WebSiteFoldersPopulateRemote()
    {
      return _clientWebService.WebSiteFoldersPopulate();
    }

    public int WebSiteFolderAdd(DataStore.WebSiteFolderRow row)
    {
      // The id stays 0 if DatabaseType matches no case.
      int webSiteFolderId = 0;

        switch (DatabaseType)
        {
            case DatabaseType.SqLite:
                webSiteFolderId = WebSiteFolderAddSqlite(row);
                break;
            case DatabaseType.SqlServer:
                webSiteFolderId = WebSiteFolderAddSqlServer(row);
                break;
            case DatabaseType.Remote:
               webSiteFolderId = WebSiteFolderAddRemote(row);
                break;
        }

        // Activity is recorded after the backend call returns, and also when no case matched. It
        // is skipped if the backend call throws.
        LastActivityUpdateWebSiteFolder();
        return webSiteFolderId;
    }

        /// <summary>
        /// Reports whether a folder with the same title already sits under the same parent, using a
        /// connection the caller has already opened. It is also true when the parent id is below
        /// -1, which is treated like a duplicate.
        /// </summary>
        private bool IsDuplicateWebSiteFolderTitle(SQLiteConnection conn,
      DataStore.WebSiteFolderRow row)
    {

      // A null parent stays null in the int?. The lifted comparison null < -1 is false, so root
      // folders are not rejected. A parent of -2 gives true, while -1 and above go on to the
      // query.
      int? parentFolderId = null;
      if (!row.IsParentFolderIdNull())
        parentFolderId = row.ParentFolderId;

      //if was not a valid ID
      if (parentFolderId < -1)
        return true;

      SQLiteCommand cmd = SqliteCommandCreate(conn);

      // In SQL, ParentFolderID = NULL never matches, so the second branch is what finds other root
      // folders when the parent is null. For example, title "News" with parent 7 only matches rows
      // whose parent is 7.
      cmd.CommandText = "SELECT * FROM WebSiteFolder " +
                          "WHERE Title = @Title " +
                          "AND (ParentFolderID = @ParentFolderId " +
                          "OR (ParentFolderID is null AND @ParentFolderId is null) )";

      cmd.Parameters.Add(new SQLiteParameter("@Title"));
      cmd.Parameters["@Title"].Value = row.Title;

      cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
      cmd.Parameters["@ParentFolderId"].Value = parentFolderId;

      // ExecuteScalar gives the first column of the first row, or null when nothing matches. Any
      // returned row counts as a duplicate.
      Object val = cmd.ExecuteScalar();
      if (val != null)
        return true;

      return false;
    }

    /// <summary>
    /// Inserts a folder and returns its new id, or 0 if the query returned nothing. The timestamp
    /// comes from SQLite's local clock, not from the row.
    /// </summary>
    private int WebSiteFolderAddSqlite(DataStore.WebSiteFolderRow row)
    {
      int webSiteFolderId = 0;
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      int? parentFolderId = null;
      if (!row.IsParentFolderIdNull())
        parentFolderId = row.ParentFolderId;

      try
      {
        conn = SqliteConnectionOpen();

        cmd = SqliteCommandCreate(conn);

        // The insert and last_insert_rowid() run in one command on the same connection, so the id
        // read back belongs to this insert.
        cmd.CommandText =
          "INSERT INTO WebSiteFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime) " +
            "VALUES (@ParentFolderId, @Title, @RlmUserName, DATETIME('now', 'localtime'));" +
            "  SELECT last_insert_rowid() AS [WebSiteFolderId]";

        cmd.Parameters.Add(new SQLiteParameter("@Title"));
        cmd.Parameters["@Title"].Value = row.Title;

        cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
        cmd.Parameters["@ParentFolderId"].Value = parentFolderId;

        cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
        cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

        // The new id is written into the caller's row as well as returned.
        Object val = cmd.ExecuteScalar();
        if (val != null)
        {
          webSiteFolderId = Convert.ToInt32(val);
          row.WebSiteFolderId = webSiteFolderId;
        }

      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }

      return webSiteFolderId;
    }

    /// <summary>
    /// Checks for a duplicate title under the same parent, then inserts. Both steps use the same
    /// open connection. The timestamp is taken from the row's _RlmDateTime.
    /// </summary>
    private int WebSiteFolderAddSqlServer(DataStore.WebSiteFolderRow row)
    {
      int webSiteFolderId = 0;
      SqlConnection conn = null;

      try
      {
        // A parent id below -1 is rejected before any connection is opened.
        if (!row.IsParentFolderIdNull() && row.ParentFolderId < -1) //if was not a valid ID
          throw new DuplicateTitleException();

        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd = new SqlCommand(
          "SELECT * FROM WebSiteFolder " +
                          "WHERE Title = @Title " +
                          "AND(ParentFolderID = @ParentFolderId " +
                          "OR(ParentFolderID is null AND @ParentFolderId is null));", conn);

        // This parameter is typed NVarChar. Title and parent are matched the same way as in the
        // SQLite duplicate check.
        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        // A null parent is bound as DBNull, as in the insert below.
        SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
      row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);

        object val = cmd.ExecuteScalar();
        if (val != null)
          throw new DuplicateTitleException();

        // The check command is disposed before the variable is reused for the insert.
        cmd.Dispose();

        // scope_identity() returns the identity made by the insert in this batch. The CAST makes
        // the scalar an int, not a decimal.
        cmd =
       new SqlCommand(
       "INSERT INTO WebSiteFolder(ParentFolderId, Title, _RlmUserName, _RlmDateTime) " +
       "VALUES (@ParentFolderId, @Title, @RlmUserName, @RlmDateTime);" +
       "  SELECT CAST(scope_identity() AS int);", conn);

        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
      row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);
        SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
        SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

        val = (int)cmd.ExecuteScalar();
        if (val != null)
        {
          webSiteFolderId = Convert.ToInt32(val);
          row.WebSiteFolderId = webSiteFolderId;
        }

        return webSiteFolderId;

      }
      catch (SqlException ex)
      {
        // SqlException is sealed, so a DuplicateTitleException thrown above is not caught here and
        // reaches the caller as it is.
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    private int WebSiteFolderAddRemote(DataStore.WebSiteFolderRow row)
    {
      /* 
       * Create an empty table with only one row \ we don't want attempt to copy
       * all the data. 
       * */

      try
      {
        // Clone copies only the table's schema, so the request carries just this one row and not
        // the whole cached table.
        var dt = _dataStore.WebSiteFolder.Clone() as DataStore.WebSiteFolderDataTable;
        // The id is reset to 0 on the caller's row before its values are copied, so the service
        // gets the new folder without an id.
        row.WebSiteFolderId = 0;

        var newRow = dt.NewWebSiteFolderRow();
        // ItemArray can be copied across because the cloned table has the same columns in the same
        // order.
        newRow.ItemArray = row.ItemArray;
        dt.Rows.Add(newRow);

        var ds = new DataSet();
        ds.Tables.Add(dt);


        // The id returned by the service replaces the 0 in the caller's row.
        row.WebSiteFolderId = _clientWebService.WebSiteFolderAdd(ds);
      }
      catch (Exception)
      {
        // Any failure in building or sending the request reaches the caller as
        // DuplicateTitleException.
        throw new DuplicateTitleException();
      }

      return row.WebSiteFolderId;
    }

    public void WebSiteFolderUpdate(DataStore.WebSiteFolderRow row)
    {

      // Activity is recorded after the backend call returns, including when no case matched.
      switch (DatabaseType)
      {
        case DatabaseType.SqLite:
            WebSiteFolderUpdateSqlite(row);
            break;
        case DatabaseType.SqlServer:
            WebSiteFolderUpdateSqlServer(row);
            break;
        case DatabaseType.Remote:
            WebSiteFolderUpdateRemote(row);
            break;
      }

        LastActivityUpdateWebSiteFolder();
    }

    /// <summary>
    /// Runs the duplicate-title check and the UPDATE on one connection. The check runs first, so a
    /// clash throws before any row is changed.
    /// </summary>
    private void WebSiteFolderUpdateSqlite(DataStore.WebSiteFolderRow row)
    {
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      int? parentFolderId = null;
      if (!row.IsParentFolderIdNull())
        parentFolderId = row.ParentFolderId;

      try
      {
        conn = SqliteConnectionOpen();
        if (IsDuplicateWebSiteFolderTitle(conn, row))
          throw new DuplicateTitleException();

        cmd = SqliteCommandCreate(conn);

        // The timestamp is set from SQLite's local clock. The tab before the equals sign is
        // ordinary whitespace to SQL.
        cmd.CommandText =
      "UPDATE WebSiteFolder " +
      "SET ParentFolderId = @ParentFolderId, " +
      "Title= @Title," +
      "_RlmUserName = @RlmUserName, " +
      "_RlmDateTime = DATETIME('now', 'localtime') " +
      "WHERE WebSiteFolderId\t= @WebSiteFolderId";

        cmd.Parameters.Add(new SQLiteParameter("@ParentFolderId"));
        cmd.Parameters["@ParentFolderId"].Value = parentFolderId;

        cmd.Parameters.Add(new SQLiteParameter("@Title"));
        cmd.Parameters["@Title"].Value = row.Title;

        cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
        cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

        cmd.Parameters.Add(new SQLiteParameter("@WebSiteFolderId"));
        cmd.Parameters["@WebSiteFolderId"].Value = row.WebSiteFolderId;

        cmd.ExecuteNonQuery();
      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }
    }

    /// <summary>
    /// Runs the same duplicate query as the add method, then updates the row by its id with the
    /// row's own timestamp.
    /// </summary>
    private void WebSiteFolderUpdateSqlServer(DataStore.WebSiteFolderRow row)
    {
      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd = new SqlCommand(
          "SELECT * FROM WebSiteFolder " +
                            "WHERE Title = @Title " +
                            "AND(ParentFolderID = @ParentFolderId " +
                            "OR(ParentFolderID is null AND @ParentFolderId is null));", conn);

        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
        row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);

        // A matching row throws before the UPDATE command is built.
        object val = cmd.ExecuteScalar();
        if (val != null)
          throw new DuplicateTitleException();

        cmd.Dispose();

        cmd = new SqlCommand(
        "UPDATE WebSiteFolder " +
        "SET ParentFolderId = @ParentFolderId, " +
        "Title= @Title, " +
        "_RlmUserName = @RlmUserName, " +
        "_RlmDateTime = @RlmDateTime " +
        "WHERE WebSiteFolderId = @WebSiteFolderId", conn);

        SqlServerParameterAdd(cmd, "@ParentFolderId", SqlDbType.Int,
        row.IsParentFolderIdNull() ? DBNull.Value : (object)row.ParentFolderId);

        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
        SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
        SqlServerParameterAdd(cmd, "@WebSiteFolderId", SqlDbType.Int, row.WebSiteFolderId);

        // The scalar result is ignored. An id that matches no row changes nothing and raises no
        // error.
        cmd.ExecuteScalar();
      }
      catch (SqlException ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    /// <summary>
    /// Sends a one-row copy of the folder to the service, built the same way as in the remote add
    /// but with the row's id kept.
    /// </summary>
    private void WebSiteFolderUpdateRemote(DataStore.WebSiteFolderRow row)
    {

      /* 
* Create an empty table with only one row \ we don't want attempt to copy
* all the data. 
* */
      var dt = _dataStore.WebSiteFolder.Clone() as DataStore.WebSiteFolderDataTable;
      var newRow = dt.NewWebSiteFolderRow();
      newRow.ItemArray = row.ItemArray;
      dt.Rows.Add(newRow);

      try
      {
        var ds = new DataSet();
        ds.Tables.Add(dt);
        _clientWebService.WebSiteFolderUpdate(ds);
      }

      catch (Exception ex)
      {
        // Remote failures arrive as general exceptions, so a duplicate is recognised by either of
        // two exception names appearing in the message text.
        if (ex.Message.Contains("ExceptionDuplicateTitle") ||
            ex.Message.Contains("DuplicateTitleException"))
        {
          throw new DuplicateTitleException();
        }

        // Any other failure is thrown again to the caller.
        throw ex;
      }
    }

    public void WebSiteFolderDelete(int webSiteFolderId)
    {

        // Activity is recorded after the delete on any backend, including when no case matched.
        switch (DatabaseType)
        {
            case DatabaseType.SqLite:
                WebSiteFolderDeleteSqlite(webSiteFolderId);
                break;
            case DatabaseType.SqlServer:
                WebSiteFolderDeleteSqlServer(webSiteFolderId);
                break;
            case DatabaseType.Remote:
                WebSiteFolderDeleteRemote(webSiteFolderId);
                break;
        }

        LastActivityUpdateWebSiteFolder();
    }

    /// <summary>
    /// Deletes only the folder row with this id. An unknown id affects no rows and raises no error.
    /// </summary>
    private void WebSiteFolderDeleteSqlite(int webSiteFolderId)
    {
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();

        cmd = conn.CreateCommand();

        cmd.CommandText = "DELETE from WebSiteFolder WHERE WebSiteFolderId = @WebSiteFolderId;";

        cmd.Parameters.Add(new SQLiteParameter("@WebSiteFolderId"));
        cmd.Parameters["@WebSiteFolderId"].Value = webSiteFolderId;

        cmd.ExecuteNonQuery();
      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }
    }

    /// <summary>
    /// Deletes the folder by id. SqlException is wrapped the same way as in the other SQL Server
    /// methods.
    /// </summary>
    private void WebSiteFolderDeleteSqlServer(int webSiteFolderId)
    {
      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd = new SqlCommand("DELETE from WebSiteFolder WHERE WebSiteFolderId = @WebSiteFolderId;",
                                     conn);

        SqlServerParameterAdd(cmd, "@WebSiteFolderId", SqlDbType.Int, webSiteFolderId);

        cmd.ExecuteScalar();
      }
      catch (SqlException ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    private void WebSiteFolderDeleteRemote(int webSiteFolderId)
    {
      // The remote delete passes the id to the service unchanged.
      _clientWebService.WebSiteFolderDelete(webSiteFolderId);
    }

    #endregion

    #region WebSite
    /***********************************WebSite******************************************/

    public DataSet WebSitesPopulate()
    {
      // Same flow as the folder populate: fetch from the active backend, merge into _dataStore,
      // then return the set, which may be null.
      DataSet ds = null;

      switch (DatabaseType)
      {
        case DatabaseType.SqLite:
          ds = WebSitesPopulateSqlite();
          if (ds != null)
            MergeUsingIgnoreSchema(ds);
          break;
        case DatabaseType.SqlServer:
          ds = WebSitesPopulateSqlServer();
          if (ds != null)
            _dataStore.Merge(ds);
          break;
        case DatabaseType.Remote:
          ds = WebSitesPopulateRemote();
          if (ds != null)
            MergeUsingIgnoreSchema(ds);
          break;
      }
      return ds;
    }

    /// <summary>
    /// The SQLite query sorts sites by Title, and the SQL Server query does not sort.
    /// </summary>
    private DataSet WebSitesPopulateSqlite()
    {
      DataSet ds = null;
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();
        cmd = SqliteCommandCreate(conn);

        cmd.CommandText = "Select * From WebSite Order By Title ASC";
        string[] tableList = { "Table", _dataStore.WebSite.TableName };
        ds = SqliteDataSetGet(cmd, tableList);
      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }

      return ds;
    }

    private DataSet WebSitesPopulateSqlServer()
    {
      DataSet ds = null;
      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

          SqlCommand cmd = new SqlCommand();
        cmd.Connection = conn;
        cmd.CommandText = "Select * from WebSite";
        // The table list pairs "Table" with the store's WebSite table name, as in the folder
        // fetch.
        string[] tableList = { "Table", _dataStore.WebSite.TableName };
        ds = SqlServerDataSetGet(cmd, tableList);
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }

      return ds;
    }

    private DataSet WebSitesPopulateRemote()
    {
      return _clientWebService.WebSitesPopulate();
    }

    public int WebSiteAdd(DataStore.WebSiteRow row)
    {
      // The id stays 0 if DatabaseType matches no case. A SQLite insert that returns nothing gives
      // -1 instead.
      int webSiteId = 0;

        switch (DatabaseType)
        {
            case DatabaseType.SqLite:
                webSiteId = WebSiteAddSqlite(row);
                break;
            case DatabaseType.SqlServer:
                webSiteId = WebSiteAddSqlServer(row);
                break;
            case DatabaseType.Remote:
                webSiteId = WebSiteAddRemote(row);
                break;
        }
        // LastActivityUpdateWebSite runs only after the backend call returns without throwing.
        LastActivityUpdateWebSite();
        return webSiteId;
    }

    /// <summary>
    /// Inserts the site and reads its id back through last_insert_rowid() on the same connection,
    /// writing the id into the row. There is no duplicate-title check for sites.
    /// </summary>
    private int WebSiteAddSqlite(DataStore.WebSiteRow row)
    {
      var webSiteId = -1;
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {
        conn = SqliteConnectionOpen();
        cmd = SqliteCommandCreate(conn);

        cmd.CommandText =
      "Insert into WebSite(WebSiteFolderId, Title, " +
                              "Url, _RlmUserName, _RlmDateTime) " +
                              "Values (@WebSiteFolderId, @Title, " +
                              "@Url, @RlmUserName, " +
                              "DATETIME('now', 'localtime'));" +
                              "Select last_insert_rowid() AS [WebSiteId]";

        cmd.Parameters.Add(new SQLiteParameter("@WebSiteFolderId"));
        // The folder id is read through the typed accessor, so the row must carry a non-null
        // WebSiteFolderId here. The update method binds DBNull instead.
        cmd.Parameters["@WebSiteFolderId"].Value = row.WebSiteFolderId;

        cmd.Parameters.Add(new SQLiteParameter("@Title"));
        cmd.Parameters["@Title"].Value = row.Title;
        cmd.Parameters.Add(new SQLiteParameter("@Url"));
        cmd.Parameters["@Url"].Value = row.Url;

        cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
        cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

        Object val = cmd.ExecuteScalar();
        if (val != null)
        {
          webSiteId = Convert.ToInt32(val);
          row.WebSiteId = webSiteId;
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }

      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }

      return webSiteId;
    }

    /// <summary>
    /// Inserts the site and takes the id from scope_identity(), cast to int in SQL so the direct
    /// (int) cast of the scalar holds.
    /// </summary>
    private int WebSiteAddSqlServer(DataStore.WebSiteRow row)
    {
      SqlConnection conn = null;

      try
      {
        int webSiteId = 0;

        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd =
       new SqlCommand(
       "Insert into WebSite(WebSiteFolderId, Title, " +
       "Url, _RlmUserName, _RlmDateTime) " +
       "Values (@WebSiteFolderId, @Title, " +
       "@Url, @RlmUserName, @RlmDateTime);" +
       " Select cast(scope_identity() AS int);", conn);

        SqlServerParameterAdd(cmd, "@WebSiteFolderId", SqlDbType.Int, row.WebSiteFolderId);
        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        SqlServerParameterAdd(cmd, "@Url", SqlDbType.NVarChar, row.Url);
        SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
        SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

        // The new id is written into the caller's row before it is returned.
        webSiteId = (int)cmd.ExecuteScalar();
        row.WebSiteId = webSiteId;

        return webSiteId;
      }
      catch (SqlException ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    /// <summary>
    /// Unlike the folder version, the row's WebSiteId is not reset before copying, so the service
    /// receives whatever id the row holds.
    /// </summary>
    private int WebSiteAddRemote(DataStore.WebSiteRow row)
    {
      /* 
       * Create an empty table with only one row \ we don't want attempt to copy
       * all the data. 
       * */
      try
      {
        var dt = _dataStore.WebSite.Clone() as DataStore.WebSiteDataTable;
        var newRow = dt.NewWebSiteRow();
        newRow.ItemArray = row.ItemArray;
        dt.Rows.Add(newRow);

        var ds = new DataSet();
        ds.Tables.Add(dt);

        row.WebSiteId = _clientWebService.WebSiteAdd(ds);
      }
      catch (Exception)
      {
        // Any failure in the remote add is reported as DuplicateTitleException.
        throw new DuplicateTitleException();
      }
      return row.WebSiteId;
    }       

    public void WebSiteUpdate(DataStore.WebSiteRow row)
    {

      // Activity is recorded after the update on any backend, including when no case matched.
      switch (DatabaseType)
      {
        case DatabaseType.SqLite:
            WebSiteUpdateSqlite(row);
            break;
        case DatabaseType.SqlServer:
            WebSiteUpdateSqlServer(row);
            break;
        case DatabaseType.Remote:
            WebSiteUpdateRemote(row);
            break;
      }

        LastActivityUpdateWebSite();
    }

    /// <summary>
    /// Updates every editable column of the site by its id. There is no duplicate check, and the
    /// timestamp comes from SQLite's local clock.
    /// </summary>
    private void WebSiteUpdateSqlite(DataStore.WebSiteRow row)
    {
      SQLiteConnection conn = null;
      SQLiteCommand cmd = null;

      try
      {

        conn = SqliteConnectionOpen();

        cmd = SqliteCommandCreate(conn);

        cmd.CommandText = "Update WebSite Set WebSiteFolderId=@WebSiteFolderId, Title=@Title, Url=@Url, _RlmUserName=@RlmUserName, "
                                  + "_RlmDateTime= DATETIME('now', 'localtime') Where WebSiteId=@WebSiteId";

        cmd.Parameters.Add(new SQLiteParameter("@WebSiteFolderId"));
        // A null folder id is bound as DBNull, so the column is cleared instead of the typed
        // accessor throwing.
        cmd.Parameters["@WebSiteFolderId"].Value = row.IsWebSiteFolderIdNull() ? DBNull.Value : (object)row.WebSiteFolderId;

        cmd.Parameters.Add(new SQLiteParameter("@Title"));
        cmd.Parameters["@Title"].Value = row.Title;
        cmd.Parameters.Add(new SQLiteParameter("@Url"));
        cmd.Parameters["@Url"].Value = row.Url;

        cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
        cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;
        cmd.Parameters.Add(new SQLiteParameter("@WebSiteId"));
        cmd.Parameters["@WebSiteId"].Value = row.WebSiteId;

        cmd.ExecuteNonQuery();

      }
      finally
      {
        SqliteCommandDispose(cmd);
        SqliteConnectionClose(conn);
      }
    }

    /// <summary>
    /// Updates the site by id with the row's own timestamp. An id that matches no row changes
    /// nothing.
    /// </summary>
    private void WebSiteUpdateSqlServer(DataStore.WebSiteRow row)
    {
      SqlConnection conn = null;

      try
      {
        conn = SqlServerConnectionOpen(ConnectionString);

        SqlCommand cmd =
         new SqlCommand("Update WebSite Set WebSiteFolderId=@WebSiteFolderId, Title=@Title, Url=@Url, _RlmUserName=@RlmUserName, "
         + "_RlmDateTime= @RlmDateTime Where WebSiteId=@WebSiteId", conn);

        // A missing folder id is bound as DBNull, as in the SQLite update.
        SqlServerParameterAdd(cmd, "@WebSiteFolderId", SqlDbType.Int,
        row.IsWebSiteFolderIdNull() ? DBNull.Value : (object)row.WebSiteFolderId);
        SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
        SqlServerParameterAdd(cmd, "@Url", SqlDbType.NVarChar, row.Url);
        SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
        SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
        SqlServerParameterAdd(cmd, "@WebSiteId", SqlDbType.Int, row.WebSiteId);

        cmd.ExecuteScalar();
      }
      catch (SqlException ex)
      {
        throw new Exception(ex.ToString());
      }
      finally
      {
          SqlServerConnectionClose(conn);
      }
    }

    /// <summary>
    /// Sends a one-row copy of the site to the service, built from a schema-only clone.
    /// </summary>
    private void WebSiteUpdateRemote(DataStore.WebSiteRow row)
    {
      /* 
     * Create an empty table with only one row \ we don't want attempt to copy
     * all the data. 
     * */
      var dt = _dataStore.WebSite.Clone() as DataStore.WebSiteDataTable;
      var newRow = dt.NewWebSiteRow();
      newRow.ItemArray = row.ItemArray;
      dt.Rows.Add(newRow);

      var ds = new DataSet();
      ds.Tables.Add(dt);

      // Unlike the folder update, failures from the service are not translated and reach the
      // caller unchanged.
      _clientWebService.WebSiteUpdate(ds);
    }

    #endregion
  }
}
