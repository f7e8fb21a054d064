/*
 * Describes formatting options that can travel with a text operation, each bound to a fixed JSON
 * key through JsonPropertyName. Every member is nullable, so a key missing from the JSON reads as
 * null rather than false or zero.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// As a readonly record struct it compares all twelve members by value. The CodeBlock property maps
/// to the hyphenated key "code-block".
/// </summary>
public readonly record struct Attributes(
    [property: JsonPropertyName("bold")]
    bool? Bold,

    [property: JsonPropertyName("italic")]
    bool? Italic,

    [property: JsonPropertyName("underline")]
    bool? Underline,

    [property: JsonPropertyName("strike")]
    bool? Strike,

    [property: JsonPropertyName("code")]
    bool? Code,

    [property: JsonPropertyName("link")]
    string? Link,

    [property: JsonPropertyName("list")]
    ListAttribute? List,

    [property: JsonPropertyName("indent")]
    int? Indent,

    [property: JsonPropertyName("heading")]
    HeadingAttribute? Heading,

    [property: JsonPropertyName("code-block")]
    bool? CodeBlock,

    [property: JsonPropertyName("linebreak")]
    bool? Linebreak,

    [property: JsonPropertyName("type")]
    TypeAttribute? Type
);
