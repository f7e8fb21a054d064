// Stand-in for Office's object model: Word's WdLineSpacing, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdLineSpacing
    {
        wdLineSpaceSingle = 0,
        wdLineSpace1pt5 = 1,
        wdLineSpaceDouble = 2,
        wdLineSpaceExactly = 4,
        wdLineSpaceMultiple = 5,
    }
}
