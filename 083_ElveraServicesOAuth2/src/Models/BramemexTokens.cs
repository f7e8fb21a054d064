namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// The auth service's own session tokens (the "bramemex" session), as stored or as renewed by
    /// the userinfo endpoint.
    /// </summary>
    public class BramemexTokens
    {
        public BramemexTokens(string authToken, string csrfToken, string tdiToken, bool isAnonymous)
        {
            AuthToken = authToken;
            CsrfToken = csrfToken;
            TdiToken = tdiToken;
            IsAnonymous = isAnonymous;
        }

        public string AuthToken { get; }
        public string CsrfToken { get; }
        public string TdiToken { get; }
        public bool IsAnonymous { get; }
    }
}
