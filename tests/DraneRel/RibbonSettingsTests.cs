/*
 * Checks that RibbonSettings stores ribbon options under the HKCU Ribbon key and reads them back,
 * and that missing or wrongly typed values read as defaults. The constructor and Dispose both
 * delete the whole key, so each test starts from, and leaves behind, no key at all.
 * RibbonSettings.Instance is the same object in both tests, so the default reads expect the
 * getters to use the registry rather than what the other test set on that object.
 */
extern alias DraneRelAsm;

using System;
using System.Collections.Generic;
using DraneRelAsm::DraneRel;
using DraneRelAsm::DraneRel.Utils;
using Microsoft.Win32;
using Xunit;

namespace Tests.DraneRel
{
    [Collection("DraneRel registry")]
    public class RibbonSettingsTests : IDisposable
    {
        private const string RibbonKey = @"Software\QuavoTor Computing\QuavoTor\Ribbon";

        public RibbonSettingsTests()
        {
            // false: no error when the key is absent.
            Registry.CurrentUser.DeleteSubKeyTree(RibbonKey, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(RibbonKey, false);
        }

        [Fact]
        public void SavedStateLoadsBack()
        {
            var settings = RibbonSettings.Instance;
            settings.SimplifiedRibbon = true;
            settings.IsRibbonMinimize = true;
            settings.IsRibbonShowAbove = true;
            settings.IsAdvancedBackup = true;
            settings.SplitSize = SplitSizeId.SplitSize650MB;
            settings.QuickAccessToolItems = new List<string> { "RIB_ZIP_FILES", "RIB_QUICK_UNZIP" };

            // All values are read back through the same instance after every setter has run.
            Assert.True(settings.SimplifiedRibbon);
            Assert.True(settings.IsRibbonMinimize);
            Assert.True(settings.IsRibbonShowAbove);
            Assert.True(settings.IsAdvancedBackup);
            Assert.Equal(SplitSizeId.SplitSize650MB, settings.SplitSize);
            Assert.Equal(new[] { "RIB_ZIP_FILES", "RIB_QUICK_UNZIP" }, settings.QuickAccessToolItems);

            // Cleared values read back as false and as an empty list.
            settings.SimplifiedRibbon = false;
            settings.QuickAccessToolItems = new List<string>();
            Assert.False(settings.SimplifiedRibbon);
            Assert.Empty(settings.QuickAccessToolItems);
        }

        [Fact]
        public void MissingOrForeignValuesReadAsDefaults()
        {
            var settings = RibbonSettings.Instance;
            Assert.False(settings.SimplifiedRibbon);
            // default(SplitSizeId) is the enum's zero value.
            Assert.Equal(default(SplitSizeId), settings.SplitSize);
            Assert.Empty(settings.QuickAccessToolItems);

            using (var key = Registry.CurrentUser.CreateSubKey(RibbonKey))
            {
                // Values of an unexpected kind: a string "1" for a flag and a DWORD 7 for the
                // list.
                key.SetValue("SimplifiedRibbon", "1", RegistryValueKind.String);
                key.SetValue("QuickAccessToolItems", 7, RegistryValueKind.DWord);
            }
            // The string "1" reads as false, while LoadBooleanValue with default true returns
            // true, so a value of the wrong kind gives the caller's default.
            Assert.False(settings.SimplifiedRibbon);
            Assert.True(settings.LoadBooleanValue("SimplifiedRibbon", true));
            // The DWORD list value reads as an empty list.
            Assert.Empty(settings.QuickAccessToolItems);
        }
    }
}
