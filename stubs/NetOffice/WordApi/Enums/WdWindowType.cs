// Stand-in for Office's object model: Word's WdWindowType, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdWindowType
    {
        wdWindowDocument = 0,
    }
}
