/*
 * Entry points a session can start from, carried as camel-case JSON strings through
 * EntryPointJsonConverter.
 */
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol {
    [JsonConverter(typeof(EntryPointJsonConverter))]
    public enum EntryPoint {
        Ideation,
        PushRewrite,
        QuickReply,
        QuickRewrite,
        Rewrite,
    }
}
