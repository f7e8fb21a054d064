using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  /// <summary>
  /// Text that runs its actions when clicked; the "clickableText" tag must match ContentJsonConverter.
  /// </summary>
  public class ContentClickableText : Content
  {
    [JsonPropertyName("type")]
    public string Type_ => "clickableText";

    [JsonPropertyName("id")]
    public Id Id { get; set; }

    /// <summary>
    /// The clickable text itself, polymorphic like a button's label.
    /// </summary>
    [JsonPropertyName("text")]
    public Content Text { get; set; }

    [JsonPropertyName("onClickActions")]
    public Actions OnClickActions { get; set; }
  }
}
