/*
 * Reads and writes per-user custom views and per-device diagnostic snapshots, and backs up,
 * restores and describes the underlying database. Each public method switches on DatabaseType and
 * hands off to a SQLite, SQL Server or Remote (web service) variant of the same operation. The
 * SQLite and SQL Server variants each open their own connection and close it in a finally block,
 * so no connection outlives a call. Every custom view add, update or delete then calls
 * LastActivityUpdateCustomView, and a diagnostic add calls LastActivityUpdateDiagnostic.
 * Diagnostic results are also merged into the shared _dataStore.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Data.Common;
using System.Data.SQLite;
using System.Text;

#endregion


namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// This class provides access to the Comms Coordinator
    /// database.  It contains methods for retrieving and
    /// modifying the Comms Coordinator database tables.  This
    /// class also hides the details of the underlying database and
    /// any direct access to the Data Store and its tables.
    /// </summary>
    public partial class DataAdapter
    {
        #region Private, Readonly Variables
        #endregion
        #region Custom View Methods

        /// <summary>
        /// Retrieve the Custom Views for the user.
        /// </summary>
        /// <param name="userId">The user whose custom views are retrieved.</param>
        /// <returns>DataSet containing the custom views.</returns>
        private DataSet CustomViewsPopulateSqlServer(int userId)
        {
            // Stays null until the stored procedure returns. If opening or querying throws, the
            // exception propagates after the finally block, so this method never returns a null
            // that came from a failure.
            DataSet dataSet = null;
            SqlConnection connection = null;

            // The finally block runs even when SqlServerConnectionOpen itself throws, so the close
            // helper can be handed a connection that is still null.
            try
            {
                // Open the connection
                connection = SqlServerConnectionOpen(ConnectionString);

                // Create the command
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_SelectCustomView");

                // Define the table mapping
                // NOTE: Key column mappings are not used on the DataSet returned from a stored procedure call.
                string[] tableMapping = { "Table", _dataStore.CustomView.TableName };

                // Setup the parameters
                SqlServerParameterAdd(command, "@UserId", SqlDbType.Int, userId);

                // Get the dataset from the command
                dataSet = SqlServerDataSetGet(command, tableMapping);
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }

            return dataSet;
        }
        /// <summary>
        /// The web service builds the custom view DataSet for this user, so no local connection is
        /// opened.
        /// </summary>
        private DataSet CustomViewsPopulateRemote(int userId)
        {
            return _clientWebService.CustomViewsPopulate(userId);
        }

        /// <summary>
        /// Returns the new CustomViewId, not a row count. It returns 0 if DatabaseType matches none
        /// of the three cases, and the SQLite branch returns -1 when the title is already taken.
        /// </summary>
        public Int32 CustomViewAdd(DataStore.CustomViewRow row)
        {
            int numRowsAffected = 0;

            // For SQL Server and Remote, a duplicate title surfaces as an exception that
            // propagates out of here, skipping the activity update below.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    numRowsAffected = CustomViewAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    numRowsAffected = CustomViewAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    numRowsAffected = CustomViewAddRemote(row);
                    break;
            }

            // Runs after whichever branch was taken, including when no case matched. It is reached
            // only if that branch did not throw.
            LastActivityUpdateCustomView();

            return numRowsAffected;
        }

        /// <summary>
        /// Add the CustomView to the table.
        /// </summary>
        /// <param name="row">Row containing a custom view.</param>
        /// <returns>Number of rows affected.</returns>
        private Int32 CustomViewAddSqlite(DataStore.CustomViewRow row)
        {
            // Stays -1 when the user already has a view with this title, or when the insert yields
            // no id. Callers get -1 rather than an exception in that case.
            Int32 numRowsAffected = -1;
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                // Title uniqueness is checked per user, so two users may each own a view with the
                // same title.
                command.CommandText = "SELECT * FROM CustomView WHERE Title = @Title AND UserId = @UserId";

                command.Parameters.Add(new SQLiteParameter("@Title"));
                ((SQLiteParameter)command.Parameters["@Title"]).Value = row.Title;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                ((SQLiteParameter)command.Parameters["@UserId"]).Value = row.UserId;

                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches. Null therefore means the title is free for this user.
                Object num = command.ExecuteScalar();

                // Only when no view with this title exists for the user is the insert attempted.
                // Otherwise row.CustomViewId is left unchanged.
                if (num == null)
                {
                    // Two statements run in one command. The INSERT marks the view active and
                    // stamps it with the local time, and the trailing SELECT returns the rowid
                    // just created, which ExecuteScalar reads as its result.
                    command.CommandText = "INSERT INTO  CustomView(UserId,Title ,ViewSettingsXml,_Active,_RlmUserName,_RlmDateTime) VALUES (@UserId,@Title,@ViewSettingsXml,'1',@RlmUserName, DATETIME('now', 'localtime'));SELECT last_insert_rowid() AS CustomViewID";
                    // The lookup parameters must be removed before new ones are added under the
                    // same names, or the Add calls below would duplicate @Title and @UserId.
                    command.Parameters.Clear();

                    command.Parameters.Add(new SQLiteParameter("@UserId"));
                    ((SQLiteParameter)command.Parameters["@UserId"]).Value = row.UserId;

                    command.Parameters.Add(new SQLiteParameter("@Title"));
                    ((SQLiteParameter)command.Parameters["@Title"]).Value = row.Title;

                    command.Parameters.Add(new SQLiteParameter("@ViewSettingsXml"));
                    ((SQLiteParameter)command.Parameters["@ViewSettingsXml"]).Value = row.ViewSettingsXml;

                    command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                    ((SQLiteParameter)command.Parameters["@RlmUserName"]).Value = row._RlmUserName;

                    // If last_insert_rowid() is 42, the value 42 is returned and also written back
                    // into row.CustomViewId, so the caller's row now carries its key.
                    object id = command.ExecuteScalar();

                    if (id != null)
                    {
                        numRowsAffected = Convert.ToInt32(id);
                        row.CustomViewId = numRowsAffected;
                    }
                }
            }
            finally
            {
                // The command is disposed before the connection is closed, whether or not the
                // lookup or insert threw.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }

            return numRowsAffected;
        }

        private Int32 CustomViewAddSqlServer(DataStore.CustomViewRow row)
        {
            SqlConnection connection = null;

            try
            {
                // Open the connection
                connection = SqlServerConnectionOpen(ConnectionString);

                // Create the command
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_AddCustomView");

                // Setup the parameters
                SqlServerParameterAdd(command, "@UserID", SqlDbType.Int, row.UserId);
                // Title is sent as Unicode and the settings as the Xml type, matching what the
                // stored procedure accepts.
                SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(command, "@ViewSettingsXml", SqlDbType.Xml, row.ViewSettingsXml);
                SqlServerParameterAdd(command, "@RlmUserName", SqlDbType.VarChar, row._RlmUserName);
                // InputOutput with an initial -1: the procedure overwrites this value with the new
                // id, and leaves -1 when the title is already used by this user.
                SqlServerParameterAdd(command, "@CustomViewID", SqlDbType.Int, 4,
                                      ParameterDirection.InputOutput, -1);

                // Execute the command
                command.ExecuteNonQuery();

                // The output value is read only after ExecuteNonQuery has completed, because that
                // is when output parameters are filled in.
                row.CustomViewId = ((Int32)command.Parameters["@CustomViewID"].Value);
                // A -1 left by the procedure is turned into an exception. The row keeps -1 as its
                // CustomViewId in that case.
                if (row.CustomViewId == -1) //Failure state
                {
                    throw new Exception("Custom title not unique");
                }

                return row.CustomViewId;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private Int32 CustomViewAddRemote(DataStore.CustomViewRow row)
        {
            try
            {
                // Clone copies only the table's schema, not its rows, giving an empty typed table
                // that can carry a single row to the web service.
                DataStore.CustomViewDataTable newViewTableTable = _dataStore.CustomView.Clone() as DataStore.CustomViewDataTable;
                DataStore.CustomViewRow newViewTableRow = newViewTableTable.NewCustomViewRow();
                // Copying ItemArray moves the values while leaving the caller's row detached from
                // the new table, since a DataRow can belong to only one table.
                newViewTableRow.ItemArray = row.ItemArray;
                newViewTableTable.Rows.Add(newViewTableRow);
                DataSet receiveDataSet = new DataSet();
                receiveDataSet.Tables.Add(newViewTableTable);
                // The service returns the id it assigned, and that id is written back into the
                // caller's row.
                row.CustomViewId = _clientWebService.CustomViewAdd(receiveDataSet);
            }
            catch (Exception)
            {
                // Any failure of the remote call, whatever its cause, reaches the caller with this
                // same message, and the original exception is not attached.
                throw new Exception("Custom title not unique");
            }
            
            return row.CustomViewId;
        }

        /// <summary>
        /// Update a custom view from the given row.
        /// </summary>
        /// <param name="row">Row containing a custom view.</param>
        public void CustomViewUpdate(DataStore.CustomViewRow row)
        {
            // Update throws nothing for an unknown DatabaseType; it simply falls through to the
            // activity update.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CustomViewUpdateSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    CustomViewUpdateSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    CustomViewUpdateRemote(row);
                    break;
            }

            LastActivityUpdateCustomView();
        }

        private void CustomViewUpdateSqlite(DataStore.CustomViewRow row)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                // Create our SQL command
                command.CommandText = "Update CustomView Set Title = @Title, ViewSettingsXML = @ViewSettingsXML, UserId = @UserId WHERE CustomViewId = @CustomViewID";

                // All four values are bound as parameters. The WHERE clause matches on
                // CustomViewId alone, so UserId can also be changed by this update.
                command.Parameters.Add(new SQLiteParameter("@Title"));
                ((SQLiteParameter)command.Parameters["@Title"]).Value = row.Title;

                command.Parameters.Add(new SQLiteParameter("@ViewSettingsXML"));
                ((SQLiteParameter)command.Parameters["@ViewSettingsXML"]).Value = row.ViewSettingsXml;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                ((SQLiteParameter)command.Parameters["@UserId"]).Value = row.UserId;

                command.Parameters.Add(new SQLiteParameter("@CustomViewID"));
                ((SQLiteParameter)command.Parameters["@CustomViewID"]).Value = row.CustomViewId;

                // An id that matches no row updates nothing and raises no error.
                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        private void CustomViewUpdateSqlServer(DataStore.CustomViewRow row)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                // Unlike the add and delete paths, this runs inline SQL as a text command rather
                // than a stored procedure.
                SqlCommand command = new SqlCommand("Update CustomView Set Title = @Title, ViewSettingsXml=@ViewSettingsXml, UserId = @UserId WHERE CustomViewId = @CustomViewID", connection);
                SqlServerParameterAdd(command, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(command, "@ViewSettingsXml", SqlDbType.Xml, row.ViewSettingsXml);
                SqlServerParameterAdd(command, "@UserId", SqlDbType.NVarChar, row.UserId);
                SqlServerParameterAdd(command, "@CustomViewID", SqlDbType.NVarChar, row.CustomViewId);
                command.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                // The SqlException is replaced by a plain Exception whose message is the full
                // ToString text, so callers can no longer catch it as SqlException.
                throw new Exception(sqlEx.ToString());
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void CustomViewUpdateRemote(DataStore.CustomViewRow row)
        {
            // Uses the same clone-and-copy packaging as CustomViewAddRemote, so only this one row
            // travels to the service.
            DataStore.CustomViewDataTable newViewTableTable = _dataStore.CustomView.Clone() as DataStore.CustomViewDataTable;
            DataStore.CustomViewRow newViewTableRow = newViewTableTable.NewCustomViewRow();
            newViewTableRow.ItemArray = row.ItemArray;
            newViewTableTable.Rows.Add(newViewTableRow);
            DataSet receiveDataSet = new DataSet();
            receiveDataSet.Tables.Add(newViewTableTable);
            _clientWebService.CustomViewUpdate(receiveDataSet);
        }

        /// <summary>
        /// Delete a custom view.
        /// </summary>
        /// <param name="customViewId">The unique ID of the Custom View to be deleted</param>
        public void CustomViewDelete(Int32 customViewId)
        {
            // Delete works only by id. Title and user are not checked here.
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    CustomViewDeleteSqlite(customViewId);
                    break;
                case DatabaseType.SqlServer:
                    CustomViewDeleteSqlServer(customViewId);
                    break;
                case DatabaseType.Remote:
                    CustomViewDeleteRemote(customViewId);
                    break;
            }

            LastActivityUpdateCustomView();
        }

        private void CustomViewDeleteSqlite(Int32 customViewId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);
                // Create our SQL command
                command.CommandText = "DELETE from CustomView WHERE CustomViewId = @CustomViewID";

                command.Parameters.Add(new SQLiteParameter("@CustomViewID"));
                ((SQLiteParameter)command.Parameters["@CustomViewID"]).Value = customViewId;

                // A missing id deletes nothing and raises no error.
                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Deletion on SQL Server goes through a stored procedure, so any related cleanup is
        /// decided server-side.
        /// </summary>
        private void CustomViewDeleteSqlServer(Int32 customViewId)
        {
            SqlConnection connection = null;

            try
            {
                // Open the connection
                connection = SqlServerConnectionOpen(ConnectionString);

                // Create the command
                SqlCommand command = SqlServerCommandCreate(connection, "SN2_SP_PurgeCustomView");

                // Setup the parameters
                SqlServerParameterAdd(command, "@CustomViewID", SqlDbType.Int, customViewId);

                // Execute the command
                command.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void CustomViewDeleteRemote(Int32 customViewId)
        {
            _clientWebService.CustomViewDelete(customViewId);
        }
        #endregion
        #region Database Methods

         /// <summary>
         /// databaseFile means different things per branch: for SQLite only its name is used to
         /// build a path in a BackUp folder, while for SQL Server it is the full target path on the
         /// server.
         /// </summary>
         public void DatabaseBackup(string databaseFile)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    DatabaseBackupSqlite(databaseFile);
                    break;
                case DatabaseType.SqlServer:
                    DatabaseBackupSqlServer(databaseFile);
                    break;
                case DatabaseType.Remote:
                    DatabaseBackupRemote(databaseFile);
                    break;
            }
        }

        private void DatabaseBackupSqlite(string databaseFile)
        {
            try
            {
                string source = this.ConnectionString;
                // For SQLite the connection string is treated as the database file path, and
                // backups go into a BackUp folder beside it.
                string directory = Path.Combine(Path.GetDirectoryName(source), "BackUp"); 

                // Example: source C:\Data\nav.db and databaseFile daily.bak give
                // C:\Data\BackUp\daily.db, because the extension comes from the source, not from
                // databaseFile.
                directory = directory + "\\" + System.IO.Path.GetFileNameWithoutExtension(databaseFile) + System.IO.Path.GetExtension(source);

                // Overwrites an existing backup of the same name. File.Copy does not create
                // folders, so BackUp must already exist; DatabaseGetSqlliteInformation creates it.
                System.IO.File.Copy(source, directory, true);
                
            }
            catch (Exception ex)
            {
                // The exception text is kept, but its type is lost.
                throw new Exception(ex.ToString());
            }
        }

         private void DatabaseBackupSqlServer(string databaseFile)
         {
             try
             {
                 using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
                 {
                     // Empties the connection pool for this connection string before opening, so
                     // the backup starts on a newly opened connection.
                     SqlConnection.ClearPool(sqlConnection);

                     sqlConnection.Open();
                     string databaseName = sqlConnection.Database;
                     // INIT overwrites existing backup sets in the target file, and SKIP bypasses
                     // the expiration and name checks. The path is resolved on the database
                     // server's own file system, not the client's.
                     RunCommandNonQuery(sqlConnection, "backup database @DatabaseName to disk = @DatabaseFile WITH NOFORMAT, INIT,  NAME = @BackupName, SKIP, NOREWIND, NOUNLOAD",
                                        new SqlParameter("@DatabaseName", databaseName),
                                        new SqlParameter("@DatabaseFile", databaseFile),
                                        new SqlParameter("@BackupName", databaseName + "-Full Database Backup"));
                 }
             }
             catch (Exception ex)
             {
                 // The message text comes from GetExceptionMessages applied to the caught
                 // exception.
                 throw new Exception(GetExceptionMessages(ex).ToString()); 
             }
         }

         private void DatabaseBackupRemote(string databaseFile)
         {
             _clientWebService.DatabaseBackup(databaseFile);
         }


         /// <summary>
         /// Username and password pick how the SQL Server branch authenticates. An empty username
         /// falls back to Windows integrated security.
         /// </summary>
         public void DatabaseRestore(string databaseFile, string username, string password)
         {
             switch (DatabaseType)
             {
                 case DatabaseType.SqLite:
                     DatabaseRestoreSqlite(databaseFile, username, password);
                     break;
                 case DatabaseType.SqlServer:
                     DatabaseRestoreSqlServer(databaseFile, username, password);
                     break;
                 case DatabaseType.Remote:
                     DatabaseRestoreRemote(databaseFile, username, password);
                     break;
             }
         }

         private void DatabaseRestoreSqlite(string databaseFile, string username, string password)
         {
             try
             {
                 string source = this.ConnectionString;
                 // Copies the chosen file over the live database file, replacing all current data
                 // in one step.
                 System.IO.File.Copy(databaseFile, source, true);
             }
             catch (Exception ex)
             {
                 throw new Exception(ex.ToString());
             }
         }

         /// <summary>
         /// Restores over the current database in up to three attempts. Each failure reopens
         /// multi-user access before the next try.
         /// </summary>
         private void DatabaseRestoreSqlServer(string databaseFile, string username, string password)
         {
             int numberOfAttempts = 3;
             int attempts = 0;
             bool continueTrying = true;
             string databaseName = string.Empty;

             // The database name is read from an ordinary connection first, because the restore
             // connection below later switches to master and cannot report it.
             using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
             {
                 sqlConnection.Open();
                 databaseName = sqlConnection.Database;
                 sqlConnection.Close();
             }

             // Only the server, initial catalog and pooling settings are carried over into the
             // restore connection string. Credentials come from the parameters.
             SqlConnectionStringBuilder originalConnectionString = new SqlConnectionStringBuilder(_connectionString);
             SqlConnectionStringBuilder restoreConnection = new SqlConnectionStringBuilder();
             restoreConnection.DataSource = originalConnectionString.DataSource;
             restoreConnection.InitialCatalog = originalConnectionString.InitialCatalog;
             restoreConnection.Pooling = originalConnectionString.Pooling;
             restoreConnection.IntegratedSecurity = false;

             // A null or empty username selects integrated security. Otherwise the given SQL login
             // and password are used.
             if (string.IsNullOrEmpty(username))
             {
                 restoreConnection.IntegratedSecurity = true;
             }
             else
             {
                 restoreConnection.UserID = username;
                 restoreConnection.Password = password;
             }

             // Example: if attempts 1 and 2 fail and attempt 3 succeeds, the loop ends normally;
             // if all three fail, the third exception is rethrown.
             while (continueTrying)
             {
                 // A new connection is created on every pass, so a connection broken by a failed
                 // attempt is never reused.
                 SqlConnection restoreSqlConnection = new SqlConnection(restoreConnection.ConnectionString);
                 try
                 {
                     attempts++;
                     restoreSqlConnection.Open();
            
                     // sp_change_users_login with Auto_Fix re-links the named database user to a
                     // server login of the same name, creating the login with the given password
                     // if none exists.
                     RunCommandNonQuery(restoreSqlConnection, "EXEC sp_change_users_login 'Auto_Fix', 'genuser', NULL, 'PASSWORD_PLACEHOLDER'");   
                  
                     // A database cannot be restored while this session is using it, so the
                     // session moves to master first.
                     restoreSqlConnection.ChangeDatabase("master");

                  
                     // ROLLBACK IMMEDIATE rolls back and disconnects other sessions, so the
                     // RESTORE below can take exclusive access.
                     RunCommandNonQuery(restoreSqlConnection, string.Format(@"ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", databaseName));

                     // REPLACE overwrites the existing database, and FILE = 1 restores the first
                     // backup set in the file.
                     RunCommandNonQuery(restoreSqlConnection, "restore database @DatabaseName FROM Disk = @DatabaseFile WITH  FILE = 1,  NOUNLOAD,  REPLACE",
                                        new SqlParameter("@DatabaseName", databaseName),
                                        new SqlParameter("@DatabaseFile", databaseFile));

                     // The restored database comes back under the same name, so the session can
                     // switch back into it.
                     restoreSqlConnection.ChangeDatabase(databaseName);
               
                     // Run again after the restore, because the restored database carries its own
                     // users, which may no longer match the server's logins.
                     RunCommandNonQuery(restoreSqlConnection, "EXEC sp_change_users_login 'Auto_Fix', 'genuser', NULL, 'PASSWORD_PLACEHOLDER'");
                  
                     restoreSqlConnection.ChangeDatabase(databaseName);
              
                     // Reached only when every step succeeded, so this is the only way the loop
                     // ends without an exception.
                     continueTrying = false;
                 }
                 catch (Exception ex)
                 {
                 
                     // Multi-user mode is restored only when a name is known and the connection is
                     // still open, so a failure before the open does not attempt a command.
                     if (!string.IsNullOrEmpty(databaseName) && restoreSqlConnection.State == ConnectionState.Open)
                     {
                         RunCommandNonQuery(restoreSqlConnection, string.Format(@"ALTER DATABASE [{0}] SET MULTI_USER WITH ROLLBACK IMMEDIATE", databaseName));
                     }

                     // The original exception is rethrown only on the third failure. Earlier
                     // failures are swallowed and the loop retries.
                     if (attempts >= numberOfAttempts)
                     {
                         throw ex;
                     }
                 }
                 finally
                 {
                     // Closing the connection here releases the session before the next attempt or
                     // on exit.
                     restoreSqlConnection.Close();
                     // Waits 750 ms after every attempt, including the successful one, so three
                     // attempts add up to 2.25 s of waiting.
                     Thread.Sleep(750);
                 }
             } 
         }

         private void DatabaseRestoreRemote(string databaseFile, string username, string password)
         {
             _clientWebService.DatabaseRestore(databaseFile, username, password);
         }




        /// <summary>
        /// Returns two values joined by a pipe: for SQLite the machine name and the local BackUp
        /// folder, for SQL Server the server name and the server's default backup directory.
        /// </summary>
        public string DatabaseGetSqlServerInformation()
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return DatabaseGetSqlliteInformation();
                case DatabaseType.SqlServer:
                    return DatabaseGetSqlServerInformationSqlServer();
                case DatabaseType.Remote:
                    return DatabaseGetSqlServerInformationRemote();
            }

            // Reached only when DatabaseType matches none of the cases.
            return null;
        }

        private string DatabaseGetSqlliteInformation()
        {
            string machineName = System.Environment.MachineName;
            string source = this.ConnectionString;
            // Builds the same BackUp path that DatabaseBackupSqlite copies into. Calling this
            // first ensures that folder exists.
            string directory = Path.Combine(Path.GetDirectoryName(source), "BackUp");
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Example: machine NAV01 with the database in C:\Data gives NAV01|C:\Data\BackUp.
            return machineName + "|" + directory;

            
        }

        private string DatabaseGetSqlServerInformationSqlServer()
        {
            try
            {
                string serverName = string.Empty;
                string databaseLocation = string.Empty;
                using (SqlConnection sqlConnection = new SqlConnection(_connectionString))
                {
                    // Empties the pool for this connection string so the queries below run on a
                    // newly opened connection.
                    SqlConnection.ClearPool(sqlConnection);
                    sqlConnection.Open();
                    string databaseName = sqlConnection.Database;

                    using (SqlCommand command = sqlConnection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        // SERVERPROPERTY('ServerName') returns the server and, for a named
                        // instance, the instance name. If no row is read, serverName stays empty.
                        command.CommandText = "SELECT SERVERPROPERTY ('ServerName')";
                       

                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            if (reader != null && reader.Read())
                            {
                                serverName = reader[0].ToString();
                            }
                        }
                    }

                    //database backup directory
                    SqlCommand cmd = new SqlCommand();
                    // xp_instance_regread reads the instance's default backup directory from the
                    // server's registry. It returns one row whose second column holds the value.
                    cmd.CommandText = "EXEC  master.dbo.xp_instance_regread  N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\MSSQLServer',N'BackupDirectory'";
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = sqlConnection;

                    SqlDataReader dr = cmd.ExecuteReader();
                    dr.Read();
                    // Column index 1 is the registry data; column 0 is the value name.
                    databaseLocation = dr.GetString(1);
                }

                // The two parts are joined with a pipe, the same layout the SQLite branch returns.
                return serverName + "|" + databaseLocation;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string DatabaseGetSqlServerInformationRemote()
        {
            return _clientWebService.DatabaseGetSqlServerInformation();
        }

        /// <summary>
        /// Shared helper that runs one text command on an already open connection. The params array
        /// lets callers pass zero or more parameters.
        /// </summary>
        private void RunCommandNonQuery(SqlConnection connection, string sqlCommandText, params SqlParameter[] parameters)
        {
            SqlCommand command = connection.CreateCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = sqlCommandText;
            command.Parameters.AddRange(parameters);
            command.ExecuteNonQuery();
        }
        #endregion





        /// <summary>
        /// Retrieve the Device Extended Properties
        /// </summary>
        /// <param name="deviceIds">Devices to retrieve properties about.</param>
        /// <returns>DataSet containing the Device Extended Properties.</returns>
        public DataSet DeviceExtendedPropertiesPopulate(List<Int32> deviceIds, DateTime day)
        {
            // Null comes back when the type matches no case, or when the SQLite branch swallowed a
            // ConstraintException. Nothing is merged in either case.
            DataSet dataSet = null;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    dataSet = DeviceExtendedPropertiesPopulateSqlite(deviceIds, day);
                    // SQLite and Remote results go through MergeUsingIgnoreSchema, while SQL
                    // Server results are merged into _dataStore directly.
                    if (dataSet != null)
                    {
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
                case DatabaseType.SqlServer:
                    dataSet = DeviceExtendedPropertiesPopulateSqlServer(deviceIds, day);
                    if (dataSet != null)
                    {
                        _dataStore.Merge(dataSet);
                    }
                    break;
                case DatabaseType.Remote:
                    dataSet = DeviceExtendedPropertiesPopulateRemote(deviceIds, day);
                    if (dataSet != null)
                    {
                        MergeUsingIgnoreSchema(dataSet);
                    }
                    break;
            }

            return dataSet;
        }

        private DataSet DeviceExtendedPropertiesPopulateSqlite(List<Int32> deviceIds, DateTime day)
        {//get the Diagnostic data for the deviceID for the end of the day 
            DataSet dataSet = null;
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            // The correlated subquery runs per row: it takes the MAX timestamp for the same
            // DeviceId up to the cutoff and keeps only rows equal to it. @Day is a date-only
            // string, so the cutoff is the start of that day whenever stored times include a time
            // part.
            try
            {
                // Open the connection
                connection = SqliteConnectionOpen();

                // Create the command
                command = SqliteCommandCreate(connection);

                // Create our SQL command
                command.CommandText = @"SELECT * FROM Diagnostic d WHERE d._RlmDateTime = (
                    SELECT MAX(_RlmDateTime)
                    FROM Diagnostic
                    Where _RlmDateTime <= @Day
                    AND DeviceId = d.DeviceId)";
                // Define the table mapping
                string[] tableMapping = { "Table", _dataStore.Diagnostic.TableName };
                // Setup the parameters
                command.Parameters.Add(new SQLiteParameter("@Day"));
                ((SQLiteParameter)command.Parameters["@Day"]).Value = day.ToString("yyyy-MM-dd");

                // Get the dataset from the command
                dataSet = SqliteDataSetGet(command, tableMapping);
            }
            catch (ConstraintException cx)
            {
                // A constraint failure while filling the DataSet is logged and swallowed, and null
                // is returned, so the caller skips the merge.
                CoordinatorLogging.LogError("Failed to retrieve Diagnostics.", cx);
            }
            catch (Exception exc)
            {
                // Any other failure is logged, then rethrown wrapped, with the original kept as
                // the inner exception.
                CoordinatorLogging.LogError("Failed to retrieve Diagnostics.", exc);
                throw new Exception("Failed to retrieve device diagnostics", exc);
            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }

            return dataSet;
        }

        private DataSet DeviceExtendedPropertiesPopulateSqlServer(List<Int32> deviceIds, DateTime day)
        {//get the Diagnostic data for the deviceID for the end of the day 
            DataSet dataSet = null;
            StringBuilder sb = new StringBuilder();
            foreach(int id in deviceIds)
            {
                sb.AppendFormat("{0},", id);
            }
            sb.ToString().Trim(",".ToCharArray()); // remove last comma
            SqlConnection connection = null;
            try
            {
                // Open the connection
                connection = SqlServerConnectionOpen(ConnectionString);

                // Create the command
                using (SqlCommand command = connection.CreateCommand())
                {
                    // Built directly as a text command in a using block, so it is disposed before
                    // the finally closes the connection.
                    command.CommandType = System.Data.CommandType.Text;
                    // Same latest-per-device query as the SQLite branch. The yyyyMMdd string
                    // converts to midnight of that day when compared with a datetime column.
                    command.CommandText = @"SELECT * FROM Diagnostic d WHERE d._RlmDateTime = (
                    SELECT MAX(_RlmDateTime)
                    FROM Diagnostic
                    Where _RlmDateTime <= @Day
                    AND DeviceId = d.DeviceId)";

                    // Define the table mapping
                    string[] tableMapping = { "Table", _dataStore.Diagnostic.TableName };

                    // Setup the parameters
                    SqlServerParameterAdd(command, "@Day", SqlDbType.VarChar, day.ToString("yyyyMMdd"));

                    // Get the dataset from the command
                    dataSet = SqlServerDataSetGet(command, tableMapping);
                }

            }
            finally
            {
                // Runs even if the query throws, so the connection is not left open.
                SqlServerConnectionClose(connection);
            }

            return dataSet;
        }

        /// <summary>
        /// The web service receives the device list and day and returns the DataSet itself.
        /// </summary>
        private DataSet DeviceExtendedPropertiesPopulateRemote(List<Int32> deviceIds,DateTime day)
        {
            return _clientWebService.DeviceExtendedPropertiesPopulate(deviceIds,day);
        }

        /// <summary>
        /// Returns whatever the selected branch reports, or 0 when DatabaseType matches no case.
        /// </summary>
        public Int32 DiagnosticsAdd(DataStore.DiagnosticRow row)
        {
            int numRowsAffected = 0;

            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    numRowsAffected = DiagnosticsAddSqlite(row);
                    break;
                case DatabaseType.SqlServer:
                    numRowsAffected = DiagnosticsAddSqlServer(row);
                    break;
                case DatabaseType.Remote:
                    numRowsAffected = DiagnosticsAddRemote(row);
                    break;
            }
            // Runs for any DatabaseType, but only when the add branch did not throw.
            LastActivityUpdateDiagnostic();
            return numRowsAffected;
        }
    }
}
