/*
 * Action tagged "notify" that carries which user action, such as a click, occurred.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionNotify : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "notify";

    [JsonPropertyName("userAction")]
    public ActionNotifyUserAction UserAction { get; set; }
  }
}
