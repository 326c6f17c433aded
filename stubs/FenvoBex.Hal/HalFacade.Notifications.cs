// Part of the HalFacade stand-in: alarm notifications. A device is told to push its events to this
// computer's listener on the device's NotificationPort ("NOTIFY <port>"); each event arrives as one
// line "EVENT <type> <cameras> <inputs> <outputs> <mac> <address> <port> <ticks> <message>" (lists
// comma separated, "-" for none, the message URL-escaped) and is raised as NotificationReceived.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FenvoBex.Hal
{
    public partial class HalFacade
    {
        private readonly Dictionary<int, TcpListener> _listeners = new Dictionary<int, TcpListener>();
        private readonly List<Device> _notifyingDevices = new List<Device>();

        public void NotificationsStart(List<Device> devices)
        {
            foreach (Device device in devices)
            {
                NotificationsStart(device);
            }
        }

        public void NotificationsStart(Device device)
        {
            Remember();
            if (device.NotificationPort <= 0)
            {
                device.NotificationPort = DefaultNotificationPort(device.Type);
            }
            if (device.NotificationPort <= 0)
            {
                return;
            }
            lock (_listeners)
            {
                if (!_listeners.ContainsKey(device.NotificationPort))
                {
                    TcpListener listener = new TcpListener(IPAddress.Loopback, device.NotificationPort);
                    try
                    {
                        listener.Start();
                    }
                    catch (SocketException ex)
                    {
                        Raise(LogWarning, string.Format("Notifications of {0} not received: port {1}: {2}", device.Title, device.NotificationPort, ex.Message));
                        return;
                    }
                    _listeners.Add(device.NotificationPort, listener);
                    Thread thread = new Thread(() => Listen(listener));
                    thread.IsBackground = true;
                    thread.Start();
                    Info(string.Format("Listening for notifications on port {0}", device.NotificationPort));
                }
                if (!_notifyingDevices.Contains(device))
                {
                    _notifyingDevices.Add(device);
                }
            }
            Queue(() => RecorderClient.Request(device, "NOTIFY", device.NotificationPort));
        }

        public void NotificationsStop(List<Device> devices)
        {
            foreach (Device device in devices)
            {
                NotificationsStop(device);
            }
        }

        /// <summary>
        /// Tells the device to stop pushing, and closes the port's listener when no other device
        /// uses it.
        /// </summary>
        public void NotificationsStop(Device device)
        {
            lock (_listeners)
            {
                if (!_notifyingDevices.Remove(device))
                {
                    return;
                }
                int port = device.NotificationPort;
                TcpListener listener;
                if (!_notifyingDevices.Any(d => d.NotificationPort == port) && _listeners.TryGetValue(port, out listener))
                {
                    _listeners.Remove(port);
                    listener.Stop();
                }
            }
            Queue(() => RecorderClient.Request(device, "UNNOTIFY", device.NotificationPort));
        }

        /// <summary>
        /// The port a device family pushes its notifications to unless the device has one (the
        /// defaults of the server's NotificationWriter settings); 0 for families without one.
        /// </summary>
        private static int DefaultNotificationPort(DeviceType type)
        {
            string family = type.ToString();
            if (family.StartsWith("Hik") || family.StartsWith("GoVision"))
            {
                return 5001;
            }
            if (family.StartsWith("Dyn"))
            {
                return 5000;
            }
            switch (type)
            {
                case DeviceType.EverfocusNvr:
                    return 1600;
                case DeviceType.VisNvrDvr:
                    return 4444;
                case DeviceType.GtWin4000:
                case DeviceType.GtWin2000:
                case DeviceType.EmHunter:
                case DeviceType.SpWin4000Server:
                case DeviceType.SpWin4000Client:
                case DeviceType.SpWin2000:
                case DeviceType.CctvRelay:
                    return 1027;
            }
            return 0;
        }

        private void NotificationsStopAll()
        {
            lock (_listeners)
            {
                foreach (TcpListener listener in _listeners.Values)
                {
                    listener.Stop();
                }
                _listeners.Clear();
                _notifyingDevices.Clear();
            }
        }

        private void Listen(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        using (client)
                        using (StreamReader reader = new StreamReader(client.GetStream()))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                Notification notification = ParseNotification(line);
                                if (notification != null)
                                {
                                    Raise(NotificationReceived, notification);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Raise(LogWarning, "Notification not read: " + ex.Message);
                    }
                });
            }
        }

        private static Notification ParseNotification(string line)
        {
            string[] fields = line.Split(' ');
            if (fields.Length < 10 || fields[0] != "EVENT")
            {
                return null;
            }
            Notification notification = new Notification(EnumText.Parse(fields[1], NotificationType.Unknown));
            notification.CameraNumbers = Numbers(fields[2]);
            notification.PortInputs = Numbers(fields[3]);
            notification.PortOutputs = Numbers(fields[4]);
            notification.MacAddress = fields[5];
            notification.DeviceAddress = fields[6];
            notification.Timestamp = new DateTime(long.Parse(fields[8], CultureInfo.InvariantCulture));
            notification.Message = Uri.UnescapeDataString(fields[9]);
            return notification;
        }

        private static List<int> Numbers(string list)
        {
            return list == "-" ? new List<int>() : list.Split(',').Select(n => int.Parse(n, CultureInfo.InvariantCulture)).ToList();
        }
    }
}
