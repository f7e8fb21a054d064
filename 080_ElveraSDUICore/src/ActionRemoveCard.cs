/*
 * Declares no data of its own beyond a constant removeCard JSON type tag.
 */
using Elvera.SDUI.Core;
using System.Text.Json.Serialization;


namespace Elvera.SDUI.Core;


public class ActionRemoveCard : Action_
{
    [JsonPropertyName("type")]
    public string Type_ {
        get {
            return "removeCard";
        }
    }
}
