/*
 * Immutable holder for a set of session tokens, an anonymity flag and a policy string, all fixed
 * at construction through getter-only properties.
 */
namespace Elvera.Services.Auth.Data
{
    public class AuthTokens
    {
        public AuthTokens(string authToken, string csrfToken, string tdiToken, bool isAnonymous, string elveraAuthPolicy)
        {
            AuthToken = authToken;
            CsrfToken = csrfToken;
            TdiToken = tdiToken;
            IsAnonymous = isAnonymous;
            ElveraAuthPolicy = elveraAuthPolicy;
        }

        public string AuthToken { get; }
        public string CsrfToken { get; }
        public string TdiToken { get; }
        public bool IsAnonymous { get; }
        public string ElveraAuthPolicy { get; }
    }
}
