using System.Text.Json;

namespace Elvera.Gos.Sdk
{
    /// <summary>
    /// The serializer settings of the GOS wire format: camelCase member names, enums by their
    /// EnumMember text, and Option values as the value itself or, when None, left out.
    /// </summary>
    public static class GOSJsonSerializerOptions
    {
        public static JsonSerializerOptions SystemTextJsonSerializerOptions { get; } = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            Converters = { new TolerantEnumJsonConverter(), new GOSOptionJsonConverter() },
        };
    }
}
