using System;
using Elvera.AddIn.Interfaces;
using Microsoft.Win32;

namespace Elvera.AddIn.Utils.RegistryRecords
{
    /// <summary>Reads and writes the values of one registry key, creating it on the first write.</summary>
    public class RegistrySettings : ReadonlyRegistrySettings, ISettingsStorage
    {
        public RegistrySettings(RegistryKey hive, string subKeyPath)
            : base(hive, subKeyPath)
        {
        }

        /// <summary>Writes the value (a null value deletes it), of the kind given or the one its type implies.</summary>
        public void SetRegKey<T>(string name, T newValue, RegistryValueKind? valueKind = null, Action<Exception> onException = null)
        {
            try
            {
                using (var key = Hive.CreateSubKey(SubKeyPath))
                {
                    if (newValue == null)
                    {
                        key.DeleteValue(name, false);
                        return;
                    }

                    var value = RegistrySettingsHelpers.ToRegistryValue(newValue, valueKind, out var kind);
                    key.SetValue(name, value, kind);
                }
            }
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }

        /// <summary>Deletes the key with its subkeys; false when that fails.</summary>
        public bool ClearRegistry()
        {
            try
            {
                Hive.DeleteSubKeyTree(SubKeyPath, false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
