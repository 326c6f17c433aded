// Stand-in for an access-control panel (part of SimPanel, see Program.cs): its doors, readers,
// devices, persons, credentials, event log and network settings in memory, served as JSON over
// HTTP. A client logs in with POST /api/auth {username, password} and sends the session key it
// gets in the "sessionKey" header of every other /api call. POST /sim/doors/{id}/{forced|held|closed}
// (HTTP basic authentication with the panel's user) acts out what happens at a door.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SimPanel
{
    public class Panel
    {
        // Event type codes of the event log.
        public const int EventLocked = 1;
        public const int EventUnlocked = 2;
        public const int EventOpened = 3;
        public const int EventLockedOut = 4;
        public const int EventForcedOpen = 5;
        public const int EventHeldOpen = 6;
        public const int EventClosed = 7;

        private readonly string _user;
        private readonly string _password;
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly List<Dictionary<string, object>> _events = new List<Dictionary<string, object>>();
        private readonly object _lock = new object();

        public string Address { get; private set; }
        public int Port { get; private set; }
        public string MacAddress { get; private set; }
        public string SerialNumber { get; private set; }
        public List<Dictionary<string, object>> Doors = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> Readers = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> Devices = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> Persons = new List<Dictionary<string, object>>();
        public List<Dictionary<string, object>> Credentials = new List<Dictionary<string, object>>();
        public Dictionary<string, object> Network = new Dictionary<string, object>();

        public Panel(string address, int port, string user, string password, int doorCount)
        {
            Address = address;
            Port = port;
            _user = user;
            _password = password;
            MacAddress = string.Format("001018{0:X2}{1:X4}", IPAddress.Parse(address).GetAddressBytes()[3], port);
            SerialNumber = "SIM" + MacAddress;
            Devices.Add(Item("id", 1, "name", "Controller"));
            for (int i = 1; i <= doorCount; i++)
            {
                Doors.Add(Item("id", i, "name", "Door " + i, "state", "Locked", "readerTamper", false, "rteTamper", false, "auxTamper", false));
                Readers.Add(Item("id", 2 * i - 1, "name", string.Format("Door {0} reader in", i), "doorId", i, "direction", "In"));
                Readers.Add(Item("id", 2 * i, "name", string.Format("Door {0} reader out", i), "doorId", i, "direction", "Out"));
                Devices.Add(Item("id", 1 + i, "name", "Door module " + i));
            }
            Persons.Add(Item("id", 1, "firstname", "Ada", "middlename", "", "lastname", "Byron"));
            Persons.Add(Item("id", 2, "firstname", "Alan", "middlename", "M", "lastname", "Turing"));
            foreach (Dictionary<string, object> person in Persons)
            {
                Credentials.Add(Item("id", person["id"], "personId", person["id"], "cardNumber", (1000 + (int)person["id"]).ToString(),
                    "issueCode", 0, "pin", 0, "accessLevels", new List<int> { 1 }));
            }
            Network = Item("address", address, "subnetMask", "255.0.0.0", "gateway", "127.0.0.1", "dhcp", false);
        }

        private static Dictionary<string, object> Item(params object[] pairs)
        {
            Dictionary<string, object> item = new Dictionary<string, object>();
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                item[(string)pairs[i]] = pairs[i + 1];
            }
            return item;
        }

        public void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status = 200;
            object answer;
            try
            {
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
                lock (_lock)
                {
                    answer = Answer(request, path, body, ref status);
                }
            }
            catch (Exception ex)
            {
                status = 400;
                answer = Item("error", ex.Message);
            }
            if (status != 200)
            {
                Console.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url.PathAndQuery, status);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(_json.Serialize(answer));
            try
            {
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (ObjectDisposedException)
            {
                // HttpListener has answered the request itself (a POST without a length).
            }
        }

        private object Answer(HttpListenerRequest request, string[] path, string body, ref int status)
        {
            string method = request.HttpMethod;
            if (path.Length == 2 && path[0] == "api" && path[1] == "auth" && method == "POST")
            {
                Dictionary<string, object> login = _json.Deserialize<Dictionary<string, object>>(body);
                if (!_user.Equals(login["username"]) || !_password.Equals(login["password"]))
                {
                    status = 401;
                    return Item("error", "Invalid user name or password");
                }
                string key = Guid.NewGuid().ToString("N");
                _sessions[key] = _user;
                return Item("sessionKey", key);
            }
            if (path.Length == 2 && path[0] == "api" && path[1] == "network" && method == "GET")
            {
                return Network;
            }
            string user = null;
            if (path[0] == "api" && !_sessions.TryGetValue(request.Headers["sessionKey"] ?? string.Empty, out user)
                || path[0] == "sim" && !BasicAuthenticated(request))
            {
                status = 401;
                return Item("error", "Not logged in");
            }
            if (path[0] == "sim" && path.Length == 4 && path[1] == "doors" && method == "POST")
            {
                return DoorEvent(Door(path[2]), path[3], "");
            }
            if (path[0] != "api" || path.Length < 2)
            {
                status = 404;
                return Item("error", "Not found");
            }
            switch (path[1] + (path.Length > 2 ? "/" : "") + method)
            {
                case "doorsGET": return Doors;
                case "readersGET": return Readers;
                case "devicesGET": return Devices;
                case "personsGET": return Persons;
                case "credentialsGET": return Credentials;
                case "eventsGET": return Events(request.QueryString["deviceId"], request.QueryString["afterId"]);
                case "networkPUT":
                    foreach (KeyValuePair<string, object> setting in _json.Deserialize<Dictionary<string, object>>(body))
                    {
                        Network[setting.Key] = setting.Value;
                    }
                    return Network;
                case "doors/POST":
                    if (path.Length == 3)
                    {
                        return Doors.Select(door => DoorCommand(door, path[2], user)).ToList();
                    }
                    return DoorCommand(Door(path[2]), path[3], user);
            }
            status = 404;
            return Item("error", "Not found");
        }

        private bool BasicAuthenticated(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("Basic "))
            {
                return false;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))) == _user + ":" + _password;
        }

        private Dictionary<string, object> Door(string id)
        {
            Dictionary<string, object> door = Doors.FirstOrDefault(d => d["id"].ToString() == id);
            if (door == null)
            {
                throw new ArgumentException("No door " + id);
            }
            return door;
        }

        /// <summary>
        /// A command from a client: open (a momentary release), unlock, lockout, reinstate (back to
        /// the door's normal locked state) or secure.
        /// </summary>
        private Dictionary<string, object> DoorCommand(Dictionary<string, object> door, string command, string user)
        {
            switch (command.ToLowerInvariant())
            {
                case "open": return Change(door, "Open", EventOpened, "opened", user);
                case "unlock": return Change(door, "Unlocked", EventUnlocked, "unlocked", user);
                case "lockout": return Change(door, "LockedOut", EventLockedOut, "locked out", user);
                case "reinstate": return Change(door, "Locked", EventLocked, "reinstated", user);
                case "secure": return Change(door, "Locked", EventLocked, "secured", user);
            }
            throw new ArgumentException("Unknown door command " + command);
        }

        /// <summary>
        /// What happens at the door itself: forced open, held open, or closed again.
        /// </summary>
        private Dictionary<string, object> DoorEvent(Dictionary<string, object> door, string what, string user)
        {
            switch (what.ToLowerInvariant())
            {
                case "forced": return Change(door, "ForcedOpen", EventForcedOpen, "forced open", user);
                case "held": return Change(door, "HeldOpen", EventHeldOpen, "held open", user);
                case "closed": return Change(door, "Locked", EventClosed, "closed", user);
            }
            throw new ArgumentException("Unknown door event " + what);
        }

        private Dictionary<string, object> Change(Dictionary<string, object> door, string state, int type, string text, string user)
        {
            door["state"] = state;
            _events.Add(Item("id", _events.Count + 1, "type", type, "description", string.Format("{0} {1}", door["name"], text),
                "personId", 0, "personName", user, "deviceId", door["id"], "deviceName", door["name"],
                "timestamp", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds));
            return door;
        }

        private List<Dictionary<string, object>> Events(string deviceId, string afterId)
        {
            return _events.Where(e => (deviceId == null || e["deviceId"].ToString() == deviceId)
                && (afterId == null || (int)e["id"] > int.Parse(afterId))).ToList();
        }
    }
}
