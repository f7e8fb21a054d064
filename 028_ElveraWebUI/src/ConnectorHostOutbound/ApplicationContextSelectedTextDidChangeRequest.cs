/*
 * Pairs an application context id with its new selected text, serialized as "applicationContextId"
 * and "selectedText".
 */
using System.Text.Json.Serialization;


namespace Elvera.WebUI.ConnectorHostOutbound;


public readonly record struct ApplicationContextSelectedTextDidChangeRequest(
    [property: JsonPropertyName("applicationContextId")]
    string ApplicationContextId,
    [property: JsonPropertyName("selectedText")]
    string SelectedText
);
