namespace Elvera.CheetahClient.Protocol
{
    /// <summary>
    /// Base type for all messages; each message type supplies its own settable "id".
    /// </summary>
    public interface ProtocolMessage
    {
        int Id { get; }
    }
}
