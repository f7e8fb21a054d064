/*
 * Exposes the protocol version as a fixed, read-only static string.
 */
namespace Elvera.vBarFeedback.Protocol;

public static class Meta
{
    public static string ProtocolVersion => "2.2.2";
}
