/*
 * Holds license identity strings, evaluation day counts and a LicenseStatus. Each status condition
 * is exposed as a boolean tested with Enum.HasFlag, and the region and pro-feature flags are plain
 * stored values.
 */
namespace FenvoBex.TruNav.Common
{
    public class License
    {
        public string ComputerName;
        public string ComputerId;
        public string CustomerKey;
        public string LicenseKey;
        /// <summary>
        /// This field is public and is also wrapped by IsLicenseRegion, so both read and write the
        /// same value.
        /// </summary>
        public bool _isLicenseRegion;
        public int DaysRemainingInEvaluationPeriod;
        public int DaysTotalInEvaluationPeriod;
        public LicenseStatus Status;
        private bool _isFeatureProEnabled;


        public bool IsLicenseRegion
        {
            get { return _isLicenseRegion; }
            set { _isLicenseRegion = value; }
        }

        public bool IsPreEvaluation
        {
            // HasFlag is true when every bit of the given flag is set in Status, so these checks
            // are not made to exclude one another.
            get { return Status.HasFlag(LicenseStatus.PreEvaluation); }
        }

        public bool IsEvaluating
        {
            get { return Status.HasFlag(LicenseStatus.Evaluating); }
        }

        public bool IsPermanent
        {
            get { return Status.HasFlag(LicenseStatus.Permanent); }
        }

        public bool IsExpired
        {
            get { return Status.HasFlag(LicenseStatus.Expired); }
        }

        /// <summary>
        /// IsLocked and IsTampered both test the Tampered flag, so they always return the same
        /// value.
        /// </summary>
        public bool IsLocked
        {
            get { return Status.HasFlag(LicenseStatus.Tampered); }
        }

        public bool IsInvalid
        {
            get { return Status.HasFlag(LicenseStatus.Invalid); }
        }
        
        public bool IsTampered
        {
            get { return Status.HasFlag(LicenseStatus.Tampered); }
        }

        /// <summary>
        /// Stored independently of Status; no status flag changes it.
        /// </summary>
        public bool IsFeatureProEnabled
        {
            get { return _isFeatureProEnabled; }
            set { _isFeatureProEnabled = value; }
        }
    }
}
