/*
 * Holds the remaining count, the limit and the refill time, mapped to camelCase JSON keys.
 */
using System;
using System.Text.Json.Serialization;

namespace Elvera.TextActions.Protocol {
  // <summary>
  // Usage quota limits.
  // </summary>
  public class UsageLimits
  {
    [JsonPropertyName("remaining")]
    public int Remaining {get; set; }
    [JsonPropertyName("limit")]
    public int Limit {get; set; }
    /// <summary>
    /// System.Text.Json reads and writes DateTimeOffset as an ISO 8601 string that keeps its
    /// offset.
    /// </summary>
    [JsonPropertyName("refillDate")]
    public DateTimeOffset RefillDate {get; set; }
  }
}
