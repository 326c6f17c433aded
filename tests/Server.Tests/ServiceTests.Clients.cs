/*
 * Tests how the client and the service behave when the server is stopped, gone or unreachable, and
 * whether an alarm reaches a client logged in through its full UI. The tests share the class's
 * single fixture and its service, which runs one test at a time. The tests that stop the service
 * must start it again before they end, because later tests depend on it. Most tests send a
 * fixture-logged-in CoordinatorDataStore to a loopback port where nothing answers properly, then
 * check what the client reports and what it keeps.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using FenvoBex.TruNav.Common;
using Xunit;
using Client = FenvoBex.TruNav.Client.Builder;

namespace Server.Tests
{
    public partial class ServiceTests
    {
        [Fact] // S3
        public void ClientWaitsBetweenPollsWhileTheServerIsDown()
        {
            // A server that has gone: its port takes each connection and drops it.
            var down = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 makes the system pick a free port, which is then read back from
            // LocalEndpoint.
            down.Start();
            int calls = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Each poll that connects is closed at once, so the client sees a failed
                        // call rather than a held one. down.Stop() in the finally makes
                        // AcceptTcpClient throw SocketException, which ends this background
                        // thread.
                        down.AcceptTcpClient().Close();
                        // Interlocked, because the test thread reads calls while this thread
                        // writes it.
                        Interlocked.Increment(ref calls);
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();

            var client = _fixture.Login("admin", "admin");
            client.DataAdapter.WebServiceUri = string.Format("http://127.0.0.1:{0}/TruNavWebService", ((IPEndPoint)down.LocalEndpoint).Port);
            client.LastActivityPollingStart();
            try
            {
                Thread.Sleep(5000);
                // At least one call shows polling started, and at most nine in five seconds shows
                // the client pauses after each failed call. A client retrying with no pause would
                // far exceed nine.
                Assert.InRange(calls, 1, 9);
            }
            finally
            {
                // Polling stops before the listener does, so no new poll races the closing port.
                client.LastActivityPollingStop();
                down.Stop();
            }
        }

        /// The client's server goes: nothing listens on its port any more.
        private static void LoseTheServer(CoordinatorDataStore client)
        {
            var gone = new TcpListener(IPAddress.Loopback, 0);
            // Starting and at once stopping the listener leaves a loopback port that nothing
            // listens on, so calls to it fail to connect.
            gone.Start();
            client.DataAdapter.WebServiceUri = string.Format("http://127.0.0.1:{0}/TruNavWebService", ((IPEndPoint)gone.LocalEndpoint).Port);
            gone.Stop();
        }

        [Fact] // S2
        public void RemoteAdd_ATitleTakenIsADuplicate_AndALostServerIsNot()
        {
            var client = _fixture.Login("admin", "admin");
            client.DeviceFolderAdd(new DeviceFolder { Title = "Taken folder" });
            // The server rejects a second folder with a title already taken, and the client raises
            // this as DuplicateTitleException.
            Assert.Throws<DuplicateTitleException>(() => client.DeviceFolderAdd(new DeviceFolder { Title = "Taken folder" }));

            LoseTheServer(client);
            Exception folderError = Record.Exception(() => client.DeviceFolderAdd(new DeviceFolder { Title = "Unsent folder" }));
            Exception deviceError = Record.Exception(() => client.DeviceAdd(NewDevice("Unsent device", "127.0.0.5")));
            // A call that cannot reach the server must still fail, but never as a duplicate title.
            // The exception text becomes the failure message.
            Assert.False(folderError == null || folderError is DuplicateTitleException, folderError?.ToString());
            Assert.False(deviceError == null || deviceError is DuplicateTitleException, deviceError?.ToString());
        }

        [Fact] // S2
        public void RemoteWebSiteDelete_WithTheServerLost_FailsAndKeepsTheSite()
        {
            var client = _fixture.Login("admin", "admin");
            var site = new Website { Title = "Kept site", Url = "http://kept.local/" };
            client.WebSiteAdd(site);
            LoseTheServer(client);

            // The delete must throw, and the site must stay in the client's own WebSites list
            // rather than being dropped locally.
            Assert.ThrowsAny<Exception>(() => client.WebSiteDelete(site));
            Assert.Contains(site, client.WebSites);
        }

        [Fact] // S1
        public void StopReleasesTheChangePollsItHolds()
        {
            // A client's change poll, as the web service runs it on one of its threads.
            var poll = new Thread(() => FenvoBex.TruNav.Server.Builder.CoordinatorDataStore.DataAdapter.LastActivityGetChanges(2, Guid.NewGuid(), "TruVisionNavigator"));
            poll.Start();
            // The pause gives the poll time to enter the service and be held there before the
            // stop.
            Thread.Sleep(1000);

            _fixture.Service.DoStop();
            try
            {
                // Join returning within five seconds means DoStop let the held poll return.
                Assert.True(poll.Join(5000));
            }
            finally
            {
                // Restarting in finally keeps the service up for later tests even when the assert
                // fails.
                _fixture.StartService();
            }
        }

        [Fact] // S1, S5
        public void DeviceGoesOfflineAndBackAndItsAlarmsReachARestartedService()
        {
            // Diagnostics polled and the recorder found online first (S4, S5).
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Diagnostic where DeviceId = @p0", _fixture.Recorder.Id));
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 1", _fixture.Recorder.Id));

            _fixture.RecorderStop();
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 0 and IsVerified = 0", _fixture.Recorder.Id));
            Assert.NotNull(_fixture.Smtp.WaitFor(Wait, "<" + ServiceFixture.NotificationsMail + ">", "DeviceOffline"));

            // Stopped, the service leaves the notification port free; started again right away.
            _fixture.Service.DoStop();
            var port = new TcpListener(IPAddress.Loopback, _fixture.NotificationPort);
            // Start throws if the stopped service still holds the notification port, which fails
            // the test before the restart.
            port.Start();
            port.Stop();
            _fixture.Service.DoStart(new string[0]);

            _fixture.RecorderStart();
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 1", _fixture.Recorder.Id));
            RaiseAlarm("GtVideoLoss", _fixture.Recorder.Cameras[1]);
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from NotificationHistory where DeviceId = @p0 and NotificationTypeCode = 'GtVideoLoss'", _fixture.Recorder.Id));
        }

        [Fact] // S2, S6
        public void AlarmReachesTheNotifierOfAClientLoggedInAfterItsRecorderWasAdded()
        {
            // The recorder found online, and no device changed after the login (as after a restart of the service).
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 1", _fixture.Recorder.Id));
            Client.Build();
            // Answering the login form when it shows lets Login() finish without anyone typing.
            Client.FormLogin.Shown += (s, e) => Client.CoordinatorLogin.FormLogin_LoginClicked("admin", "admin");
            Assert.True(Client.CoordinatorLogin.Login());
            Client.CoordinatorMain.FormMain_Load(null, EventArgs.Empty);
            try
            {
                Thread.Sleep(2000);
                RaiseAlarm("MotionDetected", _fixture.Recorder.Cameras[2]);
                ListView notifier = Client.Notifier.Controls.OfType<ListView>().Single();
                // Up to 300 rounds of 100 ms, about 30 seconds, pumping UI messages so the
                // notifier can add the alarm's row.
                for (int i = 0; i < 300 && notifier.Items.Count == 0; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.NotEqual(0, notifier.Items.Count);
            }
            finally
            {
                // No user: the client's poll loop ends after its call, which the service returns at once when woken,
                // so no poll is left held when the service stops.
                Client.CoordinatorDataStore.CurrentUser = null;
                // Wakes every held poll so the client's loop returns and sees no user.
                DataAdapter.LastActivityNotifyClientsImmediately();
                Thread.Sleep(1000);
            }
        }
    }
}
