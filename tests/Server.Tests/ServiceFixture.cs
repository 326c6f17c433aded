/*
 * Builds one test machine for the server tests. It first uninstalls any earlier installation with
 * its data, then installs with SQLite on a free web-service port and starts a recorder simulator
 * process. It stores that recorder with an alarm rule and with mail and diagnostics settings, then
 * starts the service inside this process. The mail sink, both ports, the recorder and the service
 * are public fields for the tests. Login gives remote clients, WaitForRow and Smtp.WaitFor poll
 * for results, and RecorderStop, RecorderStart and StartService take parts down and bring them
 * back. Dispose stops the service when Builder.CoordinatorServer is set, kills the simulator and
 * closes the sink.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CustomActionLibrary;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using FenvoBex.TruNav.Server;
using FenvoBex.TruNav.Service;
using Microsoft.Deployment.WindowsInstaller;
using DatabaseType = FenvoBex.TruNav.Common.DatabaseType;
using ServiceSettings = FenvoBex.TruNav.Common.ServiceSettings;
using SettingsMachine = FenvoBex.TruNav.Common.SettingsMachine;

namespace Server.Tests
{
    /// This machine installed client/server with SQLite, a simulated recorder on 127.0.0.2, mail to a sink, and the service.
    public class ServiceFixture : IDisposable
    {
        /// <summary>
        /// The addresses the diagnostics and notification settings below send to, so mail to each
        /// can be told apart in Smtp.
        /// </summary>
        public const string DiagnosticsMail = "diagnostics@localhost";
        public const string NotificationsMail = "notifications@localhost";
        /// <summary>
        /// Title of the alarm rule saved in Start.
        /// </summary>
        public const string RuleTitle = "AlarmRule";
        public readonly SmtpSink Smtp = new SmtpSink();
        /// <summary>
        /// Both ports are picked while the fields are set up, before the constructor body runs.
        /// Port is saved as the web service port before the install, and NotificationPort becomes
        /// the notification writer's TCP listener port in the service settings.
        /// </summary>
        public readonly int Port = FreePort();
        public readonly int NotificationPort = FreePort();
        public readonly Device Recorder;
        public readonly TruNavService Service = new TruNavService();
        /// <summary>
        /// Set by RecorderStart; RecorderStop and Dispose kill the process it holds.
        /// </summary>
        private Process _recorderProcess;

        public ServiceFixture()
        {
            // The tests' clients share this process, and its limit of two connections to a server.
            ServicePointManager.DefaultConnectionLimit = 16;
            // A fresh machine: what earlier runs left is uninstalled with its data first.
            new UserProperties { DeleteAllDataOnUninstall = true }.Save();
            CustomActions.Uninstall(new Session());
            // A new set of properties for the install: the fixture's port and the internal
            // database.
            new UserProperties { WebServicePort = Port, UseInternalDatabase = true }.Save();
            // Any result other than Success stops the fixture before the recorder is started.
            if (CustomActions.Install(new Session()) != ActionResult.Success)
            {
                throw new Exception("install failed");
            }

            Recorder = new Device { Title = "Sim recorder", Type = DeviceType.HikNvr, Model = "HikNvr", Address = "127.0.0.2", Port = FreePort(), UserName = "admin", Password = "1234" };
            RecorderStart();

            // A constructor that throws hands no object back, so nothing else could dispose it.
            // Dispose runs here to end what already started, and then the exception goes on.
            try
            {
                Start();
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// Starts the simulated recorder's process and waits for it to answer.
        public void RecorderStart()
        {
            // The simulator runs under mono from the test folder and is told to listen on the
            // recorder's address and port with four channels.
            _recorderProcess = Process.Start(new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --address {1} --port {2} --model HikNvr --channels 4 --user admin --password 1234",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimRecorder.exe"), Recorder.Address, Recorder.Port)) { UseShellExecute = false });
            // The recorder counts as ready once a TCP connection to that address and port
            // succeeds; a refused connection raises SocketException and counts as not yet.
            WaitUntil(() =>
            {
                try
                {
                    new TcpClient(Recorder.Address, Recorder.Port).Close();
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
        }

        /// Ends the simulated recorder's process, as when the device goes down.
        public void RecorderStop()
        {
            // WaitForExit follows Kill, so the process has ended when this returns.
            _recorderProcess.Kill();
            _recorderProcess.WaitForExit();
        }

        private void Start()
        {
            // The HAL connects once and disconnects before the recorder is stored; the rule below
            // indexes Recorder.Cameras[0], which must hold a camera by then.
            using (var hal = new HalFacade())
            {
                hal.ConnectSync(Recorder);
                hal.DisconnectSync(Recorder);
            }
            // What an administrator sets up first: the recorder, a rule on its first camera's alarms, mail, a diagnostics poll.
            var local = new CoordinatorDataStore();
            // The administrator's store talks straight to the SQLite database the install made,
            // using the connection string from the machine settings.
            local.DataAdapter.DatabaseType = DatabaseType.SqLite;
            local.DataAdapter.ConnectionString = local.Settings.Machine.DatabaseConnectionString;
            local.RefreshUsers();
            local.CurrentUser = local.GetUserById(2);
            local.DeviceAdd(Recorder);
            // The rule spans 60 seconds and watches one condition: GtSensorAlarm on the recorder's
            // first camera.
            var rule = new CustomNotification { Title = RuleTitle, TimeSpanInSeconds = 60 };
            rule.NotificationConditions.Add(new CustomNotificationCondition(Recorder, Recorder.Cameras[0], new List<NotificationType> { NotificationType.GtSensorAlarm }));
            local.SettingsCustomNotificationSave(new SettingsCustomNotification { CustomNotifications = { rule } });
            ServiceSettings service = local.Settings.Server.Service;
            local.Settings.Server.Business.SmtpAddress = "127.0.0.1";
            local.Settings.Server.Business.SmtpPort = Smtp.Port;
            service.NotificationWriter_HikTcpListenerPort = NotificationPort;
            // Diagnostic polling starts at the time of day 20 seconds from now: at 10:00:00 that
            // is 10:00:20, and at 23:59:50 it wraps to 00:00:10.
            service.DiagnosticPolling_PollingStartTimeOfDay = DateTime.Now.AddSeconds(20).TimeOfDay;
            service.Diagnostic_PrimaryEmail = DiagnosticsMail;
            service.Diagnostic_EmailOnRecordStatus = true;
            service.NotificationProcessor_PrimaryEmail = NotificationsMail;
            service.NotificationProcessor_EmailOnAlarm = true;
            service.NotificationProcessor_EmailOnDeviceOnOffLine = true;
            service.NotificationProcessor_EmailOnTrulogix = true;
            // Stores the mail, listener, diagnostics and notification settings set above in one
            // save.
            local.Settings.SettingsServerSave();

            StartService();
        }

        /// Starts the service and waits for its web service to answer.
        public void StartService()
        {
            // The service starts in this process with no arguments. The wait then lasts until the
            // server answers on the machine's web server name and the fixture's Port.
            Service.DoStart(new string[0]);
            WaitUntil(() => new CoordinatorDataStore().IsTruNavServerPresent(SettingsMachine.Load().WebServerName, Port));
        }

        /// <summary>
        /// Calls done up to 100 times with 300 ms pauses, about 30 seconds in all. It returns
        /// quietly when done never holds, so callers don't learn which case happened.
        /// </summary>
        private static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(300);
            }
        }

        /// A client in Remote mode, logged in as the given user.
        public CoordinatorDataStore Login(string userName, string password)
        {
            // Unlike the fixture's own store, this one goes through the web service, with the
            // timeout and address taken from the machine settings the install wrote.
            var client = new CoordinatorDataStore();
            client.DataAdapter.DatabaseType = DatabaseType.Remote;
            client.DataAdapter.ServerTimeout = client.Settings.Machine.TimeoutInSeconds;
            client.DataAdapter.WebServiceUri = client.Settings.Machine.WebServiceUri;
            // Authentication comes first; the user list is refreshed after it, and then the
            // current user is looked up by name.
            client.UserAuthenticate(userName, password);
            client.RefreshUsers();
            client.CurrentUser = client.UserGet(userName);
            return client;
        }

        /// Waits for a query on the service's database to count at least one row.
        public bool WaitForRow(TimeSpan timeout, string sql, params object[] values)
        {
            // A do-while, so the query runs at least once even with a zero timeout, then again
            // every 500 ms until the end time passes.
            DateTime end = DateTime.Now + timeout;
            do
            {
                // A new connection is opened for each try, to the database named by the machine
                // settings.
                using (var connection = new SQLiteConnection("Data Source=" + SettingsMachine.Load().DatabaseConnectionString))
                using (var command = new SQLiteCommand(sql, connection))
                {
                    connection.Open();
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Values bind by position to @p0, @p1 and so on: for "WHERE Id = @p0" the
                        // first value fills @p0.
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    }
                    // The first column of the first row is read as a number; a count above zero
                    // ends the wait with true.
                    if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                    {
                        return true;
                    }
                }
                Thread.Sleep(500);
            }
            while (DateTime.Now < end);
            return false;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free loopback port. The listener is stopped right
            // away and only the number is kept.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Dispose also runs from the constructor's catch, where the service may not have
            // started; DoStop is called only while Builder.CoordinatorServer is set.
            if (Builder.CoordinatorServer != null)
            {
                Service.DoStop();
            }
            _recorderProcess.Kill();
            Smtp.Dispose();
        }
    }
}
