/*
 * Action with no data besides its fixed "prevCard" type tag.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionPrevCard : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "prevCard";
  }
}
