/*
 * Action tagged "openLink" that carries the URL string to open.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionOpenLink : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "openLink";

    [JsonPropertyName("url")]
    public string Url { get; set; }
  }
}
