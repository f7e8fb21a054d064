/*
 * Wraps a remote HTTP data service for reading and writing named properties and for fetching
 * experiment settings. Each call builds a URL from the configured base URL and sends the request
 * through the injected client's AuthorizeAndSendAsync. Any non-success status becomes an
 * exception. Failures are logged with the property name, plus the value for writes, and then
 * rethrown, so callers still see the original exception. The properties URL is fixed at
 * construction, while the experiment settings URL is rebuilt on every call.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Elvera.Services.Common.Interfaces;
using Newtonsoft.Json;
using NLog;

namespace Elvera.Services.DataApi
{
    public interface IDapiClient
    {
        Task<System.Collections.Generic.IDictionary<string, string>> GetPropertiesAsync();
        Task<string> GetPropertyAsync(string name);
        Task SetPropertyAsync(string name, string value);
        Task<string> GetExperimentSettingsAsync();
    }

    public interface IDapiSettingsProvider
    {
        string DapiBaseUrl { get; }
    }

    public class DapiClient : IDapiClient
    {
        private readonly IDapiSettingsProvider _settingsProvider;
        private readonly IElveraHttpClient _httpClient;

        private readonly string _propertiesUrl;

        public DapiClient(
            IDapiSettingsProvider settingsProvider,
            IElveraHttpClient httpClient)
        {
            _settingsProvider = settingsProvider;
            _httpClient = httpClient;

            // This is plain concatenation, so DapiBaseUrl must end with a slash: a base ending in
            // "/api/" gives ".../api/props/v2".
            _propertiesUrl = _settingsProvider.DapiBaseUrl + "props/v2";
        }

        public async Task<string> GetPropertyAsync(string name)
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, FormatPropertyUrl(name));
                using (var response = await _httpClient.AuthorizeAndSendAsync(request))
                {
                    // A non-2xx status throws HttpRequestException here, which the catch below
                    // logs and rethrows.
                    response.EnsureSuccessStatusCode();
                    var json = await response.Content.ReadAsStringAsync();
                    return json;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to get " + name + " flag");
                // The bare throw keeps the original exception and its stack trace for the caller.
                throw;
            }
        }

        public async Task<System.Collections.Generic.IDictionary<string, string>> GetPropertiesAsync()
        {
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, _propertiesUrl);
                using (var response = await _httpClient.AuthorizeAndSendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    var json = await response.Content.ReadAsStringAsync();
                    // Expects a flat JSON object whose values are all strings, and a body of
                    // literal null yields a null dictionary.
                    var properties = JsonConvert.DeserializeObject<System.Collections.Generic.Dictionary<string, string>>(json);
                    return properties;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to get user properties");
                throw;
            }
        }

        public async Task SetPropertyAsync(string name, string value)
        {
            try
            {
                // The value is sent as raw UTF-8 plain text, not as a JSON string.
                var request = new HttpRequestMessage(HttpMethod.Put, FormatPropertyUrl(name))
                {
                    Content = new StringContent(value, Encoding.UTF8, "text/plain")
                };
                using (var response = await _httpClient.AuthorizeAndSendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to set " + name + " flag to " + value);
                throw;
            }
        }

        public async Task<string> GetExperimentSettingsAsync()
        {
            try
            {
                // Read from the settings provider on each call, unlike the properties URL cached
                // in the constructor.
                string singleDapiMimicURL = _settingsProvider.DapiBaseUrl + "mimic";
                var request = new HttpRequestMessage(HttpMethod.Get, singleDapiMimicURL);
                using (var response = await _httpClient.AuthorizeAndSendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    var json = await response.Content.ReadAsStringAsync();
                    return json;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to get experiment settings");
                throw;
            }
        }

        private string FormatPropertyUrl(string name)
        {
            // URL-encoding keeps a name with spaces or slashes inside one path segment; for
            // example, "a b/c" becomes "a+b%2Fc".
            return $"{_propertiesUrl}/{WebUtility.UrlEncode(name)}";
        }

        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
    }
}
