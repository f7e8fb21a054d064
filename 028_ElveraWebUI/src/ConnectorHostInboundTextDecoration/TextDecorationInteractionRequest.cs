using System.Text.Json.Serialization;

using Elvera.WebUI.ConnectorHostShared;

namespace Elvera.WebUI.ConnectorHostInboundTextDecoration;

/// <summary>
/// Request object sent by client to host when user interacts with text decoration.
/// </summary>
/// <param name="InteractionType"> Type of interaction user has with decoration (hover/click).</param>
/// <param name="AlertId"> Alert id. </param>
/// <param name="Position"> User mouse position while interacting. </param>
/// <param name="Rect"> Rectangle of area on which interaction happened. </param>
/// <param name="DecorationRects"> Array of all decoration rectangles. </param>
public readonly record struct TextDecorationInteractionRequest (
	[property: JsonPropertyName ("documentID")]
	string DocumentId,
	[property: JsonPropertyName ("interactionType")]
	TextDecorationInteractionType InteractionType,
	[property: JsonPropertyName ("alertId")]
	string AlertId,
	[property: JsonPropertyName ("position")]
	WindowPoint Position,
	[property: JsonPropertyName ("rect")]
	WindowRect Rect,
	[property: JsonPropertyName ("decorationRects")]
	WindowRect[] DecorationRects
);
