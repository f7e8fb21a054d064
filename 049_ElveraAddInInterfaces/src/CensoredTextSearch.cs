/*
 * Maps an Outlook body format to the search that CensoredTextUtils.FindCensoredTextStart uses to
 * find where quoted reply text starts.
 */
using NetOffice.OutlookApi.Enums;
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public static class CensoredTextSearch
  {
    /// <summary>
    /// Unspecified format runs both searches, plain text runs the dashed-divider search, and HTML
    /// and rich text look for HTML divisions; any other value yields None.
    /// </summary>
    public static Option<CensoredTextSearchType> ToCensoredTextSearchType(
      this OlBodyFormat bodyFormat)
    {
      switch (bodyFormat)
      {
        case OlBodyFormat.olFormatUnspecified:
          return Option<CensoredTextSearchType>.Some(CensoredTextSearchType.All);
        case OlBodyFormat.olFormatPlain:
          return Option<CensoredTextSearchType>.Some(CensoredTextSearchType.OutlookEmailReplyPlainText);
        case OlBodyFormat.olFormatHTML:
        case OlBodyFormat.olFormatRichText:
          return Option<CensoredTextSearchType>.Some(CensoredTextSearchType.HTMLDivider);
        default:
          return Option<CensoredTextSearchType>.None;
      }
    }
  }
}
