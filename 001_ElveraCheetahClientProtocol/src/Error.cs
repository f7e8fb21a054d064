namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// The error of a failed request, sent with a result.
    /// No caller reads its fields, so none are declared; unknown fields are skipped on reading.
    /// </summary>
    public class Error
    {
    }
}
