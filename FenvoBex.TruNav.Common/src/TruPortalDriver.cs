/*
 * Drives an access-control panel over its JSON HTTP service. Send builds the URL from scheme,
 * address and port, logs in when no session key is held, and hands off to Request, which attaches
 * the key and deserializes the answer. Configuration retrieval and door commands pass each
 * returned door through UpdateDoor, which derives the panel door's state. Notifications start by
 * reading the newest event id, then a background thread polls for later events until the shared
 * volatile stop flag is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using FenvoBex.Hal;
using FenvoBex.TruNav.Common.TruPortal.Json_Dtos;
using Device = FenvoBex.TruNav.Common.TruPortal.Json_Dtos.Device;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Driver for TruPortal access-control panels. The panel speaks JSON over HTTP: POST api/auth
    /// with an Authentication gives a SessionKey, sent in the "sessionKey" header of every other
    /// call. Doors, readers, devices and persons make up the panel's configuration; a door command
    /// is a POST to api/doors/{id}/{command} (api/doors/{command} for all doors) and answers the
    /// door with its new state; api/events lists the panel's events, which are polled for new ones
    /// while notifications run.
    /// </summary>
    public class TruPortalDriver : AccessControlDriver
    {
        /// <summary>
        /// Pause between two polls in PollEvents, including after a failed poll.
        /// </summary>
        private const int NotificationPollMilliseconds = 1000;

        /// <summary>
        /// Null until Authenticate succeeds, and again after DisconnectSync; Send logs in whenever
        /// it finds it null.
        /// </summary>
        private string _sessionKey;
        private Thread _notificationThread;
        /// <summary>
        /// Volatile because NotificationStop sets it on the caller's thread while PollEvents reads
        /// it on the polling thread.
        /// </summary>
        private volatile bool _notificationStopRequested;

        public TruPortalDriver(AccessControlPanel panel)
            : base(panel)
        {
        }

        public override void ConnectSync()
        {
            Authenticate();
        }

        public override void DisconnectSync()
        {
            NotificationStop();
            // Clearing the key makes the next Send log in again.
            _sessionKey = null;
        }

        /// <summary>
        /// Reads the doors (with their readers), devices and persons of the panel.
        /// </summary>
        public override void ConfigurationPanelRetrieve()
        {
            // All four lists are fetched before anything is cleared, so a failing request throws
            // with the previous configuration still in place.
            List<Door> doors = Get<List<Door>>("api/doors");
            List<Reader> readers = Get<List<Reader>>("api/readers");
            List<Device> devices = Get<List<Device>>("api/devices");
            List<Person> persons = Get<List<Person>>("api/persons");

            _panel.Doors.Clear();
            foreach (Door door in doors)
            {
                AccessControlDoor accessControlDoor = new AccessControlDoor { Id = door.id, Panel = _panel, ParrentId = _panel.Id };
                UpdateDoor(accessControlDoor, door);
                _panel.Doors.Add(accessControlDoor);
            }

            _panel.Readers.Clear();
            // Readers are handled after doors because GetDoor looks up the doors just added. Only
            // an In reader becomes the door's ReaderId, and when a door has several, the last one
            // listed wins.
            foreach (Reader reader in readers)
            {
                _panel.Readers.Add(new AccessControlReader { Id = reader.id, Title = reader.name, Name = reader.name, DoorId = reader.doorId, Panel = _panel, State = AccessConntrolReaderState.CardOnly });
                AccessControlDoor door = _panel.GetDoor(reader.doorId);
                if (door != null && reader.direction == "In")
                    door.ReaderId = reader.id;
            }

            _panel.Devices.Clear();
            foreach (Device device in devices)
            {
                _panel.Devices.Add(new AccessControlDevice { Id = device.id, Title = device.name, Panel = _panel });
            }

            _panel.Persons.Clear();
            foreach (Person person in persons)
            {
                _panel.Persons.Add(new AccessControlPerson { Id = person.id, Panel = _panel, FirstName = person.firstname, MiddleName = person.middlename, LastName = person.lastname, Title = person.ToString() });
            }
        }

        public override void DoorOpen(AccessControlDoor door)
        {
            DoorCommand(door, AccessConntrolDoorCommand.Open, "open");
        }

        public override void DoorUnlock(AccessControlDoor door)
        {
            DoorCommand(door, AccessConntrolDoorCommand.Unlock, "unlock");
        }

        public override void DoorLockOut(AccessControlDoor door)
        {
            DoorCommand(door, AccessConntrolDoorCommand.Lockout, "lockout");
        }

        public override void DoorReinstate(AccessControlDoor door)
        {
            DoorCommand(door, AccessConntrolDoorCommand.Reinstate, "reinstate");
        }

        public override void DoorSecure(AccessControlDoor door)
        {
            DoorCommand(door, AccessConntrolDoorCommand.Lock, "secure");
        }

        public override void DoorsReinstate(AccessControlPanel panel)
        {
            DoorsCommand(panel, AccessConntrolDoorCommand.Reinstate, "reinstate");
        }

        public override void DoorsUnlock(AccessControlPanel panel)
        {
            DoorsCommand(panel, AccessConntrolDoorCommand.Unlock, "unlock");
        }

        public override void DoorsLockOut(AccessControlPanel panel)
        {
            DoorsCommand(panel, AccessConntrolDoorCommand.Lockout, "lockout");
        }

        public override List<AccessControlEvent> GetEventsForDoor(AccessControlDoor door)
        {
            return ToAccessControlEvents(Get<List<Event>>("api/events?deviceId=" + door.Id));
        }

        public override List<AccessControlEvent> GetEventsForPanel(AccessControlPanel panel)
        {
            return ToAccessControlEvents(Get<List<Event>>("api/events"));
        }

        /// <summary>
        /// Polls the panel for events newer than the last one seen at the start, and raises each as
        /// a notification.
        /// </summary>
        public override void NotifcationStart()
        {
            // A second start does nothing while a thread is recorded.
            if (_notificationThread != null)
                return;

            // Example: events listed with ids 5, 6, 7 give lastEventId 7, so the first poll asks
            // for afterId=7, and an empty log starts from 0. The id taken is that of the last
            // listed event, so events already on the panel are not raised.
            List<Event> events = Get<List<Event>>("api/events");
            int lastEventId = events.Count == 0 ? 0 : events[events.Count - 1].id;

            _notificationStopRequested = false;
            _notificationThread = new Thread(() => PollEvents(lastEventId));
            _notificationThread.Name = "TruPortal notifications " + _panel.Address;
            // A background thread, so it does not keep the process alive.
            _notificationThread.IsBackground = true;
            _notificationThread.Start();
        }

        public override void NotificationStop()
        {
            _notificationStopRequested = true;
            // Only the flag and the reference are reset; the polling thread ends by itself the
            // next time it checks the flag.
            _notificationThread = null;
        }

        private void PollEvents(int lastEventId)
        {
            while (!_notificationStopRequested)
            {
                try
                {
                    // lastEventId advances with each event received, so the next poll asks only
                    // for events after the last one handled.
                    foreach (Event panelEvent in Get<List<Event>>("api/events?afterId=" + lastEventId))
                    {
                        lastEventId = panelEvent.id;
                        // The flag is checked again for each event, so no notification is raised
                        // within a batch once a stop has been requested.
                        if (!_notificationStopRequested)
                            FireNotificationReceived(_panel, ToNotification(panelEvent));
                    }
                }
                catch (Exception ex)
                {
                    // A failed poll is logged as a warning and retried after the pause;
                    // lastEventId keeps its value, so the next poll resumes after the last event
                    // handled.
                    FireLogWarning(ex.Message);
                }
                Thread.Sleep(NotificationPollMilliseconds);
            }
        }

        private NotificationAccessControl ToNotification(Event panelEvent)
        {
            NotificationAccessControl notification = new NotificationAccessControl(GetNotificationType(panelEvent.type));
            notification.DeviceAddress = _panel.Address;
            notification.Message = panelEvent.ToString();
            notification.Timestamp = panelEvent.DateTime.ToLocalTime();
            // DoorId is 0 when the event's device is not one of the panel's doors, while DeviceId
            // always carries the panel's id.
            notification.DoorId = _panel.HasDoor(panelEvent.deviceId) ? panelEvent.deviceId : 0;
            notification.DeviceId = panelEvent.deviceId;
            notification.PersonId = panelEvent.personId;
            notification.PersonName = panelEvent.personName;
            return notification;
        }

        /// <summary>
        /// Event type codes of the panel's event log.
        /// </summary>
        private static NotificationType GetNotificationType(int eventType)
        {
            switch (eventType)
            {
                case 1: return NotificationType.DoorLocked;
                case 2: return NotificationType.DoorUnlocked;
                case 3: return NotificationType.DoorOpen;
                case 4: return NotificationType.DoorLockout;
                case 5: return NotificationType.DoorForcedOpen;
                case 6: return NotificationType.DoorHeldOpen;
                case 7: return NotificationType.DoorClosed;
                // Any code not listed above maps to DoorUnknown.
                default: return NotificationType.DoorUnknown;
            }
        }

        private static List<AccessControlEvent> ToAccessControlEvents(List<Event> events)
        {
            List<AccessControlEvent> accessControlEvents = new List<AccessControlEvent>();
            foreach (Event panelEvent in events)
            {
                // A missing person name becomes an empty string; the other fields are copied as
                // the panel sent them.
                accessControlEvents.Add(new AccessControlEvent
                {
                    Id = panelEvent.id, Type = panelEvent.type, Description = panelEvent.description, PersonId = panelEvent.personId,
                    PersonName = panelEvent.personName ?? string.Empty, DeviceId = panelEvent.deviceId, DeviceName = panelEvent.deviceName,
                    Timestamp = panelEvent.timestamp
                });
            }
            return accessControlEvents;
        }

        private void DoorCommand(AccessControlDoor door, AccessConntrolDoorCommand command, string name)
        {
            // The POST answers with the door in its new state. Example: DoorOpen on door 12 posts
            // api/doors/12/open. LastCommand is set only after the answer is applied, so a failed
            // request leaves it unchanged.
            UpdateDoor(door, Send<Door>("POST", string.Format("api/doors/{0}/{1}", door.Id, name), null));
            door.LastCommand = command;
        }

        private void DoorsCommand(AccessControlPanel panel, AccessConntrolDoorCommand command, string name)
        {
            // The panel answers with its doors. Those not in the given panel's Doors list, for
            // example before ConfigurationPanelRetrieve has run, are skipped.
            foreach (Door door in Send<List<Door>>("POST", "api/doors/" + name, null))
            {
                AccessControlDoor accessControlDoor = panel.GetDoor(door.id);
                if (accessControlDoor == null)
                    continue;
                UpdateDoor(accessControlDoor, door);
                accessControlDoor.LastCommand = command;
            }
        }

        /// <summary>
        /// A tampered door reads as tampered whatever its lock state.
        /// </summary>
        private static void UpdateDoor(AccessControlDoor accessControlDoor, Door door)
        {
            accessControlDoor.Title = door.name;
            AccessConntrolDoorState state;
            // Tamper flags take precedence in this order: reader, request-to-exit, auxiliary.
            // Otherwise the state text is parsed case-insensitively into the enum, so "locked"
            // gives Locked, and text that does not parse, or null, gives Offline.
            if (door.readerTamper)
                state = AccessConntrolDoorState.Tampered;
            else if (door.rteTamper)
                state = AccessConntrolDoorState.TamperedRequestToExit;
            else if (door.auxTamper)
                state = AccessConntrolDoorState.TamperedAuxiliary;
            else if (!Enum.TryParse(door.state, true, out state))
                state = AccessConntrolDoorState.Offline;
            accessControlDoor.State = state;
            // Only Locked counts as the door's default state.
            accessControlDoor.IsInDefaultState = state == AccessConntrolDoorState.Locked;
        }

        private void Authenticate()
        {
            Authentication authentication = new Authentication { username = _panel.UserName, password = _panel.Password };
            // Clearing the key first means the login request goes out without a sessionKey header,
            // and a failed login leaves no old key behind.
            _sessionKey = null;
            _sessionKey = Send<SessionKey>("POST", "api/auth", authentication).sessionKey;
        }

        private T Get<T>(string path)
        {
            return Send<T>("GET", path, null);
        }

        /// <summary>
        /// Logs in first when there is no session yet (the facade makes drivers for single calls).
        /// </summary>
        private T Send<T>(string method, string path, object body)
        {
            // api/auth is excluded so that Authenticate, which itself calls Send, does not
            // recurse.
            if (_sessionKey == null && path != "api/auth")
                Authenticate();

            return Request<T>(string.Format("{0}://{1}:{2}/{3}", _panel.UseSSL ? "https" : "http", _panel.Address, _panel.Port, path), method, body, _sessionKey);
        }

        /// <summary>
        /// One call of the panel's JSON web service, with the session key in its header when there is one.
        /// </summary>
        public static T Request<T>(string url, string method, object body, string sessionKey)
        {
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            // With no proxy and no kept connection, each call opens its own connection and times
            // out after 15 seconds.
            request.Proxy = null;
            request.KeepAlive = false;
            request.Timeout = 15000;
            request.Accept = "application/json";
            if (sessionKey != null)
                request.Headers["sessionKey"] = sessionKey;

            // Every non-GET call sends a JSON body; a POST with no body, as door commands make,
            // sends an empty body of length 0.
            if (body != null || method != "GET")
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body == null ? string.Empty : serializer.Serialize(body));
                request.ContentType = "application/json";
                request.ContentLength = bytes.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }

            // GetResponse throws a WebException on an HTTP error status, so such answers reach the
            // caller as exceptions rather than results.
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return serializer.Deserialize<T>(reader.ReadToEnd());
            }
        }
    }
}
