using System.Text.Json.Serialization;

using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostOutbound;

/// <summary>
/// Request, used to show card.
/// </summary>
/// <param name="SuggestionId"> Unique identifier of suggestion on server. </param>
/// <param name="DocumentId"> Unique identifier of document on which suggestion is applied. </param>
/// <param name="SegmentRect"> Rectangle of segment on which suggestion is applied. </param>
public readonly record struct ShowCardRequest (
	[property: JsonPropertyName ("suggestionId")]
	string SuggestionId,
	[property: JsonPropertyName ("documentID")]
	string DocumentId,
	[property: JsonPropertyName ("segmentRect")]
	WindowRect SegmentRect
);

/// <summary>
/// Response object, returned after showing card.
/// </summary>
/// <param name="CardId"> Identifier of card to be used with request to hide card. </param>
public readonly record struct ShowCardResponse (
	[property: JsonPropertyName ("cardId")]
	string CardId
);

/// <summary>
/// Request object, used to hide card.
/// </summary>
/// <param name="CardId"> CardId to hide. </param>
public readonly record struct HideCardRequest (
	[property: JsonPropertyName ("cardId")]
	string CardId
);
