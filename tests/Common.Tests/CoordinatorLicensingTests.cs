/*
 * Checks that, on a fresh machine folder without a licence, both reading and validating the
 * licence leave pro features off. Validation must end Invalid with zero evaluation days, and a
 * made-up key is refused for this computer's id.
 */
using FenvoBex.TruNav.Common;
using Xunit;

namespace Common.Tests
{
    public class CoordinatorLicensingTests
    {
        [Fact]
        public void RefusedLicenceEndsInvalidWithProFeaturesOff()
        {
            MachineFolder.Use();
            CoordinatorLicensing licensing = new CoordinatorLicensing();

            License license = licensing.LicenseGet();
            Assert.False(license.IsFeatureProEnabled);
            Assert.Equal(licensing.ComputerId, license.ComputerId);

            license = licensing.LicenseValidate();
            Assert.Equal(LicenseStatus.Invalid, license.Status);
            Assert.False(license.IsFeatureProEnabled);
            Assert.Equal(0, license.DaysRemainingInEvaluationPeriod);

            string message = string.Empty;
            Assert.False(licensing.IsLicenseKeyValid("ABCDE-12345-FGHIJ", licensing.ComputerId, ref message));
        }
    }
}
