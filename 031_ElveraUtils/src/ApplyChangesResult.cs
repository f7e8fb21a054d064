/*
 * Immutable outcome of applying text changes: a required TextReplacementResult plus optional
 * source, operation and length, each wrapped in a LanguageExt Option so that a missing value is
 * None rather than a default. The two shorter constructors chain to the full one and fill whatever
 * they lack with None.
 */
using LanguageExt;

namespace Elvera.Utils
{
  public readonly struct ApplyChangesResult
  {
    public ApplyChangesResult(TextReplacementResult replacementResult)
      : this(replacementResult, Prelude.None, Prelude.None, Prelude.None)
    {
    }

    /// <summary>
    /// The plain source value becomes Some through Option's implicit conversion.
    /// </summary>
    public ApplyChangesResult(TextReplacementResult replacementResult, TextReplacementSource replacementSource)
      : this(replacementResult, replacementSource, Prelude.None, Prelude.None)
    {
    }

    public ApplyChangesResult(
      TextReplacementResult replacementResult,
      Option<TextReplacementSource> replacementSource,
      Option<TextReplacementOperation> replacementOperation,
      Option<int> replacementLength)
    {
      ReplacementResult = replacementResult;
      ReplacementOperation = replacementOperation;
      ReplacementSource = replacementSource;
      ReplacementLength = replacementLength;
    }

    public TextReplacementResult ReplacementResult { get; }
    public Option<TextReplacementOperation> ReplacementOperation { get; }
    public Option<TextReplacementSource> ReplacementSource { get; }
    public Option<int> ReplacementLength { get; }
  }
}
