/*
 * Saves machine settings into a fresh temporary folder and reads the file back, checking that the
 * connection string is not stored as plain text but carries the encryption marker. The settings
 * are then loaded again and each value must come back. The derived flags are checked too: a Remote
 * client database type makes the server remote and the mode not standalone.
 */
using System.IO;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Common.Tests
{
    public class SettingsMachineTests
    {
        [Fact]
        public void SavedSettingsLoadBackWithTheConnectionStringEncodedInTheFile()
        {
            string folder = MachineFolder.Use();
            SettingsMachine settings = SettingsMachine.Load();
            settings.DatabaseConnectionString = @"C:\ProgramData\Lorreria\TruVision Navigator\TruNav.db";
            settings.WebServiceUri = "http://localhost:19738/TruNavWebService";
            settings.DatabaseTypeClient = DatabaseType.Remote;
            settings.Rid = 244;
            settings.Save();

            string xml = File.ReadAllText(Path.Combine(folder, SettingsMachine.FileName));
            // Looking for the file-name part of the path is enough to show the path was not
            // written in plain text.
            Assert.DoesNotContain("TruNav.db", xml);
            Assert.Contains("__ENCRYPT__", xml);

            SettingsMachine loaded = SettingsMachine.Load();
            Assert.Equal(@"C:\ProgramData\Lorreria\TruVision Navigator\TruNav.db", loaded.DatabaseConnectionString);
            Assert.Equal(DatabaseType.Remote, loaded.DatabaseTypeClient);
            Assert.Equal(244, loaded.Rid);
            Assert.Equal(settings.Id, loaded.Id);
            Assert.EndsWith(":19738/TruNavWebService", loaded.WebServiceUri);
            Assert.True(loaded.IsServerRemote);
            Assert.False(loaded.IsStandaloneMode);
        }
    }
}
