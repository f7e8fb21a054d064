/*
 * Maps an Outlook mail body format to the kind of forbidden-text search to run on that body.
 */
using Elvera.AddIn.Interfaces;
using NetOffice.OutlookApi.Enums;

namespace Elvera.AddIn.Connect.OfficeWindow
{
    public static class ForbiddenTextSearchTypeConverter
    {
        public static ForbiddenTextSearchType ToForbiddenTextSearchType(this OlBodyFormat bodyFormat)
        {
            switch (bodyFormat)
            {
                // An unspecified format is searched as rich text.
                case OlBodyFormat.olFormatUnspecified:
                    return ForbiddenTextSearchType.RichText;
                case OlBodyFormat.olFormatPlain:
                    return ForbiddenTextSearchType.PlainText;
                // Both HTML and Outlook rich-text bodies fall through to the HTML search.
                case OlBodyFormat.olFormatHTML:
                case OlBodyFormat.olFormatRichText:
                    return ForbiddenTextSearchType.HTML;
                // Any other enum value turns off the search.
                default:
                    return ForbiddenTextSearchType.NoSearch;
            }
        }
    }
}
