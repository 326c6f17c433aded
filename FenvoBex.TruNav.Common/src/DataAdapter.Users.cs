/*
 * Saves changes to users: profile edits, active status, credentials, password resets and deletion.
 * Each public entry point switches on DatabaseType and hands off to a private method for one
 * backend: SQLite through inline SQL, SQL Server through stored procedures, or a remote web
 * service that receives a DataSet. A full profile update deletes the user's group memberships,
 * right directories and permissions, then inserts them again from the DataSet's UserGroupMember,
 * UserRightDirectory and UserRightPermission tables. Permission rows are tied to their directory
 * rows by UserRightDirectoryId. UserUpdateStatus, UserReset and UserDelete call
 * LastActivityUpdateUser after dispatching, and every SQLite and SQL Server method here opens its
 * own connection and closes it in a finally block.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Xml.Serialization;
using FenvoBex.TruNav.Common;

namespace FenvoBex.TruNav.Common
{
  public partial class DataAdapter
  {
    /// <summary>
    /// Applies a full user edit to SQLite. It updates the user row, deletes the user's permissions,
    /// directories and group memberships, sets the audit name, and then inserts memberships,
    /// directories and permissions again from the DataSet. All statements run one after another on
    /// a single reused command and connection.
    /// </summary>
    private void UserUpdateSqlite(DataSet dataSet)
    {
      SQLiteConnection cn = null;
      SQLiteCommand cmd = null;

      try
      {
        // An empty User table returns before any connection is opened. The finally block still
        // runs, passing the null cmd and cn to the dispose and close helpers.
        if (dataSet.Tables["User"].Rows.Count == 0)
        {
          return;
        }

        // Only the first User row is read, and any further rows are ignored. Its UserId keys every
        // delete below.
        DataRow userRow = dataSet.Tables["User"].Rows[0];

        cn = this.SqliteConnectionOpen();
        cmd = this.SqliteCommandCreate(cn);

        // SystemAccount and FailedLoginCount are forced to 0 and the audit name to 'Admin', with a
        // local-time stamp. The separate audit UPDATE further down then overwrites 'Admin' with
        // the DataSet's _RlmUserName.
        cmd.CommandText = @"UPDATE User
            SET
              UserName = @UserName,
              AccountStatusCode = @AccountStatus,
              FirstName = @FirstName,
              LastName = @LastName,
              Email = @Email,
              Phone = @Phone,
              PhoneExt = @PhoneExt,
              ConnectionPriority = @ConnectionPriority,
              Comments = @Comments,
              SystemAccount = 0,
              FailedLoginCount =0,
              _RlmUserName = 'Admin',
              _RlmDateTime = DATETIME('now', 'localtime')
              WHERE UserId = @UserId";

        cmd.Parameters.Add(new SQLiteParameter("@UserName"));
        cmd.Parameters["@UserName"].Value = userRow["UserName"];

        cmd.Parameters.Add(new SQLiteParameter("@AccountStatus"));
        cmd.Parameters["@AccountStatus"].Value = userRow["AccountStatusCode"];

        cmd.Parameters.Add(new SQLiteParameter("@FirstName"));
        cmd.Parameters["@FirstName"].Value = userRow["FirstName"];

        cmd.Parameters.Add(new SQLiteParameter("@LastName"));
        cmd.Parameters["@LastName"].Value = userRow["LastName"];

        cmd.Parameters.Add(new SQLiteParameter("@Email"));
        cmd.Parameters["@Email"].Value = userRow["Email"];

        cmd.Parameters.Add(new SQLiteParameter("@Phone"));
        cmd.Parameters["@Phone"].Value = userRow["Phone"];

        cmd.Parameters.Add(new SQLiteParameter("@PhoneExt"));
        cmd.Parameters["@PhoneExt"].Value = userRow["PhoneExt"];

        cmd.Parameters.Add(new SQLiteParameter("@ConnectionPriority"));
        // A null column is sent as DBNull.Value. The (object) cast lets both branches of the
        // conditional share a type.
        cmd.Parameters["@ConnectionPriority"].Value = userRow.IsNull("ConnectionPriority") ? (object)DBNull.Value : userRow["ConnectionPriority"];

        cmd.Parameters.Add(new SQLiteParameter("@Comments"));
        cmd.Parameters["@Comments"].Value = userRow.IsNull("Comments") ? (object)DBNull.Value : userRow["Comments"];

        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow["UserId"];

        cmd.ExecuteNonQuery();

        // Permissions are deleted before directories because this subquery finds them through the
        // user's UserRightDirectory rows. If the directories went first, the subquery would match
        // nothing and these permission rows would stay behind.
        cmd.CommandText = @"DELETE from UserRightPermission WHERE UserRightDirectoryID IN (SELECT UserRightDirectoryID FROM UserRightDirectory WHERE UserID = @UserId)";
        // The command is reused for every statement, so its parameters are cleared before each new
        // text. Otherwise the previous statement's parameters would stay bound.
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow["UserId"];
        cmd.ExecuteNonQuery();

        cmd.CommandText = @"DELETE from UserRightDirectory WHERE UserID = @UserId";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow["UserId"];
        cmd.ExecuteNonQuery();

        cmd.CommandText = @"DELETE from UserGroupMember WHERE UserID = @UserId";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow["UserId"];
        cmd.ExecuteNonQuery();

        // Writes the caller's audit name from the User row, replacing the 'Admin' value set by the
        // first UPDATE.
        cmd.CommandText = @"UPDATE User SET _RlmUserName = @RlmUserName WHERE UserId = @UserID";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@UserID"));
        cmd.Parameters["@UserID"].Value = userRow["UserId"];
        cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
        cmd.Parameters["@RlmUserName"].Value = userRow["_RlmUserName"];
        cmd.ExecuteNonQuery();

        // Every row in UserGroupMember is inserted using its own UserId, not userRow's. Nothing
        // filters the table to this user.
        foreach (DataRow iRow in dataSet.Tables["UserGroupMember"].Rows)
        {
          cmd.CommandText = @"INSERT INTO  UserGroupMember(UserGroupId,UserId ,_RlmUserName,_Active,_RlmDateTime) VALUES (@GroupId,@UserId,@RlmUserName,@Active,DATETIME('now', 'localtime'))";
          cmd.Parameters.Clear();
          cmd.Parameters.Add(new SQLiteParameter("@GroupId"));
          cmd.Parameters["@GroupId"].Value = iRow["UserGroupId"];

          cmd.Parameters.Add(new SQLiteParameter("@UserId"));
          cmd.Parameters["@UserId"].Value = iRow["UserId"];

          cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
          cmd.Parameters["@RlmUserName"].Value = iRow["_RlmUserName"];

          cmd.Parameters.Add(new SQLiteParameter("@Active"));
          cmd.Parameters["@Active"].Value = iRow["_Active"];

          cmd.ExecuteNonQuery();
        }



        // Each directory row is inserted, its new rowid is read back, and then its permissions are
        // inserted under that new id.
        foreach (DataRow rightRow in dataSet.Tables["UserRightDirectory"].Rows)
        {
          cmd.CommandText = @"INSERT INTO UserRightDirectory(UserId,DirectoryNodeTypeCode,DirectoryNodeId ,_RlmUserName,_Active,_RlmDateTime) VALUES (@UserId,@DirectoryNodeType,@DirectoryNodeId,@RlmUserName,@Active,DATETIME('now', 'localtime'))";
          cmd.Parameters.Clear();
          cmd.Parameters.Add(new SQLiteParameter("@UserId"));
          cmd.Parameters["@UserId"].Value = userRow["UserId"];

          cmd.Parameters.Add(new SQLiteParameter("@DirectoryNodeType"));
          cmd.Parameters["@DirectoryNodeType"].Value = rightRow["DirectoryNodeTypeCode"];

          cmd.Parameters.Add(new SQLiteParameter("@DirectoryNodeId"));
          cmd.Parameters["@DirectoryNodeId"].Value = rightRow["DirectoryNodeId"];

          cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
          cmd.Parameters["@RlmUserName"].Value = rightRow["_RlmUserName"];

          cmd.Parameters.Add(new SQLiteParameter("@Active"));
          cmd.Parameters["@Active"].Value = rightRow["_Active"];

          // The directory INSERT is run through SqliteDataSetFill, with "Table" mapped to the data
          // store's UserRightDirectory table name, rather than through ExecuteNonQuery.
          string[] tableMappings = { "Table", _dataStore.UserRightDirectory.TableName };
          this.SqliteDataSetFill(cmd, tableMappings);

          // identity stays -1 when the scalar comes back null. In that case permission rows are
          // still inserted with -1.
          int identity = -1;
          // last_insert_rowid() returns the rowid of the latest insert on this connection. Because
          // nothing else runs in between, that is the directory row just added. The directory
          // parameters are still attached but this query does not use them.
          cmd.CommandText = @"SELECT last_insert_rowid() AS [UserRightDirectoryId]";
          object result = cmd.ExecuteScalar();
          if (result != null)
          {
            identity = Convert.ToInt32(result);
          }

          // Permission rows are matched by the DataSet's own UserRightDirectoryId and stored under
          // the new database id. For example, if the directory row carries 7 in memory and SQLite
          // assigns 42, every permission row with id 7 is inserted with 42.
          DataRow[] rightPermissionRows = dataSet.Tables["UserRightPermission"].Select("UserRightDirectoryId=" + rightRow["UserRightDirectoryId"].ToString());
          foreach (DataRow permissionRow in rightPermissionRows)
          {
            cmd.CommandText = @"INSERT INTO  UserRightPermission(UserRightDirectoryId,PermissionCode ,Allowed,_RlmUserName,_Active,_RlmDateTime) VALUES (@UserRightDirectoryId,@PermissionCode,@Allowed,@RlmUserName,@Active,DATETIME('now', 'localtime'))";
            cmd.Parameters.Clear();
            cmd.Parameters.Add(new SQLiteParameter("@UserRightDirectoryId"));
            cmd.Parameters["@UserRightDirectoryId"].Value = identity;

            cmd.Parameters.Add(new SQLiteParameter("@PermissionCode"));
            cmd.Parameters["@PermissionCode"].Value = permissionRow["PermissionCode"];

            cmd.Parameters.Add(new SQLiteParameter("@Allowed"));
            cmd.Parameters["@Allowed"].Value = permissionRow["Allowed"];

            cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
            cmd.Parameters["@RlmUserName"].Value = permissionRow["_RlmUserName"];

            cmd.Parameters.Add(new SQLiteParameter("@Active"));
            cmd.Parameters["@Active"].Value = permissionRow["_Active"];
            cmd.ExecuteNonQuery();
          }
        }
      }
      finally
      {
        // Runs on success, early return or exception. The command is disposed before its
        // connection is closed.
        this.SqliteCommandDispose(cmd);
        this.SqliteConnectionClose(cn);
      }
    }

    /// <summary>
    /// Does the same work as the SQLite update through stored procedures on one SqlConnection. A
    /// new command is created for each procedure call instead of reusing one.
    /// </summary>
    private void UserUpdateSqlServer(DataSet dataSet)
    {
      SqlConnection cn = null;

      try
      {
        // An empty User table returns before connecting. The finally block then closes a null
        // connection.
        if (dataSet.Tables["User"].Rows.Count == 0)
        {
          return;
        }

        DataRow userRow = dataSet.Tables["User"].Rows[0];

        cn = this.SqlServerConnectionOpen(ConnectionString);

        // The profile update procedure receives the same fields as the SQLite UPDATE. Comments
        // goes through the nullable helper, and ConnectionPriority is turned into DBNull when
        // null.
        SqlCommand cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_UpdateUser");
        this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userRow["UserId"]);
        this.SqlServerParameterAdd(cmd, "@UserName", SqlDbType.VarChar, userRow["UserName"]);
        this.SqlServerParameterAdd(cmd, "@AccountStatus", SqlDbType.VarChar, userRow["AccountStatusCode"]);
        this.SqlServerParameterAdd(cmd, "@FirstName", SqlDbType.NVarChar, userRow["FirstName"]);
        this.SqlServerParameterAdd(cmd, "@LastName", SqlDbType.NVarChar, userRow["LastName"]);
        this.SqlServerParameterAdd(cmd, "@Email", SqlDbType.VarChar, userRow["Email"]);
        this.SqlServerParameterAdd(cmd, "@Phone", SqlDbType.VarChar, userRow["Phone"]);
        this.SqlServerParameterAddNullable(cmd, "@Comments", SqlDbType.NVarChar, userRow.IsNull("Comments") ? Convert.DBNull : userRow["Comments"]);
        this.SqlServerParameterAdd(cmd, "@PhoneExt", SqlDbType.VarChar, userRow["PhoneExt"]);
        this.SqlServerParameterAdd(cmd, "@ConnectionPriority", SqlDbType.Int, userRow.IsNull("ConnectionPriority") ? DBNull.Value : userRow["ConnectionPriority"]);
        // An Int InputOutput parameter of size 4, seeded with -1. This method does not read its
        // value after execution.
        this.SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);
        cmd.ExecuteNonQuery();

        // Runs after the profile update and before any inserts, so the group, directory and
        // permission rows added below come after it. It takes the User row's audit name.
        cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_DeleteUserProperties");
        this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, ParameterDirection.Input, userRow["UserId"]);
        this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, ParameterDirection.Input, userRow["_RlmUserName"]);
        cmd.ExecuteNonQuery();

        // As in the SQLite version, every UserGroupMember row is sent with its own UserId. The
        // GroupMemberId InputOutput parameter is seeded with -1.
        foreach (DataRow iRow in dataSet.Tables["UserGroupMember"].Rows)
        {
          cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_AddUserGroupMember");
          this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, 50, iRow["UserId"]);
          this.SqlServerParameterAdd(cmd, "@GroupId", SqlDbType.Int, iRow["UserGroupId"]);
          this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, iRow["_RlmUserName"]);
          this.SqlServerParameterAdd(cmd, "@Active", SqlDbType.TinyInt, iRow["_Active"]);
          this.SqlServerParameterAdd(cmd, "@GroupMemberId", SqlDbType.Int, ParameterDirection.InputOutput, -1);
          cmd.ExecuteNonQuery();
        }

        // Each directory is added through a procedure that returns the new id in the InputOutput
        // parameter @UserRightDirectoryId.
        foreach (DataRow rightRow in dataSet.Tables["UserRightDirectory"].Rows)
        {
          cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_AddUserRightDirectory");
          this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, 50, userRow["UserId"]);
          this.SqlServerParameterAdd(cmd, "@DirectoryNodeType", SqlDbType.VarChar, rightRow["DirectoryNodeTypeCode"]);
          this.SqlServerParameterAdd(cmd, "@DirectoryNodeId", SqlDbType.Int, rightRow["DirectoryNodeId"]);
          this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, rightRow["_RlmUserName"]);
          this.SqlServerParameterAdd(cmd, "@Active", SqlDbType.TinyInt, rightRow["_Active"]);
          this.SqlServerParameterAdd(cmd, "@UserRightDirectoryId", SqlDbType.Int, ParameterDirection.InputOutput, -1);
          cmd.ExecuteNonQuery();

          // Reads the id that the procedure wrote back. The permissions for this directory are
          // inserted only if that id is above zero, so the seeded -1 or 0 skips them.
          int identity = (int)cmd.Parameters["@UserRightDirectoryId"].Value;
          if (identity > 0)
          {
            // Uses the same in-memory link as the SQLite path: permission rows carrying the
            // DataSet's directory id are sent with the id just returned by the server.
            DataRow[] rightPermissionRows = dataSet.Tables["UserRightPermission"].Select("UserRightDirectoryId=" + rightRow["UserRightDirectoryId"].ToString());
            foreach (DataRow permissionRow in rightPermissionRows)
            {
              cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_AddUserRightPermission");
              this.SqlServerParameterAdd(cmd, "@UserRightDirectoryId", SqlDbType.Int, 50, identity);
              this.SqlServerParameterAdd(cmd, "@PermissionCode", SqlDbType.VarChar, permissionRow["PermissionCode"]);
              this.SqlServerParameterAdd(cmd, "@Allowed", SqlDbType.Int, permissionRow["Allowed"]);
              this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, permissionRow["_RlmUserName"]);
              this.SqlServerParameterAdd(cmd, "@Active", SqlDbType.TinyInt, permissionRow["_Active"]);
              this.SqlServerParameterAdd(cmd, "@UserRightPermissionId", SqlDbType.Int, ParameterDirection.Input, identity);
              cmd.ExecuteNonQuery();
            }
          }
        }
      }
      finally
      {
        // Closes the connection even when a procedure call throws.
        this.SqlServerConnectionClose(cn);
      }
    }

    /// <summary>
    /// Sends the whole DataSet to the web service unchanged, with no local database work.
    /// </summary>
    private void UserUpdateRemote(DataSet dataSet)
    {
      _clientWebService.UserUpdate(dataSet);
    }

    /// <summary>
    /// Routes a status change to the backend chosen by DatabaseType. A value that matches no case
    /// does nothing to the store, but LastActivityUpdateUser still runs.
    /// </summary>
    public void UserUpdateStatus(DataStore.UserRow row)
    {
      switch (this.DatabaseType)
      {
        case DatabaseType.SqLite:
          this.UserUpdateStatusSqlite(row);
          break;
        case DatabaseType.SqlServer:
          this.UserUpdateStatusSqlServer(row);
          break;
        case DatabaseType.Remote:
          this.UserUpdateStatusRemote(row);
          break;
      }

      LastActivityUpdateUser();
    }

    private void UserUpdateStatusSqlite(DataStore.UserRow row)
    {
      SQLiteConnection cn = null;
      SQLiteCommand cmd = null;

      try
      {
        cn = this.SqliteConnectionOpen();
        cmd = this.SqliteCommandCreate(cn);

        // The same _Active value is cascaded from permissions to directories to the user row.
        // Permissions are found through the subquery on the user's directories.
        cmd.CommandText = @"UPDATE UserRightPermission SET _Active = @ActiveStatus WHERE UserRightDirectoryId IN (SELECT UserRightDirectoryId FROM UserRightDirectory WHERE UserId = @UserId)";
        cmd.Parameters.Add(new SQLiteParameter("@ActiveStatus"));
        cmd.Parameters["@ActiveStatus"].Value = row._Active;
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = row.UserId;
        cmd.ExecuteNonQuery();

        cmd.CommandText = @"UPDATE UserRightDirectory SET _Active = @ActiveStatus WHERE UserId = @UserId";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@ActiveStatus"));
        cmd.Parameters["@ActiveStatus"].Value = row._Active;
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = row.UserId;
        cmd.ExecuteNonQuery();

        // The user row also gets IsForceLoggedOut. No audit name is written here, whereas the SQL
        // Server procedure is passed _RlmUserName.
        cmd.CommandText = @"UPDATE User SET _Active = @ActiveStatus, IsForceLoggedOut = @IsForceLoggedOut  WHERE UserID = @UserId";
        cmd.Parameters.Clear();
        cmd.Parameters.Add(new SQLiteParameter("@ActiveStatus"));
        cmd.Parameters["@ActiveStatus"].Value = row._Active;
        cmd.Parameters.Add(new SQLiteParameter("@IsForceLoggedOut"));
        cmd.Parameters["@IsForceLoggedOut"].Value = row.IsForceLoggedOut;
        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = row.UserId;
        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqliteCommandDispose(cmd);
        this.SqliteConnectionClose(cn);
      }
    }

    private void UserUpdateStatusSqlServer(DataStore.UserRow row)
    {
      SqlConnection cn = null;

      try
      {
        cn = this.SqlServerConnectionOpen(ConnectionString);

        // One procedure takes the user id, the active flag, the audit name and IsForceLoggedOut.
        // The two flags are sent as TinyInt.
        SqlCommand cmd = SqlServerCommandCreate(cn, "SN2_SP_User_SetUserStatus");
        this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, row.UserId);
        this.SqlServerParameterAdd(cmd, "@ActiveStatus", SqlDbType.TinyInt, row._Active);
        this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
        this.SqlServerParameterAdd(cmd, "@IsForceLoggedOut", SqlDbType.TinyInt, row.IsForceLoggedOut);
        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqlServerConnectionClose(cn);
      }
    }

    private void UserUpdateStatusRemote(DataStore.UserRow row)
    {
      // Clone copies the User table's schema without its rows, so the table sent holds just this
      // one row.
      DataStore.UserDataTable dataTable = this._dataStore.User.Clone() as DataStore.UserDataTable;

      DataStore.UserRow newRow = dataTable.NewUserRow();
      // The values are copied through ItemArray into a row created by the cloned table. A DataRow
      // already owned by the data store's User table cannot be added to a different table.
      newRow.ItemArray = row.ItemArray;

      dataTable.Rows.Add(newRow);

      // The single-row table is wrapped in a new DataSet, which is the form the web service call
      // takes.
      DataSet dataSet = new DataSet();
      dataSet.Tables.Add(dataTable);

      this._clientWebService.UserUpdateStatus(dataSet);
    }

    /// <summary>
    /// Routes credential changes to the selected backend. Unlike status, reset and delete, this
    /// method does not call LastActivityUpdateUser afterwards.
    /// </summary>
    public void UserUpdateAuthentication(DataStore.UserRow userRow)
    {
      switch (this.DatabaseType)
      {
        case DatabaseType.SqLite:
          this.UserUpdateAuthenticationSqlite(userRow);
          break;
        case DatabaseType.SqlServer:
          this.UserUpdateAuthenticationSqlServer(userRow);
          break;
        case DatabaseType.Remote:
          this.UserUpdateAuthenticationRemote(userRow);
          break;
        default:
          break;
      }
    }

    private void UserUpdateAuthenticationSqlite(DataStore.UserRow userRow)
    {
      SQLiteConnection cn = null;
      SQLiteCommand cmd = null;

      try
      {
        cn = this.SqliteConnectionOpen();
        // The command comes from cn.CreateCommand, not from SqliteCommandCreate, but it is still
        // disposed through SqliteCommandDispose.
        cmd = cn.CreateCommand();

        // The SystemAccount = 0 filter means system accounts are never changed here. Temporary
        // flags and failed logins are cleared, the status is set to 'Active', and 'Admin' is
        // written as the audit name.
        cmd.CommandText = @"UPDATE User SET
							UserName	= @UserName,
							ChallengeQuestionId = @ChallengeQuestionId,
							ChallengeAnswer = @ChallengeAnswer,
							PasswordHash = @PasswordHash,
							IsTempUserName = 0,
							IsTempPassword = 0,
							FailedLoginCount	= 0,
							ExpiryDate	= @ExpirtDate,
							PreviousPasswordHash = @PreviousPasswordHash,
							AccountStatusCode = 'Active',
							_RlmUserName	= 'Admin',
							_RlmDateTime = DATETIME('now', 'localtime')
							WHERE UserId = @UserId AND SystemAccount = 0";

        cmd.Parameters.Add(new SQLiteParameter("@UserName"));
        cmd.Parameters["@UserName"].Value = userRow.UserName;

        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow.UserId;

        cmd.Parameters.Add(new SQLiteParameter("@ChallengeQuestionId"));
        cmd.Parameters["@ChallengeQuestionId"].Value = userRow.ChallengeQuestionId;

        cmd.Parameters.Add(new SQLiteParameter("@ChallengeAnswer"));
        cmd.Parameters["@ChallengeAnswer"].Value = userRow.ChallengeAnswer;

        cmd.Parameters.Add(new SQLiteParameter("@PasswordHash"));
        cmd.Parameters["@PasswordHash"].Value = userRow.PasswordHash;

        cmd.Parameters.Add(new SQLiteParameter("@ExpirtDate"));
        // PasswordExpirationDays of 0 stores a NULL expiry. Any other value counts from local now;
        // for example, 90 gives a date 90 days ahead.
        if (0 == userRow.PasswordExpirationDays)
        {
          cmd.Parameters["@ExpirtDate"].Value = Convert.DBNull;
        }
        else
        {
          cmd.Parameters["@ExpirtDate"].Value = DateTime.Now.AddDays(userRow.PasswordExpirationDays);
        }

        cmd.Parameters.Add(new SQLiteParameter("@PreviousPasswordHash"));
        cmd.Parameters["@PreviousPasswordHash"].Value = userRow.PreviousPasswordHash;

        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqliteCommandDispose(cmd);
        this.SqliteConnectionClose(cn);
      }
    }

    private void UserUpdateAuthenticationSqlServer(DataStore.UserRow userRow)
    {
      SqlConnection cn = null;

      try
      {
        cn = this.SqlServerConnectionOpen(this.ConnectionString);

        SqlCommand cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_UpdateUserAuthentication");
        this.SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userRow.UserId);
        this.SqlServerParameterAdd(cmd, "@UserName", SqlDbType.VarChar, userRow.UserName);
        this.SqlServerParameterAdd(cmd, "@ChallengeQuestionID", SqlDbType.Int, userRow.ChallengeQuestionId);
        this.SqlServerParameterAdd(cmd, "@ChallengeAnswer", SqlDbType.VarChar, userRow.ChallengeAnswer);
        // SQL Server receives the day count, not a date, and 0 is sent as DBNull. Because the type
        // is TinyInt, the value must fit 0 to 255.
        this.SqlServerParameterAdd(cmd, "@PasswordExpirationDays", SqlDbType.TinyInt, userRow.PasswordExpirationDays == 0 ? Convert.DBNull : (object)userRow.PasswordExpirationDays);
        this.SqlServerParameterAdd(cmd, "@PasswordHash", SqlDbType.VarChar, userRow.PasswordHash);
        this.SqlServerParameterAdd(cmd, "@PreviousPasswordHash", SqlDbType.VarChar, userRow.PreviousPasswordHash);
        // The ReturnValue InputOutput parameter, seeded with -1, is not read after execution.
        this.SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, -1);

        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqlServerConnectionClose(cn);
      }
    }

    private void UserUpdateAuthenticationRemote(DataStore.UserRow userRow)
    {
      // Builds a one-row copy of the user in a cloned User table, as the remote status path does,
      // and sends it to the authentication call.
      DataStore.UserDataTable dataTable = this._dataStore.User.Clone() as DataStore.UserDataTable;

      DataStore.UserRow newRow = dataTable.NewUserRow();
      newRow.ItemArray = userRow.ItemArray;

      dataTable.Rows.Add(newRow);

      DataSet dataSet = new DataSet();
      dataSet.Tables.Add(dataTable);

      this._clientWebService.UserUpdateAuthentication(dataSet);
    }

    /// <summary>
    /// Routes a password reset to the selected backend, then records last activity whatever the
    /// backend.
    /// </summary>
    public void UserReset(DataStore.UserRow userRow)
    {
      switch (this.DatabaseType)
      {
        case DatabaseType.SqLite:
          this.UserResetSqlite(userRow);
          break;
        case DatabaseType.SqlServer:
          this.UserResetSqlServer(userRow);
          break;
        case DatabaseType.Remote:
          this.UserResetRemote(userRow);
          break;
      }

      LastActivityUpdateUser();
    }

    private void UserResetSqlite(DataStore.UserRow userRow)
    {
      SQLiteConnection cn = null;
      SQLiteCommand cmd = null;

      try
      {
        cn = this.SqliteConnectionOpen();
        cmd = cn.CreateCommand();

        // Sets a temporary password and IsTempPassword = 1, clears failed logins and sets the
        // status to 'Active'. System accounts are excluded by the SystemAccount = 0 filter.
        cmd.CommandText = @"UPDATE User SET
							AccountStatusCode = 'Active',
							FailedLoginCount= 0,
							ExpiryDate = @ExpiryDate,
							PasswordHash = @TempPasswordHash,
							PreviousPasswordHash = @PreviousPasswordHash,
							ChallengeQuestionID = @ChallengeQuestionID,
							ChallengeAnswer = @ChallengeAnswer,
							IsTempPassword = 1
							WHERE UserId = @UserId AND SystemAccount = 0";

        cmd.Parameters.Add(new SQLiteParameter("@ExpiryDate"));
        // Uses the same expiry rule as the authentication update: 0 days gives a NULL ExpiryDate,
        // otherwise local now plus the given days.
        if (0 == userRow.PasswordExpirationDays)
        {
          cmd.Parameters["@ExpiryDate"].Value = Convert.DBNull;
        }
        else
        {
          cmd.Parameters["@ExpiryDate"].Value = DateTime.Now.AddDays(userRow.PasswordExpirationDays);
        }

        cmd.Parameters.Add(new SQLiteParameter("@TempPasswordHash"));
        // The row's PasswordHash is stored as the temporary password hash.
        cmd.Parameters["@TempPasswordHash"].Value = userRow.PasswordHash;

        cmd.Parameters.Add(new SQLiteParameter("@PreviousPasswordHash"));
        cmd.Parameters["@PreviousPasswordHash"].Value = userRow.PreviousPasswordHash;

        cmd.Parameters.Add(new SQLiteParameter("@ChallengeQuestionID"));
        // The challenge question and answer are both set to NULL.
        cmd.Parameters["@ChallengeQuestionID"].Value = Convert.DBNull;

        cmd.Parameters.Add(new SQLiteParameter("@ChallengeAnswer"));
        cmd.Parameters["@ChallengeAnswer"].Value = Convert.DBNull;

        cmd.Parameters.Add(new SQLiteParameter("@UserId"));
        cmd.Parameters["@UserId"].Value = userRow.UserId;

        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqliteCommandDispose(cmd);
        this.SqliteConnectionClose(cn);
      }
    }

    private void UserResetSqlServer(DataStore.UserRow userRow)
    {
      SqlConnection cn = null;

      try
      {
        cn = this.SqlServerConnectionOpen(this.ConnectionString);

        SqlCommand cmd = this.SqlServerCommandCreate(cn, "SN2_SP_User_ResetUser");
        this.SqlServerParameterAdd(cmd, "@UserID", SqlDbType.Int, userRow.UserId);
        this.SqlServerParameterAdd(cmd, "@TempPasswordHash", SqlDbType.VarChar, userRow.PasswordHash);
        this.SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, userRow._RlmUserName);
        // Unlike the SQL Server authentication update, the day count is passed as is, so 0 is sent
        // as 0 and not as DBNull.
        this.SqlServerParameterAdd(cmd, "@PasswordExpirationDays", SqlDbType.TinyInt, userRow.PasswordExpirationDays);
        this.SqlServerParameterAdd(cmd, "@PreviousPasswordHash", SqlDbType.VarChar, userRow.PreviousPasswordHash);

        cmd.ExecuteNonQuery();
      }
      finally
      {
        this.SqlServerConnectionClose(cn);
      }
    }

    private void UserResetRemote(DataStore.UserRow userRow)
    {
      DataStore.UserDataTable dataTable = this._dataStore.User.Clone() as DataStore.UserDataTable;

      DataStore.UserRow newRow = dataTable.NewUserRow();
      newRow.ItemArray = userRow.ItemArray;

      dataTable.Rows.Add(newRow);

      DataSet dataSet = new DataSet();
      dataSet.Tables.Add(dataTable);

      this._clientWebService.UserReset(dataSet);
    }

    /// <summary>
    /// Routes deletion by user id to the selected backend, then calls LastActivityUpdateUser.
    /// </summary>
    public void UserDelete(int userId)
    {
      switch (this.DatabaseType)
      {
        case DatabaseType.SqLite:
          this.UserDeleteSqlite(userId);
          break;
        case DatabaseType.SqlServer:
          this.UserDeleteSqlServer(userId);
          break;
        case DatabaseType.Remote:
          this.DeleteUserRemote(userId);
          break;
      }

      LastActivityUpdateUser();
    }

    /// <summary>
    /// Sends only the id. The web service carries out the deletion remotely.
    /// </summary>
    private void DeleteUserRemote(int userId)
    {
      this._clientWebService.UserDelete(userId);
    }
  }
}
