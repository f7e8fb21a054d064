// Stand-in for Office's object model: Outlook's OlObjectClass, the members the add-in uses, with Outlook's values.
namespace NetOffice.OutlookApi.Enums
{
    public enum OlObjectClass
    {
        olExplorer = 34,
        olInspector = 35,
    }
}
