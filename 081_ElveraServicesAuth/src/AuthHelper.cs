using System;
using System.Collections.Generic;
using System.Linq;
using Elvera.Services.Auth.Data;
using Elvera.Utils;
using LanguageExt;

namespace Elvera.Services.Auth
{
    /// <summary>
    /// Builds the addresses of the browser's sign-in and sign-up pages.
    /// </summary>
    public static class AuthHelper
    {
        /// <summary>
        /// The page's address with the PKCE challenge (S256), the client, the intent, the UI area
        /// and the flags as query parameters, then each non-empty extra parameter ("name=value")
        /// as given.
        /// </summary>
        public static string CreateUri(
            string baseUrl,
            string codeChallenge,
            string clientId,
            bool askUpgrade,
            AuthIntent authIntent,
            UiArea uiArea,
            Option<string> containerId,
            bool triggerGoggleFlow,
            params string[] queryParams)
        {
            var parameters = new List<string>
            {
                "code_challenge=" + Uri.EscapeDataString(codeChallenge),
                "code_challenge_method=S256",
                "client_id=" + Uri.EscapeDataString(clientId ?? string.Empty),
                "intent=" + authIntent.ToString().ToLowerInvariant(),
                "ui_area=" + uiArea.ToString().ToLowerInvariant()
            };
            if (askUpgrade)
                parameters.Add("upgrade=true");
            containerId.Iter(id => parameters.Add("container_id=" + Uri.EscapeDataString(id)));
            if (triggerGoggleFlow)
                parameters.Add("google=true");
            parameters.AddRange(queryParams.Where(param => !string.IsNullOrEmpty(param)));

            return baseUrl + (baseUrl.Contains("?") ? "&" : "?") + string.Join("&", parameters);
        }
    }
}
