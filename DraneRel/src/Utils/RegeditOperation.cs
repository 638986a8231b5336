using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Text;
using System.Threading;

namespace DraneRel.Utils
{
    /// <summary>
    /// Registry-backed settings. Most readers fall back to a default when a key or value is
    /// missing: false, 0, 1, English or a fixed old date.
    /// </summary>
    internal class RegeditOperation
    {
        private const int EnglishLangID = 1033;// English US

        // QuavoTor INI location
        private const string WzKey = @"Software\QuavoTor Computing\QuavoTor\QuavoTor";
        private const string WzDisableHWAccelerationKey = @"DisableHWAcceleration";

        // Langs Key
        private const string WzLangsRegistryKey = @"SOFTWARE\QuavoTor Computing\QuavoTor\Langs";
        private const string WzLangsValueKey = @"InstalledUILangID";

        //quavotor install key
        private const string QUAVOTOR_INSTALL_REG_PATH = @"Software\Microsoft\Windows\CurrentVersion\App Paths\";

        // teach tip key
        private const string WzTeachingTipRootKey = @"Software\QuavoTor Computing\QuavoTor\TeachingTips";
        private const string WzTeachingTipShownCountKey = @"count";
        private const string WzTeachingTipLastRunKey = @"lastRun";

        /// <summary>
        /// Day and month are both 1, so culture order in DateTime.Parse does not change it. It is
        /// the fallback for missing, unreadable or future last-run dates.
        /// </summary>
        private const string DefaultLastDate = @"1/1/1901";    // used as the last date when none is stored
        /// <summary>
        /// Two-digit month, two-digit day, four-digit year. Writes and reads both use the invariant
        /// culture, so the order and slashes stay fixed.
        /// </summary>
        private const string LastDateFormat = @"MM/dd/yyyy";

        //teach tip show and home key
        private const string WzPolicyKey = @"Software\QuavoTor Computing\QuavoTor\Policies";
        private const string WzCautionKey = @"Software\QuavoTor Computing\QuavoTor\caution";
        private const string WzDisableTeachingTipKey = @"DisableTeachingTip";
        private const string WzDisableHomePgGuideKey = @"DisableHomePgGuide";
        private const string WzHomeTeachingTipKey = @"HomeTeachingTip";
        private const string WzDisableHomeDiscoverKey = @"DisableHomeDiscover";
        private const string WzDisableHomePageKey = @"DisableHomePage";

        /// <summary>
        /// View flags ORed into samDesired for RegOpenKeyEx; KEY_WOW64_64KEY reads the 64-bit view
        /// even from a 32-bit process.
        /// </summary>
        public enum RegWow64Options : int
        {
            None = 0x0000,
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int RegOpenKeyEx(RegistryHive hKey, string lpSubKey, uint ulOptions, int samDesired, out IntPtr phkResult);

        [DllImport("Advapi32.dll")]
        internal static extern int RegCloseKey(IntPtr hKey);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        internal static extern int RegQueryValueEx(IntPtr hKey, string lpValueName, int lpReserved, ref UInt32 lpType, System.Text.StringBuilder lpData, ref UInt32 lpcbData);

        private static object GetRegistryValue(RegistryHive hive, RegistryView view, string regPath, string valueName = null)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(hive, view))
            using (var registryKey = baseKey.OpenSubKey(regPath))
            {
                return registryKey?.GetValue(valueName ?? "");
            }
        }

        /// <summary>
        /// Whether to disable hardware acceleration.
        /// </summary>
        /// <returns></returns>
        public static bool GetDisableHWAccelerationValue()
        {
            // Any value present under HKCU wins, whatever its content; HKLM is read only when HKCU
            // has no value.
            bool? disableValue = TryGetDisableHWAccelerationValue(Registry.CurrentUser);
            if (disableValue == null)
                disableValue = TryGetDisableHWAccelerationValue(Registry.LocalMachine);
            return disableValue == true;
        }

        private static bool? TryGetDisableHWAccelerationValue(RegistryKey baseKey)
        {
            using (var regeditWzKey = baseKey.OpenSubKey(WzKey))
            {
                if (regeditWzKey != null)
                {
                    object disableValue = regeditWzKey.GetValue(WzDisableHWAccelerationKey);
                    // Only the string "1" means disable. A DWORD or any other string gives false,
                    // yet still stops the HKLM lookup.
                    if (disableValue != null)
                        return disableValue as string == "1";
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the QuavoTor UI language id from the registry.
        /// </summary>
        /// <param name="inHive">Registry hive.</param>
        /// <returns>Default UILangId.</returns>
        public static int GetDefaultUILangId(RegistryHive inHive)
        {
            int uiLangID = 0;
            // A missing key, an empty value or a non-numeric string yields 0, since TryParse
            // writes 0 on failure.
            var langIdAsString = (string)GetRegistryValue(inHive, RegistryView.Default, WzLangsRegistryKey, WzLangsValueKey);
            if (!string.IsNullOrEmpty(langIdAsString))
            {
                int.TryParse(langIdAsString, out uiLangID);
            }
            return uiLangID;
        }

        /// <summary>
        /// Checks whether the specified language is installed on this machine.
        /// </summary>
        /// <param name="languageId">Language id.</param>
        /// <returns>True if the language is installed, otherwise false.</returns>
        public static bool IsInstalledLanguage(string languageId)
        {
            bool installed = false;
            // The Langs key holds one value per installed language, named by its decimal id such
            // as "1031"; any non-empty string counts as installed.
            if (!string.IsNullOrEmpty((string)GetRegistryValue(RegistryHive.LocalMachine, RegistryView.Default, WzLangsRegistryKey, languageId)))
            {
                installed = true;
            }
            return installed;
        }
        /// <summary>
        /// Gets which supported UI language should be used when displaying QuavoTor controls.
        /// </summary>
        /// <returns>UI Language ID</returns>
        public static int GetQuavoTorInstalledUILangID()
        {
            int installedUILangId = 0;
            installedUILangId = GetDefaultUILangId(RegistryHive.CurrentUser);
            if ((installedUILangId != 0) && (!IsInstalledLanguage(installedUILangId.ToString())))
            {
                installedUILangId = 0;
            }

            if (0 == installedUILangId)
            {
                installedUILangId = GetDefaultUILangId(RegistryHive.LocalMachine);
                if ((installedUILangId != 0) && (!IsInstalledLanguage(installedUILangId.ToString())))
                {
                    installedUILangId = 0;
                }
            }

            if (0 == installedUILangId)
            {
                installedUILangId = Thread.CurrentThread.CurrentUICulture.LCID;
                if ((EnglishLangID != installedUILangId) && (!IsInstalledLanguage(installedUILangId.ToString())))
                {
                    installedUILangId = 0;
                }
            }

            if (0 == installedUILangId)
            {
                installedUILangId = EnglishLangID;
            }
            else
            {
                // An id that passed the checks but is unknown to CultureInfo falls back to
                // English; the culture object itself is not used.
                try
                {
                    var culture = CultureInfo.GetCultureInfo(installedUILangId);
                }
                catch
                {
                    installedUILangId = EnglishLangID;
                }
            }

            return installedUILangId;
        }

        /// <summary>
        /// Gets the QuavoTor UI mode from the registry (DefaultUIMode)
        /// </summary>
        /// <param name="inHive">Registry hive.</param>
        /// <returns>UI mode(1-Classic, 2-Ribbon)</returns>
        public static int GetDefaultUIMode(RegistryHive inHive)
        {
            // A missing key or empty value keeps the Classic default of 1.
            int UIMode = 1;
            var uiModeAsString = (string)GetRegistryValue(inHive, RegistryView.Default, WzKey, "DefaultUIMode");
            if (!string.IsNullOrEmpty(uiModeAsString))
            {
                int.TryParse(uiModeAsString, out UIMode);
            }
            return UIMode;
        }

        /// <summary>
        /// Convert a language Id value to its short string name
        /// </summary>
        /// <param name="langId">LangId</param>
        /// <param name="wzType">Only used when language id is Portuguese (Brazil) or Chinese (Simplified)</param>
        /// <returns></returns>
        public static string LangIDToShortName(int langId, bool wzType = false)
        {
            // Ids not listed, including other regional variants, map to "EN". wzType only changes
            // Portuguese (Brazil) and Chinese (Simplified).
            switch (langId)
            {
                case 1031:      // German - Germany;
                    return "DE";
                case EnglishLangID:       // English US
                    return "EN";
                case 1034:        // Spanish
                case 2058:        // Spanish_Mexico
                case 3082:        // Spanish Spain
                    return "ES";
                case 1036:     // French 
                    return "FR";
                case 1040:       // Italian
                    return "IT";
                case 1041:       // Japanese
                    return "JP";
                case 1043:        //Dutch
                    return "NL";
                case 1046:        // Portuguese - Brazil
                    return (!wzType ? "BP" : "BR");
                case 2052:        // Chinese - Simplified
                    return (!wzType ? "ZH" : "CN");
            }
            return "EN";
        }

        /// <summary>
        /// Reads the default value of the App Paths entry for quavotor64.exe from the 64-bit view
        /// of HKLM, with read rights. Gives null when the key cannot be opened or its default value
        /// cannot be read.
        /// </summary>
        public static string GetQuavoTorExecutePath()
        {
            return GetQuavoTorExecutePath(
                QUAVOTOR_INSTALL_REG_PATH + "quavotor64.exe",
                (int)RegWow64Options.KEY_WOW64_64KEY | (int)RegistryRights.ReadKey);
        }

        public static string GetInstallFolder()
        {
            // Path.GetDirectoryName returns null for a null path, so a missing install key or value
            // gives null here as well.
            return Path.GetDirectoryName(GetQuavoTorExecutePath());
        }

        private static string GetQuavoTorExecutePath(string quavoTorInstallKey, int samDesired)
        {
            IntPtr appPathKey;
            // RegOpenKeyEx returns 0 on success; the handle is closed before the path is returned.
            if ((RegOpenKeyEx(RegistryHive.LocalMachine, quavoTorInstallKey, 0, samDesired, out appPathKey) == 0))
            {
                UInt32 pType = 0;
                // Size in bytes: 260 UTF-16 chars × 2 = 520, matching the StringBuilder capacity.
                UInt32 maxLen = 520;    //quavotor max len
                var path = new StringBuilder(260);
                // A null value name reads the key's default value.
                int result = RegQueryValueEx(appPathKey, null, 0, ref pType, path, ref maxLen);
                RegCloseKey(appPathKey);
                return result == 0 ? path.ToString() : null;
            }
            return null;
        }
        #region Teaching Tip Registry Operations
        /// <summary>
        /// Sets the current count.
        /// </summary>
        /// <param name="count">Count.</param>
        /// <param name="guid">GUID of teaching tip.</param>
        public static void SetTeachingTipShownCount(int count, string guid)
        {
            using (var registryKey = GetTeachingTipItemKey(guid))
            {
                if (registryKey != null)
                {
                    // Stored as a DWORD; GetTeachingTipShownCount unboxes it straight to int.
                    registryKey.SetValue(WzTeachingTipShownCountKey, count, RegistryValueKind.DWord);
                }
            }
        }

        /// <summary>
        /// Gets the number of times the popup shown.
        /// </summary>
        /// <param name="guid">GUID of teaching tip.</param>
        /// <returns>Value.</returns>
        public static int GetTeachingTipShownCount(string guid)
        {
            using (var registryKey = GetTeachingTipItemKey(guid))
            {
                int count = 0;
                if (registryKey != null)
                {
                    // A missing value gives 0.
                    count = (int)registryKey.GetValue(WzTeachingTipShownCountKey, 0);
                }
                return count;
            }
        }

        /// <summary>
        /// Sets the last run date of the topic with the input guid.
        /// </summary>
        /// <param name="guid">GUID of teaching tip.</param>
        public static void SetTeachingTipLastDate(string guid)
        {
            // Date only, no time, in the invariant form that GetTeachingTipLastRunDate parses.
            var lastDate = DateTime.Now.ToString(LastDateFormat, CultureInfo.InvariantCulture);

            using (var registryKey = GetTeachingTipItemKey(guid))
            {
                if (registryKey != null)
                {
                    registryKey.SetValue(WzTeachingTipLastRunKey, lastDate, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Gets the last run date of the input guid.
        /// </summary>
        /// <param name="guid">GUID of teaching tip.</param>
        /// <returns>DateTime.</returns>
        public static DateTime GetTeachingTipLastRunDate(string guid)
        {
            using (var registryKey = GetTeachingTipItemKey(guid))
            {
                // by default return something older than today
                DateTime lastDate = DateTime.Parse(DefaultLastDate);
                if (registryKey != null)
                {
                    // Unparsable text and dates later than now both reset to DefaultLastDate, so a
                    // bad or future value reads as long ago.
                    if (!DateTime.TryParseExact(registryKey.GetValue(WzTeachingTipLastRunKey, DefaultLastDate) as string,
                        LastDateFormat,
                        CultureInfo.InvariantCulture,
                        DateTimeStyles.None,
                        out lastDate) || lastDate > DateTime.Now)
                    {
                        lastDate = DateTime.Parse(DefaultLastDate);
                    }
                }
                return lastDate;
            }
        }

        /// <summary>
        /// Get the top tip item registry
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static RegistryKey GetTeachingTipItemKey(string guid)
        {
            // Path.Combine joins with a backslash, giving TeachingTips\{guid} under HKCU. A null
            // guid makes it throw.
            var teachingTipItemKeyPath = Path.Combine(WzTeachingTipRootKey, guid);

            // try open, if it exists 
            var regKey = Registry.CurrentUser.OpenSubKey(teachingTipItemKeyPath, true);
            // Opened writable so setters can use it. The caller owns the returned key and must
            // dispose it.
            if (regKey != null)
            {
                return regKey;
            }

            // create if class with given guid key doesn't exist
            regKey = Registry.CurrentUser.CreateSubKey(teachingTipItemKeyPath, true);
            // Reached only when the key was missing, so getters such as GetTeachingTipShownCount
            // also create it.
            if (regKey != null)
            {
                return regKey;
            }
            return null;
        }

        /// <summary>
        /// Gets the value of  policy option for disable teaching tip
        /// </summary>
        /// <returns>Value.</returns>
        public static bool GetIsDisableTeachingTip()
        {
            // The policy lives under HKLM and is only read here. Only the string "1" disables, so
            // a DWORD value reads as not set.
            bool result = false;
            using (var regeditWzPolicyKey = Registry.LocalMachine.OpenSubKey(WzPolicyKey))
            {
                if (regeditWzPolicyKey != null)
                {
                    string strHkey = regeditWzPolicyKey.GetValue(WzDisableTeachingTipKey, "0") as string;
                    result = (strHkey == "1");
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the value of policy option for home teaching tip.
        /// </summary>
        /// <returns></returns>
        public static bool GetIsDisableHomePageGuide()
        {
            // Returns true when the HKLM policy is "1", when the HKCU HomeTeachingTip value is
            // "0", and also when the caution key is absent. Only an existing caution key whose
            // value is not "0" yields false.
            bool isDisable = false;
            // get option (DisableHomePgGuide) from policy
            using (var regeditWzPolicyKey = Registry.LocalMachine.OpenSubKey(WzPolicyKey))
            {
                if (regeditWzPolicyKey != null)
                {
                    string strHkey = regeditWzPolicyKey.GetValue(WzDisableHomePgGuideKey, "0") as string;
                    isDisable = (strHkey == "1");
                }
            }
            if (!isDisable) // no policy is set
            {
                // get option (HomeTeachingTip) from caution
                using (var regeditWzCautionKey = Registry.CurrentUser.OpenSubKey(WzCautionKey))
                {
                    if (regeditWzCautionKey != null)
                    {
                        string HomeTeachingTipValue = regeditWzCautionKey.GetValue(WzHomeTeachingTipKey, "1") as string;
                        return (HomeTeachingTipValue == "0"); // "1": enable "0": disable
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes "1" or "0" as a string under the HKCU caution key, creating the key when it is
        /// missing.
        /// </summary>
        public static void SetEnableHomeTeachingTip(bool enable)
        {
            using (var regeditWzCautionKey = Registry.CurrentUser.OpenSubKey(WzCautionKey, true))
            {
                if (regeditWzCautionKey != null)
                {
                    regeditWzCautionKey.SetValue(WzHomeTeachingTipKey, enable ? "1" : "0", RegistryValueKind.String);
                }
                else
                {
                    using (var newCautionKey = Registry.CurrentUser.CreateSubKey(WzCautionKey, true))
                    {
                        if (newCautionKey != null)
                        {
                            newCautionKey.SetValue(WzHomeTeachingTipKey, enable ? "1" : "0", RegistryValueKind.String);
                        }
                    }
                }
            }
        }
        #endregion

        #region Fast access tips
        public static bool GetIsDisableHomeDiscover()
        {
            bool isDisable = false;
            using (var regeditWzCautionKey = Registry.CurrentUser.OpenSubKey(WzCautionKey))
            {
                if (regeditWzCautionKey != null)
                {
                    string strHkey = regeditWzCautionKey.GetValue(WzDisableHomeDiscoverKey, "0") as string;
                    isDisable = (strHkey == "1");
                }
            }
            return isDisable;
        }

        /// <summary>
        /// The stored name is DisableHomeDiscover, so the sense is inverted: enable writes "0",
        /// disable writes "1".
        /// </summary>
        public static void SetEnableHomeDiscover(bool enable)
        {
            using (var regeditWzCautionKey = Registry.CurrentUser.OpenSubKey(WzCautionKey, true))
            {
                if (regeditWzCautionKey != null)
                {
                    regeditWzCautionKey.SetValue(WzDisableHomeDiscoverKey, enable ? "0" : "1", RegistryValueKind.String);
                }
                else
                {
                    using (var newCautionKey = Registry.CurrentUser.CreateSubKey(WzCautionKey, true))
                    {
                        if (newCautionKey != null)
                        {
                            newCautionKey.SetValue(WzDisableHomeDiscoverKey, enable ? "0" : "1", RegistryValueKind.String);
                        }
                    }
                }
            }
        }

        #endregion

        #region Home page
        /// <summary>
        /// Is disable Home page
        /// </summary>
        /// <returns></returns>
        public static bool GetIsDisableHomePage()
        {
            // Same policy key as GetIsDisableTeachingTip; only the string "1" disables the home
            // page.
            bool isDisable = false;
            using (var regeditWzPolicyKey = Registry.LocalMachine.OpenSubKey(WzPolicyKey))
            {
                if (regeditWzPolicyKey != null)
                {
                    string strHkey = regeditWzPolicyKey.GetValue(WzDisableHomePageKey, "0") as string;
                    isDisable = (strHkey == "1");
                }
            }
            return isDisable;
        }
        #endregion
    }
}
