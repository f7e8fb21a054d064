/*
 * Action tagged "applyAlternative" that carries the index of the alternative to apply.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionApplyAlternative : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "applyAlternative";

    [JsonPropertyName("alternativeIndex")]
    public int AlternativeIndex { get; set; }
  }
}
