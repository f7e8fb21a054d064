/*
 * Members every protocol message exposes: an integer id and optional debug information.
 */
using System.Text.Json.Serialization;

namespace Elvera.TrustedRewrite.Protocol
{
    public interface ProtocolMessage
    {

        int Id { get; }

        Json DebugInfoOptional { get; }
    }
}
