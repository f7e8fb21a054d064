/*
 * Immutable JSON reply holding a response body string and an integer status code.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ExperimentClient;

public readonly record struct ExperimentationResponse(
    [property: JsonPropertyName("responseBody")] string ResponseBody,
    [property: JsonPropertyName("statusCode")] int StatusCode);
