/*
 * Enum of the two Ggo entrypoint names, serialized through its own JSON converter.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  [JsonConverter(typeof(EntrypointGgoNameJsonConverter))]
  public enum EntrypointGgoName {
    Rewrite,
    Ideate,
  }
}
