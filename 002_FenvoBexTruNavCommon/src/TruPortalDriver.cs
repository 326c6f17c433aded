// Stand-in for the TruPortal access-control panel driver (a device's protocol, not available
// here): it keeps the base driver's behaviour, so a panel connects, holds no doors and has no
// events.
namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Driver for TruPortal access-control panels.
    /// </summary>
    public class TruPortalDriver : AccessControlDriver
    {
        public TruPortalDriver(AccessControlPanel panel)
            : base(panel)
        {
        }
    }
}
