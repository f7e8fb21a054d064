namespace Elvera.Services.OAuth2.Models
{
    /// <summary>
    /// Outcome of a call to the OAuth2 token endpoints.
    /// </summary>
    public enum AuthorizationStatus
    {
        Success,
        Error
    }
}
