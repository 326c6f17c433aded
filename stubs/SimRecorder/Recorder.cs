// Part of the simulated recorder: its state (configuration, channels, recordings, PTZ, alarm outputs,
// firmware, clients to push alarms to) and the requests it answers. A request is one line
// "<user> <password> <COMMAND> [args]" (user, password and arguments are "=" and the URL-escaped
// text), then the payload when the command takes one (its length is the last argument). The answer
// is "OK <length>" and that many bytes, or "ERR <code> <message>". FRAME answers a byte (1: motion
// in the picture) and the JPEG; AUDIO the sound of the milliseconds asked for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace SimRecorder
{
    public class Recorder
    {
        private const int OutputCount = 4;
        private const int OutputHoldSeconds = 5;
        private const string FirmwareHeader = "SIMRECORDER-FIRMWARE ";

        private readonly object _lock = new object();
        private readonly int _analogChannels;
        private readonly DateTime _recordingStart;
        private readonly Dictionary<int, Ptz> _ptz = new Dictionary<int, Ptz>();
        private readonly DateTime[] _outputsOnUntil = new DateTime[OutputCount + 1];
        private readonly HashSet<int> _notifyPorts = new HashSet<int>();
        private readonly List<string> _protected = new List<string>();
        private XmlDocument _configuration;
        private DateTime _bootTime = DateTime.Now;
        private string _firmware = "V1.0.0";
        private DateTime _firmwareDate = new DateTime(2026, 1, 1);
        private MemoryStream _firmwareUpload;
        private int _connections;
        private long _requests;
        private long _bytesSent;

        public Recorder(string address, int port, string model, int channels, string user, string password, int days)
        {
            Address = address;
            Port = port;
            Model = model;
            User = user;
            Password = password;
            _analogChannels = channels;
            _recordingStart = DateTime.Today.AddDays(-days);
            _configuration = DefaultConfiguration();
            byte[] ip = System.Net.IPAddress.Parse(address).GetAddressBytes();
            Mac = string.Format("02:53:49:{0:X2}:{1:X2}:{2:X2}", ip[3], port >> 8, port & 0xFF);
            Serial = string.Format("{0}{4}{1:D2}SIM{2:D3}{3:D5}", SerialPrefix(model), channels, ip[3], port, model.Contains("HD") ? "HD" : "");
            if (File.Exists(NotifyPortsFile))
            {
                _notifyPorts.UnionWith(File.ReadAllLines(NotifyPortsFile).Select(int.Parse));
            }
        }

        /// <summary>
        /// The serial number's prefix that tells the device kind: TVN recorder (NVR), TVR recorder
        /// (DVR), TVC camera, TVE encoder.
        /// </summary>
        private static string SerialPrefix(string model)
        {
            return model.EndsWith("Nvr") ? "TVN" : model.EndsWith("Dvr") ? "TVR" : model.EndsWith("Encoder") ? "TVE" : "TVC";
        }

        public string Address { get; private set; }
        public int Port { get; private set; }
        public string Model { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }
        public string FirmwareVersion { get { return _firmware; } }

        /// <summary>
        /// False while the device waits for activation (--inactive, or after a password reset):
        /// it then answers only ACTIVATE.
        /// </summary>
        public bool Activated { get; set; } = true;

        /// <summary>
        /// The key that RESET takes to clear the password (--reset-key); none: RESET is refused.
        /// </summary>
        public string ResetKey { get; set; }
        public string Mac { get; private set; }
        public string Serial { get; private set; }

        /// <summary>
        /// Answers one request on the connection, then closes it.
        /// </summary>
        public void Serve(TcpClient client)
        {
            Interlocked.Increment(ref _connections);
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 15000;
                    byte[] answer;
                    try
                    {
                        string[] tokens = ReadLine(stream).Split(' ');
                        string[] args = tokens.Skip(3).Select(Unescape).ToArray();
                        if (tokens.Length < 3)
                        {
                            throw new RecorderException("BAD", "Malformed request.");
                        }
                        if (tokens[2] == "ACTIVATE" || tokens[2] == "RESET")
                        {
                            // Taken without the password, which the device doesn't have yet or lost.
                        }
                        else if (!Activated)
                        {
                            throw new RecorderException("INACTIVE", "The device is not activated.");
                        }
                        else if (Unescape(tokens[0]) != User || Unescape(tokens[1]) != Password)
                        {
                            throw new RecorderException("AUTH", "Invalid user name or password.");
                        }
                        Interlocked.Increment(ref _requests);
                        byte[] payload = Takes(tokens[2]) ? ReadPayload(stream, int.Parse(args[args.Length - 1])) : null;
                        byte[] body;
                        lock (_lock)
                        {
                            body = Answer(tokens[2], args, payload);
                        }
                        byte[] head = Encoding.UTF8.GetBytes("OK " + body.Length + "\n");
                        answer = head.Concat(body).ToArray();
                    }
                    catch (RecorderException ex)
                    {
                        answer = Encoding.UTF8.GetBytes("ERR " + ex.Code + " " + ex.Message + "\n");
                    }
                    catch (Exception ex) when (!(ex is IOException))
                    {
                        answer = Encoding.UTF8.GetBytes("ERR BAD " + ex.Message.Replace('\n', ' ') + "\n");
                    }
                    stream.Write(answer, 0, answer.Length);
                    Interlocked.Add(ref _bytesSent, answer.Length);
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                Interlocked.Decrement(ref _connections);
            }
        }

        private static bool Takes(string command)
        {
            return command == "CONFIG-SET" || command == "FIRMWARE";
        }

        private byte[] Answer(string command, string[] args, byte[] payload)
        {
            switch (command)
            {
                case "LOGIN":
                    return new byte[0];
                case "ACTIVATE":
                    if (Activated)
                    {
                        throw new RecorderException("DENY", "The device is already activated.");
                    }
                    if (args[0].Length == 0)
                    {
                        throw new RecorderException("BAD", "An empty password.");
                    }
                    Password = args[0];
                    Activated = true;
                    return new byte[0];
                case "RESET":
                    if (string.IsNullOrEmpty(ResetKey) || args[0] != ResetKey)
                    {
                        throw new RecorderException("DENY", "Wrong reset key.");
                    }
                    Password = string.Empty;
                    Activated = false;
                    return new byte[0];
                case "USERS":
                    return Text(User + "\n");
                case "PASSWORD":
                    if (args[0] != User || args[1].Length == 0)
                    {
                        throw new RecorderException("BAD", "No user " + args[0] + " or an empty password.");
                    }
                    Password = args[1];
                    return new byte[0];
                case "NETWORK":
                    Address = System.Net.IPAddress.Parse(args[0]).ToString();
                    Port = int.Parse(args[1]);
                    return new byte[0];
                case "INFO":
                    return Text(Info());
                case "FRAME":
                    DateTime? time = args[1] == "LIVE" ? (DateTime?)null : Ticks(args[1]);
                    DateTime at = time ?? DateTime.Now;
                    bool motion = Ranges(int.Parse(args[0]), at, at).Any(r => r.Type == "MotionDetected");
                    return new byte[] { (byte)(motion ? 1 : 0) }.Concat(Frame(int.Parse(args[0]), time, args[2] == "sub")).ToArray();
                case "AUDIO":
                    return Audio(int.Parse(args[0]), args[1] == "LIVE" ? (DateTime?)null : Ticks(args[1]), int.Parse(args[2]));
                case "EXPORT":
                    return Export(int.Parse(args[0]), Ticks(args[1]), Ticks(args[2]), int.Parse(args[3]), args[4] == "sub");
                case "RANGES":
                    Channel(int.Parse(args[0]));
                    return Text(string.Concat(Ranges(int.Parse(args[0]), Ticks(args[1]), Ticks(args[2])).Select(r => string.Format("{0} {1} {2}\n", r.Start.Ticks, r.End.Ticks, r.Type))));
                case "PTZ":
                    Channel(int.Parse(args[0]));
                    PtzOf(int.Parse(args[0])).Command(args[1], args[2], DateTime.Now);
                    return new byte[0];
                case "CONFIG-GET":
                    return Text(_configuration.OuterXml);
                case "CONFIG-SET":
                    _configuration = ValidConfiguration(Encoding.UTF8.GetString(payload));
                    return new byte[0];
                case "DIAG":
                    return Text(Diagnostics());
                case "REBOOT":
                    _bootTime = DateTime.Now;
                    return new byte[0];
                case "FACTORY":
                    _configuration = DefaultConfiguration();
                    _ptz.Clear();
                    Array.Clear(_outputsOnUntil, 0, _outputsOnUntil.Length);
                    _bootTime = DateTime.Now;
                    return new byte[0];
                case "FIRMWARE":
                    return Text(Firmware(int.Parse(args[1]), int.Parse(args[2]), payload));
                case "OUTPUT":
                    return Text(Output(int.Parse(args[0]), args[1] == "1"));
                case "OUTPUTS":
                    return Text(string.Concat(Enumerable.Range(1, OutputCount).Select(n => string.Format("{0}={1}\n", n, _outputsOnUntil[n] > DateTime.Now ? 1 : 0))));
                case "NOTIFY":
                    Notify(int.Parse(args[0]), true);
                    return new byte[0];
                case "UNNOTIFY":
                    Notify(int.Parse(args[0]), false);
                    return new byte[0];
                case "EVENT":
                    Push(args[0], new List<int> { int.Parse(args[1]) }, null, args.Length > 2 ? args[2] : args[0]);
                    return new byte[0];
                case "CHANNEL-ADD":
                    return Text(ChannelAdd(args[0], args[1], args[2], args.Length > 3 ? args[3] : null).ToString());
                case "CHANNEL-DEL":
                    ChannelDelete(int.Parse(args[0]));
                    return new byte[0];
                case "PROTECT":
                    Channel(int.Parse(args[0]));
                    string range = string.Format("{0} {1} {2}", args[0], args[1], args[2]);
                    _protected.Remove(range);
                    if (args[3] == "1")
                    {
                        _protected.Add(range);
                    }
                    return new byte[0];
                default:
                    throw new RecorderException("BAD", "Unknown command " + command + ".");
            }
        }

        private string Info()
        {
            StringBuilder info = new StringBuilder();
            info.AppendFormat("type={0}\nmodel=SIM-{0}-{1}\nmanufacturer=Simulated\nserial={2}\nmac={3}\n", Model, _analogChannels, Serial, Mac);
            info.AppendFormat("firmware={0}\nfirmwaredate={1:yyyy-MM-dd}\ntime={2:yyyy-MM-ddTHH:mm:ss}\noutputs={3}\n", _firmware, _firmwareDate, DateTime.Now, OutputCount);
            List<XmlElement> channels = Channels();
            info.AppendFormat("channels={0}\n", channels.Count);
            foreach (XmlElement channel in channels)
            {
                info.AppendFormat("channel.{0}={1}\n", channel.GetAttribute("Number"), channel.GetAttribute("Title"));
                if (channel.HasAttribute("Address"))
                {
                    info.AppendFormat("ip.{0}={1}\n", channel.GetAttribute("Number"), channel.GetAttribute("Address"));
                }
            }
            return info.ToString();
        }

        private string Diagnostics()
        {
            DateTime now = DateTime.Now;
            List<int> inMotion = Channels().Select(c => int.Parse(c.GetAttribute("Number"))).Where(n => Ranges(n, now, now).Any(r => r.Type == "MotionDetected")).ToList();
            StringBuilder diagnostics = new StringBuilder();
            diagnostics.AppendFormat("time={0:yyyy-MM-ddTHH:mm:ss}\nip={1}\nmac={2}\nmodel=SIM-{3}-{4}\nserial={5}\nfirmware={6}\nhostname=sim-{7}-{8}\n", now, Address, Mac, Model, _analogChannels, Serial, _firmware, Address, Port);
            diagnostics.AppendFormat("health=Ok\ntemperature={0}\nconnections={1}\nrequests={2}\nbytessent={3}\ncpus=4\n", 38 + _analogChannels / 4, _connections, _requests, _bytesSent);
            diagnostics.AppendFormat(CultureInfo.InvariantCulture, "uptime={0:0}\nrecordingstart={1:yyyy-MM-ddTHH:mm:ss}\nrecordingend={2:yyyy-MM-ddTHH:mm:ss}\n", (now - _bootTime).TotalSeconds, _recordingStart, now);
            diagnostics.AppendFormat("alarms={0}\nvideoloss=\n", string.Join(",", inMotion));
            diagnostics.AppendFormat("disk.1=Disk 1;2.0;35;Ok\ndisk.2=Disk 2;2.0;37;Ok\nfan.1=Ok\nfan.2=Ok\n");
            return diagnostics.ToString();
        }

        /// <summary>
        /// The channel's picture live (time null) or as recorded at the time (none outside the
        /// recordings).
        /// </summary>
        private byte[] Frame(int number, DateTime? time, bool sub)
        {
            XmlElement channel = Channel(number);
            DateTime at = time ?? DateTime.Now;
            Range range = Ranges(number, at, at).FirstOrDefault();
            if (range == null && time != null)
            {
                throw new RecorderException("NOVIDEO", string.Format("Nothing recorded on channel {0} at {1:yyyy-MM-dd HH:mm:ss}.", number, at));
            }
            return FramePainter.Paint(number, channel.GetAttribute("Title"), at, time == null, range != null && range.Type == "MotionDetected", PtzOf(number).Describe(at), sub);
        }

        /// <summary>
        /// The channel's sound for the milliseconds from the time (live: now) as 8 kHz 16-bit mono
        /// PCM: a beep of the channel's own pitch at the start of each second (none outside the
        /// recordings).
        /// </summary>
        private byte[] Audio(int number, DateTime? time, int milliseconds)
        {
            Channel(number);
            DateTime at = time ?? DateTime.Now;
            if (time != null && Ranges(number, at, at).Count == 0)
            {
                throw new RecorderException("NOVIDEO", string.Format("Nothing recorded on channel {0} at {1:yyyy-MM-dd HH:mm:ss}.", number, at));
            }
            byte[] pcm = new byte[milliseconds * 8 * 2];
            double start = at.TimeOfDay.TotalSeconds;
            double pitch = 440 + 110 * number;
            for (int i = 0; i < pcm.Length / 2; i++)
            {
                double t = start + i / 8000.0;
                short sample = (short)(t % 1 < 0.2 ? 8000 * Math.Sin(2 * Math.PI * pitch * t) : 0);
                pcm[2 * i] = (byte)sample;
                pcm[2 * i + 1] = (byte)(sample >> 8);
            }
            return pcm;
        }

        /// <summary>
        /// The recorded pictures between the times, one every step: for each its time (ticks, 8
        /// bytes), its length (4 bytes) and the JPEG.
        /// </summary>
        private byte[] Export(int number, DateTime from, DateTime to, int stepMs, bool sub)
        {
            MemoryStream frames = new MemoryStream();
            for (DateTime at = from; at < to && at <= DateTime.Now; at = at.AddMilliseconds(stepMs))
            {
                if (Ranges(number, at, at).Count == 0)
                {
                    continue;
                }
                byte[] jpeg = Frame(number, at, sub);
                frames.Write(BitConverter.GetBytes(at.Ticks), 0, 8);
                frames.Write(BitConverter.GetBytes(jpeg.Length), 0, 4);
                frames.Write(jpeg, 0, jpeg.Length);
            }
            return frames.ToArray();
        }

        /// <summary>
        /// What the channel recorded between the times: every hour from the start of the recordings
        /// up to now, 50 minutes of continuous recording with a 3 minute motion event in them.
        /// </summary>
        private List<Range> Ranges(int number, DateTime from, DateTime to)
        {
            List<Range> ranges = new List<Range>();
            DateTime now = DateTime.Now;
            DateTime first = from < _recordingStart ? _recordingStart : from;
            DateTime last = to > now ? now : to;
            int motionMinute = 10 + (number * 7) % 30;
            for (DateTime hour = new DateTime(first.Year, first.Month, first.Day, first.Hour, 0, 0); hour <= last; hour = hour.AddHours(1))
            {
                Range[] parts =
                {
                    new Range(hour, hour.AddMinutes(motionMinute), "ContinuousRecordingStart"),
                    new Range(hour.AddMinutes(motionMinute), hour.AddMinutes(motionMinute + 3), "MotionDetected"),
                    new Range(hour.AddMinutes(motionMinute + 3), hour.AddMinutes(50), "ContinuousRecordingStart"),
                };
                foreach (Range part in parts)
                {
                    if (part.Start <= last && part.End > first && part.Start <= now)
                    {
                        ranges.Add(new Range(part.Start, part.End > now ? now : part.End, part.Type));
                    }
                }
            }
            return ranges;
        }

        private string Firmware(int offset, int total, byte[] part)
        {
            if (offset == 0)
            {
                _firmwareUpload = new MemoryStream();
            }
            if (_firmwareUpload == null || _firmwareUpload.Length != offset)
            {
                throw new RecorderException("BAD", "Firmware parts out of order.");
            }
            _firmwareUpload.Write(part, 0, part.Length);
            if (_firmwareUpload.Length < total)
            {
                return string.Empty;
            }
            string text = Encoding.UTF8.GetString(_firmwareUpload.ToArray());
            _firmwareUpload = null;
            string firstLine = text.Split('\n')[0].Trim();
            if (!firstLine.StartsWith(FirmwareHeader) || firstLine.Length == FirmwareHeader.Length)
            {
                throw new RecorderException("BAD", "Invalid firmware file: it must start with \"" + FirmwareHeader + "<version>\".");
            }
            _firmware = firstLine.Substring(FirmwareHeader.Length);
            _firmwareDate = DateTime.Today;
            _bootTime = DateTime.Now;
            return _firmware;
        }

        private string Output(int number, bool on)
        {
            if (number < 1 || number > OutputCount)
            {
                throw new RecorderException("BAD", "No alarm output " + number + ".");
            }
            _outputsOnUntil[number] = on ? DateTime.Now.AddSeconds(OutputHoldSeconds) : DateTime.MinValue;
            if (on)
            {
                Push("Alarm", null, new List<int> { number }, "Alarm output " + number + " on");
            }
            return string.Empty;
        }

        /// <summary>
        /// Puts the IP camera on the IP channel given (from 1; a hybrid recorder's IP channels follow
        /// its analog ones, another device's IP channel n is its channel n), replacing the channel
        /// that is there; with none given, on a new channel after the last. Returns its number.
        /// </summary>
        private int ChannelAdd(string title, string address, string port, string ipChannel)
        {
            List<XmlElement> channels = Channels();
            int number = ipChannel != null ? int.Parse(ipChannel) - 1 + (Model.Contains("HD") ? _analogChannels : 0)
                : channels.Count == 0 ? 0 : channels.Max(c => int.Parse(c.GetAttribute("Number"))) + 1;
            XmlElement channel = channels.FirstOrDefault(c => c.GetAttribute("Number") == number.ToString());
            if (channel == null)
            {
                channel = _configuration.CreateElement("Channel");
                channel.SetAttribute("Number", number.ToString());
                _configuration.DocumentElement.AppendChild(channel);
            }
            channel.SetAttribute("Title", title);
            channel.SetAttribute("Address", address);
            channel.SetAttribute("Port", port);
            return number;
        }

        private void ChannelDelete(int number)
        {
            XmlElement channel = Channel(number);
            if (!channel.HasAttribute("Address"))
            {
                throw new RecorderException("BAD", "Channel " + number + " is not an IP camera.");
            }
            channel.ParentNode.RemoveChild(channel);
        }

        public void Notify(int port, bool on)
        {
            lock (_notifyPorts)
            {
                if (on)
                {
                    _notifyPorts.Add(port);
                }
                else
                {
                    _notifyPorts.Remove(port);
                }
                File.WriteAllLines(NotifyPortsFile, _notifyPorts.Select(p => p.ToString()).ToArray());
            }
        }

        /// <summary>
        /// Where the device keeps the ports it pushes its alarms to, so that it still pushes them
        /// there after a restart.
        /// </summary>
        private string NotifyPortsFile
        {
            get { return Path.Combine(Path.GetTempPath(), string.Format("SimRecorder-{0}-{1}.notify", Address, Port)); }
        }

        /// <summary>
        /// Pushes a motion alarm whenever a channel's recorded motion event begins.
        /// </summary>
        public void WatchAlarms()
        {
            DateTime last = DateTime.Now;
            while (true)
            {
                Thread.Sleep(1000);
                DateTime now = DateTime.Now;
                lock (_lock)
                {
                    foreach (XmlElement channel in Channels())
                    {
                        int number = int.Parse(channel.GetAttribute("Number"));
                        if (Ranges(number, last, now).Any(r => r.Type == "MotionDetected" && r.Start > last && r.Start <= now))
                        {
                            Push("MotionDetected", new List<int> { number }, null, "Motion on " + channel.GetAttribute("Title"));
                        }
                    }
                }
                last = now;
            }
        }

        /// <summary>
        /// Sends the event to every port on 127.0.0.1 that asked for them, as one line.
        /// </summary>
        private void Push(string type, List<int> cameras, List<int> outputs, string message)
        {
            string line = string.Format("EVENT {0} {1} - {2} {3} {4} {5} {6} {7}\n", type, List(cameras), List(outputs), Mac, Address, Port, DateTime.Now.Ticks, Uri.EscapeDataString(message));
            int[] ports;
            lock (_notifyPorts)
            {
                ports = _notifyPorts.ToArray();
            }
            foreach (int port in ports)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        using (TcpClient client = new TcpClient("127.0.0.1", port))
                        {
                            byte[] bytes = Encoding.UTF8.GetBytes(line);
                            client.GetStream().Write(bytes, 0, bytes.Length);
                        }
                    }
                    catch (SocketException ex)
                    {
                        Console.Error.WriteLine("Alarm not delivered to port {0}: {1}", port, ex.Message);
                    }
                });
            }
        }

        private static string List(List<int> numbers)
        {
            return numbers == null || numbers.Count == 0 ? "-" : string.Join(",", numbers);
        }

        private XmlDocument DefaultConfiguration()
        {
            XmlDocument configuration = new XmlDocument();
            XmlElement root = configuration.CreateElement("Configuration");
            configuration.AppendChild(root);
            XmlElement device = configuration.CreateElement("Device");
            device.SetAttribute("Title", "SIM-" + Model);
            device.SetAttribute("RecordingMode", "Continuous");
            device.SetAttribute("TimeZone", "UTC");
            root.AppendChild(device);
            for (int number = 0; number < _analogChannels; number++)
            {
                XmlElement channel = configuration.CreateElement("Channel");
                channel.SetAttribute("Number", number.ToString());
                channel.SetAttribute("Title", string.Format("Camera {0:D2}", number + 1));
                channel.SetAttribute("Resolution", "704x480");
                channel.SetAttribute("FrameRate", "5");
                root.AppendChild(channel);
            }
            return configuration;
        }

        /// <summary>
        /// The configuration sent, once it is seen to hold channels with numbers and titles.
        /// </summary>
        private static XmlDocument ValidConfiguration(string xml)
        {
            XmlDocument configuration = new XmlDocument();
            try
            {
                configuration.LoadXml(xml);
            }
            catch (XmlException ex)
            {
                throw new RecorderException("BAD", "The configuration is not XML: " + ex.Message);
            }
            XmlNodeList channels = configuration.SelectNodes("/Configuration/Channel");
            int number;
            if (channels.Count == 0 || channels.Cast<XmlElement>().Any(c => !int.TryParse(c.GetAttribute("Number"), out number) || !c.HasAttribute("Title")))
            {
                throw new RecorderException("BAD", "The configuration needs Channel elements with Number and Title.");
            }
            return configuration;
        }

        private List<XmlElement> Channels()
        {
            return _configuration.SelectNodes("/Configuration/Channel").Cast<XmlElement>().ToList();
        }

        private XmlElement Channel(int number)
        {
            XmlElement channel = Channels().FirstOrDefault(c => c.GetAttribute("Number") == number.ToString());
            if (channel == null)
            {
                throw new RecorderException("BAD", "No channel " + number + ".");
            }
            return channel;
        }

        private Ptz PtzOf(int number)
        {
            Ptz ptz;
            if (!_ptz.TryGetValue(number, out ptz))
            {
                _ptz[number] = ptz = new Ptz();
            }
            return ptz;
        }

        private static DateTime Ticks(string text)
        {
            return new DateTime(long.Parse(text, CultureInfo.InvariantCulture));
        }

        private static byte[] Text(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        private static string Unescape(string token)
        {
            return token.StartsWith("=") ? Uri.UnescapeDataString(token.Substring(1)) : token;
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                line.Append((char)b);
            }
            return line.ToString();
        }

        private static byte[] ReadPayload(Stream stream, int length)
        {
            byte[] payload = new byte[length];
            int read = 0;
            while (read < length)
            {
                int n = stream.Read(payload, read, length - read);
                if (n <= 0)
                {
                    throw new IOException("Payload cut short.");
                }
                read += n;
            }
            return payload;
        }
    }
}
