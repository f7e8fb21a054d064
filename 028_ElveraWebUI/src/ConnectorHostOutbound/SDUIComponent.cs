namespace Elvera.WebUI.ConnectorHostOutbound;

/// <summary>
/// A custom SDUI component the page may render inside the supported forms. No file of this tree names its wire values, so it has no members.
/// </summary>
public enum SDUIComponent
{
}
