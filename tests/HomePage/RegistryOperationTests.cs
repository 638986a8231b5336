/*
 * Checks how RegistryOperation reads and writes its settings in the registry. A table-driven
 * theory covers the boolean flags, and single tests cover product values, the update snooze and
 * window placement. Every test goes through WithValue, which sets or deletes one value, runs an
 * assertion callback and then restores the earlier value and its kind. Nesting WithValue calls
 * scopes several values at once, and they are restored from the inside out.
 */
using HomePage.Util;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using Xunit;

namespace Tests.HomePage
{
    /// <summary>
    /// RegistryOperation's rules on the real (under Mono file-backed) registry. Each test sets the
    /// values it needs and puts back what was there.
    /// </summary>
    [Collection("Registry")]
    public class RegistryOperationTests
    {
        /// <summary>
        /// Maps each theory case's name to the reader it exercises, so the rows in FlagCases stay
        /// plain strings and booleans and each test looks its reader up by name.
        /// </summary>
        private static readonly Dictionary<string, Func<bool>> Flags = new Dictionary<string, Func<bool>>
        {
            { "NoUpdateChecking", RegistryOperation.GetIsNoUpdateChecking },
            { "HideRegInfo", RegistryOperation.IsPolicyHideRegInfo },
            { "SafeShare", RegistryOperation.IsSafeShareEnabled },
            { "PDFUtil", RegistryOperation.IsPDFUtilEnabled },
            { "BGDD", RegistryOperation.IsBGDDEnabled },
            { "ImageUtil", RegistryOperation.IsImageUtilEnabled },
            { "SbkupUtil", RegistryOperation.IsSbkupUtilEnabled },
            { "Enterprise", RegistryOperation.GetIsEnterprise },
            { "Subscription", RegistryOperation.GetIsSubscriptionVersion },
            { "UpdateAvailable", RegistryOperation.GetIsUpdateAvailableForSubscriptionVersion },
            { "LazyUpdateAvailable", RegistryOperation.GetIsLazyUpdateAvailable },
        };

        /// <summary>
        /// Each row holds the flag name, whether the value lives under LocalMachine (true) or
        /// CurrentUser (false), the key path, the value name and the result when the value is
        /// missing. The Disable* policy values default to true, so for those readers a "1" makes
        /// them return false; the other flags default to false and a "1" makes them return true.
        /// </summary>
        public static IEnumerable<object[]> FlagCases => new[]
        {
            new object[] { "NoUpdateChecking", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "NoUpdateChecking", false },
            new object[] { "HideRegInfo", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "HideRegInfo", false },
            new object[] { "SafeShare", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "DisableSafeShare", true },
            new object[] { "PDFUtil", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "DisablePDFUtil", true },
            new object[] { "BGDD", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "DisableBGDD", true },
            new object[] { "ImageUtil", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "DisableImageUtil", true },
            new object[] { "SbkupUtil", true, @"Software\QuavoTor Computing\QuavoTor\Policies", "DisableSbkupUtil", true },
            new object[] { "Enterprise", true, @"SOFTWARE\QuavoTor Computing\QuavoTor", "Enterprise", false },
            new object[] { "Subscription", true, @"SOFTWARE\QuavoTor Computing\QuavoTor", "Subscription", false },
            new object[] { "UpdateAvailable", false, @"Software\QuavoTor Computing\QuavoTor\WzUpdater", "LastCheckResult", false },
            new object[] { "LazyUpdateAvailable", false, @"Software\QuavoTor Computing\QuavoTor\WzUpdater", "LastCheckResultLazy", false },
        };

        /// <summary>
        /// Each flag reads its own value: missing gives the default, only the string "1" flips it,
        /// and "0" or a DWORD 1 leave the default.
        /// </summary>
        [Theory]
        [MemberData(nameof(FlagCases))]
        public void Flag_IsFlippedOnlyByTheStringOne(string flag, bool isMachine, string path, string valueName, bool defaultValue)
        {
            RegistryKey root = isMachine ? Registry.LocalMachine : Registry.CurrentUser;
            Func<bool> read = Flags[flag];

            // The four checks run in order, and each restores the value before the next one:
            // deleted, the string "1", the string "0", then the integer 1, which SetValue stores
            // as a DWORD. Only a string value with the text "1" changes the result.
            WithValue(root, path, valueName, null, () => Assert.Equal(defaultValue, read()));
            WithValue(root, path, valueName, "1", () => Assert.Equal(!defaultValue, read()));
            WithValue(root, path, valueName, "0", () => Assert.Equal(defaultValue, read()));
            WithValue(root, path, valueName, 1, () => Assert.Equal(defaultValue, read()));
        }

        /// <summary>
        /// The version and XAT fall back when missing; Courier counts as installed by its version.
        /// </summary>
        [Fact]
        public void ProductValues_FallBackWhenMissing()
        {
            const string product = @"SOFTWARE\QuavoTor Computing\QuavoTor";
            const string courier = @"SOFTWARE\QuavoTor Computing\Courier";

            WithValue(Registry.LocalMachine, product, "Version", null, () => Assert.Equal(string.Empty, RegistryOperation.GetQuavoTorVersion()));
            WithValue(Registry.LocalMachine, product, "Version", "7.2.1", () => Assert.Equal("7.2.1", RegistryOperation.GetQuavoTorVersion()));
            WithValue(Registry.LocalMachine, product, "XATValidated", null, () => Assert.Equal("0", RegistryOperation.GetIsXATValidated()));
            WithValue(Registry.LocalMachine, product, "XATValidated", "1", () => Assert.Equal("1", RegistryOperation.GetIsXATValidated()));
            // Courier is judged by the Version value under its own key, not the product key. A
            // missing value and an empty string both give false, while any non-empty text such as
            // "2.0" gives true.
            WithValue(Registry.LocalMachine, courier, "Version", null, () => Assert.False(RegistryOperation.IsCourierInstalled()));
            WithValue(Registry.LocalMachine, courier, "Version", "", () => Assert.False(RegistryOperation.IsCourierInstalled()));
            WithValue(Registry.LocalMachine, courier, "Version", "2.0", () => Assert.True(RegistryOperation.IsCourierInstalled()));
        }

        /// <summary>
        /// The update banner's snooze: today's date in the updater's format, and the lazy result
        /// the banner is shown for is cleared.
        /// </summary>
        [Fact]
        public void Snooze_WritesTodayAndClearsTheLazyResult()
        {
            const string updater = @"Software\QuavoTor Computing\QuavoTor\WzUpdater";
            // The two calls nest, so the snooze date starts deleted and the lazy result starts as
            // "1". Both are put back once the inner check returns or throws.
            WithValue(Registry.CurrentUser, updater, "SnoozeDate", null, () =>
                WithValue(Registry.CurrentUser, updater, "LastCheckResultLazy", "1", () =>
                {
                    // Precondition: with LastCheckResultLazy at "1" the reader reports an update,
                    // so the false at the end proves the clear took effect.
                    Assert.True(RegistryOperation.GetIsLazyUpdateAvailable());

                    RegistryOperation.UpdateSnoozeInfo();
                    RegistryOperation.SetLazyUpdateResult(false);

                    using (var key = Registry.CurrentUser.OpenSubKey(updater))
                    {
                        // The raw string is parsed as MM/dd/yyyy with the invariant culture, so a
                        // date written in a different order or with other separators fails the
                        // parse.
                        DateTime snoozed = DateTime.ParseExact((string)key.GetValue("SnoozeDate"), "MM/dd/yyyy", CultureInfo.InvariantCulture);
                        Assert.Equal(DateTime.Today, snoozed);
                        // SetLazyUpdateResult(false) stores the string "0", which the flag reader
                        // treats the same as not set.
                        Assert.Equal("0", key.GetValue("LastCheckResultLazy"));
                    }
                    Assert.False(RegistryOperation.GetIsLazyUpdateAvailable());
                }));
        }

        /// <summary>
        /// The window placement is kept per monitor orientation; a missing or unreadable one
        /// leaves the caller's values alone.
        /// </summary>
        [Fact]
        public void WindowLocation_IsStoredPerOrientation()
        {
            const string homePage = @"Software\QuavoTor Computing\QuavoTor\HomePage";
            // Both orientation values start deleted, so the test sees only what it writes itself.
            WithValue(Registry.CurrentUser, homePage, "WindowLocation1", null, () =>
                WithValue(Registry.CurrentUser, homePage, "WindowLocation2", null, () =>
                {
                    // Written for orientation "1" with the maximized flag set; reading it back
                    // gives the same rectangle and true.
                    RegistryOperation.SetWindowLocation(new Rect(10, 20, 800, 1200), true, "1");

                    Rect rect = Rect.Empty;
                    bool isMax = false;
                    Assert.True(RegistryOperation.GetWindowLocation(ref rect, ref isMax, "1"));
                    Assert.Equal(new Rect(10, 20, 800, 1200), rect);
                    Assert.True(isMax);

                    // Seeding rect with a sentinel shows that a failed read for orientation "2"
                    // leaves the caller's rectangle as it was.
                    rect = new Rect(1, 2, 3, 4);
                    isMax = false;
                    Assert.False(RegistryOperation.GetWindowLocation(ref rect, ref isMax, "2"));
                    Assert.Equal(new Rect(1, 2, 3, 4), rect);

                    using (var key = Registry.CurrentUser.CreateSubKey(homePage))
                    {
                        // This five-field value has a width that is not a number. The read returns
                        // false, and isMax keeps the false it had.
                        key.SetValue("WindowLocation2", "10,20,wide,1200,0");
                    }
                    Assert.False(RegistryOperation.GetWindowLocation(ref rect, ref isMax, "2"));
                    Assert.False(isMax);
                }));
        }

        /// <summary>
        /// Sets (or, for null, deletes) one value, runs the check, then restores the old value.
        /// </summary>
        private static void WithValue(RegistryKey root, string path, string valueName, object value, Action check)
        {
            object old;
            // The kind is kept only when a value existed. The restore then writes a DWORD back as
            // a DWORD, rather than letting SetValue pick a kind from the object's type.
            RegistryValueKind oldKind = RegistryValueKind.Unknown;
            // CreateSubKey opens the key writable and creates it when missing, so the test runs
            // even where the product's keys were never made.
            using (var key = root.CreateSubKey(path))
            {
                old = key.GetValue(valueName);
                if (old != null)
                    oldKind = key.GetValueKind(valueName);
                // Null means delete. The false argument keeps DeleteValue from throwing when the
                // value is already absent.
                if (value == null)
                    key.DeleteValue(valueName, false);
                else
                    key.SetValue(valueName, value);
            }
            try
            {
                check();
            }
            finally
            {
                // The restore runs in finally, so a failed assertion still puts the old value
                // back. A value that did not exist before is deleted again.
                using (var key = root.CreateSubKey(path))
                {
                    if (old == null)
                        key.DeleteValue(valueName, false);
                    else
                        key.SetValue(valueName, old, oldKind);
                }
            }
        }
    }
}
