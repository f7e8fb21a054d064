/*
 * Immutable value record holding one alert's identifier and six display flags, each mapped by
 * System.Text.Json to a camel-case JSON key.
 */
namespace Elvera.WebUI.TextDecoration;

using System.Text.Json.Serialization;

/// <summary>
/// Being a readonly record struct, two instances are equal only when all seven values match.
/// </summary>
public readonly record struct TextDecorationAlert(
        [property: JsonPropertyName("id")] string Id,
        [property: JsonPropertyName("isDiscreet")] bool IsDiscreet,
        [property: JsonPropertyName("isHiddenPremium")]
        bool IsHiddenPremium,
        [property: JsonPropertyName("isLocked")] bool IsLocked,
        [property: JsonPropertyName("isUpHook")] bool IsUpHook,
        [property: JsonPropertyName("isHighlightWithTeaser")]
        bool IsHighlightWithTeaser,
        [property: JsonPropertyName("isSideline")] bool IsSideline);
