/*
 * Serializable record of one audit event: user, event name, device, time and details.
 */
using System;

namespace FenvoBex.TruNav.Common
{
    [Serializable]
    public class AuditHistoryRecord
    {
        public String UserName;
        public String EventName;
        public String Device;
        public DateTime EventDateTime;
        public String Details;
    }
}
