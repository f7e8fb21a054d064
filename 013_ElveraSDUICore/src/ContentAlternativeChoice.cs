/*
 * Content tagged "alternativeChoice" that holds an Id and a list of alternatives, each with its
 * own label and preview content.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  public class ContentAlternativeChoice : Content
  {
    [JsonPropertyName("type")]
    public string Type_ => "alternativeChoice";

    [JsonPropertyName("id")]
    public Id Id { get; set; }

    [JsonPropertyName("alternatives")]
    public IList<ContentAlternativeChoiceAlterna> Alternatives { get; set; }
  }

  /// <summary>
  /// Label and Preview are both Content, so each is read through the content converter and may be
  /// any content type.
  /// </summary>
  public class ContentAlternativeChoiceAlterna
  {
    [JsonPropertyName("label")]
    public Content Label { get; set; }

    [JsonPropertyName("preview")]
    public Content Preview { get; set; }
  }
}
