using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace DraneRel.Utils
{
    /// <summary>
    /// The ribbon's saved state, kept per user under HKCU\Software\QuavoTor Computing\QuavoTor\Ribbon
    /// beside RegeditOperation's keys. Every property reads and writes the registry directly, so a
    /// value is saved as soon as it is set; a value that is missing or of another kind reads as its
    /// default.
    /// </summary>
    public class RibbonSettings : IRibbonSettingsStorage
    {
        private const string RibbonKey = @"Software\QuavoTor Computing\QuavoTor\Ribbon";
        private const char ItemSeparator = ';';

        public static RibbonSettings Instance { get; } = new RibbonSettings();

        private RibbonSettings()
        {
        }

        public bool SimplifiedRibbon
        {
            get => LoadBooleanValue(nameof(SimplifiedRibbon), false);
            set => SaveBooleanValue(nameof(SimplifiedRibbon), value);
        }

        public bool IsRibbonMinimize
        {
            get => LoadBooleanValue(nameof(IsRibbonMinimize), false);
            set => SaveBooleanValue(nameof(IsRibbonMinimize), value);
        }

        public bool IsRibbonShowAbove
        {
            get => LoadBooleanValue(nameof(IsRibbonShowAbove), false);
            set => SaveBooleanValue(nameof(IsRibbonShowAbove), value);
        }

        /// <summary>
        /// The split size last chosen on the tools tab.
        /// </summary>
        public SplitSizeId SplitSize
        {
            get => (SplitSizeId)LoadIntValue(nameof(SplitSize), 0);
            set => SaveIntValue(nameof(SplitSize), (int)value);
        }

        /// <summary>
        /// Whether the backup tab shows its advanced commands rather than the simple ones.
        /// </summary>
        public bool IsAdvancedBackup
        {
            get => LoadBooleanValue(nameof(IsAdvancedBackup), false);
            set => SaveBooleanValue(nameof(IsAdvancedBackup), value);
        }

        /// <summary>
        /// The names of the controls on the quick access toolbar, in order; stored joined by ';',
        /// so a name must not contain one. Each get returns a new list: assign a list to save it.
        /// </summary>
        public List<string> QuickAccessToolItems
        {
            get => LoadStringValue(nameof(QuickAccessToolItems), string.Empty)
                .Split(new[] { ItemSeparator }, StringSplitOptions.RemoveEmptyEntries).ToList();
            set => SaveStringValue(nameof(QuickAccessToolItems), string.Join(ItemSeparator.ToString(), value));
        }

        public void SaveStringValue(string key, string value)
        {
            Save(key, value ?? string.Empty, RegistryValueKind.String);
        }

        public string LoadStringValue(string key, string defaultValue)
        {
            return Load(key) as string ?? defaultValue;
        }

        public void SaveBooleanValue(string keyName, bool value)
        {
            Save(keyName, value ? 1 : 0, RegistryValueKind.DWord);
        }

        public bool LoadBooleanValue(string keyName, bool defaultValue)
        {
            return Load(keyName) is int value ? value != 0 : defaultValue;
        }

        public void SaveIntValue(string keyName, int value)
        {
            Save(keyName, value, RegistryValueKind.DWord);
        }

        public int LoadIntValue(string keyName, int defaultValue)
        {
            return Load(keyName) is int value ? value : defaultValue;
        }

        private static void Save(string name, object value, RegistryValueKind kind)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RibbonKey))
            {
                key.SetValue(name, value, kind);
            }
        }

        private static object Load(string name)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(RibbonKey))
            {
                return key?.GetValue(name);
            }
        }
    }
}
