namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// Answer of an OAuth2 token endpoint: its HTTP status and, on success, the issued token.
    /// </summary>
    public class AuthorizationResult
    {
        public AuthorizationResult(AuthorizationStatus status, int statusCode, OAuth2Token token = null)
        {
            Status = status;
            StatusCode = statusCode;
            Token = token;
        }

        public AuthorizationStatus Status { get; }

        public int StatusCode { get; }

        /// <summary>
        /// Null unless Status is Success.
        /// </summary>
        public OAuth2Token Token { get; }
    }
}
