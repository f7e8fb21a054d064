namespace Elvera.Services.OAuth2.Configuration
{
    /// <summary>
    /// Where the OAuth2 endpoints are and which client calls them.
    /// </summary>
    public interface IOAuth2Configuration
    {
        /// <summary>
        /// Base address of the token, exchange and userinfo endpoints, ending with "/".
        /// </summary>
        string OAuth2BaseUrl { get; }

        string ClientId { get; }
    }
}
