using System.Text.Json;
using Elvera.Gos.Sdk;

namespace Elvera.WebUI
{
    /// <summary>
    /// The serializer settings of the WebUI page's messages: camelCase names for the members that
    /// carry no JsonPropertyName (the WebUIMessage envelope), and enums by their EnumMember text.
    /// </summary>
    public static class WebUIJsonSerializerOptions
    {
        public static JsonSerializerOptions Options { get; } = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters = { new TolerantEnumJsonConverter() },
        };
    }
}
