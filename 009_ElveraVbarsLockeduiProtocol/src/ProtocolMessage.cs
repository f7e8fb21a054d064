namespace Elvera.VbarsLockedui.Protocol;

/// <summary>
/// Protocol message structure.
/// </summary>
public interface ProtocolMessage
{
    /// <summary>
    /// Unique message id.
    /// </summary>
    int Id { get; }
}
