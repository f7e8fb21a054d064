/*
 * Action tagged "transition" that names a source and a target and gives the animation for leaving
 * one and entering the other.
 */
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ActionTransition : Action_
  {
    [JsonPropertyName("type")]
    public string Type_ => "transition";

    [JsonPropertyName("fromName")]
    public string FromName { get; set; }

    [JsonPropertyName("toName")]
    public string ToName { get; set; }

    [JsonPropertyName("animateFrom")]
    public AnimationName AnimateFrom { get; set; }

    [JsonPropertyName("animateTo")]
    public AnimationName AnimateTo { get; set; }
  }
}
