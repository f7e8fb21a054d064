/*
 * Adds registry writes to read-only settings; SetRegKey's value kind and exception callback are
 * optional.
 */
using Microsoft.Win32;
using System;

namespace Elvera.AddIn.Interfaces {
    public interface ISettingsStorage : IReadonlySettingsStorage {
        void SetRegKey<T>(string name, T newValue, RegistryValueKind? valueKind = null, Action<Exception> onException = null);

        bool ClearRegistry();
    }
}
