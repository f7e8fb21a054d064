using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Elvera.Desktop.BusinessMetric.Abstractions;
using Elvera.Services.OAuth2.Configuration;
using Elvera.Services.OAuth2.Interfaces;
using Elvera.Services.OAuth2.Models;
using Elvera.Services.OAuth2.Parsers;
using LanguageExt;

namespace Elvera.Services.OAuth2
{
    /// <summary>
    /// Calls the OAuth2 endpoints under the configured base address: "token" (refresh), "exchange"
    /// (the auth service's session tokens for OAuth2 tokens) and "userinfo" (read with GET, a field
    /// written with POST). The auth service's session tokens go as the headers "bramemex", "csrf"
    /// and "tdi".
    /// </summary>
    public class OAuth2AuthorizationService : IOAuth2AuthorizationService
    {
        private const string _bramemexHeader = "bramemex";
        private const string _csrfHeader = "csrf";
        private const string _tdiHeader = "tdi";

        private readonly IOAuth2Configuration _configuration;
        private readonly HttpClient _httpClient;

        public OAuth2AuthorizationService(IOAuth2Configuration configuration, HttpClient httpClient)
        {
            _configuration = configuration;
            _httpClient = httpClient;
        }

        public Task<AuthorizationResult> RefreshToken(string refreshToken, CancellationToken cancellationToken) =>
            PostForToken("token", new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", refreshToken },
                { "client_id", _configuration.ClientId }
            }, cancellationToken);

        public Task<AuthorizationResult> ExchangeBramemexToken(string authToken, string tdiToken, CancellationToken cancellationToken) =>
            PostForToken("exchange", new Dictionary<string, string>
            {
                { "bramemex", authToken ?? string.Empty },
                { "tdi", tdiToken ?? string.Empty },
                { "client_id", _configuration.ClientId }
            }, cancellationToken);

        public async Task<(ResponseContent, Option<UserData>, Option<BramemexTokens>)> GetUserData(
            string accessToken,
            CancellationToken cancellationToken,
            AuthorizationType authorizationType = AuthorizationType.OAuth2Migrated,
            BramemexTokens credentials = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, _configuration.OAuth2BaseUrl + "userinfo");
            if (accessToken != null)
            {
                request.Headers.Add("Authorization", "Bearer " + accessToken);
            }
            else if (credentials != null)
            {
                request.Headers.Add(_bramemexHeader, credentials.AuthToken);
                request.Headers.Add(_csrfHeader, credentials.CsrfToken ?? string.Empty);
                request.Headers.Add(_tdiHeader, credentials.TdiToken ?? string.Empty);
            }

            using (var response = await _httpClient.SendAsync(request, cancellationToken))
            {
                var content = new ResponseContent
                {
                    StatusCode = (int)response.StatusCode,
                    Content = await response.Content.ReadAsStringAsync()
                };
                var userData = response.IsSuccessStatusCode ? OAuth2ResponseParser.ParseUserData(content.Content) : Prelude.None;
                // The session's tokens come back as the auth service's cookies; one the answer
                // leaves out keeps the sent value.
                var tokens = credentials == null
                    ? Option<BramemexTokens>.None
                    : userData.Map(user => new BramemexTokens(
                        CookieOr(response, "bramemex", credentials.AuthToken),
                        CookieOr(response, "csrf-token", credentials.CsrfToken),
                        CookieOr(response, "tdi", credentials.TdiToken),
                        user.IsAnonymous));
                return (content, userData, tokens);
            }
        }

        public async Task SaveUserData(string accessToken, string field, string value, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, _configuration.OAuth2BaseUrl + "userinfo")
            {
                Content = new FormUrlEncodedContent(new Dictionary<string, string> { { field, value } })
            };
            request.Headers.Add("Authorization", "Bearer " + accessToken);
            using (var response = await _httpClient.SendAsync(request, cancellationToken))
            {
                response.EnsureSuccessStatusCode();
            }
        }

        private async Task<AuthorizationResult> PostForToken(string endpoint, Dictionary<string, string> form, CancellationToken cancellationToken)
        {
            using (var response = await _httpClient.PostAsync(_configuration.OAuth2BaseUrl + endpoint, new FormUrlEncodedContent(form), cancellationToken))
            {
                return OAuth2ResponseParser.ParseTokenResponse((int)response.StatusCode, await response.Content.ReadAsStringAsync());
            }
        }

        private static string CookieOr(HttpResponseMessage response, string name, string fallback)
        {
            var cookies = response.Headers.TryGetValues("Set-Cookie", out var values) ? values : Enumerable.Empty<string>();
            var value = cookies
                .Select(cookie => cookie.Split(';')[0].Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim() == name)
                .Select(pair => pair[1])
                .LastOrDefault();
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
