using DraneRel.Utils;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.Windows;

namespace HomePage.Util
{
    /// <summary>
    /// Registry-backed settings of the home page. String flags count as on only when they are
    /// "1"; a missing key or value gives the default. What the ribbon reads as well (install
    /// folder, UI language) comes from its RegeditOperation, and the updater values are the ones
    /// WzUpdater writes.
    /// </summary>
    public static class RegistryOperation
    {
        // HKLM: product key, written by the installer
        public const string WzProductKey = @"SOFTWARE\QuavoTor Computing\QuavoTor";
        public const string WzVersionValue = "Version";
        public const string WzEnterpriseValue = "Enterprise";
        public const string WzSubscriptionValue = "Subscription";
        public const string WzXATValidatedValue = "XATValidated";

        // HKLM: policies, set by an administrator
        public const string WzPolicyKey = @"Software\QuavoTor Computing\QuavoTor\Policies";
        public const string WzNoUpdateCheckingValue = "NoUpdateChecking";
        public const string WzHideRegInfoValue = "HideRegInfo";
        public const string WzDisableSafeShareValue = "DisableSafeShare";
        public const string WzDisablePDFUtilValue = "DisablePDFUtil";
        public const string WzDisableBGDDValue = "DisableBGDD";
        public const string WzDisableImageUtilValue = "DisableImageUtil";
        public const string WzDisableSbkupUtilValue = "DisableSbkupUtil";

        // HKLM: the separately installed Courier product
        public const string WzCourierKey = @"SOFTWARE\QuavoTor Computing\Courier";

        // HKCU: updater state, shared with WzUpdater
        public const string WzUpdaterKey = @"Software\QuavoTor Computing\QuavoTor\WzUpdater";
        public const string WzLastCheckResultValue = "LastCheckResult";
        public const string WzLastCheckResultLazyValue = "LastCheckResultLazy";
        public const string WzSnoozeDateValue = "SnoozeDate";
        public const string SnoozeDateFormat = "MM/dd/yyyy";

        // HKCU: home page window placement, one value per monitor orientation
        public const string WzHomePageKey = @"Software\QuavoTor Computing\QuavoTor\HomePage";
        public const string WzWindowLocationValue = "WindowLocation";

        public static int GetQuavoTorInstalledUILangID()
        {
            return RegeditOperation.GetQuavoTorInstalledUILangID();
        }

        public static string GetInstallFolder()
        {
            return RegeditOperation.GetInstallFolder();
        }

        /// <summary>
        /// The installed version, e.g. "7.2.1"; empty when it is not recorded.
        /// </summary>
        public static string GetQuavoTorVersion()
        {
            return GetString(Registry.LocalMachine, WzProductKey, WzVersionValue) ?? string.Empty;
        }

        public static bool GetIsEnterprise()
        {
            return IsOn(Registry.LocalMachine, WzProductKey, WzEnterpriseValue);
        }

        public static bool GetIsSubscriptionVersion()
        {
            return IsOn(Registry.LocalMachine, WzProductKey, WzSubscriptionValue);
        }

        /// <summary>
        /// The XAT fallback when the product-info file has none: the stored value, else "0".
        /// </summary>
        public static string GetIsXATValidated()
        {
            return GetString(Registry.LocalMachine, WzProductKey, WzXATValidatedValue) ?? "0";
        }

        public static bool GetIsNoUpdateChecking()
        {
            return IsOn(Registry.LocalMachine, WzPolicyKey, WzNoUpdateCheckingValue);
        }

        public static bool IsPolicyHideRegInfo()
        {
            return IsOn(Registry.LocalMachine, WzPolicyKey, WzHideRegInfoValue);
        }

        public static bool IsSafeShareEnabled()
        {
            return !IsOn(Registry.LocalMachine, WzPolicyKey, WzDisableSafeShareValue);
        }

        public static bool IsPDFUtilEnabled()
        {
            return !IsOn(Registry.LocalMachine, WzPolicyKey, WzDisablePDFUtilValue);
        }

        public static bool IsBGDDEnabled()
        {
            return !IsOn(Registry.LocalMachine, WzPolicyKey, WzDisableBGDDValue);
        }

        public static bool IsImageUtilEnabled()
        {
            return !IsOn(Registry.LocalMachine, WzPolicyKey, WzDisableImageUtilValue);
        }

        public static bool IsSbkupUtilEnabled()
        {
            return !IsOn(Registry.LocalMachine, WzPolicyKey, WzDisableSbkupUtilValue);
        }

        /// <summary>
        /// Courier counts as installed when its product key records a version.
        /// </summary>
        public static bool IsCourierInstalled()
        {
            return !string.IsNullOrEmpty(GetString(Registry.LocalMachine, WzCourierKey, WzVersionValue));
        }

        /// <summary>
        /// The result of the last explicit update check (WzUpdater /onlycheck).
        /// </summary>
        public static bool GetIsUpdateAvailableForSubscriptionVersion()
        {
            return IsOn(Registry.CurrentUser, WzUpdaterKey, WzLastCheckResultValue);
        }

        /// <summary>
        /// The result of the last background check (WzUpdater /onlychecklazy).
        /// </summary>
        public static bool GetIsLazyUpdateAvailable()
        {
            return IsOn(Registry.CurrentUser, WzUpdaterKey, WzLastCheckResultLazyValue);
        }

        public static void SetLazyUpdateResult(bool isAvailable)
        {
            SetString(WzUpdaterKey, WzLastCheckResultLazyValue, isAvailable ? "1" : "0");
        }

        /// <summary>
        /// Records today as the day the user snoozed the update banner; the updater skips its
        /// background check until the snooze has expired.
        /// </summary>
        public static void UpdateSnoozeInfo()
        {
            SetString(WzUpdaterKey, WzSnoozeDateValue, DateTime.Now.ToString(SnoozeDateFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads the window placement stored for the orientation ("1" portrait, "2" landscape).
        /// False, with both refs unchanged, when none is stored or it can't be read.
        /// </summary>
        public static bool GetWindowLocation(ref Rect rect, ref bool isMax, string orientation)
        {
            string stored = GetString(Registry.CurrentUser, WzHomePageKey, WzWindowLocationValue + orientation);
            string[] parts = stored?.Split(',');
            if (parts == null || parts.Length != 5)
                return false;

            double[] numbers = new double[4];
            for (int i = 0; i < 4; i++)
            {
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                    return false;
            }
            if (numbers[2] < 0 || numbers[3] < 0)
                return false;

            rect = new Rect(numbers[0], numbers[1], numbers[2], numbers[3]);
            isMax = (parts[4] == "1");
            return true;
        }

        public static void SetWindowLocation(Rect rect, bool isMax, string orientation)
        {
            string stored = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}", rect.X, rect.Y, rect.Width, rect.Height, isMax ? "1" : "0");
            SetString(WzHomePageKey, WzWindowLocationValue + orientation, stored);
        }

        private static string GetString(RegistryKey baseKey, string path, string valueName)
        {
            using (var key = baseKey.OpenSubKey(path))
            {
                return key?.GetValue(valueName) as string;
            }
        }

        private static bool IsOn(RegistryKey baseKey, string path, string valueName)
        {
            return GetString(baseKey, path, valueName) == "1";
        }

        private static void SetString(string path, string valueName, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(path))
            {
                key?.SetValue(valueName, value, RegistryValueKind.String);
            }
        }
    }
}
