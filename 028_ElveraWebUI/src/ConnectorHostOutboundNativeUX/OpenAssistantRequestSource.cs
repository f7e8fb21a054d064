namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

/// <summary>
/// Where the page's request to open the assistant came from. No file of this tree names its wire values, so it has no members; a value
/// read from the page fails to deserialize.
/// </summary>
public enum OpenAssistantRequestSource
{
}
