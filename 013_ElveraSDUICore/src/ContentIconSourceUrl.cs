using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core
{
  /// <summary>
  /// The "url" kind of ContentIconSource, beside its "known" kind; Kind is get-only, as there.
  /// </summary>
  public class ContentIconSourceUrl : ContentIconSource
  {
    [JsonPropertyName("kind")]
    public string Kind => "url";

    [JsonPropertyName("url")]
    public string Url { get; set; }
  }
}
