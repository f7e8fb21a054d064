// Stand-in for Office's object model: Word's WdColor, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdColor
    {
        wdColorAutomatic = -16777216,
        wdColorWhite = 16777215,
    }
}
