// Stand-in for Office's object model: Outlook's OlBodyFormat, the members the add-in uses, with Outlook's values.
namespace NetOffice.OutlookApi.Enums
{
    public enum OlBodyFormat
    {
        olFormatUnspecified = 0,
        olFormatPlain = 1,
        olFormatHTML = 2,
        olFormatRichText = 3,
    }
}
