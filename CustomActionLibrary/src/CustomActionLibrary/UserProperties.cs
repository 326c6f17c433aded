/*
 * Saves and restores the installer's choices as a key/value text file in the current user's local
 * application data folder, using PropertiesFile with one key named after each field. The SQL
 * Server username and password pass through Encode before saving and Decode after loading. Other
 * fields go through the typed Add overloads and their matching readers. Static helpers copy or
 * delete settings files in the same folder.
 */
using System;
using System.IO;

namespace CustomActionLibrary
{
    public class UserProperties
    {
        public string InstallationFolder;
        public string SqlServerInstanceName;
        public string SqlServerUsername;
        public string SqlServerPassword;
        public int WebServicePort = SettingsMachine.DefaultWebServicePort;
        public string ClientOnlySetupFilePath;
        public bool IsStandAloneMode;
        public bool UseInternalDatabase;
        public bool UseExistingDatabase;
        public bool UseSqlServerAuthentication;
        public bool IsTypicalInstallation;
        public string OldTrunavVersion;
        public int RegionId;
        public bool DeleteAllDataOnUninstall;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TruNav.settings"); }
        }

        public void Load()
        {
            // With no file, Load returns without touching any field, so each keeps its current
            // value, such as the default web service port.
            if (!File.Exists(FilePath)) return;

            var properties = new PropertiesFile(FilePath); 
            properties.Load();
            InstallationFolder = properties.StringValue("InstallationFolder");
            SqlServerInstanceName = properties.StringValue("SqlServerInstanceName");
            SqlServerUsername = Decode(properties.StringValue("SqlServerUsername"));
            SqlServerPassword = Decode(properties.StringValue("SqlServerPassword"));
            ClientOnlySetupFilePath = properties.StringValue("ClientOnlySetupFilePath");
            // Missing or non-numeric values fall back to the default port here and to 244 for
            // RegionId below; missing strings become empty and missing flags false.
            WebServicePort = properties.IntValue("WebServicePort", SettingsMachine.DefaultWebServicePort);
            IsStandAloneMode = properties.BoolValue("IsStandAloneMode");
            UseInternalDatabase = properties.BoolValue("UseInternalDatabase");
            UseExistingDatabase = properties.BoolValue("UseExistingDatabase");
            UseSqlServerAuthentication = properties.BoolValue("UseSqlServerAuthentication");
            IsTypicalInstallation = properties.BoolValue("IsTypicalInstallation");
            DeleteAllDataOnUninstall = properties.BoolValue("DeleteAllDataOnUninstall");
            OldTrunavVersion = properties.StringValue("OldTrunavVersion");
            RegionId = properties.IntValue("RegionId", 244);
        }

        public void Save()
        {
            // Creates the folder if needed so Save can open the file. Because a fresh
            // PropertiesFile is filled, the file is rewritten with every field rather than merged
            // with its old contents.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            var properties = new PropertiesFile(FilePath); 
            properties.Add("InstallationFolder", InstallationFolder);
            properties.Add("SqlServerInstanceName", SqlServerInstanceName);
            properties.Add("SqlServerUsername", Encode(SqlServerUsername));
            properties.Add("SqlServerPassword", Encode(SqlServerPassword));
            properties.Add("ClientOnlySetupFilePath", ClientOnlySetupFilePath);
            properties.Add("WebServicePort", WebServicePort);
            properties.Add("IsStandAloneMode", IsStandAloneMode);
            properties.Add("UseInternalDatabase", UseInternalDatabase);
            properties.Add("UseExistingDatabase", UseExistingDatabase);
            properties.Add("UseSqlServerAuthentication", UseSqlServerAuthentication);
            properties.Add("IsTypicalInstallation", IsTypicalInstallation);
            properties.Add("DeleteAllDataOnUninstall", DeleteAllDataOnUninstall);
            properties.Add("OldTrunavVersion", OldTrunavVersion);
            properties.Add("RegionId", RegionId);
            properties.Save();
        }

        public static void RenameInstallerSettingFile(string oldName, string newName)
        {
            // Path.Combine with a single element returns it unchanged, so the folder is the local
            // application data folder itself.
            string folder = Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) });
            try
            {
                if(!File.Exists(Path.Combine(folder, oldName)))
                    return;

              // Copies rather than moves, so the old file stays, and an existing file at newName
              // is overwritten; a missing old file makes this do nothing.
              File.Copy(Path.Combine(folder, oldName), Path.Combine(folder, newName), true);
                 
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message is the full text of
                // the original, stack trace included.
                throw new Exception(e.ToString());
            }
        }

        public static void DeleteRenamedSettingsFile(string fileName)
        {
            string folder = Path.Combine(new string[] { Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)});
            string settingsFile = Path.Combine(folder, fileName);

            try
            {
                if (!File.Exists(settingsFile))
                    return;

                File.Delete(settingsFile);
            }
            catch (Exception ex)
            {
                // Failures are rethrown with a localized message that includes the original
                // exception's message.
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.UserProperties_DeleteError), FilePath, ex.Message));
            }
        }

        public static void DeleteAll()
        {
            try
            {
                // Removes only the main settings file; a missing file is not an error.
                if (File.Exists(FilePath)) File.Delete(FilePath);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.UserProperties_DeleteError), FilePath, ex.Message));
            }
        }

        public string Encode(string word)
        {
            // Null and empty both become "", so a null field saves as an empty value and loads
            // back as an empty string, not null.
            if (string.IsNullOrEmpty(word)) return "";
            // The UTF-16 little-endian bytes are Base64-encoded: "ab" gives bytes 61 00 62 00 and
            // the text "YQBiAA==". Base64 output holds no ":= " or line breaks, so the saved line
            // stays intact.
            byte[] encoded = System.Text.Encoding.Unicode.GetBytes(word);
            return Convert.ToBase64String(encoded);
        }

        public string Decode(string word)
        {
            if (string.IsNullOrEmpty(word)) return "";
            // Text that is not valid Base64 makes FromBase64String throw FormatException, which
            // propagates out of Load.
            byte[] decoded = Convert.FromBase64String(word);
            return System.Text.Encoding.Unicode.GetString(decoded);
        }
    }
}
