/*
 * Looks up localized text in string tables embedded in this assembly, one table per language code.
 * Initialize always loads the English table, then chooses the main table from the given culture
 * or, when none is given, from the current thread's culture, and uses English as the main table
 * when no match is found. GetText initializes lazily on first use, then tries the main table, then
 * English, then a fixed marker string. All state is static, so one choice holds for the whole
 * process until Initialize runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using System.Threading;
using System.Reflection;

namespace CustomActionLibrary
{
    public static class CoordinatorText
    {
        private static ResourceManager _resourceManager;
        private static ResourceManager _resourceManagerEnglish;
        private static string[] _languageResources;
        private static string _selectedCulture;

        public static string GetText(TextId stringId)
        {
            // Before any Initialize, _selectedCulture is still null, so the lazy call falls
            // through to the thread culture.
            if (_resourceManager == null)
            {
                Initialize(_selectedCulture);
            }

            // The key is the TextId member's name. ResourceManager.GetString returns null for a
            // missing key, and that null triggers the English fallback below.
            string text = _resourceManager.GetString(stringId.ToString());

            if (text != null)
            {
                return text;
            }
            else
            {
                text = _resourceManagerEnglish.GetString(stringId.ToString());
                if (text != null)
                {
                    return text;
                }
                else
                {
                    return "<unknown string>";
                }
            }
        }

        public static void Initialize(string selectedCulture)
        {
            _resourceManagerEnglish = LoadResourceManager("en");
            _selectedCulture = selectedCulture;

            if (!string.IsNullOrWhiteSpace(_selectedCulture))
            {
                // Culture names become resource suffixes by swapping '-' for '_' and lowercasing,
                // so "pt-BR" looks for Text_pt_br.
                _resourceManager = LoadResourceManager(_selectedCulture.Replace("-", "_").ToLower());
                
            }
            else
            {
                _resourceManager = LoadDefaultResourceManager();
            }

            // An unknown culture code gives null from LoadResourceManager, so English becomes the
            // main table as well.
            if (_resourceManager == null)
            {
                _resourceManager = LoadResourceManager("en");
            }

            if (_resourceManager == null)
            {
                throw new Exception("No english language text found.");
            }
        }


        /// <summary>
        /// Loads the resource manager for the user's culture.
        /// If a resource manager cannot be found, a fallback language is loaded.
        /// </summary>
        /// <returns>Loaded resource manager</returns>
        public static ResourceManager LoadDefaultResourceManager()
        {
            Assembly assm = Assembly.GetExecutingAssembly();
            string[] resources = assm.GetManifestResourceNames();
            ResourceManager manager;

            string languageCode = Thread.CurrentThread.CurrentCulture.Name;

            languageCode = languageCode.Replace("-", "_").ToLower();

            manager = LoadResourceManager(languageCode);
            if (manager == null)
            {
                // When a regional name has no table, the fallback depends on the language: any
                // Chinese name goes to zh_tw, Portuguese other than pt_br goes to pt, and anything
                // else goes to the two-letter ISO name, so "de_at" becomes "de". A failed second
                // attempt returns null.
                if (languageCode.StartsWith("zh"))
                {
                    languageCode = "zh_tw";
                }
                else if (languageCode.StartsWith("pt"))
                {
                    if (languageCode != "pt_br")
                    {
                        languageCode = "pt";
                    }
                }
                else
                {
                    //Not found so go with first level 2 letter language code
                    languageCode = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
                }
                manager = LoadResourceManager(languageCode);
            }

            
            return manager;
        }

        private static ResourceManager LoadResourceManager(string languageCode)
        {
            Assembly assm = Assembly.GetExecutingAssembly();
            if (_languageResources == null)
            {
                // Manifest names are read once per process.
                _languageResources = assm.GetManifestResourceNames();
            }

            // The namespace also serves as the resource prefix. Code "en" gives manager name
            // <namespace>.Localized_Strings.Text_en and searches for that name plus ".resources".
            string assemblyName = string.Format("{0}", typeof(CoordinatorText).Namespace);
            string managerName = string.Format("{0}.Localized_Strings.Text_{1}", assemblyName, languageCode);
            string resourceName = string.Format("{0}.resources", managerName);
            
            foreach (string item in _languageResources)
            {
                if (item == resourceName)
                {
                    return new ResourceManager(managerName, assm);
                }
            }

            // Only an exact manifest name matches. Returning null instead of throwing lets callers
            // try another code.
            return null;
        }
    }
}
