/*
 * Scope variant holding arbitrary text, with an optional range. Its fixed "otherText" kind selects
 * it on read.
 */
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  public class ScopeOtherText : Scope
  {
    /// <summary>
    /// Getter-only, so this value is written out but any incoming value is ignored on read.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind => "otherText";
    [JsonPropertyName("text")]
    public string Text {get; set; }
    [JsonPropertyName("range")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Range_ Range_Optional { get; set; }
  }
}
