namespace Elvera.WebUI.ConnectorHostOutbound;

/// <summary>
/// An SDUI form inserted in a part of the page. No file of this tree names its wire values, so it has no members.
/// </summary>
public enum SDUIElementForm
{
}
