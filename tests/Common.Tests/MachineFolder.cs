using System;
using System.IO;
using System.Reflection;
using FenvoBex.TruNav.Common;
using Xunit;

// The machine folder is one static setting, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
    /// Points SettingsMachine's folder at a fresh temporary folder and writes a Settings.xml there
    /// (standalone, SQLite database file in that folder), so tests never touch this machine's own.
    /// Run under MONO_IOMAP=all, as the programs are: the code joins paths with backslashes.
    public static class MachineFolder
    {
        public static string Use()
        {
            string folder = Path.Combine(Path.GetTempPath(), "TruNavTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            typeof(SettingsMachine).GetField("_folder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, folder);
            SettingsMachine settings = new SettingsMachine();
            settings.WebServiceUri = string.Empty;
            settings.DatabaseTypeClient = DatabaseType.SqLite;
            settings.DatabaseTypeServer = DatabaseType.SqLite;
            settings.DatabaseConnectionString = Path.Combine(folder, "TruNav.db");
            settings.Save();
            return folder;
        }
    }
}
