/*
 * Runs the TVN40 recorder simulator as a mono child process on a loopback port chosen by binding
 * port 0, and kills it on Dispose. As a class fixture it lives for all tests of one class.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace VwSettings.Tests
{
    /// <summary>The TVN40 recorder stand-in, started on 127.0.0.1 at a free port with its Configuration.xml.</summary>
    public sealed class Recorder : IDisposable
    {
        readonly Process _process;

        public Recorder()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tvn40Recorder.exe");
            // The executable path is quoted so that a base directory containing spaces stays a
            // single argument.
            _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 127.0.0.1 " + Port) { UseShellExecute = false, RedirectStandardOutput = true });
            _process.StandardOutput.ReadLine(); // printed once it listens
        }

        public int Port { get; }

        public void Dispose()
        {
            _process.Kill();
        }
    }
}
