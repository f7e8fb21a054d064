namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    /// <summary>
    /// The kind of token that a request authorizer put on a request.
    /// </summary>
    public enum AuthorizationTokenType
    {
        Bramemex,
        OAuth2
    }
}
