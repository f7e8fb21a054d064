/*
 * Declares no data beyond a constant removeAlert JSON type tag.
 */
using System.Text.Json.Serialization;


namespace Elvera.SDUI.Core;


public class ActionRemoveAlert : Action_
{
    [JsonPropertyName("type")]
    public string Type_ {
        get {
            return "removeAlert";
        }
    }
}
