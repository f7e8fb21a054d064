/*
 * Enum of category kinds, serialized by Json.NET as member names, not numbers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Elvera.Domain.Models.Suggestions
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MuteCategoryKind
    {
        /// <summary>
        /// The only member, so it is also the enum's default value zero.
        /// </summary>
        KnowledgeHubSuggestedTerms
    }
}
