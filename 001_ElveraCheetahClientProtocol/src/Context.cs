namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// The current context sent by the server with a result or a context change.
    /// No caller reads its fields, so none are declared; unknown fields are skipped on reading.
    /// </summary>
    public class Context
    {
    }
}
