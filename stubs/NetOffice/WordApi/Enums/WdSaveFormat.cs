// Stand-in for Office's object model: Word's WdSaveFormat, with Word's value.
namespace NetOffice.WordApi.Enums
{
    public enum WdSaveFormat
    {
        wdFormatDocumentDefault = 16,
    }
}
