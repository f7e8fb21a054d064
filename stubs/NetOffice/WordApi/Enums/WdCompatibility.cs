// Stand-in for Office's object model: Word's WdCompatibility, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdCompatibility
    {
        wdDontUseHTMLParagraphAutoSpacing = 35,
    }
}
