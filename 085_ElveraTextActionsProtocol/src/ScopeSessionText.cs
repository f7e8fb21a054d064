/*
 * Scope variant pointing at session text by revision number, with an optional range. Its fixed
 * "sessionText" kind selects it.
 */
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  public class ScopeSessionText : Scope
  {
    [JsonPropertyName("kind")]
    public string Kind => "sessionText";
    [JsonPropertyName("rev")]
    public int Rev {get; set; }
    /// <summary>
    /// When null, the range is left out of the written JSON.
    /// </summary>
    [JsonPropertyName("range")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Range_ Range_Optional { get; set; }
  }
}
