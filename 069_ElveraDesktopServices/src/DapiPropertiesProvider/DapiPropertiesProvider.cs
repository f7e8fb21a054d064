using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Elvera.Common.Abstractions;
using Elvera.Services.DataApi;
using LanguageExt;
using Newtonsoft.Json;
using NLog;

namespace Elvera.Desktop.Services.DapiPropertiesProvider
{
    /// <summary>
    /// The user's data API properties over the data API client, with each one's value and the time
    /// it was fetched. The app fetches them all once the user's session is open.
    /// </summary>
    public class DapiPropertiesProvider : IDapiPropertiesProvider
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IDapiClient _dapiClient;
        private readonly ICurrentDateTimeProvider _clock;
        private readonly ConcurrentDictionary<string, string> _values = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, DateTime> _fetchTimes = new ConcurrentDictionary<string, DateTime>();

        public DapiPropertiesProvider(IDapiClient dapiClient, ICurrentDateTimeProvider clock)
        {
            _dapiClient = dapiClient;
            _clock = clock;
        }

        public Option<string> GetPropertyByKey(string key) =>
            _values.TryGetValue(key, out var value) ? Option<string>.Some(value) : Option<string>.None;

        public Option<TimeSpan> GetElapsedTimeSinceLastFetch(string key) =>
            _fetchTimes.TryGetValue(key, out var time) ? Option<TimeSpan>.Some(_clock.UtcNow - time) : Option<TimeSpan>.None;

        /// <summary>
        /// Replaces what is known with the session's properties; a failed read keeps it.
        /// </summary>
        public async Task FetchAllAsync()
        {
            try
            {
                var properties = await _dapiClient.GetPropertiesAsync();
                var now = _clock.UtcNow;
                _values.Clear();
                foreach (var property in properties ?? new System.Collections.Generic.Dictionary<string, string>())
                {
                    _values[property.Key] = property.Value;
                    _fetchTimes[property.Key] = now;
                }
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot fetch the user's properties");
            }
        }

        public async Task<Option<string>> FetchPropertyAsync(string key)
        {
            try
            {
                // The service answers one property as a JSON string.
                var value = JsonConvert.DeserializeObject<string>(await _dapiClient.GetPropertyAsync(key));
                _values[key] = value;
                _fetchTimes[key] = _clock.UtcNow;
                return value;
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot fetch the property " + key);
                return Option<string>.None;
            }
        }

        public async Task SetPropertyAsync(string key, string value)
        {
            await _dapiClient.SetPropertyAsync(key, value);
            _values[key] = value;
        }
    }
}
