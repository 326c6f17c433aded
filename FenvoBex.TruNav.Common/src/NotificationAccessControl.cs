/*
 * Notification carrying the person, door and device ids and the person's name of an access-control
 * event.
 */
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class NotificationAccessControl: Notification
    {
        public int PersonId; 
        public string PersonName;
        public int DoorId;
        public int DeviceId;

        public NotificationAccessControl(NotificationType type) : base(type)
        {}
    }
}
