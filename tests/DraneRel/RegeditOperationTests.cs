/*
 * Checks RegeditOperation's registry reads and writes for UI language, policy switches, home page
 * options and teaching tip dates. Values a test needs are written through RegistryScope, which
 * deletes each on Dispose; values RegeditOperation itself writes are first set through the scope
 * so they are deleted too, and the per-tip key is removed outright. The collection runs these
 * tests one at a time because they share the same HKCU and HKLM keys.
 */
extern alias DraneRelAsm;

using System;
using System.Globalization;
using DraneRelAsm::DraneRel.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests.DraneRel
{
    [Collection("DraneRel registry")]
    public class RegeditOperationTests : IDisposable
    {
        private const string Langs = @"SOFTWARE\QuavoTor Computing\QuavoTor\Langs";
        private const string Policies = @"Software\QuavoTor Computing\QuavoTor\Policies";
        private const string Caution = @"Software\QuavoTor Computing\QuavoTor\caution";
        private const string TeachingTips = @"Software\QuavoTor Computing\QuavoTor\TeachingTips";

        private readonly RegistryScope _registry = new RegistryScope();
        /// <summary>
        /// A fresh braced GUID per test names the TeachingTips subkey, so no earlier run's date is
        /// found.
        /// </summary>
        private readonly string _guid = Guid.NewGuid().ToString("B");

        public void Dispose()
        {
            _registry.Dispose();
            // false: no error when the test never created the key.
            Registry.CurrentUser.DeleteSubKeyTree(TeachingTips + @"\" + _guid, false);
        }

        [Fact]
        public void UiLanguageIsTheUsersIfInstalledThenTheMachinesThenEnglish()
        {
            // A value named by the language id under HKLM Langs marks that language as installed,
            // so the user's 1031 is taken.
            _registry.Set(Registry.LocalMachine, Langs, "1031", "1");
            _registry.Set(Registry.CurrentUser, Langs, "InstalledUILangID", "1031");
            Assert.Equal(1031, RegeditOperation.GetQuavoTorInstalledUILangID());

            // The user's language is not installed: the machine's is used.
            _registry.Set(Registry.CurrentUser, Langs, "InstalledUILangID", "1040");
            _registry.Set(Registry.LocalMachine, Langs, "InstalledUILangID", "1031");
            Assert.Equal(1031, RegeditOperation.GetQuavoTorInstalledUILangID());

            // Neither is installed, nor is the thread's UI language: English.
            _registry.Delete(Registry.LocalMachine, Langs, "1031");
            // Also removes the marker for the thread's own UI language, so only the English
            // default is left.
            _registry.Delete(Registry.LocalMachine, Langs, CultureInfo.CurrentUICulture.LCID.ToString());
            Assert.Equal(1033, RegeditOperation.GetQuavoTorInstalledUILangID());
        }

        [Fact]
        public void ShortNamesCoverRegionalVariantsAndFallBackToEnglish()
        {
            // A regional id maps to its language's name (2058 to ES); 1046 gives one name by
            // default and another with true; an id not in the table, 1049, gives EN.
            Assert.Equal("ES", RegeditOperation.LangIDToShortName(2058));
            Assert.Equal("BP", RegeditOperation.LangIDToShortName(1046));
            Assert.Equal("BR", RegeditOperation.LangIDToShortName(1046, true));
            Assert.Equal("CN", RegeditOperation.LangIDToShortName(2052, true));
            Assert.Equal("EN", RegeditOperation.LangIDToShortName(1049));
        }

        [Fact]
        public void PoliciesDisableOnlyWithTheStringOne()
        {
            // Only the string "1" disables: "0" does not, and a DWORD 1 does not either.
            _registry.Set(Registry.LocalMachine, Policies, "DisableTeachingTip", "1");
            _registry.Set(Registry.LocalMachine, Policies, "DisableHomePage", "0");
            Assert.True(RegeditOperation.GetIsDisableTeachingTip());
            Assert.False(RegeditOperation.GetIsDisableHomePage());

            _registry.Set(Registry.LocalMachine, Policies, "DisableTeachingTip", 1, RegistryValueKind.DWord);
            _registry.Set(Registry.LocalMachine, Policies, "DisableHomePage", "1");
            Assert.False(RegeditOperation.GetIsDisableTeachingTip());
            Assert.True(RegeditOperation.GetIsDisableHomePage());
        }

        [Fact]
        public void HomePageGuideFollowsTheUsersChoiceUnlessThePolicyDisablesIt()
        {
            // Set through the scope first so Dispose deletes the value SetEnableHomeTeachingTip
            // then overwrites.
            _registry.Set(Registry.CurrentUser, Caution, "HomeTeachingTip", "1");
            RegeditOperation.SetEnableHomeTeachingTip(true);
            Assert.False(RegeditOperation.GetIsDisableHomePageGuide());

            RegeditOperation.SetEnableHomeTeachingTip(false);
            Assert.True(RegeditOperation.GetIsDisableHomePageGuide());

            RegeditOperation.SetEnableHomeTeachingTip(true);
            // The machine policy wins over the user's choice even with the tip enabled.
            _registry.Set(Registry.LocalMachine, Policies, "DisableHomePgGuide", "1");
            Assert.True(RegeditOperation.GetIsDisableHomePageGuide());
        }

        [Fact]
        public void HomeDiscoverIsStoredInverted()
        {
            // Registered first for cleanup, as with HomeTeachingTip.
            _registry.Set(Registry.CurrentUser, Caution, "DisableHomeDiscover", "0");
            // Enable false reads back as disable true: the value is named for the opposite of the
            // setter.
            RegeditOperation.SetEnableHomeDiscover(false);
            Assert.True(RegeditOperation.GetIsDisableHomeDiscover());

            RegeditOperation.SetEnableHomeDiscover(true);
            Assert.False(RegeditOperation.GetIsDisableHomeDiscover());
        }

        [Fact]
        public void TipLastDateIsTodayOnceShownAndLongAgoWhenMissingBadOrInTheFuture()
        {
            // 1901-01-01 is what comes back when there is no usable last run.
            var longAgo = new DateTime(1901, 1, 1);
            Assert.Equal(longAgo, RegeditOperation.GetTeachingTipLastRunDate(_guid));

            RegeditOperation.SetTeachingTipLastDate(_guid);
            Assert.Equal(DateTime.Today, RegeditOperation.GetTeachingTipLastRunDate(_guid));

            var keyPath = TeachingTips + @"\" + _guid;
            // A well-formed date two days ahead, written as MM/dd/yyyy, so this case tests the
            // future rule apart from the unparsable one below.
            _registry.Set(Registry.CurrentUser, keyPath, "lastRun", DateTime.Today.AddDays(2).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            Assert.Equal(longAgo, RegeditOperation.GetTeachingTipLastRunDate(_guid));

            _registry.Set(Registry.CurrentUser, keyPath, "lastRun", "yesterday");
            Assert.Equal(longAgo, RegeditOperation.GetTeachingTipLastRunDate(_guid));
        }
    }
}
