/*
 * Selects which search FindCensoredTextStart runs; Plain takes the default branch there, the same
 * as All.
 */
namespace Elvera.AddIn.Interfaces
{
  public enum CensoredTextSearchType
  {
    All,
    OutlookEmailReplyPlainText,
    HTMLDivider,
    Plain,
  }
}
