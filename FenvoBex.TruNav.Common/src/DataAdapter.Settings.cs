/*
 * Stores and loads XML state documents in one of three back ends chosen by DatabaseType: a local
 * SQLite file, SQL Server stored procedures, or a client web service. The documents are a
 * server-wide settings document plus per-user settings and per-user view state. Each public Get or
 * Update method switches on DatabaseType and hands off to a private method for that back end; the
 * SQLite and SQL Server paths open a connection through the helpers further down and close it in a
 * finally block. A SQLite connection from SqliteConnectionOpen holds the shared _mutex until
 * SqliteConnectionClose releases it, so the two calls must always be paired, while the temp
 * open/close pair never touches the mutex. The file also holds data-set fill helpers, a free-page
 * check that decides when to vacuum the SQLite file, and a merge into the shared _dataStore that
 * is routed through the dispatcher.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using FenvoBex.TruNav.Common.Properties;

namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        #region Server

        #region Settings

        #region Update

        /// <summary>
        /// Upserts the server settings row: it looks for the ServerState row with
        /// ServerSettingsKey, inserts one with a new id if none exists, and otherwise overwrites
        /// its Data and audit columns. All statements run on one command over one connection, which
        /// holds _mutex for the whole sequence.
        /// </summary>
        private void SettingsServerUpdateSqlite(XmlElement xmlElement, string username)
        {
            // Declared outside the try so the finally block can clean up whatever was created;
            // both cleanup helpers accept null, so a failure before assignment only skips that
            // step, and a failed open has already released the mutex itself.
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                #region Check if the row exists

                command.CommandText = "SELECT * FROM ServerState WHERE Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = ServerSettingsKey;

                // The element is serialized to text once, and the same string feeds either the
                // INSERT or the UPDATE.
                string data = xmlElement.OuterXml; 
                // ExecuteScalar returns the first column of the first row, or null when no row
                // matches, so null here means the key has no row yet.
                object scalar = command.ExecuteScalar();
                // Cleared so the next statement starts with an empty parameter list; each branch
                // below adds exactly the parameters its SQL names.
                command.Parameters.Clear();

                #endregion

                #region If the row doesn't exist insert it

                if (scalar == null)
                {
                    int nextId = 0;

                    #region Get next id

                    // The new id is one more than the current maximum. On an empty table MAX gives
                    // DBNull, nextId stays 0 and the first row gets 1; with a maximum of 7 the new
                    // row gets 8.
                    command.CommandText = "Select Max(ServerStateId) from ServerState";
                    scalar = command.ExecuteScalar();
                    if (scalar != DBNull.Value)
                    {
                        nextId = Convert.ToInt32(scalar);
                    }
                    nextId++;

                    #endregion

                    // The command is reused; the parameters from the existence check were cleared,
                    // so they are added again under the same names.
                    command.CommandText = "INSERT INTO ServerState(ServerStateId, Key, Data, _RlmUserName, _Active, _RlmDateTime ) " +
                                            "VALUES (@ServerStateId, @Key, @Data, @RlmUserName, 1, DATETIME('now', 'localtime') )";
                    // _Active is written as the literal 1 and _RlmDateTime as SQLite's local time
                    // inside the SQL, so only four values are bound.
                    command.Parameters.Add(new SQLiteParameter("@ServerStateId"));
                    command.Parameters["@ServerStateId"].Value = nextId;

                    command.Parameters.Add(new SQLiteParameter("@Key"));
                    command.Parameters["@Key"].Value = ServerSettingsKey;

                    command.Parameters.Add(new SQLiteParameter("@Data"));
                    command.Parameters["@Data"].Value = data;

                    command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                    command.Parameters["@RlmUserName"].Value = username;

                    command.ExecuteNonQuery();

                    // Returning here keeps the UPDATE below from running against the row just
                    // inserted.
                    return;
                }

                #endregion

                #region Update it

                // The WHERE clause matches on Key alone, so every ServerState row carrying
                // ServerSettingsKey receives the same Data and user name.
                command.CommandText = "UPDATE ServerState SET Data = @Data, _RlmUserName = @RlmUserName , _RlmDateTime =DATETIME('now', 'localtime') WHERE Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = ServerSettingsKey;

                command.Parameters.Add(new SQLiteParameter("@Data"));
                command.Parameters["@Data"].Value = data;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = username;

                command.ExecuteNonQuery();

                #endregion

            }
            finally
            {
                // The command is disposed before the connection is closed. Closing releases the
                // _mutex taken when the connection opened; if this is skipped, every later SQLite
                // open waits out its 2-second limit and fails.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// On SQL Server the insert-or-update decision is left to the stored procedure, which
        /// receives the key, the element as an xml-typed parameter, and the user name.
        /// </summary>
        private void SettingsServerUpdateSqlServer(XmlElement xmlElement, string username)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(_connectionString);
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_Settings_UpdateServerState");

                SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, ServerSettingsKey);
                // An XmlNodeReader over the element is the parameter value, so the provider reads
                // the xml content from the DOM when the command executes.
                SqlServerParameterAdd(cmd, "@Data", SqlDbType.Xml, new XmlNodeReader(xmlElement));
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, username);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Only the connection is closed on this path; SQL Server access takes no mutex.
                SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// The remote path forwards the call unchanged to the client web service and touches no
        /// local storage.
        /// </summary>
        private void SettingsServerUpdateRemote(XmlElement xmlDocument, string username)
        {
            _clientWebService.SettingsServerUpdate(xmlDocument, username);
        }

        #endregion

        #endregion

        #region User

        #region Get

        /// <summary>
        /// Returns the stored settings root element, or null when DatabaseType matches no known
        /// back end; the SQLite path also returns null when the user has no row.
        /// </summary>
        public XmlElement SettingsUserGet(int userId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return SettingsUserGetSqlite(userId);
                case DatabaseType.SqlServer:
                    return SettingsUserGetSqlServer(userId);                
                case DatabaseType.Remote:
                    return SettingsUserGetRemote(userId);                
                default:
                    return null;
            }
        }

        private XmlElement SettingsUserGetSqlite(int userId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                // Selecting Data directly makes ExecuteScalar yield the stored XML text, or null
                // when this user and key have no row.
                command.CommandText = "SELECT Data FROM UserState WHERE UserId = @UserId AND Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserSettingsKey;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                object returned = command.ExecuteScalar();
                if (returned == null)
                {
                    return null;
                }

                string strXml = Convert.ToString(returned);

                XmlDocument configXml = new XmlDocument();
                // With the resolver cleared, LoadXml does not fetch external DTDs or entities that
                // the stored text refers to.
                configXml.XmlResolver = null;
                configXml.LoadXml(strXml);
                // The document is created on each call, so each caller gets its own root element.
                return configXml.DocumentElement;

            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Uses the same stored procedure as the view-state read; only the Key value selects
        /// settings rather than view state.
        /// </summary>
        private XmlElement SettingsUserGetSqlServer(int userId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_Settings_GetUserState");

                SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userId);
                SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, UserSettingsKey);

                // The XML result is loaded into the document while the connection is still open,
                // because the finally block closes the connection the reader depends on.
                XmlReader reader = cmd.ExecuteXmlReader();

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                return doc.DocumentElement;

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private XmlElement SettingsUserGetRemote(int userId)
        {
            return _clientWebService.SettingsUserGet(userId);
        }

        #endregion

        #region Update

        /// <summary>
        /// Writes the user settings document; an unknown DatabaseType matches no case, so nothing
        /// is written and no error is raised.
        /// </summary>
        public void SettingsUserUpdate(int userId, XmlElement xmlElement, string username)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    SettingsUserUpdateSqlite(userId, xmlElement, username);
                    break;
                case DatabaseType.SqlServer:
                    SettingsUserUpdateSqlServer(userId, xmlElement, username);
                    break;
                case DatabaseType.Remote:
                    SettingsUserUpdateRemote(userId, xmlElement, username);
                    break;
            }
        }

        /// <summary>
        /// Same upsert as the server version but on UserState, where a row is identified by the
        /// pair of UserId and Key rather than by Key alone.
        /// </summary>
        private void SettingsUserUpdateSqlite(int userId, XmlElement xmlElement, string username)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                #region Check if the row exists

                command.CommandText = "SELECT * FROM UserState WHERE UserId = @UserId AND Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserSettingsKey;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                string data = xmlElement.OuterXml; 
                // Null from ExecuteScalar means this user has no row for this key, which selects
                // the insert branch.
                object scalar = command.ExecuteScalar();
                command.Parameters.Clear();

                #endregion

                #region If the row doesn't exist insert it

                if (scalar == null)
                {
                    int nextId = 0;

                    #region Get next id

                    // The maximum is taken over the whole UserState table, so settings and
                    // view-state rows of all users share one id sequence; with ids 1 to 5 in use,
                    // the next insert gets 6.
                    command.CommandText = "Select Max(UserStateId) from UserState";
                    scalar = command.ExecuteScalar();
                    if (scalar != DBNull.Value)
                    {
                        nextId = Convert.ToInt32(scalar);
                    }
                    nextId++;

                    #endregion

                    // string.Format has no placeholders here and returns the text unchanged; every
                    // value is bound as a parameter.
                    command.CommandText = string.Format("INSERT INTO UserState(UserStateId, UserId, Key, Data, _RlmUserName, _Active, _RlmDateTime ) " +
                                                        "VALUES (@UserStateId , @UserId, @Key, @Data, @RlmUserName, 1, DATETIME('now', 'localtime') )");
                     
                    command.Parameters.Add(new SQLiteParameter("@UserStateId"));
                    command.Parameters["@UserStateId"].Value = nextId;

                    command.Parameters.Add(new SQLiteParameter("@UserId"));
                    command.Parameters["@UserId"].Value = userId;

                    command.Parameters.Add(new SQLiteParameter("@Key"));
                    command.Parameters["@Key"].Value = UserSettingsKey;

                    command.Parameters.Add(new SQLiteParameter("@Data"));
                    command.Parameters["@Data"].Value = data;

                    command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                    command.Parameters["@RlmUserName"].Value = username;

                    command.ExecuteNonQuery();
                    
                    // Returning keeps the UPDATE from running on the row just inserted.
                    return;
                }

                #endregion

                #region Update it

                // The UPDATE filters on the same UserId and Key pair used in the existence check,
                // so it changes only the row found there.
                command.CommandText = "UPDATE UserState SET Data = @Data, _RlmUserName = @RlmUserName , _RlmDateTime = DATETIME('now', 'localtime') WHERE UserId = @UserId AND Key = @Key";

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserSettingsKey;

                command.Parameters.Add(new SQLiteParameter("@Data"));
                command.Parameters["@Data"].Value = data;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = username;

                command.ExecuteNonQuery();

                #endregion

            }
            finally
            {
                // Closing releases _mutex; both helpers ignore null, so a failed open or command
                // creation still reaches this safely.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// The stored procedure receives the user id and UserSettingsKey; the view-state update
        /// calls the same procedure with UserViewStateKey.
        /// </summary>
        private void SettingsUserUpdateSqlServer(int userId, XmlElement xmlElement, string username)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_Settings_UpdateUserState");

                SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userId);
                SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, UserSettingsKey);

                SqlServerParameterAdd(cmd, "@Data", SqlDbType.Xml, new XmlNodeReader(xmlElement));
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, username);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private void SettingsUserUpdateRemote(int userId, XmlElement xmlElement, string username)
        {
            _clientWebService.SettingsUserUpdate(userId, xmlElement, username);
        }

        #endregion

        #endregion

        #region Server

        #region ViewState

        #region Get

        /// <summary>
        /// View state is stored in the same UserState rows as settings, told apart only by
        /// UserViewStateKey; routing and null returns work as in SettingsUserGet.
        /// </summary>
        public XmlElement ViewStateUserGet(int userId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    return ViewStateUserGetSqlite(userId);
                case DatabaseType.SqlServer:
                    return ViewStateUserGetSqlServer(userId);                
                case DatabaseType.Remote:
                    return ViewStateUserGetRemote(userId);                
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matches the settings read except for the key value, so a change to lookup or parsing
        /// here needs the same change there.
        /// </summary>
        private XmlElement ViewStateUserGetSqlite(int userId)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                command.CommandText = "SELECT Data FROM UserState WHERE UserId = @UserId AND Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserViewStateKey;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                object scalar = command.ExecuteScalar();
                if (scalar == null)
                {
                    return null;
                }

                string strXml = Convert.ToString(scalar);

                XmlDocument doc = new XmlDocument();
                // Clearing the resolver keeps LoadXml from fetching external resources named in
                // the stored text.
                doc.XmlResolver = null;
                doc.LoadXml(strXml);
                return doc.DocumentElement;

            }
            finally
            {
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// Same procedure as the settings read, with UserViewStateKey in place of UserSettingsKey.
        /// </summary>
        private XmlElement ViewStateUserGetSqlServer(int userId)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_Settings_GetUserState");

                SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userId);
                SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, UserViewStateKey);

                // The document is loaded before the finally block closes the connection the reader
                // reads from.
                XmlReader reader = cmd.ExecuteXmlReader();

                var doc = new XmlDocument();
                doc.Load(reader);
                return doc.DocumentElement;

            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        private XmlElement ViewStateUserGetRemote(int userId)
        {
            return _clientWebService.ViewStateUserGet(userId);
        }

        #endregion

        #region Update

        /// <summary>
        /// Writes the view-state document; an unknown DatabaseType writes nothing and raises no
        /// error.
        /// </summary>
        public void ViewStateUserUpdate(int userId, XmlElement xmlElement, string username)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    ViewStateUserUpdateSqlite(userId, xmlElement, username);
                    break;
                case DatabaseType.SqlServer:
                    ViewStateUserUpdateSqlServer(userId, xmlElement, username);
                    break;
                case DatabaseType.Remote:
                    ViewStateUserUpdateRemote(userId, xmlElement, username);
                    break;
            }
        }

        /// <summary>
        /// Upsert for the view-state row; it draws ids from the same UserState maximum as the
        /// settings upsert, so the two interleave in one sequence.
        /// </summary>
        private void ViewStateUserUpdateSqlite(int userId, XmlElement xmlElement, string username)
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;

            try
            {
                connection = SqliteConnectionOpen();
                command = SqliteCommandCreate(connection);

                #region Check if the row exists

                command.CommandText = "SELECT * FROM UserState WHERE UserId = @UserId AND Key = @Key";
                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserViewStateKey;

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                string data = xmlElement.OuterXml; 
                // A null result means no view-state row for this user, which leads to the insert
                // below.
                object scalar = command.ExecuteScalar();
                // Emptied so the INSERT or UPDATE starts with only the parameters it adds itself.
                command.Parameters.Clear();

                #endregion

                #region If the row doesn't exist insert it

                if (scalar == null)
                {
                    int nextId = 0;

                    #region Get next id

                    // An empty UserState table gives DBNull, leaving nextId at 0 so the first row
                    // gets id 1.
                    command.CommandText = "Select Max(UserStateId) from UserState";
                    scalar = command.ExecuteScalar();
                    if (scalar != DBNull.Value)
                    {
                        nextId = Convert.ToInt32(scalar);
                    }
                    nextId++;

                    #endregion

                    command.CommandText = string.Format("INSERT INTO UserState(UserStateId, UserId, Key, Data, _RlmUserName, _Active, _RlmDateTime ) " +
                                                        "VALUES (@UserStateId , @UserId, @Key, @Data, @RlmUserName, 1, DATETIME('now', 'localtime') )");
                      
                    command.Parameters.Add(new SQLiteParameter("@UserStateId"));
                    command.Parameters["@UserStateId"].Value = nextId;

                    command.Parameters.Add(new SQLiteParameter("@UserId"));
                    command.Parameters["@UserId"].Value = userId;

                    command.Parameters.Add(new SQLiteParameter("@Key"));
                    command.Parameters["@Key"].Value = UserViewStateKey;

                    command.Parameters.Add(new SQLiteParameter("@Data"));
                    command.Parameters["@Data"].Value = data;

                    command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                    command.Parameters["@RlmUserName"].Value = username;

                    command.ExecuteNonQuery();
                    
                    // Returns so the update step doesn't also run on the new row.
                    return;
                }

                #endregion

                #region Update it

                // Only the row matching this user and the view-state key is updated; the settings
                // row for the same user is left alone.
                command.CommandText = "UPDATE UserState SET Data = @Data, _RlmUserName = @RlmUserName , _RlmDateTime = DATETIME('now', 'localtime') WHERE UserId = @UserId AND Key = @Key";

                command.Parameters.Add(new SQLiteParameter("@UserId"));
                command.Parameters["@UserId"].Value = userId;

                command.Parameters.Add(new SQLiteParameter("@Key"));
                command.Parameters["@Key"].Value = UserViewStateKey;

                command.Parameters.Add(new SQLiteParameter("@Data"));
                command.Parameters["@Data"].Value = data;

                command.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                command.Parameters["@RlmUserName"].Value = username;

                command.ExecuteNonQuery();

                #endregion

            }
            finally
            {
                // Releases _mutex through SqliteConnectionClose, ending this method's exclusive
                // hold on the SQLite file.
                SqliteCommandDispose(command);
                SqliteConnectionClose(connection);
            }
        }

        /// <summary>
        /// The stored procedure decides between insert and update; this side only binds the user
        /// id, the view-state key, the xml and the user name.
        /// </summary>
        private void ViewStateUserUpdateSqlServer(int userId, XmlElement xmlElement, string username)
        {
            SqlConnection connection = null;

            try
            {
                connection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = SqlServerCommandCreate(connection, "SN2_SP_Settings_UpdateUserState");

                SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, userId);
                SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, UserViewStateKey);

                SqlServerParameterAdd(cmd, "@Data", SqlDbType.Xml, new XmlNodeReader(xmlElement));
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, username);

                cmd.ExecuteNonQuery();
            }
            finally
            {
                SqlServerConnectionClose(connection);
            }
        }

        /// <summary>
        /// Forwards unchanged to the client web service.
        /// </summary>
        private void ViewStateUserUpdateRemote(int userId, XmlElement xmlElement, string username)
        {
            _clientWebService.ViewStateUserUpdate(userId, xmlElement, username);
        }

        #endregion
        
        #endregion

        #endregion

        #endregion

        #region SQLite

        #region Connections

        /// <summary>
        /// Opens a SQLite connection only after taking _mutex, giving the caller exclusive use of
        /// it while the connection is held; the caller must close it with SqliteConnectionClose,
        /// which releases the mutex.
        /// </summary>
        private SQLiteConnection SqliteConnectionOpen()
        {
            bool mutexAcquired = false;
            try
            {
                // Waits at most 2 seconds; if another holder keeps its connection longer, this
                // call fails rather than blocking.
                if (!_mutex.WaitOne(TimeSpan.FromSeconds(2)))
                {
                    throw new Exception("Timed out while trying to establish a connection to SQlite");
                }
                // Set only after the wait succeeds, so the catch block releases the mutex only
                // when this call owns it.
                mutexAcquired = true;
                
                // The connection string here is a file path that must end in .db. A string
                // containing Initial Catalog is reported as a SQL Server string, and anything else
                // as invalid.
                if (!ConnectionString.EndsWith(".db"))
                {
                    if (ConnectionString.Contains("Initial Catalog"))
                    {
                        throw new Exception(string.Format("The connection string ({0}) in settings.xml is set for SQL Server.", ConnectionString));
                    }
                    throw new Exception(string.Format("The settings.xml file contains an invalid connection string ({0}).", ConnectionString));
                }

                // These builder settings, including a cache size of 4000 and journaling turned
                // off, are the same ones the temp connection uses.
                var builder = new SQLiteConnectionStringBuilder
                {
                    DataSource = ConnectionString,
                    Version = 3,
                    CacheSize = 4000,
                    DefaultTimeout = 500,
                    DateTimeFormat = SQLiteDateFormats.ISO8601,
                    JournalMode = SQLiteJournalModeEnum.Off,
                }.ToString();

                var connection = new SQLiteConnection(builder);
                connection.Open();

                return connection;
            }
            catch (Exception e)
            {
                // Any failure after the wait, such as a bad connection string or a failed Open,
                // gives the mutex back before rethrowing, because no connection will reach
                // SqliteConnectionClose. A timeout leaves mutexAcquired false, so nothing is
                // released. Every error is wrapped in the same outer message.
                if (mutexAcquired)
                {
                    _mutex.ReleaseMutex();
                }
                throw new Exception("Couldn't connect to SQLite", e);
            }
        }

        /// <summary>
        /// Performs the same string checks and settings as SqliteConnectionOpen but takes no mutex,
        /// so it can run while another connection holds it. Connections from here must be closed
        /// with SqliteConnectionTempClose, because SqliteConnectionClose would release a mutex this
        /// call never took.
        /// </summary>
        private SQLiteConnection SqliteConnectionTempOpen()
        {
            try
            {
                if (!ConnectionString.EndsWith(".db"))
                {
                    if (ConnectionString.Contains("Initial Catalog"))
                    {
                        throw new Exception(string.Format("The connection string ({0}) in settings.xml is set for SQL Server.",
                                                            ConnectionString));
                    }
                    throw new Exception(string.Format("The settings.xml file contains an invalid connection string ({0}).",
                                                        ConnectionString));
                }

                /* No mutex  for temp use*/
                var builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = ConnectionString;
                builder.Version = 3;
                builder.CacheSize = 4000;
                builder.DefaultTimeout = 500;
                builder.DateTimeFormat = SQLiteDateFormats.ISO8601;
                builder.JournalMode = SQLiteJournalModeEnum.Off;

                CoordinatorLogging.LogInfo("Opening temp Sqlite connection");
                var connection = new SQLiteConnection(builder.ToString());
                connection.Open();

                return connection;
            }
            catch (Exception e)
            {
                throw new Exception("Couldn't connect to SQLite", e);
            }
        }

        /// <summary>
        /// Counterpart of SqliteConnectionTempOpen; returns false for null so a finally block can
        /// call it even when opening failed.
        /// </summary>
        public bool SqliteConnectionTempClose(SQLiteConnection connection)
        {
            if (connection == null)
            {
                return false;
            }
            connection.Close();
            connection.Dispose();

            /* No mutex  for temp use*/

            CoordinatorLogging.LogInfo("Closing temp sqlite connection");

            return true;
        }

        /// <summary>
        /// Closes and disposes a connection from SqliteConnectionOpen and then releases _mutex. A
        /// null connection returns false without releasing, which matches the open path, where a
        /// failed open has already released the mutex.
        /// </summary>
        public bool SqliteConnectionClose(SQLiteConnection connection)
        {
            if (connection == null)
            {
                return false;
            }
            connection.Close();
            connection.Dispose();

            // Ends the exclusive hold, letting the next SqliteConnectionOpen waiter proceed within
            // its 2-second limit.
            _mutex.ReleaseMutex();

            return true;
        }

        #endregion

        #region Command

        /// <summary>
        /// A null from CreateCommand is turned into an exception so callers can use the result
        /// without checking.
        /// </summary>
        private SQLiteCommand SqliteCommandCreate(SQLiteConnection connection)
        {
            var command = connection.CreateCommand();

            if (command == null)
            {
                throw new Exception("Couldn't create SQLiteCommand");
            }

            return command;
        }

        /// <summary>
        /// Null-safe so finally blocks can call it when the command was never created.
        /// </summary>
        private void SqliteCommandDispose(SQLiteCommand command)
        {
            if (command != null)
            {
                command.Dispose();
            }
        }

        #endregion

        #region DataSet
        /// <summary>
        /// Fills the shared _dataStore from the command, reading tableMapping as pairs of source
        /// table name and data-set table name. For example, ("Table", "A", "Table1", "B") gives two
        /// mappings, sending the first result set to A and the second to B.
        /// </summary>
        private void SqliteDataSetFill(SQLiteCommand command, params string[] tableMapping)
        {
            try
            {
                // An odd count can't form pairs, so the method throws before any data is read.
                if (tableMapping.Length % 2 == 1)
                {
                    throw new Exception("Table number not even");
                }
                var dataAdapter = new SQLiteDataAdapter(command);
                for (int i = 0; i < (tableMapping.Length / 2); i++)
                {
                    dataAdapter.TableMappings.Add(tableMapping[(2 * i)], tableMapping[(2 * i) + 1]);
                }
                dataAdapter.Fill(_dataStore);
            }
            catch (Exception e)
            {
                // Every failure, the odd-count check included, is rewrapped with the command's
                // connection string in the message.
                throw new Exception(string.Format("Couldn't get data. Connection string ({0}) may be incorrect", command.Connection.ConnectionString), e);
            }
        }

        /// <summary>
        /// Uses the same pair mapping as SqliteDataSetFill, but fills and returns a fresh DataSet
        /// instead of _dataStore and lets exceptions pass through unwrapped.
        /// </summary>
        private DataSet SqliteDataSetGet(SQLiteCommand command, params string[] tableMapping)
        {
            if (tableMapping.Length % 2 == 1)
            {
                throw new Exception("Table number not even");
            }
            var dataAdapter = new SQLiteDataAdapter(command);
            for (int i = 0; i < (tableMapping.Length / 2); i++)
            {
                dataAdapter.TableMappings.Add(tableMapping[(2 * i)], tableMapping[(2 * i) + 1]);
            }
            var dataSet = new DataSet();
            dataAdapter.Fill(dataSet);
            return dataSet;
        }
        #endregion

        #region Others

        private bool IsVacuumRequired(SQLiteConnection connection, SQLiteCommand command)
        {
            command.CommandText = "PRAGMA freelist_count";
            var scalar = command.ExecuteScalar();

            if (scalar == null)
            {
                return false;
            }

            // The limit is inclusive: a free-page count equal to FreePagesAvailableVacuumLimit
            // already requires a vacuum.
            return Convert.ToInt32(scalar) >= FreePagesAvailableVacuumLimit;
        }

        /// <summary>
        /// Runs VACUUM to reclaim free pages once the count reaches the limit. It uses the temp
        /// connection, so it neither waits for nor holds _mutex.
        /// </summary>
        public void SqliteDatabaseCompact()
        {
            SQLiteConnection connection = null;
            SQLiteCommand command = null;
            try
            {
                connection = SqliteConnectionTempOpen();
                command = connection.CreateCommand();

                if (IsVacuumRequired(connection, command) == false)
                {
                    return;
                }

                command.CommandText = "vacuum";
                command.ExecuteNonQuery();
            }
            finally
            {
                SqliteCommandDispose(command);
                // Closed through the temp variant so the mutex, which was never taken here, is not
                // released.
                SqliteConnectionTempClose(connection);
            }
        }
        #endregion

        #endregion

        #region Merging

        //delegate to merge that runs on main dispatcher thread
        delegate void DataSetHandler(DataSet ds);

        //use this DataAdapter.Merge method to ensure it runs on the main thread
        private void MergeUsingIgnoreSchema(DataSet ds)
        {
            // The merge is handed to the dispatcher with Invoke, which runs it on the dispatcher
            // thread and returns when it has finished.
            _dispatcher.Invoke(new DataSetHandler(DoMergeUsingIgnoreSchema), new object[] { ds });
        }

        //this does the actual merging, it can't be called directly
        //you need to use the Warpper around it
        private void DoMergeUsingIgnoreSchema(DataSet ds)
        {
            // The lock serialises with other code that locks _dataStore. Constraints are switched
            // off so merged rows that would break keys or relations don't throw, and they stay off
            // afterwards. preserveChanges true keeps local edits over incoming values, and
            // MissingSchemaAction.Ignore drops tables and columns that _dataStore lacks.
            lock (_dataStore)
            {
                _dataStore.EnforceConstraints = false;
                _dataStore.Merge(ds, true, MissingSchemaAction.Ignore);
            }
        }

        #endregion

        #region SQL Server

        #region Connections

        /// <summary>
        /// Opens and returns a SQL Server connection; any failure during open is rewrapped with a
        /// hint to check the server and the connection string.
        /// </summary>
        private SqlConnection SqlServerConnectionOpen(string connectionString)
        {
            // A string ending in .db is a SQLite file path, so it is rejected before any attempt
            // to connect.
            if (connectionString.EndsWith(".db"))
            {
                throw new Exception(string.Format("Couldn't connect to SQL Server. The settings.xml file is configured for SQL Server, but the connection string ({0}) is for SQLite.", connectionString));
            }

            try
            {
                var connection = new SqlConnection(connectionString);
                connection.Open();
                return connection;
            }
            catch (Exception e)
            {
                throw new Exception("Couldn't connect to SQL Server. The server may be down. Also check the connection string.", e);
            }
        }

        /// <summary>
        /// Null-safe close for finally blocks; only Close is called and no mutex is involved on
        /// this path.
        /// </summary>
        private void SqlServerConnectionClose(SqlConnection connection)
        {
            if (connection == null)
            {
                return;
            }
            connection.Close();
        }

        #endregion

        #region Command

        /// <summary>
        /// Every SQL Server call in this class is a stored procedure, so spName is the procedure
        /// name and parameters are matched to it by name.
        /// </summary>
        private SqlCommand SqlServerCommandCreate(SqlConnection connection, string spName)
        {
            var command = connection.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = spName;
            return command;
        }

        /// <summary>
        /// Shorthand for an input parameter without an explicit size.
        /// </summary>
        private void SqlServerParameterAdd(SqlCommand command, string name, SqlDbType type, object value)
        {
            SqlServerParameterAdd(command, name, type, ParameterDirection.Input, value);
        }

        /// <summary>
        /// Input parameter with an explicit size, for sized types such as VarChar.
        /// </summary>
        private void SqlServerParameterAdd(SqlCommand command, string name, SqlDbType type, int length, object value)
        {
            SqlServerParameterAdd(command, name, type, length, ParameterDirection.Input, value);
        }

        /// <summary>
        /// Base overload: builds the parameter with the given type and direction, sets its value,
        /// and attaches it to the command.
        /// </summary>
        private void SqlServerParameterAdd(SqlCommand command, string name, SqlDbType type, ParameterDirection direction, object value)
        {
            var mapper = new SqlParameter(name, type);
            mapper.Direction = direction;
            mapper.Value = value;
            command.Parameters.Add(mapper);
        }

        private void SqlServerParameterAdd(SqlCommand command, string name, SqlDbType type, int length, ParameterDirection direction, object value)
        {
            var mapper = new SqlParameter(name, type, length);
            mapper.Direction = direction;
            mapper.Value = value;
            command.Parameters.Add(mapper);
        }

        /// <summary>
        /// Turns a C# null into DBNull.Value, because ADO.NET treats a parameter whose Value is
        /// null as not supplied, while DBNull sends SQL NULL.
        /// </summary>
        private void SqlServerParameterAddNullable(SqlCommand command, string name, SqlDbType type, object value)
        {
            var mapper = new SqlParameter(name, type);
            mapper.Direction = ParameterDirection.Input;
            mapper.Value = value == null ? DBNull.Value : value;
            mapper.IsNullable = true;
            command.Parameters.Add(mapper);
        }

        #endregion

        #region DataSet

        /// <summary>
        /// Same pair mapping and odd-count check as SqliteDataSetGet, using SqlDataAdapter and
        /// returning a fresh DataSet.
        /// </summary>
        private DataSet SqlServerDataSetGet(SqlCommand command, params string[] tableMapping)
        {
            if (tableMapping.Length % 2 == 1)
            {
                throw new Exception("Table number not even");
            }
            var dataAdapter = new SqlDataAdapter(command);
            for (int i = 0; i < (tableMapping.Length / 2); i++)
            {
                dataAdapter.TableMappings.Add(tableMapping[(2 * i)], tableMapping[(2 * i) + 1]);
            }
            var dataSet = new DataSet();
            dataAdapter.Fill(dataSet);
            return dataSet;
        }
        #endregion

        #endregion

        #region User Authentication

        /// <summary>
        /// High authentication complexity allows 3 attempts; any other setting allows 10000, which in
        /// practice means no limit.
        /// </summary>
        private int UserAuthenticateMaxAttempts
        {
            // Evaluated on every read, so a change to the complexity setting applies to the next
            // attempt check.
            get
            {
                return _settings.Server.Business.AuthenticationComplexity == AuthenticationComplexityEnum.High ? 3 : 10000;
            }
        }

        #endregion

    }
}
