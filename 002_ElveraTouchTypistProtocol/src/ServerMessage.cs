namespace Elvera.TouchTypist.Protocol
{
    /// <summary>
    /// Marks a message sent by the server.
    /// </summary>
    public interface ServerMessage : ProtocolMessage
    {
    }
}
