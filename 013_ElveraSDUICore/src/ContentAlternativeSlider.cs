/*
 * Content tagged "alternativeSlider" that holds an Id, a segment size, a fill color and a list of
 * choices. Each choice carries its own id, icon, text label, actions and preview content.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ContentAlternativeSlider : Content
  {
    [JsonPropertyName("type")]
    public string Type_ => "alternativeSlider";

    [JsonPropertyName("id")]
    public Id Id { get; set; }

    [JsonPropertyName("segmentSize")]
    public RemSize SegmentSize { get; set; }

    [JsonPropertyName("fillColor")]
    public Color FillColor { get; set; }

    [JsonPropertyName("choices")]
    public IList<ContentAlternativeSliderChoice> Choices { get; set; }
  }

  public class ContentAlternativeSliderChoice
  {
    [JsonPropertyName("id")]
    public Id Id { get; set; }

    [JsonPropertyName("icon")]
    public ContentAlternativeSliderChoiceIcon Icon { get; set; }

    [JsonPropertyName("label")]
    public string Label { get; set; }

    /// <summary>
    /// Read as a JSON array of action objects through Actions' converter.
    /// </summary>
    [JsonPropertyName("actions")]
    public Actions Actions { get; set; }

    [JsonPropertyName("preview")]
    public Content Preview { get; set; }
  }


  /// <summary>
  /// The icon is abstract, so its JSON is resolved by
  /// ContentAlternativeSliderChoiceIconJsonConverter.
  /// </summary>
  [JsonConverter(typeof(ContentAlternativeSliderChoiceIconJsonConverter))]
  public abstract class ContentAlternativeSliderChoiceIcon
  {
  }
}
