using System.Text.Json;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The serializer settings of the GOS wire format: camelCase member names, enums by their
    /// EnumMember text, Option values as the value itself or, when None, left out, and Quill deltas
    /// as the page writes them.
    /// </summary>
    public static class GOSJsonSerializerOptions
    {
        public static JsonSerializerOptions SystemTextJsonSerializerOptions { get; } = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            Converters = { new TolerantEnumJsonConverter(), new GOSOptionJsonConverter(), new GOSQuillDeltaJsonConverter() },
        };
    }
}
