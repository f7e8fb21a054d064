using LanguageExt;

namespace Elvera.Common.Data {
  /// <summary>
  /// A span of text from Start (inclusive) to End (exclusive), in characters.
  /// </summary>
  public readonly record struct Range (int Start, int End) {
    public int Length => End - Start;

    public bool IsEmpty => Length == 0;

    public Range Shift (int offset) => new Range (Start + offset, End + offset);

    /// <summary>
    /// How many characters lie between the two ranges: 0 when they touch or overlap.
    /// </summary>
    public int DistanceWith (Range other) => System.Math.Max (0, System.Math.Max (Start - other.End, other.Start - End));

    /// <summary>
    /// The overlap of the two spans; spans that only touch give an empty range, e.g. (2,5) and
    /// (5,8) give (5,5), while (2,5) and (6,8) give None.
    /// </summary>
    public Option<Range> Intersection (Range other) {
      var start = System.Math.Max (Start, other.Start);
      var end = System.Math.Min (End, other.End);
      return start <= end ? Option<Range>.Some (new Range (start, end)) : Option<Range>.None;
    }
  }
}
