using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Server.Tests
{
    public partial class ServiceTests
    {
        [Fact] // S2, S3
        public void ClientLogsInAtOnceWhileOthersWaitForChanges()
        {
            // Clients logged in wait on the service for changes, each with a call held open.
            // (Each client is a process of its own, with its own connections.)
            ServicePointManager.DefaultConnectionLimit = 100;
            ServicePointManager.FindServicePoint(new Uri(SettingsMachine.Load().WebServiceUri)).ConnectionLimit = 100;
            var watchers = new List<CoordinatorDataStore>();
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    var watcher = _fixture.Login("admin", "admin");
                    watcher.LastActivityPollingStart();
                    watchers.Add(watcher);
                }
                Thread.Sleep(2000);

                var watch = Stopwatch.StartNew();
                _fixture.Login("admin", "admin");
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), watch.Elapsed.ToString());
            }
            finally
            {
                watchers.ForEach(w => w.LastActivityPollingStop());
            }
        }

        [Fact] // S3
        public void ClientWaitsBetweenPollsWhileTheServerIsDown()
        {
            // A server that has gone: its port takes each connection and drops it.
            var down = new TcpListener(IPAddress.Loopback, 0);
            down.Start();
            int calls = 0;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        down.AcceptTcpClient().Close();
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
                Assert.True(calls < 10, calls.ToString());
            }
            finally
            {
                client.LastActivityPollingStop();
                down.Stop();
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
            port.Start();
            port.Stop();
            _fixture.Service.DoStart(new string[0]);

            _fixture.RecorderStart();
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from Device where DeviceId = @p0 and _Active = 1", _fixture.Recorder.Id));
            RaiseAlarm("GtVideoLoss", _fixture.Recorder.Cameras[1]);
            Assert.True(_fixture.WaitForRow(Wait, "select count(*) from NotificationHistory where DeviceId = @p0 and NotificationTypeCode = 'GtVideoLoss'", _fixture.Recorder.Id));
        }
    }
}
