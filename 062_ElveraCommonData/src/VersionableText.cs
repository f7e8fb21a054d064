using System.Collections.Generic;
using Elvera.Common.Data;
using LanguageExt;

namespace Elvera.Domain.TextChecking.Editor {
  /// <summary>
  /// A text with its revision and the origin of the change that produced it.
  /// </summary>
  public sealed record VersionableText (string Value, TextRevision Revision, TextChangeOrigin CurrentOrigin) {
    public bool IsUserChange () => CurrentOrigin is TextChangeOriginByUser;

    public bool IsNotTouchTypistChange () => CurrentOrigin is not TextChangeOriginByTouchTypist;

    /// <summary>
    /// The lines of the text, split at line breaks, which they do not include.
    /// </summary>
    public IReadOnlyList<Range> Paragraphs => SplitParagraphs (Value ?? string.Empty);

    /// <summary>
    /// The paragraph that holds the caret, i.e. the selection's start; None past the text.
    /// </summary>
    public Option<Range> GetCurrentParagraphRange (Range selection) {
      foreach (var paragraph in Paragraphs) {
        if (paragraph.Start <= selection.Start && selection.Start <= paragraph.End) {
          return paragraph;
        }
      }

      return Option<Range>.None;
    }

    private static IReadOnlyList<Range> SplitParagraphs (string text) {
      var paragraphs = new List<Range> ();
      var start = 0;
      for (var i = 0; i < text.Length; i++) {
        if (text[i] == '\n' || text[i] == '\r') {
          paragraphs.Add (new Range (start, i));
          if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n') {
            i++;
          }

          start = i + 1;
        }
      }

      paragraphs.Add (new Range (start, text.Length));
      return paragraphs;
    }
  }
}
