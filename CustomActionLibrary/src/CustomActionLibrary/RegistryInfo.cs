/*
 * Wraps HKEY_LOCAL_MACHINE access for installer custom actions. It checks for keys and deletes
 * them in both the 32-bit and 64-bit registry views, sets a service description, reads a version
 * string, adds a browser emulation entry and detects older Windows releases. Most failures are
 * rewrapped as plain exceptions whose text comes from CoordinatorText, and each public method can
 * be called on its own.
 */
using System;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace CustomActionLibrary
{
	public class RegistryInfo
	{
		const int OS_ANYSERVER = 29;
		/// <summary>
		/// IsWinServer2003OrWinXP matches major version 5 with minor version 1 or 2.
		/// </summary>
		const int MAJOR_XP_WINSERVER2003 = 5;
		const int MINOR_WINSERVER2003 = 2;
		const int MINOR_XP = 1;
		
		[DllImport("shlwapi.dll", SetLastError = true, EntryPoint = "#437")]
		private static extern bool IsOS(int os);
		
		/// <summary>
		/// Evaluated once when the type is initialized. The &amp;&amp; short-circuits, so IsOS is
		/// called only on NT-family platforms.
		/// </summary>
		private static bool isWindowsServer = Environment.OSVersion.Platform == PlatformID.Win32NT && IsOS(OS_ANYSERVER);
		
		
		public static bool KeyExists(string keyPath, string keyName)
		{
            // Returns true if the key exists in either view. The 32-bit view is checked first and
            // the 64-bit view only when that check misses, so a key written by a 32-bit installer
            // is found by the first call.
            return  KeyExists(keyPath, keyName, RegistryView.Registry32) || 
                KeyExists(keyPath, keyName, RegistryView.Registry64);
		}

        public static bool KeyExists(string keyPath, string keyName, RegistryView registryView)
        {
            // The key path is relative to HKLM and has no hive name; for example,
            // SYSTEM\CurrentControlSet\Services and MyService give
            // SYSTEM\CurrentControlSet\Services\MyService.
            var subKey = string.Format("{0}\\{1}", keyPath, keyName);
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView))
            {
                using (RegistryKey exists = key.OpenSubKey(subKey))
                {
                    return (exists != null);
                }
            }
        }
        public static void DeleteKey(string keyPath, string keyName)
        {
            // Deletes from both views. A view without the key is skipped, so the call succeeds
            // when the key exists in one view or in neither.
            DeleteKey(keyPath, keyName, RegistryView.Registry32);
            DeleteKey(keyPath, keyName, RegistryView.Registry64);
        }
        private static void DeleteKey(string keyPath, string keyName, RegistryView registryView)
        {
            try
            {
                RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
                var subKey = string.Format("{0}\\{1}", keyPath, keyName);
                using (RegistryKey exists = key.OpenSubKey(subKey, true))
                {
                    if (exists == null)
                        return;

                    // Deletes through the base key with throwOnMissingSubKey set to false,
                    // removing the key together with all its subkeys.
                    key.DeleteSubKeyTree(subKey, false);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as missing write access, is rethrown with the key name, path
                // and view in the message and the original exception as the inner exception.
                throw new Exception(
                    string.Format(CoordinatorText.GetText(TextId.RegistryInfo_ErrorDeletingKey), 
                        keyName, keyPath, registryView), ex);
            }
        }

		public static void ChangeServiceDescription(string keyPath, string keyName, string serviceDescription)
		{
			try {
				if (KeyExists(keyPath, keyName)) {
					var subKey = string.Format("{0}\\{1}", keyPath, keyName);
					// Opens through Registry.LocalMachine, which uses the process's default view,
					// while KeyExists checks both views. A key that exists only in the other view
					// opens as null, and the method returns without writing.
					RegistryKey targetKey = Registry.LocalMachine.OpenSubKey(subKey, true);
					if (targetKey == null)
						return;
					
					targetKey.SetValue("Description", serviceDescription);
					
					targetKey.Close();
				}
			
			} catch (Exception ex) {
				throw new Exception(string.Format(CoordinatorText.GetText(TextId.RegistryInfo_ErrorSetServiceDesc), ex));
			}
		}

        public static Version GetInstalledVersion(string keyPath, string keyName, string param)
        {
            var result = new Version("0.0.0.0");
            try 
            { 
                var subKey = string.Format("{0}\\{1}", keyPath, keyName);
                RegistryKey targetKey = Registry.LocalMachine.OpenSubKey(subKey, true);
                if (targetKey == null)
                    return null;
                
                var resultString =  (string) targetKey.GetValue(param);
                
                if (string.IsNullOrEmpty(resultString))
                    return null;
                
                result = Version.Parse(resultString);
                
                targetKey.Close();
            }
            catch (Exception ex) 
            {
                throw new Exception(string.Format(CoordinatorText.GetText(TextId.RegistryInfo_ErrorSetServiceDesc), ex));
            }
            
            return result;
        }
		 
		public static void AddIERegistryEntry()
		{
			try {
				// CreateSubKey opens the key when it already exists, so repeated runs overwrite
				// the value for the named executable.
				RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\MAIN\\FeatureControl\\FEATURE_BROWSER_EMULATION");
				key.SetValue("TruvisionNavigator.exe", 11001);
				
	            key.Close();
			} catch (Exception ex) {
				throw new Exception(ex.ToString());
			}
		}

        public static bool IsWinServer2003OrWinXP()
        {

            // For example, versions 5.1 and 5.2 return true, while 5.0 and any 6.x version return
            // false.
            if (System.Environment.OSVersion.Version.Major == MAJOR_XP_WINSERVER2003)
            {
                if (
                    System.Environment.OSVersion.Version.Minor == MINOR_WINSERVER2003
                ||
                System.Environment.OSVersion.Version.Minor == MINOR_XP)
                {
                    return true;
                }
            }

            return false;
        }
	}
}
