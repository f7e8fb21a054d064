using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Elvera.CheetahClient.Protocol
{
    // User usage in relation with the capped request budget.
    public class Usage
    {
        /// <summary>
        /// How many requests tokens are left for the current period
        /// </summary>
        [JsonPropertyName("promptsRemaining")]
        public int PromptsRemaining { get; set; }

        /// <summary>
        /// Overall request tokens allocated for the current period
        /// </summary>
        [JsonPropertyName("promptsAllocated")]
        public int PromptsAllocated { get; set; }

        /// <summary>
        /// The date when the prompt tokens will be replenished for the next period
        /// </summary>
        [JsonPropertyName("refillDate")]
        public DateTimeOffset RefillDate { get; set; }
    }
}
