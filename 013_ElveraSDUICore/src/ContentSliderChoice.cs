using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  /// <summary>
  /// One choice of a ContentSlider, shaped like ContentAlternativeSliderChoice; its icon is resolved by
  /// ContentSliderChoiceIconJsonConverter.
  /// </summary>
  public class ContentSliderChoice
  {
    [JsonPropertyName("id")]
    public Id Id { get; set; }

    [JsonPropertyName("icon")]
    public ContentSliderChoiceIcon Icon { get; set; }

    [JsonPropertyName("label")]
    public string Label { get; set; }

    [JsonPropertyName("actions")]
    public Actions Actions { get; set; }

    [JsonPropertyName("preview")]
    public Content Preview { get; set; }
  }
}
