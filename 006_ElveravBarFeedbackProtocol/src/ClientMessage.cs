namespace Elvera.vBarFeedback.Protocol;

/// <summary>
/// Marks a message sent by the client.
/// </summary>
public interface ClientMessage : ProtocolMessage
{
}
