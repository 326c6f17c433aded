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
    /// <summary>
    /// This machine set up by the installer in client/server mode with SQLite, a simulated recorder
    /// on 127.0.0.2 known to the database, mail going to a sink, and TruNavService started on a
    /// free port.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const string DiagnosticsMail = "diagnostics@localhost";
        public const string NotificationsMail = "notifications@localhost";
        public const string RuleTitle = "AlarmRule";
        public readonly SmtpSink Smtp = new SmtpSink();
        public readonly int Port = FreePort();
        public readonly int NotificationPort = FreePort();
        public readonly Device Recorder;
        public readonly TruNavService Service = new TruNavService();
        private Process _recorderProcess;

        public ServiceFixture()
        {
            // The tests' clients share this process: the limit of two connections to one server that each client
            // machine has would here hold them all together.
            ServicePointManager.DefaultConnectionLimit = 16;
            // A fresh machine: what earlier runs left is uninstalled with its data first.
            new UserProperties { DeleteAllDataOnUninstall = true }.Save();
            CustomActions.Uninstall(new Session());
            new UserProperties { WebServicePort = Port, UseInternalDatabase = true }.Save();
            if (CustomActions.Install(new Session()) != ActionResult.Success)
            {
                throw new Exception("install failed");
            }

            Recorder = new Device { Title = "Sim recorder", Type = DeviceType.HikNvr, Model = "HikNvr", Address = "127.0.0.2", Port = FreePort(), UserName = "admin", Password = "1234" };
            RecorderStart();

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

        /// <summary>
        /// Starts the simulated recorder's process and waits for it to answer.
        /// </summary>
        public void RecorderStart()
        {
            _recorderProcess = Process.Start(new ProcessStartInfo("mono", string.Format(
                "\"{0}\" --address {1} --port {2} --model HikNvr --channels 4 --user admin --password 1234",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SimRecorder.exe"), Recorder.Address, Recorder.Port)) { UseShellExecute = false });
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

        /// <summary>
        /// Ends the simulated recorder's process, as when the device goes down.
        /// </summary>
        public void RecorderStop()
        {
            _recorderProcess.Kill();
            _recorderProcess.WaitForExit();
        }

        private void Start()
        {
            using (var hal = new HalFacade())
            {
                hal.ConnectSync(Recorder);
                hal.DisconnectSync(Recorder);
            }
            // What an administrator sets up in the client before the service starts: the recorder
            // with its cameras, a rule on its first camera's alarms, mail, and a diagnostics poll a
            // few seconds from now.
            var local = new CoordinatorDataStore();
            local.DataAdapter.DatabaseType = DatabaseType.SqLite;
            local.DataAdapter.ConnectionString = local.Settings.Machine.DatabaseConnectionString;
            local.RefreshUsers();
            local.CurrentUser = local.GetUserById(2);
            local.DeviceAdd(Recorder);
            var rule = new CustomNotification { Title = RuleTitle, TimeSpanInSeconds = 60 };
            rule.NotificationConditions.Add(new CustomNotificationCondition(Recorder, Recorder.Cameras[0], new List<NotificationType> { NotificationType.GtSensorAlarm }));
            local.SettingsCustomNotificationSave(new SettingsCustomNotification { CustomNotifications = { rule } });
            ServiceSettings service = local.Settings.Server.Service;
            local.Settings.Server.Business.SmtpAddress = "127.0.0.1";
            local.Settings.Server.Business.SmtpPort = Smtp.Port;
            service.NotificationWriter_HikTcpListenerPort = NotificationPort;
            service.DiagnosticPolling_PollingStartTimeOfDay = DateTime.Now.AddSeconds(20).TimeOfDay;
            service.Diagnostic_PrimaryEmail = DiagnosticsMail;
            service.Diagnostic_EmailOnRecordStatus = true;
            service.NotificationProcessor_PrimaryEmail = NotificationsMail;
            service.NotificationProcessor_EmailOnAlarm = true;
            service.NotificationProcessor_EmailOnDeviceOnOffLine = true;
            service.NotificationProcessor_EmailOnTrulogix = true;
            local.Settings.SettingsServerSave();

            StartService();
        }

        /// <summary>
        /// Starts the service and waits for its web service to answer.
        /// </summary>
        public void StartService()
        {
            Service.DoStart(new string[0]);
            WaitUntil(() => new CoordinatorDataStore().IsTruNavServerPresent(SettingsMachine.Load().WebServerName, Port));
        }

        private static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// A client in Remote mode, logged in as the given user.
        /// </summary>
        public CoordinatorDataStore Login(string userName, string password)
        {
            var client = new CoordinatorDataStore();
            client.DataAdapter.DatabaseType = DatabaseType.Remote;
            client.DataAdapter.ServerTimeout = client.Settings.Machine.TimeoutInSeconds;
            client.DataAdapter.WebServiceUri = client.Settings.Machine.WebServiceUri;
            client.UserAuthenticate(userName, password);
            client.RefreshUsers();
            client.CurrentUser = client.UserGet(userName);
            return client;
        }

        /// <summary>
        /// Waits for a query on the service's database to count at least one row.
        /// </summary>
        public bool WaitForRow(TimeSpan timeout, string sql, params object[] values)
        {
            DateTime end = DateTime.Now + timeout;
            do
            {
                using (var connection = new SQLiteConnection("Data Source=" + SettingsMachine.Load().DatabaseConnectionString))
                using (var command = new SQLiteCommand(sql, connection))
                {
                    connection.Open();
                    for (int i = 0; i < values.Length; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    }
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
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (Builder.CoordinatorServer != null)
            {
                Service.DoStop();
            }
            _recorderProcess.Kill();
            Smtp.Dispose();
        }
    }
}
