/*
 * Finds SQL Server instances on the local machine through the registry, builds connection strings
 * for them, and runs the database side of an install. That means finding an existing product
 * database, renaming it to the fixed DatabaseName, publishing the schema with SqlPackage.exe, then
 * applying data clean-ups and a one-time encryption of stored credentials. Every connection string
 * comes from GetConnectionString, which reads UseSqlServerAuthentication, Username and Password at
 * call time, so these must be set before any database work. SetupDatabase drives the main path:
 * RenameOldDatabase, then the SqlPackage publish, then UpgradeDatabase on one open connection.
 * Progress and errors leave only through the StatusMessage and ErrorMessage delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace CustomActionLibrary
{
    /// <summary>
    /// Holds no open connection between calls: each method that talks to the server opens and
    /// closes its own, and the upgrade helpers share the single connection opened by
    /// UpgradeDatabase.
    /// </summary>
    public class SqlServer
    {
        #region delegates

        /// <summary>
        /// Signature of StatusMessage and ErrorMessage; Shell declares its own delegate of the same
        /// shape, which SetupDatabase wires to FireStatusMessage and FireStandardErrorGenerated.
        /// </summary>
        public delegate void StringHandler(string text);

        #endregion delegates

        #region fileds
        /// <summary>
        /// Started from the folder passed to SetupDatabase, which checks that both the folder and
        /// this file exist before launching it.
        /// </summary>
        public const string SqlPackageExe = "SqlPackage.exe";

        /// <summary>
        /// Target database for the publish, for RenameOldDatabase and for UpgradeDatabase; a kept
        /// database found under another name is renamed to this before publishing.
        /// </summary>
        public const string DatabaseName = "TruNav";

        //This value is the SQL Server instance name that is assigned when the user chooses the default installation of SQL server express
        public const string SqlDefaultInstanceName = "MSSQLSERVER";

        //This value is used to specify that a value has not been specified. This is not a valid value for port or DAYS, SIZE, KB or FILE
        private const int DefaultValue = -1;

        /// <summary>
        /// When false, connections use Windows integrated security and Username and Password are
        /// ignored.
        /// </summary>
        private bool _useSqlServerAuthentication;

        /// <summary>
        /// Both start empty and are copied into a connection string only while SQL Server
        /// authentication is on.
        /// </summary>
        private string _username = string.Empty;
        private string _password = string.Empty;
        private string sqlServerInstanceName;
        /// <summary>
        /// Stays null until the UserProperties property first reads it.
        /// </summary>
        private UserProperties _userProperties;

        #endregion fileds
        #region properties

        public bool UseSqlServerAuthentication
        {
            get { return _useSqlServerAuthentication; }
            set { _useSqlServerAuthentication = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string SqlServerInstanceName
        {
            get { return sqlServerInstanceName; }
            set { sqlServerInstanceName = value; }
        }

        /// <summary>
        /// Load runs only on the first access; the same object then serves every later read for
        /// this SqlServer instance, including both UseExistingDatabase checks in SetupDatabase.
        /// </summary>
        private UserProperties UserProperties
        {
            get
            {
                if (_userProperties == null)
                {
                    _userProperties = new UserProperties();
                    _userProperties.Load();
                }
                return _userProperties;
            }
        }
        #endregion properties

        // Gets the Sql Server instance that the connection string is to
        public string GetSqlServerInstanceFromConnectionString(string connectionString)
        {
            // Returns the Data Source part as written, so "Data Source=.\SQLEXPRESS;Initial
            // Catalog=master" yields .\SQLEXPRESS; text that is not a valid connection string
            // makes the builder throw.
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);
            return connectionStringBuilder.DataSource;
        }

        // Gets the connection string for the master database of the specified Sql Server instance
        public string GetMasterConnectionString(string serverAndInstance)
        {
            // Uses the same server-name normalisation and credentials as any other database;
            // existence checks and authentication probes go through here.
            return GetConnectionString(serverAndInstance, "master");
        }

        // Gets the connection  string for the specified database
        public string GetConnectionString(string serverAndInstance, string database)
        {
            // The server name is normalised first: "SQLEXPRESS" becomes ".\SQLEXPRESS",
            // "MSSQLSERVER" becomes "localhost", "(local)\MSSQLSERVER" becomes "localhost",
            // "PC1\MSSQLSERVER" becomes "PC1", and "PC1\SQLEXPRESS" is kept unchanged.
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();

            // Make sure that the server and instance is in the format .\Instance
            if (!serverAndInstance.Contains(@"\"))
            {
                if (!serverAndInstance.Equals(SqlDefaultInstanceName))
                    serverAndInstance = string.Format(@".\{0}", serverAndInstance);
                else
                {
                    serverAndInstance = @"localhost"; // connect a default instance via a network name 
                }
            }
            else
            {
                // If instance name is DEFAULT i.e. MSSQLSERVER, we have to use localhost instead
                //Possible values when user selected TruNav SQL with default instance name,
                //  1. localhost
                //  2. (local)
                //  3. ComputerName

                string[] parts = serverAndInstance.Split(@"\".ToCharArray());
                // Only the text after the first backslash is compared, and string.Equals is
                // case-sensitive here, so "PC1\mssqlserver" keeps its instance part.
                if (parts[1].Equals(SqlDefaultInstanceName))
                    serverAndInstance = parts[0].Replace("(local)", @"localhost");
            }

            connectionStringBuilder.DataSource = serverAndInstance;
            // With pooling off, Close ends the server session instead of parking it in a pool, so
            // no idle session of this process stays attached to a database that is later set to
            // single-user, renamed or dropped.
            connectionStringBuilder.Pooling = false;
            connectionStringBuilder.InitialCatalog = database;
            // Timeout is in seconds.
            connectionStringBuilder.ConnectTimeout = 15;
            connectionStringBuilder.IntegratedSecurity = !UseSqlServerAuthentication;
            if (UseSqlServerAuthentication)
            {
                connectionStringBuilder.UserID = Username;
                connectionStringBuilder.Password = Password;
            }
            // The result holds the password in plain text when SQL Server authentication is on;
            // status messages pass it through CensorSqlServerConnectionString first.
            return connectionStringBuilder.ConnectionString;
        }


        //Gets a list of SQL server instance names.
        private static string[] _instances;
        /// <summary>
        /// Reads the 64-bit registry view first and falls back to the 32-bit view only when the
        /// 64-bit view has no key or no values. Once a non-null array is stored it stays in this
        /// static cache for the life of the process, so instances added later are not seen. A null
        /// result means neither view listed an instance.
        /// </summary>
        public static string[] Instances
        {
            get
            {
                if (_instances != null)
                    return _instances;

                _instances = GetInstances(RegistryView.Registry64);
                if (_instances != null && _instances.Length != 0)
                    return _instances;

                // SQL Server 32 bit may be installed
                _instances = GetInstances(RegistryView.Registry32);
                if (_instances != null && _instances.Length != 0)
                    return _instances;
                
                return null;
            }
        }

        /// <summary>
        /// Returns the value names under the instance-names key of the given view, which are bare
        /// instance names such as "MSSQLSERVER" that GetConnectionString turns into server names;
        /// null when the key does not exist.
        /// </summary>
        public static string[] GetInstances(RegistryView view)
        {
            RegistryKey localKey64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
            RegistryKey key = localKey64.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL");
            if (key == null) return null;
            return key.GetValueNames();
        }

        //Returns true if SQL Server is installed.
        public bool IsInstalled
        {
            // Null and an empty list both count as not installed.
            get { return Instances != null && Instances.Length != 0; }
        }

        //Returns true if at least one db has been installed by TruNav
        public bool IsTruNavDatabasePresent
        {
            get
            {
                // Connects to every listed instance to decide, and throws whatever
                // GetMostRecentTruNavDatabase throws.
                return ExistingTruNavDatabase != null;
            }
        }

        /// <summary>
        /// Returns the database name found on the first instance, in registry order, that has one;
        /// TruNavInstance runs the same scan separately to report which instance that was.
        /// </summary>
        public string ExistingTruNavDatabase
        {
            get
            {
                string[] instances = Instances;

                if (instances == null)
                    return null;

                foreach (string server in instances)
                {
                    string existingDb = GetMostRecentTruNavDatabase(server);
                    if (existingDb != null)
                        return existingDb;
                }
                return null;
            }
        }

        private string existingTrunavDatabaseNameSql;

        /// <summary>
        /// Reads as an empty string while never set, so callers never receive null.
        /// </summary>
        public string ExistingTruNavDatabaseNameSql
        {
            get
            {
                if (existingTrunavDatabaseNameSql == null)
                    return "";
                return existingTrunavDatabaseNameSql;
            }
            set
            {
                existingTrunavDatabaseNameSql = value;
            }
           
        }


        /// <summary>
        /// Same scan as ExistingTruNavDatabase but returns the bare instance name; each read opens
        /// new connections to every instance it tries.
        /// </summary>
        public string TruNavInstance
        {
            get
            {
                string[] instances = Instances;

                if (instances == null)
                    return null;

                foreach (string server in instances)
                {
                    string existingDb = GetMostRecentTruNavDatabase(server);
                    if (existingDb != null)
                        return server;
                }
                return null;
            }
        }

        public string GetMostRecentTruNavDatabase(string instanceName)
        {
            if (instanceName == null)
                return null;

            try
            {
                // Walks ProductKeys.Versions from the last entry backwards two at a time, so with
                // six entries it tries indexes 5, 3 and 1 and returns the DatabaseName of the
                // first one whose database exists.
                for (int i = ProductKeys.Versions.Count - 1; i >= 0; i = i - 2)
                {
                    ProductInfo trunavSetting = ProductKeys.Versions[i];
                    if (DatabaseExists(instanceName, trunavSetting.DatabaseName))
                    {
                        return trunavSetting.DatabaseName;
                    }
                }
            }
            catch (Exception e)
            {
                // DatabaseExists already turns SqlException into false, so this catches other
                // failures and rethrows them with a localized message, keeping the original as
                // inner exception.
                string msg = string.Format(CoordinatorText.GetText(TextId.SqlServer_FailedToGetMostRecentTruNavDatabase), e);
                throw new Exception(msg, e);
            }

            return null;
        }

        public bool DatabaseExists(string instanceName, string truNavDatabaseName)
        {
            // With no registered instance no connection is attempted.
            if (!IsInstalled)
                return false;

            SqlConnection conn = null;
            try
            {
                // The lookup runs against master, so it works even when the named database itself
                // cannot be opened.
                string connectionString = GetConnectionString(instanceName, "master");
                conn = new SqlConnection(connectionString);
                conn.Open();
                //Database  name is case sensitive so RS dataabase would appear to found if this wasn't specified.
                string selectSql = "Select [name] from sysdatabases where [name]=@name";
                SqlCommand command = new SqlCommand(selectSql, conn);
                // A null name is sent as DBNull, and the comparison then matches no row.
                command.Parameters.AddWithValue("@name", (object)truNavDatabaseName ?? DBNull.Value);
                // ExecuteScalar gives null when no row matches, and Convert.ToString turns that
                // into an empty string, so a missing database yields false.
                string foundName = Convert.ToString(command.ExecuteScalar());
                if (string.IsNullOrEmpty(foundName))
                    return false;
            }
            catch (SqlException se)
            {
                // Only SqlException is swallowed and reported as status; any other exception
                // propagates after the finally block closes the connection.
                FireStatusMessage(String.Format("Sql error in DatabaseExists function ({0})", se.ToString()));
                FireStatusMessage(se.StackTrace.ToString());
                return false;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return true;
        }

        public string SqlServerVersionInstalled
        {
            get
            {
                if (!IsInstalled)
                    return null;

                SqlConnection conn = null;
                string version;
                // Only the first cached instance is asked, so with several instances the answer
                // belongs to whichever the registry lists first; connection failures propagate.
                string connectionString = GetMasterConnectionString(Instances[0]);
                using (conn = new SqlConnection(connectionString))
                {
                    conn.Open();
                    version = conn.ServerVersion;
                }
                return version;
            }
        }
        /// <summary>
        /// Order matters: the old database is renamed to DatabaseName first, so the publish and
        /// UpgradeDatabase, which both target DatabaseName, work on the kept data instead of an
        /// empty new database.
        /// </summary>
        public void SetupDatabase(string sqlPackageFolder, string serverAndInstanceName, string oldTruNavVersion)
        {
            string logString = string.Empty;
            // Need to check for the SqlPackage.exe existance
            string sqlPackageExePath = Path.Combine(sqlPackageFolder, SqlPackageExe);
            // The folder and the file are checked separately to give distinct messages; these
            // throws and RenameOldDatabase run outside the try, so their exceptions reach the
            // caller without the SqlPackage failure wrapper.
            if (!Directory.Exists(Path.GetDirectoryName(sqlPackageExePath)))
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.SqlServer_ErrorDbSetup), Path.GetDirectoryName(sqlPackageExePath)));
            logString = string.Format("Directory Name {0} SqlPackage.exe Path {1}", Path.GetDirectoryName(sqlPackageExePath), sqlPackageExePath);
            FireStatusMessage(logString);
            if (!File.Exists(sqlPackageExePath))
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.SqlServer_SqlPackageError), Path.GetDirectoryName(sqlPackageExePath)));

            if (UserProperties.UseExistingDatabase)
                RenameOldDatabase(serverAndInstanceName);
            
            Shell shell = new Shell();
            shell.StandardOutputLineGenerated += new Shell.StringHandler(FireStatusMessage);
            shell.StandardErrorGenerated += new Shell.StringHandler(FireStandardErrorGenerated);
            try
            {
                string connectionString = GetConnectionString(serverAndInstanceName, SqlServer.DatabaseName);
                string targetConnectionString = string.Format(@"/TargetConnectionString:""{0}""", connectionString);
                FireStatusMessage(string.Format("SQL Connection string {0}", CensorSqlServerConnectionString(connectionString)));

                // Backup before changes is always requested; CreateNewDatabase is added only when
                // the existing database is not kept.
                string arguments = "/Action:Publish /SourceFile:TruNav.dacpac /Profile:TruNav.publish.xml /p:BackupDatabaseBeforeChanges=True ";
                if (!UserProperties.UseExistingDatabase)
                    arguments += "/p:CreateNewDatabase=True ";
                // Logged before the target connection string is appended, so this message carries
                // no credentials.
                FireStatusMessage(string.Format("sqlPackageFolder ={0}\r\n SqlPackageexe = {1}\r\n Arguements= {2}", sqlPackageFolder, SqlPackageExe, arguments));
                arguments += targetConnectionString;
                // Any exception from the launch or from UpgradeDatabase ends in the catch below,
                // wrapped in the SqlPackage failure message.
                shell.Launch(sqlPackageFolder, SqlPackageExe, arguments);

                UpgradeDatabase(serverAndInstanceName, oldTruNavVersion, UserProperties.UseExistingDatabase);
                return;
            }
            catch (System.Exception e)
            {
                throw new Exception(CoordinatorText.GetText(TextId.SqlServer_SqlPackageExeFailed), e);
            }
        }

        /// <summary>
        /// Replaces the password and user ID values with five asterisks and rebuilds the string,
        /// leaving all other keys as they were; invalid connection-string text makes the builder
        /// throw.
        /// </summary>
        public string CensorSqlServerConnectionString(string connectionString)
        {
            SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder(connectionString);

            if (connectionStringBuilder.ContainsKey("password"))
            {
                connectionStringBuilder["password"] = "*****";
            }

            if (connectionStringBuilder.ContainsKey("User ID"))
            {
                connectionStringBuilder["User ID"] = "*****";
            }

            return connectionStringBuilder.ToString();
        }

        /// <summary>
        /// Renames the newest database found on this instance to DatabaseName; nothing happens when
        /// none is found or when it already has that name.
        /// </summary>
        private void RenameOldDatabase(string serverAndInstanceName)
        {
            string oldDatabaseName = GetMostRecentTruNavDatabase(serverAndInstanceName);
            string newDatabaseName = DatabaseName;

            // No Database found, return
            if (oldDatabaseName == null)
                return;

            // TruNav Database already exists, don't rename
            if (oldDatabaseName == newDatabaseName)
                return;

            string status = string.Format("Renaming SQL Server database from {0} to {1}", oldDatabaseName, newDatabaseName);
            FireStatusMessage(status);

            // The sentinel keeps the failure message readable when the exception comes before the
            // connection string is built, since the censor call would parse it.
            string oldConnectionString = "<not set>";
            try
            {
                oldConnectionString = GetConnectionString(serverAndInstanceName, oldDatabaseName);
                using (SqlConnection connection = new SqlConnection(oldConnectionString))
                {
                    connection.Open();

                    // SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions and rolls back their
                    // open work, as sp_renamedb needs exclusive use; doubling ] keeps a name
                    // containing it inside the brackets.
                    string statement = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", oldDatabaseName.Replace("]", "]]"));
                    ExecuteStatement(connection, statement);

                    // Single quotes are doubled for the string literals, so a name a'b is sent as
                    // 'a''b'.
                    statement = string.Format("EXEC sys.sp_renamedb '{0}', '{1}'", oldDatabaseName.Replace("'", "''"), newDatabaseName.Replace("'", "''"));
                    ExecuteStatement(connection, statement);

                    // Restores multi-user access on the database under its new name.
                    statement = string.Format("ALTER DATABASE [{0}] SET MULTI_USER", newDatabaseName.Replace("]", "]]"));
                    ExecuteStatement(connection, statement);
                }
            }
            catch (System.Exception e)
            {
                // The connection string in this message is masked.
                status = string.Format(CoordinatorText.GetText(TextId.SqlServer_DbRenameFailed), oldDatabaseName, SqlServer.DatabaseName, oldConnectionString == "<not set>" ? oldConnectionString : CensorSqlServerConnectionString(oldConnectionString));
                throw new Exception(status, e);
            }
        }

        /// <summary>
        /// Runs one text statement on the caller's open connection and disposes the command; no
        /// result is read and exceptions propagate.
        /// </summary>
        private void ExecuteStatement(SqlConnection connection, string statement)
        {
            using (SqlCommand cmd = connection.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = statement;
                cmd.ExecuteNonQuery();
            }
        }

        #region SQL Server Authentication Methods

        /// <summary>
        /// Checks if SQL Server instance is in Windows Authentication only mode.
        /// </summary>
        /// <param name="sqlServerInstance">The name of the SQL Server installed.</param>
        /// <returns>[True] if SQL Server is in Windows Authentication only mode.</returns>
        public bool IsSqlServerWindowsAuthenticationMode(string sqlServerInstance)
        {
            // Connects with the current credentials, so an instance that rejects them makes this
            // return false rather than report its mode.
            SqlConnection conn = null;
            try
            {
                string masterConnectionString = GetMasterConnectionString(sqlServerInstance);
                conn = new SqlConnection(masterConnectionString);
                conn.Open();

                SqlCommand cmd = new SqlCommand();
                // SERVERPROPERTY('IsIntegratedSecurityOnly') yields 1 for Windows-only and 0 for
                // mixed mode, and Convert.ToBoolean maps 1 to true.
                cmd.CommandText = "SELECT CASE SERVERPROPERTY('IsIntegratedSecurityOnly') WHEN 1 THEN 1 WHEN 0 THEN 0 END as [Authentication Mode];";
                cmd.CommandType = CommandType.Text;
                cmd.Connection = conn;

                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    // This SqlServer can be accessed using "SQL Server Authentication" or "Windows Authentication and SQL Server Authentication"
                    // 0 = Mixed Mode.
                    // 1 = Windows Authentication Only.
                    return Convert.ToBoolean(result);
                }
            }
            catch (SqlException sqlException)
            {
                // The inner exception is reported when there is one, otherwise the SqlException
                // itself.
                string exceptionMessage = (sqlException.InnerException ?? sqlException).ToString();
                FireStatusMessage(exceptionMessage);
                return false;
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
            return false;
        }

        /// <summary>
        /// Checks if a connection can be made to the Sql Server using the current credentials.
        /// </summary>
        /// <returns>True if it can be connected to the Sql Server using the current credentials.</returns>
        public bool CheckSqlConnection(string sqlServerInstance)
        {
            // Only SqlException counts as a failed connection; an exception raised while building
            // the connection string still propagates.
            string masterConnectionString = GetMasterConnectionString(sqlServerInstance);
            using (SqlConnection connection = new SqlConnection(masterConnectionString))
            {

                try
                {
                    connection.Open();
                    return true;
                }
                catch (SqlException)
                {
                    // Connection Failed. Exception occured. Return false to indicate failure
                    return false;
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                }
            }
        }

        #endregion SQL Server Authentication Methods

        /// <summary>
        /// Runs every step on one connection to DatabaseName; any failure is wrapped in the upgrade
        /// error message with the original as inner exception.
        /// </summary>
        private void UpgradeDatabase(string instanceName, string oldTruNavVersion, bool useExistingDatabase)
        {
            FireStatusMessage("Upgrading SQL Server database to latest version");

            string connectionString = GetConnectionString(instanceName, DatabaseName);
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    // Camera clean-up comes first; the two schema steps and the SVR device purge
                    // follow in this order on every upgrade.
                    UpdateTo40Sp3Schema(connection);

                    //  Do not add any modifications above this point.
                    UpdateTo50Schema(connection);
                    UpdateTo50Sp2Schema(connection);

                    DeviceDeleteSvr(connection);


                    // Encryption runs only when an old version is given, the existing database was
                    // kept, and that version is below 7.0.0.0.
                    if (!string.IsNullOrWhiteSpace(oldTruNavVersion))
                    {
                        if (useExistingDatabase)
                        {
                            FireStatusMessage(string.Format("Encrypting the existing SQLServer database for version {0}", oldTruNavVersion));
                            Version lastTruNavVersion = new Version(oldTruNavVersion);
                            Version truNav7GAentry = new Version(7, 0, 0, 0);

                            if (lastTruNavVersion.CompareTo(truNav7GAentry) < 0)
                            {
                                EncryptDeviceTableUserNamePassword(connection);
                                EncryptCameraTableUserNamePassword(connection);
                                EncryptUserTableUserName(connection);
                                EncryptSettingServerUserNameAndPassword(connection);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new Exception(CoordinatorText.GetText(TextId.SqlServer_DbUpgradeError), e);
            }

        }

        private void EncryptDeviceTableUserNamePassword(SqlConnection conn)
        {
            // All rows are read into a DataSet before any update, so no data reader is open on the
            // shared connection while the update commands run.
            SqlDataAdapter da = new SqlDataAdapter("Select DeviceId, EtherNetUsername, EtherNetPassword from Device;", conn);
            DataSet ds = new DataSet();
            da.Fill(ds, "Device");

            SqlCommand cmd = null;
            cmd = conn.CreateCommand();
            // One command is reused for every row, with its parameters rebuilt on each pass.
            cmd.CommandText = "Update Device set EtherNetUsername=@EtherNetUsernameEnc, EtherNetPassword=@EtherNetPasswordEnc where DeviceId=@DeviceId;";
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Reset the parameters so they don't carry the values from the last iteration
                cmd.Parameters.Clear();

                SqlServerParameterAdd(cmd, "@DeviceId", SqlDbType.Int, row["DeviceId"]);
                // Each value goes to Sqlite.Encrypt with the row's DeviceId; a NULL column reaches
                // it as an empty string, because DBNull.ToString returns one.
                SqlServerParameterAdd(cmd, "@EtherNetUsernameEnc", SqlDbType.NVarChar, Sqlite.Encrypt(Convert.ToInt32(row["DeviceId"]), row["EtherNetUsername"].ToString()));
                SqlServerParameterAdd(cmd, "@EtherNetPasswordEnc", SqlDbType.NVarChar, Sqlite.Encrypt(Convert.ToInt32(row["DeviceId"]), row["EtherNetPassword"].ToString()));

                cmd.ExecuteNonQuery();
            }

            if (da != null)
            {
                da.Dispose();
                da = null;
            }

            if (ds != null)
            {
                ds.Dispose();
                ds = null;
            }
            FireStatusMessage("Done encrypting the existing SQLServer device table.");
        }

        private void EncryptCameraTableUserNamePassword(SqlConnection conn)
        {
            // Same read-then-update pattern as the device table, keyed by CameraId.
            SqlDataAdapter da = new SqlDataAdapter("Select CameraId, UserName, Password from Camera;", conn);
            DataSet ds = new DataSet();
            da.Fill(ds, "Camera");

            SqlCommand cmd = null;
            cmd = conn.CreateCommand();
            cmd.CommandText = "Update Camera set UserName=@UsernameEnc, Password=@PasswordEnc where CameraId=@CameraId;";
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Reset the parameters so they don't carry the values from the last iteration
                cmd.Parameters.Clear();

                SqlServerParameterAdd(cmd, "@CameraId", SqlDbType.Int, row["CameraId"]);
                SqlServerParameterAdd(cmd, "@UsernameEnc", SqlDbType.NVarChar, Sqlite.Encrypt(Convert.ToInt32(row["CameraId"]), row["UserName"].ToString()));
                SqlServerParameterAdd(cmd, "@PasswordEnc", SqlDbType.NVarChar, Sqlite.Encrypt(Convert.ToInt32(row["CameraId"]), row["Password"].ToString()));

                cmd.ExecuteNonQuery();
            }

            if (da != null)
            {
                da.Dispose();
                da = null;
            }

            if (ds != null)
            {
                ds.Dispose();
                ds = null;
            }
            FireStatusMessage("Done encrypting the existing SQLServer camera table.");
        }

        private void EncryptUserTableUserName(SqlConnection conn)
        {
            // User is bracketed because it is a reserved word in T-SQL.
            SqlDataAdapter da = new SqlDataAdapter("Select UserId, UserName, ChallengeAnswer from [User];", conn);
            DataSet ds = new DataSet();
            da.Fill(ds, "User");

            SqlCommand cmd = null;
            cmd = conn.CreateCommand();
            cmd.CommandText = "Update [User] set UserName=@UsernameEnc, ChallengeAnswer=@ChallengeAnswerEnc where UserId=@UserId;";
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Reset the parameters so they don't carry the values from the last iteration
                cmd.Parameters.Clear();

                SqlServerParameterAdd(cmd, "@UserId", SqlDbType.Int, row["UserId"]);
                // The user name is lowercased and encrypted with Sqlite.UserKey instead of the row
                // id; the challenge answer first goes through Sqlite.DecodeString and is then
                // encrypted with the UserId.
                SqlServerParameterAdd(cmd, "@UsernameEnc", SqlDbType.VarChar, Sqlite.Encrypt(Sqlite.UserKey, row["UserName"].ToString().ToLower()));
                SqlServerParameterAdd(cmd, "@ChallengeAnswerEnc", SqlDbType.NVarChar, Sqlite.Encrypt(Convert.ToInt32(row["UserId"]), Sqlite.DecodeString(row["ChallengeAnswer"].ToString())));
                cmd.ExecuteNonQuery();
            }

            if (da != null)
            {
                da.Dispose();
                da = null;
            }

            if (ds != null)
            {
                ds.Dispose();
                ds = null;
            }
            FireStatusMessage("Done encrypting the existing SQLServer User table.");
        }

        /// <summary>
        /// Reads the GlobalConfigSettings XML through one stored procedure, deserializes it into
        /// SettingsServer, encrypts the SMTP credentials, and writes the re-serialized XML back
        /// through another procedure.
        /// </summary>
        private void EncryptSettingServerUserNameAndPassword(SqlConnection conn)
        {
            SqlCommand cmd;
            cmd = SqlServerCommandCreate(conn, "SN2_SP_Settings_GetServerState");
            SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, "GlobalConfigSettings");
            // The stored state comes back as XML. The commands are not disposed.
            System.Xml.XmlReader reader = cmd.ExecuteXmlReader();

            // puts the xml into an XmlDocument for conversion into another type
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            // With no resolver, loading does not fetch external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(reader);
            // Closed before another command runs on this connection, which cannot execute while
            // this reader is still open.
            reader.Close();

            // puts the xml into an XmlReader, which is appropriate to give as an argument to XmlSerializer
            System.Xml.XmlNodeReader xmlNodeReader = new System.Xml.XmlNodeReader(xmlDoc.DocumentElement);

            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingsServer));
            SettingsServer settingsServer = xmlSerializer.Deserialize(xmlNodeReader) as SettingsServer;
            // Only Business.SmtpUsername and SmtpPassword change, both encrypted with
            // Sqlite.UserAdmin, before the object is serialized again.
            settingsServer.Business.SmtpUsername = Sqlite.Encrypt(Sqlite.UserAdmin, settingsServer.Business.SmtpUsername);
            settingsServer.Business.SmtpPassword = Sqlite.Encrypt(Sqlite.UserAdmin, settingsServer.Business.SmtpPassword);

            xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SettingsServer));
            StringWriter textWriter = new StringWriter();
            xmlSerializer.Serialize(textWriter, settingsServer);

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            // The serialized text is loaded into a document so its root element can be passed to
            // the Xml parameter through an XmlNodeReader.
            doc.LoadXml(textWriter.ToString());
            cmd.Parameters.Clear();
            string xmlToUpdate = doc.DocumentElement.OuterXml;

            cmd = SqlServerCommandCreate(conn, "SN2_SP_Settings_UpdateServerState");
            SqlServerParameterAdd(cmd, "@Key", SqlDbType.VarChar, "GlobalConfigSettings");
            SqlServerParameterAdd(cmd, "@Data", SqlDbType.Xml, new System.Xml.XmlNodeReader(doc.DocumentElement));
            SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.VarChar, @"admin");
            cmd.ExecuteNonQuery();                    
            FireStatusMessage("Done encrypting the existing SQLServer ServerState table.");
        }

        /// <summary>
        /// Purges every device whose DeviceTypeCode is SVR, one stored-procedure call per device.
        /// </summary>
        private void DeviceDeleteSvr(SqlConnection cn)
        {
            List<int> deviceIds = new List<int>();

            string sql = @"Select DeviceId from Device where DeviceTypeCode = 'SVR';";
            SqlCommand newCommand = new SqlCommand(sql, cn);
            // The ids are collected and the reader closed first, because the purge commands run on
            // the same connection.
            using (SqlDataReader rdr = newCommand.ExecuteReader())
            {
                while (rdr.Read())
                    deviceIds.Add(Convert.ToInt32(rdr["DeviceId"]));
            }


            // Now purge all IDs
            foreach (int deviceId in deviceIds)
            {
                SqlCommand cmd = SqlServerCommandCreate(cn, "SN2_SP_PurgeDevice");
                SqlServerParameterAdd(cmd, "@DeviceId", SqlDbType.Int, deviceId);
                // @ReturnValue is sent as a 4-byte in/out integer starting at DefaultValue, -1.
                SqlServerParameterAdd(cmd, "@ReturnValue", SqlDbType.Int, 4, ParameterDirection.InputOutput, DefaultValue);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;
            }
        }

        // Parameter to be used with Stored Procedure
        private void SqlServerParameterAdd(SqlCommand command, string name, System.Data.SqlDbType type, int length, System.Data.ParameterDirection direction, object value)
        {
            // Sets an explicit size, for parameters where the length must be given.
            SqlParameter param = new SqlParameter(name, type, length);
            param.Direction = direction;
            param.Value = value;
            command.Parameters.Add(param);
        }

        // Command that calls the specified stored procedure
        private SqlCommand SqlServerCommandCreate(SqlConnection connection, string spName)
        {
            // The caller owns the returned command and disposes it when needed.
            SqlCommand command = connection.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = spName;
            return command;
        }

        private void SqlServerParameterAdd(SqlCommand command, string name, System.Data.SqlDbType type, object value)
        {
            // Shorthand for an input parameter whose size the provider takes from the type and
            // value.
            SqlServerParameterAdd(command, name, type, System.Data.ParameterDirection.Input, value);
        }

        // Parameter to be used with Stored Procedure
        private void SqlServerParameterAdd(SqlCommand command, string name, System.Data.SqlDbType type, System.Data.ParameterDirection direction, object value)
        {
            SqlParameter param = new SqlParameter(name, type);
            param.Direction = direction;
            param.Value = value;
            command.Parameters.Add(param);
        }

        private void UpdateTo40Sp3Schema(SqlConnection connection)
        {
            // Deletes cameras without Settings numbered above 15 on TVR60 devices, then every
            // camera without Settings on TVN40 devices; rows that have Settings are kept.
            string sql = "Delete From [Camera] Where CameraNumber > 15 AND Settings IS NULL AND DeviceId IN (Select DeviceId FROM [Device] Where DeviceTypeCode = 'TVR60')";
            using (SqlCommand cmd = new SqlCommand(sql, connection))
            {
                cmd.ExecuteNonQuery();
            }

            sql = "Delete From [Camera] Where Settings IS NULL AND DeviceId IN (Select DeviceId FROM [Device] WHERE DeviceTypeCode = 'TVN40')";
            using (SqlCommand cmd = new SqlCommand(sql, connection))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Only "(local)" is rewritten, so "(local)\MSSQLSERVER" becomes "localhost\MSSQLSERVER"
        /// and other names pass through unchanged.
        /// </summary>
        public string GetInstalledSqlServerInstanceName()
        {
            // Fetch the Instance Name
            string instanceName = UserProperties.SqlServerInstanceName;

            // If instance name is DEFAULT i.e. MSSQLSERVER, we have to use localhost instead of (local)
            // This is due to the problem of opening connection to MSSQlserver using (local) for sqlserver authentication. 
            instanceName = instanceName.Replace("(local)", "localhost");
            return instanceName;
        }
        /// <summary>
        /// Every failure, including a failed drop, is only reported as status and never thrown, so
        /// callers cannot learn the outcome from exceptions.
        /// </summary>
        public void DeleteInstalledTruNavDatabase(string serverAndInstanceName)
        {
            try
            {
                FireStatusMessage("Deleting TruNav database in SQL Server...");

                if (!IsInstalled)
                {
                    FireStatusMessage("SQL Server not installed");
                    return;
                }

                if (serverAndInstanceName == null)
                {
                    FireStatusMessage("SQL Server instance not found");
                    return;
                }

                FireStatusMessage(String.Format("SQL Server instance name = {0}", serverAndInstanceName));

                // The name comes from ExistingTruNavDatabase, which scans all registered
                // instances, while the drop runs on serverAndInstanceName.
                string oldDatabaseName = ExistingTruNavDatabase;
                if (oldDatabaseName == null)
                {
                    FireStatusMessage("No TruNav database found");
                    return;
                }

                string oldConnectionString = GetConnectionString(serverAndInstanceName, oldDatabaseName);

                FireStatusMessage(String.Format("SQL Server connection string = {0}", CensorSqlServerConnectionString(oldConnectionString)));

                using (SqlConnection connection = new SqlConnection(oldConnectionString))
                {
                    connection.Open();

                    string statement = string.Format("ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE", oldDatabaseName.Replace("]", "]]"));
                    ExecuteStatement(connection, statement);

                    // The session is connected to the database being dropped, and DROP DATABASE
                    // fails on a database in use, so the session moves to master first.
                    statement = string.Format("USE master");
                    ExecuteStatement(connection, statement);

                    statement = string.Format("DROP DATABASE [{0}]", oldDatabaseName.Replace("]", "]]"));
                    ExecuteStatement(connection, statement);
                }
            }
            catch (System.Exception e)
            {
                 FireStatusMessage(string.Format("Couldn't delete TruNav database in SQL Server. ({0})", e.ToString()));
            }
        }



        #region Update schema functions

        private void UpdateTo50Schema(SqlConnection connection)
        {
        }

        private void UpdateTo50Sp2Schema(SqlConnection connection)
        {
        }



        #endregion Update schema functions


        #region Helper methods

        /// <summary>
        /// Does nothing while no handler is set; an exception thrown by the handler propagates to
        /// whichever method reported status.
        /// </summary>
        private void FireStatusMessage(string text)
        {
            if (StatusMessage == null)
                return;
            StatusMessage(text);
        }
        /// <summary>
        /// Public field, so handlers can be assigned or combined with +=; receives progress text
        /// and SqlPackage standard output.
        /// </summary>
        public StringHandler StatusMessage;
        private void FireStandardErrorGenerated(string text)
        {
            if (ErrorMessage == null)
                return;
            ErrorMessage(text);
        }
        /// <summary>
        /// Receives the SqlPackage standard error text forwarded from Shell; null means that text
        /// is dropped.
        /// </summary>
        public StringHandler ErrorMessage;

        #endregion Helper methods
    }
}
