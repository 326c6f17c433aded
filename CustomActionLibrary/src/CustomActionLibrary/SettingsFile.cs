/*
 * Manages the machine settings file during install and uninstall. The create paths load any
 * existing file through SettingsMachine, adjust the database types, connection string and web
 * service URI, and then save; this covers standalone, client/server and client-only setups, and an
 * older tile-layout value is converted along the way. Removal first tries to delete the settings
 * file, asks the user to close it if another process holds it open, and then clears the folder.
 * Progress goes through the optional StatusMessage delegate. The static properties answer
 * questions about the current file and fall back to defaults when no file exists.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;


namespace CustomActionLibrary
{
	public class SettingsFile
	{
		public void Create(bool isStandAlone, bool useInternalDatabase, string sqlFullInstanceName, string serverName, int webServicePort, int RegionId)
		{
			try {
				var settings = new SettingsMachine();
                // An existing file is updated rather than replaced, so fields not set below
                // survive. The timeout and the license warning are reset to their default values
                // on each update.
                if(File.Exists(SettingsMachine.FilePath))
                {
                    settings = SettingsMachine.Load();
                    SetAutoStreamSwitchLayoutForPre60(ref settings);
                    settings.TimeoutInSeconds = 30;
                    settings.WarnUserAboutLicenseExpiration = true;
                }
					
				
				if (isStandAlone)
					CreateStandalone(settings, useInternalDatabase, sqlFullInstanceName, RegionId);
				else
					CreateClientServer(settings, useInternalDatabase, sqlFullInstanceName, serverName, webServicePort, RegionId);
				
				// Save writes to SettingsMachine.FilePath and creates the folder first if needed.
				settings.Save();
				
			} catch (Exception ex) {
				// A failure while loading, configuring or saving surfaces as one exception with
				// localized text, with the original as the inner exception.
				throw new Exception(CoordinatorText.GetText(TextId.SettingsFile_ErrorCreate), ex);
			}
		}


		private void CreateStandalone(SettingsMachine settings, bool useInternalDatabase, string sqlFullInstanceName, int RegionId)
		{
			// An empty URI is what makes IsStandaloneMode true when the file is read back.
			settings.WebServiceUri = "";

			if (useInternalDatabase)
			{
				FireStatusMessage("Configuring settings.xml file for standalone mode with SQLite");
					
				// SQLite standalone connection string
				settings.DatabaseConnectionString = Path.Combine(SettingsFolder,"TruNav.db");
				// In standalone mode, client and server both use the local database file directly.
				settings.DatabaseTypeClient = DatabaseType.SqLite;
				settings.DatabaseTypeServer = DatabaseType.SqLite;
			} 
			else
			{
				FireStatusMessage("Configuring settings.xml file for standalone mode with SQL Server");
				
				var sqlServer = new SqlServer();
				// Builds a connection string with a fixed catalog and SQL login; see
				// GetSqlServerConnectionString for how the instance name is mapped.
				settings.DatabaseConnectionString = GetSqlServerConnectionString(sqlFullInstanceName);
				settings.DatabaseTypeClient = DatabaseType.SqlServer;
				settings.DatabaseTypeServer = DatabaseType.SqlServer;
			}

            settings.Rid = RegionId;
		}
		
		
		private void CreateClientServer(SettingsMachine settings, bool useInternalDatabase, string sqlFullInstanceName, string webServerHostName, int webServicePort, int RegionId)
		{
			settings.WebServiceUri = $"http://{webServerHostName}:{webServicePort}/TruNavWebService";
			// The client always goes through the web service; only the server-side type depends on
			// the database choice.
			settings.DatabaseTypeClient = DatabaseType.Remote;
			
			if (useInternalDatabase) 
			{
				FireStatusMessage("Configuring settings.xml file for client/server mode with SQLite");
				
				// SQLite client/server connection string
				settings.DatabaseConnectionString = Path.Combine(SettingsFolder, "TruNav.db");
				settings.DatabaseTypeServer = DatabaseType.SqLite;
			} 
			else
			{
				FireStatusMessage("Configuring settings.xml file for client/server mode with SQL Server");
				var sqlServer = new SqlServer();
				settings.DatabaseConnectionString = GetSqlServerConnectionString(sqlFullInstanceName);
				settings.DatabaseTypeServer = DatabaseType.SqlServer;
			}

			settings.Rid = RegionId;
			
			FireStatusMessage($"TruNavWebService URI: {settings.WebServiceUri}");
		}
		
		public void CreateClientOnly(string serverName, int webServicePort)
		{
			FireStatusMessage("Configuring settings.xml file for client only");
			
			try {
				// Check if there is already a settings file (probably incomplete) created by other installer,  
				// in this case we 'll just add the ServiceUri.
				var settings = new SettingsMachine();
                if(File.Exists(SettingsMachine.FilePath))
                {
                    settings = SettingsMachine.Load();
                    SetAutoStreamSwitchLayoutForPre60(ref settings);
                }
				settings.WebServiceUri = "";
				
				settings.DatabaseConnectionString = string.Empty; 
				// The Remote client type matters because, on load, an empty connection string is
				// accepted only when IsServerRemote is true.
				settings.DatabaseTypeClient = DatabaseType.Remote;
				settings.DatabaseTypeServer = DatabaseType.Remote;
				
				// The URI cleared above is set here, so the client points at the server's web
				// service.
				settings.WebServiceUri = $"http://{serverName}:{webServicePort}/TruNavWebService";
				
				settings.Save();
				
			} catch (Exception ex) {
				throw new Exception(CoordinatorText.GetText(TextId.SettingsFile_ErrorCreate), ex);
			}
		}


        public void SetAutoStreamSwitchLayoutForPre60(ref SettingsMachine settings)
        {
            string dbName = string.Empty;

            // The object passed in is replaced by a fresh load from SettingsMachine.FilePath. Both
            // callers therefore run this step before applying their own changes.
            settings = SettingsMachine.Load();

            if (settings.DatabaseTypeServer == DatabaseType.SqlServer)
            {
                // For SQL Server, the database name is the Initial Catalog of the connection
                // string.
                SqlConnectionStringBuilder conString = new SqlConnectionStringBuilder(settings.DatabaseConnectionString);
                dbName = conString.InitialCatalog;
            }
            else if (settings.DatabaseTypeServer == DatabaseType.SqLite)
            {
                // Takes the file name after the last backslash or slash, e.g. C:\x\TruNav.db gives
                // TruNav.db.
                dbName = settings.DatabaseConnectionString.Substring(settings.DatabaseConnectionString.LastIndexOfAny(@"\/".ToCharArray()) + 1);
            }

            // Remote-only settings leave dbName empty, so they are left unconverted.
            if (!string.IsNullOrEmpty(dbName) && !dbName.Equals("TruNav.db") && !dbName.Equals("TruNav"))
                settings.SelectedAutoStreamSwitchLayout = GetTileLayoutBeforeTruNav6(settings.SelectedAutoStreamSwitchLayout);
        }

        /// <summary>
        /// Maps a layout index to a tile count. For example, 3 (4x4 grid) gives 16 and 5 (1+5 grid)
        /// gives 6. Any value outside 0 to 5 gives 4, so a stored 16 would also become 4.
        /// </summary>
        public int GetTileLayoutBeforeTruNav6(int index)
        {
            switch(index)
            {
                case 0: // PiP
                    return 1;
                case 1: // 2x2 grid
                    return 4;
                case 2: // 3x3 grid
                    return 9;
                case 3: // 4x4 grid
                    return 16;
                case 4: // 5x5 grid
                    return 25;
                case 5: // 1+5 grid
                    return 6;
                default:
                    return 4;
            }
        }
		
		string GetSqlServerConnectionString(string sqlFullInstanceName)
		{
			var conStringBld = new SqlConnectionStringBuilder();
				
			// A bare name with no backslash is mapped as follows: MSSQLSERVER, the default
			// instance name, becomes localhost, and any other name becomes a local named instance;
			// for example, SQLEXPRESS gives .\SQLEXPRESS.
			if (!sqlFullInstanceName.Contains("\\"))
			{
				if (!sqlFullInstanceName.Equals("MSSQLSERVER"))
					sqlFullInstanceName = $".\\{sqlFullInstanceName}";
				else
					sqlFullInstanceName = "localhost";
			}
			else
			{
				// It is a named instance in the form of HOST\InstanceName
				var instanceNameSplitted = sqlFullInstanceName.Split(@"\".ToCharArray());
				// HOST\MSSQLSERVER collapses to the host alone, with (local) turned into
				// localhost. Any other HOST\Instance form is kept as given, and only the first two
				// parts of the split are read.
				if (instanceNameSplitted[1].Equals("MSSQLSERVER"))
					// Default instance.
					sqlFullInstanceName = instanceNameSplitted[0].Replace("(local)", "localhost");
			}
			
			conStringBld.DataSource = sqlFullInstanceName;
			// With pooling off, closing a connection releases it at once instead of returning it
			// to a pool.
			conStringBld.Pooling = false;
			conStringBld.InitialCatalog = "TruNav";
			conStringBld.ConnectTimeout = 15; // 15 seconds for connection.
			
			// Setting default user and password.
			conStringBld.UserID = "genuser";
			conStringBld.Password = "DB_PASSWORD_PLACEHOLDER";
			
			return conStringBld.ConnectionString;
		}

		public void DeleteSettingFolder()
		{
			FireStatusMessage("Deleting settings folder...");
			
			// A missing folder is not an error; the method reports it and returns.
			if (!Directory.Exists(SettingsFolder)) 
			{
				FireStatusMessage("Settings folder not found");
				return;
			}
			
			try {
				// The file is handled first so the user can be asked to close it. If it is still
				// held open, deleting it inside RecursiveDelete throws, and the error is rewrapped
				// below.
				TryToDeleteFile();
				
				// Read-only flags are cleared first, because Directory.Delete does not remove
				// read-only files.
				RecursiveDelete(SettingsFolder);
				
				Directory.Delete(SettingsFolder, true);
				FireStatusMessage("Setting folder deleted");
			} catch (Exception ex) {
				throw new Exception(CoordinatorText.GetText(TextId.SettingsFile_ErrorFolderDelete), ex);
			}
		}
		
		void TryToDeleteFile()
		{
			FireStatusMessage("Deleting settings file...");
			
			if (!Exists) 
			{
				FireStatusMessage("Settings file not found");
				return;
			}
			
			try {
				// A locked file triggers one prompt. If it is still locked afterwards, deletion is
				// skipped without an error and the caller carries on.
				if (IsOpen)
					AskUserToCloseFile();
				
				if (IsOpen)
					return;
				
				// ExistingFilepath can point to the older folder when only that location has a
				// file, and in that case the file there is deleted.
				File.Delete(ExistingFilepath);
				FireStatusMessage("Settings file deleted");
			} catch (Exception ex) {
				throw new Exception(
					string.Format(CoordinatorText.GetText(TextId.SettingsFile_ErrorDeleteFile), ExistingFilepath), ex);
			}
		}
		
		/// <summary>
		/// Unlike DeleteSettingFolder, this method only reports errors as status messages and does
		/// not rethrow them.
		/// </summary>
		void TryToDeleteFolder()
		{
			try {
				RecursiveDelete(SettingsFolder);
				
				Directory.Delete(SettingsFolder, true);
				FireStatusMessage("Settings folder deleted");
			} catch (Exception ex) {
				var exInner = ex.InnerException?.ToString();
				var message = String.Format(CoordinatorText.GetText(TextId.SettingsFile_ErrorDeleteSettingFolder), SettingsFolder);
				FireStatusMessage(message);
			}
		}
		
		/// <summary>
		/// Removes the contents of folderName but not the folder itself. Each file's read-only flag
		/// is cleared before it is deleted, and each subfolder is emptied recursively before it is
		/// removed. GetFiles throws if the folder does not exist.
		/// </summary>
		public static void RecursiveDelete(string folderName)
		{
			var folder = new DirectoryInfo(folderName);
			
			foreach (FileInfo file in folder.GetFiles()) {
				file.IsReadOnly = false;
				file.Delete();
			}
			
			foreach (DirectoryInfo subfolder in folder.GetDirectories()) {
				RecursiveDelete(subfolder.FullName);
				subfolder.Delete(true);
			}
		}
		
		public void DeleteFolders(string installFolder)
		{
			FireStatusMessage($"Deleting installation Folder {installFolder}");
			
			try {
				if (!Directory.Exists(installFolder)) {
					FireStatusMessage("folder not found");
					return;
				}
				
				RecursiveDelete(installFolder);
				
				Directory.Delete(installFolder, true);
				FireStatusMessage("Installation folder deleted");
			} catch (Exception ex) {
				// Failures while deleting the install folder are only reported and never thrown,
				// so the caller continues.
				FireStatusMessage(ex.ToString());
			}
		}
		
		void AskUserToCloseFile()
		{
			var message = string.Format(CoordinatorText.GetText(TextId.SettingsFile_MessageBox_Error), ExistingFilepath);
			var caption = CoordinatorText.GetText(TextId.SettingsFile_CannotDeleteFileMessageBoxCaption);
			// The OK/Cancel result is not read; the file is simply checked again after the dialog
			// closes.
			MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
			
			if (!IsOpen)
				return;
			
			caption = CoordinatorText.GetText(TextId.SettingsFile_FileInUseCaption);
			message = string.Format(CoordinatorText.GetText(TextId.SettingsFile_DeleteError), ExistingFilepath);
			MessageBox.Show(message, caption);
			FireStatusMessage("Couldn't delete TruNav settings file because it is in use");
		}
		
		void FireStatusMessage(string message)
		{
			// StatusMessage is optional, and messages are dropped when nothing is attached.
			if (StatusMessage == null)
				return;
			
			StatusMessage(message);
		}

		
		//
		// Properties
		//

		public static bool Exists
		{
			// True when a settings file is found in the current folder or in the older one.
			get { return (ExistingFilepath != null); }
		}

		public static string ExistingFilepath
		{
			get 
			{
				// The current folder wins. The older folder is checked only when no file is found
				// there, and null means neither location has one.
				string folder = Path.Combine(SettingsMachine.Folder, "Settings.xml");
				if (File.Exists(folder))
					return folder;
				
				folder = Path.Combine(SettingsFolderOld, "Settings.xml");
				if (File.Exists(folder))
					return folder;
				
				return null;
			}
		}

		public static string SettingsFolder 
		{
			get { return SettingsMachine.Folder; }
		}
		
		public static string SettingsFolderOld 
		{ 
			get 
			{
				var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				// Builds an older location for the same file name under the common application
				// data folder; it is used only as a fallback.
				return $"{appDataFolder}\\{"Northwind Systems"}\\{"TruVision Navigator"}";
			}
		}
		
		bool IsOpen
		{
			get
			{
				try {
					if (!Exists)
						return false;
					
					var file = new FileInfo(ExistingFilepath);
					// Opening with FileShare.None fails with an IOException while any other handle
					// is open, and that counts as open. Other exception types are not caught here.
					using (file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None)) {
						return false;
					}
				} catch (IOException) {
					return true;
				}
			}
		}
		
		public static bool IsStandalone 
		{
			get 
			{
				// With no file the machine is treated as standalone; otherwise an empty web
				// service URI means standalone.
				if (!Exists)
					return true;

				return Load().IsStandaloneMode;
			}
		}
		
		public static bool IsSqlDatabase
		{
			get
			{
				if (!Exists)
					return false;
				
				return (Load().DatabaseTypeServer == DatabaseType.SqlServer);
			}
		}

		public static int WebServicePort
		{
			get
			{
				// With no file the default port is returned; WebServerPort also returns the
				// default when the URI has no port.
				if (!Exists)
					return SettingsMachine.DefaultWebServicePort;
				
				return Load().WebServerPort;
			}
		}
		
		public static SettingsMachine Load()
		{
			var settings = new SettingsMachine();
			// Reads from whichever location ExistingFilepath finds. With no file, a default-valued
			// instance is returned instead of throwing.
			if (File.Exists(SettingsFile.ExistingFilepath))
				settings = SettingsMachine.Load(SettingsFile.ExistingFilepath);
				
			return settings;
		}
		
		//
		// Members
		//
		
		public StringHandler StatusMessage;
		
		public delegate void StringHandler(string message);
	}
}
