/*
 * Action with no data besides its fixed "removeAlert" type tag.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionRemoveAlert : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "removeAlert";
  }
}
