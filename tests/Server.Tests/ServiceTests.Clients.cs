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
    }
}
