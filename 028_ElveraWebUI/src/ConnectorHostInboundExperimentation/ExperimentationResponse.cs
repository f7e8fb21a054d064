/*
 * Pairs a response body string with an integer status code, serialized as responseBody and
 * statusCode.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundExperimentation;

public readonly record struct ExperimentationResponse(
    [property: JsonPropertyName("responseBody")]
    string ResponseBody,
    [property: JsonPropertyName("statusCode")]
    int StatusCode
);
