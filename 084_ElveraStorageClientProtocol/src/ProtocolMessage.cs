/*
 * Common read-only Id, which each message class implements with its own Id.
 */
namespace Elvera.StorageClient.Protocol
{
    public interface ProtocolMessage
    {
        int Id { get; }
    }
}
