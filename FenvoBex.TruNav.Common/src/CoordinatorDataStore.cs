/*
 * Holds the client-side coordinator state. A typed DataStore of tables is filled and written
 * through a DataAdapter, and lazily built object lists mirror those tables; here those lists are
 * the access control panel folders and panels. Reads build objects from rows. Adds, updates and
 * deletes edit a row, send it through the DataAdapter, call AcceptChanges and then patch the
 * cached list. Refresh methods reload a table from the server and reconcile the cached objects in
 * place by Id. Most table work runs under a lock on the DataStore. The class also has hashing and
 * Base64 helpers, a reachability probe for the web service, an offline XML copy of the store, and
 * a reversible hex encoding, keyed by panel Id, that panel credentials pass through.
 */
using System;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Timers;
using FenvoBex.TruNav.Common.Properties;
using FenvoBex.TruNav.Common.TruNavServer;
using FenvoBex.Hal;
using System.Windows.Threading;
using System.IO.Compression;
using System.Security;
using Timer = System.Timers.Timer;

namespace FenvoBex.TruNav.Common
{
    public partial class CoordinatorDataStore
    {
        public const int UsersKey = 19;

        /// <summary>
        /// Set after the first successful TestConnection. From then on the probe timeout drops from
        /// 10 to 4 seconds for every later check.
        /// </summary>
        private bool _isFirstServerConnectionTestCompleted;
        private DataStore _dataStore;	
		private DataAdapter _dataAdapter;
        private CoordinatorPermissions _coordinatorPermissions;
        private Dispatcher _dispatcher;
        private bool _populatingDevicesAndCameras;
        private CoordinatorSettings _settings;
        private User _currentUser;
        /// <summary>
        /// Lazy cache of folder objects. It is null until AccessControlPanelFolders is first read;
        /// after that the add, delete and refresh methods update it in place.
        /// </summary>
        private List<AccessControlPanelFolder> _accessControlPanelFolder;
        /// <summary>
        /// Lazy cache of panel objects, built from the AccessControlPanel table on first read.
        /// AccessControlPanelAdd appends to it only once it exists.
        /// </summary>
        private List<AccessControlPanel> _accessControlPanels;
        private List<CustomView> _customViews;
        private List<Device> _devices;
        private List<DeviceFolder> _deviceFolders;
        private BackgroundWorker ackNotificationWorker;
        private List<Common.Group> _groups;
        private LastActivity _lastActivity;
        private Thread _lastActivityPollingThread;
        private bool _lastActivityPollingStop;
        private bool _lastActivityPollingPause;
        private const int AllowedInactiveMinutes = 5;
        private List<LogicalView> _logicalViews;
        private List<LogicalViewFolder> _logicalViewFolders;
        private List<MapFolder> _mapFolders;
        private List<Map> _maps;
        private List<PtzSequence> _ptzSequences;
        private List<ScheduledTask> _scheduledTasks;
        private SettingsServer _settingsServer;
        private SettingsUser _settingsUser;
        private ViewStateUser _viewStateUser;
        private Timer _timerLogoutTerminatedUsers;
        private List<WebsiteFolder> _webSiteFolders;
        private List<Website> _webSites;

        public DataStore DataStore => _dataStore;
        public DataAdapter DataAdapter => _dataAdapter;

        public bool IsServerPresent
        {
            // Pass-through to the DataAdapter, which owns the flag.
            get { return DataAdapter.IsServerPresent; }
            set { DataAdapter.IsServerPresent = value; }
        }
        public bool IsServerOffline
        {
            // True only for the RemoteOffline database type; every other type counts as not
            // offline.
            get { return DataAdapter.DatabaseType == DatabaseType.RemoteOffline; }
        }

        public CoordinatorPermissions CoordinatorPermissions => _coordinatorPermissions;

        public Dispatcher Dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        public bool PopulatingDevicesAndCameras
        {
            get { return _populatingDevicesAndCameras; }
            set { _populatingDevicesAndCameras = value; }
        }

        private List<int> deviceFolderIdsFound = new List<int>();
        private DateTime _serverReportedDownTimestamp = DateTime.MinValue;
        /// <summary>
        /// Stores permissioned devices, key=Id.
        /// </summary>
        private Dictionary<int, Device> _permissionedDevices = new Dictionary<int, Device>();
        private Dictionary<int, Camera> _permissionedCameras = new Dictionary<int, Camera>();
        private Dictionary<int, AccessControlPanel> _permissionedAccessControlDevices = new Dictionary<int, AccessControlPanel>();

        private Dictionary<string, User> _users = new Dictionary<string, User>();

        public CoordinatorDataStore()
        {
            // Locking on the Type object serializes construction across every instance of this
            // class, so two threads cannot run setup at the same time.
            lock (GetType())
            {
                CreateCoordinatorDataStore();
            }
        }

        #region Setup
        private void CreateCoordinatorDataStore()
        {
            // Order matters here. The settings take this instance, the DataAdapter needs both the
            // DataStore and the settings, and permissions are created last, once all of these
            // exist.
            _settings = new CoordinatorSettings(this);

            _dataStore = new DataStore();

            _dataAdapter = new DataAdapter(_dataStore, _settings);

            if (_dispatcher == null)
            {
                // Dispatcher.CurrentDispatcher returns the dispatcher of the constructing thread,
                // creating one if that thread has none, so that thread's dispatcher is the one
                // captured.
                _dispatcher = Dispatcher.CurrentDispatcher;
            }

            SetupCalculatedColumns();

            _timerLogoutTerminatedUsers = new Timer();
            // Interval is in milliseconds, so the Elapsed handler fires every 54 seconds once the
            // timer is enabled. It is not started here.
            _timerLogoutTerminatedUsers.Interval = 54000.0;
            _timerLogoutTerminatedUsers.Elapsed += TimerLogoutTerminatedUsers_Tick;

            _coordinatorPermissions = new CoordinatorPermissions(this);
        }

        private void SetupCalculatedColumns()
        {
            SetupCalculatedColumnnsNotificationResults();
        }

        private void SetupCalculatedColumnnsNotificationResults()
        {

        }
        #endregion

        public CoordinatorSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public User CurrentUser
        {
            get { return _currentUser; }
            set 
            { 
                _currentUser = value;
                // Cleared so that permissions cached for the previous user are not reused for the
                // new one.
                CoordinatorPermissions.CurrentUserPermissions = null;
            }
        }

        public string UserName
        {
            get 
            {
                // With no user this returns an empty string, so log messages and the _RlmUserName
                // audit column get "" rather than null.
                if (_currentUser != null)
                {
                    return _currentUser.Name;
                }
                else
                {
                    return "";
                }
            }
        }


        public string LocalVersion
        {
            get
            {
                // Reports the version of the assembly that holds DataAdapter, formatted by
                // Version.ToString as major.minor.build.revision.
                var version = Assembly.GetAssembly(typeof(DataAdapter));
                if (version != null)
                {
                    return version.GetName().Version.ToString();
                }

                return string.Empty;
            }
        }

        public bool AuthenticateClientVersion(string userName, string clientVersion)
        {
            return DataAdapter.AuthenticateClientVersion(userName, clientVersion);
        }

        public byte[] GetMd5Hash(string input)
        {
            // Null is hashed as the empty string. The text is encoded as UTF-16 little-endian, so
            // results differ from hashes of the same text in UTF-8. Returns a 16-byte digest.
            if (input == null)
            {
                input = string.Empty;
            }
            var data = Encoding.Unicode.GetBytes(input);
            var md5 = new MD5CryptoServiceProvider();
            return md5.ComputeHash(data);
        }

        public byte[] GetSha1Hash(string input)
        {
            // Same steps as GetMd5Hash but with SHA-1, returning a 20-byte digest.
            if (input == null)
            {
                input = string.Empty;
            }
            byte[] data = Encoding.Unicode.GetBytes(input);
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            return sha1.ComputeHash(data);
        }

        public string EncodeToBase64(string input)
        {
            // Null gives an empty string rather than a Base64 value. Encoding is UTF-16, so "A"
            // becomes bytes 41 00 and encodes as "QQA=".
            if (input == null)
            {
                return string.Empty;
            }
            byte[] dataToEncode = Encoding.Unicode.GetBytes(input);
            return Convert.ToBase64String(dataToEncode);
        }

        public void CompactSqliteDatabase()
        {
            DataAdapter.SqliteDatabaseCompact();
        }

        #region XML Helpers
        private string XmlEscape(string xml)
        {
            return SecurityElement.Escape(xml);
        }

        private string XmlUnescape(string escapedXml)
        {
            // Wrapping the text in a throwaway element lets the SecurityElement parser resolve the
            // entities, and Text returns the unescaped content; for example "&lt;a&gt;" comes back
            // as "<a>".
            return SecurityElement.FromString(string.Format("<dummyTag>{0}</dummyTag>", escapedXml)).Text;
        }
        #endregion


        #region TruNavServer
        public bool IsTruNavServerPresent(string hostName, int port)
        {
            try
            {
                // The first probe allows 10 seconds for open, send and receive; after any success
                // each probe allows only 4 seconds.
                int timeoutSeconds = _isFirstServerConnectionTestCompleted ? 4 : 10;

                var serviceUrl = string.Format("http://{0}:{1}/TruNavWebService", hostName, port);

                // A new binding and ChannelFactory are made on every call; nothing from an earlier
                // probe is reused.
                var binding = new BasicHttpBinding();
                binding.OpenTimeout = TimeSpan.FromSeconds(timeoutSeconds);
                binding.ReceiveTimeout = TimeSpan.FromSeconds(timeoutSeconds);
                binding.SendTimeout = TimeSpan.FromSeconds(timeoutSeconds);
                var endpoint = new EndpointAddress(serviceUrl);
                var channel = new ChannelFactory<ITruNavWebService>(binding, endpoint);
                channel.Endpoint.Behaviors.Add(new ClientWebServiceBehavior());

                var client = channel.CreateChannel();

                // Any failure, whether an unresolved host, a refused connection or a timeout,
                // throws and lands in the catch, so false means the call did not complete.
                client.TestConnection();

                // Set only on success, so after failed probes the longer first-time timeout stays
                // in effect.
                _isFirstServerConnectionTestCompleted = true;

                return true;
            }
            catch (Exception ex)
            {
                // The message carries the current user name, which is empty when nobody is logged
                // in.
                var msg = string.Format("Error while checking for TruNav server. TestConnection failed with host={0}, port={1} and userName={2}", hostName, port, UserName);
                CoordinatorLogging.LogError(msg, ex);
                return false;
            }
        }
        #endregion

        #region ServiceController
        public bool IsServiceRunningRemotely(ServiceType service)
        {

            return DataAdapter.IsServiceRunningRemotely(service);
        }
        #endregion

        public void AcceptChanges()
        {
            // Marks every pending row change in every table as accepted locally; nothing is sent
            // to the server by this call.
            _dataStore.AcceptChanges();
        }

        #region Local Database
        private string OfflineDbFilepath
        {
            get
            {
                // LoadFromFile and SaveToFile both use this one fixed file name in the machine
                // settings folder.
                return Path.Combine(SettingsMachine.Folder, "OfflineDb.xml");
            }
        }

        /// <summary>
        /// Loads a local copy of the database so that a user can login without connecting
        /// to the server.
        /// </summary>
        public bool LoadFromFile()
        {
            try
            {
                // Clearing first means a failed read leaves the store empty rather than holding
                // the old data.
                _dataStore.Clear();
                // Constraints are turned off so that rows whose related rows are missing or out of
                // order still load. They are not turned back on here.
                _dataStore.EnforceConstraints = false;
                // IgnoreSchema reads only the data into the existing typed schema and skips any
                // schema written in the file.
                _dataStore.ReadXml(OfflineDbFilepath, XmlReadMode.IgnoreSchema);
                return true;
            }
            catch (Exception)
            {
                // Any error, including a missing file, just yields false, with no logging.
                return false;
            }
        }

        /// <summary>
        /// Saves a copy of the database to file. This can be used by the user when they are not
        /// connected to the server to view some basic configuration information.
        /// </summary>
        public void SaveToFile()
        {
            // Works on a copy, so clearing the history tables below does not touch the live store.
            var dataStore = _dataStore.Copy() as DataStore;

            if (dataStore != null)
            {
                // NotificationHistory and LastActivity rows are left out of the file but stay in
                // memory.
                dataStore.NotificationHistory.Rows.Clear();
                dataStore.LastActivity.Rows.Clear();
                dataStore.WriteXml(OfflineDbFilepath);
            }
        }
        #endregion

        #region Share Password Encryption (Not an Add-on Feature)
        /// <summary>
        /// Each character is XORed with a key byte that starts at (90 + id) % 127 and advances by 3
        /// per character, then written as two lowercase hex digits, so n characters give 2n hex
        /// characters. With id 5 the keys are 95, 98, 101; with id 40 the first key wraps to 3.
        /// Decrypt must be given the same id.
        /// </summary>
        public string Encrypt(int id, string text)
        {
            StringBuilder cipher = new StringBuilder();
            int newChar = id;
            foreach (char c in text.ToCharArray())
            {
                // The modulo keeps the key in 0..126, so only the low seven bits of a character
                // change. A character whose code is 256 or more stays above 255, and
                // Convert.ToByte then throws OverflowException.
                Byte k = (byte)((90 + newChar) % 127);
                char D = (char)((char)c ^ k);
                cipher.Append(Convert.ToByte(D).ToString("x2"));
                newChar += 3;
            }
            return cipher.ToString();
        }

        /// <summary>
        /// Turns each pair of hex digits into one character. The text must have even length, or the
        /// last Substring(i, 2) runs past the end and throws.
        /// </summary>
        private string FromHex(string text)
        {
            StringBuilder cipher = new StringBuilder();
            for (int i = 0; i < text.Length; i += 2)
            {
                int value = Convert.ToInt32(text.Substring(i, 2), 16);
                cipher.Append((char)value);
            }
            return cipher.ToString();
        }

        /// <summary>
        /// Reverses Encrypt. Hex pairs become characters, then the same key sequence, derived from
        /// the same id, is XORed back, because x ^ k ^ k equals x. A wrong id gives garbled text
        /// rather than an error.
        /// </summary>
        public string Decrypt(int id, string text)
        {
            StringBuilder plain = new StringBuilder();
            text = FromHex(text);
            int newChar = id;
            foreach (char d in text.ToCharArray())
            {
                Byte k = (byte)((90 + newChar) % 127);
                char C = (char)((char)d ^ k);
                plain.Append(C);
                newChar += 3;
            }
            return plain.ToString();
        }
        #endregion

        #region Access Control

        public List<AccessControlPanelFolder> AccessControlPanelFolders
        {
            get
            {
                // Built once from the current table rows. Later reads return the same list
                // instance, which callers may hold on to.
                if (_accessControlPanelFolder != null)
                {
                    return _accessControlPanelFolder;
                }

                _accessControlPanelFolder = new List<AccessControlPanelFolder>();

                lock (DataStore)
                {
                    foreach (var row in DataStore.AccessControlPanelFolder.Rows)
                    {
                        var accessControlPanelFolder = AccessControlPanelFolderCreate(row as DataStore.AccessControlPanelFolderRow);
                        _accessControlPanelFolder.Add(accessControlPanelFolder);
                    }
                }

                return _accessControlPanelFolder;
            }
        }

        /// <summary>
        /// Builds a folder from a row. Parent is resolved by AccessControlPanelFolderGet, which
        /// walks parent ids up to a root and makes a new object at each level instead of reusing
        /// cached ones, so the chain in the table must end at a row with a null ParentFolderId.
        /// </summary>
        public AccessControlPanelFolder AccessControlPanelFolderCreate(DataStore.AccessControlPanelFolderRow row)
        {
            if (row == null)
            {
                return null;
            }

            var acpFolder = new AccessControlPanelFolder();
            acpFolder.Id = row.AccessControlFolderId;
            acpFolder.Parent = row.IsParentFolderIdNull() ? 
                null : AccessControlPanelFolderGet(row.ParentFolderId);
            acpFolder.Title = row.Title;

            return acpFolder;
        }

        private void AccessControlPanelFoldersRefreshList(List<AccessControlPanelFolder> list)
        {
            lock (DataStore)
            {

                // The table is emptied and reloaded from the server, so every row read below
                // reflects current server state.
                DataStore.AccessControlPanelFolder.Clear();
                DataAdapter.AccessControlPanelFoldersPopulate();

                //
                // For existing AccessControlPanelFolders, update their features to latest from server.
                //

                foreach (DataStore.AccessControlPanelFolderRow row in DataStore.AccessControlPanelFolder.Rows)
                {
                    AccessControlPanelFolder acpFolder;
                    // Folders already cached are updated in place, so references held elsewhere
                    // stay valid; ids not yet cached become new objects appended to the cache.
                    if (ContainsAccessControlPanelFolder(row.AccessControlFolderId))
                    {
                        acpFolder = GetAccessControlPanelFolder(row.AccessControlFolderId);
                        acpFolder.Title = row.Title;
                        acpFolder.Parent = row.IsParentFolderIdNull() ?
                            null : AccessControlPanelFolderGet(row.ParentFolderId);
                    }
                    else
                    {
                        acpFolder = AccessControlPanelFolderGet(row.AccessControlFolderId);
                        AccessControlPanelFolders.Add(acpFolder);
                    }
                }

                // Afterwards any cached folder whose Id no longer has a row in the reloaded table
                // is dropped.
                RemoveDeletedAccessControlPanelFolders(AccessControlPanelFolders);

                UpdateAccessControlPanelFolders(AccessControlPanelFolders);
            }
        }

        private void RemoveDeletedAccessControlPanelFolders(List<AccessControlPanelFolder> newFolders)
        {
            // Iterates over a snapshot because removing from a list while enumerating it throws
            // InvalidOperationException, and here newFolders is the same list as
            // AccessControlPanelFolders.
            foreach (var acpFolder in newFolders.ToArray())
            {
                if (!AccessControlPanelFolderTableContains(acpFolder.Id))
                {
                    AccessControlPanelFolders.Remove(acpFolder);
                }
            }
        }

        /// <summary>
        /// Checks the DataStore table, not the cached list, so it reflects the latest reload.
        /// </summary>
        private bool AccessControlPanelFolderTableContains(int acpFolderId)
        {
            return AccessControlPanelFolderGetRow(acpFolderId) != null;
        }

        private void UpdateAccessControlPanelFolders(List<AccessControlPanelFolder> newFolders)
        {
            foreach (var newFolder in newFolders)
            {
                UpdateAccessControlPanelFolder(newFolder);
            }
        }

        private void UpdateAccessControlPanelFolder(AccessControlPanelFolder newFolder)
        {
            var current = GetAccessControlPanelFolder(newFolder.Id);
            // Ids that are not in the cache are ignored.
            if (current == null)
            {
                return;
            }

            current.Title = newFolder.Title;
            current.Parent = newFolder.Parent;
        }
        
        public bool ContainsAccessControlPanelFolder(int folderId)
        {
            foreach (AccessControlPanelFolder folder in AccessControlPanelFolders)
            {
                if (folder.Id == folderId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the row by id and builds a fresh folder, recursing for the parent. It returns
        /// null when no row has that id, so a dangling ParentFolderId leaves Parent null.
        /// </summary>
        public AccessControlPanelFolder AccessControlPanelFolderGet(int accessControlPanelFolderId)
        {
            var row = AccessControlPanelFolderGetRow(accessControlPanelFolderId);
            if (row == null)
            {
                return null;
            }

            var folder = new AccessControlPanelFolder();
            folder.Id = row.AccessControlFolderId;
            folder.Parent = row.IsParentFolderIdNull() ?
                null : AccessControlPanelFolderGet(row.ParentFolderId);
            folder.Title = row.Title;

            return folder;
        }

        public DataStore.AccessControlPanelFolderRow AccessControlPanelFolderGetRow(int accessControlPanelFolderId)
        {
            // DataTable.Select takes a filter expression and returns an empty array when nothing
            // matches, which becomes null here. If ids are duplicated, the first row wins.
            var rows = DataStore.AccessControlPanelFolder.Select(string.Format("AccessControlFolderId={0}", accessControlPanelFolderId));
            if (rows == null)
            {
                return null;
            }

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0] as DataStore.AccessControlPanelFolderRow;
        }

        /// <summary>
        /// Searches the cached objects, so the result is the shared instance, unlike
        /// AccessControlPanelFolderGet, which builds a new one.
        /// </summary>
        private AccessControlPanelFolder GetAccessControlPanelFolder(int accessControlPanelFolderId)
        {
            foreach (AccessControlPanelFolder accessControlPanelFolder in AccessControlPanelFolders)
            {
                if (accessControlPanelFolder.Id == accessControlPanelFolderId)
                {
                    return accessControlPanelFolder;
                }
            }
            return null;
        }

        public List<AccessControlPanelFolder> AccessControlPanelFolderGetChildren(AccessControlPanelFolder parentAccessControlPanelFolder)
        {
            if (parentAccessControlPanelFolder == null)
            {
                // A null parent means the root, so the top-level folders are returned.
                return AccessControlPanelFolderGetTopLevel();
            }

            var subFolders = new List<AccessControlPanelFolder>();
            using (var enumerator = AccessControlPanelFolders.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var folder = enumerator.Current;
                    // Skips folders that have no parent or a different parent. It compares by Id
                    // because Parent objects are separate instances built from rows, not the
                    // cached entries.
                    if (folder != null && (folder.Parent == null || folder.Parent.Id != parentAccessControlPanelFolder.Id)) continue;
                    if (folder != null) subFolders.Add(folder);
                }
            }

            return subFolders;
        }

        public List<AccessControlPanelFolder> AccessControlPanelFolderGetTopLevel()
        {
            var topLevelFolders = new List<AccessControlPanelFolder>();
            foreach (AccessControlPanelFolder f in AccessControlPanelFolders)
            {
                // Top level means Parent is null, which covers rows with a null ParentFolderId and
                // rows whose parent row is missing.
                if (f.Parent == null)
                {
                    topLevelFolders.Add(f);
                }
            }

            return topLevelFolders;
        }

        public void AccessControlPanelFolderAdd(AccessControlPanelFolder acpFolder)
        {
            lock (DataStore)
            {
                // The new row is not part of the table until it is added below.
                var row = DataStore.AccessControlPanelFolder.NewAccessControlPanelFolderRow();
                row.Title = acpFolder.Title;
                if (acpFolder.Parent != null)
                {
                    // For a top-level folder ParentFolderId is left unset, so the row holds
                    // DBNull.
                    row.ParentFolderId = acpFolder.Parent.Id;
                }

                row._RlmDateTime = DateTime.Now;
                row._RlmUserName = UserName;

                // The server assigns the Id, which is copied onto the folder object. The row joins
                // the local table only after this call returns, so a throwing call leaves local
                // state unchanged.
                acpFolder.Id = DataAdapter.AccessControlPanelFolderAdd(row);

                DataStore.AccessControlPanelFolder.AddAccessControlPanelFolderRow(row);
                // AcceptChanges marks the row Unchanged so it is not treated as a pending edit.
                DataStore.AccessControlPanelFolder.AcceptChanges();

                // The caller's own object goes into the cache, so later edits to it are seen by
                // list readers.
                AccessControlPanelFolders.Add(acpFolder);
            }
        }

        public void AccessControlPanelFolderUpdate(AccessControlPanelFolder acpFolder)
        {
            lock (DataStore)
            {
                var row = AccessControlPanelFolderGetRow(acpFolder.Id);
                if (row == null)
                {
                    throw new Exception("AccessControlPanelFolder not found");
                }

                if (acpFolder.Parent == null)
                {
                    // An explicit null is needed because the existing row may still hold an old
                    // parent id.
                    row.SetParentFolderIdNull();
                }
                else
                {
                    row.ParentFolderId = acpFolder.Parent.Id;
                }

                row.Title = acpFolder.Title;

                row._RlmUserName = UserName;

                // The server is called first and local acceptance follows. If the call throws, the
                // row keeps its edits marked Modified.
                DataAdapter.AccessControlPanelFolderUpdate(row);

                DataStore.AccessControlPanelFolder.AcceptChanges();
            }
        }

        public void AccessControlPanelFolderDelete(AccessControlPanelFolder acpFolder)
        {
            var row = AccessControlPanelFolderGetRow(acpFolder.Id);
            if (row == null)
            {
                // Unknown folders throw instead of being ignored, unlike AccessControlPanelDelete.
                throw new Exception("AccessControlPanelFolder not found");
            }

            //
            // Note, we need to make sure to remove the devices from RLM first
            // The methods all use this context to look up stuff, so we can't delete it first.
            //

            // Get all access Control Panels and remove from RLM
            var acps = AccessControlPanelsGetInFolder(acpFolder);
            // Panels go first and child folders are then deleted recursively, so the whole subtree
            // is removed depth-first before this folder itself.
            foreach (var acp in acps)
            {
                AccessControlPanelDelete(acp);
            }

            // Get any child folders
            var childfolders = AccessControlPanelFolderGetChildren(acpFolder);
            foreach (var childfolder in childfolders)
            {
                AccessControlPanelFolderDelete(childfolder);
            }

            lock (DataStore)
            {
                // The server delete runs before the local row and the cached object are removed.
                DataAdapter.AccessControlPanelFolderDelete(acpFolder.Id);

                DataStore.AccessControlPanelFolder.RemoveAccessControlPanelFolderRow(row);

                // List.Remove matches with Equals, so the instance passed in must be the cached
                // one, or equal to it.
                AccessControlPanelFolders.Remove(acpFolder);

                DataStore.AccessControlPanelFolder.AcceptChanges();
            }
        }

        public bool AccessControlPanelFolderTitleExists(string title)
        {
            // Exact, case-sensitive match over all folders, regardless of parent.
            foreach (AccessControlPanelFolder f in AccessControlPanelFolders)
            {
                if (f.Title == title)
                {
                    return true;
                }
            }

            return false;
        }

        public void AccessControlPanelFoldersRefresh()
        {
            // Reloads the table from the server and reconciles the cached list: existing folders
            // are updated in place, new ones appended and vanished ones removed.
            lock (DataStore)
            {
                DataStore.AccessControlPanelFolder.Clear();
                DataAdapter.AccessControlPanelFoldersPopulate();

                //
                // For existing AccessControlPanelFolders, update their features to latest from server.
                //

                foreach (DataStore.AccessControlPanelFolderRow row in DataStore.AccessControlPanelFolder.Rows)
                {
                    AccessControlPanelFolder acpFolder;
                    if (ContainsAccessControlPanelFolder(row.AccessControlFolderId))
                    {
                        acpFolder = GetAccessControlPanelFolder(row.AccessControlFolderId);
                        acpFolder.Title = row.Title;
                        acpFolder.Parent = row.IsParentFolderIdNull() ?
                            null : AccessControlPanelFolderGet(row.ParentFolderId);
                    }
                    else
                    {
                        acpFolder = AccessControlPanelFolderGet(row.AccessControlFolderId);
                        AccessControlPanelFolders.Add(acpFolder);
                    }
                }
                RemoveDeletedAccessControlPanelFolders(AccessControlPanelFolders);

                UpdateAccessControlPanelFolders(AccessControlPanelFolders);

            }
        }

        public List<AccessControlPanel> AccessControlPanels
        {
            get
            {
                lock (DataStore)
                {
                    // The null check and the build both run under the lock, so concurrent first
                    // reads build the list only once.
                    if (_accessControlPanels != null)
                    {
                        return _accessControlPanels;
                    }

                    _accessControlPanels = new List<AccessControlPanel>();
                    foreach (var row in DataStore.AccessControlPanel.Rows)
                    {
                        var accessControlPanel = AccessControlPanelCreate(row as DataStore.AccessControlPanelRow);
                        _accessControlPanels.Add(accessControlPanel);
                    }

                    return _accessControlPanels;
                }
            }
        }

        public AccessControlPanel AccessControlPanelGet(int panelId)
        {
            // Returns a newly built object each time, not the cached instance.
            var row = GetAccessControlPanelRow(panelId);
            if (row == null)
            {
                return null;
            }

            return AccessControlPanelCreate(row);
        }

        public AccessControlPanel AccessControlpanelGetByMac(string macAddress)
        {
            var row = GetAccessControlPanelRow(macAddress);
            if (row == null)
            {
                return null;
            }

            return AccessControlPanelCreate(row);
        }

        public AccessControlDoor AccessControlDoorGet(int panelId, int doorId)
        {
            foreach (AccessControlPanel acPanel in AccessControlPanels)
            {
                // The panel must match panelId and also report the door; otherwise the result is
                // null.
                if (acPanel.Id == panelId && acPanel.HasDoor(doorId))
                {
                    return acPanel.GetDoor(doorId);
                }
            }
            return null;
        }

        public void AccessControlPanelsPopulate()
        {
            // Folders are populated before panels because building a panel looks up its folder
            // row.
            DataAdapter.AccessControlPanelFoldersPopulate();
            DataAdapter.AccessControlPanelsPopulate();
        }

        public AccessControlPanel AccessControlPanelCreate(DataStore.AccessControlPanelRow row)
        {
            if (row == null)
            {
                return null;
            }

            var acp = new AccessControlPanel();
            acp.Id = row.Id;

            // A null or negative folder id gives a placeholder folder with Id -1, a null Parent
            // and no title, so Folder is non-null for panels outside any folder. A positive id
            // whose row is missing yields a null Folder.
            if (row.IsAccessControlFolderIdNull() ||
                row.AccessControlFolderId < 0)
            {
                acp.Folder = new AccessControlPanelFolder();
                acp.Folder.Id = -1;
                acp.Folder.Parent = null;
            }
            else
            {
                acp.Folder = AccessControlPanelFolderGet(row.AccessControlFolderId);
            }

            acp.Title = row.Title;

            // Type is always set to TruPortal, whatever the row's Type column holds.
            acp.Type = AccessControlPanelType.TruPortal;

            acp.Address = row.Address;
            acp.Port = row.Port;
            try
            {
                // MAC text that cannot be parsed falls back to PhysicalAddress.None instead of
                // throwing.
                acp.MacAddress = string.IsNullOrEmpty(row.MacAddress) ? PhysicalAddress.None : PhysicalAddress.Parse(row.MacAddress);
            }
            catch
            {
                acp.MacAddress = PhysicalAddress.None;
            }

            acp.Manufacturer = row.Manufacturer;

            acp.FirmwareVersion = row.IsFirmwareVersionNull() ? null : row.FirmwareVersion;
            acp.SerialNumber = row.IsSerialNumberNull() ? null : row.SerialNumber;

            acp.Model = row.Model;

            // Credentials are stored hex-encoded with the panel's own Id as the key seed, so they
            // must have been written by Encrypt with that same Id.
            acp.UserName = Decrypt(acp.Id, row.Username);
            acp.Password = Decrypt(acp.Id, row.Password);
            acp.UseSSL = row.IsSslEnable;



            return acp;

        }

        public DataStore.AccessControlPanelRow GetAccessControlPanelRow(int acpId)
        {
            lock (DataStore)
            {
                // -1 marks an unsaved or placeholder id and skips the lookup.
                if (acpId == -1)
                {
                    return null;
                }
                // Filter-expression lookup on the Id column. When several rows match, the first is
                // taken.
                var rows = DataStore.AccessControlPanel.Select(string.Format("Id={0}" , acpId));
                if (rows == null)
                {
                    return null;
                }

                if (rows.Length == 0)
                {
                    return null;
                }
                return rows[0] as DataStore.AccessControlPanelRow;
            }
        }

        public DataStore.AccessControlPanelRow GetAccessControlPanelRow(string mac)
        {
            lock (DataStore)
            {
                if (string.IsNullOrEmpty(mac))
                {
                    return null;
                }

                // Hyphens are stripped and the input uppercased, while stored values are only
                // uppercased. A stored MAC therefore matches only when it has no hyphens, which is
                // how PhysicalAddress.ToString writes it in the panel overload below.
                string macWithNoHyphenAndUpperCase = mac.Replace("-", string.Empty).ToUpper();

                var rows = DataStore.AccessControlPanel.
                    Where(a => a.MacAddress.ToUpper() == macWithNoHyphenAndUpperCase).ToArray();

                if (rows == null)
                {
                    return null;
                }

                if (rows.Length == 0)
                {
                    return null;
                }


                return rows[0] as DataStore.AccessControlPanelRow;
            }
        }

        /// <summary>
        /// Returns the existing row for the panel's Id, edited in place, or a new row that is not
        /// yet in the table, filled from the panel. Username and Password are copied as given, so
        /// callers overwrite them with Encrypt output.
        /// </summary>
        public DataStore.AccessControlPanelRow GetAccessControlPanelRow(AccessControlPanel acPanel)
        {
            var materializedAcPanel = GetAccessControlPanelRow(acPanel.Id);
            lock (DataStore)
            {
                if (materializedAcPanel == null)
                {
                    // A new row is detached until AddAccessControlPanelRow is called on it.
                    materializedAcPanel = DataStore.AccessControlPanel.NewAccessControlPanelRow();
                }
            }

            materializedAcPanel.Title = acPanel.Title;
            materializedAcPanel.Type = acPanel.Type.ToString();
            materializedAcPanel.Address = acPanel.Address;
            materializedAcPanel.Port = acPanel.Port;
            if (acPanel.MacAddress != null)
            {
                // A null MacAddress leaves the row's existing value unchanged.
                materializedAcPanel.MacAddress = acPanel.MacAddress.ToString();
            }
            materializedAcPanel.Manufacturer = acPanel.Manufacturer;
            materializedAcPanel.FirmwareVersion = acPanel.FirmwareVersion;
            materializedAcPanel.SerialNumber = acPanel.SerialNumber;
            materializedAcPanel.Model = acPanel.Model;
            materializedAcPanel.Username = acPanel.UserName;
            materializedAcPanel.Password = acPanel.Password;
            materializedAcPanel.IsSslEnable = acPanel.UseSSL;
            // Settings is always reset to empty.
            materializedAcPanel.Settings = string.Empty;
            materializedAcPanel._RlmDateTime = DateTime.Now;
            materializedAcPanel._RlmUserName = UserName;
            if (acPanel.Folder == null)
            {
                // -1 in the row means no folder, matching how AccessControlPanelCreate reads it
                // back.
                materializedAcPanel.AccessControlFolderId = -1;
            }
            else
            {
                materializedAcPanel.AccessControlFolderId = acPanel.Folder.Id;
            }

            return materializedAcPanel;
        }

        public void AccessControlPanelAdd(AccessControlPanel panel)
        {
            var materializedAcPanel = GetAccessControlPanelRow(panel);
            // The Id is only known after the server add, and the credential encoding is keyed on
            // it, so the row is sent a second time with encoded credentials.
            panel.Id = DataAdapter.AccessControlPanelAdd(materializedAcPanel);

            materializedAcPanel.Username = Encrypt(panel.Id, panel.UserName);
            materializedAcPanel.Password = Encrypt(panel.Id, panel.Password);
            DataAdapter.AccessControlPanelUpdate(materializedAcPanel);

            // AcceptChanges runs before the new row joins the table, so it settles only the other
            // pending changes; the new row is added afterwards.
            DataStore.AccessControlPanel.AcceptChanges();

            lock (DataStore)
            {
                DataStore.AccessControlPanel.AddAccessControlPanelRow(materializedAcPanel);
            }


            // If the cache was never built, the lazy getter will include the new row when it is
            // first read.
            if (_accessControlPanels != null)
            {
                // The cached object keeps the plain credentials; only the row holds the encoded
                // form.
                _accessControlPanels.Add(panel);
            }
        }

        public void AccessControlPanelUpdate(AccessControlPanel panel)
        {
            // A negative Id means the panel is new. Add assigns an Id and the code below re-sends
            // the row with credentials encoded against that Id; for example Id -1 becomes 12, and
            // row 12 is fetched and updated.
            if (panel.Id < 0)
            {
                AccessControlPanelAdd(panel);
            }

            var acPanel = GetAccessControlPanelRow(panel);

            acPanel.Username = Encrypt(panel.Id, panel.UserName);
            acPanel.Password = Encrypt(panel.Id, panel.Password);

            DataAdapter.AccessControlPanelUpdate(acPanel);

            DataStore.AccessControlPanel.AcceptChanges();
        }

        public void AccessControlPanelDelete(AccessControlPanel panel)
        {
            lock (DataStore)
            { 
                try
                {
                    if (panel.Id < 0)
                    {
                        // Negative ids were never saved, so there is nothing to remove.
                        return;
                    }

                    var row = GetAccessControlPanelRow(panel.Id);
                    if (row == null)
                    {
                        return;
                    }

                    // The local row and the cached entry are removed before the server call. The
                    // cache removal uses List.Remove, which relies on Equals on the panel.
                    DataStore.AccessControlPanel.Rows.Remove(row);
                    AccessControlPanels.Remove(panel);

                    DataAdapter.AccessControlPanelDelete(panel.Id);

                    DataStore.AccessControlPanel.AcceptChanges();

                    // Notifications keyed by the panel's Id are removed last.
                    NotificationsDeleteForDevice(panel.Id);
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so a folder delete looping over its panels
                    // continues past one that fails.
                    CoordinatorLogging.LogError(string.Format("Error deleting access control panel ({0})", panel.Title), ex);
                }
            }
        }

        /// <summary>
        /// Matches by folder Id. A null parentFolder matches only panels whose Folder is null, not
        /// those carrying the -1 placeholder folder from AccessControlPanelCreate; AcpGetChildren
        /// covers both cases.
        /// </summary>
        public List<AccessControlPanel> AccessControlPanelsGetInFolder(AccessControlPanelFolder parentFolder)
        {
            lock (DataStore)
            {
                var folderDevices = new List<AccessControlPanel>();
                using (var enumerator = AccessControlPanels.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var device = enumerator.Current;
                        if (device != null)
                        {
                            if (device.Folder == null && parentFolder == null)
                            {
                                folderDevices.Add(device);
                            }
                            else
                            {
                                if (device.Folder != null && parentFolder != null)
                                {
                                    if (device.Folder.Id == parentFolder.Id)
                                    {
                                        folderDevices.Add(device);
                                    }
                                }
                            }
                        }
                    }
                }
                return folderDevices;
            }
        }

        public List<AccessControlPanel> AcpGetChildren(AccessControlPanelFolder parentFolder)
        {
            var children = new List<AccessControlPanel>();
            if (parentFolder == null)
            {
                foreach (var acp in AccessControlPanels)
                {
                    // At the root both a null Folder and a negative folder Id count, so panels
                    // with the placeholder folder are included.
                    if (acp.Folder == null || acp.Folder.Id < 0)
                        children.Add(acp);
                }
            }
            else
            {
                foreach (var acp in AccessControlPanels)
                {
                    if (acp.Folder != null && acp.Folder.Id == parentFolder.Id)
                        children.Add(acp);
                }
            }
            return children;
        }

        public void AccessControlPanelRefresh()
        {
            lock (DataStore)
            {
                // The table is cleared and reloaded from the server inside the lock, so readers
                // never see a half-loaded table.
                DataStore.AccessControlPanel.Clear();

                DataAdapter.AccessControlPanelsPopulate();

                //
                // For existing devices, update their properties to latest from server.  
                // For instance, they might have had their names updated or they might
                // belong to a new folder 
                //

                foreach (DataStore.AccessControlPanelRow row in DataStore.AccessControlPanel.Rows)
                {

                    AccessControlPanel acp;
                    if (ContainsAccessControlPanel(row.Id))
                    {
                        acp = GetAccessControlPanel(row.Id);
                        acp.Title = row.Title;
                        // Credentials are decoded again using the panel Id as the key seed.
                        acp.UserName = Decrypt(acp.Id, row.Username);
                        acp.Password = Decrypt(acp.Id, row.Password);
                        acp.UseSSL = row.IsSslEnable;
                        // Unlike AccessControlPanelCreate, a null folder id here leaves Folder
                        // null rather than a -1 placeholder, so
                        // AccessControlPanelsGetInFolder(null) matches such a panel.
                        acp.Folder = row.IsAccessControlFolderIdNull() ?
                            null : AccessControlPanelFolderGet(row.AccessControlFolderId);
                    }
                    else
                    {
                        // Panels new to the cache are built fresh from their rows and appended.
                        acp = AccessControlPanelGet(row.Id);
                        AccessControlPanels.Add(acp);
                    }
                }
            }

            // Runs outside the lock. Cached panels whose Id no longer has a row in the reloaded
            // table are dropped.
            RemoveDeletedAccessControlPanels(AccessControlPanels);

            UpdateAccessControlPanels(AccessControlPanels);

            // Runs only after the cached list has been reconciled.
            BuildListOfPermissionedAccesControlPanel();
        }

        private void RemoveDeletedAccessControlPanels(List<AccessControlPanel> newAcps)
        {
            foreach (var acp in newAcps.ToArray())
            {
                if (!AccessControlPanelTableContains(acp.Id))
                {
                    AccessControlPanels.Remove(acp);
                }
            }
        }

        private bool AccessControlPanelTableContains(int acpId)
        {
            // Checks the DataStore table, not the cached list.
            return GetAccessControlPanelRow(acpId) != null;
        }

        public bool ContainsAccessControlPanel(int acpId)
        {
            // Linear scan of the cached list by Id.
            foreach (AccessControlPanel acp in AccessControlPanels)
            {
                if (acp.Id == acpId)
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateAccessControlPanels(List<AccessControlPanel> newAcps)
        {
            foreach (var newAcp in newAcps)
            {
                UpdateAccessControlPanel(newAcp);
            }
        }

        private void UpdateAccessControlPanel(AccessControlPanel newAcp)
        {
            var current = GetAccessControlPanel(newAcp.Id);
            if (current == null)
            {
                return;
            }

            current.Title = newAcp.Title;
            current.Folder = newAcp.Folder;

            if (current.Folder != null)
            {
                current.Folder.Parent = newAcp.Folder.Parent;
            }
        }

        private AccessControlPanel GetAccessControlPanel(int panelId)
        {
            // Returns the shared cached instance, so edits to it show in every reader of
            // AccessControlPanels.
            foreach (AccessControlPanel acPanel in AccessControlPanels)
            {
                if (acPanel.Id == panelId)
                {
                    return acPanel;
                }
            }
            return null;
        }

       
        public AccessControlPanel GetAccessPanelByAddressOrMacAddress(string address)
        {
            // Matches only the exact Address string, never the MAC, and returns the first match or
            // null.
            foreach (var acPanel in AccessControlPanels.Where(acPanel => acPanel.Address == address))
            {
                return acPanel;
            }
            return null;
        }


        public bool PanelTitleExists(AccessControlPanel panel, string newDevicetitle)
        {
            foreach (var existingPanel in AccessControlPanels)
            {
                // The panel being edited is skipped by Id so its own title does not count. A null
                // panel means a new one, and all panels are checked.
                if (panel == null || panel.Id != existingPanel.Id)
                {
                    // Both sides are trimmed and compared ignoring case under the current culture,
                    // so " Lobby " matches "lobby".
                    if (String.Compare(newDevicetitle.Trim(), existingPanel.Title.Trim(),
                        StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public AccessControlPanel PanelGetByAddressAndPort(AccessControlPanel panel, string address, int port)
        {
            foreach (var existingPanel in AccessControlPanels)
            {
                if (panel == null || panel.Id != existingPanel.Id)
                {
                    // Exact, case-sensitive address plus an equal port. The first other panel
                    // found is returned, or null when there is none.
                    if (address == existingPanel.Address && existingPanel.Port == port)
                    {
                        return existingPanel;
                    }
                }
            }

            return null;
        }

        #endregion

    }
}
