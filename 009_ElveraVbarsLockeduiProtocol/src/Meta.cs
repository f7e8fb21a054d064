/*
 * Exposes the fixed protocol version string through a static read-only property.
 */
namespace Elvera.VbarsLockedui.Protocol;

public static class Meta
{
    public static string ProtocolVersion => "2.0.0";
}
