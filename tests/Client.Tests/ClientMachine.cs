using System;
using System.IO;
using System.Reflection;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

// Builder and the machine folder are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    /// <summary>
    /// A standalone machine in a fresh temporary folder: Settings.xml naming SQLite, and the blank
    /// TruNav.db the installer ships, opened by a data store as the client's Builder opens it.
    /// Run under MONO_IOMAP=all and Xvfb, as the client is.
    /// </summary>
    public static class ClientMachine
    {
        public static CoordinatorDataStore Use()
        {
            // Mono's WindowsFormsSynchronizationContext posts through one control, made on the first thread that
            // used it; xunit may run this test on another thread, whose client must get its posts.
            var invokeControl = new System.Windows.Forms.Control();
            invokeControl.CreateControl();
            typeof(System.Windows.Forms.WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, invokeControl);

            string folder = Path.Combine(Path.GetTempPath(), "TruNavClientTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            typeof(SettingsMachine).GetField("_folder", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, folder);

            string database = Path.Combine(folder, "TruNav.db");
            using (var blank = typeof(CustomActionLibrary.Sqlite).Assembly.GetManifestResourceStream("CustomActionLibrary.Workers.Database.TruNav.db"))
            using (var file = File.Create(database))
            {
                blank.CopyTo(file);
            }

            var settings = new SettingsMachine();
            settings.WebServiceUri = string.Empty;
            settings.DatabaseTypeClient = DatabaseType.SqLite;
            settings.DatabaseTypeServer = DatabaseType.SqLite;
            settings.DatabaseConnectionString = database;
            settings.Rid = SettingsMachine.DefaultRegionId;
            settings.Save();

            CoordinatorText.Initialize(string.Empty);
            Builder.CoordinatorDataStore = new CoordinatorDataStore();
            Builder.CoordinatorSettings = Builder.CoordinatorDataStore.Settings;
            Builder.CoordinatorDataStore.DataAdapter.DatabaseType = DatabaseType.SqLite;
            Builder.CoordinatorDataStore.DataAdapter.ConnectionString = database;
            return Builder.CoordinatorDataStore;
        }

        /// <summary>
        /// Pumps the test thread's window messages until done holds, for at most the given seconds, and fails if it
        /// never does.
        /// </summary>
        public static void WaitUntil(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(done());
        }

        /// <summary>
        /// The seeded administrator, logged in through the login window's handler.
        /// </summary>
        public static CoordinatorLogin LogInAdministrator()
        {
            Builder.FormLogin = new FormLogin();
            var login = new CoordinatorLogin();
            login.FormLogin_LoginClicked("admin", "admin");
            return login;
        }
    }
}
