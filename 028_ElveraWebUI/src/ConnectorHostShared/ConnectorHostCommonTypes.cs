/*
 * Message types shared by the connector host: a cancel request naming a request ID, a document's
 * revision status, metadata about an application context, and two string-keyed dictionaries of
 * JsonNode values for payloads without a fixed shape.
 */
namespace Elvera.WebUI.ConnectorHostShared;

using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

public readonly record struct CancelRequest(
    [property: JsonPropertyName("requestID")] string RequestId);

/// <summary>
/// Values stay as raw JsonNode trees, so callers must read and convert each field themselves.
/// </summary>
public class AnyMessage : Dictionary<string, JsonNode>
{
    // it is a dictionary of it's message payload
}

public readonly record struct DocumentRevisionState(
    [property: JsonPropertyName("isChecking")] bool IsChecking,
    [property: JsonPropertyName("suggestionCount")] int SuggestionCount
);

public readonly record struct ApplicationContextMetadata(
    [property: JsonPropertyName("applicationContextId")] string ApplicationContextId,
    [property: JsonPropertyName("title")] string Title,
    [property: JsonPropertyName("application")] string Application,
    [property: JsonPropertyName("path")] string Path,
    [property: JsonPropertyName("url")] string Url,
    [property: JsonPropertyName("iconUrl")] string IconUrl,
    [property: JsonPropertyName("isContextExtractable")] bool IsContextExtractable
);

/// <summary>
/// Same shape as AnyMessage but a separate class, so one cannot be passed where the other is
/// expected.
/// </summary>
public class ApplicationContext : Dictionary<string, JsonNode>
{
    // it is a dictionary of it's context payload
}
