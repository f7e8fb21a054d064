/*
 * Holds a user's session tokens in a form Newtonsoft.Json can write and read, and converts them to
 * and from other auth detail types. The constructor and setters are private, so instances come
 * only from the factory methods or from deserialization. ToAuthDetails and ToAnonymousAuthDetails
 * turn a stored value back into detail objects.
 */
using Elvera.Auth.Interfaces;
using Elvera.Services.OAuth2.Models;
using LanguageExt;
using Microsoft.FSharp.Core;
using Newtonsoft.Json;

namespace Elvera.Services.Auth.Data
{
    public class UserAccountCredentials
    {
        /// <summary>
        /// The defaults describe an anonymous user with empty strings; each factory's object
        /// initializer then overwrites only the members it names.
        /// </summary>
        private UserAccountCredentials()
        {
            Username = "";
            AuthToken = "";
            CsrfToken = "";
            TdiToken = "";
            AuthPolicy = "";
            IsAnonymous = true;
        }

        /// <summary>
        /// JsonProperty lets the serializer set these members even though their setters are
        /// private.
        /// </summary>
        [JsonProperty]
        public string Username { get; private set; }

        [JsonProperty]
        public string AuthToken { get; private set; }

        [JsonProperty]
        public string CsrfToken { get; private set; }

        [JsonProperty]
        public string TdiToken { get; private set; }

        [JsonProperty]
        public bool IsAnonymous { get; private set; }

        [JsonProperty]
        public string AuthPolicy { get; private set; }

        public static UserAccountCredentials ForAnonymous()
        {
            return new UserAccountCredentials();
        }

        /// <summary>
        /// A missing CsrfToken, TDIToken or ElveraAuthPolicy wrapper produces a null string through
        /// the null-conditional access.
        /// </summary>
        public static UserAccountCredentials FromAuthDetails(AuthDetails authDetails)
        {
            return new UserAccountCredentials
            {
                Username = authDetails.Username,
                AuthToken = authDetails.AuthToken,
                CsrfToken = authDetails.CsrfToken?.Value,
                TdiToken = authDetails.TDIToken?.Value,
                AuthPolicy = authDetails.ElveraAuthPolicy?.Value
            };
        }

        /// <summary>
        /// TdiToken and AuthPolicy are wrapped in Some unconditionally, so an empty string arrives
        /// as a present value, not as None.
        /// </summary>
        public static AnonymousAuthDetails ToAnonymousAuthDetails(UserAccountCredentials credentials)
        {
            return new AnonymousAuthDetails(credentials.AuthToken,
                credentials.CsrfToken,
                tdiToken: FSharpOption<string>.Some(credentials.TdiToken),
                policy: FSharpOption<string>.Some(credentials.AuthPolicy));
        }

        public static AuthDetails ToAuthDetails(UserAccountCredentials credentials)
        {
            return new AuthDetails(credentials.Username,
                credentials.AuthToken,
                csrfToken: credentials.CsrfToken,
                tdiToken: FSharpOption<string>.Some(credentials.TdiToken),
                policy: FSharpOption<string>.Some(credentials.AuthPolicy));
        }

        /// <summary>
        /// AuthPolicy is not copied here, so it keeps the constructor's empty string.
        /// </summary>
        public static UserAccountCredentials FromBramemexTokens(string userName, BramemexTokens bramemexTokens)
        {
            return new UserAccountCredentials
            {
                Username = userName,
                AuthToken = bramemexTokens.AuthToken,
                CsrfToken = bramemexTokens.CsrfToken,
                TdiToken = bramemexTokens.TdiToken,
                IsAnonymous = bramemexTokens.IsAnonymous
            };
        }
    }
}
