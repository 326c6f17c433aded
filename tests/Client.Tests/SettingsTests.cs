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
            clientSettings.SaveState();
            // SaveState changes the machine settings in memory. Save writes them, and only then
            // can Load read them back.
            Builder.CoordinatorSettings.Machine.Save();

            var saved = SettingsMachine.Load();
            Assert.Equal(8, saved.MaxMainStream);
            // MaxCpuUsageLimit is read back as CpuCopThreshold.
            Assert.Equal(60, saved.CpuCopThreshold);
        }
    }
}
