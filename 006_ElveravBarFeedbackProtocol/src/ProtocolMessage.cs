/*
 * Declares the read-only integer Id that Message implements.
 */
namespace Elvera.vBarFeedback.Protocol;

public interface ProtocolMessage
{
        int Id { get; }
}
