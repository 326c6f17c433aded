/*
 * Turns a license's status into text for display. Each known LicenseStatus value maps to one
 * CoordinatorText lookup by TextId, so changing wording means changing the text source, not this
 * switch.
 */
namespace FenvoBex.TruNav.Common
{
    public class LicenseStatusConverter
    {
        public static string GetDisplayText(License license)
        {
            // A missing license object gets the same no-license text as LicenseStatus.None, so
            // callers can pass null safely.
            if (license == null)
                return CoordinatorText.GetText(TextId.Licensing_NoLicenseAvailable);

            switch (license.Status)
            {
                case LicenseStatus.None:
                    return CoordinatorText.GetText(TextId.Licensing_NoLicenseAvailable);

                case LicenseStatus.PreEvaluation:
                    return CoordinatorText.GetText(TextId.Licensing_StatusPreEvaluation);

                case LicenseStatus.Permanent:
                    return CoordinatorText.GetText(TextId.Licensing_StatusPurchased);

                case LicenseStatus.Evaluating:
                    return CoordinatorText.GetText(TextId.Licensing_StatusEvaluating);

                case LicenseStatus.Invalid:
                    return CoordinatorText.GetText(TextId.Licensing_InvalidLicense);

                case LicenseStatus.ProductInvalid:
                    return CoordinatorText.GetText(TextId.Licensing_StatusInvalidProduct);

                case LicenseStatus.VersionInvalid:
                    return CoordinatorText.GetText(TextId.Licensing_StatusInvalidVersion);

                case LicenseStatus.Expired:
                    return CoordinatorText.GetText(TextId.Licensing_StatusExpired);

                // Tampered is shown with the locked text. CoordinatorLicensing reports Tampered
                // after it overwrites the customer key with "locked".
                case LicenseStatus.Tampered:
                    return CoordinatorText.GetText(TextId.Licensing_StatusLocked);

                case LicenseStatus.MachineInvalid:
                    return CoordinatorText.GetText(TextId.Licensing_StatusInvalidComputer);

                case LicenseStatus.NeedsActivation:
                    return CoordinatorText.GetText(TextId.Licensing_StatusNeedsActiviation);

                case LicenseStatus.ExceededAllowedInstances:
                    return CoordinatorText.GetText(TextId.Licensing_StatusExceedAllowedInstances);
                // Any other value falls back to its enum name from ToString. A LicenseStatus
                // member added without a case here therefore shows its raw name instead of
                // throwing.
                default:
                    return license.Status.ToString();
            }
        }
    }
}
