/*
 * Distinguishes two ribbon hosts, a Word document and an Outlook explorer.
 */
namespace Elvera.AddIn.UI.View.Ribbon
{
    public enum XmlRibbonType
    {
        WordDocument,
        OutlookExplorer
    }
}
