using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  /// <summary>
  /// The "url" kind of ContentAlternativeSliderChoiceIconIconSource, beside its "known" kind; Kind is get-only, as there.
  /// </summary>
  public class ContentAlternativeSliderChoiceIconIconSourceUrl : ContentAlternativeSliderChoiceIconIconSource
  {
    [JsonPropertyName("kind")]
    public string Kind => "url";

    [JsonPropertyName("url")]
    public string Url { get; set; }
  }
}
