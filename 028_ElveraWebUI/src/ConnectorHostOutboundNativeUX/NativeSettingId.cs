namespace Elvera.WebUI.ConnectorHostOutboundNativeUX;

/// <summary>
/// A native setting the page updates. No file of this tree names its wire values, so it has no members; a value
/// read from the page fails to deserialize.
/// </summary>
public enum NativeSettingId
{
}
