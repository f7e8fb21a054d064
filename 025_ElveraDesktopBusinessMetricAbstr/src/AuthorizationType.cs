namespace Elvera.Desktop.BusinessMetric.Abstractions
{
    /// <summary>
    /// How a request or a sign-in result was authorized: online by the auth service's own tokens, or
    /// by OAuth2 tokens that were exchanged for them.
    /// </summary>
    public enum AuthorizationType
    {
        Online,
        OAuth2Migrated
    }
}
