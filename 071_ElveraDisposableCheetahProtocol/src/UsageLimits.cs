namespace Elvera.DisposableCheetah.Protocol;

using System;
using System.Text.Json.Serialization;

/// <summary>
/// Usage limits as of the response moment.
/// </summary>
public class UsageLimits
{
    /// <summary>
    /// Gets or sets the remaining number of prompts that the user has as of the time of the response.
    /// </summary>
    [JsonPropertyName("promptsRemaining")]
    public int PromptsRemaining { get; set; }

    /// <summary>
    /// Gets or sets the total number of API calls user has for this window.
    /// </summary>
    [JsonPropertyName("promptsAllocated")]
    public int PromptsAllocated { get; set; }

    /// <summary>
    /// Gets or sets the date when new prompts are granted to the user.
    /// </summary>
    [JsonPropertyName("refillDate")]
    public DateTimeOffset RefillDate { get; set; }
}
