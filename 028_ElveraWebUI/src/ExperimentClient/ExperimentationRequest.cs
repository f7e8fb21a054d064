/*
 * Immutable JSON message carrying an experimentation action and its string body.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ExperimentClient;

public readonly record struct ExperimentationRequest(
    [property: JsonPropertyName("experimentationAction")] ExperimentationAction ExperimentationAction,
    [property: JsonPropertyName("body")] string Body);
