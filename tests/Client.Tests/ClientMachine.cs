using System;
using System.IO;
using System.Reflection;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

// Builder and the machine folder are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    /// A standalone machine in a fresh temporary folder with the installer's Settings.xml and blank TruNav.db.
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

        /// Pumps window messages until done holds, for at most the given seconds.
        public static void WaitUntil(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(done());
        }

        /// The seeded administrator, logged in through the login window's handler.
        public static CoordinatorLogin LogInAdministrator()
        {
            Builder.FormLogin = new FormLogin();
            var login = new CoordinatorLogin();
            login.FormLogin_LoginClicked("admin", "admin");
            return login;
        }

        /// The machine's database opened again, as the client's next start opens it.
        public static CoordinatorDataStore Reopened()
        {
            var store = new CoordinatorDataStore();
            store.DataAdapter.DatabaseType = DatabaseType.SqLite;
            store.DataAdapter.ConnectionString = store.Settings.Machine.DatabaseConnectionString;
            store.CurrentUser = store.UserGet(2);
            store.DevicesAndCamerasPopulate();
            return store;
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] arguments)
        {
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, arguments);
        }

        /// What the Add Device dialog hands on when OK is pressed.
        public static Device AddDevice(string title, DeviceType type, int port, string address = "127.0.0.1", string password = "1234")
        {
            var device = new Device { Title = title, Type = type, Address = address, Port = port, UserName = "admin", Password = password, StreamingProtocol = VideoStreamingProtocol.Tcp };
            Call(Builder.CoordinatorNavigator, "DeviceConnectAddNewSilently", null, device, false);
            return device;
        }
    }
}
