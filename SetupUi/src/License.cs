/*
 * Holds one machine's license data as public fields. Each Is… status property tests one flag of
 * Status, so several can be true at once when Status combines flag values.
 */
using LicenseStatus = FenvoBex.TruNav.Common.LicenseStatus;

namespace SetupUi
{
    public class License
    {
        public string ComputerName;
        public string ComputerId;
        public string CustomerKey;
        public string LicenseKey;
        public int DaysRemainingInEvaluationPeriod;
        public int DaysTotalInEvaluationPeriod;
        public LicenseStatus Status;
        private bool _isFeatureProEnabled;

        public bool IsPreEvaluation { get { return Status.HasFlag(LicenseStatus.PreEvaluation); } }
        public bool IsEvaluating { get { return Status.HasFlag(LicenseStatus.Evaluating); } }
        public bool IsPermanent { get { return Status.HasFlag(LicenseStatus.Permanent); } }
        public bool IsExpired { get { return Status.HasFlag(LicenseStatus.Expired); } }
        /// <summary>
        /// Reports the Tampered flag, so code that checks for a locked license reacts to tampering.
        /// </summary>
        public bool IsLocked { get { return Status.HasFlag(LicenseStatus.Tampered); } }
        public bool IsInvalid { get { return Status.HasFlag(LicenseStatus.Invalid); } }
        /// <summary>
        /// Only this flag is not derived from Status and must be set separately.
        /// </summary>
        public bool IsFeatureProEnabled { get { return _isFeatureProEnabled; } set { _isFeatureProEnabled = value; } }
    }
}
