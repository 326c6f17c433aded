using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server.Tests
{
    /// <summary>
    /// A mail server on 127.0.0.1 that accepts every message and keeps its envelope and text.
    /// </summary>
    public class SmtpSink : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> _messages = new List<string>();

        public SmtpSink()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Waits for a message whose envelope or text holds every one of the given parts.
        /// </summary>
        public string WaitFor(TimeSpan timeout, params string[] parts)
        {
            DateTime end = DateTime.Now + timeout;
            lock (_messages)
            {
                while (true)
                {
                    foreach (string message in _messages)
                    {
                        if (Array.TrueForAll(parts, message.Contains))
                        {
                            return message;
                        }
                    }
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                    {
                        return null;
                    }
                    Monitor.Wait(_messages, left);
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // stopped
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                var message = new StringBuilder();
                bool inData = false;
                writer.WriteLine("220 sink");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (inData && line != ".")
                    {
                        message.AppendLine(line);
                        continue;
                    }
                    string verb = line.Length < 4 ? line : line.Substring(0, 4).ToUpperInvariant();
                    if (inData)
                    {
                        inData = false;
                        lock (_messages)
                        {
                            _messages.Add(message.ToString());
                            Monitor.PulseAll(_messages);
                        }
                        message.Clear();
                        writer.WriteLine("250 ok");
                    }
                    else if (verb == "DATA")
                    {
                        inData = true;
                        writer.WriteLine("354 go on");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        message.AppendLine(line);
                        writer.WriteLine("250 ok");
                    }
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
