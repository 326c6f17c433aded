/*
 * Integration tests that run TruNavService's jobs against a shared ServiceFixture: web service
 * login and state, remote client edits, change notification between clients, the diagnostics poll,
 * the ping, pushed alarms and the built-in web server. Each asynchronous check waits at most Wait,
 * through the fixture's row and mail waits, which the asserts expect to return true or a non-null
 * mail. RaiseAlarm drives the fixture's simulated recorder over TCP. NewDevice builds the devices
 * the tests add, and WebServerUrl builds the addresses of the web server's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Server.Tests
{
    /// TruNavService's jobs, run through its two hosts on this machine.
    public partial class ServiceTests : IClassFixture<ServiceFixture>
    {
        /// <summary>
        /// Upper bound for each wait on the service's background work, such as polls, pings and
        /// mails.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(90);
        /// <summary>
        /// IClassFixture makes xUnit build one ServiceFixture and hand the same instance to every
        /// test of the class.
        /// </summary>
        private readonly ServiceFixture _fixture;

        public ServiceTests(ServiceFixture fixture)
        {
            _fixture = fixture;
        }

        private string WebServerUrl(string file)
        {
            return string.Format("http://{0}:{1}/Web Server/{2}", SettingsMachine.Load().WebServerName, _fixture.Port, file);
        }

        private static Device NewDevice(string title, string address)
        {
            // Every field is fixed except title and address, so callers tell devices apart by
            // those two. A caller may change Type afterwards.
            return new Device { Title = title, Type = DeviceType.HikNvr, Model = "HikNvr", Address = address, Port = 8000, UserName = "admin", Password = "1234", FirmwareVersion = "V1.0.0", SerialNumber = "", MacAddress = "" };
        }

        /// Makes the simulated recorder raise an alarm of the given type on the camera.
        private void RaiseAlarm(string type, Camera camera)
        {
            using (var recorder = new TcpClient(_fixture.Recorder.Address, _fixture.Recorder.Port))
            {
                // NewLine is "\n", so the command line ends with a bare line feed whatever the
                // platform.
                var writer = new StreamWriter(recorder.GetStream()) { NewLine = "\n" };
                // The line carries the recorder's credentials, EVENT, the alarm type and the
                // camera number, with the type given twice.
                writer.WriteLine("admin 1234 EVENT {0} {1} {0}", type, camera.Number);
                writer.Flush();
                // Reading one reply line waits for the recorder to acknowledge before the
                // connection is closed.
                new StreamReader(recorder.GetStream()).ReadLine();
            }
        }

        [Fact] // S1
        public void ServiceHostsTheWebServiceAndTheWebServer()
        {
            var webService = new ClientWebService(SettingsMachine.Load().WebServiceUri);
            Assert.True(webService.AuthenticateClientVersion("admin", typeof(DataAdapter).Assembly.GetName().Version.ToString()));
            Assert.False(webService.AuthenticateClientVersion("admin", "1.2.3.4"));
        }

        [Fact] // S1
        public void WebServiceAnswersTheServerStateOfTheKeyAskedFor()
        {
            var webService = new FenvoBex.TruNav.Common.TruNavServer.TruNavWebServiceClient(new BasicHttpBinding(), new EndpointAddress(SettingsMachine.Load().WebServiceUri));
            // A token with no fields set.
            var token = new FenvoBex.TruNav.Common.TruNavServer.WebServiceAccessToken();
            // The state answered for that key must hold the rule title the fixture configured.
            Assert.Contains(ServiceFixture.RuleTitle, webService.GetServerState(token, "CustomNotificationSettings").OuterXml);
        }

        [Fact] // S2
        public void RemoteClientLogsInAndKeepsFoldersAndDevices()
        {
            var refused = Assert.Throws<AuthenticationException>(() => _fixture.Login("admin", "wrong"));
            // A wrong password throws, and the exception's Result is not LoginSuccess.
            Assert.NotEqual(AuthenticationResult.LoginSuccess, refused.Result);

            var client = _fixture.Login("admin", "admin");
            var folder = new DeviceFolder { Title = "Remote folder" };
            client.DeviceFolderAdd(folder);
            Device device = NewDevice("Remote device", "127.0.0.3");
            device.ParentFolderId = folder.Id;
            client.DeviceAdd(device);

            // A second, separate login reads the data back, so it comes from the server and not
            // from the first client's memory.
            var reader = _fixture.Login("admin", "admin");
            reader.DevicesAndCamerasPopulate();
            Assert.Contains(reader.DeviceFolders, f => f.Id == folder.Id && f.Title == "Remote folder");
            Assert.Contains(reader.Devices, d => d.Id == device.Id && d.ParentFolderId == folder.Id && d.Address == "127.0.0.3" && d.Password == "1234");
        }

        [Fact]
        public void AuditHistoryIsReadAgainOnEverySettingsOpening()
        {
            var client = _fixture.Login("admin", "admin");
            client.AuditHistoryAdd(AuditEvents.Logon, "Server.Tests", "admin logged in.");
            client.GetAuditHistoryList(new[] { true }, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            // Asked for a second time, the list must still hold the row just added.
            client.GetAuditHistoryList(new[] { true }, DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));

            Assert.Contains(client.DataStore.AuditHistory, row => row.Device == "Server.Tests");
        }

        [Fact] // S2, S3
        public void ThreeClientsSeeEachOthersChanges_AndAFourthLogsInAtOnce()
        {
            var watchers = new List<CoordinatorDataStore>();
            // One count per watcher. The seen set stops a watcher from signalling twice, since a
            // fourth Signal on a count of three would throw.
            var changed = new CountdownEvent(3);
            var seen = new HashSet<CoordinatorDataStore>();
            for (int i = 0; i < 3; i++)
            {
                var watcher = _fixture.Login("admin", "admin");
                watcher.DevicesAndCamerasPopulate();
                // Each watcher counts once, when its change event (raised after its refresh) finds the device in its list.
                watcher.LastActivityChangedDevice += () => { lock (seen) { if (watcher.Devices.Exists(d => d.Title == "Synced device") && seen.Add(watcher)) changed.Signal(); } };
                watcher.LastActivityPollingStart();
                watchers.Add(watcher);
            }
            try
            {
                // Gives each watcher's poll time to reach the service and be held there.
                Thread.Sleep(2000);
                // Each client's change poll is held by the service meanwhile.
                var started = DateTime.Now;
                var fourth = _fixture.Login("admin", "admin");
                // The login must finish within ten seconds while three polls are held, so held
                // polls do not block other calls.
                Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(10), (DateTime.Now - started).ToString());
                fourth.DeviceAdd(NewDevice("Synced device", "127.0.0.4"));

                Assert.True(changed.Wait(Wait));
            }
            finally
            {
                // No user: each poll loop ends after its call (LastActivityPollingStop aborts the threads).
                watchers.ForEach(watcher => watcher.CurrentUser = null);
            }
        }

        [Fact] // S4
        public void DiagnosticsPollStoresARowAndMailsIt()
        {
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Diagnostic where DeviceId = @p0", _fixture.Recorder.Id));
            Assert.NotNull(_fixture.Smtp.WaitFor(Wait, "<" + ServiceFixture.DiagnosticsMail + ">"));
        }

        [Fact] // S4
        public void DiagnosticsPollGoesOnPastABlockOfDevicesWithNoDriver()
        {
            // Devices of a type with no driver here, so many that one block of twenty holds nothing else whatever came
            // before them, then a recorder after them.
            var client = _fixture.Login("admin", "admin");
            // Any 39 devices in a row contain one whole block of twenty. For example, starting at
            // position 19 of a block, they fill positions 19 to 57, which covers 20 to 39.
            for (int i = 0; i < 39; i++)
            {
                Device other = NewDevice("No driver " + i, "127.0.0.5");
                other.Type = DeviceType.DynNvr;
                client.DeviceAdd(other);
            }
            Device last = NewDevice("After the block", "127.0.0.6");
            client.DeviceAdd(last);
            // The poll start time is set twenty seconds from now, and it is saved to the server
            // settings.
            client.Settings.Server.Service.DiagnosticPolling_PollingStartTimeOfDay = DateTime.Now.AddSeconds(20).TimeOfDay;
            client.Settings.SettingsServerSave();
            // Restarted, the service polls at the new time.
            _fixture.Service.DoStop();
            _fixture.StartService();

            // A diagnostic row for the device after the block shows the poll went past it.
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Diagnostic where DeviceId = @p0", last.Id));
        }

        [Fact] // S5
        public void PingFindsTheRecorderOnlineAndMailsIt()
        {
            // The recorder was stored offline; the 30 s ping finds it answering with its credentials.
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 1 and IsVerified = 1", _fixture.Recorder.Id));
            // A DeviceOnline mail goes to the notifications address, and a DeviceOnline history
            // row is stored.
            Assert.NotNull(_fixture.Smtp.WaitFor(Wait, "<" + ServiceFixture.NotificationsMail + ">", "DeviceOnline"));
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from NotificationHistory where DeviceId = @p0 and NotificationTypeCode = 'DeviceOnline'", _fixture.Recorder.Id));
        }

        [Fact] // S6
        public void PushedAlarmIsStoredMailedAndFiresTheCustomRule()
        {
            // The alarm input of the simulated recorder fires on the camera the rule watches.
            RaiseAlarm("GtSensorAlarm", _fixture.Recorder.Cameras[0]);

            // Both the alarm's own row and mail and the rule's TrulogixNotification row and mail
            // are expected. The rule's entries carry the rule title.
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from NotificationHistory where DeviceId = @p0 and NotificationTypeCode = 'GtSensorAlarm'", _fixture.Recorder.Id));
            Assert.NotNull(_fixture.Smtp.WaitFor(Wait, "<" + ServiceFixture.NotificationsMail + ">", "GtSensorAlarm"));
            Assert.NotNull(_fixture.Smtp.WaitFor(Wait, "<" + ServiceFixture.NotificationsMail + ">", "TrulogixNotification", ServiceFixture.RuleTitle));
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from NotificationHistory where NotificationTypeCode = 'TrulogixNotification' and Message = @p0", ServiceFixture.RuleTitle));
        }

        [Fact] // S7
        public void WebServerServesItsPagesAndAnswers404ForAMissingFile()
        {
            using (var web = new WebClient())
            {
                // Asking for ClientDownload.aspx returns the contents of ClientDownload.htm in the
                // Web Server folder.
                Assert.Equal(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Web Server", "ClientDownload.htm")),
                    web.DownloadString(WebServerUrl("ClientDownload.aspx")));
                var missing = Assert.Throws<WebException>(() => web.DownloadData(WebServerUrl("ClientOnlySetup.exe")));
                // A file that is not there is answered with 404 Not Found.
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)missing.Response).StatusCode);
            }
        }

        [Fact] // S7
        public void WebServerAnswers404ForAFileOutsideItsFolder()
        {
            string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TruNavService.exe.config");
            using (var web = new WebClient())
            {
                // The service's own settings file asked for by its rooted path, backslashes escaped as a URL carries them.
                var outside = Assert.Throws<WebException>(() => web.DownloadData(WebServerUrl("%5C%5C" + config.TrimStart('/').Replace("/", "%5C"))));
                Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)outside.Response).StatusCode);
            }
        }

        [Fact] // S7
        public void WebServerSendsTheThemeOnlyWhenItIsNewerThanTheClientsCopy()
        {
            string theme = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Theme", "theme.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(theme));
            File.WriteAllText(theme, "<Theme />");
            try
            {
                // With a client copy from one hour before, the theme is newer and is sent with 200
                // OK. With a copy one hour ahead, the answer is 204 No Content.
                foreach (var sent in new[] { DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1) })
                {
                    var request = (HttpWebRequest)WebRequest.Create(WebServerUrl("theme.xml"));
                    request.IfModifiedSince = sent;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    {
                        Assert.Equal(sent < DateTime.Now ? HttpStatusCode.OK : HttpStatusCode.NoContent, response.StatusCode);
                    }
                }
            }
            finally
            {
                // A client built in this folder would take the theme, which holds no colours.
                File.Delete(theme);
            }
        }
    }
}
