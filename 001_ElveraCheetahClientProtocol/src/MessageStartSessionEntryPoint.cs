/*
 * Names the entry point a session starts from; JSON uses camelCase strings through its converter.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {

    [JsonConverter(typeof(MessageStartSessionEntryPointJsonConverter))]
    public enum MessageStartSessionEntryPoint {
        Ideation,
        QuickReply,
        QuickRewrite,
        Rewrite
    }

}
