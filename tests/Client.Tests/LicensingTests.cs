using FenvoBex.TruNav.Client;
using FenvoBex.TruNav.Common;
using Xunit;

namespace Client.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void LicenceTheLicensingServiceRefuses_IsShownInvalid()
        {
            var dataStore = ClientMachine.Use();
            var licensing = new CoordinatorLicensingUi(dataStore.CoordinatorLicensing);

            licensing.License = dataStore.LicenseValidate();

            Assert.False(licensing.License.IsPermanent);
            Assert.Equal(CoordinatorText.GetText(TextId.MsgLicenseStatusIsInvalid), licensing.LicenseStatusMessage);
        }
    }
}
