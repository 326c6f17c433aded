using System;
using QlmLicenseLib;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace FenvoBex.TruNav.Common
{
    /// <summary>
    /// Wraps QlmLicense to handle the trial, activation, tamper marking and the Pro feature flag,
    /// keyed to a computer id derived from the disk.
    /// </summary>
    public class CoordinatorLicensing
    {
        #region Key Codes

        public int Key12;

        public string Key1 = "YOUR_EVALUATION_LICENSE_KEY";
        public string Key2 = "{DF47937F-F6C3-438D-A301-3F6518F3B11B}";
        public string Key4 = "{DF47937F-F6C3-438D-A301-3F6518F3B11C}";
        public string Key5 = "YOUR_COMMUNICATION_ENCRYPTION_KEY";
        public string Key6 = "YOUR_LICENSE_PUBLIC_KEY";
        public string Key7 = "TruNavKey";
        public string Key8 = "TruNav";
        public string Key9 = "5.0.00";
        public int Key10 = 3;
        public int Key11 = 7;
        #endregion

        #region Private Variables
        private QlmLicense _qlmLicense;
        private QlmLicense _qlmLicenseTemp;
        private WindowsRegion windowsRegion;

        private SettingsMachine settings;
        private License _license;
        #endregion

        #region DLL Imports
        [DllImport("kernel32.dll")]
        private static extern long GetVolumeInformation(
            string pathName,
            StringBuilder volumeNameBuffer,
            UInt32 volumeNameSize,
            ref UInt32 volumeSerialNumber,
            ref UInt32 maximumComponentLength,
            ref UInt32 fileSystemFlags,
            StringBuilder fileSystemNameBuffer,
            UInt32 fileSystemNameSize);
        #endregion

        #region Constructor
        /// <summary>
        /// Keys are stored hidden in the registry under the given registry key, at machine level,
        /// and the evaluation is not per user.
        /// </summary>
        protected QlmLicense QlmLicenseCreate(string registryKey)
        {
            QlmLicense license = new QlmLicense();
            license.DefineProduct(Key10, Key8, Key11, Key12, Key7, registryKey);
            license.Version = Key9;
            license.PublicKey = Key6;
            license.CommunicationEncryptionKey = Key5;
            license.FavorMachineLevelLicenseKey = true;
            license.StoreKeysLocation = EStoreKeysTo.eStoreKeysToRegistry;
            license.StoreKeysOptions = EStoreKeysOptions.eHideKeys;
            license.EvaluationPerUser = false;
            return license;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinatorLicensing"/> class.
        /// </summary>
        public CoordinatorLicensing()
        {
            settings = SettingsMachine.Load();
            // In client-only mode no licence objects are created, and _license stays null.
            if (settings.IsClientOnlyMode)
                return;

            windowsRegion = new WindowsRegion();
            // A second instance under a separate registry key lets IsLicenseKeyValid test keys
            // without touching the stored licence.
            _qlmLicense = QlmLicenseCreate(Key2);
            _qlmLicenseTemp = QlmLicenseCreate(Key4);

            LicenseLoad();
            LoadFeatures();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets TruNav build version info.
        /// </summary>
        /// <value>The license.</value>
        public License License
        {
            get { return _license; }
            set { _license = value; }
        }

        /// <summary>
        /// Gets whether the license object is present and has a valid license. Returns true if the license
        /// status is eval or permanent. 
        /// </summary>
        /// <value><c>true</c> if this instance is license valid; otherwise, <c>false</c>.</value>
        private bool LicenseIsValid
        {
            get
            {
                return (_license != null && (_license.IsEvaluating || _license.IsPermanent));
            }
        }

        /// <summary>
        /// Returns the computer id for this computer.
        /// </summary>
        /// <value>The id of the computer.</value>
        public string ComputerId
        {
            get
            {
                // The first fixed volume's serial as decimal text is repeated until it is at least
                // 6 characters. Each character is then mapped to a digit 0..8, and the first six
                // digits are grouped as "ddd-ddd". For example, '1' (code 49) becomes '0'+49%9 =
                // '4'.
                string id = HardDriveSerialNumber;
                while (id.Length < 6)
                {
                    id += id;
                }
                char[] chars = id.ToCharArray();
                for (int i = 0; i < id.Length; ++i)
                {
                    chars[i] = (char)('0' + (chars[i] % 9)); // this just makes the characters easier to distinguish
                }

                string shortedId = new string(chars);
                string result = string.Format("{0}-{1}", shortedId.Substring(0, 3), shortedId.Substring(3, 3));
                return result;
            }
        }
        #endregion

        #region Public Methods
        public void LoadFeatures()
        {
            CoordinatorLogging.LogInfo("Load license features");
            // Relies on _license being set. In the constructor, LicenseLoad runs first and
            // guarantees that.
            lock (this)
            {
                // The feature isn't valid if we are using an eval license
                // and its past the eval period.
                bool licenseIsValid = ((_license.IsEvaluating && _license.DaysRemainingInEvaluationPeriod > 0) || _license.IsPermanent);

                // The only way we are basing features off the license is if
                // the license is Pro or REsearch
                var features = (LicensedFeatures)_qlmLicense.Features;
                _license.IsFeatureProEnabled = features.HasFlag(LicensedFeatures.Pro) && licenseIsValid;
            }
        }

        /// <summary>
        /// Returns the license.
        /// </summary>
        /// <returns></returns>
        public License LicenseValidate()
        {
            if (_license == null)
            {
                // This can happen if we fail to read the license keys
                // off the file, but is otherwise valid.
                return null;
            }

            // See if this license was for this machine
            if (_license.ComputerId != ComputerId)
            {
                // License was not for this machine
                return null;
            }

            // The evaluation path refreshes status and days without storing keys. Other licences
            // go through LicenseValidateAndActivate, which stores the keys.
            if (_license.IsEvaluating)
            {
                // See if we need to validate eval
                _qlmLicense.ValidateLicenseEx(_license.LicenseKey, _license.CustomerKey);
                _license.DaysTotalInEvaluationPeriod = _qlmLicense.Duration;
                _license.DaysRemainingInEvaluationPeriod = _qlmLicense.DaysLeft;
                _license.Status = LicenseGetSingleStatus();

                // The only way we are basing features off the license is if
                // the license is Pro or REsearch
                var features = (LicensedFeatures)_qlmLicense.Features;
                _license.IsFeatureProEnabled = features.HasFlag(LicensedFeatures.Pro);
                _license.IsLicenseRegion = windowsRegion.IsAmericas(settings.Rid);
                _license.ComputerName = Environment.MachineName;

                return _license;
            }

            LicenseValidateAndActivate();

            return _license;
        }

        public void LicenseValidateAndActivate()
        {
            if (_license == null)
                return;

            _qlmLicense.ValidateLicenseEx(_license.LicenseKey, _license.CustomerKey);
            _license.DaysTotalInEvaluationPeriod = _qlmLicense.Duration;
            _license.DaysRemainingInEvaluationPeriod = _qlmLicense.DaysLeft;
            _license.Status = LicenseGetSingleStatus();
            _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);

            // The only way we are basing features off the license is if
            // the license is Pro or REsearch
            var features = (LicensedFeatures)_qlmLicense.Features;
            _license.IsFeatureProEnabled = features.HasFlag(LicensedFeatures.Pro);
            _license.IsLicenseRegion = windowsRegion.IsAmericas(settings.Rid);
            _license.ComputerName = Environment.MachineName;
            // A locked or invalid licence always ends with Pro disabled, whatever the feature
            // flags say.
            if (_license.IsLocked || _license.IsInvalid)
            {
                _license.IsFeatureProEnabled = false;
            }
        }

        /// <summary>
        /// Returns a single status value describing the overall status of the license object
        /// </summary>
        /// <returns>A LicenseStatus object describing the current status of the license.</returns>
        private LicenseStatus LicenseGetSingleStatus()
        {
            if (_license == null)
                return LicenseStatus.None;

            if (_qlmLicense == null)
                throw new ArgumentNullException("QlmLicense");

            // First check if the license info has been intentionally marked up/modified
            // We can't trust the built in status from the qlmLicense because they haven't
            // handled the situation when we manually modify values. 
            if (UsingTamperedLicense)
            {
                _license.CustomerKey = "locked";
                _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);
                return LicenseStatus.Tampered;
            }

            // Just get the status from the sdk directly.
            LicenseStatus status = (LicenseStatus)_qlmLicense.GetStatus();

            // We want to do our own calculation of expired/active/evaluation. So we don't trust
            // the sdk's values. So we use it's "evaluating" status but check our own variables
            // for expiration instead of doign the calculation. 
            if (status.HasFlag(LicenseStatus.Evaluating))
            {
                // We do our own calc for evaluating status since the sdk is wrong/unreliable in certain situations. 
                if (_license.DaysRemainingInEvaluationPeriod <= 0)
                    return LicenseStatus.Expired;

                return LicenseStatus.Evaluating;
            }
            //  Check for Expired license
            if (status.HasFlag(LicenseStatus.Expired))
                return LicenseStatus.Expired;

            if (status.HasFlag(LicenseStatus.Tampered))
                return LicenseStatus.Tampered;

            if (status.HasFlag(LicenseStatus.Invalid))
                return LicenseStatus.Invalid;

            if (status.HasFlag(LicenseStatus.Permanent))
                return LicenseStatus.Permanent;

            // A status with none of the flags checked above is treated as invalid.
            return LicenseStatus.Invalid;
        }

        /// <summary>
        /// Gets a value indicating if something has been tampered with regarding the license.
        /// Will be really slow is something is actualy marked up. 
        /// </summary>
        /// <value>
        /// <c>true</c> if [using marked up license]; otherwise, <c>false</c>.
        /// </value>
        private bool UsingTamperedLicense
        {
            get
            {
                LicenseStatus qlmStatus = (LicenseStatus)_qlmLicense.GetStatus();

                // If withing the sdk we can detect permanent, then its always legit
                if (qlmStatus.HasFlag(LicenseStatus.Permanent))
                {
                    return false;
                }

                if (_license == null)
                {
                    return false;
                }

                // We use our own determination of if something has been tampered.
                if (_license.CustomerKey == "locked")
                {
                    return true;
                }

                return qlmStatus.HasFlag(LicenseStatus.Tampered);
            }
        }

        /// <summary>
        /// Does a license exist?
        /// </summary>
        /// <value><c>true</c> if this instance is license exists; otherwise, <c>false</c>.</value>
        private bool LicenseExists
        {
            get
            {
                string licKey = string.Empty;
                string cusKey = string.Empty;
                _qlmLicense.ReadKeys(ref licKey, ref cusKey);
                // A licence counts as existing only when a non-empty customer key is stored.
                return (cusKey.Length > 0);
            }
        }

        /// <summary>
        /// Returns the current license if it is loaded.
        /// </summary>
        /// <returns></returns>
        public License LicenseGet()
        {
            return _license;
        }

        /// <summary>
        /// Gets and loads the current license 
        /// </summary>
        public void LicenseLoad()
        {
            if (_license == null)
            {
                _license = new License();
            }

            // Set before the existence check, so a new evaluation is bound to this machine.
            _license.ComputerId = ComputerId;
            if (!LicenseExists)
            {
                LicenseStartEvaluation();
                return;
            }

            // They have a license tho. So read it up
            string licKey = string.Empty;
            string cusKey = string.Empty;
            _qlmLicense.ReadKeys(ref licKey, ref cusKey);            
            _license.LicenseKey = licKey;
            // Pro is enabled provisionally, then cleared below unless the final status is
            // evaluating or permanent.
            _license.IsFeatureProEnabled = true;
            _license.CustomerKey = cusKey;
            _license.ComputerName = Environment.MachineName;
            _license.IsLicenseRegion = windowsRegion.IsAmericas(settings.Rid);
            CustomerKeySet(_license);
            LicenseValidate();
            _license.Status = LicenseGetSingleStatus();
            if (!LicenseIsValid)
            {
                _license.IsFeatureProEnabled = false;
            }
        }

        /// <summary>
        /// Restores the evaluation without activating it.
        /// </summary>
        public void LicenseRestoreEvaluation()
        {
            // If there is a license, this doesn't do anything. 
            if (LicenseExists)
                return;

            _license = new License();
            _license.LicenseKey = Key1;
            _license.IsFeatureProEnabled = true;
            _license.CustomerKey = CustomerKeyGet(_license);
            _license.Status = LicenseStatus.Evaluating;
        }

        /// <summary>
        /// Starts a trial 
        /// </summary>
        public void LicenseStartEvaluation()
        {
            // Trial is already started
            if ((_license != null && _license.IsEvaluating))
            {
                return;
            }

            if (_license == null)
            {
                _license = new License();
            }

            _license.LicenseKey = Key1;
            _license.ComputerId = ComputerId;
            _license.ComputerName = Environment.MachineName;
            _license.IsFeatureProEnabled = true;
            _license.CustomerKey = CustomerKeyGet(_license);
            // The evaluation keys are stored so that later loads find an existing licence and do
            // not start a new trial.
            _qlmLicense.ValidateLicenseEx(_license.LicenseKey, _license.CustomerKey);
            _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);
            _license.Status = LicenseStatus.Evaluating;
            _license.DaysRemainingInEvaluationPeriod = _qlmLicense.DaysLeft;
            _license.DaysTotalInEvaluationPeriod = _qlmLicense.Duration;
            _license.IsFeatureProEnabled = true;
            _license.IsLicenseRegion = windowsRegion.IsAmericas(settings.Rid);
        }

        /// <summary>
        /// Converts the current license to a permanent license by the given license and customer key.
        /// </summary>
        /// <param name="licenseKey">The new license key.</param>
        /// <param name="customerKey">The new customer key.</param>
        public void LicenseMakePermanent(string licenseKey, string customerKey)
        {
            if (_license == null)
                return;

            _license.LicenseKey = licenseKey;
            _license.CustomerKey = customerKey;
            CustomerKeySet(_license);
            LicenseValidate();

            _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);
            _license.Status = LicenseGetSingleStatus();
            if (!LicenseIsValid)
            {
                _license.IsFeatureProEnabled = false;
            }
        }

        /// <summary>
        /// Checks a license key for validity.
        /// </summary>
        /// <param name="licenseKey">The license key.</param>
        /// <param name="customerKey">The customer key.</param>
        /// <param name="msg">The message from the validation result.</param>
        /// <returns>A true or false value representing if the key is valid or not.</returns>
        public bool IsLicenseKeyValid(string licenseKey, string customerKey, ref string msg)
        {
            // Keys are cleared before and after the check, so the temporary instance keeps no
            // state between calls.
            _qlmLicenseTemp.DeleteKeys();
            if (string.IsNullOrEmpty(licenseKey)) return false;
            // Keys that are empty or shorter than 5 characters are rejected without calling the
            // SDK.
            if (licenseKey.Length < 5) return false;

            msg = _qlmLicenseTemp.ValidateLicenseEx(licenseKey, customerKey);

            ELicenseStatus status = _qlmLicenseTemp.GetStatus();
            _qlmLicenseTemp.DeleteKeys();

            return (status != ELicenseStatus.eLicenseInvalid);
        }

        /// <summary>
        /// Parses the customer key and sets the license accordingly. 
        /// </summary>
        /// <param name="license">The license.</param>
        public void CustomerKeySet(License license)
        {
            if (license == null) return;

            if (string.IsNullOrEmpty(license.CustomerKey))
                return;


            // The customer key must have at least 5 dash-separated parts. The first two form the
            // computer id, and parts from the third on are parsed as feature words. For example,
            // "123-456-PRO1-x-y" gives computer id "123-456" and Pro enabled.
            string[] commands = _license.CustomerKey.Split(new char[] { '-' });
            if (commands.Length < 5)
                return;

            license.ComputerId = string.Format("{0}-{1}", commands[0], commands[1]);

            for (int i = 2; i < commands.Length; i++)
            {
                ParseCustomerKeyWord(license, commands[i]);
            }

            // The key is rebuilt from the computer id alone, so the feature words are dropped from
            // the stored value.
            license.CustomerKey = CustomerKeyGet(license);
        }

        /// <summary>
        /// Calcuates the customer key based on the license object.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <returns>The new customer key based off of the license object.</returns>
        public string CustomerKeyGet(License license)
        {
            string customerKey = ComputerId;
            if (string.IsNullOrEmpty(customerKey))
            {
                return string.Empty;
            }

            return string.Format("{0}", customerKey);
        }

        /// <summary>
        /// Parses a word in the customer key for features and enablement
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="word">The word.</param>
        private void ParseCustomerKeyWord(License license, string word)
        {
            int value;
            if (word.StartsWith("PRO"))
            {
                license.IsFeatureProEnabled = false;
                if (word.Length < 3)
                    return;

                // The digits after "PRO" decide the flag: "PRO1" enables Pro, and "PRO0" or a bare
                // "PRO" (which parses to 0) disables it.
                word = word.Substring(3);
                int.TryParse(word, out value);
                license.IsFeatureProEnabled = Convert.ToBoolean(value);
                return;
            }
        }

        /// <summary>
        /// Returns the volume serial number of the first fixed drive.
        /// </summary>
        /// <value>The hard drive serial number.</value>
        public string HardDriveSerialNumber
        {
            get
            {
                UInt32 serNum = 0;
                UInt32 maxCompLen = 0;
                StringBuilder VolLabel = new StringBuilder();
                UInt32 FileSysFlags = 0;
                StringBuilder FileSysName = new StringBuilder();
                // A zero return from GetVolumeInformation means failure, and the property returns
                // null.
                try
                {
                    if (GetVolumeInformation(FirstFixedDrive, VolLabel, (uint)VolLabel.Capacity, ref serNum,
                        ref maxCompLen, ref FileSysFlags, FileSysName, (uint)FileSysName.Capacity) == 0)
                    {
                        return null;
                    }
                }
                catch (TypeLoadException)
                {
                    // No kernel32 call here (Mono on Linux): the machine name stands in for the serial.
                    return Environment.MachineName;
                }
                return Convert.ToString(serNum);
            }

        }

        /// <summary>
        /// Returns the path to the first fixed drive
        /// </summary>
        /// <value>
        /// The path to the first fixed drive
        /// </value>
        public string FirstFixedDrive
        {
            get
            {
                // Returns the first fixed drive in enumeration order, or null when there is none.
                foreach (var drive in DriveInfo.GetDrives())
                {
                    if (drive.DriveType == DriveType.Fixed)
                        return drive.Name;
                }
                return null;
            }
        }
        #endregion
    }
}
