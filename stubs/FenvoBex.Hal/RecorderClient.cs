// Part of the FenvoBex.Hal stand-in: one request to a simulated recorder (stubs/SimRecorder) over
// TCP. A request is one line "<user> <password> <COMMAND> [args]" (each token URL-escaped), followed
// by the payload when the last argument is its length (each token is "=" and the escaped text, so an
// empty one stays a token); the answer is "OK <length>" and that many
// bytes, or "ERR <code> <message>".
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace FenvoBex.Hal
{
    internal static class RecorderClient
    {
        private const int ConnectTimeoutMs = 3000;
        private const int ReadTimeoutMs = 15000;

        public static byte[] Request(Device device, string command, params object[] args)
        {
            return Request(device, null, command, args);
        }

        public static string RequestText(Device device, string command, params object[] args)
        {
            return Encoding.UTF8.GetString(Request(device, null, command, args));
        }

        /// <summary>
        /// Sends the request, with the payload's length appended to the arguments when there is
        /// one, and returns the answer's payload.
        /// </summary>
        public static byte[] Request(Device device, byte[] payload, string command, params object[] args)
        {
            StringBuilder line = new StringBuilder();
            line.Append(Escape(device.UserName)).Append(' ').Append(Escape(device.Password)).Append(' ').Append(command);
            foreach (object arg in args)
            {
                line.Append(' ').Append(Escape(Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture)));
            }
            if (payload != null)
            {
                line.Append(' ').Append(payload.Length);
            }
            line.Append('\n');

            using (TcpClient client = Connect(device))
            using (NetworkStream stream = client.GetStream())
            {
                stream.ReadTimeout = ReadTimeoutMs;
                byte[] head = Encoding.UTF8.GetBytes(line.ToString());
                stream.Write(head, 0, head.Length);
                if (payload != null)
                {
                    stream.Write(payload, 0, payload.Length);
                }

                string status = ReadLine(stream);
                if (status == null)
                {
                    throw new CouldntConnectRecorderException(string.Format("The device at {0}:{1} closed the connection.", device.Address, device.Port));
                }
                if (status.StartsWith("ERR "))
                {
                    string[] error = status.Split(new char[] { ' ' }, 3);
                    string message = error.Length > 2 ? error[2] : status;
                    if (error[1] == "AUTH")
                    {
                        throw new UnauthorizedAccessException(message);
                    }
                    throw new HalException(message);
                }
                int length = int.Parse(status.Substring(3));
                byte[] answer = new byte[length];
                int read = 0;
                while (read < length)
                {
                    int n = stream.Read(answer, read, length - read);
                    if (n <= 0)
                    {
                        throw new HalException("The device's answer was cut short.");
                    }
                    read += n;
                }
                return answer;
            }
        }

        /// <summary>
        /// True when something listens at the device's address and port.
        /// </summary>
        public static bool IsReachable(Device device)
        {
            try
            {
                using (Connect(device))
                {
                    return true;
                }
            }
            catch (CouldntConnectRecorderException)
            {
                return false;
            }
        }

        private static TcpClient Connect(Device device)
        {
            TcpClient client = new TcpClient();
            try
            {
                // A non-blocking connect waited for with Poll: Mono completes an asynchronous one on a thread of
                // the pool, whose threads the video pumps' frame requests may all hold.
                client.Client.Blocking = false;
                try
                {
                    client.Client.Connect(new IPEndPoint(Dns.GetHostAddresses(device.Address)[0], device.Port));
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.WouldBlock || ex.SocketErrorCode == SocketError.InProgress)
                {
                }
                if (!client.Client.Poll(ConnectTimeoutMs * 1000, SelectMode.SelectWrite) || !client.Client.Connected)
                {
                    throw new SocketException((int)SocketError.TimedOut);
                }
                client.Client.Blocking = true;
                return client;
            }
            catch (Exception ex)
            {
                client.Close();
                if (ex is SocketException || ex is ArgumentException || ex is IOException)
                {
                    throw new CouldntConnectRecorderException(string.Format("Unable to connect to the device at {0}:{1}.", device.Address, device.Port));
                }
                throw;
            }
        }

        private static string Escape(string text)
        {
            return "=" + Uri.EscapeDataString(text ?? string.Empty);
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                line.Append((char)b);
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }
    }
}
