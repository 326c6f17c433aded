// Stand-in for the device layer FenvoBex.Hal's Notification: an alarm or event a device reported.
using System;
using System.Collections.Generic;

namespace FenvoBex.Hal
{
    public class Notification
    {
        public Notification()
        {
            CameraNumbers = new List<int>();
            PortInputs = new List<int>();
            PortOutputs = new List<int>();
            Timestamp = DateTime.Now;
        }

        public Notification(NotificationType type)
            : this()
        {
            Type = type;
        }

        public NotificationType Type { get; private set; }
        public DateTime Timestamp { get; set; }
        public string DeviceAddress { get; set; }
        public string MacAddress { get; set; }
        public string Message { get; set; }
        public List<int> CameraNumbers { get; set; }
        public List<int> PortInputs { get; set; }
        public List<int> PortOutputs { get; set; }

        /// <summary>
        /// Event-specific data, a NotificationInfo for object counting.
        /// </summary>
        public object Tag { get; internal set; }
    }
}
