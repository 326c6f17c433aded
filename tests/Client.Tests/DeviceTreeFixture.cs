/*
 * Sets up a client the way the program does at start. It builds the coordinators, points the data
 * store at the SQLite file named in the machine settings, logs the administrator in, loads devices
 * and scheduled tasks, and initializes the navigator. It then launches a simulated recorder
 * process on a free loopback port. TasksTests takes it as a class fixture and UsersTests creates
 * one per test in a using block. StartServer can only follow construction, because it builds the
 * server on the same data store and gives it a port derived from the recorder's.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;

namespace Client.Tests
{
    /// The client built as Program builds it, the administrator logged in, and a simulated recorder on 127.0.0.1.
    public class DeviceTreeFixture : IDisposable
    {
        /// <summary>
        /// Picked once per fixture instance: the recorder is started on it, and StartServer puts
        /// the notification listener on the next port up.
        /// </summary>
        public readonly int RecorderPort = FreePort();
        private readonly Process _recorder;

        public DeviceTreeFixture()
        {
            ClientMachine.Use();
            Builder.Build();
            // What CoordinatorLogin.Login does around its dialog.
            var dataStore = Builder.CoordinatorDataStore;
            // The adapter is pointed at the SQLite file from the machine settings before the login
            // and populate calls that follow.
            dataStore.DataAdapter.DatabaseType = DatabaseType.SqLite;
            dataStore.DataAdapter.ConnectionString = Builder.CoordinatorSettings.Machine.DatabaseConnectionString;
            ClientMachine.LogInAdministrator();
            // Devices and scheduled tasks are loaded after the administrator is logged in, and the
            // navigator is initialized last.
            dataStore.DevicesAndCamerasPopulate();
            dataStore.ScheduledTasksPopulate();
            Builder.CoordinatorNavigator.Initialize();

            // The extra option gives the simulated recorder a password on top of the fixed options
            // StartRecorder always passes.
            _recorder = StartRecorder("127.0.0.1", RecorderPort, "--password 1234");
        }

        /// A simulated 4-channel recorder (user admin) at the address and port, once it listens.
        public static Process StartRecorder(string address, int port, string options)
        {
            // Runs SimRecorder.exe from the test output folder under mono without a shell, so the
            // returned Process is the started program and can be killed. The path is quoted so
            // spaces in the folder do not split it.
            Process recorder = Process.Start(new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --address {1} --port {2} --model HikNvr --channels 4 --user admin {3}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimRecorder.exe"), address, port, options)) { UseShellExecute = false });
            // Tries a fresh TCP connect every 200 ms, up to 50 times (about 10 seconds). If the
            // port never opens, the process is returned anyway and callers find out when they
            // connect.
            for (int i = 0; i < 50 && !Listening(address, port); i++)
            {
                Thread.Sleep(200);
            }
            return recorder;
        }

        /// The standalone server, started as the main window's Load starts it, its push port free (not 5001).
        public void StartServer()
        {
            // The server is built on the client's own data store object, and its coordinator is
            // then handed to the client builder.
            FenvoBex.TruNav.Server.Builder.Build(Builder.CoordinatorDataStore);
            Builder.CoordinatorServer = FenvoBex.TruNav.Server.Builder.CoordinatorServer;
            // Puts the push listener on the recorder port plus one, so a recorder on 40000 gives
            // 40001.
            Builder.CoordinatorSettings.Server.Service.NotificationWriter_HikTcpListenerPort = RecorderPort + 1;
            // Invokes the main window's Load handler directly, with a null sender and empty
            // arguments.
            Builder.CoordinatorMain.FormMain_Load(null, EventArgs.Empty);
        }

        public virtual void Dispose()
        {
            // Only the recorder process is stopped; the built client and its logged-in state stay
            // in the static Builder. The method is virtual so derived fixtures can add cleanup.
            _recorder.Kill();
        }

        public static int FreePort()
        {
            // Port 0 lets the OS pick an unused port. The listener is stopped at once so the
            // recorder can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static bool Listening(string address, int port)
        {
            try
            {
                // A successful connect means something accepts on the port, and the using block
                // closes the connection at once. A refused connect throws SocketException, which
                // is mapped to false; other exceptions propagate.
                using (new TcpClient(address, port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
