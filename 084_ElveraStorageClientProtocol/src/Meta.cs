/*
 * Exposes the protocol version string as a static read-only property.
 */
namespace Elvera.StorageClient.Protocol
{
    public static class Meta
    {
        public static string ProtocolVersion => @"3.0.32";
    }
}
