/*
 * Action with no data besides its fixed "removeCard" type tag.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionRemoveCard : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "removeCard";
  }
}
