/*
 * Finds the character position in a Word document where quoted reply text begins. It scans
 * paragraphs in order and tests each with the search chosen by CensoredTextSearchType. Each
 * paragraph and its range are disposed as soon as they are tested, and the first match wins. Any
 * exception during the scan is logged and reported as None, so callers only ever see
 * Some(position) or None.
 */
using Elvera.Logging;
using System;
using System.Reflection;
using System.Text.RegularExpressions;
using NetOffice.WordApi;
using LanguageExt;

namespace Elvera.AddIn.Interfaces
{
  public static class CensoredTextUtils
  {
    private static readonly ILoggerEx Logger = Elvera.Logging.Logging.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    /// <summary>
    /// Matches text that begins with five dashes, one to a hundred other characters and five more
    /// dashes, such as -----Original Message-----; without Multiline, ^ anchors at the start of the
    /// paragraph text.
    /// </summary>
    private static readonly Regex EmailReplyDivider = new Regex("^-{5}.{1,100}-{5}", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    public static Option<int> FindCensoredTextStart(
      Paragraphs ps,
      CensoredTextSearchType censoredTextSearchType)
    {
      Option<int> start = Option<int>.None;
      try
      {
        foreach (Paragraph p in ps)
        {
          using (p)
          {
            using (var range = p.Range)
            {
              switch (censoredTextSearchType)
              {
                case CensoredTextSearchType.OutlookEmailReplyPlainText:
                  start = CensoredTextUtils.FindReplyEmailStartInPlainText(range);
                  break;
                case CensoredTextSearchType.HTMLDivider:
                  start = CensoredTextUtils.FindHTMLDivisionLine(range);
                  break;
                default:
                  // Tries the HTML division test first and runs the plain-text regex only when it
                  // returns None; the lambda runs inside the using block, so range is still alive
                  // when it is called.
                  start = CensoredTextUtils.FindHTMLDivisionLine(range).BiBind<int>((Func<int, Option<int>>) (Prelude.Some<int>), (Func<Option<int>>) (() => CensoredTextUtils.FindReplyEmailStartInPlainText(range)));
                  break;
              }
              if (start.IsSome)
                return start;
            }
          }
        }
      }
      catch (Exception ex)
      {
        CensoredTextUtils.Logger.DebugException(string.Format("FindCensoredTextStart. Fail. CensoredTextSearchType:{0}", censoredTextSearchType), ex);
      }
      // Reached when no paragraph matched or after an exception was logged.
      return Option<int>.None;
    }

    /// <summary>
    /// Returns the start of the first HTML division in the range, or None when the range has no
    /// divisions.
    /// </summary>
    private static Option<int> FindHTMLDivisionLine(Range r)
    {
      using (var htmlDivisions = r.HTMLDivisions)
      {
        if (htmlDivisions.Count > 0)
        {
          foreach (HTMLDivision item in htmlDivisions)
          {
            using (item)
            {
              using (var range = item.Range)
                return Option<int>.Some(range.Start);
            }
          }
        }
      }
      return Option<int>.None;
    }

    private static Option<int> FindReplyEmailStartInPlainText(
      Range r)
    {
      return !CensoredTextUtils.EmailReplyDivider.Match(r.Text).Success ? Option<int>.None : Option<int>.Some(r.Start);
    }
  }
}
