/*
 * Action tagged "selectAlternative" that carries the index of the chosen alternative.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionSelectAlternative : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "selectAlternative";

    [JsonPropertyName("alternativeIndex")]
    public int AlternativeIndex { get; set; }
  }
}
