using System.Collections.Generic;
using LanguageExt;

namespace Elvera.Common.Data {
  /// <summary>
  /// What EditableRangesSplitter found: the editable stretch before the first read-only
  /// paragraph, the stretches between read-only paragraphs and the one after the last, or that
  /// every paragraph is editable.
  /// </summary>
  public sealed class EditableRangesSections<T> {
    private EditableRangesSections (bool allParagraphsAreEditable, Option<T> fromBeginningTillRange,
      IReadOnlyList<(T, T)> editableRanges, Option<T> fromRangeTillEnd) {
      AllParagraphsAreEditable = allParagraphsAreEditable;
      FromBeginningTillRange = fromBeginningTillRange;
      EditableRanges = editableRanges;
      FromRangeTillEnd = fromRangeTillEnd;
    }

    public bool AllParagraphsAreEditable { get; }

    /// <summary>
    /// The read-only paragraph that ends the leading editable stretch.
    /// </summary>
    public Option<T> FromBeginningTillRange { get; }

    /// <summary>
    /// Each pair is the read-only paragraph before a stretch and the one after it.
    /// </summary>
    public IReadOnlyList<(T, T)> EditableRanges { get; }

    /// <summary>
    /// The read-only paragraph that starts the trailing editable stretch.
    /// </summary>
    public Option<T> FromRangeTillEnd { get; }

    public static EditableRangesSections<T> CreateAllParagraphsAreEditable () =>
      new EditableRangesSections<T> (true, Option<T>.None, new List<(T, T)> (), Option<T>.None);

    public static EditableRangesSections<T> Create (Option<T> fromBeginningTillRange, List<(T, T)> editableRanges,
      Option<T> fromRangeTillEnd) =>
      new EditableRangesSections<T> (false, fromBeginningTillRange, editableRanges, fromRangeTillEnd);
  }
}
