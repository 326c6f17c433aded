/*
 * Holds XML-serializable data for user-defined notifications. The root object keeps a list of
 * notifications. Each notification has a title, a time span in seconds and a list of conditions. A
 * condition refers either to a camera on a device or to a door on an access-control panel, and
 * IsAccessControl tells which. A condition also keeps, in memory only, a per-type occurrence time
 * that starts at DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using FenvoBex.Hal;
using System.Xml.Serialization;

namespace FenvoBex.TruNav.Common
{
    [Serializable]
    public class SettingsCustomNotification
    {
        public List<CustomNotification> CustomNotifications = new List<CustomNotification>();
    }

    [Serializable]
    public class CustomNotification
    {
        public string Title;
        public int TimeSpanInSeconds;
        public List<CustomNotificationCondition> NotificationConditions = new List<CustomNotificationCondition>();
    }

    [Serializable]
    public class CustomNotificationCondition
    {
        /// <summary>
        /// Holds a device id when IsAccessControl is false and a panel id when it is true; the next
        /// field pairs with it the same way.
        /// </summary>
        public int DeviceIdOrPanelId;
        public int CameraIdOrDoorId;
        public int ObjectCountingEnterThreshold;
        public int ObjectCountingAvailableThreshold;
        public int ObjectCountingExitThreshold;
        /// <summary>
        /// Serialized with the condition, so a door condition read back from XML stays true.
        /// </summary>
        public bool IsAccessControl;
        public List<NotificationType> NotificationTypes;

        [XmlIgnore]
        public Dictionary<NotificationType, DateTime> NotificationsOccurence
        {
            get
            {
                // Objects built by XmlSerializer go through the parameterless constructor and the
                // dictionary is not serialized, so it is filled here on first read. If
                // NotificationTypes is empty, the check repeats on every read.
                if (_notificationsOccurence.Count == 0)
                {
                    foreach (NotificationType type in NotificationTypes)
                    {
                        _notificationsOccurence.Add(type, DateTime.MinValue);
                    }
                }
            
                return _notificationsOccurence;
            }
        }

        [XmlIgnore]
        public Dictionary<NotificationType, DateTime> _notificationsOccurence = new Dictionary<NotificationType, DateTime>();

        /// <summary>
        /// Needed by XmlSerializer; it leaves NotificationTypes null until deserialization sets it.
        /// </summary>
        public CustomNotificationCondition()
        {

        }

        public CustomNotificationCondition(Device device, Camera camera, List<NotificationType> types)
        {
            DeviceIdOrPanelId = device.Id;
            CameraIdOrDoorId = camera.Id;
            IsAccessControl = false;
            NotificationTypes = types;

            _notificationsOccurence.Clear();

            // Dictionary.Add throws if the same type appears twice in the list.
            foreach (NotificationType type in NotificationTypes)
            {
                _notificationsOccurence.Add(type, DateTime.MinValue);
            }
        }

        public CustomNotificationCondition(AccessControlPanel panel, AccessControlDoor door, List<NotificationType> types)
        {
            DeviceIdOrPanelId = panel.Id;
            CameraIdOrDoorId = door.Id;
            IsAccessControl = true;
            NotificationTypes = types;

            _notificationsOccurence.Clear();

            foreach (NotificationType type in NotificationTypes)
            {
                _notificationsOccurence.Add(type, DateTime.MinValue);
            }
        }
   }
}
