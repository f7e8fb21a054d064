/*
 * Mutable set of selection formatting values held as Options, with sizes and colors kept as
 * unparsed strings; a default instance leaves every value None.
 */
using LanguageExt;

namespace Elvera.Utils
{
  public struct TextSelectionAttributes
  {
    public Option<string> BackgroundColor { get; set; }
    public Option<string> FontFamily { get; set; }
    public Option<string> FontSize { get; set; }
    public Option<string> FontColor { get; set; }
    public Option<string> TextIndent { get; set; }
    public Option<string> LineHeight { get; set; }
    public Option<LineHeightRule> LineHeightRule { get; set; }
  }
}
