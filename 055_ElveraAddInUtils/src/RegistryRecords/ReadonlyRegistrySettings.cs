using System;
using Elvera.AddIn.Interfaces;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils.RegistryRecords
{
    /// <summary>Reads the values of one registry key, converted to the type asked for.</summary>
    public class ReadonlyRegistrySettings : IReadonlySettingsStorage
    {
        protected readonly RegistryKey Hive;
        protected readonly string SubKeyPath;

        public ReadonlyRegistrySettings(RegistryKey hive, string subKeyPath)
        {
            Hive = hive;
            SubKeyPath = subKeyPath;
        }

        /// <summary>
        /// The value, or <paramref name="defaultValue"/> when the key or value is missing. A value
        /// that can't be read or converted goes to <paramref name="onException"/>, and is thrown
        /// when there is none.
        /// </summary>
        public T GetRegKey<T>(string name, T defaultValue, Func<Exception, T> onException = null)
        {
            try
            {
                using (var key = Hive.OpenSubKey(SubKeyPath))
                {
                    var value = key?.GetValue(name);
                    return value == null ? defaultValue : RegistrySettingsHelpers.FromRegistryValue<T>(value);
                }
            }
            catch (Exception ex) when (onException != null)
            {
                return onException(ex);
            }
        }
    }
}
