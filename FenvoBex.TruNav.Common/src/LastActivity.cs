/*
 * Holds one timestamp per kind of stored entity, from cameras and devices to maps, users,
 * websites, access-control panels and logical views, plus a notification purge time.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Last-change time per entity type; every field starts at local construction time, not PRIDEVIO.
    /// </summary>
    public class LastActivity
    {
        /// <summary>
        /// DateTime.Now gives local time with Kind set to Local, so comparing these with UTC values
        /// needs a conversion first.
        /// </summary>
        public DateTime Camera = DateTime.Now;
        public DateTime CustomView = DateTime.Now;
        public DateTime Device = DateTime.Now;
        public DateTime DeviceFolder = DateTime.Now;
        public DateTime Diagnostic = DateTime.Now;
        public DateTime Group = DateTime.Now;
        public DateTime Licensing = DateTime.Now;
        public DateTime Map = DateTime.Now;
        public DateTime MapFolder = DateTime.Now;
        public DateTime Notification = DateTime.Now;
        public DateTime Ptz = DateTime.Now;
        public DateTime ScheduledTask = DateTime.Now;
        public DateTime Settings = DateTime.Now;
        public DateTime User = DateTime.Now;
        public DateTime WebSite = DateTime.Now;
        public DateTime WebSiteFolder = DateTime.Now;

        public DateTime AccessControlPanel = DateTime.Now;
        public DateTime AccessControlPanelFolder = DateTime.Now;
        
        public DateTime LogicalView = DateTime.Now;
        public DateTime LogicalViewFolder = DateTime.Now;

        public DateTime NotificationPurge = DateTime.Now;
    }
}
