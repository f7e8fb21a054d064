/*
 * Immutable record-struct requests whose JSON keys are fixed by JsonPropertyName attributes, so
 * the C# names can change without touching the serialized form.
 */
using System.Text.Json.Serialization;
using CheetahEntryPoint = Elvera.Gos.Sdk.GOSCheetahTypes.CheetahEntryPoint;

namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

public readonly record struct ErrorStateDidUpdateRequest(
    [property: JsonPropertyName("errorState")] ErrorState ErrorState);

/// <summary>
/// Only Source is non-nullable, so a request can carry just its source, with the other five fields
/// null; note the key here is "alertId", unlike "alertID" elsewhere.
/// </summary>
public readonly record struct OpenAssistantRequest(
    [property: JsonPropertyName("source")] OpenAssistantRequestSource Source,
    [property: JsonPropertyName("alertId")] string? AlertId,
    [property: JsonPropertyName("entryPoint")] CheetahEntryPoint? EntryPoint,
    [property: JsonPropertyName("showSource")] AssistantShowSource? ShowSource,
    [property: JsonPropertyName("appActionDeeplink")] string? AppActionDeeplink,
    [property: JsonPropertyName("uiType")] AssistantUIType? UiType);

public readonly record struct ProcessDeepLinkRequest(
    [property: JsonPropertyName("url")] string Url);
