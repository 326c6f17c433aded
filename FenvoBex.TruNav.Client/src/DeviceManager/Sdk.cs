// Stand-in for the native recorder SDK (HCNetSDK) and its SADP discovery library, which can't be
// had here: it talks to the simulated devices (stubs/SimRecorder) over their line protocol, one
// TCP request "<user> <password> <COMMAND> [args]" a call (each token "=" and the URL-escaped
// text, the payload after when the last argument is its length), answered "OK <length>" and the
// bytes, or "ERR <code> <message>". Discovery broadcasts the XML inquiry to UDP port 37020 on
// every IPv4 interface and reads the devices' ProbeMatch answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;

namespace DeviceManager
{
    /// <summary>
    /// The recorder SDK calls, structures and error codes that the device manager uses.
    /// </summary>
    public static class Sdk
    {
        /// <summary>
        /// Found calls this on the background listener thread with a pointer to a Sadp_DeviceInfo
        /// in unmanaged memory that is freed as soon as the callback returns, so the callback must
        /// copy what it keeps.
        /// </summary>
        public delegate void PDEVICE_FIND_CALLBACK(IntPtr lpDeviceInfo, IntPtr pUserData);

        /// <summary>
        /// Fail stores these in _lastError; ErrorOf turns device codes AUTH and INACTIVE into
        /// Credentials and every other code, CONNECT included, into NotAvailable.
        /// </summary>
        public enum SdkError : uint
        {
            None = 0,
            Credentials = 1,
            NotAvailable = 3,
            PasswordComplexityError = 153
        }

        /// <summary>
        /// SadpErrorOf maps device code AUTH to SADP_PASSWORD_ERROR, DENY to SADP_DEVICE_DENY and
        /// anything else to SADP_NOT_AVAILABLE.
        /// </summary>
        public enum SadpError : uint
        {
            None = 0,
            SADP_NOT_AVAILABLE = 2001,
            SADP_DEVICE_DENY = 2004,
            SADP_PASSWORD_ERROR = 2011
        }

        /// <summary>
        /// An Upgrade starts as IsUpgrading, and its sending thread ends it as Success or
        /// FailedUpgrading; NET_DVR_GetUpgradeState reports Failed for a handle it doesn't know.
        /// </summary>
        public enum FirmwareUpgradeStatus
        {
            Failed = -1,
            Success = 1,
            IsUpgrading = 2,
            FailedUpgrading = 3,
            NetworkDisconnected = 4,
            Rebooting = 5,
            Uploaded = 6
        }

        /// <summary>
        /// Inquiries go to this port; the listening socket itself is bound to a port the system
        /// picks, and answers arrive there.
        /// </summary>
        private const int DiscoveryPort = 37020;
        /// <summary>
        /// A 150,000-byte file goes out as three parts, at offsets 0, 65536 and 131072.
        /// </summary>
        private const int FirmwareChunk = 64 * 1024;
        /// <summary>
        /// The command values NET_DVR_GetDVRConfig and NET_DVR_SetDVRConfig accept; any other value
        /// fails with NotAvailable.
        /// </summary>
        private const uint UserConfig = 6187u;
        private const uint UserConfigSet = 6188u;
        private const uint DeviceConfig = 1100u;

        /// <summary>
        /// A login holds no open connection: each Request opens a new TCP connection and sends
        /// these credentials again.
        /// </summary>
        internal class Session
        {
            public string Address;
            public int Port;
            public string UserName;
            public string Password;
        }

        /// <summary>
        /// Written by the upgrade's sending thread without the lock and read by the state and
        /// progress calls under it.
        /// </summary>
        private class Upgrade
        {
            public FirmwareUpgradeStatus Status = FirmwareUpgradeStatus.IsUpgrading;
            public int Progress;
        }

        /// <summary>
        /// Guards the three dictionaries, the handle counter and the discovery socket, callback and
        /// user data.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Maps login handles to their sessions; a handle stays valid until NET_DVR_Logout_V30
        /// removes it.
        /// </summary>
        private static readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        /// <summary>
        /// Upgrade handles take their numbers from the same counter as login handles, so the two
        /// kinds never share a number.
        /// </summary>
        private static readonly Dictionary<int, Upgrade> _upgrades = new Dictionary<int, Upgrade>();
        /// <summary>
        /// Each discovered device is entered twice, under its serial number and under the MacKey
        /// form of its MAC, so Sadp can find it by either; a later answer replaces the earlier
        /// entries.
        /// </summary>
        private static readonly Dictionary<string, Session> _found = new Dictionary<string, Session>();
        /// <summary>
        /// Incremented before use, so the first handle is 1 and -1 stays free as the failure
        /// result.
        /// </summary>
        private static int _nextHandle;
        /// <summary>
        /// Both last-error values are shared by all threads and overwritten by the next failure of
        /// their kind.
        /// </summary>
        private static uint _lastError;
        private static uint _sadpLastError;
        /// <summary>
        /// Null while discovery is stopped; SADP_SendInquiry fails on null.
        /// </summary>
        private static UdpClient _discovery;
        /// <summary>
        /// Replaced by every SADP_Start_V30 call, including calls that reuse a running listener.
        /// </summary>
        private static PDEVICE_FIND_CALLBACK _callback;
        private static IntPtr _userData;

        /// <summary>
        /// Code carries the device's error word after ERR, or CONNECT when the device can't be
        /// reached, or BAD for an unreadable or cut-short answer.
        /// </summary>
        internal class DeviceException : Exception
        {
            public DeviceException(string code, string message) : base(message)
            {
                Code = code;
            }

            public string Code { get; private set; }
        }

        /// <summary>
        /// Returns false so callers can write "return Fail(...)" or "x || Fail(...)".
        /// </summary>
        private static bool Fail(SdkError error)
        {
            _lastError = (uint)error;
            return false;
        }

        private static bool FailSadp(SadpError error)
        {
            _sadpLastError = (uint)error;
            return false;
        }

        private static SdkError ErrorOf(DeviceException ex)
        {
            return ex.Code == "AUTH" || ex.Code == "INACTIVE" ? SdkError.Credentials : SdkError.NotAvailable;
        }

        private static SadpError SadpErrorOf(DeviceException ex)
        {
            return ex.Code == "AUTH" ? SadpError.SADP_PASSWORD_ERROR : ex.Code == "DENY" ? SadpError.SADP_DEVICE_DENY : SadpError.SADP_NOT_AVAILABLE;
        }

        /// <summary>
        /// One request to the device; the answer's payload, or DeviceException with the device's
        /// error code (CONNECT when it can't be reached).
        /// </summary>
        internal static byte[] Request(Session device, byte[] payload, string command, params object[] args)
        {
            // The header line is the escaped user name and password, the command, then the escaped
            // arguments; for example user admin with password "a b" sending LOGIN gives "=admin
            // =a%20b LOGIN" and a newline.
            StringBuilder line = new StringBuilder();
            line.Append(Escape(device.UserName)).Append(' ').Append(Escape(device.Password)).Append(' ').Append(command);
            foreach (object arg in args)
            {
                // The invariant culture keeps numeric arguments such as offsets free of local
                // digit grouping.
                line.Append(' ').Append(Escape(Convert.ToString(arg, CultureInfo.InvariantCulture)));
            }
            if (payload != null)
            {
                // The payload length goes last and unescaped, which tells the device that this
                // many bytes follow the line.
                line.Append(' ').Append(payload.Length);
            }
            line.Append('\n');
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    IAsyncResult connecting = client.BeginConnect(device.Address, device.Port, null, null);
                    // Connecting waits at most 3 seconds; when the wait runs out, the failure is
                    // CONNECT.
                    if (!connecting.AsyncWaitHandle.WaitOne(3000))
                    {
                        throw new DeviceException("CONNECT", "No answer from " + device.Address);
                    }
                    client.EndConnect(connecting);
                    NetworkStream stream = client.GetStream();
                    // A read that stalls for 15 seconds raises IOException, which the catch below
                    // turns into CONNECT.
                    stream.ReadTimeout = 15000;
                    byte[] head = Encoding.UTF8.GetBytes(line.ToString());
                    stream.Write(head, 0, head.Length);
                    if (payload != null)
                    {
                        stream.Write(payload, 0, payload.Length);
                    }
                    StringBuilder status = new StringBuilder();
                    int b;
                    // The status line is read one byte at a time up to the newline, so no payload
                    // bytes are consumed with it; it also ends when the stream closes.
                    while ((b = stream.ReadByte()) >= 0 && b != '\n')
                    {
                        status.Append((char)b);
                    }
                    // At most three parts, so the message keeps its spaces: "ERR AUTH bad
                    // password" gives code AUTH and message "bad password"; an empty line gives
                    // code BAD.
                    string[] words = status.ToString().Split(new char[] { ' ' }, 3);
                    if (words[0] != "OK")
                    {
                        throw new DeviceException(words.Length > 1 ? words[1] : "BAD", words.Length > 2 ? words[2] : status.ToString());
                    }
                    byte[] answer = new byte[int.Parse(words[1])];
                    // Read can return fewer bytes than asked, so the loop continues until the
                    // announced length is filled; a zero read before that means the connection
                    // closed early.
                    for (int read = 0, n; read < answer.Length; read += n)
                    {
                        if ((n = stream.Read(answer, read, answer.Length - read)) <= 0)
                        {
                            throw new DeviceException("BAD", "The answer was cut short.");
                        }
                    }
                    return answer;
                }
            }
            catch (Exception ex) when (ex is SocketException || ex is IOException || ex is ArgumentException)
            {
                // Socket, I/O and argument errors all become CONNECT, so callers only need to
                // catch DeviceException; a DeviceException thrown above passes through unchanged.
                throw new DeviceException("CONNECT", ex.Message);
            }
        }

        /// <summary>
        /// The "=" prefix keeps an empty value as a visible token, so the positions of the tokens
        /// stay fixed.
        /// </summary>
        private static string Escape(string text)
        {
            return "=" + Uri.EscapeDataString(text ?? string.Empty);
        }

        /// <summary>
        /// Turns "key=value" lines into a dictionary: lines without '=' are dropped, each line is
        /// split at its first '=', so values may contain '=', and for a repeated key the first line
        /// wins.
        /// </summary>
        private static Dictionary<string, string> Info(Session device)
        {
            return Encoding.UTF8.GetString(Request(device, null, "INFO")).Split('\n').Where(l => l.Contains('='))
                .Select(l => l.Split(new char[] { '=' }, 2)).GroupBy(p => p[0]).ToDictionary(g => g.Key, g => g.First()[1]);
        }

        /// <summary>
        /// Null for a handle that was never issued or is already logged out.
        /// </summary>
        private static Session SessionOf(int userId)
        {
            lock (_lock)
            {
                Session session;
                return _sessions.TryGetValue(userId, out session) ? session : null;
            }
        }

        /// <summary>
        /// Runs the request of a logged-in session; false (and the error) when it fails.
        /// </summary>
        private static bool Call(int userId, Func<Session, bool> call)
        {
            // An unknown handle fails with NotAvailable and no request is sent.
            Session session = SessionOf(userId);
            if (session == null)
            {
                return Fail(SdkError.NotAvailable);
            }
            try
            {
                return call(session);
            }
            catch (DeviceException ex)
            {
                // Only DeviceException becomes a false result; any other exception from the call,
                // such as a file error, reaches the caller.
                return Fail(ErrorOf(ex));
            }
        }

        /// <summary>
        /// Copies at most length - 1 bytes, so the buffer always ends in a zero byte; for example
        /// Bytes("ABC", 5) gives A, B, C and two zeros, and longer text is cut off.
        /// </summary>
        private static byte[] Bytes(string text, int length)
        {
            byte[] bytes = new byte[length];
            byte[] value = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(value, bytes, Math.Min(value.Length, length - 1));
            return bytes;
        }

        /// <summary>
        /// Strips the zero padding that fixed-size fields carry.
        /// </summary>
        private static string Text(byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).Trim('\0');
        }

        public static bool NET_DVR_Init() { return true; }
        public static uint NET_DVR_GetLastError() { return _lastError; }

        /// <summary>
        /// Sends LOGIN and then INFO, and registers the session only when both answer, so a failed
        /// login leaves no handle behind.
        /// </summary>
        public static int NET_DVR_Login_V30(string address, int port, string userName, string password, IntPtr deviceInfo)
        {
            Session session = new Session { Address = address, Port = port, UserName = userName, Password = password };
            try
            {
                Request(session, null, "LOGIN");
                Dictionary<string, string> info = Info(session);
                // The caller's buffer must hold a DeviceInfo_V30; with a null pointer, only the
                // handle is returned.
                if (deviceInfo != IntPtr.Zero)
                {
                    DeviceInfo_V30 result = new DeviceInfo_V30();
                    result.SerialNumber = Bytes(info["serial"], 48);
                    result.ChannelCount = byte.Parse(info["channels"]);
                    // Channels are reported as starting at 1, matching the numbering
                    // NET_DVR_CaptureJPEGPicture_NEW expects.
                    result.StartChannel = 1;
                    Marshal.StructureToPtr(result, deviceInfo, false);
                }
            }
            catch (DeviceException ex)
            {
                Fail(ErrorOf(ex));
                // The reason is left for NET_DVR_GetLastError.
                return -1;
            }
            lock (_lock)
            {
                _sessions[++_nextHandle] = session;
                return _nextHandle;
            }
        }

        /// <summary>
        /// Only forgets the handle; nothing is sent to the device, and an unknown handle fails with
        /// NotAvailable.
        /// </summary>
        public static bool NET_DVR_Logout_V30(int userId)
        {
            lock (_lock)
            {
                return _sessions.Remove(userId) || Fail(SdkError.NotAvailable);
            }
        }

        public static bool NET_DVR_RebootDVR(int userId)
        {
            // Request returns an array or throws, so success yields true, and failures reach Call
            // as exceptions.
            return Call(userId, session => Request(session, null, "REBOOT") != null);
        }

        /// <summary>
        /// Sends the firmware file to the device in parts, in the background; the handle's state is
        /// IsUpgrading until the device took it (Success) or refused it (FailedUpgrading).
        /// </summary>
        public static int NET_DVR_Upgrade(int userId, string fileName)
        {
            // Both checks happen before the file is read whole into memory and before a handle is
            // issued.
            Session session = SessionOf(userId);
            if (session == null || !File.Exists(fileName))
            {
                Fail(SdkError.NotAvailable);
                return -1;
            }
            byte[] firmware = File.ReadAllBytes(fileName);
            Upgrade upgrade = new Upgrade();
            int handle;
            lock (_lock)
            {
                handle = ++_nextHandle;
                _upgrades[handle] = upgrade;
            }
            // The parts are sent on a background thread, so this returns at once and the caller
            // polls the handle's state and progress.
            new Thread(() =>
            {
                try
                {
                    // The "offset == 0" term makes an empty file still send one empty part, and
                    // the break below stops the loop after it.
                    for (int offset = 0; offset < firmware.Length || offset == 0; offset += FirmwareChunk)
                    {
                        byte[] part = firmware.Skip(offset).Take(FirmwareChunk).ToArray();
                        // Each part carries the file name, its offset and the total size; Request
                        // adds the part's length.
                        Request(session, part, "FIRMWARE", Path.GetFileName(fileName), offset, firmware.Length);
                        // The 100L keeps 100 × offset from overflowing int for files over about 21
                        // MB; for 150,000 bytes, progress reads 43, 87 and then 100.
                        upgrade.Progress = (int)(100L * Math.Min(firmware.Length, offset + FirmwareChunk) / Math.Max(1, firmware.Length));
                        if (firmware.Length == 0)
                        {
                            break;
                        }
                    }
                    upgrade.Status = FirmwareUpgradeStatus.Success;
                }
                catch (DeviceException ex)
                {
                    // Written directly from the background thread, with the same effect as Fail.
                    _lastError = (uint)ErrorOf(ex);
                    upgrade.Status = FirmwareUpgradeStatus.FailedUpgrading;
                }
            }) { IsBackground = true }.Start();
            return handle;
        }

        /// <summary>
        /// Unknown or closed handles report Failed.
        /// </summary>
        public static int NET_DVR_GetUpgradeState(int upgradeHandle)
        {
            lock (_lock)
            {
                Upgrade upgrade;
                return (int)(_upgrades.TryGetValue(upgradeHandle, out upgrade) ? upgrade.Status : FirmwareUpgradeStatus.Failed);
            }
        }

        public static int NET_DVR_GetUpgradeProgress(int upgradeHandle)
        {
            lock (_lock)
            {
                Upgrade upgrade;
                return _upgrades.TryGetValue(upgradeHandle, out upgrade) ? upgrade.Progress : 0;
            }
        }

        /// <summary>
        /// Closing only forgets the handle; a sending thread keeps running, but its state can no
        /// longer be read.
        /// </summary>
        public static bool NET_DVR_CloseUpgradeHandle(int upgradeHandle)
        {
            lock (_lock)
            {
                return _upgrades.Remove(upgradeHandle) || Fail(SdkError.NotAvailable);
            }
        }

        public static bool NET_DVR_SetConfigFile(int userId, string fileName)
        {
            // The file is read inside the call, so an unreadable file throws instead of returning
            // false.
            return Call(userId, session => Request(session, File.ReadAllBytes(fileName), "CONFIG-SET") != null);
        }

        public static bool NET_DVR_GetConfigFile(int userId, string fileName)
        {
            return Call(userId, session =>
            {
                // The file is written only after the whole answer has arrived, so a failed request
                // leaves an existing file untouched.
                File.WriteAllBytes(fileName, Request(session, null, "CONFIG-GET"));
                return true;
            });
        }

        /// <summary>
        /// The device's users (6187: names, no passwords) or its firmware version and date (1100).
        /// </summary>
        public static bool NET_DVR_GetDVRConfig(int userId, uint command, int channel, IntPtr outBuffer, uint outBufferSize, out uint bytesReturned)
        {
            bytesReturned = 0;
            // An out parameter can't be used inside a lambda, so the size goes through this local
            // and is copied after the call.
            uint returned = 0;
            bool result = Call(userId, session =>
            {
                if (command == UserConfig)
                {
                    NET_DVR_USER_V40 users = new NET_DVR_USER_V40();
                    // The marshaled array must hold exactly 32 entries; names beyond 32 are
                    // dropped, and the slots after the last name get empty names.
                    users.User = new NET_DVR_USER_INFO[32];
                    string[] names = Encoding.UTF8.GetString(Request(session, null, "USERS")).Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < users.User.Length; i++)
                    {
                        users.User[i].UserName = Bytes(i < names.Length ? names[i] : null, 32);
                        users.User[i].Password = new byte[16];
                    }
                    Marshal.StructureToPtr(users, outBuffer, false);
                }
                else if (command == DeviceConfig)
                {
                    Dictionary<string, string> info = Info(session);
                    // Missing parts count as zero: "V4.1.25" gives 4, 1, 25, and "V4" gives 4, 0,
                    // 0 because three zeros are appended.
                    int[] version = info["firmware"].TrimStart('V', 'v').Split('.').Select(v => int.Parse(v)).Concat(new int[3]).ToArray();
                    DateTime date = DateTime.ParseExact(info["firmwaredate"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    NET_DVR_DEVICECFG_V40 config = new NET_DVR_DEVICECFG_V40();
                    // The major number goes in the top byte, the minor in the next, the build in
                    // the low 16 bits: 4.1.25 gives (4 << 24) | (1 << 16) | 25 = 67174425.
                    config.FirmwareVersion = (uint)((version[0] << 24) | (version[1] << 16) | version[2]);
                    // Two-digit year from bit 16 up, month in bits 8 to 15, day in the low byte.
                    config.FirmwareDateYyMmDd = (uint)(((date.Year % 100) << 16) | (date.Month << 8) | date.Day);
                    Marshal.StructureToPtr(config, outBuffer, false);
                }
                else
                {
                    return Fail(SdkError.NotAvailable);
                }
                // The reported size is the caller's buffer size, not the size of the structure
                // written.
                returned = outBufferSize;
                return true;
            });
            bytesReturned = returned;
            return result;
        }

        /// <summary>
        /// Sets the password of each named user that has one in the structure (6188).
        /// </summary>
        public static bool NET_DVR_SetDVRConfig(int userId, uint command, int channel, IntPtr inBuffer, uint inBufferSize)
        {
            // The command is checked before the handle, so a wrong command fails even for an
            // unknown handle.
            if (command != UserConfigSet)
            {
                return Fail(SdkError.NotAvailable);
            }
            // The structure is read before the call, so the buffer must hold a full
            // NET_DVR_USER_V40.
            NET_DVR_USER_V40 users = (NET_DVR_USER_V40)Marshal.PtrToStructure(inBuffer, typeof(NET_DVR_USER_V40));
            return Call(userId, session =>
            {
                // Only entries with both a name and a password are sent, each in its own request;
                // if one fails, the earlier changes stay and the result is false.
                foreach (NET_DVR_USER_INFO user in users.User.Where(u => Text(u.UserName).Length > 0 && Text(u.Password).Length > 0))
                {
                    Request(session, null, "PASSWORD", Text(user.UserName), Text(user.Password));
                    // When the logged-in user changes their own password, the session takes it on,
                    // so later requests on this handle still authenticate.
                    if (Text(user.UserName) == session.UserName)
                    {
                        session.Password = Text(user.Password);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// The live picture of the channel (numbered from 1) as JPEG.
        /// </summary>
        public static bool NET_DVR_CaptureJPEGPicture_NEW(int userId, int channel, IntPtr jpegParameters, byte[] buffer, int bufferSize, out int pictureSize)
        {
            int size = 0;
            // pictureSize can't be set inside the lambda because it is an out parameter, so the
            // size is carried out through the local.
            bool result = Call(userId, session =>
            {
                // The device numbers channels from 0; the first byte of its answer is not part of
                // the picture and is skipped, as IsApi.ExportSnapshotLive also does.
                byte[] frame = Request(session, null, "FRAME", channel - 1, "LIVE", "main");
                // A picture larger than the buffer fails with NotAvailable, the buffer is left
                // untouched and pictureSize stays 0.
                if (frame.Length - 1 > bufferSize)
                {
                    return Fail(SdkError.NotAvailable);
                }
                Array.Copy(frame, 1, buffer, 0, frame.Length - 1);
                size = frame.Length - 1;
                return true;
            });
            pictureSize = size;
            return result;
        }

        public static uint SADP_GetLastError() { return _sadpLastError; }

        /// <summary>
        /// Starts listening for the devices' answers, handed to the callback one by one, and sends
        /// the first inquiry.
        /// </summary>
        public static bool SADP_Start_V30(PDEVICE_FIND_CALLBACK callback, int mode, IntPtr userData)
        {
            // Only the first start creates the socket and the listener; later starts just swap the
            // callback and send another inquiry.
            lock (_lock)
            {
                _callback = callback;
                _userData = userData;
                if (_discovery == null)
                {
                    // Port 0 lets the system pick the local port, to which the devices send their
                    // answers.
                    _discovery = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
                    _discovery.EnableBroadcast = true;
                    // The thread gets the socket itself, so it keeps its own socket after
                    // _discovery is cleared or replaced.
                    new Thread(Listen) { IsBackground = true, Name = "SADP listener" }.Start(_discovery);
                }
            }
            return SADP_SendInquiry();
        }

        public static bool SADP_Stop()
        {
            lock (_lock)
            {
                if (_discovery != null)
                {
                    // Closing the socket makes the listener's blocked Receive throw, which ends
                    // that thread; discovered devices stay in _found.
                    _discovery.Close();
                    _discovery = null;
                }
            }
            return true;
        }

        public static bool SADP_Clearup()
        {
            lock (_lock)
            {
                // After clearing, calls by serial number or MAC fail with SADP_NOT_AVAILABLE until
                // the devices answer again.
                _found.Clear();
            }
            return true;
        }

        /// <summary>
        /// Broadcasts the inquiry on every IPv4 interface that is up.
        /// </summary>
        public static bool SADP_SendInquiry()
        {
            // The field is read once, so the null check and the sends use the same socket.
            UdpClient discovery = _discovery;
            if (discovery == null)
            {
                return FailSadp(SadpError.SADP_NOT_AVAILABLE);
            }
            // Each inquiry gets a new upper-case UUID.
            byte[] probe = Encoding.UTF8.GetBytes(string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><Probe><Uuid>{0}</Uuid><Types>inquiry</Types></Probe>", Guid.NewGuid().ToString().ToUpperInvariant()));
            bool sent = false;
            foreach (IPAddress broadcast in FenvoBex.TruNav.Client.SocketBroadcastUdp.BroadcastAddresses())
            {
                try
                {
                    // A failure on one broadcast address is skipped so the others still get the
                    // inquiry.
                    discovery.Send(probe, probe.Length, new IPEndPoint(broadcast, DiscoveryPort));
                    sent = true;
                }
                catch (SocketException)
                {
                }
            }
            // True when at least one send succeeded; no addresses, or all sends failing, gives
            // SADP_NOT_AVAILABLE.
            return sent || FailSadp(SadpError.SADP_NOT_AVAILABLE);
        }

        private static void Listen(object state)
        {
            UdpClient discovery = (UdpClient)state;
            // Runs until Receive throws because the socket was closed; an answer that isn't
            // well-formed XML is skipped without stopping the loop.
            while (true)
            {
                // A fresh endpoint each round, which Receive fills with the sender.
                IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                byte[] answer;
                try
                {
                    answer = discovery.Receive(ref sender);
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
                {
                    return;
                }
                try
                {
                    Found(answer);
                }
                catch (XmlException)
                {
                }
            }
        }

        /// <summary>
        /// Reads a ProbeMatch into the device information the callback takes.
        /// </summary>
        private static void Found(byte[] answer)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(Encoding.UTF8.GetString(answer));
            XmlElement match = document.DocumentElement;
            // Any root element other than ProbeMatch is ignored.
            if (match == null || match.Name != "ProbeMatch")
            {
                return;
            }
            // The indexer takes the first child element of that name; a missing element reads as
            // an empty string.
            Func<string, string> field = name => match[name] == null ? string.Empty : match[name].InnerText;
            Sadp_DeviceInfo info = new Sadp_DeviceInfo();
            info.SerialNumber = Bytes(field("DeviceSN"), 48);
            info.MacAddress = Bytes(field("MAC"), 20);
            info.IpV4Address = Bytes(field("IPv4Address"), 16);
            info.Ipv4Subnet = Bytes(field("IPv4SubnetMask"), 16);
            info.Ipv4Gateway = Bytes(field("IPv4Gateway"), 16);
            info.Ipv6Address = new byte[46];
            info.Ipv6Gateway = new byte[46];
            info.Port = ushort.Parse(field("CommandPort"));
            info.HttpPort = ushort.Parse(field("HttpPort"));
            // The flag is 1 only for the exact text "true".
            info.DhcpEnabled = (byte)(field("DHCP") == "true" ? 1 : 0);
            info.Activated = (byte)(field("Activated") == "false" ? 1 : 0);
            info.SoftwareVersion = Bytes(field("SoftwareVersion"), 48);
            info.Description = Bytes(field("DeviceType"), 24);
            // The entry keeps only the address and command port; Sadp supplies the user and
            // password on each request.
            Session device = new Session { Address = field("IPv4Address"), Port = info.Port };
            PDEVICE_FIND_CALLBACK callback;
            lock (_lock)
            {
                _found[field("DeviceSN")] = device;
                _found[MacKey(field("MAC"))] = device;
                // The callback is read under the lock but called outside it, so a slow callback
                // doesn't hold up other calls that need the lock.
                callback = _callback;
            }
            if (callback == null)
            {
                return;
            }
            // The memory lives only for the duration of the callback and is freed in finally even
            // if the callback throws.
            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            try
            {
                // Every array field was built at its SizeConst length, as sequential marshaling of
                // these fields needs.
                Marshal.StructureToPtr(info, pointer, false);
                callback(pointer, _userData);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }
        }

        private static string MacKey(string mac)
        {
            // Keeps only the hex digits, in lower case, so "A1:B2" and "a1-b2" give the same key
            // "a1b2".
            return new string((mac ?? string.Empty).Where(Uri.IsHexDigit).ToArray()).ToLowerInvariant();
        }

        /// <summary>
        /// A request to a discovered device (by serial number or MAC address) as its administrator.
        /// </summary>
        private static bool Sadp(string key, string password, string command, params object[] args)
        {
            Session found;
            lock (_lock)
            {
                // A device not seen since the last SADP_Clearup fails with SADP_NOT_AVAILABLE
                // without contacting it.
                if (!_found.TryGetValue(key, out found))
                {
                    return FailSadp(SadpError.SADP_NOT_AVAILABLE);
                }
            }
            try
            {
                // Sent as user admin to the address and command port from the device's last
                // answer; any OK answer counts as success.
                Request(new Session { Address = found.Address, Port = found.Port, UserName = "admin", Password = password }, null, command, args);
                return true;
            }
            catch (DeviceException ex)
            {
                return FailSadp(SadpErrorOf(ex));
            }
        }

        public static bool SADP_ActivateDevice(string serialNumber, string password)
        {
            // The request goes with an empty password, and the new password travels as the
            // command's argument.
            return Sadp(serialNumber, string.Empty, "ACTIVATE", password);
        }

        public static bool SADP_ResetDefaultPasswdEx(string serialNumber, string key)
        {
            // Also sent with an empty password; the key is the command's argument.
            return Sadp(serialNumber, string.Empty, "RESET", key);
        }

        public static bool SADP_ResetPasswd(string serialNumber, IntPtr resetParameters) { return FailSadp(SadpError.SADP_NOT_AVAILABLE); }

        /// <summary>
        /// Moves the device to the address and port of the network parameters.
        /// </summary>
        public static bool SADP_ModifyDeviceNetParam_V40(string macAddress, string password, IntPtr networkParameters, IntPtr retryParameters, uint size)
        {
            // Only the IPv4 address and port are taken from the structure, and the device is
            // looked up by the MacKey form of macAddress.
            Sadp_DeviceNetworkParam network = (Sadp_DeviceNetworkParam)Marshal.PtrToStructure(networkParameters, typeof(Sadp_DeviceNetworkParam));
            return Sadp(MacKey(macAddress), password, "NETWORK", Text(network.Ipv4Address), network.Port);
        }

        public static bool SADP_GetDeviceConfig(string serialNumber, uint configType, IntPtr inBuffer, uint inSize, IntPtr outBuffer, uint outSize) { return FailSadp(SadpError.SADP_NOT_AVAILABLE); }

        /// <summary>
        /// Filled by Found and handed to the discovery callback; IpV6MaskLen and SupportXmlResetPw
        /// are left at zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceInfo
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SerialNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] MacAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] IpV4Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Subnet;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Gateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
            public byte[] Ipv6Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 46)]
            public byte[] Ipv6Gateway;
            public byte IpV6MaskLen;
            public ushort Port;
            public ushort HttpPort;
            public byte DhcpEnabled;
            public byte Activated;
            public int SupportXmlResetPw;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SoftwareVersion;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
            public byte[] Description;
        }

        /// <summary>
        /// NET_DVR_ModifyDeviceNetParam_V40 reads the whole structure from the caller's pointer but
        /// sends only Ipv4Address and Port.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceNetworkParam
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4SubnetMask;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Ipv4Gateway;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] Ipv6Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] Ipv6Gateway;
            public byte IpV6MaskLen;
            public byte DhcpEnable;
            public ushort Port;
            public ushort HttpPort;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_DeviceNetworkRetryPram
        {
            public uint RetryModifyTime;
            public uint SurplusLockTime;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_ResetParam
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
            public string Password;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string AuthorizedResetFile;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Sadp_Safe_Code
        {
            public uint CodeSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 384)]
            public string DeviceCode;
        }

        /// <summary>
        /// Written by NET_DVR_Login_V30 when a buffer is given; the serial number is zero-padded to
        /// 48 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct DeviceInfo_V30
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] SerialNumber;
            public byte ChannelCount;
            public byte StartChannel;
        }

        /// <summary>
        /// Both fields hold packed numbers made by NET_DVR_GetDVRConfig.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICECFG_V40
        {
            public uint FirmwareVersion;
            public uint FirmwareDateYyMmDd;
        }

        /// <summary>
        /// Fixed-size, zero-padded fields; Text strips the padding when they are read back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_USER_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] UserName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Password;
        }

        /// <summary>
        /// Must hold exactly 32 entries for marshaling, as NET_DVR_GetDVRConfig fills them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_USER_V40
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public NET_DVR_USER_INFO[] User;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_JPEGPARA
        {
            public ushort PicSize;
            public ushort PicQuality;
        }
    }
}
