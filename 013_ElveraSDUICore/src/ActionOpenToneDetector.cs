/*
 * Action with no data besides its fixed "openToneDetector" type tag.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionOpenToneDetector : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "openToneDetector";
  }
}
