/*
 * Reads a typed value by name with a default, and an optional exception handler.
 */
namespace Elvera.AddIn.Interfaces
{
    using System;

    public interface IReadonlySettingsStorage
    {
        T GetRegKey<T>(string name, T defaultValue, Func<Exception, T> onException = null);
    }
}
