/*
 * Sends 30 identical sensor alarms from one device address through a new SpamFilter and expects
 * exactly 20 to pass. It then checks that another address still passes, and that turning the
 * filter off lets the flooding device through.
 */
using FenvoBex.Hal;
using FenvoBex.TruNav.Server;
using Xunit;

namespace Server.Tests
{
    public class SpamFilterTests
    {
        [Fact] // S6
        public void FloodFromOneDeviceIsDroppedWhileOtherDevicesPass()
        {
            var filter = new SpamFilter();
            var flood = new Notification(NotificationType.GtSensorAlarm) { DeviceAddress = "127.0.0.5" };
            int passed = 0;
            for (int i = 0; i < 30; i++)
            {
                passed += filter.IsSpam(flood) ? 0 : 1;
            }

            Assert.Equal(20, passed);
            Assert.False(filter.IsSpam(new Notification(NotificationType.GtSensorAlarm) { DeviceAddress = "127.0.0.6" }));
            filter.SpamFilterEnabled = false;
            Assert.False(filter.IsSpam(flood));
        }
    }
}
