namespace Elvera.WebUI.ConnectorHostShared;

/// <summary>
/// The value of the "type" text attribute. No file of this tree names its wire values, so it has no
/// members; a value read from the page that it does not know fails to deserialize.
/// </summary>
public enum TypeAttribute
{
}
