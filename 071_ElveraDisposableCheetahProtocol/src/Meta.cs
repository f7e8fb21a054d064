namespace Elvera.DisposableCheetah.Protocol;

/// <summary>
/// Package metadata: protocol version.
/// </summary>
public static class Meta
{
    /// <summary>
    /// Gets client protocol version.
    /// </summary>
    public static string ProtocolVersion => "4.0.2";
}
