using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Xunit;

namespace Tests.DraneRel
{
    /// <summary>
    /// The DraneRel tests that touch the registry run one at a time; each undoes the values it wrote.
    /// </summary>
    [CollectionDefinition("DraneRel registry", DisableParallelization = true)]
    public class DraneRelRegistryCollection
    {
    }

    /// <summary>
    /// Writes registry values for one test and deletes them again on Dispose.
    /// </summary>
    public sealed class RegistryScope : IDisposable
    {
        private readonly List<Tuple<RegistryKey, string, string>> _values = new List<Tuple<RegistryKey, string, string>>();

        public void Set(RegistryKey hive, string keyPath, string name, object value, RegistryValueKind kind = RegistryValueKind.String)
        {
            using (var key = hive.CreateSubKey(keyPath))
            {
                key.SetValue(name, value, kind);
            }
            _values.Add(Tuple.Create(hive, keyPath, name));
        }

        public void Delete(RegistryKey hive, string keyPath, string name)
        {
            using (var key = hive.OpenSubKey(keyPath, true))
            {
                key?.DeleteValue(name, false);
            }
        }

        public void Dispose()
        {
            foreach (var value in _values)
            {
                Delete(value.Item1, value.Item2, value.Item3);
            }
        }
    }
}
