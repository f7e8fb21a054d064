using System;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Storage
{
    /// <summary>
    /// Values kept across sessions under a key, each until its expiry (None: for good).
    /// </summary>
    public interface ICommonPersistentStorage
    {
        /// <summary>
        /// None when the key was never saved or its value has expired.
        /// </summary>
        Option<T> Retrieve<T>(string key);

        void Save<T>(string key, T value, Option<DateTime> expiresAtUtc);
    }
}
