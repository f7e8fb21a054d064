// Stand-in for Office's object model: Outlook's OlEditorType, the members the add-in uses, with Outlook's values.
namespace NetOffice.OutlookApi.Enums
{
    public enum OlEditorType
    {
        olEditorWord = 4,
    }
}
