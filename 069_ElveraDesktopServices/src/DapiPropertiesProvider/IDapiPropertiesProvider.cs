using System;
using System.Threading.Tasks;
using LanguageExt;

namespace Elvera.Desktop.Services.DapiPropertiesProvider
{
    /// <summary>
    /// The signed-in user's properties kept by the data API, shared by the user's clients: read
    /// from what was last fetched, fetched again on demand, written through.
    /// </summary>
    public interface IDapiPropertiesProvider
    {
        /// <summary>
        /// The property as last fetched or written; None when it was never fetched or is not set.
        /// </summary>
        Option<string> GetPropertyByKey(string key);

        /// <summary>
        /// How long ago the property was last fetched; None when it never was.
        /// </summary>
        Option<TimeSpan> GetElapsedTimeSinceLastFetch(string key);

        /// <summary>
        /// Reads the property from the data API; None when it is not set or cannot be read.
        /// </summary>
        Task<Option<string>> FetchPropertyAsync(string key);

        Task SetPropertyAsync(string key, string value);
    }
}
