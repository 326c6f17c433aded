/*
 * Runs the installer custom actions directly on this machine. Each test is bracketed by
 * uninstalls, and Install saves the chosen user properties to the settings file before running the
 * install action with an empty session and requiring success. Tests then check the machine
 * settings, the SQLite database file, firewall ports and database backups. Sql runs single
 * statements on the installed database. AddDevice adds a device plus a notification history row
 * referencing it, so upgrades have to keep or remove related rows without leaving broken foreign
 * keys. Tests in the Install collection run one at a time, since they share these folders, files
 * and ports.
 */
using System;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;

namespace CustomActionLibrary.Tests
{
    /// Runs the custom actions as Windows Installer does, on this machine's settings folder, with the
    /// choices a setup UI saves in TruNav.settings.
    [Collection("Install")]
    public class InstallTests : IDisposable
    {
        /// <summary>
        /// The file the setup UI writes under the user's local application data folder, from which
        /// the custom actions take the choices.
        /// </summary>
        static readonly string UserPropertiesFile =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TruNav.settings");

        public InstallTests()
        {
            Uninstall();
        }

        public void Dispose()
        {
            Uninstall();
        }

        internal static void Uninstall()
        {
            // The folder is created first so Save can write the file even on a machine that has
            // never had an install.
            Directory.CreateDirectory(Path.GetDirectoryName(UserPropertiesFile));
            // DeleteAllDataOnUninstall makes uninstall remove the stored data as well, so each
            // test starts with nothing left over.
            new UserProperties { DeleteAllDataOnUninstall = true }.Save();
            Assert.Equal(ActionResult.Success, CustomActions.Uninstall(new Session()));
        }

        internal static void Install(UserProperties choices)
        {
            choices.Save();
            // The session is empty, so every choice has to come from the saved file.
            Assert.Equal(ActionResult.Success, CustomActions.Install(new Session()));
        }

        [Fact]
        public void Standalone_WritesSqliteSettingsAndTheBlankDatabase()
        {
            Install(new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true });

            var settings = SettingsMachine.Load();
            Assert.True(settings.IsStandaloneMode);
            Assert.Equal(DatabaseType.SqLite, settings.DatabaseTypeServer);
            Assert.Equal(Sqlite.Filepath, settings.DatabaseConnectionString);
            Assert.True(File.Exists(Sqlite.Filepath));
        }

        [Fact]
        public void ClientServer_PointsTheClientAtThisServersWebService_AndOpensItsPort()
        {
            // Without the standalone flag this is a client and server install, with the web
            // service on port 19750.
            Install(new UserProperties { UseInternalDatabase = true, WebServicePort = 19750 });

            var settings = SettingsMachine.Load();
            Assert.Equal(DatabaseType.Remote, settings.DatabaseTypeClient);
            Assert.Equal(DatabaseType.SqLite, settings.DatabaseTypeServer);
            Assert.Equal(Environment.MachineName, settings.WebServerName);
            Assert.Equal(19750, settings.WebServerPort);
            Assert.True(new Firewall().IsPortOpen(19750));
        }

        [Fact]
        public void ClientOnly_HasNoDatabase_AndKeepsTheServerOfTheEarlierSettings()
        {
            Install(new UserProperties { UseInternalDatabase = true, WebServicePort = 19751 });
            // The client-only install follows a server install. It must switch both database types
            // to Remote, clear the connection string, and build the web service URI from the
            // machine name and the new port 19752.
            Install(new UserProperties { ClientOnlySetupFilePath = "ClientOnlySetup.exe", WebServicePort = 19752 });

            var settings = SettingsMachine.Load();
            Assert.Equal(DatabaseType.Remote, settings.DatabaseTypeClient);
            Assert.Equal(DatabaseType.Remote, settings.DatabaseTypeServer);
            Assert.Equal("", settings.DatabaseConnectionString);
            Assert.Equal(string.Format("http://{0}:19752/TruNavWebService", Environment.MachineName), settings.WebServiceUri);
        }

        [Fact]
        public void Uninstall_RemovesWhatInstallMade()
        {
            Install(new UserProperties { UseInternalDatabase = true, WebServicePort = 19753 });

            Uninstall();

            // The settings folder, the choices file and the firewall rule for the port must all be
            // gone.
            Assert.False(Directory.Exists(SettingsFile.SettingsFolder));
            Assert.False(File.Exists(UserPropertiesFile));
            Assert.False(new Firewall().IsPortOpen(19753));
        }

        /// <summary>
        /// Each call opens its own connection, and both parameters are always bound, as null when
        /// not given. ExecuteScalar returns the first column of the first row, or null when there
        /// is no row.
        /// </summary>
        static object Sql(string commandText, string title = null, string type = null)
        {
            using (var connection = Sqlite.GetSqliteConnection())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = commandText;
                command.Parameters.AddWithValue("@title", title);
                command.Parameters.AddWithValue("@type", type);
                return command.ExecuteScalar();
            }
        }

        static void AddDevice(string title, string type)
        {
            // The notification row refers to the newest device through MAX(DeviceId) and takes the
            // lowest notification type code, so its references are valid when inserted.
            Sql("INSERT INTO Device (Title, DeviceAddress, Port, DeviceTypeCode, DeviceFirmwareCode, ConnectionStreamingTypeCode, ChannelCount, ModelName, _Active, _RlmUserName, _RlmDateTime) " +
                "VALUES (@title, '127.0.0.2', 8000, @type, '1.0', 'Tcp', 1, 'M', 1, 'admin', DATETIME())", title, type);
            Sql("INSERT INTO NotificationHistory (DeviceId, IsDeviceNotification, NotificationTypeCode, StartDateTime, AcknowledgedBy, _Active, _RlmUserName, _RlmDateTime) " +
                "SELECT MAX(DeviceId), 1, (SELECT MIN(NotificationTypeCode) FROM NotificationType), DATETIME(), 2, 1, 'admin', DATETIME() FROM Device");
        }

        [Fact]
        public void Reinstall_UpgradesTheDatabase_KeepingDevicesAndForeignKeys()
        {
            var choices = new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true, UseExistingDatabase = true, OldTrunavVersion = "7.0" };
            // The same choices are used three times: once as a fresh install, then twice onto the
            // existing database.
            Install(choices);
            AddDevice("Recorder 1", "TVN");
            AddDevice("Old SVR", "SVR");

            // Installing twice more checks that the upgrade can run again on a database it already
            // upgraded.
            Install(choices);
            Install(choices);

            // SQLite returns COUNT as a 64-bit integer, so the expected value is written as a
            // long.
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM User WHERE IsForceLoggedOut = 0"));
            // Only the TVN device may remain; the SVR device is removed. foreign_key_check
            // returning no row shows its notification history did not stay behind.
            Assert.Equal("Recorder 1", Sql("SELECT group_concat(Title) FROM Device"));
            Assert.Null(Sql("PRAGMA foreign_key_check"));
        }

        /// <summary>
        /// Lists CameraCheck's columns as name and type joined with commas, so the table in two
        /// databases can be compared as one string.
        /// </summary>
        const string CameraCheckColumns = "SELECT group_concat(name || ' ' || type) FROM pragma_table_info('CameraCheck')";

        [Fact]
        public void Reinstall_UpgradesADatabaseFromBeforeCameraCheck_ThenRemovesAnSvrDevice()
        {
            var choices = new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true, UseExistingDatabase = true };
            Install(choices);
            var freshColumns = Sql(CameraCheckColumns);
            // Dropping the table gives a database from before CameraCheck existed. The next
            // reinstall must recreate the table with the same columns as a fresh install.
            Sql("DROP TABLE CameraCheck");
            Install(choices);
            Assert.Equal(freshColumns, Sql(CameraCheckColumns));
            // The SVR device is added after the table is back and must be gone after the next
            // reinstall, with no dangling foreign keys.
            AddDevice("Old SVR", "SVR");

            Install(choices);

            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM Device"));
            Assert.Null(Sql("PRAGMA foreign_key_check"));
        }

        [Fact]
        public void Reinstall_KeepsTheSavedTileLayout()
        {
            Install(new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true });
            var settings = SettingsMachine.Load();
            // A layout value is written to the settings and must survive each later reinstall.
            settings.SelectedAutoStreamSwitchLayout = 9;
            settings.Save();

            Install(new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true, UseExistingDatabase = true });

            Assert.Equal(9, SettingsMachine.Load().SelectedAutoStreamSwitchLayout);

            // Client only, installed twice: its settings name no database.
            Install(new UserProperties { ClientOnlySetupFilePath = "ClientOnlySetup.exe", WebServicePort = 19754 });
            // Installed twice, the client-only setup must still carry the saved layout over.
            Install(new UserProperties { ClientOnlySetupFilePath = "ClientOnlySetup.exe", WebServicePort = 19754 });

            Assert.Equal(9, SettingsMachine.Load().SelectedAutoStreamSwitchLayout);
        }

        [Fact]
        public void Reinstall_WithANewDatabase_BacksUpTheOldOneAndStartsBlank()
        {
            Install(new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true });
            AddDevice("Recorder 1", "TVN");

            // UseExistingDatabase false starts a blank database: the device count drops to zero,
            // and exactly one file matching the backup pattern is left in the settings folder.
            Install(new UserProperties { IsStandAloneMode = true, UseInternalDatabase = true, UseExistingDatabase = false });

            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM Device"));
            Assert.Single(Directory.GetFiles(SettingsFile.SettingsFolder, "TruNav.db (*backup)"));
        }
    }
}
