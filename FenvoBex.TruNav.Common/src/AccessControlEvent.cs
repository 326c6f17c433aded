/*
 * Access-control event record with ids, a type, person and device names, a Unix-seconds timestamp,
 * a display string and a UTC DateTime derived from that timestamp.
 */
using System;
using FenvoBex.Hal;

namespace FenvoBex.TruNav.Common
{
    public class AccessControlEvent
    {
        public long Timestamp;

        public int Id { get; set; }
        public int Type { get; set; }
        public int PersonId { get; set; }
        public string PersonName { get; set; }
        public int DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string Description { get; set; }
        public override string ToString()
        {
            // When PersonName has characters the description is followed by the name in brackets,
            // as in Description [PersonName]; an empty name yields the bare description.
            if (PersonName.Length > 0)
            {
                return String.Format("{0} [{1}]", Description, PersonName);
            }
            return Description;
        }
        
        /// <summary>
        /// Timestamp holds Unix seconds; for example 86400 gives 1970-01-02 00:00 PRIDEVIO.
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                return dateTime.AddSeconds(Timestamp);
            }
        }
    }
}
