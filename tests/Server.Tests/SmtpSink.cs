/*
 * Runs a minimal SMTP server for tests. A background thread accepts connections on a system-chosen
 * loopback port, and each connection is served on its own background thread. Every line a client
 * sends before DATA is kept together with the message body, so the envelope can be searched along
 * with the text. Each finished message is added to a shared list under that list's lock, with a
 * pulse that wakes WaitFor. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server.Tests
{
    /// A mail server on 127.0.0.1 that accepts every message and keeps its envelope and text.
    public class SmtpSink : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Guarded by locking the list itself: Serve adds and pulses, WaitFor searches and waits.
        /// </summary>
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

        /// Waits for a message whose envelope or text holds every one of the given parts.
        public string WaitFor(TimeSpan timeout, params string[] parts)
        {
            DateTime end = DateTime.Now + timeout;
            lock (_messages)
            {
                string found;
                // A message matches when it contains every part; with no parts the first message
                // matches. Monitor.Wait gives up the lock for at most 500 ms or until a pulse,
                // then the search runs again; null comes back once the timeout has passed.
                while ((found = _messages.Find(m => Array.TrueForAll(parts, m.Contains))) == null && DateTime.Now < end)
                {
                    Monitor.Wait(_messages, 500);
                }
                return found;
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    // Once the listener is stopped, this call throws SocketException, which ends
                    // the loop.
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
                writer.WriteLine("220 sink");
                string line;
                // Reads until the client sends QUIT, in any letter case, or closes the stream.
                // Every command gets 250, DATA included once its body ends.
                while ((line = reader.ReadLine()) != null && line.ToUpperInvariant() != "QUIT")
                {
                    if (line.ToUpperInvariant() == "DATA")
                    {
                        writer.WriteLine("354 go on");
                        // Body lines run up to a lone dot, and the dot itself is not kept.
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            message.AppendLine(line);
                        }
                        lock (_messages)
                        {
                            _messages.Add(message.ToString());
                            Monitor.PulseAll(_messages);
                        }
                        message.Clear();
                    }
                    else
                    {
                        // HELO, MAIL FROM, RCPT TO and any other command go into the message too.
                        message.AppendLine(line);
                    }
                    writer.WriteLine("250 ok");
                }
                // line is null when the client closed without QUIT, and then no 221 is sent.
                if (line != null)
                {
                    writer.WriteLine("221 bye");
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
