/*
 * Determines this machine's licensing state through the QlmLicenseLib library and records it in a
 * shared License object that the public methods read and update. LicenseLoad is the entry point.
 * When no customer key is stored, it starts a 30-day evaluation and stores the keys. Otherwise it
 * reads the stored keys, parses the customer key, validates, and reduces the library's status
 * flags to a single LicenseStatus. The machine identity compared throughout is ComputerId, which
 * is derived from the volume serial number of the first fixed drive. Other methods return early or
 * fail while _license is still null, so LicenseLoad should run before them.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using QlmLicenseLib;
using LicenseStatus = FenvoBex.TruNav.Common.LicenseStatus;

namespace SetupUi
{
    public class LicenseCheck
    {
        #region Keys

        public string Key1 = "<EVALUATION_LICENSE_KEY>";  // key used to "activate" evaluation mode (must be same for all products)
        public string Key2 = "{DF47937F-F6C3-438D-A301-3F6518F3B11B}"; // key used to store license in HKEY_LOCAL_MACHINE\Software\QualityLicenseManger
        public string Key4 = "{DF47937F-F6C3-438D-A301-3F6518F3B11C}"; // used for new licensing system that stores keys in HKLM\Software

        public string Key5 = "<COMMUNICATION_ENCRYPTION_KEY>"; // communication encryption key
        public string Key6 = "Dg6j3ThaZUqKzg=="; // public key used by ValidateLicenseEx
        public string Key7 = "TruNavKey";  // Must match the regvalue.name entry in the defkey.txt file
        public string Key8 = "TruNav";  // must match the unique product name in defkey file
        public string Key9 = "5.0.00";  // version number used to validate license (license is only good for same version number)
        /// <summary>
        /// Key10, Key11 and Key12 are passed to DefineProduct as its first, third and fourth
        /// arguments, around the product name in Key8.
        /// </summary>
        public int Key10 = 3;
        public int Key11 = 7;
        public int Key12 = 0;
        #endregion

        #region Member Fields
        /// <summary>
        /// The main library instance, bound to registry key Key2; every license read, validation
        /// and store in this class goes through it.
        /// </summary>
        private QlmLicense _qlmLicense = null;
        private QlmLicense _qlmLicenseTemp = null;
        /// <summary>
        /// LicenseStartEvaluation uses this value for both the remaining and the total evaluation
        /// days.
        /// </summary>
        private const int _evalDuration = 30;
        private License _license = null;

        #endregion

        #region Private Methods

        /// <summary>
        /// Win32 volume query used by HardDriveSerialNumber; a zero return means the call failed.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern long GetVolumeInformation(string pathName, StringBuilder volumeNameBuffer, uint volumeNameSize, ref uint volumeSerialNumber, ref uint maximumComponentLength, ref uint fileSystemFlags, StringBuilder fileSystemNameBuffer, uint fileSystemNameSize);

        /// <summary>
        /// Builds a library instance with this class's product definition, version, public key and
        /// encryption key; the two instances made by the constructor differ only in the registry
        /// key argument. Keys are stored in the registry per machine, and evaluation is not tracked
        /// per user.
        /// </summary>
        protected QlmLicense QlmLicenseCreate(string registryKey)
        {
            QlmLicense qlmLicense = new QlmLicense();
            qlmLicense.DefineProduct(Key10, Key8, Key11, Key12, Key7, registryKey); 
            qlmLicense.Version = Key9;
            qlmLicense.PublicKey = Key6;
            qlmLicense.CommunicationEncryptionKey = Key5;
            
            qlmLicense.FavorMachineLevelLicenseKey = true;

            qlmLicense.StoreKeysLocation = QlmLicenseLib.EStoreKeysTo.ERegistry;
            qlmLicense.StoreKeysOptions = QlmLicenseLib.EStoreKeysOptions.EStoreKeysPerMachine;

            qlmLicense.EvaluationPerUser = false;

            return qlmLicense;
        }

        #endregion
        #region Public Methods
        
        public License License { get { return _license; } set { _license = value; } }

        /// <summary>
        /// Counts an evaluation as valid even with no days left, unlike LoadFeatures, which also
        /// requires remaining days.
        /// </summary>
        private bool LicenseIsValid { get { return _license != null && (_license.IsEvaluating || _license.IsPermanent); } }

        /// <summary>
        /// Maps the volume serial to six digits in the form ddd-ddd. Each character becomes '0'
        /// plus its character code modulo 9, so every digit is between 0 and 8. Example: serial
        /// "1234" is doubled to "12341234"; '1' (49) gives 4, '2' (50) gives 5, '3' (51) gives 6
        /// and '4' (52) gives 7, producing "45674567" and the result "456-745". If the volume query
        /// fails, the serial is null and reading its Length throws.
        /// </summary>
        public string ComputerId
        {
            get
            {
                // A serial shorter than six characters is repeated until it reaches six, so both
                // Substring calls stay in range; for example, "7" becomes "77777777".
                var result = HardDriveSerialNumber;
                while (result.Length < 6) result += result;
                var t = result.ToCharArray();
                for (int i = 0; i < result.Length; i++) 
                    t[i] = (char)('0' + (t[i] % 9));
                result = new string(t);
                return String.Format("{0}-{1}", result.Substring(0, 3), result.Substring(3, 3));
            }
        }

        #endregion
        #region Constructor

        public LicenseCheck()
        {
            // Only creates the library instances; no keys are read until LicenseLoad runs.
            _qlmLicense = QlmLicenseCreate(Key2);
            _qlmLicenseTemp = QlmLicenseCreate(Key4); // used if License encryption scheme changes
        }

        #endregion

        #region Current License Scheme (License2)

        /// <summary>
        /// True only when a non-empty customer key is stored; a stored license key alone does not
        /// count.
        /// </summary>
        private bool LicenseExists
        {
            get
            {
                string licenseKey = string.Empty;
                string customerKey  = string.Empty;
                _qlmLicense.ReadKeys(ref licenseKey, ref customerKey);
                return customerKey.Length > 0;
            }
        }

        public void LicenseLoad()
        {
            // An existing License object is reused, and its ComputerId is reset to this machine's
            // value on every load.
            if (_license == null) _license = new License();
            _license.ComputerId = ComputerId;
            if (!LicenseExists)
            {
                LicenseStartEvaluation();
            }
            else
            {
                string key = string.Empty;
                string serialNumber = string.Empty;

                _qlmLicense.ReadKeys(ref key, ref serialNumber);

                _license.LicenseKey = key;
                _license.CustomerKey = serialNumber;
                // CustomerKeySet must run before validation. When the key has at least five words,
                // it replaces ComputerId with the key's first two words, and LicenseValidate then
                // skips library validation and returns null if that value differs from this
                // machine's ComputerId. The result is ignored here, and the status below is
                // computed either way.
                CustomerKeySet(_license);
                LicenseValidate();
                _license.Status = LicenseGetSingleStatus();

                // When the license is neither evaluating nor permanent, Pro is turned off;
                // otherwise the flag keeps the value set during parsing or validation.
                if (!LicenseIsValid)
                {
                    _license.IsFeatureProEnabled = false;
                }
            }  
        }
        
        public void LoadFeatures()
        {
            // && binds tighter than ||, so Pro is on for an evaluation with days left or for a
            // permanent license; an evaluation at 0 days gives false. _license must already have
            // been set by LicenseLoad.
            bool isPro = (_license.IsEvaluating && (_license.DaysRemainingInEvaluationPeriod > 0) || _license.IsPermanent);
            _license.IsFeatureProEnabled = isPro; 
        }

        public License LicenseValidate()
        {
            if (_license == null) return null;

            // A license whose ComputerId came from another machine's customer key stops here,
            // without library validation.
            if (_license.ComputerId != ComputerId)
                return null; 

            // Evaluation licenses are returned unchanged; only non-evaluation licenses reach
            // library validation.
            if (_license.IsEvaluating == true) return _license;
 
            LicenseValidateAndActivate();
                      
            return _license;
        }

        /// <summary>
        /// Validates the keys with the library, copies its duration and days left into the License,
        /// recomputes the status and writes the keys back to the registry. Pro is enabled first,
        /// then cleared when the License reports that it is locked or invalid.
        /// </summary>
        public void LicenseValidateAndActivate()
        {
            if (_license == null) return; 

            // This validation includes validation of the change ID (machine where license is locked to), but not the start date.
            _qlmLicense.ValidateLicenseEx(_license.LicenseKey, _license.CustomerKey);
            _license.DaysTotalInEvaluationPeriod = _qlmLicense.Duration;
            _license.DaysRemainingInEvaluationPeriod = _qlmLicense.DaysLeft;
            _license.Status = LicenseGetSingleStatus();
            // The keys are stored back even when the validation result is not valid.
            _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);
            _license.IsFeatureProEnabled = true;

            if (_license.IsLocked || _license.IsInvalid)
            {
                _license.IsFeatureProEnabled = false;
            }
        }

        private void LicenseStartEvaluation()
        {
            // Does nothing if the License already reports that it is evaluating.
            if (_license.IsEvaluating) return;

            _license.LicenseKey = Key1;
            _license.ComputerId = ComputerId;
            // CustomerKeyGet returns this machine's ComputerId, so the customer key here equals
            // the ComputerId.
            _license.CustomerKey = CustomerKeyGet(_license);
            _license.DaysRemainingInEvaluationPeriod = _evalDuration;
            _license.DaysTotalInEvaluationPeriod = _evalDuration;
            _license.IsFeatureProEnabled = true;

            // we lock the computer id in order to copy protect the software
            _qlmLicense.ValidateLicenseEx(_license.LicenseKey, _license.ComputerId);
            // Storing the ComputerId as the customer key makes LicenseExists true on the next
            // LicenseLoad, which then takes the stored-key path instead of restarting the
            // evaluation.
            _qlmLicense.StoreKeys(_license.LicenseKey, _license.ComputerId);

            // The status is set directly here rather than read back from the library.
            _license.Status = LicenseStatus.Evaluating;
            _license.IsFeatureProEnabled = true;
        }

        /// <summary>
        /// Reduces the library's flags to one status by precedence: tampered first, then evaluating
        /// (expired once the days in _license reach 0), expired, tampered, invalid and permanent,
        /// with invalid when no flag matches. Example: the flags Evaluating and Permanent together,
        /// with 5 days left, give Evaluating.
        /// </summary>
        private LicenseStatus LicenseGetSingleStatus()
        {
            if (_license == null) return LicenseStatus.None;
            if (_qlmLicense == null) throw new ArgumentNullException("QlmLicense");

            if (UsingTamperedLicense)
            {
                // The "locked" marker is stored as the customer key, so it persists. A later
                // LicenseLoad reads it back, CustomerKeySet leaves it unchanged because it has
                // fewer than five words, and UsingTamperedLicense reports tampering again unless
                // the library reports Permanent.
                _license.CustomerKey = "locked";
                _qlmLicense.StoreKeys(_license.LicenseKey, _license.CustomerKey);
                return LicenseStatus.Tampered;
            }

            // The cast relies on LicenseStatus using the library's status bit values; several
            // flags can be set at once, which is why the checks use HasFlag.
            LicenseStatus result = (LicenseStatus)_qlmLicense.GetStatus();

            if (result.HasFlag(LicenseStatus.Evaluating))
            {
                // The days come from _license, as last set by LicenseValidateAndActivate or
                // LicenseStartEvaluation.
                if (_license.DaysRemainingInEvaluationPeriod <= 0)
                    return LicenseStatus.Expired;
                return LicenseStatus.Evaluating;
            }
            if (result.HasFlag(LicenseStatus.Expired))
                return LicenseStatus.Expired;

            if (result.HasFlag(LicenseStatus.Tampered))
                return LicenseStatus.Tampered;

            if (result.HasFlag(LicenseStatus.Invalid))
                return LicenseStatus.Invalid;

            if (result.HasFlag(LicenseStatus.Permanent))
                return LicenseStatus.Permanent;

            return LicenseStatus.Invalid;
        }

        /// <summary>
        /// A Permanent status overrides everything else; otherwise a stored "locked" marker or the
        /// library's Tampered flag counts as tampering.
        /// </summary>
        private bool UsingTamperedLicense
        {
            // this is only "tampered" unless it wasn't already locked to a different computer, in which case it is not tampered
            get
            {
                LicenseStatus status = (LicenseStatus)_qlmLicense.GetStatus();
                if (status.HasFlag(LicenseStatus.Permanent))
                    return false; // Permanent version of license which is locked to a hard device, so return false. 
                if (_license == null) return false;
                if (_license.CustomerKey == "locked") return true;
                return (status.HasFlag(LicenseStatus.Tampered));
            }
        }

        /// <summary>
        /// Expects at least five dash-separated words. The first two become ComputerId, later words
        /// are checked for a PRO setting, and CustomerKey is then replaced with this machine's
        /// ComputerId. Example: "123-456-PRO1-A-B" gives ComputerId "123-456" and enables Pro. The
        /// words are split from _license's key, while the results go to the argument; LicenseLoad
        /// passes _license itself.
        /// </summary>
        public void CustomerKeySet(License license)
        {
            if (license == null) return;
            if (string.IsNullOrEmpty(license.CustomerKey)) return;
            var customerWords = _license.CustomerKey.Split('-');
            if (customerWords.Length < 5)
                return;

            license.ComputerId = string.Format("{0}-{1}", customerWords[0],customerWords[1]);                
            for (var i = 2; i < customerWords.Length; i++) 
                ParseCustomerKeyWord(license, customerWords[i]);
            license.CustomerKey = CustomerKeyGet(license);
        }

        /// <summary>
        /// Returns this machine's ComputerId; the license argument is not read.
        /// </summary>
        public string CustomerKeyGet(License license)
        {
            var cid = ComputerId;
            if (string.IsNullOrEmpty(cid)) return string.Empty;
            return string.Format("{0}", cid);
        }

        /// <summary>
        /// Only words that start with PRO change anything. The remainder is parsed as an integer,
        /// and any nonzero value enables Pro. "PRO1" and "PRO2" give true, while "PRO0", "PRO" and
        /// "PROX" give false, because a failed parse leaves 0.
        /// </summary>
        private void ParseCustomerKeyWord(License license, string word)
        {
            if (word.StartsWith("PRO"))
            {
                license.IsFeatureProEnabled = false;
                if (word.Length < 3) return;
                word = word.Substring(3);
                int t;
                int.TryParse(word, out t);
                license.IsFeatureProEnabled = Convert.ToBoolean(t);
            }
        }

        #endregion

        #region Hard Drive Serial Number accessors

        /// <summary>
        /// Stores the hard drive serial number in a string
        /// </summary>
        public string HardDriveSerialNumber
        {
            // Returns the volume serial of FirstFixedDrive as a decimal string, or null when the
            // call fails; the label and file-system name buffers are passed only to satisfy the
            // call.
            get
            {
                uint serialNum = 0;
                uint maxCompLen = 0;
                StringBuilder volLabel = new StringBuilder(); // Label
                uint volFlags = 0;
                StringBuilder fSysName = new StringBuilder(); //File System Name
                long Ret = GetVolumeInformation(FirstFixedDrive, volLabel, (uint)volLabel.Capacity, ref serialNum, ref maxCompLen, ref volFlags, fSysName, (uint)fSysName.Capacity);

                if (Ret == 0) //Failure
                    return null;

                //Return the hard drive serial number
                return Convert.ToString(serialNum);
            }
        }

        //Gets the name of the first fixed drive on which this program is running.
        public string FirstFixedDrive
        {
            // Picks the first drive of type Fixed in the order GetDrives returns them, not the
            // drive this program runs from.
            get
            {
                //Get a list of all system drives
                DriveInfo[] drives = DriveInfo.GetDrives();

                //Loop through the list of drives
                foreach (DriveInfo drive in drives)
                {
                    //Determine if the drive is a hard disk
                    if (drive.DriveType == DriveType.Fixed)
                        return drive.Name;
                }

                // Returns null when the machine reports no fixed drive.
                return null;
            }
        }

        #endregion
    }
}
