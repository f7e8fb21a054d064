using System.Text.Json.Serialization;

namespace Elvera.WebUI.ConnectorHostInboundSDUI
{
    /// <summary>
    /// Request payload for applying alert suggestions
    /// </summary>
    public readonly record struct SDUIApplyAlertsRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("alertID")] string[] AlertId,
        [property: JsonPropertyName("alternativeIndex")] int AlternativeIndex
    );

    /// <summary>
    /// Request payload for opening ElveraGo dialog
    /// </summary>
    public readonly record struct SDUIOpenElveraGoRequest(
        [property: JsonPropertyName("documentID")] string DocumentId,
        [property: JsonPropertyName("entryPoint")] SDUIElveraGoEntryPoint EntryPoint,
        [property: JsonPropertyName("alertID")] string AlertId
    );

    /// <summary>
    /// Request payload for upgrading to premium
    /// </summary>
    public readonly record struct SDUIUpgradeToPremiumRequest(
        [property: JsonPropertyName("documentID")] string DocumentId
    );
}
