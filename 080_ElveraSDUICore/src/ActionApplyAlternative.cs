/*
 * Pairs a constant applyAlternative JSON type tag with a settable alternative index.
 */
using Elvera.SDUI.Core;
using System.Text.Json.Serialization;


namespace Elvera.SDUI.Core;


public class ActionApplyAlternative : Action_
{
    [JsonPropertyName("type")]
    public string Type_ {
        get {
            return "applyAlternative";
        }
    }

    [JsonPropertyName("alternativeIndex")]
    public int AlternativeIndex { get; set; }
}
