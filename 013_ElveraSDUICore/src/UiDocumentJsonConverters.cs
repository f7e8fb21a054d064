/*
 * Maps a tree of server-driven UI content between JSON and C# objects with System.Text.Json. The
 * abstract bases declared here carry a JsonConverter attribute. Their converter reads a string
 * discriminator, "type" for icons or "kind" for icon sources, and then deserializes the matching
 * concrete subclass from a copy of the reader. Each concrete class exposes its discriminator as a
 * get-only property that returns a constant, so it is written on output and ignored on input.
 * Container nodes hold further Content values, so serializing one node walks all of its nested
 * children. HorizontalAlign has its own converter that maps it to and from lowercase strings.
 */
#pragma warning disable CS1591 // Ignore XML comment warnings

using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.SDUI.Core {
  #nullable enable
  /// <summary>
  /// Picks the concrete icon class for an alternative slider choice from its "type" property.
  /// "icon" is the only accepted value; any other string, or a JSON null, raises ArgumentException
  /// naming the value.
  /// </summary>
  public class ContentAlternativeSliderChoiceIconJsonConverter : JsonConverter<ContentAlternativeSliderChoiceIcon> {
    public override ContentAlternativeSliderChoiceIcon Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      // Utf8JsonReader is a struct, so this assignment snapshots the reader at the start of the
      // object. The concrete deserialization below reads from this copy.
      var readerClone = reader;
      // Parsing the whole value moves the caller's reader past the object's end, which the
      // converter contract requires on return. It also lets the discriminator be found wherever it
      // appears among the properties, not just first.
      var peekReader = JsonDocument.ParseValue(ref reader);
      // If "type" is missing, GetProperty throws KeyNotFoundException, and a non-string value
      // makes GetString throw. A JSON null gives null, which falls through to the default branch.
      var discriminator = peekReader.RootElement.GetProperty("type").GetString();
      switch (discriminator) {
        case "icon":
          // JsonConverter<T> claims only the exact type T by default, so deserializing the
          // concrete subclass uses ordinary object handling and does not re-enter this converter.
          // The setter-less Type_ property is skipped on input.
          return JsonSerializer.Deserialize<ContentAlternativeSliderChoiceIconIcon>(ref readerClone, options);
        default:
          throw new System.ArgumentException($"Bad Type_ value: {discriminator}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ContentAlternativeSliderChoiceIcon value, JsonSerializerOptions options) {
      // Serializing with the runtime type rather than the abstract declared type writes the
      // subclass's own properties, including its constant discriminator. Because the converter
      // claims only the base type, this does not recurse back into itself.
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }

  [JsonConverter(typeof(Elvera.SDUI.Core.ContentAlternativeSliderChoiceIconIconSourceJsonConverter))]
  public abstract class ContentAlternativeSliderChoiceIconIconSource {}

  /// <summary>
  /// Chooses between two source subclasses by "kind": "known" goes to the Known class and "url" to
  /// the Url class. The parsing steps and their failure cases are the same as in the icon converter
  /// above.
  /// </summary>
  public class ContentAlternativeSliderChoiceIconIconSourceJsonConverter : JsonConverter<ContentAlternativeSliderChoiceIconIconSource> {
    public override ContentAlternativeSliderChoiceIconIconSource Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      var readerClone = reader;
      var peekReader = JsonDocument.ParseValue(ref reader);
      // For example, {"kind":"known","name":...} is read as
      // ContentAlternativeSliderChoiceIconIconSourceKnown. A "kind" of "URL" in a different case
      // does not match and throws.
      var discriminator = peekReader.RootElement.GetProperty("kind").GetString();
      switch (discriminator) {
        case "known":
          return JsonSerializer.Deserialize<ContentAlternativeSliderChoiceIconIconSourceKnown>(ref readerClone, options);
        case "url":
          return JsonSerializer.Deserialize<ContentAlternativeSliderChoiceIconIconSourceUrl>(ref readerClone, options);
        default:
          throw new System.ArgumentException($"Bad Kind value: {discriminator}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ContentAlternativeSliderChoiceIconIconSource value, JsonSerializerOptions options) {
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }

  public class ContentAlternativeSliderChoiceIconIconSourceKnown : ContentAlternativeSliderChoiceIconIconSource {
    /// <summary>
    /// The constant the source converter dispatches on. With no setter it is only written, so the
    /// object round-trips because the converter selected this class from this same value.
    /// </summary>
    [JsonPropertyName("kind")]
    public string Kind {
      get {
        return "known";
      }
    }

    /// <summary>
    /// Has no ignore condition, so it is written even when null or left at its default.
    /// </summary>
    [JsonPropertyName("name")]
    public IconKnownName Name { get; set;
    }
  }

  /// <summary>
  /// The concrete icon for alternative slider choices. Its Source is itself polymorphic, so reading
  /// it goes through the source converter keyed on "kind".
  /// </summary>
  public class ContentAlternativeSliderChoiceIconIcon : ContentAlternativeSliderChoiceIcon {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "icon";
      }
    }

    [JsonPropertyName("source")]
    public ContentAlternativeSliderChoiceIconIconSource Source { get; set;
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// Left out of the output when null. A payload without "backgroundColor" leaves it null on
    /// input.
    /// </summary>
    [JsonPropertyName("backgroundColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? BackgroundColor { get; set;
    }
  }

  /// <summary>
  /// A separate hierarchy with its own converter for the icons of plain slider choices. It uses the
  /// same "type" scheme, where "icon" is the only accepted value.
  /// </summary>
  [JsonConverter(typeof(Elvera.SDUI.Core.ContentSliderChoiceIconJsonConverter))]
  public abstract class ContentSliderChoiceIcon {}

  public class ContentSliderChoiceIconJsonConverter : JsonConverter<ContentSliderChoiceIcon> {
    public override ContentSliderChoiceIcon Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      var readerClone = reader;
      var peekReader = JsonDocument.ParseValue(ref reader);
      var discriminator = peekReader.RootElement.GetProperty("type").GetString();
      switch (discriminator) {
        case "icon":
          return JsonSerializer.Deserialize<ContentSliderChoiceIconIcon>(ref readerClone, options);
        default:
          throw new System.ArgumentException($"Bad Type_ value: {discriminator}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ContentSliderChoiceIcon value, JsonSerializerOptions options) {
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }

  [JsonConverter(typeof(Elvera.SDUI.Core.ContentSliderChoiceIconIconSourceJsonConverter))]
  public abstract class ContentSliderChoiceIconIconSource {}

  /// <summary>
  /// Dispatches plain-slider icon sources on "kind", the same way as the alternative-slider source
  /// converter. Unknown or null values throw ArgumentException.
  /// </summary>
  public class ContentSliderChoiceIconIconSourceJsonConverter : JsonConverter<ContentSliderChoiceIconIconSource> {
    public override ContentSliderChoiceIconIconSource Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      var readerClone = reader;
      var peekReader = JsonDocument.ParseValue(ref reader);
      var discriminator = peekReader.RootElement.GetProperty("kind").GetString();
      switch (discriminator) {
        case "known":
          return JsonSerializer.Deserialize<ContentSliderChoiceIconIconSourceKnown>(ref readerClone, options);
        case "url":
          return JsonSerializer.Deserialize<ContentSliderChoiceIconIconSourceUrl>(ref readerClone, options);
        default:
          throw new System.ArgumentException($"Bad Kind value: {discriminator}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ContentSliderChoiceIconIconSource value, JsonSerializerOptions options) {
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }

  public class ContentSliderChoiceIconIconSourceKnown : ContentSliderChoiceIconIconSource {
    [JsonPropertyName("kind")]
    public string Kind {
      get {
        return "known";
      }
    }

    [JsonPropertyName("name")]
    public IconKnownName Name { get; set;
    }
  }

  /// <summary>
  /// Unlike Source and Id, BackgroundColor is optional and is omitted from output when null.
  /// </summary>
  public class ContentSliderChoiceIconIcon : ContentSliderChoiceIcon {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "icon";
      }
    }

    [JsonPropertyName("source")]
    public ContentSliderChoiceIconIconSource Source { get; set;
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("backgroundColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? BackgroundColor { get; set;
    }
  }

  /// <summary>
  /// Icon source for standalone ContentIcon nodes, chosen by "kind" from the Known and Url
  /// subclasses.
  /// </summary>
  [JsonConverter(typeof(Elvera.SDUI.Core.ContentIconSourceJsonConverter))]
  public abstract class ContentIconSource {}

  public class ContentIconSourceJsonConverter : JsonConverter<ContentIconSource> {
    public override ContentIconSource Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      var readerClone = reader;
      var peekReader = JsonDocument.ParseValue(ref reader);
      var discriminator = peekReader.RootElement.GetProperty("kind").GetString();
      switch (discriminator) {
        case "known":
          return JsonSerializer.Deserialize<ContentIconSourceKnown>(ref readerClone, options);
        case "url":
          return JsonSerializer.Deserialize<ContentIconSourceUrl>(ref readerClone, options);
        default:
          throw new System.ArgumentException($"Bad Kind value: {discriminator}");
      }
    }

    public override void Write(Utf8JsonWriter writer, ContentIconSource value, JsonSerializerOptions options) {
      JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
  }

  public class ContentIconSourceKnown : ContentIconSource {
    [JsonPropertyName("kind")]
    public string Kind {
      get {
        return "known";
      }
    }

    [JsonPropertyName("name")]
    public IconKnownName Name { get; set;
    }
  }

  /// <summary>
  /// A block node whose Parts are nested Content values. Every optional layout setting is dropped
  /// from output when null, so a block with only an id and two parts serializes as type, id and
  /// parts alone.
  /// </summary>
  public class ContentBlock : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "block";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("parts")]
    public System.Collections.Generic.IList<Content> Parts { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }

    [JsonPropertyName("fraction")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? Fraction { get; set;
    }

    /// <summary>
    /// The JSON key is "spacing" even though the property is named SpacingOptional.
    /// </summary>
    [JsonPropertyName("spacing")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Spacing? SpacingOptional { get; set;
    }

    /// <summary>
    /// When null, the whole "innerSpacing" object is left out. When present, both of its axes are
    /// written.
    /// </summary>
    [JsonPropertyName("innerSpacing")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public ContentBlockInnerSpacing? InnerSpacing { get; set;
    }

    [JsonPropertyName("horizontalAlign")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public HorizontalAlign? HorizontalAlign { get; set;
    }

    [JsonPropertyName("verticalAlign")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public VerticalAlign? VerticalAlign { get; set;
    }

    [JsonPropertyName("maxLines")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? MaxLines { get; set;
    }
  }

  /// <summary>
  /// Both axes are always written, with no ignore condition on either.
  /// </summary>
  public class ContentBlockInnerSpacing {
    [JsonPropertyName("vertical")]
    public Space Vertical { get; set;
    }

    [JsonPropertyName("horizontal")]
    public Space Horizontal { get; set;
    }
  }

  public class ContentColumn : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "column";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// The ordered child nodes of the column. The list is written even when null or empty.
    /// </summary>
    [JsonPropertyName("children")]
    public System.Collections.Generic.IList<Content> Children { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }
  }

  public class ContentList : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "list";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// Items are ContentListItem values, not Content. Each entry pairs a Content label with Actions
    /// and an optional tooltip instead of being a node itself.
    /// </summary>
    [JsonPropertyName("items")]
    public System.Collections.Generic.IList<ContentListItem> Items { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }
  }

  public class ContentListItem {
    [JsonPropertyName("label")]
    public Content Label { get; set;
    }

    [JsonPropertyName("actions")]
    public Actions Actions { get; set;
    }

    [JsonPropertyName("tooltip")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Tooltip { get; set;
    }
  }

  public class ContentRow : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "row";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// Left and Right are two separate Content lists. Both are always written, whether null or
    /// empty.
    /// </summary>
    [JsonPropertyName("left")]
    public System.Collections.Generic.IList<Content> Left { get; set;
    }

    [JsonPropertyName("right")]
    public System.Collections.Generic.IList<Content> Right { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }

    [JsonPropertyName("spacing")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Spacing? SpacingOptional { get; set;
    }
  }

  /// <summary>
  /// Choices are ContentSliderChoice values. SegmentSize and FillColor have no ignore condition, so
  /// they are written even if never set.
  /// </summary>
  public class ContentSlider : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "slider";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("segmentSize")]
    public RemSize SegmentSize { get; set;
    }

    [JsonPropertyName("fillColor")]
    public Color FillColor { get; set;
    }

    [JsonPropertyName("choices")]
    public System.Collections.Generic.IList<ContentSliderChoice> Choices { get; set;
    }
  }

  public class ContentStrongAlertRef : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "strongAlertRef";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// AlertIds is a list of plain strings rather than Id values. OnEmpty and Child are required
    /// members and are always written.
    /// </summary>
    [JsonPropertyName("alertIds")]
    public System.Collections.Generic.IList<string> AlertIds { get; set;
    }

    [JsonPropertyName("onEmpty")]
    public Actions OnEmpty { get; set;
    }

    [JsonPropertyName("child")]
    public Content Child { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }
  }

  public class ContentImage : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "image";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// Unlike most nodes, Name here is a non-nullable string and has no ignore condition, so it is
    /// always written.
    /// </summary>
    [JsonPropertyName("name")]
    public string Name { get; set;
    }

    [JsonPropertyName("url")]
    public string Url { get; set;
    }

    [JsonPropertyName("width")]
    public RemSize Width { get; set;
    }

    [JsonPropertyName("height")]
    public RemSize Height { get; set;
    }

    [JsonPropertyName("backgroundColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? BackgroundColor { get; set;
    }
  }

  public class ContentText : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "text";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("size")]
    public TextSize Size { get; set;
    }

    [JsonPropertyName("text")]
    public string Text { get; set;
    }

    [JsonPropertyName("textColor")]
    public Color TextColor { get; set;
    }

    /// <summary>
    /// Format is a list of TextFormat values. The two colours below are dropped from output when
    /// null.
    /// </summary>
    [JsonPropertyName("format")]
    public System.Collections.Generic.IList<TextFormat> Format { get; set;
    }

    [JsonPropertyName("backgroundColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? BackgroundColor { get; set;
    }

    [JsonPropertyName("outlineColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? OutlineColor { get; set;
    }
  }

  public class ContentScroll : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "scroll";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("child")]
    public Content Child { get; set;
    }

    /// <summary>
    /// A single child plus a required MaxHeight. Only Name is optional.
    /// </summary>
    [JsonPropertyName("maxHeight")]
    public RemSize MaxHeight { get; set;
    }

    [JsonPropertyName("name")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Name { get; set;
    }
  }

  public class ContentButton : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "button";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    [JsonPropertyName("name")]
    public string Name { get; set;
    }

    /// <summary>
    /// This "kind" key holds a ButtonKind. It is separate from the icon sources' "kind"
    /// discriminator, since ContentButton is identified by "type".
    /// </summary>
    [JsonPropertyName("kind")]
    public ButtonKind Kind { get; set;
    }

    [JsonPropertyName("state")]
    public ButtonState State { get; set;
    }

    [JsonPropertyName("label")]
    public Content Label { get; set;
    }

    [JsonPropertyName("actions")]
    public Actions Actions { get; set;
    }

    [JsonPropertyName("tooltip")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string? Tooltip { get; set;
    }
  }

  public class ContentCount : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "count";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// Value is a string, not a number, and BackgroundColor is required on this node.
    /// </summary>
    [JsonPropertyName("value")]
    public string Value { get; set;
    }

    [JsonPropertyName("backgroundColor")]
    public Color BackgroundColor { get; set;
    }
  }

  public class ContentIcon : Content {
    [JsonPropertyName("type")]
    public string Type_ {
      get {
        return "icon";
      }
    }

    [JsonPropertyName("id")]
    public Id Id { get; set;
    }

    /// <summary>
    /// The polymorphic source, read through ContentIconSourceJsonConverter by its "kind" property.
    /// </summary>
    [JsonPropertyName("source")]
    public ContentIconSource Source { get; set;
    }

    [JsonPropertyName("backgroundColor")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Color? BackgroundColor { get; set;
    }
  }

  /// <summary>
  /// Maps HorizontalAlign members to the strings "center", "left" and "right" and back. For
  /// example, "left" is read as HorizontalAlign.Left and written back as "left".
  /// </summary>
  public class HorizontalAlignJsonConverter : JsonConverter<HorizontalAlign> {
    public override HorizontalAlign Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options) {
      // Reading through the serializer accepts a JSON string or null. Null and any unlisted
      // string, including a different casing such as "Left", end in ArgumentException.
      var stringValue = JsonSerializer.Deserialize<string>(ref reader, options);
      switch (stringValue) {
        case "center":
          return HorizontalAlign.Center;
        case "left":
          return HorizontalAlign.Left;
        case "right":
          return HorizontalAlign.Right;
        default:
          throw new System.ArgumentException($"Bad HorizontalAlign value: {stringValue}");
      }
    }

    public override void Write(Utf8JsonWriter writer, HorizontalAlign value, JsonSerializerOptions options) {
      // Each listed member writes its lowercase name. These strings must stay in step with the
      // cases in Read so that values round-trip.
      switch (value) {
        case HorizontalAlign.Center:
          JsonSerializer.Serialize<string>(writer, "center", options);
          break;
        case HorizontalAlign.Left:
          JsonSerializer.Serialize<string>(writer, "left", options);
          break;
        case HorizontalAlign.Right:
          JsonSerializer.Serialize<string>(writer, "right", options);
          break;
      }
    }
  }
}
#pragma warning restore CS1591 // Ignore XML comment warnings
