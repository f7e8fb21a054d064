/*
 * Enumerations used by the replacement and selection types, some as Option fields of
 * ApplyChangesResult and TextSelectionAttributes.
 */
namespace Elvera.Utils
{
  public enum TextReplacementSource
  {
    Alert,
    Snippet,
  }

  public enum TextReplacementStatus
  {
    Success,
    Fail,
    Corrupted,
    Unknown,
  }

  public enum TextReplacementOperation
  {
    Insert,
    Delete,
  }

  public enum LineHeightRule
  {
    Multiplier,
    MsoAtLeast,
    MsoExactly,
  }

  public enum ApplyChangesFailReason
  {
    /// <summary>
    /// As the first member, Unknown is also default(ApplyChangesFailReason).
    /// </summary>
    Unknown,
    OtherApplyInProgress,
    Exception,
    AbortedOnRebase,
    AbortedOnMismatch,
    SelectTextError,
    ReplaceTextError,
    WordApiError,
  }
}
