// Stand-in for Office's object model: Word's WdUnderline, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdUnderline
    {
        wdUnderlineNone = 0,
        wdUnderlineThick = 6,
    }
}
