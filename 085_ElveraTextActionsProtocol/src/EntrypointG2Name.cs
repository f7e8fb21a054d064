/*
 * Enum of the two G2 entrypoint names, serialized through its own JSON converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  [JsonConverter(typeof(EntrypointG2NameJsonConverter))]
  public enum EntrypointG2Name {
    VbarCard,
    Assistant,
  }
}
