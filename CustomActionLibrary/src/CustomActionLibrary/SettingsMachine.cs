/*
 * Models the machine-wide settings file as public fields serialized with XmlSerializer, plus
 * properties that work out the mode, server name and port from those fields. Loading reads the XML
 * text, changes a Normal log level to Error, deserializes, decodes the connection string and then
 * converts old 5.0-style data service fields. Saving encodes the connection string only for the
 * write and decodes it again afterwards, so the in-memory value stays plain text. The folder path
 * is computed once and cached in a static field.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CustomActionLibrary
{
	[Serializable]
	public class SettingsMachine
	{
		//
		// Constants
		//
		
		public const int DefaultWebServicePort = 19738;
		public const int DefaultRegionId = 244;
		
		/// <summary>
		/// Prefix that marks an encoded value; decoding matches it without regard to case.
		/// </summary>
		const string EncryptKeyword = "__ENCRYPT__";

		//
		// Properties
		//

		public string Xml
		{
			// Holds the adjusted file text from the last load, or null if the instance was never
			// loaded. As a private field it is not serialized.
			get { return this._xml; }
		}

		public bool IsServerRemote
		{
			// A Remote client type means data goes through the web service, and only these
			// settings may have an empty connection string.
			get { return (this.DatabaseTypeClient == DatabaseType.Remote); }
		}

		public bool IsStandaloneMode
		{
			get { return string.IsNullOrEmpty(this.WebServiceUri); }
		}

		public static string FilePath
		{
			// For example, a Folder of C:\ProgramData\A\B gives C:\ProgramData\A\B\Settings.xml.
			get { return string.Format("{0}\\{1}", Folder, FileName); }
		}

		public static string Folder
		{
			get
			{
				// Computed on first access and then reused for the rest of the process.
				if (_folder == null)
				{
					_folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					_folder = string.Format("{0}\\{1}\\{2}", _folder, "Lorreria", "TruVision Navigator"); 
				}
				
				return _folder;
			}
		}

		
		public string WebServerName 
		{ 
			get
			{
				var uriString = WebServiceUri;
				// With no URI the result is an empty string, never null.
				if (string.IsNullOrEmpty(uriString))
					return uriString ?? "";

				// On this format: "http://10.123.105.219:19738/TruNavWebService";
				var uri = new Uri(uriString);
				var authority = uri.Authority;
				if (!authority.Contains(":"))
					return authority;
					
				var index = authority.IndexOf(":");
				if (index == 0)
						return "";
						
				return authority.Substring(0, index);
			} 
		}
		
		public int WebServerPort 
		{ 
			get 
			{
				var uriString = WebServiceUri;
				if (string.IsNullOrEmpty(uriString))
					return SettingsMachine.DefaultWebServicePort;

				// On this format: "http://10.123.105.219:19738/TruNavWebService";
				var uri = new Uri(uriString);
				var authority = uri.Authority;
				if (!authority.Contains(":"))
					return SettingsMachine.DefaultWebServicePort;
					
				var index = authority.IndexOf(":");
				// A trailing colon with no digits after it falls back to the default port.
				if (index >= (authority.Length -1))
						return SettingsMachine.DefaultWebServicePort;
					
				var stringNumber = authority.Substring(index + 1);
				int result = SettingsMachine.DefaultWebServicePort;
				
				// For example, the authority host01:19738 leaves "19738", which parses to 19738.
				int.TryParse(stringNumber, out result);
				return result;
			} 
		}
		
		 
		//
		// Methods
		//

		public static SettingsMachine Load()
		{
			return Load(SettingsMachine.FilePath);
		}

		public static SettingsMachine Load(string filepath)
		{
			try
			{
				if (!File.Exists(filepath))
					throw new Exception(FilePath + " does not exist.");

				var settings = new SettingsMachine();
				return settings.LoadFromFile(filepath);
			}
			catch (Exception ex)
			{
				// Every load failure shows a message box with the error and stack trace. It then
				// rethrows a new exception whose message is the original's full text.
				var message =  string.Format("Couldn't load Settings.xml. Error details:{0}{1}{1}{2}", 
				                             ex.Message, Environment.NewLine, ex.StackTrace.ToString());
				MessageBox.Show(message);
				throw new Exception(ex.ToString());
			}
		}

		SettingsMachine LoadFromFile(string filepath)
		{
			SettingsMachine settingsMachine = null;

			using (var reader = new StreamReader(filepath))
			{
				this._xml = reader.ReadToEnd();
				
				// The log level is changed in the raw text before deserializing, so a saved Normal
				// level loads as Error. Only this exact element text is matched.
				this._xml = this._xml.Replace("<LogLevel>Normal</LogLevel>", "<LogLevel>Error</LogLevel>");
				
				var stringReader = new StringReader(this._xml);
				XmlSerializer serializer = new XmlSerializer(typeof(SettingsMachine));
				settingsMachine = serializer.Deserialize(stringReader) as SettingsMachine;
				// The deserialized object is a separate instance, so the raw text is copied onto
				// it for Xml to work on the returned object.
				settingsMachine._xml = this._xml;

				
				// Decoding undoes the prefix-plus-Base64 form written by DoSave; a value without
				// the prefix passes through unchanged.
				settingsMachine.DatabaseConnectionString = this.DecodeString(settingsMachine.DatabaseConnectionString);
				// A local database with no connection string is rejected, and the file text is
				// included in the error.
				if (!settingsMachine.IsServerRemote && string.IsNullOrEmpty(settingsMachine.DatabaseConnectionString))
					throw new Exception( 
						$"No connection string found in settings. File contents:{Environment.NewLine}{Environment.NewLine}{this._xml}");
			}

			// The 5.0 conversion runs after the connection string check and works on the
			// deserialized instance.
			this.EnsureBackwardCompatibilityV5(settingsMachine);

			return settingsMachine;
		}

		void EnsureBackwardCompatibilityV5(SettingsMachine settingsMachine)
		{
			//In version 5.0 there was a DataService with a specific code to indicate if some parameters
			// Convert them to the new SettingsMachine approach

			if (string.IsNullOrEmpty(settingsMachine.DataServiceCode))
				return;

			// "Direct" means the client talks to SQL Server itself, and any other non-empty code
			// means the client goes through the server. In both cases the server side becomes SQL
			// Server.
			if (settingsMachine.DataServiceCode == "Direct")
				settingsMachine.DatabaseTypeClient = DatabaseType.SqlServer;
			else
				settingsMachine.DatabaseTypeClient = DatabaseType.Remote;

			settingsMachine.DatabaseTypeServer = DatabaseType.SqlServer;
			settingsMachine.WebServiceUri = settingsMachine.DefaultServerUrl;
			settingsMachine.DatabaseConnectionString = DecodeString(settingsMachine.DataServiceConfig);

			// Clear the old settings.
			settingsMachine.DataServiceCode = string.Empty;
			// Clearing these fields makes a later load return early from this method, and the next
			// Save writes them as empty.
			settingsMachine.DataServiceConfig = string.Empty;
			settingsMachine.DefaultServerUrl = string.Empty;
		}

		public void Save()
		{
			try
			{
				DoSave();
			}
			catch (Exception ex)
			{
				throw new Exception("Error saving machine settings.", ex);
			}
		}

		void DoSave()
		{
			this.CreateDirectoryIfNecessary();

			// The field is encoded only for the write. If serializing throws, the object keeps the
			// encoded value, because the decode below is skipped.
			this.DatabaseConnectionString = this.EncodeString(this.DatabaseConnectionString);
			XmlSerializer serializer = new XmlSerializer(typeof(SettingsMachine));
			// Always writes to FilePath, even when the instance was loaded from another location.
			using (var writer = new StreamWriter(FilePath))
			{
				serializer.Serialize(writer, this);
			}
			this.DatabaseConnectionString = this.DecodeString(this.DatabaseConnectionString);
		}


		void CreateDirectoryIfNecessary()
		{
			string folder = Path.GetDirectoryName(FilePath);
			if (Directory.Exists(folder))
				return;

			Directory.CreateDirectory(folder);
		}

		string DecodeString(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;

			if (!value.StartsWith(EncryptKeyword, true, null))
				return value;

			// For example, the prefix followed by YWJj decodes to "abc". Text after the prefix
			// that is not valid Base64 throws a FormatException.
			byte[] frombase64 = Convert.FromBase64String(value.Substring(EncryptKeyword.Length));
			return UTF8Encoding.UTF8.GetString(frombase64);
		}

		string EncodeString(string value)
		{
			if (string.IsNullOrEmpty(value))
				return string.Empty;

			byte[] bytes = UTF8Encoding.UTF8.GetBytes(value);
			string text = Convert.ToBase64String(bytes, Base64FormattingOptions.None);

			// For example, "abc" becomes the prefix followed by YWJj, while null or empty becomes
			// empty with no prefix.
			return EncryptKeyword + text;
		}

		//
		// Properties
		//

		public string WebServiceUri;


		/// <summary>
		/// These three fields are read only by the 5.0 conversion, which then blanks them.
		/// </summary>
		public string DataServiceConfig;
		public string DataServiceCode = string.Empty;

		public string DefaultServerUrl;
		
		public DatabaseType DatabaseTypeClient = DatabaseType.SqLite;
		public DatabaseType DatabaseTypeServer = DatabaseType.SqLite;
		
		public LogLevel LogLevel = LogLevel.Error;

		/// <summary>
		/// Each constructed instance gets a new Guid, which is replaced by the stored value when
		/// the file contains one.
		/// </summary>
		public Guid Id = Guid.NewGuid();
		public string DatabaseConnectionString = "C:\\ProgramData\\Lorreria\\TruVision Navigator\\TruNav.db";
		public int CpuCopThreshold = 80;
		public string LogFolder = "Logs";
		
		public bool CpuCopEnabled = true;
		public int LocalSchedulingServiceInterval = 900; // 15 Minutes
		
		public bool UseHardwareAcceleration = false;
		public bool AudioInputEnabled = false;
		
		public string DefaultExportFolder = string.Empty;
		
		public PosMode PosMode = PosMode.Disabled;
		public CameraOrder CameraOrder = CameraOrder.ByTitle;
		
		// The layout which is used when the autostream switching is performed.
		public int SelectedAutoStreamSwitchLayout = 3; // TileLayoutTypes.Grid4x4
		public int MaxMainStream = 16;
		public bool AutoStreamSwitching = false;
		
		////Version 6 and above properties added to:
		public bool WarnUserAboutLicenseExpiration = true;
		public int TimeoutInSeconds = 30;
		public string SelectedLanguageCode = string.Empty;
		public bool HardDecodeGpuEnabled;

        public int Rid;
		
		
		string _xml;

		public const string FileName = "Settings.xml";
		static string _folder;
	}
}
