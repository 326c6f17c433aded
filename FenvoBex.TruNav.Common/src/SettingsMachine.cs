using System;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using FenvoBex.Hal;


namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Settings that are per machine. These settings are the same for all users.
    /// Used by coordinator and services.
    /// </summary>
    [Serializable]
    public class SettingsMachine
    {

        public string DataServiceCode = string.Empty;
        public string DatabaseConnectionString = @"C:\ProgramData\Lorreria\TruVision Navigator\TruNav.db";
        public string WebServiceUri = "http://localhost:19738/TruNavWebService";
        public bool IsServerRemote { get { return DatabaseTypeClient == DatabaseType.Remote; } }
        /// <summary>
        /// An empty web-service URI is what marks standalone mode.
        /// </summary>
        public bool IsStandaloneMode { get { return string.IsNullOrEmpty(WebServiceUri); } }
        public bool IsClientOnlyMode
        {
            get
            {
                return DatabaseTypeClient == DatabaseType.Remote
                    && DatabaseTypeServer == DatabaseType.Remote;
            }
        }
        public LogLevel LogLevel = LogLevel.Error;
        /// <summary>
        /// A fresh Guid is only the default; deserialization overwrites it when the file has an Id
        /// element.
        /// </summary>
        public Guid Id = Guid.NewGuid();
        public int CpuCopThreshold = 80;
        public string LogFolder = "Logs";
        public bool CpuCopEnabled = true;
        public int LocalSchedulingServiceInterval = 900;
        public string DefaultExportFolder = string.Empty;
        public int MaxMainStream = 16;
        public bool WarnUserAboutLicenseExpiration = true;
        public int TimeoutInSeconds = 30;
        public string SelectedLanguageCode = string.Empty;

        public const int DefaultWebServicePort = 19738;
        public const string DefaultWebServiceUri = "http://localhost:19738/TruNavWebService";

        public string DataServiceConfig;
        public string DefaultServerUrl;
        public DatabaseType DatabaseTypeClient;
        public DatabaseType DatabaseTypeServer;
        public bool UseHardwareAcceleration;
        public bool AudioInputEnabled;
        public PosMode PosMode;
        public CameraOrder CameraOrder;
        public bool AutoStreamSwitching;
        public int Rid;
        public const int DefaultRegionId = 244;
        public bool HardDecodeGpuEnabled;

        /// <summary>
        /// Prefix that marks a value as Base64-encoded; values without it are taken as plain text.
        /// </summary>
        private const string EncryptKeyword = "__ENCRYPT__";

        public string Xml
        {
            get { return _xml; }
        }
        /// <summary>
        /// Raw file text as read, after the LogLevel substitution. LoadFromFile sets it on the
        /// returned instance.
        /// </summary>
        private string _xml;

        public const string FileName = "Settings.xml";
        
        private static string _folder = null;
        public static string FilePath { get { return string.Format(@"{0}\{1}", Folder, FileName); } }
        public static string Folder
        {
            get
            {
                if (_folder == null)
                {
                    _folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    // Computed once and cached. It is the common application data folder plus a
                    // fixed vendor and product subfolder.
                    _folder = string.Format(@"{0}\{1}\{2}", _folder, "Lorreria", "TruVision Navigator");
                }
                return _folder;
            }
        }


        /// <summary>
        /// Extracted from the WebServiceUri string
        /// </summary>
        public string WebServerName
        {
            get
            {
                if (string.IsNullOrEmpty(WebServiceUri))
                {
                    // With no URI this returns the whole default URI rather than a host name.
                    return DefaultWebServiceUri;
                }
                else
                {
                    // The Uri constructor throws on a malformed URI; there is no TryCreate here,
                    // unlike WebServerPort.
                    Uri uri = new Uri(WebServiceUri);
                    string authority = uri.Authority;
                    // it may look like 127.0.0.1:80 ... so keep in mind the port number could be changed
                    if (!authority.Contains(":"))
                    {
                        return authority;
                    }
                    int index = authority.IndexOf(":");
                    if (index == 0)
                        return "";

                    string name = authority.Substring(0, index);
                    if (name == "localhost")
                    {
                        return Environment.MachineName;
                    }
                    return name;
                }
            }
            
        }

        public int WebServerPort
        {
            get
            {
                string uriString = WebServiceUri;
                if (string.IsNullOrEmpty(uriString))
                {
                    return DefaultWebServicePort;
                }

                Uri uri;
                if (!Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out uri))
                {
                    return DefaultWebServicePort;
                }

                if (string.IsNullOrEmpty(uri.Authority))
                {
                    return DefaultWebServicePort;
                }

                // example
                // http://127.0.0.1/TruNavWebService
                if (!uri.Authority.Contains(":") && !uri.OriginalString.Contains(":80"))
                {
                    // Port 80 is not explicitly specfied, so return the default port number
                    return DefaultWebServicePort;
                }

                return uri.Port;
            }
        }

        /// <summary>
        /// Loads the settings from the default setting file location
        /// </summary>
        /// <returns>Loaded settings</returns>
        public static SettingsMachine Load()
        {
            return Load(FilePath);
        }

        /// <summary>
        /// Loads from specified path.
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static SettingsMachine Load(string filepath)
        {
            // Every failure in this block shows a message box, is logged, and is rethrown wrapped,
            // so callers such as CoordinatorSettings fail too.
            try
            {
                string folder = Path.GetDirectoryName(filepath);
                if (!Directory.Exists(folder))
                {
                    throw new Exception(string.Format("The Settings file is missing. The folder '{0}' does not exist.", folder));
                }
                if (!File.Exists(filepath))
                {
                    throw new Exception(string.Format("File '{0}' is missing in folder '{1}'.", Path.GetFileName(filepath), folder));
                }

                SettingsMachine settingsMachine = new SettingsMachine();
                return settingsMachine.LoadFromFile(filepath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Message text and stack trace are both copied into the new message, and the
                // original stays as the inner exception.
                var newEx = new Exception(string.Format("Couldn't load Settings.xml. Error details:{0}{1}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace.ToString()), ex);
                CoordinatorLogging.LogError(newEx);
                throw newEx;
            }
        }
        

        /// <summary>
        /// Runs on a throwaway instance; the result is the object the serializer creates. The raw
        /// XML is copied onto that object.
        /// </summary>
        private SettingsMachine LoadFromFile(string filepath)
        {
            SettingsMachine settingsMachine = null;
            using (StreamReader sr = new StreamReader(filepath))
            {
                _xml = sr.ReadToEnd();
                // Exact text replacement of the legacy "Normal" log level before deserialization;
                // other spellings or whitespace are not matched.
                _xml = _xml.Replace("<LogLevel>Normal</LogLevel>", "<LogLevel>Error</LogLevel>");

                StringReader reader = new StringReader(_xml);
                XmlSerializer serializer = new XmlSerializer(typeof(SettingsMachine));
                // DTDs are prohibited and no resolver is set, so the file cannot pull in external
                // entities.
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                settingsMachine = serializer.Deserialize(XmlReader.Create(reader, readerSettings)) as SettingsMachine;

                settingsMachine._xml = _xml;

                if (!string.IsNullOrEmpty(settingsMachine.WebServiceUri))
                {
                    settingsMachine.WebServiceUri = string.Format("http://{0}:{1}/TruNavWebService", settingsMachine.WebServerName, settingsMachine.WebServerPort);
                }

                settingsMachine.DatabaseConnectionString = DecodeString(settingsMachine.DatabaseConnectionString);

                // A connection string is required only when the client database is not remote.
                // This check runs before the older-layout migration below.
                if (!settingsMachine.IsServerRemote)
                {
                    if (string.IsNullOrEmpty(
                        settingsMachine.DatabaseConnectionString))
                    {
                        throw new Exception(string.Format("No connection string found in settings. File contents:{0}{0}{1}",
                            Environment.NewLine,
                            _xml));
                    }
                }
            }

            // Runs after validation. It can replace the client type, WebServiceUri and the
            // connection string, and WebServiceUri is not put in standard form again after that.
            EnsureBackwardCompatibilityV5(settingsMachine);

            return settingsMachine;
        }

        private void EnsureBackwardCompatibilityV5(SettingsMachine settingsMachine)
        {
            // Only files that still have DataServiceCode set take the older-layout path.
            if (string.IsNullOrEmpty(settingsMachine.DataServiceCode))
            {
                return;
            }

            // "Direct" means a local SQL Server client; every other older code maps to Remote. The
            // server type is always SqlServer.
            if (settingsMachine.DataServiceCode == "Direct")
            {
                settingsMachine.DatabaseTypeClient = DatabaseType.SqlServer;
            }
            else
            {
                // Remote, AuxOnly, Full V5 == Remote.
                settingsMachine.DatabaseTypeClient = DatabaseType.Remote;
            }
            settingsMachine.DatabaseTypeServer = DatabaseType.SqlServer;
            settingsMachine.WebServiceUri = settingsMachine.DefaultServerUrl;
            settingsMachine.DatabaseConnectionString = DecodeString(settingsMachine.DataServiceConfig);

            // Clearing the old fields means the next Save writes a file that does not trigger this
            // migration again.
            settingsMachine.DataServiceCode = string.Empty;
            settingsMachine.DataServiceConfig = string.Empty;
            settingsMachine.DefaultServerUrl = string.Empty;
        }

        /// <summary>
        /// Saves to the default setting file location
        /// </summary>
        public void Save()
        {
            // Failures are logged and swallowed; the caller gets no indication that the file was
            // not written.
            try
            {
                DoSave();
            }
            catch (Exception ex)
            {
                CoordinatorLogging.LogError("Error saving machine settings.", ex);
            }
        }

        private void DoSave()
        {
            CreateDirectoryIfNecessary();

            // Encoded in place only for serialization; the last line of this method decodes it
            // back so callers keep seeing plain text.
            DatabaseConnectionString = EncodeString(DatabaseConnectionString);
            
            XmlSerializer serializer = new XmlSerializer(typeof(SettingsMachine));
            using (StreamWriter writer = new StreamWriter(FilePath))
            {
                string backup = WebServiceUri;
                if (!string.IsNullOrEmpty(WebServiceUri))
                {
                    WebServiceUri = string.Format("http://{0}:{1}", WebServerName, WebServerPort);
                }
                serializer.Serialize(writer, this);
                WebServiceUri = backup;
            }
            
            DatabaseConnectionString = DecodeString(DatabaseConnectionString);
        }

        private void CreateDirectoryIfNecessary()
        {
            string folder = Path.GetDirectoryName(FilePath);
            if (Directory.Exists(folder))
                return;   //Do nothing if the folder already exists
            Directory.CreateDirectory(folder);   //Create the directory
        }

        /// <summary>
        /// Converts an encrypted string to plain text
        /// </summary>
        /// <param name="value">The value to be decoded</param>
        /// <returns>The decoded value</returns>
        private string DecodeString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // The prefix check ignores case. Unprefixed values pass through unchanged, so a plain
            // connection string in the file still works.
            if (!value.StartsWith(EncryptKeyword, true, null))
            {
                return value;
            }
            // Throws FormatException if the text after the prefix is not valid Base64.
            byte[] inp = Convert.FromBase64String(value.Substring(EncryptKeyword.Length));
            return System.Text.Encoding.UTF8.GetString(inp);
        }

        /// <summary>
        /// Encodes the plain text value and returns is
        /// </summary>
        /// <param name="value">The plain text value to encode</param>
        /// <returns>The encoded value</returns>
        private string EncodeString(string value)
        {
            // Empty or null stays empty with no prefix, which DecodeString turns back into empty.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // For example "abc" is stored as the prefix followed by "YWJj".
            string encoded = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value), Base64FormattingOptions.None);
            return EncryptKeyword + encoded;
        }
    }
}
