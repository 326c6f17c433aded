// Stand-in for the device layer FenvoBex.Hal's NotificationInfo: the counts an object counting event carries.
namespace FenvoBex.Hal
{
    public class NotificationInfo
    {
        public int EnterCount { get; set; }
        public int LeaveCount { get; set; }
    }
}
