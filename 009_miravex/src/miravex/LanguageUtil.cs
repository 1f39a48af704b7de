using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace miravex
{
    #region Classes
    /// <summary>
    /// Language display helper class.
    /// </summary>
    static class LangugageUtil
    {
        /// <summary>
        /// Based on the installed language choice (Language entry)
        /// found in registry, set update display language.
        /// </summary>
        public static void SetDisplayLanguage()
        {
            // A null result never matches an entry in the on-disk list, so it falls through to
            // en-US below. Null comes from a missing key or value, or a value CultureInfo rejects.
            var languageCultureInfo = GetLanguageSettingFromRegistry();

            // if there is no satellite assembly for the language, set default to en-US.
            if (!BuildAvailableLanguagesOnDisk().Contains(languageCultureInfo))
            {
                Program.Logger.LogInformation(string.Format(CultureInfo.InstalledUICulture,
                        "There is no language pack is found for language ID: {0}.",
                        languageCultureInfo?.Name));
                languageCultureInfo = s_defaultCultureInfo;
            }

            Program.Logger.LogInformation(string.Format(CultureInfo.InstalledUICulture,
                    "Set language to: {0}.", languageCultureInfo.Name));

            // Sets the culture for this thread and as the default for threads created later, so
            // resource lookups on new threads use the same language.
            Thread.CurrentThread.CurrentUICulture =
                CultureInfo.DefaultThreadCurrentUICulture = languageCultureInfo;
        }

        #region private helper methods
        /// <summary>
        /// Reads the Language value from the 32-bit registry view and returns a culture for it.
        /// Returns null when the key or value is missing, shorter than two characters, or not a
        /// known culture name.
        /// </summary>
        private static CultureInfo GetLanguageSettingFromRegistry()
        {
            CultureInfo languageCultureInfo = null;

            try
            {
                using (var hklm32BitBaseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (var registryKey = hklm32BitBaseKey.OpenSubKey(@"SOFTWARE\Oblerel Dorvinia\OblerelConnect", false))
                    {
                        // get installed language
                        var installedLanguage = registryKey?.GetValue("Language")?.ToString().Trim();

                        Program.Logger.LogInformation(string.Format(CultureInfo.InstalledUICulture,
                                "Installed language ID: {0}.", installedLanguage ?? ""));

                        if (!string.IsNullOrEmpty(installedLanguage) && installedLanguage.Length >= 2)
                        {
                            // the installer save the language id with length > 2. e.g. zh-CN.
                            // we need to get the two character part.
                            // only chs and cht need special care.
                            if (!installedLanguage.StartsWith("zh-", System.StringComparison.OrdinalIgnoreCase))
                            {
                                // Keeps only the neutral prefix, e.g. "fr-FR" becomes "fr"; values
                                // starting with "zh-" keep their region part.
                                installedLanguage = installedLanguage.Substring(0, 2);
                            }

                            // get culture from neutral language ID
                            languageCultureInfo = new CultureInfo(installedLanguage);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including an unknown culture name, is only logged, and the method
                // then returns null.
                Program.Logger.LogError(string.Format(CultureInfo.InstalledUICulture,
                        "There is an error occurred while getting installed language. Error: {0}.", ex.Message));
            }

            return languageCultureInfo;
        }

        /// <summary>
        /// Lists en-US plus every culture whose subfolder next to the entry assembly holds a
        /// miravex.*.resources.dll. Folder names are matched to culture names case-insensitively.
        /// </summary>
        private static IList<CultureInfo> BuildAvailableLanguagesOnDisk()
        {
            // default culture is available always.
            var availableLanguages =
                new List<CultureInfo>()
                {
                    s_defaultCultureInfo,
                };

            // specify language assemblies that satellite assemblies to be scanned.
            var satelliteAssemblyPrefix = "miravex.";

            // get the assembly location directory
            // using the entry assembly of the managed code loaded into the process.
            // when your code is loaded by the native shell, the GetEntryAssembly property returns null.
            // e.g. unit test project
            var assembly = Assembly.GetEntryAssembly() ?? 
                Assembly.GetExecutingAssembly();
            DirectoryInfo[] cultureDirs;    // culture directories exist on disk
            try
            {
                // When the folder cannot be listed for permission reasons, only the default is
                // offered; other IO errors propagate to the caller.
                cultureDirs = new FileInfo(assembly.Location).Directory.GetDirectories();
            }
            catch (System.UnauthorizedAccessException)
            {
                return availableLanguages;
            }
            catch (System.Security.SecurityException)
            {
                return availableLanguages;
            }

            // find all cultures supported by the system
            var systemCultureInfos =
                CultureInfo.GetCultures(CultureTypes.AllCultures);

            // checking satellite assemblies on the dists
            foreach (var subDir in cultureDirs)
            {
                // Subfolders whose names are not culture names are skipped.
                var culture = systemCultureInfos.SingleOrDefault(c => c.Name.Equals(
                    subDir.Name, System.StringComparison.OrdinalIgnoreCase));

                // is one of the system-known cultures
                // search name format in culture folder is: name: assemblyname.resources.dll
                if (culture != null)
                {
                    foreach (var file in subDir.GetFiles())
                    {                        
                        if (file.Name.StartsWith(satelliteAssemblyPrefix, System.StringComparison.OrdinalIgnoreCase) &&
                            file.Name.EndsWith(".resources.dll", System.StringComparison.OrdinalIgnoreCase))
                        {
                            availableLanguages.Add(culture);
                            // One matching satellite is enough to count the culture, so scanning
                            // this folder stops here.
                            break;
                        }
                    }
                }
            }

            return availableLanguages;
        }
        #endregion
        #region private fields
        private static readonly CultureInfo s_defaultCultureInfo = new CultureInfo("en-US");
        #endregion
    }
    #endregion
}
