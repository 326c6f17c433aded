using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Data.SQLite;

namespace CustomActionLibrary
{
    /// <summary>
    /// Instances carry only the StatusMessage callback. All file lookup and connection helpers are
    /// static, so every instance sees the same file on disk.
    /// </summary>
    public class Sqlite
    {
        /// <summary>
        /// Passed as the id seed to Encrypt for every user name. A given name therefore always
        /// produces the same hex text, whichever row it belongs to.
        /// </summary>
        public const int UserKey = 19;
        /// <summary>
        /// Id seed passed to Encrypt for the SMTP user name and password inside the server settings
        /// XML.
        /// </summary>
        public const int UserAdmin = 2;

        /// <summary>
        /// Fixed file name. Upgrades rename any older matched database to this name, and
        /// GetSqliteConnection() opens it.
        /// </summary>
        public const string Filename = "TruNav.db";
        /// <summary>
        /// Key of the ServerState row whose Data column holds the serialized server settings XML.
        /// </summary>
        public const string ServerSettingsKey = "GlobalConfigSettings";

        /// <summary>
        /// Expected full path of the database, whether or not the file exists. ExistingFilepath is
        /// the one that reports what is actually on disk.
        /// </summary>
        public static string Filepath
        {
            get { return Path.Combine(SettingsFile.SettingsFolder, Filename); }
        }

        /// <summary>
        /// Each read runs the full folder scan again, so it reflects files created, moved or
        /// deleted since the last call.
        /// </summary>
        public static bool IsDatabasePresent
        {
            get { return (ExistingFilepath != null); }
        }

        /// <summary>
        /// Null when the settings folder is missing or when no *.db file in it matches a database
        /// name from the version list.
        /// </summary>
        public static string ExistingFilepath
        {
            get { return FindDatabaseFileInFolder(SettingsFile.SettingsFolder); }
        }

        /// <summary>
        /// Name part of ExistingFilepath, or null when none is found. RenameOldDatabaseFile
        /// compares it with Filename to decide whether a rename is needed.
        /// </summary>
        public static string ExistingFilename
        {
            get
            {
                // Read once into a local so the folder is scanned only once for this call.
                var exitstingFilePath = ExistingFilepath;
                if (exitstingFilePath == null) return null;
                return Path.GetFileName(exitstingFilePath);
            }
        }

        /// <summary>
        /// Optional progress callback. FireStatusMessage skips it when nothing is assigned, so
        /// callers need not subscribe.
        /// </summary>
        public Sqlite.StringHandler StatusMessage;

        /// <summary>
        /// Returns null instead of throwing when the folder does not exist, so IsDatabasePresent is
        /// simply false before the folder is first created.
        /// </summary>
        private static string FindDatabaseFileInFolder(string folder)
        {
            if (!Directory.Exists(folder)) return null;

            // The search is not recursive, so only files directly inside the settings folder are
            // considered.
            var sqliteFilepaths = Directory.GetFiles(folder, "*.db");
            return GetMostRecentDatabaseFile(sqliteFilepaths);
        }

        /// <summary>
        /// Returns the first file that matches a version, checking versions from the end of the
        /// list backwards, so the order of files in the folder does not matter.
        /// </summary>
        private static string GetMostRecentDatabaseFile(string[] sqliteFilepaths)
        {
            // A null array and an empty array both mean no database was found.
            if (sqliteFilepaths == null) return null;
            if (sqliteFilepaths.Length == 0) return null;

            // Find the correct file. Start at the end of the VERSIONS list and work backwards
            // until we find a database file that matches one of the version's database names.
            for (var versionIndex = ProductKeys.Versions.Count - 1; versionIndex >= 0; versionIndex -= 2)
            {
                // The index starts at the last entry and steps down by two. For a list of five
                // versions it checks entries 4, 2 and 0 only. The name test compares the file name
                // without its extension, using ordinal, case-sensitive string equality.
                var version = ProductKeys.Versions[versionIndex];
                foreach (var sqliteFilepath in sqliteFilepaths)
                    if (version.DatabaseName == Path.GetFileNameWithoutExtension(sqliteFilepath))
                        return sqliteFilepath;
            }

            // Reached when files exist but none matches a checked version's database name; callers
            // treat this as no database present.
            return null;
        }

        /// <summary>
        /// Removes every row from the named table because there is no WHERE clause; the table and
        /// its schema stay. The name is placed into the SQL text as given, so it must be a plain
        /// existing table name or the command throws on execution.
        /// </summary>
        public static void ClearTable(SQLiteConnection sqLiteConnection, string tableName)
        {
            var commandText = string.Format("Delete from {0}", tableName);
            using (var sqliteCommand = new SQLiteCommand(commandText, sqLiteConnection))
            {
                sqliteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Opens the fixed-name file in the settings folder. The connection comes back already
        /// open, and the caller must dispose it.
        /// </summary>
        public static SQLiteConnection GetSqliteConnection()
        {
            return GetSqliteConnection(Filename);
        }

        /// <summary>
        /// Path.Combine returns its second argument unchanged when that argument is rooted. A full
        /// path such as Filepath is therefore used as is, while a bare name such as Filename ends
        /// up inside the settings folder.
        /// </summary>
        public static SQLiteConnection GetSqliteConnection(string dbFilepath)
        {
            var builder = new SQLiteConnectionStringBuilder();

            // If a path to the db file is provided is relative, then it is in the settings folder.
            builder.DataSource = Path.Combine(SettingsFile.SettingsFolder, dbFilepath);
            // SQLite applies page size and text encoding only when it creates a new database
            // through this connection; an existing file keeps the page size and encoding it was
            // built with.
            builder.PageSize = 4096;
            builder.UseUTF16Encoding = true;

            string connectionString = builder.ConnectionString;

            SQLiteConnection connection = new SQLiteConnection(connectionString);

            // FailIfMissing is left at its default, so opening a path where no file exists creates
            // an empty database there instead of failing.
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The order matters here. The backup moves the current file away first, and only then is
        /// the embedded blank copy written to Filepath; File.Create would otherwise truncate the
        /// existing file.
        /// </summary>
        public void CreateBlankDatabase()
        {
            if (IsDatabasePresent) BackupExistingFile();

            // The manifest resource name must match the embedded resource exactly, otherwise
            // GetManifestResourceStream returns null.
            var filestream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CustomActionLibrary.Workers.Database.TruNav.db");
            // Thrown after any backup has already moved the old file, so a missing resource leaves
            // the folder with a backup and no database file.
            if (filestream == null) throw new Exception("Couldn't find blank TruNav.db resource in Common.DLL");

            // The folder is created only when absent; on a fresh install the backup step above
            // found no database and did nothing.
            if (!Directory.Exists(SettingsFile.SettingsFolder))
            {
                FireStatusMessage("Creating settings folder");
                Directory.CreateDirectory(SettingsFile.SettingsFolder);
            }

            FireStatusMessage("Creating new SQLite database");

            // File.Create makes a new file, or truncates an existing one, at the fixed path. The
            // using block closes it once the copy finishes.
            using (var newfile = File.Create(Filepath))
            {
                // Rewinds the resource stream before copying so the whole embedded file is written
                // even if the stream's position had moved.
                filestream.Seek(0, SeekOrigin.Begin);
                filestream.CopyTo(newfile);
            }
        }

        /// <summary>
        /// Reports progress at each step. If the file is still locked after the user has been asked
        /// to close it, the method returns without deleting. Any other failure, including one from
        /// File.Delete, is wrapped in a new Exception.
        /// </summary>
        public void DeleteFile()
        {

            FireStatusMessage("Deleting SQLite file...");
            if (!IsDatabasePresent)
            {
                FireStatusMessage("SQLite file not found");
                return;
            }

            try
            {
                // IsOpen is tested twice. The first test decides whether to prompt the user, and
                // the second runs after the prompt closes, in case the file was released
                // meanwhile.
                if (IsOpen) AskUserToCloseFile();
                if (IsOpen) return;
                // Deletes the path found by the folder scan, which can differ from Filepath when
                // the matched file has an older name.
                File.Delete(ExistingFilepath);
                FireStatusMessage("SQLite file deleted");
            }
            
            catch (Exception ex)
            {
                throw new Exception("Couldn't delete internal database file", ex);
            }
        }

        /// <summary>
        /// Shows a blocking warning box that names the expected file path, then tests the lock
        /// again. If the file is still locked, a second box and a status message say the delete
        /// cannot proceed. The caller checks IsOpen once more to decide whether to return.
        /// </summary>
        private void AskUserToCloseFile()
        {
            var messageText = String.Format(CoordinatorText.GetText(TextId.SqliteWorkerTruNavOpen_Message), Filepath);
            var captionText = CoordinatorText.GetText(TextId.SqliteWorkerMessage_Caption);
            DialogResult dialogResult = MessageBox.Show(messageText, captionText, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            
            // Returns quietly when the file is no longer locked, and DeleteFile then goes on to
            // delete it.
            if (!IsOpen) return;

            captionText = CoordinatorText.GetText(TextId.SqliteWorkerFileInUse_MessageCaption);
            messageText = string.Format(CoordinatorText.GetText(TextId.SqliteWorkerCannotDeleteFile_Message), Filepath);
            MessageBox.Show(messageText, captionText);
            FireStatusMessage("Couldn't delete TruNav database file because it is in use");
        }

        /// <summary>
        /// Detects a lock by opening Filepath for read-write with FileShare.None. Success means no
        /// other handle holds the file, and the using block releases the handle at once. An
        /// IOException counts as locked. Other exceptions, such as UnauthorizedAccessException, are
        /// not caught here and reach the caller.
        /// </summary>
        private bool IsOpen
        {
            get
            {
                try
                {
                    // With no database found, there is nothing that could be locked.
                    if (!IsDatabasePresent) return false;

                    var fileInfo = new FileInfo(Filepath);

                    using (fileInfo.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        // If the procedural code inside the using statement reach this point without an Exception being thrown the file isn't locked.
                        return false;
                    }
                }
                catch (IOException)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// The backup name is the full existing path plus a suffix in parentheses. The file stays
        /// in its folder but no longer ends in .db, so later *.db scans skip it. The time uses dots
        /// instead of colons because colons are not allowed in Windows file names. A name clash or
        /// a locked file makes File.Move throw, and that error is rewrapped with the localized
        /// message.
        /// </summary>
        private void BackupExistingFile()
        {
            var backupPath = ExistingFilepath +
                            String.Format(" ({0})", DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss backup"));

            // ExistingFilename and ExistingFilepath each rescan the folder; the file is still in
            // place at this point, so both resolve to the same file the move acts on.
            FireStatusMessage(String.Format("Backing up the existing SQLite database ({0})", ExistingFilename));

            try
            {
                File.Move(ExistingFilepath, backupPath);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(CoordinatorText.GetText(TextId.SqliteWorket_DatabaseBackupError), ExistingFilepath), ex);
            }
        }


        /// <summary>
        /// With no database on disk, this only writes the blank embedded copy and returns, skipping
        /// the schema steps and the credential encoding. Otherwise it first gives the file the
        /// fixed name, because every later step opens Filepath. The steps then run in order on one
        /// connection, and most of them check for a table or column before changing it.
        /// </summary>
        public void UpgradeDatabase(string oldTruNavVersion)
        {
            if (!IsDatabasePresent)
            {
                CreateBlankDatabase();
                return; // Don't need to bother upgrading if nothing to upgrade
            }

            // This must run before the connection is opened. Otherwise
            // GetSqliteConnection(Filepath) would create an empty new file at the fixed name
            // instead of opening the older file.
            RenameOldDatabaseFile();

            FireStatusMessage("Upgrading TruNav SQLite database to latest version");
            try
            {
                using (var conn = GetSqliteConnection(Filepath))
                {
                    // The table rebuilds below rename a table away and back; SQLite 3.26+ would otherwise
                    // point the other tables' foreign keys at the renamed copy they then drop.
                    using (var pragma = new SQLiteCommand("PRAGMA legacy_alter_table=ON;", conn)) pragma.ExecuteNonQuery();
                    // Later steps depend on earlier ones. The Device rebuild in UpdateTo70Schema
                    // copies ParentDeviceId and DeviceInfo, which UpdateTo50Schema and
                    // UpdateTo60Schema add. The User rebuild copies IsLoggedIn and LastSeen from
                    // UpdateTo50Sp2Schema. UpdateTo71Schema adds IsForceLoggedOut after the User
                    // rebuild has left it out.
                    UpdateTo40Sp3Schema(conn);
                    UpdateTo50Schema(conn);
                    UpdateTo50Sp2Schema(conn);
                    UpdateTo60Schema(conn);
                    UpdateTo60Sp1Schema(conn);
                    UpdateTo70Schema(conn);
                    UpdateTo71Schema(conn);
                    // Runs after the schema steps. It deletes from several related tables by name,
                    // and if any of them is missing the command throws and the upgrade stops.
                    DeviceDeleteSVR(conn);
                    // A null, empty or whitespace-only previous version skips the credential
                    // encoding entirely.
                    if (!string.IsNullOrWhiteSpace(oldTruNavVersion))
                    {
                        FireStatusMessage(String.Format("Encrypting the existing SQLite database for version {0}", oldTruNavVersion));
                        Version oldTruNavVersionTemp = new Version(oldTruNavVersion);
                        Version version = new Version(7, 0, 0, 0);
                        if (oldTruNavVersionTemp.CompareTo(version) < 0)
                        {
                            // Each of these four methods rewrites every matching value in place,
                            // and they are reached only when the previous version is below
                            // 7.0.0.0.
                            EncryptDeviceTableUserNamePassword(conn);
                            EncryptCameraTableUserNamePassword(conn);
                            EncryptUserTableUserName(conn);
                            EncryptSettingServerUserNameAndPassword(conn);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures from opening the connection onwards get this message. The
                // blank-database path and the rename above throw their own exceptions.
                throw new Exception(CoordinatorText.GetText(TextId.SqliteWorker_UpgradingDbError), ex);
            }
        }

        /// <summary>
        /// Loads all Device rows into a DataSet first, then updates each row in its own committed
        /// transaction. A failure midway therefore leaves the rows already processed encoded and
        /// the rest unchanged. Both fields use the row's DeviceId as the seed, so equal credentials
        /// on different devices produce different text. A NULL column becomes an empty string
        /// through ToString and is stored as an empty string.
        /// </summary>
        private void EncryptDeviceTableUserNamePassword(SQLiteConnection conn)
        {
            // The adapter finishes reading every row before any update runs on the same
            // connection.
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter("Select DeviceId, EtherNetUsername, EtherNetPassword from Device;", conn);
            System.Data.DataSet dataSet = new System.Data.DataSet();
            sqLiteDataAdapter.Fill(dataSet, "Device");
            SQLiteCommand arcSqliteCommand = null;
            SQLiteTransaction arcSqliteTransaction = null;
            arcSqliteCommand = conn.CreateCommand();

            foreach (System.Data.DataRow row in dataSet.Tables[0].Rows)
            {
                arcSqliteTransaction = conn.BeginTransaction();
                arcSqliteCommand.Transaction = arcSqliteTransaction;
                arcSqliteCommand.CommandText = "Update Device set EtherNetUsername=@EtherNetUsernameEnc, EtherNetPassword=@EtherNetPasswordEnc where DeviceId=@DeviceId;";
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@EtherNetUsernameEnc"));
                // With DeviceId 1 and user name "ab", Encrypt writes "3a3c"; the Encrypt comment
                // traces how.
                arcSqliteCommand.Parameters["@EtherNetUsernameEnc"].Value = Encrypt(Convert.ToInt32(row["DeviceId"]), row["EtherNetUsername"].ToString());
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@EtherNetPasswordEnc"));
                arcSqliteCommand.Parameters["@EtherNetPasswordEnc"].Value = Encrypt(Convert.ToInt32(row["DeviceId"]), row["EtherNetPassword"].ToString());
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                arcSqliteCommand.Parameters["@DeviceId"].Value = row["DeviceId"];
                arcSqliteCommand.ExecuteNonQuery();
                arcSqliteTransaction.Commit();
            }
            // Only the last row's transaction is still referenced here; each earlier one was
            // committed inside the loop.
            if (sqLiteDataAdapter != null)
            {
                sqLiteDataAdapter.Dispose();
                sqLiteDataAdapter = null;
            }
            if (dataSet != null)
            {
                dataSet.Dispose();
                dataSet = null;
            }
            if (arcSqliteTransaction != null)
            {
                arcSqliteTransaction.Dispose();
                arcSqliteTransaction = null;
            }
        }

        /// <summary>
        /// Follows the same read-then-update pattern as the Device method, for the Camera UserName
        /// and Password columns, seeded by CameraId, with one committed transaction per row.
        /// </summary>
        private void EncryptCameraTableUserNamePassword(SQLiteConnection conn)
        {
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter("Select CameraId, UserName, Password from Camera;", conn);
            System.Data.DataSet dataSet = new System.Data.DataSet();
            sqLiteDataAdapter.Fill(dataSet, "Camera");
            SQLiteCommand arcSqliteCommand = null;
            SQLiteTransaction arcSqliteTransaction = null;
            arcSqliteCommand = conn.CreateCommand();

            foreach (System.Data.DataRow row in dataSet.Tables[0].Rows)
            {
                arcSqliteTransaction = conn.BeginTransaction();
                arcSqliteCommand.Transaction = arcSqliteTransaction;
                arcSqliteCommand.CommandText = "Update Camera set UserName=@UsernameEnc, Password=@PasswordEnc where CameraId=@CameraId;";
                
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@UsernameEnc"));
                arcSqliteCommand.Parameters["@UsernameEnc"].Value = Encrypt(Convert.ToInt32(row["CameraId"]),row["UserName"].ToString());
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@PasswordEnc"));
                arcSqliteCommand.Parameters["@PasswordEnc"].Value = Encrypt(Convert.ToInt32(row["CameraId"]), row["Password"].ToString());
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@CameraId"));
                arcSqliteCommand.Parameters["@CameraId"].Value = row["CameraId"];
                arcSqliteCommand.ExecuteNonQuery();
                arcSqliteTransaction.Commit();
            }
            if (sqLiteDataAdapter != null)
            {
                sqLiteDataAdapter.Dispose();
                sqLiteDataAdapter = null;
            }
            if (dataSet != null)
            {
                dataSet.Dispose();
                dataSet = null;
            }
            if (arcSqliteTransaction != null)
            {
                arcSqliteTransaction.Dispose();
                arcSqliteTransaction = null;
            }
        }

        /// <summary>
        /// The user name is lowercased and encoded with the fixed UserKey seed, so its result does
        /// not depend on the row. The challenge answer is first Base64-decoded and then encoded
        /// with the row's UserId. An answer that is not valid Base64 makes DecodeString throw
        /// FormatException, which stops the loop with the earlier rows already committed.
        /// </summary>
        private void EncryptUserTableUserName(SQLiteConnection conn)
        {
            SQLiteDataAdapter sqLiteDataAdapter = new SQLiteDataAdapter("Select UserId, UserName, ChallengeAnswer from User;", conn);
            System.Data.DataSet dataSet = new System.Data.DataSet();
            sqLiteDataAdapter.Fill(dataSet, "User");
            SQLiteCommand arcSqliteCommand = null;
            SQLiteTransaction arcSqliteTransaction = null;

            arcSqliteCommand = conn.CreateCommand();

            foreach (System.Data.DataRow row in dataSet.Tables[0].Rows)
            {
                arcSqliteTransaction = conn.BeginTransaction();
                arcSqliteCommand.Transaction = arcSqliteTransaction;
                arcSqliteCommand.CommandText = "Update User set UserName=@UsernameEnc, ChallengeAnswer=@ChallengeAnswerEnc where UserId=@UserId;";
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@UsernameEnc"));
                // ToLower uses the current culture, so the lowercased text, and therefore the
                // encoded value, follows the culture of the process that runs the upgrade.
                arcSqliteCommand.Parameters["@UsernameEnc"].Value = Encrypt(UserKey, row["UserName"].ToString().ToLower());
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@ChallengeAnswerEnc"));
                arcSqliteCommand.Parameters["@ChallengeAnswerEnc"].Value = Encrypt(Convert.ToInt32(row["UserId"]), DecodeString(row["ChallengeAnswer"].ToString()));
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@UserId"));
                arcSqliteCommand.Parameters["@UserId"].Value = row["UserId"];
                arcSqliteCommand.ExecuteNonQuery();
                arcSqliteTransaction.Commit();
            }
            if (sqLiteDataAdapter != null)
            {
                sqLiteDataAdapter.Dispose();
                sqLiteDataAdapter = null;
            }
            if (dataSet != null)
            {
                dataSet.Dispose();
                dataSet = null;
            }
            if (arcSqliteTransaction != null)
            {
                arcSqliteTransaction.Dispose();
                arcSqliteTransaction = null;
            }
        }

        /// <summary>
        /// Reads one XML string keyed by ServerSettingsKey, deserializes it into SettingsServer,
        /// and encodes the SMTP user name and password with the UserAdmin seed. It then serializes
        /// the object back and writes it with a fresh local timestamp. With no matching row,
        /// ExecuteScalar returns null and nothing changes. A null SMTP value makes Encrypt throw
        /// when it reads the characters, which ends the upgrade.
        /// </summary>
        private void EncryptSettingServerUserNameAndPassword(SQLiteConnection conn)
        {
            SQLiteCommand arcSqliteCommand = null ;
                       
            try
            {
                arcSqliteCommand = conn.CreateCommand();
                // The tab between the clauses is only whitespace to SQL.
                arcSqliteCommand.CommandText =
                                    "SELECT Data FROM ServerState" +
                                    "\tWHERE Key = @Key";
                
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@Key"));
                arcSqliteCommand.Parameters["@Key"].Value = ServerSettingsKey;
                
                // A NULL Data column comes back as DBNull. Convert.ToString turns that into an
                // empty string, which LoadXml then rejects with an XmlException.
                object result = arcSqliteCommand.ExecuteScalar();
                if (result != null)
                {
                    string data = Convert.ToString(result);

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(data);
                    // The reader starts at the root element, whose name must match the root
                    // XmlSerializer expects for SettingsServer; otherwise Deserialize throws
                    // InvalidOperationException.
                    XmlNodeReader reader = new XmlNodeReader(doc.DocumentElement);
                    XmlSerializer serializer = new XmlSerializer(typeof(SettingsServer));

                    // Convert the XML (reader) into a selectable items list.
                    var server = serializer.Deserialize(reader) as SettingsServer;

                    server.Business.SmtpUsername = Encrypt(UserAdmin,server.Business.SmtpUsername);
                    server.Business.SmtpPassword = Encrypt(UserAdmin, server.Business.SmtpPassword);


                    // Only the two SMTP fields change; every other property round-trips through
                    // the serializer.
                    serializer = new XmlSerializer(typeof(SettingsServer));
                    StringWriter strWriter = new StringWriter();
                    serializer.Serialize(strWriter, server);

                    // Parsing the serializer output again and taking the root's OuterXml drops the
                    // XML declaration that Serialize writes to a StringWriter, so only the root
                    // element is stored.
                    XmlDocument d = new XmlDocument();
                    d.LoadXml(strWriter.ToString());
                    string updateXml = d.DocumentElement.OuterXml;

                    // The same command object is reused, now with the update text. DATETIME('now',
                    // 'localtime') stamps the row in local time.
                    arcSqliteCommand.CommandText =
                        "UPDATE ServerState SET Data = @Data, _RlmDateTime =DATETIME('now', 'localtime') WHERE Key = @Key";
                   
                    arcSqliteCommand.Parameters.Add(new SQLiteParameter("@Key"));
                    arcSqliteCommand.Parameters["@Key"].Value = ServerSettingsKey;
                    arcSqliteCommand.Parameters.Add(new SQLiteParameter("@Data"));
                    arcSqliteCommand.Parameters["@Data"].Value = updateXml;
                    arcSqliteCommand.ExecuteNonQuery();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Turns Base64 text back into bytes and reads them as UTF-8. Null or empty input returns
        /// an empty string; any other input that is not valid Base64 throws FormatException.
        /// </summary>
        public static string DecodeString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            byte[] valueBytes = System.Convert.FromBase64String(value);

            return System.Text.Encoding.UTF8.GetString(valueBytes);
        }

        /// <summary>
        /// XORs each character with a key derived from the id, and the seed grows by 3 for each
        /// character. Each result is written as two lowercase hex digits, so n characters give 2n
        /// digits and empty text gives an empty string. For id 1 and "ab": 'a' (0x61) XOR key 91
        /// (0x5B) gives 0x3A, then 'b' (0x62) XOR key 94 (0x5E) gives 0x3C, so the output is
        /// "3a3c". Applying the same key sequence again reverses it.
        /// </summary>
        public static string Encrypt(int id, string text)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            int curId = id;
            foreach (char c in text.ToCharArray())
            {
                // The key wraps below 127. For example, seed 40 gives (90 + 40) % 127 = 3, and a
                // seed where 90 + seed is a multiple of 127 gives key 0, leaving that character
                // unchanged.
                byte key = (byte)((90 + curId) % 127);
                char newChar = (char)(c ^ key);
                // Convert.ToByte throws OverflowException when the XOR result is above 255.
                // Characters above U+00FF therefore stop the encoding, and only Latin-1 text
                // passes through.
                builder.Append(System.Convert.ToByte(newChar).ToString("x2"));
                curId = curId + 3;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Renames whatever the scan found to the fixed name. Called with no database present,
        /// File.Move gets a null source and throws. File.Move does not overwrite, so a file that
        /// already sits at Filepath also makes it throw. Either error is wrapped with the localized
        /// message.
        /// </summary>
        public void RenameOldDatabaseFile()
        {
            // An ordinal comparison. A null name, meaning nothing found, is never equal to
            // Filename and goes on to the move.
            if (ExistingFilename == Filename) return; // Correct file already exists

            FireStatusMessage(String.Format("Renaming old SQlite database file ({0}) to TruNav.db", ExistingFilename));

            try
            {
                File.Move(ExistingFilepath, Filepath);
            }
            catch (Exception ex)
            {
                throw new Exception(CoordinatorText.GetText(TextId.SqliteWorker_DbRenameError), ex);
            }
        }

        /// <summary>
        /// These deletes have no guard and run on every upgrade. The first removes cameras numbered
        /// above 15 that have no Settings, on devices of the first listed type code. The second
        /// removes every camera without Settings on devices of the second type code. Cameras whose
        /// Settings are filled in are kept.
        /// </summary>
        private void UpdateTo40Sp3Schema(SQLiteConnection conn)
        {
            string commandText = "Delete From [Camera] Where CameraNumber > 15 AND Settings IS NULL AND DeviceId IN (Select DeviceId FROM [Device] Where DeviceTypeCode = 'TVR60')";
            using (var sqliteCommand = new SQLiteCommand(commandText, conn))
            {
                sqliteCommand.ExecuteNonQuery();
            }

            // Remove extra TVN40 DVR cameras if they were not fully onvif discovered
            commandText = "Delete From [Camera] Where Settings IS NULL AND DeviceId IN (Select DeviceId FROM [Device] WHERE DeviceTypeCode = 'TVN40')";
            using (var sqliteCommand = new SQLiteCommand(commandText, conn))
            {
                sqliteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Each addition checks first for the table or column, so running this on an already
        /// upgraded file changes nothing.
        /// </summary>
        private void UpdateTo50Schema(SQLiteConnection conn)
        {
            #region Add CameraCheck

            if (!DatabaseContainsTable(conn, "CameraCheck"))
            {
                // The new table declares foreign keys to Device, Camera and User; SQLite enforces
                // them only while foreign_keys is on for the connection.
                string commandText = "CREATE TABLE [CameraCheck] (CameraCheckId integer PRIMARY KEY AUTOINCREMENT NOT NULL, DeviceId integer NOT NULL, CameraId integer NOT NULL, UserId integer NOT NULL, ReferenceImage BLOB NULL, LastModifyDate datetime, FOREIGN KEY ([DeviceId]) REFERENCES [Device]([DeviceId]), FOREIGN KEY ([CameraId]) REFERENCES [Camera]([CameraId]), FOREIGN KEY ([UserId]) REFERENCES [User]([UserId]))";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add Device.ParentDeviceId column

            if (!TableContainsColumn(conn, "Device", "ParentDeviceId"))
            {
                // ADD COLUMN leaves every existing row with NULL in the new column.
                string commandText = "Alter Table Device Add column ParentDeviceId integer";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion
        }

        /// <summary>
        /// Checks only IsLoggedIn. The two columns are added together, so a file that has
        /// IsLoggedIn is taken to have LastSeen as well. The ALTERs are separate commands, so if
        /// the second fails the first stays applied.
        /// </summary>
        private void UpdateTo50Sp2Schema(SQLiteConnection conn)
        {
            if (TableContainsColumn(conn, "User", "IsLoggedIn"))
                return;

            string commandText = "Alter Table User Add column IsLoggedIn smallint;";
            using (var sqliteCommand = new SQLiteCommand(commandText, conn))
            {
                sqliteCommand.ExecuteNonQuery();
            }

            commandText = "Alter Table User Add column LastSeen datetime;";
            using (var sqliteCommand = new SQLiteCommand(commandText, conn))
            {
                sqliteCommand.ExecuteNonQuery();
            }
        }

        private void UpdateTo60Schema(SQLiteConnection conn)
        {
            #region Add AuditHistory

            // Every create here checks that the table is absent first, so an existing table and
            // its data are kept as they are.
            if (!DatabaseContainsTable(conn, "AuditHistory"))
            {
                string commandText = "CREATE TABLE [AuditHistory] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [UserName] nvarchar(64) NOT NULL COLLATE NOCASE, [EventName] nvarchar(50) NOT NULL COLLATE NOCASE, [Device] nvarchar(50) NOT NULL COLLATE NOCASE, [EventDateTime] datetime NOT NULL, [Details] nvarchar(150) COLLATE NOCASE)";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add Map and MapFolder

            if (!DatabaseContainsTable(conn, "Map"))
            {
                string commandText = "CREATE TABLE [Map] ([MapId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [MapFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Image] IMAGE NOT NULL, [MarkersXml] TEXT NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL)";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            if (!DatabaseContainsTable(conn, "MapFolder"))
            {
                string commandText = "CREATE TABLE[MapFolder] ([MapFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL)";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add Camera.CameraInfo column

            if (!TableContainsColumn(conn, "Camera", "CameraInfo"))
            {
                string commandText = "Alter Table Camera Add column CameraInfo nvarchar(200) COLLATE NOCASE;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add Device.DeviceInfo column

            if (!TableContainsColumn(conn, "Device", "DeviceInfo"))
            {
                string commandText = "Alter Table Device Add column DeviceInfo nvarchar(1000) COLLATE NOCASE;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add TruNav and Alpha permissions

            if (DatabaseContainsTable(conn, "Permission"))
            {
                // Each INSERT ... SELECT ... WHERE NOT EXISTS adds a permission code only when it
                // is missing, so repeated runs leave one row per code. All four statements go in
                // one command text.
                string commandText = @"INSERT INTO [Permission] (PermissionCode) SELECT 'WatchPlaybackVideoHBW' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'WatchPlaybackVideoHBW'); INSERT INTO[Permission](PermissionCode) SELECT 'TriggerOutputs' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'TriggerOutputs'); INSERT INTO [Permission] (PermissionCode) SELECT 'ViewMaps' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ViewMaps'); INSERT INTO [Permission] (PermissionCode) SELECT 'ManageMaps' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ManageMaps');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            if (DatabaseContainsTable(conn, "UserRightPermission"))
            {
                // Pairs every UserRightDirectory row of users 1 and 2 with every Permission code
                // that has no UserRightPermission row at all, and inserts each pair as allowed and
                // active. The left join matches on code only, so a code already granted to any
                // directory is skipped for all of them. For example, a new code with two matching
                // directory rows gets two rows; on a second run the code is present, so nothing is
                // inserted.
                string commandText = "INSERT INTO UserRightPermission (UserRightDirectoryId, PermissionCode, Allowed, _Active, _RlmUserName, _RlmDateTime) select UR.UserRightDirectoryId, P.PermissionCode, 1, 1, 'Admin', DATETIME() from UserRightDirectory UR, Permission P left join UserRightPermission URP  on p.PermissionCode = URP.PermissionCode where URP.PermissionCode IS NULL and UR.UserId in (1, 2);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add NotificationHistory Timestamp index

            if (DatabaseContainsTable(conn, "NotificationHistory"))
            {
                // IF NOT EXISTS lets this statement run on every upgrade without error once the
                // index exists.
                string commandText = "CREATE INDEX IF NOT EXISTS Timestamp on NotificationHistory(_RlmDateTime);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }


            #endregion
        }


        /// <summary>
        /// Same pattern as UpdateTo60Schema: tables are created only when absent, and permission
        /// codes are inserted only when missing.
        /// </summary>
        private void UpdateTo60Sp1Schema(SQLiteConnection conn)
        {
            #region Add Website and WebsiteFolder table

            if (!DatabaseContainsTable(conn, "WebSite"))
            {
                string commandText = "CREATE TABLE[WebSite] ([WebSiteId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [WebSiteFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Url] nvarchar(256) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL)";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            if (!DatabaseContainsTable(conn, "WebSiteFolder"))
            {
                string commandText = "CREATE TABLE [WebSiteFolder] ( [WebSiteFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL)";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region Add TruNav and Alpha permissions

            if (DatabaseContainsTable(conn, "Permission"))
            {
                // This must run before the grant below, so the two new codes are already in
                // Permission when the grant query looks for codes that have no rights rows.
                string commandText = @"INSERT INTO [Permission] (PermissionCode) SELECT 'ViewWebsite' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ViewWebsite'); INSERT INTO [Permission] (PermissionCode) SELECT 'ManageWebsite' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ManageWebsite');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            if (DatabaseContainsTable(conn, "UserRightPermission"))
            {
                // Same grant query as in UpdateTo60Schema. Here it picks up the two website codes
                // just added, for directory rows of users 1 and 2.
                string commandText = "INSERT INTO UserRightPermission (UserRightDirectoryId, PermissionCode, Allowed, _Active, _RlmUserName, _RlmDateTime) select UR.UserRightDirectoryId, P.PermissionCode, 1, 1, 'Admin', DATETIME() from UserRightDirectory UR, Permission P left join UserRightPermission URP  on p.PermissionCode = URP.PermissionCode where URP.PermissionCode IS NULL and UR.UserId in (1, 2);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion
        }

        private void UpdateTo70Schema(SQLiteConnection conn)
        {
            #region AccessControlPanel
            // The sequence adjustment below sits inside this check, so it runs only when the table
            // has just been created.
            if (!DatabaseContainsTable(conn, "AccessControlPanel"))
            {
                string commandText = "CREATE TABLE[AccessControlPanel] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [AccessControlFolderId]  integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [Type] nvarchar(50) NOT NULL COLLATE NOCASE, [Address] nvarchar(255) NOT NULL COLLATE NOCASE, [Port] integer NOT NULL, [MacAddress] varchar(50) NOT NULL COLLATE NOCASE, [Manufacturer] varchar(20) NOT NULL COLLATE NOCASE, [FirmwareVersion] varchar(20) COLLATE NOCASE, [SerialNumber]  varchar(50) COLLATE NOCASE, [Model]  varchar(25) NOT NULL COLLATE NOCASE, [Username] nvarchar(20) COLLATE NOCASE, [Password] nvarchar(20) COLLATE NOCASE, [IsSslEnable]   bit, [Settings] nvarchar COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime]  datetime NOT NULL);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }

                //modifying the AccessControlPanel table as required by TruNav as the Devices and Access control have the same table
                //making sure the autoincrement sequence start beyond 1000
                commandText = "BEGIN TRANSACTION; UPDATE sqlite_sequence SET seq = 999999 WHERE name = 'AccessControlPanel'; INSERT INTO sqlite_sequence(name, seq) SELECT 'AccessControlPanel', 999999 WHERE NOT EXISTS (SELECT changes() AS change FROM sqlite_sequence WHERE change <> 0); COMMIT;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region AccessControlPanelFolder
            // Folder table for the access control panels. It is created only when absent.
            if (!DatabaseContainsTable(conn, "AccessControlPanelFolder"))
            {
                string commandText = "CREATE TABLE [AccessControlPanelFolder] ( [AccessControlFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL );";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region LogicalView
            // LogicalView and its folder and camera-link tables below are each created only when
            // absent, and none of them declares foreign keys.
            if (!DatabaseContainsTable(conn, "LogicalView"))
            {
                string commandText = "CREATE TABLE[LogicalView] ( [LogicalViewId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [LogicalViewFolderId] integer NOT NULL, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region LogicalViewFolder
            if (!DatabaseContainsTable(conn, "LogicalViewFolder"))
            {
                string commandText = "CREATE TABLE[LogicalViewFolder] ( [LogicalViewFolderId] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [ParentFolderId] integer, [Title] nvarchar(100) NOT NULL COLLATE NOCASE, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region LogicalViewCamera
            if (!DatabaseContainsTable(conn, "LogicalViewCamera"))
            {
                string commandText = "  CREATE TABLE [LogicalViewCamera] ( [Id] integer NOT NULL PRIMARY KEY AUTOINCREMENT, [CameraId] integer NOT NULL, [LogicalViewId] integer, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region AccessControlPermission
            if (DatabaseContainsTable(conn, "Permission"))
            {
                // Adds the three access control permission codes, each only when missing, before
                // the grant query further down runs.
                string commandText = @"INSERT INTO [Permission] (PermissionCode) SELECT 'OperateAccessControlPanel' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'OperateAccessControlPanel'); INSERT INTO [Permission] (PermissionCode) SELECT 'ManageAccessControlPanel' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ManageAccessControlPanel'); INSERT INTO [Permission] (PermissionCode) SELECT 'ManageAccessNotifications' WHERE NOT EXISTS(SELECT 1 FROM[Permission] WHERE PermissionCode = 'ManageAccessNotifications');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region AccessControlNotificationTypes
            if (DatabaseContainsTable(conn, "NotificationType"))
            {
                // The same insert-if-missing pattern, repeated for each notification type code in
                // one command text, so existing codes are left alone and repeated runs add no
                // duplicates.
                string commandText = @"INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'MismatchPalNtsc' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'MismatchPalNtsc'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IpConflicted' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IpConflicted'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'RecordAbnormal' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'RecordAbnormal'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AbnormalShutdown' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AbnormalShutdown'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'WatchdogReboot' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'WatchdogReboot'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'Custom' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'Custom'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaCrossLine' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaCrossLine'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaIntrusion' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaIntrusion'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaAudioException' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaAudioException'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaFaceDetection' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaFaceDetection'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaDefocusDetection' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaDefocusDetection'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaSceneChange' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaSceneChange'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AlarmOsborneHoffman' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AlarmOsborneHoffman'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControl' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControl'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorOffline' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorOffline'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorTampered' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorTampered'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorTamperedReader' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorTamperedReader'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorTamperedRequestToExit' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorTamperedRequestToExit'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorTamperedAuxiliary' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorTamperedAuxiliary'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorForcedOpen' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorForcedOpen'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorHeldOpen' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorHeldOpen'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorLocked' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorLocked'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorUnlocked' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorUnlocked'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'AccessControlDoorLockedOut' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'AccessControlDoorLockedOut'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaRegionEnter' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaRegionEnter'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaRegionExit' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaRegionExit'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaUnattendedBaggage' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaUnattendedBaggage'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'VcaObjectRemoval' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'VcaObjectRemoval'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionArmingAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionArmingAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionBurglaryAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionBurglaryAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionDisarmingAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionDisarmingAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionEmergencyAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionEmergencyAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionExitAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionExitAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionFireAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionFireAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionGasAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionGasAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionGeneralAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionGeneralAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionHighTemperatureAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionHighTemperatureAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionHoldupAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionHoldupAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionLowTemperatureAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionLowTemperatureAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionMedicalAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionMedicalAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionPanicAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionPanicAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionTamperAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionTamperAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionUserCodeTamperAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionUserCodeTamperAlarm');INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'IntrusionWaterAlarm' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'IntrusionWaterAlarm');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region AddThisSiteToWebsite
            if (DatabaseContainsTable(conn, "WebSite"))
            {
                // Adds one website entry in folder -1, stamped as Admin with local time, only when
                // no row already has that title.
                string commandText = @"INSERT INTO [WebSite] (WebSiteFolderId, Title, Url, _RlmUserName, _RlmDateTime) SELECT -1,'Lorreria', 'http://www.Lorreria.com', 'Admin', DATETIME('now', 'localtime') WHERE NOT EXISTS(SELECT Title FROM[WebSite] WHERE Title = 'Lorreria');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region UpdateUserRightPermissionTable
            if (DatabaseContainsTable(conn, "UserRightPermission"))
            {
                // Runs after the permission codes above are inserted, so the new access control
                // codes are granted to directory rows of users 1 and 2.
                string commandText = "INSERT INTO UserRightPermission (UserRightDirectoryId, PermissionCode, Allowed, _Active, _RlmUserName, _RlmDateTime) select UR.UserRightDirectoryId, P.PermissionCode, 1, 1, 'Admin', DATETIME() from UserRightDirectory UR, Permission P left join UserRightPermission URP  on p.PermissionCode = URP.PermissionCode where URP.PermissionCode IS NULL and UR.UserId in (1, 2);";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region OutputPortInput NotificationColumn
            if (DatabaseContainsTable(conn, "NotificationHistory"))
            {
                // Runs on every upgrade while NotificationHistory exists: it renames the table,
                // creates the new layout, copies the rows, then drops the old table. SELECT *
                // copies by position, so the old table must have exactly these 17 columns in this
                // order or the insert fails. foreign_keys is switched outside the transaction
                // because SQLite ignores changes to it inside one.
                string commandText = "PRAGMA foreign_keys=off; BEGIN TRANSACTION; ALTER TABLE NotificationHistory RENAME TO Old_NotificationHistory; CREATE TABLE[NotificationHistory]([NotificationHistoryId] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [DeviceId] integer NOT NULL, [CameraId] integer, [IsDeviceNotification] bit NOT NULL DEFAULT 1, [NotificationTypeCode]  varchar(50) NOT NULL COLLATE NOCASE, [StartDateTime] datetime NOT NULL, [EndDateTime] datetime, [Indexes] nvarchar(100) COLLATE NOCASE, [ClipIndex] integer, [IsAcknowledged] bit NOT NULL DEFAULT 0, [AcknowledgedBy]  integer, [_Active]  smallint NOT NULL, [_RlmUserName] nvarchar(64) NOT NULL COLLATE NOCASE, [_RlmDateTime] datetime NOT NULL, [Message]  varchar(50) COLLATE NOCASE, [PortInputs]  nvarchar(100) COLLATE NOCASE, [PortOutputs] nvarchar(100) COLLATE NOCASE , FOREIGN KEY([CameraId])  REFERENCES[Camera]([CameraId]), FOREIGN KEY ([NotificationTypeCode]) REFERENCES[NotificationType]([NotificationTypeCode]), FOREIGN KEY ([AcknowledgedBy]) REFERENCES[User]([UserId]) ); Insert into NotificationHistory Select * from Old_NotificationHistory; COMMIT; CREATE INDEX IF NOT EXISTS Timestamp on NotificationHistory(_RlmDateTime); PRAGMA foreign_keys=on; DROP TABLE Old_NotificationHistory;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region LastActivity table drop
            if (DatabaseContainsTable(conn, "LastActivity"))
            {
                // Drops the table and all its rows, only when it is present.
                string commandText = "Drop table LastActivity;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region Device table MacAddress column
            if (!TableContainsColumn(conn, "Device", "MacAddress"))
            {
                // Checks for the MacAddress column, so after the first successful run this rebuild
                // is skipped. Columns are copied by name and DeviceId values are kept, so rows
                // elsewhere that point at a device still match it. MacAddress is NULL for every
                // copied row.
                string commandText = "PRAGMA foreign_keys=off; BEGIN TRANSACTION; ALTER TABLE Device RENAME TO Old_Device; CREATE TABLE[Device](DeviceId integer PRIMARY KEY AUTOINCREMENT NOT NULL, DeviceFolderId  integer, Title nvarchar(100) NOT NULL COLLATE NOCASE, DeviceAddress  nvarchar(255) NOT NULL COLLATE NOCASE, Port integer NOT NULL, DeviceTypeCode varchar(25) NOT NULL COLLATE NOCASE, DeviceFirmwareCode  varchar(20) NOT NULL COLLATE NOCASE, DeviceFirmwareDateTime  datetime NOT NULL DEFAULT '1970-01-01', SerialNumber  varchar(50) NOT NULL COLLATE NOCASE DEFAULT '', ConnectionStreamingTypeCode varchar(25) NOT NULL COLLATE NOCASE, ChannelCount  integer NOT NULL, EtherNetUsername  nvarchar(64) COLLATE NOCASE, EtherNetPassword  nvarchar(64) COLLATE NOCASE, ModelName nvarchar(100) NOT NULL COLLATE NOCASE, ContactName nvarchar(64) COLLATE NOCASE, ContactPhone  varchar(20) COLLATE NOCASE, ContactStreet nvarchar(128) COLLATE NOCASE, ContactCity  nvarchar(128) COLLATE NOCASE, ContactState_Province  nvarchar(25) COLLATE NOCASE, ContactPostalCode  varchar(12) COLLATE NOCASE, ContactRegion_Country  varchar(25) COLLATE NOCASE, Notes nvarchar(1000) COLLATE NOCASE, Settings nvarchar COLLATE NOCASE, IsVerified  bit, ParentDeviceId  integer, _Active  smallint NOT NULL, _RlmUserName nvarchar(64) NOT NULL COLLATE NOCASE, _RlmDateTime  datetime NOT NULL, DeviceInfo nvarchar(1000) COLLATE NOCASE, MacAddress varchar(20) COLLATE NOCASE, FOREIGN KEY([DeviceFolderId]) REFERENCES[DeviceFolder]([DeviceFolderId]) ); Insert into Device (DeviceId, DeviceFolderId, Title, DeviceAddress, Port, DeviceTypeCode, DeviceFirmwareCode, DeviceFirmwareDateTime, SerialNumber,ConnectionStreamingTypeCode, ChannelCount, EtherNetUsername, EtherNetPassword, ModelName, ContactName,ContactPhone, ContactStreet,ContactCity, ContactState_Province, ContactPostalCode, ContactRegion_Country, Notes, Settings, IsVerified, ParentDeviceId, _Active, _RlmUserName, _RlmDateTime, DeviceInfo) Select DeviceId, DeviceFolderId, Title, DeviceAddress, Port, DeviceTypeCode, DeviceFirmwareCode, DeviceFirmwareDateTime, SerialNumber,ConnectionStreamingTypeCode, ChannelCount,EtherNetUsername, EtherNetPassword, ModelName, ContactName,ContactPhone, ContactStreet,ContactCity, ContactState_Province, ContactPostalCode, ContactRegion_Country, Notes, Settings, IsVerified, ParentDeviceId, _Active, _RlmUserName, _RlmDateTime, DeviceInfo from Old_Device; COMMIT; PRAGMA foreign_keys=on; DROP TABLE Old_Device;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion

            #region User table remove challenge question column
            if (DatabaseContainsTable(conn, "User"))
            {
                // Runs on every upgrade while User exists. Columns are copied by name, which
                // requires IsLoggedIn and LastSeen from UpdateTo50Sp2Schema. A column not in the
                // new definition, such as IsForceLoggedOut, is dropped with the old table, so
                // UpdateTo71Schema must run afterwards to add it again.
                string commandText = "PRAGMA foreign_keys=off; BEGIN TRANSACTION; ALTER TABLE User RENAME TO Old_User; CREATE TABLE[User](UserId integer PRIMARY KEY AUTOINCREMENT NOT NULL, UserName  varchar(128) NOT NULL COLLATE NOCASE, PasswordHash  nvarchar(128) NOT NULL COLLATE NOCASE, ChallengeQuestionID  integer, ChallengeAnswer nvarchar(128) COLLATE NOCASE, FailedLoginCount integer NOT NULL DEFAULT 0, AccountStatusCode varchar(25) NOT NULL COLLATE NOCASE DEFAULT 1, IsTempUserName  smallint NOT NULL, IsTempPassword  smallint NOT NULL, FirstName nvarchar(50) NOT NULL COLLATE NOCASE, LastName  nvarchar(50) NOT NULL COLLATE NOCASE, Email  varchar(128) NOT NULL COLLATE NOCASE, Phone  varchar(30) COLLATE NOCASE, PhoneExt varchar(6) COLLATE NOCASE, ConnectionPriority  integer, PreviousPasswordHash nvarchar(192) NOT NULL COLLATE NOCASE, ExpiryDate   datetime, Comments  nvarchar(1000) COLLATE NOCASE, SystemAccount  smallint NOT NULL DEFAULT 0, _Active  smallint NOT NULL, _RlmUserName  nvarchar(64) NOT NULL COLLATE NOCASE, _RlmDateTime  datetime NOT NULL, IsLoggedIn smallint, LastSeen datetime); Insert into User (UserId, UserName, PasswordHash, ChallengeQuestionID, ChallengeAnswer, FailedLoginCount, AccountStatusCode, IsTempUserName, IsTempPassword, FirstName, LastName, Email, Phone, PhoneExt, ConnectionPriority, PreviousPasswordHash, ExpiryDate, Comments, SystemAccount, _Active, _RlmUserName, _RlmDateTime, IsLoggedIn, LastSeen) Select UserId, UserName, PasswordHash, ChallengeQuestionID, ChallengeAnswer, FailedLoginCount, AccountStatusCode, IsTempUserName, IsTempPassword, FirstName, LastName, Email, Phone, PhoneExt, ConnectionPriority, PreviousPasswordHash, ExpiryDate, Comments, SystemAccount, _Active, _RlmUserName, _RlmDateTime, IsLoggedIn, LastSeen from Old_User; COMMIT; PRAGMA foreign_keys=on; DROP TABLE Old_User;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }
            #endregion
        }

        private void UpdateTo71Schema(SQLiteConnection conn)
        {
            #region Add User.IsForceLoggedOut column

            if (!TableContainsColumn(conn, "User", "IsForceLoggedOut"))
            {
                // Because of the default, existing rows read 0 for the new column instead of NULL.
                string commandText = "Alter Table User Add column IsForceLoggedOut smallint Default 0;";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion

            #region AccessControlNotificationTypes
            if (DatabaseContainsTable(conn, "NotificationType"))
            {
                // Same insert-if-missing pattern as in UpdateTo70Schema, for three more
                // notification type codes.
                string commandText = @"INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'DeviceOffline' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'DeviceOffline'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'ObjectCounting' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'ObjectCounting'); INSERT INTO[NotificationType] (NotificationTypeCode) SELECT 'DeviceOnline' WHERE NOT EXISTS(SELECT 1 FROM[NotificationType] WHERE NotificationTypeCode = 'DeviceOnline');";
                using (var sqliteCommand = new SQLiteCommand(commandText, conn))
                {
                    sqliteCommand.ExecuteNonQuery();
                }
            }

            #endregion
        }

        /// <summary>
        /// Removes every device with the type code named in the query, together with its dependent
        /// rows, one device per committed transaction. If one device's deletes fail, devices
        /// already processed stay removed and the failing device's deletes are not committed.
        /// </summary>
        private void DeviceDeleteSVR(SQLiteConnection conn)
        {
            SQLiteCommand arcSqliteCommand = null;
            List<int> deletableDevices = new List<int>();
            arcSqliteCommand = conn.CreateCommand();
            // The ids are read into a list first, and the reader is disposed, before the same
            // command object is reused for the deletes.
            arcSqliteCommand.CommandText = "Select DeviceId from Device where DeviceTypeCode = 'SVR';";
            using (var reader = arcSqliteCommand.ExecuteReader())
            {
                while (reader.Read())
                     deletableDevices.Add(Convert.ToInt32(reader["DeviceId"]));
            }
            foreach (int deviceId in deletableDevices)
            {
                SQLiteTransaction arcSqliteTransaction = null;
                arcSqliteTransaction = conn.BeginTransaction();
                arcSqliteCommand.Transaction = arcSqliteTransaction;
                // Rows are deleted from the most dependent tables first: notification and
                // diagnostic rows, lease transfers, lease cameras and lease devices, PTZ sequence
                // presets, sequences and presets, then cameras, and the device last, so no
                // remaining row points at a removed parent.
                arcSqliteCommand.CommandText = "DELETE from NotificationHistory WHERE DeviceId=@DeviceId; DELETE from Diagnostic WHERE DeviceId= @DeviceId; DELETE from LeaseTransferRequest WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId=@DeviceId); DELETE from LeaseCamera WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId = @DeviceId); DELETE from LeaseCamera WHERE LeaseDeviceId IN (SELECT LeaseDeviceId FROM LeaseDevice WHERE DeviceId = @DeviceId); DELETE from LeaseDevice WHERE DeviceId=@DeviceId; DELETE from PtzSequencePresets WHERE SequenceId in ( SELECT PtzSequenceId FROM PtzSequences WHERE CameraId in (SELECT CameraId FROM Camera WHERE DeviceId= @DeviceId)); DELETE from PtzSequences WHERE  CameraId in (SELECT CameraId FROM Camera WHERE DeviceId = @DeviceId); DELETE from PtzPresets WHERE  CameraId in (SELECT CameraId FROM Camera WHERE DeviceId = @DeviceId); DELETE from Camera WHERE DeviceId = @DeviceId; DELETE from Device WHERE DeviceId = @DeviceId;";
                arcSqliteCommand.Parameters.Add(new SQLiteParameter("@DeviceId"));
                arcSqliteCommand.Parameters["@DeviceId"].Value = deviceId;
                arcSqliteCommand.ExecuteNonQuery();
                arcSqliteTransaction.Commit();
            }
        }

        #region Helpers

        /// <summary>
        /// Returns true if a database table exists in the provided Sqlite connection.
        /// </summary>
        private static bool DatabaseContainsTable(SQLiteConnection connection, string tableName)
        {
            // The name match is exact and case-sensitive, and only objects of type 'table' count,
            // so a view with that name returns false.
            string queryString = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @TableName";

            using (var command = new SQLiteCommand(queryString, connection))
            {
                command.Parameters.Add(new SQLiteParameter("@TableName"));
                command.Parameters["@TableName"].Value = tableName;

                using (var reader = command.ExecuteReader())
                {
                    // True when the query returns at least one row, meaning the table exists.
                    return reader.Read();
                }
            }
        }

        private static bool TableContainsColumn(SQLiteConnection connection, string tableName, string columnName)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = string.Format("pragma table_info({0})", tableName);

                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string columnNameTemp = reader["name"] as string;

                        // Compares both names in upper case, so "parentdeviceid" matches
                        // ParentDeviceId.
                        if (columnNameTemp.ToUpper() == columnName.ToUpper())
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Calls the callback synchronously on the caller's thread, and does nothing when no
        /// handler is assigned.
        /// </summary>
        private void FireStatusMessage(string message)
        {
            if (StatusMessage == null) return;
            StatusMessage(message);
        }

        #endregion
        /// <summary>
        /// Signature of the StatusMessage callback; it receives one progress text per call.
        /// </summary>
        public delegate void StringHandler(string message);
    }
}
