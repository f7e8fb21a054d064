// Stand-in for Office's object model: Word's WdUnits, the members the add-in uses, with Word's values.
namespace NetOffice.WordApi.Enums
{
    public enum WdUnits
    {
        wdCharacter = 1,
        wdParagraph = 4,
    }
}
