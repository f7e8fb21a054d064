/*
 * Carries an experimentation action and a string body, read from the JSON keys
 * experimentationAction and body.
 */
using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundExperimentation;

public readonly record struct ExperimentationRequest(
    [property: JsonPropertyName("experimentationAction")]
    ExperimentationAction ExperimentationAction,
    [property: JsonPropertyName("body")]
    string Body
);
