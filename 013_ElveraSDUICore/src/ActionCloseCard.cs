/*
 * Action with no data besides its fixed "closeCard" type tag.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionCloseCard : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "closeCard";
  }
}
