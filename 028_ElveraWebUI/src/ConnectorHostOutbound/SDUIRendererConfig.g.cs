using System.Text.Json.Serialization;
namespace Elvera.WebUI.ConnectorHostOutbound;

/// <param name="DslSchema">Link to the schema for the DSL.</param>
/// <param name="SupportedForms">SDUI forms that are inserted in different parts of the UI.</param>
/// <param name="SupportedComponents">Custom Elvera SDUI components to be rendered inside supported forms.</param>
/// <param name="EnableDebugInfo">Determines whether the JSON parsing and rendering and other errors, log output and tracing are displayed in the UI.</param>
public readonly record struct SDUIRendererConfig(
    [property: JsonPropertyName("dslSchema")] string DslSchema,
    [property: JsonPropertyName("supportedForms")] SDUIElementForm[] SupportedForms,
    [property: JsonPropertyName("supportedComponents")] SDUIComponent[] SupportedComponents,
    [property: JsonPropertyName("enableDebugInfo")] bool? EnableDebugInfo);
