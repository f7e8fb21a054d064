namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Marks a message sent by the server.
/// </summary>
public interface ServerMessage : ProtocolMessage
{
}
