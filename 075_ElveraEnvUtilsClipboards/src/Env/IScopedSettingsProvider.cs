using System;
using LanguageExt;

namespace Elvera.Env.Storage.Settings.Scoped
{
    /// <summary>
    /// Settings kept per app and web domain, each for a limited time.
    /// </summary>
    public interface IScopedSettingsProvider
    {
        /// <summary>
        /// None when the setting was never set for this scope or has expired.
        /// </summary>
        Option<T> Get<T>(string name, string executableName, string domain);

        void Set<T>(string name, T value, TimeSpan lifetime, string executableName, string domain);
    }
}
