/*
 * Lists the two sizes a ribbon button can take, normal or large.
 */
namespace Elvera.AddIn.UI.View.Ribbon
{
    public enum XmlRibbonButtonSize
    {
        Normal,
        Large
    }
}
