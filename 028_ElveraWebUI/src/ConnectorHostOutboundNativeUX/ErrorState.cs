namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

/// <summary>
/// The document error state the page reports. No file of this tree names its wire values, so it has no members; a value
/// read from the page fails to deserialize.
/// </summary>
public enum ErrorState
{
}
