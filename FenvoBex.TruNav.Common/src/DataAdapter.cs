/*
 * Routes access control panel reads and writes to one of three backends, chosen by DatabaseType: a
 * local SQLite database, a SQL Server database reached through ConnectionString, or a remote web
 * service reached through a ClientWebService built from WebServiceUri. A populate call merges the
 * fetched DataSet into the shared DataStore, then returns that DataSet to the caller as encrypted
 * DataContract XML. Add, update and delete each go to the selected backend and then call
 * LastActivityUpdateAccessControlPanel. ServerTimeout should be set before WebServiceUri, because
 * the timeout is read only when the client is built. The static fields in the later regions (last
 * activity, waiting clients, the notify timer, dataset change tracking, the mutex) are shared by
 * every DataAdapter instance in the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.Threading;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Runtime.Serialization;
using System.Management;
using System.ServiceProcess;
using System.IO;
using QlmLicenseLib;
using FenvoBex.TruNav;


namespace FenvoBex.TruNav.Common
{
    public partial class DataAdapter
    {
        /// <summary>
        /// Typed in-memory dataset that populate results are merged into, and whose table schemas
        /// are cloned to package rows for the web service.
        /// </summary>
        private DataStore _dataStore;
        /// <summary>
        /// Built by the WebServiceUri setter and null until then, so every Remote path,
        /// IsServiceRunningRemotely and the IsServerPresent setter need that setter to have run
        /// first.
        /// </summary>
        private ClientWebService _clientWebService;
        private CoordinatorSettings _settings;
        private CoordinatorLicensing _coordinatorLicensing;
        /// <summary>
        /// Read fresh by each SQL Server method on every call, so a new value takes effect on the
        /// next call without rebuilding anything.
        /// </summary>
        private string _connectionString;  // For SqlServer only.
        private string _webServiceUri;
        /// <summary>
        /// Seconds; it is turned into a TimeSpan only when the web service client is created.
        /// </summary>
        private int _serverTimeout;
        /// <summary>
        /// Selects the backend in every switch below, and IsServerLocal and IsServerPresent are
        /// derived from it.
        /// </summary>
        private DatabaseType _databaseType;
        private DatabaseType _databaseTypeServer;
        /// <summary>
        /// Captured from the constructing thread and replaceable through the Dispatcher property.
        /// </summary>
        private System.Windows.Threading.Dispatcher _dispatcher;
        private const int DefaultValue = -1;
        public CoordinatorLicensing CoordinatorLicensing { get { return _coordinatorLicensing; } }
        /// <summary>
        /// A new GUID for each instance; it is a public field, so callers can overwrite it.
        /// </summary>
        public Guid SessionId = System.Guid.NewGuid();

        public string ConnectionString 
        { 
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// A null or empty value is ignored, which keeps the previous URI and client. A non-empty
        /// value always replaces the client, even when the URI is unchanged. Example: with
        /// ServerTimeout 30, the new client gets a 30 second timeout; with ServerTimeout still 0,
        /// it gets TimeSpan.Zero.
        /// </summary>
        public string WebServiceUri
        {
            get { return _webServiceUri; }
            set 
            { 
                if(string.IsNullOrEmpty(value))
                    return;
                _webServiceUri = value;
                _clientWebService = new ClientWebService(_webServiceUri, TimeSpan.FromSeconds(this.ServerTimeout));
            }
        }

        /// <summary>
        /// Changing this does not rebuild an existing client; the new timeout is used only when
        /// WebServiceUri is next set to a non-empty value.
        /// </summary>
        public int ServerTimeout
        {
            get { return _serverTimeout; }
            set { _serverTimeout = value; }
        }

        /// <summary>
        /// True for every value except Remote, including any DatabaseType value that the switches
        /// below do not handle.
        /// </summary>
        public bool IsServerLocal
        {
            get { return !(_databaseType == DatabaseType.Remote); ; }
        }

        /// <summary>
        /// SqLite and SqlServer report present without any connection test; Remote asks the web
        /// client; any other type reports false. The setter writes to the web client whatever the
        /// type is, so it needs a client to exist.
        /// </summary>
        public bool IsServerPresent
        {
            get 
            {
                if (this.DatabaseType == DatabaseType.SqLite || 
                    this.DatabaseType == DatabaseType.SqlServer)
                {
                    return true;
                }
                 else if (this.DatabaseType == DatabaseType.Remote)
                 {
                     return _clientWebService.IsServerPresent;
                 }
                 else
                 {
                     return false;
                 } 
            }
            set { _clientWebService.IsServerPresent = value; }
        }

        private const string DefaultSaUsername = "U0E=";
        private const string DefaultSaPassword = "SA_PASSWORD_BASE64_PLACEHOLDER";

        private Dictionary<Guid, int> PotentiallyOfflineClients = new Dictionary<Guid, int>();
        private const int PURGE_TIMEOUT_VALUE = 300;

        private bool _populatingDevicesAndCameras;

        /// <summary>
        /// Changing this redirects all later calls, because each public operation reads it again at
        /// call time.
        /// </summary>
        public DatabaseType DatabaseType
        {
            get { return _databaseType; }
            set { _databaseType = value; }
        }

        public DatabaseType DatabaseTypeServer
        {
            get { return _databaseTypeServer; }
            set { _databaseTypeServer = value; }
        }


        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        /// <summary>
        /// Takes the dispatcher of the calling thread, so the adapter should be built on the thread
        /// whose dispatcher it is meant to use. It does not create the web service client; for
        /// Remote use, WebServiceUri must be set afterwards.
        /// </summary>
        public DataAdapter(DataStore dataStore, CoordinatorSettings settings)
        {
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _dataStore = dataStore;
            _settings = settings;
            _coordinatorLicensing = new CoordinatorLicensing();
        }

        /// <summary>
        /// An empty version fails at once. A null version throws NullReferenceException at the
        /// Length check. Local backends accept any non-empty version without asking anyone, and
        /// only Remote asks the server.
        /// </summary>
        public bool AuthenticateClientVersion(string userName, string clientVersion)
        {
            if(clientVersion.Length == 0)
                return false;

            if (IsServerLocal)
                return true;
                
             try
             {
                 return _clientWebService.AuthenticateClientVersion(userName, clientVersion);
             }
             catch (Exception ex)
             {
                 // An unreachable endpoint, seen either directly or one level inside, becomes
                 // ServerNotFoundException so callers can tell that case apart. Any other failure
                 // is rethrown with a localized message that includes WebServiceUri, with the
                 // original exception kept as the inner exception.
                 if(EndPointNotFound(ex))
                {
                    throw new ServerNotFoundException();
                }

                throw new System.Exception(
                    string.Format(CoordinatorText.GetText(TextId.CoordinatorLogin_ErrorAuthenticateClientVersion),
                WebServiceUri), ex); 
             }   
        }

        //This could be an exception within an exception 
        private bool EndPointNotFound(Exception ex)
        {
            // Looks only at the exception itself and its immediate inner exception. Example:
            // Exception wrapping CommunicationException wrapping EndpointNotFoundException returns
            // false, because the match is two levels down.
            if (ex is System.ServiceModel.EndpointNotFoundException)
            {
                return true;
            }
            else
            {
                if (ex.InnerException == null)
                {
                    return false;
                }
                else if (ex.InnerException is System.ServiceModel.EndpointNotFoundException)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Calls the web client without checking DatabaseType, so it depends on WebServiceUri
        /// having been set even when the backend is local.
        /// </summary>
        public bool IsServiceRunningRemotely(ServiceType service)
        {
            return _clientWebService.IsServiceRunningRemotely(service);  
        }
    
        /// <summary>
        /// Null gives an empty builder. Otherwise it holds the outer message and at most one inner
        /// message, each followed by a newline; messages nested deeper are dropped.
        /// </summary>
        private StringBuilder GetExceptionMessages(Exception ex)
        {
            StringBuilder sb = new StringBuilder();

            if (ex == null)
                return sb;

            sb.AppendLine(ex.Message);
            if (ex.InnerException == null)
                return sb;

            sb.AppendLine(ex.InnerException.Message);
            return sb;
        }
  
        /// <summary>
        /// Serializes the DataSet with DataContractSerializer into memory and decodes the bytes as
        /// UTF-8 text.
        /// </summary>
        public static string GetDataContractXml(DataSet ds)
        {
            DataContractSerializer dcs = new DataContractSerializer(typeof(DataSet));
            MemoryStream ms = new MemoryStream();
            dcs.WriteObject(ms as Stream, ds);

            // GetBuffer returns the stream's whole internal array, which is usually longer than
            // the data written, so decoding stops at ms.Length to leave out the unused trailing
            // bytes.
            return Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length);
        }

        #region AccessControlPanels

        /// <summary>
        /// Fetches panels from the selected backend, merges them into the DataStore and returns the
        /// fetched DataSet, serialized and encrypted. For a DatabaseType outside the three cases,
        /// ds stays null and is still passed to GetDataContractXml.
        /// </summary>
        public byte[] AccessControlPanelsPopulate()
        {
            DataSet ds = null;

            switch (this.DatabaseType)
            {
                case DatabaseType.SqLite:
                    ds = AccessControlPanelsPopulateSqlite();

                    // SQLite and Remote results go through MergeUsingIgnoreSchema, while the SQL
                    // Server result below is merged with a plain Merge.
                    if (ds != null)
                        MergeUsingIgnoreSchema(ds);

                    break;

                case DatabaseType.SqlServer:
                    ds = AccessControlPanelsPopulateSqlServer();
                    if (ds != null)
                        _dataStore.Merge(ds);
                    break;

                case DatabaseType.Remote:
                    ds = AccessControlPanelsPopulateRemote();

                    if (ds != null)
                        MergeUsingIgnoreSchema(ds);
                    break;

            }
            // What gets encrypted is only the DataSet returned by the backend, not the whole
            // DataStore.
            return Encrypter.Encrypt(GetDataContractXml(ds));
        }

        /// <summary>
        /// Rows come back ordered by Title ascending. The default adapter table name "Table" and
        /// the DataStore table name are both passed to SqliteDataSetGet.
        /// </summary>
        private DataSet AccessControlPanelsPopulateSqlite()
        {
            DataSet ds = null;
            SQLiteConnection sConnection = null;
            SQLiteCommand cmd = null;
            try
            {

                sConnection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(sConnection);

                cmd.CommandText = "Select * From AccessControlPanel Order By Title ASC";
                string[] tableNames = new string[] { "Table", _dataStore.AccessControlPanel.TableName };
                ds = SqliteDataSetGet(cmd, tableNames);


            }
            finally
            {
                // Runs even when the query throws, so the command is disposed and the connection
                // closed on every exit path.
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(sConnection);
            }

            return ds;
        }

        /// <summary>
        /// There is no ORDER BY here, unlike the SQLite query, so the row order is whatever SQL
        /// Server returns. The connection is closed in finally, whatever the outcome.
        /// </summary>
        private DataSet AccessControlPanelsPopulateSqlServer()
        {
            DataSet ds = null;

            SqlConnection sConnection = null;

            try
            {
                sConnection = SqlServerConnectionOpen(ConnectionString);

                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sConnection;
                cmd.CommandText = "Select * from AccessControlPanel";
                string[] tableNames = new string[] { "Table", _dataStore.AccessControlPanel.TableName };
                ds = SqlServerDataSetGet(cmd, tableNames);
            }
            finally
            {
                SqlServerConnectionClose(sConnection);
            }
            return ds;

        }

        /// <summary>
        /// Returns the service's DataSet as it is; exceptions from the call are not caught here.
        /// </summary>
        private DataSet AccessControlPanelsPopulateRemote()
        {
            return _clientWebService.AccessControlPanelsPopulate();
        }

        /// <summary>
        /// SQLite returns -1 for a duplicate address, port and MAC, -2 for a duplicate title and
        /// MAC, and 0 if the insert gave back no id. SQL Server and Remote return the new id, and
        /// an unhandled DatabaseType returns 0. The last activity update runs after every
        /// non-throwing path, including the -1 and -2 results, and is skipped if an exception
        /// escapes.
        /// </summary>
        public int AccessControlPanelAdd(DataStore.AccessControlPanelRow row)
        {
            int rowId = 0;

            //Insert new Row
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    rowId = AccessControlPanelAddSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    rowId = AccessControlPanelAddSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    rowId = AccessControlPanelAddRemote(row);
                    break;
            }
            LastActivityUpdateAccessControlPanel();

            return rowId;
        }

        /// <summary>
        /// Makes two duplicate checks and then the insert on one connection and one command,
        /// reusing the command with its parameters cleared between steps.
        /// </summary>
        private int AccessControlPanelAddSqlite(DataStore.AccessControlPanelRow row)
        {
            int id = 0;
            SQLiteConnection sConnection = null;
            SQLiteCommand cmd = null;

            try
            {
                sConnection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(sConnection);

                //Determine if there is a panel with matching Host IPAddress and port number and macaddress:
                cmd.CommandText = "Select Id from AccessControlPanel where Address = @panelAddress and Port = @port and MacAddress = @macAddress";
                cmd.Parameters.Add(new SQLiteParameter("@panelAddress"));
                cmd.Parameters["@panelAddress"].Value = row.Address;
                cmd.Parameters.Add(new SQLiteParameter("@port"));
                cmd.Parameters["@port"].Value = row.Port;
                cmd.Parameters.Add(new SQLiteParameter("@macAddress"));
                cmd.Parameters["@macAddress"].Value = row.MacAddress;

                // ExecuteScalar returns null when no row matches, so any non-null value means a
                // panel already has this address, port and MAC. The early return still passes
                // through finally.
                object existingControlPanelId = cmd.ExecuteScalar();
                if (existingControlPanelId != null)
                {
                    // Duplicate address.
                    id = -1;
                    return id;
                }

                //Determine if there is a panel with matching title and macaddress:
                cmd.CommandText = "Select Id from AccessControlPanel where Title = @title and MacAddress = @macAddress";
                // Clears the three parameters of the first query before binding the ones the title
                // query uses.
                cmd.Parameters.Clear();

                cmd.Parameters.Add(new SQLiteParameter("@title"));
                cmd.Parameters["@title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@macAddress"));
                cmd.Parameters["@macAddress"].Value = row.MacAddress;

                // A match on title together with MAC address is reported as -2, separate from the
                // address clash above.
                existingControlPanelId = cmd.ExecuteScalar();
                if (existingControlPanelId != null)
                {
                    // Duplicate title.
                    id = -2;
                    return id;
                }

                // The insert and last_insert_rowid() run in one command on the same connection, so
                // ExecuteScalar returns the id of this insert. _RlmDateTime is set by SQLite's
                // local clock, not taken from row._RlmDateTime as the SQL Server path does.
                cmd.CommandText = "INSERT INTO AccessControlPanel(AccessControlFolderId, Title, Type, Address, Port, MacAddress, Manufacturer, FirmwareVersion, SerialNumber, Model, UserName, Password, IsSslEnable, Settings, _RlmUserName, _RlmDateTime) " +
                                        "VALUES ( @PanelFolderId, @Title, @Type, @Address, @Port, @MacAddress, @Manufacturer, @FirmwareVersion, @SerialNumber, @Model, @UserName, @Password, @IsSslEnable, @settings,  @RlmUserName, DATETIME('now', 'localtime')); " +
                                        " SELECT last_insert_rowid() AS [Id]";
                // Drops the title query parameters before binding the full insert parameter set.
                cmd.Parameters.Clear();

                // AccessControlFolderId, Title, Type, Address, Port, MacAddress, Manufacturer,
                // Model, IsSslEnable and _RlmUserName are read with no null check, and a typed row
                // getter throws on a null column, so these must hold values before the call.
                cmd.Parameters.Add(new SQLiteParameter("@PanelFolderId"));
                cmd.Parameters["@PanelFolderId"].Value = row.AccessControlFolderId;
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@Type"));
                cmd.Parameters["@Type"].Value = row.Type;
                cmd.Parameters.Add(new SQLiteParameter("@Address"));
                cmd.Parameters["@Address"].Value = row.Address;
                cmd.Parameters.Add(new SQLiteParameter("@Port"));
                cmd.Parameters["@Port"].Value = row.Port;
                cmd.Parameters.Add(new SQLiteParameter("@MacAddress"));
                cmd.Parameters["@MacAddress"].Value = row.MacAddress;
                cmd.Parameters.Add(new SQLiteParameter("@Manufacturer"));
                cmd.Parameters["@Manufacturer"].Value = row.Manufacturer;
                cmd.Parameters.Add(new SQLiteParameter("@FirmwareVersion"));
                // The IsXxxNull checks come first because reading a null typed column through its
                // property throws; a null column is stored as DBNull instead.
                cmd.Parameters["@FirmwareVersion"].Value = row.IsFirmwareVersionNull() == true ? Convert.DBNull : row.FirmwareVersion;
                cmd.Parameters.Add(new SQLiteParameter("@SerialNumber"));
                cmd.Parameters["@SerialNumber"].Value = row.IsSerialNumberNull() == true ? Convert.DBNull : row.SerialNumber;
                cmd.Parameters.Add(new SQLiteParameter("@Model"));
                cmd.Parameters["@Model"].Value = row.Model;
                cmd.Parameters.Add(new SQLiteParameter("@UserName"));
                // Username, Password and Settings follow the same rule: a null column becomes
                // DBNull in the database.
                if (row.IsUsernameNull() == true)
                {
                    cmd.Parameters["@UserName"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@UserName"].Value = row.Username;
                }

                cmd.Parameters.Add(new SQLiteParameter("@Password"));
                if (row.IsPasswordNull() == true)
                {
                    cmd.Parameters["@Password"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@Password"].Value = row.Password;
                }

                cmd.Parameters.Add(new SQLiteParameter("@IsSslEnable"));
                cmd.Parameters["@IsSslEnable"].Value = row.IsSslEnable;
                cmd.Parameters.Add(new SQLiteParameter("@settings"));
                if (row.IsSettingsNull() == true)
                {
                    cmd.Parameters["@settings"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@settings"].Value = row.Settings;
                }
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;

                // The new id is written back to the caller's row so it matches the database.
                // Example: last_insert_rowid 17 sets row.Id to 17 and returns 17. A null result
                // falls through to return 0.
                object lastInsertedRowId = cmd.ExecuteScalar();
                if (lastInsertedRowId != null)
                {
                    id = Convert.ToInt32(lastInsertedRowId);
                    row.Id = id;
                    return id;
                }

            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(sConnection);
            }
            return id;
        }

        /// <summary>
        /// Makes no duplicate checks, unlike the SQLite path. A SqlException is rethrown as a plain
        /// Exception carrying its full ToString text, so callers cannot catch SqlException by type;
        /// other exceptions pass through unchanged.
        /// </summary>
        private int AccessControlPanelAddSqlServer(DataStore.AccessControlPanelRow row)
        {
            SqlConnection sConnection = null;
            try
            {
                int intRowId = 0;

                sConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = new SqlCommand("INSERT INTO AccessControlPanel(AccessControlFolderId, Title, Type, Address, Port, MacAddress, Manufacturer, FirmwareVersion, SerialNumber, Model, UserName, Password, IsSslEnable, Settings, _RlmUserName, _RlmDateTime) " +
                                         "VALUES ( @PanelFolderId, @Title, @Type, @Address, @Port, @MacAddress, @Manufacturer, @FirmwareVersion, @SerialNumber, @Model, @UserName, @Password, @IsSslEnable, @settings,  @RlmUserName, @RlmDateTime); " +
                                         "Select cast(scope_identity() AS int);", sConnection);

                // AccessControlFolderId is read without a null check here, so the row must have a
                // folder id.
                SqlServerParameterAdd(cmd, "@PanelFolderId", SqlDbType.Int, row.AccessControlFolderId);
                SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(cmd, "@Type", SqlDbType.NVarChar, row.Type);
                SqlServerParameterAdd(cmd, "@Address", SqlDbType.NVarChar, row.Address);
                SqlServerParameterAdd(cmd, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(cmd, "@MacAddress", SqlDbType.NVarChar, row.MacAddress);
                SqlServerParameterAdd(cmd, "@Manufacturer", SqlDbType.NVarChar, row.Manufacturer);
                SqlServerParameterAdd(cmd, "@FirmwareVersion", SqlDbType.NVarChar, row.IsFirmwareVersionNull() == true ? Convert.DBNull : row.FirmwareVersion);
                SqlServerParameterAdd(cmd, "@SerialNumber", SqlDbType.NVarChar, row.IsSerialNumberNull() == true ? Convert.DBNull : row.SerialNumber);
                SqlServerParameterAdd(cmd, "@Model", SqlDbType.NVarChar, row.Model);
                SqlServerParameterAdd(cmd, "@UserName", SqlDbType.NVarChar, row.IsUsernameNull() ? Convert.DBNull : row.Username);
                SqlServerParameterAdd(cmd, "@Password", SqlDbType.NVarChar, row.IsPasswordNull() ? Convert.DBNull : row.Password);
                SqlServerParameterAdd(cmd, "@IsSslEnable", SqlDbType.Bit, row.IsSslEnable);
                SqlServerParameterAdd(cmd, "@settings", SqlDbType.NVarChar, row.IsSettingsNull() == true ? Convert.DBNull : row.Settings);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                // The timestamp comes from the row, unlike SQLite, which stamps the row with its
                // own local time.
                SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);

                // scope_identity() returns the identity created in this batch's scope, and the
                // cast in SQL makes the scalar an int, so the C# cast to int matches it.
                intRowId = (int)cmd.ExecuteScalar();
                row.Id = intRowId;
                return intRowId;
            }
            catch (SqlException sqlException)
            {
                throw new Exception(sqlException.ToString());
            }
            finally
            {
                SqlServerConnectionClose(sConnection);
            }
        }

        /// <summary>
        /// Any failure here, including a network error, reaches the caller as
        /// DuplicateTitleException.
        /// </summary>
        private int AccessControlPanelAddRemote(DataStore.AccessControlPanelRow row)
        {
            //Duplicate panel title error may be thrown.
            try
            {
                // Clone copies the schema without any rows, so the DataSet sent holds exactly this
                // one row. The caller's row is copied rather than moved, because a DataRow can
                // belong to only one table.
                DataStore.AccessControlPanelDataTable dataTable = _dataStore.AccessControlPanel.Clone() as DataStore.AccessControlPanelDataTable;
                DataStore.AccessControlPanelRow dataRow = dataTable.NewAccessControlPanelRow();
                // Copying ItemArray by position works because the clone has the same columns in
                // the same order as the source table.
                dataRow.ItemArray = row.ItemArray;
                dataTable.Rows.Add(dataRow);

                DataSet ds = new DataSet();
                ds.Tables.Add(dataTable);
                // The id assigned by the service is stored on the caller's row and then returned.
                row.Id = _clientWebService.AccessControlPanelAdd(ds);
            }
            catch (Exception)
            {
                throw new DuplicateTitleException();
            }
            return row.Id;
        }

        /// <summary>
        /// An unhandled DatabaseType does nothing but still signals last activity.
        /// </summary>
        public void AccessControlPanelUpdate(DataStore.AccessControlPanelRow row)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    AccessControlPanelUpdateSqlite(row);
                    break;

                case DatabaseType.SqlServer:
                    AccessControlPanelUpdateSqlServer(row);
                    break;

                case DatabaseType.Remote:
                    AccessControlPanelUpdateRemote(row);
                    break;
            }
            LastActivityUpdateAccessControlPanel();
        }

        /// <summary>
        /// Updates the row matched by Id. As with insert, the timestamp comes from SQLite's local
        /// clock.
        /// </summary>
        private void AccessControlPanelUpdateSqlite(DataStore.AccessControlPanelRow row)
        {
            SQLiteConnection sConnection = null;
            SQLiteCommand cmd = null;

            try
            {
                sConnection = SqliteConnectionOpen();
                cmd = SqliteCommandCreate(sConnection);

                cmd.CommandText = "Update AccessControlPanel " +
                                    "Set AccessControlFolderId=@PanelFolderId, Title=@Title, Type=@Type,  Address=@Address, Port=@Port, MacAddress=@MacAddress, Manufacturer=@Manufacturer, FirmwareVersion=@FirmwareVersion, SerialNumber=@SerialNumber, UserName=@UserName, Password=@Password, IsSslEnable=@IsSslEnable, Settings=@Settings, _RlmUserName=@RlmUserName, _RlmDateTime= DATETIME('now', 'localtime') " +
                                    "Where Id=@Id";
                cmd.Parameters.Add(new SQLiteParameter("@PanelFolderId"));
                // Unlike the insert paths, a null folder id is allowed here and stored as DBNull.
                if (row.IsAccessControlFolderIdNull() == true)
                {
                    cmd.Parameters["@PanelFolderId"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@PanelFolderId"].Value = row.AccessControlFolderId;
                }
                cmd.Parameters.Add(new SQLiteParameter("@Title"));
                cmd.Parameters["@Title"].Value = row.Title;
                cmd.Parameters.Add(new SQLiteParameter("@Type"));
                cmd.Parameters["@Type"].Value = row.Type;
                cmd.Parameters.Add(new SQLiteParameter("@Address"));
                cmd.Parameters["@Address"].Value = row.Address;
                cmd.Parameters.Add(new SQLiteParameter("@Port"));
                cmd.Parameters["@Port"].Value = row.Port;
                cmd.Parameters.Add(new SQLiteParameter("@MacAddress"));
                cmd.Parameters["@MacAddress"].Value = row.MacAddress;
                cmd.Parameters.Add(new SQLiteParameter("@Manufacturer"));
                cmd.Parameters["@Manufacturer"].Value = row.Manufacturer;
                cmd.Parameters.Add(new SQLiteParameter("@FirmwareVersion"));
                cmd.Parameters["@FirmwareVersion"].Value = row.IsFirmwareVersionNull() == true ? Convert.DBNull : row.FirmwareVersion;
                cmd.Parameters.Add(new SQLiteParameter("@SerialNumber"));
                cmd.Parameters["@SerialNumber"].Value = row.IsSerialNumberNull() == true ? Convert.DBNull : row.SerialNumber;
                cmd.Parameters.Add(new SQLiteParameter("@Model"));
                cmd.Parameters["@Model"].Value = row.Model;
                cmd.Parameters.Add(new SQLiteParameter("@UserName"));
                if (row.IsUsernameNull() == true)
                {
                    cmd.Parameters["@UserName"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@UserName"].Value = row.Username;
                }
                cmd.Parameters.Add(new SQLiteParameter("@Password"));
                if (row.IsPasswordNull() == true)
                {
                    cmd.Parameters["@Password"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@Password"].Value = row.Password;
                }
                cmd.Parameters.Add(new SQLiteParameter("@IsSslEnable"));
                cmd.Parameters["@IsSslEnable"].Value = row.IsSslEnable;
                cmd.Parameters.Add(new SQLiteParameter("@Settings"));
                if (row.IsSettingsNull() == true)
                {
                    cmd.Parameters["@Settings"].Value = DBNull.Value;
                }
                else
                {
                    cmd.Parameters["@Settings"].Value = row.Settings;
                }
                cmd.Parameters.Add(new SQLiteParameter("@RlmUserName"));
                cmd.Parameters["@RlmUserName"].Value = row._RlmUserName;
                cmd.Parameters.Add(new SQLiteParameter("@Id"));
                cmd.Parameters["@Id"].Value = row.Id;

                // The affected row count is not checked, so an Id that matches no row changes
                // nothing and raises no error.
                cmd.ExecuteNonQuery();


            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(sConnection);
            }
        }

        /// <summary>
        /// Uses the row's own _RlmDateTime and allows a null IsSslEnable, but reads
        /// AccessControlFolderId without a null check. SqlException is rethrown as a plain
        /// Exception carrying its text.
        /// </summary>
        private void AccessControlPanelUpdateSqlServer(DataStore.AccessControlPanelRow row)
        {
            SqlConnection sConnection = null;
            try
            {
                sConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = new SqlCommand("Update AccessControlPanel " +
                "Set AccessControlFolderId=@PanelFolderId, Title=@Title, Type=@Type,  Address=@Address, Port=@Port, MacAddress=@MacAddress, Manufacturer=@Manufacturer, FirmwareVersion=@FirmwareVersion, SerialNumber=@SerialNumber, UserName=@UserName, Password=@Password, IsSslEnable=@IsSslEnable, Settings=@Settings, _RlmUserName=@RlmUserName, _RlmDateTime=@RlmDateTime " +
                "Where Id=@Id", sConnection);

                SqlServerParameterAdd(cmd, "@PanelFolderId", SqlDbType.Int, row.AccessControlFolderId);
                SqlServerParameterAdd(cmd, "@Title", SqlDbType.NVarChar, row.Title);
                SqlServerParameterAdd(cmd, "@Type", SqlDbType.NVarChar, row.Type);
                SqlServerParameterAdd(cmd, "@Address", SqlDbType.NVarChar, row.Address);
                SqlServerParameterAdd(cmd, "@Port", SqlDbType.Int, row.Port);
                SqlServerParameterAdd(cmd, "@MacAddress", SqlDbType.NVarChar, row.MacAddress);
                SqlServerParameterAdd(cmd, "@FirmwareVersion", SqlDbType.NVarChar, row.IsFirmwareVersionNull() == true ? Convert.DBNull : row.FirmwareVersion);
                SqlServerParameterAdd(cmd, "@Manufacturer", SqlDbType.NVarChar, row.Manufacturer);
                SqlServerParameterAdd(cmd, "@SerialNumber", SqlDbType.NVarChar, row.IsSerialNumberNull() == true ? Convert.DBNull : row.SerialNumber);
                SqlServerParameterAdd(cmd, "@Model", SqlDbType.NVarChar, row.Model);
                SqlServerParameterAdd(cmd, "@UserName", SqlDbType.NVarChar, row.IsUsernameNull() ? Convert.DBNull : row.Username);
                SqlServerParameterAdd(cmd, "@Password", SqlDbType.NVarChar, row.IsPasswordNull() ? Convert.DBNull : row.Password);
                // The (object) cast gives both branches of the conditional the common type object,
                // since DBNull and bool have none.
                SqlServerParameterAdd(cmd, "@IsSslEnable", SqlDbType.Bit, row.IsIsSslEnableNull() ? DBNull.Value :  (object)row.IsSslEnable);
                SqlServerParameterAdd(cmd, "@settings", SqlDbType.NVarChar, row.IsSettingsNull() == true ? Convert.DBNull : row.Settings);
                SqlServerParameterAdd(cmd, "@RlmUserName", SqlDbType.NVarChar, row._RlmUserName);
                SqlServerParameterAdd(cmd, "@RlmDateTime", SqlDbType.DateTime, row._RlmDateTime);
                SqlServerParameterAdd(cmd, "@Id", SqlDbType.Int, row.Id);

                // An UPDATE returns no result set, so this yields null, which is ignored.
                cmd.ExecuteScalar();

            }
            catch (SqlException sqlException)
            {
                throw new Exception(sqlException.ToString());
            }
            finally
            {
                SqlServerConnectionClose(sConnection);
            }
        }

        /// <summary>
        /// Packages a one-row copy in a cloned table, as the remote add does, but leaves exceptions
        /// from the service unwrapped.
        /// </summary>
        private void AccessControlPanelUpdateRemote(DataStore.AccessControlPanelRow row)
        {
            DataStore.AccessControlPanelDataTable dataTable = _dataStore.AccessControlPanel.Clone() as DataStore.AccessControlPanelDataTable;
            DataStore.AccessControlPanelRow dataRow = dataTable.NewAccessControlPanelRow();
            dataRow.ItemArray = row.ItemArray;
            dataTable.Rows.Add(dataRow);

            DataSet ds = new DataSet();
            ds.Tables.Add(dataTable);
            _clientWebService.AccessControlPanelUpdate(ds);
        }

        /// <summary>
        /// Signals last activity after every non-throwing path, even when no row had that Id.
        /// </summary>
        public void AccessControlPanelDelete(int panelId)
        {
            switch (DatabaseType)
            {
                case DatabaseType.SqLite:
                    AccessControlPanelDeleteSqlite(panelId);
                    break;

                case DatabaseType.SqlServer:
                    AccessControlPanelDeleteSqlServer(panelId);
                    break;

                case DatabaseType.Remote:
                    AccessControlPanelDeleteRemote(panelId);
                    break;

            }
            LastActivityUpdateAccessControlPanel();
        }

        /// <summary>
        /// Builds the command from the connection itself rather than through SqliteCommandCreate.
        /// Deleting an Id that does not exist is not an error.
        /// </summary>
        private void AccessControlPanelDeleteSqlite(int panelId)
        {
            SQLiteConnection sConnection = null;
            SQLiteCommand cmd = null;


            try
            {
                sConnection = SqliteConnectionOpen();
                cmd = sConnection.CreateCommand();
                cmd.CommandText = "Delete from AccessControlPanel Where Id = @panelId;";
                cmd.Parameters.Add(new SQLiteParameter("@panelId"));
                cmd.Parameters["@panelId"].Value = panelId;
                cmd.ExecuteNonQuery();

            }
            finally
            {
                SqliteCommandDispose(cmd);
                SqliteConnectionClose(sConnection);
            }
        }

        /// <summary>
        /// Deleting an Id that does not exist completes without error; a SqlException is rethrown
        /// as a plain Exception carrying its text.
        /// </summary>
        private void AccessControlPanelDeleteSqlServer(int panelId)
        {
            SqlConnection sConnection = null;
            try
            {
                sConnection = SqlServerConnectionOpen(ConnectionString);
                SqlCommand cmd = new SqlCommand("Delete from AccessControlPanel Where Id = @panelId;", sConnection);

                SqlServerParameterAdd(cmd, "@panelId", SqlDbType.Int, panelId);

                cmd.ExecuteScalar();

            }
            catch (SqlException sqlException)
            {
                throw new Exception(sqlException.ToString());
            }
            finally
            {
                SqlServerConnectionClose(sConnection);
            }
        }

        /// <summary>
        /// Passes the id to the service with no exception handling.
        /// </summary>
        private void AccessControlPanelDeleteRemote(int acpId)
        {
            _clientWebService.AccessControlPanelDelete(acpId);
        }


        #endregion

        #region Last Activity Data

        public const int LastActivityLongPollSeconds = 45;
        /// <summary>
        /// Static, so one last-activity state is shared by every DataAdapter instance in the
        /// process.
        /// </summary>
        private static LastActivity _lastActivity = new LastActivity();
        /// <summary>
        /// Dictionary does not synchronize itself, and a System.Timers.Timer with no
        /// SynchronizingObject raises Elapsed on a thread-pool thread, so access shared with that
        /// handler needs its own locking.
        /// </summary>
        private static Dictionary<Guid, ClientRequest> _clientsWaiting = new Dictionary<Guid, ClientRequest>();
        /// <summary>
        /// Interval of 100 ms. A new timer is not enabled, so it fires only after something starts
        /// it.
        /// </summary>
        private static System.Timers.Timer _timerLastActivityNotifyClients = new System.Timers.Timer(100);
        private ClientWebService _clientWebServiceForLastActivityTracking;

        /// <summary>
        /// AutoReset false makes the timer one-shot: each Start gives a single Elapsed 100 ms
        /// later, after which it stops. Attaching the handler in the static constructor means it is
        /// subscribed once per process, not once per instance.
        /// </summary>
        static DataAdapter()
        {
            _timerLastActivityNotifyClients.AutoReset = false;
            _timerLastActivityNotifyClients.Elapsed += new System.Timers.ElapsedEventHandler(_timerLastActivityNotifyClients_Elapsed);
        }

        #endregion

        #region DataSetChanged
        /// <summary>
        /// Static, shared across instances; it starts null, and the version counter beside it
        /// starts at 1.
        /// </summary>
        private static DataSet dataSetChanges = null;
        private static ulong dataSetChangesVersion = 1;
        private const int PurgeTimeoutInSeconds = 300;

        #endregion

        #region Configuration

        /// <summary>
        /// Public constants are copied into the assemblies that use them at compile time, so
        /// changing a value also needs those callers rebuilt.
        /// </summary>
        public const string CustomNotificationSettingsKey = "CustomNotificationSettings";
        public const string ServerSettingsKey = "GlobalConfigSettings";
        private const string UserSettingsKey = "UserSettings";
        private const string UserViewStateKey = "UserViewState";

        /// <summary>
        /// Unnamed and created unowned, so it is local to this process and shared by all instances.
        /// A Mutex must be released by the same thread that acquired it.
        /// </summary>
        private static Mutex _mutex = new Mutex(false);

        #endregion

        #region Vacuum

        private const int FreePagesAvailableVacuumLimit = 100000;

        #endregion
    }

}
