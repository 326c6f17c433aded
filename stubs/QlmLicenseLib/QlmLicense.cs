// Stand-in for the licensing SDK's (Quick License Manager) QlmLicense. It stores and reads the
// keys for real, in a file per registry key under the common application data folder, and
// validates nothing: every key and every evaluation is invalid, with 0 days left and no features.
// As a registry key, the file is written and read by one caller at a time in a process (the
// service and its in-process callers store the keys at the same moment).
using System;
using System.IO;

namespace QlmLicenseLib
{
    public class QlmLicense
    {
        private static readonly object KeysLock = new object();
        private string _registryKey;

        public string Version { get; set; }
        public string PublicKey { get; set; }
        public string CommunicationEncryptionKey { get; set; }
        public bool FavorMachineLevelLicenseKey { get; set; }
        public bool EvaluationPerUser { get; set; }
        public EStoreKeysTo StoreKeysLocation { get; set; }
        public EStoreKeysOptions StoreKeysOptions { get; set; }

        public int Duration { get { return 0; } }
        public int DaysLeft { get { return 0; } }
        public int Features { get { return 0; } }

        /// <summary>The file that holds the keys stored under this product's registry key.</summary>
        public string KeysFile
        {
            get
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return Path.Combine(Path.Combine(folder, "QlmLicenseLib"), _registryKey + ".keys");
            }
        }

        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string registryKey)
        {
            _registryKey = registryKey;
        }

        public string ValidateLicenseEx(string licenseKey, string computerKey)
        {
            return "The license key is invalid.";
        }

        public ELicenseStatus GetStatus()
        {
            return ELicenseStatus.eLicenseInvalid;
        }

        public void StoreKeys(string licenseKey, string computerKey)
        {
            lock (KeysLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(KeysFile));
                File.WriteAllLines(KeysFile, new[] { licenseKey ?? string.Empty, computerKey ?? string.Empty });
            }
        }

        public void ReadKeys(ref string licenseKey, ref string computerKey)
        {
            lock (KeysLock)
            {
                if (!File.Exists(KeysFile))
                {
                    return;
                }
                string[] lines = File.ReadAllLines(KeysFile);
                licenseKey = lines.Length > 0 ? lines[0] : string.Empty;
                computerKey = lines.Length > 1 ? lines[1] : string.Empty;
            }
        }

        public void DeleteKeys()
        {
            lock (KeysLock)
            {
                File.Delete(KeysFile);
            }
        }
    }
}
