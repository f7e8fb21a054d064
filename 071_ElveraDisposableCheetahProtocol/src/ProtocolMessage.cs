namespace Elvera.DisposableCheetah.Protocol;

/// <summary>
/// Base type for all messages.
/// </summary>
public interface ProtocolMessage
{
    /// <summary>
    /// Gets the message ID.
    /// Identifies a single request sent from the client and its result or a single unsolicited result sent from the server.
    /// </summary>
    int Id { get; }

    /// <summary>
    /// Gets the correlation ID.
    /// </summary>
    string CorrelationId { get; }

    /// <summary>
    /// Gets the debug info JSON.
    /// This field should not be interpreted by the clients in any way.
    /// </summary>
    string DebugInfoJson { get; }
}
