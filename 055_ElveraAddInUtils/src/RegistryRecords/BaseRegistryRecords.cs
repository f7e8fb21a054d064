using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Elvera.AddIn.Interfaces;
using Elvera.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Elvera.AddIn.Utils.RegistryRecords
{
    /// <summary>
    /// Settings kept as the values of a registry key, one value per property, named after the
    /// property unless a name is given. Protected values are the JSON of the value encrypted for
    /// the current user (DPAPI), kept as binary. Setting a value raises PropertyChanged.
    /// </summary>
    public abstract class BaseRegistryRecords : INotifyPropertyChanged
    {
        /// <summary>The add-in's user settings, under HKEY_CURRENT_USER.</summary>
        public const string UserSettingsPath = @"Software\Elvera\OfficeAddin";

        private readonly ILoggerEx log;
        private readonly ISettingsStorage storage;
        private readonly ISettingsStorage protectedStorage;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The user's settings under <see cref="UserSettingsPath"/> and the subkey (e.g. @"\Word").</summary>
        protected BaseRegistryRecords(string subKeyPath)
            : this(new RegistrySettings(Registry.CurrentUser, UserSettingsPath + subKeyPath), null)
        {
        }

        /// <param name="storage">Where the values are kept.</param>
        /// <param name="protectedStorage">Where the protected values are kept; null keeps them in <paramref name="storage"/>.</param>
        protected BaseRegistryRecords(ISettingsStorage storage, ISettingsStorage protectedStorage)
        {
            this.storage = storage;
            this.protectedStorage = protectedStorage ?? storage;
            log = Logging.Logging.GetLogger(GetType());
        }

        /// <summary>The value; the default when it is missing or can't be read.</summary>
        protected T GetProperty<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            return storage.GetRegKey(name, defaultValue, ex => OnReadFailed(name, ex, defaultValue));
        }

        /// <summary>
        /// The value; when it is missing, the default, which is also written (as <paramref name="valueKind"/>)
        /// when <paramref name="writeDefaultValue"/> is set.
        /// </summary>
        protected T GetProperty<T>(T defaultValue, string name, RegistryValueKind valueKind, bool writeDefaultValue)
        {
            var value = storage.GetRegKey<object>(name, null, ex => OnReadFailed<object>(name, ex, null));
            if (value == null)
            {
                if (writeDefaultValue)
                {
                    storage.SetRegKey(name, defaultValue, valueKind, ex => log.WarnException($"Couldn't write the setting {name}", ex));
                }

                return defaultValue;
            }

            try
            {
                return RegistrySettingsHelpers.FromRegistryValue<T>(value);
            }
            catch (Exception ex)
            {
                return OnReadFailed(name, ex, defaultValue);
            }
        }

        /// <param name="name">The value's name, when it differs from the property's.</param>
        protected void SetProperty<T>(T value, string name = null, [CallerMemberName] string propertyName = null)
        {
            storage.SetRegKey(name ?? propertyName, value, null, ex => log.WarnException($"Couldn't write the setting {name ?? propertyName}", ex));
            OnPropertyChanged(propertyName);
        }

        protected T GetDWordProperty<T>(T defaultValue, string name)
        {
            return GetProperty(defaultValue, name);
        }

        protected void SetDWordProperty<T>(T value, string name, [CallerMemberName] string propertyName = null)
        {
            storage.SetRegKey(name, value, RegistryValueKind.DWord, ex => log.WarnException($"Couldn't write the setting {name}", ex));
            OnPropertyChanged(propertyName);
        }

        protected T GetProtectedProperty<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            var bytes = protectedStorage.GetRegKey<byte[]>(name, null, ex => OnReadFailed<byte[]>(name, ex, null));
            if (bytes == null)
            {
                return defaultValue;
            }

            try
            {
                var json = Encoding.UTF8.GetString(ProtectedData.Unprotect(bytes, null, DataProtectionScope.CurrentUser));
                return JsonConvert.DeserializeObject<T>(json, new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor });
            }
            catch (Exception ex)
            {
                return OnReadFailed(name, ex, defaultValue);
            }
        }

        protected void SetProtectedProperty<T>(T value, string name = null, [CallerMemberName] string propertyName = null)
        {
            var protectedValue = value == null
                                     ? null
                                     : ProtectedData.Protect(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)), null, DataProtectionScope.CurrentUser);
            protectedStorage.SetRegKey(name ?? propertyName, protectedValue, RegistryValueKind.Binary, ex => log.WarnException($"Couldn't write the setting {name ?? propertyName}", ex));
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// A value kept in plain form before it was protected is read (the default when it can't
        /// be), removed, and kept protected.
        /// </summary>
        protected void MigrateToProtectedStorage<T>(T defaultValue, string name)
        {
            if (!(storage.GetRegKey<object>(name, null, _ => null) is string plain))
            {
                return;
            }

            T value;
            try
            {
                value = RegistrySettingsHelpers.FromRegistryValue<T>(plain);
            }
            catch (Exception ex)
            {
                value = OnReadFailed(name, ex, defaultValue);
            }

            storage.SetRegKey<object>(name, null);
            SetProtectedProperty(value, name, name);
        }

        /// <summary>Deletes all the values and subkeys; false when that fails.</summary>
        protected bool ClearRegistrySettings()
        {
            var cleared = storage.ClearRegistry();
            return protectedStorage == storage ? cleared : protectedStorage.ClearRegistry() && cleared;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private T OnReadFailed<T>(string name, Exception ex, T defaultValue)
        {
            log.WarnException($"Couldn't read the setting {name}", ex);
            return defaultValue;
        }
    }
}
