/*
 * These tests make two round trips through saved settings, each after ClientMachine.Use and an
 * administrator login. In the first, client limits are written through ClientSettings and the
 * machine's Save, then read back with SettingsMachine.Load. In the second, a custom notification
 * with a door condition is saved through the data store and read back from it.
 */
using System.Collections.Generic;
using System.Linq;
using FenvoBex.Hal;
using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ClientSettingsSaved_AreReadBackFromSettingsXml()
        {
            ClientMachine.Use();
            ClientMachine.LogInAdministrator();
            var clientSettings = new ClientSettings();
            clientSettings.Populate();

            clientSettings.MaxMainStream = 8;
            clientSettings.MaxCpuUsageLimit = 60;
            // SaveState comes before Machine.Save, and only the second writes the file that Load
            // reads.
            clientSettings.SaveState();
            Builder.CoordinatorSettings.Machine.Save();

            var saved = SettingsMachine.Load();
            Assert.Equal(8, saved.MaxMainStream);
            // The 60 set as MaxCpuUsageLimit is read back as CpuCopThreshold.
            Assert.Equal(60, saved.CpuCopThreshold);
        }

        [Fact]
        public void DoorConditionOfACustomNotification_IsReadBackAsAccessControl()
        {
            ClientMachine.Use();
            ClientMachine.LogInAdministrator();
            var rule = new CustomNotification { Title = "Door" };
            // The condition holds a panel with Id 3, a door with Id 4 and an empty list of
            // notification types.
            rule.NotificationConditions.Add(new CustomNotificationCondition(new AccessControlPanel { Id = 3 }, new AccessControlDoor { Id = 4 }, new List<NotificationType>()));
            Builder.CoordinatorDataStore.SettingsCustomNotificationSave(new SettingsCustomNotification { CustomNotifications = { rule } });

            // The rule list read back must hold exactly one rule with one condition, and that
            // condition must report IsAccessControl.
            Assert.True(Builder.CoordinatorDataStore.CustomNotificationGet().CustomNotifications.Single().NotificationConditions.Single().IsAccessControl);
        }
    }
}
