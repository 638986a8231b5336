/*
 * Wraps the updater's registry values. Install data and the NoUpdateChecking policy are read from
 * HKEY_LOCAL_MACHINE. Check results, the last checked version and the snooze date live per user
 * under HKEY_CURRENT_USER, as strings with booleans stored as "1" or "0", so a missing value reads
 * as false.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using DraneRel.Utils;

namespace DormeTix
{
    /// <summary>
    /// The updater's registry values. The install folder, UI language id and exe path come from
    /// DraneRel's RegeditOperation; the value names below are the ones HomePage's
    /// RegistryOperation uses for the same settings.
    /// </summary>
    internal class RegeditUtil : RegeditOperation
    {
        private const string WzInstallKey = @"SOFTWARE\QuavoTor Computing\QuavoTor";
        private const string WzVersionValue = @"Version";
        private const string WzProductCodeValue = @"ProductCode";

        private const string WzPolicyKey = @"Software\QuavoTor Computing\QuavoTor\Policies";
        private const string WzNoUpdateCheckingValue = @"NoUpdateChecking";

        private const string WzUpdaterKey = @"Software\QuavoTor Computing\QuavoTor\WzUpdater";
        private const string WzLastCheckResultValue = @"LastCheckResult";
        private const string WzLastCheckResultLazyValue = @"LastCheckResultLazy";
        private const string WzLastCheckVersionValue = @"LastCheckVersion";
        private const string WzSnoozeDateValue = @"SnoozeDate";

        /// <summary>
        /// Parsed with the invariant culture, so the stored text is month/day/year whatever the
        /// user's locale.
        /// </summary>
        private const string SnoozeDateFormat = @"MM/dd/yyyy";
        private const int SnoozeDays = 7;

        public static string GetQuavoTorInstalledUILangSpecName()
        {
            // Turns the installed UI language id into a culture name such as en-US, the form the
            // satellite folders use; an id CultureInfo does not know throws.
            return new CultureInfo(GetQuavoTorInstalledUILangID()).Name;
        }

        public static bool GetNoUpdateChecking()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WzPolicyKey))
            {
                // Only a string value of "1" counts; a missing key, a missing value, other text or
                // a non-string value all give false.
                return key != null && key.GetValue(WzNoUpdateCheckingValue, "0") as string == "1";
            }
        }

        // True when no snooze is stored, it can't be read, or it is at least SnoozeDays old.
        public static bool NoSnoozeOrSnoozeExpired()
        {
            DateTime snoozeDate;
            if (!DateTime.TryParseExact(GetUpdaterValue(WzSnoozeDateValue), SnoozeDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out snoozeDate))
            {
                return true;
            }
            // Counts whole days with times dropped: a snooze stored six days ago gives 6 and is
            // still active, while seven days ago gives 7 and has expired.
            return (DateTime.Now.Date - snoozeDate.Date).Days >= SnoozeDays;
        }

        public static bool GetLastCheckResult()
        {
            // A missing key or value reads as null, so no stored result means no update.
            return GetUpdaterValue(WzLastCheckResultValue) == "1";
        }

        public static void SetLastCheckResult(bool hasUpdate)
        {
            SetUpdaterValue(WzLastCheckResultValue, hasUpdate ? "1" : "0");
        }

        public static bool GetLastCheckResultLazy()
        {
            return GetUpdaterValue(WzLastCheckResultLazyValue) == "1";
        }

        public static void SetLastCheckResultLazy(bool hasUpdate)
        {
            SetUpdaterValue(WzLastCheckResultLazyValue, hasUpdate ? "1" : "0");
        }

        public static void SetLastCheckVersion(string version)
        {
            // A null version is stored as an empty string, since RegistryKey.SetValue rejects
            // null.
            SetUpdaterValue(WzLastCheckVersionValue, version ?? string.Empty);
        }

        public static string GetVersion()
        {
            return GetInstallValue(WzVersionValue);
        }

        public static string GetWzProductCode()
        {
            return GetInstallValue(WzProductCodeValue);
        }

        private static string GetInstallValue(string valueName)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WzInstallKey))
            {
                // A missing key, missing value or non-string value gives an empty string, whereas
                // GetUpdaterValue gives null.
                return (key?.GetValue(valueName) as string) ?? string.Empty;
            }
        }

        private static string GetUpdaterValue(string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(WzUpdaterKey))
            {
                return key?.GetValue(valueName) as string;
            }
        }

        private static void SetUpdaterValue(string valueName, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(WzUpdaterKey))
            {
                // CreateSubKey opens the key writable and creates it when absent, so a user's
                // first write needs no setup.
                key.SetValue(valueName, value, RegistryValueKind.String);
            }
        }
    }
}
